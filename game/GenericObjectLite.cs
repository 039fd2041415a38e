/*
 * Component holding an object reference and a flag marking it mergeable.
 */
using UnityEngine;

public class GenericObjectLite : MonoBehaviour
{
    public Object model;

    public bool mergeable;
}
