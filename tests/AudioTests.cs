/*
 * Plays three sounds on the AudioManager's source pool and checks each one's clip and mixer group,
 * the unknown-id warning, and that all stop within 1.1 s.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The AudioManager: named sounds from the AudioClipsDirectory on its pool of sources.</summary>
public class AudioTests : GameTest
{
	[Fact]
	public void PlayANamedSoundFindsItsClipAVariantOrTheMissingAudioFallback()
	{
		var audio = AudioManager.Instance();
		var before = audio.GetComponents<AudioSource>().Where(s => s.isPlaying).ToList();
		audio.Play2DAudioOnSourcePool("UI_CLICK_NO", -1, AudioManager.MixerGroupType.Ui);
		audio.Play2DAudioOnSourcePool("PICKUP", 1, AudioManager.MixerGroupType.Sfx);
		audio.Play2DAudioOnSourcePool("NO_SUCH_SOUND");
		var playing = audio.GetComponents<AudioSource>().Where(s => s.isPlaying).Except(before).ToList();
		// Index -1 expects the base clip, index 1 the _2 variant, and the unknown id the
		// missingaudio fallback; the call without a group expects the UI group.
		Assert.Equal(new[] { "ui_click_no", "pickup_2", "missingaudio" }, playing.Select(s => s.clip.name));
		Assert.Equal(new[] { audio.uiMixerGrp, audio.sfxMixerGrp, audio.uiMixerGrp }, playing.Select(s => s.outputAudioMixerGroup));
		Assert.Contains("Missing audio: no clip with id NO_SUCH_SOUND", Log.ToString());
		Host.Wait(1.1f);
		Assert.DoesNotContain(playing, s => s.isPlaying);
	}
}
