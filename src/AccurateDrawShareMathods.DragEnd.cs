/*
 * Finishes a drag in the accurate 2D drawing view and sends the dragged item's new position or
 * size to the drawing engine. All state comes from shared singletons: the dragged object and
 * current attachment from AccurateDrawCreateGObj.current, weldefenGObj from
 * DrawRoomScript.drawRoomScript, and entrance-door data from AccurateDrawRoom.current. The first
 * stage handles floor marks and the two BeiZhu tags. The second stage handles door, window, YaKou
 * and WinL objects by projecting their dropped position onto an attached wall, and handles objects
 * tagged MoveAccurate by turning a margin into a new specification. Engine results decide which 2D
 * and 3D objects to delete before a full room redraw, and on a normal return cur2DDragObj is null.
 */
using GaiaDrawingEnginee;
using GaiaDrawingEnginee.ActionResults;
using GaiaDrawingEnginee.Attachment;
using System;
using UnityEngine;

public partial class AccurateDrawShareMathods : MonoBehaviour
{
    /// <summary>
    /// 当拖拽结束时
    /// </summary>
    /// <param name="gesture"></param>
    public void accurateDrawOnDragEnd(DragGesture gesture) {
        // Each AddLogStrMessage call writes its own marker, so the log shows which branch of the
        // handler ran.
        ShareMethods.shareMethods.AddLogStrMessage("accurateDrawOnDragEnd begin");
        // The flag is cleared before any check, so it is reset even when there is no dragged
        // object and the rest of the method does nothing.
        DrawRoomScript.drawRoomScript.isDragFurniture = false;
        // This stage needs the dragged object, weldefenGObj and curfloorMark all set. If any one
        // is missing the stage is skipped and cur2DDragObj is left for the second stage.
        if (AccurateDrawCreateGObj.current.cur2DDragObj != null &&
                DrawRoomScript.drawRoomScript.weldefenGObj != null &&
                AccurateDrawCreateGObj.current.curfloorMark != null)
        {
            // A dragged floor mark is committed by moving it in the engine; the tag is read from
            // the dragged object itself.
            if (AccurateDrawCreateGObj.current.cur2DDragObj.CompareTag("2DFloorMarkTag"))
            {
                ShareMethods.shareMethods.AddLogStrMessage("accurateDrawOnDragEnd 11");
                // weldefenGObj is passed as the current line object here, whereas the BeiZhu
                // branch below passes the dragged object.
                DrawLineTo2D.current.setCurDrawLine2DObj(DrawRoomScript.drawRoomScript.weldefenGObj, DrawLineTo2D.current.lastTapPos);
                // The 2D view maps onto the floor plane: local x stays x, local y becomes z, and
                // the height comes from the mark's current Position. For example, a 2D local
                // position of (120, 340) with a mark height of 0 gives a destination of (120, 0,
                // 340).
                Vector3 markDestination = new Vector3(AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition.x,
                                AccurateDrawCreateGObj.current.curfloorMark.Position.y,
                                AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition.y);

                // The mark is passed with its own Room and the destination built above.
                AccurateDrawCreateGObj.current.drawingEnginee.MoveMark(AccurateDrawCreateGObj.current.curfloorMark.Room, AccurateDrawCreateGObj.current.curfloorMark, markDestination);
            }
            else if (DrawRoomScript.drawRoomScript.weldefenGObj.CompareTag("BeiZhuAnchorTag") ||
                    DrawRoomScript.drawRoomScript.weldefenGObj.CompareTag("BeiZhuLabelTag"))
            {
                // This case tests the tags on weldefenGObj, not on the dragged object, and only
                // updates the current line object; nothing is sent to the engine.
                ShareMethods.shareMethods.AddLogStrMessage("accurateDrawOnDragEnd 22");
                DrawLineTo2D.current.setCurDrawLine2DObj(AccurateDrawCreateGObj.current.cur2DDragObj, DrawLineTo2D.current.lastTapPos);
            }
            // Clearing the dragged object here makes the second stage's null check fail, so at
            // most one stage acts per call.
            AccurateDrawCreateGObj.current.cur2DDragObj = null;
        }



        // The second stage runs only when the first stage did not run, because weldefenGObj or
        // curfloorMark was null.
        if (AccurateDrawCreateGObj.current.cur2DDragObj != null)
        {
            /**精确绘制UI-门窗等**/
            if (AccurateDrawCreateGObj.current.cur2DDragObj.CompareTag("2DDefaultDoorTag") ||
                    AccurateDrawCreateGObj.current.cur2DDragObj.CompareTag("2DDefaultWinTag") ||
                AccurateDrawCreateGObj.current.cur2DDragObj.CompareTag("2DDefaultYaKouTag") ||
                    AccurateDrawCreateGObj.current.cur2DDragObj.CompareTag("2DDefaultWinLTag")
                )
            {
                // For the door, window, YaKou and WinL tags, the two SanJiao prefabs are hidden
                // first, whatever the outcome below.
                ShareMethods.shareMethods.AddLogStrMessage("accurateDrawOnDragEnd 333");
                AccurateDrawCreateGObj.current.LeftSanJiaoPrefab.SetActive(false);
                AccurateDrawCreateGObj.current.RightSanJiaoPrefab.SetActive(false);
                // The dragged object must carry a DoubleFaceAttachmentData component. The
                // attachment it holds may still be null, and in that case nothing else happens in
                // this branch.
                DoubleFaceAttachment tempDoubleFaceAttachment = AccurateDrawCreateGObj.current.cur2DDragObj.gameObject.GetComponent<DoubleFaceAttachmentData>().myDoubleFaceAttachment;
                if (tempDoubleFaceAttachment != null)
                {
                    /**平移一半-bengin**/
                    int halfDoubleFaceAttachmentLength = tempDoubleFaceAttachment.Specification.Length / 2;
                    // The 2D object is fetched by the attachment's GUID. Its local x and y become
                    // mrPos, the drop point used for every distance below, and they are read
                    // before that object is destroyed.
                    GameObject his2DDoubleFaceAttachmentGObj = current.get2DDoubleFaceAttachmentGObjByGUID(tempDoubleFaceAttachment.GUID);
                    Vector2 mrPos = new Vector2(his2DDoubleFaceAttachmentGObj.transform.localPosition.x, his2DDoubleFaceAttachmentGObj.transform.localPosition.y);
                    // Three cases follow, chosen by which walls are attached: both faces, back
                    // only, or face only. A GUID counts as set only when it is longer than five
                    // characters and the matching wall object is present. If no case holds,
                    // nothing is sent to the engine and the old 2D object stays.
                    if (tempDoubleFaceAttachment.AttachedWallFaceGUID != null && tempDoubleFaceAttachment.AttachedWallFaceGUID.Length > 5 &&
                        tempDoubleFaceAttachment.AttachedWallBackGUID != null && tempDoubleFaceAttachment.AttachedWallBackGUID.Length > 5 &&
                        tempDoubleFaceAttachment.backWall != null && tempDoubleFaceAttachment.faceWall != null)
                    {
                        ShareMethods.shareMethods.AddLogStrMessage("accurateDrawOnDragEnd 444");
                        // Both end points default to Vector2.zero and are replaced only when the
                        // back wall has both of them.
                        Vector2 backstartingPoint = Vector2.zero;
                        Vector2 backendPoint = Vector2.zero;
                        if (tempDoubleFaceAttachment.backWall.StartingPoint != null && tempDoubleFaceAttachment.backWall.EndingPoint != null)
                        {
                            backstartingPoint = tempDoubleFaceAttachment.backWall.StartingPoint.ToVector2();
                            backendPoint = tempDoubleFaceAttachment.backWall.EndingPoint.ToVector2();
                        }

                        // The back wall alone decides where the drop point lies; the face wall's
                        // choice follows from that result in the branches below.
                        Vector2 IntersectionPointBack = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoints(mrPos, backstartingPoint, backendPoint);
                        float distanceToEnd = Vector2.Distance(IntersectionPointBack, backendPoint);
                        float distanceToStart = Vector2.Distance(IntersectionPointBack, backstartingPoint);

                        // These defaults reach the engine unchanged when the chosen neighbour
                        // walls or their starting points are missing, giving null walls and zero
                        // offsets.
                        float lastPointDistanceBack = 0;
                        float lastPointDistanceFace = 0;
                        GaiaWall dragWallFace = null;
                        GaiaWall dragWallBack = null;

                        // If the foot of the projection lies between the wall ends, neither
                        // distance to an end exceeds the wall length and the opening stays on
                        // this wall. For example, wall 0 to 300 with the foot at 100 gives 200
                        // and 100, both within 300. A foot outside the segment is farther than
                        // the length from one end.
                        if (Vector3.Distance(backstartingPoint, backendPoint) >= Mathf.Max(distanceToEnd, distanceToStart))
                        {

                            // On this wall, each offset is the straight-line distance from mrPos
                            // to that wall's StartingPoint, not a length measured along the wall.
                            // For example, mrPos (150, 20) and a start at (0, 0) give about 151.3,
                            // which is cast to 151 later.
                            if (tempDoubleFaceAttachment.backWall.StartingPoint != null && tempDoubleFaceAttachment.faceWall.StartingPoint != null)
                            {
                                lastPointDistanceBack = Vector2.Distance(mrPos, tempDoubleFaceAttachment.backWall.StartingPoint.ToVector2());
                                lastPointDistanceFace = Vector2.Distance(mrPos, tempDoubleFaceAttachment.faceWall.StartingPoint.ToVector2());
                                dragWallBack = tempDoubleFaceAttachment.backWall;
                                dragWallFace = tempDoubleFaceAttachment.faceWall;
                            }


                        }
                        else if (distanceToEnd > distanceToStart)
                        {
                            // Both neighbours and their starting points must exist; otherwise both
                            // walls stay null and both offsets stay 0.
                            if (tempDoubleFaceAttachment.backWall.GetLastWall() != null && tempDoubleFaceAttachment.backWall.GetLastWall().StartingPoint != null
                                 && tempDoubleFaceAttachment.faceWall.GetNextWall() != null && tempDoubleFaceAttachment.faceWall.GetNextWall().StartingPoint != null)
                            {
                                lastPointDistanceBack = Vector2.Distance(mrPos, tempDoubleFaceAttachment.backWall.GetLastWall().StartingPoint.ToVector2());
                                lastPointDistanceFace = Vector2.Distance(mrPos, tempDoubleFaceAttachment.faceWall.GetNextWall().StartingPoint.ToVector2());
                                dragWallBack = tempDoubleFaceAttachment.backWall.GetLastWall();
                                dragWallFace = tempDoubleFaceAttachment.faceWall.GetNextWall();
                            }
                        }
                        else
                        {
                            // Beyond the end, for example at 360 with distances of 60 to the end
                            // and 360 to the start, the back side takes GetNextWall and the face
                            // side takes GetLastWall, the reverse of the branch above.
                            if (tempDoubleFaceAttachment.backWall.GetNextWall() != null && tempDoubleFaceAttachment.backWall.GetNextWall().StartingPoint != null
                                && tempDoubleFaceAttachment.faceWall.GetLastWall() != null && tempDoubleFaceAttachment.faceWall.GetLastWall().StartingPoint != null)
                            {
                                lastPointDistanceBack = Vector2.Distance(mrPos, tempDoubleFaceAttachment.backWall.GetNextWall().StartingPoint.ToVector2());
                                lastPointDistanceFace = Vector2.Distance(mrPos, tempDoubleFaceAttachment.faceWall.GetLastWall().StartingPoint.ToVector2());
                                dragWallBack = tempDoubleFaceAttachment.backWall.GetNextWall();
                                dragWallFace = tempDoubleFaceAttachment.faceWall.GetLastWall();
                            }
                        }
                        // The old 2D object is removed at once, before the engine call, so on
                        // either result the view depends on the redraw that follows.
                        DestroyImmediate(his2DDoubleFaceAttachmentGObj);
                        // The face wall and its offset come before the back ones in this call. The
                        // int casts truncate, so 151.3 becomes 151.
                        ManagerDoubleFaceAttachment result = AccurateDrawCreateGObj.current.drawingEnginee.DragDoubleFaceAttachment(tempDoubleFaceAttachment, null,
                            dragWallFace, dragWallBack, (int)lastPointDistanceFace, (int)lastPointDistanceBack);
                        /**平移一半-end**/
                        if (!result.IsSuccess)
                        {
                            // Both outcomes end in the same ClearAllAndRenderRoom(true); they
                            // differ only in the cleanup of deleted marks and walls done on
                            // success.
                            AccurateDrawCreateGObj.current.ClearAllAndRenderRoom(true);
                       
                        }
                        else
                        {
                            // For each wall mark the engine removed, the 2D child named by its
                            // GUID under accurateDraw2DParent is destroyed immediately. The 3D
                            // object named with the GUID plus "_3DWallMark" is destroyed with
                            // Destroy, which Unity defers to the end of the frame, and
                            // GameObject.Find only sees active objects.
                            foreach (string deletedMarkGUID in result.deleteWallMarkGUIDs)
                            {
                                GameObject deleteGo2D = ShareMethods.GetSubGameObjectBySubName(AccurateDrawCreateGObj.current.accurateDraw2DParent, deletedMarkGUID);
                                if (deleteGo2D != null)
                                {
                                    GameObject.DestroyImmediate(deleteGo2D);
                                }
                                GameObject deleteGo3D = GameObject.Find(deletedMarkGUID + "_3DWallMark");
                                if (deleteGo3D != null)
                                {
                                    Destroy(deleteGo3D);
                                }
                            }
                            // Each removed wall's 2D object is looked up by its GUID and passed to
                            // Destroy and then to destoryWallGObj.
                            foreach (string deletedWallGUID in result.deleteWallGUIDs)
                            {
                                GameObject deleteGo = current.get2DWallGObjByName(deletedWallGUID);
                                Destroy(deleteGo);
                                destoryWallGObj(deleteGo);
                            }
                            AccurateDrawCreateGObj.current.ClearAllAndRenderRoom(true);
                        }

                    }
                    else if (tempDoubleFaceAttachment.AttachedWallBackGUID != null && tempDoubleFaceAttachment.AttachedWallBackGUID.Length > 5
                        && tempDoubleFaceAttachment.backWall != null)
                    {
                        // In the back-only case the same projection test runs on the back wall,
                        // and the engine later receives a null face wall with a face offset of 0.
                        ShareMethods.shareMethods.AddLogStrMessage("accurateDrawOnDragEnd 555");
                        Vector2 backstartingPointG = Vector2.zero;
                        Vector2 backendPointG = Vector2.zero;
                        // Unlike the two-face branch, this one does not null-check the wall end
                        // points, so a missing one throws here.
                        backstartingPointG = tempDoubleFaceAttachment.backWall.StartingPoint.ToVector2();
                        backendPointG = tempDoubleFaceAttachment.backWall.EndingPoint.ToVector2();

                        Vector2 IntersectionPointBack = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoints(mrPos, backstartingPointG, backendPointG);
                        float distanceToEnd = Vector2.Distance(IntersectionPointBack, backendPointG);
                        float distanceToStart = Vector2.Distance(IntersectionPointBack, backstartingPointG);

                        float lastPointDistanceBack = 0;

                        GaiaWall dragWallBack = null;

                        // Within the wall, the offset is measured to the back wall's own
                        // StartingPoint, which has already been read above.
                        if (Vector3.Distance(backstartingPointG, backendPointG) >= Mathf.Max(distanceToEnd, distanceToStart))
                        {
                            lastPointDistanceBack = Vector2.Distance(mrPos, tempDoubleFaceAttachment.backWall.StartingPoint.ToVector2());
                            dragWallBack = tempDoubleFaceAttachment.backWall;
                        }
                        else if (distanceToEnd > distanceToStart)
                        {
                            // Beyond the start, the back side moves to GetLastWall, as in the
                            // two-face case. The wall is stored before the null check, so a
                            // missing neighbour reaches the engine as null with offset 0.
                            dragWallBack = tempDoubleFaceAttachment.backWall.GetLastWall();
                            if (dragWallBack != null && dragWallBack.StartingPoint != null)
                            {
                                lastPointDistanceBack = Vector2.Distance(mrPos, dragWallBack.StartingPoint.ToVector2());
                            }
                        }
                        else
                        {
                            // Beyond the end it moves to GetNextWall, which matches the back side
                            // of the two-face case.
                            dragWallBack = tempDoubleFaceAttachment.backWall.GetNextWall();
                            if (dragWallBack != null && dragWallBack.StartingPoint != null)
                            {
                                lastPointDistanceBack = Vector2.Distance(mrPos, dragWallBack.StartingPoint.ToVector2());
                            }
                        }
                        DestroyImmediate(his2DDoubleFaceAttachmentGObj);

                        // Only the back wall and its offset are filled in; the face arguments are
                        // null and 0.
                        ManagerDoubleFaceAttachment resultG = AccurateDrawCreateGObj.current.drawingEnginee.DragDoubleFaceAttachment(tempDoubleFaceAttachment, null,
                            null, dragWallBack, 0, (int)lastPointDistanceBack);
                        /**平移一半-end**/
                        if (!resultG.IsSuccess)
                        {
                            AccurateDrawCreateGObj.current.ClearAllAndRenderRoom(true);
               
                        }
                        else
                        {
                            // The cleanup matches the two-face case: the mark objects are removed
                            // first, then the wall objects, then the room is redrawn.
                            foreach (string deletedMarkGUID in resultG.deleteWallMarkGUIDs)
                            {
                                GameObject deleteGo2D = ShareMethods.GetSubGameObjectBySubName(AccurateDrawCreateGObj.current.accurateDraw2DParent, deletedMarkGUID);
                                if (deleteGo2D != null)
                                {
                                    GameObject.DestroyImmediate(deleteGo2D);
                                }
                                GameObject deleteGo3D = GameObject.Find(deletedMarkGUID + "_3DWallMark");
                                if (deleteGo3D != null)
                                {
                                    Destroy(deleteGo3D);
                                }
                            }
                            foreach (string deletedWallGUID in resultG.deleteWallGUIDs)
                            {
                                GameObject deleteGo = current.get2DWallGObjByName(deletedWallGUID);
                                Destroy(deleteGo);
                                destoryWallGObj(deleteGo);
                            }

                            AccurateDrawCreateGObj.current.ClearAllAndRenderRoom(true);
                        }


                        ShareMethods.shareMethods.AddLogStrMessage("accurateDrawOnDragEnd 666");
                    }
                    else if (tempDoubleFaceAttachment.AttachedWallFaceGUID != null && tempDoubleFaceAttachment.AttachedWallFaceGUID.Length > 5
                        && tempDoubleFaceAttachment.faceWall != null)
                    {
                        // In the face-only case each end point falls back to Vector2.zero on its
                        // own, so a missing end is measured against the origin.
                        ShareMethods.shareMethods.AddLogStrMessage("accurateDrawOnDragEnd 777");
                        Vector2 frontPointBack = Vector2.zero;
                        Vector2 frontendPointG = Vector2.zero;
                        if (tempDoubleFaceAttachment.faceWall.StartingPoint != null)
                        {
                            frontPointBack = tempDoubleFaceAttachment.faceWall.StartingPoint.ToVector2();
                        }
                        if (tempDoubleFaceAttachment.faceWall.EndingPoint != null)
                        {
                            frontendPointG = tempDoubleFaceAttachment.faceWall.EndingPoint.ToVector2();
                        }
                        Vector2 IntersectionPointBack = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoints(mrPos, frontPointBack, frontendPointG);
                        float distanceToEnd = Vector2.Distance(IntersectionPointBack, frontendPointG);
                        float distanceToStart = Vector2.Distance(IntersectionPointBack, frontPointBack);

                        float lastPointDistanceFace = 0;
                        ShareMethods.shareMethods.AddLogStrMessage("accurateDrawOnDragEnd 777 aaa");
                        GaiaWall dragWallFace = null;

                        // On this wall the offset is taken from the face wall's StartingPoint and
                        // stays 0 if that point is missing.
                        if (Vector3.Distance(frontPointBack, frontendPointG) >= Mathf.Max(distanceToEnd, distanceToStart))
                        {
                            dragWallFace = tempDoubleFaceAttachment.faceWall;
                            if (tempDoubleFaceAttachment.faceWall.StartingPoint != null)
                            {
                                lastPointDistanceFace = Vector2.Distance(mrPos, tempDoubleFaceAttachment.faceWall.StartingPoint.ToVector2());
                            }
                            ShareMethods.shareMethods.AddLogStrMessage("accurateDrawOnDragEnd 777 bbbb");

                        }
                        else if (distanceToEnd > distanceToStart)
                        {
                            // Past the start, the face wall steps to GetLastWall, the direction
                            // the back side takes elsewhere. In the two-face case the face side
                            // uses GetNextWall for the same position.
                            dragWallFace = tempDoubleFaceAttachment.faceWall.GetLastWall();
                            if (dragWallFace != null && dragWallFace.StartingPoint != null)
                            {
                                lastPointDistanceFace = Vector2.Distance(mrPos, tempDoubleFaceAttachment.faceWall.GetLastWall().StartingPoint.ToVector2());
                            }
                            ShareMethods.shareMethods.AddLogStrMessage("accurateDrawOnDragEnd 777 ccc");

                        }
                        else
                        {
                            // Past the end, the face wall steps to GetNextWall, and the offset
                            // stays 0 when that neighbour or its start is missing.
                            dragWallFace = tempDoubleFaceAttachment.faceWall.GetNextWall();
                            if (dragWallFace != null && dragWallFace.StartingPoint != null)
                            {
                                lastPointDistanceFace = Vector2.Distance(mrPos, tempDoubleFaceAttachment.faceWall.GetNextWall().StartingPoint.ToVector2());
                            }
                            ShareMethods.shareMethods.AddLogStrMessage("accurateDrawOnDragEnd 777 ddd");
                            
                        }
                        DestroyImmediate(his2DDoubleFaceAttachmentGObj);

                        // This call mirrors the back-only one: the face wall and its offset are
                        // filled in, and the back arguments are null and 0.
                        ManagerDoubleFaceAttachment resultG = AccurateDrawCreateGObj.current.drawingEnginee.DragDoubleFaceAttachment(tempDoubleFaceAttachment, null,
                             dragWallFace, null, (int)lastPointDistanceFace, 0);

                        if (!resultG.IsSuccess)
                        {
                            AccurateDrawCreateGObj.current.ClearAllAndRenderRoom(true);
                        }
                        else
                        {

                            // The mark cleanup is the same as in the other two cases and runs only
                            // on success.
                            foreach (string deletedMarkGUID in resultG.deleteWallMarkGUIDs)
                            {   
                                GameObject deleteGo2D = ShareMethods.GetSubGameObjectBySubName(AccurateDrawCreateGObj.current.accurateDraw2DParent, deletedMarkGUID);
                                if (deleteGo2D != null)
                                {
                                    GameObject.DestroyImmediate(deleteGo2D);
                                }
                                GameObject deleteGo3D = GameObject.Find(deletedMarkGUID + "_3DWallMark");
                                if (deleteGo3D != null)
                                {
                                    Destroy(deleteGo3D);
                                }
                            }
                            ShareMethods.shareMethods.AddLogStrMessage("accurateDrawOnDragEnd 777 eee");
                            // The removed walls are handled after the marks, and the room is then
                            // redrawn.
                            foreach (string deletedWallGUID in resultG.deleteWallGUIDs)
                            {
                                GameObject deleteGo = current.get2DWallGObjByName(deletedWallGUID);
                                Destroy(deleteGo);
                                destoryWallGObj(deleteGo);
                            }

                            AccurateDrawCreateGObj.current.ClearAllAndRenderRoom(true);
                        }

                        ShareMethods.shareMethods.AddLogStrMessage("accurateDrawOnDragEnd 888");
                    }

                }
            }
            /**这个是移动 AccurateUIPrefab 精确绘制UI 的位置**/
            else if (AccurateDrawCreateGObj.current.cur2DDragObj.CompareTag("MoveAccurate"))
            {

                // A MoveAccurate object sets a size rather than a wall position, and both SanJiao
                // prefabs are hidden first.
                ShareMethods.shareMethods.AddLogStrMessage("accurateDrawOnDragEnd 999");
                AccurateDrawCreateGObj.current.LeftSanJiaoPrefab.SetActive(false);
                AccurateDrawCreateGObj.current.RightSanJiaoPrefab.SetActive(false);
                // With a current attachment, its specification is updated. Without one,
                // entranceDoorData is used, and with neither, only the prefabs are hidden.
                if (AccurateDrawCreateGObj.current.curDoubleFaceAttachment != null)
                {
                    if (AccurateDrawCreateGObj.current.curDoubleFaceAttachment.Type == AttachmentType.LWindow)
                    {
                        // For an LWindow, only a dragged object named "right" takes this path.
                        // Every other name takes the path below, which passes true as the final
                        // flag.
                        if (AccurateDrawCreateGObj.current.cur2DDragObj.name == "right")
                        {
                            ShareMethods.shareMethods.AddLogStrMessage("accurateDrawOnDragEnd 000");
                            // The dragged specification takes Length from the margin method and
                            // Width and Height from Specification as they stand; it is passed as
                            // dragPosSpecification.
                            Specification3 draggedSpecification = new Specification3();
                            draggedSpecification.Length = GetRighLwinAndRightSanJiaoMargin();//决定内部值的变化 输入的 mm 必须为cm 1cm=10mm
                            draggedSpecification.Width = AccurateDrawCreateGObj.current.curDoubleFaceAttachment.Specification.Width;
                            draggedSpecification.Height = AccurateDrawCreateGObj.current.curDoubleFaceAttachment.Specification.Height;
                            Specification3 dragPosSpecification = draggedSpecification;
                            Specification3 showPosSpecification = new Specification3();
                            // The display spec always takes the margin times 10 as Length. Width
                            // and Height come unchanged from displaySpecification when it exists
                            // and isSetted is true; otherwise they come from Specification times
                            // 10, so a Width of 80 becomes 800.
                            if (AccurateDrawCreateGObj.current.curDoubleFaceAttachment.displaySpecification != null && AccurateDrawCreateGObj.current.curDoubleFaceAttachment.isSetted)
                            {
                                // The margin method is called again here rather than reusing the
                                // value above.
                                showPosSpecification.Length = GetRighLwinAndRightSanJiaoMargin() * 10;
                                showPosSpecification.Width = AccurateDrawCreateGObj.current.curDoubleFaceAttachment.displaySpecification.Width ;
                                showPosSpecification.Height = AccurateDrawCreateGObj.current.curDoubleFaceAttachment.displaySpecification.Height;
                            }
                            else
                            {
                                showPosSpecification.Length = GetRighLwinAndRightSanJiaoMargin() * 10;
                                showPosSpecification.Width = AccurateDrawCreateGObj.current.curDoubleFaceAttachment.Specification.Width * 10;
                                showPosSpecification.Height = AccurateDrawCreateGObj.current.curDoubleFaceAttachment.Specification.Height * 10;
                            }

                            // The last argument is false for the "right" object; the other LWindow
                            // path passes true.
                            ManagerDoubleFaceAttachment updateResult = AccurateDrawCreateGObj.current.drawingEnginee.DragEndUpdateDoubleFaceattachmentLWinSpeication(AccurateDrawCreateGObj.current.curDoubleFaceAttachment, dragPosSpecification, showPosSpecification, false);
                            // Both results lead to the same redraw.
                            if (!updateResult.IsSuccess)
                            {
                                AccurateDrawCreateGObj.current.ClearAllAndRenderRoom(true);
                            }
                            else
                            {
                                AccurateDrawCreateGObj.current.ClearAllAndRenderRoom(true);
                            }
                        }
                        else
                        {
                            ShareMethods.shareMethods.AddLogStrMessage("accurateDrawOnDragEnd aaa");

                            Specification3 draggedSpecification = new Specification3();
                            draggedSpecification.Length = GetLeftLwinAndRightSanJiaoMargin();//决定内部值的变化 输入的 mm 必须为cm 1cm=10mm
                            draggedSpecification.Width = AccurateDrawCreateGObj.current.curDoubleFaceAttachment.Specification.Width;
                            draggedSpecification.Height = AccurateDrawCreateGObj.current.curDoubleFaceAttachment.Specification.Height;
                            Specification3 dragPosSpecification = draggedSpecification;
                            Specification3 showPosSpecification = new Specification3();
                            if (AccurateDrawCreateGObj.current.curDoubleFaceAttachment.displaySpecification != null && AccurateDrawCreateGObj.current.curDoubleFaceAttachment.isSetted)
                            {
                                showPosSpecification.Length = GetLeftLwinAndRightSanJiaoMargin() * 10;
                                showPosSpecification.Width = AccurateDrawCreateGObj.current.curDoubleFaceAttachment.displaySpecification.Width;
                                showPosSpecification.Height = AccurateDrawCreateGObj.current.curDoubleFaceAttachment.displaySpecification.Height;
                            }
                            else
                            {
                                showPosSpecification.Length = GetLeftLwinAndRightSanJiaoMargin() * 10;
                                showPosSpecification.Width = AccurateDrawCreateGObj.current.curDoubleFaceAttachment.Specification.Width*10;
                                showPosSpecification.Height = AccurateDrawCreateGObj.current.curDoubleFaceAttachment.Specification.Height*10;
                            }
                            // The same update call as the "right" path, but built from
                            // GetLeftLwinAndRightSanJiaoMargin and with true as the last argument.
                            ManagerDoubleFaceAttachment updateResult = AccurateDrawCreateGObj.current.drawingEnginee.DragEndUpdateDoubleFaceattachmentLWinSpeication(AccurateDrawCreateGObj.current.curDoubleFaceAttachment, dragPosSpecification, showPosSpecification, true);
                            if (!updateResult.IsSuccess)
                            {
                                AccurateDrawCreateGObj.current.ClearAllAndRenderRoom(true);
                            }
                            else
                            {
                                AccurateDrawCreateGObj.current.ClearAllAndRenderRoom(true);
                            }
                        }
                    }
                    else
                    {
                        // Other attachment types use GetLeftAndRightSanJiaoMargin, and the side
                        // flag comes from the dragged object's name.
                        ShareMethods.shareMethods.AddLogStrMessage("accurateDrawOnDragEnd bbb");

                        Specification3 draggedSpecification = new Specification3();
                        draggedSpecification.Length = GetLeftAndRightSanJiaoMargin();//决定内部值的变化 输入的 mm 必须为cm 1cm=10mm
                        draggedSpecification.Width = AccurateDrawCreateGObj.current.curDoubleFaceAttachment.Specification.Width;
                        draggedSpecification.Height = AccurateDrawCreateGObj.current.curDoubleFaceAttachment.Specification.Height;
                        Specification3 dragPosSpecification = draggedSpecification;
                        Specification3 showPosSpecification = new Specification3();
                        if (AccurateDrawCreateGObj.current.curDoubleFaceAttachment.displaySpecification != null && AccurateDrawCreateGObj.current.curDoubleFaceAttachment.isSetted)
                        {
                            showPosSpecification.Length = GetLeftAndRightSanJiaoMargin() * 10;
                            showPosSpecification.Width = AccurateDrawCreateGObj.current.curDoubleFaceAttachment.displaySpecification.Width;
                            showPosSpecification.Height = AccurateDrawCreateGObj.current.curDoubleFaceAttachment.displaySpecification.Height;
                        }
                        else
                        {
                            showPosSpecification.Length = GetLeftAndRightSanJiaoMargin() * 10;
                            showPosSpecification.Width = AccurateDrawCreateGObj.current.curDoubleFaceAttachment.Specification.Width*10;
                            showPosSpecification.Height = AccurateDrawCreateGObj.current.curDoubleFaceAttachment.Specification.Height*10;
                        }
                        // Only an object named exactly "left" sets isLeft; any other name gives
                        // false, the opposite default to the LWindow branch.
                        bool isLeft = false;
                        if (AccurateDrawCreateGObj.current.cur2DDragObj!=null
                            && AccurateDrawCreateGObj.current.cur2DDragObj.name == "left")
                        {
                            isLeft = true;
                        }
                        // The new specifications and side flag go to the general update call
                        // rather than the LWindow one.
                        ManagerDoubleFaceAttachment updateResult = AccurateDrawCreateGObj.current.drawingEnginee.DragEndUpdateDoubleFaceattachmentSpeication(AccurateDrawCreateGObj.current.curDoubleFaceAttachment, dragPosSpecification, showPosSpecification, isLeft);
                        if (!updateResult.IsSuccess)
                        {
                  
                        }
                        else
                        {
                            AccurateDrawCreateGObj.current.ClearAllAndRenderRoom(true);
                        }
                    }
                }
                else if (AccurateDrawRoom.current.entranceDoorData != null)
                {
                    // Without a current attachment, the entrance door is updated through
                    // changeEntranceDoor with a new ChangeFloorMarkOrWallMarkData.
                    ShareMethods.shareMethods.AddLogStrMessage("accurateDrawOnDragEnd ccc");

                    ChangeFloorMarkOrWallMarkData tempChangeData = new ChangeFloorMarkOrWallMarkData();

                    tempChangeData.name = "门";
                    // Length is the margin times 10. Width, height, angle and both mirror flags
                    // are copied from entranceDoorData, and its length goes to WallLength.
                    tempChangeData.length = GetLeftAndRightSanJiaoMargin() * 10;
                    tempChangeData.width = AccurateDrawRoom.current.entranceDoorData.width;
                    tempChangeData.height = AccurateDrawRoom.current.entranceDoorData.height;
                    tempChangeData.angle = AccurateDrawRoom.current.entranceDoorData.angle;
                    tempChangeData.MirrorX = AccurateDrawRoom.current.entranceDoorData.MirrorX;
                    tempChangeData.MirrorZ = AccurateDrawRoom.current.entranceDoorData.MirrorZ;
                    // margin and MarginNum are set to 0, and the range fields to MinNum 0 and
                    // MaxNum 5000.
                    tempChangeData.margin = 0;
                    tempChangeData.WallLength = AccurateDrawRoom.current.entranceDoorData.length;
                    tempChangeData.MarginNum = 0;
                    tempChangeData.MaxNum = 5000;
                    tempChangeData.MinNum = 0;
                    AccurateDrawRoom.current.changeEntranceDoor(tempChangeData);
                }

            }
            // This point is reached for every tag in this stage, including tags that no branch
            // matched.
            ShareMethods.shareMethods.AddLogStrMessage("accurateDrawOnDragEnd ddd");
            // Clearing the dragged object means the next drag-end has nothing to process until a
            // new drag sets it.
            AccurateDrawCreateGObj.current.cur2DDragObj = null;

        }
        // This final marker is logged on every normal return, whether or not either stage acted.
        ShareMethods.shareMethods.AddLogStrMessage("accurateDrawOnDragEnd end");
    }
}
