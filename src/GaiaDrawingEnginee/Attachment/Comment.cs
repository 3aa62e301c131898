namespace GaiaDrawingEnginee.Attachment
{
    /// <summary>A note on the 2D plan: its text, where the text stands and the point it refers to (x, y of the drawing).</summary>
    public class Comment : Attachment
    {
        public GaiaRoom Room { get; set; }

        public string Content { get; set; }

        public UnityEngine.Vector3 ContentPosition { get; set; }

        public UnityEngine.Vector3 AnchorPosition { get; set; }
    }
}
