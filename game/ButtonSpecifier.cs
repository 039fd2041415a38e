/*
 * Logs an error naming its GameObject on Awake, for every object carrying this component.
 */
using UnityEngine;

public class ButtonSpecifier : MonoBehaviour
{
    void Awake()
    {
        Debug.LogError("remove this script from gameobject:" + name);
    }
}
