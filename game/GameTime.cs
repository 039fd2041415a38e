/*
 * Tracks game time as a start second set from the server plus seconds counted locally. Nothing is
 * counted until SetTimeFromServer stores a nonzero value. Together with the value from
 * SetLastUpdateTime, that start gives TimeToSim, the gap to replay on startup.
 */
using UnityEngine;

public class GameTime {
    //Used to sim game times back on startup
    private long startTimeServerSeconds = 0;
    private long lastUpdateTime = 0;

    //NON static, per instance
    private float secondsInGame = 0;

    public void SetTimeFromServer(int seconds) {
        Debug.Log("#core#/SetTimeFromServer1:" + startTimeServerSeconds);
        startTimeServerSeconds = seconds;
        Debug.Log("#core#\\SetTimeFromServer2:" + startTimeServerSeconds);
    }
    public void SetLastUpdateTime(long seconds) {
        Debug.Log("#core#/SetLastUpdateTime1:" + lastUpdateTime);
        lastUpdateTime = seconds;
        Debug.Log("#core#\\SetLastUpdateTime2:" + lastUpdateTime);
    }

    public void IncrementSeconds(float dt) {
		// A frame delta above 0.1 is capped at 0.1, so a long stall such as a pause moves time
		// forward by only 0.1; SimGameTimeForward has no cap.
		if ( dt > 0.1f )//PAUSED
		{
			dt = 0.1f;
		}

		if (startTimeServerSeconds != 0) {
			secondsInGame += dt;
		}
    }

    public void SimGameTimeForward(float dt) {
        Debug.Log("#core#SimGameTimeForward:" + dt);
        if (startTimeServerSeconds != 0) {
            secondsInGame += dt;
        }
    }

    public long CurrentServerSeconds() {
        // Fractional seconds are truncated: a start of 1000 with 2.7 seconds counted gives 1002.
        return startTimeServerSeconds + (int)secondsInGame;
    }

    public int TimeToSim() {
        Debug.Log(string.Format("#core#TimeToSim startTimeServerSeconds:{0} lastUpdateTime:{1}", startTimeServerSeconds, lastUpdateTime));
        if (startTimeServerSeconds != 0 && lastUpdateTime != 0) {
            // Example: a start of 1000 and a last update of 940 give 60; a negative gap, or either
            // value being zero, gives 0.
            long timeGap = startTimeServerSeconds - lastUpdateTime;
            if (timeGap >= 0)
                return (int)timeGap;
        }
        return 0;
    }

    public long SimStartTime() {
        return lastUpdateTime;
    }
}
