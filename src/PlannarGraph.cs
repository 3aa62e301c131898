using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A plane graph of wall points and walls. embedding orders the edges around every vertex by angle,
/// splits the graph into its connected parts and finds in each the closed faces, that is the rooms
/// the walls enclose; the outside of each part and walls that enclose nothing are left out.
/// </summary>
public class PlannarGraph
{
    readonly List<Vector2> points = new List<Vector2>();
    readonly List<List<int>> neighbours = new List<List<int>>();

    public List<SubPlannarGraph> subGraphSet = new List<SubPlannarGraph>();

    public int addVertex(float x, float y)
    {
        points.Add(new Vector2(x, y));
        neighbours.Add(new List<int>());
        return points.Count - 1;
    }

    public void addEdge(int a, int b)
    {
        if (a == b || a < 0 || b < 0 || a >= points.Count || b >= points.Count || neighbours[a].Contains(b)) return;
        neighbours[a].Add(b);
        neighbours[b].Add(a);
    }

    public void embedding()
    {
        subGraphSet.Clear();
        for (int v = 0; v < points.Count; v++)
        {
            Vector2 c = points[v];
            neighbours[v].Sort((p, q) => Angle(c, points[p]).CompareTo(Angle(c, points[q])));
        }
        bool[] seen = new bool[points.Count];
        var used = new HashSet<long>();
        for (int start = 0; start < points.Count; start++)
        {
            if (seen[start]) continue;
            SubPlannarGraph sub = new SubPlannarGraph();
            var stack = new Stack<int>();
            stack.Push(start);
            seen[start] = true;
            while (stack.Count > 0)
            {
                int v = stack.Pop();
                sub.vertices.Add(v);
                foreach (int w in neighbours[v])
                {
                    if (!seen[w]) { seen[w] = true; stack.Push(w); }
                }
            }
            foreach (int u in sub.vertices)
            {
                foreach (int v in neighbours[u])
                {
                    if (used.Contains(Key(u, v))) continue;
                    List<int> face = TraceFace(u, v, used);
                    if (face.Count >= 3 && Area(face) > 1e-6f) sub.faces.Add(face);
                }
            }
            subGraphSet.Add(sub);
        }
    }

    /// <summary>
    /// Walks the face left of the half-edge u→v: at each vertex it turns into the edge next
    /// clockwise from the one it came in on. Back-and-forth steps along loose walls are removed.
    /// </summary>
    List<int> TraceFace(int u, int v, HashSet<long> used)
    {
        var face = new List<int>();
        int a = u, b = v;
        while (used.Add(Key(a, b)))
        {
            face.Add(a);
            List<int> around = neighbours[b];
            int i = around.IndexOf(a);
            int c = around[(i - 1 + around.Count) % around.Count];
            a = b;
            b = c;
        }
        bool changed = true;
        while (changed && face.Count >= 3)
        {
            changed = false;
            for (int i = 0; i < face.Count && face.Count >= 3; i++)
            {
                int n = face.Count;
                if (face[(i + n - 1) % n] == face[(i + 1) % n])
                {
                    face.RemoveAt(i);
                    face.RemoveAt(i % face.Count);
                    changed = true;
                    break;
                }
            }
        }
        return face;
    }

    float Area(List<int> face)
    {
        float s = 0;
        for (int i = 0; i < face.Count; i++)
        {
            Vector2 p = points[face[i]], q = points[face[(i + 1) % face.Count]];
            s += p.x * q.y - q.x * p.y;
        }
        return s / 2f;
    }

    static float Angle(Vector2 from, Vector2 to)
    {
        return Mathf.Atan2(to.y - from.y, to.x - from.x);
    }

    static long Key(int a, int b)
    {
        return ((long)a << 32) | (uint)b;
    }
}
