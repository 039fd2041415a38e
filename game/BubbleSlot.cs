/*
 * Serializable loot table data: each slot holds entries pairing a loot type and rarity with a
 * percent chance.
 */
using UnityEngine;

[System.Serializable]
public class BubbleSlot
{
	public enum LootTypes
	{
		FACTORYSEED,
		TOTEM,
		WEATHERGEM
	};

	[System.Serializable]
	public class SlotEntry
	{
		public BubbleSlot.LootTypes type;

		[Tooltip("Rarity of this loot - NOT the frequency of it!!!")]
		public Rarity rarity;

		/// <summary>
		/// Range only limits the Inspector field to 0 to 100; code can still set other values.
		/// </summary>
		[Tooltip("Percentage chance of getting this PH4T LEWTZ0R")]
		[Range(0, 100)]
		public int chance;
	};

	[Tooltip("Description of what's in this slot. Not used by code")]
	public string description;	
	[Tooltip("The loots that live in this slot. Try to make the percentages add up to 100")]
	public SlotEntry[] slotLoots;

};
