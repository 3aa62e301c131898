namespace GaiaDrawingEnginee.Attachment
{
    /// <summary>
    /// A fixture on a wall (socket, box, pipe, column ...). Position is its centre in plan units:
    /// x and z on the wall line, y its height above the floor.
    /// </summary>
    public class WallMark : Attachment
    {
        public WallMarkType WallMarkType { get; set; }

        public GaiaWall Wall { get; set; }

        public UnityEngine.Vector3 Position { get; set; }

        public bool isSetted { get; set; }
    }
}
