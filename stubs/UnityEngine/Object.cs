// Stand-in for the Unity engine's object model (Object, GameObject, Component, Behaviour, MonoBehaviour), run by UnityHost.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool _destroyed;

        public virtual string name { get; set; }

        public override string ToString()
        {
            return name + " (" + GetType().Name + ")";
        }

        public static implicit operator bool(Object exists)
        {
            return !IsNull(exists);
        }

        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b))
            {
                return IsNull(a) && IsNull(b);
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return other is Object ? this == (Object)other : other == null && IsNull(this);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        private static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o._destroyed;
        }

        /// <summary>Destroys a game object or a component at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            if (!IsNull(obj))
            {
                UnityHost.DestroyAtEndOfFrame(obj);
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null)
            {
                // A component or child object marks the root of its hierarchy here; Unity applies
                // DontDestroyOnLoad only to root game objects and components on them, and only
                // warns for others.
                go.transform.root.gameObject._keepOnLoad = true;
            }
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        public static Object FindObjectOfType(Type type)
        {
            return UnityHost.FindObjects(type).FirstOrDefault();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return UnityHost.FindObjects(typeof(T)).Cast<T>().ToArray();
        }

        /// <summary>
        /// Copies a game object with its children and components, as the engine does: the engine's own
        /// components whole, the game's as new components with their serialized fields (public or
        /// [SerializeField]) copied; references inside the copied tree point at the copy.
        /// </summary>
        public static Object Instantiate(Object original)
        {
            if (IsNull(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            // Only game objects can be copied here, and a component throws an
            // InvalidCastException; Unity's Instantiate copies a component's game object and
            // returns the copied component.
            var go = (GameObject)original;
            var map = new Dictionary<Object, Object>();
            var clone = go.CloneTree(null, map);
            clone.name = go.name + "(Clone)";
            foreach (var pair in map)
            {
                var component = pair.Value as Component;
                if (component == null)
                {
                    continue;
                }
                for (var type = component.GetType(); type != typeof(Component); type = type.BaseType)
                {
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (!IsEngineType(type))
                        {
                            if (IsSerialized(field))
                            {
                                field.SetValue(component, CopyValue(field.GetValue(pair.Key), map));
                            }
                            continue;
                        }
                        var value = field.GetValue(component) as Object;
                        Object mapped;
                        if (value != null && map.TryGetValue(value, out mapped))
                        {
                            field.SetValue(component, mapped);
                        }
                    }
                }
            }
            clone.Activate();
            return clone;
        }

        /// <summary>A new object of the type, made by its parameterless constructor where it has one, as the engine's serializer makes it.</summary>
        internal static object NewInstance(Type type)
        {
            return type.IsValueType || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(type, true) : System.Runtime.Serialization.FormatterServices.GetUninitializedObject(type);
        }

        internal static bool IsEngineType(Type type)
        {
            return type.Assembly == typeof(Object).Assembly;
        }

        private static bool IsSerialized(FieldInfo field)
        {
            return !field.IsInitOnly && !field.IsNotSerialized && (field.IsPublic || field.IsDefined(typeof(SerializeField), false)) && IsSerializable(field.FieldType);
        }

        private static bool IsSerializable(Type type)
        {
            if (type.IsArray)
            {
                return IsSerializable(type.GetElementType());
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                return IsSerializable(type.GetGenericArguments()[0]);
            }
            return type.IsValueType || type == typeof(string) || IsEngineType(type) || typeof(Object).IsAssignableFrom(type)
                || type.IsSerializable && type.Assembly != typeof(object).Assembly && !typeof(Delegate).IsAssignableFrom(type);
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            var obj = value as Object;
            Object mapped;
            if (!ReferenceEquals(obj, null))
            {
                return map.TryGetValue(obj, out mapped) ? mapped : obj;
            }
            var array = value as Array;
            if (array != null)
            {
                var copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (var i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CopyValue(array.GetValue(i), map), i);
                }
                return copy;
            }
            var list = value as IList;
            if (list != null)
            {
                var copy = (IList)Activator.CreateInstance(list.GetType());
                foreach (var item in list)
                {
                    copy.Add(CopyValue(item, map));
                }
                return copy;
            }
            if (value == null || value.GetType().IsValueType || value is string || IsEngineType(value.GetType()))
            {
                return value;
            }
            var instance = NewInstance(value.GetType());
            foreach (var field in value.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Where(IsSerialized))
            {
                field.SetValue(instance, CopyValue(field.GetValue(value), map));
            }
            return instance;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        internal bool _keepOnLoad;
        internal bool _activeSelf = true;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            AddComponentInternal(new Transform());
            UnityHost.Register(this);
        }

        public Transform transform
        {
            get { return (Transform)_components[0]; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public int layer { get; set; }

        public Animation animation
        {
            get { return GetComponent<Animation>(); }
        }

        public bool activeSelf
        {
            get { return _activeSelf; }
        }

        public bool activeInHierarchy
        {
            get { return _activeSelf && !_destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public static GameObject Find(string name)
        {
            // Matches the whole name only; Unity's GameObject.Find also reads a name containing
            // '/' as a path through the hierarchy.
            return UnityHost.Objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        }

        public void SetActive(bool value)
        {
            if (_activeSelf == value)
            {
                return;
            }
            var wasActive = activeInHierarchy;
            _activeSelf = value;
            if (wasActive && !activeInHierarchy)
            {
                Deactivate();
            }
            else if (!wasActive && activeInHierarchy)
            {
                Activate();
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            AddComponentInternal(component);
            if (activeInHierarchy)
            {
                component.Wake();
            }
            return component;
        }

        public T GetComponent<T>()
        {
            return _components.Where(c => !c._destroyed).OfType<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>()
        {
            return _components.Where(c => !c._destroyed).OfType<T>().ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentsInChildren<T>().FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var found = new List<T>();
            CollectInChildren(found, includeInactive);
            return found.ToArray();
        }

        public void SendMessage(string methodName)
        {
            // Gives no error when no behaviour has the method; Unity's SendMessage by default logs
            // an error when the message has no receiver.
            foreach (var component in _components.ToArray())
            {
                var behaviour = component as MonoBehaviour;
                if (behaviour != null)
                {
                    behaviour.Call(methodName);
                }
            }
        }

        private void CollectInChildren<T>(List<T> found, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                return;
            }
            found.AddRange(GetComponents<T>());
            foreach (var child in transform._children.ToArray())
            {
                child.gameObject.CollectInChildren(found, includeInactive);
            }
        }

        internal void AddComponentInternal(Component component)
        {
            component._gameObject = this;
            _components.Add(component);
        }

        internal GameObject CloneTree(Transform parent, Dictionary<Object, Object> map)
        {
            var clone = new GameObject(name);
            clone._activeSelf = _activeSelf;
            clone.layer = layer;
            map[this] = clone;
            map[transform] = clone.transform;
            clone.transform.SetLocal(transform);
            clone.transform.Attach(parent);
            foreach (var component in _components.Skip(1))
            {
                var copy = component.CloneFor(clone);
                map[component] = copy;
            }
            foreach (var child in transform._children)
            {
                child.gameObject.CloneTree(clone.transform, map);
            }
            return clone;
        }

        internal void Activate()
        {
            if (!activeInHierarchy)
            {
                return;
            }
            foreach (var component in _components.ToArray())
            {
                component.Wake();
            }
            foreach (var child in transform._children.ToArray())
            {
                child.gameObject.Activate();
            }
        }

        internal void Deactivate()
        {
            foreach (var component in _components.ToArray())
            {
                component.Sleep();
            }
            foreach (var child in transform._children.ToArray())
            {
                if (child.gameObject._activeSelf)
                {
                    child.gameObject.Deactivate();
                }
            }
        }
    }

    public class Component : Object
    {
        internal GameObject _gameObject;

        public GameObject gameObject
        {
            get { return _gameObject; }
        }

        /// <summary>The name of the component's game object.</summary>
        public override string name
        {
            get { return _gameObject.name; }
            set { _gameObject.name = value; }
        }

        public Transform transform
        {
            get { return _gameObject.transform; }
        }

        public Animation animation
        {
            get { return GetComponent<Animation>(); }
        }

        public Camera camera
        {
            get { return GetComponent<Camera>(); }
        }

        public Collider collider
        {
            get { return GetComponent<Collider>(); }
        }

        public ParticleSystem particleSystem
        {
            get { return GetComponent<ParticleSystem>(); }
        }

        public Renderer renderer
        {
            get { return GetComponent<Renderer>(); }
        }

        public T GetComponent<T>()
        {
            return _gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return _gameObject.GetComponentInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return _gameObject.GetComponentsInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return _gameObject.GetComponentsInChildren<T>(includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
            {
                var found = t.GetComponent<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return default(T);
        }

        public void SendMessage(string methodName)
        {
            _gameObject.SendMessage(methodName);
        }

        /// <summary>A copy for the engine's own components; a new component for the game's, whose fields Instantiate copies.</summary>
        internal virtual Component CloneFor(GameObject owner)
        {
            var copy = IsEngineType(GetType()) ? (Component)MemberwiseClone() : (Component)Activator.CreateInstance(GetType());
            copy._gameObject = owner;
            owner._components.Add(copy);
            return copy;
        }

        internal virtual void Wake()
        {
        }

        internal virtual void Sleep()
        {
        }
    }

    public class Behaviour : Component
    {
        private bool _enabled = true;

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value)
                {
                    return;
                }
                _enabled = value;
                if (gameObject != null && gameObject.activeInHierarchy)
                {
                    OnEnabledChanged(value);
                }
            }
        }

        internal virtual void OnEnabledChanged(bool value)
        {
        }

        internal override Component CloneFor(GameObject owner)
        {
            var copy = (Behaviour)base.CloneFor(owner);
            copy._enabled = _enabled;
            return copy;
        }
    }

    public class MonoBehaviour : Behaviour
    {
        private static readonly Dictionary<Type, Dictionary<string, MethodInfo>> _messages = new Dictionary<Type, Dictionary<string, MethodInfo>>();

        internal bool _awoken;
        internal bool _started;
        internal bool _isEnabledNow;
        internal readonly List<Coroutine> _coroutines = new List<Coroutine>();

        public Coroutine StartCoroutine(string methodName)
        {
            // A method that is not found leaves method null, so Invoke throws a
            // NullReferenceException here, where Unity logs an error instead. On an inactive game
            // object the first Step marks the coroutine finished without any message, where Unity
            // logs that the coroutine couldn't be started.
            var method = Find(GetType(), methodName);
            var coroutine = new Coroutine(this, (IEnumerator)method.Invoke(this, null), methodName);
            _coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        public void StopCoroutine(string methodName)
        {
            foreach (var coroutine in _coroutines.Where(c => c.MethodName == methodName))
            {
                coroutine.Finished = true;
            }
        }

        public void StopAllCoroutines()
        {
            foreach (var coroutine in _coroutines)
            {
                coroutine.Finished = true;
            }
        }

        internal bool IsRunning
        {
            get { return !_destroyed && enabled && gameObject.activeInHierarchy; }
        }

        internal override void Wake()
        {
            if (!_awoken)
            {
                _awoken = true;
                Call("Awake");
            }
            if (enabled && !_isEnabledNow && gameObject.activeInHierarchy && !_destroyed)
            {
                _isEnabledNow = true;
                Call("OnEnable");
            }
        }

        internal override void Sleep()
        {
            if (_isEnabledNow)
            {
                _isEnabledNow = false;
                // Disabling the behaviour also ends its coroutines here, because enabled = false
                // comes through Sleep and Step needs enabled as well; Unity stops coroutines when
                // the game object is deactivated or the behaviour destroyed, not when the
                // behaviour is only disabled.
                StopAllCoroutines();
                Call("OnDisable");
            }
        }

        internal override void OnEnabledChanged(bool value)
        {
            if (value)
            {
                Wake();
            }
            else
            {
                Sleep();
            }
        }

        internal override Component CloneFor(GameObject owner)
        {
            var copy = (MonoBehaviour)base.CloneFor(owner);
            copy._awoken = false;
            copy._started = false;
            copy._isEnabledNow = false;
            typeof(MonoBehaviour).GetField("_coroutines", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(copy, new List<Coroutine>());
            return copy;
        }

        /// <summary>Calls a message by name, as the engine does; an exception is logged and the frame goes on.</summary>
        internal void Call(string message, params object[] args)
        {
            var method = Find(GetType(), message);
            if (method == null)
            {
                return;
            }
            try
            {
                method.Invoke(this, method.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        private static MethodInfo Find(Type type, string message)
        {
            Dictionary<string, MethodInfo> methods;
            lock (_messages)
            {
                if (!_messages.TryGetValue(type, out methods))
                {
                    _messages[type] = methods = new Dictionary<string, MethodInfo>();
                }
                MethodInfo method;
                if (!methods.TryGetValue(message, out method))
                {
                    for (var t = type; t != null && method == null; t = t.BaseType)
                    {
                        method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                            .FirstOrDefault(m => m.Name == message && m.GetParameters().Length <= 1);
                    }
                    methods[message] = method;
                }
                return method;
            }
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float Seconds;

        public WaitForSeconds(float seconds)
        {
            Seconds = seconds;
        }
    }

    public class AsyncOperation : YieldInstruction
    {
    }

    /// <summary>A running coroutine: stepped once a frame after Update until its enumerator ends.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        private readonly MonoBehaviour _owner;
        private readonly IEnumerator _routine;
        private float _resumeAt = -1f;
        private int _steppedFrame = -1;
        internal readonly string MethodName;
        internal bool Finished;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            _owner = owner;
            _routine = routine;
            MethodName = methodName;
        }

        internal void Step()
        {
            if (Finished || !_owner.IsRunning)
            {
                Finished = true;
                return;
            }
            // Only WaitForSeconds delays the next step; any other yielded value, such as a
            // Coroutine or AsyncOperation, resumes on the next frame, whereas Unity waits for the
            // nested coroutine or the operation to finish.
            if (_steppedFrame == Time.frameCount || _routine.Current is WaitForSeconds && Time.time < _resumeAt)
            {
                return;
            }
            _steppedFrame = Time.frameCount;
            bool more;
            try
            {
                more = _routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (!more)
            {
                Finished = true;
                return;
            }
            var seconds = _routine.Current as WaitForSeconds;
            if (seconds != null)
            {
                _resumeAt = Time.time + seconds.Seconds;
            }
        }
    }
}
