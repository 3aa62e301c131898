using UnityEngine;

/// <summary>
/// Component of the triangular line (CustomerLayPipeLineTriangleManager.triangularXian): the program refers to it only as a field that the scene sets, and
/// calls none of its members.
/// </summary>
public class TriangularXian : MonoBehaviour
{
}
