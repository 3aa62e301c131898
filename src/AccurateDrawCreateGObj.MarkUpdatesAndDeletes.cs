/*
 * Applies user edits and deletions to floor marks, beams, wall marks, comments and rooms, and
 * keeps the scene's 2D (NGUI) and 3D GameObjects in step with them. Each update or delete goes to
 * drawingEnginee first, and the scene is touched only when the returned result reports IsSuccess.
 * Sizes become localScale ratios against default dimensions, and engine positions are divided by
 * ShareMethods.exceptNum to give scene positions. The methods read and clear shared selection
 * fields (curTapObj, curfloorMark, curWallMark, curBeam, cur2DDragObj), so callers must set the
 * matching field before calling. Beam guide lines are placed from the wall distances the engine
 * returns for four box points built around the selected object.
 */
using System.Collections;
using System.Collections.Generic;
using GaiaDrawingEnginee;
using GaiaDrawingEnginee.ActionResults;
using GaiaDrawingEnginee.Attachment;
using UnityEngine;

public partial class AccurateDrawCreateGObj : MonoBehaviour
{
    /// <summary>
    /// Shows up to four guide lines from the selected beam to its related walls. It reads
    /// curBeam.Room, so curBeam must be set before the call, and gObj must have a BoxCollider on
    /// itself or a child for getCurMoveBeamBoxPoints.
    /// </summary>
    public void disolayCur3DBeamRelatedCeil(GameObject gObj)
    {
        Vector3 borderPos = gObj.transform.localPosition;
        GaiaRoom currrentRoom = curBeam.Room;
        RoomDto roomDto = ShareMethods.GetRoomDtoDataByGUID(currrentRoom.GUID);
        //鑾峰彇褰撳墠鍦板簱鏍囨敞鐨刡oxyPoints 
        List<BoxPoint> boxPoints = getCurMoveBeamBoxPoints(gObj);
        // The box points are in engine units (scaled by exceptNum). On failure the method returns
        // before any guide line is moved or hidden, so lines from an earlier call stay as they
        // were.
        GetRelatedWallsResult getRelatedWallsResult = drawingEnginee.GetRoomFloowMarkRelatedWalls(currrentRoom, null, boxPoints);
        if (!getRelatedWallsResult.IsSuccess)
        {
            return;
        }
        my3DfloorMarkWallDisplay();
        DrawWallSizeInfo.accurateShowObjectBounds = true;
        for (int i = 0; i < getRelatedWallsResult.Results.Count; i++)
        {
            BoxPointToLine info = getRelatedWallsResult.Results[i];
            GameObject guideLine = null;
            // Result index picks the guide line: 0 up, 1 down, 2 left, 3 right. Any index above 3
            // leaves guideLine null, and that result is skipped.
            switch (i)
            {
                case 0:
                    guideLine = Marking3DLineUp;
                    break;
                case 1:
                    guideLine = Marking3DLineDown;
                    break;
                case 2:
                    guideLine = Marking3DLineLeft;
                    break;
                case 3:
                    guideLine = Marking3DLineRight;
                    break;
            }
            if (guideLine != null)
            {
                // This position is replaced further down when the line is shown. When the line is
                // hidden instead, the position does not matter.
                guideLine.transform.localPosition = new Vector3(info.BoxPoint.x, info.BoxPoint.z, gObj.transform.localPosition.z);
                // Both ends get the room height as y and are divided by exceptNum to turn engine
                // units into scene units. Because the two y values are equal, the distance below
                // is purely horizontal.
                Vector3 boxPoint = new Vector3(info.BoxPoint.x, ShareMethods.returnRoomHeight(roomDto), info.BoxPoint.z) / ShareMethods.exceptNum;
                Vector3 linePoint = new Vector3(info.LinePoint.x, ShareMethods.returnRoomHeight(roomDto), info.LinePoint.z) / ShareMethods.exceptNum;
                float dis = Vector3.Distance(boxPoint, linePoint);
                // A gap under 0.01 scene units hides this line. It also skips adding a size line,
                // so a beam touching a wall shows nothing on that side.
                if (dis < 0.01f)
                {
                    guideLine.SetActive(false);
                    continue;
                }
                Vector3 midPoint = DrawRoomScript.drawRoomScript.shareMathD.getCenterPointOnLine(boxPoint, linePoint);
                float distance = Mathf.Abs(Vector3.Distance(boxPoint, linePoint));
                //鏄剧ず鍑烘潵
                guideLine.SetActive(true);
                guideLine.transform.localPosition = new Vector3(midPoint.x, gObj.transform.localPosition.y, midPoint.z);
                // X scale turns the gap back into engine units and divides by
                // default3DMarkLineSize, so the mesh spans the gap. For example, a 1.5 scene-unit
                // gap gives 1.5 * exceptNum / default3DMarkLineSize.
                guideLine.transform.localScale = new Vector3(distance * ShareMethods.exceptNum / default3DMarkLineSize, 0.05f, 1);
                float angle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(boxPoint, linePoint);
                // The line turns about y by the line angle plus 180 degrees and lies between the
                // box point and the wall point.
                guideLine.transform.localRotation = Quaternion.Euler(new Vector3(0, angle + 180, 0));
                LineJoint line = new LineJoint(boxPoint, linePoint, true);
                // Each visible guide line also adds a LineJoint to DrawWallSizeInfo.wallSizeLines,
                // which feeds the bounds display switched on above.
                DrawWallSizeInfo.wallSizeLines.Add(line);
            }
        }
    }


