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

	public sealed class AudioClip : Object
	{
		int m_Samples = 44100, m_Frequency = 44100;

		AudioClip() { }

		public float length { get { return m_Frequency > 0 ? (float)m_Samples / m_Frequency : 0f; } }
	}

	public sealed class AudioSource : Behaviour
	{
		AudioClip m_Clip;
		AudioMixerGroup m_Output;
		float m_Volume = 1f, m_Pitch = 1f, m_SpatialBlend;
		bool m_Loop, m_PlayOnAwake = true;
		int m_Priority = 128;

		// playback (not copied, as in the engine)
		[NonSerialized] bool m_Playing, m_Paused;
		[NonSerialized] float m_Start, m_PauseTime, m_OneShotUntil = float.NegativeInfinity;

		public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
		public AudioMixerGroup outputAudioMixerGroup { get { return m_Output; } set { m_Output = value; } }
		public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }
		public bool loop { get { return m_Loop; } set { m_Loop = value; } }
		public float spatialBlend { get { return m_SpatialBlend; } set { m_SpatialBlend = Mathf.Clamp01(value); } }
		public bool playOnAwake { get { return m_PlayOnAwake; } set { m_PlayOnAwake = value; } }
		public int priority { get { return m_Priority; } set { m_Priority = Mathf.Clamp(value, 0, 256); } }

		float Now { get { return m_Paused ? m_PauseTime : Time.time; } }
		float Rate { get { return Mathf.Max(Mathf.Abs(m_Pitch), 0.0001f); } }
		float ClipLength { get { return m_Clip == null ? 0f : m_Clip.length; } }
		bool MainPlaying { get { return m_Playing && m_Clip != null && (m_Loop || Now < m_Start + ClipLength / Rate); } }

		public bool isPlaying { get { return !m_Paused && (MainPlaying || Time.time < m_OneShotUntil); } }

		public void Play() { PlayDelayed(0f); }
		public void PlayDelayed(float delay) { m_Playing = true; m_Paused = false; m_Start = Time.time + Mathf.Max(delay, 0f); }
		public void Stop() { m_Playing = false; m_Paused = false; m_OneShotUntil = float.NegativeInfinity; }
	}



}

namespace UnityEngine.Audio
{

	public class AudioMixer : Object
	{
		List<AudioMixerGroup> m_Groups = new List<AudioMixerGroup>();
		List<AudioMixerSnapshot> m_Snapshots = new List<AudioMixerSnapshot>();
		internal AudioMixerSnapshot m_Current;

		protected AudioMixer() { }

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
