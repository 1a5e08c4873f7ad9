// Stand-in for the Unity engine's immediate-mode GUI (GUI, Matrix4x4) and asset caching (Caching, AssetBundle): the host clicks and types, what is shown is printed on standard output.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Controls drawn in OnGUI. A button answers true in the frame in which the host clicked its caption
    /// (UnityHost.ClickButton); a text field answers the text the host typed into it in that frame
    /// (UnityHost.TypeText, fields counted in the order they are drawn), else its current text. Each control
    /// prints its caption or text when it changes.
    /// </summary>
    public static class GUI
    {
        private static readonly Dictionary<string, string> _shown = new Dictionary<string, string>();
        private static int _fieldIndex;
        private static int _textIndex;

        internal static string Clicked;
        internal static readonly Dictionary<int, string> Typed = new Dictionary<int, string>();

        public static Matrix4x4 matrix { get; set; }

        public static bool Button(Rect position, string text)
        {
            Show("Button", text);
            if (Clicked == null || Clicked != text)
            {
                return false;
            }
            Clicked = null;
            return true;
        }

        public static void Label(Rect position, string text)
        {
            Show("Label", text);
        }

        public static string TextArea(Rect position, string text)
        {
            Show("TextArea", text);
            return text;
        }

        public static string TextField(Rect position, string text)
        {
            string typed;
            var result = Typed.TryGetValue(_fieldIndex++, out typed) ? typed : text;
            Show("TextField", result);
            return result;
        }

        /// <summary>Starts counting the frame's controls afresh.</summary>
        internal static void BeginFrame()
        {
            _fieldIndex = 0;
            _textIndex = 0;
        }

        /// <summary>Drops the host's input once the frame's OnGUI has seen it.</summary>
        internal static void EndFrame()
        {
            Clicked = null;
            Typed.Clear();
        }

        internal static void Reset()
        {
            EndFrame();
            _shown.Clear();
        }

        private static void Show(string kind, string text)
        {
            var key = kind + " " + _textIndex++;
            string last;
            if (_shown.TryGetValue(key, out last) && last == text)
            {
                return;
            }
            _shown[key] = text;
            System.Console.WriteLine("GUI." + kind + ": " + text);
        }
    }

    public struct Matrix4x4
    {
        internal float[] Elements;

        /// <summary>The matrix that scales, then rotates, then translates (row-major elements).</summary>
        public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
        {
            var x = q * new Vector3(s.x, 0f, 0f);
            var y = q * new Vector3(0f, s.y, 0f);
            var z = q * new Vector3(0f, 0f, s.z);
            return new Matrix4x4
            {
                Elements = new[]
                {
                    x.x, y.x, z.x, pos.x,
                    x.y, y.y, z.y, pos.y,
                    x.z, y.z, z.z, pos.z,
                    0f, 0f, 0f, 1f
                }
            };
        }
    }

    public static class Caching
    {
        /// <summary>Deletes the downloaded asset bundles; none are downloaded here, so it always succeeds.</summary>
        public static bool CleanCache()
        {
            return true;
        }
    }

    public class AssetBundle : Object
    {
        private readonly List<Object> _assets = new List<Object>();

        public Object[] LoadAll()
        {
            return _assets.ToArray();
        }
    }
}
