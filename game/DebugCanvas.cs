using UnityEngine;

/// <summary>
/// Keeps this canvas alive across scene loads.
/// </summary>
public class DebugCanvas : MonoBehaviour
{
	void Awake()
	{
		DontDestroyOnLoad(gameObject); // To avoid double instantiation in the case of persisting singletons
	}
}
