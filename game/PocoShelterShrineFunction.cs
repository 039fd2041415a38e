using LitJson;
using UnityEngine;
using Fermion;

/// <summary>
/// A house for one fermion of its data's type. It takes in the first such fermion that has no
/// other home (or the one whose saved home it is) and, while that fermion is awake (not resting in
/// the shelter, not asleep), earns awakeStardustPerHour stardust and awakeXpPerHour XP, paid out
/// in whole units.
/// </summary>
public class PocoShelterShrineFunction : PocoShrineFunction
{
	public readonly ShelterShrineFunctionData data;

	private PocoFermion fermion;
	private float stardustEarned;
	private float xpEarned;

	public PocoShelterShrineFunction(PocoShrine parentShrine, ShelterShrineFunctionData data) : base(parentShrine)
	{
		this.data = data;
	}

	public PocoShelterShrineFunction(PocoShrine parentShrine, ShelterShrineFunctionData data, StorageObject storageObject) : base(parentShrine)
	{
		this.data = data;
		stardustEarned = storageObject.stardustEarned;
		xpEarned = storageObject.xpEarned;
	}

	/// <summary>
	/// The fermion housed here, found again each time it is asked for while there is none.
	/// </summary>
	private PocoFermion Fermion
	{
		get
		{
			PocoManager manager = PocoManager.Instance();
			if (!manager)
			{
				return null;
			}
			if (fermion != null && manager.GetPocoById(fermion.Id) == null)
			{
				fermion = null;
			}
			if (fermion == null)
			{
				foreach (PocoFermion candidate in manager.GetPocoOfType<PocoFermion>())
				{
					if (candidate.FermionDef == null || candidate.FermionDef.type != data.fermionType)
					{
						continue;
					}
					PocoShelterShrineFunction home = candidate.shelter;
					if (home == null || home == this)
					{
						fermion = candidate;
						fermion.shelter = this;
						break;
					}
				}
			}
			return fermion;
		}
	}

	private bool IsAwake
	{
		get
		{
			PocoFermion housed = Fermion;
			return housed != null && !housed.IsInState<RESTATSHELTERSTATE>() && !housed.IsInState<ASLEEP>();
		}
	}

	public override void Update()
	{
		if (IsAwake)
		{
			Earn(Time.deltaTime);
		}
	}

	public override void SimTime(float deltaTime)
	{
		if (IsAwake)
		{
			Earn(deltaTime);
		}
	}

	private void Earn(float seconds)
	{
		if (!Shrine.IsFunctional())
		{
			return;
		}
		stardustEarned += data.awakeStardustPerHour * seconds / DayNightController.SECONDS_PER_HOUR;
		xpEarned += data.awakeXpPerHour * seconds / DayNightController.SECONDS_PER_HOUR;

		int stardust = Mathf.FloorToInt(stardustEarned);
		if (stardust > 0)
		{
			stardustEarned -= stardust;
			CoreController.Instance().stardustScore += stardust;
			if (data.lootShooter && GameObject)
			{
				Object.Instantiate(data.lootShooter, Position, Quaternion.identity);
			}
		}

		// XP waits (and is kept) while there is no table of player levels to add it to.
		int xp = Mathf.FloorToInt(xpEarned);
		if (xp > 0 && CoreController.Instance().xpLevelData)
		{
			xpEarned -= xp;
			LevelUpManager.Instance().AddXpToPlayerUpdateLevel(xp);
		}
	}

	/// <summary>
	/// Lights up the shelter's drag targets, e.g. while its fermion is carried.
	/// </summary>
	public void BeginHighlight()
	{
		if (!GameObject)
		{
			return;
		}
		foreach (DragTargetComponent target in GameObject.GetComponentsInChildren<DragTargetComponent>())
		{
			target.SelectTarget();
		}
	}

	public void EndHighlight()
	{
		if (!GameObject)
		{
			return;
		}
		foreach (DragTargetComponent target in GameObject.GetComponentsInChildren<DragTargetComponent>())
		{
			target.RestoreOriginalShader();
		}
	}

	public override string GetShrineFunctionAsString()
	{
		return "SHELTER";
	}

	public override string GetDebugStatusText()
	{
		PocoFermion housed = Fermion;
		return "SHELTER " + data.fermionType + "\n" + (housed == null ? "empty" : IsAwake ? "awake" : "resting");
	}

	/// <summary>
	/// Only the part-earned stardust and XP are kept; the fermion keeps its home itself.
	/// </summary>
	public override string ToStorageString()
	{
		StorageObject storageObject = new StorageObject
		{
			stardustEarned = stardustEarned,
			xpEarned = xpEarned
		};
		return JsonMapper.ToJson(storageObject);
	}

	public class StorageObject
	{
		public float stardustEarned;
		public float xpEarned;
	}
}
