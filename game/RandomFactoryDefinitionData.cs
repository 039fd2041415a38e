/*
 * A serializable editor asset listing shrine data to pick from, with an exhaustive flag and a
 * current index starting at 0.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class RandomFactoryDefinitionData : EditorObjects {
    [Header("Random List")]
    public List<ShrineData> randomList;
    public bool RandomExhaustive;
    public int currentIndex = 0;
}
