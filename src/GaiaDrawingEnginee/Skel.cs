using System;
using System.Collections.Generic;
using UnityEngine;
using GaiaDrawingEnginee.Attachment;
using GaiaDrawingEnginee.ActionResults;
using GaiaDrawingEnginee.House;
namespace GaiaDrawingEnginee
{
    public class DrawingEnginee {
        public DrawingResult Result { get; set; }
        public static DrawingEnginee CreateInstance(Action<string> w, Action<string> p, Action<IReDoUndoStatus> c) => throw null;
        public static DrawingEnginee Wakeup(string xml, Action<string> w, Action<string> p, Action<IReDoUndoStatus> c) => throw null;
    }
    public interface IReDoUndoStatus { bool CanUnDo { get; } bool CanReDo { get; } }
    public class GaiaRoom : Serialization.DrawingElement {
        public GaiaPoint FirstProint => throw null;
        public List<Beam> GetBeams() => throw null;
        public GaiaPoint GetLastPoint() => throw null;
        public List<GaiaPoint> GetPoints() => throw null;
        public List<GaiaWall> GetWalls() => throw null;
        public bool IsClosed { get; set; }
        public int RoomHeight { get; set; }
        public int RoomStyle { get; set; }
        public int RoomType { get; set; }
        public List<DoubleFaceAttachment> getCurRoomAllDoubleFaceAttachment() => throw null;
        public bool roomCanBeDeleted() => throw null;
        public bool roomIsSetted() => throw null;
    }
    public class GaiaWall : Serialization.DrawingElement {
        public GaiaPoint StartingPoint { get; set; }
        public GaiaPoint EndingPoint { get; set; }
        public GaiaRoom Room { get; set; }
        public bool isArcWall { get; set; }
        public int arcDepth { get; set; }
        public int arcOrientation { get; set; }
        public List<Vector3> unityArcPoints { get; set; }
        public void createArcPoint(List<Vector3> t) => throw null;
        public int displayDistance { get; set; }
        public bool isSetted { get; set; }
        public string widthRelationWallColumnGUID { get; set; }
        public bool lastWallIsInLine() => throw null;
        public bool nextWallIsInLine() => throw null;
        public float GetWallRealDistance() => throw null;
        public List<GaiaWall> GetReSequenceAllWalls() => throw null;
        public List<WallMark> GetRoomWallMarks() => throw null;
        public List<DoubleFaceAttachment> GetLWinBDoubleFaceAttachments() => throw null;
        public List<DoubleFaceAttachment> GetDoubleFaceAttachments() => throw null;
        public GaiaWall GetLastWall() => throw null;
        public GaiaWall GetNextWall() => throw null;
    }
    public class GaiaPoint : Serialization.DrawingElement {
        public float X { get; set; }
        public float Z { get; set; }
        public Vector2 ToVector2() => throw null;
        public Vector3 ToVector3() => throw null;
        public GaiaWall GetEndPointWall() => throw null;
    }
    public class DrawingResult {
        public GaiaRoom CurrentRoom { get; set; }
        public GaiaHouse DataContext { get; set; }
        public List<GaiaRoom> Rooms => throw null;
    }
    public class StartDrawingResult : CommonActionResult { }
    public class Specification2 { public int Length { get; set; } public int Width { get; set; } }
    public class Specification3 : Specification2 { public int Height { get; set; } }
    public class BoxPoint { public Vector3 Point { get; set; } public DirectionType PositionType { get; set; } }
    public enum DirectionType { 上, 下, 左, 右 }
}
namespace GaiaDrawingEnginee.Serialization { public class DrawingElement { public string GUID { get; set; } public bool HasRender { get; set; } } }
namespace GaiaDrawingEnginee.House { public class GaiaHouse {
    public Beam GetBeam(string g) => throw null;
    public List<Beam> GetBeams() => throw null;
    public List<Comment> GetComments() => throw null;
    public List<DoubleFaceAttachment> GetDoubleFaceAttachments() => throw null;
    public RoomFloorMark GetRoomFloorMark(string g) => throw null;
    public List<RoomFloorMark> GetRoomFloorMarks() => throw null;
    public List<GaiaRoom> GetRooms() => throw null;
    public GaiaWall GetWall(string g) => throw null;
    public WallMark GetWallMark(string g) => throw null;
    public List<WallMark> GetWallMarks() => throw null;
    public List<GaiaWall> GetWalls() => throw null;
} }
namespace GaiaDrawingEnginee.Attachment
{
    public class Attachment : Serialization.DrawingElement { public Specification3 Specification { get; set; } }
    public enum AttachmentType { Door, Window, BayWindow, BalconyDoor, OtherHole }
    public enum WallMarkType { }
    public enum RoomFloorMarkType { }
    public class Comment : Attachment { public Vector3 AnchorPosition { get; set; } public Vector3 ContentPosition { get; set; } public string Content { get; set; } }
    public class DoubleFaceAttachment : Attachment {
        public string AttachedWallBackGUID { get; set; }
        public string AttachedWallFaceGUID { get; set; }
        public Vector3 CADPosition { get; set; }
        public int? HeightFromGround { get; set; }
        public bool IsEntrance { get; set; }
        public Specification3 LWinBDisplaySpecification { get; set; }
        public Specification3 LWinBSpecification { get; set; }
        public Specification3 displaySpecification { get; set; }
        public int OffsetOfBackWallLineStartingPoint { get; set; }
        public int OffsetOfFaceWallLineStartingPoint { get; set; }
        public AttachmentType Type { get; set; }
        public GaiaWall backWall { get; set; }
        public GaiaWall faceWall { get; set; }
        public bool isSetted { get; set; }
        public bool mirrorX { get; set; }
        public bool mirrorZ { get; set; }
    }
    public class Hole : Attachment { }
    public class Beam : Attachment { public Vector3 Position { get; set; } public GaiaRoom Room { get; set; } }
    public class WallMark : Attachment { public Vector3 Position { get; set; } public GaiaWall Wall { get; set; } public WallMarkType WallMarkType { get; set; } public bool isSetted { get; set; } }
    public class RoomFloorMark : Attachment { public Vector3 Position { get; set; } public GaiaRoom Room { get; set; } public RoomFloorMarkType RoomFloorMarkType { get; set; } }
}
namespace GaiaDrawingEnginee.ActionResults
{
    public class CommonActionResult { public bool IsSuccess { get; set; } public string ErrorMessage { get; set; } }
    public class ManagerRoomResult : CommonActionResult { }
    public class ManagerWallMarkResult : CommonActionResult { public WallMark AffactedWallMark { get; set; } public List<string> refreshRoomGUIDs { get; set; } }
    public class ManagerCommentResult : CommonActionResult { }
    public class ManagerRoomFloorMarkResult : CommonActionResult { public RoomFloorMark AffactedRoomFloorMark { get; set; } }
    public class ManagerDoubleFaceAttachment : CommonActionResult { public List<GaiaWall> AffactedWalls { get; set; } public List<string> deleteWallGUIDs { get; set; } public List<string> deleteWallMarkGUIDs { get; set; } public List<string> refreshRoomGUIDs { get; set; } }
    public class SetWallDistanceActionResult : CommonActionResult { public List<string> refreshRoomGUIDs { get; set; } }
    public class DeleteArcWallActionResult : CommonActionResult { public List<string> deleteWallGUIDs { get; set; } public List<string> deleteWallMarkGUIDs { get; set; } }
    public class AddPointToLineActionResult : CommonActionResult { public List<Vector3> SuggestionClosingPoints { get; set; } }
    public class AddArcWallActionResult : CommonActionResult { public string deleteWallGUID { get; set; } public List<string> deleteWallMarkGUIDs { get; set; } public List<GaiaWall> refreshWalls { get; set; } }
    public class GetRelatedWallsResult : CommonActionResult { public List<BoxPointToLine> Results { get; set; } }
    public class IsPointInRoomResult : CommonActionResult { public bool IsInRoom { get; set; } }
    public class BoxPointToLine { public Vector3 BoxPoint { get; set; } public Vector3 LinePoint { get; set; } }
}
