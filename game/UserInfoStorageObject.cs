using Brasarix;
using System;

//this is the object as it is stored to disk
public class UserInfoStorageObject
{
	public float latitude;
	public float longitude;

	public float musicVol;
	public float sfxVol;

    public EngagementManager.EngagementManagerStorageObject inbox;
    
    /// <summary>
    /// One decimal place keeps roughly 11 km of precision; 51.5074 is stored as 51.5.
    /// </summary>
    int DECIMAL_POINTS_FOR_LAT_LONG = 1;

	public void FillData()
	{
		latitude = LocationServicesBehaviour.Instance.Latitude;
		longitude = LocationServicesBehaviour.Instance.Longitude;

        //rounding avoids some weird numbers that cause exponents i.e. 3.235352345E-05 that break storage
        latitude = (float)Math.Round(latitude, DECIMAL_POINTS_FOR_LAT_LONG);
        longitude = (float)Math.Round(longitude, DECIMAL_POINTS_FOR_LAT_LONG);

		musicVol = AudioManager.Instance().musicVol;
		sfxVol = AudioManager.Instance().sfxVol;

        // Requires the engagement manager instance to exist when saving.
        inbox = EngagementManager.Instance.ToStorageObject();
    }

    public string ToStorageString()
    {
		return LitJson.JsonMapper.ToJson(this);
    }
}
