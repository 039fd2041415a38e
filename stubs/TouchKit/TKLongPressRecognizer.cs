// Stand-in for TouchKit's long-press recognizer: one finger held down for minimumPressDuration
// seconds without straying more than allowableMovementCm from where it went down is recognised
// then; the gesture completes when that finger lifts (it may move freely once recognised).
// Compiled into the game assembly (see TouchKit.cs).
using System;
using System.Collections.Generic;
using UnityEngine;

public class TKLongPressRecognizer : TKAbstractGestureRecognizer
{
	public float minimumPressDuration = 0.5f;
	public float allowableMovementCm = 1f;

	public event Action<TKLongPressRecognizer> gestureRecognizedEvent;
	public event Action<TKLongPressRecognizer> gestureCompleteEvent;

	float startTime;
	Vector2 startPoint;

	internal override void touchesBegan(List<Touch> touches)
	{
		// Only the first finger counts; others that join are left alone.
		if (state == TKGestureRecognizerState.Possible && trackingTouches.Count == 0)
		{
			trackingTouches.Add(touches[0]);
			startTime = Now;
			startPoint = touches[0].position;
		}
	}

	internal override void touchesMoved()
	{
		if (state == TKGestureRecognizerState.Possible && (trackingTouches[0].position - startPoint).magnitude > CmToPixels(allowableMovementCm))
			state = TKGestureRecognizerState.FailedOrEnded;
	}

	internal override void touchesHeld()
	{
		if (state == TKGestureRecognizerState.Possible && Now - startTime >= minimumPressDuration)
		{
			state = TKGestureRecognizerState.Recognized;
			if (gestureRecognizedEvent != null) gestureRecognizedEvent(this);
		}
	}

	internal override void touchesEnded(List<Touch> touches)
	{
		if (IsRecognizing && gestureCompleteEvent != null) gestureCompleteEvent(this);
		state = TKGestureRecognizerState.FailedOrEnded;
	}
}
