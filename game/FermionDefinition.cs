using System;
using UnityEngine;

/// <summary>
/// class that holds settings for each fermion type.
/// </summary>
[Serializable]
public class FermionDefinition {
  [Tooltip("Description of what's in this slot. Not used by code")]
  public string FermionLabelAbove;

  public string name;
  public FermionType type;
  public GameObject prefab;
  /// <summary>
  /// Used instead of prefab while the fermion is asleep with no interaction.
  /// </summary>
  public GameObject inactivePrefab;
  public WeatherManager.Condition defaultSkill;

  /// <summary>
  /// The main player facing icon for this fermion. Used
  /// by menus and everywhere.
  /// </summary>
  public Sprite familyIcon;
  
  public Sprite fullBodyIcon;
  public Sprite headIcon;

  public string tapGrabAudioId;
  public string confirmAudioId;
  public string denyAudioId;
  public string sleepAudioId;

  public float wanderSpeed = 1.0f;
  public float spawnTime = 3.0f;

  /// <summary>
  /// Per-type drag flag; FermionBehaviour's own drag check reads state, quest lock and
  /// PocoFermion.Draggable instead.
  /// </summary>
  public bool canBeDragged = true;
}
