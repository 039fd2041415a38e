/*
 * Samples the battery level once a minute into a five-slot ring buffer. It averages the change
 * between neighbouring samples and divides the current level by that rate to estimate how long the
 * battery will last.
 */
using UnityEngine;
using System.Diagnostics;

public static class BatteryLife
{
  const int MAX_READINGS = 5;
  static float[] perMinuteReadings = new float[MAX_READINGS];
  static int i = 0;
  static float deltaT = 0.0f;

  /// <summary>
  /// Calls to Update are removed at compile time unless MONITOR_ENABLED is defined, so no samples
  /// are then recorded.
  /// </summary>
  [Conditional("MONITOR_ENABLED")]
  public static void Update()
  {
    deltaT += Time.deltaTime;

    if (deltaT >= 60f)
    {
      perMinuteReadings[i] = SelvavikUtil.GetBatteryLevel();

      i++;
      deltaT = 0f;

      if (i >= MAX_READINGS)
      {
        i = 0;
      }
    }
  }

  public static float GetPercentPerMinuteAverage()
  {
    int numReadings = 1;
    float totalDiff = 0;

    // Walks the pairs (0,1) to (3,4); the wrap-around pair (4,0) is never used.
    for (int j = 0; j < MAX_READINGS - 1; j++)
    {
      float diff = 0;

      // Slot i is the next to be overwritten, so this pair spans the newest and the oldest sample
      // and is skipped. For example, i = 3 skips (2,3) and divides by 3, while i = 0 skips nothing
      // and divides by 4.
      if (j + 1 == i)
      {
        numReadings = 2; // if we are at the current index, we won't have a pair                                                                                           
      }
      else
      {
        diff = System.Math.Abs(perMinuteReadings[j + 1] - perMinuteReadings[j]);
      }

      totalDiff += diff;
    }

    return totalDiff / (MAX_READINGS - numReadings);
  }

  public static float GetPredictedBatteryLife()
  {
    float average = GetPercentPerMinuteAverage();
    float batteryLevel = SelvavikUtil.GetBatteryLevel();

    return batteryLevel / average;
  }
}
