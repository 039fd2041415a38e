// Stand-in for UnityEngine.ParticleSystem: no particle is simulated or drawn, but the playback
// clock is real: a system plays for its duration (5 s, forever when looping, which it does unless
// told not to), its particles outlive the emission by their lifetime (5 s), and IsAlive/isPlaying
// follow from that in game time. Like the engine's default system, it plays from the moment it came
// to be. Playback, like in the engine, is not copied by Instantiate; the settings are.
using System;
using System.Linq;

namespace UnityEngine
{
	public sealed class ParticleSystem : Component
	{
		// settings (copied by Instantiate); duration and lifetime are the engine's defaults
		float m_Duration = 5f, m_StartLifetime = 5f;
		bool m_Loop = true;

		// playback (not copied, as in the engine)
		[NonSerialized] readonly float m_AwakeTime = Time.time;
		[NonSerialized] bool m_Controlled, m_Playing;
		[NonSerialized] float m_PlayStart, m_StopTime = float.PositiveInfinity, m_ParticlesUntil = float.NegativeInfinity;

		// the engine's older properties
		public Color startColor { get; set; }
		public float startSize { get; set; }
		public bool loop { get { return m_Loop; } set { m_Loop = value; } }

		void Sync()
		{
			if (m_Controlled) return;
			m_Controlled = true;
			m_Playing = true; m_PlayStart = m_AwakeTime;
		}
		float EmitEnd
		{
			get
			{
				if (!m_Playing) return float.NegativeInfinity;
				float end = m_Loop ? float.PositiveInfinity : m_PlayStart + m_Duration;
				return Mathf.Min(end, m_StopTime);
			}
		}
		float ParticlesEnd { get { float e = EmitEnd; return Mathf.Max(m_ParticlesUntil, float.IsNegativeInfinity(e) ? e : e + m_StartLifetime); } }

		// Stop ends playing at once (its particles stay alive); a finished one-shot plays until its last particle dies.
		public bool isPlaying { get { Sync(); return m_Playing && float.IsPositiveInfinity(m_StopTime) && Time.time < ParticlesEnd; } }

		ParticleSystem[] Family(bool withChildren) { return withChildren && gameObject != null ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this }; }

		public void Play() { Play(true); }
		public void Play(bool withChildren)
		{
			foreach (var ps in Family(withChildren))
			{
				ps.Sync();
				if (ps.m_Playing && Time.time < ps.EmitEnd) continue;
				ps.m_ParticlesUntil = Mathf.Max(ps.m_ParticlesUntil, ps.ParticlesEnd);
				ps.m_Playing = true; ps.m_PlayStart = Time.time; ps.m_StopTime = float.PositiveInfinity;
			}
		}
		// Stops emitting; the particles already out live on.
		public void Stop()
		{
			foreach (var ps in Family(true))
			{
				ps.Sync();
				if (ps.m_Playing) ps.m_StopTime = Mathf.Min(ps.m_StopTime, Time.time);
			}
		}
		public bool IsAlive() { return IsAlive(true); }
		public bool IsAlive(bool withChildren) { return Family(withChildren).Any(ps => { ps.Sync(); return Time.time < ps.ParticlesEnd; }); }
	}
}
