/*
 * Wraps Google Play Games sign-in and achievements behind Unity's Social API. init must run first:
 * it configures and activates the platform, then starts a silent sign-in. Sign-in outcomes reach
 * listeners through SignedIn(success, silent) and SignedOut, and a warning is logged when nobody
 * is subscribed. showAchievements opens the achievement UI or starts an interactive sign-in.
 * triggerAchievement maps a level identifier to an achievement and reports it complete.
 */
using UnityEngine;
using System;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class PlayGamesManager : MonoBehaviour {

    private bool _isInit = false;

    /// <summary>
    /// Becomes true as soon as init has started authentication, whatever the sign-in result.
    /// </summary>
    public bool isInit { get { return _isInit; } }

    /// <summary>
    /// The second argument is true for the silent sign-in started by init, and false for
    /// interactive sign-ins.
    /// </summary>
    public event Action<bool, bool> SignedIn;
    public event Action SignedOut;
    


    public void init()
    {
        // Requests an ID token and a server auth code for the signed-in player.
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
        .RequestServerAuthCode(false)
        .RequestIdToken()
        .Build();                                 
    
        PlayGamesPlatform.InitializeInstance(config);
                                        // recommended for debugging:
        PlayGamesPlatform.DebugLogEnabled = true;
                                        // Activate the Google Play Games platform
        PlayGamesPlatform.Activate();
        // The silent result arrives later through silentSignInCallback.
        Social.localUser.Authenticate(silentSignInCallback);// perform the sign-in

        _isInit = true;
    }

    public void showAchievements()
    {
        // When the player is not signed in, only the sign-in starts. The UI does not open
        // afterwards, so the caller must call this again.
        if (authenticated())
        {
            Debug.Log("Player is authenticated. Calling ShowAchievementsUI");            
            Social.ShowAchievementsUI();
        }
        else
        {
            Debug.Log("Player is not authenticated. Calling Authenticate");
            Social.localUser.Authenticate(signInCallback);
        }
    }
    
    /// <summary>
    /// Does nothing when the player is not signed in or the identifier is unknown. Each known
    /// identifier reports progress 100, a full unlock, and logs the outcome.
    /// </summary>
    public void triggerAchievement(string anIdentifier)
    {
        if (authenticated())
        {
            switch (anIdentifier)
            {
                case "completed_level_1":
                    {
                        Social.ReportProgress("ACHIEVEMENT_ID_COMPLETED_LEVEL_1", 100, achievementUnlockedCallback);
                    }
                    break;
                case "completed_level_4":
                    {
                        Social.ReportProgress("ACHIEVEMENT_ID_COMPLETED_LEVEL_4", 100, achievementUnlockedCallback);
                    }
                    break;
                        
                case "completed_level_6":
                    {
                        Social.ReportProgress("ACHIEVEMENT_ID_COMPLETED_LEVEL_6", 100, achievementUnlockedCallback);
                    }
                    break;

                case "completed_level_8":
                    {
                        Social.ReportProgress("ACHIEVEMENT_ID_COMPLETED_LEVEL_8", 100, achievementUnlockedCallback);
                    }
                    break;

                case "completed_level_10":
                    {
                        Social.ReportProgress("ACHIEVEMENT_ID_COMPLETED_LEVEL_10", 100, achievementUnlockedCallback);
                    }
                    break;

                case "completed_level_12":
                    {
                        Social.ReportProgress("ACHIEVEMENT_ID_COMPLETED_LEVEL_12", 100, achievementUnlockedCallback);
                    }
                    break;
                        
                case "completed_level_14":
                    {
                        Social.ReportProgress("ACHIEVEMENT_ID_COMPLETED_LEVEL_14", 100, achievementUnlockedCallback);
                    }
                    break;

                case "completed_level_16":
                    {
                        Social.ReportProgress("ACHIEVEMENT_ID_COMPLETED_LEVEL_16", 100, achievementUnlockedCallback);
                    }
                    break;
                case "completed_level_18":
                    {
                        Social.ReportProgress("ACHIEVEMENT_ID_COMPLETED_LEVEL_18", 100, achievementUnlockedCallback);
                    }
                    break;
                case "completed_level_20":
                    {
                        Social.ReportProgress("ACHIEVEMENT_ID_COMPLETED_LEVEL_20", 100, achievementUnlockedCallback);
                    }
                    break;
            }
        }
    }

    void signInConfirmedCallback(params System.Object[] args)
    {
        Social.localUser.Authenticate(signInCallback);//perform the sign-in
    }

    /// <summary>
    /// Signs out of the platform, then raises SignedOut.
    /// </summary>
    void signOutConfirmedCallback(params System.Object[] args)
    {
        //sign out
        PlayGamesPlatform.Instance.SignOut();
        signOutCallback();
    }

    void achievementUnlockedCallback(bool aSuccess)
    {
        Debug.Log("Achievement unlocked: " + aSuccess);
    }

    /// <summary>
    /// Raises SignedOut when the player is signed out, or when the UI closed with NotAuthorized or
    /// InternalError. Otherwise it raises SignedIn(true, false).
    /// </summary>
    void closeAchievementsCallback(UIStatus aStatus)
    {
        if (authenticated())
        {
            if (aStatus == UIStatus.NotAuthorized || aStatus == UIStatus.InternalError)
            {
                //download error. signout to prevent buggy behaviour 
                signOutCallback();
            }
            else
            {
                signInCallback(true);
            }
        }
        else
        {
            signOutCallback();
        }
    }

    void silentSignInCallback(bool aSuccess)
    {
        if(SignedIn != null)
            SignedIn(aSuccess, true);
        else
            Debug.LogWarning("no listener for sign in");
    }

    void signInCallback(bool aSuccess)
    {
        if(SignedIn != null)
            SignedIn(aSuccess, false);
        else
            Debug.LogWarning("no listener for sign in");
    }

    void signOutCallback()
    {
        if(SignedOut != null)
            SignedOut();
        else
            Debug.LogWarning("no listener for sign out");
    }

    /// <summary>
    /// Reads the Social API's current state on each call. Nothing is cached.
    /// </summary>
    public bool authenticated()
    {
        return Social.localUser.authenticated;
    }
}
