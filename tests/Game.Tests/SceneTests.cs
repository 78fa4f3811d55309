/*
 * Starts the game at its main menu and walks through its screens by clicking named buttons. It
 * checks which screens are active, button sprites, saved preferences, the mail link built for
 * sharing and the achievements sign-in flow. Active screens are compared as a whole array, so an
 * overlay such as the WebGL share screen appears next to the menu.
 */
using System;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SceneTests
{
    /// <summary>
    /// The same text as the share_message localization entry, which both sharing paths send.
    /// </summary>
    const string Message = "Run, jump and climb to the door in this one-touch platformer!\nCome and play.";

    [Fact]
    public void StartShowsMainMenuWithMusicAndVersion()
    {
        Play.Start();

        Assert.Equal(new[] { "MainMenuScreen" }, Play.ActiveScreens());
        Assert.Contains("♪ BG", Play.Output());
        Assert.True(AudioManager.inst.mainSource.isPlaying);
        // The label is built from the config VersionNumber "1.0.0" with extra text on both sides.
        Assert.Equal("v:1.0.0r1", Play.Find<Text>("VersionText").text);
    }

    [Fact]
    public void SettingsToggleSoundAndMusicAndOpenControlsAndCredits()
    {
        Play.Start();
        Play.Click("SettingsBtn");
        Assert.Equal(new[] { "SettingScreen" }, Play.ActiveScreens());

        Play.Click("SFXBtn");
        Play.Click("MusicBtn");
        Assert.Equal("SoundOff", Play.Find<Image>("SFXBtn").sprite.name);
        Assert.Equal("MusicOff", Play.Find<Image>("MusicBtn").sprite.name);
        Assert.False(AudioManager.inst.mainSource.isPlaying);
        Play.Output();
        // With sound effects off, playing a clip writes no ♪ line at all.
        AudioManager.inst.Play(AudioType.Jump);
        Assert.DoesNotContain("♪", Play.Output());

        Play.Click("ControlsBtn");
        Assert.Equal(new[] { "ControlScreen" }, Play.ActiveScreens());
        Assert.True(GameObject.Find("PhoneControls").activeInHierarchy);
        // GameObject.Find returns only active objects, so the null shows the web controls are not
        // active on this platform.
        Assert.Null(GameObject.Find("WebControls"));
        // Each LeftArrowBtn goes back one screen: controls to settings, then credits to settings
        // and settings to the main menu.
        Play.Click("LeftArrowBtn");
        Play.Click("CreditsBtn");
        Assert.Equal(new[] { "CreditsScreen" }, Play.ActiveScreens());
        Play.Click("LeftArrowBtn");
        Play.Click("LeftArrowBtn");
        Assert.Equal(new[] { "MainMenuScreen" }, Play.ActiveScreens());

        // Kept for the next start: no music, both buttons show off.
        Play.Start(keepPrefs: true);
        Assert.DoesNotContain("♪ BG", Play.Output());
        Play.Click("SettingsBtn");
        // One extra frame lets the settings screen apply the saved flags to its sprites before
        // they are read.
        Engine.Frame();
        Assert.Equal("SoundOff", Play.Find<Image>("SFXBtn").sprite.name);
        Assert.Equal("MusicOff", Play.Find<Image>("MusicBtn").sprite.name);
        Play.Click("MusicBtn");
        Assert.Contains("♪ BG", Play.Output());
        // Turning the music back on plays the music cue and saves Music as 1.
        Assert.Equal(1, PlayerPrefs.GetInt("Music", 0));
    }

    [Fact]
    public void LevelSelectionOpensOnlyUnlockedLevels()
    {
        Play.Start();
        Play.Click("PlayBtn");
        Assert.Equal(new[] { "LevelSelectionScreen" }, Play.ActiveScreens());
        Assert.True(Play.Find<Button>("Level1").interactable);
        Assert.False(Play.Find<Button>("Level2").interactable);
        // Clicking a locked level's button does nothing, and the selection screen stays.
        Play.Click("Level2");
        Assert.Equal(new[] { "LevelSelectionScreen" }, Play.ActiveScreens());
        Play.Click("LeftArrowBtn");
        Assert.Equal(new[] { "MainMenuScreen" }, Play.ActiveScreens());

        // The preference is read again each time the screen opens, so setting it while the screen
        // is closed unlocks Level2 on the next visit.
        PlayerPrefs.SetInt("LevelsUnlocked", 2);
        Play.Click("PlayBtn");
        Assert.True(Play.Find<Button>("Level2").interactable);
        Play.Press(KeyCode.Escape);
        Assert.Equal(new[] { "MainMenuScreen" }, Play.ActiveScreens());
    }

    [Fact]
    public void SharingOpensMailOrTheWebGLForm()
    {
        Play.Start();
        Play.Output();
        Play.Click("ShareButton");
        // Off WebGL, sharing opens a mailto link with the message percent-encoded by
        // Uri.EscapeDataString, so the newline travels as %0A.
        Assert.Contains("open URL mailto:?body=" + Uri.EscapeDataString(Message), Play.Output());

        Play.Start(RuntimePlatform.WebGLPlayer);
        Play.Click("ShareButton");
        Assert.Equal(new[] { "MainMenuScreen", "WebGLShareScreen" }, Play.ActiveScreens());
        // The WebGL form appends the level and time to the message. With nothing played yet, the
        // time reads 0.00.
        string message = Message + " I finished level 1 in 0.00 seconds.";
        Assert.Equal(message, Play.Find<InputField>("MessageField").text);
        Button send = Play.Find<Button>("ShareButton");
        Assert.False(send.interactable);
        Play.Find<InputField>("ReceiversField").Type("friend@example");
        // The send button stays disabled for an address with no domain ending and turns on once
        // the address is complete.
        Assert.False(send.interactable);
        Play.Find<InputField>("ReceiversField").Type("friend@example.com");
        Assert.True(send.interactable);

        Play.Output();
        Play.Click("ShareButton");
        // Sending puts the receivers, a fixed subject and the encoded message into the mail link
        // and closes the form.
        Assert.Contains("open URL mailto:friend@example.com?subject=Try%20this%20platformer&body=" + Uri.EscapeDataString(message), Play.Output());
        Assert.Equal(new[] { "MainMenuScreen" }, Play.ActiveScreens());
    }

    [Fact]
    public void AchievementsButtonSignsInThenLists()
    {
        Play.Start();
        Assert.Contains("Play Games: signed in", Play.Output());
        Play.Click("AchievementsBtn");
        Assert.Contains("Achievements: none", Play.Output());

        // After sign-out, the first Achievements click only signs in again and lists nothing; the
        // second click lists.
        PlayGamesPlatform.Instance.SignOut();
        Play.Output();
        Play.Click("AchievementsBtn");
        string output = Play.Output();
        Assert.Contains("Play Games: signed in", output);
        Assert.DoesNotContain("Achievements:", output);
        Play.Click("AchievementsBtn");
        Assert.Contains("Achievements: none", Play.Output());
    }
}
