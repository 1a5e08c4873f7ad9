using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class StartTests
{
    /// <summary>Starts the program as the example does: a fresh data path (and database), or the last start's as it was left, the scene hook, the first scene.</summary>
    internal static void StartGame(string scene = GUIStarter.StartSceneName, bool again = false)
    {
        var dataPath = again ? Application.persistentDataPath : Path.Combine(Path.GetTempPath(), "match3-tests", Path.GetRandomFileName());
        Directory.CreateDirectory(dataPath);
        UnityHost.Reset(dataPath);
        if (!again)
        {
            GameDbController.Instance.ReinitDB(false);
        }
        // A new process has no scene behind it: back from a level, the start scene would open the map.
        typeof(GUIStarter).GetField("_lastScene", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, null);
        // Nor a popup's close callback left from a popup still open.
        PopupAwards.OnClose = null;
        UnityHost.SceneHook = name => new GameObject("GUIStarter").AddComponent<GUIStarter>();
        UnityHost.LoadScene(scene);
    }

    /// <summary>Starts the Game scene on the level, its metadata loaded anew.</summary>
    internal static void StartLevel(int level)
    {
        GameplaySettings.Level = level;
        AppModel.LevelModel.Metadata = null;
        StartGame(GUIStarter.GameSceneName);
    }

    [Fact]
    public void StartSetsTheLayoutTheScreensAndTheServicesGoing()
    {
        Screen.width = 768;
        Screen.height = 1024;
        StartGame();
        UnityHost.Run(2);

        Assert.Equal(GUIStarter.StartSceneName, Application.loadedLevelName);
        Assert.Equal(1, GUIResolution.ResolutionIndex);
        Assert.NotNull(WindowManager.Instance);
        Assert.NotNull(GameObject.Find("WindowMain"));
        Assert.NotNull(Object.FindObjectOfType<ShowConsoleButton>());
        Assert.NotNull(Object.FindObjectOfType<GameNotificationsManager>());
        Assert.Equal(1, GameDbController.Instance.GetLastUnlockedLevelIndex());
        Screen.width = 640;
        Screen.height = 960;
    }
}
