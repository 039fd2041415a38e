/*
 * Asset with floating-text settings: an offset, three curves easing from 0 to 1, and a default
 * duration of one second.
 */
using UnityEngine;

public class TextFloaterSettings : ScriptableObject {

    public Vector3 offset;

    public AnimationCurve position = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);
    public AnimationCurve fade = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);
    public AnimationCurve scale = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);

    public float duration = 1f;
}
