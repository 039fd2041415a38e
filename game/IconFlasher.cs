/*
 * Shows animObject for a set time and then hides it, counting the time each frame in Update.
 * Calling FlashIcon again while a flash is running resets the timer.
 */
using UnityEngine;

public class IconFlasher : MonoBehaviour
{
    public GameObject animObject;

    private float duration;
    private float timeElapsed;
    private bool active;

    void Update()
    {
        if(active)
        {
            timeElapsed += Time.deltaTime;
            if (timeElapsed >= duration)
            {
                animObject.SetActive(false);
                active = false;
            }
        }
    }

    /// <summary>
    /// Restarts the flash: elapsed time goes back to zero, so a running flash gets the new full
    /// duration.
    /// </summary>
    public void FlashIcon(float duration)
    {
        this.duration = duration;
        this.timeElapsed = 0;
        animObject.SetActive(true);
        active = true;
    }

}
