// Stand-in for the Unity engine's prefab assets: a prefab is built from Resources/<path>.prefab, a JSON description of its objects.
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Builds a prefab once per path, outside the scene and without messages. The file is an object:
    /// {"name", "active" (true if left out), "position": [x, y, z], "components": [...], "children": [...]},
    /// each component a type name, or {"type": name, member: value, ...}. A member is a field or property
    /// of any visibility. A value is a number, text or boolean; an enum by name; [numbers] for a struct
    /// such as a vector or colour (its constructor's arguments), an AnimationCurve as [[time, value], ...];
    /// an array; {members} for any other object, an AnimationClip ({"name", "length", "wrapMode", "events":
    /// [{"time", "functionName"}]}) among them; and for a game object or component, the path of an object
    /// inside the prefab from its root ("" is the root), or else the Resources path of another prefab.
    /// </summary>
    internal static class PrefabLoader
    {
        private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static GameObject Load(string path)
        {
            var file = Path.Combine(Resources.Folder, path + ".prefab");
            if (!File.Exists(file))
            {
                return null;
            }
            var description = JObject.Parse(File.ReadAllText(file));
            var root = Build(description, null);
            foreach (var transform in root.GetComponentsInChildren<Transform>(true))
            {
                UnityHost.Forget(transform.gameObject);
            }
            UnityHost.Prefabs[path] = root;
            SetValues(description, root, root);
            return root;
        }

        private static GameObject Build(JObject description, Transform parent)
        {
            var gameObject = new GameObject((string)description["name"]);
            gameObject._activeSelf = (bool?)description["active"] ?? true;
            gameObject.transform.Attach(parent);
            foreach (var component in description["components"] ?? new JArray())
            {
                var typeName = (string)(component is JObject ? component["type"] : component);
                var type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(typeName) ?? a.GetType("UnityEngine." + typeName)).FirstOrDefault(t => t != null);
                if (type == null)
                {
                    throw new TypeLoadException("Prefab " + description["name"] + ": no component type " + typeName);
                }
                gameObject.AddComponentInternal((Component)Activator.CreateInstance(type));
            }
            foreach (JObject child in description["children"] ?? new JArray())
            {
                Build(child, gameObject.transform);
            }
            return gameObject;
        }

        /// <summary>Sets the members once the whole tree stands, so that references inside it can be found.</summary>
        private static void SetValues(JObject description, GameObject gameObject, GameObject root)
        {
            if (description["position"] != null)
            {
                gameObject.transform.localPosition = (Vector3)Convert(description["position"], typeof(Vector3), root);
            }
            var components = (description["components"] ?? new JArray()).ToArray();
            for (var i = 0; i < components.Length; i++)
            {
                foreach (var member in components[i] is JObject ? ((JObject)components[i]).Properties().Where(p => p.Name != "type") : Enumerable.Empty<JProperty>())
                {
                    SetMember(gameObject._components[i + 1], member.Name, member.Value, root);
                }
            }
            var children = (description["children"] ?? new JArray()).ToArray();
            for (var i = 0; i < children.Length; i++)
            {
                SetValues((JObject)children[i], gameObject.transform._children[i].gameObject, root);
            }
        }

        private static void SetMember(object target, string name, JToken value, GameObject root)
        {
            for (var type = target.GetType(); type != null; type = type.BaseType)
            {
                var field = type.GetField(name, Members);
                if (field != null)
                {
                    field.SetValue(target, Convert(value, field.FieldType, root));
                    return;
                }
                var property = type.GetProperty(name, Members);
                if (property != null && property.CanWrite)
                {
                    property.SetValue(target, Convert(value, property.PropertyType, root));
                    return;
                }
            }
            throw new MissingMemberException(target.GetType().Name, name);
        }

        private static object Convert(JToken token, Type type, GameObject root)
        {
            if (token.Type == JTokenType.Null)
            {
                return null;
            }
            if (type.IsEnum)
            {
                return token.Type == JTokenType.String ? Enum.Parse(type, (string)token) : Enum.ToObject(type, (int)token);
            }
            if (typeof(Object).IsAssignableFrom(type) && token.Type == JTokenType.String)
            {
                return Find(root, (string)token, type);
            }
            if (type.IsArray)
            {
                var items = token.Select(t => Convert(t, type.GetElementType(), root)).ToArray();
                var array = Array.CreateInstance(type.GetElementType(), items.Length);
                Array.Copy(items, array, items.Length);
                return array;
            }
            if (typeof(IList).IsAssignableFrom(type))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (var item in token)
                {
                    list.Add(Convert(item, type.GetGenericArguments()[0], root));
                }
                return list;
            }
            var arguments = token as JArray;
            if (arguments != null)
            {
                var constructor = type.GetConstructors().First(c => c.GetParameters().Length == arguments.Count || c.GetParameters().Length == 1 && c.GetParameters()[0].ParameterType.IsArray);
                var parameters = constructor.GetParameters();
                return parameters.Length == 1 && parameters[0].ParameterType.IsArray
                    ? constructor.Invoke(new[] { Convert(token, parameters[0].ParameterType, root) })
                    : constructor.Invoke(arguments.Select((a, i) => Convert(a, parameters[i].ParameterType, root)).ToArray());
            }
            var members = token as JObject;
            if (members != null)
            {
                var instance = Object.NewInstance(type);
                foreach (var member in members.Properties())
                {
                    SetMember(instance, member.Name, member.Value, root);
                }
                return instance;
            }
            return token.ToObject(type);
        }

        private static Object Find(GameObject root, string path, Type type)
        {
            var transform = path.Length == 0 ? root.transform : root.transform.FindChild(path);
            var gameObject = transform != null ? transform.gameObject : Resources.Load(path) as GameObject;
            var found = gameObject == null ? null : type.IsAssignableFrom(typeof(GameObject)) ? gameObject : (Object)gameObject._components.FirstOrDefault(type.IsInstanceOfType);
            if (found == null)
            {
                throw new ArgumentException("Prefab " + root.name + ": no " + type.Name + " at " + path);
            }
            return found;
        }
    }
}
