/*
 * Swaps the set of ambient effects attached to the camera's look-at point when a new prefab is
 * chosen. Each child of the prefab becomes one instance, stored in objects under the child's name.
 * Switching prefabs stops the instances whose names the new prefab lacks, and plays those it has,
 * creating any that are missing. Stopped instances are kept, not destroyed, so a later prefab with
 * the same child names resumes them.
 */
using UnityEngine;

using System;
using System.Collections.Generic;
using System.Linq;

partial class ParticleDaySettings
{
    /// <summary>
    /// Keyed by child name; once made, an entry keeps its first instance for that name.
    /// </summary>
    Dictionary<string, GameObject> objects = new Dictionary<string, GameObject>();

    public void ChangePrefab(GameObject prefab)
    {
        if (!prefab)
        {
            // A null prefab stops every instance without removing any.
            ChangePrefabNull();
        }
        else
        {
            ChangePrefabNonNull(prefab);
        }
    }
    private void ChangePrefabNull()
    {
        foreach (var o in objects)
            StopObject(o.Key);
    }
    private void ChangePrefabNonNull(GameObject prefab)
    {
        int childCount = prefab.transform.childCount;
        List<GameObject> newObjects = new List<GameObject>();
        for (int i = 0; i < childCount; i++)
        {
            newObjects.Add(prefab.transform.GetChild(i).gameObject);
        }

        var newObjectNames = newObjects.Select(p => p.name).ToArray();

        // now that we know the names of the new gameobjects, we can compare them with the old ones
        var oldNames = objects.Keys.Except(newObjectNames).ToArray();

        // Names in both the old and new sets are not stopped here; ApplyNewObjects plays them
        // again.
        StopObjects(oldNames);

        // finally, we can create the new objects and play their stuff
        ApplyNewObjects(newObjects.ToArray());
    }

    void ApplyNewObjects(GameObject[] newObjects)
    {
        // we use a key collection to determine what needs to be started/stopped/assigned
        var newNames = CreateNameDictionary(newObjects
        );

        // now that we know the names of the new gameobjects, we can iterate our name list
        // for each of these, we need to either start a new object or pause/resume one of the already existing
        foreach (var pair in newNames)
        {
            // we assign the new gameobject here
            // not ideal, this should be in StartObject, but is a lot better this way and we know we need to override all existing ones
            if (!objects.ContainsKey(pair.Key))
            {
                // A name already held keeps its existing instance, even if the new prefab's child
                // under that name differs.
                var prefab = pair.Value;
                var o = UnityEngine.Object.Instantiate(prefab);
                // Parented to the look-at point so the effect follows the camera target; the
                // prefab child's local position is then copied as its offset.
                o.transform.parent = FlatLandCam.Instance.godModeCamLookAtPoint.transform;
                o.transform.localPosition = prefab.transform.localPosition;
                objects[pair.Key] = o;
            }

            StartObject(pair.Key); // we either resume or start the object
        }
    }
    void StopObjects(string[] oldNames)
    {
        foreach (var s in oldNames)
            StopObject(s);
    }
    void StartObject(string s)
    {
        // Both the particle systems and the audio sources on the object are played; StopObject
        // stops the same two kinds.
        objects[s].ForEachComponent<ParticleSystem>(p => p.Play());
        objects[s].ForEachComponent<AudioSource>(p => p.Play());
    }
    void StopObject(string s)
    {
        objects[s].ForEachComponent<ParticleSystem>(p => p.Stop());
        objects[s].ForEachComponent<AudioSource>(p => p.Stop());
    }
}
