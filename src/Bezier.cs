using UnityEngine;

/// <summary>
/// Cubic Bézier curve through p0 and p3; p1 and p2 are their handles, so its control points are p0 + p1 and p3 + p2.
/// </summary>
public class Bezier
{
    Vector3 p0, p1, p2, p3;

    public Bezier(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3)
    {
        this.p0 = p0; this.p1 = p0 + p1; this.p2 = p3 + p2; this.p3 = p3;
    }

    /// <summary>
    /// Point of the curve at t (0 gives p0, 1 gives p3).
    /// </summary>
    public Vector3 GetPointAtTime(float t)
    {
        float u = 1f - t;
        return u * u * u * p0 + 3f * u * u * t * p1 + 3f * u * t * t * p2 + t * t * t * p3;
    }
}
