using UnityEngine;

namespace Fermion {

  /// <summary>
  /// Searching the world outside the entangled area for SEARCH_TIME seconds, with a clue on the
  /// ground beside the fermion. It then finds a gem of its weather, which goes to the player's
  /// storage, and teleports back into the field.
  /// </summary>
  public class SEARCHWORLD : FermionState {

    public const float SEARCH_TIME = 60f;

    private static readonly Vector3 clueOffset = new Vector3(0.5f, 0f, 0.5f);

    public SEARCHWORLD(Vector3 searchPosition) : base() {
      remainingTime = SEARCH_TIME;
    }

    public SEARCHWORLD(StorageObject stateObject) : base() {
      remainingTime = stateObject.remainingTime;
    }

    public override void OnEnter() {
      WalkType = global::PocoFermion.WalkType.WalkTypeIdle;
      StartSearching();
    }

    /// <summary>
    /// Put back in the entangled area (dropped there, say), the fermion stops searching.
    /// </summary>
    public override void OnReEnter() {
      if (EntanglementField.Instance().IsEntangled(PocoFermion.Position)) {
        PocoFermion.PopState();
        return;
      }
      StartSearching();
    }

    public override void OnShow() {
      StartSearching();
    }

    private void StartSearching() {
      if (FermionBehaviour) {
        FermionBehaviour.SetAnimTrigger(Constants.ANIMPARAM_SEARCH_IN);
        if (FermionBehaviour.clueObject == null && FermionBehaviour.clueObjectPrefab) {
          FermionBehaviour.CreateClueObject(PocoFermion.Position + clueOffset);
          PocoFermion.SomethingHappened(BrasarixEvent.ClueAppears, string.Empty);
        }
      }
    }

    public override void OnUpdate() {
      WalkType = global::PocoFermion.WalkType.WalkTypeIdle;
      StickToGround();
      remainingTime -= Time.deltaTime;
      if (remainingTime <= 0f) {
        Found();
      }
    }

    private void Found() {
      if (FermionBehaviour) {
        FermionBehaviour.SetAnimTrigger(Constants.ANIMPARAM_FOUND);
      }

      WeatherGemDefinitionData gem = WeatherManager.Instance().GetWeatherGemDataForCondition(fermionDef.defaultSkill);
      if (gem) {
        StorageRuntimeManager.Instance().AddItemCount(gem, 1);
        PocoFermion.SomethingHappened(BrasarixEvent.FoundLoot, gem.name);
      }
      PocoFermion.SomethingHappened(BrasarixEvent.CompleteQuarkJob, string.Empty);

      PocoFermion.PopState();
      PocoFermion.ReturnToField();
    }

    public override void OnExit() {
      if (FermionBehaviour) {
        FermionBehaviour.DestroyClueObject();
      }
    }

    public override string DebugString {
      get { return "<color=orange>SEARCHWORLD</color> " + Mathf.CeilToInt(Mathf.Max(0f, remainingTime)) + "s"; }
    }

    public override string UIString {
      get { return "<color=white>Searching for " + fermionDef.defaultSkill + " weather</color>"; }
    }

    public override string UIStringShort {
      get { return "Searching"; }
    }
  }
}
