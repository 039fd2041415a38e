/*
 * Counts retry attempts against limits set at construction. Because this is a struct, Reset only
 * clears the copy it is called on.
 */
using UnityEngine;

public struct RetryConnectionParams
{
    public int retryCount;
    public int Max_Attempts;
    public int Max_Silent_Retries;

    public RetryConnectionParams(int maxAttempts, int maxSilentRetries) {
        retryCount = 0;
        Max_Attempts = maxAttempts;
        Max_Silent_Retries = maxSilentRetries;
    }

    public void Reset(){
        retryCount = 0;
    }
}
