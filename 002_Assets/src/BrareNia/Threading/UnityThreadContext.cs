/*
 * Lets code on other threads run actions on Unity's main thread. QueueOnMainThread appends to a
 * locked list, and Update removes and runs the oldest action, at most one per frame. Instance
 * stays null until a component has awoken, then points to the last one. PoolUntil repeats a
 * predicate as a coroutine until it returns true.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.BrareNia.Threading
{
    public class UnityThreadContext : MonoBehaviour
    {
        public static UnityThreadContext Instance { get; private set; }
        private readonly List<System.Action> _actions = new List<System.Action>();

        public void Awake()
        {
            Instance = this;
        }

        public void QueueOnMainThread(System.Action c)
        {
            lock (_actions)
            {
                _actions.Add(c);
            }
        }

        private void Update()
        {
            // An unlocked count check serves as a cheap early exit; a stale zero only delays the
            // action by one frame.
            if (_actions.Count == 0)
                return;

            System.Action action;
            lock (_actions)
            {
                action = _actions.First();
                _actions.RemoveAt(0);
            }

            // The action runs outside the lock, so it can queue more work without blocking. It has
            // already been removed, so an exception drops it.
            action.Invoke();
        }

        public void PoolUntil(System.Func<bool> action, float secondsDelay, float startDelay = 0)
        {
            StartCoroutine(RunUntil(action, secondsDelay, startDelay));
        }

        IEnumerator RunUntil(System.Func<bool> action, float secondsDelay, float startDelay)
        {
            if (startDelay != 0)
                yield return new WaitForSeconds(startDelay);
            // The predicate is first called right after the start delay, then every secondsDelay
            // seconds of scaled time. The loop stops if the object is destroyed or deactivated.
            while (!action.Invoke())
            {
                yield return new WaitForSeconds(secondsDelay);
            }
        }
    }
}
