/*
 * Holds a list of path end points and hands out the first free one. GetIndex scans in list order
 * for the first available entry, and both the availability check and the path lookup build on it.
 * Callers reserve an end point by index with SetUnavailable and release it with SetAvailable.
 */
using System.Collections.Generic;
using UnityEngine;


public class MultipleWaypointPath : MonoBehaviour
{
    public List<WayPointPathData> endPoints;

	public int Count
	{
		get
		{return endPoints.Count;}
	}
	
	public WayPointPathData GetData(int index)
	{
		return endPoints[index];
	}

	public bool hasAvailableEndPoints()
	{
	    int index = 0;
	    if( this.GetIndex( ref index ) )
	    {
	        return true;
	    }
	    else
	    {
			return false;
		}
	}

	public bool GetIndex(ref int index)
	{
		for(int i = 0; i < endPoints.Count; ++i)
		{
			if(endPoints[i].isAvailable())
			{
				index = i;
				return true;
			}
		}

		return false;
	} 

	public List<Vector3> FindNextAvailableWaypoint(Vector3 fromPos)
	{
		int index = 0;
		if(this.GetIndex(ref index))
		{
			return endPoints[index].path.FindBestEntangledPath (fromPos);
		}

		// Null when the list is empty or every end point is taken.
		return null;
	}

	public void SetUnavailable(int index, PocoFermion fermion)
	{
		endPoints[index].SetUnavailable(fermion);
    }

	public void SetAvailable(int index)
	{
		endPoints[index].SetAvailable ();
	}
}
