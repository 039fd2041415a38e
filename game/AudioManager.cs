using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

// Plays the game's sounds by id from the AudioClipsDirectory: 2D sounds on a small pool of sources
// on this object, positional ones on a source on the target's object. The scene's one AudioManager,
// made from the Resources prefab "AudioManager" when the scene has none.
public partial class AudioManager : MonoBehaviour
{
	public enum MixerGroupType
	{
		Ui,
		Sfx,
		Fermions,
		Proximity
	}

	public AudioClipsDirectory clipsDirectory;
	public AudioMixer mainMixer;
	public int sourcePoolSize = 8;
	public float fadeOutTime = 1f;
	public float musicTransitionTime = 2f;

	public float musicVol = 1f;
	public float sfxVol = 1f;

	// The groups of mainMixer, found by name on Awake.
	public AudioMixerGroup uiMixerGrp;
	public AudioMixerGroup sfxMixerGrp;
	public AudioMixerGroup fermionsMixerGrp;
	public AudioMixerGroup proximityMixerGrp;

	private static AudioManager mInstance;

	private Dictionary<string, AudioClipsDirectory.ClipResource> clips = new Dictionary<string, AudioClipsDirectory.ClipResource>();
	private AudioClipsDirectory.ClipResource missingResource;
	private List<AudioSource> sourcePool = new List<AudioSource>();
	private int nextPoolSource;

	public static AudioManager Instance()
	{
		if (mInstance == null)
		{
			mInstance = FindObjectOfType<AudioManager>();
			if (mInstance == null)
			{
				mInstance = ((GameObject)Instantiate(Resources.Load("AudioManager"))).GetComponent<AudioManager>();
			}
		}
		return mInstance;
	}

	void Awake()
	{
		foreach (var resource in clipsDirectory.audioClips)
		{
			clips[resource.id] = resource;
		}
		missingResource = new AudioClipsDirectory.ClipResource { id = "missingaudio", clipList = new List<AudioClip> { clipsDirectory.missingaudio } };

		uiMixerGrp = mainMixer.FindMatchingGroups("Ui")[0];
		sfxMixerGrp = mainMixer.FindMatchingGroups("Sfx")[0];
		fermionsMixerGrp = mainMixer.FindMatchingGroups("Fermions")[0];
		proximityMixerGrp = mainMixer.FindMatchingGroups("Proximity")[0];

		for (int i = 0; i < sourcePoolSize; i++)
		{
			var source = gameObject.AddComponent<AudioSource>();
			source.playOnAwake = false;
			sourcePool.Add(source);
		}
	}

	private AudioMixerGroup GetMixerGroup(MixerGroupType type)
	{
		switch (type)
		{
			case MixerGroupType.Sfx: return sfxMixerGrp;
			case MixerGroupType.Fermions: return fermionsMixerGrp;
			case MixerGroupType.Proximity: return proximityMixerGrp;
			default: return uiMixerGrp;
		}
	}

	/// <summary>
	/// Plays the clip of that id, unpositioned, on a free source of the pool; when every source is
	/// busy they are taken over in turn. variant -1 picks a random variant.
	/// </summary>
	public void Play2DAudioOnSourcePool(string id, int variant = -1, MixerGroupType mixerGroup = MixerGroupType.Ui)
	{
		Play(GetPoolSource(), FindClipResource(id), variant, GetMixerGroup(mixerGroup));
	}

	/// <summary>A one-off positional sound: a source at the location, removed when the clip ends.</summary>
	public void PlayAudioAtLocation(Vector3 location, string id, int variant)
	{
		var go = new GameObject("Audio " + id);
		go.transform.position = location;
		var source = CreateAudioSourceOnObject(go);
		Play(source, FindClipResource(id), variant, sfxMixerGrp);
		Destroy(go, source.clip.length);
	}

	/// <summary>Gives the object the positional source that its sounds play on.</summary>
	public AudioSource CreateAudioSourceOnObject(GameObject target)
	{
		var source = target.AddComponent<AudioSource>();
		source.playOnAwake = false;
		source.spatialBlend = 1f;
		source.outputAudioMixerGroup = proximityMixerGrp;
		return source;
	}

	/// <summary>Stands in for a sound not made yet: logs why and plays the missingaudio clip.</summary>
	public void MissingAudio(string message)
	{
		Debug.LogWarning("Missing audio: " + message);
		Play(GetPoolSource(), missingResource, -1, sfxMixerGrp);
	}

	private AudioClipsDirectory.ClipResource FindClipResource(string id)
	{
		AudioClipsDirectory.ClipResource resource;
		if (clips.TryGetValue(id, out resource))
		{
			return resource;
		}
		Debug.LogWarning("Missing audio: no clip with id " + id);
		return missingResource;
	}

	private AudioSource GetPoolSource()
	{
		foreach (var source in sourcePool)
		{
			if (!source.isPlaying)
			{
				return source;
			}
		}
		nextPoolSource = (nextPoolSource + 1) % sourcePool.Count;
		return sourcePool[nextPoolSource];
	}

	private void Play(AudioSource source, AudioClipsDirectory.ClipResource resource, int variant, AudioMixerGroup mixerGroup)
	{
		source.Stop();
		source.clip = resource.GetClip(variant);
		source.loop = resource.loop;
		source.priority = (int)resource.priority;
		source.outputAudioMixerGroup = mixerGroup;
		source.volume = sfxVol;
		source.Play();
	}
}
