/*
 * Plays through the meteor crater by driving the camera and scripted taps and drags through the
 * test host. Helpers fly the camera to the crater, lift the quest locks and tap the crater, then
 * buy a free meteor and break it with three taps, which later tests build on. The tests check
 * purchases, the prizes a meteor leaves, how those prizes persist across a restart or an edited
 * save file, and how a dragged prize becomes a placed item. They also cover prize bubbles and the
 * debris of a broken meteor.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The meteor crater and its prizes.</summary>
public class MeteorTests : GameTest
{
	/// <summary>
	/// The crater is found as the capsule dispenser function among the shrines.
	/// </summary>
	static CapsuleDispenserFunction Crater { get { return PocoManager.Instance().GetPocoShrineFunction<CapsuleDispenserFunction>(); } }

	/// <summary>Flies the camera to the crater.</summary>
	void LookAtCrater()
	{
		// The camera is given 2 seconds to settle on the crater, then released so later drags are
		// not pulled back to it.
		FlatLandCam.Instance.SetLookTarget(Crater.Shrine, false, 1f);
		Host.Wait(2f);
		FlatLandCam.Instance.ClearLookTarget();
	}

	/// <summary>Lifts the quest locks and taps the crater.</summary>
	void TapCrater()
	{
		Host.Run("wait 3\n");
		CompleteQuests();
		LookAtCrater();
		Host.Run("tap " + At(Crater.Shrine.Position) + "\nshow\n");
	}

	/// <summary>Asks for a free meteor and breaks it open with three taps.</summary>
	void BreakAFreeMeteor()
	{
		// The free meteor is given 8 seconds to arrive, then tapped three times 0.3 s apart at its
		// screen point.
		Host.Run("click btn_PurchaseFree\nwait 8\n");
		string tap = "tap " + At(Object.FindObjectOfType<BreakableMeteor>().transform.position) + "\nwait 0.3\n";
		Host.Run(tap + tap + tap);
	}

	[Fact]
	public void BuyingAMeteorWithoutQbitsShowsNotEnough()
	{
		TapCrater();
		Host.Run("click btn_PurchaseRegular\nwait 1\nshow\n");
		// With no Qbits, the regular purchase only shows the 25-Qbit requirement and spawns no
		// meteor.
		Assert.Contains("You need 25 Qbits to buy a meteor", Log.ToString());
		Assert.Null(Object.FindObjectOfType<BreakableMeteor>());
	}

	[Fact]
	public void AFreeMeteorFromTheCraterBreaksOpenIntoPrizes()
	{
		TapCrater();
		Host.Run("click btn_PurchaseFree\nwait 8\nshow\n");
		Assert.Contains("txt_Title: Meteors", Log.ToString());
		var meteor = Object.FindObjectOfType<BreakableMeteor>();
		Assert.NotNull(meteor);
		string tap = "tap " + At(meteor.transform.position) + "\nwait 0.3\n";
		Host.Run(tap + tap + tap + "wait 5\nshow\n");
		Assert.NotEmpty(PocoManager.Instance().GetPocoOfType<PocoMeteorLoot>());
		// The prizes are still there after a restart, so the loot is saved with the world.
		Restart();
		Host.Run("wait 3\n");
		Assert.NotEmpty(PocoManager.Instance().GetPocoOfType<PocoMeteorLoot>());
	}

	[Fact]
	public void APrizeGlowsGreenAtNight()
	{
		TapCrater();
		BreakAFreeMeteor();
		Host.Wait(5f);
		var glow = Object.FindObjectOfType<MeteorLootBehaviour>().transform.GetChild(0).GetComponent<Renderer>().material;
		// The prize's first child glows with almost no green by day, and more than 0.9 green 3
		// seconds after night is set.
		Assert.True(glow.color.g < 0.1f);
		DayNightController.Instance().SetTimeToNight();
		Host.Wait(3f);
		Assert.True(glow.color.g > 0.9f);
	}

	[Fact]
	public void AdsRefillWhileThePlayerIsAway()
	{
		TapCrater();
		Host.Run("click btn_PurchaseFree\nwait 8\n");
		// Taking the free meteor leaves 4 available ads.
		Assert.Contains("\"availableAds\":4", Crater.ToStorageString());
		// The game quits first so the progress file is written before its save time is moved back
		// 120 seconds.
		Host.Quit();
		string path = System.IO.Path.Combine(Application.persistentDataPath, "world", "progress.txt");
		var progress = LitJson.JsonMapper.ToObject(System.IO.File.ReadAllText(path));
		progress["saveSeconds"] = (long)progress["saveSeconds"] - 120;
		System.IO.File.WriteAllText(path, progress.ToJson());
		Restart();
		Host.Run("wait 3\n");
		// The restarted game sees two minutes away and refills one ad, 4 to 5. The crater's stored
		// loot list survives as well.
		Assert.Contains("\"availableAds\":5", Crater.ToStorageString());
		Assert.Contains("\"lootNorrozoList\":[{\"lootData\"", Crater.ToStorageString());
	}

	[Fact]
	public void TheFtueMeteorIsASuperMeteor()
	{
		Host.Run("wait 3\n");
		// The first-time meteor comes on the super trail and breaks into 3 rare prizes. A second
		// call spawns no comet.
		Crater.SpawnFtueMeteor();
		Assert.Equal("SuperCometTrail(Clone)", Object.FindObjectOfType<CapsuleComet>().name);
		Host.Wait(4f);
		Assert.Equal(MeteorTypes.SUPER, Object.FindObjectOfType<BreakableMeteor>().meteorType);
		Assert.Equal(3, PocoManager.Instance().GetPocoOfType<PocoMeteorLoot>().Count);
		Assert.All(PocoManager.Instance().GetPocoOfType<PocoMeteorLoot>(), loot => Assert.Equal(Rarity.RARE, loot.Data.meteorRarity));
		Crater.SpawnFtueMeteor();
		Assert.Null(Object.FindObjectOfType<CapsuleComet>());
	}

	[Fact]
	public void ASuperMeteorBoughtWithBeebonsCostsAHundred()
	{
		Host.Run("wait 3\n");
		CompleteQuests();
		UnityEngine.Purchasing.UnityPurchasing.testPurchasesSucceed = true;
		// The 125 pack is bought with test purchases forced to succeed, and the flag is cleared in
		// the finally block.
		try { Host.Run("wait 2\nclick btn_Add\nclick btn_Buy_125\nwait 0.1\nclick tgl_PremiumCurrency\n"); }
		finally { UnityEngine.Purchasing.UnityPurchasing.testPurchasesSucceed = false; }
		TapCrater();
		Host.Run("click btn_PurchaseSuper\nwait 0.1\nshow\n");
		// The super meteor takes 100 of the 125 Beebons, leaving 25. It logs one BuyCapsule event
		// and yields at least one unicorn prize.
		Assert.Equal(25, CoreController.Instance().GetPremiumCurrencyItemInfo().GetUserAmount());
		Assert.Contains("txt_PremiumCurrencyAmount: 25", Log.ToString());
		Assert.Equal("SuperCometTrail(Clone)", Object.FindObjectOfType<CapsuleComet>().name);
		Assert.Equal(1, EventDatabase.Instance.Count("BuyCapsule"));
		Assert.Contains(PocoManager.Instance().GetPocoOfType<PocoMeteorLoot>(), loot => loot.Data.meteorRarity == Rarity.UNICORN);
	}

	[Fact]
	public void APrizeDraggedOutOfTheCraterIsPlacedAsItsItem()
	{
		TapCrater();
		BreakAFreeMeteor();
		Vector3 prize = Object.FindObjectOfType<MeteorLootBehaviour>().transform.position, drop = prize + new Vector3(12f, 0f, -6f);
		// The prize is dragged 12 units in +x and 6 in -z. It becomes a SunFlower shrine within 5
		// units of the drop point, the crater's loot is cleared, and one DragOutPrize event is
		// logged.
		Host.Run("drag " + At(prize) + " " + At(drop) + " 0.5 0.3\nwait 1\n");
		var flower = PocoManager.Instance().GetPocoOfType<PocoShrine>().Single(s => s.Data.name == "SunFlower");
		Assert.InRange(Vector3.Distance(flower.Position, drop), 0f, 5f);
		Assert.Empty(PocoManager.Instance().GetPocoOfType<PocoMeteorLoot>());
		Assert.False(Crater.lootGenerated);
		Assert.Equal(1, EventDatabase.Instance.Count("DragOutPrize"));
	}

	[Fact]
	public void WhileNormalLootIsLockedAPrizeBecomesTheFlowerOfTheWeather()
	{
		// The first-time meteor is the one that comes before the quests unlock normal loot.
		Host.Run("wait 3\n");
		Crater.SpawnFtueMeteor();
		Host.Run("wait 8\n");
		LookAtCrater();
		string tap = "tap " + At(Object.FindObjectOfType<BreakableMeteor>().transform.position) + "\nwait 0.3\n";
		Host.Run(tap + tap + tap + "wait 5\n");
		// A tap advances the quest and rain is set to 50%, so the dragged prize becomes a
		// RainFlower.
		QuestManager.Instance().SomethingHappened(BrasarixEvent.TapAnywhere, string.Empty, string.Empty, 1);
		WeatherManager.Instance().intensityPct[WeatherManager.Condition.RAIN] = 50f;
		var prize = Object.FindObjectOfType<MeteorLootBehaviour>().transform.position;
		LookAtCrater();
		Host.Run("drag " + At(prize) + " " + At(prize + new Vector3(12f, 0f, -6f)) + " 0.5 0.3\nwait 1\n");
		Assert.Single(PocoManager.Instance().GetPocoOfType<PocoShrine>(), s => s.Data.name == "RainFlower");
	}

	[Fact]
	public void ATappedPrizeBubblePopsIntoALootShooterAndReopensTheHub()
	{
		Host.Run("wait 3\n");
		// The bubble is assembled by hand, with a collider of radius 2 and the loot shooter
		// prefab, and placed 20 units ahead of the camera.
		var bubble = new GameObject("Bubble", typeof(SphereCollider), typeof(ParticleSystem), typeof(ParticleEffect), typeof(BubblePrizeBehaviour));
		bubble.GetComponent<SphereCollider>().radius = 2f;
		bubble.GetComponent<BubblePrizeBehaviour>().lootShooter = Resources.Load<GameObject>("PFB_LootShooter");
		bubble.transform.position = Camera.main.transform.position + Camera.main.transform.forward * 20f;
		var sparkle = bubble.GetComponent<ParticleSystem>();
		// Holding the bubble for a second does not pop it. Its sparkle takes one of two colours
		// and is not playing, and the hub stays closed.
		Host.Run("hold " + At(bubble.transform.position) + " 1\n");
		Assert.True(bubble);
		Assert.Contains(sparkle.startColor, new[] { Color.yellow, new Color(0.282f, 0.71f, 0.933f, 1f) });
		Assert.False(sparkle.isPlaying);
		Assert.False(UIManager.Instance().MainHubOpen);
		// A tap pops the bubble. It is destroyed, a loot shooter is spawned, the hub reopens and
		// the world is saved.
		string popped = Run("tap " + At(bubble.transform.position) + "\nwait 0.1\n");
		Assert.False(bubble);
		Assert.Contains(Engine.SceneObjects(), g => g.name == "PFB_LootShooter(Clone)");
		Assert.True(UIManager.Instance().MainHubOpen);
		Assert.Contains("#save#world saved", popped);
	}

	[Fact]
	public void TheChunksOfABrokenMeteorFallShrinkAndGo()
	{
		TapCrater();
		BreakAFreeMeteor();
		var chunks = Object.FindObjectsOfType<MeteorChunkLife>();
		// A broken meteor leaves three chunks. The first falls more than 3 units within 1.5 s, is
		// partly shrunk by 2 s, and all chunks are gone by 3 s.
		Assert.Equal(3, chunks.Length);
		float y = chunks[0].transform.position.y;
		Host.Wait(1.5f);
		Assert.True(chunks[0].transform.position.y < y - 3f);
		Host.Wait(0.5f);
		Assert.InRange(chunks[0].transform.localScale.x, 0.1f, 0.9f);
		Host.Wait(1f);
		Assert.Empty(Object.FindObjectsOfType<MeteorChunkLife>());
	}
}
