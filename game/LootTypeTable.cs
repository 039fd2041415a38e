/*
 * Picks a meteor's loot category by a weighted roll over lootTable, or fetches the flower entry
 * directly. It also holds the tree and flower item lists that later choose the actual item.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class LootTypeTable: ScriptableObject {
	[System.Serializable]
	public class LootTypeData {
		public LootTypes type;
		[Range(0,100)]
		public float chance;
		public RarityTable rarities;
	}


	public ItemBaseInfoList treeTypeList;
	public ItemBaseInfoList flowerTypeList;

	public List<LootTypeData> lootTable;

	/// <summary>
	/// An empty lootTable makes the roll return -1, which lands in the null branch below.
	/// </summary>
	public LootTypeData DecideType() {
		List<float> chances = new List<float>();
		for(int i = 0; i < lootTable.Count; i++) {
			chances.Add(lootTable[i].chance);
		}
		int index = RollIndexFromListOfChances(chances, 0f);
		if(index >= 0) {
			return lootTable[index];
		} else {
			Debug.LogError("LootTypeTable did not roll properly, returning null");
			return null;
		}
	}

	public LootTypeData ForceFlowerLootType() {
		return GetLootOfType(LootTypes.FLOWER);
	}

	/// <summary>
	/// Returns the first entry whose type matches, or null after logging.
	/// </summary>
	private LootTypeData GetLootOfType(LootTypes type) {
		for(int i = 0; i < lootTable.Count; i++) {
			if(lootTable[i].type == type) {
				return lootTable[i];
			}
		}
		Debug.Log("Loot tables not setup correctly, couldn't find " + type + " category for trees");
		return null;
	}

	/// <summary>
	/// Each chance is compared with the roll itself, so the list works as ascending cumulative
	/// thresholds: with 50, 80 and 100, a roll of 65 returns 1. A roll past every entry falls back
	/// to the last index.
	/// </summary>
	public static int RollIndexFromListOfChances(List<float> chances, float extraBoost) {
		float rando = UnityEngine.Random.Range(0, 100f);
		rando += extraBoost;
		for(int i = 0; i < chances.Count; i++) {
			if(rando <= chances[i]) {
				return i;
			}
		}
		Debug.LogError(__FUNCTION_.@_ + string.Format(" - with modifer we got way over the number of items in the list, do you need to add more items? rando:{0} extraBoost:{1} chances.Count:{2}", rando, extraBoost, chances.Count));
		return chances.Count - 1;
	}
}
