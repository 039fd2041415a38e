// Stand-in for the DeltaDNA analytics SDK's DDNA singleton, answered on this machine: recorded
// events are written, one JSON line each ({"name", "params"}), to ddna-events.log in the save folder;
// an engagement request is answered from engagements.json there (an object mapping a decision point
// to its response object), with an empty response when there is none.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LitJson;
using UnityEngine;

namespace DeltaDNA
{
	public class Engagement
	{
		public string DecisionPoint { get; private set; }
		public Engagement(string decisionPoint) { DecisionPoint = decisionPoint; }
	}

	public class DDNA
	{
		public static DDNA Instance { get; } = new DDNA();

		public const string EventLogFile = "ddna-events.log", EngagementsFile = "engagements.json";

		public void RecordEvent<T>(GameEvent<T> gameEvent) where T : GameEvent<T>
		{
			var line = new JsonData();
			line["name"] = gameEvent.Name;
			line["params"] = new JsonData();
			line["params"].SetJsonType(JsonType.Object);
			foreach (var p in gameEvent.Parameters) line["params"][p.Key] = ToJson(p.Value);
			File.AppendAllText(Path.Combine(Application.persistentDataPath, EventLogFile), line.ToJson() + "\n");
		}

		public void RequestEngagement(Engagement engagement, Action<Dictionary<string, object>> callback)
		{
			var file = Path.Combine(Application.persistentDataPath, EngagementsFile);
			var response = new Dictionary<string, object>();
			if (File.Exists(file))
			{
				var all = JsonMapper.ToObject(File.ReadAllText(file));
				if (all.IsObject && all.ContainsKey(engagement.DecisionPoint))
					response = FromJson(all[engagement.DecisionPoint]) as Dictionary<string, object> ?? response;
			}
			callback(response);
		}

		static JsonData ToJson(object value)
		{
			switch (value)
			{
				case null: return null;
				case string s: return new JsonData(s);
				case bool b: return new JsonData(b);
				case int or short or byte: return new JsonData(Convert.ToInt32(value));
				case long l: return new JsonData(l);
				case float or double: return new JsonData(Convert.ToDouble(value));
				default: return new JsonData(value.ToString());
			}
		}

		static object FromJson(JsonData data)
		{
			if (data == null) return null;
			if (data.IsObject) return data.Keys.ToDictionary(k => k, k => FromJson(data[k]));
			if (data.IsArray) return Enumerable.Range(0, data.Count).Select(i => FromJson(data[i])).ToList();
			if (data.IsString) return (string)data;
			if (data.IsBoolean) return (bool)data;
			if (data.IsInt) return (int)data;
			if (data.IsLong) return (long)data;
			return (double)data;
		}
	}
}
