/*
 * A requirement checked against one PocoFermion rather than global state: IsMet(poco) matches the
 * poco's descriptor against the descriptor field through QuestManager.
 */
using System;
using UnityEngine;

public class PocoInstanceRequirement : RequirementSO
{
    public string descriptor;

    protected override string NiceNameInternal
    {
        get { return "NiceNameInternal"; }
    }

    protected override bool IsMetInternal()
    {
        // The base IsMet() calls this, so the parameterless check, including a check made as a
        // child of OrRequirement, always throws.
        throw new NotSupportedException();
    }

    public bool IsMet(PocoFermion poco)
    {
        return QuestManager.HowMatchesTaskGoalDescription(poco.Descriptor, descriptor);
    }
}
