/*
 * Shelter function settings: fermion type, loot shooter prefab, and awake per-hour stardust and XP
 * rates.
 */
using UnityEngine;

public class ShelterShrineFunctionData : ScriptableObject {
	public FermionType fermionType;
	public GameObject lootShooter;
	public float awakeStardustPerHour;
	public float awakeXpPerHour;
	
}
