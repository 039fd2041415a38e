/*
 * Drives the quest manager loaded from its prefab through events, bools and counts, then checks
 * completion, the hinted task, the lock table, requirements and hint objects. Events enter through
 * SomethingHappened, either as a typed event with a descriptor or as a name with a count. They
 * count only toward the task that is active at the time. The last two tests play through the whole
 * game: one with scripted input from a fresh start, the other by restarting on saved progress.
 */
using UnityEngine;
using Xunit;

/// <summary>Quests from the shipped QuestManager prefab: task progress, completion, locks, requirements and hints.</summary>
public class QuestTests : GameTest
{
	/// <summary>
	/// Looked up on every use, so code running after a Restart talks to the new manager.
	/// </summary>
	static QuestManager Quests { get { return QuestManager.Instance(); } }

	[Fact]
	public void AQuestEventCompletesTheActiveQuestAndLiftsItsLocks()
	{
		Host.Run("show\n");
		// show prints the scene to the log, so a line for the manager confirms the prefab was
		// loaded.
		Assert.Contains("QuestManager QuestManager", Log.ToString());
		// Read before the event, so the count check holds whatever earlier code recorded.
		int taps = EventDatabase.Instance.Count("TapAnywhere");
		Assert.True(QuestLocks.Locked(QuestLocks.LockType.QuarkTap));

		Quests.SomethingHappened(BrasarixEvent.TapAnywhere, string.Empty, string.Empty, 1);

		Assert.True(Quests.QuestIsComplete("Welcome"));
		Assert.Contains("Quest completed: Welcome", Log.ToString());
		Assert.Equal(taps + 1, EventDatabase.Instance.Count("TapAnywhere"));
		Assert.True(QuestLocks.Unlocked(QuestLocks.LockType.QuarkTap));
		// Drag is opened for the up fermion descriptor in particular.
		Assert.True(QuestLocks.Unlocked(QuestLocks.LockType.Drag, "fermion:up"));
		// Finishing Welcome leaves shrines locked.
		Assert.True(QuestLocks.Locked(QuestLocks.LockType.Shrine));
	}

	[Fact]
	public void QuestCompletedRequirementFollowsTheQuest()
	{
		var requirement = ScriptableObject.CreateInstance<QuestCompletedRequirement>();
		requirement.questName = "Welcome";
		Assert.False(requirement.IsMet());
		// The label and the quest name are joined by a colon.
		Assert.Equal("Quest Completed:Welcome", requirement.NiceName);
		Quests.SomethingHappened(BrasarixEvent.TapAnywhere, string.Empty, string.Empty, 1);
		Assert.True(requirement.IsMet());
	}

	[Fact]
	public void TasksAdvanceInOrderOnlyOnTheirOwnGoal()
	{
		// Three quanta sent before Welcome is done change nothing: the hint still points at
		// TapAnywhere.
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
		// Only the named button is unlocked, not the whole UI.
		Assert.False(QuestLocks.Unlocked(QuestLocks.LockType.UI, "btn_Other"));

		// Counts add up to the goal count.
		Quests.SomethingHappened("PRODUCEQUANTA", 2);
		Assert.Equal("PRODUCEQUANTA", Quests.GetTaskForHint().goalEvent);
		// Sent in lower case and still counted, so event names match without regard to case.
		Quests.SomethingHappened("producequanta", 1);
		// Collect with the tree descriptor finishes Quanta and moves the hint on to BuyCapsule.
		Quests.SomethingHappened(BrasarixEvent.Collect, "tree", string.Empty, 1);
		Assert.Equal("BuyCapsule", Quests.GetTaskForHint().goalEvent);
		Assert.True(QuestLocks.Unlocked(QuestLocks.LockType.NormalLoot, "any"));
	}

	[Fact]
	public void GoalDescriptionsMatchDescriptorsPartByPart()
	{
		// An empty descriptor matches any goal. Otherwise each colon-separated part must equal the
		// goal's part, ignoring case. The descriptor may have fewer parts than the goal but not
		// more, and a prefix of a part (Ferm for fermion) is not enough.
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
		// Bound to the hinted task at this point, which is Welcome's TapAnywhere.
		var hint = new GameObject("hint").AddComponent<DestroyWhenTaskComplete>();
		hint.Init(Quests.GetTaskForHint());
		// The short waits let the component look at its task on later frames. A destroyed object
		// compares false, which is what the last assert checks.
		Host.Wait(0.2f);
		Assert.True(hint);
		Quests.SomethingHappened(BrasarixEvent.TapAnywhere, string.Empty, string.Empty, 1);
		Host.Wait(0.2f);
		Assert.False(hint);
	}