    /// <summary>
    /// 鑾峰彇婊戠閫変腑鐨勫湴搴撴爣娉ㄧ殑BoxPoints
    /// </summary>
    /// <param name="gObj"></param>
    /// <returns></returns>
    private List<BoxPoint> getCurMoveFloorMarkBoxPoints(GameObject gObj)
    {
        // A null gObj returns an empty list. Otherwise the list holds four points in the order up,
        // down, left, right.
        List<BoxPoint> boxPoints = new List<BoxPoint>();
        if (gObj != null)
        {
            // If no "BoxSize" child exists, bMin and bMax stay zero. The area size is then zero
            // and all four points fall on the center.
            GameObject boxSizeGObj = ShareMethods.GetSubGameObjectBySubName(gObj, "BoxSize");
            Vector3 bMin = Vector3.zero;
            Vector3 bMax = Vector3.zero;
            if (boxSizeGObj != null)
            {
                bMin = boxSizeGObj.GetComponent<BoxCollider>().bounds.min;
                bMax = boxSizeGObj.GetComponent<BoxCollider>().bounds.max;
            }
            // The world-space collider bounds are moved into accurateDraw2DParent's local space,
            // where the 2D plan uses x and y.
            Vector3 tMin = accurateDraw2DParent.transform.InverseTransformPoint(bMin);
            Vector3 tMax = accurateDraw2DParent.transform.InverseTransformPoint(bMax);


            float width = Mathf.Abs(tMin.x - tMax.x);
            float height = Mathf.Abs(tMin.y - tMax.y);
            Vector3 areaSize = new Vector3(width, 0, height);

            // The 2D y becomes z, so the points lie on the x–z plane. Example: center (100, 200)
            // with area 60×40 gives up (100,0,220), down (100,0,180), left (70,0,200) and right
            // (130,0,200).
            Vector3 cpV3 = new Vector3(gObj.transform.localPosition.x, 0, gObj.transform.localPosition.y);
            Vector3 upV3 = new Vector3(gObj.transform.localPosition.x, 0, gObj.transform.localPosition.y + areaSize.z / 2);
            Vector3 downV3 = cpV3 + new Vector3(0, 0, -areaSize.z / 2);
            Vector3 leftV3 = cpV3 + new Vector3(-areaSize.x / 2, 0, 0);
            Vector3 rightV3 = cpV3 + new Vector3(areaSize.x / 2, 0, 0);
            BoxPoint bUp = new BoxPoint() { Point = upV3, PositionType = DirectionType.上 };
            boxPoints.Add(bUp);
            BoxPoint bDown = new BoxPoint() { Point = downV3, PositionType = DirectionType.下 };
            boxPoints.Add(bDown);
            BoxPoint bLeft = new BoxPoint() { Point = leftV3, PositionType = DirectionType.左 };
            boxPoints.Add(bLeft);
            BoxPoint bRight = new BoxPoint() { Point = rightV3, PositionType = DirectionType.右 };
            boxPoints.Add(bRight);
        }
        return boxPoints;
    }

