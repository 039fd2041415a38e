using UnityEngine;
using LitJson;

public class MeteorLootData : ScriptableObject {
    public struct StorageObject : INorrozo
    {
        public Rarity meteorRarity;
        public MeteorTypes meteorType;
        public LootTypes lootType;
    }

    public Rarity meteorRarity;
    public MeteorTypes meteorType;
    public LootTypes lootType;

    public MeteorLootData() { }

    public MeteorLootData(StorageObject norrozo) {
        meteorRarity = norrozo.meteorRarity;
        meteorType = norrozo.meteorType;
        lootType = norrozo.lootType;
    }

	public static bool ForceApplicableFlower()
	{
		return !QuestLocks.Unlocked(QuestLocks.LockType.NormalLoot);
	}

	public void DecideRarity(RarityTable rarityTable, int overrideRarity = -1) {
		if (ForceApplicableFlower()) {
			meteorRarity = Rarity.RARE;
		}
        else {
			if (overrideRarity > 0) {
				meteorRarity = (Rarity)overrideRarity;
			} else {
				meteorRarity = rarityTable.DecideType ();
			}
		}
    }

    public StorageObject ToStorageObject()
    {
        StorageObject norrozo = new StorageObject {
            meteorRarity = meteorRarity,
            meteorType = meteorType,
            lootType = lootType
        };

        return norrozo;
    }

    public string ToStorageString()
    {
        StorageObject norrozo = ToStorageObject();
        string json = JsonMapper.ToJson(norrozo);
        return json;
    }
}
