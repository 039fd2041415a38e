/*
 * Asset that holds named sets of audio clips, each with a loop flag, a priority and a list of
 * clips to pick from.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class AudioClipsDirectory : ScriptableObject
{
    public enum PRIORITY {
        LOW = 64,
        MEDIUM = 128,
        HIGH = 192
    }
    
    [System.Serializable]
    public class ClipResource
    {
        public string id;
        public bool loop;
        public PRIORITY priority = PRIORITY.MEDIUM;
        public List<AudioClip> clipList;
        
        /// <summary>
        /// Any negative or out-of-range index picks a random clip; e.g. with 3 clips, an index of 5
        /// gives Random.Range(0, 3), which is 0, 1 or 2.
        /// </summary>
        public AudioClip GetClip(int clipIndex = -1)
        {
            // An empty list logs a warning and returns null, so callers get null rather than an
            // exception.
            if (clipList.Count == 0)
            {
                Debug.LogWarning("Audio clip resource has no audio clips: " + id);
                return null;
            }
            if (clipIndex < 0 || clipIndex >= clipList.Count)
            {
                return clipList[Random.Range(0, clipList.Count)];
            }
            return clipList[clipIndex];
        }
    };


    public AudioClip missingaudio;
    public List<ClipResource> audioClips;
}
