/*
 * Mill function asset with a loot shooter prefab and plaza job entries.
 */
using UnityEngine;

public class MillFunctionData : ScriptableObject {
	public GameObject lootShooter;
    public PocoPlazaJobInfo[] plazaJobs;
}
