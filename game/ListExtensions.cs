using System.Collections.Generic;

public static class ListExtensions
{
	/// <summary>
	/// A shallow copy: a new list holding the same items, safe to iterate while the original changes.
	/// </summary>
	public static List<T> Clone<T>(this List<T> list)
	{
		return new List<T>(list);
	}
}
