/*
 * Covers the game's services end to end under the test host. These include sign-in and scene
 * loading, retrying authentication steps, the tree portal's player list, the inbox and news panel,
 * and quest progress from direct calls. Also covered are the debug tools, the native location
 * bridge, sounds, the portal's mesh copy and the UI helpers. Most tests drive the game with
 * scripts of taps, drags and clicks and read the host log, where show prints text objects as path:
 * text. Server data is supplied as files in the persistent data path. The offline environment
 * variable is set only around the call meant to fail and cleared in finally, so later tests still
 * sign in.
 */
using System;
using System.IO;
using System.Linq;
using Brasarix;
using UnityEngine;
using Xunit;

/// <summary>Sign-in and loading, inbox and news, quests from play, debug tools, platform bridges, audio and FX.</summary>
public class ServicesTests : GameTest
{
	/// <summary>
	/// Files written here are the data the game reads in place of a server reply.
	/// </summary>
	void SaveFile(string name, string text) { File.WriteAllText(Path.Combine(Application.persistentDataPath, name), text); }

	/// <summary>
	/// Plays every quest through in order. Each event counts only for the active task, so the order
	/// matters.
	/// </summary>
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
		// Login is finalized before Main starts loading under the loading scene.
		Assert.Contains("#scene#FinalizeLoad Login\n#scene#load Main under Loading", log);
		Assert.True(BaaSManager.Instance().IsSignedIn);
		Assert.Contains("\"name\":\"initialization_GameSparksAuthenticationStep_Success\"", File.ReadAllText(Path.Combine(Application.persistentDataPath, "ddna-events.log")));
		Assert.False(DLCManager.Instance.background.activeSelf);

		// 0.6 s in, the loading canvas still shows the first line of a haiku, and the test accepts
		// any haiku from the asset.
		Host.Run("wait 0.6\nshow\n");
		var firstLines = Resources.Load<Haikus>("Haikus").haikus.Select(h => h.line[0]);
		Assert.Contains(firstLines, line => Log.ToString().Contains("LoadingCanvas(Clone)/HaikuText: " + line + "\n"));
		Assert.Contains("[MainCanvas(Clone)]", Log.ToString());

