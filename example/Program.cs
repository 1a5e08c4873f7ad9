using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using UnityEngine;

/// <summary>
/// Plays Unity's part: sets the data path, fills each scene with its starter, loads the first scene
/// and runs frames until the game quits or the given number of frames has run. Each line read from
/// standard input is a click on the button with that caption, or, as "field N: text", text typed
/// into the N-th text field drawn (from 0); one line is handed on per frame. "swipe R C left|right|up|down"
/// and "tap R C" touch the board's cell at row R, column C once the board has settled; the board is
/// printed when it settles after a move.
/// Usage: example [first scene] [frames] [data path]
/// </summary>
public static class Program
{
    private static readonly Queue<string> _input = new Queue<string>();
    private static readonly Queue<Touch> _touches = new Queue<Touch>();
    private static SortedDictionary<string, string> _labels = new SortedDictionary<string, string>();
    private static SortedDictionary<string, string> _shown = new SortedDictionary<string, string>();
    private static CandyFieldView _board;
    private static int _idleFrames;
    private static bool _moved;

    public static void Main(string[] args)
    {
        var scene = args.Length > 0 ? args[0] : GUIStarter.StartSceneName;
        var frames = args.Length > 1 ? int.Parse(args[1]) : int.MaxValue;
        var dataPath = args.Length > 2 ? args[2]
            : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".match3");
        Directory.CreateDirectory(dataPath);
        new Thread(ReadInput) { IsBackground = true }.Start();

        var step = 1f / 30f;
        UnityHost.Reset(dataPath, step, 1);
        UnityHost.SceneHook = name => new GameObject("GUIStarter").AddComponent<GUIStarter>();
        UnityHost.LoadScene(scene);
        for (var i = 0; i < frames; i++)
        {
            HandOnInput();
            if (UnityHost.Run(1) == 0)
            {
                break;
            }
            PrintBoardIfSettled();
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
        if (HandOnTouch())
        {
            return;
        }
        string line;
        lock (_input)
        {
            if (_input.Count == 0 || WaitsForBoard(_input.Peek()))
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
        else if (IsTouch(line))
        {
            Touch(line);
        }
        else
        {
            UnityHost.ClickButton(line);
        }
        Console.WriteLine("> " + line);
    }

    /// <summary>
    /// Frames the board stands without work and its labels unchanged to count as settled: its model
    /// may pass a frame between steps, and the score counts up over frames.
    /// </summary>
    private const int SettledFrames = 3;

    private static bool IsTouch(string line)
    {
        return Regex.IsMatch(line, @"^(swipe|tap) ");
    }

    /// <summary>A swipe or tap waits until the scene's board, if any, has settled.</summary>
    private static bool WaitsForBoard(string line)
    {
        return IsTouch(line) && UnityEngine.Object.FindObjectOfType<CandyFieldView>() != null && _idleFrames < SettledFrames;
    }

    /// <summary>The next touch of a swipe or tap under way, if any, for the next frame.</summary>
    private static bool HandOnTouch()
    {
        if (_touches.Count == 0)
        {
            return false;
        }
        UnityHost.SetTouches(_touches.Dequeue());
        return true;
    }

    /// <summary>
    /// A swipe from the cell at row R, column C to its neighbour (Began, Moved, Ended) or a tap on it
    /// (Began, Ended), at the screen points the game camera shows those cells at; one touch a frame.
    /// </summary>
    private static void Touch(string line)
    {
        var touch = Regex.Match(line, @"^(swipe (\d+) (\d+) (left|right|up|down)|tap (\d+) (\d+))$");
        var camera = UnityEngine.Object.FindObjectOfType<tk2dCamera>();
        var view = UnityEngine.Object.FindObjectOfType<CandyFieldView>();
        if (!touch.Success || camera == null || view == null)
        {
            Console.WriteLine(touch.Success ? "No board in this scene." : "Write swipe R C left|right|up|down, or tap R C.");
            return;
        }
        var swipe = touch.Groups[2].Success;
        var row = int.Parse(touch.Groups[swipe ? 2 : 5].Value);
        var column = int.Parse(touch.Groups[swipe ? 3 : 6].Value);
        var to = new Dictionary<string, Index2D>
        {
            { "left", new Index2D(column - 1, row) }, { "right", new Index2D(column + 1, row) },
            { "up", new Index2D(column, row - 1) }, { "down", new Index2D(column, row + 1) }, { "", new Index2D(column, row) }
        }[touch.Groups[4].Value];
        Func<Index2D, Vector2> screen = index => camera.camera.WorldToScreenPoint(view.transform.position + (Vector3)GameFieldHelper.IndexToWorld(index, view.FieldDimensions));
        var start = screen(new Index2D(column, row));
        var end = screen(to);
        _touches.Enqueue(new Touch { phase = TouchPhase.Began, position = start });
        if (swipe)
        {
            _touches.Enqueue(new Touch { phase = TouchPhase.Moved, position = end, deltaPosition = end - start });
        }
        _touches.Enqueue(new Touch { phase = TouchPhase.Ended, position = end });
        HandOnTouch();
        _moved = true;
    }

    /// <summary>
    /// Once the board has settled after a move (or its first fill), prints it as its views stand, one
    /// letter a cell: an ordinary candy's colour in lower case, a special's (cross, twist, bomb) in
    /// upper case, J a jocker, F a fruit, W a bow, . none; beside it, the labels (by parent and name)
    /// whose text changed since.
    /// </summary>
    private static void PrintBoardIfSettled()
    {
        var view = UnityEngine.Object.FindObjectOfType<CandyFieldView>();
        var labels = new SortedDictionary<string, string>();
        foreach (var label in UnityEngine.Object.FindObjectsOfType<UILabel>())
        {
            labels[(label.transform.parent == null ? "" : label.transform.parent.name + "/") + label.name] = label.text;
        }
        _idleFrames = view != null && !view.HasActiveWork && _touches.Count == 0 && labels.SequenceEqual(_shown) ? _idleFrames + 1 : 0;
        _shown = labels;
        _moved |= view != _board;
        _board = view;
        if (!_moved || _idleFrames < SettledFrames)
        {
            return;
        }
        _moved = false;
        string text;
        var changed = labels.Where(l => !_labels.TryGetValue(l.Key, out text) || text != l.Value).Select(l => l.Key + ": " + l.Value).ToList();
        _labels = labels;
        var rows = Enumerable.Range(0, view.CandyViews.Height).Select(y => string.Concat(Enumerable.Range(0, view.CandyViews.Width).Select(x => Letter(view.CandyViews.GetItem(x, y))))).ToList();
        Console.WriteLine("Board:");
        for (var i = 0; i < Math.Max(rows.Count, changed.Count); i++)
        {
            Console.WriteLine("  " + (i < rows.Count ? rows[i] : new string(' ', view.CandyViews.Width)) + (i < changed.Count ? "   " + changed[i] : string.Empty));
        }
    }

    private static char Letter(ICandyView view)
    {
        var colored = view as BaseColoredCandyView;
        if (colored != null)
        {
            var letter = colored.Color.ToString()[0];
            return view is OrdynaryCandyView ? char.ToLower(letter) : letter;
        }
        return view == null ? '.' : view is JockerCandyView ? 'J' : view is FruitCandyView ? 'F' : 'W';
    }
}
