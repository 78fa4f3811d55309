/*
 * Pause menu that GamePlayScreen's menu action opens after freezing time and deactivating the
 * player. Every button click, and the back action, first sets the time scale back to 1. It then
 * resumes, restarts and resumes, or clears checkpoints and leaves for level selection or the main
 * menu. While it is shown the gameplay input flag is off, and hiding it reactivates the player.
 */
using UnityEngine;

public class GamePauseScreen  : UIScreen
{
    //-------------------------------------------------------------
    public override void OnButtonClick()
    {
        base.OnButtonClick();

        // This comes before the button check, so time is unfrozen even when SelectedBtn is null or
        // its name matches no case.
        Time.timeScale = 1.0f;
        if (SelectedBtn != null)
        {
            switch (SelectedBtn.name)
            {
                case "ResumeBtn":
                    ResumeGame();
                    break;
                case "RestartBtn":
                    RestartGame();
                    // Restarting does not close this screen by itself; ResumeGame then deactivates
                    // it and restores input.
                    ResumeGame();
                    break;
                case "LevelSelectBtn":
                    GameManager.inst.tutorial.HideAll();
                    BackToLevelSelection();
                    break;
                case "MainMenuBtn":
                    GameManager.inst.tutorial.HideAll();
                    BackToMainMenu();
                    break;
            }
        }
        else
        {
            Debug.LogError("OnButtonClick but SelectedBtn is null. Should never happen. Investigate stack trace.");
        }
    }

    //-------------------------------------------------------------
    public override void OnShow()
    {
        base.OnShow();
        AudioManager.inst.StopSFX(AudioType.FootSteps);
        // The gameplay flag stays off while paused; ResumeGame or the next TapUp in GamePlayScreen
        // turns it back on.
        InputManager.inst.isGamePlay = false;
    }

    //-------------------------------------------------------------
    public override void OnHide()
    {
        base.OnHide();
        PlayerController.inst.activated = true;
    }

    //-------------------------------------------------------------
    private void ResumeGame()
    {
        // If the player is waiting for a tap the flag stays off, so GamePlayScreen skips that
        // first release and then sets the flag itself.
        if (!PlayerController.inst.waitForTap)
        {
            InputManager.inst.isGamePlay = true;
        }
       
        UIManager.Deactivate("GamePauseScreen");
        PlayerController.inst.CheckInvisibility();
    }

    private void RestartGame()
    {
        PlayerController.inst.checkPoints.Clear();
        GameManager.inst.RestartGame();
    }
    //-------------------------------------------------------------
    private void BackToLevelSelection()
    {
        PlayerController.inst.checkPoints.Clear();
        UIManager.Activate("LevelSelectionScreen");
        UIManager.Deactivate("GamePlayScreen");
    }

    //-------------------------------------------------------------
    private void BackToMainMenu()
    {
        PlayerController.inst.checkPoints.Clear();
        UIManager.Activate("MainMenuScreen");
        UIManager.Deactivate("GamePlayScreen");
    }

    //-------------------------------------------------------------
    public override void OnBackBtn()
    {
        Time.timeScale = 1;
        ResumeGame();
    }
}