    private List<BoxPoint> getCurMoveBeamBoxPoints(GameObject gObj)
    {
        List<BoxPoint> boxPoints = new List<BoxPoint>();
        // Uses the first BoxCollider on gObj or its children. Its world bounds are multiplied by
        // exceptNum to put them in engine units.
        Vector3 bMin = gObj.GetComponentInChildren<BoxCollider>().bounds.min * ShareMethods.exceptNum;
        Vector3 bMax = gObj.GetComponentInChildren<BoxCollider>().bounds.max * ShareMethods.exceptNum;

        // Only x and z of the bounds are kept, so the width and height below describe the
        // horizontal footprint.
        Vector3 tMin = new Vector3(bMin.x, bMin.z, 0);
        Vector3 tMax = new Vector3(bMax.x, bMax.z, 0);


        float width = Mathf.Abs(tMin.x - tMax.x);
        float height = Mathf.Abs(tMin.y - tMax.y);
        Vector3 areaSize = new Vector3(width, 0, height);

        //婊戝姩鏉＄殑灏哄
        Vector3 cpV3 = new Vector3(gObj.transform.localPosition.x * ShareMethods.exceptNum, 0, gObj.transform.localPosition.z * ShareMethods.exceptNum);
        //婊戝姩鏉＄殑鐐瑰潗鏍?
        Vector3 upV3 = new Vector3(gObj.transform.localPosition.x * ShareMethods.exceptNum, 0, gObj.transform.localPosition.z * ShareMethods.exceptNum + areaSize.z / 2);
        Vector3 downV3 = cpV3 + new Vector3(0, 0, -areaSize.z / 2);
        Vector3 leftV3 = cpV3 + new Vector3(-areaSize.x / 2, 0, 0);
        Vector3 rightV3 = cpV3 + new Vector3(areaSize.x / 2, 0, 0);
        BoxPoint bUp = new BoxPoint() { Point = upV3, PositionType = DirectionType.上 };
        boxPoints.Add(bUp);
        BoxPoint bDown = new BoxPoint() { Point = downV3, PositionType = DirectionType.下 };
        boxPoints.Add(bDown);
        BoxPoint bLeft = new BoxPoint() { Point = leftV3, PositionType = DirectionType.左 };
        boxPoints.Add(bLeft);
        BoxPoint bRight = new BoxPoint() { Point = rightV3, PositionType = DirectionType.右 };
        boxPoints.Add(bRight);
        return boxPoints;
    }

