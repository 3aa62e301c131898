using System.Collections.Generic;
using GaiaDrawingEnginee.Attachment;
using UnityEngine;

namespace GaiaDrawingEnginee.ActionResults
{
    /// <summary>The outcome of one engine step; on failure ErrorMessage says why and nothing changed.</summary>
    public class CommonActionResult
    {
        public bool IsSuccess { get; set; }

        public string ErrorMessage { get; set; }
    }

    public class StartDrawingResult : CommonActionResult
    {
    }

    public class AddPointToLineActionResult : CommonActionResult
    {
        /// <summary>Points (x, 0, z) that would close the room with square corners; the last point closes it straight.</summary>
        public List<Vector3> SuggestionClosingPoints { get; set; } = new List<Vector3>();
    }

    public class SetWallDistanceActionResult : CommonActionResult
    {
        public List<string> refreshRoomGUIDs { get; set; } = new List<string>();
    }

    public class AddArcWallActionResult : CommonActionResult
    {
        /// <summary>The wall the arc was cut into, now gone.</summary>
        public string deleteWallGUID { get; set; }

        public List<string> deleteWallMarkGUIDs { get; set; } = new List<string>();

        /// <summary>The walls that replace it.</summary>
        public List<GaiaWall> refreshWalls { get; set; } = new List<GaiaWall>();
    }

    public class DeleteArcWallActionResult : CommonActionResult
    {
        public List<string> deleteWallGUIDs { get; set; } = new List<string>();

        public List<string> deleteWallMarkGUIDs { get; set; } = new List<string>();
    }

    public class ReplaceGUIDResult : CommonActionResult
    {
        public string NewDataContextXmlString { get; set; }
    }

    public class ManagerRoomResult : CommonActionResult
    {
    }

    /// <summary>
    /// Outcome of a door or window step. Walls listed in deleteWallGUIDs were replaced by the ones in
    /// AffactedWalls; wall marks in deleteWallMarkGUIDs are gone (covered by the opening, or
    /// re-placed under a new GUID).
    /// </summary>
    public class ManagerDoubleFaceAttachment : CommonActionResult
    {
        public List<GaiaWall> AffactedWalls { get; set; } = new List<GaiaWall>();

        public List<string> deleteWallGUIDs { get; set; } = new List<string>();

        public List<string> deleteWallMarkGUIDs { get; set; } = new List<string>();

        public List<string> refreshRoomGUIDs { get; set; } = new List<string>();
    }

    public class ManagerWallMarkResult : CommonActionResult
    {
        public WallMark AffactedWallMark { get; set; }

        public List<string> refreshRoomGUIDs { get; set; } = new List<string>();
    }

    public class ManagerRoomFloorMarkResult : CommonActionResult
    {
        public RoomFloorMark AffactedRoomFloorMark { get; set; }
    }

    public class ManagerBeamResult : CommonActionResult
    {
    }

    public class ManagerCommentResult : CommonActionResult
    {
    }

    public class IsPointInRoomResult : CommonActionResult
    {
        public bool IsInRoom { get; set; }
    }

    public class GetRelatedWallsResult : CommonActionResult
    {
        /// <summary>One entry per box point, in the order given.</summary>
        public List<BoxPointToLine> Results { get; set; } = new List<BoxPointToLine>();
    }
}
