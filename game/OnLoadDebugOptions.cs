/*
 * Holds three boolean debug options, all off by default, shown together in the debugger view.
 */
using System.Diagnostics;

[DebuggerDisplay("SimEngage:{DdanUseSimulatedEngage} UseDeviceId:{DdnaUseDeviceId} ClearLocalId:{DdnaClearLocalId}")]
public class OnLoadDebugOptions
{
    public bool DdanUseSimulatedEngage = false;
    public bool DdnaUseDeviceId = false;
    public bool DdnaClearLocalId = false;
}
