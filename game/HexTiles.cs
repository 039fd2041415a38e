/*
 * Builds a bevelled hexagonal prism mesh once and attaches it to the object with HexMat.
 * LateUpdate adds the mesh filter and renderer on the first frame and returns early on every later
 * frame. Hex turns a draft from HexDraft into a mesh. HexDraft samples six rim points at the
 * bottom, the top and an inset, raised bevel ring, then joins them into a side band, a bevel band
 * and a cap.
 */
using UnityEngine;

using ProceduralToolkit;
using System.Collections.Generic;


public class HexTiles : MonoBehaviour
{

    public Material HexMat;
    public float radius = 2.0f;
    public float hight = 0.5f;
    public float bevel = 0.25f;

    void LateUpdate()
    {
        // The tile is built once, on the first frame, with the mesh filter it adds.
        if (GetComponent<MeshFilter>())
        {
            return;
        }
        gameObject.AddComponent<MeshFilter>();
        gameObject.AddComponent<MeshRenderer>();

        GetComponent<MeshFilter>().mesh = Hex(radius, hight, bevel);


        // set the material


        gameObject.GetComponent<Renderer>().material = HexMat;
        
    }

    public static Mesh Hex(float radius, float height, float bevel)
    {
        return HexDraft(radius, height, bevel).ToMesh();
    }

    public static MeshDraft HexDraft(float radius, float height, float bevel)
    {
        // Sixty degrees separate the corners, and lAngle steps down by this much on each pass. The
        // six corners are therefore produced in decreasing-angle order, and the band and cap
        // drafts take that as their winding order.
        float angle = Mathf.PI / 3.0f;

	    float lAngle = 0.0f;
		List<Vector3> lVerticesBot = new List<Vector3>(6);
		List<Vector3> lVerticesTop = new List<Vector3>(6); ;
		List<Vector3> lVerticesTopBevel = new List<Vector3>(6); ;
		for (int i = 0; i < 6; i++)
		{
			Vector3 lPoint = PTUtils.PointOnCircle3(radius, lAngle);
			lVerticesBot.Add(lPoint);
			lVerticesTop.Add(lPoint + Vector3.up * height);

			Vector3 lBevelPoint = PTUtils.PointOnCircle3(radius - bevel, lAngle);
			// The bevel ring sits bevel units inward and bevel units higher than the top ring.
			// With radius 2, height 0.5 and bevel 0.25, its corners lie on a circle of radius 1.75
			// at height 0.75.
			lVerticesTopBevel.Add(lBevelPoint + Vector3.up * (height + bevel));

			lAngle -= angle;
		}

	    MeshDraft lMesh = MeshE.BandWrapUvDraft(lVerticesBot, lVerticesTop, 0.0f, height, radius, 6.0f);
        lMesh.Add(MeshE.BandWrapUvDraft(lVerticesTop, lVerticesTopBevel, 0.0f, 1.0f, radius, 6.0f));
        lMesh.Add(MeshE.HexCapDraft(lVerticesTopBevel));
        lMesh.name = "Hex";

        return lMesh;
    }
}
