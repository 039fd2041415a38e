using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The loading-screen poems: each haiku is a list of lines, each line a localisation term.
/// </summary>
public class Haikus : ScriptableObject
{
	[System.Serializable]
	public class Haiku
	{
		public List<string> line = new List<string>();
	}

	public List<Haiku> haikus = new List<Haiku>();
}
