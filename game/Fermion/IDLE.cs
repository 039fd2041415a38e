using UnityEngine;

namespace Fermion {

  /// <summary>
  /// The base state: the fermion wanders about the spot where it came to rest, pausing between
  /// walks, and stands still while its menu is open. It checks the day cycle and falls asleep at
  /// night.
  /// </summary>
  public class IDLE : FermionState {

    public const float MIN_PAUSE = 2f;
    public const float MAX_PAUSE = 5f;

    private static readonly string[] idleTriggers = { Constants.ANIMPARAM_IDLE, Constants.ANIMPARAM_IDLE2, Constants.ANIMPARAM_IDLE3 };

    private Vector3 centre;
    private bool hasCentre;
    private bool walking;
    private Vector3 walkTarget;
    private float pauseLeft;

    public override void OnEnter() {
      Settle();
    }

    public override void OnReEnter() {
      Settle();
    }

    /// <summary>
    /// Wandering starts afresh from wherever the fermion now is.
    /// </summary>
    private void Settle() {
      hasCentre = false;
      walking = false;
      pauseLeft = Random.Range(MIN_PAUSE, MAX_PAUSE);
      WalkType = global::PocoFermion.WalkType.WalkTypeIdle;
    }

    public override void OnUpdate() {
      PocoFermion.CheckDayNight();
      if (StateMachine.CurrentState != this) {
        return;
      }

      if (!hasCentre) {
        centre = PocoFermion.Position;
        hasCentre = true;
      }

      if (PocoFermion.menuShowing) {
        WalkType = global::PocoFermion.WalkType.WalkTypeIdle;
        return;
      }

      float dt = Time.deltaTime;
      if (walking) {
        StickToGround();
        if (PocoFermion.MoveTowards(walkTarget, fermionDef.wanderSpeed, dt)) {
          walking = false;
          WalkType = global::PocoFermion.WalkType.WalkTypeIdle;
          pauseLeft = Random.Range(MIN_PAUSE, MAX_PAUSE);
          if (FermionBehaviour) {
            FermionBehaviour.SetAnimTrigger(idleTriggers[Random.Range(0, idleTriggers.Length)]);
          }
        }
      } else {
        pauseLeft -= dt;
        if (pauseLeft <= 0f) {
          walkTarget = PickWanderPoint();
          walking = true;
          WalkType = global::PocoFermion.WalkType.WalkTypeWalk;
        }
      }
    }

    /// <summary>
    /// A random point within the wander radius of the centre; a fermion in the entangled area
    /// stays in it.
    /// </summary>
    private Vector3 PickWanderPoint() {
      Vector2 offset = Random.insideUnitCircle * PocoFermion.fermionDefinitions.maximumWanderRadius;
      Vector3 point = centre + new Vector3(offset.x, 0f, offset.y);
      EntanglementField field = EntanglementField.Instance();
      if (field.IsEntangled(centre) && !field.IsEntangled(point)) {
        return centre;
      }
      return point;
    }

    public override string DebugString {
      get { return "<color=green>IDLE</color>"; }
    }

    public override string UIString {
      get { return "<color=white>Wandering about</color>"; }
    }

    public override string UIStringShort {
      get { return "Idle"; }
    }
  }
}
