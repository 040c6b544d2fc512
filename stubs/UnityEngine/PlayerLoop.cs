// Stand-in for Unity's player loop: the host (or a test) builds the scene, wakes it and steps frames. Each frame:
// the keys pressed for it, Start for new scripts, FixedUpdate, Update, coroutines, LateUpdate, end-of-frame
// coroutines, then pending Destroys.
// Messages are found by name, public or not; an exception in a message is logged and kept, and the loop goes on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        internal static readonly List<GameObject> Roots = new List<GameObject>();
        private static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
        private static readonly HashSet<MonoBehaviour> Registered = new HashSet<MonoBehaviour>();
        private static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        private static readonly List<Object> DestroyQueue = new List<Object>();
        private static readonly Dictionary<(Type, string), MethodInfo> MessageCache = new Dictionary<(Type, string), MethodInfo>();
        private static readonly Dictionary<Coroutine, int> SteppedAt = new Dictionary<Coroutine, int>();

        /// <summary>
        /// Seconds that one frame advances Time by.
        /// </summary>
        public static float FrameTime { get; set; } = 1f / 30f;

        /// <summary>
        /// Exceptions that scripts threw inside messages and coroutines, as Unity would log them.
        /// </summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();

        private static bool _loading;

        /// <summary>
        /// The scene's root objects.
        /// </summary>
        public static IList<GameObject> RootObjects
        {
            get { return Roots.ToList(); }
        }

        /// <summary>
        /// Ends the scene as Unity unloads one (OnDestroy to the scripts that woke), then forgets every object, script
        /// and coroutine and sets the clock back, as a new run of the player.
        /// </summary>
        public static void Reset()
        {
            foreach (var behaviour in Live().Where(b => b.Awoken))
            {
                Send(behaviour, "OnDestroy", null);
            }
            foreach (var root in Roots.ToList())
            {
                MarkDestroyed(root);
            }
            Roots.Clear();
            Behaviours.Clear();
            Registered.Clear();
            Coroutines.Clear();
            DestroyQueue.Clear();
            SteppedAt.Clear();
            Exceptions.Clear();
            Time.time = 0;
            Time.deltaTime = 0;
            Time.frameCount = 0;
            Application.Quitting = false;
            Application.ForgetLogHandlers();
            Input.Reset();
        }

        /// <summary>
        /// Builds a scene as Unity loads one: the serialized fields the build left unset are filled as a scene file would
        /// fill them, and the scripts added wake (Awake, OnEnable) only once all is built.
        /// </summary>
        public static void LoadScene(Action build)
        {
            _loading = true;
            try
            {
                build();
                foreach (var behaviour in Behaviours.Where(b => !b.Awoken).ToList())
                {
                    SerializedFields.Fill(behaviour, 0);
                }
            }
            finally
            {
                _loading = false;
            }
            foreach (var behaviour in Behaviours.ToList())
            {
                if (!behaviour.Awoken && behaviour.gameObject.activeInHierarchy)
                {
                    Wake(behaviour);
                }
            }
        }

        public static void Frame()
        {
            Frame(FrameTime);
        }

        public static void Frame(float seconds)
        {
            Time.frameCount++;
            Time.deltaTime = seconds;
            Time.time += seconds;
            Input.BeginFrame();

            foreach (var behaviour in Live())
            {
                if (behaviour.Awoken && !behaviour.Started && behaviour.isActiveAndEnabled)
                {
                    behaviour.Started = true;
                    Send(behaviour, "Start", null);
                }
            }
            // FixedUpdate runs exactly once per frame in this stub, whatever the frame's length,
            // while Unity calls it on a fixed timestep, so a Unity frame can have no FixedUpdate
            // or several.
            Broadcast("FixedUpdate");
            // The 2D physics steps once per frame by the frame's own deltaTime, while Unity steps
            // physics on the fixed timestep, once for each FixedUpdate.
            Rigidbody2D.Simulate(Time.deltaTime);
            Broadcast("Update");
            StepCoroutines(false);
            Broadcast("LateUpdate");
            StepCoroutines(true);
            foreach (var pending in DestroyQueue.ToList())
            {
                DestroyQueue.Remove(pending);
                DestroyNow(pending);
            }
        }

        /// <summary>
        /// Runs frames until the given seconds of game time have passed.
        /// </summary>
        public static void Run(float seconds)
        {
            var end = Time.time + seconds;
            do
            {
                Frame();
            }
            while (Time.time < end);
        }

        /// <summary>
        /// Runs frames until the condition holds or maxFrames have run; true when it holds.
        /// </summary>
        public static bool RunUntil(Func<bool> condition, int maxFrames)
        {
            for (var i = 0; i < maxFrames; i++)
            {
                if (condition())
                {
                    return true;
                }
                Frame();
            }
            return condition();
        }

        public static void ApplicationPause(bool paused)
        {
            foreach (var behaviour in Live().Where(b => b.Awoken))
            {
                Send(behaviour, "OnApplicationPause", paused);
            }
        }

        /// <summary>
        /// Quits as Unity does: OnApplicationQuit to every script, then the scene is destroyed.
        /// </summary>
        public static void ApplicationQuit()
        {
            foreach (var behaviour in Live().Where(b => b.Awoken))
            {
                Send(behaviour, "OnApplicationQuit", null);
            }
            foreach (var root in Roots.ToList())
            {
                DestroyNow(root);
            }
            Application.Quitting = true;
        }

        #region Objects and scripts

        internal static void Attach(GameObject gameObject)
        {
            if (gameObject.transform.parent == null && !Roots.Contains(gameObject))
            {
                Roots.Add(gameObject);
            }
            foreach (var behaviour in gameObject.GetComponentsInChildren<MonoBehaviour>(true))
            {
                ComponentAdded(behaviour);
            }
        }

        internal static void ComponentAdded(Component component)
        {
            var behaviour = component as MonoBehaviour;
            if (behaviour == null || !Registered.Add(behaviour))
            {
                return;
            }
            Behaviours.Add(behaviour);
            if (!_loading && behaviour.gameObject.activeInHierarchy)
            {
                Wake(behaviour);
            }
        }

        private static void Wake(MonoBehaviour behaviour)
        {
            behaviour.Awoken = true;
            Send(behaviour, "Awake", null);
            if (behaviour.isActiveAndEnabled && !behaviour.IsDestroyed)
            {
                Send(behaviour, "OnEnable", null);
            }
        }

        internal static void ActivationChanged(GameObject gameObject, bool active)
        {
            if (_loading)
            {
                return;
            }
            foreach (var behaviour in Affected(gameObject))
            {
                if (active)
                {
                    if (!behaviour.Awoken)
                    {
                        Wake(behaviour);
                    }
                    else if (behaviour.enabled)
                    {
                        Send(behaviour, "OnEnable", null);
                    }
                }
                else if (behaviour.Awoken && behaviour.enabled)
                {
                    Send(behaviour, "OnDisable", null);
                    StopCoroutines(behaviour);
                }
            }
        }

        private static IEnumerable<MonoBehaviour> Affected(GameObject gameObject)
        {
            var found = gameObject.Components.OfType<MonoBehaviour>().ToList();
            foreach (var child in gameObject.transform.Children.ToList())
            {
                if (child.gameObject.activeSelf)
                {
                    found.AddRange(Affected(child.gameObject));
                }
            }
            return found;
        }

        internal static void EnabledChanged(Behaviour behaviour, bool enabled)
        {
            var script = behaviour as MonoBehaviour;
            if (script == null || !script.Awoken || !script.gameObject.activeInHierarchy || _loading)
            {
                return;
            }
            Send(script, enabled ? "OnEnable" : "OnDisable", null);
        }

        internal static void QueueDestroy(Object o)
        {
            DestroyQueue.Add(o);
        }

        private static void DestroyNow(Object o)
        {
            if (o.IsDestroyed)
            {
                return;
            }
            var gameObject = o as GameObject;
            var component = o as Component;
            if (gameObject == null && component is Transform)
            {
                gameObject = component.gameObject;
            }
            if (gameObject != null)
            {
                foreach (var behaviour in gameObject.GetComponentsInChildren<MonoBehaviour>(true))
                {
                    Retire(behaviour);
                }
                if (gameObject.transform.parent != null)
                {
                    gameObject.transform.parent.Children.Remove(gameObject.transform);
                }
                Roots.Remove(gameObject);
                MarkDestroyed(gameObject);
            }
            else if (component != null)
            {
                var behaviour = component as MonoBehaviour;
                if (behaviour != null)
                {
                    Retire(behaviour);
                }
                component.gameObject.Components.Remove(component);
                component.IsDestroyed = true;
            }
            else
            {
                o.IsDestroyed = true;
            }
        }

        private static void Retire(MonoBehaviour behaviour)
        {
            if (behaviour.Awoken && !behaviour.IsDestroyed)
            {
                if (behaviour.isActiveAndEnabled)
                {
                    Send(behaviour, "OnDisable", null);
                }
                Send(behaviour, "OnDestroy", null);
            }
            StopCoroutines(behaviour);
            Behaviours.Remove(behaviour);
            Registered.Remove(behaviour);
        }

        private static void MarkDestroyed(GameObject gameObject)
        {
            foreach (var child in gameObject.transform.Children)
            {
                MarkDestroyed(child.gameObject);
            }
            foreach (var component in gameObject.Components)
            {
                component.IsDestroyed = true;
            }
            gameObject.IsDestroyed = true;
        }

        private static List<MonoBehaviour> Live()
        {
            return Behaviours.Where(b => !b.IsDestroyed).ToList();
        }

        private static void Broadcast(string message)
        {
            foreach (var behaviour in Live())
            {
                if (behaviour.Started && FindMessage(behaviour.GetType(), message) != null && behaviour.isActiveAndEnabled && !behaviour.IsDestroyed)
                {
                    Send(behaviour, message, null);
                }
            }
        }

        /// <summary>
        /// Calls a script's message by name, public or not; a message that returns IEnumerator runs as a coroutine.
        /// </summary>
        private static void Send(Component component, string message, object argument)
        {
            var method = FindMessage(component.GetType(), message);
            if (method == null)
            {
                return;
            }
            try
            {
                var parameters = method.GetParameters().Length == 0 ? null : new[] { argument };
                var result = method.Invoke(component, parameters);
                var routine = result as IEnumerator;
                // In this stub, any message that returns IEnumerator runs as a coroutine, whatever
                // its name. Unity runs only some messages this way, Start among them, and reports
                // an error for an Update written as a coroutine.
                if (routine != null && component is MonoBehaviour)
                {
                    ((MonoBehaviour)component).StartCoroutine(routine);
                }
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException ?? e);
            }
        }

        private static MethodInfo FindMessage(Type type, string message)
        {
            var key = (type, message);
            MethodInfo method;
            if (MessageCache.TryGetValue(key, out method))
            {
                return method;
            }
            for (var t = type; t != null && method == null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == message && m.GetParameters().Length <= 1 && !m.IsGenericMethod);
            }
            MessageCache[key] = method;
            return method;
        }

        private static void Report(Exception e)
        {
            Exceptions.Add(e);
            Debug.LogException(e);
        }

        #endregion

        #region Coroutines

        internal static void StartCoroutine(Coroutine coroutine)
        {
            Coroutines.Add(coroutine);
            Advance(coroutine);
        }

        private static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (var coroutine in Coroutines.Where(c => c.Owner == owner))
            {
                coroutine.Stopped = true;
            }
        }

        private static void StepCoroutines(bool endOfFrame)
        {
            foreach (var coroutine in Coroutines.ToList())
            {
                if (coroutine.Stopped || coroutine.Finished || coroutine.Owner.IsDestroyed || !coroutine.Owner.gameObject.activeInHierarchy)
                {
                    Coroutines.Remove(coroutine);
                    continue;
                }
                if ((coroutine.Waiting is WaitForEndOfFrame) != endOfFrame)
                {
                    continue;
                }
                int frame;
                if (!endOfFrame && SteppedAt.TryGetValue(coroutine, out frame) && frame == Time.frameCount)
                {
                    continue;
                }
                var inner = coroutine.Waiting as Coroutine;
                if ((inner != null && !inner.Finished && !inner.Stopped) || coroutine.WaitUntil > Time.time)
                {
                    continue;
                }
                Advance(coroutine);
            }
            Coroutines.RemoveAll(c => c.Finished || c.Stopped);
        }

        private static void Advance(Coroutine coroutine)
        {
            SteppedAt[coroutine] = Time.frameCount;
            coroutine.Waiting = null;
            coroutine.WaitUntil = 0;
            while (coroutine.Stack.Count > 0 && !coroutine.Stopped)
            {
                var top = coroutine.Stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Report(e);
                    coroutine.Stopped = true;
                    break;
                }
                if (!moved)
                {
                    coroutine.Stack.Pop();
                    continue;
                }
                var current = top.Current;
                var seconds = current as WaitForSeconds;
                if (seconds != null)
                {
                    coroutine.WaitUntil = Time.time + seconds.Seconds;
                    return;
                }
                var nested = current as IEnumerator;
                if (nested != null)
                {
                    coroutine.Stack.Push(nested);
                    continue;
                }
                coroutine.Waiting = current;
                return;
            }
            coroutine.Finished = true;
        }

        #endregion
    }
}
