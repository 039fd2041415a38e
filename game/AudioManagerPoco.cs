using UnityEngine;
using UnityEngine.Audio;

// The AudioManager's sounds on world objects (IPoco), on the source of the poco's GameObject; a
// poco not shown yet (no GameObject) has its sound played at its position.
public partial class AudioManager
{
	public void PlayAudioOnPoco(IPoco poco, string id, int variant, AudioMixerGroup mixerGroup)
	{
		if (poco.GameObject == null)
		{
			PlayAudioAtLocation(poco.Position, id, variant);
			return;
		}
		var source = poco.GameObject.GetComponent<AudioSource>();
		if (source == null)
		{
			source = CreateAudioSourceOnObject(poco.GameObject);
		}
		Play(source, FindClipResource(id), variant, mixerGroup);
	}

	/// <summary>Fades the poco's sound out over fadeOutTime, then stops it.</summary>
	public void StopAudioOnPoco(IPoco poco)
	{
		StartCoroutine(AudioFadeOut.FadeOut(poco.GameObject.GetComponent<AudioSource>(), fadeOutTime));
	}
}
