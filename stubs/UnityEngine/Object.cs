// Stand-in for Unity's UnityEngine.Object, GameObject and Component: the object tree, components, activation,
// Instantiate (a deep copy of the tree whose references inside point into the copy) and Destroy (at the frame's end).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private string _name;

        internal bool IsDestroyed { get; set; }

        public virtual string name
        {
            get { return _name; }
            set { _name = value; }
        }

        public override string ToString()
        {
            return name + " (" + GetType().Name + ")";
        }

        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other) || (other == null && IsDestroyed);
        }

        public override int GetHashCode()
        {
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }

        public static implicit operator bool(Object o)
        {
            return !ReferenceEquals(o, null) && !o.IsDestroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            var aNull = ReferenceEquals(a, null) || a.IsDestroyed;
            var bNull = ReferenceEquals(b, null) || b.IsDestroyed;
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        /// <summary>
        /// Destroys the object at the end of the frame.
        /// </summary>
        public static void Destroy(Object o)
        {
            if (o)
            {
                PlayerLoop.QueueDestroy(o);
            }
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            var sourceObject = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var copy = Cloner.CloneTree(sourceObject, map);
            Cloner.CopyFields(map);
            copy.name = sourceObject.name + "(Clone)";
            copy.transform.SetParent(parent, false);
            PlayerLoop.Attach(copy);
            return (T)map[original];
        }
    }

    /// <summary>
    /// The copy behind Instantiate: objects and components are made anew, fields copied, and references to
    /// objects inside the copied tree pointed at their copies; a UnityEvent is copied as its own Copy says.
    /// </summary>
    internal static class Cloner
    {
        internal static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name, false);
            copy.ActiveSelfField = source.activeSelf;
            copy.layer = source.layer;
            map[source] = copy;
            foreach (var component in source.Components)
            {
                Component componentCopy;
                if (component is Transform)
                {
                    componentCopy = copy.transform;
                }
                else
                {
                    componentCopy = (Component)Activator.CreateInstance(component.GetType(), true);
                    componentCopy.Attach(copy);
                }
                map[component] = componentCopy;
            }
            foreach (var child in source.transform.Children)
            {
                var childCopy = CloneTree(child.gameObject, map);
                childCopy.transform.SetParent(copy.transform, false);
            }
            return copy;
        }

        internal static void CopyFields(Dictionary<Object, Object> map)
        {
            foreach (var pair in map.ToList())
            {
                if (!(pair.Key is Component) || pair.Key is Transform)
                {
                    continue;
                }
                for (var type = pair.Key.GetType(); type != null && type != typeof(Component); type = type.BaseType)
                {
                    // Every instance field is copied, private and unserialized ones too, while
                    // Unity copies only serialized fields and leaves the rest at their initial
                    // values.
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        field.SetValue(pair.Value, Remap(field.GetValue(pair.Key), map));
                    }
                }
            }
        }

        private static object Remap(object value, Dictionary<Object, Object> map)
        {
            var unityObject = value as Object;
            Object mapped;
            if (!ReferenceEquals(unityObject, null))
            {
                return map.TryGetValue(unityObject, out mapped) ? mapped : value;
            }
            var unityEvent = value as Events.UnityEventBase;
            if (unityEvent != null)
            {
                return unityEvent.Copy(map);
            }
            var list = value as IList;
            if (list != null && value.GetType().IsGenericType)
            {
                var elementType = value.GetType().GetGenericArguments()[0];
                if (typeof(Object).IsAssignableFrom(elementType))
                {
                    var copy = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var item in list)
                    {
                        copy.Add(Remap(item, map));
                    }
                    return copy;
                }
            }
            var array = value as Array;
            if (array != null && typeof(Object).IsAssignableFrom(array.GetType().GetElementType()))
            {
                var copy = (Array)array.Clone();
                for (var i = 0; i < copy.Length; i++)
                {
                    copy.SetValue(Remap(copy.GetValue(i), map), i);
                }
                return copy;
            }
            // Anything else is shared with the original, such as a list of plain values or an
            // ordinary class instance, where Unity gives a serialized field of such a type its own
            // copy.
            return value;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> Components = new List<Component>();
        internal bool ActiveSelfField = true;
        private readonly Transform _transform;

        public GameObject(string name) : this(name, true)
        {
        }

        internal GameObject(string name, bool attach)
        {
            this.name = name;
            // Every object gets a RectTransform here, while Unity gives a new GameObject a plain
            // Transform.
            _transform = new RectTransform();
            _transform.Attach(this);
            if (attach)
            {
                PlayerLoop.Attach(this);
            }
        }

        public Transform transform
        {
            get { return _transform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public int layer { get; set; }

        public bool activeSelf
        {
            get { return ActiveSelfField; }
        }

        public bool activeInHierarchy
        {
            get
            {
                return ActiveSelfField && !IsDestroyed && (_transform.parent == null || _transform.parent.gameObject.activeInHierarchy);
            }
        }

        public void SetActive(bool value)
        {
            if (ActiveSelfField == value)
            {
                return;
            }
            var wasActive = activeInHierarchy;
            ActiveSelfField = value;
            if (wasActive != activeInHierarchy)
            {
                PlayerLoop.ActivationChanged(this, activeInHierarchy);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (var required in new[] { require.m_Type0, require.m_Type1, require.m_Type2 })
                {
                    if (required != null && GetComponent(required) == null)
                    {
                        AddComponent(required);
                    }
                }
            }
            if (type == typeof(Transform) || type == typeof(RectTransform))
            {
                return _transform;
            }
            var component = (Component)Activator.CreateInstance(type, true);
            component.Attach(this);
            PlayerLoop.ComponentAdded(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return Components.OfType<T>().FirstOrDefault();
        }

        public Component GetComponent(Type type)
        {
            return Components.FirstOrDefault(type.IsInstanceOfType);
        }

        public T[] GetComponents<T>()
        {
            return Components.OfType<T>().ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var found = new List<T>();
            Collect(this, includeInactive, found);
            return found.ToArray();
        }

        private static void Collect<T>(GameObject gameObject, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !gameObject.activeInHierarchy)
            {
                return;
            }
            found.AddRange(gameObject.Components.OfType<T>());
            foreach (var child in gameObject.transform.Children)
            {
                Collect(child.gameObject, includeInactive, found);
            }
        }

        public T GetComponentInParent<T>()
        {
            // Inactive objects are searched too, where Unity's default call skips them.
            for (var t = transform; t != null; t = t.parent)
            {
                var component = t.gameObject.GetComponent<T>();
                if (component != null)
                {
                    return component;
                }
            }
            return default(T);
        }

    }

    public class Component : Object
    {
        private GameObject _gameObject;

        internal void Attach(GameObject gameObject)
        {
            _gameObject = gameObject;
            gameObject.Components.Add(this);
        }

        public GameObject gameObject
        {
            get { return _gameObject; }
        }

        public Transform transform
        {
            get { return _gameObject.transform; }
        }

        public override string name
        {
            get { return _gameObject.name; }
            set { _gameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return _gameObject.GetComponent<T>();
        }

        public T[] GetComponents<T>()
        {
            return _gameObject.GetComponents<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return _gameObject.GetComponentInChildren<T>();
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return _gameObject.GetComponentInChildren<T>(includeInactive);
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
            return _gameObject.GetComponentInParent<T>();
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
                PlayerLoop.EnabledChanged(this, value);
            }
        }

        public bool isActiveAndEnabled
        {
            get { return _enabled && gameObject.activeInHierarchy; }
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public Type m_Type1;
        public Type m_Type2;

        public RequireComponent(Type requiredComponent)
        {
            m_Type0 = requiredComponent;
        }

        /// <summary>
        /// No three-type form exists here, so m_Type2 stays null, while Unity also takes three
        /// types.
        /// </summary>
        public RequireComponent(Type requiredComponent, Type requiredComponent2)
        {
            m_Type0 = requiredComponent;
            m_Type1 = requiredComponent2;
        }
    }
}
