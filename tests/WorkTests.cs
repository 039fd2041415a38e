/*
 * Plays the game through the GameTest host and checks quarks and shrines at work. It covers taps
 * and drags that open menus or start jobs, earnings after a faked absence, XP and level rewards,
 * placement caps set by the tree's level, saving and reloading, and the data assets behind items.
 * Helpers set the day clock, bring the quark on screen and rewrite the save's time so that a
 * restart counts as time away. Small MonoBehaviour and FermionState subclasses act as probes that
 * record what the game calls on them. One test reaches an internal giant class through reflection.
 */
using System.Linq;
using Dragging;
using Fermion;
using UnityEngine;
using Xunit;

/// <summary>Fermions and shrines at work: taps, drops, shelters, XP and upgrades.</summary>
public class WorkTests : GameTest
{
	static Camera Cam { get { return Camera.main; } }
	/// <summary>
	/// The first PocoFermion in the manager, which is the quark the world starts with.
	/// </summary>
	static PocoFermion Quark { get { return PocoManager.Instance().GetPocoOfType<PocoFermion>()[0]; } }
	static PocoShrine Shrine(string name) { return PocoManager.Instance().GetPocoOfType<PocoShrine>().Single(s => s.Data.name == name); }

	/// <summary>Sets the day cycle's clock (it runs on the machine's), as soon as there is one.</summary>
	void AtHour(float hour)
	{
		while (!DayNightController.Instance()) Host.Step();
		// Cycle time is hours times 3600 seconds, so hour 12 is 43200 and hour 23 is 82800.
		DayNightController.Instance().currentCycleTime = hour * 3600f;
	}

	/// <summary>Unlocks quark taps with the first tap and brings the quark on screen.</summary>
	void LookAtQuark()
	{
		AtHour(12f);
		// The tap at 900,300 is what unlocks quark taps. The camera then eases to the quark for 2
		// s and is released, so later taps hit the quark where it now stands on screen.
		Host.Run("wait 3\ntap 900 300\n");
		FlatLandCam.Instance.SetLookTarget(Quark, false, 1f);
		Host.Wait(2f);
		FlatLandCam.Instance.ClearLookTarget();
	}

	/// <summary>Counts the trigger messages that reach the object it sits on.</summary>
	class TriggerProbe : MonoBehaviour
	{
		public int enters;
		void OnTriggerEnter(Collider other) { enters++; }
	}

	/// <summary>A state that asks for the ground every frame and is pushed off what it touches.</summary>
	class ProbeState : FermionState
	{
		public int snaps;
		public override void OnUpdate()
		{
			// The flag is cleared before StickToGround so that the count shows only the frames in
			// which a ground snap actually happened.
			stickFermionToGround = false;
			StickToGround();
			if (stickFermionToGround) snaps++;
		}
		/// <summary>
		/// Exposes the base state's push-off so a test can call it with any collider.
		/// </summary>
		public override void OnTriggerStay(Collider other) { RepulseMeFromCollider(other); }
	}

	[Fact]
	public void TappingTheQuarkOpensItsMenuAndRestSendsItHome()
	{
		LookAtQuark();
		// Tapping the quark opens its menu, whose anchored button is clicked; 3 s later the quark
		// is expected to be in RESTATSHELTERSTATE.
		Host.Run("tap " + At(Quark.Position) + "\nshow\nclick PFB_ResizableButtonAnchored(Clone)\nwait 3\nshow\n");
		Assert.Contains("txt_Title: Up Quark", Log.ToString());
		Assert.IsType<RESTATSHELTERSTATE>(Quark.CurrentState);
	}

	[Fact]
	public void AQuarkDroppedOnASunShrineWorksThereUntilCancelled()
	{
		LookAtQuark();
		// The sun shrine goes on the ground 6 to the side of and 4 behind the quark, and is given
		// half a second before the drag.
		var pad = (PocoShrine)Poco.Factory.CreateFromData(Resources.Load<ShrineData>("Shrines/SunShrine"), LandUtil.GetGroundPos(Quark.Position + new Vector3(6f, 0f, -4f)), 0f);
		Host.Wait(0.5f);
		Host.Run("drag " + At(Quark.FermionBehaviour.transform.position) + " " + At(pad.Position) + " 0.4 0.2\nwait 0.5\n");
		Assert.IsType<DOJOB>(Quark.CurrentState);
		// Tapping the working quark offers Cancel, and clicking it ends the job.
		Host.Run("tap " + At(Quark.FermionBehaviour.transform.position) + "\nshow\nclick PFB_ResizableButtonAnchored(Clone)\nwait 1\n");
		Assert.Contains("txt_ButtonText: Cancel", Log.ToString());
		Assert.False(Quark.InDoJobState());
	}

	/// <summary>Ends the game and starts it again as if the player had been away that many seconds.</summary>
	void ComeBackAfter(long seconds)
	{
		// Quitting first writes progress.txt. Moving saveSeconds back by the absence then makes
		// the next start see that much time passed; for example, 2 hours away subtracts 7200.
		Host.Quit();
		string path = System.IO.Path.Combine(Application.persistentDataPath, "world", "progress.txt");
		var progress = LitJson.JsonMapper.ToObject(System.IO.File.ReadAllText(path));
		progress["saveSeconds"] = (long)progress["saveSeconds"] - seconds;
		System.IO.File.WriteAllText(path, progress.ToJson());
		Restart();
	}

