/*
 * Builds debug text for any object. It uses reflection to read the public instance fields declared
 * on the object's own type and writes one name=value line per field.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;

public static class ObjectExtensions
{
    [Pure]
    public static string ToDebugString(this object o)
    {
        List<string> parts = new List<string>();
        // Inherited, static and non-public fields are skipped. A null receiver throws at GetType.
        var fields = o.GetType().GetFields(System.Reflection.BindingFlags.DeclaredOnly | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public);
        foreach (var field in fields)
        {
            var name = field.Name;
            var value = field.GetValue(o);
            parts.Add(String.Format("{0}={1}", name, value));
        }

        return String.Join("\n", parts.ToArray());
    }
}