	[Fact]
	public void ANewPlayerPlaysEveryQuestThroughByInput()
	{
		// Screen-pixel script from a fresh start, with pauses so each gesture is handled before
		// the next.
		Host.Run("wait 3\ntap 900 400\nwait 1\ndrag 100 1000 1000 1000 1\ndrag 200 800 900 800 1\nwait 2\n");
		var quark = Object.FindObjectOfType<FermionBehaviour>().transform;
		// The tap aims one unit above the quark so it hits its body rather than the ground.
		// btn_Exit closes what the tap opened.
		Host.Run("tap " + At(quark.position + Vector3.up) + "\nwait 1\nclick btn_Exit\nwait 1\n");
		Host.Run("drag " + At(quark.position + Vector3.up) + " 540 900 1 1\nwait 1\nclick PFB_HomeButton(Clone)\nwait 5\nclick tgl_Totems\n");
		Assert.True(Quests.QuestIsComplete("MeetTheQuarks"));

		// The hub is open: the totem's 10 stardust are what the shelter's quark earns in ten minutes.
		CoreController.Instance().GetStardustItemInfo().AddToUser(10);
		var item = UIManager.Instance().GetMainHubUiController().gameObject.Search("btn_Item_SunTotem").transform.position;
		var tree = PocoManager.Instance().GetEntanglementShrine();
		// Casting to int keeps the script's coordinates whole. The item is dropped 4 m beside the
		// tree.
		Host.Run("drag " + (int)item.x + " " + (int)item.y + " " + At(tree.GameObject.transform.position + new Vector3(4f, 0f, 0f)) + " 0.3\nwait 1\ntap 540 1600\nwait 1\ndrag 300 1000 300 1500 1\n");
		var totem = PocoManager.Instance().GetPocoShrineFunction<PocoDataTransmitter>().Shrine;
		// At most five rounds of 40 s each, with a tap two units above the totem after each round.
		// The loop ends as soon as Quanta is complete.
		for (int i = 0; i < 5 && !Quests.QuestIsComplete("Quanta"); i++)
		{
			Host.Wait(40f);
			Host.Run("tap " + At(totem.Position + Vector3.up * 2f) + "\n");
		}
		Assert.True(Quests.QuestIsComplete("Quanta"));

		var crater = PocoManager.Instance().GetPocoShrineFunction<CapsuleDispenserFunction>().Shrine;
		// The pinch and the upward drag bring the crater into view.
		Host.Run("pinch 540 960 0.5\ndrag 700 1400 700 300 1\nwait 2\n");
		// The crater lies at the top of the view, under the HUD's level bar: its lower right part is tapped.
		Host.Run("tap " + At(crater.Position + new Vector3(3.5f, 0f, -3.5f)) + "\nwait 1\nclick btn_PurchaseFree\n");
		Assert.True(Quests.QuestIsComplete("Meteor"));
	}

	[Fact]
	public void AReturningPlayerKeepsTheQuestsTheHubAndTheItems()
	{
		Host.Run("wait 3\ntap 900 400\nwait 1\n");
		Quests.AddBool("MENUOPEN:QUARK", true);
		Quests.SomethingHappened(BrasarixEvent.QuarkDrag, string.Empty, string.Empty, 1);
		// Two of the three quanta before the restart. The third one after it completes the task,
		// which proves the count was saved.
		Quests.SomethingHappened("PRODUCEQUANTA", 2);
		var beebons = CoreController.Instance().GetPremiumCurrencyItemInfo();
		beebons.AddToUser(7);

		// Restart reloads from the save, so every assert after it checks stored state.
		Restart();
		string shown = Run("wait 3\nshow\n");
		Assert.True(Quests.QuestIsComplete("MeetTheQuarks"));
		// The hub's category bar appearing in the printout shows the hub stayed open.
		Assert.Contains("PFB_MainHub(Clone)/hlg_Categories", shown);
		Assert.Equal(7, CoreController.Instance().GetPremiumCurrencyItemInfo().GetUserAmount());
		Quests.SomethingHappened("PRODUCEQUANTA", 1);
		Assert.Equal("Collect", Quests.GetTaskForHint().goalEvent);
	}
}