	[Fact]
	public void AnAwakeQuarksShelterEarnsStardustAndXpWhileThePlayerIsAway()
	{
		AtHour(12f);
		Host.Wait(3f);
		var core = CoreController.Instance();
		int stardust = core.stardustScore;
		// At noon the quark is awake, and 2 hours away is expected to earn 120 stardust (60 an
		// hour) and 20 XP.
		ComeBackAfter(2 * 3600);
		Host.Wait(3f);
		core = CoreController.Instance();
		// Prints the game's log so that a failed assert below can be read against it.
		System.Console.WriteLine(Log.ToString());
		Assert.Equal(stardust + 120, core.stardustScore);
		Assert.Equal(20, core.xpScore);
	}

	[Fact]
	public void XpRaisesTheLevelAtEachThresholdCreditsItsRewardsAndOpensTheLevelUpMenu()
	{
		Host.Wait(3f);
		var core = CoreController.Instance();
		int stardust = core.stardustScore, beebons = Resources.Load<ItemBaseInfo>("Items/Beebons").GetUserAmount();
		// From level 1, 370 XP crosses two thresholds: 100 reaches level 2 and 250 more reaches
		// level 3, leaving 20. Each level pays its reward: 100 and 200 stardust and 10 Beebons in
		// all, and the level-up menu shows the new number.
		LevelUpManager.Instance().AddXpToPlayerUpdateLevel(370);
		Host.Run("wait 0.5\nshow\n");
		Assert.Equal(3, core.playerLevel);
		Assert.Equal(20, core.xpScore);
		Assert.Equal(stardust + 100 + 200, core.stardustScore);
		Assert.Equal(beebons + 10, Resources.Load<ItemBaseInfo>("Items/Beebons").GetUserAmount());
		Assert.Contains("txt_NewLevelNumber: 3", Log.ToString());
		Assert.Contains("+ 10 Beebons", Log.ToString());
		var events = System.IO.File.ReadAllLines(System.IO.Path.Combine(Application.persistentDataPath, "ddna-events.log"));
		Assert.Contains("{\"name\":\"levelUp\",\"params\":{\"userLevel\":3,\"userXP\":20,\"levelUpName\":\"3\"}}", events);
	}

	[Fact]
	public void AnUpgradedTreeBuildsForItsTimeEvenAwayThenLevelsUp()
	{
		Host.Wait(3f);
		var stardust = CoreController.Instance().GetStardustItemInfo();
		// The added 100 is spent in full by the tree's level-up, so the balance is expected back
		// at 0 while the tree is upgrading.
		stardust.AddToUser(100);
		var tree = PocoManager.Instance().GetEntanglementShrine();
		Host.Run("tap " + At(tree.Position + Vector3.up * 3f) + "\nclick btn_LevelUp\nclick btn_Resizable_76H\nwait 1\n");
		Assert.Equal(0, stardust.GetUserAmount());
		Assert.True(tree.isUpgrading());
		// Two minutes away are enough for the build to finish during the absence, so after restart
		// the tree is at level 2 and no longer upgrading.
		ComeBackAfter(120);
		Host.Wait(3f);
		tree = PocoManager.Instance().GetEntanglementShrine();
		Assert.False(tree.isUpgrading());
		Assert.Equal(2, tree.LevelUpProperty.Level);
	}

	[Fact]
	public void AnIdleQuarkSleepsAtNightAndWakesByDay()
	{
		// At hour 23 an idle quark is in ASLEEP, but its sleep particle stays off until the
		// animator's inactiveComplete event arrives.
		AtHour(23f);
		Host.Wait(1f);
		Assert.IsType<ASLEEP>(Quark.CurrentState);
		Assert.False(Quark.FermionBehaviour.sleepParticle.gameObject.activeSelf);
		// The Animator's "inactiveComplete" on the body reaches the state: asleep before the fallback.
		Quark.FermionBehaviour.GetComponentInChildren<AnimEventCallback>().NewEvent("inactiveComplete");
		Assert.Equal("<color=silver>Sleeping</color>", Quark.CurrentState.UIString);
		Assert.True(Quark.FermionBehaviour.sleepParticle.gameObject.activeSelf);
		// Back on top after a state over it, it falls asleep again.
		Quark.PushState(new ProbeState());
		Quark.PopState();
		// After the probe state is popped, ASLEEP is current again and still takes the
		// inactiveComplete event.
		Assert.True(Quark.CurrentState.AnimEventRecieved("inactiveComplete"));
		AtHour(12f);
		// Moving to noon and stepping a single frame must wake the quark and turn its particle
		// off.
		Host.Step();
		Assert.IsNotType<ASLEEP>(Quark.CurrentState);
		Assert.False(Quark.FermionBehaviour.sleepParticle.gameObject.activeSelf);
	}

	[Fact]
	public void OnlyAGemOfItsWeatherMayBeDroppedOnAnAwakeQuark()
	{
		AtHour(12f);
		Host.Wait(3f);
		var body = Quark.FermionBehaviour.gameObject;
		// SendMessage calls InventoryObjectDraggingOnYou on the body as a drag over it would, and
		// the drag manager's ValidSpecialDropLocation then says whether the drop is allowed. For
		// this quark a SunGem is allowed and a RainGem refused; once the quark is recalled to its
		// shelter, even a SunGem is refused.
		body.SendMessage("InventoryObjectDraggingOnYou", new UIManager.InventoryItemOnYou { item = Resources.Load<ItemBaseInfo>("Items/SunGem") });
		Assert.True(DragManager.Instance.ValidSpecialDropLocation);
		body.SendMessage("InventoryObjectDraggingOnYou", new UIManager.InventoryItemOnYou { item = Resources.Load<ItemBaseInfo>("Items/RainGem") });
		Assert.False(DragManager.Instance.ValidSpecialDropLocation);
		Quark.RecallToShelter();
		Host.Wait(3f);
		body.SendMessage("InventoryObjectDraggingOnYou", new UIManager.InventoryItemOnYou { item = Resources.Load<ItemBaseInfo>("Items/SunGem") });
		Assert.False(DragManager.Instance.ValidSpecialDropLocation);
	}

