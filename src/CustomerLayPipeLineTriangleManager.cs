/*
 * Unity component holding a TriangularXian and a TriangularXianMes reference.
 */
using UnityEngine;
using Dest.Math;
public class CustomerLayPipeLineTriangleManager : MonoBehaviour
{
    public TriangularXian triangularXian;
    public TriangularXianMes TriangularXianMes;
}
