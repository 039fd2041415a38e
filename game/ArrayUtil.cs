using System;
using System.Collections.Generic;

/// <summary>
/// Small collection helpers over any sequence: each returns a new array or list, never the source.
/// </summary>
public static class ArrayUtil
{
	public static List<T> ToList<T>(IEnumerable<T> source)
	{
		return new List<T>(source);
	}

	public static T[] ToArray<T>(IEnumerable<T> source)
	{
		return new List<T>(source).ToArray();
	}

	public static IEnumerable<T> Where<T>(IEnumerable<T> source, Func<T, bool> predicate)
	{
		foreach (T item in source)
		{
			if (predicate(item))
			{
				yield return item;
			}
		}
	}

	public static IEnumerable<TResult> Select<T, TResult>(IEnumerable<T> source, Func<T, TResult> selector)
	{
		foreach (T item in source)
		{
			yield return selector(item);
		}
	}

	public static int Count<T>(IEnumerable<T> source, Func<T, bool> predicate)
	{
		int count = 0;
		foreach (T item in source)
		{
			if (predicate(item))
			{
				count++;
			}
		}
		return count;
	}

	/// <summary>
	/// Index of the first match, or -1.
	/// </summary>
	public static int FindIndex<T>(IList<T> source, Func<T, bool> predicate)
	{
		for (int i = 0; i < source.Count; i++)
		{
			if (predicate(source[i]))
			{
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// The smallest value the selector gives; int.MaxValue for an empty sequence.
	/// </summary>
	public static int Min<T>(IEnumerable<T> source, Func<T, int> selector)
	{
		int min = int.MaxValue;
		foreach (T item in source)
		{
			min = Math.Min(min, selector(item));
		}
		return min;
	}

	/// <summary>
	/// The first item with the lowest cost, or default(T) when there is none.
	/// </summary>
	public static T LowestCost<T>(IEnumerable<T> source, Func<T, float> cost)
	{
		T best = default(T);
		float bestCost = float.PositiveInfinity;
		bool found = false;
		foreach (T item in source)
		{
			float c = cost(item);
			if (!found || c < bestCost)
			{
				best = item;
				bestCost = c;
				found = true;
			}
		}
		return best;
	}

	public static T FindLowestCost<T>(IEnumerable<T> source, Func<T, float> cost)
	{
		return LowestCost(source, cost);
	}
}
