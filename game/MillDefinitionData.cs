/*
 * Mill item definition that caps how many mills can exist. After the base pre-drag check passes,
 * and unless the shop's free-everything flag is set, it compares the count of shrines with a mill
 * function against maxMills from the entanglement shrine's current level data.
 */
using UnityEngine;
using System.Collections.Generic;

public class MillDefinitionData : ItemBaseInfo {

	public FermionType type;
	public ShrineData shrineData;
	
	
	public override bool ItemPreDragCheck(ref string title, ref string message)
	{
		if (base.ItemPreDragCheck(ref title, ref message)) {
            // Cheat
            if (ShopMenu.everythingFree) { return true; }

			PocoLevelUpProperty pLevelUpProperty = PocoManager.Instance().GetPocoShrineFunction<PocoEntanglementShrineFunction>().Shrine.LevelUpProperty;
			EntanglementShrineLevelUpDatum currData = (pLevelUpProperty.GetCurrExtraLevelUpData() as EntanglementShrineLevelUpDatum);
			
			// Without current level data, no cap applies and the drag is allowed.
			if (currData != null) 
			{
                List<PocoShrine> shrines = PocoManager.Instance().GetPocoShrinesWithFunction<PocoMillFunction>();

				// E.g. a cap of 2 with two mills at shrine level 3 returns false and asks for
				// Level 4; the word is singular only when the cap is 1.
				if (shrines.Count >= currData.maxMills) {
                    title = "You shall not cast!";
					string millWord = currData.maxMills == 1 ? "mill." : "mills.";
					message = "You need a Level " + (pLevelUpProperty.Level + 1) + " Knowledge Tree to have more than " + shrines.Count + " " + millWord;
					return false;
				}
			}
			return true;
		}
		return false;
	}
}
