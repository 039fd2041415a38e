using RSG;
using UnityEngine;

public static class PromiseExtensions
{
	/// <summary>
	/// Handles a rejection by logging it, so that the chain goes on and Done sees no error.
	/// </summary>
	public static IPromise WithDefaultErrorHandling(this IPromise promise)
	{
		return promise.Catch(ex => Debug.LogWarning("#promise#" + ex.GetType().Name + ": " + ex.Message));
	}
}
