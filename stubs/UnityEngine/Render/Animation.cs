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
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
	public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }
	public enum AnimationCullingType { AlwaysAnimate = 0, BasedOnRenderers = 1 }
	public enum AnimatorCullingMode { AlwaysAnimate = 0, CullUpdateTransforms = 1, CullCompletely = 2 }
	public enum AnimatorUpdateMode { Normal = 0, AnimatePhysics = 1, UnscaledTime = 2 }

	public sealed class AnimationEvent
	{
		public string functionName { get; set; } = "";
		public float time { get; set; }
		public float floatParameter { get; set; }
		public int intParameter { get; set; }
		public string stringParameter { get; set; } = "";
		public Object objectReferenceParameter { get; set; }
		public SendMessageOptions messageOptions { get; set; }
		public AnimationState animationState { get; set; }
		public AnimatorStateInfo animatorStateInfo { get; set; }
	}

	public sealed class AnimationClip : Object
	{
		float m_Length = 1f, m_FrameRate = 60f;
		WrapMode m_WrapMode;
		bool m_Legacy;
		List<AnimationEvent> m_Events = new List<AnimationEvent>();

		public AnimationClip() { }
		public float length { get { return m_Length; } set { m_Length = value; } }
		public float frameRate { get { return m_FrameRate; } set { m_FrameRate = value; } }
		public WrapMode wrapMode { get { return m_WrapMode; } set { m_WrapMode = value; } }
		public bool legacy { get { return m_Legacy; } set { m_Legacy = value; } }
		public bool isLooping { get { return m_WrapMode == WrapMode.Loop || m_WrapMode == WrapMode.PingPong; } }
		public bool empty { get { return false; } }
		public Bounds localBounds { get; set; }
		public AnimationEvent[] events { get { return m_Events.ToArray(); } set { m_Events = value == null ? new List<AnimationEvent>() : value.ToList(); } }
		public void AddEvent(AnimationEvent evt) { m_Events.Add(evt); }
		public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve) { }
		public void ClearCurves() { }
		public void SampleAnimation(GameObject go, float time) { }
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

		public bool IsName(string name) { int h = Animator.StringToHash(name); return h == m_FullPath || h == m_Name; }
		public bool IsTag(string tag) { return Animator.StringToHash(tag) == m_Tag; }
		public int fullPathHash { get { return m_FullPath; } }
		public int nameHash { get { return m_FullPath; } }
		public int shortNameHash { get { return m_Name; } }
		public int tagHash { get { return m_Tag; } }
		public float normalizedTime { get { return m_NormalizedTime; } }
		public float length { get { return m_Length; } }
		public float speed { get { return m_Speed; } }
		public float speedMultiplier { get { return 1f; } }
		public bool loop { get { return m_Loop; } }
	}

	public struct AnimatorClipInfo
	{
		public AnimationClip clip { get; set; }
		public float weight { get; set; }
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

		public RuntimeAnimatorController runtimeAnimatorController { get { return m_Controller; } set { m_Controller = value; } }
		public float speed { get { return m_Speed; } set { m_Speed = value; } }
		public bool applyRootMotion { get { return m_ApplyRootMotion; } set { m_ApplyRootMotion = value; } }
		public bool fireEvents { get { return m_FireEvents; } set { m_FireEvents = value; } }
		public bool keepAnimatorControllerStateOnDisable { get { return m_KeepStateOnDisable; } set { m_KeepStateOnDisable = value; } }
		public AnimatorCullingMode cullingMode { get { return m_CullingMode; } set { m_CullingMode = value; } }
		public AnimatorUpdateMode updateMode { get { return m_UpdateMode; } set { m_UpdateMode = value; } }
		public bool isInitialized { get { return gameObject != null && gameObject.activeInHierarchy; } }
		public bool hasRootMotion { get { return false; } }
		public bool isHuman { get { return false; } }
		public int layerCount { get { return 1; } }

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
		public int GetInteger(string name) { return m_Ints.Get(Key(name)); }
		public int GetInteger(int id) { return m_Ints.Get(Key(id)); }
		public bool IsParameterControlledByCurve(string name) { return false; }

		public float GetLayerWeight(int layerIndex) { return m_LayerWeights.Get(Key(layerIndex), layerIndex == 0 ? 1f : 0f); }
		public void SetLayerWeight(int layerIndex, float weight) { m_LayerWeights.Set(Key(layerIndex), weight); }
		public string GetLayerName(int layerIndex) { return layerIndex == 0 ? "Base Layer" : ""; }
		public int GetLayerIndex(string layerName) { return layerName == "Base Layer" ? 0 : -1; }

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
		public void CrossFadeInFixedTime(string stateName, float transitionDuration) { Play(stateName); }
		public void Rebind() { m_StateName = ""; m_StateStart = Time.time; }
		public void Update(float deltaTime) { }
		public bool HasState(int layerIndex, int stateID) { return true; }

		float StateLength
		{
			get
			{
				var clips = m_Controller == null ? null : m_Controller.animationClips;
				var clip = clips == null ? null : clips.FirstOrDefault(c => c != null && c.name == m_StateName);
				return clip != null ? clip.length : 1f;
			}
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			float length = StateLength;
			int shortHash = m_StateName.StartsWith("#") && int.TryParse(m_StateName.Substring(1), out var h) ? h : StringToHash(m_StateName);
			int fullHash = m_StateName.StartsWith("#") ? shortHash : StringToHash("Base Layer." + m_StateName);
			return new AnimatorStateInfo(fullHash, shortHash, 0, length > 0f ? (Time.time - m_StateStart) * m_Speed / length : 0f, length, m_Speed, false);
		}
		public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(); }
		public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
		{
			var clips = m_Controller == null ? null : m_Controller.animationClips;
			var clip = clips == null ? null : clips.FirstOrDefault(c => c != null && c.name == m_StateName);
			return clip == null ? new AnimatorClipInfo[0] : new[] { new AnimatorClipInfo { clip = clip, weight = 1f } };
		}
		public bool IsInTransition(int layerIndex) { return false; }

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
		public float weight { get; set; } = 1f;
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
		public bool playAutomatically { get { return m_PlayAutomatically; } set { m_PlayAutomatically = value; } }
		public WrapMode wrapMode { get { return m_WrapMode; } set { m_WrapMode = value; } }
		public bool animatePhysics { get { return m_AnimatePhysics; } set { m_AnimatePhysics = value; } }
		public AnimationCullingType cullingType { get { return m_CullingType; } set { m_CullingType = value; } }
		public Bounds localBounds { get; set; }

		public AnimationState this[string name] { get { return State(name); } }
		AnimationState State(string name)
		{
			var s = m_States.FirstOrDefault(x => x.name == name);
			if (s == null && m_Clip != null && m_Clip.name == name) m_States.Add(s = new AnimationState { name = name, clip = m_Clip, wrapMode = m_WrapMode });
			return s;
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			m_States.RemoveAll(s => s.name == newName);
			m_States.Add(new AnimationState { name = newName, clip = clip, wrapMode = m_WrapMode });
		}
		public void RemoveClip(string clipName) { m_States.RemoveAll(s => s.name == clipName); }
		public void RemoveClip(AnimationClip clip) { m_States.RemoveAll(s => s.clip == clip); }
		public int GetClipCount() { return m_States.Count; }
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
		public bool IsPlaying(string name) { return CurrentName == name && Running(name); }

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
		public AnimationState PlayQueued(string animation, QueueMode queue = QueueMode.CompleteOthers) { Play(animation); return State(animation); }
		public AnimationState CrossFadeQueued(string animation, float fadeLength = 0.3f, QueueMode queue = QueueMode.CompleteOthers) { return PlayQueued(animation, queue); }
		public void Stop() { m_Playing = null; m_Stopped = true; }
		public void Stop(string name) { if (CurrentName == name) Stop(); }
		public void Rewind() { m_PlayStart = Time.time; }
		public void Rewind(string name) { if (CurrentName == name) m_PlayStart = Time.time; }
		public void Sample() { }

		public IEnumerator<AnimationState> GetEnumerator() { if (m_Clip != null) State(m_Clip.name); return m_States.ToList().GetEnumerator(); }
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}
}
