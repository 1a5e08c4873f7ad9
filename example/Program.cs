using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using UnityEngine;

/// <summary>
/// Plays Unity's part: sets the data path, fills each scene with its starter, loads the first scene
/// and runs frames until the game quits or the given number of frames has run. Each line read from
/// standard input is a click on the IMGUI button with that caption; as "field N: text", text typed
/// into the N-th text field drawn (from 0); as "click name" or "click Screen/path/to/object", a touch
/// on that active UI object. One line is handed on per frame. After each frame it prints what changed
/// on screen: the screens shown and hidden, their buttons and their label texts.
/// Usage: example [first scene] [frames] [data path]
/// </summary>
public static class Program
{
    private static readonly Queue<string> _input = new Queue<string>();
    private static readonly Dictionary<string, Dictionary<string, string>> _screens = new Dictionary<string, Dictionary<string, string>>();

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
            PrintScreens();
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
        Console.WriteLine("> " + line);
        var field = Regex.Match(line, @"^field (\d+): (.*)$");
        if (field.Success)
        {
            UnityHost.TypeText(int.Parse(field.Groups[1].Value), field.Groups[2].Value);
        }
        else if (line.StartsWith("click "))
        {
            Click(line.Substring("click ".Length).Trim());
        }
        else
        {
            UnityHost.ClickButton(line);
        }
    }

    /// <summary>
    /// A touch on an active object, by name or by its path from a shown screen: it gets the OnClick
    /// message, as NGUI sends it, unless its button is disabled.
    /// </summary>
    private static void Click(string target)
    {
        var slash = target.IndexOf('/');
        var screen = slash < 0 ? null : GameObject.Find(target.Substring(0, slash));
        var found = slash < 0
            ? UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.name == target).ToList()
            : new[] { screen == null ? null : screen.transform.FindChild(target.Substring(slash + 1)) }.Where(t => t != null && t.gameObject.activeInHierarchy).ToList();
        if (found.Count > 1)
        {
            found = found.Where(IsClickable).ToList();
        }
        if (found.Count != 1)
        {
            Console.WriteLine(found.Count == 0 ? "click " + target + ": nothing there" : "click " + target + ": which one? " + string.Join(", ", found.Select(PathOf)));
            return;
        }
        var button = found[0].GetComponent<UIButton>();
        if (!IsClickable(found[0]))
        {
            Console.WriteLine("click " + target + (button != null ? ": the button is disabled" : ": nothing answers there"));
            return;
        }
        found[0].SendMessage("OnClick");
    }

    /// <summary>An object that answers a click: a behaviour on it has OnClick, and its button, if any, is enabled.</summary>
    private static bool IsClickable(Transform t)
    {
        var button = t.GetComponent<UIButton>();
        return (button == null || button.isEnabled) && t.gameObject.GetComponents<MonoBehaviour>().Any(b =>
        {
            for (var type = b.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
            {
                if (type.GetMethod("OnClick", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly) != null)
                {
                    return true;
                }
            }
            return false;
        });
    }

    /// <summary>The path from the screen the object is on, as a click names it.</summary>
    private static string PathOf(Transform t)
    {
        return t.parent == null || t.parent.GetComponent<WindowManager>() != null ? t.name : PathOf(t.parent) + "/" + t.name;
    }

    /// <summary>Prints the screens shown and hidden since the last frame, and their buttons and labels that changed.</summary>
    private static void PrintScreens()
    {
        var now = new Dictionary<string, Dictionary<string, string>>();
        var manager = WindowManager.Instance;
        for (var i = 0; manager != null && i < manager.transform.childCount; i++)
        {
            var screen = manager.transform.GetChild(i);
            if (!screen.gameObject.activeInHierarchy)
            {
                continue;
            }
            var items = new Dictionary<string, string>();
            items["buttons"] = string.Join(" ", screen.GetComponentsInChildren<Transform>().Where(IsClickable).Select(t => t.name));
            foreach (var label in screen.GetComponentsInChildren<UILabel>().Where(l => l.text.Length > 0))
            {
                items[label.name] = "\"" + label.text.Replace("\n", " ") + "\"";
            }
            now[screen.name] = items;
        }
        foreach (var hidden in _screens.Keys.Except(now.Keys))
        {
            Console.WriteLine("Hidden: " + hidden);
        }
        foreach (var screen in now)
        {
            Dictionary<string, string> before;
            var shown = !_screens.TryGetValue(screen.Key, out before);
            var changed = screen.Value.Where(p => shown || !before.ContainsKey(p.Key) || before[p.Key] != p.Value).ToList();
            if (shown || changed.Count > 0)
            {
                Console.WriteLine((shown ? "Shown: " : "") + screen.Key + (shown ? "" : ":") + string.Concat(changed.Select(p => "\n  " + p.Key + (p.Key == "buttons" ? ": " : "=") + p.Value)));
            }
        }
        _screens.Clear();
        foreach (var screen in now)
        {
            _screens[screen.Key] = screen.Value;
        }
    }
}
