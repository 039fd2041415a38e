using LitJson;
using UnityEngine;

/// <summary>
/// The level of a shrine, from its LevelUpData. Level 0 is a shrine still being built; building
/// and each upgrade take the upgradeTimeSecs of the level being reached. levels[i] takes the
/// shrine from level i to level i + 1, and the extra data of level L is entry L - 1.
/// </summary>
public class PocoLevelUpProperty : PocoShrineFunction
{
	public enum LevelUpState
	{
		Idle,
		Building,
		Upgrading
	}

	public readonly LevelUpData data;

	public int Level { get; private set; }
	public LevelUpState State { get; private set; }
	public float TimeRemaining { get; private set; }

	/// <summary>
	/// A new shrine starts building; with no build time it is built at once.
	/// </summary>
	public PocoLevelUpProperty(PocoShrine parentShrine, LevelUpData data) : base(parentShrine)
	{
		this.data = data;
		Level = 0;
		LevelUpDatum build = data.GetLevelDataByIdx(0);
		if (build != null && build.upgradeTimeSecs > 0f)
		{
			State = LevelUpState.Building;
			TimeRemaining = build.upgradeTimeSecs;
		}
		else
		{
			Level = 1;
			State = LevelUpState.Idle;
		}
	}

	public PocoLevelUpProperty(PocoShrine parentShrine, LevelUpData data, StorageObject storageObject) : base(parentShrine)
	{
		this.data = data;
		Level = storageObject.level;
		State = storageObject.state;
		TimeRemaining = storageObject.timeRemaining;
	}

	public bool IsBusy
	{
		get { return State != LevelUpState.Idle; }
	}

	/// <summary>
	/// The row for reaching the next level, or null at the top level.
	/// </summary>
	public LevelUpDatum GetNextLevelData()
	{
		return data.GetLevelDataByIdx(Level);
	}

	/// <summary>
	/// The extra data of the current level (the first level's while building), or null when the
	/// LevelUpData has none.
	/// </summary>
	public ExtraLevelUpDatum GetCurrExtraLevelUpData()
	{
		ExtraLevelUpData extra = data.GetExtraData();
		if (extra == null)
		{
			return null;
		}
		return extra.GetExtraLevelDataByIdx(Level - 1);
	}

	/// <summary>
	/// Starts the upgrade to the next level. False, changing nothing, while busy or at the top.
	/// </summary>
	public bool StartLevelUp()
	{
		LevelUpDatum next = GetNextLevelData();
		if (IsBusy || next == null)
		{
			return false;
		}
		State = LevelUpState.Upgrading;
		TimeRemaining = next.upgradeTimeSecs;
		if (TimeRemaining <= 0f)
		{
			CompleteLevelUp();
		}
		return true;
	}

	public override void Update()
	{
		AdvanceTime(Time.deltaTime);
	}

	public override void SimTime(float deltaTime)
	{
		AdvanceTime(deltaTime);
	}

	private void AdvanceTime(float deltaTime)
	{
		if (!IsBusy)
		{
			return;
		}
		TimeRemaining -= deltaTime;
		if (TimeRemaining <= 0f)
		{
			CompleteLevelUp();
		}
	}

	/// <summary>
	/// Reaching a level pays its rewards and tells the shrine's functions.
	/// </summary>
	private void CompleteLevelUp()
	{
		LevelUpDatum reached = data.GetLevelDataByIdx(Level);
		Level++;
		State = LevelUpState.Idle;
		TimeRemaining = 0f;

		if (reached != null && reached.RewardsCurrency != null)
		{
			CurrencyCost.AddToUser(reached.RewardsCurrency);
		}
		if (!string.IsNullOrEmpty(data.spellCastCompleteAudio) && AudioManager.Instance())
		{
			AudioManager.Instance().Play2DAudioOnSourcePool(data.spellCastCompleteAudio);
		}

		Shrine.OnLevelReached();
	}

	/// <summary>
	/// This is where level-ups come from, so it has nothing to rebuild when one is broadcast.
	/// </summary>
	public override void OnLevelUp(bool success = true)
	{
	}

	public override string GetShrineFunctionAsString()
	{
		return "LEVELUP";
	}

	public override string GetDebugStatusText()
	{
		return "L" + Level + " " + State + (IsBusy ? " " + Mathf.CeilToInt(TimeRemaining) + "s" : string.Empty);
	}

	public override string ToStorageString()
	{
		StorageObject storageObject = new StorageObject
		{
			level = Level,
			state = State,
			timeRemaining = TimeRemaining
		};
		return JsonMapper.ToJson(storageObject);
	}

	public class StorageObject
	{
		public int level;
		public LevelUpState state;
		public float timeRemaining;
	}
}
