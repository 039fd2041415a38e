/*
 * Picks a rarity by passing each entry's chance, in list order, to LootTypeTable with a modifier
 * of 0, then taking the entry at the returned index. A negative index logs an error and gives
 * COMMON.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class RarityTable: ScriptableObject {
	[System.Serializable]
	public class TypeChance {
		public Rarity type;
		[Range(0, 100)]
		public float chance;
	}

	public List<TypeChance> rarityTable;

	public Rarity DecideType() {
		List<float> chances = new List<float>();
		for(int i = 0; i < rarityTable.Count; i++) {
			chances.Add(rarityTable[i].chance);
		}
		int index = LootTypeTable.RollIndexFromListOfChances(chances, 0f);
		if(index >= 0) {
			return rarityTable[index].type;
		} else {
			Debug.LogError("RarityTable did not roll properly, returning COMMON");
			return Rarity.COMMON;
		}
	}
}
