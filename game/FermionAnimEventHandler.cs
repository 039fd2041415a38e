using UnityEngine;

public class FermionAnimEventHandler : BaseAnimEventHandler
{
    public override bool eventHandler(string eventString)
    {
        // Only the FermionBehaviour on this same object is used; without one it falls back to the
        // base result of true.
        var state = transform.GetComponent<FermionBehaviour>();
        if (state != null)
        {
            return state.CurrentState.AnimEventRecieved(eventString);
        }
        else
        {
            return base.eventHandler(eventString);
        }
    }
}
