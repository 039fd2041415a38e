using UnityEngine;

/// <summary>
/// Downloadable content: owns the background shown behind the screens while content downloads.
/// </summary>
public class DLCManager : SingletonBehaviour<DLCManager>
{
	public GameObject background;

	public void ShowBackground(bool show)
	{
		if (background)
		{
			background.SetActive(show);
		}
	}
}
