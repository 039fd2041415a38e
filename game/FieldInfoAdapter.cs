using System;
using System.Reflection;

/// <summary>
/// Adapter that makes a FieldInfo appear to be an IFieldInfo
/// </summary>
internal class FieldInfoAdapter : IFieldInfo
{
	private FieldInfo _fi;

	public FieldInfoAdapter(FieldInfo fi)
	{
		_fi = fi;
	}

	public string Name
	{
		get { return _fi.Name; }
	}

	/// <summary>
	/// Only an Obsolete attribute declared on the field itself is checked, not inherited ones.
	/// </summary>
	public bool CanRead
	{
		get
		{
			// Obsolete fields are treated as unreadable
			bool obsolete = _fi.GetCustomAttributes(typeof(ObsoleteAttribute), false).Length > 0;
			return !obsolete;
		}
	}

	public bool CanWrite
	{
		get { return CanRead && !_fi.IsLiteral && !_fi.IsInitOnly; }
	}

	public Type FieldType
	{
		get { return _fi.FieldType; }
	}

	/// <summary>
	/// GetValue doesn't check CanRead; SetValue writes only when CanWrite.
	/// </summary>
	public object GetValue(object obj)
	{
		return _fi.GetValue(obj);
	}

	public void SetValue(object obj, object value)
	{
		if (CanWrite) _fi.SetValue(obj, value);
	}

	public object[] GetCustomAttributes(bool inherit)
	{
		return _fi.GetCustomAttributes(inherit);
	}

	public object[] GetCustomAttributes(Type type, bool inherit)
	{
		return _fi.GetCustomAttributes(type, inherit);
	}

	public override string ToString()
	{
		return _fi.ToString();
	}
}
