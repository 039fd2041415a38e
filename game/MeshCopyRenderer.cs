using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Draws the meshes of a source object (it and its children, placed as in the source) at another
/// transform, with one material.
/// </summary>
public class MeshCopyRenderer
{
	private struct Part
	{
		public MeshFilter filter;
		public Matrix4x4 offset;
		public Material sourceMaterial;
	}

	private readonly GameObject source;
	private List<Part> parts = new List<Part>();

	/// <summary>
	/// The material the copy is drawn with; with none, each part's own material.
	/// </summary>
	public Material material { get; set; }

	public MeshCopyRenderer(GameObject source)
	{
		this.source = source;
		Matrix4x4 toSource = source.transform.worldToLocalMatrix;
		foreach (MeshFilter filter in source.GetComponentsInChildren<MeshFilter>())
		{
			MeshRenderer renderer = filter.GetComponent<MeshRenderer>();
			parts.Add(new Part
			{
				filter = filter,
				offset = toSource * filter.transform.localToWorldMatrix,
				sourceMaterial = renderer ? renderer.sharedMaterial : null
			});
		}
	}

	/// <summary>
	/// Draws the copy for this frame with the source's root at matrix.
	/// </summary>
	public void Draw(Matrix4x4 matrix)
	{
		if (parts == null || !source)
		{
			return;
		}
		foreach (Part part in parts)
		{
			if (!part.filter || !part.filter.sharedMesh)
			{
				continue;
			}
			Material drawMaterial = material ? material : part.sourceMaterial;
			Graphics.DrawMesh(part.filter.sharedMesh, matrix * part.offset, drawMaterial, source.layer);
		}
	}

	public void Cleanup()
	{
		parts = null;
		material = null;
	}
}
