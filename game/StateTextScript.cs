using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// A 3D text label with a black drop shadow, used for the debug text over a fermion. It shows only
/// while the CoreController's fermionDebugTextVisible flag is on, unless told to ignore that flag,
/// and turns to face the main camera.
/// </summary>
public class StateTextScript : MonoBehaviour
{
	public TextMesh textMesh;
	public TextMesh dropShadowMesh;
	public bool ignoresDebugTextVisibilityFlag;

	static readonly Regex colourTags = new Regex("</?color[^>]*>");

	public void SetText(string text)
	{
		if (textMesh)
		{
			textMesh.text = text;
		}

		// The shadow drops the colour tags so it stays in its own colour.
		if (dropShadowMesh)
		{
			dropShadowMesh.text = text == null ? null : colourTags.Replace(text, string.Empty);
		}
	}

	void LateUpdate()
	{
		bool visible = ignoresDebugTextVisibilityFlag;
		if (!visible)
		{
			CoreController core = CoreController.Instance();
			visible = core && core.fermionDebugTextVisible;
		}

		SetVisible(textMesh, visible);
		SetVisible(dropShadowMesh, visible);

		Camera cam = Camera.main;
		if (cam)
		{
			transform.rotation = cam.transform.rotation;
		}
	}

	static void SetVisible(TextMesh mesh, bool visible)
	{
		if (mesh)
		{
			MeshRenderer meshRenderer = mesh.GetComponent<MeshRenderer>();
			if (meshRenderer)
			{
				meshRenderer.enabled = visible;
			}
		}
	}
}
