using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// One step of the start-up sign-in. Run starts it; the step reports StepSuccessful when done, or
/// ManageRetries when an attempt failed, which tries again until the retries are used up and then
/// reports the failure.
/// </summary>
public abstract class AuthenticationStep
{
	MonoBehaviour runner;
	Action onSuccess;
	Action<string> onFailure;
	int attempts;

	public bool IsDone { get; private set; }

	/// <summary>
	/// Starts the step; runner waits out the delay between retries.
	/// </summary>
	public void Run(MonoBehaviour runner, Action onSuccess, Action<string> onFailure)
	{
		this.runner = runner;
		this.onSuccess = onSuccess;
		this.onFailure = onFailure;
		attempts = 0;
		IsDone = false;
		DoStep();
	}

	protected abstract void DoStep();

	protected void StepSuccessful()
	{
		IsDone = true;
		if (onSuccess != null)
		{
			onSuccess();
		}
	}

	/// <summary>
	/// An attempt failed (failEvent names it, where says which call): the step runs again after
	/// delay seconds, up to maxRetries more times; after that the failure is reported.
	/// </summary>
	protected void ManageRetries(string failEvent, string where, int maxRetries, float delay)
	{
		attempts++;
		Debug.LogWarning("#auth#" + failEvent + " in " + where + ", attempt " + attempts);
		Fabric.Answers.Answers.LogCustom(failEvent, null);
		if (attempts > maxRetries)
		{
			if (onFailure != null)
			{
				onFailure(failEvent);
			}
			return;
		}
		if (delay > 0f && runner)
		{
			runner.StartCoroutine(RetryAfter(delay));
		}
		else
		{
			DoStep();
		}
	}

	IEnumerator RetryAfter(float delay)
	{
		yield return new WaitForSeconds(delay);
		DoStep();
	}
}
