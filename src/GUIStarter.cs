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
                LevelDataLoader.SetupLevelModel(GameplaySettings.Level);
            }
            // The pool records come from the scene; here there are none, so built inactive to set them before Awake.
            var pool = new GameObject("ObjectsPoolInitializer");
            pool.SetActive(false);
            pool.AddComponent<ObjectsPoolInitializer>().PooledObjects = new PoolRecord[0];
            pool.SetActive(true);
            // Shown before the field wakes, which publishes the targets the window shows.
            _windows.OpenWindow<WindowGame>();
            new GameObject("ViewFactory").AddComponent<ViewFactory>();
            new GameObject("GameTweenManager").AddComponent<GameTweenManager>();
            new GameObject("FieldBackBuilder").AddComponent<FieldBackBuilder>();
            new GameObject("CandyFieldView").AddComponent<CandyFieldView>();
            new GameObject("CandyFieldController").AddComponent<CandyFieldController>();
            new GameObject("LevelController").AddComponent<LevelController>();
        }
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
