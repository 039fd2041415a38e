/*
 * Gesture recognizer states and a flags enum of swipe directions.
 */
using System;

public enum TKGestureRecognizerState
{
    Possible = 0,
    Began = 1,
    FailedOrEnded = 2,
    RecognizedAndStillRecognizing = 3,
    Recognized = 4,
}

[Flags]
public enum TKSwipeDirection
{
    Left = 1,
    Right = 2,
    Up = 4,
    /// <summary>
    /// Down uses 16 rather than 8, but it is still a single bit, so OR-ed masks stay unambiguous.
    /// </summary>
    Down = 16,
    Horizontal = Left | Right,
    Vertical = Up | Down,
    All = Horizontal | Vertical,
}
