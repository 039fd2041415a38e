/*
 * Chains waypoints one way through next, each holding a detection radius, and draws editor gizmos
 * so that the end of a chain stands out.
 */
using UnityEngine;

public class Waypoint : MonoBehaviour
{
	//---------------------------------------------------------------------
	// Waypoint links
	//---------------------------------------------------------------------
	public Waypoint next;

	// How far we check if we "reached" the waypoint
	public float detectionRadius = 2.0f;

	private void OnDrawGizmos()
	{
		// A null next marks the last point of a chain, which gets the destination icon and a 0.1
		// sphere, double the 0.05 used for the others.
		if(next == null)
		{
			Gizmos.DrawIcon(transform.position + new Vector3(0.0f, 0.0f, 0.0f), "DestinationIcon.png", true);
			Gizmos.DrawSphere(transform.position + new Vector3(0.0f, 0.0f, 0.0f), 0.1f);
		}
		else
		{
			Gizmos.DrawIcon(transform.position + new Vector3(0.0f, 0.0f, 0.0f), "WaypointIcon.png", true);
			Gizmos.DrawSphere(transform.position + new Vector3(0.0f, 0.0f, 0.0f), 0.05f);
		}
	}
}
