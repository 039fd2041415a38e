// Stand-in for the DeltaDNA analytics SDK's events: a named event with parameters, added in a chain.
// GameEvent<T> returns the concrete event type T from AddParam; GameEvent is the plain event.
using System.Collections.Generic;

namespace DeltaDNA
{
	public class GameEvent<T> where T : GameEvent<T>
	{
		public string Name { get; private set; }
		public Dictionary<string, object> Parameters { get; } = new Dictionary<string, object>();

		public GameEvent(string name) { Name = name; }

		public T AddParam(string key, object value)
		{
			Parameters[key] = value;
			return (T)this;
		}
	}

	public class GameEvent : GameEvent<GameEvent>
	{
		public GameEvent(string name) : base(name) { }
	}
}