	[Fact]
	public void AQuarkDroppedOutsideTheFieldSearchesTheWorldOnlyWithAHarvesterOfItsWeather()
	{
		LookAtQuark();
		var field = EntanglementField.Instance();
		var open = Quark.Position;
		while (field.IsEntangled(open)) open += new Vector3(-1f, 0f, 0f);
		open = LandUtil.GetGroundPos(open + new Vector3(-3f, 0f, 0f));
		var from = Quark.Position;
		Host.Run("drag " + At(Quark.FermionBehaviour.transform.position) + " " + At(open) + " 0.4 0.2\nwait 0.5\n");
		// With no harvester of its weather, the drop is refused: the quark stays within a unit of
		// where it was and plays quark_deny.
		Assert.IsNotType<SEARCHWORLD>(Quark.CurrentState);
		Assert.True(MathUtil.DistanceXZ(Quark.Position, from) < 1f);
		Assert.Equal("quark_deny", Quark.GameObject.GetComponent<AudioSource>().clip.name);

		// Once a sun shrine exists (a PocoWeatherHarvester, as the hub test shows), the same drop
		// starts SEARCHWORLD with quark_confirm.
		Poco.Factory.CreateFromData(Resources.Load<ShrineData>("Shrines/SunShrine"), LandUtil.GetGroundPos(Quark.Position + new Vector3(6f, 0f, -4f)), 0f);
		Host.Run("drag " + At(Quark.FermionBehaviour.transform.position) + " " + At(open) + " 0.4 0.2\nwait 0.5\n");
		Assert.IsType<SEARCHWORLD>(Quark.CurrentState);
		Assert.Equal("quark_confirm", Quark.GameObject.GetComponent<AudioSource>().clip.name);
	}

	[Fact]
	public void ASunShrineFromTheHubIsPlacedOnEntangledGroundWithinTheTreesCap()
	{
		Host.Wait(3f);
		var stardust = CoreController.Instance().GetStardustItemInfo();
		stardust.AddToUser(300);
		var ui = UIManager.Instance();
		ui.OpenMainHub();
		ui.GetMainHubUiController().ShowCategory(ShopCategoryType.WeatherShrines, false);
		Host.Step();
		// The button's screen position is cut to whole pixels to start the drag from.
		var at = ui.GetMainHubUiController().gameObject.Search("btn_Item_SunShrine").transform.position;
		// Open entangled ground to the right of the hub's item panel.
		string item = (int)at.x + " " + (int)at.y, drop = " " + At(LandUtil.GetGroundPos(new Vector3(8f, 0f, -7f))) + " 1\nwait 1\nshow\n";
		Host.Run("drag " + item + drop);
		Assert.DoesNotContain("You shall not cast!", Log.ToString());
		Assert.Single(PocoManager.Instance().GetPocoShrinesWithFunction<PocoWeatherHarvester>());
		// 300 minus the shrine's cost leaves 150. A second identical drag is refused because a
		// level 1 tree allows only one shrine.
		Assert.Equal(150, stardust.GetUserAmount());

		Host.Run("drag " + item + drop);
		Assert.Contains("txt_Title_48: You shall not cast!", Log.ToString());
		Assert.Contains("You need a Level 2 Knowledge Tree to have more than 1 shrine.", Log.ToString());
	}

	[Fact]
	public void ALevelledUpTreeSmokesUntilItsAnimatorSaysItIsDone()
	{
		Host.Wait(3f);
		var tree = PocoManager.Instance().GetEntanglementShrine();
		var smoke = tree.GameObject.GetComponent<ShrineLevelUp>().earthSmoke;
		// StartLevelUp returns true when the level-up begins. After 61 s the tree is level 2, yet
		// the earth smoke keeps playing until the model's ShrineAnimEventHandler receives
		// ShrineDone.
		Assert.True(tree.LevelUpProperty.StartLevelUp());
		Host.Wait(61f);
		Assert.Equal(2, tree.LevelUpProperty.Level);
		Assert.True(smoke.isPlaying);
		tree.GameObject.transform.Find("Model").GetComponent<ShrineAnimEventHandler>().eventHandler("ShrineDone");
		Assert.False(smoke.isPlaying);
	}

	[Fact]
	public void TheDebugLabelOverAQuarkShowsItsTypeStateAndSkillsWhenTurnedOn()
	{
		Host.Wait(3f);
		var label = Quark.FermionBehaviour.debugText;
		// The label stays empty while fermionDebugTextVisible is off; one frame after it is turned
		// on, it shows the type, state and affinities.
		Assert.True(string.IsNullOrEmpty(label.textMesh.text));
		CoreController.Instance().fermionDebugTextVisible = true;
		Host.Step();
		Assert.StartsWith("<color=white>UP</color> : CurrState:", label.textMesh.text);
		Assert.Contains("affinities:SUNNY", label.textMesh.text);
	}

