/*
 * Holds the serialized per-type fermion definitions, per-level info, and the prefabs, icons and
 * tuning values shared by every fermion type. Lookups scan the lists in order and take the first
 * entry whose type or level matches.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class FermionDefinitionData : EditorObjects {
  public List<FermionDefinition> fermionDefinitionList;
  public List<FermionLevelInfo> levelInfo;

  public GameObject fermionParticlePrefab;
  public GameObject zedParticle;
  public GameObject materializeParticlePrefab;
  public GameObject clueObjectPrefab;

  [Header("Settings for all fermion types")]
  public float maximumWanderRadius = 1.5f;
  public float particleWanderSpeed = 3.0f;
  public float fermionRotationSpeed = 8.0f;
  public float particleRotationSpeed = 20.0f;
  public float teleportSpeed = 10.0f;

  public float transferQuantaTimeOut = 5.0f;

  public Sprite sleepIcon;
  public Sprite activeIcon;

  [Serializable]
  public class FermionLevelInfo {
    public int level;
  }


  /// <summary>
  /// List.Find returns null when no entry has that level.
  /// </summary>
  public FermionLevelInfo GetFermionLevelInfo(int level) {
    return levelInfo.Find(l => l.level == level);
  }

  public FermionDefinition GetFermionDefinitionDataFromType(FermionType type) {
    for (int i = 0; i < fermionDefinitionList.Count; i++) {
      if (fermionDefinitionList[i].type == type) {
        return fermionDefinitionList[i];
      }
    }
    return null;
  }

  /// <summary>
  /// When no definition has the type, it logs a warning and returns 0, the index of the first
  /// entry, rather than failing.
  /// </summary>
  public int GetFermionDefinitionIndexFromType(FermionType type) {
    for (int i = 0; i < fermionDefinitionList.Count; i++) {
      if (fermionDefinitionList[i].type == type) {
        return i;
      }
    }

    Debug.LogWarning("GetFermionTypeIndexFromType() - Could not find fermion type from name: " + type);
    return 0;
  }
}
