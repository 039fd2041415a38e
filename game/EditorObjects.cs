/*
 * An empty ScriptableObject base class; FactoryDefinitionData, RandomFactoryDefinitionData and
 * ShrineData derive from it.
 */
using UnityEngine;

public class EditorObjects : ScriptableObject {
}
