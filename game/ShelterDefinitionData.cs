/*
 * Shelter item definition with two limits. MaxReached is true once the player level reaches the XP
 * level count. After the base check, and unless the free-everything flag is set, ItemPreDragCheck
 * returns false with a title and message when shelter shrines reach maxHouses from the
 * entanglement shrine's current level data. Missing level data means no cap.
 */
using UnityEngine;
using System.Collections.Generic;
public class ShelterDefinitionData : ItemBaseInfo {

	public FermionType type;
	public ShrineData shrineData;
	public Sprite awakeIcon, restIcon;
	
	public override bool MaxReached() {
		int pLevel = CoreController.Instance().playerLevel;
		int levelCount = CoreController.Instance().xpLevelData.xpLevelList.Count;

		// E.g. with 10 XP levels, player level 10 or higher counts as maxed, while 9 does not.
		if(pLevel >= levelCount) return true;
		
		return false;
	}

	public override bool ItemPreDragCheck(ref string title, ref string message)
	{
		if (base.ItemPreDragCheck(ref title, ref message)) {
            // Cheat
            if (ShopMenu.everythingFree) { return true; }

			PocoLevelUpProperty pLevelUpProperty = PocoManager.Instance().GetPocoShrineFunction<PocoEntanglementShrineFunction>().Shrine.LevelUpProperty;
			EntanglementShrineLevelUpDatum currData = (pLevelUpProperty.GetCurrExtraLevelUpData() as EntanglementShrineLevelUpDatum);
			
			if (currData != null) 
			{
				List<PocoShrine> shrines = PocoManager.Instance().GetPocoShrinesWithFunction<PocoShelterShrineFunction>();
				
				if (shrines.Count >= currData.maxHouses) {
					title = "You shall not cast!";
					message = "You need a Level " + (pLevelUpProperty.Level + 1) + " Knowledge Tree to have more than " + shrines.Count + " shelters.";
					return false;
				}
			}
			return true;
		}
		return false;
	}
}
