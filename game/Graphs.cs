/*
 * Collects float samples into named graphs held in static dictionaries so other code can read
 * them. Scalar logging is compiled in only under DEBUG. Vector3 logging splits a vector into three
 * per-axis graphs and also lists them in a named group. Each graph tracks its own min and max as
 * samples arrive.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Utility for listing out values in a way that support lets you to easily see a graph.
/// Allows you to view graphs over time as well as track domain-specific messages.
/// Not intended for shipping. Only used for prerelease projects.
/// Use Graphs.Log().
/// </summary>
public class Graphs
{
	private static readonly Dictionary<string, Graph> graphs = new Dictionary<string, Graph>();
	private static readonly Dictionary<string, GraphGroup> graphGroups = new Dictionary<string, GraphGroup>();

	/// <summary>
	/// Calls to these overloads, along with their argument evaluation, are removed from callers
	/// compiled without DEBUG.
	/// </summary>
	[System.Diagnostics.Conditional("DEBUG")]
	public static void Log(string label, float y)
	{
	}

	[System.Diagnostics.Conditional("DEBUG")]
	public static void Log(string label, float x, float y)
	{
		if (!graphs.ContainsKey(label))
		{
			graphs[label] = new Graph(label);
		}
		// The caller's x becomes the sample's time, so it need not be a clock value.
		Datum datum = new Datum() {value = y, time = x};
		graphs[label].Add(datum);
	}

	/// <summary>
	/// Not conditional, so it runs in every build. Label "pos" feeds graphs "pos.x", "pos.y" and
	/// "pos.z", each stamped with Time.time.
	/// </summary>
	public static GraphGroup Log(string label, Vector3 v)
	{
		if (!graphGroups.ContainsKey(label))
		{
			graphGroups[label] = new GraphGroup(label);
		}
		GraphGroup group = graphGroups[label];
		LogVector(label, v, group);
		return group;
	}

	private static void LogVector(string label, Vector3 v, GraphGroup group)
	{
		Log(label + ".x", v.x, group);
		Log(label + ".y", v.y, group);
		Log(label + ".z", v.z, group);
	}

	private static void Log(string label, float f, GraphGroup group)
	{
		if (!graphs.ContainsKey(label))
		{
			graphs[label] = new Graph(label);
		}
		// The group holds the same Graph object as the global dictionary, so both see every
		// sample.
		group.graphs[label] = graphs[label];
		graphs[label].Add(new Datum() {value = f, time = Time.time});
	}

	public class Datum
	{
		public float value;
		public float time;
	}

	public class Graph
	{
		private readonly List<Datum> _data = new List<Datum>();

		public Graph(string label)
		{
			Label = label;
			MaxY = 0;
			MinY = 0;
		}

		public string Label
		{
			get;
			private set;
		}

		public void Add(Datum datum)
		{
			Data.Add(datum);
			// MinY and MaxY start at 0. The first sample overwrites both, so samples 5 then 3 give
			// the range 3..5, not 0..5.
			if (Data.Count == 1)
			{
				float v = datum.value;
				MaxY = v;
				MinY = v;
			}

			MinY = Math.Min(MinY, datum.value);
			MaxY = Math.Max(MaxY, datum.value);
		}

		public List<Datum> Data
		{
			get { return _data; }
		}

		public float MinY
		{
			get;
			private set;
		}

		public float MaxY
		{
			get;
			private set;
		}
	}

	public class GraphGroup
	{
		public string label;
		public Dictionary<string, Graph> graphs = new Dictionary<string, Graph>();

		public GraphGroup(string label)
		{
			this.label = label;
		}
	}

	public static Dictionary<string, Graph> GetGraphs()
	{
		return graphs;
	}

	public static List<GraphGroup> GetGraphGroups()
	{
		return ArrayUtil.ToList<GraphGroup>(graphGroups.Values);
	}
}
