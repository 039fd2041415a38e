using UnityEngine;

public class HexTile : MonoBehaviour
{

    public Material hexMat;
    public float radius = 0.5f;
    Vector3 center = Vector3.zero;

	void Start ()
	{
	
	}

    void LateUpdate()
    {
        // The tile is built once, on the first frame, with the mesh filter it adds.
        if (GetComponent<MeshFilter>())
        {
            return;
        }

        // The angle is 30 degrees. r is the circumradius for an apothem of radius: radius 0.5
        // gives r ≈ 0.577 and yr ≈ 0.289, so point_0 = 0.289 + 0.289 = r.
        float angle = (float)(Mathf.PI / 6.0);

        // calcualte a radius ( x-axis of the ellipse )
        float r = radius / Mathf.Cos(angle);
        // calculate the y-axis radius of the ellipse
        float yr = Mathf.Sin(angle) * r;

        // point0 would be r - radius from the center
        float point_0 = r / 2.0f + yr;

        // get the vertex locations
        Vector3 vert_0 = center + new Vector3(-1.0f * point_0, 0, 0.0f);
        Vector3 vert_1 = center + new Vector3(-1.0f * (r / 2.0f), 0, -1.0f * radius);
        Vector3 vert_2 = center + new Vector3(r / 2.0f, 0, -1.0f * radius);
        Vector3 vert_3 = center + new Vector3(point_0, 0, 0.0f);
        Vector3 vert_4 = center + new Vector3(r / 2.0f, 0, radius);
        Vector3 vert_5 = center + new Vector3(-1.0f * (r / 2.0f), 0, radius);

        gameObject.AddComponent<MeshFilter>();
        gameObject.AddComponent<MeshRenderer>();
        Mesh mesh = GetComponent<MeshFilter>().mesh;

        mesh.Clear();

        mesh.vertices = new Vector3[] { vert_0, vert_1, vert_2, vert_3, vert_4, vert_5 };

        mesh.uv = new Vector2[] {new Vector2(0.5f, .0f), new Vector2(0.933f, 0.25f)
            ,new Vector2(0.933f, 0.75f), new Vector2(0.5f, 1.0f), new Vector2(0.067f, 0.75f)
            ,new Vector2(0.067f, 0.25f)};
        // Four triangles cover the hexagon. The index order sets the winding, which decides which
        // face is the front.
        mesh.triangles = new int[] { 3, 2, 4, 5, 1, 0, 5, 2, 1, 4, 2, 5};

        mesh.RecalculateBounds();
        mesh.RecalculateNormals();
        mesh.Optimize();

        // set the material


        gameObject.GetComponent<Renderer>().material = hexMat;
    }
}
