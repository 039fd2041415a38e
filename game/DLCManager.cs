using UnityEngine;

/// <summary>
/// Downloadable content: owns the background shown behind the screens while content downloads. It
/// lives from the login scene on.
/// </summary>
public class DLCManager : SingletonBehaviour<DLCManager>
{
	public GameObject background;

	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	public void ShowBackground(bool show)
	{
		if (background)
		{
			background.SetActive(show);
		}
	}
}
