/*
 * Parameterless Unity property attribute that only marks a field and carries no data.
 */
using UnityEngine;

public class TimeStringAttribute : PropertyAttribute
{
    public TimeStringAttribute()
    {
    }
}
