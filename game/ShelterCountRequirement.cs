/*
 * A requirement that is met when the number of shrines with a PocoShelterShrineFunction equals
 * count.
 */
using UnityEngine;

public class ShelterCountRequirement : RequirementSO
{
    public int count;

    protected override string NiceNameInternal
    {
        get { return "Shelter Count:" + count; }
    }

    protected override bool IsMetInternal()
    {
        var shelterShrines = PocoManager.Instance().GetPocoShrinesWithFunction<PocoShelterShrineFunction>();
        // The comparison is exact equality, so a count of 3 with 4 shrines is not met.
        return shelterShrines.Count == count;
    }
}
