using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Kept on a built wall face, ceiling or floor mesh: the corner points that the mesh was made
/// from, read back for measuring and cloud rendering.
/// </summary>
public class WallMeshInfo : MonoBehaviour
{
    public List<Vector3> points = new List<Vector3>();
}
