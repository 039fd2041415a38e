/*
 * An ItemBaseInfo item definition that adds one reference to shrine data.
 */
using UnityEngine;

public class DecorationDefinitionData : ItemBaseInfo {
	public ShrineData shrineData;
}
