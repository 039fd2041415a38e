using UnityEngine;

public class WeatherMarker : MonoBehaviour {
	public float radius;
	float maxFadeTime = 0;
	public float fadeTime = -1;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(fadeTime >= 0)
		{
			if(fadeTime > maxFadeTime)
			{
				maxFadeTime = fadeTime;
			}
			// Largest fade value is the span, so radius 4, span 2, 1s left gives scale 2.
			gameObject.transform.localScale = Vector3.one * radius * (1f - fadeTime/maxFadeTime);
			fadeTime -= Time.deltaTime;
			if(fadeTime <= 0)
			{
				Destroy(gameObject);
			}
		}
	}
}
