// Stand-in for MegaScatter's collision entry: a collider that scatter lands on (a surface) or keeps
// clear of (an ignored object). Compiled into the game assembly with MegaScatterMesh (game/Game.csproj).
using System;
using UnityEngine;

[Serializable]
public class MegaScatterCollisionObj
{
	public Collider collider;
}
