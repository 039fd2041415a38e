/*
 * Tests whether a point lies inside a polygon on the x/z plane, ignoring y. The constructor copies
 * the vertex positions and caches their bounding box. IsPointInPolygon checks that box first as a
 * cheap reject and only then runs the full crossing test.
 */
using System.Collections.Generic;
using UnityEngine;

public class Cycle
{
    private List<Vector3> points;

    private float minx;
    private float maxx;
    private float minz;
    private float maxz;

    public Cycle(List<ICircle> cycle)
    {
        this.points = new List<Vector3>();
        foreach (ICircle p in cycle)
            points.Add(p.Position);

        minx = Mathf.Infinity;
        maxx = Mathf.NegativeInfinity;
        minz = Mathf.Infinity;
        maxz = Mathf.NegativeInfinity;

        foreach (Vector3 p in points)
        {
            if (p.x < minx)
                minx = p.x;
            if (p.z < minz)
                minz = p.z;
            if (p.x > maxx)
                maxx = p.x;
            if (p.z > maxz)
                maxz = p.z;
        }
    }

    public bool IsPointInPolygon(Vector3 point)
    {
        // The box test is strict, so a point exactly on the box edge is outside. An empty cycle
        // leaves infinite bounds, so every point fails.
        return point.x > minx && point.x < maxx && point.z > minz && point.z < maxz && IsPointInPolygon(points, point);
    }

    private bool IsPointInPolygon(List<Vector3> polygon, Vector3 point)
    {
        var result = false;

        for (int i = 0, j = polygon.Count - 1; i < polygon.Count; j = i++)
            if (((polygon[i].z > point.z) != (polygon[j].z > point.z)))
                if (point.x < (polygon[j].x - polygon[i].x) * (point.z - polygon[i].z) / (polygon[j].z - polygon[i].z) + polygon[i].x)
                    result = !result;

        return result;
    }

    public void DebugDraw()
    {
        for (int i = 1; i < points.Count; i++)
        {
            Debug.DrawLine(points[i - 1], points[i], Color.blue);
        }
    }
}
