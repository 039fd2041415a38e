// Stand-in for Fabric's Answers analytics kit: a custom event is written to the log
// (UnityEngine.Debug.Log) with its attributes, and goes nowhere else.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Fabric.Answers
{
	public static class Answers
	{
		public static void LogCustom(string eventName, Dictionary<string, object> customAttributes)
		{
			string attributes = customAttributes == null || customAttributes.Count == 0 ? ""
				: " {" + string.Join(", ", customAttributes.Select(a => a.Key + ": " + a.Value)) + "}";
			Debug.Log("Answers: " + eventName + attributes);
		}
	}
}
