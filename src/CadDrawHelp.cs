using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Outline helper of the plan: offsets a polygon lying in the x-z plane by a distance, outward for
/// a positive distance and inward for a negative one, whichever way the points run.
/// </summary>
public class CadDrawHelp
{
    readonly float distance;

    /// <summary>
    /// owner is not read (the callers pass null); distance is in the units of the points.
    /// </summary>
    public CadDrawHelp(object owner, float distance)
    {
        this.distance = distance;
    }

    /// <summary>
    /// Each corner moves to where its two neighbouring edges, shifted by the distance along their
    /// outward normals, meet; y is kept. Fewer than three points come back unchanged.
    /// </summary>
    public List<Vector3> KuozhanDuoBianXing(List<Vector3> points)
    {
        List<Vector3> result = new List<Vector3>();
        if (points == null) return result;
        int n = points.Count;
        if (n > 3 && points[0] == points[n - 1]) n--;
        if (n < 3)
        {
            result.AddRange(points);
            return result;
        }
        float area = 0;
        for (int i = 0; i < n; i++)
        {
            Vector3 a = points[i], b = points[(i + 1) % n];
            area += a.x * b.z - b.x * a.z;
        }
        // For a counter-clockwise outline (positive area) the outward normal of edge d is (d.z, -d.x).
        float side = area >= 0 ? 1f : -1f;
        for (int i = 0; i < n; i++)
        {
            Vector2 prev = Flat(points[(i + n - 1) % n]), cur = Flat(points[i]), next = Flat(points[(i + 1) % n]);
            Vector2 d1 = (cur - prev).normalized, d2 = (next - cur).normalized;
            Vector2 n1 = new Vector2(d1.y, -d1.x) * side * distance, n2 = new Vector2(d2.y, -d2.x) * side * distance;
            Vector2 p1 = cur + n1, p2 = cur + n2;
            float cross = d1.x * d2.y - d1.y * d2.x;
            Vector2 corner = p1;
            if (Mathf.Abs(cross) > 1e-6f)
            {
                Vector2 w = p2 - p1;
                corner = p1 + d1 * ((w.x * d2.y - w.y * d2.x) / cross);
            }
            result.Add(new Vector3(corner.x, points[i].y, corner.y));
        }
        return result;
    }

    static Vector2 Flat(Vector3 v)
    {
        return new Vector2(v.x, v.z);
    }
}
