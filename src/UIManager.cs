/*
 * Static registry of named screens. Activate shows a screen and records it as current, hiding the
 * previous current screen by default. Every lookup uses First, so an unregistered name throws
 * InvalidOperationException.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class UIManager {

    public static List<UIScreen> screens = new List<UIScreen>();
    public static string currentScreen;

    public static void Activate(string name, bool disablePrevious = true)
    {

        if (disablePrevious && !string.IsNullOrEmpty(currentScreen))
        {
            Deactivate(currentScreen);
        }

        UIScreen uiScreen = screens.First(t => t.name == name);
        uiScreen.cachedGameObject.SetActive(true);

        // Updated even when disablePrevious is false, so the earlier screen stays visible but is
        // no longer tracked.
        currentScreen = name;
    }

    public static void Deactivate(string name)
    {
        UIScreen uiScreen = screens.First(t => t.name == name);
        uiScreen.cachedGameObject.SetActive(false);
    }

    public static bool isActive(string name)
    {
        UIScreen uiScreen = screens.First(t => t.name == name);
        return uiScreen.cachedGameObject.activeSelf;
    }
}