    /// <summary>
    /// Resizes the selected floor mark. It does nothing when curTapObj is null, and it needs
    /// curfloorMark to be set.
    /// </summary>
    public void updateRoomFloorMark(int length, int width, int height)
    {
        Specification3 sp3 = new Specification3()
        {
            Length = length,
            Width = width,
            Height = height,
        };
        if (curTapObj != null)
        {
            // The engine update comes first, and a failed result leaves every GameObject
            // unchanged.
            ManagerRoomFloorMarkResult mcFloorMarkResult = drawingEnginee.UpdateRoomFloorMark(curfloorMark, sp3);
            if (!mcFloorMarkResult.IsSuccess)
            {
                return;
            }


            if (ShareMethods.is3D == true)
            {
                // Ratios are read from curfloorMark.Specification after the update call and
                // divided by the default sizes. Length maps to x, Height to y and Width to z.
                float lengthRatio = (float)curfloorMark.Specification.Length / (float)floorMarkDefaultLength;
                float heightRatio = (float)curfloorMark.Specification.Height / (float)floorMarkDefaultHeight;
                float widthRatio = (float)curfloorMark.Specification.Width / (float)floorMarkDefaultWidth;
                // The 3D object is found by GUID plus "_3DFloorMark". Its "FloorMakr_3DPrefab"
                // child carries the FloorMarkData whose GUID is the plain name of the 2D object.
                GameObject obj3D = GameObject.Find(curfloorMark.GUID + "_3DFloorMark");
                obj3D.transform.localScale = new Vector3(lengthRatio, heightRatio, widthRatio);

                GameObject childObj = ShareMethods.GetSubGameObjectBySubName(obj3D, "FloorMakr_3DPrefab");
                GameObject curObj2D = null;
                string curGUID = childObj.GetComponent<FloorMarkData>().myRoomFloorMark.GUID;
                curObj2D = GameObject.Find(curGUID);
                if (curObj2D != null)
                {
                    #region 鏇存柊鐩稿叧鑺傜偣鍙婄浉鍏虫爣娉ㄧ殑涓€浜涘皬鐐?鑰屽凡

                    // The collider size set here is set again below with the clamped size.
                    curObj2D.GetComponent<BoxCollider>().size = new Vector3(curfloorMark.Specification.Length, curfloorMark.Specification.Width);
                    UISprite usprite = curObj2D.GetComponent<UISprite>();
                    UIWidget widget = usprite.GetComponent<UIWidget>();
                    widget.width = curfloorMark.Specification.Length;
                    widget.height = curfloorMark.Specification.Width;

                    int screenLength = curfloorMark.Specification.Length;
                    int screenWidth = curfloorMark.Specification.Width;
                    // Only the hit collider is clamped to at least 40 per side. The widget and the
                    // BoxSize child keep the real size, so a 25×60 mark gets a 40×60 collider and
                    // a 25×60 BoxSize.
                    if (screenLength < 40)
                    {
                        screenLength = 40;
                    }
                    if (screenWidth < 40)
                    {
                        screenWidth = 40;
                    }

                    curObj2D.GetComponent<BoxCollider>().size = new Vector3(screenLength, screenWidth, 5);
                    GameObject subGObj = ShareMethods.GetSubGameObjectBySubName(curObj2D, "BoxSize");
                    subGObj.GetComponent<BoxCollider>().size = new Vector3(curfloorMark.Specification.Length, curfloorMark.Specification.Width, 0);

                    #endregion
                    // cur2DDragObj is set to the 2D object only around
                    // displayCurFloorMarkRelatedWall and is cleared right after.
                    cur2DDragObj = curObj2D;
                    displayCurFloorMarkRelatedWall();
                    cur2DDragObj = null;
                }
                my3DfloorMarkWallDisplay();
                disolayCur3DFloorMarkRelatedFloor(obj3D);
            }
            else
            {
                #region 鏇存柊鐩稿叧鑺傜偣鍙婄浉鍏虫爣娉ㄧ殑涓€浜涘皬鐐?鑰屽凡
                // In 2D mode curTapObj is the 2D object itself, so the same resize is applied to
                // it directly.
                curTapObj.GetComponent<BoxCollider>().size = new Vector3(curfloorMark.Specification.Length, curfloorMark.Specification.Width);
                UISprite usprite = curTapObj.GetComponent<UISprite>();
                UIWidget widget = usprite.GetComponent<UIWidget>();
                widget.width = curfloorMark.Specification.Length;
                widget.height = curfloorMark.Specification.Width;

                int screenLength = curfloorMark.Specification.Length;
                int screenWidth = curfloorMark.Specification.Width;
                if (screenLength < 40)
                {
                    screenLength = 40;
                }
                if (screenWidth < 40)
                {
                    screenWidth = 40;
                }

                curTapObj.GetComponent<BoxCollider>().size = new Vector3(screenLength, screenWidth, 5);
                GameObject subGObj = ShareMethods.GetSubGameObjectBySubName(curTapObj, "BoxSize");
                subGObj.GetComponent<BoxCollider>().size = new Vector3(curfloorMark.Specification.Length, curfloorMark.Specification.Width, 0);

                #endregion
                displayCurFloorMarkRelatedWall();
            }

        }
    }

    /// <summary>
    /// Deletes the selected floor mark. In 3D mode curTapObj is the 3D object and the 2D one is
    /// found under accurateDraw2DParent by GUID; in 2D mode the roles swap.
    /// </summary>
    public void deleteRoomFloorMark()
    {
        //鍗曠嫭鍒犻櫎涓€涓湴搴撴爣娉ㄩ渶瑕?
        GameObject gObj3D = null;
        GameObject gObj2D = null;
        if (ShareMethods.is3D)
        {
            gObj3D = curTapObj;
            gObj2D = ShareMethods.GetSubGameObjectBySubName(accurateDraw2DParent, curfloorMark.GUID);
        }
        else
        {
            gObj3D = GameObject.Find(curfloorMark.GUID + "_3DFloorMark");
            gObj2D = curTapObj;
        }

        //鍒犻櫎鐩稿叧瀹炰綋
        ManagerRoomFloorMarkResult mcFloorMarkResult = drawingEnginee.DeleteRoomFloorMark(curfloorMark);
        if (!mcFloorMarkResult.IsSuccess)
        {
            return;
        }

        if (gObj2D != null)
        {
            // Each object is destroyed only if found, and its render record is dropped by GUID
            // alongside it.
            Destroy(gObj2D);
            RemoveHasRender(curfloorMark.GUID);
        }
        if (gObj3D != null)
        {
            Destroy(gObj3D);
            RemoveHasRender3D(curfloorMark.GUID);
        }

        my3DfloorMarkWallDisplay();
        my2DfloorMarkWallDisplay();

        //灏嗗綋鍓嶆埛闂寸┖闂存爣娉ㄤ负绌?
        curTapObj = null;
        cur2DDragObj = null;
        curfloorMark = null;
    }

