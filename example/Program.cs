using System;
using System.IO;
using System.Threading;
using UnityEngine;

/// <summary>
/// Plays Unity's part: sets the data path, fills each scene with its starter, loads the first scene
/// and runs frames until the game quits or the given number of frames has run.
/// Usage: example [frames] [data path]
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        var frames = args.Length > 0 ? int.Parse(args[0]) : int.MaxValue;
        var dataPath = args.Length > 1 ? args[1]
            : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".match3");
        Directory.CreateDirectory(dataPath);

        var step = 1f / 30f;
        UnityHost.Reset(dataPath, step, Environment.TickCount);
        UnityHost.SceneHook = scene => new GameObject("GUIStarter").AddComponent<GUIStarter>();
        UnityHost.LoadScene(GUIStarter.StartSceneName);
        for (var i = 0; i < frames && UnityHost.Run(1) == 1; i++)
        {
            if (args.Length == 0)
            {
                Thread.Sleep(TimeSpan.FromSeconds(step));
            }
        }
        Console.WriteLine("Stopped after " + Time.frameCount + " frames.");
    }
}
