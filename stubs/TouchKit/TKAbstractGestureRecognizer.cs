// Stand-in for TouchKit's base gesture recognizer: it follows the fingers a recognizer has taken
// up, frame by frame, and hands the recognizer the fingers that went down, moved and lifted.
// Compiled into the game assembly with the rest of TouchKit (see TouchKit.cs).
using System.Collections.Generic;
using UnityEngine;

public abstract class TKAbstractGestureRecognizer
{
	internal TKGestureRecognizerState state = TKGestureRecognizerState.Possible;
	internal readonly List<Touch> trackingTouches = new List<Touch>();
	Vector2 lastLocation;

	/// <summary>Where the gesture is: the mean screen position of its fingers (the last one known once they lifted).</summary>
	public Vector2 touchLocation()
	{
		if (trackingTouches.Count > 0)
		{
			var sum = Vector2.zero;
			foreach (var t in trackingTouches) sum += t.position;
			lastLocation = sum / trackingTouches.Count;
		}
		return lastLocation;
	}

	internal static float CmToPixels(float cm)
	{
		return cm * 160f / 2.54f;
	}

	internal static float Now { get { return Time.time; } }

	internal bool IsRecognizing
	{
		get { return state == TKGestureRecognizerState.Recognized || state == TKGestureRecognizerState.RecognizedAndStillRecognizing; }
	}

	/// <summary>One frame: the tracked fingers are brought up to date, then new ones are offered, movement and time reported, and lifted ones let go.</summary>
	internal void Process(Touch[] touches)
	{
		var ended = new List<Touch>();
		bool moved = false;
		for (int i = 0; i < trackingTouches.Count; i++)
		{
			int index = System.Array.FindIndex(touches, t => t.fingerId == trackingTouches[i].fingerId);
			if (index < 0)
			{
				// A finger that vanished without an end is taken as cancelled.
				var lost = trackingTouches[i];
				lost.phase = TouchPhase.Canceled;
				trackingTouches[i] = lost;
				ended.Add(lost);
				continue;
			}
			trackingTouches[i] = touches[index];
			if (touches[index].phase == TouchPhase.Moved) moved = true;
			if (touches[index].phase == TouchPhase.Ended || touches[index].phase == TouchPhase.Canceled) ended.Add(touches[index]);
		}
		var began = new List<Touch>();
		foreach (var t in touches)
			if (t.phase == TouchPhase.Began && !trackingTouches.Exists(k => k.fingerId == t.fingerId)) began.Add(t);

		if (began.Count > 0) touchesBegan(began);
		if (moved) touchesMoved();
		if (trackingTouches.Count > ended.Count) touchesHeld();
		if (ended.Count > 0)
		{
			touchLocation();
			touchesEnded(ended);
			trackingTouches.RemoveAll(t => ended.Exists(e => e.fingerId == t.fingerId));
			if (trackingTouches.Count == 0) state = TKGestureRecognizerState.Possible;
		}
	}

	/// <summary>Fingers that went down this frame and are not yet tracked; the recognizer tracks those it wants.</summary>
	internal abstract void touchesBegan(List<Touch> touches);
	/// <summary>At least one tracked finger moved this frame.</summary>
	internal virtual void touchesMoved() { }
	/// <summary>Every frame while a tracked finger is still down, for gestures that depend on time.</summary>
	internal virtual void touchesHeld() { }
	/// <summary>Tracked fingers lifted (or were cancelled) this frame; they are still in trackingTouches during the call.</summary>
	internal abstract void touchesEnded(List<Touch> touches);
}
