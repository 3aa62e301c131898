/*
 * Moves a door or window end handle while the user drags it in the 2D plan view, and keeps that
 * handle on its wall. The handle is first put under the finger. Its position is then reduced to a
 * point on a wall segment, or to the nearer end of that segment. The handle is offset a fixed
 * distance from the wall. Finally the sprite that spans the gap between the two triangle markers
 * is resized and re-centred. The segment ends, the neighbour-wall flags and the wall objects all
 * come from fields of this partial class, so they must describe the wall being dragged along
 * before any gesture update arrives.
 */
using System;
using UnityEngine;
using GaiaDrawingEnginee;
using Attachment = GaiaDrawingEnginee.Attachment;

public partial class AccurateDrawShareMathods : MonoBehaviour
{
    /// <summary>
    /// Runs on each drag update for the selected double-face attachment. It picks one of three
    /// paths from which wall GUIDs the attachment holds: both faces, the back face only, or the
    /// front face only. Each path moves the dragged handle and then updates the measurement sprite
    /// found under the attachment's GUID.
    /// </summary>
    private void curDragMoveArrow(DragGesture gesture)
    {
        // Holds the attachment's measurement sprite, which is resized and moved once the handle is
        // placed. It stays null if no child matching the GUID is found, and the whole method then
        // does nothing.
        GameObject curParent = null;
        // Finds the sprite by searching the 2D parent for a child whose name matches the
        // attachment GUID.
        if (AccurateDrawCreateGObj.current.curDoubleFaceAttachment != null)
        {
            curParent = ShareMethods.GetSubGameObjectBySubName(AccurateDrawCreateGObj.current.accurateDraw2DParent, AccurateDrawCreateGObj.current.curDoubleFaceAttachment.GUID);
        }
        else
        {
            // When no attachment is selected, the entrance door is used instead. The guard below
            // still requires a selected attachment before anything moves.
            curParent = AccurateDrawRoom.current.entranceDoor;
        }
        // All three must be present: the sprite to update, the handle being dragged, and the
        // attachment that owns it.
        if (curParent != null && AccurateDrawCreateGObj.current.cur2DDragObj != null && AccurateDrawCreateGObj.current.curDoubleFaceAttachment != null)
        {
            // Converts the touch position from screen space to world space through the 2D camera,
            // so the handle follows the finger before it is constrained.
            AccurateDrawCreateGObj.current.cur2DDragObj.transform.position = GlobalObject.camera2D.ScreenToWorldPoint(gesture.Position);

            if (AccurateDrawCreateGObj.current.curDoubleFaceAttachment != null)
            {
                // A GUID counts as set only when it is longer than five characters, so null, empty
                // and very short strings all count as no wall on that side. This first path needs
                // both the front and the back wall set, and it places the handle against the back
                // wall.
                if (AccurateDrawCreateGObj.current.curDoubleFaceAttachment.AttachedWallFaceGUID != null && AccurateDrawCreateGObj.current.curDoubleFaceAttachment.AttachedWallFaceGUID.Length > 5 && AccurateDrawCreateGObj.current.curDoubleFaceAttachment.AttachedWallBackGUID != null && AccurateDrawCreateGObj.current.curDoubleFaceAttachment.AttachedWallBackGUID.Length > 5)
                {
                    AccurateDrawCreateGObj.current.cur2DDragObj.transform.position = GlobalObject.camera2D.ScreenToWorldPoint(gesture.Position);
                    // Pins the handle's local z to -5 and keeps its local x and y.
                    AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition = new Vector3(AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition.x, AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition.y, -5);

                    // The handle's local x and y form the drag point that is projected onto the
                    // wall segment.
                    Vector2 curDragV2 = new Vector2(AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition.x, AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition.y);
                    Vector2 minV2 = Vector2.zero;
                    Vector2 maxV2 = Vector2.zero;

                    // The wall ends are stored as 3D points on the ground plane, so their x and z
                    // become the 2D segment's x and y.
                    minV2 = new Vector2(dragDoubleFaceMinV3.x, dragDoubleFaceMinV3.z);
                    maxV2 = new Vector2(dragDoubleFaceMaxV3.x, dragDoubleFaceMaxV3.z);

                    // When the previous wall also carries a double face, the start of the usable
                    // segment moves 15 units toward the other end. This keeps the handle off the
                    // shared corner. For example, with min (0,0) and max (100,0), min becomes
                    // (15,0).
                    if (dragLastWallHaveDoubleFace)
                    {
                        // Vector2.MoveTowards never goes past the target, so a segment shorter
                        // than 15 units collapses to its far end rather than flipping over.
                        minV2 = Vector2.MoveTowards(minV2, maxV2, 15);
                    }
                    // Does the same for the next wall, pulling the end of the segment 15 units
                    // back toward the start.
                    if (dragNextWallHaveDoubleFace)
                    {
                        maxV2 = Vector2.MoveTowards(maxV2, minV2, 15);
                    }

                    // Gets the point on the line through minV2 and maxV2 that the shared math
                    // helper returns for the drag point. All later clamping is measured from this
                    // point.
                    Vector2 interPoint = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoints(curDragV2, minV2, maxV2);
                    // The distances from the projected point to each end are compared below, both
                    // to test whether the point lies on the segment and to choose the nearer end.
                    float max2InterPointF = Vector2.Distance(interPoint, maxV2);
                    float min2InterPointF = Vector2.Distance(interPoint, minV2);
                    // Sets a starting value for the margin. It is read again after the handle
                    // moves, because the value depends on where the handle now sits.
                    int LeftAndRightSanJiaoMargin = GetLeftAndRightSanJiaoMargin();
                    // By the triangle inequality, the two end distances can only add up to the
                    // segment length when the point lies between the ends. So this branch keeps
                    // the projected point, and the other branch snaps to an end.
                    if (Vector3.Distance(minV2, maxV2) >= max2InterPointF + min2InterPointF)
                    {
                        // Placement needs the back-wall object, because the handle's offset is set
                        // in that wall's local frame.
                        if (BrackGaiaWallGobj != null)
                        {
                            // Puts the handle at the projected point before reparenting, so the
                            // world position carried into the wall's frame is the constrained one.
                            AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition = interPoint;
                            // In Unity, assigning transform.parent keeps the world position. The
                            // handle therefore keeps its spot, and its local coordinates are now
                            // measured along and across this wall.
                            AccurateDrawCreateGObj.current.cur2DDragObj.transform.parent = BrackGaiaWallGobj.transform;
                            // In the wall's frame, x is the position along the wall and y is the
                            // distance from it. Fixing y at 10 sets the handle a constant distance
                            // off the back wall, and z at -5 keeps the draw depth.
                            AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition = new Vector3(AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition.x, 10, -5);
                            // Moves the handle up to the wall's parent. It keeps the world
                            // position just computed, so later drags start from a common frame
                            // again.
                            AccurateDrawCreateGObj.current.cur2DDragObj.transform.parent = BrackGaiaWallGobj.transform.parent.transform;

                            // Reads the margin again now that the handle has moved.
                            LeftAndRightSanJiaoMargin = GetLeftAndRightSanJiaoMargin();
                            // The left and right triangle markers bound the measured gap, and
                            // their local positions anchor the sprite.
                            Vector3 leftSJV3 = AccurateDrawCreateGObj.current.LeftSanJiaoPrefab.transform.localPosition;
                            Vector3 rightSJV3 = AccurateDrawCreateGObj.current.RightSanJiaoPrefab.transform.localPosition;
                            // Places the sprite half the margin along the line from the left
                            // marker toward the right one. The margin is an int, so the division
                            // truncates: a margin of 75 moves 37 units.
                            curParent.transform.localPosition = Vector3.MoveTowards(leftSJV3, rightSJV3, LeftAndRightSanJiaoMargin / 2);
                            // Sets the sprite's width to the full margin, so it spans the gap
                            // between the two markers.
                            curParent.GetComponent<UISprite>().GetComponent<UIWidget>().width = Mathf.CeilToInt(LeftAndRightSanJiaoMargin);
                            // Translate without a Space argument moves in local space, so the
                            // sprite shifts 0.02 along its own up axis.
                            curParent.transform.Translate(Vector3.up * 0.02f);
                        }
                    }
                    else
                    {
                        // The projected point is off the segment. If it is farther from maxV2, it
                        // lies past the minV2 end. For example, with ends (0,0) and (100,0) and
                        // point (-10,0), the distances are 110 and 10, so the handle snaps to
                        // minV2.
                        if (max2InterPointF > min2InterPointF)
                        {
                            if (BrackGaiaWallGobj != null)
                            {
                                // Snaps to the start of the segment, with the same z depth used
                                // elsewhere.
                                AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition = new Vector3(minV2.x, minV2.y, -5);

                                AccurateDrawCreateGObj.current.cur2DDragObj.transform.parent = BrackGaiaWallGobj.transform;
                                AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition = new Vector3(AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition.x, 10, -5);
                                AccurateDrawCreateGObj.current.cur2DDragObj.transform.parent = BrackGaiaWallGobj.transform.parent.transform;

                                LeftAndRightSanJiaoMargin = GetLeftAndRightSanJiaoMargin();
                                Vector3 leftSJV3 = AccurateDrawCreateGObj.current.LeftSanJiaoPrefab.transform.localPosition;
                                Vector3 rightSJV3 = AccurateDrawCreateGObj.current.RightSanJiaoPrefab.transform.localPosition;
                                curParent.transform.localPosition = Vector3.MoveTowards(leftSJV3, rightSJV3, LeftAndRightSanJiaoMargin / 2);
                                curParent.GetComponent<UISprite>().GetComponent<UIWidget>().width = Mathf.CeilToInt(LeftAndRightSanJiaoMargin);
                                curParent.transform.Translate(Vector3.up * 0.02f);
                            }
                        }
                        else
                        {
                            // Otherwise the point lies past maxV2, or is equally far from both
                            // ends, and the handle snaps to maxV2.
                            if (BrackGaiaWallGobj != null)
                            {
                                // Snaps to the end of the segment, then goes through the same
                                // reparent-and-offset steps as the other cases.
                                AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition = new Vector3(maxV2.x, maxV2.y, -5);

                                AccurateDrawCreateGObj.current.cur2DDragObj.transform.parent = BrackGaiaWallGobj.transform;
                                AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition = new Vector3(AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition.x, 10, -5);
                                AccurateDrawCreateGObj.current.cur2DDragObj.transform.parent = BrackGaiaWallGobj.transform.parent.transform;

                                LeftAndRightSanJiaoMargin = GetLeftAndRightSanJiaoMargin();
                                Vector3 leftSJV3 = AccurateDrawCreateGObj.current.LeftSanJiaoPrefab.transform.localPosition;
                                Vector3 rightSJV3 = AccurateDrawCreateGObj.current.RightSanJiaoPrefab.transform.localPosition;
                                curParent.transform.localPosition = Vector3.MoveTowards(leftSJV3, rightSJV3, LeftAndRightSanJiaoMargin / 2);
                                curParent.GetComponent<UISprite>().GetComponent<UIWidget>().width = Mathf.CeilToInt(LeftAndRightSanJiaoMargin);
                                curParent.transform.Translate(Vector3.up * 0.02f);
                            }
                        }
                    }
                }
                else if (AccurateDrawCreateGObj.current.curDoubleFaceAttachment.AttachedWallBackGUID != null && AccurateDrawCreateGObj.current.curDoubleFaceAttachment.AttachedWallBackGUID.Length > 5)
                {
                    // This is the back-face-only path. It uses the same projection as the two-face
                    // path, but the handle sits 15 units off the back wall instead of 10.
                    AccurateDrawCreateGObj.current.cur2DDragObj.transform.position = GlobalObject.camera2D.ScreenToWorldPoint(gesture.Position);
                    AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition = new Vector3(AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition.x, AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition.y, -5);

                    // The drag point is taken after z is pinned, the same as in the first path.
                    Vector2 curDragV2 = new Vector2(AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition.x, AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition.y);
                    Vector2 minV2 = Vector2.zero;
                    Vector2 maxV2 = Vector2.zero;

                    // The segment ends again come from the stored x and z of the wall's ends.
                    minV2 = new Vector2(dragDoubleFaceMinV3.x, dragDoubleFaceMinV3.z);
                    maxV2 = new Vector2(dragDoubleFaceMaxV3.x, dragDoubleFaceMaxV3.z);

                    // The corner shrink by 15 units applies at each end that meets a double-faced
                    // neighbour.
                    if (dragLastWallHaveDoubleFace)
                    {
                        minV2 = Vector2.MoveTowards(minV2, maxV2, 15);
                    }
                    if (dragNextWallHaveDoubleFace)
                    {
                        maxV2 = Vector2.MoveTowards(maxV2, minV2, 15);
                    }

                    // Projects the drag point onto the shrunken segment.
                    Vector2 interPoint = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoints(curDragV2, minV2, maxV2);
                    float max2InterPointF = Vector2.Distance(interPoint, maxV2);
                    float min2InterPointF = Vector2.Distance(interPoint, minV2);
                    int LeftAndRightSanJiaoMargin = GetLeftAndRightSanJiaoMargin();
                    // On-segment test: the end distances add up to the length only between the
                    // ends.
                    if (Vector3.Distance(minV2, maxV2) >= max2InterPointF + min2InterPointF)
                    {
                        if (BrackGaiaWallGobj != null)
                        {
                            // Keeps the projected point when it already lies within the segment.
                            AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition = interPoint;
                            AccurateDrawCreateGObj.current.cur2DDragObj.transform.parent = BrackGaiaWallGobj.transform;
                            // Sets the distance across the wall to 15 in the back wall's frame.
                            AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition = new Vector3(AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition.x, 15, -5);
                            AccurateDrawCreateGObj.current.cur2DDragObj.transform.parent = BrackGaiaWallGobj.transform.parent.transform;

                            // In this path the margin is read after each placement, but the sprite
                            // itself is updated only once, after the clamping below.
                            LeftAndRightSanJiaoMargin = GetLeftAndRightSanJiaoMargin();
                        }
                    }
                    else
                    {
                        // Off the segment and closer to minV2, so the handle snaps to that end.
                        if (max2InterPointF > min2InterPointF)
                        {
                            if (BrackGaiaWallGobj != null)
                            {
                                // Snaps to minV2 with the fixed depth.
                                AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition = new Vector3(minV2.x, minV2.y, -5);

                                AccurateDrawCreateGObj.current.cur2DDragObj.transform.parent = BrackGaiaWallGobj.transform;
                                AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition = new Vector3(AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition.x, 15, -5);
                                AccurateDrawCreateGObj.current.cur2DDragObj.transform.parent = BrackGaiaWallGobj.transform.parent.transform;

                                LeftAndRightSanJiaoMargin = GetLeftAndRightSanJiaoMargin();
                            }
                        }
                        else
                        {
                            // Off the segment and closer to maxV2, or exactly between, so the
                            // handle snaps to maxV2.
                            if (BrackGaiaWallGobj != null)
                            {
                                // Snaps to maxV2 with the fixed depth.
                                AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition = new Vector3(maxV2.x, maxV2.y, -5);

                                AccurateDrawCreateGObj.current.cur2DDragObj.transform.parent = BrackGaiaWallGobj.transform;
                                AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition = new Vector3(AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition.x, 15, -5);
                                AccurateDrawCreateGObj.current.cur2DDragObj.transform.parent = BrackGaiaWallGobj.transform.parent.transform;

                                LeftAndRightSanJiaoMargin = GetLeftAndRightSanJiaoMargin();
                            }
                        }
                    }
                    // For this attachment type the back-only path stops after moving the handle.
                    // The sprite keeps its earlier size and position.
                    if (AccurateDrawCreateGObj.current.curDoubleFaceAttachment.Type == Attachment.AttachmentType.LWindow) //如果移動的是聯窗則不需要移動相對應的門
                        return;
                    // If BrackGaiaWallGobj was null, the margin is still the value read before
                    // placement, and the sprite is sized from that.
                    Vector3 leftSJV3 = AccurateDrawCreateGObj.current.LeftSanJiaoPrefab.transform.localPosition;
                    Vector3 rightSJV3 = AccurateDrawCreateGObj.current.RightSanJiaoPrefab.transform.localPosition;
                    // Centres the sprite between the markers, using the same half-margin step as
                    // the two-face path.
                    curParent.transform.localPosition = Vector3.MoveTowards(leftSJV3, rightSJV3, LeftAndRightSanJiaoMargin / 2);
                    curParent.GetComponent<UISprite>().GetComponent<UIWidget>().width = Mathf.CeilToInt(LeftAndRightSanJiaoMargin);
                    curParent.transform.Translate(Vector3.up * 0.02f);
                }
                else if (AccurateDrawCreateGObj.current.curDoubleFaceAttachment.AttachedWallFaceGUID != null && AccurateDrawCreateGObj.current.curDoubleFaceAttachment.AttachedWallFaceGUID.Length > 5)
                {
                    // This is the front-face-only path. It is the one path where the handle can
                    // belong to the front wall or to the next wall, depending on attachment type
                    // and which handle is held.
                    AccurateDrawCreateGObj.current.cur2DDragObj.transform.position = GlobalObject.camera2D.ScreenToWorldPoint(gesture.Position);
                    AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition = new Vector3(AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition.x, AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition.y, -5);

                    Vector2 curDragV2 = new Vector2(AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition.x, AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition.y);
                    Vector2 minV2 = Vector2.zero;
                    Vector2 maxV2 = Vector2.zero;

                    // Uses the same segment ends taken from the stored x and z coordinates.
                    minV2 = new Vector2(dragDoubleFaceMinV3.x, dragDoubleFaceMinV3.z);
                    maxV2 = new Vector2(dragDoubleFaceMaxV3.x, dragDoubleFaceMaxV3.z);

                    // Ordinary attachments shrink both ends when a neighbour wall is double-faced.
                    if (AccurateDrawCreateGObj.current.curDoubleFaceAttachment.Type != Attachment.AttachmentType.LWindow)
                    {
                        if (dragLastWallHaveDoubleFace)
                        {
                            minV2 = Vector2.MoveTowards(minV2, maxV2, 15);
                        }
                        if (dragNextWallHaveDoubleFace)
                        {
                            maxV2 = Vector2.MoveTowards(maxV2, minV2, 15);
                        }
                    }
                    else
                    {
                        // A handle named "right" is the far end of the attachment, so only the
                        // segment end at the next wall is pulled in.
                        if (AccurateDrawCreateGObj.current.cur2DDragObj.name == "right")
                        {
                            // Shrinks maxV2 by 15 units only if the next wall is double-faced.
                            if (dragNextWallHaveDoubleFace)
                            {
                                maxV2 = Vector2.MoveTowards(maxV2, minV2, 15);
                            }
                        }
                        else
                        {
                            // Any other handle name is treated as the near end, and only the
                            // previous wall's corner is kept clear.
                            if (dragLastWallHaveDoubleFace)
                            {
                                minV2 = Vector2.MoveTowards(minV2, maxV2, 15);
                            }
                        }
                    }

                    // Projects the drag point onto the segment after the type-dependent shrink.
                    Vector2 interPoint = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoints(curDragV2, minV2, maxV2);
                    float max2InterPointF = Vector2.Distance(interPoint, maxV2);
                    float min2InterPointF = Vector2.Distance(interPoint, minV2);
                    // This value is used if none of the placements below runs, for example when
                    // the needed wall object is null.
                    int LeftAndRightSanJiaoMargin = GetLeftAndRightSanJiaoMargin();
                    // Every placement in this path requires the next-wall object, even for
                    // attachments that are placed against the front wall.
                    if (faceGaiaNexWallGobj != null)
                    {
                        // On-segment test, the same as in the other paths.
                        if (Vector3.Distance(minV2, maxV2) >= max2InterPointF + min2InterPointF)
                        {
                            // This attachment type has separate offsets and margin readers for
                            // each of its two handles.
                            if (AccurateDrawCreateGObj.current.curDoubleFaceAttachment.Type == Attachment.AttachmentType.LWindow)
                            {
                                // The "right" handle is placed against the next wall.
                                if (AccurateDrawCreateGObj.current.cur2DDragObj.name == "right")
                                {
                                    if (faceGaiaNexWallGobj != null)
                                    {
                                        // Uses the projected point as is, because it lies on the
                                        // segment.
                                        AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition = interPoint;
                                        AccurateDrawCreateGObj.current.cur2DDragObj.transform.parent = faceGaiaNexWallGobj.transform;
                                        // The distance across the wall is half the width from
                                        // LWinBSpecification, so it scales with that part's size
                                        // rather than being a constant.
                                        AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition = new Vector3(AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition.x, AccurateDrawCreateGObj.current.curDoubleFaceAttachment.LWinBSpecification.Width / 2, -5);
                                        AccurateDrawCreateGObj.current.cur2DDragObj.transform.parent = faceGaiaNexWallGobj.transform.parent.transform;

                                        // Reads the margin with the reader for the right-hand
                                        // part, which later sizes child "L1".
                                        LeftAndRightSanJiaoMargin = GetRighLwinAndRightSanJiaoMargin();
                                    }
                                }
                                else
                                {
                                    // The other handle is placed against the front wall.
                                    if (FaceGaiaWallGobj != null)
                                    {
                                        AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition = interPoint;
                                        AccurateDrawCreateGObj.current.cur2DDragObj.transform.parent = FaceGaiaWallGobj.transform;
                                        // The offset here is half the width from the main
                                        // Specification.
                                        AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition = new Vector3(AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition.x, AccurateDrawCreateGObj.current.curDoubleFaceAttachment.Specification.Width / 2, -5);
                                        AccurateDrawCreateGObj.current.cur2DDragObj.transform.parent = FaceGaiaWallGobj.transform.parent.transform;

                                        // Reads the margin with the reader for the left-hand part,
                                        // which later sizes child "L3".
                                        LeftAndRightSanJiaoMargin = GetLeftLwinAndRightSanJiaoMargin();
                                    }
                                }
                            }
                            else
                            {
                                // Other attachment types sit 10 units off the front wall, matching
                                // the two-face path.
                                if (FaceGaiaWallGobj != null)
                                {
                                    AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition = interPoint;
                                    AccurateDrawCreateGObj.current.cur2DDragObj.transform.parent = FaceGaiaWallGobj.transform;
                                    // Fixes the distance across the wall at 10 in the front wall's
                                    // frame.
                                    AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition = new Vector3(AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition.x, 10, -5);
                                    AccurateDrawCreateGObj.current.cur2DDragObj.transform.parent = FaceGaiaWallGobj.transform.parent.transform;

                                    LeftAndRightSanJiaoMargin = GetLeftAndRightSanJiaoMargin();
                                }
                            }
                        }
                        else if (max2InterPointF > min2InterPointF)
                        {
                            // The point lies past minV2, and the same choice of handle, wall and
                            // offset is made as in the on-segment case.
                            if (AccurateDrawCreateGObj.current.curDoubleFaceAttachment.Type == Attachment.AttachmentType.LWindow)
                            {
                                if (AccurateDrawCreateGObj.current.cur2DDragObj.name == "right")
                                {
                                    if (faceGaiaNexWallGobj != null)
                                    {
                                        // Snaps the right handle to minV2 before moving it into
                                        // the next wall's frame.
                                        AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition = new Vector3(minV2.x, minV2.y, -5);
                                        AccurateDrawCreateGObj.current.cur2DDragObj.transform.parent = faceGaiaNexWallGobj.transform;
                                        AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition = new Vector3(AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition.x, AccurateDrawCreateGObj.current.curDoubleFaceAttachment.LWinBSpecification.Width / 2, -5);
                                        AccurateDrawCreateGObj.current.cur2DDragObj.transform.parent = faceGaiaNexWallGobj.transform.parent.transform;
                                        // Margin for the right-hand part after the snap.
                                        LeftAndRightSanJiaoMargin = GetRighLwinAndRightSanJiaoMargin();
                                    }
                                }
                                else
                                {
                                    if (FaceGaiaWallGobj != null)
                                    {
                                        // Snaps the left handle to minV2 on the front wall and
                                        // offsets it by half the main width.
                                        AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition = new Vector3(minV2.x, minV2.y, -5);
                                        AccurateDrawCreateGObj.current.cur2DDragObj.transform.parent = FaceGaiaWallGobj.transform;
                                        AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition = new Vector3(AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition.x, AccurateDrawCreateGObj.current.curDoubleFaceAttachment.Specification.Width / 2, -5);
                                        AccurateDrawCreateGObj.current.cur2DDragObj.transform.parent = FaceGaiaWallGobj.transform.parent.transform;
                                        LeftAndRightSanJiaoMargin = GetLeftLwinAndRightSanJiaoMargin();
                                    }
                                }
                            }
                            else
                            {
                                // Ordinary attachment snapped to minV2, 10 units off the front
                                // wall.
                                if (FaceGaiaWallGobj != null)
                                {
                                    AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition = new Vector3(minV2.x, minV2.y, -5);
                                    AccurateDrawCreateGObj.current.cur2DDragObj.transform.parent = FaceGaiaWallGobj.transform;
                                    AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition = new Vector3(AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition.x, 10, -5);
                                    AccurateDrawCreateGObj.current.cur2DDragObj.transform.parent = FaceGaiaWallGobj.transform.parent.transform;

                                    LeftAndRightSanJiaoMargin = GetLeftAndRightSanJiaoMargin();
                                }
                            }
                        }
                        else
                        {
                            // The point lies past maxV2, or is equally far from both ends, and the
                            // same branches repeat using maxV2.
                            if (AccurateDrawCreateGObj.current.curDoubleFaceAttachment.Type == Attachment.AttachmentType.LWindow)
                            {
                                if (AccurateDrawCreateGObj.current.cur2DDragObj.name == "right")
                                {
                                    if (faceGaiaNexWallGobj != null)
                                    {
                                        // Snaps the right handle to maxV2 on the next wall.
                                        AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition = new Vector3(maxV2.x, maxV2.y, -5);
                                        AccurateDrawCreateGObj.current.cur2DDragObj.transform.parent = faceGaiaNexWallGobj.transform;
                                        AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition = new Vector3(AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition.x, AccurateDrawCreateGObj.current.curDoubleFaceAttachment.LWinBSpecification.Width / 2, -5);
                                        AccurateDrawCreateGObj.current.cur2DDragObj.transform.parent = faceGaiaNexWallGobj.transform.parent.transform;
                                        LeftAndRightSanJiaoMargin = GetRighLwinAndRightSanJiaoMargin();
                                    }
                                }
                                else
                                {
                                    if (FaceGaiaWallGobj != null)
                                    {
                                        // Snaps the left handle to maxV2 on the front wall.
                                        AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition = new Vector3(maxV2.x, maxV2.y, -5);
                                        AccurateDrawCreateGObj.current.cur2DDragObj.transform.parent = FaceGaiaWallGobj.transform;
                                        AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition = new Vector3(AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition.x, AccurateDrawCreateGObj.current.curDoubleFaceAttachment.Specification.Width / 2, -5);
                                        AccurateDrawCreateGObj.current.cur2DDragObj.transform.parent = FaceGaiaWallGobj.transform.parent.transform;
                                        LeftAndRightSanJiaoMargin = GetLeftLwinAndRightSanJiaoMargin();
                                    }
                                }
                            }
                            else
                            {
                                if (FaceGaiaWallGobj != null)
                                {
                                    // Ordinary attachment snapped to maxV2, 10 units off the front
                                    // wall.
                                    AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition = new Vector3(maxV2.x, maxV2.y, -5);
                                    AccurateDrawCreateGObj.current.cur2DDragObj.transform.parent = FaceGaiaWallGobj.transform;
                                    AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition = new Vector3(AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition.x, 10, -5);
                                    AccurateDrawCreateGObj.current.cur2DDragObj.transform.parent = FaceGaiaWallGobj.transform.parent.transform;

                                    LeftAndRightSanJiaoMargin = GetLeftAndRightSanJiaoMargin();
                                }
                            }
                        }
                    }
                    if (AccurateDrawCreateGObj.current.curDoubleFaceAttachment.Type == Attachment.AttachmentType.LWindow) //如果移動的是聯窗則不需要移動相對應的門
                    {
                        // Each handle of this attachment type drives its own child sprite rather
                        // than the whole measurement sprite.
                        if (AccurateDrawCreateGObj.current.cur2DDragObj.name == "right")
                        {
                            // For the right handle, the margin becomes the height of child "L1".
                            GameObject lNext = ShareMethods.GetSubGameObjectBySubName(curParent, "L1");
                            lNext.GetComponent<UISprite>().GetComponent<UIWidget>().height = Mathf.CeilToInt(LeftAndRightSanJiaoMargin);
                        }
                        else
                        {
                            // For the left handle, the margin becomes the width of child "L3", so
                            // the two parts are resized along different axes.
                            GameObject lBr = ShareMethods.GetSubGameObjectBySubName(curParent, "L3");
                            lBr.GetComponent<UISprite>().GetComponent<UIWidget>().width = Mathf.CeilToInt(LeftAndRightSanJiaoMargin);
                        }
                    }
                    else
                    {
                        //移動數字牌
                        Vector3 leftSJV3 = AccurateDrawCreateGObj.current.LeftSanJiaoPrefab.transform.localPosition;
                        // With the markers now updated, the sprite is re-centred and resized the
                        // same way as in the other paths.
                        Vector3 rightSJV3 = AccurateDrawCreateGObj.current.RightSanJiaoPrefab.transform.localPosition;
                        // Truncating int division again: a margin of 41 moves 20 units from the
                        // left marker.
                        curParent.transform.localPosition = Vector3.MoveTowards(leftSJV3, rightSJV3, LeftAndRightSanJiaoMargin / 2);
                        curParent.GetComponent<UISprite>().GetComponent<UIWidget>().width = Mathf.CeilToInt(LeftAndRightSanJiaoMargin);
                        // A final 0.02 shift along the sprite's own up axis, matching the other
                        // paths.
                        curParent.transform.Translate(Vector3.up * 0.02f);
                    }
                }
            }
        }
    }
}
