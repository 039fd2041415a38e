using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// How LootShooterManager fires loot at the HUD: how many icons at most, over how long and how
/// fast they leave (launchSpeed: share of the icons launched against the share of totalTime gone),
/// the sideways bends they may take (lstDirections, one picked per flight or, randomized, per
/// icon), their speed and scale along the way, and when the "+N" text shows.
/// </summary>
public class LootShooterSettings : ScriptableObject
{
	public bool randomizeDirection = true;
	/// <summary>
	/// Sideways offset against progress along the flight, as a share of the flight's length.
	/// </summary>
	public List<AnimationCurve> lstDirections = new List<AnimationCurve>
	{
		new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.5f, 0.25f), new Keyframe(1f, 0f)),
		new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.3f, 0.4f), new Keyframe(1f, 0f)),
	};
	public int maxGems = 20;
	public float totalTime = 1f;

	public TextFloaterSettings textSettings;
	public float initialTextDelay = 0.5f;
	public float cumulativeTextDelay = 0.3f;
	public bool showItemNames;

	public AnimationCurve launchSpeed = AnimationCurve.Linear(0f, 0f, 1f, 1f);
	/// <summary>
	/// Progress along the flight against the share of its time gone.
	/// </summary>
	public AnimationCurve speed = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);
	/// <summary>
	/// Icon scale against the share of its time gone.
	/// </summary>
	public AnimationCurve scale = AnimationCurve.Linear(0f, 1f, 1f, 0.6f);
}
