// Stand-in for the engine's object copy behind Object.Instantiate: a deep copy of a GameObject
// with its children and the serialised fields of its components, references inside the copied
// hierarchy pointing at the copies, as the engine's serialiser does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Cloner
	{
		internal static Object Clone(Object original, Transform parent, Vector3? position, Quaternion? rotation, bool worldPositionStays = false)
		{
			if (!Object.IsAlive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null)
			{
				var copy = (Object)Activator.CreateInstance(original.GetType(), true);
				var map = new Dictionary<object, object> { [original] = copy };
				CopyFields(original, copy, map);
				copy.name = original.name + "(Clone)";
				(copy as ScriptableObject)?.Awaken();
				return copy;
			}
			var remap = new Dictionary<object, object>();
			GameObject clone;
			using (Engine.AssetScope()) clone = Build(source, remap);
			foreach (var pair in remap.ToArray())
				if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, remap);
			clone.name = source.name + "(Clone)";
			clone.transform.localPosition = source.transform.localPosition;
			clone.transform.localRotation = source.transform.localRotation;
			clone.transform.localScale = source.transform.localScale;
			MarkInScene(clone);
			Engine.AddRoot(clone);
			if (parent != null) clone.transform.SetParent(parent, worldPositionStays || position.HasValue);
			if (position.HasValue) clone.transform.position = position.Value;
			if (rotation.HasValue) clone.transform.rotation = rotation.Value;
			Engine.ActivateTree(clone);
			return original is Component oc ? (Object)remap[oc] : clone;
		}

		static void MarkInScene(GameObject go)
		{
			go.isAsset = false;
			foreach (Transform child in go.transform) MarkInScene(child.gameObject);
		}

		static GameObject Build(GameObject src, Dictionary<object, object> remap)
		{
			var go = new GameObject(src.name, src.transform.GetType(), new Type[0]);
			go.tag = src.tag; go.layer = src.layer;
			if (!src.activeSelf) go.SetActive(false);
			remap[src] = go;
			remap[src.transform] = go.transform;
			CopyFields(src.transform, go.transform, remap);
			foreach (var c in src.components)
			{
				if (c is Transform || !Object.IsAlive(c)) continue;
				var nc = (Component)Activator.CreateInstance(c.GetType(), true);
				nc.name = c.name;
				go.Attach(nc);
				if (c is Behaviour b && !b.enabled) ((Behaviour)nc).enabled = false;
				remap[c] = nc;
			}
			foreach (Transform child in src.transform)
			{
				var cc = Build(child.gameObject, remap);
				cc.transform.parentTransform = go.transform;
				go.transform.children.Add(cc.transform);
			}
			return go;
		}

		static readonly Type[] engineBases = { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(ScriptableObject) };

		/// <summary>Fields the serialiser keeps: a game script's public or [SerializeField] fields; all of an engine type's own state.</summary>
		internal static IEnumerable<FieldInfo> SerializedFields(Type type)
		{
			for (var t = type; t != null && !engineBases.Contains(t); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsNotSerialized || f.IsInitOnly && !IsEngineType(t)) continue;
					if (f.IsPublic || IsEngineType(t) || f.IsDefined(typeof(SerializeField), true)) yield return f;
				}
		}

		static bool IsEngineType(Type t) { return t.Assembly == typeof(Object).Assembly; }

		internal static void CopyFields(object from, object to, Dictionary<object, object> remap)
		{
			foreach (var f in SerializedFields(from.GetType()))
				f.SetValue(to, CopyValue(f.GetValue(from), f.FieldType, remap));
		}

		static object CopyValue(object value, Type declared, Dictionary<object, object> remap)
		{
			if (value == null) return null;
			if (value is Object o) return remap.TryGetValue(o, out var mapped) ? mapped : o;
			var type = value.GetType();
			if (type.IsPrimitive || type.IsEnum || value is string || value is Delegate || type.Namespace == "UnityEngine" && type.IsValueType) return value;
			if (value is Array arr)
			{
				var copy = Array.CreateInstance(type.GetElementType(), arr.Length);
				for (int i = 0; i < arr.Length; i++) copy.SetValue(CopyValue(arr.GetValue(i), type.GetElementType(), remap), i);
				return copy;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				var list = (IList)Activator.CreateInstance(type);
				foreach (var item in (IList)value) list.Add(CopyValue(item, type.GetGenericArguments()[0], remap));
				return list;
			}
			// In this stub, a field holding an object of a class not marked [Serializable] gets
			// the very same object in the copy, and delegates above are shared too. Unity does not
			// serialise such fields, so in its copy they keep what the component's field
			// initializers set.
			if (!type.IsValueType && !type.IsSerializable) return value;
			if (!type.IsValueType && remap.TryGetValue(value, out var seen)) return seen;
			// Any other [Serializable] type, Dictionary included, is copied field by field here,
			// whereas Unity's serialiser skips dictionaries and leaves the copy's field at its
			// initial value.
			object result = type.IsValueType ? value : (type.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(type) : RuntimeHelpers.GetUninitializedObject(type));
			if (!type.IsValueType) remap[value] = result;
			foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				if (!f.IsNotSerialized) f.SetValue(result, CopyValue(f.GetValue(value), f.FieldType, remap));
			return result;
		}
	}
}
