// Stand-in for UnityEngine.Transform: the hierarchy (parent, ordered children) and the local and
// world position, rotation and scale, with the engine's formulas.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum Space { World = 0, Self = 1 }

	public class Transform : Component, IEnumerable
	{
		[NonSerialized] internal Transform parentTransform;
		[NonSerialized] internal readonly List<Transform> children = new List<Transform>();
		Vector3 m_LocalPosition = Vector3.zero;
		Quaternion m_LocalRotation = Quaternion.identity;
		Vector3 m_LocalScale = Vector3.one;

		internal void CopyFrom(Transform other)
		{
			m_LocalPosition = other.m_LocalPosition;
			m_LocalRotation = other.m_LocalRotation;
			m_LocalScale = other.m_LocalScale;
			parentTransform = other.parentTransform;
			children.AddRange(other.children);
			if (parentTransform != null) parentTransform.children[parentTransform.children.IndexOf(other)] = this;
			foreach (var c in children) c.parentTransform = this;
		}

		public bool hasChanged { get; set; }

		public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; hasChanged = true; } }
		public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; hasChanged = true; } }
		public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; hasChanged = true; } }

		public Vector3 position
		{
			get { return parentTransform == null ? m_LocalPosition : parentTransform.localToWorldMatrix.MultiplyPoint3x4(m_LocalPosition); }
			set { localPosition = parentTransform == null ? value : parentTransform.worldToLocalMatrix.MultiplyPoint3x4(value); }
		}
		public Quaternion rotation
		{
			get { return parentTransform == null ? m_LocalRotation : parentTransform.rotation * m_LocalRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		/// <summary>
		/// Multiplies the local scales up the chain component by component and ignores rotation,
		/// whereas Unity derives lossyScale from the world matrix, so the two differ under a
		/// rotated parent with non-uniform scale.
		/// </summary>
		public Vector3 lossyScale
		{
			get
			{
				var s = parentTransform == null ? Vector3.one : parentTransform.lossyScale;
				return Vector3.Scale(s, m_LocalScale);
			}
		}

		public Matrix4x4 localToWorldMatrix
		{
			get
			{
				var local = Matrix4x4.TRS(m_LocalPosition, m_LocalRotation, m_LocalScale);
				return parentTransform == null ? local : parentTransform.localToWorldMatrix * local;
			}
		}
		public Matrix4x4 worldToLocalMatrix { get { return localToWorldMatrix.inverse; } }

		public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
		public Vector3 up { get { return rotation * Vector3.up; } set { rotation = Quaternion.FromToRotation(Vector3.up, value); } }

		public Transform parent { get { return parentTransform; } set { SetParent(value, true); } }
		public Transform root { get { var t = this; while (t.parentTransform != null) t = t.parentTransform; return t; } }
		public int childCount { get { return children.Count; } }

		public void SetParent(Transform p) { SetParent(p, true); }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == this || (p != null && p.IsChildOf(this))) return;
			bool wasActive = go.activeInHierarchy;
			Vector3 pos = position; Quaternion rot = rotation; Vector3 scale = lossyScale;
			if (parentTransform != null) parentTransform.children.Remove(this);
			else Engine.RemoveRoot(go);
			parentTransform = p;
			if (p != null) p.children.Add(this);
			else if (!go.isAsset) Engine.AddRoot(go);
			if (worldPositionStays)
			{
				position = pos; rotation = rot;
				var ps = p == null ? Vector3.one : p.lossyScale;
				localScale = new Vector3(ps.x == 0 ? scale.x : scale.x / ps.x, ps.y == 0 ? scale.y : scale.y / ps.y, ps.z == 0 ? scale.z : scale.z / ps.z);
			}
			if (!go.isAsset && wasActive != go.activeInHierarchy) Engine.HierarchyActiveChanged(go, !wasActive);
		}

		public Transform GetChild(int index) { return children[index]; }
		/// <summary>
		/// A root always gives 0 here and SetSiblingIndex ignores it, whereas Unity reports and
		/// changes a root's order among the scene's root objects.
		/// </summary>
		public int GetSiblingIndex() { return parentTransform == null ? 0 : parentTransform.children.IndexOf(this); }
		public void SetSiblingIndex(int index)
		{
			if (parentTransform == null) return;
			var list = parentTransform.children;
			list.Remove(this);
			list.Insert(Mathf.Clamp(index, 0, list.Count), this);
		}
		public void SetAsFirstSibling() { SetSiblingIndex(0); }
		public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }
		public bool IsChildOf(Transform p) { for (var t = this; t != null; t = t.parentTransform) if (t == p) return true; return false; }

		public Transform Find(string n)
		{
			Transform t = this;
			foreach (var part in n.Split('/'))
			{
				t = t.children.FirstOrDefault(c => c.go.name == part);
				if (t == null) return null;
			}
			return t;
		}
		public Transform FindChild(string n) { return Find(n); }

		public Vector3 TransformPoint(Vector3 p) { return localToWorldMatrix.MultiplyPoint3x4(p); }
		public Vector3 InverseTransformPoint(Vector3 p) { return worldToLocalMatrix.MultiplyPoint3x4(p); }
		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
		public void Translate(Vector3 t, Space relativeTo) { position += relativeTo == Space.World ? t : TransformDirection(t); }

		public void Rotate(Vector3 eulers) { Rotate(eulers, Space.Self); }
		public void Rotate(Vector3 eulers, Space relativeTo)
		{
			var q = Quaternion.Euler(eulers);
			if (relativeTo == Space.Self) localRotation = localRotation * q;
			else rotation = q * rotation;
		}
		public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z), Space.Self); }
		public void Rotate(Vector3 axis, float angle) { Rotate(axis, angle, Space.Self); }
		public void Rotate(Vector3 axis, float angle, Space relativeTo)
		{
			if (relativeTo == Space.Self) localRotation = localRotation * Quaternion.AngleAxis(angle, axis);
			else rotation = Quaternion.AngleAxis(angle, axis) * rotation;
		}
		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			var q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}
		public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }
		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			var dir = worldPosition - position;
			if (dir.sqrMagnitude > 0f) rotation = Quaternion.LookRotation(dir, worldUp);
		}

		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
	}
}
