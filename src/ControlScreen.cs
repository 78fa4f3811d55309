/*
 * Settings sub-screen for control help. Each time it is shown it turns the phone layout on and the
 * web layout off, and both the left arrow button and the back action return to the settings
 * screen.
 */
using UnityEngine;

public class ControlScreen : UIScreen
{
    [SerializeField]
    private GameObject webControls;
    [SerializeField]
    private GameObject phoneControls;

    //-------------------------------------------------------------
    public override void OnShow()
    {
        base.OnShow();
        // This runs on every show, so a layout switched elsewhere is reset here.
        phoneControls.SetActive(true);
        webControls.SetActive(false);
    }

    //-------------------------------------------------------------
    public override void OnButtonClick()
    {
        base.OnButtonClick();

        switch (SelectedBtn.name)
        {
            case "LeftArrowBtn":
                UIManager.Activate("SettingScreen");
                break;
        }
    }

    //-------------------------------------------------------------
    public override void OnBackBtn()
    {
        UIManager.Activate("SettingScreen");
    }
}
