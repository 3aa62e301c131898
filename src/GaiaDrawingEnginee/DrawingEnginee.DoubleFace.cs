using System;
using System.Collections.Generic;
using System.Linq;
using GaiaDrawingEnginee.ActionResults;
using GaiaDrawingEnginee.Attachment;
using UnityEngine;

namespace GaiaDrawingEnginee
{
    /// <summary>Doors, windows and openings (DoubleFaceAttachment) in walls.</summary>
    public partial class DrawingEnginee
    {
        /// <summary>
        /// Places an opening through two walls that face each other (in two rooms); each offset is
        /// from that wall's start to the opening's middle. heightFromGround is the sill height.
        /// </summary>
        public ManagerDoubleFaceAttachment AddDoubleFaceAttachment(GaiaWall faceWall, GaiaWall backWall, AttachmentType type, Specification3 specification,
            int faceOffset, int backOffset, int heightFromGround)
        {
            var result = new ManagerDoubleFaceAttachment();
            if (faceWall == null || backWall == null || specification == null)
            {
                return Fail(result, "墙体不存在");
            }
            var attachment = New(type, specification, heightFromGround);
            attachment.AttachedWallFaceGUID = faceWall.GUID;
            attachment.AttachedWallBackGUID = backWall.GUID;
            attachment.OffsetOfFaceWallLineStartingPoint = Fit(faceWall, faceOffset, specification.Length);
            attachment.OffsetOfBackWallLineStartingPoint = Fit(backWall, backOffset, specification.Length);
            string error = Check(faceWall, attachment.OffsetOfFaceWallLineStartingPoint, specification.Length, null)
                ?? Check(backWall, attachment.OffsetOfBackWallLineStartingPoint, specification.Length, null);
            return error != null ? Fail(result, error) : Place(attachment, result, faceWall, backWall);
        }

        /// <summary>Places an opening in one wall, as its face (windows) or its back (doors, openings another room can be drawn from).</summary>
        public ManagerDoubleFaceAttachment AddDoubleFaceAttachment(GaiaWall wall, AttachmentType type, Specification3 specification, int offset,
            int heightFromGround, bool isFaceWall)
        {
            var result = new ManagerDoubleFaceAttachment();
            if (wall == null || specification == null)
            {
                return Fail(result, "墙体不存在");
            }
            var attachment = New(type, specification, heightFromGround);
            int fitted = Fit(wall, offset, specification.Length);
            if (isFaceWall)
            {
                attachment.AttachedWallFaceGUID = wall.GUID;
                attachment.OffsetOfFaceWallLineStartingPoint = fitted;
            }
            else
            {
                attachment.AttachedWallBackGUID = wall.GUID;
                attachment.OffsetOfBackWallLineStartingPoint = fitted;
            }
            string error = Check(wall, fitted, specification.Length, null);
            return error != null ? Fail(result, error) : Place(attachment, result, wall);
        }

        /// <summary>
        /// Places an L window round a corner: its first leg (specification) ends at the corner on the
        /// wall that ends there, its second leg (specificationB) starts there on the next wall.
        /// </summary>
        public ManagerDoubleFaceAttachment AddDoubleFaceAttachmentLWin(GaiaPoint corner, Specification3 specification, Specification3 specificationB, int heightFromGround)
        {
            var result = new ManagerDoubleFaceAttachment();
            GaiaWall wall = corner == null ? null : corner.GetEndPointWall(), wallB = corner == null ? null : corner.GetStartPointWall();
            if (wall == null || wallB == null || specification == null || specificationB == null)
            {
                return Fail(result, "墙角不存在");
            }
            var attachment = New(AttachmentType.LWin, specification, heightFromGround);
            attachment.LWinBSpecification = specificationB.Copy();
            attachment.AttachedWallFaceGUID = wall.GUID;
            attachment.LWinBWallGUID = wallB.GUID;
            attachment.OffsetOfFaceWallLineStartingPoint = (int)Math.Round(FirstLegMiddle(wall, specification.Length));
            string error = Check(wall, attachment.OffsetOfFaceWallLineStartingPoint, specification.Length, null)
                ?? Check(wallB, specificationB.Length / 2f, specificationB.Length, null);
            return error != null ? Fail(result, "当前墙壁长度不能添加飘窗") : Place(attachment, result, wall, wallB);
        }

