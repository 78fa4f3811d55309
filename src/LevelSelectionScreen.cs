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
        for (int i = 0; i < btnList.Count; i++)
        {
            int level;
            if (btnList[i].name.StartsWith("Level") && int.TryParse(btnList[i].name.Substring(5), out level))
            {
                btnList[i].GetComponent<Button>().interactable = level <= unlocked;
                if (level <= unlocked)
                    highest = btnList[i];
            }
        }

        if (GameManager.inst.isHighlightNext)
        {
            HightlightBtn = highest;
            GameManager.inst.isHighlightNext = false;
        }
    }

    //-------------------------------------------------------------
    public override void OnButtonClick()
    {
        base.OnButtonClick();

        if (SelectedBtn != null)
        {
            int level;
            if (SelectedBtn.name == "LeftArrowBtn")
            {
                OnBackBtn();
            }
            else if (SelectedBtn.name.StartsWith("Level") && int.TryParse(SelectedBtn.name.Substring(5), out level))
            {
                GameManager.inst.startLevel = level;
                UIManager.Activate("GamePlayScreen");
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
        UIManager.Activate("MainMenuScreen");
    }
}
