using System.Xml.Serialization;
using GaiaDrawingEnginee.Serialization;
using UnityEngine;

namespace GaiaDrawingEnginee
{
    /// <summary>
    /// A corner of a room's outline. X and Z are plan coordinates: the 2D drawing's x and y, the 3D
    /// scene's x and z.
    /// </summary>
    public class GaiaPoint : DrawingElement
    {
        public float X { get; set; }

        public float Z { get; set; }

        [XmlIgnore]
        public GaiaRoom Room { get; set; }

        public Vector2 ToVector2()
        {
            return new Vector2(X, Z);
        }

        public Vector3 ToVector3()
        {
            return new Vector3(X, 0, Z);
        }

        /// <summary>The wall of the room that ends at this point, or null.</summary>
        public GaiaWall GetEndPointWall()
        {
            return Room == null ? null : Room.Walls.Find(w => w.EndingPoint == this);
        }

        /// <summary>The wall of the room that starts at this point, or null.</summary>
        internal GaiaWall GetStartPointWall()
        {
            return Room == null ? null : Room.Walls.Find(w => w.StartingPoint == this);
        }

        internal static GaiaPoint At(Vector2 v)
        {
            return new GaiaPoint { X = v.x, Z = v.y };
        }
    }
}
