/*
 * The base asset for requirements. Subclasses supply IsMetInternal and NiceNameInternal, while
 * callers use the public IsMet and NiceName.
 */
using UnityEngine;

public abstract class RequirementSO : ScriptableObject
{
    public string optionalNiceName;

    abstract protected string NiceNameInternal { get; }
    abstract protected bool IsMetInternal();

    public bool IsMet()
    {
        return IsMetInternal();
    }

    public string NiceName
    {
        get
        {
            // A value in optionalNiceName overrides the computed name, so subclass name logic such
            // as OrRequirement's unmet-child lookup runs only when it has none.
            if (optionalNiceName.HasValue())
            {
                return optionalNiceName;
            }
            else {
                return NiceNameInternal;
            }
        }
    }
}
