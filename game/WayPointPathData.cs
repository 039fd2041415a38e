/*
 * Serializable end-point record pairing a waypoint path with an availability flag and the
 * PocoFermion recorded when it was marked unavailable.
 */
using System;
using UnityEngine;

[Serializable]
public class WayPointPathData
{
	public WaypointPath path;

	PocoFermion fermion;
	bool        available = true;

	public bool isAvailable()
	{
		return available;
	}

	public PocoFermion GetFermion()
	{
		return fermion;
	}

	public void SetUnavailable(PocoFermion newFermion)
	{
		available = false;
		fermion = newFermion;
	}

	public void SetAvailable()
	{
		available = true;
		// Freeing also clears the recorded PocoFermion, so GetFermion then returns null.
		fermion = null;
	}
	
}
