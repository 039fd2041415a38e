using System.Collections;
using UnityEngine;

// Fade out the volumne of a source audio component. Once the volume has reached 0, the audio will stop.
public static class AudioFadeOut
{
    public static IEnumerator FadeOut(AudioSource audioSource, float FadeTime)
    {
        float startVolume = audioSource.volume;

        // Each frame removes startVolume times deltaTime over FadeTime, so a volume of 1 with
        // FadeTime 2 at 60 fps drops about 0.0083 per frame. A start volume of zero skips the loop
        // and stops at once.
        while (audioSource.volume > 0)
        {
            audioSource.volume -= startVolume * Time.deltaTime / FadeTime;

            yield return null;
        }

        audioSource.Stop();
        // The volume is restored after stopping so the source can be replayed at its old level.
        audioSource.volume = startVolume;
    }
}
