using System;

/// <summary>
/// A member that the debug inspector can read and write, whether a field or a property
/// (FieldInfoAdapter, PropertyInfoAdapter).
/// </summary>
public interface IFieldInfo
{
	string Name { get; }
	bool CanRead { get; }
	bool CanWrite { get; }
	Type FieldType { get; }
	object GetValue(object obj);
	void SetValue(object obj, object value);
	object[] GetCustomAttributes(bool inherit);
	object[] GetCustomAttributes(Type type, bool inherit);
}
