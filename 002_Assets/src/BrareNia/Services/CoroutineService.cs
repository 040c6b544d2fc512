/*
 * Runs timed callbacks as coroutines on a given MonoBehaviour, so they stop when that behaviour's
 * GameObject is deactivated or destroyed. Loop calls func and waits sleepTime seconds before
 * calling it again, until it returns false. CallAfter waits once and then calls its action. Waits
 * use WaitForSeconds and so scale with Time.timeScale.
 */
using System;
using System.Collections;
using Assets.BrareNia.Services;
using UnityEngine;

namespace Assets.BrareNia.Services
{
    public class CoroutineService : ICoroutineService
    {
        private readonly MonoBehaviour _mb;

        public CoroutineService(MonoBehaviour mb)
        {
            _mb = mb;
        }

        public void Loop(Func<bool> func, float sleepTime)
        {
            StartCoroutine(LoopInternal(func, sleepTime, 0f));
        }

        public void Loop(Func<bool> func, float sleepTime, float initialSleepTime)
        {
            StartCoroutine(LoopInternal(func, sleepTime, initialSleepTime));
        }

        IEnumerator LoopInternal(Func<bool> func, float sleepTime, float initialSleepTime)
        {
            // With no initial delay, func first runs at once inside StartCoroutine, before Loop
            // returns.
            if (initialSleepTime != 0f)
            {
                yield return new WaitForSeconds(initialSleepTime);
            }
            while (func.Invoke())
            {
                yield return new WaitForSeconds(sleepTime);
            }
        }

        public void CallAfter(float time, Action func)
        {
            StartCoroutine(CallAfterInternal(time, func));
        }

        IEnumerator CallAfterInternal(float time, Action func)
        {
            yield return new WaitForSeconds(time);
            func.Invoke();
        }


        public Coroutine StartCoroutine(IEnumerator func)
        {
            return _mb.StartCoroutine(func);
        }
    }
}
