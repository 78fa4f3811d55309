/*
 * Feeds simulated keys, mouse buttons and touches through the engine one frame at a time and
 * checks which InputState values InputManager sends to a registered observer. It then checks
 * localized text lookup, config lookup and the clock shown on the game screen. Each input check
 * pairs one simulated event with one Frame call, so each expected array holds exactly what that
 * single frame produced.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class FoundationTests
{
    class Observer : IInputObserver
    {
        public List<InputState> states = new List<InputState>();

        public void Notify(InputState inputState)
        {
            states.Add(inputState);
        }
    }

    /// <summary>
    /// Returns the observer's own list, not a copy, after clearing it and running one frame. The
    /// next call clears that list again, so each result must be asserted before Frame is called
    /// again.
    /// </summary>
    static List<InputState> Frame(Observer observer)
    {
        observer.states.Clear();
        Engine.Frame();
        return observer.states;
    }

    [Fact]
    public void InputManagerTurnsKeysMouseAndTouchesIntoStates()
    {
        Play.Start();
        Observer observer = new Observer();
        InputManager.inst.Register(observer);

        Input.PressKey(KeyCode.Return);
        Assert.Equal(new[] { InputState.Click }, Frame(observer));
        Input.PressKey(KeyCode.Escape);
        Assert.Equal(new[] { InputState.Menu }, Frame(observer));
        Input.PressKey(KeyCode.Space);
        Assert.Equal(new[] { InputState.Pause }, Frame(observer));
        Input.PressKey(KeyCode.LeftControl);
        Assert.Equal(new[] { InputState.TapLeftDown }, Frame(observer));
        Input.ReleaseKey(KeyCode.LeftControl);
        Assert.Equal(new[] { InputState.TapUp }, Frame(observer));
        Input.PressMouse(1);
        Assert.Equal(new[] { InputState.Pause }, Frame(observer));
        Input.PressMouse(0);
        Assert.Equal(new[] { InputState.TapLeftDown }, Frame(observer));

        // Right half, left half, a release on the left half, a swipe outside play.
        Input.AddTouch(1000, 300, TouchPhase.Began);
        Assert.Equal(new[] { InputState.TapRightDown }, Frame(observer));
        Input.AddTouch(200, 300, TouchPhase.Began);
        Assert.Equal(new[] { InputState.TapLeftDown }, Frame(observer));
        Input.AddTouch(200, 300, TouchPhase.Ended);
        Assert.Equal(new[] { InputState.TapUp }, Frame(observer));
        Input.AddTouch(200, 300, TouchPhase.Began);
        // The state from the Began touch is discarded here. Only the Ended touch, 200 units higher
        // (300 to 500), is checked, and outside play that counts as an upward swipe.
        Frame(observer);
        Input.AddTouch(200, 500, TouchPhase.Ended);
        Assert.Equal(new[] { InputState.SwipeUp }, Frame(observer));

        // In play the same move is a tap.
        InputManager.inst.isGamePlay = true;
        // With isGamePlay set, the same 300-to-500 move ends as TapUp, so upward swipes are only
        // recognised outside play.
        Input.AddTouch(200, 300, TouchPhase.Began);
        Frame(observer);
        Input.AddTouch(200, 500, TouchPhase.Ended);
        Assert.Equal(new[] { InputState.TapUp }, Frame(observer));

        // A press over UI (the frame of a click) is no tap.
        Input.PressKey(KeyCode.DownArrow);
        EventSystem.current.Click(Play.Find<Button>("AchievementsBtn"));
        Assert.Empty(Frame(observer));

        // isDisable silences key and mouse input alike: a frame holding both a Return press and a
        // left click yields nothing.
        InputManager.inst.isDisable = true;
        Input.PressKey(KeyCode.Return);
        Input.PressMouse(0);
        Assert.Empty(Frame(observer));
    }

    [Fact]
    public void LocalizationReplacesValueAndNewline()
    {
        // The second argument fills the value slot of share_level, and share_message comes back
        // with a real newline. An unknown key yields null rather than an empty string.
        Assert.Equal("I finished level 3", LocalizationManager.getLocalizedText("share_level", "3"));
        Assert.Equal("Run, jump and climb to the door in this one-touch platformer!\nCome and play.", LocalizationManager.getLocalizedText("share_message"));
        Assert.Null(LocalizationManager.getLocalizedText("no_such_key"));
    }

    [Fact]
    public void ConfigGivesPaidFlagAndValues()
    {
        Play.Start();
        Assert.False(JRClientSettingsManager.instance.isPaidVersion);
        Assert.Equal("1.0.0", JRClientSettingsManager.getValueFromConfig("VersionNumber"));
        // A missing config key gives an empty string and logs that the key could not be found,
        // unlike the null from the localization lookup.
        Assert.Equal(string.Empty, JRClientSettingsManager.getValueFromConfig("NoSuchKey"));
        Assert.Contains("NoSuchKey could not be found in config", Play.Output());
    }

    [Fact]
    public void GamePlayScreenShowsTimeInTwoDigits()
    {
        Play.Start();
        Play.StartLevel(1);
        GamePlayScreen screen = (GamePlayScreen)Play.Screen("GamePlayScreen");

        // 87.75 s splits into 1 min, 27 s and 75 hundredths. 605.03125 s splits into 10 min, 5 s
        // and 3.125 hundredths, shown as "03". So every part is padded to two digits, and only
        // whole hundredths are kept.
        EventManager.OnTimeChanged(87.75f);
        Assert.Equal(new[] { "01", "27", "75" }, new[] { screen.txt_Time_Min.text, screen.txt_Time_Sec.text, screen.txt_Time_MSec.text });
        EventManager.OnTimeChanged(605.03125f);
        Assert.Equal(new[] { "10", "05", "03" }, new[] { screen.txt_Time_Min.text, screen.txt_Time_Sec.text, screen.txt_Time_MSec.text });
    }
}
