namespace GaiaDrawingEnginee.Attachment
{
    /// <summary>A fixture on a room's floor (pillar, drain, water or gas point); Position is its centre.</summary>
    public class RoomFloorMark : Attachment
    {
        public RoomFloorMarkType RoomFloorMarkType { get; set; }

        public GaiaRoom Room { get; set; }

        public UnityEngine.Vector3 Position { get; set; }
    }
}
