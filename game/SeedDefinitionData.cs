/*
 * Seed item definition: TreeData is the first function of its tree shrine, cast with as, and
 * GetGrowthPair finds the min-max growth range set for a rarity.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class SeedDefinitionData : ItemBaseInfo {
	
	public ShrineData treeShrineData;
	public string seedPlacementAudioId;
    public List<RarityGrowthPair> seedRarityGrowth;
	
	public TreeData TreeData{
		get {
			return (treeShrineData.shrineFunctions[0] as TreeData);
		}
	}

    [System.Serializable]
    public class RarityGrowthPair
    {
        public Rarity rarity;
        public float min;
        public float max;
    }

    public RarityGrowthPair GetGrowthPair(Rarity givenRarity)
    {
        // The first matching entry wins, so later duplicate rarities are ignored; no match returns
        // null.
        foreach(RarityGrowthPair pair in seedRarityGrowth)
        {
            if (givenRarity == pair.rarity)
            {
                return pair;
            }
        }
        return null;
    }
}
