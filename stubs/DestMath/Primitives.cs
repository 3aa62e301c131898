// Stand-in for the Dest.Math geometry library: the primitives src/ uses (segments, triangle, polygon,
// intersection results). Written from the callers; the geometry is computed for real.
using System;
using UnityEngine;

namespace Dest.Math
{
    public enum IntersectionTypes
    {
        Empty = 0,
        Point = 1,
        Segment = 2,
    }

    public struct Segment2
    {
        public Vector2 P0;
        public Vector2 P1;

        public Segment2(Vector2 p0, Vector2 p1) { P0 = p0; P1 = p1; }
    }

    public struct Segment3
    {
        public Vector3 P0;
        public Vector3 P1;

        public Segment3(Vector3 p0, Vector3 p1) { P0 = p0; P1 = p1; }
    }

    public struct Triangle3
    {
        public Vector3 V0;
        public Vector3 V1;
        public Vector3 V2;

        public Triangle3(Vector3 v0, Vector3 v1, Vector3 v2) { V0 = v0; V1 = v1; V2 = v2; }

        public float CalcArea() { return 0.5f * Vector3.Cross(V1 - V0, V2 - V0).magnitude; }
    }

    /// <summary>Result of a 2D segment/segment test: a crossing point, or an overlap from Point0 to Point1.</summary>
    public struct Segment2Segment2Intr
    {
        public IntersectionTypes IntersectionType;
        public Vector2 Point0;
        public Vector2 Point1;
    }

    /// <summary>Part of a segment inside a convex polygon: Point0 alone, or Point0 to Point1.</summary>
    public struct Segment2ConvexPolygon2Intr
    {
        public IntersectionTypes IntersectionType;
        public Vector2 Point0;
        public Vector2 Point1;
    }

    /// <summary>Where a segment meets a triangle; for a coplanar overlap Point is where it begins.</summary>
    public struct Segment3Triangle3Intr
    {
        public IntersectionTypes IntersectionType;
        public Vector3 Point;
    }

    /// <summary>
    /// Polygon in the plane. Edges are taken from the vertices by the array constructor and by
    /// UpdateEdges; vertices set through the indexer count once UpdateEdges has run.
    /// </summary>
    public class Polygon2
    {
        private Vector2[] _vertices;
        private Vector2[] _edgeStarts = new Vector2[0];
        private Vector2[] _edgeEnds = new Vector2[0];

        public Polygon2(Vector2[] vertices)
        {
            _vertices = (Vector2[])vertices.Clone();
            UpdateEdges();
        }

        public Polygon2(int vertexCount) { _vertices = new Vector2[vertexCount]; }

        public Vector2 this[int vertexIndex]
        {
            get { return _vertices[vertexIndex]; }
            set { _vertices[vertexIndex] = value; }
        }

        internal int EdgeCount { get { return _edgeStarts.Length; } }
        internal Vector2 EdgeStart(int i) { return _edgeStarts[i]; }
        internal Vector2 EdgeEnd(int i) { return _edgeEnds[i]; }

        public void UpdateEdges()
        {
            int n = _vertices.Length;
            _edgeStarts = new Vector2[n];
            _edgeEnds = new Vector2[n];
            for (int i = 0; i < n; i++)
            {
                _edgeStarts[i] = _vertices[i];
                _edgeEnds[i] = _vertices[(i + 1) % n];
            }
        }

        /// <summary>Twice the signed area of the edge loop: positive when it turns counter-clockwise.</summary>
        internal float DoubleSignedArea()
        {
            float sum = 0f;
            for (int i = 0; i < _edgeStarts.Length; i++)
            {
                sum += _edgeStarts[i].x * _edgeEnds[i].y - _edgeEnds[i].x * _edgeStarts[i].y;
            }
            return sum;
        }

        /// <summary>Even-odd test for a simple (not self-crossing) polygon of any winding.</summary>
        public bool ContainsSimple(Vector2 point)
        {
            bool inside = false;
            for (int i = 0; i < _edgeStarts.Length; i++)
            {
                Vector2 a = _edgeStarts[i];
                Vector2 b = _edgeEnds[i];
                if ((a.y > point.y) != (b.y > point.y))
                {
                    float x = a.x + (point.y - a.y) * (b.x - a.x) / (b.y - a.y);
                    if (point.x < x)
                    {
                        inside = !inside;
                    }
                }
            }
            return inside;
        }
    }
}