	[Fact]
	public void TheStatusPopupSitsAboveTheQuarkAndFollowsItsState()
	{
		AtHour(12f);
		Host.Wait(3f);
		// The popup is built by hand under the main canvas with its own Text and Images, and Init
		// binds it to the quark.
		var popup = new GameObject("Popup", typeof(RectTransform)).AddComponent<FermionInfoMenu>();
		popup.transform.SetParent(Object.FindObjectOfType<MainCanvas>().transform);
		var text = new GameObject("Status", typeof(RectTransform)).AddComponent<UnityEngine.UI.Text>();
		UnityEngine.UI.Image Img() { return new GameObject("Image", typeof(RectTransform)).AddComponent<UnityEngine.UI.Image>(); }
		popup.Init(Quark, text, Img(), Img(), Img());
		Vector2 at = Cam.WorldToScreenPoint(Quark.Position);
		// The popup's screen y is expected 100 pixels above the quark's projected position.
		Assert.Equal(at.y + 100f, popup.transform.position.y, 1);
		Assert.Equal("<color=white>Wandering about</color>", text.text);
		Quark.RecallToShelter();
		Host.Wait(3f);
		// After the recall the text follows the new state's UIString instead of the wandering
		// text.
		Assert.Equal(Quark.CurrentState.UIString, text.text);
		Assert.NotEqual("<color=white>Wandering about</color>", text.text);
	}

	[Fact]
	public void AQuarksTreasureHuntClueKnowsItsQuarkUntilDestroyed()
	{
		Host.Wait(3f);
		var body = Quark.FermionBehaviour;
		// The clue is placed 4 units ahead and points back to this quark. DestroyClueObject clears
		// clueObject at once, but the object only reads as null after a frame, hence the Step.
		var clue = body.CreateClueObject(Quark.Position + Vector3.forward * 4f);
		Assert.Same(Quark, clue.GetComponent<TreasureHuntClue>().myFermion);
		body.DestroyClueObject();
		Host.Step();
		Assert.True(clue == null);
		Assert.Null(body.clueObject);
	}

	[Fact]
	public void ATriggerTouchingTheQuarksBodyReachesTheQuark()
	{
		Host.Wait(3f);
		var probe = Quark.FermionBehaviour.gameObject.AddComponent<TriggerProbe>();
		var thing = new GameObject("Thing");
		thing.AddComponent<BoxCollider>().isTrigger = true;
		thing.AddComponent<Rigidbody>();
		// A trigger with a Rigidbody is put on the CollisionDelegator child, and the probe on the
		// body's root object must still receive OnTriggerEnter.
		thing.transform.position = Quark.FermionBehaviour.GetComponentInChildren<CollisionDelegator>().transform.position;
		Host.Step();
		Assert.True(probe.enters >= 1);
	}

	[Fact]
	public void AFlowerItemKnowsItsWeather()
	{
		Assert.Equal(WeatherManager.Condition.SUNNY, Resources.Load<FlowerDefinitionData>("Items/SunFlower").WeatherCondition);
	}

	[Fact]
	public void APlazaJobRecordComesBackFromItsSavedForm()
	{
		Host.Wait(3f);
		var saved = new PocoPlazaJobInfo.StorageObject { stardustReward = 30, experienceReward = 7, inputRecipeObject = "Stardust", inputRecipeCount = 4, jobTime = 90f };
		// The saved inputRecipeObject name Stardust is resolved to the game's stardust item, and
		// ToStorageObject returns the same five values that went in.
		var job = new PocoPlazaJobInfo(saved);
		Assert.Same(CoreController.Instance().GetStardustItemInfo(), job.inputRecipe.item);
		var again = job.ToStorageObject();
		Assert.Equal(new object[] { 30, 7, "Stardust", 4, 90f }, new object[] { again.stardustReward, again.experienceReward, again.inputRecipeObject, again.inputRecipeCount, again.jobTime });
	}

	[Fact]
	public void AQuarkTakesTheFirstFreeWaypointPathFromItsNearestWaypointToTheEnd()
	{
		Host.Wait(3f);
		Waypoint Point(float x, Waypoint next)
		{
			var w = new GameObject("Waypoint").AddComponent<Waypoint>();
			w.transform.position = new Vector3(x, 0f, 0f);
			w.next = next;
			return w;
		}
		// Waypoints at x 0, 5 and 10 are chained start, middle, end. Two end-point entries share
		// this one path.
		var end = Point(10f, null);
		var middle = Point(5f, end);
		var start = Point(0f, middle);
		var path = new GameObject("Path").AddComponent<WaypointPath>();
		path.path = new System.Collections.Generic.List<Waypoint> { start, middle, end };
		var paths = new GameObject("Paths").AddComponent<MultipleWaypointPath>();
		paths.endPoints = new System.Collections.Generic.List<WayPointPathData> { new WayPointPathData { path = path }, new WayPointPathData { path = path } };

		// From (6,3,1), middle is about 3.3 away and end about 5.1, so middle is nearest.
		Assert.Same(middle, path.FindNearestWaypoint(new Vector3(6f, 3f, 1f)));
		// The search returns positions from the nearest waypoint to the end of the path.
		Assert.Equal(new[] { middle.transform.position, end.transform.position }, paths.FindNextAvailableWaypoint(new Vector3(6f, 0f, 1f)));
		// Marks entry 0 as taken by the quark, so GetIndex moves on to 1, the first free entry.
		// Once both are taken, no end points remain and the search returns null.
		paths.SetUnavailable(0, Quark);
		int index = 0;
		Assert.True(paths.GetIndex(ref index));
		Assert.Equal(1, index);
		Assert.Same(Quark, paths.GetData(0).GetFermion());
		paths.SetUnavailable(1, Quark);
		Assert.False(paths.hasAvailableEndPoints());
		Assert.Null(paths.FindNextAvailableWaypoint(Vector3.zero));
	}

