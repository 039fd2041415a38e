using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The scatter sets the ScatterManager picks from for each terrain chunk.
/// </summary>
public class ScatterData : ScriptableObject
{
	public List<ScatterList> scatterList = new List<ScatterList>();
}
