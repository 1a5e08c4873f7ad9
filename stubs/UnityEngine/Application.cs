// Stand-in for the Unity engine's runtime services: Application, Debug, Time, PlayerPrefs, Resources, Screen, SystemInfo.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum LogType
    {
        Error,
        Assert,
        Warning,
        Log,
        Exception
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public enum SystemLanguage
    {
        Belarusian,
        English,
        Russian,
        Ukrainian
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        internal static event LogCallback LogReceived;

        public static string persistentDataPath { get; internal set; }

        public static string loadedLevelName { get; internal set; }

        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;

        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        /// <summary>Replaces the scene at the end of the frame.</summary>
        public static void LoadLevel(string name)
        {
            UnityHost.RequestScene(name);
        }

        public static AsyncOperation LoadLevelAsync(string levelName)
        {
            return UnityHost.RequestScene(levelName);
        }

        public static void Quit()
        {
            if (UnityHost.QuitRequested)
            {
                return;
            }
            UnityHost.Broadcast("OnApplicationQuit");
            PlayerPrefs.Save();
            UnityHost.QuitRequested = true;
            Debug.Log("Application.Quit");
        }

        public static void OpenURL(string url)
        {
            // Only logs the address in this stub, unlike Unity, which opens it in the platform's
            // browser or handler.
            Debug.Log("OpenURL: " + url);
        }

        public static void RegisterLogCallback(LogCallback handler)
        {
            LogReceived = handler;
        }

        /// <summary>Hands a message to the log callback; an exception in the callback is printed, not thrown.</summary>
        internal static void Log(string condition, string stackTrace, LogType type)
        {
            try
            {
                LogReceived?.Invoke(condition, stackTrace, type);
            }
            catch (Exception e)
            {
                Console.WriteLine("Exception in the log callback: " + e);
            }
        }
    }

    public static class Debug
    {
        public static bool isDebugBuild
        {
            // Always true in this stub, unlike Unity, which gives true only in the Editor and in
            // development builds.
            get { return true; }
        }

        public static void Log(object message)
        {
            Write(LogType.Log, message, string.Empty);
        }

        public static void LogWarning(object message)
        {
            Write(LogType.Warning, message, string.Empty);
        }

        public static void LogError(object message)
        {
            Write(LogType.Error, message, Environment.StackTrace);
        }

        public static void LogException(Exception exception)
        {
            Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace);
        }

        private static void Write(LogType type, object message, string stackTrace)
        {
            var text = message == null ? "Null" : message.ToString();
            Console.WriteLine(type == LogType.Log ? text : type + ": " + text);
            if (type == LogType.Exception)
            {
                Console.WriteLine(stackTrace);
            }
            Application.Log(text, stackTrace, type);
        }
    }

    public static class Time
    {
        private static float _step;

        public static float time { get; private set; }

        public static float deltaTime { get; private set; }

        public static float unscaledTime { get; private set; }

        public static float unscaledDeltaTime { get; private set; }

        public static int frameCount { get; private set; }

        public static float timeScale { get; set; } = 1f;

        internal static void Reset(float step)
        {
            _step = step;
            time = deltaTime = unscaledTime = unscaledDeltaTime = 0f;
            frameCount = 0;
            timeScale = 1f;
        }

        /// <summary>
        /// Each frame here advances by the fixed step given to Reset, unlike Unity, which measures
        /// the real time between frames.
        /// </summary>
        internal static void Advance()
        {
            frameCount++;
            unscaledDeltaTime = _step;
            unscaledTime += _step;
            deltaTime = _step * timeScale;
            time += deltaTime;
        }
    }

    /// <summary>Preferences kept in a file under Application.persistentDataPath.</summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, string> _values;

        private static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath ?? ".", "PlayerPrefs.txt"); }
        }

        private static Dictionary<string, string> Values
        {
            get
            {
                if (_values == null)
                {
                    _values = new Dictionary<string, string>();
                    if (File.Exists(FilePath))
                    {
                        foreach (var line in File.ReadAllLines(FilePath).Where(l => l.Contains('\t')))
                        {
                            var tab = line.IndexOf('\t');
                            _values[Unescape(line.Substring(0, tab))] = Unescape(line.Substring(tab + 1));
                        }
                    }
                }
                return _values;
            }
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            int value;
            return HasKey(key) && int.TryParse(Values[key], out value) ? value : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return HasKey(key) ? Values[key] : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value.ToString();
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value ?? string.Empty;
        }

        public static void DeleteKey(string key)
        {
            Values.Remove(key);
        }

        public static void DeleteAll()
        {
            Values.Clear();
        }

        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllLines(FilePath, Values.Select(p => Escape(p.Key) + "\t" + Escape(p.Value)));
        }

        internal static void Reload()
        {
            _values = null;
        }

        private static string Escape(string s)
        {
            return s.Replace("\\", "\\\\").Replace("\n", "\\n").Replace("\t", "\\t");
        }

        private static string Unescape(string s)
        {
            return s.Replace("\\t", "\t").Replace("\\n", "\n").Replace("\\\\", "\\");
        }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    /// <summary>Loads prefabs and text assets from the Resources folder beside the binaries; other assets are absent and load as null.</summary>
    public static class Resources
    {
        private static readonly string[] _textExtensions = { ".txt", ".json", ".xml", ".bytes" };

        public static string Folder
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources"); }
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            GameObject prefab;
            if (systemTypeInstance.IsAssignableFrom(typeof(GameObject)) && (UnityHost.Prefabs.TryGetValue(path, out prefab) || (prefab = PrefabLoader.Load(path)) != null))
            {
                return prefab;
            }
            if (!systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
            {
                return null;
            }
            var file = _textExtensions.Select(e => Path.Combine(Folder, path + e)).FirstOrDefault(File.Exists);
            if (file == null)
            {
                return null;
            }
            return new TextAsset { name = Path.GetFileName(path), text = System.Text.Encoding.UTF8.GetString(File.ReadAllBytes(file)) };
        }

        public static Object[] FindObjectsOfTypeAll(Type type)
        {
            return UnityHost.Objects.SelectMany(o => o._components.Cast<Object>().Prepend(o)).Where(type.IsInstanceOfType).ToArray();
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            // Unloads nothing in this stub, unlike Unity, which frees assets no longer referenced.
            return new AsyncOperation();
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Settable, with a fixed 640 by 960 size in this stub, unlike Unity, where width and
        /// height are read-only and report the actual screen.
        /// </summary>
        public static int width { get; set; } = 640;

        public static int height { get; set; } = 960;

        public static float dpi
        {
            // A fixed value in this stub, unlike Unity, which reports the device's own density.
            get { return 326f; }
        }

        public static int sleepTimeout { get; set; }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class SystemInfo
    {
        public static string deviceModel
        {
            get { return Environment.OSVersion.Platform.ToString(); }
        }

        public static string deviceUniqueIdentifier
        {
            // Gives the machine name in this stub, unlike Unity, which gives a per-device
            // identifier.
            get { return Environment.MachineName; }
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        /// <summary>
        /// The type passed in is not kept in this stub, so nothing adds the required component,
        /// unlike Unity, which adds it along with this one.
        /// </summary>
        public RequireComponent(Type requiredComponent)
        {
        }
    }
}
