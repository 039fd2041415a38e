/*
 * A requirement that is met when at least one of its child requirements is met. Its display name
 * is taken from the first child that is not met.
 */
using UnityEngine;
using System.Linq;

public class OrRequirement : RequirementSO
{
    public RequirementSO[] requirements;

    protected override string NiceNameInternal
    {
        get
        {
            // With [A met, B unmet], IsMet is true yet the name shows B. The fallback text appears
            // only when every child is met or the array is empty.
            var requirement = requirements.FirstOrDefault((r) => !r.IsMet());
            if(requirement != null) { 
                return requirement.NiceName;
            } else {
                return "All Met - should not display";
            }
        }
    }

    protected override bool IsMetInternal()
    {
        // Stops at the first met child. An empty array gives false.
        return requirements.FirstOrDefault((r) => r.IsMet()) != null;
    }
}
