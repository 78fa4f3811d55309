/*
 * Coordinates a level run: it holds the current level and the elapsed time, rebuilds the level
 * through InitiateGame, and routes deaths into the ad flow. Setting Level reloads the game, but
 * Awake writes the backing field from the saved LevelsUnlocked value, so nothing loads there. Each
 * death increments AdCount, whose setter asks AdManager for an interstitial and opens
 * AdBannerScreen when that returns false outside the paid version. A coroutine updates
 * RunningTime, and every write to it is forwarded to EventManager.OnTimeChanged. ApplovinManager
 * ad events pause input, play and audio, and later restore input and music.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;
using GameAnalyticsSDK;
using Colorful;
using Assets.Scripts;


public class GameManager : MonoBehaviour {

    private const int HIGHEST_LEVEL_NUMBER_BEFORE_ADS_SHOWING = 1;
    private const int DEATH_COUNT_PER_AD = 1;

    private const int SECONDS_BETWEEN_ADS = 10;


    public static GameManager inst;

	public Camera gameCamera;	
	public LevelCreator levelLoader;
    public JRClientSettingsManager settingsManager;

    public TutorialManager tutorial;
	public AdManager adManager;
	public Glitch glitch;
	public GaussianBlur blur;
    
    public bool isHighlightNext;
    public bool isInitiate;
    private Coroutine timeRoutine;

    // int
    private int level;
    public int startLevel = 1;
    
    /// <summary>
    /// Only a changed value triggers InitiateGame; assigning the current level again does nothing,
    /// which is why RestartGame calls InitiateGame directly.
    /// </summary>
    public int Level {
    	get {
    		return level;
		}
		
		set {
            if (level != value) {
		        level = value;
                InitiateGame();
            }
		}
    }

    private int adCount;
    private float gameSecondofLastAd = -100.0f;

    // bool
    public bool isLocked = true;
    public bool isTesting;
    public int AdCount {
        get { return adCount; }
        set {
            // With both thresholds at 1, value % 1 is always 0, so every death after level 1 tries
            // an ad, e.g. any death on level 2. AdManager returns false both for the paid version
            // and when offline; the paid check here keeps the banner to the free version.
            if (Level > HIGHEST_LEVEL_NUMBER_BEFORE_ADS_SHOWING && value > 0 && (value % DEATH_COUNT_PER_AD == 0) && adManager != null) {
                if (!adManager.ShowInterstitial()) {
                    if (!settingsManager.isPaidVersion){
                        ShowBanner();
                    }
                }
            }
            adCount = value;
        }
    }

    public DebugText debugText;

    public float RunningTime {
        set {
            runningTime = value;
            if (EventManager.OnTimeChanged != null) {
                EventManager.OnTimeChanged(value);
            }
        }
        get { return runningTime; }
    }

    private float runningTime;

    public int LevelsUnlocked {
        // Get
        get {
            return PlayerPrefs.GetInt("LevelsUnlocked", 1);
        }

        // Set
        set {
            PlayerPrefs.SetInt("LevelsUnlocked", value);
        }
    }

    void Awake() {
		inst = this;
        Application.targetFrameRate = 60;
    	// Writes the field rather than Level, so no level load starts from Awake.
    	level = LevelsUnlocked;
        gameCamera.aspect = 1.77f;

        // Ad display blocks input and pauses play; ad hiding restores input and music only,
        // leaving Time.timeScale and the pause screen as they were.
        ApplovinManager.AdWasDisplayedEvent += HandleAdWasDisplayedEvent;
        ApplovinManager.AdWasHiddenEvent += HandleAdWasHiddenEvent;
	}

    void Start() {

        checkReferalAndSendEvent();
        settingsManager = JRClientSettingsManager.instance;
        debugText.Initialize();
    }

    void OnApplicationPause(bool pause) {
        // Acts only during gameplay input. When AdBannerScreen is open, the time scale and pause
        // screen are left alone, but the player is deactivated in both cases.
        if (pause && InputManager.inst.isGamePlay) {
            if (!UIManager.isActive("AdBannerScreen")) {
                Time.timeScale = 0f;
                UIManager.Activate("GamePauseScreen", false);
            }
            PlayerController.inst.activated = false;
        }
    }

    void HandleAdWasDisplayedEvent() {
        InputManager.inst.isDisable = true;
        if (InputManager.inst.isGamePlay) {
            Time.timeScale = 0f;
            UIManager.Activate("GamePauseScreen", false);
            PlayerController.inst.activated = false;
        }
        AudioManager.inst.StopAllSFX(); 
        AudioManager.inst.StopBGSound();
    }

    void HandleAdWasHiddenEvent() {
        InputManager.inst.isDisable = false;
        AudioManager.inst.Play(AudioType.BG);
    }

    public void GameAnalyticsProgressionEvent(GAProgressionStatus aStatus, int aLevel, string aName, int aValue = -1) {

        string world_01 = "World_01";
        string level_X = "Level_" + aLevel.ToString();

        // A negative aValue, as with the -1 default, sends the event without a value. Level 4 with
        // aValue 12 sends World_01, Level_4, aName and 12.
        if (0 > aValue) {
            GameAnalytics.NewProgressionEvent(aStatus, world_01, level_X, aName);
        } else {
            GameAnalytics.NewProgressionEvent(aStatus, world_01, level_X, aName, aValue);
        }
    }

    private void ShowInterstitial(){
        if (adManager != null && !adManager.ShowInterstitial() && !settingsManager.isPaidVersion) {
            ShowBanner();
        }
    }

    private void ShowBanner() {
           UIManager.Activate("AdBannerScreen", false); 
    }

    public void RestartGame() {
        InitiateGame();
    }

    public void PlayerDied(int aFloor){
        // Starts ActivateGlitch by name, showing the glitch effect for 0.5 s; AdCount++ then runs
        // the ad logic in its setter.
        StartCoroutine("ActivateGlitch");        
        AdCount++;

        GameAnalyticsProgressionEvent(GAProgressionStatus.Fail, Level, "Fail", aFloor);
    }
    
    // Entry Point for Initiate Game
    public void InitiateGame() {   // resets stuff.. re does level..sets player at spawnpoint
        GameAnalyticsProgressionEvent(GAProgressionStatus.Start, Level, "Start");

        // isInitiate stays true for the whole synchronous reload. Enemies are hidden before
        // loading and shown again only after the player is placed.
        isInitiate = true;        
        // Closedown active enemies before loading new level
        levelLoader.enemyParent.gameObject.SetActive(false);

        ResetTime();
        // Levels with no saved data fall back to startLevel. The backing field is set, because the
        // Level setter would call InitiateGame again.
        if (FileIO.Load<List<ObjInfo>>("LevelData" + Level, true) == null || FileIO.Load<List<ObjInfo>>("LevelData" + Level, true).Count == 0 ) {
            level = startLevel;           
        }
        // Loads the level after the fallback: when LevelData5 loads as null or empty, level
        // becomes 1 with the default startLevel and level 1 is loaded.
        levelLoader.LoadLevel(Level);
        
        if (EventManager.OnLevelLoaded != null) {
			EventManager.OnLevelLoaded();
        }
		
		PlayerController.inst.InitiateLevel();
        levelLoader.enemyParent.gameObject.SetActive(true);

        // The blur coroutine outlives this call; isInitiate is cleared as soon as it starts, not
        // when the blur ends.
        StartCoroutine(ActivateBlur());
        isInitiate = false;
    }

    public void CompleteGame() {
        GameAnalyticsProgressionEvent(GAProgressionStatus.Complete, Level, "Complete", (int)RunningTime);
        
        if (Level == 1) {
        	tutorial.Hide(3);
		}
        isHighlightNext = true;
    }

    #region TIME

    public void ResetTime() {
    	// Stops the timer before zeroing so the coroutine cannot overwrite RunningTime on the next
    	// frame. Time stays at 0 until StartTime or RestartTimerForCheckpoint runs.
    	if (timeRoutine != null) {
    		StopCoroutine(timeRoutine);
		}
    	RunningTime = 0.0f;
    }

    public void StartTime() {
    	if (timeRoutine != null) {
    		StopCoroutine(timeRoutine);
		}
        timeRoutine = StartCoroutine(UpdateTime());
    }

    public void RestartTimerForCheckpoint(float aStartTime) {
    	if (timeRoutine != null) {
    		StopCoroutine(timeRoutine);
		}
        timeRoutine = StartCoroutine(UpdateTime(aStartTime));
    }

    public void stopTimeRoutine() {
        StopCoroutine(timeRoutine);
    }

    IEnumerator UpdateTime(float offset = 0.0f) {
        // Subtracting offset moves the origin back. Called at Time.time 100 with offset 12.5,
        // startTime is 87.5, so RunningTime reads 12.5 at once and then rises each frame.
        float startTime = Time.time - offset;
        while (true) {
			RunningTime = Time.time - startTime;
        	yield return null;
		}
	}
    
    #endregion TIME
    
    #region VFX
    
    IEnumerator ActivateBlur() {
        blur.enabled = true;
        
        float duration = 0.1f;
        // Steps Passes up to 3 and back to 0 at 0.1 s intervals; from 0 the effect lasts about 0.6
        // s.
        while (blur.Passes < 3) {
            yield return new WaitForSeconds(duration);
            blur.Passes++;
        }
        
        while (blur.Passes > 0) {
            yield return new WaitForSeconds(duration);
            blur.Passes--;
        }
        blur.enabled = false;
    }

    #endregion VFX
    
    #region referalStuff

    private void checkReferalAndSendEvent () {
    }
    
    private Dictionary<string, string> parseUrlQueryParameters(string anUrl) {
        if (Debug.isDebugBuild) { Debug.Log("Attempting to parse URL: " + anUrl); }
        
        Dictionary<string, string> queryParameters = new Dictionary<string, string>();
        if (anUrl != null) {
            int questionMarkIndex = anUrl.IndexOf('?');
            if (questionMarkIndex != -1) {
                // Only the text between the first and second '?' is read, so "x?a=1?b=2" yields
                // just a=1.
                string queryParameterString = anUrl.Split('?')[1];
                
                if (queryParameterString != null) {
                    if (queryParameterString.IndexOf('&') != -1) {
                        if (Debug.isDebugBuild) { Debug.Log("Found multiple parameters: " + queryParameterString); }
                        string[] parameterArray = queryParameterString.Split('&');
                        for (int i = 0; i < parameterArray.Length; i++) {
                            if (!string.IsNullOrEmpty(parameterArray[i])) {
                                // Pairs with an empty key or value, or with no '=', are dropped.
                                // From "a=b=c" only a=b is kept. A repeated key makes
                                // Dictionary.Add throw.
                                string[] keyAndValue = parameterArray[i].Split('=');
                                if (keyAndValue.Length > 1 && !string.IsNullOrEmpty(keyAndValue[0]) && !string.IsNullOrEmpty(keyAndValue[1])) {
                                    queryParameters.Add(keyAndValue[0], keyAndValue[1]);
                                    if (Debug.isDebugBuild) { Debug.Log(string.Format("Added URL parameter: {0}={1}", keyAndValue[0], keyAndValue[1])); }
                                }
                            }
                        }
                    } else if (queryParameterString.IndexOf('=') != -1) {
                        if (Debug.isDebugBuild) { Debug.Log("Found only one parameter: " + queryParameterString); }
                        string[] keyAndValue = queryParameterString.Split('=');
                        if (!string.IsNullOrEmpty(keyAndValue[0]) && !string.IsNullOrEmpty(keyAndValue[1])) {
                            queryParameters.Add(keyAndValue[0], keyAndValue[1]);
                            if (Debug.isDebugBuild) { Debug.Log(string.Format("Added URL parameter: {0}={1}", keyAndValue[0], keyAndValue[1])); }
                        }
                    }                        
                }
            }
        }
        
        // Null input, input without '?' or input with no usable pair returns an empty dictionary
        // and logs an error.
        if (queryParameters.Count == 0) {
            Debug.LogError("Failed to retrieve parameters from URL: " + anUrl);
        }
        return queryParameters;
    }

    #endregion

    IEnumerator ActivateGlitch() {
        glitch.enabled = true;
        yield return new WaitForSeconds(0.5f);
        glitch.enabled = false;
    }

    [ContextMenu("Run")]
    public void Test() {        
        // Editor context-menu action that clears every PlayerPrefs key, including LevelsUnlocked
        // and the Sound and Music settings.
        PlayerPrefs.DeleteAll();
    }
}
