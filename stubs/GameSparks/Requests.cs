// Stand-in for the GameSparks SDK's requests, answered on this machine as the game's server would:
// the device sign-in, the "ACTIVE_PLAYERS" event, whose script data is {"players": [...]}, the
// other players' records in players.json in the save folder (none when it is missing), and the
// "WEATHER" event at the "loc" attribute, whose script data is weather.json in that folder
// ({"intensityPct": {CONDITION: pct, ...}, "temperature": degrees}; an error when it is missing).
// While the setting GAMESPARKS_OFFLINE is set the device has no connection and every request
// answers with an error.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace GameSparks.Core
{
	public class GSData
	{
		public GSData(string json) { JSON = json; }
		public string JSON { get; private set; }
	}
}

namespace GameSparks.Api.Responses
{
	using GameSparks.Core;

	public class AuthenticationResponse
	{
		public bool HasErrors { get; internal set; }
	}

	public class LogEventResponse
	{
		public bool HasErrors { get; internal set; }
		public GSData ScriptData { get; internal set; }
	}
}

namespace GameSparks.Api.Requests
{
	using GameSparks.Api.Responses;
	using GameSparks.Core;

	static class Server
	{
		public const string PlayersFile = "players.json";
		public const string WeatherFile = "weather.json";
		public static bool Offline { get { return !string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAMESPARKS_OFFLINE")); } }
	}

	public class DeviceAuthenticationRequest
	{
		public void Send(Action<AuthenticationResponse> callback)
		{
			callback(new AuthenticationResponse { HasErrors = Server.Offline });
		}
	}

	public class LogEventRequest
	{
		string eventKey;
		readonly Dictionary<string, string> attributes = new Dictionary<string, string>();

		public LogEventRequest SetEventKey(string key) { eventKey = key; return this; }

		public LogEventRequest SetEventAttribute(string key, string value) { attributes[key] = value; return this; }

		public void Send(Action<LogEventResponse> callback)
		{
			bool weather = eventKey == "WEATHER";
			string file = Path.Combine(Application.persistentDataPath, weather ? Server.WeatherFile : Server.PlayersFile);
			if (Server.Offline || (weather ? !attributes.ContainsKey("loc") || !File.Exists(file) : eventKey != "ACTIVE_PLAYERS"))
			{
				callback(new LogEventResponse { HasErrors = true });
				return;
			}
			string data = File.Exists(file) ? File.ReadAllText(file) : "[]";
			callback(new LogEventResponse { ScriptData = new GSData(weather ? data : "{\"players\": " + data + "}") });
		}
	}
}
