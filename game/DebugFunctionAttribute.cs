using System;

// Can be applied to void methods that should be listed in the debug menu.
// (It is highly recommended that such methods should take no parameters,
// as the menu currently has no interface for providing arguments.)
/// <summary>
/// A marker with no members; only code that checks for it gives it meaning.
/// </summary>
[AttributeUsage( AttributeTargets.Method )]
public class DebugFunctionAttribute : Attribute {
}

