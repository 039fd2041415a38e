using UnityEngine;
using System.Collections.Generic;

// The name lookup behind ParticleDaySettings.ApplyNewObjects.
partial class ParticleDaySettings
{
    /// <summary>
    /// The objects keyed by name; of several with one name the first is kept, and nulls are skipped.
    /// </summary>
    Dictionary<string, GameObject> CreateNameDictionary(GameObject[] newObjects)
    {
        var byName = new Dictionary<string, GameObject>();
        foreach (var o in newObjects)
        {
            if (o && !byName.ContainsKey(o.name))
            {
                byName.Add(o.name, o);
            }
        }
        return byName;
    }
}
