/*
 * A serializable helper that reports whether the user has enabled device location services, and
 * whether the native bridge says the fine location permission is granted.
 */
using UnityEngine;

[System.Serializable]
public class LocationEnableByUser
{
    public bool Enabled()
    {
        return Input.location.isEnabledByUser;
    }
    public bool PermissionGranted
    {
        get { return SelvavikNative.PermissionGranted(SelvavikNative.AndroidPermission.ACCESS_FINE_LOCATION); }
    }
}
