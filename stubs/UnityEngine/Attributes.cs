// Stand-in for the engine's inspector and script attributes: markers the engine reads; here only
// SerializeField and RequireComponent change what the stand-in does, and Range keeps its bounds
// for the game to read. The others keep nothing.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	public sealed class HideInInspector : Attribute { }
	public abstract class PropertyAttribute : Attribute { }
	public class TooltipAttribute : PropertyAttribute { public TooltipAttribute(string tooltip) { } }
	public sealed class RangeAttribute : PropertyAttribute { public readonly float min, max; public RangeAttribute(float min, float max) { this.min = min; this.max = max; } }
	public class HeaderAttribute : PropertyAttribute { public HeaderAttribute(string header) { } }
	public class SpaceAttribute : PropertyAttribute { public SpaceAttribute(float height) { } }
	public class TextAreaAttribute : PropertyAttribute { public TextAreaAttribute() { } public TextAreaAttribute(int minLines, int maxLines) { } }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}
	[AttributeUsage(AttributeTargets.Class)] public sealed class DisallowMultipleComponent : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
	public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
}

namespace UnityEngine.Serialization
{
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public sealed class FormerlySerializedAsAttribute : Attribute { public FormerlySerializedAsAttribute(string oldName) { } }
}
