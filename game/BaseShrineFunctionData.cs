/*
 * An empty ScriptableObject asset type with only an explicit public parameterless constructor.
 */
using UnityEngine;

public class BaseShrineFunctionData : ScriptableObject {
    public BaseShrineFunctionData() {}
}