    /// <summary>
    /// The comment to delete comes from the CommentData on
    /// DrawRoomScript.drawRoomScript.weldefenGObj, so that object must be set and must carry that
    /// component.
    /// </summary>
    public void deleteRoomComment()
    {
        Comment curComment = null;
        if (DrawRoomScript.drawRoomScript.weldefenGObj.GetComponent<CommentData>().myComment != null)
        {
            curComment = DrawRoomScript.drawRoomScript.weldefenGObj.GetComponent<CommentData>().myComment;
        }

        if (curComment != null)
        {
            ManagerCommentResult mwfloorMarkResult = drawingEnginee.DeleteComment(curComment);
            if (!mwfloorMarkResult.IsSuccess)
            {
                return;
            }
            // Only the 3D render record is removed. The three 2D pieces are found by GUID plus the
            // suffixes "_2DInput", "_2DAnchor" and "_2DBiaoZhuLine".
            RemoveHasRender3D(curComment.GUID);
            GameObject Input = GameObject.Find(curComment.GUID + "_2DInput");
            GameObject Anchor = GameObject.Find(curComment.GUID + "_2DAnchor");
            GameObject curve = GameObject.Find(curComment.GUID + "_2DBiaoZhuLine");
            Destroy(Input);
            Destroy(Anchor);
            Destroy(curve);
        }
    }

    /// <summary>
    /// The stored y is marginfloor + height, while x and z are kept from curBeam.Position. For
    /// example, margin 250 and height 40 give y = 290.
    /// </summary>
    public void updateBeam3DSizeAndMarginFloor(int length, int width, int height, int marginfloor)
    {
        Specification3 sp3 = new Specification3()
        {
            Length = length,
            Width = width,
            Height = height,
        };
        if (curTapObj != null)
        {
            //璁＄畻鍑哄簱鏍囨爣娉ㄧ偣鐨刌鍧愭爣

            Vector3 beamPosition = new Vector3(
            curBeam.Position.x,
            marginfloor + height,
            curBeam.Position.z);


            ManagerBeamResult mcBeamResult = drawingEnginee.UpdateBeam(curBeam, sp3, beamPosition);
            if (!mcBeamResult.IsSuccess)
            {
                return;
            }

            // Scale uses the raw arguments against the floor mark default sizes. The position is
            // then read from curBeam.Position after the update.
            float lengthRatio = (float)length / (float)floorMarkDefaultLength;
            float heightRatio = (float)height / (float)floorMarkDefaultHeight;
            float widthRatio = (float)width / (float)floorMarkDefaultWidth;
            curTapObj.transform.localScale = new Vector3(lengthRatio, heightRatio, widthRatio);
            curTapObj.transform.localPosition = curBeam.Position / ShareMethods.exceptNum;
        }
    }

    /// <summary>
    /// Resizes curWallMark's 3D object, and how the position is chosen depends on the mark type.
    /// </summary>
    public void updateWallMark3DSizeAndMarginFloor(GameObject OBJ3D, int length, int width, int height, int marginfloor)
    {
        Specification3 sp3 = new Specification3()
        {
            Length = length,
            Width = width,
            Height = height,
        };
        if (OBJ3D != null)
        {
            //璁＄畻鍑哄簱鏍囨爣娉ㄧ偣鐨刌鍧愭爣
            Vector3 markPos = new Vector3();
            RoomDto currentRoom = ShareMethods.GetRoomDtoDataByGUID(curWallMark.Wall.Room.GUID);

            if (curWallMark.WallMarkType == WallMarkType.CeilingHungMark)
            {
                //浠庝笂寰€涓嬬殑楂樺害
                float h = (ShareMethods.returnRoomHeight(currentRoom) - marginfloor / 100f) * 100;
                sp3.Height = (int)h;
                markPos = new Vector3(curWallMark.Position.x, ShareMethods.returnRoomHeight(currentRoom) * 100 - sp3.Height / 2, curWallMark.Position.z);

            }
            else if (curWallMark.WallMarkType == WallMarkType.PassageOpeningMark || curWallMark.WallMarkType == WallMarkType.PassageReservedMark)
            {
                // Passage marks are centered at height / 2, so they stand on the floor, and
                // marginfloor is not used.
                markPos = new Vector3(curWallMark.Position.x, height / 2, curWallMark.Position.z);
            }
            else
            {
                markPos = curWallMark.Position;
            }



            ManagerWallMarkResult mcWallMarkResult = drawingEnginee.UpdateWallMark(curWallMark, sp3, markPos);

            if (!mcWallMarkResult.IsSuccess)
            {
                return;
            }



            // heightRatio reads the updated specification height, so a ceiling-hung mark scales by
            // the computed h rather than the height argument.
            float lengthRatio = (float)length / (float)wallMarkDefaultLength;
            float heightRatio = (float)curWallMark.Specification.Height / (float)wallMarkDefaultHeight;
            float widthRatio = width / wallMarkDefaultWidth;
            OBJ3D.transform.localScale = new Vector3(lengthRatio, heightRatio, widthRatio);
            // The position is taken from the engine's AffactedWallMark, not from markPos.
            OBJ3D.transform.localPosition = mcWallMarkResult.AffactedWallMark.Position / ShareMethods.exceptNum;
            my3DfloorMarkWallDisplay();
            displayCur3DWallMarkRelatedWall(OBJ3D);


        }

    }