        /// <summary>Sets an opening's size (plan units), sill height and opening side, and the size as typed (display units).</summary>
        public ManagerDoubleFaceAttachment UpdateDoubleFaceAttachmentSpeication(DoubleFaceAttachment attachment, Specification3 specification, int heightFromGround,
            bool mirrorX, bool mirrorZ, Specification3 displaySpecification)
        {
            var result = new ManagerDoubleFaceAttachment();
            string error = attachment == null || specification == null ? "尺寸不正确"
                : Moving(attachment, specification.Length, attachment.OffsetOfFaceWallLineStartingPoint, attachment.OffsetOfBackWallLineStartingPoint);
            if (error != null)
            {
                return Fail(result, error);
            }
            Record();
            attachment.Specification = specification.Copy();
            attachment.HeightFromGround = heightFromGround;
            attachment.mirrorX = mirrorX;
            attachment.mirrorZ = mirrorZ;
            attachment.displaySpecification = displaySpecification?.Copy();
            attachment.isSetted = true;
            return Changed(attachment, result);
        }

        /// <summary>Sets both legs of an L window; the first leg still ends at the corner.</summary>
        public ManagerDoubleFaceAttachment UpdateDoubleFaceAttachmentLWinSpeication(DoubleFaceAttachment attachment, Specification3 specification, Specification3 specificationB,
            int heightFromGround, Specification3 displaySpecification, Specification3 displaySpecificationB)
        {
            var result = new ManagerDoubleFaceAttachment();
            string error = specification == null || specificationB == null ? "尺寸不正确" : LegsFit(attachment, specification.Length, specificationB.Length);
            if (error != null)
            {
                return Fail(result, error);
            }
            Record();
            attachment.Specification = specification.Copy();
            attachment.LWinBSpecification = specificationB.Copy();
            attachment.OffsetOfFaceWallLineStartingPoint = (int)Math.Round(FirstLegMiddle(attachment.faceWall, specification.Length));
            attachment.HeightFromGround = heightFromGround;
            attachment.displaySpecification = displaySpecification?.Copy();
            attachment.LWinBDisplaySpecification = displaySpecificationB?.Copy();
            attachment.isSetted = true;
            return Changed(attachment, result);
        }

        /// <summary>
        /// Resizes an opening by dragging one end: with isLeft the end towards the face wall's end
        /// moves, otherwise the end towards its start; the other end stays where it is.
        /// </summary>
        public ManagerDoubleFaceAttachment DragEndUpdateDoubleFaceattachmentSpeication(DoubleFaceAttachment attachment, Specification3 specification,
            Specification3 displaySpecification, bool isLeft)
        {
            var result = new ManagerDoubleFaceAttachment();
            if (attachment == null || attachment.Specification == null || specification == null)
            {
                return Fail(result, "门窗不存在");
            }
            int shift = (int)Math.Round((specification.Length - attachment.Specification.Length) / 2f) * (isLeft ? 1 : -1);
            int face = attachment.OffsetOfFaceWallLineStartingPoint + shift, back = attachment.OffsetOfBackWallLineStartingPoint - shift;
            string error = Moving(attachment, specification.Length, face, back);
            if (error != null)
            {
                return Fail(result, error);
            }
            Record();
            attachment.Specification = specification.Copy();
            attachment.displaySpecification = displaySpecification?.Copy();
            attachment.OffsetOfFaceWallLineStartingPoint = face;
            attachment.OffsetOfBackWallLineStartingPoint = back;
            return Changed(attachment, result);
        }

