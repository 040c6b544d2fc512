// Stand-in for Unity's UnityEngine.Transform and RectTransform: parent, children in sibling order, plain positions.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> Children = new List<Transform>();
        private Transform _parent;

        public Transform parent
        {
            get { return _parent; }
            set { SetParent(value); }
        }

        public Transform root
        {
            get { return _parent == null ? this : _parent.root; }
        }

        public int childCount
        {
            get { return Children.Count; }
        }

        public Vector3 position { get; set; }

        public Vector3 localPosition { get; set; }

        public Vector3 localScale { get; set; } = Vector3.one;

        public Vector3 eulerAngles { get; set; }

        public Vector3 localEulerAngles { get; set; }

        public Quaternion rotation { get; set; } = Quaternion.identity;

        public Quaternion localRotation { get; set; } = Quaternion.identity;

        public void SetParent(Transform newParent)
        {
            SetParent(newParent, true);
        }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            if (_parent == newParent)
            {
                return;
            }
            var wasActive = gameObject.activeInHierarchy;
            if (_parent != null)
            {
                _parent.Children.Remove(this);
            }
            else
            {
                PlayerLoop.Roots.Remove(gameObject);
            }
            _parent = newParent;
            if (_parent != null)
            {
                _parent.Children.Add(this);
            }
            else if (!gameObject.IsDestroyed)
            {
                PlayerLoop.Roots.Add(gameObject);
            }
            if (wasActive != gameObject.activeInHierarchy)
            {
                PlayerLoop.ActivationChanged(gameObject, gameObject.activeInHierarchy);
            }
        }

        public Transform GetChild(int index)
        {
            return Children[index];
        }

        public int GetSiblingIndex()
        {
            return _parent == null ? 0 : _parent.Children.IndexOf(this);
        }

        public void SetSiblingIndex(int index)
        {
            if (_parent == null)
            {
                return;
            }
            _parent.Children.Remove(this);
            _parent.Children.Insert(System.Math.Max(0, System.Math.Min(index, _parent.Children.Count)), this);
        }

        public void SetAsLastSibling()
        {
            SetSiblingIndex(int.MaxValue);
        }

        public void SetAsFirstSibling()
        {
            SetSiblingIndex(0);
        }

        public Transform Find(string path)
        {
            var current = this;
            foreach (var part in path.Split('/'))
            {
                current = current.Children.FirstOrDefault(c => c.name == part);
                if (current == null)
                {
                    return null;
                }
            }
            return current;
        }

        public bool IsChildOf(Transform other)
        {
            for (var t = this; t != null; t = t._parent)
            {
                if (t == other)
                {
                    return true;
                }
            }
            return false;
        }

        public void DetachChildren()
        {
            foreach (var child in Children.ToList())
            {
                child.SetParent(null);
            }
        }

        public void Translate(Vector3 translation)
        {
            position = position + translation;
            localPosition = localPosition + translation;
        }

        public void Rotate(Vector3 eulers)
        {
            eulerAngles = eulerAngles + eulers;
        }

        public IEnumerator GetEnumerator()
        {
            return Children.ToList().GetEnumerator();
        }
    }

    public class RectTransform : Transform
    {
        public enum Axis
        {
            Horizontal = 0,
            Vertical = 1
        }

        public Vector2 sizeDelta { get; set; }

        public Vector2 anchoredPosition { get; set; }

        public Vector2 anchorMin { get; set; }

        public Vector2 anchorMax { get; set; }

        public Vector2 pivot { get; set; }

        public Vector2 offsetMin { get; set; }

        public Vector2 offsetMax { get; set; }

        public Rect rect
        {
            get { return new Rect(0, 0, sizeDelta.x, sizeDelta.y); }
        }

        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            sizeDelta = axis == Axis.Horizontal ? new Vector2(size, sizeDelta.y) : new Vector2(sizeDelta.x, size);
        }
    }
}
