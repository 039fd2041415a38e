/*
 * Copies one component's instance properties and fields, including private ones, onto another
 * component of the exact same runtime type using reflection, and returns the target, or null when
 * the two types differ.
 */
using System;
using System.Reflection;
using UnityEngine;

public static class ComponentExtensions
{
	public static T GetCopyOf<T>(this Component comp, T other) where T: Component
	{
		Type type = comp.GetType();
		if (type != other.GetType())
		{
			return null;
		}
		BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance
		                    | BindingFlags.DeclaredOnly;
		PropertyInfo[] pinfos = type.GetProperties(flags);

		foreach (var pinfo in pinfos)
		{
			if (pinfo.CanWrite)
			{
				try
				{
					// When a setter throws, that property keeps its old value and copying goes on
					// with the rest.
					pinfo.SetValue(comp, pinfo.GetValue(other, null), null);
				}
				catch
				{
				}
			}
		}

		FieldInfo[] finfos = type.GetFields(flags);

		foreach (var finfo in finfos)
		{
			finfo.SetValue(comp, finfo.GetValue(other));
		}

		return comp as T;
	}
}
