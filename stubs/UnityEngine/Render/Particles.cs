// Stand-in for UnityEngine.ParticleSystem (with its MinMaxCurve/MinMaxGradient values and the main,
// emission and shape modules, which write through to the system as in the engine) and
// ParticleSystemRenderer: no particle is simulated or drawn, but the playback clock is real: a
// system plays for its duration (forever when looping), its particles outlive the emission by
// startLifetime, and IsAlive/isPlaying/isStopped follow from that in game time. A system with
// playOnAwake plays from the moment it came to be. Playback, like in the engine, is not copied by
// Instantiate; the settings are.
using System;
using System.Linq;

namespace UnityEngine
{
	public enum ParticleSystemSimulationSpace { Local = 0, World = 1, Custom = 2 }
	public enum ParticleSystemStopBehavior { StopEmittingAndClear = 0, StopEmitting = 1 }
	public enum ParticleSystemScalingMode { Local = 1}
	public enum ParticleSystemCurveMode { Constant = 0, Curve = 1, TwoCurves = 2, TwoConstants = 3 }
	public enum ParticleSystemGradientMode { Color = 0, TwoColors = 2}
	public enum ParticleSystemShapeType { Cone = 4, Box = 5, Mesh = 6, Circle = 10, MeshRenderer = 13, SkinnedMeshRenderer = 14 }

	public sealed class ParticleSystem : Component
	{
		[Serializable]
		public struct MinMaxCurve
		{
			ParticleSystemCurveMode m_Mode;
			float m_ConstantMin, m_ConstantMax, m_Multiplier;
			AnimationCurve m_CurveMin, m_CurveMax;

			public MinMaxCurve(float constant) { m_Mode = ParticleSystemCurveMode.Constant; m_ConstantMin = m_ConstantMax = constant; m_Multiplier = 1f; m_CurveMin = m_CurveMax = null; }
			public MinMaxCurve(float min, float max) { m_Mode = ParticleSystemCurveMode.TwoConstants; m_ConstantMin = min; m_ConstantMax = max; m_Multiplier = 1f; m_CurveMin = m_CurveMax = null; }
			public MinMaxCurve(float multiplier, AnimationCurve curve) { m_Mode = ParticleSystemCurveMode.Curve; m_ConstantMin = m_ConstantMax = 0f; m_Multiplier = multiplier; m_CurveMin = null; m_CurveMax = curve; }
			public MinMaxCurve(float multiplier, AnimationCurve min, AnimationCurve max) { m_Mode = ParticleSystemCurveMode.TwoCurves; m_ConstantMin = m_ConstantMax = 0f; m_Multiplier = multiplier; m_CurveMin = min; m_CurveMax = max; }

			public ParticleSystemCurveMode mode { get { return m_Mode; } set { m_Mode = value; } }
			public float constant { get { return m_ConstantMax; } set { m_ConstantMax = value; } }
			public AnimationCurve curve { get { return m_CurveMax; } set { m_CurveMax = value; } }

			public float Evaluate(float time) { return Evaluate(time, 1f); }
			public float Evaluate(float time, float lerpFactor)
			{
				switch (m_Mode)
				{
					case ParticleSystemCurveMode.TwoConstants: return Mathf.Lerp(m_ConstantMin, m_ConstantMax, lerpFactor);
					case ParticleSystemCurveMode.Curve: return m_CurveMax == null ? 0f : m_CurveMax.Evaluate(time) * m_Multiplier;
					case ParticleSystemCurveMode.TwoCurves: return Mathf.Lerp(m_CurveMin == null ? 0f : m_CurveMin.Evaluate(time), m_CurveMax == null ? 0f : m_CurveMax.Evaluate(time), lerpFactor) * m_Multiplier;
					default: return m_ConstantMax;
				}
			}
			// The largest value the curve takes, which bounds how long a particle lives.
			internal float Max
			{
				get
				{
					switch (m_Mode)
					{
						case ParticleSystemCurveMode.TwoConstants: return Mathf.Max(m_ConstantMin, m_ConstantMax);
						case ParticleSystemCurveMode.Curve: return m_CurveMax == null || m_CurveMax.length == 0 ? 0f : m_CurveMax.keys.Max(k => k.value) * m_Multiplier;
						case ParticleSystemCurveMode.TwoCurves: return Mathf.Max(m_CurveMin == null || m_CurveMin.length == 0 ? 0f : m_CurveMin.keys.Max(k => k.value), m_CurveMax == null || m_CurveMax.length == 0 ? 0f : m_CurveMax.keys.Max(k => k.value)) * m_Multiplier;
						default: return m_ConstantMax;
					}
				}
			}
			public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
		}

		[Serializable]
		public struct MinMaxGradient
		{
			ParticleSystemGradientMode m_Mode;
			Color m_ColorMin, m_ColorMax;

