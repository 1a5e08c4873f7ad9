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
/// on that active UI object; "swipe R C left|right|up|down" and "tap R C" touch the board's cell at row
/// R, column C once the board has settled; "key Escape" presses that key. One line is handed on per frame.
/// After each frame it prints what changed on screen: the screens shown and hidden, their buttons and
/// their label texts; in a scene with a board, the labels go with the board, printed when it settles
/// after a move, and a hint's cells when it shows.
/// Usage: example [first scene] [frames] [data path]
/// </summary>
public static class Program
{
    private static readonly Queue<string> _input = new Queue<string>();
    private static readonly Dictionary<string, Dictionary<string, string>> _screens = new Dictionary<string, Dictionary<string, string>>();
    private static readonly Queue<Touch> _touches = new Queue<Touch>();
    private static SortedDictionary<string, string> _labels = new SortedDictionary<string, string>();
    private static SortedDictionary<string, string> _shown = new SortedDictionary<string, string>();
    private static CandyFieldView _board;
    private static int _idleFrames;
    private static List<Index2D> _hint;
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
            PrintScreens();
            PrintBoardIfSettled();
            PrintHint();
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
        else if (IsTouch(line))
        {
            Touch(line);
        }
        else if (line.StartsWith("key "))
        {
            UnityHost.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), line.Substring("key ".Length).Trim()));
        }
        else
        {
            UnityHost.ClickButton(line);
        }
    }

    /// <summary>
    /// A touch on an active object, by name or by its path from a shown screen: it gets the OnClick
    /// message, as NGUI sends it, unless its button is disabled; a map button is touched at its
    /// screen point.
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
        var mapButton = found[0].GetComponent<MapButton>();
        if (mapButton != null)
        {
            // A map button is touched where the map camera shows it, so that MapScroller handles it.
            var rect = mapButton.Rect;
            Vector2 point = UnityEngine.Object.FindObjectOfType<MapCamera>().camera.WorldToScreenPoint(new Vector3(rect.x + rect.width / 2, rect.y + rect.height / 2));
            _touches.Enqueue(new Touch { phase = TouchPhase.Began, position = point });
            _touches.Enqueue(new Touch { phase = TouchPhase.Ended, position = point });
            HandOnTouch();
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

    /// <summary>
    /// Prints the screens shown and hidden since the last frame, and their buttons and labels that
    /// changed; in a scene with a board, a shown screen's labels are left to the board's print.
    /// </summary>
    private static void PrintScreens()
    {
        var hasBoard = UnityEngine.Object.FindObjectOfType<CandyFieldView>() != null;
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
            // A button is what NGUI can touch (a button or a collider) or a map button.
            items["buttons"] = string.Join(" ", screen.GetComponentsInChildren<Transform>()
                .Where(t => IsClickable(t) && (t.GetComponent<UIButton>() != null || t.GetComponent<Collider>() != null || t.GetComponent<MapButton>() != null)).Select(t => t.name));
            var labels = screen.GetComponentsInChildren<UILabel>().Where(l => l.text.Length > 0).ToList();
            foreach (var label in labels)
            {
                var name = labels.Count(l => l.name == label.name) > 1 ? PathOf(label.transform).Substring(screen.name.Length + 1) : label.name;
                items[name] = "\"" + label.text.Replace("\n", " ") + "\"";
            }
            // On the map, the level buttons that carry an avatar and whose: the player's at the last level played, else the friend furthest on there.
            var friends = screen.name == "WindowMap" ? GameDbController.Instance.GetBestFriendsProgress() : null;
            var own = friends == null ? null : GameDbController.Instance.GetFriendInfo(SocialNetwork.Get.UserId ?? "");
            var avatars = friends == null ? new string[0] : screen.GetComponentsInChildren<Level>().Where(l => l.transform.FindChild("Avatar").gameObject.activeSelf)
                .Select(l => l.name + " (" + (own != null && l.Id == GameplaySettings.LastPlayedLevel ? own : friends.ContainsKey(l.Id) ? friends[l.Id].Value : null)?.FirstName + ")").ToArray();
            if (avatars.Length > 0)
            {
                items["avatars"] = string.Join(" ", avatars);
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
            var changed = screen.Value.Where(p => shown || (!hasBoard || p.Key == "buttons") && (!before.ContainsKey(p.Key) || before[p.Key] != p.Value)).ToList();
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

    /// <summary>
    /// Frames the board stands without work and its labels unchanged to count as settled: its model
    /// may pass a frame between steps, and the score counts up over frames.
    /// </summary>
    private const int SettledFrames = 3;

    private static bool IsTouch(string line)
    {
        return Regex.IsMatch(line, @"^(swipe|tap) ");
    }

    /// <summary>A swipe, tap or click waits until the scene's board, if any, has settled.</summary>
    private static bool WaitsForBoard(string line)
    {
        return (IsTouch(line) || line.StartsWith("click ")) && UnityEngine.Object.FindObjectOfType<CandyFieldView>() != null && _idleFrames < SettledFrames;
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

    /// <summary>Prints the cells (row, column) of a hint once, when the board shows it.</summary>
    private static void PrintHint()
    {
        var view = UnityEngine.Object.FindObjectOfType<CandyFieldView>();
        var hint = view == null ? null : (List<Index2D>)typeof(CandyFieldView).GetField("_hint", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(view);
        if (hint != null && hint != _hint)
        {
            Console.WriteLine("Hint: " + string.Join(" ", hint.Select(i => "(" + i.y + "," + i.x + ")")));
        }
        _hint = hint;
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
