/*
 * A serializable editor asset listing a factory's stages, with a grow audio clip ID and a collider
 * radius defaulting to 0.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class FactoryDefinitionData : EditorObjects {
	public string growAudioClipId;
	[Tooltip("Only used to override the collider if greater than 0")]
	public float colliderRadius = 0;
	[Header("Stages")]
	public List<FactoryStageDefinition> factoryStageList;
}
