using GaiaDrawingEnginee.Serialization;

namespace GaiaDrawingEnginee.Attachment
{
    /// <summary>Base of everything placed in the plan: its size in plan units.</summary>
    public class Attachment : DrawingElement
    {
        public Specification3 Specification { get; set; }
    }
}
