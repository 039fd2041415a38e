/*
 * Serves as the base for every fermion state in the state machine. Each lifecycle and trigger hook
 * is an empty virtual for subclasses to override, except OnSwitch, which runs OnExit. States reach
 * the scene through PocoFermion, whose FermionBehaviour supplies the GameObject and transform, and
 * each helper yields null when the behaviour is missing. Ground sticking is requested by raising
 * the behaviour's flag; the behaviour's Update acts on it and clears it once the transform sticks.
 * SimTime counts the remaining time down, and ToStorageObject saves it with the state's class
 * name.
 */
using UnityEngine;

namespace Fermion {

  public class FermionState : PdaStateMachine.IPdaState {

    public FermionStateMachine StateMachine;
    public PocoFermion PocoFermion;

    public virtual void OnEnter() { }
    public virtual void OnReEnter() { }
    public virtual void OnUpdate() { }
    public virtual void OnExit() { }
    public virtual void OnSwitch() { OnExit(); }
    public virtual void OnPassiveUpdate() { }
    public virtual void OnShow() { }
    public virtual void OnHide() { }

    public virtual void OnTriggerEnter(Collider other) { }
    public virtual void OnTriggerStay(Collider other) { }
    public virtual void OnTriggerExit(Collider other) { }

# region State Message Overrides

    public virtual string DebugString {
      get { return ToString(); }
    }
    public virtual string UIString {
      get { return string.Empty; }
    }
    public virtual string UIStringShort {
      get { return string.Empty; }
    }
    public virtual string UIStringCancel {
      get { return "Cancel"; }
    }

    public virtual bool AnimEventRecieved(string eventString) {
      return true;
    }

# endregion

# region RefHelpers

    protected FermionBehaviour FermionBehaviour {
      get { return PocoFermion.FermionBehaviour; }
    }

    protected GameObject GameObject {
      get { return FermionBehaviour ? FermionBehaviour.gameObject : null; }
    }

    protected Transform FermionTransform {
      get { return GameObject ? GameObject.transform : null; }
    }

# endregion

# region Ground Stickiness Controls

    protected int groundCheckFrames;
    protected int groundCheckFrameBoundary = 8;

    /// <summary>
    /// With waitForFrameBoundary true, the flag is raised only on every groundCheckFrameBoundary-th
    /// call. With the default of 8, calls one to seven just count, and the eighth resets the
    /// counter to 0 and raises the flag. Passing false raises it at once without touching the
    /// counter.
    /// </summary>
    protected void StickToGround(bool waitForFrameBoundary = true) {
      if (waitForFrameBoundary == false) {
        stickFermionToGround = true;
        return;
      }

      groundCheckFrames++;
      if (groundCheckFrames >= groundCheckFrameBoundary) {
        groundCheckFrames = 0;
        stickFermionToGround = true;
      }
    }

    /// <summary>
    /// Forwards to FermionBehaviour's field; it reads false and ignores writes when no behaviour is
    /// attached.
    /// </summary>
    public bool stickFermionToGround {
      get { return FermionBehaviour && FermionBehaviour.stickFermionToGround; }
      set {
        if (FermionBehaviour) {
          FermionBehaviour.stickFermionToGround = value;
        }
      }
    }

# endregion

# region Movement

    /// <summary>
    /// Shifts this fermion 0.1 units per call along the direction MathUtil.GetRepulseDir returns
    /// for its own and the other collider's positions.
    /// </summary>
    protected void RepulseMeFromCollider(Collider other) {
      Vector3 attacker = other.transform.position;
      Vector3 defender = this.transform.position;
      Vector3 repulseDir = MathUtil.GetRepulseDir(defender, attacker);
      transform.position += repulseDir * 0.1f;
    }

    public PocoFermion.WalkType WalkType {
      get { return PocoFermion.walkType; }
      set { PocoFermion.walkType = value; }
    }

# endregion

    public FermionDefinition fermionDef {
      get { return PocoFermion.FermionDef; }
    }

    public Transform transform {
      get { return FermionBehaviour ? FermionBehaviour.transform : null; }
    }

#region StateStorage

    public float remainingTime { get; protected set; }

    public class StorageObject {
      public string state;
      public float remainingTime;
      public string stateInfo;
      public int endPointIndex;
    }

    /// <summary>
    /// The base snapshot keeps only the concrete class name and the remaining time; stateInfo is
    /// empty and endPointIndex is 0 unless a subclass overrides this.
    /// </summary>
    public virtual StorageObject ToStorageObject() {
      StorageObject stateObject = new StorageObject();
      stateObject.state = GetType().Name;
      stateObject.remainingTime = remainingTime;
      stateObject.stateInfo = string.Empty;
      stateObject.endPointIndex = 0;
      return stateObject;
    }
#endregion

    /// <summary>
    /// Most states can be draggable. Overriding for states that
    /// shouldn't (and can't?) be dragged
    /// </summary>
    /// <value><c>true</c> if this instance can be dragged; otherwise, <c>false</c>.</value>
    public virtual bool CanBeDragged {
      get { return true; }
    }

    /// <summary>
    /// Subtracts dt from remainingTime with no lower clamp, so the value can go below zero.
    /// </summary>
    public virtual void SimTime(float dt) {
      remainingTime -= dt;
    }

    public virtual bool allowFlying {
      get { return false; }
    }
  }
}
