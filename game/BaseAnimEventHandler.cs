/*
 * Default IAnimEventHandler that ignores the event and reports true.
 */
using UnityEngine;

public class BaseAnimEventHandler : MonoBehaviour, IAnimEventHandler
{
    public virtual bool eventHandler(string eventString)
    {
        return true;
    }
}
