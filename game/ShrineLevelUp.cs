using UnityEngine;


/// <summary>
/// Plays the level-up smoke and sound; the smoke stops on the ShrineDone animation event, or after
/// 3 seconds if that event never arrives.
/// </summary>
public class ShrineLevelUp : MonoBehaviour, IAnimEventHandler
{
    public ParticleSystem earthSmoke;
    private float earthSmokeFallBackTimer;
    private bool earthSmokeFired;

    private bool resetAbsoluteLevel;

    // Use this for initialization
    void Start()
	{
	}
	
	/// <summary>
	/// Only sets a flag; Update calls this again and clears the flag in the same frame.
	/// </summary>
	public void SetLevel(int level)
    {
        resetAbsoluteLevel = true;
    }

    public void TriggerLevelUp(int level)
    {
        if (earthSmoke)
        {
            // Stopping first restarts the particle system if it is already playing.
            earthSmoke.Stop();
            earthSmoke.Play();
            earthSmokeFired = true;
            earthSmokeFallBackTimer = 0.0f;
        }

        // The sound is played only while the core controller exists.
        if (CoreController.Instance())
        {
            AudioManager.Instance().PlayAudioAtLocation(transform.position, "ENTANGLEMENT_LEVELUP", -1);     
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (resetAbsoluteLevel)
        {
            SetLevel(0);
            resetAbsoluteLevel = false;
        }

        if (earthSmokeFired && earthSmoke)
        {
            earthSmokeFallBackTimer += Time.deltaTime;
            if (earthSmokeFallBackTimer > 3.0f)
            {
                //only need this in the case that it never receives a done event, just a failsafe..
                earthSmokeFallBackTimer = 0.0f;
                earthSmokeFired = false;
                earthSmoke.Stop();
            }
        }
    }

    //saying this is done is a way of forcing the particle to stop
    public bool eventHandler(string eventString)
    {
        if (eventString == "ShrineDone")
        {
            if (earthSmoke)
            {
                earthSmoke.Stop();
                earthSmokeFallBackTimer = 0.0f;
                earthSmokeFired = false;
            }

            return true;
        }

        return false;
    }
}
