/*
 * Writes vertex colour alpha on meshes. ColourVertex paints around a world point, lerping the
 * alpha of vertices inside a brush radius toward a target value. RefreshSludgeColour sets each
 * vertex alpha from an entanglement field: zero when entangled, full when well outside or beyond
 * the brush width, and derived from distance in between. That path reads vertices and colours from
 * a per-mesh cache filled on first use, so later refreshes reuse the arrays first read and the
 * alphas written by earlier calls.
 */
using UnityEngine;
using System.Collections.Generic;

internal static class VertexColourUtil 
{
    /// <summary>
    /// Per-mesh vertex and colour arrays used by RefreshSludgeColour, keyed by Mesh object.
    /// </summary>
    static Dictionary<Mesh, MeshCache> meshCaches = new Dictionary<Mesh, MeshCache>();

    //===============================================================================================

    public static void ColourVertex(Vector3 worldPosToColour, GameObject gameObjectToColour, float brushRadius = 2f, float brushAlpha = 1f, int alphaValue = 1)
	{
        var mf = gameObjectToColour.GetComponent<MeshFilter>();
        if (mf == null)
            return;

        // Reading mf.mesh gives this renderer's own mesh instance, so painting does not change a
        // shared mesh asset.
        var mesh   = mf.mesh;
        var verts  = mesh.vertices;
        var colors = mesh.colors32;
        
		// Vertices are in local space, so the world point is moved into the object's space before
		// distances are measured, and brushRadius is in local units too.
		var localPosToColour = gameObjectToColour.transform.InverseTransformPoint(worldPosToColour);

		for (int i = 0; i < verts.Length; i++)
		{
			Color targetColor;
			float distance = (verts[i]-localPosToColour).magnitude;

			if(distance <= brushRadius)
			{
				// RGB is kept and only alpha is targeted; e.g. alpha 255, alphaValue 0 and
				// brushAlpha 0.5 give about 128.
				targetColor = new Color32( colors[i].r, colors[i].g, colors[i].b, (byte)alphaValue);
				colors[i] = Color.Lerp (colors[i], targetColor, brushAlpha);
			}
		}

	    // Vertex and colour arrays read from a mesh are copies, so the edited array must be
	    // assigned back.
	    mesh.colors32 = colors;
	}

    //===============================================================================================

    public static void RefreshSludgeColour( EntanglementField entanglementField, GameObject gameObjectToColour)
    {
		float                  brushRadius = EntanglementFieldTesterBehaviour.sBrushWidth;
        MeshFilter             meshFilter  = gameObjectToColour.GetComponent<MeshFilter>();

        if( meshFilter == null )
        {
            // Falls back to the first MeshFilter found on this object or its children.
            meshFilter = gameObjectToColour.GetComponentInChildren<MeshFilter>();
        }

        Mesh       mesh   = meshFilter.sharedMesh;
        MeshCache  cache  = GetMeshCache(mesh);
        Vector3[]  verts  = cache.vertices;
        Color32[]  colors = cache.colors;

        // A mesh without vertex colours yields an empty colour array, so the counts differ and
        // nothing is written.
        if (colors.Length != verts.Length)
        {
            Debug.LogWarning( "colors.Length != vertices.Length" );
            return;
        }

        for (int i = 0; i < verts.Length; i++)
		{
            Vector3 vertex = verts[i];
            int     alpha;

            // Tests run in this order, so an entangled vertex gets zero even if a later test would
            // also match.
            if (entanglementField.IsEntangled( vertex ))
            {
                alpha = 0;
            }
            else if (entanglementField.WellOutsideEntanglement( vertex ))
            {
                alpha = 255;
            }
            else
            {
                if (entanglementField.WithinDistance( vertex, brushRadius ) == false)
                {
                    alpha = 255;
                }
                else
                {
                    float sogginessDistance;
                    entanglementField.DistanceTo( vertex, out sogginessDistance );
 
                    // ScaleToRange is given the 0..brushRadius input range and the 0..255 output
                    // range, and the clamp keeps the byte cast below in range whatever it returns.
                    alpha = (int)MathUtil.ScaleToRange( sogginessDistance, 0f, brushRadius, 0f, 255f );
                    alpha = Mathf.Clamp( alpha, 0, 255 );
                }
            }

			// Only alpha changes, and it changes in the cached array, so the next refresh starts
			// from these values.
			colors[i].a = (byte)alpha;
		}

	    mesh.colors32 = colors;
	}

    //===============================================================================================

    static MeshCache GetMeshCache(Mesh mesh)
    {
        // The mesh's arrays are read only the first time a given Mesh is seen.
        if( meshCaches.ContainsKey( mesh ) == false )
        {
            meshCaches[mesh] = new MeshCache { vertices=mesh.vertices, colors=mesh.colors32 };
        }
        return meshCaches[mesh];
    }

    class MeshCache
    {
        public Vector3[]  vertices;
        public Color32[]  colors;
    }
}
