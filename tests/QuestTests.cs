using UnityEngine;
using Xunit;

/// <summary>Quests from the shipped QuestManager prefab: task progress, completion, locks, requirements and hints.</summary>
public class QuestTests : GameTest
{
	static QuestManager Quests { get { return QuestManager.Instance(); } }

	[Fact]
	public void AQuestEventCompletesTheActiveQuestAndLiftsItsLocks()
	{
		Host.Run("show\n");
		Assert.Contains("QuestManager QuestManager", Log.ToString());
		int taps = EventDatabase.Instance.Count("TapAnywhere");
		Assert.True(QuestLocks.Locked(QuestLocks.LockType.QuarkTap));

		Quests.SomethingHappened(BrasarixEvent.TapAnywhere, string.Empty, string.Empty, 1);

		Assert.True(Quests.QuestIsComplete("Welcome"));
		Assert.Contains("Quest completed: Welcome", Log.ToString());
		Assert.Equal(taps + 1, EventDatabase.Instance.Count("TapAnywhere"));
		Assert.True(QuestLocks.Unlocked(QuestLocks.LockType.QuarkTap));
		Assert.True(QuestLocks.Unlocked(QuestLocks.LockType.Drag, "fermion:up"));
		Assert.True(QuestLocks.Locked(QuestLocks.LockType.Shrine));
	}

	[Fact]
	public void QuestCompletedRequirementFollowsTheQuest()
	{
		var requirement = ScriptableObject.CreateInstance<QuestCompletedRequirement>();
		requirement.questName = "Welcome";
		Assert.False(requirement.IsMet());
		Assert.Equal("Quest Completed:Welcome", requirement.NiceName);
		Quests.SomethingHappened(BrasarixEvent.TapAnywhere, string.Empty, string.Empty, 1);
		Assert.True(requirement.IsMet());
	}

	[Fact]
	public void TasksAdvanceInOrderOnlyOnTheirOwnGoal()
	{
		Quests.SomethingHappened("PRODUCEQUANTA", 3);
		Assert.Equal("TapAnywhere", Quests.GetTaskForHint().goalEvent);
		Quests.SomethingHappened(BrasarixEvent.TapAnywhere, string.Empty, string.Empty, 1);

		// A Check task waits for its bool to be true.
		Quests.AddBool("MENUOPEN:QUARK", false);
		Assert.Equal("Check", Quests.GetTaskForHint().goalEvent);
		Quests.AddBool("MENUOPEN:QUARK", true);
		Quests.SomethingHappened(BrasarixEvent.QuarkDrag, "fermion:up", string.Empty, 1);
		Assert.True(Quests.QuestIsComplete("MeetTheQuarks"));
		Assert.True(QuestLocks.Unlocked(QuestLocks.LockType.UI, "btn_PlayerLevelNumber"));
		Assert.False(QuestLocks.Unlocked(QuestLocks.LockType.UI, "btn_Other"));

		// Counts add up to the goal count.
		Quests.SomethingHappened("PRODUCEQUANTA", 2);
		Assert.Equal("PRODUCEQUANTA", Quests.GetTaskForHint().goalEvent);
		Quests.SomethingHappened("producequanta", 1);
		Quests.SomethingHappened(BrasarixEvent.Collect, "tree", string.Empty, 1);
		Assert.Equal("BuyCapsule", Quests.GetTaskForHint().goalEvent);
		Assert.True(QuestLocks.Unlocked(QuestLocks.LockType.NormalLoot, "any"));
	}

	[Fact]
	public void GoalDescriptionsMatchDescriptorsPartByPart()
	{
		Assert.True(QuestManager.HowMatchesTaskGoalDescription("Fermion:UP", ""));
		Assert.True(QuestManager.HowMatchesTaskGoalDescription("Fermion:UP", "fermion"));
		Assert.True(QuestManager.HowMatchesTaskGoalDescription("Fermion:UP", "fermion:up"));
		Assert.False(QuestManager.HowMatchesTaskGoalDescription("Fermion:UP", "fermion:down"));
		Assert.False(QuestManager.HowMatchesTaskGoalDescription("Fermion", "fermion:up"));
		Assert.False(QuestManager.HowMatchesTaskGoalDescription("Ferm", "fermion"));
	}

	[Fact]
	public void AHintObjectGoesWhenItsTaskIsDone()
	{
		var hint = new GameObject("hint").AddComponent<DestroyWhenTaskComplete>();
		hint.Init(Quests.GetTaskForHint());
		Host.Wait(0.2f);
		Assert.True(hint);
		Quests.SomethingHappened(BrasarixEvent.TapAnywhere, string.Empty, string.Empty, 1);
		Host.Wait(0.2f);
		Assert.False(hint);
	}
}
