using UnityEngine;

/// <summary>
/// Base of the scene singletons reached through a static Instance property. The instance is the
/// one in the scene, found on first use and kept.
/// </summary>
public class SingletonBehaviour<T> : MonoBehaviour where T : SingletonBehaviour<T>
{
	static T instance;

	public static T Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType<T>();
			}
			return instance;
		}
	}
}
