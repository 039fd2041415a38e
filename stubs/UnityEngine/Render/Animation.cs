// Stand-in for UnityEngine.Animator, AnimatorStateInfo, RuntimeAnimatorController, AnimationClip,
// Animation, AnimationState and AnimationEvent: animation data that holds what is set on it. The
// Animator keeps its parameters and the state last played; nothing moves and no state machine runs.
// A played clip counts as playing for its length in game time (an art placeholder clip lasts 1 s).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum PlayMode { StopSameLayer = 0}

	public sealed class AnimationClip : Object
	{
		float m_Length = 1f;
		WrapMode m_WrapMode;

		public AnimationClip() { }
		public float length { get { return m_Length; } set { m_Length = value; } }
		public WrapMode wrapMode { get { return m_WrapMode; } set { m_WrapMode = value; } }
	}

	public class RuntimeAnimatorController : Object
	{
		protected RuntimeAnimatorController() { }
	}


	public class Animator : Behaviour
	{
		PropertyBag<int> m_Ints = new PropertyBag<int>();
		PropertyBag<bool> m_Bools = new PropertyBag<bool>();
		PropertyBag<bool> m_Triggers = new PropertyBag<bool>();
		public bool isInitialized { get { return gameObject != null && gameObject.activeInHierarchy; } }

		static string Key(int id) { return id.ToString(); }
		static string Key(string name) { return StringToHash(name).ToString(); }

		public void SetTrigger(string name) { m_Triggers.Set(Key(name), true); }
		public void ResetTrigger(string name) { m_Triggers.Set(Key(name), false); }
		public void SetBool(string name, bool value) { m_Bools.Set(Key(name), value); }
		public bool GetBool(string name) { return GetBool(StringToHash(name)); }
		public bool GetBool(int id) { return m_Bools.TryGet(Key(id), out var b) ? b : m_Triggers.Get(Key(id)); }
		public void SetInteger(string name, int value) { m_Ints.Set(Key(name), value); }
		public void Update(float deltaTime) { }


		// The engine's hash of a state or parameter name: the CRC-32 of its characters.
		public static int StringToHash(string name)
		{
			uint crc = 0xFFFFFFFFu;
			foreach (byte b in System.Text.Encoding.UTF8.GetBytes(name ?? ""))
			{
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
			}
			return unchecked((int)~crc);
		}
	}

	[Serializable]
	public sealed class AnimationState
	{
		public string name { get; set; } = "";
		public AnimationClip clip { get; set; }
		public float speed { get; set; } = 1f;
		public WrapMode wrapMode { get; set; }
	}

	public sealed class Animation : Behaviour, IEnumerable<AnimationState>
	{
		AnimationClip m_Clip;
		bool m_PlayAutomatically = true, m_Stopped;
		WrapMode m_WrapMode;
		List<AnimationState> m_States = new List<AnimationState>();
		string m_Playing;
		float m_PlayStart;
		// Played automatically from the moment the component came to be, as the engine does on activation.
		[NonSerialized] float m_AwakeTime = Time.time;
		AnimationState State(string name)
		{
			var s = m_States.FirstOrDefault(x => x.name == name);
			if (s == null && m_Clip != null && m_Clip.name == name) m_States.Add(s = new AnimationState { name = name, clip = m_Clip, wrapMode = m_WrapMode });
			return s;
		}

		string CurrentName
		{
			get
			{
				if (m_Playing != null) return m_Playing;
				if (!m_Stopped && m_PlayAutomatically && m_Clip != null) { m_PlayStart = m_AwakeTime; return m_Clip.name; }
				return null;
			}
		}
		bool Running(string name)
		{
			if (name == null) return false;
			var s = State(name);
			var c = s != null ? s.clip : m_Clip;
			if (c == null) return false;
			var wrap = s != null && s.wrapMode != WrapMode.Default ? s.wrapMode : m_WrapMode != WrapMode.Default ? m_WrapMode : c.wrapMode;
			if (wrap == WrapMode.Loop || wrap == WrapMode.PingPong || wrap == WrapMode.ClampForever) return true;
			float speed = s != null && s.speed != 0f ? Mathf.Abs(s.speed) : 1f;
			return Time.time - m_PlayStart < c.length / speed;
		}
		public bool isPlaying { get { return Running(CurrentName); } }

		public bool Play() { return Play(PlayMode.StopSameLayer); }
		public bool Play(PlayMode mode) { return m_Clip != null && Play(m_Clip.name, mode); }
		public bool Play(string animation, PlayMode mode)
		{
			if (State(animation) == null) return false;
			m_Playing = animation; m_PlayStart = Time.time; m_Stopped = false;
			return true;
		}
		public void Stop() { m_Playing = null; m_Stopped = true; }

		public IEnumerator<AnimationState> GetEnumerator() { if (m_Clip != null) State(m_Clip.name); return m_States.ToList().GetEnumerator(); }
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}
}