    /// <summary>
    /// Coroutine version for wall marks. It fetches the mark by curWallMark.GUID from the engine's
    /// DataContext, updates it, refreshes the 2D sprite and re-renders rooms. When isSure is true
    /// it can also wait on a follow-up check.
    /// </summary>
    public IEnumerator updateWallMarkSizeAndMarginFloo(int length, int width, int height, int marginfloor, bool isSure)
    {
        Specification3 sp3 = new Specification3() { Length = length, Width = width, Height = height };
        WallMark changeWallMark = current.drawingEnginee.Result.DataContext.GetWallMark(curWallMark.GUID);
        RoomDto currentRoom = ShareMethods.GetRoomDtoDataByGUID(changeWallMark.Wall.Room.GUID);
        Vector3 markPos;
        markPos = new Vector3();

        //闂ㄦ杈圭嚎楂樺害璋冩暣
        if (changeWallMark.WallMarkType == WallMarkType.CeilingHungMark)
        {
            //鍙粺璁℃渶浣庝笅闄嶈窛绂?
            float h = (ShareMethods.returnRoomHeight(currentRoom) - marginfloor / 100f) * 100;
            sp3.Height = (int)h;
            markPos = new Vector3(changeWallMark.Position.x, ShareMethods.returnRoomHeight(currentRoom) * 100 - sp3.Height / 2, changeWallMark.Position.z);
        }
        else
        {
            // For other types the stored y changes only when marginfloor > 0. It then becomes half
            // the height plus the margin, so height 210 and margin 90 give y = 195.
            markPos = changeWallMark.Position;
            if (marginfloor > 0)
            {
                markPos.y = sp3.Height / (float)2 + marginfloor;
            }
        }
        ManagerWallMarkResult mcWallMarkResult = drawingEnginee.UpdateWallMark(changeWallMark, sp3, markPos);

        if (!mcWallMarkResult.IsSuccess)
        {
            yield break;
        }

        // In 2D mode with a selection, curTapObj is the sprite. Otherwise the sprite is looked up
        // under accurateDraw2DParent by curWallMark's GUID.
        if (ShareMethods.is3D == false && curTapObj != null)
        {
            //鏀瑰彉涓綋镓€鏄剧ず鐨勭ず鎰忓浘灏哄
            curTapObj.GetComponent<UISprite>().GetComponent<UIWidget>().width = length;
            curTapObj.GetComponent<UISprite>().GetComponent<UIWidget>().height = changeWallMark.Specification.Width;
            curTapObj.GetComponent<BoxCollider>().size = new Vector3(length, changeWallMark.Specification.Width, 5);


            //鏇存柊閫夐」
            GameObject rightPoint = ShareMethods.GetSubGameObjectBySubName(curTapObj, "rightpoint");
            GameObject leftPoint = ShareMethods.GetSubGameObjectBySubName(curTapObj, "leftpoint");
            GameObject closingFalngPoint = ShareMethods.GetSubGameObjectBySubName(curTapObj, "closingfalngpoint");
            GameObject rightPointS = ShareMethods.GetSubGameObjectBySubName(curTapObj, "rightpointS");
            GameObject leftPointS = ShareMethods.GetSubGameObjectBySubName(curTapObj, "leftpointS");

            // Handle positions follow the length using integer division. With length 90, the
            // points sit at ±45, the "S" points at (±45, −10) and closingfalngpoint at (0, −90).
            rightPoint.transform.localPosition = new Vector3(length / 2, 0, 0);
            leftPoint.transform.localPosition = new Vector3(-length / 2, 0, 0);

            rightPointS.transform.localPosition = new Vector3(length / 2, -10, 0);
            leftPointS.transform.localPosition = new Vector3(-length / 2, -10, 0);
            closingFalngPoint.transform.localPosition = new Vector3(0, -length, 0);
        }
        else
        {
            if (current.curWallMark != null)
            {
                GameObject guiguobj = ShareMethods.GetSubGameObjectBySubName(current.accurateDraw2DParent, current.curWallMark.GUID);
                if (guiguobj != null)
                {
                    //鏀瑰彉涓綋镓€鏄剧ず鐨勭ず鎰忓浘灏哄
                    guiguobj.GetComponent<UISprite>().GetComponent<UIWidget>().width = length;
                    guiguobj.GetComponent<UISprite>().GetComponent<UIWidget>().height = changeWallMark.Specification.Width;
                    guiguobj.GetComponent<BoxCollider>().size = new Vector3(length, changeWallMark.Specification.Width, 5);


                    //鏇存柊閫夐」
                    GameObject rightPoint = ShareMethods.GetSubGameObjectBySubName(guiguobj, "rightpoint");
                    GameObject leftPoint = ShareMethods.GetSubGameObjectBySubName(guiguobj, "leftpoint");
                    GameObject closingFalngPoint = ShareMethods.GetSubGameObjectBySubName(guiguobj, "closingfalngpoint");
                    GameObject rightPointS = ShareMethods.GetSubGameObjectBySubName(guiguobj, "rightpointS");
                    GameObject leftPointS = ShareMethods.GetSubGameObjectBySubName(guiguobj, "leftpointS");
                    rightPoint.transform.localPosition = new Vector3(length / 2, 0, 0);
                    leftPoint.transform.localPosition = new Vector3(-length / 2, 0, 0);

                    rightPointS.transform.localPosition = new Vector3(length / 2, -10, 0);
                    leftPointS.transform.localPosition = new Vector3(-length / 2, -10, 0);
                    closingFalngPoint.transform.localPosition = new Vector3(0, -length, 0);
                }
            }
        }
        // Each GUID in refreshRoomGUIDs that resolves to a room gets ClearCurrentRoom, and unknown
        // GUIDs are skipped. A null or empty list falls back to one full
        // ClearAllAndRenderRoom(true).
        if (mcWallMarkResult.refreshRoomGUIDs != null && mcWallMarkResult.refreshRoomGUIDs.Count > 0)
        {
            foreach (string item in mcWallMarkResult.refreshRoomGUIDs)
            {
                GaiaRoom theGaiaRoom = AccurateDrawShareMathods.current.GetGaiaRoomByRoomGUID(item);
                if (theGaiaRoom != null)
                {
                    ClearCurrentRoom(theGaiaRoom);
                }
            }
        }
        else
        {
            ClearAllAndRenderRoom(true);
        }
        // Passage marks always get a further full re-render. Only when isSure is true does the
        // coroutine wait for CheckNextSettingObject on the mark's wall.
        if (changeWallMark.WallMarkType == WallMarkType.PassageOpeningMark || changeWallMark.WallMarkType == WallMarkType.PassageReservedMark)
        {
            ClearAllAndRenderRoom(true);
            //閬垮厤鐢ㄦ埛杈撳叆鏁板€煎悗鏈夌増鏉冨鍑?
            if (isSure)
            {
                yield return StartCoroutine(AccurateDrawShareMathods.current.CheckNextSettingObject(changeWallMark.Wall));
            }
        }
    }

