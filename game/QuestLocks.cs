/// <summary>
/// Parts of the game that stay locked until a completed quest unlocks them. UnlockAll, once
/// unlocked, opens every lock. Without a quest manager nothing is locked.
/// </summary>
public static class QuestLocks
{
	public enum LockType
	{
		AllMeteors,
		Drag,
		EnablePcStoreButton,
		LocationOffCheck,
		NormalLoot,
		NormalTreeLoot,
		OpenMainHubOnStart,
		QuarkTap,
		Shrine,
		StorageBar,
		UI,
		UnlockAll,
	}

	public static bool Unlocked(LockType lockType)
	{
		return Unlocked(lockType, string.Empty);
	}

	/// <summary>
	/// name (a descriptor, shrine or button name) is matched against the unlock's name as a task
	/// goal description is.
	/// </summary>
	public static bool Unlocked(LockType lockType, string name)
	{
		QuestManager manager = QuestManager.Instance();
		if (manager == null)
		{
			return true;
		}
		foreach (Quest quest in manager.questData.quests)
		{
			if (!manager.QuestIsComplete(quest.name))
			{
				continue;
			}
			foreach (Quest.QuestUnlock unlock in quest.unlocks)
			{
				if ((unlock.lockType == lockType || unlock.lockType == LockType.UnlockAll) && QuestManager.HowMatchesTaskGoalDescription(name, unlock.name))
				{
					return true;
				}
			}
		}
		return false;
	}

	public static bool Locked(LockType lockType)
	{
		return !Unlocked(lockType);
	}
}
