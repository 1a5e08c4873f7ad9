// Stand-in for the Unity engine's Transform: the object hierarchy with local and world position, rotation and scale.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal readonly List<Transform> _children = new List<Transform>();
        private Transform _parent;

        public Transform()
        {
            localRotation = Quaternion.identity;
            localScale = Vector3.one;
        }

        public Vector3 localPosition { get; set; }

        public Quaternion localRotation { get; set; }

        public Vector3 localScale { get; set; }

        public Transform parent
        {
            get { return _parent; }
            set
            {
                var worldPosition = position;
                var worldRotation = rotation;
                var worldScale = lossyScale;
                Attach(value);
                position = worldPosition;
                rotation = worldRotation;
                var parentScale = _parent == null ? Vector3.one : _parent.lossyScale;
                localScale = new Vector3(Divide(worldScale.x, parentScale.x), Divide(worldScale.y, parentScale.y), Divide(worldScale.z, parentScale.z));
            }
        }

        public Transform root
        {
            get { return _parent == null ? this : _parent.root; }
        }

        public int childCount
        {
            get { return _children.Count; }
        }

        public Vector3 lossyScale
        {
            get { return _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale); }
        }

        public Quaternion rotation
        {
            get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
            set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
        }

        public Vector3 position
        {
            get { return _parent == null ? localPosition : _parent.TransformPoint(localPosition); }
            set { localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        /// <summary>Finds a child by name, or by a path of names separated by '/'.</summary>
        public Transform FindChild(string name)
        {
            var current = this;
            foreach (var part in name.Split('/'))
            {
                current = current._children.FirstOrDefault(c => c.gameObject.name == part && !c._destroyed);
                if (current == null)
                {
                    return null;
                }
            }
            return current;
        }

        public Transform GetChild(int index)
        {
            return _children[index];
        }

        public Vector3 TransformPoint(Vector3 position)
        {
            return this.position + rotation * Vector3.Scale(lossyScale, position);
        }

        public Vector3 InverseTransformPoint(Vector3 position)
        {
            var local = Quaternion.Inverse(rotation) * (position - this.position);
            var scale = lossyScale;
            return new Vector3(Divide(local.x, scale.x), Divide(local.y, scale.y), Divide(local.z, scale.z));
        }

        public void Translate(Vector3 translation)
        {
            // Unlike Unity, where Translate in the default Space.Self moves the world position by
            // the translation turned by the world rotation, this stub adds that turned vector to
            // localPosition, so the parent's rotation and scale are applied to it again; the two
            // agree only without a parent or when the parent's world rotation is identity and its
            // scale is one.
            localPosition += rotation * translation;
        }

        internal void Attach(Transform newParent)
        {
            if (_parent != null)
            {
                _parent._children.Remove(this);
            }
            _parent = newParent;
            if (newParent != null)
            {
                newParent._children.Add(this);
            }
        }

        internal void SetLocal(Transform other)
        {
            localPosition = other.localPosition;
            localRotation = other.localRotation;
            localScale = other.localScale;
        }

        private static float Divide(float a, float b)
        {
            return b == 0f ? 0f : a / b;
        }
    }
}
