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
	public enum ParticleSystemStopBehavior { StopEmittingAndClear = 0, StopEmitting = 1 }
	public enum ParticleSystemCurveMode { Constant = 0, Curve = 1, TwoCurves = 2, TwoConstants = 3 }
	public enum ParticleSystemGradientMode { Color = 0}

	public sealed class ParticleSystem : Component
	{
		[Serializable]
		public struct MinMaxCurve
		{
			ParticleSystemCurveMode m_Mode;
			float m_ConstantMin, m_ConstantMax, m_Multiplier;
			AnimationCurve m_CurveMin, m_CurveMax;

			public MinMaxCurve(float constant) { m_Mode = ParticleSystemCurveMode.Constant; m_ConstantMin = m_ConstantMax = constant; m_Multiplier = 1f; m_CurveMin = m_CurveMax = null; }
			public float constant { get { return m_ConstantMax; } set { m_ConstantMax = value; } }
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
			public Color color { get { return m_ColorMax; } set { m_ColorMax = value; } }
			public static implicit operator MinMaxGradient(Color color) { return new MinMaxGradient(color); }
		}

		// settings (copied by Instantiate)
		float m_Duration = 5f, m_SimulationSpeed = 1f;
		bool m_Loop = true, m_PlayOnAwake = true;
		MinMaxCurve m_StartDelay = 0f, m_StartLifetime = 5f;
		MinMaxGradient m_StartColor = Color.white;

		// playback (not copied, as in the engine)
		[NonSerialized] readonly float m_AwakeTime = Time.time;
		[NonSerialized] bool m_Controlled, m_Playing, m_Paused;
		[NonSerialized] float m_PlayStart, m_PauseTime, m_StopTime = float.PositiveInfinity, m_ParticlesUntil = float.NegativeInfinity;

		// the engine's older properties
		public Color startColor { get { return m_StartColor.color; } set { m_StartColor = value; } }
		public bool loop { get { return m_Loop; } set { m_Loop = value; } }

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
		public bool IsAlive() { return IsAlive(true); }
		public bool IsAlive(bool withChildren) { return Family(withChildren).Any(ps => { ps.Sync(); return ps.Now < ps.ParticlesEnd; }); }
	}

}
