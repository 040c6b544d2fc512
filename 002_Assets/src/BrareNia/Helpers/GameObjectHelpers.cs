/*
 * Extension helpers for game objects: listing, reparenting and destroying children, copying a
 * parent's layer, detecting destroyed objects, fetching or adding components, and freezing 2D
 * rotation.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.BrareNia.Helpers
{
    public static class GameObjectHelpers
    {
        public static ICollection<GameObject> GetChildren(this GameObject p)
        {
            // Returns a new list of direct children only, so later reparenting or destruction does
            // not change it.
            return p.transform.Cast<Transform>().Select(transform => transform.gameObject).ToList();
        }

        public static void AddParent(this GameObject target, GameObject parent)
        {
            target.transform.SetParent(parent.transform);
        }

        public static void AddUiToParent(this GameObject target, GameObject parent)
        {
            // Passing false keeps local position, rotation and scale, as UI elements need, while
            // AddParent keeps the world values.
            target.transform.SetParent(parent.transform, false);
        }

        public static void SetParentLayer(this GameObject obj)
        {
            // Requires a parent; on a root object the parent is null.
            obj.layer = obj.transform.parent.gameObject.layer;
        }

        public static void DestroyAllChildren(this GameObject gameObject)
        {
            foreach (Transform t in gameObject.transform)
            {
                // Destroy takes effect at the end of the frame, so the children remain until then.
                Object.Destroy(t.gameObject);
            }
        }

        public static void DestroyAllChildren(this GameObject gameObject, string containing)
        {
            foreach (Transform child in gameObject.transform.Cast<Transform>().Where(child => child.gameObject.name.Contains(containing)))
            {
                Object.Destroy(child.gameObject);
            }
        }

        public static bool IsDestroyed(this GameObject gameObject)
        {
            // Unity's == reports a destroyed object as null while the reference itself is not, so
            // a true null reference returns false.
            return gameObject == null && !ReferenceEquals(gameObject, null);
        }

        public static T GetOrAddComponent<T>(this GameObject obj) where T : Component
        {
            var t = obj.GetComponent<T>();
            if (t == null)
                t = obj.AddComponent<T>();
            return t;
        }


        public static void SetFreezeRotation(this GameObject obj, bool freeze)
        {
            var rb = obj.GetComponent<Rigidbody2D>();
            if (rb != null)
            {
                rb.freezeRotation = freeze;
            }
        }

        private static Vector2 _screenLimits = new Vector2(7, 4);
    }
}
