using UnityEngine;

public class ErrorCanvas : MonoBehaviour
{
	void Awake()
	{
		DontDestroyOnLoad(gameObject); // To avoid double instantiation in the case of persisting singletons
	}

	/// <summary>
	/// Destroys every child, such as the error dialogs shown here.
	/// </summary>
	public void Clear()
	{
		foreach (Transform child in transform)
		{
			Destroy(child.gameObject);
		}
	}
}
