/*
 * Bridges Unity to an Android Java plugin that checks and requests runtime permissions. The static
 * constructor creates a persistent GameObject carrying this component and caches the plugin class
 * and the current activity. Both calls pass the enum's integer value to Java.
 * permissionRequestCallbackInternal turns a string message into a bool for the stored callback.
 */
using System;
using UnityEngine;

public class SelvavikNative : MonoBehaviour
{
	private const string SELVAVIK_NATIVE = "SelvavikNative";
	private const string WRITE_EXTERNAL_STORAGE = "WRITE_EXTERNAL_STORAGE";
	private const string PERMISSION_GRANTED = "PERMISSION_GRANTED";
	private const string PERMISSION_DENIED = "PERMISSION_DENIED";

	public enum AndroidPermission
	{
		/// <summary>
		/// Java receives the integer value, so order matters: WRITE_EXTERNAL_STORAGE is 0 and
		/// ACCESS_FINE_LOCATION is 1.
		/// </summary>
		WRITE_EXTERNAL_STORAGE,
		ACCESS_FINE_LOCATION
	}

	static SelvavikNative instance;
	static AndroidJavaClass selvavikNativeClass;
	static AndroidJavaObject activity;
	/// <summary>
	/// Holds one pending callback, so a second GrantPermission call replaces the first one's
	/// callback.
	/// </summary>
	static Action<bool> permissionRequestCallback;

	/// <summary>
	/// Runs before the first static member is used, so the first call creates the object and looks
	/// up the Java objects.
	/// </summary>
	static SelvavikNative()
	{
		Debug.Log("initialize");
		if (instance == null)
		{
			GameObject lObj = new GameObject();
			instance = lObj.AddComponent<SelvavikNative>();
			lObj.name = SELVAVIK_NATIVE;
		}

		selvavikNativeClass = new AndroidJavaClass("com.selvavik.unityplugins.SelvavikNative");
		AndroidJavaClass unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		activity = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");
	}

	public static void GrantPermission(AndroidPermission permission, Action<bool> callback)
	{
		Debug.Log("GrantPermission:" + permission);
		permissionRequestCallback = callback;
		selvavikNativeClass.CallStatic("grantPermission", activity, (int)permission);
	}

	public static bool PermissionGranted(AndroidPermission permission)
	{
		bool result = selvavikNativeClass.CallStatic<bool>("permissionGranted", activity, (int)permission);
		Debug.Log(" result:" + result);
		return result;
	}

	public void Awake()
	{
		Debug.Log("Awake");
		// Also runs during AddComponent in the static constructor, so instance points at whichever
		// component woke last.
		instance = this;
		DontDestroyOnLoad(gameObject);
		if (name != SELVAVIK_NATIVE)
		{
			name = SELVAVIK_NATIVE;
		}
	}

	private void permissionRequestCallbackInternal(string message)
	{
		Debug.Log("permissionRequestCallbackInternal:" + message);
		// Any message other than PERMISSION_GRANTED, including PERMISSION_DENIED, yields false.
		bool granted = (message == PERMISSION_GRANTED);
		if (permissionRequestCallback != null)
		{
			permissionRequestCallback(granted);
		}
	}
}
