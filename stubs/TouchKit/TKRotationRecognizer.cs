// Stand-in for TouchKit's rotation recognizer: two fingers down whose connecting line has turned
// by at least minimumRotationToRecognize degrees start a rotation (the first deltaRotation is that
// whole turn); after that every frame the line turns it is recognised with deltaRotation, the turn
// in degrees since the frame before (positive is anticlockwise on screen). touchLocation() is the
// point between the fingers. It completes when one of the two lifts. Compiled into the game
// assembly (see TouchKit.cs).
using System;
using System.Collections.Generic;
using UnityEngine;

public class TKRotationRecognizer : TKAbstractGestureRecognizer
{
	public float deltaRotation;
	public float minimumRotationToRecognize;

	public event Action<TKRotationRecognizer> gestureRecognizedEvent;
	public event Action<TKRotationRecognizer> gestureCompleteEvent;

	float previousAngle, turnBeforeRecognized;

	float Angle
	{
		get
		{
			var d = trackingTouches[1].position - trackingTouches[0].position;
			return (float)System.Math.Atan2(d.y, d.x) * Mathf.Rad2Deg;
		}
	}

	internal override void touchesBegan(List<Touch> touches)
	{
		foreach (var t in touches)
			if (trackingTouches.Count < 2) trackingTouches.Add(t);
		if (state == TKGestureRecognizerState.Possible && trackingTouches.Count == 2)
		{
			previousAngle = Angle;
			turnBeforeRecognized = 0f;
			deltaRotation = 0f;
			state = TKGestureRecognizerState.Began;
		}
	}

	internal override void touchesMoved()
	{
		if (trackingTouches.Count < 2) return;
		float angle = Angle;
		float turn = Mathf.Repeat(angle - previousAngle + 180f, 360f) - 180f;
		previousAngle = angle;
		if (state == TKGestureRecognizerState.Began)
		{
			turnBeforeRecognized += turn;
			if (turnBeforeRecognized == 0f || Mathf.Abs(turnBeforeRecognized) < minimumRotationToRecognize) return;
			deltaRotation = turnBeforeRecognized;
			state = TKGestureRecognizerState.RecognizedAndStillRecognizing;
		}
		else if (state == TKGestureRecognizerState.RecognizedAndStillRecognizing)
		{
			if (turn == 0f) return;
			deltaRotation = turn;
		}
		else return;
		if (gestureRecognizedEvent != null) gestureRecognizedEvent(this);
	}

	internal override void touchesEnded(List<Touch> touches)
	{
		if (state == TKGestureRecognizerState.RecognizedAndStillRecognizing && gestureCompleteEvent != null) gestureCompleteEvent(this);
		state = TKGestureRecognizerState.Possible;
		deltaRotation = 0f;
	}
}
