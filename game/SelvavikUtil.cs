using System.Diagnostics;
using Debug = UnityEngine.Debug;

/// <summary>
/// Trace logging of the calling method, timing of a traced section, and the device's battery.
/// </summary>
public static class SelvavikUtil
{
	static readonly Stopwatch traceWatch = new Stopwatch();
	static string traceName;

	/// <summary>
	/// Logs the name of the method that called it.
	/// </summary>
	public static void Trace()
	{
		Debug.Log("TRACE " + __FUNCTION_.GetMethodName(2));
	}

	public static void TraceWithPostfix(string postfix)
	{
		Debug.Log("TRACE " + __FUNCTION_.GetMethodName(2) + " " + postfix);
	}

	/// <summary>
	/// Starts timing the caller's section; EndTrace logs how long it took.
	/// </summary>
	public static void StartTrace()
	{
		traceName = __FUNCTION_.GetMethodName(2);
		traceWatch.Restart();
	}

	public static void EndTrace()
	{
		traceWatch.Stop();
		Debug.Log("TRACE " + traceName + " took " + traceWatch.Elapsed.TotalMilliseconds.ToString("0.###") + " ms");
	}

	/// <summary>
	/// The battery charge from 0 to 1, as the device reports it.
	/// </summary>
	public static float GetBatteryLevel()
	{
		return UnityEngine.SystemInfo.batteryLevel;
	}
}
