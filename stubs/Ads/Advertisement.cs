// Stands in for the Unity Ads and AppLovin ad services: no ad is fetched. Show prints the
// interstitial, raises AdWasDisplayedEvent, then AdWasHiddenEvent as the viewer closes it.
using System;

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static string version { get { return "stand-in"; } }

        public static void Initialize(string gameId)
        {
            Console.WriteLine("Ads initialized: " + gameId);
        }

        public static void Show()
        {
            Console.WriteLine("[interstitial ad]");
            ApplovinManager.Displayed();
            ApplovinManager.Hidden();
        }
    }
}

public static class ApplovinManager
{
    public static event Action AdWasDisplayedEvent;
    public static event Action AdWasHiddenEvent;

    internal static void Displayed()
    {
        if (AdWasDisplayedEvent != null) AdWasDisplayedEvent();
    }

    internal static void Hidden()
    {
        if (AdWasHiddenEvent != null) AdWasHiddenEvent();
    }

    internal static void ResetEvents()
    {
        AdWasDisplayedEvent = null;
        AdWasHiddenEvent = null;
    }
}
