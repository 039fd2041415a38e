/*
 * Holds a meteor's rarity, meteor type and loot type, and copies them to and from a plain struct
 * that LitJson turns into a save string. DecideRarity sets the rarity from the quest lock state,
 * an override or a table roll.
 */
using UnityEngine;
using LitJson;

public class MeteorLootData : ScriptableObject {
    public struct StorageObject : IStorageObject
    {
        public Rarity meteorRarity;
        public MeteorTypes meteorType;
        public LootTypes lootType;
    }

    public Rarity meteorRarity;
    public MeteorTypes meteorType;
    public LootTypes lootType;

    public MeteorLootData() { }

    public MeteorLootData(StorageObject storageObject) {
        meteorRarity = storageObject.meteorRarity;
        meteorType = storageObject.meteorType;
        lootType = storageObject.lootType;
    }

	public static bool ForceApplicableFlower()
	{
		return !QuestLocks.Unlocked(QuestLocks.LockType.NormalLoot);
	}

	/// <summary>
	/// While normal loot is not unlocked, the rarity is always RARE and both other inputs are
	/// ignored. An override of 0 or below counts as none, so a roll is made.
	/// </summary>
	public void DecideRarity(RarityTable rarityTable, int overrideRarity = -1) {
		if (ForceApplicableFlower()) {
			meteorRarity = Rarity.RARE;
		}
        else {
			if (overrideRarity > 0) {
				// The override is cast straight to Rarity, so 2 becomes the enum member with value
				// 2.
				meteorRarity = (Rarity)overrideRarity;
			} else {
				meteorRarity = rarityTable.DecideType ();
			}
		}
    }

    public StorageObject ToStorageObject()
    {
        return new StorageObject {
            meteorRarity = meteorRarity,
            meteorType = meteorType,
            lootType = lootType
        };
    }

    public string ToStorageString()
    {
        StorageObject storageObject = ToStorageObject();
        return JsonMapper.ToJson(storageObject);
    }
}
