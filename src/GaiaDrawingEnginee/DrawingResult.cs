using System.Collections.Generic;
using GaiaDrawingEnginee.House;
using GaiaDrawingEnginee.Serialization;

namespace GaiaDrawingEnginee
{
    /// <summary>
    /// The state of the drawing: the house and the room being worked on. The engine keeps one of
    /// these per undo and redo step.
    /// </summary>
    public class DrawingResult
    {
        public GaiaHouse DataContext { get; set; } = new GaiaHouse();

        public GaiaRoom CurrentRoom { get; set; }

        public List<GaiaRoom> Rooms
        {
            get { return DataContext.GetRooms(); }
        }

        internal DrawingResult Clone()
        {
            var copy = PlanXml.Read<DrawingResult>(PlanXml.Write(this));
            copy.DataContext.Link();
            return copy;
        }
    }

    /// <summary>What the engine reports after each step: whether an undo or a redo is available.</summary>
    public interface IReDoUndoStatus
    {
        bool CanUnDo { get; }

        bool CanReDo { get; }
    }

    class ReDoUndoStatus : IReDoUndoStatus
    {
        public bool CanUnDo { get; set; }

        public bool CanReDo { get; set; }
    }
}