	[Fact]
	public void AShrinesGlowsLightWithItsQuantaInItsColour()
	{
		var plinth = new GameObject("Plinth");
		var renderer = plinth.AddComponent<MeshRenderer>();
		renderer.sharedMaterial = new Material(Shader.Find("Standard"));
		var fx = new GameObject("Shrine").AddComponent<ShrineFX>();
		fx.Plynth = plinth;
		fx.ShrineBaseLODs = new[] { renderer };
		fx.TotalQuanta = 4;
		fx.EffectColour = Color.magenta;
		fx.Glows = new System.Collections.Generic.List<GameObject> { new GameObject("Glow1"), new GameObject("Glow2"), new GameObject("Glow3"), new GameObject("Glow4") };
		// SetQuanta(1) paints EffectColour into _GlowColour on the plinth's material and turns on
		// one of the four glows. ChangeQuanta(3) reaches three lit glows within a second.
		fx.SetQuanta(1);
		Assert.Equal(Color.magenta, renderer.material.GetColor("_GlowColour"));
		Assert.Same(renderer.material, plinth.GetComponent<MeshRenderer>().material);
		Assert.Single(fx.Glows.FindAll(g => g.activeSelf));
		fx.ChangeQuanta(3);
		Host.Wait(1f);
		Assert.Equal(3, fx.Glows.FindAll(g => g.activeSelf).Count);
		// A shrine model with no renderer has nothing to materialise.
		fx.Shrine = new GameObject("Model");
		fx.TriggerMaterialise();
		Assert.DoesNotContain("NullReferenceException", Run("wait 0.1\n"));
	}

	/// <summary>The storage giant of the world (its class is internal to the game).</summary>
	static object Giant { get { return typeof(PocoShrine).Assembly.GetType("PocoStorageGiantFunction").GetMethod("GetCurrentGiant").Invoke(null, null); } }
	/// <summary>
	/// Reads MaxGems by reflection from whichever giant GetCurrentGiant returns, so it follows both
	/// the giant created in the test and the one reloaded after restart.
	/// </summary>
	static int MaxGems { get { return (int)Giant.GetType().GetProperty("MaxGems").GetValue(Giant); } }

	[Fact]
	public void TheStorageGiantsGemCapGrowsWithItsUpgradeAndIsKept()
	{
		Host.Wait(3f);
		Poco.Factory.CreateFromData(Resources.Load<ShrineData>("Shrines/StorageGiant"), LandUtil.GetGroundPos(new Vector3(-8f, 0f, -3f)), 0f);
		var beebons = Resources.Load<ItemBaseInfo>("Items/Beebons");
		int had = beebons.GetUserAmount();
		// A new giant holds 50 gems. Upgrading with the StorageGiantLevel2 data raises this to 100
		// and grants 5 Beebons. QueueSaveLevel plus a second's wait saves the world so the cap
		// survives Restart.
		Assert.Equal(50, MaxGems);
		Giant.GetType().GetMethod("Upgrade").Invoke(Giant, new object[] { Resources.Load<StorageGiantFunctionData>("StorageGiantLevel2") });
		Assert.Equal(100, MaxGems);
		Assert.Equal(had + 5, beebons.GetUserAmount());
		CoreController.Instance().QueueSaveLevel();
		Host.Wait(1f);
		Restart();
		Host.Wait(3f);
		Assert.Equal(100, MaxGems);
	}

	[Fact]
	public void AFissionShrineTurnsADroppedGemOrAWorldObjectIntoStardust()
	{
		Host.Wait(3f);
		var fission = (PocoShrine)Poco.Factory.CreateFromData(Resources.Load<ShrineData>("Shrines/FissionShrine"), LandUtil.GetGroundPos(new Vector3(-8f, 0f, -3f)), 0f);
		var gem = Resources.Load<ItemBaseInfo>("Items/SunGem");
		StorageRuntimeManager.Instance().AddItemCount(gem, 2);
		var core = CoreController.Instance();
		int stardust = core.stardustScore;
		UIManager.Instance().ItemStartDrag(gem);
		// Dropping one of two SunGems at the shrine's screen position leaves one, pays 3 stardust
		// and spawns a loot shooter.
		UIManager.Instance().ItemStopDrag(Cam.WorldToScreenPoint(fission.Position));
		Assert.Equal(1, StorageRuntimeManager.Instance().GetItemCount(gem));
		Assert.Equal(stardust + 3, core.stardustScore);
		Assert.Contains(Engine.SceneObjects(), g => g.name == "PFB_LootShooter(Clone)");

		var flower = Poco.Factory.CreateFromData(Resources.Load<ShrineData>("Shrines/SunFlower"), LandUtil.GetGroundPos(new Vector3(8f, 0f, -3f)), 0f);
		var function = fission.shrineFunctions.OfType<PocoFissionShrineFunction>().Single();
		// With 0 the fission is refused. With 4 it removes the flower and pays 4 more, for 7 in
		// all.
		Assert.False(function.FissionWorldObject(flower, 0));
		Assert.True(function.FissionWorldObject(flower, 4));
		Assert.Null(PocoManager.Instance().GetPocoById(flower.Id));
		Assert.Equal(stardust + 7, core.stardustScore);
	}

