using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the game as the host does: the scene loaded anew, then input, clicks and frames.
/// </summary>
static class Play
{
    static StringWriter output;

    public static void Start(RuntimePlatform platform = RuntimePlatform.Android, bool keepPrefs = false)
    {
        Engine.Reset();
        Application.platform = platform;
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        if (!keepPrefs)
            PlayerPrefs.DeleteAll();
        output = new StringWriter();
        Console.SetOut(output);
        MainScene.Load();
        Engine.Frame();
    }

    /// <summary>What was printed since the last call.</summary>
    public static string Output()
    {
        string text = output.ToString();
        output.GetStringBuilder().Clear();
        return text;
    }

    /// <summary>The named T on an active screen, the screens shown over others first.</summary>
    public static T Find<T>(string name) where T : Component
    {
        return UIManager.screens.AsEnumerable().Reverse().Where(s => s.gameObject.activeInHierarchy)
            .SelectMany(s => s.gameObject.GetComponentsInChildren<T>()).FirstOrDefault(c => c.name == name);
    }

    public static void Click(string button)
    {
        EventSystem.current.Click(Find<Button>(button));
        Engine.Frame();
    }

    public static void Press(KeyCode key)
    {
        Input.PressKey(key);
        Engine.Frame();
    }

    public static void Release(KeyCode key)
    {
        Input.ReleaseKey(key);
        Engine.Frame();
    }

    public static void Wait(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds * 60); i++)
            Engine.Frame();
    }

    public static Vector3 Hero { get { return PlayerController.inst.transform.position; } }
    public static PlayerState State { get { return PlayerController.inst.player.State; } }

    /// <summary>Runs frames until done, and at most 20 s.</summary>
    public static void Until(Func<bool> done)
    {
        for (int i = 0; i < 1200 && !done(); i++)
            Engine.Frame();
        Assert.True(done(), "not reached; the hero is at " + Hero + ", " + State);
    }

    /// <summary>Jumps once the hero has run to x.</summary>
    public static void JumpAt(float x)
    {
        Until(() => Hero.x >= x);
        Press(KeyCode.Space);
        Assert.Equal(PlayerState.Jump, State);
    }

    public static bool Hidden { get { return !PlayerController.inst.gameObject.activeSelf; } }

    public static UIScreen Screen(string name)
    {
        return UIManager.screens.First(s => s.name == name);
    }

    public static string[] ActiveScreens()
    {
        return UIManager.screens.Where(s => s.gameObject.activeSelf).Select(s => s.name).ToArray();
    }

    /// <summary>From the main menu into a level, with the hero waiting for a tap.</summary>
    public static void StartLevel(int level)
    {
        Click("PlayBtn");
        Click("Level" + level);
        Assert.True(PlayerController.inst.waitForTap);
    }
}
