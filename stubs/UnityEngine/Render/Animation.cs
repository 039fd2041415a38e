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
	public enum AnimationCullingType { AlwaysAnimate = 0}
	public enum AnimatorCullingMode { AlwaysAnimate = 0}
	public enum AnimatorUpdateMode { Normal = 0, UnscaledTime = 2 }

	public sealed class AnimationEvent
	{
		public float time { get; set; }
	}

	public sealed class AnimationClip : Object
	{
		float m_Length = 1f, m_FrameRate = 60f;
		WrapMode m_WrapMode;
		bool m_Legacy;
		List<AnimationEvent> m_Events = new List<AnimationEvent>();

		public AnimationClip() { }
		public float length { get { return m_Length; } set { m_Length = value; } }
		public WrapMode wrapMode { get { return m_WrapMode; } set { m_WrapMode = value; } }
		public bool empty { get { return false; } }
		public Bounds localBounds { get; set; }
		public AnimationEvent[] events { get { return m_Events.ToArray(); } set { m_Events = value == null ? new List<AnimationEvent>() : value.ToList(); } }
	}

	public class RuntimeAnimatorController : Object
	{
		AnimationClip[] m_Clips = new AnimationClip[0];
		protected RuntimeAnimatorController() { }
		public AnimationClip[] animationClips { get { return m_Clips; } set { m_Clips = value ?? new AnimationClip[0]; } }
	}

	public struct AnimatorStateInfo
	{
		internal int m_FullPath, m_Name, m_Tag;
		internal float m_NormalizedTime, m_Length, m_Speed;
		internal bool m_Loop;
		internal AnimatorStateInfo(int fullPath, int name, int tag, float normalizedTime, float length, float speed, bool loop)
		{ m_FullPath = fullPath; m_Name = name; m_Tag = tag; m_NormalizedTime = normalizedTime; m_Length = length; m_Speed = speed; m_Loop = loop; }

		public float normalizedTime { get { return m_NormalizedTime; } }
		public float length { get { return m_Length; } }
		public float speed { get { return m_Speed; } }
		public bool loop { get { return m_Loop; } }
	}


	public class Animator : Behaviour
	{
		RuntimeAnimatorController m_Controller;
		float m_Speed = 1f;
		bool m_ApplyRootMotion, m_FireEvents = true, m_KeepStateOnDisable;
		AnimatorCullingMode m_CullingMode;
		AnimatorUpdateMode m_UpdateMode;
		PropertyBag<float> m_Floats = new PropertyBag<float>();
		PropertyBag<int> m_Ints = new PropertyBag<int>();
		PropertyBag<bool> m_Bools = new PropertyBag<bool>();
		PropertyBag<bool> m_Triggers = new PropertyBag<bool>();
		PropertyBag<float> m_LayerWeights = new PropertyBag<float>();
		string m_StateName = "";
		float m_StateStart;

		public float speed { get { return m_Speed; } set { m_Speed = value; } }
		public AnimatorUpdateMode updateMode { get { return m_UpdateMode; } set { m_UpdateMode = value; } }
		public bool isInitialized { get { return gameObject != null && gameObject.activeInHierarchy; } }

		static string Key(int id) { return id.ToString(); }
		static string Key(string name) { return StringToHash(name).ToString(); }

		public void SetTrigger(string name) { m_Triggers.Set(Key(name), true); }
		public void SetTrigger(int id) { m_Triggers.Set(Key(id), true); }
		public void ResetTrigger(string name) { m_Triggers.Set(Key(name), false); }
		public void ResetTrigger(int id) { m_Triggers.Set(Key(id), false); }
		public void SetBool(string name, bool value) { m_Bools.Set(Key(name), value); }
		public void SetBool(int id, bool value) { m_Bools.Set(Key(id), value); }
		public bool GetBool(string name) { return GetBool(StringToHash(name)); }
		public bool GetBool(int id) { return m_Bools.TryGet(Key(id), out var b) ? b : m_Triggers.Get(Key(id)); }
		public void SetFloat(string name, float value) { m_Floats.Set(Key(name), value); }
		public void SetFloat(int id, float value) { m_Floats.Set(Key(id), value); }
		public void SetFloat(string name, float value, float dampTime, float deltaTime) { SetFloat(name, value); }
		public void SetFloat(int id, float value, float dampTime, float deltaTime) { SetFloat(id, value); }
		public float GetFloat(string name) { return m_Floats.Get(Key(name)); }
		public float GetFloat(int id) { return m_Floats.Get(Key(id)); }
		public void SetInteger(string name, int value) { m_Ints.Set(Key(name), value); }
		public void SetInteger(int id, int value) { m_Ints.Set(Key(id), value); }


		public void Play(string stateName) { Play(stateName, -1, float.NegativeInfinity); }
		public void Play(string stateName, int layer) { Play(stateName, layer, float.NegativeInfinity); }
		public void Play(string stateName, int layer, float normalizedTime)
		{
			m_StateName = stateName ?? "";
			m_StateStart = Time.time - (float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime * StateLength);
		}
		public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity) { Play("#" + stateNameHash, layer, normalizedTime); }
		public void CrossFade(string stateName, float transitionDuration) { Play(stateName); }
		public void CrossFade(string stateName, float transitionDuration, int layer) { Play(stateName, layer); }
		public void CrossFade(string stateName, float transitionDuration, int layer, float normalizedTime) { Play(stateName, layer, normalizedTime); }
		public void Update(float deltaTime) { }

		float StateLength
		{
			get
			{
				var clips = m_Controller == null ? null : m_Controller.animationClips;
				var clip = clips == null ? null : clips.FirstOrDefault(c => c != null && c.name == m_StateName);
				return clip != null ? clip.length : 1f;
			}
		}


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
		public float time { get; set; }
		public float normalizedTime { get { return length > 0f ? time / length : 0f; } set { time = value * length; } }
		public float length { get { return clip != null ? clip.length : 0f; } }
		public bool enabled { get; set; }
		public int layer { get; set; }
		public WrapMode wrapMode { get; set; }
	}

	public sealed class Animation : Behaviour, IEnumerable<AnimationState>
	{
		AnimationClip m_Clip;
		bool m_PlayAutomatically = true, m_AnimatePhysics, m_Stopped;
		WrapMode m_WrapMode;
		AnimationCullingType m_CullingType;
		List<AnimationState> m_States = new List<AnimationState>();
		string m_Playing;
		float m_PlayStart;
		// Played automatically from the moment the component came to be, as the engine does on activation.
		[NonSerialized] float m_AwakeTime = Time.time;

		public AnimationClip clip { get { return m_Clip; } set { m_Clip = value; } }
		public WrapMode wrapMode { get { return m_WrapMode; } set { m_WrapMode = value; } }
		public Bounds localBounds { get; set; }

		public AnimationState this[string name] { get { return State(name); } }
		AnimationState State(string name)
		{
			var s = m_States.FirstOrDefault(x => x.name == name);
			if (s == null && m_Clip != null && m_Clip.name == name) m_States.Add(s = new AnimationState { name = name, clip = m_Clip, wrapMode = m_WrapMode });
			return s;
		}

		public AnimationClip GetClip(string name) { var s = State(name); return s == null ? null : s.clip; }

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
		public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }
		public bool Play(string animation, PlayMode mode)
		{
			if (State(animation) == null) return false;
			m_Playing = animation; m_PlayStart = Time.time; m_Stopped = false;
			return true;
		}
		public void CrossFade(string animation) { Play(animation); }
		public void CrossFade(string animation, float fadeLength) { Play(animation); }
		public void CrossFade(string animation, float fadeLength, PlayMode mode) { Play(animation, mode); }
		public void Blend(string animation, float targetWeight = 1f, float fadeLength = 0.3f) { }
		public void Stop() { m_Playing = null; m_Stopped = true; }
		public void Stop(string name) { if (CurrentName == name) Stop(); }

		public IEnumerator<AnimationState> GetEnumerator() { if (m_Clip != null) State(m_Clip.name); return m_States.ToList().GetEnumerator(); }
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}
}