	[Fact]
	public void ASunGemDroppedOnAMillStartsItsJobThatPaysWhenItsTimeIsUp()
	{
		Host.Wait(3f);
		var mill = (PocoShrine)Poco.Factory.CreateFromData(Resources.Load<ShrineData>("Shrines/Mill"), LandUtil.GetGroundPos(new Vector3(8f, 0f, 3f)), 0f);
		var gem = Resources.Load<ItemBaseInfo>("Items/SunGem");
		// The mill refuses a RainGem. A dropped SunGem is consumed and starts a job.
		mill.GameObject.SendMessage("InventoryObjectDraggingOnYou", new UIManager.InventoryItemOnYou { item = Resources.Load<ItemBaseInfo>("Items/RainGem") });
		Assert.False(DragManager.Instance.ValidSpecialDropLocation);
		StorageRuntimeManager.Instance().AddItemCount(gem, 1);
		var core = CoreController.Instance();
		int stardust = core.stardustScore;
		mill.GameObject.SendMessage("InventoryObjectDroppedOnYou", new UIManager.InventoryItemOnYou { item = gem });
		Assert.Equal(0, StorageRuntimeManager.Instance().GetItemCount(gem));
		// At 59 s at most 1 stardust has arrived. By 61 s at least 100 have been paid, along with
		// XP that raises the player to level 2.
		Host.Wait(59f);
		Assert.InRange(core.stardustScore, stardust, stardust + 1);
		Host.Wait(2f);
		Assert.True(core.stardustScore >= stardust + 100);
		Assert.Equal(2, core.playerLevel);
	}

	[Fact]
	public void TheXpBarAndLevelTextFollowTheXp()
	{
		Host.Wait(3f);
		UIManager.Instance().OpenMainHub();
		LevelUpManager.Instance().AddXpToPlayerUpdateLevel(150);
		var hub = UIManager.Instance().GetMainHubUiController().gameObject;
		// The fill runs from 0.088 to 0.69. 150 XP gives level 2 with 50 of 250 toward the next
		// level, so the fill is 0.088 + 0.602 × 0.2 = 0.2084.
		Assert.Equal(0.088f + (0.69f - 0.088f) * 50f / 250f, hub.Search<UnityEngine.UI.Image>("fil_XPProgress").fillAmount, 3);
		Host.Run("show\n");
		Assert.Contains("txt_PlayerLevelNumber: 2", Log.ToString());
	}

	[Fact]
	public void APlacementGhostFloatsAboveAndShowsWhetherTheSpotIsValid()
	{
		var look = new GameObject("GhostParticle");
		look.AddComponent<ParticleSystem>();
		var prefab = look.AddComponent<FermionGhostRepresentation>();
		var holder = new GameObject("Carried");
		// The holder starts inactive so that ghostPrefab is already set when its component first
		// runs on SetActive(true).
		holder.SetActive(false);
		holder.transform.position = new Vector3(3f, 2f, 1f);
		var ghost = holder.AddComponent<FermionGhost>();
		ghost.ghostPrefab = prefab;
		holder.SetActive(true);
		var particle = holder.GetComponentInChildren<ParticleSystem>();
		// The ghost particle sits 1.5 above and 0.2 toward +z of the holder, (3,2,1) to
		// (3,3.5,1.2), and stays stopped until Play.
		Assert.Equal(new Vector3(3f, 3.5f, 1.2f), particle.transform.position);
		Assert.False(particle.isPlaying);
		ghost.Play();
		// Valid false colours the particle red and true colours it white.
		ghost.Valid = false;
		Assert.True(particle.isPlaying);
		Assert.Equal(Color.red, particle.startColor);
		ghost.Valid = true;
		Assert.Equal(Color.white, particle.startColor);
		ghost.Stop();
		Assert.False(particle.isPlaying);
	}

	[Fact]
	public void ADecorationIsSavedByItsDataNameAndComesBack()
	{
		Host.Wait(3f);
		var gnome = (PocoShrine)Poco.Factory.CreateFromData(Resources.Load<ShrineData>("Shrines/Gnome"), LandUtil.GetGroundPos(new Vector3(-8f, 0f, -3f)), 0f);
		// A decoration saves only its data asset's name. After a save and restart, that name
		// resolves back to the same asset.
		Assert.Equal("{\"data\":\"GnomeDecoration\"}", gnome.shrineFunctions.OfType<PocoDecorationShrineFunction>().Single().ToStorageString());
		CoreController.Instance().QueueSaveLevel();
		Host.Wait(1f);
		Restart();
		Host.Wait(3f);
		var again = PocoManager.Instance().GetPocoShrineFunction<PocoDecorationShrineFunction>();
		Assert.Same(Resources.Load<DecorationShrineFunctionData>("GnomeDecoration"), again.data);
	}

	[Fact]
	public void AQuarksBodyTurnsToAParticleAndBackKeepingItsShelterPose()
	{
		Host.Wait(3f);
		var body = Quark.FermionBehaviour;
		var model = body.GetComponentInChildren<AnimEventCallback>().gameObject;
		var anim = model.GetComponentInParent<FermionBehaviour>().GetComponentInChildren<Animator>();
		anim.SetBool(Constants.ANIMPARAM_SHELTER_IN, true);
		// BecomeParticle hides the model and creates fermionAsParticle 0.7 above the body.
		// SHELTER_IN is cleared meanwhile, and BecomeFermion is expected to restore it, so the
		// pose survives the swap.
		body.BecomeParticle();
		Assert.False(model.activeSelf);
		Assert.NotNull(body.fermionAsParticle);
		Assert.Equal(body.transform.position + new Vector3(0f, 0.7f, 0f), body.fermionAsParticle.transform.position);
		anim.SetBool(Constants.ANIMPARAM_SHELTER_IN, false);
		body.BecomeFermion();
		Assert.True(model.activeSelf);
		Assert.Null(body.fermionAsParticle);
		Assert.True(anim.GetBool(Constants.ANIMPARAM_SHELTER_IN));
	}