        /// <summary>Resizes one leg of an L window by dragging its end: the second leg with isLegB, else the first.</summary>
        public ManagerDoubleFaceAttachment DragEndUpdateDoubleFaceattachmentLWinSpeication(DoubleFaceAttachment attachment, Specification3 specification,
            Specification3 displaySpecification, bool isLegB)
        {
            var result = new ManagerDoubleFaceAttachment();
            string error = attachment == null || specification == null || attachment.LWinBSpecification == null ? "门窗不存在"
                : LegsFit(attachment, isLegB ? attachment.Specification.Length : specification.Length, isLegB ? specification.Length : attachment.LWinBSpecification.Length);
            if (error != null)
            {
                return Fail(result, error);
            }
            Record();
            var copy = displaySpecification?.Copy();
            if (isLegB)
            {
                attachment.LWinBSpecification = specification.Copy();
                attachment.LWinBDisplaySpecification = copy;
            }
            else
            {
                attachment.Specification = specification.Copy();
                attachment.displaySpecification = copy;
                attachment.OffsetOfFaceWallLineStartingPoint = (int)Math.Round(FirstLegMiddle(attachment.faceWall, specification.Length));
            }
            return Changed(attachment, result);
        }

        /// <summary>Moves an opening along its wall: offset is from the face wall's start (isInsideWall) or the back wall's.</summary>
        public CommonActionResult UpdateDoubleFaceAttachmentOffsetOfStartingPoint(DoubleFaceAttachment attachment, int offset, bool isInsideWall)
        {
            var result = new CommonActionResult();
            if (attachment == null || (isInsideWall ? attachment.faceWall : attachment.backWall) == null)
            {
                return Fail(result, "门窗不在这面墙上");
            }
            int shift = offset - (isInsideWall ? attachment.OffsetOfFaceWallLineStartingPoint : attachment.OffsetOfBackWallLineStartingPoint);
            if (!isInsideWall)
            {
                shift = -shift;
            }
            int face = attachment.OffsetOfFaceWallLineStartingPoint + shift, back = attachment.OffsetOfBackWallLineStartingPoint - shift;
            string error = Moving(attachment, attachment.Specification.Length, face, back);
            if (error != null)
            {
                return Fail(result, error);
            }
            Record();
            attachment.OffsetOfFaceWallLineStartingPoint = face;
            attachment.OffsetOfBackWallLineStartingPoint = back;
            return Done(result);
        }

        /// <summary>
        /// Moves an opening to other walls (a null wall leaves that side as it is), each offset from
        /// that wall's start; a specification, when given, also resizes it.
        /// </summary>
        public ManagerDoubleFaceAttachment DragDoubleFaceAttachment(DoubleFaceAttachment attachment, Specification3 specification, GaiaWall faceWall, GaiaWall backWall,
            int faceOffset, int backOffset)
        {
            var result = new ManagerDoubleFaceAttachment();
            if (attachment == null || !House.DoubleFaceAttachments.Contains(attachment) || (faceWall == null && backWall == null))
            {
                return Fail(result, "没有可以放置门窗的墙");
            }
            int length = (specification ?? attachment.Specification).Length;
            int face = faceWall == null ? attachment.OffsetOfFaceWallLineStartingPoint : Fit(faceWall, faceOffset, length);
            int back = backWall == null ? attachment.OffsetOfBackWallLineStartingPoint : Fit(backWall, backOffset, length);
            string error = Check(faceWall ?? attachment.faceWall, face, length, attachment) ?? Check(backWall ?? attachment.backWall, back, length, attachment);
            if (error != null)
            {
                return Fail(result, error);
            }
            Record();
            if (faceWall != null)
            {
                attachment.AttachedWallFaceGUID = faceWall.GUID;
            }
            if (backWall != null)
            {
                attachment.AttachedWallBackGUID = backWall.GUID;
            }
            attachment.OffsetOfFaceWallLineStartingPoint = face;
            attachment.OffsetOfBackWallLineStartingPoint = back;
            if (specification != null)
            {
                attachment.Specification = specification.Copy();
            }
            return Changed(attachment, result);
        }

