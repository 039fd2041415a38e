/*
 * An empty serializable base class for one level's extra data entry.
 */
using UnityEngine;

[System.Serializable]
public class ExtraLevelUpDatum {
}
