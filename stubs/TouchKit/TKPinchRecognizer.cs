// Stand-in for TouchKit's pinch recognizer: two fingers down, then every frame their distance
// changes it is recognised with deltaScale, that change as a share of the distance they started
// at (so the deltas of one pinch add up to its whole change of scale: +1 is twice as far apart).
// It completes when one of the two lifts. Compiled into the game assembly (see TouchKit.cs).
using System;
using System.Collections.Generic;
using UnityEngine;

public class TKPinchRecognizer : TKAbstractGestureRecognizer
{
	public float deltaScale;

	public event Action<TKPinchRecognizer> gestureRecognizedEvent;
	public event Action<TKPinchRecognizer> gestureCompleteEvent;

	float startDistance, previousDistance;

	float Distance { get { return (trackingTouches[0].position - trackingTouches[1].position).magnitude; } }

	internal override void touchesBegan(List<Touch> touches)
	{
		foreach (var t in touches)
			if (trackingTouches.Count < 2) trackingTouches.Add(t);
		if (state == TKGestureRecognizerState.Possible && trackingTouches.Count == 2)
		{
			startDistance = Mathf.Max(Distance, 1f);
			previousDistance = Distance;
			deltaScale = 0f;
			state = TKGestureRecognizerState.Began;
		}
	}

	internal override void touchesMoved()
	{
		if (trackingTouches.Count < 2 || !(state == TKGestureRecognizerState.Began || state == TKGestureRecognizerState.RecognizedAndStillRecognizing)) return;
		float distance = Distance;
		deltaScale = (distance - previousDistance) / startDistance;
		previousDistance = distance;
		if (deltaScale == 0f) return;
		state = TKGestureRecognizerState.RecognizedAndStillRecognizing;
		if (gestureRecognizedEvent != null) gestureRecognizedEvent(this);
	}

	internal override void touchesEnded(List<Touch> touches)
	{
		if (state == TKGestureRecognizerState.RecognizedAndStillRecognizing && gestureCompleteEvent != null) gestureCompleteEvent(this);
		// The finger left down may start another pinch with the next one.
		state = TKGestureRecognizerState.Possible;
		deltaScale = 0f;
	}
}
