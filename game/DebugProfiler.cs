/*
 * Times named code sections in real seconds. The constructor records the start and raises a static
 * nesting level that indents the logs. End logs the elapsed milliseconds, adds them to a static
 * total and lowers the level. Output reports the call count, average and total across every
 * instance, under the name of the section started most recently.
 */
using UnityEngine;

public class DebugProfiler {
	float startTime;
	float endTime;
	string name;
	public bool output;

	static int level = 0;
	static string title;
	static int count = 0;
	static float total = 0;

	public DebugProfiler (string name, bool output)
	{
		this.name = name;
		this.output = output;
		title = name;
		level++;
		count++;
		if (output) {
			Debug.LogWarning(LevelString() + name + " started");
		}
		startTime = Time.realtimeSinceStartup;
	}
	
	public void End(){
		endTime = Time.realtimeSinceStartup;
		if (output) {
			Debug.LogWarning(LevelString() + name + " ended - " + (endTime - startTime)*1000 + "ms");
		}
		total += (endTime - startTime);
		level--;
	}
	
	public static void Output(){
		Debug.LogWarning (title +"\nTimes called: " + count + 
		                  "\nAverage time taken: " + (total/count)*1000 + "ms" + 
		                  "\nTotal time taken: " + total*1000 + "ms");
	}
	
	string LevelString()
	{
		string lvl = string.Empty;
		for (int i = 0; i < level; i++) {
			lvl += " | ";
		}
		return lvl;
	}
}
