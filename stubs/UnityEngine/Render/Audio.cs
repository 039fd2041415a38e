// Stand-in for UnityEngine.AudioClip, AudioSource, AudioListener and UnityEngine.Audio's AudioMixer,
// AudioMixerGroup and AudioMixerSnapshot: no sound is made, but a source's playback clock is real:
// a played clip plays for its length (over the pitch) in game time, or for ever while looping.
// An art placeholder clip lasts 1 s. Mixer parameters are kept by name. Playback, like in the
// engine, is not copied by Instantiate; the settings are.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Audio;

namespace UnityEngine
{
	public enum AudioRolloffMode { Linear = 1, Custom = 2 }
	public enum AudioVelocityUpdateMode { Auto = 0, Fixed = 1}
	public enum AudioClipLoadType { DecompressOnLoad = 0}

	public sealed class AudioClip : Object
	{
		int m_Samples = 44100, m_Channels = 1, m_Frequency = 44100;
		bool m_PreloadAudioData = true;
		AudioClipLoadType m_LoadType = AudioClipLoadType.DecompressOnLoad;
		float[] m_Data;

		AudioClip() { }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, m_Samples = lengthSamples, m_Channels = channels, m_Frequency = frequency };
		}

		public float length { get { return m_Frequency > 0 ? (float)m_Samples / m_Frequency : 0f; } }
		public int channels { get { return m_Channels; } }
		public int frequency { get { return m_Frequency; } }
		public bool GetData(float[] data, int offsetSamples)
		{
			if (m_Data == null) { Array.Clear(data, 0, data.Length); return true; }
			for (int i = 0; i < data.Length; i++) { int j = offsetSamples * m_Channels + i; data[i] = j < m_Data.Length ? m_Data[j] : 0f; }
			return true;
		}
	}

	public sealed class AudioSource : Behaviour
	{
		AudioClip m_Clip;
		AudioMixerGroup m_Output;
		float m_Volume = 1f, m_Pitch = 1f, m_SpatialBlend, m_MinDistance = 1f, m_MaxDistance = 500f, m_PanStereo, m_DopplerLevel = 1f, m_Spread, m_ReverbZoneMix = 1f;
		bool m_Loop, m_Mute, m_PlayOnAwake = true, m_BypassEffects, m_BypassListenerEffects, m_BypassReverbZones, m_IgnoreListenerVolume, m_IgnoreListenerPause, m_Spatialize;
		int m_Priority = 128;
		AudioRolloffMode m_RolloffMode;
		AudioVelocityUpdateMode m_VelocityUpdateMode;

		// playback (not copied, as in the engine)
		[NonSerialized] bool m_Playing, m_Paused;
		[NonSerialized] float m_Start, m_PauseTime, m_OneShotUntil = float.NegativeInfinity;

		public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
		public AudioMixerGroup outputAudioMixerGroup { get { return m_Output; } set { m_Output = value; } }
		public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }
		public float pitch { get { return m_Pitch; } set { m_Pitch = Mathf.Clamp(value, -3f, 3f); } }
		public bool loop { get { return m_Loop; } set { m_Loop = value; } }
		public float spatialBlend { get { return m_SpatialBlend; } set { m_SpatialBlend = Mathf.Clamp01(value); } }
		public bool playOnAwake { get { return m_PlayOnAwake; } set { m_PlayOnAwake = value; } }
		public int priority { get { return m_Priority; } set { m_Priority = Mathf.Clamp(value, 0, 256); } }
		public float maxDistance { get { return m_MaxDistance; } set { m_MaxDistance = Mathf.Max(value, m_MinDistance); } }
		public float spread { get { return m_Spread; } set { m_Spread = value; } }

		float Now { get { return m_Paused ? m_PauseTime : Time.time; } }
		float Rate { get { return Mathf.Max(Mathf.Abs(m_Pitch), 0.0001f); } }
		float ClipLength { get { return m_Clip == null ? 0f : m_Clip.length; } }
		bool MainPlaying { get { return m_Playing && m_Clip != null && (m_Loop || Now < m_Start + ClipLength / Rate); } }

		public bool isPlaying { get { return !m_Paused && (MainPlaying || Time.time < m_OneShotUntil); } }
		public float time
		{
			get
			{
				if (!MainPlaying) return 0f;
				float t = Mathf.Max(Now - m_Start, 0f) * Rate, len = ClipLength;
				return m_Loop && len > 0f ? t % len : Mathf.Min(t, len);
			}
			set { m_Start = Now - value / Rate; }
		}

		public void Play() { PlayDelayed(0f); }
		public void Play(ulong delay) { PlayDelayed(delay / 44100f); }
		public void PlayDelayed(float delay) { m_Playing = true; m_Paused = false; m_Start = Time.time + Mathf.Max(delay, 0f); }
		public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }
		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			if (clip == null) return;
			m_OneShotUntil = Mathf.Max(m_OneShotUntil, Time.time + clip.length / Rate);
		}
		public void Stop() { m_Playing = false; m_Paused = false; m_OneShotUntil = float.NegativeInfinity; }
		public void Pause() { if (!m_Paused) { m_Paused = true; m_PauseTime = Time.time; } }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { PlayClipAtPoint(clip, position, 1f); }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
		{
			if (clip == null) return;
			var go = new GameObject("One shot audio");
			go.transform.position = position;
			var s = go.AddComponent<AudioSource>();
			s.clip = clip; s.spatialBlend = 1f; s.volume = volume;
			s.Play();
			Object.Destroy(go, clip.length * (Time.timeScale < 0.01f ? 0.01f : Time.timeScale));
		}
	}



}

