using UnityEngine;

public static class OptimisationUtil
{
	/// <summary>
	/// Gives the object a LODGroup with one level holding all its renderers, so it is culled once
	/// it covers less than screenRelativeHeight of the screen's height.
	/// </summary>
	public static void AddBasicLODGroupToObject(GameObject go, float screenRelativeHeight)
	{
		LODGroup group = go.AddComponent<LODGroup>();
		group.SetLODs(new LOD[] { new LOD(screenRelativeHeight, go.GetComponentsInChildren<Renderer>()) });
		group.RecalculateBounds();
	}
}
