// Stand-in for TouchKit's pan recognizer: between minimumNumberOfTouches and
// maximumNumberOfTouches fingers whose mean position has moved at least the given distance (cm)
// from where they went down start a pan; it is then recognised again on every frame they move,
// and completes when fewer than minimumNumberOfTouches fingers remain. Compiled into the game
// assembly (see TouchKit.cs).
using System;
using System.Collections.Generic;
using UnityEngine;

public class TKPanRecognizer : TKAbstractGestureRecognizer
{
	public int minimumNumberOfTouches = 1;
	public int maximumNumberOfTouches = 2;

	public event Action<TKPanRecognizer> gestureRecognizedEvent;
	public event Action<TKPanRecognizer> gestureCompleteEvent;

	readonly float minPanDistanceCm;
	Vector2 startPoint;

	public TKPanRecognizer(float minPanDistanceCm)
	{
		this.minPanDistanceCm = minPanDistanceCm;
	}

	internal override void touchesBegan(List<Touch> touches)
	{
		foreach (var t in touches)
			if (trackingTouches.Count < maximumNumberOfTouches) trackingTouches.Add(t);
		if (state == TKGestureRecognizerState.Possible) startPoint = touchLocation();
	}

	internal override void touchesMoved()
	{
		if (trackingTouches.Count < minimumNumberOfTouches) return;
		if (state == TKGestureRecognizerState.Possible)
		{
			if ((touchLocation() - startPoint).magnitude < CmToPixels(minPanDistanceCm)) return;
			state = TKGestureRecognizerState.Began;
		}
		else if (state == TKGestureRecognizerState.Began)
			state = TKGestureRecognizerState.RecognizedAndStillRecognizing;
		else if (state != TKGestureRecognizerState.RecognizedAndStillRecognizing)
			return;
		if (gestureRecognizedEvent != null) gestureRecognizedEvent(this);
	}

	internal override void touchesEnded(List<Touch> touches)
	{
		int remaining = trackingTouches.Count - touches.Count;
		bool panning = state == TKGestureRecognizerState.Began || state == TKGestureRecognizerState.RecognizedAndStillRecognizing;
		if (panning && remaining < minimumNumberOfTouches)
		{
			state = TKGestureRecognizerState.FailedOrEnded;
			if (gestureCompleteEvent != null) gestureCompleteEvent(this);
		}
		else if (state == TKGestureRecognizerState.Possible && remaining > 0)
		{
			// The fingers left behind start measuring again from where they are.
			var sum = Vector2.zero;
			foreach (var t in trackingTouches)
				if (!touches.Exists(e => e.fingerId == t.fingerId)) sum += t.position;
			startPoint = sum / remaining;
		}
	}
}
