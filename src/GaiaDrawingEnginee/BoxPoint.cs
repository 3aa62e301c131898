using UnityEngine;

namespace GaiaDrawingEnginee
{
    /// <summary>Plan directions, as the 2D drawing shows them: up is +z, right is +x.</summary>
    public enum DirectionType
    {
        上,
        下,
        左,
        右
    }

    /// <summary>The middle of one side of a mark's box, and the side it faces.</summary>
    public class BoxPoint
    {
        public Vector3 Point { get; set; }

        public DirectionType PositionType { get; set; }
    }

    /// <summary>A box point and the nearest point of a wall straight out from it.</summary>
    public class BoxPointToLine
    {
        public Vector3 BoxPoint { get; set; }

        public Vector3 LinePoint { get; set; }
    }
}
