/*
 * Routes clicks on the settings buttons to screen switches, sound and music toggles and sharing,
 * and keeps the sound and music button sprites in step with AudioManager. The base OnButtonClick
 * runs first, so SelectedBtn already names the button just clicked when the switch reads it. Start
 * runs once and fixes the sprites for settings that are already off.
 */
using UnityEngine;
using System;
using System.Linq;
using UnityEngine.UI;

//Used in the Setting screen. Handles click events from the list of buttons and hanldes ACTIONS for the setting screens.

public class SettingScreen : UIScreen
{
    [SerializeField] NativeShare shareScript;

    
    public override void OnButtonClick ()
    {

        base.OnButtonClick ();
        String strOld = string.Empty;
        String strNew = string.Empty;
        Image bg = null;
        
        if(SelectedBtn != null)
        {
            switch (SelectedBtn.name)
            {
            case "ControlsBtn":
                UIManager.Activate ("ControlScreen", true);
                break;
            case "CreditsBtn":
                UIManager.Activate ("CreditsScreen", true);
                break;
            case "SFXBtn":
                AudioManager.inst.ToggleSound();
                
                // isSound already holds the toggled state. If sound is now on, "Off" is swapped
                // for "On" in the sprite name, so "SFXOff" becomes "SFXOn", and the other way
                // round when it is off.
                strOld = AudioManager.inst.isSound ? "Off" : "On";
                strNew = AudioManager.inst.isSound ? "On" : "Off";
                bg = SelectedBtn.GetComponent<Image>();
                
                // spriteList must contain a sprite with the swapped name, because First throws
                // when nothing matches.
                if(bg != null)
                    bg.sprite = spriteList.First(t => t.name == bg.sprite.name.Replace(strOld, strNew));
                break;
            case "MusicBtn":
                AudioManager.inst.ToggleMusic();
                
                // Same swap as for sound, driven by the new isMusic value.
                strOld = AudioManager.inst.isMusic ? "Off" : "On";
                strNew = AudioManager.inst.isMusic ? "On" : "Off";
                bg = SelectedBtn.GetComponent<Image>();
                
                if(bg != null)
                    bg.sprite = spriteList.First(t => t.name == bg.sprite.name.Replace(strOld, strNew));
                break;
            case "ShareButton":
                shareScript.Share (false);
                break;

            // Unlike OnBackBtn, this both opens the main menu and deactivates this screen.
            case "LeftArrowBtn":
                UIManager.Activate ("MainMenuScreen", true);
                UIManager.Deactivate("SettingScreen");
                break;
            }
        }
        else
        {
            Debug.LogError("OnButtonClick but SelectedBtn is null. Should never happen. Investigate stack trace.");
        }
    }

    void Start()
    {

        Image bg = null;
        String strOld = "On";
        String strNew = "Off";
        
        // Only settings that are off are changed here, by turning "On" into "Off". This relies on
        // the button sprites starting with names that contain "On".
        if (!AudioManager.inst.isMusic)
        {
            bg = btnList.First (t => t.name == "MusicBtn").GetComponent<Image>();     
            if (bg != null)
                bg.sprite = spriteList.First (t => t.name == bg.sprite.name.Replace (strOld, strNew));
        }
        
        if (!AudioManager.inst.isSound)
        {
            bg = btnList.First (t => t.name == "SFXBtn").GetComponent<Image>();
            
            
            if (bg != null)
                bg.sprite = spriteList.First (t => t.name == bg.sprite.name.Replace (strOld, strNew));

        }

    }




    /// <summary>
    /// UIScreen.Notify calls this on Menu input, but only once a button on this screen has been
    /// selected.
    /// </summary>
    public override void OnBackBtn ()
    {
        UIManager.Activate ("MainMenuScreen", true);
    
    }


}
