/*
 * Counts remainingTime down each update, starting at REST_TIME or at a saved value, and pops the
 * state once it reaches zero. Entering or showing sets the shelter-in animation and the sleep
 * particles; exiting clears both and fires shelter-out.
 */
using UnityEngine;

namespace Fermion {

  /// <summary>
  /// Resting in the shelter: the fermion goes in, sleeps there (its Zs show) for REST_TIME seconds
  /// and comes out again. It can't be picked up or tapped meanwhile.
  /// </summary>
  public class RESTATSHELTERSTATE : FermionState {

    public const float REST_TIME = 60f;

    public RESTATSHELTERSTATE() : base() {
      remainingTime = REST_TIME;
    }

    public RESTATSHELTERSTATE(StorageObject stateObject) : base() {
      // Resumes with the saved time, so a reload continues the countdown instead of restarting it.
      remainingTime = stateObject.remainingTime;
    }

    public override void OnEnter() {
      WalkType = global::PocoFermion.WalkType.WalkTypeIdle;
      GoIn();
    }

    public override void OnShow() {
      // Replays the visuals when the behaviour appears mid-rest; GoIn does nothing without one.
      GoIn();
    }

    private void GoIn() {
      if (FermionBehaviour) {
        FermionBehaviour.SetAnimBool(Constants.ANIMPARAM_SHELTER_IN, true);
        FermionBehaviour.SetSleepParticle(true);
      }
    }

    public override void OnUpdate() {
      WalkType = global::PocoFermion.WalkType.WalkTypeIdle;
      remainingTime -= Time.deltaTime;
      if (remainingTime <= 0f) {
        PocoFermion.PopState();
      }
    }

    public override void OnExit() {
      if (FermionBehaviour) {
        FermionBehaviour.SetAnimBool(Constants.ANIMPARAM_SHELTER_IN, false);
        FermionBehaviour.SetAnimTrigger(Constants.ANIMPARAM_SHELTER_OUT);
        FermionBehaviour.SetSleepParticle(false);
      }
    }

    public override bool CanBeDragged {
      get { return false; }
    }

    public override string DebugString {
      // Max hides the negative overshoot of the last frame, and CeilToInt rounds up, so 0.2 s left
      // shows as 1s.
      get { return "<color=silver>--RESTATSHELTER--</color> " + Mathf.CeilToInt(Mathf.Max(0f, remainingTime)) + "s"; }
    }

    public override string UIString {
      get { return "<color=silver>Resting in the shelter</color>"; }
    }

    public override string UIStringShort {
      get { return "Resting"; }
    }
  }
}