			public MinMaxGradient(Color color) { m_Mode = ParticleSystemGradientMode.Color; m_ColorMin = m_ColorMax = color; }
			public MinMaxGradient(Color min, Color max) { m_Mode = ParticleSystemGradientMode.TwoColors; m_ColorMin = min; m_ColorMax = max; }

			public ParticleSystemGradientMode mode { get { return m_Mode; } set { m_Mode = value; } }
			public Color color { get { return m_ColorMax; } set { m_ColorMax = value; } }
			public Color Evaluate(float time) { return Evaluate(time, 1f); }
			public Color Evaluate(float time, float lerpFactor) { return m_Mode == ParticleSystemGradientMode.TwoColors ? Color.Lerp(m_ColorMin, m_ColorMax, lerpFactor) : m_ColorMax; }
			public static implicit operator MinMaxGradient(Color color) { return new MinMaxGradient(color); }
		}

		public struct Burst
		{
			public float time { get; set; }
			public short minCount { get; set; }
			public short maxCount { get; set; }
			public Burst(float time, short count) { this.time = time; minCount = maxCount = count; }
			public Burst(float time, short minCount, short maxCount) { this.time = time; this.minCount = minCount; this.maxCount = maxCount; }
		}

		public struct MainModule
		{
			readonly ParticleSystem ps;
			internal MainModule(ParticleSystem ps) { this.ps = ps; }
			public float duration { get { return ps.m_Duration; } set { ps.m_Duration = value; } }
			public bool loop { get { return ps.m_Loop; } set { ps.m_Loop = value; } }
			public bool playOnAwake { get { return ps.m_PlayOnAwake; } set { ps.m_PlayOnAwake = value; } }
			public MinMaxCurve startSpeed { get { return ps.m_StartSpeed; } set { ps.m_StartSpeed = value; } }
			public MinMaxGradient startColor { get { return ps.m_StartColor; } set { ps.m_StartColor = value; } }
		}

		public struct EmissionModule
		{
			readonly ParticleSystem ps;
			internal EmissionModule(ParticleSystem ps) { this.ps = ps; }
			public bool enabled { get { return ps.m_EmissionEnabled; } set { ps.m_EmissionEnabled = value; } }
			public MinMaxCurve rate { get { return ps.m_RateOverTime; } set { ps.m_RateOverTime = value; } }
		}

		public struct ShapeModule
		{
			readonly ParticleSystem ps;
			internal ShapeModule(ParticleSystem ps) { this.ps = ps; }
			public bool enabled { get { return ps.m_ShapeEnabled; } set { ps.m_ShapeEnabled = value; } }
			public float radius { get { return ps.m_ShapeRadius; } set { ps.m_ShapeRadius = value; } }
			public float angle { get { return ps.m_ShapeAngle; } set { ps.m_ShapeAngle = value; } }
			public float length { get { return ps.m_ShapeLength; } set { ps.m_ShapeLength = value; } }
			public Vector3 box { get { return ps.m_ShapeBox; } set { ps.m_ShapeBox = value; } }
			public Mesh mesh { get { return ps.m_ShapeMesh; } set { ps.m_ShapeMesh = value; } }
		}

		// settings (copied by Instantiate)
		float m_Duration = 5f, m_SimulationSpeed = 1f, m_ShapeRadius = 1f, m_ShapeAngle = 25f, m_ShapeArc = 360f, m_ShapeLength = 5f, m_ShapeRandomDirection;
		bool m_Loop = true, m_Prewarm, m_PlayOnAwake = true, m_EmissionEnabled = true, m_ShapeEnabled = true, m_UseAutoRandomSeed = true;
		MinMaxCurve m_StartDelay = 0f, m_StartLifetime = 5f, m_StartSpeed = 5f, m_StartSize = 1f, m_StartRotation = 0f, m_GravityModifier = 0f;
		MinMaxCurve m_RateOverTime = 10f, m_RateOverDistance = 0f;
		MinMaxGradient m_StartColor = Color.white;
		ParticleSystemSimulationSpace m_SimulationSpace;
		ParticleSystemScalingMode m_ScalingMode = ParticleSystemScalingMode.Local;
		ParticleSystemShapeType m_ShapeType = ParticleSystemShapeType.Cone;
		Vector3 m_ShapeBox = Vector3.one;
		Mesh m_ShapeMesh;
		Transform m_CustomSpace;
		Burst[] m_Bursts = new Burst[0];
		int m_MaxParticles = 1000;
		uint m_RandomSeed;

		// playback (not copied, as in the engine)
		[NonSerialized] readonly float m_AwakeTime = Time.time;
		[NonSerialized] bool m_Controlled, m_Playing, m_Paused;
		[NonSerialized] float m_PlayStart, m_PauseTime, m_StopTime = float.PositiveInfinity, m_ParticlesUntil = float.NegativeInfinity;

		public MainModule main { get { return new MainModule(this); } }

