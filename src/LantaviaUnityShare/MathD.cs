using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace LantaviaUnityShare
{
    /// <summary>
    /// Plane geometry of the plan: points, segments, wall outlines, angles and polygons. Angles are
    /// in degrees unless a parameter says radians; a wall's outline is the rectangle given by getp.
    /// DrawRoomScript holds the one instance and calls startMathD before its first Update.
    /// </summary>
    public class MathD
    {
        /// <summary>
        /// Distance under which a point counts as lying on a line or a segment.
        /// </summary>
        const float OnLineDistance = 1f;

        /// <summary>
        /// Coordinate difference under which two points count as horizontally or vertically aligned.
        /// </summary>
        const float AlignDistance = 10f;

        /// <summary>
        /// Distance under which two corners are merged.
        /// </summary>
        public float twoPointDis;

        /// <summary>
        /// Smallest angle allowed between two walls meeting at a corner.
        /// </summary>
        public float twolineAngle;

        /// <summary>
        /// Key of the encrypted model files. The key itself is not part of the sources, so it stays
        /// unset and such files do not decrypt.
        /// </summary>
        public string key_3D;

        public void startMathD()
        {
            twoPointDis = 30f;
            twolineAngle = 10f;
        }

        /// <summary>
        /// Parses a number written with a dot whatever the system culture; text that is no number
        /// gives 0.
        /// </summary>
        public float StringToFloat(string value)
        {
            float result;
            return float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out result) ? result : 0f;
        }

        public float DistanceLine(Vector2 a, Vector2 b)
        {
            return (a - b).magnitude;
        }

        public double GetLineDistanceByDoubleNum(double x1, double y1, double x2, double y2)
        {
            return Math.Sqrt((x2 - x1) * (x2 - x1) + (y2 - y1) * (y2 - y1));
        }

        public Vector2 GetCenterPoint(Vector2 a, Vector2 b)
        {
            return new Vector2((a.x + b.x) / 2f, (a.y + b.y) / 2f);
        }

        public Vector3 getCenterPointOnLine(Vector3 a, Vector3 b)
        {
            return (a + b) / 2f;
        }

        /// <summary>
        /// Direction of the line from b back to a, from 0 up to 360, counter-clockwise from +x: the
        /// callers turn a thing that starts at a by this angle + 180 to lay it along a to b.
        /// </summary>
        public float anglefromLine(Vector2 a, Vector2 b)
        {
            float angle = (float)(Math.Atan2(a.y - b.y, a.x - b.x) * 180.0 / Math.PI);
            return angle < 0 ? angle + 360f : angle;
        }

        /// <summary>
        /// For points of the 3D floor (x and z): the turn about y, as a Transform's euler y, that
        /// points +x from b towards a, from 0 up to 360.
        /// </summary>
        public float anglefromLine(Vector3 a, Vector3 b)
        {
            return anglefromLine(new Vector2(a.x, -a.z), new Vector2(b.x, -b.z));
        }

        /// <summary>
        /// Angle at vertex between the rays to a and b, 0 to 180. NaN when a or b lies on vertex.
        /// </summary>
        public float Angle(Vector2 vertex, Vector2 a, Vector2 b)
        {
            Vector2 u = a - vertex;
            Vector2 v = b - vertex;
            double cos = Vector2.Dot(u, v) / ((double)u.magnitude * v.magnitude);
            return (float)(Math.Acos(Math.Max(-1.0, Math.Min(1.0, cos))) * 180.0 / Math.PI);
        }

        /// <summary>
        /// Angle at vertex between the directions to a and b, 0 to 180.
        /// </summary>
        public float GetThreePointAngel(Vector2 vertex, Vector2 a, Vector2 b)
        {
            return Vector2.Angle(vertex - a, vertex - b);
        }

        /// <summary>
        /// point turned counter-clockwise about center by angle degrees.
        /// </summary>
        public Vector2 GetPointByAngle(Vector2 center, Vector2 point, float angle)
        {
            double r = angle * Math.PI / 180.0;
            return center + Rotate(point - center, r);
        }

        /// <summary>
        /// The point at distance from begin on the line towards end (beyond end when longer).
        /// </summary>
        public Vector3 GetPointByMarginSegmentBeginPoint(Vector3 begin, Vector3 end, float distance)
        {
            return begin + Vector3.Normalize(end - begin) * distance;
        }

        public Vector2 GetPointByMarginSegmentBeginPointTo2D(Vector2 begin, Vector2 end, float distance)
        {
            return begin + (end - begin).normalized * distance;
        }

        /// <summary>
        /// Corners of the rectangle of the given width around the segment: 0-1 on the left side from
        /// a to b, 2-3 on the right side, 0 and 3 at a, 1 and 2 at b. NaN when a equals b.
        /// </summary>
        public Vector2[] getp(Vector2 a, Vector2 b, double width)
        {
            Vector2 n = LeftNormal(a, b) * (float)(width / 2.0);
            return new Vector2[] { a + n, b + n, b - n, a - n };
        }

        /// <summary>
        /// Points at distance on both sides of each end: left and right of a, then left and right of b.
        /// </summary>
        public Vector2[] GetLineExtendPoint(Vector2 a, Vector2 b, float distance)
        {
            Vector2 n = LeftNormal(a, b) * distance;
            return new Vector2[] { a + n, a - n, b + n, b - n };
        }

        /// <summary>
        /// Corners of the axis-aligned rectangle with the given half sizes: top left, top right,
        /// bottom right, bottom left.
        /// </summary>
        public List<Vector2> getPointsByLengthAndWidth(Vector2 center, float halfLength, float halfWidth)
        {
            return new List<Vector2>
            {
                new Vector2(center.x - halfLength, center.y + halfWidth),
                new Vector2(center.x + halfLength, center.y + halfWidth),
                new Vector2(center.x + halfLength, center.y - halfWidth),
                new Vector2(center.x - halfLength, center.y - halfWidth)
            };
        }

        /// <summary>
        /// Corners of a length by width rectangle about center turned counter-clockwise by radian:
        /// top left, top right, bottom right, bottom left (length runs from 3 to 2).
        /// </summary>
        public List<Vector2> RotateAngleSolveFourVertex(float length, float width, Vector2 center, float radian)
        {
            List<Vector2> corners = getPointsByLengthAndWidth(Vector2.zero, length / 2f, width / 2f);
            for (int i = 0; i < corners.Count; i++)
            {
                corners[i] = center + Rotate(corners[i], radian);
            }
            return corners;
        }

        /// <summary>
        /// Foot of the perpendicular from point on the line through a and b; onSegment tells
        /// whether it lies between a and b.
        /// </summary>
        public Vector2 GetVerticalIntersectionPoint(Vector2 a, Vector2 b, Vector2 point, out bool onSegment)
        {
            float t;
            Vector2 foot = Foot(a, b, point, out t);
            onSegment = t >= 0f && t <= 1f;
            return foot;
        }

        /// <summary>
        /// As GetVerticalIntersectionPoint: the foot on the extended line, onSegment when it lies
        /// between a and b.
        /// </summary>
        public Vector2 GetVerticalIntersectionPointExtensionCord(Vector2 a, Vector2 b, Vector2 point, out bool onSegment)
        {
            return GetVerticalIntersectionPoint(a, b, point, out onSegment);
        }

        public Vector2 GetVerticalIntersectionPoints(Vector2 point, Vector2 a, Vector2 b)
        {
            float t;
            return Foot(a, b, point, out t);
        }

        /// <summary>
        /// Distance from point to the line through a and b.
        /// </summary>
        public float GetPointToLineDistance(Vector2 a, Vector2 b, Vector2 point)
        {
            return Math.Abs(Cross(a, b, point)) / (b - a).magnitude;
        }

        /// <summary>
        /// Distance from point to the segment from a to b.
        /// </summary>
        public float GetMinDistance(Vector2 a, Vector2 b, Vector2 point)
        {
            float t;
            Vector2 foot = Foot(a, b, point, out t);
            if (!(t > 0f))
            {
                foot = a;
            }
            else if (t > 1f)
            {
                foot = b;
            }
            return (point - foot).magnitude;
        }

        public bool CheckPointInSegment(Vector2 a, Vector2 b, Vector2 point)
        {
            return GetMinDistance(a, b, point) <= OnLineDistance;
        }

        public bool isPointOnSegmentOrLine(Vector2 a, Vector2 b, Vector2 point)
        {
            return a == b ? (point - a).magnitude <= OnLineDistance : GetPointToLineDistance(a, b, point) <= OnLineDistance;
        }

        /// <summary>
        /// Whether the three points lie on one line: the triangle's height over its longest side is
        /// within OnLineDistance.
        /// </summary>
        public bool ThreePointInLine(Vector2 a, Vector2 b, Vector2 c)
        {
            float longest = Math.Max((b - a).magnitude, Math.Max((c - b).magnitude, (a - c).magnitude));
            return longest == 0f || Math.Abs(Cross(a, b, c)) / longest <= OnLineDistance;
        }

        /// <summary>
        /// projected is the foot of point on the line through a and b; isAdsorb tells whether it
        /// lies on the segment and point is nearer than range.
        /// </summary>
        public void GetPointIsAdsorbsSegment(Vector2 a, Vector2 b, Vector2 point, float range, out Vector2 projected, out bool isAdsorb)
        {
            bool onSegment;
            projected = GetVerticalIntersectionPoint(a, b, point, out onSegment);
            isAdsorb = onSegment && (point - projected).magnitude < range;
        }

        /// <summary>
        /// horizontal: p and q nearly share y; vertical: they nearly share x.
        /// </summary>
        public void CheckPointHorizontalAndVertical(Vector2 p, Vector2 q, out bool horizontal, out bool vertical)
        {
            horizontal = Math.Abs(p.y - q.y) < AlignDistance;
            vertical = Math.Abs(p.x - q.x) < AlignDistance;
        }

        /// <summary>
        /// Meeting point of the lines through a-b and c-d; NaN or far away for (nearly) parallel lines.
        /// </summary>
        public Vector2 GetSegmentIntersection(Vector2 a, Vector2 b, Vector2 c, Vector2 d)
        {
            float t, u;
            LineParameters(a, b, c, d, out t, out u);
            return a + (b - a) * t;
        }

        /// <summary>
        /// Whether the segments a-b and c-d cross or touch.
        /// </summary>
        public bool CheckLineIntersection(Vector2 a, Vector2 b, Vector2 c, Vector2 d)
        {
            float d1 = Cross(c, d, a), d2 = Cross(c, d, b), d3 = Cross(a, b, c), d4 = Cross(a, b, d);
            if (d1 * d2 < 0 && d3 * d4 < 0)
            {
                return true;
            }
            return (d1 == 0 && InBox(c, d, a)) || (d2 == 0 && InBox(c, d, b)) || (d3 == 0 && InBox(a, b, c)) || (d4 == 0 && InBox(a, b, d));
        }

        /// <summary>
        /// Meeting point of the lines through a-b and c-d: 0 when it lies on the segment a-b, 1 when
        /// it lies beyond, -1 for parallel lines (point is then zero).
        /// </summary>
        public int GetIntersection(Vector2 a, Vector2 b, Vector2 c, Vector2 d, out Vector2 point)
        {
            float t, u;
            if (!LineParameters(a, b, c, d, out t, out u))
            {
                point = Vector2.zero;
                return -1;
            }
            point = a + (b - a) * t;
            return t >= 0f && t <= 1f ? 0 : 1;
        }

        /// <summary>
        /// 1 when the segments a-b and c-d meet, with point where; otherwise 0 and point is zero.
        /// </summary>
        public int GetIntersections(Vector2 a, Vector2 b, Vector2 c, Vector2 d, out Vector2 point)
        {
            float t, u;
            point = Vector2.zero;
            if (!LineParameters(a, b, c, d, out t, out u) || t < 0f || t > 1f || u < 0f || u > 1f)
            {
                return 0;
            }
            point = a + (b - a) * t;
            return 1;
        }

        /// <summary>
        /// Whether the line through a and b crosses the segment c-d, and where.
        /// </summary>
        public bool GetCrossPoint(Vector2 a, Vector2 b, Vector2 c, Vector2 d, out Vector2 point)
        {
            float t, u;
            bool crossing = LineParameters(a, b, c, d, out t, out u);
            point = crossing ? a + (b - a) * t : Vector2.zero;
            return crossing && u >= 0f && u <= 1f;
        }

        /// <summary>
        /// Meeting point of the lines through a-b and c-d; false for parallel lines.
        /// </summary>
        public bool GetTwoLineIntersectionPoint(Vector2 a, Vector2 b, Vector2 c, Vector2 d, out Vector2 point)
        {
            float t, u;
            bool crossing = LineParameters(a, b, c, d, out t, out u);
            point = crossing ? a + (b - a) * t : Vector2.zero;
            return crossing;
        }

        /// <summary>
        /// Where the line through l1 and l2 meets the plane through v1, v2 and v3.
        /// </summary>
        public Vector3 getLinePlanePoint(Vector3 l1, Vector3 l2, Vector3 v1, Vector3 v2, Vector3 v3)
        {
            Vector3 normal = Vector3.Cross(v2 - v1, v3 - v1);
            Vector3 direction = l2 - l1;
            return l1 + direction * (Vector3.Dot(normal, v1 - l1) / Vector3.Dot(normal, direction));
        }

        /// <summary>
        /// One edge of the ray test for point-in-polygon: 2 when the point lies on the edge from a
        /// to b, 0 when the ray from the point towards +x crosses it, 1 otherwise.
        /// </summary>
        public int IsPointInLine(float x, float y, float ax, float ay, float bx, float by)
        {
            Vector2 p = new Vector2(x, y), a = new Vector2(ax, ay), b = new Vector2(bx, by);
            if (GetMinDistance(a, b, p) <= 0.001f)
            {
                return 2;
            }
            if ((ay > y) != (by > y) && x < ax + (y - ay) * (bx - ax) / (by - ay))
            {
                return 0;
            }
            return 1;
        }

        /// <summary>
        /// Whether point lies outside the polygon whose corners are given in order; a point on an
        /// edge is inside.
        /// </summary>
        public bool TriangleInPolygonOuterOther(List<Vector2> points, Vector2 point)
        {
            return ShareMethods.isInPolygonOuterByVecs(points, point);
        }

        /// <summary>
        /// Whether the corners run clockwise (with y up).
        /// </summary>
        public bool JudgeClockwise(List<Vector2> points)
        {
            return SignedArea(points) < 0;
        }

        public float PolygonAreas(Vector2[] points)
        {
            return Math.Abs(SignedArea(points));
        }

        /// <summary>
        /// Splits a simple polygon into triangles by cutting off ears. The result indexes points,
        /// three per triangle, each triangle clockwise (with y up) whatever the order of the points.
        /// </summary>
        public int[] TriangulatePolygon(Vector2[] points)
        {
            List<int> triangles = new List<int>();
            List<int> rest = new List<int>();
            for (int i = 0; i < points.Length; i++)
            {
                rest.Add(i);
            }
            float turn = SignedArea(points) < 0 ? -1f : 1f;
            while (rest.Count >= 3)
            {
                int cut = -1;
                int flat = -1;
                for (int i = 0; i < rest.Count && cut < 0; i++)
                {
                    int ia = rest[(i + rest.Count - 1) % rest.Count], ib = rest[i], ic = rest[(i + 1) % rest.Count];
                    float corner = Cross(points[ia], points[ib], points[ic]) * turn;
                    if (corner == 0f && flat < 0)
                    {
                        flat = i;
                    }
                    if (corner <= 0f)
                    {
                        continue;
                    }
                    bool empty = true;
                    foreach (int j in rest)
                    {
                        if (j != ia && j != ib && j != ic && InTriangle(points[ia], points[ib], points[ic], points[j], turn))
                        {
                            empty = false;
                            break;
                        }
                    }
                    if (empty)
                    {
                        cut = i;
                        triangles.Add(ia);
                        triangles.Add(turn > 0 ? ic : ib);
                        triangles.Add(turn > 0 ? ib : ic);
                    }
                }
                if (cut < 0)
                {
                    // No ear left: a corner on a straight line adds no area and goes; else stop.
                    if (flat < 0)
                    {
                        break;
                    }
                    cut = flat;
                }
                rest.RemoveAt(cut);
            }
            return triangles.ToArray();
        }

        static Vector2 Rotate(Vector2 v, double radian)
        {
            double cos = Math.Cos(radian), sin = Math.Sin(radian);
            return new Vector2((float)(v.x * cos - v.y * sin), (float)(v.x * sin + v.y * cos));
        }

        /// <summary>
        /// Unit vector to the left of the direction from a to b; NaN when a equals b.
        /// </summary>
        static Vector2 LeftNormal(Vector2 a, Vector2 b)
        {
            Vector2 d = b - a;
            float length = d.magnitude;
            return new Vector2(-d.y / length, d.x / length);
        }

        /// <summary>
        /// Foot of point on the line through a and b, at a + (b - a) * t.
        /// </summary>
        static Vector2 Foot(Vector2 a, Vector2 b, Vector2 point, out float t)
        {
            Vector2 d = b - a;
            t = Vector2.Dot(point - a, d) / d.sqrMagnitude;
            return a + d * t;
        }

        /// <summary>
        /// Twice the signed area of the triangle o, a, b: positive when it turns counter-clockwise.
        /// </summary>
        static float Cross(Vector2 o, Vector2 a, Vector2 b)
        {
            return (a.x - o.x) * (b.y - o.y) - (a.y - o.y) * (b.x - o.x);
        }

        static bool InBox(Vector2 a, Vector2 b, Vector2 p)
        {
            return Math.Min(a.x, b.x) <= p.x && p.x <= Math.Max(a.x, b.x) && Math.Min(a.y, b.y) <= p.y && p.y <= Math.Max(a.y, b.y);
        }

        static bool InTriangle(Vector2 a, Vector2 b, Vector2 c, Vector2 p, float turn)
        {
            return Cross(a, b, p) * turn >= 0 && Cross(b, c, p) * turn >= 0 && Cross(c, a, p) * turn >= 0;
        }

        /// <summary>
        /// Where the lines a-b and c-d meet: at a + (b - a) * t and c + (d - c) * u. False (t and u
        /// then infinite or NaN) for parallel lines.
        /// </summary>
        static bool LineParameters(Vector2 a, Vector2 b, Vector2 c, Vector2 d, out float t, out float u)
        {
            Vector2 r = b - a, s = d - c, q = c - a;
            float denominator = r.x * s.y - r.y * s.x;
            t = (q.x * s.y - q.y * s.x) / denominator;
            u = (q.x * r.y - q.y * r.x) / denominator;
            return denominator != 0f;
        }

        static float SignedArea(IList<Vector2> points)
        {
            float area = 0f;
            for (int i = 0; i < points.Count; i++)
            {
                Vector2 a = points[i], b = points[(i + 1) % points.Count];
                area += a.x * b.y - b.x * a.y;
            }
            return area / 2f;
        }
    }
}
