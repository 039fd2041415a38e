using System;
using System.IO;
using System.Linq;
using Brasarix;
using UnityEngine;
using Xunit;

/// <summary>Sign-in and loading, inbox and news, quests from play, debug tools, platform bridges, audio and FX.</summary>
public class ServicesTests : GameTest
{
	void SaveFile(string name, string text) { File.WriteAllText(Path.Combine(Application.persistentDataPath, name), text); }

	static void UnlockAllQuests()
	{
		var quests = QuestManager.Instance();
		quests.SomethingHappened(BrasarixEvent.TapAnywhere, string.Empty, string.Empty, 1);
		quests.AddBool("MENUOPEN:QUARK", true);
		quests.SomethingHappened(BrasarixEvent.QuarkDrag, string.Empty, string.Empty, 1);
		quests.SomethingHappened("PRODUCEQUANTA", 3);
		quests.SomethingHappened(BrasarixEvent.Collect, "tree", string.Empty, 1);
	}

	[Fact]
	public void TheGameSignsInAndLoadsTheMainSceneUnderTheLoadingScreenWithItsHaiku()
	{
		string log = Log.ToString();
		Assert.Contains("Answers: AuthenticateDevice.GameSparksAuthStep.Success", log);
		Assert.Contains("#scene#FinalizeLoad Login\n#scene#load Main under Loading", log);
		Assert.True(BaaSManager.Instance().IsSignedIn);
		Assert.Contains("\"name\":\"initialization_GameSparksAuthenticationStep_Success\"", File.ReadAllText(Path.Combine(Application.persistentDataPath, "ddna-events.log")));
		Assert.False(DLCManager.Instance.background.activeSelf);

		Host.Run("wait 0.6\nshow\n");
		var firstLines = Resources.Load<Haikus>("Haikus").haikus.Select(h => h.line[0]);
		Assert.Contains(firstLines, line => Log.ToString().Contains("LoadingCanvas(Clone)/HaikuText: " + line + "\n"));
		Assert.Contains("[MainCanvas(Clone)]", Log.ToString());

		Host.Run("wait 3\nshow\n");
		log = Log.ToString();
		Assert.Contains("#scene#FinalizeLoad Main", log);
		Assert.Contains("#core#world loaded", log);
		string screen = log.Substring(log.LastIndexOf("[ErrorCanvas]"));
		Assert.DoesNotContain("LoadingCanvas", screen);
		Assert.Contains("[DebugCanvas]", screen);
		Assert.Contains("SceneLoadManager SceneLoadManager", screen);
	}

	[Fact]
	public void WithoutAConnectionTheSignInRetriesThenShowsTheFailureDialog()
	{
		Environment.SetEnvironmentVariable("GAMESPARKS_OFFLINE", "1");
		try { Restart(); }
		finally { Environment.SetEnvironmentVariable("GAMESPARKS_OFFLINE", null); }
		Host.Run("show\n");
		string log = Log.ToString();
		Assert.Contains("GameSparksAuthStep.Fail in ProcessGSAuthResponse, attempt 6", log);
		Assert.DoesNotContain("attempt 7", log);
		Assert.Contains("LoginCanvas(Clone)/StatusText: Sign-in failed", log);
		Assert.Contains("ErrorCanvas/PFB_GenericMessageMenu_SM(Clone)/txt_Body_32: Please ensure your internet connection is working and reload the game.", log);
		Assert.Null(CoreController.Instance());
		Assert.False(CoreController.Instance() && CoreController.Instance().baasAvailable);
	}

	class FlakyStep : AuthenticationStep
	{
		public int failures, tries;
		protected override void DoStep()
		{
			if (++tries > failures) StepSuccessful();
			else ManageRetries("Flaky", "DoStep", 2, 0.5f);
		}
	}

	[Fact]
	public void AnAuthenticationStepRetriesAfterItsDelayUntilItsRetriesRunOut()
	{
		string failure = null;
		bool succeeded = false;
		var step = new FlakyStep { failures = 2 };
		step.Run(CoreController.Instance(), () => succeeded = true, f => failure = f);
		Assert.Equal(1, step.tries);
		Host.Wait(1.1f);
		Assert.True(succeeded && step.IsDone);
		Assert.Equal(3, step.tries);

		step = new FlakyStep { failures = 5 };
		step.Run(CoreController.Instance(), () => succeeded = false, f => failure = f);
		Host.Wait(2f);
		Assert.Equal(3, step.tries);
		Assert.Equal("Flaky", failure);
		Assert.False(step.IsDone);
	}