		// the engine's older properties
		public Color startColor { get { return m_StartColor.color; } set { m_StartColor = value; } }
		public float startSpeed { get { return m_StartSpeed.constant; } set { m_StartSpeed = value; } }
		public float duration { get { return m_Duration; } }
		public bool loop { get { return m_Loop; } set { m_Loop = value; } }
		public bool playOnAwake { get { return m_PlayOnAwake; } set { m_PlayOnAwake = value; } }
		public uint randomSeed { get { return m_RandomSeed; } set { m_RandomSeed = value; } }

		void Sync()
		{
			if (m_Controlled) return;
			m_Controlled = true;
			if (m_PlayOnAwake) { m_Playing = true; m_PlayStart = m_AwakeTime; }
		}
		float Now { get { return m_Paused ? m_PauseTime : Time.time; } }
		float Lifetime { get { return m_StartLifetime.Max / Mathf.Max(m_SimulationSpeed, 0.0001f); } }
		float EmitEnd
		{
			get
			{
				if (!m_Playing) return float.NegativeInfinity;
				float end = m_Loop ? float.PositiveInfinity : m_PlayStart + (m_StartDelay.constant + m_Duration) / Mathf.Max(m_SimulationSpeed, 0.0001f);
				return Mathf.Min(end, m_StopTime);
			}
		}
		float ParticlesEnd { get { float e = EmitEnd; return Mathf.Max(m_ParticlesUntil, float.IsNegativeInfinity(e) ? e : e + Lifetime); } }

		// Stop ends playing at once (its particles stay alive); a finished one-shot plays until its last particle dies.
		public bool isPlaying { get { Sync(); return m_Playing && !m_Paused && float.IsPositiveInfinity(m_StopTime) && Now < ParticlesEnd; } }
		public float time
		{
			get { Sync(); if (!m_Playing) return 0f; float t = (Now - m_PlayStart) * m_SimulationSpeed; return m_Loop && m_Duration > 0f ? t % m_Duration : Mathf.Min(t, m_Duration); }
			set { Sync(); m_PlayStart = Now - value / Mathf.Max(m_SimulationSpeed, 0.0001f); }
		}

		ParticleSystem[] Family(bool withChildren) { return withChildren && gameObject != null ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this }; }

		public void Play() { Play(true); }
		public void Play(bool withChildren)
		{
			foreach (var ps in Family(withChildren))
			{
				ps.Sync();
				if (ps.m_Paused) { ps.m_PlayStart += Time.time - ps.m_PauseTime; ps.m_StopTime += Time.time - ps.m_PauseTime; ps.m_Paused = false; }
				if (ps.m_Playing && Time.time < ps.EmitEnd) continue;
				ps.m_ParticlesUntil = Mathf.Max(ps.m_ParticlesUntil, ps.ParticlesEnd);
				ps.m_Playing = true; ps.m_PlayStart = Time.time; ps.m_StopTime = float.PositiveInfinity;
			}
		}
		public void Stop() { Stop(true, ParticleSystemStopBehavior.StopEmitting); }
		public void Stop(bool withChildren) { Stop(withChildren, ParticleSystemStopBehavior.StopEmitting); }
		public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior)
		{
			foreach (var ps in Family(withChildren))
			{
				ps.Sync();
				if (ps.m_Paused) { ps.m_Paused = false; ps.m_PlayStart += Time.time - ps.m_PauseTime; }
				if (ps.m_Playing) ps.m_StopTime = Mathf.Min(ps.m_StopTime, Time.time);
				if (stopBehavior == ParticleSystemStopBehavior.StopEmittingAndClear) { ps.m_Playing = false; ps.m_ParticlesUntil = float.NegativeInfinity; }
			}
		}
		public void Pause() { Pause(true); }
		public void Pause(bool withChildren)
		{
			foreach (var ps in Family(withChildren)) { ps.Sync(); if (!ps.m_Paused) { ps.m_Paused = true; ps.m_PauseTime = Time.time; } }
		}
		public void Clear() { Clear(true); }
		public void Clear(bool withChildren)
		{
			foreach (var ps in Family(withChildren))
			{
				ps.Sync();
				ps.m_ParticlesUntil = float.NegativeInfinity;
				if (ps.m_Playing && !(ps.Now < ps.EmitEnd)) ps.m_Playing = false;
			}
		}
		public void Simulate(float t) { Simulate(t, true, true); }
		public void Simulate(float t, bool withChildren) { Simulate(t, withChildren, true); }
		public void Simulate(float t, bool withChildren, bool restart)
		{
			foreach (var ps in Family(withChildren))
			{
				ps.Sync();
				ps.m_Playing = true; ps.m_StopTime = float.PositiveInfinity;
				ps.m_PlayStart = (restart ? Time.time : ps.m_PlayStart) - t / Mathf.Max(ps.m_SimulationSpeed, 0.0001f);
				ps.m_Paused = true; ps.m_PauseTime = Time.time;
			}
		}
		public bool IsAlive() { return IsAlive(true); }
		public bool IsAlive(bool withChildren) { return Family(withChildren).Any(ps => { ps.Sync(); return ps.Now < ps.ParticlesEnd; }); }
	}

}
