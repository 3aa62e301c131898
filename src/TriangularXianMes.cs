using UnityEngine;

/// <summary>
/// Component of the triangular-line message (CustomerLayPipeLineTriangleManager.TriangularXianMes): the program refers to it only as a field that the scene sets, and
/// calls none of its members.
/// </summary>
public class TriangularXianMes : MonoBehaviour
{
}
