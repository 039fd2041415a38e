using UnityEngine;

namespace Fermion {

  /// <summary>
  /// The fermion turns into a particle, flies to the target at the teleport speed and turns back
  /// into itself there. It then leaves this state and goes on in the state it was given: the one
  /// below (already on the stack), or a new one pushed on arrival.
  /// </summary>
  public class TELEPORT : FermionState {

    private readonly FermionState nextState;
    private bool pushNextOnArrival;
    private bool isParticle;

    public TELEPORT(Vector3 target, FermionState nextState) : base() {
      Target = target;
      this.nextState = nextState;
    }

    public Vector3 Target { get; private set; }

    public override void OnEnter() {
      pushNextOnArrival = nextState != null && !StateMachine.Contains(nextState);
      WalkType = global::PocoFermion.WalkType.WalkTypeIdle;
      BecomeParticle();
    }

    public override void OnShow() {
      isParticle = false;
      BecomeParticle();
    }

    public override void OnHide() {
      isParticle = false;
    }

    private void BecomeParticle() {
      if (FermionBehaviour && FermionBehaviour.animController && !isParticle) {
        FermionBehaviour.SetAnimTrigger(Constants.ANIMPARAM_TELEPORTOUT);
        FermionBehaviour.BecomeParticle();
        isParticle = true;
      }
    }

    private void BecomeFermion() {
      if (FermionBehaviour && isParticle) {
        FermionBehaviour.BecomeFermion();
        FermionBehaviour.SetAnimTrigger(Constants.ANIMPARAM_TELEPORTIN);
      }
      isParticle = false;
    }

    public override void OnUpdate() {
      // Unseen, the trip takes no time.
      bool arrived = !FermionBehaviour ||
        PocoFermion.MoveTowards(Target, PocoFermion.fermionDefinitions.teleportSpeed, Time.deltaTime);
      if (arrived) {
        Arrive();
      }
    }

    public override void SimTime(float dt) {
      Arrive();
    }

    private void Arrive() {
      Vector3 landing = LandUtil.GetGroundPos(Target);
      BecomeFermion();
      PocoFermion.OnMove(landing);
      stickFermionToGround = true;

      // Only the state on top leaves; a teleport already cleared away does nothing here.
      if (StateMachine.CurrentState != this) {
        return;
      }
      PocoFermion.PopState();
      if (pushNextOnArrival) {
        PocoFermion.PushState(nextState);
      }
    }

    public override void OnExit() {
      BecomeFermion();
    }

    public override bool allowFlying {
      get { return true; }
    }

    public override string DebugString {
      get { return "<color=magenta>TELEPORT</color>"; }
    }

    public override string UIString {
      get { return "<color=white>Teleporting</color>"; }
    }

    public override string UIStringShort {
      get { return "Teleporting"; }
    }
  }
}
