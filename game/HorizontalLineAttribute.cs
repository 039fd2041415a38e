using UnityEngine;

/// <summary>
/// Inspector marker that draws a separator line above a field; it changes nothing at run time.
/// </summary>
public class HorizontalLineAttribute : PropertyAttribute
{
}
