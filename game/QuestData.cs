using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The quests in the order they are played, and the fixed rewards handed out while the tutorial
/// locks are on.
/// </summary>
public class QuestData : ScriptableObject
{
	public List<Quest> quests;
	public List<FlowerDefinitionData> ftueFlowers;
	public List<CurrencyCost> ftueTreeReward;
}
