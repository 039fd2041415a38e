/*
 * Shakes the main camera by adding a ShakeMe with settings loaded from Resources; the added
 * component is not destroyed afterwards.
 */
using UnityEngine;

public class GlobalAnimEvents : MonoBehaviour 
{	
	public static void ShakeCamera(string settingsFile)
	{
		ShakeMe shake = Camera.main.gameObject.AddComponent<ShakeMe>();
		shake.shakeParam = Resources.Load(settingsFile) as ShakeParam;
		shake.Shake();
	}
}
