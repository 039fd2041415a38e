using System;
using System.Collections.Generic;
using System.Globalization;
using LitJson;
using GameSparks.Api.Requests;
using RSG;
using UnityEngine;

/// <summary>
/// The game's backend (BaaS) client, on GameSparks: it signs the device in at start and answers the
/// social queries of the tree portal, the other active players and the weather they harvested,
/// from the player records the server sends, each {userID, playername, loc, level, weather, gems:
/// [{gem, num}]}, with gems counted per day; and it asks for the weather at the player's location.
/// </summary>
public class BaaSManager : MonoBehaviour
{
	const double MillisecondsPerDay = 24 * 60 * 60 * 1000.0;

	static BaaSManager instance;

	public static BaaSManager Instance()
	{
		if (instance == null)
		{
			instance = FindObjectOfType<BaaSManager>();
		}
		return instance;
	}

	/// <summary>
	/// Set when the server wiped this player's game; the world is then rebuilt with the original noise.
	/// </summary>
	public bool gameWasWiped;

	public string StatusText { get; private set; }
	public string UserId { get; private set; }
	public bool IsSignedIn { get; private set; }

	void Awake()
	{
		instance = this;
		DontDestroyOnLoad(gameObject);
		StatusText = "Connecting";
	}

	void Start()
	{
		StatusText = "Signing in";
		new GameSparksAuthenticationStep(null).Run(this, () =>
		{
			UserId = SystemInfo.deviceUniqueIdentifier;
			IsSignedIn = true;
			StatusText = "Signed in";
		}, failure =>
		{
			StatusText = "Sign-in failed";
			DialogFactory.ShowAuthenicationFailureDialog();
		});
	}

	/// <summary>
	/// Up to count active players: {"playersInfo": [{userID, loc}, ...]}.
	/// </summary>
	public IPromise<JsonData> GetListOfActivePlayers(int count)
	{
		return new Promise<JsonData>((resolve, reject) => RequestPlayers(players =>
		{
			var info = new JsonData();
			info.SetJsonType(JsonType.Array);
			foreach (JsonData player in players)
			{
				if (info.Count >= count)
				{
					break;
				}
				var entry = new JsonData();
				entry["userID"] = player["userID"];
				entry["loc"] = player["loc"];
				info.Add(entry);
			}
			var result = new JsonData();
			result["playersInfo"] = info;
			resolve(result);
		}, reject));
	}

	/// <summary>
	/// The id of an active player other than this one, picked at random; rejected when there is none.
	/// </summary>
	public IPromise<string> GetActivePlayerId()
	{
		return new Promise<string>((resolve, reject) => RequestPlayers(players =>
		{
			var others = new List<string>();
			foreach (JsonData player in players)
			{
				if ((string)player["userID"] != UserId)
				{
					others.Add((string)player["userID"]);
				}
			}
			if (others.Count == 0)
			{
				reject(new InvalidOperationException("BaaS: no other active player"));
				return;
			}
			resolve(others[UnityEngine.Random.Range(0, others.Count)]);
		}, reject));
	}

	/// <summary>
	/// What the player harvested in the last milliseconds: {level, loc, weather, playername, gems}.
	/// Each gem's daily count is scaled to that time; gems that come to none are left out.
	/// </summary>
	public IPromise<JsonData> GetHarvestDataForPlayer(string id, double milliseconds)
	{
		return new Promise<JsonData>((resolve, reject) => RequestPlayers(players =>
		{
			foreach (JsonData player in players)
			{
				if ((string)player["userID"] != id)
				{
					continue;
				}
				var result = new JsonData();
				foreach (var key in new[] { "level", "loc", "weather", "playername" })
				{
					result[key] = player[key];
				}
				var gems = new JsonData();
				gems.SetJsonType(JsonType.Array);
				foreach (JsonData gem in player["gems"])
				{
					int num = (int)Math.Floor((int)gem["num"] * milliseconds / MillisecondsPerDay);
					if (num > 0)
					{
						var entry = new JsonData();
						entry["gem"] = gem["gem"];
						entry["num"] = num;
						gems.Add(entry);
					}
				}
				result["gems"] = gems;
				resolve(result);
				return;
			}
			reject(new InvalidOperationException("BaaS: no active player " + id));
		}, reject));
	}

	/// <summary>
	/// The weather now at a location: {"intensityPct": {CONDITION: pct, ...}, "temperature": degrees}.
	/// </summary>
	public IPromise<JsonData> GetWeather(float latitude, float longitude)
	{
		string loc = latitude.ToString(CultureInfo.InvariantCulture) + "," + longitude.ToString(CultureInfo.InvariantCulture);
		return new Promise<JsonData>((resolve, reject) => Request(new LogEventRequest().SetEventKey("WEATHER").SetEventAttribute("loc", loc), resolve, reject));
	}

	/// <summary>
	/// Puts the avatar at url on the Image named childName under root. Avatars are not downloaded in
	/// this build: the image shows a blank picture named after the url.
	/// </summary>
	public void SetImageToSocialAvatar(string url, GameObject root, string childName)
	{
		var avatar = Sprite.Create(new Texture2D(1, 1) { name = url }, new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));
		avatar.name = url;
		root.SetImageOnComponent(childName, avatar);
	}

	/// <summary>
	/// Asks the server for the active players' records.
	/// </summary>
	void RequestPlayers(Action<JsonData> onPlayers, Action<Exception> onError)
	{
		Request(new LogEventRequest().SetEventKey("ACTIVE_PLAYERS"), data => onPlayers(data["players"]), onError);
	}

	/// <summary>
	/// Sends an event to the server and hands on the script data it answers; requests need a signed-in device.
	/// </summary>
	void Request(LogEventRequest request, Action<JsonData> onData, Action<Exception> onError)
	{
		if (!IsSignedIn)
		{
			onError(new InvalidOperationException("BaaS: not signed in"));
			return;
		}
		request.Send(response =>
		{
			if (response.HasErrors)
			{
				onError(new InvalidOperationException("BaaS: the server did not answer"));
				return;
			}
			onData(JsonMapper.ToObject(response.ScriptData.JSON));
		});
	}
}
