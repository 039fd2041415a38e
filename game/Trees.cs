using UnityEngine;
using System.Collections.Generic;
using ProceduralToolkit;

[ExecuteInEditMode]
public class Trees : MonoBehaviour {
	
	public Material TreeMat;
	public float radius=2;
	public float hight=3.5f;
	public int verticalSegments=8;
	public int horizontalSegments=3;
	public float textureScale=6;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	 void LateUpdate () {
	// This runs every frame, in edit mode too: the components are added once, and each new trunk
	// mesh replaces the last one, which is destroyed.
	if (!GetComponent<MeshFilter>()) gameObject.AddComponent<MeshFilter>();
	if (!GetComponent<MeshRenderer>()) gameObject.AddComponent<MeshRenderer>();
	if (GetComponent<MeshFilter>().sharedMesh) DestroyImmediate(GetComponent<MeshFilter>().sharedMesh);
	GetComponent<MeshFilter>().mesh = Trunk(radius, hight, verticalSegments, horizontalSegments,textureScale);
	gameObject.GetComponent<Renderer>().material =TreeMat;
   }
	
	public static Mesh Trunk(float radius,float heignt,int verticalSegments,int horizontalSegments,float TextureScale){
		return TrunkDraft(radius,heignt,verticalSegments,horizontalSegments,TextureScale).ToMesh();
 	}
	
	public static MeshDraft TrunkDraft(float radius,float height,int verticalSegments,int horizontalSegments,float TextureScale){
		var meshDraft = new MeshDraft();
        meshDraft.name = "Trunk";

        // Angle per corner around the circle; with 8 segments that is 2*PI/8, about 0.785 radians.
        // Zero segments would divide by zero.
        var angleStep = 2.0f * Mathf.PI / verticalSegments;
 
        var bandStart = new List<Vector3>(verticalSegments);
        var bandEnd = new List<Vector3>(verticalSegments);
		
		for (var j = 0; j < horizontalSegments; j++) {
			
		var angle = 0.0f;
		bandStart.Clear();
		bandEnd.Clear();
       
		// Each ring covers an equal slice of the height. With height 3.5 and 3 rings, ring 1 runs
		// from about 1.17 to 2.33.
		float Upper =(height / horizontalSegments)*(j+1);
		float Bottom =(height / horizontalSegments)*(j);
		
        for (var i = 0; i < verticalSegments; i++)
        {
            var bandStartPointOnCircle = PTUtils.PointOnCircle3(radius, angle);
            bandStart.Add(bandStartPointOnCircle+(Vector3.up*(Bottom)));
            bandEnd.Add(bandStartPointOnCircle + (Vector3.up * (Upper)));
 
            // The angle decreases, so the points go round the circle clockwise when seen from
            // above.
            angle -= angleStep;
        }
		
		// Each ring's band is added to the draft, so the trunk is made of all the rings.
		meshDraft.Add(MeshE.BandWrapUvDraft(bandStart,bandEnd,1,height,radius,TextureScale));
		}
		return meshDraft;
	}
}
