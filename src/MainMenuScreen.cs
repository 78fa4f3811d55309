/*
 * The title screen. When first active it starts PlayGamesManager. Its buttons lead to level
 * selection or settings, closing the menu behind them. They can also show achievements or share
 * the game by mail without leaving.
 */
using UnityEngine;

public class MainMenuScreen : UIScreen
{
    [SerializeField]
    private NativeShare shareScript;
    [SerializeField]
    private PlayGamesManager playGamesManager;

    //-------------------------------------------------------------
    void Start()
    {
        // Signs in at launch.
        playGamesManager.init();
    }

    //-------------------------------------------------------------
    public override void OnButtonClick()
    {
        base.OnButtonClick();

        if (SelectedBtn != null)
        {
            switch (SelectedBtn.name)
            {
                case "PlayBtn":
                    // The next screen is opened before the menu is closed.
                    UIManager.Activate("LevelSelectionScreen");
                    UIManager.Deactivate("MainMenuScreen");
                    break;
                case "SettingsBtn":
                    UIManager.Activate("SettingScreen");
                    UIManager.Deactivate("MainMenuScreen");
                    break;
                case "AchievementsBtn":
                    playGamesManager.showAchievements();
                    break;
                case "ShareButton":
                    // False leaves level and time out of the shared message.
                    shareScript.Share(false);
                    break;
            }
        }
        else
        {
            Debug.LogError("OnButtonClick but SelectedBtn is null. Should never happen. Investigate stack trace.");
        }
    }
}
