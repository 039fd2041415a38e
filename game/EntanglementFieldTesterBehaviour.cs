using UnityEngine;

/// <summary>
/// Developer tool for the entanglement field: its inspector value sets the brush width that the
/// field's outer bounds and the sludge vertex colouring read from sBrushWidth.
/// </summary>
public class EntanglementFieldTesterBehaviour : MonoBehaviour
{
	/// <summary>
	/// The brush width in world units; the default holds while no tester is in the scene.
	/// </summary>
	public static float sBrushWidth = 2f;

	public float brushWidth = 2f;

	void Awake()
	{
		sBrushWidth = brushWidth;
	}

	void Update()
	{
		// Follows inspector edits while the game runs.
		sBrushWidth = brushWidth;
	}
}
