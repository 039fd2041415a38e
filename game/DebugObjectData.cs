/*
 * Asset listing seed definitions as trees and decoration definitions as highDec.
 */
using UnityEngine;
using System.Collections.Generic;

public class DebugObjectData:ScriptableObject {

	public List<SeedDefinitionData> trees;
    public List<DecorationDefinitionData> highDec;
	
}
