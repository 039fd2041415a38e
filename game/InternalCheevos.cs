/*
 * Holds player-wide records serialized with LitJson. ToStorageString refreshes eventData from
 * EventDatabase and appends the running Application.version to buildNumber only when it differs
 * from the last entry, so buildNumber lists each version change once.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LitJson;

public class InternalCheevos
{
	public int timesPlayed;
	public List<EventDatabase.EventData> eventData;
	public int playerLevel;
	public int worldSeed;
	public List<string> buildNumber;
	public bool useNoiseV1;

	public InternalCheevos ()
	{
		this.timesPlayed = 0;
		this.eventData = new List<EventDatabase.EventData> ();
		this.playerLevel = 1;
		this.worldSeed = -1;
		this.buildNumber = new List<string> ();
		this.useNoiseV1 = false;
	}

	public string ToStorageString ()
	{
		eventData = EventDatabase.Instance.ToStorageObject ();

		if (buildNumber.Count == 0) {
			buildNumber.Add (Application.version);
		} else if (buildNumber[buildNumber.Count - 1] != Application.version) {
			buildNumber.Add (Application.version);
		}
		return JsonMapper.ToJson (this);
	}
}
