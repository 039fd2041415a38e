// Stand-in for TouchKit's tap recognizer: one finger that goes down and lifts within half a
// second, moving less than a centimetre, is a tap. Compiled into the game assembly (see TouchKit.cs).
using System;
using System.Collections.Generic;
using UnityEngine;

public class TKTapRecognizer : TKAbstractGestureRecognizer
{
	const float maxDurationForTap = 0.5f;
	const float maxMovementCmForTap = 1f;

	public event Action<TKTapRecognizer> gestureRecognizedEvent;

	float startTime;
	Vector2 startPoint;

	bool StillATap
	{
		get
		{
			return Now - startTime <= maxDurationForTap
				&& (trackingTouches[0].position - startPoint).magnitude <= CmToPixels(maxMovementCmForTap);
		}
	}

	internal override void touchesBegan(List<Touch> touches)
	{
		if (state == TKGestureRecognizerState.Possible && trackingTouches.Count == 0 && touches.Count == 1)
		{
			trackingTouches.Add(touches[0]);
			startTime = Now;
			startPoint = touches[0].position;
		}
		else if (trackingTouches.Count > 0)
		{
			// A second finger makes it something other than a one-finger tap.
			state = TKGestureRecognizerState.FailedOrEnded;
		}
	}

	internal override void touchesMoved()
	{
		if (state == TKGestureRecognizerState.Possible && !StillATap) state = TKGestureRecognizerState.FailedOrEnded;
	}

	internal override void touchesHeld()
	{
		if (state == TKGestureRecognizerState.Possible && !StillATap) state = TKGestureRecognizerState.FailedOrEnded;
	}

	internal override void touchesEnded(List<Touch> touches)
	{
		if (state == TKGestureRecognizerState.Possible && touches[0].phase == TouchPhase.Ended && StillATap)
		{
			state = TKGestureRecognizerState.Recognized;
			if (gestureRecognizedEvent != null) gestureRecognizedEvent(this);
		}
		state = TKGestureRecognizerState.FailedOrEnded;
	}
}
