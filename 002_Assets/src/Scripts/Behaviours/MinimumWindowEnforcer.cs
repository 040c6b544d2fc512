/*
 * Keeps a windowed game at least MinWidth by MinHeight, using a coroutine started in Start that
 * checks the screen once per second.
 */
using Assets.BrareNia.Views;
using UnityEngine;
using System;
using System.Collections;

namespace Assets.Scripts.Behaviours
{
    public class MinimumWindowEnforcer : IoView
    {
    	public int MinWidth;
    	public int MinHeight;

        protected override void Start()
        {
            base.Start();
            StartCoroutine(EnsureSize());
        }

        private IEnumerator EnsureSize()
        {
            // The loop repeats until this component is destroyed, when the Unity object tests
            // false. Full-screen mode is never resized.
            do
            {
                yield return new WaitForSeconds(1.0f);

                var currHeight = Screen.height;
                var currWidth = Screen.width;

                if (!Screen.fullScreen)
                {
                    if (currHeight < MinHeight || currWidth < MinWidth)
                    {
                        // Only the dimension that is too small grows: 800x700 with a minimum of
                        // 1024x600 becomes 1024x700.
                        Screen.SetResolution(Math.Max(currWidth, MinWidth),
                            Math.Max(currHeight, MinHeight), Screen.fullScreen, Screen.currentResolution.refreshRate);
                    }
                }
            } while (this);
        }
    }
}