    public void deleteRoomWallMark3D()
    {
        if (curWallMark != null)
        {

            // The render is cleared with false before the engine delete. On failure it is restored
            // with true before returning.
            current.ClearAllAndRenderRoom(false);
            ManagerWallMarkResult mcWallMarkResult = drawingEnginee.DeleteWallMark(curWallMark);
            if (!mcWallMarkResult.IsSuccess)
            {
                current.ClearAllAndRenderRoom(true);
                return;
            }

            // The "_3DWallMark" object and curTapObj are both destroyed, and both render records
            // for the GUID are removed.
            GameObject curObj2D = GameObject.Find(curWallMark.GUID + "_3DWallMark");
            RemoveHasRender3D(curWallMark.GUID);
            RemoveHasRender(curWallMark.GUID);
            Destroy(curTapObj as UnityEngine.Object);
            Destroy(curObj2D as UnityEngine.Object);
            curTapObj = null;
            cur3DDragMarkObj = null;
            my3DfloorMarkWallDisplay();
            curWallMark = null;
            // The room is re-rendered only after curWallMark is cleared, and then weldefenGObj is
            // cleared too.
            current.ClearAllAndRenderRoom(true);
            DrawRoomScript.drawRoomScript.weldefenGObj = null;
        }
    }


    public void deleteBeam3D()
    {
        if (curBeam != null)
        {
            // Only the 3D side is handled here: on success the beam's 3D render record is removed
            // and curTapObj is destroyed.
            ManagerBeamResult mcBeamResult = drawingEnginee.DeleteBeam(curBeam);
            if (!mcBeamResult.IsSuccess)
            {
                return;
            }

            RemoveHasRender3D(current.curBeam.GUID);
            Destroy(curTapObj as UnityEngine.Object);
            curTapObj = null;
            cur3DDragMarkObj = null;
            my3DfloorMarkWallDisplay();
            curBeam = null;
            DrawRoomScript.drawRoomScript.weldefenGObj = null;
        }
    }


