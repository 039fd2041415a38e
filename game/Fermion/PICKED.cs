namespace Fermion {

  /// <summary>
  /// Held by the player during a drag: the fermion stands still and counts as selected. The drop
  /// (FermionBehaviour.OnDragEnd) takes it off again.
  /// </summary>
  public class PICKED : FermionState {

    public PICKED() : base() { }

    public override void OnEnter() {
      PocoFermion.isSelected = true;
      WalkType = global::PocoFermion.WalkType.WalkTypeIdle;
    }

    public override void OnUpdate() {
      WalkType = global::PocoFermion.WalkType.WalkTypeIdle;
    }

    public override void OnExit() {
      PocoFermion.isSelected = false;
    }

    public override string DebugString {
      get { return "<color=cyan>PICKED</color>"; }
    }

    public override string UIString {
      get { return "<color=white>Carried</color>"; }
    }

    public override string UIStringShort {
      get { return "Carried"; }
    }
  }
}
