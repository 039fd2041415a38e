// Stand-in for UnityEngine.AudioClip, AudioSource and UnityEngine.Audio's AudioMixer,
// AudioMixerGroup and AudioMixerSnapshot: no sound is made, but a source's playback clock is real:
// a played clip plays for its length in game time, or for ever while looping. A clip (always an
// art placeholder) lasts 1 s. A mixer makes the groups and snapshots asked for by name;
// transitions change nothing. Playback, like in the engine, is not copied by Instantiate; the
// settings are.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Audio;

namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		AudioClip() { }

		public float length { get { return 1f; } }
	}

	public sealed class AudioSource : Behaviour
	{
		AudioClip m_Clip;
		AudioMixerGroup m_Output;
		float m_Volume = 1f, m_SpatialBlend;
		bool m_Loop, m_PlayOnAwake;
		int m_Priority;

		// playback (not copied, as in the engine)
		[NonSerialized] bool m_Playing;
		[NonSerialized] float m_Start;

		public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
		public AudioMixerGroup outputAudioMixerGroup { get { return m_Output; } set { m_Output = value; } }
		public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }
		public bool loop { get { return m_Loop; } set { m_Loop = value; } }
		public float spatialBlend { get { return m_SpatialBlend; } set { m_SpatialBlend = value; } }
		public bool playOnAwake { get { return m_PlayOnAwake; } set { m_PlayOnAwake = value; } }
		public int priority { get { return m_Priority; } set { m_Priority = value; } }

		public bool isPlaying { get { return m_Playing && m_Clip != null && (m_Loop || Time.time < m_Start + m_Clip.length); } }

		public void Play() { m_Playing = true; m_Start = Time.time; }
		public void Stop() { m_Playing = false; }
	}
}

namespace UnityEngine.Audio
{
	public class AudioMixer : Object
	{
		List<AudioMixerGroup> m_Groups = new List<AudioMixerGroup>();
		List<AudioMixerSnapshot> m_Snapshots = new List<AudioMixerSnapshot>();

		protected AudioMixer() { }

		// Groups and snapshots come from the mixer asset in the engine; here the names asked for make them.
		public AudioMixerGroup[] FindMatchingGroups(string subPath)
		{
			var path = subPath ?? "";
			var found = m_Groups.Where(g => g.name.EndsWith(path, StringComparison.Ordinal) || g.name.Contains(path + "/")).ToArray();
			if (found.Length > 0) return found;
			var group = new AudioMixerGroup { name = path.Length == 0 ? "Master" : path };
			m_Groups.Add(group);
			return new[] { group };
		}
		public AudioMixerSnapshot FindSnapshot(string name)
		{
			var s = m_Snapshots.FirstOrDefault(x => x.name == name);
			if (s == null) m_Snapshots.Add(s = new AudioMixerSnapshot { name = name });
			return s;
		}
	}

	public class AudioMixerGroup : Object
	{
		internal AudioMixerGroup() { }
	}

	public class AudioMixerSnapshot : Object
	{
		internal AudioMixerSnapshot() { }
		public void TransitionTo(float timeToReach) { }
	}
}
