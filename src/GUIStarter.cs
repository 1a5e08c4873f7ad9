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
            new GameObject("ViewFactory").AddComponent<ViewFactory>();
            new GameObject("GameTweenManager").AddComponent<GameTweenManager>();
            new GameObject("FieldBackBuilder").AddComponent<FieldBackBuilder>();
            new GameObject("CandyFieldController").AddComponent<CandyFieldController>();
        }
    }

    /// <summary>
    /// The services that live across scenes, started once: texts, achievements and the rewards
    /// service, ads, notifications, the social and error-log services.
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
        new GameObject("SocialRemoteService").AddComponent<SocialRemoteService>();
        new GameObject("LogExceptionsToServer").AddComponent<LogExceptionsToServer>();
    }

    /// <summary>
    /// Lives come back in every scene, whatever is on screen.
    /// </summary>
    private void Update()
    {
        PlayerLifes.RestoreElapsedLifes();
    }
}
