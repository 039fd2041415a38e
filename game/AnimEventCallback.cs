/*
 * Passes an animation event string to an IAnimEventHandler on this object, falling back to one on
 * its parent; with neither present the event is dropped.
 */
using UnityEngine;

//Use in an 'onEvent' with a argument 'eventString'

public class AnimEventCallback : MonoBehaviour
{
    public void NewEvent(string eventString)
    {
        eventHandler(eventString);
    }

    public void eventHandler(string eventString)
    {
        // This object's own handler wins, and the parent is searched only when none is found here.
        IAnimEventHandler callback = transform.GetComponent<IAnimEventHandler>();
        if (callback == null)
        {
            if (transform.parent != null)
            {
                callback = transform.parent.GetComponent<IAnimEventHandler>();
            }
        }

        if (callback != null)
        {
            callback.eventHandler(eventString);
        }
    }
}
