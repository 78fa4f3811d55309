// Stands in for the GameAnalytics SDK (analytics service): progression events are printed, not sent.
using System;

namespace GameAnalyticsSDK
{
    public enum GAProgressionStatus { Undefined, Start, Complete, Fail }

    public static class GameAnalytics
    {
        public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01, string progression02, string progression03)
        {
            Console.WriteLine(string.Format("GameAnalytics: {0} {1} {2} {3}", progressionStatus, progression01, progression02, progression03));
        }

        public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01, string progression02, string progression03, int score)
        {
            Console.WriteLine(string.Format("GameAnalytics: {0} {1} {2} {3} {4}", progressionStatus, progression01, progression02, progression03, score));
        }
    }
}
