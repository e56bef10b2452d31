/*
 * A coroutine that waits delay seconds, then fades an exposed mixer parameter from its current
 * level to targetVolume over duration seconds, one step per frame.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Audio;

namespace SuspiriaProfundis
{
    public static class FadeMixerGroup
    {
        public static IEnumerator StartFade(AudioMixer mixer, string exposedParam, float duration, float targetVolume, float delay)
        {
            yield return new WaitForSeconds(delay);
            float currentTime = 0;
            float currentVol;
            mixer.GetFloat(exposedParam, out currentVol);
            // Converts the stored decibels to a linear gain; for example, -20 dB becomes 0.1.
            currentVol = Mathf.Pow(10, currentVol / 20);
            // Clamping to 0.0001 keeps Log10 finite, so a target of 0 ends at -80 dB rather than
            // at negative infinity.
            float targetValue = Mathf.Clamp(targetVolume, 0.0001f, 1);
            while (currentTime < duration)
            {
                currentTime += Time.deltaTime;
                // On the last frame currentTime / duration can exceed 1, and Lerp clamps it, so
                // the fade ends exactly on target. With a duration of 0 the loop never runs and
                // nothing changes.
                float newVol = Mathf.Lerp(currentVol, targetValue, currentTime / duration);
                mixer.SetFloat(exposedParam, Mathf.Log10(newVol) * 20);
                yield return null;
            }
        }
    }
}