	[Fact]
	public void AStateAsksForTheGroundEveryEighthFrameSavesItselfAndIsPushedOffWhatItTouches()
	{
		Host.Wait(3f);
		var state = new ProbeState();
		Quark.PushState(state);
		// Over 16 frames the state snaps to the ground twice, once every eighth frame.
		for (int i = 0; i < 16; i++) Host.Step();
		Assert.Equal(2, state.snaps);
		// SimTime(5) is expected to leave remainingTime at −5. The saved form carries the state's
		// class name, that time, empty info and end point 0.
		state.SimTime(5f);
		var saved = state.ToStorageObject();
		Assert.Equal(new object[] { "ProbeState", -5f, "", 0 }, new object[] { saved.state, saved.remainingTime, saved.stateInfo, saved.endPointIndex });

		var rock = new GameObject("Rock").AddComponent<BoxCollider>();
		rock.transform.position = Quark.FermionBehaviour.transform.position + Vector3.right;
		var before = Quark.FermionBehaviour.transform.position;
		// A box collider one unit to the right pushes the body toward −x.
		state.OnTriggerStay(rock);
		Assert.True(Quark.FermionBehaviour.transform.position.x < before.x);
	}

	[Fact]
	public void AWeatherPortalHarvestsAnotherPlayersGemsScaledByItsYield()
	{
		// players.json lists one other player whose gems include 30 sun gems.
		System.IO.File.WriteAllText(System.IO.Path.Combine(Application.persistentDataPath, "players.json"),
			"[{\"userID\": \"other\", \"playername\": \"Ann\", \"loc\": \"Oslo\", \"level\": 3, \"weather\": \"RAIN\", \"gems\": [{\"gem\": \"SUNNY\", \"num\": 30}]}]");
		Host.Wait(3f);
		var gem = Resources.Load<ItemBaseInfo>("Items/SunGem");
		var rain = Resources.Load<ItemBaseInfo>("Items/RainGem");
		// Before the Quanta quest a harvest gives the first-time tree reward instead of the other player's gems.
		PocoShrine PlantTree(float z) => (PocoShrine)Poco.Factory.CreateFromData(Resources.Load<ShrineData>("Shrines/PortalTree"), LandUtil.GetGroundPos(new Vector3(8f, 0f, z)), 0f);
		var first = PlantTree(3f);
		Host.Wait(1f);
		Run("tap " + At(first.Position + Vector3.up * 2f) + "\nclick PFB_ResizableButtonAnchored(Clone)\n");
		// The first tree's pre-quest harvest gives 3 sun and 3 rain gems and marks it harvested.
		Assert.Equal(new[] { 3, 3 }, new[] { StorageRuntimeManager.Instance().GetItemCount(gem), StorageRuntimeManager.Instance().GetItemCount(rain) });
		Assert.True(first.GetFunction<PocoWeatherPortalProperty>().harvested);
		CompleteQuests();
		int before = StorageRuntimeManager.Instance().GetItemCount(gem);
		var tree = PlantTree(-6f);
		var portal = tree.GetFunction<PocoWeatherPortalProperty>();
		Host.Wait(1f);
		// After CompleteQuests, a new tree is ready to harvest within a second. Its harvest gives
		// 15 of the other player's 30 sun gems, a yield of one half, leaves rain gems unchanged
		// and logs treePortalHarvest. After that, its menu no longer offers Harvest.
		Assert.True(portal.readyToHarvest);
		string tap = "tap " + At(tree.Position + Vector3.up * 2f) + "\nshow\n";
		Assert.Contains("PFB_ResizableButtonAnchored(Clone)/txt_ButtonText: Harvest", Run(tap + "click PFB_ResizableButtonAnchored(Clone)\n"));
		Assert.Equal(before + 15, StorageRuntimeManager.Instance().GetItemCount(gem));
		Assert.Equal(3, StorageRuntimeManager.Instance().GetItemCount(rain));
		Assert.Equal(15, portal.GetGemTotals()["SUNNY"]);
		Assert.True(portal.harvested);
		Assert.Contains("\"treePortalHarvest\"", System.IO.File.ReadAllText(System.IO.Path.Combine(Application.persistentDataPath, "ddna-events.log")));
		Assert.DoesNotContain("Harvest", Run(tap));
	}

	[Fact]
	public void ASeedGivesTheGrowthRangeOfARarityAndItsTreesGrowth()
	{
		var seed = Resources.Load<SeedDefinitionData>("Items/PortalTreeSeed");
		// A RARE growth pair tops out at 2. UNICORN has no pair and gives null.
		Assert.Equal(2f, seed.GetGrowthPair(Rarity.RARE).max);
		Assert.Null(seed.GetGrowthPair(Rarity.UNICORN));
		Assert.Same(Resources.Load<TreeData>("PortalTreeGrowth"), seed.TreeData);
	}

