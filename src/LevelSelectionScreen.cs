/*
 * Lists the levels. Each button named LevelN is enabled once at least N levels are unlocked. After
 * a level is finished, the last enabled button is highlighted, and only once. A click on a level
 * button stores its number in GameManager.startLevel and opens the gameplay screen. The arrow
 * button goes back to the main menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelSelectionScreen : UIScreen
{
    //-------------------------------------------------------------
    public override void OnShow()
    {
        base.OnShow();

        // LevelN is open once N levels are unlocked; after a completed level the highest open one
        // is highlighted.
        int unlocked = GameManager.inst.LevelsUnlocked;
        GameObject highest = null;
        // Buttons whose names don't parse, such as LeftArrowBtn, get 0 and are neither switched
        // nor counted.
        for (int i = 0; i < btnList.Count; i++)
        {
            int level = LevelOf(btnList[i]);
            if (level > 0)
            {
                // With 1 level unlocked, Level1 is enabled, Level2 is disabled, and highest ends
                // as Level1.
                btnList[i].GetComponent<Button>().interactable = level <= unlocked;
                if (level <= unlocked)
                    highest = btnList[i];
            }
        }

        if (GameManager.inst.isHighlightNext)
        {
            // With no level unlocked, highest stays null and no button is highlighted.
            HightlightBtn = highest;
            // Clearing the flag means only the first show after a completed level highlights.
            GameManager.inst.isHighlightNext = false;
        }
    }

    //-------------------------------------------------------------
    public override void OnButtonClick()
    {
        base.OnButtonClick();

        if (SelectedBtn != null)
        {
            if (SelectedBtn.name == "LeftArrowBtn")
            {
                OnBackBtn();
            }
            else if (LevelOf(SelectedBtn) > 0)
            {
                // The number chosen here has to be stored before GamePlayScreen is activated.
                GameManager.inst.startLevel = LevelOf(SelectedBtn);
                UIManager.Activate("GamePlayScreen");
            }
        }
        else
        {
            Debug.LogError("OnButtonClick but SelectedBtn is null. Should never happen. Investigate stack trace.");
        }
    }

    //-------------------------------------------------------------
    /// <summary>
    /// N for a button named LevelN, else 0.
    /// </summary>
    private static int LevelOf(GameObject button)
    {
        int level;
        // Level12 gives 12. LevelBtn fails to parse and gives 0. Level0 and Level-1 give values
        // that are not above 0, so callers treat them as non-levels.
        if (button.name.StartsWith("Level") && int.TryParse(button.name.Substring(5), out level))
            return level;
        return 0;
    }

    //-------------------------------------------------------------
    public override void OnBackBtn()
    {
        UIManager.Activate("MainMenuScreen");
    }
}
