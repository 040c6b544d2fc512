/*
 * Coroutine that fades an audio source out in equal volume steps, stops it, and restores its
 * original volume. If the clip changes mid-fade, fading ends early and the new clip is not
 * stopped.
 */
using System.Collections;
using UnityEngine;

namespace Assets.BrareNia.Helpers
{
    public static class AudioExtensions
    {
        public static IEnumerator FadeOut(this AudioSource audioSource, float fadeTime , int fadeIterations = 10)
        {
            float startVolume = audioSource.volume;
            var clip = audioSource.clip;
            float step = startVolume/fadeIterations;

            var waitTime = fadeTime/fadeIterations;
            for (int i = 0; i < fadeIterations && clip == audioSource.clip; i++)
            {
                audioSource.volume -= step;
                yield return new WaitForSeconds(waitTime);
            }
  
            if(audioSource.clip == clip)
                audioSource.Stop();
            audioSource.volume = startVolume;
        }
    }
}
