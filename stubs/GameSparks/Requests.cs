// Stand-in for the GameSparks SDK's requests, answered on this machine as the game's server would:
// the device sign-in, and the "ACTIVE_PLAYERS" event, whose script data is {"players": [...]}, the
// other players' records in players.json in the save folder (none when it is missing). While the
// setting GAMESPARKS_OFFLINE is set the device has no connection and every request answers with
// an error.
using System;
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

		public LogEventRequest SetEventKey(string key) { eventKey = key; return this; }

		public void Send(Action<LogEventResponse> callback)
		{
			if (Server.Offline || eventKey != "ACTIVE_PLAYERS")
			{
				callback(new LogEventResponse { HasErrors = true });
				return;
			}
			string file = Path.Combine(Application.persistentDataPath, Server.PlayersFile);
			string players = File.Exists(file) ? File.ReadAllText(file) : "[]";
			callback(new LogEventResponse { ScriptData = new GSData("{\"players\": " + players + "}") });
		}
	}
}
