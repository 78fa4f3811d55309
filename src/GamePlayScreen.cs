/*
 * Gameplay HUD screen that routes input states to the player, shows the level number and elapsed
 * time, and starts the level when shown. OnShow unfreezes time, enables the gameplay object and,
 * one frame later, either initiates the game or sets GameManager's level to the start level. Time
 * updates arrive through EventManager.OnTimeChanged, which Awake hooks up. The menu action freezes
 * time and opens GamePauseScreen, and Notify ignores input until the time scale is 1 again.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class GamePlayScreen : UIScreen
{
    public GameObject gamePlay;

    public Text txt_level, txt_Time_Min, txt_Time_Sec, txt_Time_MSec;  // 1, 01, 27, 99
    [SerializeField]
    private GameObject debugFinishedButton;

    //-------------------------------------------------------------
    public int Level
    {
        // This reads the value back from the label, so it only parses after the setter or the
        // scene has put a whole number there.
        get { return int.Parse(txt_level.text); }
        set { txt_level.text = value + string.Empty; }
    }

    //-------------------------------------------------------------
    public float TimeSpent
    {
        set
        {
            int trans_min = (int)value / 60;
            int trans_sec = (int)value % 60;
            // Hundredths come from the fractional part. For 87.5 seconds: 87 / 60 = 1, 87 % 60 =
            // 27, 8750 - 8700 = 50, so the labels show 01, 27 and 50.
            int trans_msec = (int)(value * 100) - (((int)value) * 100);
            txt_Time_Min.text = (trans_min < 10 ? "0" : string.Empty) + trans_min;
            txt_Time_Sec.text = (trans_sec < 10 ? "0" : string.Empty) + trans_sec;
            txt_Time_MSec.text = (trans_msec < 10 ? "0" : string.Empty) + trans_msec;
        }
    }

    //-------------------------------------------------------------
    public override void Notify(InputState inputState)
    {
        // Input is dropped while paused, when the time scale is 0, or while GameManager is still
        // initiating.
        if (Time.timeScale == 1 && GameManager.inst.isInitiate == false)
        {
            switch (inputState)
            {
                case InputState.TapLeftDown:
                    PlayerController.inst.OnTapLeftDown();
                    break;
                case InputState.Pause:
                case InputState.TapRightDown:
                    InputManager.inst.isGamePlay = true;
                    PlayerController.inst.OnTapRightDown();
                    break;
                case InputState.TapUp:
                    // A release is forwarded unless the player is waiting for a tap and the
                    // gameplay flag is off. Setting the flag afterwards lets the next release
                    // through.
                    if (InputManager.inst.isGamePlay || PlayerController.inst.waitForTap == false)
                    {
                        PlayerController.inst.OnTapUp();
                    }
                    InputManager.inst.isGamePlay = true;
                    break;
                case InputState.Click:
                    break;
                case InputState.Menu:
                    openMenu();
                    break;
            }
        }
    }

    //-------------------------------------------------------------
    void Awake()
    {
        // This is a plain assignment, so it replaces any handler set before instead of adding to
        // it.
        EventManager.OnTimeChanged = UpdateTime;
    }

    //-------------------------------------------------------------
    public override void OnShow()
    {
        base.OnShow();
        if (debugFinishedButton)
        {
            debugFinishedButton.SetActive(Debug.isDebugBuild);            
        }
        Time.timeScale = 1.0f;
        gamePlay.SetActive(true);
        StartCoroutine(StartGame());
        InputManager.inst.isGamePlay = true;
    }
    private IEnumerator StartGame()
    {
        yield return null;
        // If the level already equals the start level, only InitiateGame runs; otherwise only the
        // Level property is assigned.
        if (GameManager.inst.Level == GameManager.inst.startLevel)
        {
            GameManager.inst.InitiateGame();
        }
        else
        {
            GameManager.inst.Level = GameManager.inst.startLevel;
        }
        Level = GameManager.inst.startLevel;
        GameManager.inst.tutorial.gameObject.SetActive(Level == 1);
    }

    //-------------------------------------------------------------
    public override void OnHide()
    {
        base.OnHide();
        try
        {
            gamePlay.SetActive(false);
        }
        catch
        {
            return;
        }
    }

    //-------------------------------------------------------------
    public void UpdateTime(float time)
    {
        TimeSpent = time;

    }

    //-------------------------------------------------------------
    public override void OnButtonClick()
    {
		base.OnButtonClick();
		// Time is unfrozen before the switch, and SettingsBtn then freezes it again through
		// openMenu.
		Time.timeScale = 1.0f;
		if (SelectedBtn != null)
        {
			switch (SelectedBtn.name) {
			case "SettingsBtn":
	            openMenu();
				break;
			}
        }
        else
        {
            Debug.LogError("OnButtonClick but SelectedBtn is null. Should never happen. Investigate stack trace.");
        }

        
    }

    //-------------------------------------------------------------
    private void openMenu()
    {
        // A time scale of 0 makes Notify ignore input until the pause screen sets it back to 1.
        Time.timeScale = 0;
        UIManager.Activate("GamePauseScreen", false);
        PlayerController.inst.activated = false;
    }

}
