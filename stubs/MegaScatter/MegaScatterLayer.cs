// Stand-in for a layer of MegaScatter (MegaFiers' scatter tool, as customised for the game): what
// one layer scatters (the mesh of obj, count times) and how it stands to the entanglement sludge
// (the game's own addition). Compiled into the game assembly with MegaScatterMesh (game/Game.csproj).
using System;
using UnityEngine;

[Serializable]
public class MegaScatterLayer
{
	/// <summary>AllowedAnywhere: plain scatter. OnlyAllowedInSludge: placed only on the sludge (outside the entanglement field). NotAllowedInSludge: placed only off it.</summary>
	public enum sludgeTolerance { AllowedAnywhere, OnlyAllowedInSludge, NotAllowedInSludge }

	public GameObject obj;
	public int count = 10;
	public sludgeTolerance tolerance = sludgeTolerance.AllowedAnywhere;
}
