using System;

// Can be applied to void methods that should be listed in the debug menu.
// (It is highly recommended that such methods should take no parameters,
// as the menu currently has no interface for providing arguments.)
[AttributeUsage( AttributeTargets.Method )]
public class DebugFunctionAttribute : Attribute {
}


// Can be applied to bool methods that should be listed in the debug menu
// as an on/off status
[AttributeUsage(AttributeTargets.Method)]
public class DebugStatusAttribute : Attribute {
}
