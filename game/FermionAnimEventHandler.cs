/*
 * Routes animation events to the current state of the FermionBehaviour; without that component, it
 * falls back to the base handler's true.
 */
using UnityEngine;

public class FermionAnimEventHandler : BaseAnimEventHandler
{
    public override bool eventHandler(string eventString)
    {
        var fermionBehaviour = transform.GetComponent<FermionBehaviour>();
        if (fermionBehaviour != null)
        {
            return fermionBehaviour.CurrentState.AnimEventRecieved(eventString);
        }
        else
        {
            return base.eventHandler(eventString);
        }
    }
}
