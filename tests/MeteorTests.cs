using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The meteor crater and its prizes, the day cycle and the quanta network.</summary>
public class MeteorTests : GameTest
{
	static string At(Vector3 world)
	{
		Vector2 p = Camera.main.WorldToScreenPoint(world);
		return p.x.ToString("0.#", CultureInfo.InvariantCulture) + " " + p.y.ToString("0.#", CultureInfo.InvariantCulture);
	}

	/// <summary>Lifts the quest locks and taps the crater; returns the crater.</summary>
	PocoShrine TapCrater()
	{
		Host.Run("wait 3\n");
		CompleteQuests();
		var crater = PocoManager.Instance().GetPocoOfType<PocoShrine>().Single(s => s.Data.name == "MeteorCrater");
		FlatLandCam.Instance.SetLookTarget(crater, false, 1f);
		Host.Wait(2f);
		FlatLandCam.Instance.ClearLookTarget();
		Host.Run("tap " + At(crater.Position) + "\nshow\n");
		return crater;
	}

	[Fact]
	public void BuyingAMeteorWithoutQbitsShowsNotEnough()
	{
		TapCrater();
		Host.Run("click btn_PurchaseRegular\nwait 1\nshow\n");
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
		Restart();
		Host.Run("wait 3\n");
		Assert.NotEmpty(PocoManager.Instance().GetPocoOfType<PocoMeteorLoot>());
	}

	[Fact]
	public void TheDayCycleNamesItsNextPhaseAndANewPhaseIsRecorded()
	{
		Host.Run("wait 3\n");
		var day = DayNightController.Instance();
		Assert.Equal(DayNightController.DayPhase.Day, day.GetCurrentDayPhase());
		float toNext;
		Assert.Equal("Dusk", day.GetNextDayPhase(out toNext));
		Assert.InRange(toNext, day.duskTime - day.currentCycleTime - 1f, day.duskTime - day.currentCycleTime + 1f);
		day.SetTimeToNight();
		Assert.Equal("Dawn", day.GetNextDayPhase(out toNext));
		Assert.True(toNext > 0f);
		Host.Wait(0.2f);
		Assert.Equal(DayNightController.DayPhase.Night, day.GetCurrentDayPhase());
		Assert.Contains("\"dayPhase\":\"Night\"", System.IO.File.ReadAllText(System.IO.Path.Combine(Application.persistentDataPath, "ddna-events.log")));
	}

	[Fact]
	public void TotemsTakeTheirHopsFromTheTreeAndQuantaFlowToThem()
	{
		Host.Run("wait 3\n");
		var tree = PocoManager.Instance().GetEntanglementShrine();
		var totem = Resources.Load<ShrineData>("Shrines/SunTotem");
		Poco.Factory.CreateFromData(totem, LandUtil.GetGroundPos(tree.Position + new Vector3(12f, 0f, 0f)), 0f);
		Poco.Factory.CreateFromData(totem, LandUtil.GetGroundPos(tree.Position + new Vector3(26f, 0f, 0f)), 0f);
		Host.Wait(1f);
		var levels = LocationObjectRegistry.Instance().GetAll<PocoDataNode>().Select(n => n.treeLevel).OrderBy(l => l);
		Assert.Equal(new[] { 0, 1, 2 }, levels);
		var farNode = LocationObjectRegistry.Instance().GetAll<PocoDataNode>().Single(n => n.treeLevel == 2);
		Host.Wait(40f);
		Assert.True(farNode.IsGainingDataPacket);
	}

	[Fact]
	public void APrizeGlowsGreenAtNight()
	{
		TapCrater();
		Host.Run("click btn_PurchaseFree\nwait 8\n");
		var meteor = Object.FindObjectOfType<BreakableMeteor>();
		string tap = "tap " + At(meteor.transform.position) + "\nwait 0.3\n";
		Host.Run(tap + tap + tap + "wait 5\n");
		var glow = Object.FindObjectOfType<MeteorLootBehaviour>().transform.GetChild(0).GetComponent<Renderer>().material;
		Assert.True(glow.color.g < 0.1f);
		DayNightController.Instance().SetTimeToNight();
		Host.Wait(3f);
		Assert.True(glow.color.g > 0.9f);
	}
}
