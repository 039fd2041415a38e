/*
 * Drives a prize bubble: collisions and taps call the AudioManager, tap-and-hold plays a particle
 * effect that hold-end stops, and a tap spawns the loot shooter, removes the bubble, opens the
 * main hub and queues a level save.
 */
using UnityEngine;

public class BubblePrizeBehaviour : MonoBehaviour 
{
	public AudioClip popClip;
	public AudioClip bonkClip;

	public GameObject lootShooter;

	[HideInInspector]
	public BubbleSlot.LootTypes loot;
	[HideInInspector]
	public Rarity rarity;

	public float popAudioVolume = 1.0f;

	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	}

	void OnTriggerEnter(Collider hit)
	{
	}

	void OnCollisionEnter(Collision col)
	{
		AudioManager audioManager = AudioManager.Instance();
		audioManager.MissingAudio(string.Empty);
	}

	public void HandleTapnHold()
	{
		ParticleEffect effect = GetComponent<ParticleEffect>();
		Color fairUsedColor = new Color(0.282f, 0.71f, 0.933f, 1f);
		// Roughly one hold in five (Random.value below 0.2) gets yellow particles; the rest use
		// the fixed RGB color above.
		effect.particleEffect.startColor = (Random.value < 0.2f) ? Color.yellow : fairUsedColor;
		effect.particleEffect.Play();
	}

	public void HandleTapnHoldEnd()
	{
		ParticleEffect effect = GetComponent<ParticleEffect>();
		effect.particleEffect.Stop();
	}

	public void HandleTouchTap()
	{
		AudioManager audioManager = AudioManager.Instance();
		audioManager.MissingAudio(string.Empty);

		// Instantiate the shooter that will fly upwards with the loot
		GameObject.Instantiate (lootShooter, transform.position, Quaternion.identity);

		// Destroy the PREZUL WUN!
		GameObject.Destroy(gameObject);

		// These calls still run because Destroy only takes effect at the end of the frame.
		UIManager.Instance().OpenMainHub(true);
		CoreController.Instance().QueueSaveLevel();
	}
}
