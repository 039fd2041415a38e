using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A quest asset, named by its asset name: tasks done one after another, then the locks it lifts
/// once complete.
/// </summary>
public class Quest : ScriptableObject
{
	/// <summary>
	/// Done when goalCount events named goalEvent (a BrasarixEvent name or a custom one such as
	/// "PRODUCEQUANTA") arrive whose descriptor and target match goalDescription and goalTarget. A
	/// "Check" task is done instead while the quest bool named goalDescription is true.
	/// </summary>
	[Serializable]
	public class QuestTask
	{
		public string goalEvent;
		public string goalDescription;
		public string goalTarget;
		public int goalCount = 1;
	}

	/// <summary>
	/// An empty name lifts the lock for every name.
	/// </summary>
	[Serializable]
	public class QuestUnlock
	{
		public QuestLocks.LockType lockType;
		public string name;
	}

	public List<QuestTask> tasks;
	public List<QuestUnlock> unlocks;
}
