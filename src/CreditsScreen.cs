/*
 * Credits sub-screen with no state of its own; the left arrow button and the back action both
 * return to the settings screen.
 */
using UnityEngine;

public class CreditsScreen : UIScreen {


	//-------------------------------------------------------------
	public override void OnButtonClick() {
		base.OnButtonClick();

		switch (SelectedBtn.name) 
		{
		case "LeftArrowBtn":
			UIManager.Activate ("SettingScreen");
			break;
		}
	}

    //-------------------------------------------------------------
    public override void OnBackBtn()
    {
        UIManager.Activate("SettingScreen");
    }
}
