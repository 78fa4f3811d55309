/*
 * Ends a level: when shown it reports the achievement for the level just played, stops gameplay
 * input and closes the gameplay screen. Its buttons either share the result by mail, with level
 * and time, or go back to level selection. Going back also hides every tutorial hint.
 */
using UnityEngine;

public class LevelCompleteScreen : UIScreen
{
    [SerializeField]
    private NativeShare shareScript;
    [SerializeField]
    private PlayGamesManager playGamesManager;

    //-------------------------------------------------------------
    public override void OnShow()
    {
        base.OnShow();
        // The id carries the level number, so finishing level 2 reports completed_level_2.
        playGamesManager.triggerAchievement("completed_level_" + GameManager.inst.Level);
        // Play ends here: no tap reaches the hero and a background pause opens no pause screen.
        InputManager.inst.isGamePlay = false;
        UIManager.Deactivate("GamePlayScreen");
    }

    //-------------------------------------------------------------
    public override void OnButtonClick()
    {
        base.OnButtonClick();

        if (SelectedBtn != null)
        {
            switch (SelectedBtn.name)
            {
                case "LevelSelectBtn":
                    // Goes through OnBackBtn, so the button and the back key act the same.
                    OnBackBtn();
                    break;
                case "ShareButton":
                    // True adds the level and the running time to the message.
                    shareScript.Share(true);
                    break;
            }
        }
        else
        {
            Debug.LogError("OnButtonClick but SelectedBtn is null. Should never happen. Investigate stack trace.");
        }
    }

    //-------------------------------------------------------------
    public override void OnBackBtn()
    {
        // Hides the hints before leaving, so none stay over the next level.
        GameManager.inst.tutorial.HideAll();
        UIManager.Activate("LevelSelectionScreen");
    }
}