        /// <summary>Removes an opening, unless a room was drawn from it.</summary>
        public ManagerDoubleFaceAttachment DeleteDoubleFaceAttachment(DoubleFaceAttachment attachment)
        {
            var result = new ManagerDoubleFaceAttachment();
            if (attachment == null || !House.DoubleFaceAttachments.Contains(attachment))
            {
                return Fail(result, "门窗不存在");
            }
            if (House.Rooms.Any(r => r.StartAttachmentGUID == attachment.GUID))
            {
                return Fail(result, "已经有房间,不能删除");
            }
            Record();
            Affected(attachment, result);
            House.DoubleFaceAttachments.Remove(attachment);
            return Done(result);
        }

        /// <summary>The stretch along a wall that an opening takes up.</summary>
        struct Span
        {
            public float From;
            public float To;
            public DoubleFaceAttachment Owner;
        }

        IEnumerable<Span> Spans(GaiaWall wall)
        {
            foreach (var a in House.DoubleFaceAttachments.Where(a => a.Specification != null))
            {
                float half = a.Specification.Length / 2f;
                if (a.AttachedWallFaceGUID == wall.GUID)
                {
                    yield return new Span { From = a.OffsetOfFaceWallLineStartingPoint - half, To = a.OffsetOfFaceWallLineStartingPoint + half, Owner = a };
                }
                if (a.AttachedWallBackGUID == wall.GUID)
                {
                    yield return new Span { From = a.OffsetOfBackWallLineStartingPoint - half, To = a.OffsetOfBackWallLineStartingPoint + half, Owner = a };
                }
                if (a.LWinBWallGUID == wall.GUID && a.LWinBSpecification != null)
                {
                    yield return new Span { From = 0, To = a.LWinBSpecification.Length, Owner = a };
                }
            }
        }

        static DoubleFaceAttachment New(AttachmentType type, Specification3 specification, int heightFromGround)
        {
            return new DoubleFaceAttachment { Type = type, Specification = specification.Copy(), HeightFromGround = heightFromGround };
        }

        /// <summary>The offset of the middle moved, if need be, so the whole opening is on the wall.</summary>
        static int Fit(GaiaWall wall, int offset, int length)
        {
            float half = length / 2f;
            return (int)Math.Round(Mathf.Clamp(offset, half, Math.Max(half, wall.GetWallRealDistance() - half)));
        }

        /// <summary>
        /// Why an opening of this length cannot have its middle here, or null. It may reach past the
        /// wall's ends into a wall that runs on in line.
        /// </summary>
        string Check(GaiaWall wall, float middle, float length, DoubleFaceAttachment self)
        {
            if (wall == null)
            {
                return null;
            }
            GaiaWall last = wall.GetLastWall(), next = wall.GetNextWall();
            float from = middle - length / 2, to = middle + length / 2;
            float start = PlanMath.InLine(last, wall) ? -last.GetWallRealDistance() : 0;
            float end = wall.GetWallRealDistance() + (PlanMath.InLine(wall, next) ? next.GetWallRealDistance() : 0);
            if (length <= 0 || from < start - PlanMath.Tolerance || to > end + PlanMath.Tolerance)
            {
                return "门窗超出了墙体的范围";
            }
            if (Overlaps(wall, from, to, self))
            {
                return "与墙上已有的门窗重叠";
            }
            return null;
        }

        /// <summary>True when the stretch from..to along a wall overlaps, by more than the tolerance, an opening on it other than self.</summary>
        bool Overlaps(GaiaWall wall, float from, float to, DoubleFaceAttachment self)
        {
            return Spans(wall).Any(s => s.Owner != self && s.From < to - PlanMath.Tolerance && from < s.To - PlanMath.Tolerance);
        }

        string Moving(DoubleFaceAttachment attachment, int length, int face, int back)
        {
            if (attachment == null || !House.DoubleFaceAttachments.Contains(attachment))
            {
                return "门窗不存在";
            }
            return Check(attachment.faceWall, face, length, attachment) ?? Check(attachment.backWall, back, length, attachment);
        }