		Host.Run("wait 3\nshow\n");
		log = Log.ToString();
		Assert.Contains("#scene#FinalizeLoad Main", log);
		Assert.Contains("#core#world loaded", log);
		// Only the last printout counts: everything from the last ErrorCanvas header onward.
		string screen = log.Substring(log.LastIndexOf("[ErrorCanvas(Clone)]"));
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
		// The sixth attempt is logged and there is no seventh.
		Assert.Contains("GameSparksAuthStep.Fail in ProcessGSAuthResponse, attempt 6", log);
		Assert.DoesNotContain("attempt 7", log);
		Assert.Contains("LoginCanvas(Clone)/StatusText: Sign-in failed", log);
		// No selectable control remains under the login canvas.
		Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType<UnityEngine.UI.Selectable>(), b => b.transform.parent.name == "LoginCanvas(Clone)");
		Assert.Contains("ErrorCanvas(Clone)/PFB_GenericMessageMenu_SM(Clone)/txt_Body_32: Please ensure your internet connection is working and reload the game.", log);
		Assert.False(BaaSManager.Instance().IsSignedIn);
		// Without sign-in the core controller is never created.
		Assert.Null(CoreController.Instance());
	}

	class FlakyStep : AuthenticationStep
	{
		/// <summary>
		/// failures is how many calls fail before one succeeds, and tries counts every call.
		/// </summary>
		public int failures, tries;
		protected override void DoStep()
		{
			// ManageRetries is given 2 retries and 0.5 s. With failures 2 the run goes fail, fail,
			// succeed near 1 s. With 5 it stops after 3 tries and reports "Flaky".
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
		// The first try runs at once inside Run.
		step.Run(CoreController.Instance(), () => succeeded = true, f => failure = f);
		Assert.Equal(1, step.tries);
		// 1.1 s covers the two 0.5 s delays.
		Host.Wait(1.1f);
		Assert.True(succeeded && step.IsDone);
		Assert.Equal(3, step.tries);

		step = new FlakyStep { failures = 5 };
		step.Run(CoreController.Instance(), () => succeeded = false, f => failure = f);
		Host.Wait(2f);
		Assert.Equal(3, step.tries);
		Assert.Equal("Flaky", failure);
		// The step does not count as done after its retries run out.
		Assert.False(step.IsDone);
	}

	[Fact]
	public void TheTreePortalGetsOtherPlayersFromTheServer()
	{
		// The first entry carries this device's own id.
		SaveFile("players.json", "[{\"userID\": \"" + SystemInfo.deviceUniqueIdentifier + "\", \"loc\": \"0,0\"}, {\"userID\": \"p2\", \"loc\": \"51.5,-0.1\"}, {\"userID\": \"p3\", \"loc\": \"48.8,2.3\"}]");
		var players = TreePlayerManager.Instance;
		players.ResetList();
		var player = players.GetPlayerInfo();
		// The device's own entry is skipped, and players come out in file order.
		Assert.Equal("p2 51.5,-0.1", player.userID + " " + player.loc);
		Assert.Equal("p3", players.GetPlayerInfo().userID);
		// null once the list is used up.
		Assert.Null(players.GetPlayerInfo());

		// A server that does not answer leaves the list as it was.
		players.ResetList();
		Environment.SetEnvironmentVariable("GAMESPARKS_OFFLINE", "1");
		try { players.ResetList(); }
		finally { Environment.SetEnvironmentVariable("GAMESPARKS_OFFLINE", null); }
		Assert.Equal("p2", players.GetPlayerInfo().userID);
	}

	/// <summary>
	/// Messages 1 and 2 share engagement m1, so only the first is taken. Message 3 has an empty
	/// parameters object, 4 has no heading and 5 has no parameters. The checks below show only
	/// message 1 becoming active.
	/// </summary>
	const string Mail = "{\"mailCheck1\": {\"heading\": \"Gift\", \"message\": \"Here are {0} {1}\", \"parameters\": {\"rewardName\": \"Beebons:5\", \"engagementID\": \"m1\"}},"
		+ " \"mailCheck2\": {\"heading\": \"Gift\", \"message\": \"Again\", \"parameters\": {\"rewardName\": \"Beebons:5\", \"engagementID\": \"m1\"}},"
		+ " \"mailCheck3\": {\"heading\": \"No reward\", \"parameters\": {}}, \"mailCheck4\": {\"message\": \"No heading\"},"
		+ " \"mailCheck5\": {\"heading\": \"No parameters\"}}";

	[Fact]
	public void TheInboxTakesRewardMessagesOnceAndKeepsThemAndTheirSeenStateInTheSave()
	{
		// Three seconds let the main scene finish loading.
		Host.Wait(3f);
		SaveFile("engagements.json", Mail);
		int changes = 0;
		var listener = new Listener(e => { if (e == BrasarixEvent.EngagementsChanged) changes++; });
		CoreController.Instance().EventManager.AddListener(listener);
		var inbox = EngagementManager.Instance;
		inbox.CheckMail();
		Assert.Equal(4, changes);
		Assert.Equal(new[] { "Gift" }, inbox.GetActiveEngagements().Select(e => e.Heading));
		Assert.True(inbox.HasUnseen());
		inbox.SetUnseenToSeen();
		Assert.False(inbox.HasUnseen());

		// After the restart the message comes back from the save, already seen.
		Restart();
		Host.Wait(3f);
		Assert.Equal(new[] { "Seen - Gift" }, EngagementManager.Instance.GetActiveEngagements().Select(e => e.ToString()));
		Assert.Equal("m1", EngagementManager.Instance.ToStorageObject().messages.Single().id);
	}

	class Listener : EventManager.IEventListener
	{
		/// <summary>
		/// Lets each test pass a lambda instead of writing a listener class.
		/// </summary>
		readonly Action<BrasarixEvent> heard;
		public Listener(Action<BrasarixEvent> heard) { this.heard = heard; }
		public void OnEvent(BrasarixEvent evnt) { heard(evnt); }
	}

	[Fact]
	public void TheNewsButtonShowsUnseenMailAndItsPanelCollectsTheReward()
	{
		SaveFile("engagements.json", Mail);
		// The mail file is written before the restart that reads it.
		Restart();
		Host.Run("wait 3\nshow\n");
		// The news button stays hidden until the quests are done.
		Assert.DoesNotContain("btn_News/txt_News: News", Log.ToString());
		UnlockAllQuests();
		Host.Run("show\n");
		Assert.Contains("MainCanvas(Clone)/btn_News/txt_News: News", Log.ToString());

		var beebons = CoreController.Instance().GetPremiumCurrencyItemInfo();
		int before = beebons.GetUserAmount();
		Host.Run("click btn_News\nshow\n");
		Assert.Contains("PFB_News(Clone)/vlg_NewsItems/PFB_News_ImgL_TitleBody_ButR(Clone)/txt_Title: Gift", Log.ToString());
		Assert.Contains("PFB_News(Clone)/txt_NewsTitle: News", Log.ToString());
		Assert.Contains("PFB_News_ImgL_TitleBody_ButR(Clone)/txt_Body: Here are 5 Beebons", Log.ToString());
		// Opening the panel marks the mail as seen.
		Assert.False(EngagementManager.Instance.HasUnseen());
		Host.Run("click btn_NewsItem\n");
		Assert.Equal(before + 5, beebons.GetUserAmount());
		Assert.Equal(Engagement.StateEnum.Collected, EngagementManager.Instance.ToStorageObject().messages.Single().state);
		// The item's button is gone once its reward is collected.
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
		// The picked state is pushed first, so OnDragEnd ends a real drag.
		fermion.PocoFermion.PushState(new Fermion.PICKED());
		fermion.OnDragEnd(fermion.transform.position + Vector3.right * 3f, true);
		Assert.True(quests.QuestIsComplete("MeetTheQuarks"));

		quests.SomethingHappened("PRODUCEQUANTA", 3);
		quests.SomethingHappened(BrasarixEvent.Collect, "tree", string.Empty, 1);
		// Exactly one shrine has the dispenser function; GetFunction gives null for the others.
		var crater = PocoManager.Instance().GetPocoOfType<PocoShrine>().Select(s => s.GetFunction<CapsuleDispenserFunction>()).Single(c => c != null);
		Assert.True(crater.PlaceBoughtCometInWorld(MeteorTypes.REGULAR));
		Assert.True(quests.QuestIsComplete("Meteor"));
		Assert.Equal(1, EventDatabase.Instance.Count("BuyCapsule"));
	}

	/// <summary>
	/// One member of each kind the inspector handles: a ranged float, int, string, bool, Color, a
	/// nested object, a settable property and a getter-only one.
	/// </summary>
	public class Inspected
	{
		[Range(0f, 10f)] public float speed = 1f;
		public int count = 2;
		public string title = "a";
		public bool on;
		public Color tint = Color.white;
		public Inspected child;
		public int Score { get; set; }
		public int Fixed { get { return 3; } }
	}

	[Fact]
	public void TheInspectorWindowEditsTheMembersOfAnObjectUntilItsLastWindowCloses()
	{
		var target = new Inspected();
		bool closed = false;
		var menu = new GameObject("Inspector").AddComponent<DebugMenuBehaviour>();
		menu.Init(target, "Inspected", () => closed = true);
		// 30 is past Range(0, 10) and ends up as 10. Fixed has no setter, so the 8 is dropped and
		// it stays 3.
		GUI.Enter("speed", "30");
		GUI.Enter("count", "7");
		GUI.Enter("title", "hello");
		GUI.Enter("on", "true");
		GUI.Enter("tint", "0.5", "0", "0.25");
		GUI.Enter("Score", "9");
		GUI.Enter("Fixed", "8");
		// Instantiate fills the null child with a new object.
		GUI.Click("Instantiate");
		Host.Step();
		Assert.Equal((10f, 7, "hello", true, new Color(0.5f, 0f, 0.25f, 1f), 9, 3), (target.speed, target.count, target.title, target.on, target.tint, target.Score, target.Fixed));
		Assert.NotNull(target.child);

		// "View" opens the child's window beside it; the inspector closes with its last window.
		GUI.Click("View");
		Host.Step();
		// This X closes the parent's window, so the count typed next goes to the child, and the
		// callback has not yet run.
		GUI.Click("X");
		Host.Step();
		GUI.Enter("count", "4");
		Host.Step();
		Assert.Equal((7, 4), (target.count, target.child.count));
		Assert.False(closed);
		GUI.Click("X");
		Host.Wait(0.1f);
		Assert.True(closed);
		// The component is destroyed along with its last window.
		Assert.False(menu);
	}

	[Fact]
	public void TheObjectBrowserFiltersTheLoadedObjectsAndOpensOneInTheInspector()
	{
		var haikus = Resources.Load<Haikus>("Haikus");
		// The browser is a plain object, so the loop below calls its Update and OnGUI by hand.
		var browser = new ScriptableObjectMenu();
		GUI.Enter("ScriptableObjects", "haikus");
		// Stepped frame by frame for 1.2 s of game time, long enough for the filtered list to show
		// Edit.
		for (float t = 0f; t < 1.2f; t += global::Host.GameHost.FrameTime)
		{
			Host.Step();
			browser.Update();
			browser.OnGUI();
		}
		GUI.Click("Edit");
		browser.OnGUI();
		GUI.Enter("name", "Spring haikus");
		// The first X closes the inspector. The second closes the browser itself.
		GUI.Click("X");
		browser.OnGUI();
		Assert.Equal("Spring haikus", haikus.name);
		GUI.Click("X");
		browser.OnGUI();
		Assert.True(browser.IsDead);
	}

	[Fact]
	public void ThePocoDebuggerListsTheWorldAndRebuildsAFermionFromItsSave()
	{
		Host.Wait(3f);
		var debugger = new GameObject("PocoDebugger").AddComponent<PocoManagerDebugger>();
		Host.Step();
		// Four objects: three shrines, one fermion and no meteor loot.
		Assert.Equal("Count:4\n Shrines:3\n Fermions:1\n MeteorLoot:0", debugger.Status);
		var entry = debugger.pocos.Single(p => p.poco is PocoFermion);
		Assert.Contains("\"fermionType\" : \"UP\"", entry.details);

		debugger.pocos.First(p => p.poco is PocoShrine).ComparePoco = true;
		Host.Step();
		// Comparing the shrine logs the GameObject property as different.
		Assert.Contains("property UnityEngine.GameObject GameObject is different", Log.ToString());

		var fermion = (PocoFermion)entry.poco;
		// Stobboize rebuilds the fermion from its saved form: a new object with the same Id takes
		// its place.
		entry.Stobboize = true;
		Host.Wait(0.2f);
		var rebuilt = PocoManager.Instance().GetPocoOfType<PocoFermion>().Single();
		Assert.NotSame(fermion, rebuilt);
		Assert.Equal(fermion.Id, rebuilt.Id);
	}

	[Fact]
	public void TheVoxelEditorPlacesAndRemovesBlocksWhereThePlayerClicks()
	{
		// An empty scene with a hand-made camera looking straight down from 100 m.
		Engine.Reset();
		var camera = new GameObject("Main Camera") { tag = "MainCamera" };
		camera.AddComponent<Camera>();
		camera.transform.position = new Vector3(0f, 100f, 0f);
		camera.transform.rotation = Quaternion.Euler(90f, 0f, 0f);
		var editor = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Terrain/LiveEditor")).GetComponent<TerrainLiveEditor>();
		Host.Step();
		// The editor starts with 16 placement helpers.
		Assert.Equal(16, editor.GetComponentsInChildren<TilePlacementHelper>().Length);

		// A click on the ground helper of cell (1,0,2) puts a block of the chosen set there, a click on its top one above it.
		Vector3 cell = camera.GetComponent<Camera>().WorldToScreenPoint(new Vector3(0f, 0.1f, -10f));
		// key 2 picks set 2 for the first tap. key 3 picks set 3 for the second, which lands on
		// the new block's top helper.
		Host.Run("key 2\ntap " + cell.x + " " + cell.y + "\nkey 3\ntap " + cell.x + " " + cell.y + "\n");
		Assert.Equal((2, 3), (editor.Map3d[1, 0, 2], editor.Map3d[1, 1, 2]));
		// Exactly one helper now sits at (1,1,2).
		Assert.Equal(1, editor.GetComponentsInChildren<TilePlacementHelper>().Count(h => h.tilePostion.SequenceEqual(new[] { 1, 1, 2 })));
		// The right mouse button clears the upper block.
		Host.Run("key Mouse1\n");
		Assert.Equal(0, editor.Map3d[1, 1, 2]);

		// newMap empties the map on the next frame.
		editor.newMap = true;
		Host.Step();
		Assert.Equal(0, editor.Map3d[1, 0, 2]);

		// Seen from below, a click on the bottom of a block in the lowest layer puts the block in its own cell.
		Host.Run("key 2\ntap " + cell.x + " " + cell.y + "\n");
		// The camera is flipped to look up from below.
		camera.transform.position = new Vector3(0f, -100f, 0f);
		camera.transform.rotation = Quaternion.Euler(-90f, 0f, 0f);
		cell = camera.GetComponent<Camera>().WorldToScreenPoint(new Vector3(0f, 0.1f, -10f));
		Host.Run("key 3\ntap " + cell.x + " " + cell.y + "\n");
		Assert.Equal(3, editor.Map3d[1, 0, 2]);
	}

	[Fact]
	public void ThePlantTesterBuildsAPlantOnceAndRestylesIt()
	{
		var tree = new GameObject("Tree");
		// The plant is the tree's first child, where the built stage is checked.
		new GameObject("Plant").AddComponent<ProceduralMeshNode>().transform.SetParent(tree.transform);
		var tester = new GameObject("Tester").AddComponent<ProceduralMeshNodeTester>();
		tester.ProceduralMeshNodeTree = tree;
		tester.create = true;
		Host.Step();
		tester.mainStyle = ProceduralMeshNodeTester.style.Dormant;
		tester.regen = true;
		Host.Step();
		// After regen the plant has only its dormant stage, so the earlier build was replaced, not
		// added to.
		Assert.Equal(new[] { "StageDormant" }, tree.transform.GetChild(0).Cast<Transform>().Select(t => t.name));
		// Both flags are cleared once they have been acted on.
		Assert.False(tester.create || tester.regen);
	}

	[Fact]
	public void TheTriggerTracerLogsEachPhaseItIsAskedTo()
	{
		var tracer = new GameObject("Gate");
		tracer.AddComponent<BoxCollider>().isTrigger = true;
		// Stay events are off, so only enter and exit are logged.
		tracer.AddComponent<BehaviourTracer>().onTriggerStay = false;
		// Placed at x = 500, away from everything else in the scene.
		tracer.transform.position = new Vector3(500f, 0f, 0f);
		var body = new GameObject("Body");
		body.AddComponent<BoxCollider>();
		// Kinematic, so it moves exactly where its transform is set.
		body.AddComponent<Rigidbody>().isKinematic = true;
		body.transform.position = new Vector3(500f, 5f, 0f);
		Host.Step();
		// Moved into the box and then out. Each 0.2 s wait lets physics report the change.
		body.transform.position = new Vector3(500f, 0.5f, 0f);
		Host.Wait(0.2f);
		body.transform.position = new Vector3(500f, 5f, 0f);
		Host.Wait(0.2f);
		var lines = Log.ToString().Split('\n').Where(l => l.StartsWith("OnTrigger")).ToArray();
		Assert.Equal(new[] { "OnTriggerEnter:Gate", "OnTriggerExit:Gate" }, lines);
	}

	[Fact]
	public void LogLinesNameTheirCaller()
	{
		var haikus = HaikuManager.Instance();
		// A null text makes UpdateHaiku log an error.
		haikus.HaikuText = null;
		haikus.UpdateHaiku();
		// The error line carries the calling method's name.
		Assert.Contains("Error: \u24B6 UpdateHaiku HaikuText is null", Log.ToString());
		Assert.Contains("MergeHeroTiles - Tile: KnowledgeTree", Log.ToString());
	}

	[Fact]
	public void TheLocationReminderAsksForThePermissionAndTheDeviceAnswers()
	{
		// The plug-in bridge makes its object once a process; a game before this one in the process took it away.
		SelvavikNative.PermissionGranted(SelvavikNative.AndroidPermission.ACCESS_FINE_LOCATION);
		// The bridge object is created again only if no object of that name exists.
		if (!Engine.SceneObjects().Any(g => g.name == "SelvavikNative")) new GameObject().AddComponent<SelvavikNative>();
		Host.Wait(3f);
		UnlockAllQuests();
		Assert.False(new LocationEnableByUser().Enabled());
		Assert.False(LocationServicesBehaviour.Instance.PermissionGranted);

		// Location was on last time and is off now: the reminder explains and asks.
		PlayerPrefs.SetInt(LocationReminderPopup.PLAYER_PREFS_LOCATION_KEY, 1);
		LocationReminderPopup.Instance.ShowReminderIfNeeded();
		// The click answers the popup with its Yes button.
		Host.Run("show\nclick btn_Resizable_76H\n");
		Assert.Contains("PFB_GenericMessageMenu_SM(Clone)/txt_Body_32: Brasarix uses your location to bring your real weather into the game. Allow it now?", Log.ToString());
		Assert.Contains("btn_Resizable_76H/txt_ButtonText: Yes", Log.ToString());
		Assert.Contains("CallStatic grantPermission(null, 1)", Log.ToString());
		Assert.Contains("#LOCATION#permission granted:True", Log.ToString());
		Assert.True(LocationServicesBehaviour.Instance.PermissionGranted);
		// Once answered, the key goes back to 0.
		Assert.Equal(0, PlayerPrefs.GetInt(LocationReminderPopup.PLAYER_PREFS_LOCATION_KEY));

		// Off last time too: no reminder.
		LocationReminderPopup.Instance.ShowReminderIfNeeded();
		Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType<GameObject>(), g => g.name == "PFB_GenericMessageMenu_SM(Clone)");
	}

	[Fact]
	public void SoundsPlayOnTheWorldObjectOrWhereItWillBe()
	{
		Host.Wait(3f);
		var fermion = PocoManager.Instance().GetPocoOfType<PocoFermion>().Single();
		// The sound plays on the fermion's own object.
		fermion.PlaySound("PICKUP");
		var source = fermion.GameObject.GetComponent<AudioSource>();
		Assert.True(source.isPlaying);
		// Any clip whose name starts with pickup_ passes.
		Assert.StartsWith("pickup_", source.clip.name);
		// Fermion sounds route through their own mixer group.
		Assert.Equal(AudioManager.Instance().fermionsMixerGrp, source.outputAudioMixerGroup);

		var crater = PocoManager.Instance().GetPocoOfType<PocoShrine>().Select(s => s.GetFunction<CapsuleDispenserFunction>()).Single(c => c != null);
		crater.PlaceBoughtCometInWorld(MeteorTypes.REGULAR);
		var landing = UnityEngine.Object.FindObjectsOfType<AudioSource>().Single(s => s.name == "Audio METEOR_ON_GROUND");
		Assert.Equal("meteor_on_ground", landing.clip.name);
		// The landing sound is placed at the spot of the first meteor loot.
		Assert.Equal(PocoManager.Instance().GetPocoOfType<PocoMeteorLoot>().First().Position, landing.transform.position);
	}

	[Fact]
	public void ThePortalDrawsItsSourceMeshAtItsOwnPlace()
	{
		var source = new GameObject("Shrine");
		var part = new GameObject("Roof");
		part.transform.SetParent(source.transform);
		// The part sits 2 m above its root.
		part.transform.localPosition = new Vector3(0f, 2f, 0f);
		part.AddComponent<MeshFilter>().sharedMesh = new Mesh { name = "RoofMesh" };
		part.AddComponent<MeshRenderer>();
		var portal = new GameObject("Portal").AddComponent<CopyMeshRenderBehaviour>();
		portal.transform.position = new Vector3(30f, 0f, 0f);
		portal.sourceGameObject = source;
		Host.Run("wait 0.1\nshow\n");
		// Drawn at the portal's position plus the part's offset: (30, 0, 0) + (0, 2, 0).
		Assert.Contains("mesh RoofMesh (30.0, 2.0, 0.0)", Log.ToString());
		portal.disabled = true;
		Host.Step();
		// A disabled portal draws nothing.
		Assert.Empty(Graphics.Drawn);
	}

	[Fact]
	public void HelpersFindSetCopyAndFormat()
	{
		Host.Wait(3f);
		var tree = UnityEngine.Object.FindObjectsOfType<ShrineBehaviour>().First(s => s.name == "KnowledgeTree").gameObject;
		// The copy keeps every renderer and no behaviour.
		var ghost = tree.InstantiateWithRenderableComponents();
		Host.Step();
		Assert.Empty(ghost.GetComponentsInChildren<MonoBehaviour>());
		Assert.Equal(tree.GetComponentsInChildren<Renderer>().Length, ghost.GetComponentsInChildren<Renderer>().Length);

		var menu = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("PFB_GenericMessageMenu_SM"));
		bool clicked = false;
		// The helpers find children by name anywhere under the menu.
		menu.SetTextOnComponent("txt_ButtonText", "Go");
		menu.SetCallbackOnComponent("btn_Resizable_76H", () => clicked = true);
		menu.Search<UnityEngine.UI.Button>("btn_Resizable_76H").onClick.Invoke();
		Assert.True(clicked);
		Assert.Equal("Go", menu.transform.Search("txt_ButtonText").GetComponent<UnityEngine.UI.Text>().text);
		Assert.Equal("PFB_txt_30pt(Clone)", menu.AddMenu("PFB_txt_30pt").name);
		// EnsureComponent returns the image already on the menu or the one it adds.
		Assert.Same(menu.EnsureComponent<UnityEngine.UI.Image>(), menu.GetComponent<UnityEngine.UI.Image>());

		// The hub's titles and labels are made with the string helpers: a split type name, values joined without the empty ones.
		var hub = UIManager.Instance().GetMainHubUiController();
		// Each category is shown and then printed, so both labels reach the log.
		hub.ShowCategory(ShopCategoryType.SeedsAndSpores, false);
		Host.Run("show\n");
		hub.ShowCategory(ShopCategoryType.PremiumCurrency, false);
		Host.Run("show\n");
		Assert.Contains("pnl_Items/txt_CategoryTitle: Seeds And Spores\n", Log.ToString());
		// Amount, currency name and price are joined by single spaces.
		Assert.Contains("btn_Buy_280/txt_PackAmount: 280 Beebons $1.99\n", Log.ToString());
	}
}

