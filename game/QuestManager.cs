using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the quests of questData in order: the active quest's tasks are done one after another
/// from the events the game reports, and the quest completes after its last task; the start of the
/// next quest is told to the game's event listeners. Every reported event is also logged in the
/// EventDatabase.
/// </summary>
public class QuestManager : ScopedSingletonBehaviour<QuestManager>
{
	const string CHECK_GOAL = "Check";

	public QuestData questData;

	int questIndex;
	int taskIndex;
	int taskProgress;
	readonly List<string> completedQuests = new List<string>();
	readonly Dictionary<string, bool> bools = new Dictionary<string, bool>(StringComparer.OrdinalIgnoreCase);

	public new static QuestManager Instance()
	{
		return ScopedSingletonBehaviour<QuestManager>.Instance;
	}

	void Start()
	{
		AdvanceDoneTasks();
	}

	/// <summary>
	/// The quests completed and the progress of the current one, as the world's save keeps them.
	/// </summary>
	public class StorageObject
	{
		public List<string> completedQuests;
		public int taskIndex;
		public int taskProgress;
	}

	public StorageObject ToStorageObject()
	{
		return new StorageObject { completedQuests = new List<string>(completedQuests), taskIndex = taskIndex, taskProgress = taskProgress };
	}

	/// <summary>
	/// Takes up the quests where the save left them; the quests are played in order, so the current
	/// one follows the completed ones.
	/// </summary>
	public void InitFromStorageObject(StorageObject storageObject)
	{
		if (storageObject == null || storageObject.completedQuests == null)
		{
			return;
		}
		completedQuests.Clear();
		completedQuests.AddRange(storageObject.completedQuests);
		questIndex = completedQuests.Count;
		taskIndex = storageObject.taskIndex;
		taskProgress = storageObject.taskProgress;
	}

	public void SomethingHappened(BrasarixEvent evnt, string descriptor, string target, int count)
	{
		if (descriptor.HasValue())
		{
			EventDatabase.Instance.LogEvent(evnt, descriptor);
		}
		else
		{
			EventDatabase.Instance.LogEvent(evnt);
		}
		Progress(evnt.ToString(), descriptor, target, count);
	}

	public void SomethingHappened(string evnt, int count)
	{
		EventDatabase.Instance.LogEvent(evnt);
		Progress(evnt, string.Empty, string.Empty, count);
	}

	public void AddBool(string name, bool value)
	{
		bools[name] = value;
		AdvanceDoneTasks();
	}

	public void RemoveBool(string name)
	{
		bools.Remove(name);
	}

	/// <summary>
	/// The task the player is on, or null once every quest is complete.
	/// </summary>
	public Quest.QuestTask GetTaskForHint()
	{
		if (questIndex >= questData.quests.Count)
		{
			return null;
		}
		List<Quest.QuestTask> tasks = questData.quests[questIndex].tasks;
		return taskIndex < tasks.Count ? tasks[taskIndex] : null;
	}

	public bool QuestIsComplete(string questName)
	{
		return completedQuests.Contains(questName);
	}

	/// <summary>
	/// An empty goal matches every descriptor; otherwise each ':'-separated part of the goal must
	/// equal, ignoring case, the descriptor's part at the same place ("fermion" matches
	/// "fermion:up", not the reverse).
	/// </summary>
	public static bool HowMatchesTaskGoalDescription(string descriptor, string goalDescription)
	{
		if (!goalDescription.HasValue())
		{
			return true;
		}
		string[] parts = descriptor.Split(BrasarixLangConstants.DESCRIPTOR_SEPERATOR);
		string[] goalParts = goalDescription.Split(BrasarixLangConstants.DESCRIPTOR_SEPERATOR);
		if (goalParts.Length > parts.Length)
		{
			return false;
		}
		for (int i = 0; i < goalParts.Length; i++)
		{
			if (string.Compare(parts[i], goalParts[i], StringComparison.OrdinalIgnoreCase) != 0)
			{
				return false;
			}
		}
		return true;
	}

	void Progress(string evnt, string descriptor, string target, int count)
	{
		Quest.QuestTask task = GetTaskForHint();
		if (task == null || string.Compare(task.goalEvent, evnt, StringComparison.OrdinalIgnoreCase) != 0
			|| !HowMatchesTaskGoalDescription(descriptor, task.goalDescription)
			|| !HowMatchesTaskGoalDescription(target, task.goalTarget))
		{
			return;
		}
		taskProgress += count;
		AdvanceDoneTasks();
	}

	/// <summary>
	/// Moves past every done task, completing each quest whose tasks are all done.
	/// </summary>
	void AdvanceDoneTasks()
	{
		while (questIndex < questData.quests.Count)
		{
			Quest quest = questData.quests[questIndex];
			if (taskIndex < quest.tasks.Count)
			{
				if (!TaskDone(quest.tasks[taskIndex]))
				{
					return;
				}
				taskIndex++;
				taskProgress = 0;
			}
			else
			{
				completedQuests.Add(quest.name);
				Debug.Log("Quest completed: " + quest.name);
				questIndex++;
				taskIndex = 0;
				if (questIndex < questData.quests.Count && CoreController.Instance())
				{
					CoreController.Instance().EventManager.LogEvent(BrasarixEvent.StartQuest);
				}
			}
		}
	}

	bool TaskDone(Quest.QuestTask task)
	{
		if (task.goalEvent == CHECK_GOAL)
		{
			bool value;
			return bools.TryGetValue(task.goalDescription, out value) && value;
		}
		return taskProgress >= task.goalCount;
	}
}
