/*
 * Passes animation event strings to the nearest ShrineBehaviour on this object or a parent,
 * otherwise to the base handler.
 */
using UnityEngine;

public class ShrineAnimEventHandler : BaseAnimEventHandler
{

	public override bool eventHandler(string eventString)
	{
		var lilShrine = transform.GetComponentInParent<ShrineBehaviour>();
		if(lilShrine!= null)
		{
			return lilShrine.AnimEventRecieved(eventString);
		}
		return base.eventHandler(eventString);
	}
}
