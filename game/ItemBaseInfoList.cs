/*
 * Holds a loot asset's reward entries, one list shared by every rarity and one list per rarity,
 * and picks or looks up entries in them. DecideType rolls over the shared list through
 * LootTypeTable. GetInfoAndVisual finds an entry by its type string. GetRandomInfoAndVisual picks
 * evenly within one rarity's list. OnValidate checks each non-empty list in the editor and logs
 * warnings about its chance values.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
public class ItemBaseInfoList: ScriptableObject {
	[Serializable]
	public class ItemInfoAndVisual {
		public string type;
		public GameObject visualObject;
		public ItemBaseInfo itemToSpawn;
		public float chanceUpperBound;
		public int numberOfLootToSpawn;
	}

	[Serializable]
	public class RarityDependentList {
		public Rarity rarity;
		public List<ItemInfoAndVisual> items;
	}
	public float beaconWorth;
	public float intensityMultiplier;
	public List<ItemInfoAndVisual> allRarityRewards;
	public List<RarityDependentList> rarityDependentRewards;

	/// <summary>
	/// The chances list is built in the same order as allRarityRewards, so a returned index maps
	/// straight back to its entry. A negative index counts as a failed roll and yields null.
	/// </summary>
	public ItemInfoAndVisual DecideType(float modifier) {
		List<float> chances = new List<float>();
		for(int i = 0; i < allRarityRewards.Count; i++) {
			chances.Add(allRarityRewards[i].chanceUpperBound);
		}

		int index = LootTypeTable.RollIndexFromListOfChances(chances, modifier);
		if(index >= 0) {
			return allRarityRewards[index];
		} else {
			Debug.LogError("ItemInfoAndVisual did not roll properly, returning null");
			return null;
		}
	}

	/// <summary>
	/// The shared list is searched before the rarity lists, each in list order, so if two entries
	/// share a type string the first one found wins. Null means nothing matched.
	/// </summary>
	public ItemInfoAndVisual GetInfoAndVisual(string typeToGet) {
		//guaranteed results
		for(int i = 0; i < allRarityRewards.Count; i++) {
			if(allRarityRewards[i].type == typeToGet) {
				return allRarityRewards[i];
			}
		}

		//rarity dependent results
		for(int i = 0; i < rarityDependentRewards.Count; i++) {
			List<ItemInfoAndVisual> rarityDependentRewardList = rarityDependentRewards[i].items;
			for(int j = 0; j < rarityDependentRewardList.Count; j++) {
				if(rarityDependentRewardList[j].type == typeToGet) {
					return rarityDependentRewardList[j];
				}
			}
		}

		return null;
	}

	/// <summary>
	/// Only the first rarity list with a matching rarity is used. Random.Range with int arguments
	/// excludes its upper bound, so with three items the index is 0, 1 or 2.
	/// </summary>
	public ItemInfoAndVisual GetRandomInfoAndVisual(Rarity rarity) {
		List<ItemInfoAndVisual> correctList = null;
		for(int i = 0; i < rarityDependentRewards.Count; i++) {
			if(rarityDependentRewards[i].rarity == rarity) {
				correctList = rarityDependentRewards[i].items;
				break;
			}
		}

		if (correctList != null) {
			int randNum = UnityEngine.Random.Range(0, correctList.Count);
			return correctList[randNum];
		}

		return null;
	}

	void OnValidate() {
		if(allRarityRewards.Count > 0) {
			ValidateList(name + " AllRarity", allRarityRewards);
		}
		for (int i = 0; i < rarityDependentRewards.Count; ++i) {
			RarityDependentList list = rarityDependentRewards [i];
			if (list.items.Count > 0) {
				ValidateList(name + " " + list.rarity.ToString(), list.items);
			}
		}
	}

	void ValidateList(string tableName, List<ItemInfoAndVisual> list) {
		bool warnedOver100 = false;
		List<float> values = new List<float>();
		for(int i = 0; i < list.Count; i++) {
			float value = list [i].chanceUpperBound;

			// Each value is compared only with the one right before it. For 10, 30, 20 the third
			// value triggers the warning.
			if (i > 0) {
				float valBefore = list [i - 1].chanceUpperBound;
				if(value < valBefore) {
					Debug.LogWarning(tableName + " LootTable: Has a value lower than a previous value, if values ever decrease they will be ignored");
				}
			}

			// warnedOver100 is set even when the warning is suppressed, so only the first value
			// over 100 is ever considered.
			if(value > 100f && warnedOver100 == false) {
				if(!Selvavik.UserWouldLikeLessSpam()) {
					Debug.LogWarning(tableName + "LootTable: Has a value over 100, may not be hit without proper modifiers");
				}
				warnedOver100 = true;
			}

			// Values of zero or below are never reported as duplicates. For 10, 30, 30 the third
			// entry warns.
			if(values.Contains(value) && value > 0 && !Selvavik.UserWouldLikeLessSpam()) {
				Debug.LogWarning(tableName + "LootTable: Has a duplicate value of " + value + ", second one will be ignored");
			}
			values.Add(value);
		}
	}
}
