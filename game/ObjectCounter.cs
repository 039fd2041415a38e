/*
 * Counts placed trees, houses, plazas and shrine pads. Each count is compared with a cap read from
 * the current level-up data of the first shrine that has an entanglement function. AddType and
 * RemoveType move the counts, and RoomForType and GetReport combine them with Capacity.
 */
using System;

public class ObjectCounter
{
	public enum ObjectType
	{
		Tree,
		House,
		Plaza,
		ShrinePad
	}

	/// <summary>
	/// Holds one slot per enum member, indexed by the enum value cast to int. The members must
	/// therefore keep their default values counting up from zero.
	/// </summary>
	private readonly int[] counts = new int[Enum.GetValues(typeof (ObjectType)).Length];





	public ObjectCounter()
	{
	}


	public int GetCount(ObjectType type)
	{
		return counts[(int)type];
	}


	public void AddType(ObjectType type)
	{
		counts[(int)type] += 1;
	}


	public void RemoveType(ObjectType type)
	{
		counts[(int)type] -= 1;
	}


	public int Capacity(ObjectType type)
	{
		EntanglementShrineLevelUpDatum shrineData = PocoManager.Instance().GetPocoShrineFunction<PocoEntanglementShrineFunction>().Shrine.LevelUpProperty.GetCurrExtraLevelUpData() as EntanglementShrineLevelUpDatum;

		switch (type) {
			case ObjectType.Tree:
				return shrineData.maxTreesShrooms;
			case ObjectType.House:
				return shrineData.maxHouses;
			case ObjectType.Plaza:
				return shrineData.maxMills;
			case ObjectType.ShrinePad:
				return shrineData.maxShrinePads;
		}

        throw new ArgumentOutOfRangeException("type", type, null);
    }


	public int RoomForType(ObjectType type)
	{
		int count = GetCount(type);
		int capacity = Capacity(type);
		// A count can exceed its capacity: 7 houses against a cap of 5 gives -2, which is clamped
		// to 0 here.
		int room = capacity - count;
		return Math.Max(room, 0);
	}


	public string GetReport()
	{
		string output = string.Empty;
		output += "Tree: " + GetCount(ObjectType.Tree) + "/" + Capacity(ObjectType.Tree) + "\n";
		output += "House: " + GetCount(ObjectType.House) + "/" + Capacity(ObjectType.House) + "\n";
		output += "Plaza: " + GetCount(ObjectType.Plaza) + "/" + Capacity(ObjectType.Plaza) + "\n";
		output += "ShrineBase: " + GetCount(ObjectType.ShrinePad) + "/" + Capacity(ObjectType.ShrinePad) + "\n";

		return output;
	}
}
