/*
 * Presents a reflected property through IFieldInfo. A property marked Obsolete is reported as
 * neither readable nor writable, reads of it return null, and writes to it are skipped.
 */
using System;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Adapter that makes a PropertyInfo appear to be an IFieldInfo
/// </summary>
internal class PropertyInfoAdapter : IFieldInfo
{
	private PropertyInfo _pi;

	public PropertyInfoAdapter(PropertyInfo pi)
	{
		_pi = pi;
	}

	public string Name
	{
		get { return _pi.Name; }
	}

	public bool CanRead
	{
		get { return !IsObsolete; }
	}

	private bool IsObsolete
	{
		get { return _pi.GetCustomAttributes(typeof(ObsoleteAttribute), false).Length > 0; }
	}

	public bool CanWrite
	{
		get { return CanRead && _pi.CanWrite; }
	}

	public Type FieldType
	{
		get { return _pi.PropertyType; }
	}

	public object GetValue(object obj)
	{
		try
		{
			// A getter that throws NotSupportedException is logged and read as null. Other
			// exceptions propagate.
			return IsObsolete ? null : _pi.GetValue(obj, null);
		}
		catch (NotSupportedException e)
		{
			Debug.Log(e);
			return null;
		}
	}

	public void SetValue(object obj, object value)
	{
		try
		{
			// CanWrite is checked on every call, so a read-only or obsolete property is silently
			// left unchanged.
			if (CanWrite)
			{
				_pi.SetValue(obj, value, null);
			}
		}
		catch (NotSupportedException)
		{
		}
	}

	public object[] GetCustomAttributes(bool inherit)
	{
		return _pi.GetCustomAttributes(inherit);
	}

	public object[] GetCustomAttributes(Type type, bool inherit)
	{
		return _pi.GetCustomAttributes(type, inherit);
	}

	public override string ToString()
	{
		return _pi.ToString();
	}
}
