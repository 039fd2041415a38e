using UnityEngine;
using System.Collections.Generic;
public class ShrineDefinitionData : ItemBaseInfo {

	public ShrineData shrineData;
	
	/// <summary>
	/// Is it able to be dragged and dropped on the ground?
	/// Should not be able to drop decoration pieces of shrines other than
	/// the function pieces
	/// </summary>    
	public override bool GroundPlacable{
		// Shrines are never dropped straight on the ground by drag.
		get {return false;}
	}
    public override bool ItemPreDragCheck(ref string title, ref string message)
    {
        if (base.ItemPreDragCheck(ref title, ref message))
        {
            // Cheat
            if (ShopMenu.everythingFree) { return true; }

            PocoLevelUpProperty pLevelUpProperty = PocoManager.Instance().GetPocoShrineFunction<PocoEntanglementShrineFunction>().Shrine.LevelUpProperty;
            EntanglementShrineLevelUpDatum currData = (pLevelUpProperty.GetCurrExtraLevelUpData() as EntanglementShrineLevelUpDatum);

            if (currData != null)
            {
                // Weather harvesters are counted against maxShrinePads.
                List<PocoShrine> shrines = PocoManager.Instance().GetPocoShrinesWithFunction<PocoWeatherHarvester>();

                if (shrines.Count >= currData.maxShrinePads)
                {
                    title = "You shall not cast!";
                    string shrineWord = currData.maxShrinePads == 1 ? "shrine." : "shrines.";
                    message = "You need a Level " + (pLevelUpProperty.Level + 1) + " Knowledge Tree to have more than " + shrines.Count + " " + shrineWord;
                    return false;
                }
            }
            return true;
        }
        return false;
	}
}
