using System.Linq;
using UnityEngine;

/// <summary>
/// The component every scene holds, and the program's start: creates the real classes the scene
/// needs and sets them going.
/// </summary>
public class GUIStarter : MonoBehaviour
{
    /// <summary>
    /// The start scene: the main window and the map.
    /// </summary>
    public const string StartSceneName = "GUI";

    /// <summary>
    /// The scene of the game field.
    /// </summary>
    public const string GameSceneName = "Game";

    private static string _lastScene;
    private WindowManager _windows;

    private void Awake()
    {
        var height = GUIResolution.ResetHeight();
        Debug.Log("GUIStarter: " + Application.loadedLevelName + ", resolution " + GUIResolution.ResolutionIndex + " (height " + height + ")");
        Debug.Log("GUIStarter: database open, last unlocked level " + GameDbController.Instance.GetLastUnlockedLevelIndex());
        // Before the services, so that the error log to the server takes the log callback after the
        // console's file log.
        if (Application.loadedLevelName == StartSceneName && Debug.isDebugBuild && FindObjectOfType<ShowConsoleButton>() == null)
        {
            new GameObject("ShowConsoleButton").AddComponent<ShowConsoleButton>();
        }
        if (FindObjectOfType<GameNotificationsManager>() == null)
        {
            StartServices();
        }
        if (Application.loadedLevelName == "DebugConsole")
        {
            new GameObject("DebugConsole").AddComponent<DebugConsole>();
        }
        if (Application.loadedLevelName == "TestRemoteScene")
        {
            new GameObject("TestRemoteScene").AddComponent<TestRemoteScene>();
        }
        // The scene's screens; back from a level the start scene opens on the map.
        _windows = new GameObject("WindowManager").AddComponent<WindowManager>();
        if (Application.loadedLevelName == StartSceneName && _lastScene == GameSceneName)
        {
            _windows.OpenWindow<WindowMap>();
        }
        else if (Application.loadedLevelName == StartSceneName)
        {
            _windows.OpenWindow<WindowMain>();
        }
        _lastScene = Application.loadedLevelName;
        if (Application.loadedLevelName == GameSceneName)
        {
            // The level is set up by the targets popup; a scene started on its own plays the current level.
            if (AppModel.LevelModel.Metadata == null)
            {
                GameplaySettings.Level = GameplaySettings.Level > 0 ? GameplaySettings.Level : GameplaySettings.LastPlayedLevel;
                GameplaySettings.Chapter = GameMapMetaManager.Instance.GetChapterForLevel(GameplaySettings.Level);
                LevelDataLoader.SetupLevelModel(GameplaySettings.Level);
            }
            // The pool records come from the scene; here there are none, so built inactive to set them before Awake.
            var pool = new GameObject("ObjectsPoolInitializer");
            pool.SetActive(false);
            pool.AddComponent<ObjectsPoolInitializer>().PooledObjects = new PoolRecord[0];
            pool.SetActive(true);
            // Shown before the field wakes, which publishes the targets the window shows.
            _windows.OpenWindow<WindowGame>();
            // The game camera shows the 9x9 field (a cell is a unit) across the screen's width; the
            // UI camera's units are pixels.
            var gameCamera = new GameObject("GameCamera");
            gameCamera.AddComponent<Camera>().orthographicSize = 9f * Screen.height / Screen.width / 2f;
            gameCamera.AddComponent<tk2dCamera>();
            gameCamera.AddComponent<GameCamera>();
            var uiCamera = new GameObject("UICamera");
            uiCamera.AddComponent<Camera>().orthographicSize = Screen.height / 2f;
            uiCamera.AddComponent<UICamera>();
            AddWithPrefabs<ViewFactory>();
            // The curves the works read: a move rises to its end; a landing's bounce and a blast's
            // push go out and come back.
            var tweens = new GameObject("GameTweenManager").AddComponent<GameTweenManager>();
            tweens._moveCandyCurve = tweens._moveInCandyCurve = tweens._moveOutCandyCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));
            tweens._candiesBounceUpCurve = tweens._bearExplosionCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.5f, 1f), new Keyframe(1f, 0f));
            AddWithPrefabs<FieldBackBuilder>();
            new GameObject("CandyFieldView").AddComponent<CandyFieldView>();
            new GameObject("CandyFieldController").AddComponent<CandyFieldController>();
            new GameObject("LevelController").AddComponent<LevelController>();
        }
    }

    /// <summary>
    /// Adds the component with its prefab fields set before it wakes, as the scene holds them: each
    /// the prefab of the field's name, under Prefabs/Candy/ for a view and Prefabs/Cell/ for the rest.
    /// </summary>
    private static void AddWithPrefabs<T>() where T : Component
    {
        var owner = new GameObject(typeof(T).Name);
        owner.SetActive(false);
        var component = owner.AddComponent<T>();
        foreach (var field in typeof(T).GetFields().Where(f => f.FieldType == typeof(GameObject)))
        {
            field.SetValue(component, Resources.Load((field.Name.EndsWith("View") ? "Prefabs/Candy/" : "Prefabs/Cell/") + field.Name));
        }
        owner.SetActive(true);
    }

    /// <summary>
    /// The services that live across scenes, started once: texts, achievements and the rewards
    /// service, ads, notifications, the Facebook bridge with the permissions the game asks for, the
    /// social and error-log services.
    /// </summary>
    private static void StartServices()
    {
        Translator.Init();
        var services = new GameObject("Services");
        DontDestroyOnLoad(services);
        services.AddComponent<TimeDelayedAchiements>();
        services.AddComponent<AchievemntsService>();
        services.AddComponent<SessionMManager>();
        services.AddComponent<UnityAdInitializer>();
        services.AddComponent<GameNotificationsManager>();
        // Made here, on the main thread, before the sync's worker thread hands work to it.
        var actionQueue = ActionQueue.Instance;
        new GameObject("FBBridge").AddComponent<FBBridge>().Requirements = new[] { "public_profile", "user_friends" };
        new GameObject("RemoteService").AddComponent<RemoteService>();
        // A kept sign-in's network is current before the first window's social buttons read it, as
        // RemoteService.Start, a frame later, would make it.
        if (VKSocialNetwork.Instance.IsLoggedIn || FBSocialNetwork.Instance.IsLoggedIn)
        {
            SocialNetwork.SetDefaultSocialNetwork(VKSocialNetwork.Instance.IsLoggedIn ? "vk" : "fb");
        }
        new GameObject("SocialRemoteService").AddComponent<SocialRemoteService>();
        new GameObject("LogExceptionsToServer").AddComponent<LogExceptionsToServer>();
    }

    /// <summary>
    /// The scene's first screens are built: their parts set themselves up (OnLevelLoaded).
    /// </summary>
    private void Start()
    {
        _windows.LevelLoaded();
    }

    /// <summary>
    /// Lives come back in every scene, whatever is on screen.
    /// </summary>
    private void Update()
    {
        PlayerLifes.RestoreElapsedLifes();
    }
}
