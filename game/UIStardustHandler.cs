/*
 * Counts how long a press lasts: pressing resets the timer, each frame while held adds frame time,
 * and releasing stops counting.
 */
using UnityEngine;

public class UIStardustHandler : MonoBehaviour
{
    private bool isPressed;
    private float pressTime;

    private void Start()
    {

    }

    private void Update()
    {
        if (isPressed)
        {
            pressTime += Time.deltaTime;
        }
    }

    public void OnPointerDown()
    {
        isPressed = true;
        pressTime = 0;
    }

    public void OnPointerUp()
    {
        isPressed = false;
    }
}
