using UnityEngine;

/// <summary>
/// Function asset of a tree shrine: how the tree grows.
/// </summary>
public class TreeData : ScriptableObject
{
	public GrowthData growthData;
}
