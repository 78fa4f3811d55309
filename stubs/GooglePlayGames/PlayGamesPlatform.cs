// Stands in for the Google Play Games sign-in service: sign-in succeeds, ReportProgress records the
// achievement and calls back true, ShowAchievementsUI prints those recorded, SignOut signs out.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        List<string> achievements = new List<string>();

        public static PlayGamesPlatform Instance { get; private set; }
        public static bool DebugLogEnabled;

        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            Instance = new PlayGamesPlatform();
        }

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public bool authenticated { get; private set; }
        public ILocalUser localUser { get { return this; } }

        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            Console.WriteLine("Play Games: signed in");
            callback(true);
        }

        public void SignOut()
        {
            authenticated = false;
            Console.WriteLine("Play Games: signed out");
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (progress >= 100 && !achievements.Contains(achievementID)) achievements.Add(achievementID);
            callback(true);
        }

        public void ShowAchievementsUI()
        {
            Console.WriteLine("Achievements: " + (achievements.Count == 0 ? "none" : string.Join(", ", achievements)));
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public enum UIStatus { Valid, InternalError, NotAuthorized, VersionUpdateRequired, Timeout, UserClosedUI, UiBusy }

    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public Builder RequestServerAuthCode(bool forceRefresh) { return this; }
            public Builder RequestIdToken() { return this; }
            public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(); }
        }
    }
}
