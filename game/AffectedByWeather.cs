using UnityEngine;

// Add this to any game object that is capable of being lit by lightning during weather
public class AffectedByWeather : MonoBehaviour {

	void Start () {
		// The tag is set only in Start, so lookups by tag before then miss this object.
		gameObject.tag = WeatherManager.affectedByWeatherTag;
    }
}
