/*
 * Spline data types: a frame of position plus tangent, normal and binormal, a position-tangent
 * pair, and plane and open/closed enums.
 */
using UnityEngine;

namespace Dest.Math
{
    public struct CurveFrame
    {
        public Vector3 Position;
        public Vector3 Tangent;
        public Vector3 Normal;
        public Vector3 Binormal;
    }

    public struct PositionTangent
    {
        public Vector3 Position;
        public Vector3 Tangent;
    }

    public enum SplinePlaneTypes
    {
        XZ = 0,
        XY = 1,
        YZ = 2,
    }

    public enum SplineTypes
    {
        Open = 0,
        Closed = 1,
    }
}
