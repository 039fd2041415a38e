// Stand-in for the Supersonic (ironSource) ads SDK's rewarded video: a video is always available,
// and showing one "plays" it at once and reports its completion to whoever listens to
// SupersonicEvents.onRewardedVideoAdRewardedEvent (the game's RewardedVideoThingDoer, which hands the
// reward to CapsuleDispenserFunction).
using System;
using UnityEngine;

namespace Supersonic
{
	public static class Agent
	{
		public static bool isRewardedVideoAvailable() { return true; }

		public static void showRewardedVideo()
		{
			Debug.Log("Supersonic: rewarded video shown and watched to the end");
			SupersonicEvents.RewardedVideoCompleted();
		}
	}

	public static class SupersonicEvents
	{
		public static event Action onRewardedVideoAdRewardedEvent;

		internal static void RewardedVideoCompleted()
		{
			var listeners = onRewardedVideoAdRewardedEvent;
			if (listeners != null) listeners();
		}
	}
}
