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

	static void CompleteQuests()
	{
		var q = QuestManager.Instance();
		q.SomethingHappened(BrasarixEvent.TapAnywhere, string.Empty, string.Empty, 1);
		q.AddBool("MENUOPEN:QUARK", true);
		q.SomethingHappened(BrasarixEvent.QuarkDrag, string.Empty, string.Empty, 1);
		q.SomethingHappened("PRODUCEQUANTA", 3);
		q.SomethingHappened(BrasarixEvent.Collect, string.Empty, string.Empty, 1);
	}

	[Fact]
	public void AFreeMeteorFromTheCraterBreaksOpenIntoPrizes()
	{
		Host.Run("wait 3\n");
		CompleteQuests();
		var crater = PocoManager.Instance().GetPocoOfType<PocoShrine>().Single(s => s.Data.name == "MeteorCrater");
		FlatLandCam.Instance.SetLookTarget(crater, false, 1f);
		Host.Wait(2f);
		FlatLandCam.Instance.ClearLookTarget();
		Host.Run("tap " + At(crater.Position) + "\nshow\nclick btn_PurchaseFree\nwait 8\nshow\n");
		Assert.Contains("txt_Title: Meteors", Log.ToString());
		var meteor = Object.FindObjectOfType<BreakableMeteor>();
		Assert.NotNull(meteor);
		string tap = "tap " + At(meteor.transform.position) + "\nwait 0.3\n";
		Host.Run(tap + tap + tap + "wait 5\nshow\n");
		Assert.NotEmpty(PocoManager.Instance().GetPocoOfType<PocoMeteorLoot>());
	}
}
