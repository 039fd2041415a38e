/*
 * Puts a fermion to sleep within its state machine. Entering triggers the inactive animation. The
 * state then waits for the "inactiveComplete" animation event or a two-second fallback, whichever
 * comes first, and then starts the sleep particles and calls SetPrefab. Leaving stops the
 * particles, calls SetPrefab again and triggers the active animation.
 */
using UnityEngine;

public class ASLEEP : Fermion.FermionState
{
    enum AnimState { GoingToSleep, Sleeping, WakingUp }

    public const float MAX_ANIM_TIME_OUT = 2.0f;

    /// <summary>
    /// Seconds since the last GotoSleep. It is reset on each enter and re-enter, so the fallback
    /// delay restarts.
    /// </summary>
    private float animFallbackTimer;
    /// <summary>
    /// Lets the event path and the timeout path run Sleep only once per trip into sleep.
    /// </summary>
    private bool inactiveComplete;
    private AnimState state;
    // constructor
    public ASLEEP() : base() { }

    public override void OnEnter()
    {
        GotoSleep();
    }

    public override void OnReEnter()
    {
        GotoSleep();
    }

    private void GotoSleep()
    {
        if (FermionBehaviour)
        {
            FermionBehaviour.SetAnimTrigger(Constants.ANIMPARAM_INACTIVE);
            animFallbackTimer = 0;
            inactiveComplete = false;
            state = AnimState.GoingToSleep;
        }
    }

    private void Sleep()
    {
        if (FermionBehaviour)
        {
            state = AnimState.Sleeping;
            FermionBehaviour.sleepParticle.Play();
            FermionBehaviour.sleepParticle.gameObject.SetActive(true);
            FermionBehaviour.SetPrefab();
        }
    }

    public override void OnExit()
    {
        if (FermionBehaviour)
        {
            FermionBehaviour.SetPrefab();

            FermionBehaviour.sleepParticle.gameObject.SetActive(false);
            FermionBehaviour.sleepParticle.Stop();

            state = AnimState.WakingUp;
            FermionBehaviour.SetAnimTrigger(Constants.ANIMPARAM_ACTIVE);
        }
    }

    public override void OnUpdate()
    {
        animFallbackTimer += Time.deltaTime;
        PocoFermion.CheckDayNight();
        // Set every frame, so the fermion stays idle while asleep.
        WalkType = global::PocoFermion.WalkType.WalkTypeIdle;

        // Fallback for when the animation event never arrives. With no event, Sleep runs on the
        // first frame after 2.0 seconds have built up.
        if (animFallbackTimer >= MAX_ANIM_TIME_OUT && !inactiveComplete && state == AnimState.GoingToSleep)
        {
            inactiveComplete = true;
            Sleep();
        }
    }

    public override bool AnimEventRecieved(string eventString)
    {
        if (eventString == "inactiveComplete" && !inactiveComplete)
        {
            if (state == AnimState.GoingToSleep)
            {
                inactiveComplete = true;
                Sleep();
                return true;
            }
            return false;
        }

        return false;
    }

    public override string DebugString
    {
        get
        {
            return "<color=silver>--ASLEEP--</color>";
        }
    }

    public override string UIString { get { return "<color=silver>Sleeping</color>"; } }
    public override string UIStringShort { get { return "Resting"; } }
}
