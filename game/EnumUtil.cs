/*
 * Parses a string into the enum type T, optionally ignoring case.
 */
using System;

static class EnumUtil 
{
	public static T ToEnum<T>(string s, bool ignoreCase = false)
	{
		return (T)System.Enum.Parse( typeof(T), s, ignoreCase );
	}
}
