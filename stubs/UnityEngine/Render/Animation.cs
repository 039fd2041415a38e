// Stand-in for UnityEngine.Animator and Animation: nothing moves and no state machine runs. The
// Animator keeps the bools and triggers set on it, which GetBool reads back (an integer parameter
// is kept by nothing, as nothing reads it). An Animation is given no clip here, so it never plays.
namespace UnityEngine
{
	public class Animator : Behaviour
	{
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
		public void SetInteger(string name, int value) { }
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

	public sealed class Animation : Behaviour
	{
		public bool isPlaying { get { return false; } }

		public bool Play() { return false; }
		public void Stop() { }
	}
}
