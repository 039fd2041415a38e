using UnityEngine;

/// <summary>
/// The device's location for the game: starts the location service when the player has it switched
/// on, keeps the last fix, and asks for the location permission when the game needs it.
/// </summary>
public class LocationServicesBehaviour : SingletonBehaviour<LocationServicesBehaviour>
{
	readonly LocationEnableByUser locationEnableByUser = new LocationEnableByUser();

	public float Latitude { get; private set; }
	public float Longitude { get; private set; }

	/// <summary>
	/// The device's location switch.
	/// </summary>
	public bool IsLocationEnabledbyUser
	{
		get { return locationEnableByUser.Enabled(); }
	}

	/// <summary>
	/// The app's location permission.
	/// </summary>
	public bool PermissionGranted
	{
		get { return locationEnableByUser.PermissionGranted; }
	}

	void Start()
	{
		StartLocationService();
	}

	void Update()
	{
		if (Input.location.status == LocationServiceStatus.Running)
		{
			Latitude = Input.location.lastData.latitude;
			Longitude = Input.location.lastData.longitude;
		}
	}

	/// <summary>
	/// Asks the player for the location permission; once granted the service starts.
	/// </summary>
	public void AskUserPermission()
	{
		SelvavikNative.GrantPermission(SelvavikNative.AndroidPermission.ACCESS_FINE_LOCATION, granted =>
		{
			Debug.Log("#LOCATION#permission granted:" + granted);
			if (granted)
			{
				StartLocationService();
			}
		});
	}

	void StartLocationService()
	{
		if (IsLocationEnabledbyUser && Input.location.status != LocationServiceStatus.Running)
		{
			Input.location.Start();
		}
	}
}
