namespace GaiaDrawingEnginee.Attachment
{
    /// <summary>A beam across a room's ceiling; Position is its centre, y its height.</summary>
    public class Beam : Attachment
    {
        public GaiaRoom Room { get; set; }

        public UnityEngine.Vector3 Position { get; set; }
    }
}
