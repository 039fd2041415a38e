using System.Collections.Generic;
using UnityEngine;

public class WaypointPath : MonoBehaviour
{
	public List<Waypoint> path;

	private Vector3 searchPosition;

	private void Start()
	{

	}

	private void Update()
	{
		
	}
	
	// ---------------------------------------------------------
	// Find a path based on nearest node from source
	public Waypoint FindNearestWaypoint(Vector3 t)
	{
		// The cost function reads this field, so it must be set before each search. Two
		// overlapping searches would share it.
		searchPosition = t;

		return ArrayUtil.FindLowestCost(path, PathWaypointCost);
	}

	// ---------------------------------------------------------
	// Find the nearest node from source and follow its links to the end of the path
	public List<Vector3> FindBestEntangledPath(Vector3 t)
	{
		searchPosition = t;

		// The search runs over a copy, so the shared path list is handed out only as the copy.
		List<Waypoint> pathCopy = new List<Waypoint>(path);

		Waypoint w = ArrayUtil.FindLowestCost(pathCopy, PathWaypointCost);

		List<Vector3> visitedWaypoints = new List<Vector3>();
		// The result starts at the nearest waypoint and follows next links until one has none.
		while(w != null)
		{
			visitedWaypoints.Add(w.transform.position);
			w = w.next;
		}
		
		return visitedWaypoints;
	}

	// returns whether a node is not entangled, or its successors satisfy the same check
	private bool EntangledPathPredeciate(Waypoint wp)
	{

		return !EntanglementField.Instance().IsEntangled(wp.transform.position) ||
			(wp.next != null && EntangledPathPredeciate(wp.next));
	}

	// The cost function for a path calculation:
	public float PathWaypointCost(Waypoint dn)
	{
		// x^2 + y^2 for a point in orthographic space
		// or in this case, x^2 + z^2 for a height map in 3d space
		return MathUtil.DistanceSquaredXZ(dn.transform.position, searchPosition);
	}
}
