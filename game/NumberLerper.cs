/*
 * Counts text from one integer to another over a duration, updating each frame. With start 0, end
 * 100 and duration 2, it shows 25 after 0.5 seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class NumberLerper : MonoBehaviour
{
    public Text text;

    private int startingNumber;
    private int endingNumber;

    private float duration;
    private float timeElapsed;
    private bool active;

    void Update()
    {
        if (active)
        {
            timeElapsed += Time.deltaTime;

            float progress = timeElapsed / duration;

            // Mathf.Lerp clamps progress to 1, so the last frame shows endingNumber even when
            // elapsed time overshoots. The cast truncates toward zero.
            int currentNumber = (int)Mathf.Lerp(startingNumber, endingNumber, progress);
            text.text = currentNumber.ToString();

            if (timeElapsed >= duration)
            {
                active = false;
            }
        }
    }

    public void LerpNumber(int startingNumber, int endingNumber, float duration)
    {
        this.startingNumber = startingNumber;
        this.endingNumber = endingNumber;
        this.duration = duration;
        this.timeElapsed = 0;
        active = true;
    }
}