    /// <summary>
    /// 鍒犻櫎褰撳墠鎴?
    /// </summary>
    public void deleteGaiaRoom()
    {
        // Runs only when roomCanBeDeleted() allows it. Rendering is cleared before the engine call
        // and restored if the delete fails.
        if (current.curGaiaRoom.roomCanBeDeleted())
        {
            current.ClearAllAndRenderRoom(false);
            CommonActionResult deleteRoomResult = drawingEnginee.DeleteRoom(current.curGaiaRoom);
            if (!deleteRoomResult.IsSuccess)
            {
                current.RenderAllRoom();
            }
            else
            {
                //褰撳墠娌℃湁鎴块棿鏃?閲嶆柊鐢熸垚鍏ュ彛
                if (drawingEnginee.Result.Rooms.Count > 0)
                {
                    current.RenderAllRoom();

                }
                else
                {
                    AccurateDrawRoom.current.createEntranceDoor();
                }
                current.curGaiaRoom = null;
            }
        }
    }
    /// <summary>
    /// 鍒涘缓闂悎鐨勫:
    /// </summary>
    private void createClosingWall(Vector2 startV2, Vector2 endV2)
    {
        // Adds a line prefab under accurateDraw2DParent at startV2. Its width is set to the
        // distance to endV2 and it is turned about z by the line angle plus 180 degrees.
        GameObject closingWallGObj = NGUITools.AddChild(accurateDraw2DParent, this.LinePrefab);
        closingWallGObj.transform.localPosition = new Vector3(startV2.x, startV2.y, 0);
        float wallLength = Vector2.Distance(startV2, endV2);
        // The closing wall is drawn light grey at 0.2 alpha, and the child sprite gets the same
        // width.
        closingWallGObj.GetComponent<UITexture>().color = new Color(155f / 255f, 155f / 255f, 155f / 255f, 0.2f);
        closingWallGObj.GetComponent<UITexture>().GetComponent<UIWidget>().width = (int)(wallLength);
        float angle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(startV2, endV2);
        closingWallGObj.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, angle + 180));
        GameObject childGObj = closingWallGObj.transform.GetChild(0).gameObject;
        childGObj.GetComponent<UISprite>().GetComponentInChildren<UIWidget>().width = (int)(wallLength);
        UILabel label = childGObj.GetComponentInChildren<UILabel>();
        int len = (int)(wallLength * ShareMethods.furnitureScale);
        // The label text is cleared and the label is placed at the line's midpoint, 25 units above
        // it.
        label.text = null;
        label.transform.localPosition = new Vector3(wallLength / 2, 25, 0);
        // Each closing wall is recorded in closingGObjs so clearBiHeGObj can destroy it later.
        closingGObjs.Add(closingWallGObj);
    }

    public void clearBiHeGObj()
    {
        // Hides the three button and point groups, then destroys every object recorded in
        // closingGObjs.
        biHeBtn.SetActive(false);
        biHePoint1.SetActive(false);
        biHePoint2.SetActive(false);

        biHeBtn1.SetActive(false);
        biHePoint11.SetActive(false);
        biHePoint22.SetActive(false);

        biHeBtn3.SetActive(false);
        biHePoint2.SetActive(false);
        for (int i = closingGObjs.Count - 1; i >= 0; i--)
        {
            GameObject item = closingGObjs[i];
            Destroy(item);
        }

    }

}
