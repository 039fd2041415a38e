using UnityEngine;

/// <summary>
/// A shrine pad that harvests one weather. Fermions of that weather may work at it, and go out
/// into the sludge to search for it; a tap tells the weather's story.
/// </summary>
public class PocoWeatherHarvester : PocoShrineFunction
{
	public readonly WeatherHarvesterData data;

	public PocoWeatherHarvester(PocoShrine parentShrine, WeatherHarvesterData data) : base(parentShrine)
	{
		this.data = data;
	}

	public WeatherManager.Condition HarvestType
	{
		get { return data.harvestType; }
	}

	public override bool IsValidDragTarget(PocoFermion fermion)
	{
		return fermion != null && fermion.FermionDef != null && fermion.FermionDef.defaultSkill == HarvestType;
	}

	public override void HandleTouchTapOnRoot(GameObject whatWasActuallyTapped = null)
	{
		UIManager ui = UIManager.Instance();
		if (ui)
		{
			ui.OpenStoryMenu(this);
		}
	}

	public override string GetShrineFunctionAsString()
	{
		return "HARVESTER";
	}

	public override string GetDebugStatusText()
	{
		return "HARVESTER " + HarvestType;
	}
}
