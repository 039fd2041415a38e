/*
 * Records, per normalized event key, how many times the event was logged and when it was last
 * seen, and notifies every registered listener on each logged key. LogEvent lowercases the name
 * and turns dots into colons, then also logs its leading colon-separated prefixes so category
 * totals can be queried. The records can be exported as a list, and FromServer overwrites them key
 * by key from a list.
 */
using System;
using System.Collections.Generic;

public class EventDatabase : Singleton<EventDatabase> {
	static EventDatabase instance;

	List<IEventListener> listeners = new List<IEventListener>();

	Dictionary<String, EventData> data = new Dictionary<string, EventData>();

	private const char eventCategorizer = ':';

	void LogEventInner(string type) {
		// The record is created with count 0 on first sight, so the increment below makes a first
		// logging count as 1.
		if(!data.ContainsKey(type)) { data[type] = new EventData { type = type }; }

		data[type].lastSeconds = CurrentSeconds();
		data[type].count++;

		foreach (IEventListener l in listeners) {
			l.OnEvent(type);
		}
	}

	public void ClearEvents() {
		data.Clear();
	}

	public void LogEvent(string type) {
		type = ToKey(type);
		// Up to two prefixes are logged as well: "a:b:c" logs "a", "a:b" and "a:b:c", while "a:b"
		// logs only "a" and then "a:b".
		if(type.Contains(eventCategorizer)) {
			string[] split = type.Split(eventCategorizer);
			LogEventInner(split[0]);
			if(split.Length > 2) {
				LogEventInner(split[0] + eventCategorizer + split[1]);
			}
		}
		LogEventInner(type);
	}

	public void LogEvent(BrasarixEvent type) {
		LogEvent(type.ToString());
	}

	public void LogEvent(BrasarixEvent type, string data) {
		LogEvent(type.ToString() + eventCategorizer + data);
	}

	//Replaces invalid characters for keys
	static string ToKey(string type) {
		return type.Replace(".", ":").ToLower();
	}

	static long CurrentSeconds() { return CoreController.Instance().CurrentSeconds(); }
	
	public void LogEvent(string type, string details) {
		LogEvent(type + ":" + details);
	}

	public bool HasHappened(string type) {
		return Count(type) > 0;
	}

	public int Count(string type) {
		// Normalizing here lets "Quest.Done" and "quest:done" read the same record.
		type = ToKey(type);
		if(!data.ContainsKey(type)) return 0;
		return data[type].count;
	}

	public int TimeSince(string type) {
		long current = CurrentSeconds();
		long timeOf = TimeOf(type);
		long timeSince = current - timeOf;
		if(timeSince < 0) {
			UnityEngine.Debug.Log("curTime:" + current);
			UnityEngine.Debug.Log("timeOf:" + timeOf);
		}
		return (int) timeSince;
	}

	public long TimeOf(string type) {
		type = ToKey(type);
		// Unknown keys return a large negative time instead of throwing.
		if(!data.ContainsKey(type)) return -922337217429372928L;
		return data[type].lastSeconds;
	}

	public List<EventData> ToStorageObject() {
		List<EventData> dat = new List<EventData>();
		foreach(EventData d in data.Values) {
			dat.Add(d);
		}

		return dat;
	}

	public void FromServer(List<EventData> events) {
		foreach(EventData d in events) {
			// Incoming records use their stored type as the key without normalizing, replace
			// existing records with that key and leave the others untouched.
			data[d.type] = d;
		}
	}

	public string ToDebugString() {
		string ret = string.Empty;

		foreach(EventData d in data.Values) {
			ret += d + "\n";
		}

		return ret;
	}

	public void AddListener(IEventListener listener) { listeners.Add(listener); }

	public interface IEventListener {
		void OnEvent(string type);
	}

	public class EventData {
		public string type;
		public long lastSeconds;
		public int count;

		public EventData(){}

		public override string ToString() { return type + " count:" + count + " t:" + lastSeconds; }
	}
}
