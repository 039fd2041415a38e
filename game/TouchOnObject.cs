/*
 * Bundles a raycast hit with the object handling the touch and the touch's 2D screen position.
 */
using UnityEngine;

public struct TouchOnObject
{
    public RaycastHit hit;
    public GameObject touchHandler;
    public Vector2 touchPos;

    public TouchOnObject(RaycastHit h, GameObject obj, Vector2 touchPos)
    {
        this.hit = h;
        this.touchHandler = obj;
        this.touchPos = touchPos;
    }
}
