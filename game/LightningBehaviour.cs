using UnityEngine;
using System.Collections;

// Add this to any game objects capable of making thunderclaps during weather
public class LightningBehaviour : MonoBehaviour {

	public AudioClip strikeClip;
	public float lightningDuration = 1.0f;

	void Start ()
	{
		StartCoroutine("Zap");
	}

	void Update ()
	{

	}

	// Wait for the lightning to finish, then play the thunder and remove the strike
    IEnumerator Zap()
	{
		// Thunder follows the strike by lightningDuration seconds.
		yield return new WaitForSeconds(lightningDuration);
		AudioManager.Instance().Play2DAudioOnSourcePool("THUNDER_TRACK", -1, AudioManager.MixerGroupType.Sfx);
		// The sound is started before the strike object is removed.
		Destroy(gameObject);
    }
}