	[Fact]
	public void TheTreesLevelCapsTheSheltersAndMillsAPlayerMayPlace()
	{
		Host.Wait(3f);
		var shelter = Resources.Load<ShelterDefinitionData>("Items/UpQuarkShelter");
		var mill = Resources.Load<MillDefinitionData>("Items/Mill");
		string title = "", message = "";
		// A level 1 tree allows a single mill, and the check explains this through the message
		// ref.
		Assert.True(mill.ItemPreDragCheck(ref title, ref message));
		Poco.Factory.CreateFromData(mill.shrineData, LandUtil.GetGroundPos(new Vector3(-8f, 0f, -3f)), 0f);
		Assert.False(mill.ItemPreDragCheck(ref title, ref message));
		Assert.Equal("You need a Level 2 Knowledge Tree to have more than 1 mill.", message);
		// Places shelters while the check passes, at most three, and ends on the two-shelter cap
		// message.
		for (int i = 0; i < 3 && shelter.ItemPreDragCheck(ref title, ref message); i++)
			Poco.Factory.CreateFromData(shelter.shrineData, LandUtil.GetGroundPos(new Vector3(8f, 0f, -3f)), 0f);
		Assert.Equal("You need a Level 2 Knowledge Tree to have more than 2 shelters.", message);
		Assert.False(shelter.MaxReached());
		var core = CoreController.Instance();
		// MaxReached only becomes true once playerLevel equals the count of xpLevelList.
		core.playerLevel = core.xpLevelData.xpLevelList.Count;
		Assert.True(shelter.MaxReached());
	}

	[Fact]
	public void AShelterBoughtFromTheHubBringsANewQuarkThatEarnsThereAndIsKept()
	{
		AtHour(12f);
		Host.Wait(3f);
		CompleteQuests();
		CoreController.Instance().GetStardustItemInfo().AddToUser(100);
		Host.Run("wait 0.5\nclick tgl_Shelters\n");
		var at = UIManager.Instance().GetMainHubUiController().gameObject.Search("btn_Item_UpQuarkShelter").transform.position;
		// After CompleteQuests, tgl_Shelters shows the shelter items, and the UpQuarkShelter is
		// dragged onto open ground.
		Host.Run("drag " + (int)at.x + " " + (int)at.y + " " + At(LandUtil.GetGroundPos(new Vector3(8f, 0f, -7f))) + " 3\nwait 1\n");
		// The bought shelter is the one with no HeroTileUniqueName. The new quark lives there,
		// while the starting quark keeps its own shelter.
		var bought = PocoManager.Instance().GetPocoShrinesWithFunction<PocoShelterShrineFunction>().Single(s => string.IsNullOrEmpty(s.HeroTileUniqueName));
		var quark = PocoManager.Instance().GetPocoOfType<PocoFermion>().Single(f => f != Quark);
		Assert.Same(bought, quark.shelter.Shrine);
		Assert.NotSame(bought, Quark.shelter.Shrine);
		int stardust = CoreController.Instance().stardustScore;
		ComeBackAfter(3600);
		Host.Wait(3f);
		// Both shelters' quarks earned 60 an hour (the new one's part-earned unit may fall short by a second).
		Assert.InRange(CoreController.Instance().stardustScore, stardust + 119, stardust + 120);
		// After reload, the new quark's id still points at the bought shelter.
		Assert.Equal(bought.Id, ((PocoFermion)PocoManager.Instance().GetPocoById(quark.Id)).shelter.Shrine.Id);
	}

	[Fact]
	public void AnUnknownFermionTypeFallsBackToTheFirstDefinitionsIndexButHasNoDefinition()
	{
		var defs = Resources.Load<FermionDefinitionData>("Fermions/FermionDefinitionData");
		// DOWN sits at index 1. TOP has no entry, so its index falls back to 0 while its data
		// lookup gives null. Level info exists for level 1 and not for 2.
		Assert.Equal(1, defs.GetFermionDefinitionIndexFromType(FermionType.DOWN));
		Assert.Equal(0, defs.GetFermionDefinitionIndexFromType(FermionType.TOP));
		Assert.Null(defs.GetFermionDefinitionDataFromType(FermionType.TOP));
		Assert.Equal(1, defs.GetFermionLevelInfo(1).level);
		Assert.Null(defs.GetFermionLevelInfo(2));
	}

	[Fact]
	public void AWeatherSkillListCountsRepeatsRemovesOneAtATimeAndSavesItsOwnList()
	{
		var saved = new System.Collections.Generic.List<WeatherManager.Condition> { WeatherManager.Condition.SUNNY };
		var skills = new WeatherSkillList(saved, 1);
		// The list runs SUNNY, RAIN, SUNNY, so SUNNY counts 2. RemoveSkill drops one entry, the
		// first, leaving RAIN,SUNNY.
		skills.AddSkill(WeatherManager.Condition.RAIN);
		skills.AddSkill(WeatherManager.Condition.SUNNY);
		Assert.Equal(2, skills.SkillCount(WeatherManager.Condition.SUNNY));
		skills.RemoveSkill(WeatherManager.Condition.SUNNY);
		Assert.Equal("RAIN,SUNNY", skills.ToString());
		// ListForSave returns the very list passed in, so the skills are kept in the caller's
		// list.
		Assert.Same(saved, skills.ListForSave());
	}

	[Fact]
	public void UpgradeLevelsBelowTheFirstGiveTheFirstAndPastTheLastGiveNone()
	{
		var data = Resources.Load<LevelUpData>("KnowledgeTreeLevelUp");
		// Index −1 gives the first level and an in-range index gives its own level. An index equal
		// to Count is past the end and gives null.
		Assert.Same(data.levels[0], data.GetLevelDataByIdx(-1));
		Assert.Same(data.levels[1], data.GetLevelDataByIdx(1));
		Assert.Null(data.GetLevelDataByIdx(data.Count()));
	}
}
