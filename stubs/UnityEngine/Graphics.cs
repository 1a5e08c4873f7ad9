// Stand-in for the Unity engine's cameras, renderers, materials, textures, particles, colliders, physics rays, touch and key input.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>An orthographic camera: the screen's height spans twice orthographicSize world units around the camera's position.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            var unitsPerPixel = orthographicSize * 2f / Screen.height;
            var local = new Vector3((position.x - Screen.width * 0.5f) * unitsPerPixel, (position.y - Screen.height * 0.5f) * unitsPerPixel, position.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var pixelsPerUnit = Screen.height / (orthographicSize * 2f);
            var local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3(local.x * pixelsPerUnit + Screen.width * 0.5f, local.y * pixelsPerUnit + Screen.height * 0.5f, local.z);
        }

        /// <summary>A ray from the screen point on the camera's plane along the camera's forward axis.</summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, 0f)), transform.rotation * new Vector3(0f, 0f, 1f));
        }
    }

    public struct Ray
    {
        internal Ray(Vector3 origin, Vector3 direction) : this()
        {
            this.origin = origin;
            this.direction = direction;
        }

        internal Vector3 origin { get; set; }

        internal Vector3 direction { get; set; }
    }

    /// <summary>A box collider: a box of the given size around the object's position, scaled with it.</summary>
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;

        public Vector3 size { get; set; } = Vector3.one;

        internal Bounds bounds
        {
            get { return new Bounds(transform.position, Vector3.Scale(size, transform.lossyScale)); }
        }
    }

    public static class Physics
    {
        /// <summary>True when the ray meets an enabled collider of an active object.</summary>
        public static bool Raycast(Ray ray)
        {
            return UnityHost.Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<Collider>())
                .Any(c => c.enabled && Hits(ray, c.bounds));
        }

        private static bool Hits(Ray ray, Bounds box)
        {
            float near = 0f, far = float.MaxValue;
            var origin = new[] { ray.origin.x, ray.origin.y, ray.origin.z };
            var direction = new[] { ray.direction.x, ray.direction.y, ray.direction.z };
            var min = box.center - box.size * 0.5f;
            var max = box.center + box.size * 0.5f;
            var lower = new[] { min.x, min.y, min.z };
            var upper = new[] { max.x, max.y, max.z };
            for (var axis = 0; axis < 3; axis++)
            {
                if (Math.Abs(direction[axis]) < 1e-6f)
                {
                    if (origin[axis] < lower[axis] || origin[axis] > upper[axis])
                    {
                        return false;
                    }
                    continue;
                }
                var t1 = (lower[axis] - origin[axis]) / direction[axis];
                var t2 = (upper[axis] - origin[axis]) / direction[axis];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            return near <= far;
        }
    }

    /// <summary>A material: colours kept by shader property name.</summary>
    public class Material : Object
    {
        private readonly Dictionary<string, Color> _colors = new Dictionary<string, Color>();

        public void SetColor(string propertyName, Color color)
        {
            _colors[propertyName] = color;
        }
    }

    /// <summary>Draws nothing here; keeps its world bounds (set by whoever builds the object), material and sorting order.</summary>
    public class Renderer : Component
    {
        public Bounds bounds { get; set; }

        public Material sharedMaterial { get; set; }

        public int sortingOrder { get; set; }
    }

    public class SpriteRenderer : Renderer
    {
        public Color color { get; set; } = Color.white;
    }

    public class MeshRenderer : Renderer
    {
    }

    /// <summary>A particle system: no particles are drawn; it keeps its emission flag and simulated time.</summary>
    public class ParticleSystem : Component
    {
        private float _time;

        public bool enableEmission { get; set; } = true;

        public void Simulate(float t, bool withChildren, bool restart)
        {
            _time = restart ? t : _time + t;
            if (withChildren)
            {
                foreach (var child in GetComponentsInChildren<ParticleSystem>(true).Where(p => p != this))
                {
                    child._time = restart ? t : child._time + t;
                }
            }
        }
    }

    public class Texture : Object
    {
        public int width { get; set; }

        public int height { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public int fingerId { get; set; }

        public Vector2 position { get; set; }

        public Vector2 deltaPosition { get; set; }

        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        /// <summary>The touches the host supplied for this frame (UnityHost.SetTouches).</summary>
        public static Touch[] touches
        {
            get { return UnityHost.Touches; }
        }

        /// <summary>True in the frame in which the host pressed the key (UnityHost.PressKey).</summary>
        public static bool GetKeyDown(KeyCode key)
        {
            return UnityHost.Keys.Contains(key);
        }
    }

    public enum KeyCode
    {
        Escape
    }
}
