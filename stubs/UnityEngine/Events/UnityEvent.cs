// Stand-in for Unity's UnityEngine.Events: an event keeps its listeners and calls them in the order they were added.
// Instantiate copies an event as the editor's saved calls are copied: a listener that is a method of a Unity object is
// kept, pointed at that object's copy when the object is inside the copied tree; other listeners (lambdas) stay with
// the original, as runtime listeners do.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        internal readonly List<Delegate> Listeners = new List<Delegate>();

        public void RemoveAllListeners()
        {
            Listeners.Clear();
        }

        internal UnityEventBase Copy(Dictionary<Object, Object> map)
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType(), true);
            foreach (var listener in Listeners)
            {
                var target = listener.Target as Object;
                if (!ReferenceEquals(target, null))
                {
                    Object mapped;
                    copy.Listeners.Add(Delegate.CreateDelegate(listener.GetType(), map.TryGetValue(target, out mapped) ? mapped : target, listener.Method));
                }
            }
            return copy;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call)
        {
            Listeners.Add(call);
        }

        public void Invoke()
        {
            foreach (UnityAction listener in Listeners.ToArray())
            {
                listener();
            }
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call)
        {
            Listeners.Add(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> listener in Listeners.ToArray())
            {
                listener(arg0);
            }
        }
    }
}
