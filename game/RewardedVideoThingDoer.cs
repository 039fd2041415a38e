using UnityEngine;
using Supersonic;

/// <summary>
/// Hands out the prize of a rewarded video: the crater that asked for the video waits in
/// TargetDispenser, and when the ad network reports the video watched to the end that crater gets
/// its free meteor, once. Made on first use when the scene has none.
/// </summary>
public class RewardedVideoThingDoer : MonoBehaviour
{
	private static RewardedVideoThingDoer mInstance;

	[HideInInspector]
	public CapsuleDispenserFunction TargetDispenser;

	public static RewardedVideoThingDoer Instance()
	{
		if (!mInstance)
		{
			mInstance = FindObjectOfType<RewardedVideoThingDoer>();
			if (!mInstance)
			{
				mInstance = new GameObject("RewardedVideoThingDoer").AddComponent<RewardedVideoThingDoer>();
			}
		}
		return mInstance;
	}

	void OnEnable()
	{
		SupersonicEvents.onRewardedVideoAdRewardedEvent += RewardedVideoAdRewarded;
	}

	void OnDisable()
	{
		SupersonicEvents.onRewardedVideoAdRewardedEvent -= RewardedVideoAdRewarded;
	}

	private void RewardedVideoAdRewarded()
	{
		CapsuleDispenserFunction dispenser = TargetDispenser;
		TargetDispenser = null;
		if (dispenser != null)
		{
			dispenser.RewardedVideoPrize();
		}
	}
}
