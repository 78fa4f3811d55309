/*
 * Drives whole levels through the Play and Engine helpers with simulated keys, then checks the
 * hero, the running clock, checkpoints, screens, ads and logged output, which is matched by
 * substring. Play.Output is called on its own to drop the text logged so far, so the next check
 * sees only the steps that follow. Helpers reach into private AdManager fields by reflection so
 * that ad requests become due at once, and a LeftControl release brings a dead hero back between
 * deaths.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayTests
{
    /// <summary>
    /// Writes the LevelsUnlocked preference directly. These tests always call it after Play.Start
    /// and before opening the level or selection screen that reads it.
    /// </summary>
    static void Unlock(int levels)
    {
        PlayerPrefs.SetInt("LevelsUnlocked", levels);
    }

    /// <summary>
    /// Starts the hero walking and runs frames until it is hidden, which is how these tests detect
    /// death at the first enemy of levels 1 and 2.
    /// </summary>
    static void DieAtFirstEnemy()
    {
        Play.Press(KeyCode.Space);
        Play.Until(() => Play.Hidden);
    }

    /// <summary>The key down holds the hero: Idle, and still for half a second.</summary>
    static Vector3 HeldStill(KeyCode key)
    {
        Play.Press(key);
        Vector3 at = Play.Hero;
        Play.Wait(0.5f);
        Assert.Equal(PlayerState.Idle, Play.State);
        Assert.Equal(at, Play.Hero);
        return at;
    }

    /// <summary>A start with level 2 open and the ad skips and cooldown set to none.</summary>
    static void StartWithAdsDue(RuntimePlatform platform = RuntimePlatform.Android)
    {
        Play.Start(platform);
        Unlock(2);
        Ads(0, 0);
    }

    /// <summary>
    /// Writes private AdManager fields by name. If either field is renamed, GetField returns null
    /// and SetValue throws, failing the test. Setting both to 0 makes the next interstitial request
    /// due at once, which StartWithAdsDue and the banner test rely on.
    /// </summary>
    static void Ads(int skips, int cooldown)
    {
        AdManager ads = GameManager.inst.adManager;
        typeof(AdManager).GetField("autoSkipFirstInterstitials", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(ads, skips);
        typeof(AdManager).GetField("interstitialCooldown", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(ads, cooldown);
    }

    /// <summary>
    /// Sends the app to the background and back, then runs one frame so that any pause handling
    /// shows before the caller checks the screens.
    /// </summary>
    static void PauseInBackground()
    {
        Engine.SendApplicationPause(true);
        Engine.SendApplicationPause(false);
        Engine.Frame();
    }

    [Fact]
    public void Level1PlayedToTheDoor()
    {
        Play.Start();
        Play.StartLevel(1);
        Play.Press(KeyCode.Space);
        Assert.Equal(PlayerState.Walk, Play.State);

        Play.JumpAt(5.4f);
        // After the first jump exactly one checkpoint is recorded; completing the level empties
        // the list again.
        Assert.Single(PlayerController.inst.checkPoints);
        Play.JumpAt(10.4f);
        Play.Until(() => Play.State == PlayerState.Climb);

        // Held on the ladder, then on up.
        HeldStill(KeyCode.LeftControl);
        Play.Release(KeyCode.LeftControl);
        Assert.Equal(PlayerState.Climb, Play.State);

        Play.Until(() => Play.Hero.y > 4f && Play.State == PlayerState.Walk);
        Play.Until(() => UIManager.isActive("LevelCompleteScreen"));
        string output = Play.Output();
        Assert.Contains("GameAnalytics: Start World_01 Level_1 Start", output);
        // The logged completion time is RunningTime cast to int, so a run of 12.9 s would be
        // logged as 12.
        Assert.Contains("GameAnalytics: Complete World_01 Level_1 Complete " + (int)GameManager.inst.RunningTime, output);
        Assert.Contains("♪ LevelComplete", output);
        Assert.Empty(PlayerController.inst.checkPoints);
        Assert.Equal(2, GameManager.inst.LevelsUnlocked);

        // Play has ended: a tap moves no hero and a background pause opens no pause screen.
        Play.Press(KeyCode.Space);
        PauseInBackground();
        Assert.DoesNotContain("♪ Jump", Play.Output());
        Assert.False(InputManager.inst.isGamePlay);
        Assert.Equal(new[] { "LevelCompleteScreen" }, Play.ActiveScreens());

        Play.Click("LevelSelectBtn");
        PauseInBackground();
        Assert.Equal(new[] { "LevelSelectionScreen" }, Play.ActiveScreens());
        UIScreen levelSelection = Play.Screen("LevelSelectionScreen");
        Assert.True(Play.Find<Button>("Level2").interactable);
        // The next playable level is highlighted with the hover sprite. After leaving the screen
        // with LeftArrowBtn, btnList[1] is back on the plain sprite.
        Assert.Equal("Level2", levelSelection.HightlightBtn.name);
        Assert.Equal("LevelBtn_hvr", Play.Find<Image>("Level2").sprite.name);

        Play.Click("LeftArrowBtn");
        Assert.Equal("LevelBtn", levelSelection.btnList[1].GetComponent<Image>().sprite.name);
        Play.Click("AchievementsBtn");
        Assert.Contains("Achievements: ACHIEVEMENT_ID_COMPLETED_LEVEL_1", Play.Output());
    }

    [Fact]
    public void Level2PlayedToTheDoor()
    {
        Play.Start();
        Unlock(2);
        Play.StartLevel(2);
        Play.Press(KeyCode.Space);
        // Level 2 needs four jumps, two before the ladder and two after it, and completing it
        // raises LevelsUnlocked to 3.
        Play.JumpAt(6.4f);
        Play.JumpAt(12.4f);
        Play.Until(() => Play.State == PlayerState.Climb);
        Play.Until(() => Play.Hero.y > 4f && Play.State == PlayerState.Walk);
        Play.JumpAt(24.4f);
        Play.JumpAt(30.4f);
        Play.Until(() => UIManager.isActive("LevelCompleteScreen"));

        Assert.Contains("GameAnalytics: Complete World_01 Level_2 Complete", Play.Output());
        Assert.Equal(3, GameManager.inst.LevelsUnlocked);
    }

    [Fact]
    public void DeathRespawnsAtTheLastCheckpointOrTheStart()
    {
        Play.Start();
        Play.StartLevel(1);
        DieAtFirstEnemy();
        Assert.Contains("GameAnalytics: Fail World_01 Level_1 Fail 1", Play.Output());
        Assert.Equal(PlayerState.Die, Play.State);
        // RunningTime stops while the hero is dead: it is read at death and is unchanged after a
        // further second.
        float diedAt = GameManager.inst.RunningTime;
        Play.Wait(1f);
        Assert.Equal(diedAt, GameManager.inst.RunningTime);

        // The TapUp from releasing LeftControl respawns the hero at level 1's checkpoint at x = 3,
        // where it waits for a tap.
        Play.Release(KeyCode.LeftControl);
        Assert.False(Play.Hidden);
        Assert.Equal(new Vector3(3f, 0.8f, 0f), Play.Hero);
        Assert.True(PlayerController.inst.waitForTap);
        Play.Press(KeyCode.Space);
        // After the tap the clock reads about 0.6 s, not diedAt, so the respawn sets the clock
        // back. The range allows for frame steps.
        Assert.InRange(GameManager.inst.RunningTime, 0.55f, 0.65f);

        // Level 2 has no checkpoint before its first enemy.
        Play.Start();
        Unlock(2);
        Play.StartLevel(2);
        DieAtFirstEnemy();
        Play.Press(KeyCode.Space);
        // With no checkpoint the hero comes back at the level start, x = 0, with the clock at 0.
        Assert.Equal(new Vector3(0f, 0.8f, 0f), Play.Hero);
        Assert.True(PlayerController.inst.waitForTap);
        Assert.Equal(0f, GameManager.inst.RunningTime);
        // A second tap starts the run, and 0.5 s of play leaves the clock between 0.45 and 0.55 s.
        Play.Press(KeyCode.Space);
        Play.Wait(0.5f);
        Assert.InRange(GameManager.inst.RunningTime, 0.45f, 0.55f);
    }

    [Fact]
    public void TapLeftDownHoldsUntilTapUp()
    {
        Play.Start();
        Play.StartLevel(1);
        Play.Press(KeyCode.Space);
        Play.Wait(0.2f);
        // DownArrow holds the hero just as LeftControl does. The hero walks for 0.2 s first, so
        // this shows the hold stops a moving hero and the release sets it walking on from the same
        // x.
        float x = HeldStill(KeyCode.DownArrow).x;
        Play.Release(KeyCode.DownArrow);
        Play.Wait(0.2f);
        Assert.Equal(PlayerState.Walk, Play.State);
        Assert.True(Play.Hero.x > x);
    }

    [Fact]
    public void PauseMenuResumesRestartsAndLeaves()
    {
        Play.Start();
        Play.StartLevel(1);
        Play.Press(KeyCode.Space);
        Play.Press(KeyCode.Escape);
        Assert.True(UIManager.isActive("GamePauseScreen"));
        float x = Play.Hero.x;
        Play.Wait(0.5f);
        Assert.Equal(x, Play.Hero.x);

        Play.Click("ResumeBtn");
        Assert.False(UIManager.isActive("GamePauseScreen"));
        Play.Wait(0.5f);
        Assert.True(Play.Hero.x > x);

        Play.Press(KeyCode.Escape);
        // Drops earlier output so that the Start event found next can only come from the restart.
        Play.Output();
        Play.Click("RestartBtn");
        Assert.Contains("GameAnalytics: Start World_01 Level_1 Start", Play.Output());
        // Restart puts the hero back at the level start, waiting for a tap, with only the game
        // screen shown.
        Assert.Equal(new Vector3(0f, 0.8f, 0f), Play.Hero);
        Assert.True(PlayerController.inst.waitForTap);
        Assert.Equal(new[] { "GamePlayScreen" }, Play.ActiveScreens());

        Play.Press(KeyCode.Space);
        Play.Press(KeyCode.Escape);
        Play.Click("MainMenuBtn");
        Assert.Equal(new[] { "MainMenuScreen" }, Play.ActiveScreens());
        // Leaving for the main menu also deactivates the level loader.
        Assert.False(GameManager.inst.levelLoader.gameObject.activeSelf);

        // Left mid-run, the hero does not fall when a level is entered again.
        Play.Output();
        Play.StartLevel(1);
        Assert.DoesNotContain("♪ Jump", Play.Output());
    }

    [Fact]
    public void AdsOnDeathsAboveLevel1()
    {
        // Level 1 asks for no ad; above it the first two requests are skipped, then a cooldown runs.
        Play.Start();
        Play.StartLevel(1);
        DieAtFirstEnemy();
        // Level 1 never even requests an interstitial.
        Assert.DoesNotContain("show interstitial", Play.Output());
        Play.Start();
        Unlock(2);
        Play.StartLevel(2);
        DieAtFirstEnemy();
        Play.Release(KeyCode.LeftControl);
        DieAtFirstEnemy();
        Play.Release(KeyCode.LeftControl);
        DieAtFirstEnemy();
        string output = Play.Output();
        Assert.Contains("Interstitial on cooldown", output);
        Assert.DoesNotContain("[interstitial ad]", output);

        // A paid build shows none.
        StartWithAdsDue();
        // isPaidVersion sits on a shared instance, so the finally block sets it back even if the
        // run throws. This leaves the later StartWithAdsDue steps on the free build.
        JRClientSettingsManager.instance.isPaidVersion = true;
        try
        {
            Play.StartLevel(2);
            DieAtFirstEnemy();
        }
        finally
        {
            JRClientSettingsManager.instance.isPaidVersion = false;
        }
        Assert.DoesNotContain("[interstitial ad]", Play.Output());
        // The paid build shows no banner in place of the ad either.
        Assert.False(UIManager.isActive("AdBannerScreen"));

        // A shown ad pauses the game; the music comes back when it is hidden, the hero on resume.
        StartWithAdsDue();
        Play.StartLevel(2);
        DieAtFirstEnemy();
        output = Play.Output();
        Assert.Contains("[interstitial ad]", output);
        // The text logged before the last Fail event ends with the background music cue, so the
        // music restarts when the ad is hidden and before the death is logged.
        Assert.EndsWith("♪ BG", output.Substring(0, output.LastIndexOf("GameAnalytics: Fail")).Trim());
        Assert.True(UIManager.isActive("GamePauseScreen"));
        // The shown ad leaves the game paused, with the pause screen up and time scale at 0, while
        // the music keeps playing. Resume then shows the hero respawned at the start.
        Assert.Equal(0f, Time.timeScale);
        Assert.True(AudioManager.inst.mainSource.isPlaying);
        Play.Click("ResumeBtn");
        Assert.False(Play.Hidden);
        Assert.Equal(new Vector3(0f, 0.8f, 0f), Play.Hero);
    }

    [Fact]
    public void BannerWhenNoInterstitialCouldBeTried()
    {
        StartWithAdsDue();
        // With no network no interstitial can be tried, so the banner screen opens instead,
        // beginning with Banner1.
        Application.internetReachability = NetworkReachability.NotReachable;
        Play.StartLevel(2);
        DieAtFirstEnemy();
        Assert.True(UIManager.isActive("AdBannerScreen"));
        Assert.Equal("Banner1", Play.Find<Image>("BannerBtn").sprite.name);
        Play.Output();
        Play.Click("BannerBtn");
        // Clicking the banner opens the store page, and CloseBtn then hides the screen.
        Assert.Contains("open URL https://play.example.com/store/apps/platformer", Play.Output());
        Play.Click("CloseBtn");
        Assert.False(UIManager.isActive("AdBannerScreen"));

        Play.Release(KeyCode.LeftControl);
        // Resetting the counters makes the next death ask for an ad again. The banner shown then
        // is Banner2, so repeated banners do not reuse the same sprite.
        Ads(0, 0);
        DieAtFirstEnemy();
        Assert.Equal("Banner2", Play.Find<Image>("BannerBtn").sprite.name);

        // No banners for this platform: the screen closes itself.
        StartWithAdsDue(RuntimePlatform.LinuxPlayer);
        Application.internetReachability = NetworkReachability.NotReachable;
        Play.StartLevel(2);
        DieAtFirstEnemy();
        Assert.False(UIManager.isActive("AdBannerScreen"));
    }

    [Fact]
    public void SaveLevelWritesWhatLoadLevelRebuilds()
    {
        Play.Start();
        Play.StartLevel(1);
        LevelCreator creator = GameObject.Find("GamePlay").GetComponent<LevelCreator>();
        // Assert.Equal compares the snapshots in order, so LoadLevel must rebuild the same
        // objects, with the same name, tag, position, scale and layer, in the same hierarchy
        // order.
        string[] before = Objects(creator);

        creator.SaveLevel();
        creator.DeleteLevel();
        Assert.Empty(Objects(creator));
        // DeleteLevel removes every level object and hides the player by scaling it to zero rather
        // than destroying it.
        Assert.Equal(Vector3.zero, creator.playerObj.transform.localScale);

        creator.LoadLevel(1);
        Assert.Equal(before, Objects(creator));
        // Level 1 holds seven such objects, so the equality cannot pass on two empty lists.
        Assert.Equal(7, before.Length);
    }

    /// <summary>
    /// Leaves out children tagged Untagged or Player so that only level objects remain, each
    /// written as one "name tag position scale layer" string.
    /// </summary>
    static string[] Objects(LevelCreator creator)
    {
        return creator.gameObject.GetComponentsInChildren<Transform>()
            .Where(t => t.tag != "Untagged" && t.tag != "Player")
            .Select(t => t.name + " " + t.tag + " " + t.position + " " + t.localScale + " " + t.gameObject.layer).ToArray();
    }
}