	[Fact]
	public void TheTreePortalGetsOtherPlayersFromTheServer()
	{
		SaveFile("players.json", "[{\"userID\": \"" + SystemInfo.deviceUniqueIdentifier + "\", \"loc\": \"0,0\"}, {\"userID\": \"p2\", \"loc\": \"51.5,-0.1\"}, {\"userID\": \"p3\", \"loc\": \"48.8,2.3\"}]");
		var players = TreePlayerManager.Instance;
		players.ResetList();
		var player = players.GetPlayerInfo();
		Assert.Equal("p2 51.5,-0.1", player.userID + " " + player.loc);
		Assert.Equal("p3", players.GetPlayerInfo().userID);
		Assert.Null(players.GetPlayerInfo());

		// A server that does not answer leaves the list as it was.
		players.ResetList();
		Environment.SetEnvironmentVariable("GAMESPARKS_OFFLINE", "1");
		try { players.ResetList(); }
		finally { Environment.SetEnvironmentVariable("GAMESPARKS_OFFLINE", null); }
		Assert.Equal("p2", players.GetPlayerInfo().userID);
	}

	const string Mail = "{\"mailCheck1\": {\"heading\": \"Gift\", \"message\": \"Here are {0} {1}\", \"parameters\": {\"rewardName\": \"Beebons:5\", \"engagementID\": \"m1\"}},"
		+ " \"mailCheck2\": {\"heading\": \"Gift\", \"message\": \"Again\", \"parameters\": {\"rewardName\": \"Beebons:5\", \"engagementID\": \"m1\"}},"
		+ " \"mailCheck3\": {\"heading\": \"No reward\", \"parameters\": {}}, \"mailCheck4\": {\"message\": \"No heading\"}}";

	[Fact]
	public void TheInboxTakesRewardMessagesOnceAndKeepsThemAndTheirSeenStateInTheSave()
	{
		Host.Wait(3f);
		SaveFile("engagements.json", Mail);
		int changes = 0;
		var listener = new Listener(e => { if (e == BrasarixEvent.EngagementsChanged) changes++; });
		CoreController.Instance().EventManager.AddListener(listener);
		var inbox = EngagementManager.Instance;
		inbox.CheckMail();
		Assert.Equal(3, changes);
		Assert.Equal(new[] { "Gift" }, inbox.GetActiveEngagements().Select(e => e.Heading));
		Assert.True(inbox.HasUnseen());
		inbox.SetUnseenToSeen();
		Assert.False(inbox.HasUnseen());

		Restart();
		Host.Wait(3f);
		Assert.Equal(new[] { "Seen - Gift" }, EngagementManager.Instance.GetActiveEngagements().Select(e => e.ToString()));
		Assert.Equal("m1", EngagementManager.Instance.ToStorageObject().messages.Single().id);
	}

	class Listener : EventManager.IEventListener
	{
		readonly Action<BrasarixEvent> heard;
		public Listener(Action<BrasarixEvent> heard) { this.heard = heard; }
		public void OnEvent(BrasarixEvent evnt) { heard(evnt); }
	}

	[Fact]
	public void TheNewsButtonShowsUnseenMailAndItsPanelCollectsTheReward()
	{
		SaveFile("engagements.json", Mail);
		Restart();
		Host.Run("wait 3\nshow\n");
		Assert.DoesNotContain("btn_News/txt_News: News", Log.ToString());
		UnlockAllQuests();
		Host.Run("show\n");
		Assert.Contains("MainCanvas(Clone)/btn_News/txt_News: News", Log.ToString());

		var beebons = CoreController.Instance().GetPremiumCurrencyItemInfo();
		int before = beebons.GetUserAmount();
		Host.Run("click btn_News\nshow\n");
		Assert.Contains("PFB_News(Clone)/vlg_NewsItems/PFB_News_ImgL_TitleBody_ButR(Clone)/txt_Title: Gift", Log.ToString());
		Assert.False(EngagementManager.Instance.HasUnseen());
		Host.Run("click btn_NewsItem\n");
		Assert.Equal(before + 5, beebons.GetUserAmount());
		Assert.Equal(Engagement.StateEnum.Collected, EngagementManager.Instance.ToStorageObject().messages.Single().state);
		Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType<UnityEngine.UI.Button>(), b => b.name == "btn_NewsItem");
	}

	[Fact]
	public void AFermionDraggedAndAMeteorBoughtMoveTheQuestsOn()
	{
		Host.Wait(3f);
		var quests = QuestManager.Instance();
		quests.SomethingHappened(BrasarixEvent.TapAnywhere, string.Empty, string.Empty, 1);
		quests.AddBool("MENUOPEN:QUARK", true);
		var fermion = UnityEngine.Object.FindObjectOfType<FermionBehaviour>();
		fermion.PocoFermion.PushState(new Fermion.PICKED());
		fermion.OnDragEnd(fermion.transform.position + Vector3.right * 3f, true);
		Assert.True(quests.QuestIsComplete("MeetTheQuarks"));

		quests.SomethingHappened("PRODUCEQUANTA", 3);
		quests.SomethingHappened(BrasarixEvent.Collect, "tree", string.Empty, 1);
		var crater = PocoManager.Instance().GetPocoOfType<PocoShrine>().Select(s => s.GetFunction<CapsuleDispenserFunction>()).Single(c => c != null);
		Assert.True(crater.PlaceBoughtCometInWorld(MeteorTypes.REGULAR));
		Assert.True(quests.QuestIsComplete("Meteor"));
		Assert.Equal(1, EventDatabase.Instance.Count("BuyCapsule"));
	}
}
