/*
 * Keeps the list of GameScene entries, each with a screen name, a startup flag and a parent flag,
 * and loads them one after another. Start loads the startup-flagged entries only in the level
 * named Main, then sets IsAllScenesLoaded. LoadStartupScenes and LoadSpecificScenes choose the
 * entries and a count. LoadScenes runs LoadScene for each entry in order, updates Progress and
 * then raises AllStartupScenesLoaded. LoadScene times each load, records the entry and raises
 * SceneLoaded. Screens loaded as separate levels attach their objects through AddScene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

using UnityEngine;
using Debug = UnityEngine.Debug;

public class SceneService : Singleton<SceneService> {
    [SerializeField]
    private List<GameScene> scenes;

    private Transform cachedRoot;

    [SerializeField]
    private bool loadScenesOnStartup = true;

    private readonly List<GameScene> loadedScenes = new List<GameScene>();

    public static event Action<GameScene> SceneLoaded;
    public static event Action AllStartupScenesLoaded;

    public bool LoadScenesOnStartup { get { return loadScenesOnStartup; } }

    public List<GameScene> Scenes { get { return scenes; } }

    public static bool IsAllScenesLoaded { get; private set; }

    public List<GameScene> LoadedScenes {
        get { return loadedScenes; }
    }

    /// <summary>
    /// Each read searches the loaded objects for a UIRoot and returns its transform, or null when
    /// there is none. The setter only stores cachedRoot.
    /// </summary>
    public Transform Root {
        get {
            var uiRoot = FindObjectOfType(typeof(UIRoot)) as UIRoot;
            if (uiRoot != null) {
                cachedRoot = uiRoot.transform;
                return cachedRoot;
            }

            return null;
        }

        set { cachedRoot = value; }
    }

    /// <summary>
    /// Unity calls Reset in the editor. This one rebuilds the list by looking up each screen under
    /// the UI root by path and name.
    /// </summary>
    public void Reset() {
        scenes = new List<GameScene>();

        var root = Root;
        AddGameScene(scenes, root, "Camera/MainMenu/MainMenuPanel", "Account", false);
        AddGameScene(scenes, root, "Camera", "Achievement", false);
        // Campaign is the only entry created with hasParent false.
        AddGameScene(scenes, root, "Camera", "Campaign", true, false);
        AddGameScene(scenes, root, "Camera", "Credits", false);
        AddGameScene(scenes, root, "Camera/Cutscenes", "Cutscene01", false);
        AddGameScene(scenes, root, "Camera/Cutscenes", "Cutscene02", false);
        AddGameScene(scenes, root, "Camera/Cutscenes", "Cutscene03", false);
        AddGameScene(scenes, root, "Camera/Cutscenes", "Cutscene04", false);
        AddGameScene(scenes, root, "Camera/Cutscenes", "Cutscene05", false);
        AddGameScene(scenes, root, "Camera/Cutscenes", "Cutscene06", false);
        AddGameScene(scenes, root, "Camera/Cutscenes", "CutsceneGimp", false);
        AddGameScene(scenes, root, "Camera/Cutscenes", "CutsceneOdin", false);
        AddGameScene(scenes, root, "Camera/Cutscenes", "CutsceneThor", false);
        AddGameScene(scenes, root, "Camera", "Dialogue", true);
        AddGameScene(scenes, root, "Camera", "Debug", true);
        AddGameScene(scenes, root, "Camera", "Gate", false);
        AddGameScene(scenes, root, "Camera", "Game", true);
        AddGameScene(scenes, root, "Camera", "Leaderboard", false);
        AddGameScene(scenes, root, "Camera/Level", "LevelPause", true);
        AddGameScene(scenes, root, "Camera/Level", "LevelPreview", true);
        AddGameScene(scenes, root, "Camera/Level", "LevelVictory", true);
        AddGameScene(scenes, root, "Camera/Level", "LevelDefeat", true);
        AddGameScene(scenes, root, "Camera", "Map", true);
        AddGameScene(scenes, root, "Camera", "Settings", false);
        AddGameScene(scenes, root, "Camera", "Shop", false);
        AddGameScene(scenes, root, "Camera/Popup", "AchievementPopup", false);
        AddGameScene(scenes, root, "Camera/Popup", "DialogPopup", false);
        AddGameScene(scenes, root, "Camera/Popup", "FacebookPopup", false);
        AddGameScene(scenes, root, "Camera/Popup", "GoldRewardPopup", false);
        AddGameScene(scenes, root, "Camera/Popup", "PromoCodePopup", false);
        AddGameScene(scenes, root, "Camera/Popup", "SystemPopup", true);
        AddGameScene(scenes, root, "Camera/Popup", "TwitterPopup", false);
        AddGameScene(scenes, root, "Camera/Offer", "SpecialOffer", false);
        AddGameScene(scenes, root, "Camera/Offer", "SocialOffer", false);
        AddGameScene(scenes, root, "Camera/Offer", "SmartInvitesOffer", false);
        AddGameScene(scenes, root, "Camera", "Trollopedia", false);
        AddGameScene(scenes, root, "Camera", "CardPanel", false);
        AddGameScene(scenes, root, "Camera", "Quest", true);
    }

    private void AddGameScene(List<GameScene> gameScenes, Transform root, string path, string sceneName,
                              bool loadOnStartup, bool hasParent = true) {
        // For example, path Camera/Level with name LevelPause looks up Camera/Level/LevelPause.
        // With no UI root, both the transform and the object stay null.
        var t = root != null ? root.FindChild(path + "/" + sceneName) : null;
        var go = t != null ? t.gameObject : null;

        var scene = new GameScene();
        // The found transform is passed as the parent argument only when hasParent is true.
        scene.SetGameObject(hasParent ? t : null, go, sceneName, loadOnStartup, hasParent);
        gameScenes.Add(scene);
    }

    public IEnumerator Start() {
        // IsAllScenesLoaded is set true afterwards even when nothing loaded, and it is static, so
        // it stays set across instances.
        if (LoadScenesOnStartup && Application.loadedLevelName == "Main") {
            yield return StartCoroutine(LoadStartupScenes());
        }

        IsAllScenesLoaded = true;
    }

    public float Progress { get; set; }
    
    public IEnumerator LoadStartupScenes()
    {
        // loadedScenes is cleared first, so it lists only the screens from this run.
        loadedScenes.Clear();
        
        IEnumerable<GameScene> scenesToLoad = CreateGameSceneEnumerable(scenes);
        // The count uses the same LoadOnStartup test as the lazy filter, so with 3 flagged screens
        // Progress goes 1/3, 2/3, then 1.
        var loadCount = 0;
        foreach (var gameScene in scenes)
        {
            if (gameScene.LoadOnStartup)
            {
                loadCount ++;
            }
        }

        var loadScenes = LoadScenes(scenesToLoad, loadCount);
        // Forwarding each yielded value lets the single coroutine started by StartCoroutine wait
        // on whatever the nested loads yield.
        while (loadScenes.MoveNext())
        {
            yield return loadScenes.Current;
        }
    }

    public IEnumerator LoadSpecificScenes(List<string> sceneNamesToLoad)
    {
        var gameScenes = new List<GameScene>();
        for (int i = 0; i < sceneNamesToLoad.Count; i++)
        {
            var sceneToLoad = sceneNamesToLoad[i];
            var gameScene = scenes.FindFirstOrDefault(scene => scene.Scene == sceneToLoad);
            if (gameScene != null)
            {
                gameScenes.Add(gameScene);
                // Entries that expect a parent but have none take the current UI root, which may
                // be null.
                if (gameScene.HasParent && gameScene.Parent == null)
                {
                    gameScene.Parent = Root;
                }
            }
        }

        // Every named screen is loaded, whether or not it is marked for startup.
        var loadCount = gameScenes.Count;

        var loadScenes = LoadScenes(gameScenes, loadCount);
        while (loadScenes.MoveNext())
        {
            yield return loadScenes.Current;
        }
    }

    private IEnumerator LoadScenes(IEnumerable<GameScene> scenesToLoad, int loadCount)
    {
        var index = 0;
        foreach (var gameScene in scenesToLoad)
        {
            var load = LoadScene(gameScene);
            while (load.MoveNext())
            {
                yield return load.Current;
            }
            index++;
            // The float cast avoids integer division; 1 / 3 would give 0. With no entries the loop
            // never runs, so there is no division by zero, yet the event below still fires.
            Progress = (float)index / loadCount;
        }

        // The event is raised after every batch, LoadSpecificScenes included.
        if (AllStartupScenesLoaded != null)
        {
            AllStartupScenesLoaded();
        }
    }

    private IEnumerable<GameScene> CreateGameSceneEnumerable(List<GameScene> gameScenes)
    {
        for (var i = 0; i < gameScenes.Count; i++)
        {
            var gameScene = gameScenes[i];
            if (gameScene.LoadOnStartup)
                yield return gameScene;
        }
    }

    /// <summary>
    /// An unknown name leaves the list unchanged, but the layout refresh still runs. The object
    /// must have a SceneRoot in its hierarchy.
    /// </summary>
    public void AddScene(string scene, GameObject go) {
        var s = scenes.Find(x => x.Scene == scene);
        if (s != null) {
            s.GameObject = go;
        }

        var root = go.GetComponentInChildren<SceneRoot>();
        root.UpdateLayout();
    }

    public GameScene FindScene(string scene) {
        // Null or empty names return null without searching. Otherwise the first match is
        // returned, or null.
        if (String.IsNullOrEmpty(scene)) {
            return null;
        }

        return scenes.Find(s => s.Scene == scene);
    }

    public IEnumerator LoadScene(GameScene gameScene) {
        // The stopwatch starts before GameScene.Load and is handed to it.
        var watch = Stopwatch.StartNew();
        var load = gameScene.Load(watch);
        while (load.MoveNext()) {
            yield return load.Current;
        }
        // The entry is added each time its load finishes, with no duplicate check.
        loadedScenes.Add(gameScene);
        if (SceneLoaded != null) {
            SceneLoaded(gameScene);
        }
    }
}
