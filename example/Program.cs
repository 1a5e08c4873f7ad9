using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using UnityEngine;

/// <summary>
/// Plays Unity's part: sets the data path, fills each scene with its starter, loads the first scene
/// and runs frames until the game quits or the given number of frames has run. Each line read from
/// standard input is a click on the button with that caption, or, as "field N: text", text typed
/// into the N-th text field drawn (from 0); one line is handed on per frame.
/// Usage: example [first scene] [frames] [data path]
/// </summary>
public static class Program
{
    private static readonly Queue<string> _input = new Queue<string>();

    public static void Main(string[] args)
    {
        var scene = args.Length > 0 ? args[0] : GUIStarter.StartSceneName;
        var frames = args.Length > 1 ? int.Parse(args[1]) : int.MaxValue;
        var dataPath = args.Length > 2 ? args[2]
            : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".match3");
        Directory.CreateDirectory(dataPath);
        new Thread(ReadInput) { IsBackground = true }.Start();

        var step = 1f / 30f;
        UnityHost.Reset(dataPath, step, Environment.TickCount);
        UnityHost.SceneHook = name => new GameObject("GUIStarter").AddComponent<GUIStarter>();
        UnityHost.LoadScene(scene);
        for (var i = 0; i < frames; i++)
        {
            HandOnInput();
            if (UnityHost.Run(1) == 0)
            {
                break;
            }
            if (frames == int.MaxValue)
            {
                Thread.Sleep(TimeSpan.FromSeconds(step));
            }
        }
        Console.WriteLine("Stopped after " + Time.frameCount + " frames.");
    }

    private static void ReadInput()
    {
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            lock (_input)
            {
                _input.Enqueue(line);
            }
        }
    }

    private static void HandOnInput()
    {
        string line;
        lock (_input)
        {
            if (_input.Count == 0)
            {
                return;
            }
            line = _input.Dequeue();
        }
        var field = Regex.Match(line, @"^field (\d+): (.*)$");
        if (field.Success)
        {
            UnityHost.TypeText(int.Parse(field.Groups[1].Value), field.Groups[2].Value);
        }
        else
        {
            UnityHost.ClickButton(line);
        }
        Console.WriteLine("> " + line);
    }
}