namespace UnityEngine.Audio
{
	public enum AudioMixerUpdateMode { Normal = 0, UnscaledTime = 1 }

	public class AudioMixer : Object
	{
		PropertyBag<float> m_Params = new PropertyBag<float>();
		List<AudioMixerGroup> m_Groups = new List<AudioMixerGroup>();
		List<AudioMixerSnapshot> m_Snapshots = new List<AudioMixerSnapshot>();
		AudioMixerGroup m_Output;
		AudioMixerUpdateMode m_UpdateMode;
		internal AudioMixerSnapshot m_Current;

		protected AudioMixer() { }

		public AudioMixerGroup outputAudioMixerGroup { get { return m_Output; } set { m_Output = value; } }
		public AudioMixerUpdateMode updateMode { get { return m_UpdateMode; } set { m_UpdateMode = value; } }
		// The snapshot last transitioned to (the stand-in's record of the mix; the engine has no such getter).

		public bool SetFloat(string name, float value) { m_Params.Set(name, value); return true; }
		public bool GetFloat(string name, out float value) { return m_Params.TryGet(name, out value); }

		// Groups and snapshots come from the mixer asset in the engine; here the names asked for make them.
		public AudioMixerGroup[] FindMatchingGroups(string subPath)
		{
			var path = subPath ?? "";
			var found = m_Groups.Where(g => g.name.EndsWith(path, StringComparison.Ordinal) || g.name.Contains(path + "/")).ToArray();
			if (found.Length > 0) return found;
			var group = new AudioMixerGroup { name = path.Length == 0 ? "Master" : path, m_Mixer = this };
			m_Groups.Add(group);
			return new[] { group };
		}
		public AudioMixerSnapshot FindSnapshot(string name)
		{
			var s = m_Snapshots.FirstOrDefault(x => x.name == name);
			if (s == null) m_Snapshots.Add(s = new AudioMixerSnapshot { name = name, m_Mixer = this });
			return s;
		}
	}

	public class AudioMixerGroup : Object
	{
		internal AudioMixer m_Mixer;
		internal AudioMixerGroup() { }
	}

	public class AudioMixerSnapshot : Object
	{
		internal AudioMixer m_Mixer;
		internal AudioMixerSnapshot() { }
		public void TransitionTo(float timeToReach) { if (m_Mixer != null) m_Mixer.m_Current = this; }
	}
}
