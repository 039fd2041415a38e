// Stand-in for the Easy Decal plug-in's decal component: the game only tests for the type, so it
// holds nothing and projects nothing.
using UnityEngine;

namespace ch.sycoforge.Decal
{
	public class EasyDecal : MonoBehaviour
	{
	}
}
