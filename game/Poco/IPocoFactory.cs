using UnityEngine;

namespace Poco
{
	/// <summary>
	/// Builds one kind of poco from its data asset or its save record, and spawns its scene object.
	/// </summary>
	public interface IPocoFactory
	{
		IPoco CreateFromData(ScriptableObject data, Vector3 pos, float angle);
		IPoco CreateFromStorageObject(IStorageObject storageObject);
		GameObject InstantiateFromIPoco(IPoco poco);
	}
}