        string LegsFit(DoubleFaceAttachment attachment, int length, int lengthB)
        {
            if (attachment == null || !House.DoubleFaceAttachments.Contains(attachment) || attachment.faceWall == null)
            {
                return "门窗不存在";
            }
            GaiaWall wall = attachment.faceWall;
            return Check(wall, FirstLegMiddle(wall, length), length, attachment)
                ?? Check(House.GetWall(attachment.LWinBWallGUID), lengthB / 2f, lengthB, attachment);
        }

        /// <summary>Where the middle of an L window's first leg of this length sits: the leg ends at the wall's end, the corner.</summary>
        static float FirstLegMiddle(GaiaWall wall, int length)
        {
            return wall.GetWallRealDistance() - length / 2f;
        }

        List<GaiaWall> Walls(DoubleFaceAttachment attachment)
        {
            return new[] { attachment.faceWall, attachment.backWall, House.GetWall(attachment.LWinBWallGUID) }.Where(w => w != null).Distinct().ToList();
        }

        /// <summary>Removes the wall marks an opening now covers.</summary>
        void Uncover(DoubleFaceAttachment attachment, List<string> removed)
        {
            foreach (var wall in Walls(attachment))
            {
                var spans = Spans(wall).Where(s => s.Owner == attachment).ToList();
                foreach (var mark in House.WallMarks.Where(m => m.Wall == wall && m.Specification != null).ToList())
                {
                    float along = wall.Along(PlanMath.Plan(mark.Position)), half = mark.Specification.Length / 2f;
                    if (spans.Any(s => s.From < along + half && along - half < s.To))
                    {
                        House.WallMarks.Remove(mark);
                        removed.Add(mark.GUID);
                    }
                }
            }
        }

        /// <summary>
        /// Adds a new opening. The walls it goes into are rebuilt under new GUIDs (the old ones are
        /// listed in deleteWallGUIDs, the walls themselves in AffactedWalls), so they are drawn again
        /// with the opening in them.
        /// </summary>
        ManagerDoubleFaceAttachment Place(DoubleFaceAttachment attachment, ManagerDoubleFaceAttachment result, params GaiaWall[] walls)
        {
            Record();
            House.DoubleFaceAttachments.Add(attachment);
            attachment.House = House;
            Uncover(attachment, result.deleteWallMarkGUIDs);
            foreach (var wall in walls.Distinct())
            {
                result.deleteWallGUIDs.Add(Renew(wall));
                result.AffactedWalls.Add(wall);
            }
            result.refreshRoomGUIDs = walls.Select(w => w.Room.GUID).Distinct().ToList();
            return Done(result);
        }

        ManagerDoubleFaceAttachment Changed(DoubleFaceAttachment attachment, ManagerDoubleFaceAttachment result)
        {
            Uncover(attachment, result.deleteWallMarkGUIDs);
            Affected(attachment, result);
            return Done(result);
        }

        /// <summary>Reports the walls an opening lies on as affected, and their rooms as to be drawn again.</summary>
        void Affected(DoubleFaceAttachment attachment, ManagerDoubleFaceAttachment result)
        {
            result.AffactedWalls = Walls(attachment);
            result.refreshRoomGUIDs = result.AffactedWalls.Select(w => w.Room.GUID).Distinct().ToList();
        }

        /// <summary>Gives a wall a new GUID, keeping everything placed on it; returns the old GUID.</summary>
        string Renew(GaiaWall wall)
        {
            string old = wall.GUID;
            wall.GUID = Guid.NewGuid().ToString();
            foreach (var a in House.DoubleFaceAttachments)
            {
                if (a.AttachedWallFaceGUID == old)
                {
                    a.AttachedWallFaceGUID = wall.GUID;
                }
                if (a.AttachedWallBackGUID == old)
                {
                    a.AttachedWallBackGUID = wall.GUID;
                }
                if (a.LWinBWallGUID == old)
                {
                    a.LWinBWallGUID = wall.GUID;
                }
            }
            return old;
        }
    }
}
