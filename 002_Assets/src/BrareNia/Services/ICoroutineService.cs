/*
 * Scheduling contract built on Unity coroutines. It repeats a bool-returning function with a sleep
 * time and an optional initial sleep time, runs an action after a delay, and starts raw
 * coroutines.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Assets.BrareNia.Services
{
    public interface ICoroutineService
    {
        void Loop(Func<bool> func, float sleepTime);
        void Loop(Func<bool> func, float sleepTime, float initialSleepTime);
        void CallAfter(float time, Action func);
        Coroutine StartCoroutine(IEnumerator func);
    }
}
