/*
 * Builds every object, component and reference the game expects, then activates them in one pass.
 * Create records each object that should start active in activeAtStart. Objects created with
 * active false, such as GamePlay, Prefabs and every screen but the main menu, are left for the
 * game to switch on. Helpers add trigger boxes, prefabs, screens with their buttons, sprites and
 * labels. Each screen is entered into UIManager.screens in creation order. GameManager gets its
 * references last, just before the activation loop.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using Colorful;

/// <summary>
/// Builds what the scene held, with the game's classes wired as the inspector did. Every object is
/// built inactive and switched on at the end in this order, so each Awake finds its references.
/// </summary>
public static class MainScene
{
    /// <summary>
    /// Objects to switch on at the end of Load, in creation order, which is the order their Awake
    /// methods run in.
    /// </summary>
    private static List<GameObject> activeAtStart;

    public static void Load()
    {
        // Clearing first means a second Load doesn't list every screen twice.
        UIManager.screens.Clear();
        activeAtStart = new List<GameObject>();

        GameObject cameraObj = Create("Main Camera", null);
        Camera camera = cameraObj.AddComponent<Camera>();
        Glitch glitch = cameraObj.AddComponent<Glitch>();
        // Both camera effects start off; GameManager gets them below.
        glitch.enabled = false;
        GaussianBlur blur = cameraObj.AddComponent<GaussianBlur>();
        blur.enabled = false;

        Create("EventSystem", null).AddComponent<EventSystem>();
        Create("InputManager", null).AddComponent<InputManager>();

        GameObject audioObj = Create("AudioManager", null);
        AudioManager audioManager = audioObj.AddComponent<AudioManager>();
        // Three effect sources and one main source, all on the same object.
        audioManager.sfxSource = new AudioSource[] { audioObj.AddComponent<AudioSource>(), audioObj.AddComponent<AudioSource>(), audioObj.AddComponent<AudioSource>() };
        audioManager.mainSource = audioObj.AddComponent<AudioSource>();

        GameManager gameManager = Create("GameManager", null).AddComponent<GameManager>();
        AdManager adManager = Create("AdManager", null).AddComponent<AdManager>();
        adManager.gameManager = gameManager;
        Create("TuneManager", null).AddComponent<TuneManager>();
        PlayGamesManager playGames = Create("PlayGamesManager", null).AddComponent<PlayGamesManager>();
        NativeShare share = Create("NativeShare", null).AddComponent<NativeShare>();

        // The level: inactive until GamePlayScreen shows it.
        GameObject gamePlay = Create("GamePlay", null, false);
        LevelCreator levelCreator = gamePlay.AddComponent<LevelCreator>();
        levelCreator.groundParent = Create("Grounds", gamePlay).transform;
        levelCreator.doorParent = Create("Doors", gamePlay).transform;
        levelCreator.ladderParent = Create("Ladders", gamePlay).transform;
        levelCreator.checkParent = Create("CheckPoints", gamePlay).transform;
        GameObject enemies = Create("Enemies", gamePlay);
        levelCreator.enemyParent = enemies.transform;
        levelCreator.batParent = Create("Bats", enemies).transform;
        levelCreator.launcherParent = Create("BulletLaunchers", enemies).transform;
        levelCreator.rotatingSpikeParent = Create("RotatingSpikes", enemies).transform;
        levelCreator.snakeParent = Create("Snakes", enemies).transform;
        levelCreator.spiderParent = Create("Spiders", enemies).transform;
        levelCreator.spikeParent = Create("Spikes", enemies).transform;

        GameObject hero = Create("Hero", gamePlay);
        hero.tag = "Player";
        // A trigger box 1.6 high centered on the hero, so its bottom edge is 0.8 below the hero's
        // center.
        Box(hero, 0.8f, 1.6f);
        SkeletonAnimation normalSkeleton = Create("HeroSkeleton", hero).AddComponent<SkeletonAnimation>();
        SkeletonAnimation climbSkeleton = Create("HeroClimbSkeleton", hero).AddComponent<SkeletonAnimation>();
        GameObject feet = Create("Feet", hero);
        // Moved down 0.8 so the feet box sits on the bottom edge of the hero box.
        feet.transform.localPosition = new Vector3(0, -0.8f, 0);
        Box(feet, 0.5f, 0.2f);
        CheckContact contact = feet.AddComponent<CheckContact>();
        PlayerController player = hero.AddComponent<PlayerController>();
        // Each string must equal the name of the private field in PlayerController. Renaming a
        // field there means changing it here too. PlayerController's Awake reads these skeletons,
        // which works because the hero only wakes after they are set.
        Engine.Set(player, "normalSkeleton", normalSkeleton);
        Engine.Set(player, "climbSkeleton", climbSkeleton);
        Engine.Set(player, "feet", contact);
        levelCreator.playerObj = hero;

        TutorialManager tutorial = Create("Tutorial", gamePlay).AddComponent<TutorialManager>();
        GameObject[] hints = new GameObject[4];
        // Four hints, PhoneHint1 to PhoneHint4, under the tutorial object.
        for (int i = 0; i < hints.Length; i++)
            hints[i] = Create("PhoneHint" + (i + 1), tutorial.gameObject);
        Engine.Set(tutorial, "tutorialObjectsPhone", hints);
        // The web list is left empty.
        Engine.Set(tutorial, "tutorialObjectsWeb", new GameObject[0]);

        // Prefabs, kept out of play in an inactive holder.
        GameObject prefabs = Create("Prefabs", null, false);
        levelCreator.groundPrefab = Prefab(prefabs, "Ground", "Ground", 1f, 1f);
        levelCreator.doorPrefab = Prefab(prefabs, "Door", "Door", 1f, 2f);
        levelCreator.ladderPrefab = Prefab(prefabs, "Ladder", "Ladder", 1f, 1f);
        levelCreator.checkPrefab = Prefab(prefabs, "CheckPoint", "CheckPoint", 0.5f, 1.6f);
        // Enemy prefabs all carry the Enemy tag, which is what makes PlayerController kill the
        // hero on contact.
        levelCreator.batPrefab = EnemyPrefab(prefabs, EnemyType.Bat);
        levelCreator.launcherPrefab = EnemyPrefab(prefabs, EnemyType.BulletLauncher);
        levelCreator.rotatingSpikePrefab = EnemyPrefab(prefabs, EnemyType.RotatingSpike);
        levelCreator.snakePrefab = EnemyPrefab(prefabs, EnemyType.Snake);
        levelCreator.spiderPrefab = EnemyPrefab(prefabs, EnemyType.Spider);
        levelCreator.spikePrefab = EnemyPrefab(prefabs, EnemyType.Spike);

        // Screens.
        GameObject canvas = Create("Canvas", null);

        // Buttons are added to btnList in the order given, so btnList[3] is ShareButton.
        MainMenuScreen mainMenu = Screen<MainMenuScreen>(canvas, true, "PlayBtn", "SettingsBtn", "AchievementsBtn", "ShareButton");
        Engine.Set(mainMenu, "shareScript", share);
        Engine.Set(mainMenu, "playGamesManager", playGames);
        ShareButton jiggle = mainMenu.btnList[3].AddComponent<ShareButton>();
        // Values for the share button's scale tween: half a second, up to 1.2 times size.
        Engine.Set(jiggle, "tweeningduration", 0.5f);
        Engine.Set(jiggle, "tweeningVector", new Vector3(1.2f, 1.2f, 1.2f));
        Engine.Set(jiggle, "scale", true);
        GameObject version = Create("VersionText", mainMenu.gameObject);
        version.AddComponent<VersionDisplay>().textScript = version.AddComponent<Text>();

        LevelSelectionScreen levelSelection = Screen<LevelSelectionScreen>(canvas, false, "Level1", "Level2", "LeftArrowBtn");
        // spriteList[0] is the normal level button and spriteList[1] the hover one.
        Sprites(levelSelection, "LevelBtn", "LevelBtn_hvr");
        levelSelection.btnList[0].AddComponent<Image>().sprite = levelSelection.spriteList[0];
        levelSelection.btnList[1].AddComponent<Image>().sprite = levelSelection.spriteList[0];

        SettingScreen settings = Screen<SettingScreen>(canvas, false, "SFXBtn", "MusicBtn", "ControlsBtn", "CreditsBtn", "ShareButton", "LeftArrowBtn");
        Engine.Set(settings, "shareScript", share);
        Sprites(settings, "SoundOn", "SoundOff", "MusicOn", "MusicOff");
        settings.btnList[0].AddComponent<Image>().sprite = settings.spriteList[0];
        // Indexes follow the Sprites order: 0 is SoundOn and 2 is MusicOn.
        settings.btnList[1].AddComponent<Image>().sprite = settings.spriteList[2];

        ControlScreen controls = Screen<ControlScreen>(canvas, false, "LeftArrowBtn");
        Engine.Set(controls, "webControls", Create("WebControls", controls.gameObject));
        Engine.Set(controls, "phoneControls", Create("PhoneControls", controls.gameObject));

        Screen<CreditsScreen>(canvas, false, "LeftArrowBtn");

        GamePlayScreen gamePlayScreen = Screen<GamePlayScreen>(canvas, false, "SettingsBtn");
        // The screen gets the level holder so it can switch the level on when it opens.
        gamePlayScreen.gamePlay = gamePlay;
        gamePlayScreen.txt_level = Label(gamePlayScreen, "Level");
        gamePlayScreen.txt_Time_Min = Label(gamePlayScreen, "Min");
        gamePlayScreen.txt_Time_Sec = Label(gamePlayScreen, "Sec");
        gamePlayScreen.txt_Time_MSec = Label(gamePlayScreen, "MSec");
        GameObject debugText = Create("DebugText", gamePlayScreen.gameObject);
        debugText.AddComponent<Text>();

        Screen<GamePauseScreen>(canvas, false, "ResumeBtn", "RestartBtn", "LevelSelectBtn", "MainMenuBtn");

        LevelCompleteScreen levelComplete = Screen<LevelCompleteScreen>(canvas, false, "LevelSelectBtn", "ShareButton");
        Engine.Set(levelComplete, "shareScript", share);
        Engine.Set(levelComplete, "playGamesManager", playGames);

        AdBannerScreen banner = Screen<AdBannerScreen>(canvas, false, "BannerBtn", "CloseBtn");
        // The banner picture is the Image on BannerBtn, so the picture is also the button.
        Engine.Set(banner, "bannerImage", banner.btnList[0].AddComponent<Image>());

        WebGLShareScreen webShare = Screen<WebGLShareScreen>(canvas, false, "ShareButton", "LeftArrowBtn");
        Engine.Set(webShare, "shareScript", share);
        Engine.Set(webShare, "aMessageField", Create("MessageField", webShare.gameObject).AddComponent<InputField>());
        InputField receivers = Create("ReceiversField", webShare.gameObject).AddComponent<InputField>();
        // Every change of the receivers text is passed to the share screen.
        receivers.onValueChanged.AddListener(text => webShare.onMailValueChanged());
        Engine.Set(webShare, "aRecieverMailsField", receivers);

        gameManager.gameCamera = camera;
        gameManager.levelLoader = levelCreator;
        gameManager.tutorial = tutorial;
        gameManager.adManager = adManager;
        gameManager.glitch = glitch;
        gameManager.blur = blur;
        // The DebugText component goes on the object made with the gameplay screen.
        gameManager.debugText = debugText.AddComponent<DebugText>();

        // Must name the one screen created active.
        UIManager.currentScreen = "MainMenuScreen";
        // Activation happens in creation order, so managers wake before the screens that use them.
        foreach (GameObject go in activeAtStart)
            go.SetActive(true);
    }

    /// <summary>
    /// A new object, held inactive until the end of Load when active is true.
    /// </summary>
    private static GameObject Create(string name, GameObject parent, bool active = true)
    {
        GameObject go = new GameObject(name);
        // Deactivated before any component is added, so none of them wakes before the end of Load.
        go.SetActive(false);
        if (parent != null)
            go.transform.parent = parent.transform;
        // Objects created with active false are never switched on here.
        if (active)
            activeAtStart.Add(go);
        return go;
    }

    private static void Box(GameObject go, float width, float height)
    {
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        // Triggers, so contacts reach OnTriggerEnter2D and OnTriggerExit2D instead of pushing
        // bodies apart.
        box.isTrigger = true;
    }

    private static GameObject Prefab(GameObject holder, string name, string tag, float width, float height)
    {
        GameObject go = Create(name, holder);
        go.tag = tag;
        Box(go, width, height);
        return go;
    }

    private static GameObject EnemyPrefab(GameObject holder, EnemyType type)
    {
        // The object takes the enum name, for example Spider, and the Enemy tag.
        GameObject go = Prefab(holder, type.ToString(), "Enemy", 1f, 1f);
        go.AddComponent<Enemy>().enemyType = type;
        return go;
    }

    private static T Screen<T>(GameObject canvas, bool active, params string[] buttons) where T : UIScreen, new()
    {
        // The object takes the class name. These are the same strings the screens pass to
        // UIManager.Activate and Deactivate.
        GameObject go = Create(typeof(T).Name, canvas, active);
        T screen = go.AddComponent<T>();
        foreach (string button in buttons)
        {
            GameObject btn = Create(button, go);
            btn.AddComponent<Button>();
            screen.btnList.Add(btn);
        }
        // List order is creation order, which Program searches in reverse.
        UIManager.screens.Add(screen);
        return screen;
    }

    private static void Sprites(UIScreen screen, params string[] names)
    {
        foreach (string name in names)
            screen.spriteList.Add(Resources.Load<Sprite>("UI/" + name));
    }

    private static Text Label(UIScreen screen, string name)
    {
        return Create(name, screen.gameObject).AddComponent<Text>();
    }
}
