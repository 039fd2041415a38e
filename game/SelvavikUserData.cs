/*
 * A per-user settings asset holding an init function name, a list of computers, a name, an email,
 * and logging and debug menu flags.
 */
using UnityEngine;
using System.Collections.Generic;

public class SelvavikUserData : ScriptableObject {
	public string initFunction;
    public List<string> computers;
    public string realName;
    public string email;
    public bool lessVerboseLogging;
	public bool useOnLoadDebugMenu;
    
}
