// Stand-in for Unity's UnityEngine.Transform and RectTransform: parent, children in sibling order, plain positions;
// a rect is its size centred on its position.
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

        public int childCount
        {
            get { return Children.Count; }
        }

        public Vector3 position { get; set; }

        public Vector3 localPosition { get; set; }

        public Vector3 localScale { get; set; } = Vector3.one;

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

        public Vector2 offsetMin { get; set; }

        public Vector2 offsetMax { get; set; }

        public Rect rect
        {
            get { return new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y); }
        }

        /// <summary>
        /// Bottom left, top left, top right and bottom right of the rect around the position.
        /// </summary>
        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            var r = rect;
            fourCornersArray[0] = position + new Vector3(r.x, r.y);
            fourCornersArray[1] = position + new Vector3(r.x, r.y + r.height);
            fourCornersArray[2] = position + new Vector3(r.x + r.width, r.y + r.height);
            fourCornersArray[3] = position + new Vector3(r.x + r.width, r.y);
        }

        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            sizeDelta = axis == Axis.Horizontal ? new Vector2(size, sizeDelta.y) : new Vector2(sizeDelta.x, size);
        }
    }
}
