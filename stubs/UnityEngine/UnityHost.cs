// Stand-in for the Unity player loop: the host's API (data path, time step, scenes, frames) and the frame's order of messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class UnityHost
    {
        private static readonly List<GameObject> _objects = new List<GameObject>();
        private static readonly List<Object> _toDestroy = new List<Object>();
        private static string _sceneToLoad;

        /// <summary>Fills a newly loaded scene with its objects; called with the scene's name.</summary>
        public static Action<string> SceneHook;

        internal static bool QuitRequested;

        internal static Touch[] Touches = new Touch[0];

        internal static readonly List<KeyCode> Keys = new List<KeyCode>();

        internal static readonly Dictionary<string, GameObject> Prefabs = new Dictionary<string, GameObject>();

        internal static IEnumerable<GameObject> Objects
        {
            get { return _objects.Where(o => !o._destroyed).ToArray(); }
        }

        /// <summary>Starts afresh: the old objects are destroyed, no prefs read, time at zero, the data kept at the given path.</summary>
        public static void Reset(string dataPath, float timeStep = 1f / 30f, int seed = 0)
        {
            foreach (var gameObject in Objects.Where(o => o.transform.parent == null))
            {
                DestroyNow(gameObject);
            }
            _objects.Clear();
            _toDestroy.Clear();
            _sceneToLoad = null;
            QuitRequested = false;
            Touches = new Touch[0];
            Keys.Clear();
            Prefabs.Clear();
            GUI.Reset();
            Application.persistentDataPath = dataPath;
            Application.loadedLevelName = string.Empty;
            PlayerPrefs.Reload();
            Time.Reset(timeStep);
            Random.InitState(seed);
        }

        /// <summary>Loads a scene at once, as the player does with the first scene.</summary>
        public static void LoadScene(string name)
        {
            Application.LoadLevel(name);
            LoadPendingScene();
        }

        /// <summary>Runs frames until Application.Quit is called or the count is reached; returns the frames run.</summary>
        public static int Run(int maxFrames)
        {
            var frames = 0;
            while (frames < maxFrames && !QuitRequested)
            {
                RunFrame();
                frames++;
            }
            return frames;
        }

        /// <summary>Clicks an IMGUI button: the first GUI.Button with this caption answers true in the next frame.</summary>
        public static void ClickButton(string caption)
        {
            GUI.Clicked = caption;
        }

        /// <summary>Types text into an IMGUI text field (counted from 0 in the order OnGUI draws them) for the next frame.</summary>
        public static void TypeText(int field, string text)
        {
            GUI.Typed[field] = text;
        }

        /// <summary>Supplies Input.touches for the next frame.</summary>
        public static void SetTouches(params Touch[] touches)
        {
            Touches = touches;
        }

        /// <summary>Presses a key (the device's back key is Escape) for the next frame.</summary>
        public static void PressKey(KeyCode key)
        {
            Keys.Add(key);
        }

        public static void RunFrame()
        {
            Time.Advance();
            var behaviours = Behaviours();
            foreach (var behaviour in behaviours.Where(b => !b._started))
            {
                if (behaviour.IsRunning && !behaviour._started)
                {
                    behaviour._started = true;
                    behaviour.Call("Start");
                }
            }
            Send(behaviours, "Update");
            foreach (var behaviour in behaviours)
            {
                foreach (var coroutine in behaviour._coroutines.ToArray())
                {
                    coroutine.Step();
                }
                behaviour._coroutines.RemoveAll(c => c.Finished);
            }
            foreach (var animation in Objects.SelectMany(o => o._components).OfType<Animation>().ToList())
            {
                animation.Advance(Time.deltaTime);
            }
            Send(behaviours, "LateUpdate");
            GUI.BeginFrame();
            Send(behaviours, "OnGUI");
            GUI.EndFrame();
            Touches = new Touch[0];
            Keys.Clear();
            EndOfFrame();
        }

        /// <summary>Sends a message to every running behaviour, as the engine does for pause and quit.</summary>
        public static void Broadcast(string message, params object[] args)
        {
            foreach (var behaviour in Behaviours().Where(b => b.IsRunning))
            {
                behaviour.Call(message, args);
            }
        }

        /// <summary>Runs a plugin's answer on a later frame, through an object of its own, as a plugin that shows its own screen (a sign-in) answers.</summary>
        internal static void AnswerLater(string plugin, Action answer)
        {
            var gameObject = new GameObject(plugin);
            Object.DontDestroyOnLoad(gameObject);
            gameObject.AddComponent<PluginAnswer>().Answer = answer;
        }

        internal static void Register(GameObject gameObject)
        {
            _objects.Add(gameObject);
        }

        /// <summary>Takes an object out of the scene, as an asset.</summary>
        internal static void Forget(GameObject gameObject)
        {
            _objects.Remove(gameObject);
        }

        internal static void DestroyAtEndOfFrame(Object obj)
        {
            _toDestroy.Add(obj);
        }

        internal static IEnumerable<Object> FindObjects(Type type)
        {
            return Objects.Where(o => o.activeInHierarchy).SelectMany(o => o._components)
                .Where(c => !c._destroyed && type.IsInstanceOfType(c) && (!(c is Behaviour) || ((Behaviour)c).enabled))
                .Cast<Object>();
        }

        internal static AsyncOperation RequestScene(string name)
        {
            _sceneToLoad = name;
            return new AsyncOperation();
        }

        private static List<MonoBehaviour> Behaviours()
        {
            return Objects.SelectMany(o => o._components).OfType<MonoBehaviour>().ToList();
        }

        private static void Send(List<MonoBehaviour> behaviours, string message)
        {
            foreach (var behaviour in behaviours)
            {
                if (behaviour.IsRunning && behaviour._started)
                {
                    behaviour.Call(message);
                }
            }
        }

        private static void EndOfFrame()
        {
            while (_toDestroy.Count > 0)
            {
                var batch = _toDestroy.ToArray();
                _toDestroy.Clear();
                foreach (var obj in batch)
                {
                    DestroyNow(obj);
                }
            }
            LoadPendingScene();
        }

        private static void LoadPendingScene()
        {
            if (_sceneToLoad == null)
            {
                return;
            }
            var name = _sceneToLoad;
            _sceneToLoad = null;
            foreach (var gameObject in Objects.Where(o => o.transform.parent == null && !o._keepOnLoad))
            {
                DestroyNow(gameObject);
            }
            _objects.RemoveAll(o => o._destroyed);
            Application.loadedLevelName = name;
            Debug.Log("Scene loaded: " + name);
            if (SceneHook != null)
            {
                SceneHook(name);
            }
            foreach (var behaviour in Behaviours().Where(b => b.IsRunning))
            {
                behaviour.Call("OnLevelWasLoaded", 0);
            }
        }

        private static void DestroyNow(Object obj)
        {
            if (obj._destroyed)
            {
                return;
            }
            var gameObject = obj as GameObject;
            if (gameObject != null)
            {
                if (gameObject.activeInHierarchy)
                {
                    gameObject.Deactivate();
                }
                // The parent's OnDestroy comes first, while its children still stand.
                foreach (var component in gameObject._components.ToArray())
                {
                    DestroyComponent(component);
                }
                foreach (var child in gameObject.transform._children.ToArray())
                {
                    DestroyNow(child.gameObject);
                }
                gameObject.transform.Attach(null);
                gameObject._destroyed = true;
                return;
            }
            var c = obj as Component;
            if (c != null)
            {
                c.Sleep();
                DestroyComponent(c);
                c.gameObject._components.Remove(c);
                return;
            }
            obj._destroyed = true;
        }

        private static void DestroyComponent(Component component)
        {
            var behaviour = component as MonoBehaviour;
            if (behaviour != null && behaviour._awoken)
            {
                behaviour.Call("OnDestroy");
            }
            component._destroyed = true;
        }
    }

    /// <summary>A plugin's object that runs its answer in its first Update, then goes.</summary>
    internal class PluginAnswer : MonoBehaviour
    {
        internal Action Answer;

        private void Update()
        {
            Destroy(gameObject);
            Answer();
        }
    }
}
