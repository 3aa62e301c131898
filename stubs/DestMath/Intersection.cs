// Stand-in for the Dest.Math geometry library: the intersection, distance and convex hull queries
// src/ calls, each computed for real (parametric lines, separating axes, segment clipping).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Dest.Math
{
    public static class Intersection
    {
        private const float Eps = 1e-5f;

        private static float Cross(Vector2 a, Vector2 b) { return a.x * b.y - a.y * b.x; }

        /// <summary>Point where the segments cross, or the overlap when they lie on one line.</summary>
        public static bool FindSegment2Segment2(ref Segment2 segment0, ref Segment2 segment1, out Segment2Segment2Intr info)
        {
            info = new Segment2Segment2Intr();
            Vector2 p = segment0.P0, d0 = segment0.P1 - segment0.P0;
            Vector2 q = segment1.P0, d1 = segment1.P1 - segment1.P0;
            if (d0.sqrMagnitude < d1.sqrMagnitude)
            {
                // The longer segment is the base of the parametrisation, so a point-like one is handled too.
                Vector2 t = p; p = q; q = t; t = d0; d0 = d1; d1 = t;
            }
            Vector2 w = q - p;
            if (d0.sqrMagnitude == 0f)
            {
                if (w.sqrMagnitude > Eps * Eps) return false;
                info.IntersectionType = IntersectionTypes.Point;
                info.Point0 = p;
                return true;
            }
            float denom = Cross(d0, d1);
            if (System.Math.Abs(denom) > Eps * d0.magnitude * d1.magnitude)
            {
                float s = Cross(w, d1) / denom, u = Cross(w, d0) / denom;
                if (s < -Eps || s > 1f + Eps || u < -Eps || u > 1f + Eps) return false;
                info.IntersectionType = IntersectionTypes.Point;
                info.Point0 = p + d0 * Mathf.Clamp01(s);
                return true;
            }
            // Parallel: they meet only when on one line, along the overlap of their parameter ranges.
            if (System.Math.Abs(Cross(w, d0)) > Eps * d0.magnitude * System.Math.Max(w.magnitude, d0.magnitude)) return false;
            float len2 = d0.sqrMagnitude;
            float t0 = Vector2.Dot(w, d0) / len2, t1 = Vector2.Dot(w + d1, d0) / len2;
            float lo = System.Math.Max(0f, System.Math.Min(t0, t1)), hi = System.Math.Min(1f, System.Math.Max(t0, t1));
            if (lo > hi + Eps) return false;
            info.Point0 = p + d0 * lo;
            if (hi - lo <= Eps)
            {
                info.IntersectionType = IntersectionTypes.Point;
                return true;
            }
            info.IntersectionType = IntersectionTypes.Segment;
            info.Point1 = p + d0 * hi;
            return true;
        }

        /// <summary>Separating axis test over the edge normals of both polygons; touching counts as intersecting.</summary>
        public static bool TestConvexPolygon2ConvexPolygon2(Polygon2 polygon0, Polygon2 polygon1)
        {
            return !HasSeparatingEdge(polygon0, polygon1) && !HasSeparatingEdge(polygon1, polygon0);
        }

        private static bool HasSeparatingEdge(Polygon2 a, Polygon2 b)
        {
            for (int i = 0; i < a.EdgeCount; i++)
            {
                Vector2 e = a.EdgeEnd(i) - a.EdgeStart(i);
                Vector2 n = new Vector2(e.y, -e.x);
                float minA, maxA, minB, maxB;
                Project(a, n, out minA, out maxA);
                Project(b, n, out minB, out maxB);
                if (maxA < minB || maxB < minA) return true;
            }
            return false;
        }

        private static void Project(Polygon2 polygon, Vector2 axis, out float min, out float max)
        {
            min = float.MaxValue;
            max = float.MinValue;
            for (int i = 0; i < polygon.EdgeCount; i++)
            {
                float d = Vector2.Dot(polygon.EdgeStart(i), axis);
                min = System.Math.Min(min, d);
                max = System.Math.Max(max, d);
            }
        }

        /// <summary>Clips the segment to a convex polygon of either winding.</summary>
        public static bool FindSegment2ConvexPolygon2(ref Segment2 segment, Polygon2 convexPolygon, out Segment2ConvexPolygon2Intr info)
        {
            info = new Segment2ConvexPolygon2Intr();
            Vector2 p = segment.P0, d = segment.P1 - segment.P0;
            float sign = convexPolygon.DoubleSignedArea() < 0f ? -1f : 1f;
            float t0 = 0f, t1 = 1f;
            for (int i = 0; i < convexPolygon.EdgeCount; i++)
            {
                Vector2 a = convexPolygon.EdgeStart(i), e = convexPolygon.EdgeEnd(i) - a;
                Vector2 n = new Vector2(e.y, -e.x) * sign;
                if (!ClipByHalfPlane(Vector2.Dot(n, a - p), Vector2.Dot(n, d), n.magnitude, ref t0, ref t1)) return false;
            }
            info.Point0 = p + d * t0;
            if (d.magnitude * (t1 - t0) <= Eps)
            {
                info.IntersectionType = IntersectionTypes.Point;
                return true;
            }
            info.IntersectionType = IntersectionTypes.Segment;
            info.Point1 = p + d * t1;
            return true;
        }

        /// <summary>
        /// Narrows [t0, t1] to where p + t d lies inside the half plane dot(n, x - a) &lt;= 0, given
        /// num = dot(n, a - p) and den = dot(n, d). False when nothing is left.
        /// </summary>
        private static bool ClipByHalfPlane(float num, float den, float nLen, ref float t0, ref float t1)
        {
            if (den == 0f)
            {
                return num >= -Eps * nLen;
            }
            float t = num / den;
            if (den < 0f) t0 = System.Math.Max(t0, t); else t1 = System.Math.Min(t1, t);
            return t0 <= t1 + Eps;
        }

        public static bool TestSegment3Triangle3(ref Segment3 segment, ref Triangle3 triangle, out IntersectionTypes intersectionType)
        {
            Vector3 point;
            intersectionType = SegmentTriangle(segment.P0, segment.P1, triangle.V0, triangle.V1, triangle.V2, out point);
            return intersectionType != IntersectionTypes.Empty;
        }

        /// <summary>Same query for a triangle given by its corners; result is overwritten on every call.</summary>
        public static bool FindSegment3Triangle3(ref Segment3 segment, Vector3 v0, Vector3 v1, Vector3 v2, ref Segment3Triangle3Intr info)
        {
            info.IntersectionType = SegmentTriangle(segment.P0, segment.P1, v0, v1, v2, out info.Point);
            return info.IntersectionType != IntersectionTypes.Empty;
        }

        private static IntersectionTypes SegmentTriangle(Vector3 p0, Vector3 p1, Vector3 v0, Vector3 v1, Vector3 v2, out Vector3 point)
        {
            point = Vector3.zero;
            Vector3 n = Vector3.Cross(v1 - v0, v2 - v0), d = p1 - p0;
            float nLen = n.magnitude;
            if (nLen <= Eps * Eps) return IntersectionTypes.Empty;
            float den = Vector3.Dot(n, d), num = Vector3.Dot(n, v0 - p0);
            if (System.Math.Abs(den) > Eps * nLen * d.magnitude)
            {
                float t = num / den;
                if (t < -Eps || t > 1f + Eps) return IntersectionTypes.Empty;
                Vector3 q = p0 + d * Mathf.Clamp01(t);
                float tol = -Eps * nLen * nLen;
                if (Vector3.Dot(n, Vector3.Cross(v1 - v0, q - v0)) < tol
                    || Vector3.Dot(n, Vector3.Cross(v2 - v1, q - v1)) < tol
                    || Vector3.Dot(n, Vector3.Cross(v0 - v2, q - v2)) < tol)
                {
                    return IntersectionTypes.Empty;
                }
                point = q;
                return IntersectionTypes.Point;
            }
            if (System.Math.Abs(num) > Eps * nLen * System.Math.Max(1f, (v0 - p0).magnitude)) return IntersectionTypes.Empty;
            // Segment in the triangle's plane: clip it by the three edges, normals pointing outward.
            float t0 = 0f, t1 = 1f;
            Vector3[] corners = { v0, v1, v2 };
            for (int i = 0; i < 3; i++)
            {
                Vector3 a = corners[i], m = Vector3.Cross(corners[(i + 1) % 3] - a, n);
                if (!ClipByHalfPlane(Vector3.Dot(m, a - p0), Vector3.Dot(m, d), m.magnitude, ref t0, ref t1)) return IntersectionTypes.Empty;
            }
            point = p0 + d * t0;
            return d.magnitude * (t1 - t0) <= Eps ? IntersectionTypes.Point : IntersectionTypes.Segment;
        }
    }

    public static class Distance
    {
        /// <summary>Distance from the point to the segment, and the nearest point of the segment.</summary>
        public static float Point3Segment3(ref Vector3 point, ref Segment3 segment, out Vector3 closestPoint)
        {
            Vector3 d = segment.P1 - segment.P0;
            float len2 = d.sqrMagnitude;
            float t = len2 > 0f ? Mathf.Clamp01(Vector3.Dot(point - segment.P0, d) / len2) : 0f;
            closestPoint = segment.P0 + d * t;
            return (point - closestPoint).magnitude;
        }
    }

    public static class ConvexHull
    {
        /// <summary>
        /// Convex hull of the points (monotone chain). dimension is 0 when all points lie within
        /// epsilon of one another (indices holds one), 1 when all lie within epsilon of a line
        /// (indices holds its two ends), 2 for a proper hull (indices counter-clockwise, points
        /// within epsilon of an edge dropped). False when there are no points.
        /// </summary>
        public static bool Create2D(IList<Vector2> points, out int[] indices, out int dimension, float epsilon)
        {
            indices = null;
            dimension = -1;
            if (points == null || points.Count == 0) return false;
            int[] order = new int[points.Count];
            for (int i = 0; i < order.Length; i++) order[i] = i;
            Array.Sort(order, (a, b) => points[a].x != points[b].x ? points[a].x.CompareTo(points[b].x) : points[a].y.CompareTo(points[b].y));
            Vector2 first = points[order[0]], last = points[order[order.Length - 1]];
            float extent = 0f;
            foreach (Vector2 v in points) extent = System.Math.Max(extent, (v - first).magnitude);
            if (extent <= epsilon)
            {
                dimension = 0;
                indices = new[] { order[0] };
                return true;
            }
            Vector2 axis = (last - first).normalized;
            bool onLine = true;
            foreach (Vector2 v in points)
            {
                if (System.Math.Abs(Cross(axis, v - first)) > epsilon) { onLine = false; break; }
            }
            if (onLine)
            {
                dimension = 1;
                indices = new[] { order[0], order[order.Length - 1] };
                return true;
            }
            // Lower chain left to right, then upper chain right to left; each drops its last point,
            // which starts the other chain.
            List<int> hull = new List<int>();
            for (int pass = 0; pass < 2; pass++)
            {
                int start = hull.Count;
                for (int k = 0; k < order.Length; k++)
                {
                    Vector2 p = points[order[pass == 0 ? k : order.Length - 1 - k]];
                    while (hull.Count >= start + 2)
                    {
                        Vector2 a = points[hull[hull.Count - 2]], e = points[hull[hull.Count - 1]] - a;
                        if (Cross(e, p - a) > epsilon * e.magnitude) break;
                        hull.RemoveAt(hull.Count - 1);
                    }
                    hull.Add(order[pass == 0 ? k : order.Length - 1 - k]);
                }
                hull.RemoveAt(hull.Count - 1);
            }
            dimension = 2;
            indices = hull.ToArray();
            return true;
        }

        private static float Cross(Vector2 a, Vector2 b) { return a.x * b.y - a.y * b.x; }
    }
}
