using System.Collections.Generic;

/// <summary>
/// One connected part of a PlannarGraph: its vertices and the closed faces (rooms) it bounds,
/// each face a ring of vertex indices of the whole graph running counter-clockwise.
/// </summary>
public class SubPlannarGraph
{
    public List<int> vertices = new List<int>();
    public List<List<int>> faces = new List<List<int>>();
}
