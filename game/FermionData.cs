/*
 * A ScriptableObject asset holding one integer fermion definition index.
 */
using UnityEngine;

public class FermionData : ScriptableObject {
	public int fermionDefinitionIndex;
}
