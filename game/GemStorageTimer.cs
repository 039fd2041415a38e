/*
 * Drives an animator's "open" flag for gem storage, combining a lasting show state with a timed
 * QuickShow hold. Show starts a coroutine on UIManager's instance that waits until the animator is
 * initialized. Update must run every frame to count the 2-second hold down.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class GemStorageTimer
{
    float t;
    Animator animator;
    bool show;
    float timer = 2.0f;

    public GemStorageTimer(Animator animator)
    {
        this.animator = animator;
    }

    public void Show(bool show)
    {
        if (show != this.show)
        {
            Debug.Log("Storage:Show");
            this.show = show;
            UIManager.Instance().StartCoroutine(SetVarRoutine());
        }
    }

    IEnumerator SetVarRoutine()
    {
        while (!animator.isInitialized)
            yield return new WaitForSeconds(0.1f);
        // Stays open while a QuickShow hold is counting down; Update shuts it when the hold ends.
        animator.SetBool("open", show || t > 0.0f);
        yield break;
    }

    public void QuickShow()
    {
        t = timer;
        animator.SetBool("open", true);
    }

    public void Update()
    {
        if (t > 0.0f)
        {
            t -= Time.deltaTime;
            // If the hold expires while show is true, the panel stays open and t stays below zero.
            if (t <= 0.0f)
            {
                if(!show)
                {
                    animator.SetBool("open", false);   
                    t = 0.0f;
                }
            }
        }
    }
}
