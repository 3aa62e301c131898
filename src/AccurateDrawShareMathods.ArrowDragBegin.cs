/*
 * Computes the limits for dragging a double-sided wall attachment when one of its 2D drag handles
 * is first grabbed, and records the walls around it. curDragBeginArrow reads the current
 * attachment and handle from AccurateDrawCreateGObj.current and picks the face wall, the back wall
 * or both. It turns each wall's endpoints into the shared bounds dragDoubleFaceMinV3 and
 * dragDoubleFaceMaxV3, using a neighbouring wall's point when that wall continues in line. It then
 * hands the wall to setCurDragFaceWallRelationWall or setCurDragBackWallRelationWall, which store
 * the wall, its neighbours, their 2D GameObjects and two flags for later drag steps. The remaining
 * helpers measure a wall's length from stored point data and the integer distance or angle between
 * the SanJiao prefabs.
 */
using UnityEngine;

using GaiaDrawingEnginee;
using Attachment = GaiaDrawingEnginee.Attachment;
using System;
/// <summary>
/// 3D精确绘制中 鼠标拖动位置的计算和记录
/// </summary>
public partial class AccurateDrawShareMathods : MonoBehaviour
{
    //开始拖动二维箭头
    void curDragBeginArrow()
    {
        // The flag is set before any check, so it is raised even when no double-face attachment is
        // current and nothing else runs.
        DrawRoomScript.drawRoomScript.isDragFurniture = true;
        if (AccurateDrawCreateGObj.current.curDoubleFaceAttachment != null)
        {
            Attachment.DoubleFaceAttachment attachment = AccurateDrawCreateGObj.current.curDoubleFaceAttachment;
            GaiaWall faceWall = null;
            GaiaWall backWall = null;

            //设置2个墙的引用
            if (attachment.AttachedWallFaceGUID != null && attachment.AttachedWallFaceGUID.Length > 5 && attachment.AttachedWallBackGUID != null && attachment.AttachedWallBackGUID.Length > 5)
            {
                // A wall is taken only when its GUID is non-null and longer than five characters.
                // When both GUIDs pass, both walls are used. Otherwise only the passing one is
                // used, and when neither passes the method ends after setting the flag.
                faceWall = attachment.faceWall;
                backWall = attachment.backWall;
            }
            else if (attachment.AttachedWallBackGUID != null && attachment.AttachedWallBackGUID.Length > 5)
            {
                backWall = attachment.backWall;
            }
            else if (attachment.AttachedWallFaceGUID != null && attachment.AttachedWallFaceGUID.Length > 5)
            {
                faceWall = attachment.faceWall;
            }
            if (faceWall != null)
            {
                GaiaWall faceGaiaWall = faceWall;
                GaiaWall faceGaiaLastWall = faceGaiaWall.GetLastWall();
                GaiaWall faceGaiaNexWall = faceGaiaWall.GetNextWall();

                // The handle is matched by its exact GameObject name. Any other name leaves the
                // bounds as they were, but the relation walls are still recorded below.
                if (AccurateDrawCreateGObj.current.cur2DDragObj.name == "right")
                {
                    if (attachment.Type == Attachment.AttachmentType.Window)
                    {
                        //拖动窗户也是右边移动

                        faceGaiaWall = GetGaiaWallByWallGUID(attachment.AttachedWallFaceGUID);

                        // For windows the wall is looked up again from the face GUID, and its
                        // neighbours are fetched from that result. These replace the ones taken
                        // from attachment.faceWall.
                        faceGaiaLastWall = faceGaiaWall.GetLastWall();
                        faceGaiaNexWall = faceGaiaWall.GetNextWall();

                        // When the previous wall runs in line with this one, the lower bound
                        // reaches back to that wall's start, so the window can slide across the
                        // joint.
                        if (faceGaiaWall.lastWallIsInLine())
                        {
                            dragDoubleFaceMinV3 = faceGaiaLastWall.StartingPoint.ToVector3();
                        }
                        else
                        {
                            dragDoubleFaceMinV3 = faceGaiaWall.StartingPoint.ToVector3();
                        }
                        if (faceGaiaWall.nextWallIsInLine())
                        {
                            dragDoubleFaceMaxV3 = faceGaiaNexWall.EndingPoint.ToVector3();
                        }
                        else
                        {
                            // When the next wall does not continue in line, the max bound stops
                            // at the end of this wall.
                            dragDoubleFaceMaxV3 = faceGaiaWall.EndingPoint.ToVector3();
                        }
                        // Min is moved first and Max then moves toward the already-moved Min.
                        // Example: Min (0,0,0) and Max (500,0,0) give Min (60,0,0), then Max
                        // (490,0,0). MoveTowards never overshoots, so on a span shorter than 60
                        // Min lands exactly on Max and Max then stays there.
                        dragDoubleFaceMinV3 = Vector3.MoveTowards(dragDoubleFaceMinV3, dragDoubleFaceMaxV3, 60f);

                        dragDoubleFaceMaxV3 = Vector3.MoveTowards(dragDoubleFaceMaxV3, dragDoubleFaceMinV3, 10f);
                        // The y component is replaced by z, so each bound holds (x, z, z). For
                        // example (60, 0, 250) becomes (60, 250, 250).
                        dragDoubleFaceMinV3 = new Vector3(dragDoubleFaceMinV3.x, dragDoubleFaceMinV3.z, dragDoubleFaceMinV3.z);
                        dragDoubleFaceMaxV3 = new Vector3(dragDoubleFaceMaxV3.x, dragDoubleFaceMaxV3.z, dragDoubleFaceMaxV3.z);
                    }
                    else
                    {
                        // For a non-window dragged on the right, both bounds come from starting
                        // points. Max is the next wall's start when that wall is in line,
                        // otherwise this wall's own start.
                        if (faceGaiaWall.lastWallIsInLine())
                        {
                            dragDoubleFaceMinV3 = faceGaiaLastWall.StartingPoint.ToVector3();
                        }
                        else
                        {
                            dragDoubleFaceMinV3 = faceGaiaWall.StartingPoint.ToVector3();
                        }
                        if (faceGaiaWall.nextWallIsInLine())
                        {
                            dragDoubleFaceMaxV3 = faceGaiaNexWall.StartingPoint.ToVector3();
                        }
                        else
                        {
                            dragDoubleFaceMaxV3 = faceGaiaWall.StartingPoint.ToVector3();
                        }
                        // MoveTowards with a step of 0 returns its first argument unchanged. Only
                        // Max is pulled in, by 60 toward Min.
                        dragDoubleFaceMinV3 = Vector3.MoveTowards(dragDoubleFaceMinV3, dragDoubleFaceMaxV3, 0f);

                        dragDoubleFaceMaxV3 = Vector3.MoveTowards(dragDoubleFaceMaxV3, dragDoubleFaceMinV3, 60f);
                        dragDoubleFaceMinV3 = new Vector3(dragDoubleFaceMinV3.x, dragDoubleFaceMinV3.z, dragDoubleFaceMinV3.z);
                        dragDoubleFaceMaxV3 = new Vector3(dragDoubleFaceMaxV3.x, dragDoubleFaceMaxV3.z, dragDoubleFaceMaxV3.z);
                    }

                }
                else if (AccurateDrawCreateGObj.current.cur2DDragObj.name == "left")
                {
                    if (attachment.Type == Attachment.AttachmentType.Window)
                    {
                        //拖动窗户左边移动

                        faceGaiaWall = GetGaiaWallByWallGUID(attachment.AttachedWallFaceGUID);

                        faceGaiaLastWall = faceGaiaWall.GetLastWall();
                        faceGaiaNexWall = faceGaiaWall.GetNextWall();

                        if (faceGaiaWall.lastWallIsInLine())
                        {
                            dragDoubleFaceMinV3 = faceGaiaLastWall.StartingPoint.ToVector3();
                        }
                        else
                        {
                            dragDoubleFaceMinV3 = faceGaiaWall.StartingPoint.ToVector3();
                        }
                        if (faceGaiaWall.nextWallIsInLine())
                        {
                            dragDoubleFaceMaxV3 = faceGaiaNexWall.EndingPoint.ToVector3();
                        }
                        else
                        {
                            dragDoubleFaceMaxV3 = faceGaiaWall.EndingPoint.ToVector3();
                        }
                        // This mirrors the right-hand window case with the insets swapped: Min
                        // moves 10 toward Max, then Max moves 60 toward the new Min.
                        dragDoubleFaceMinV3 = Vector3.MoveTowards(dragDoubleFaceMinV3, dragDoubleFaceMaxV3, 10f);

                        dragDoubleFaceMaxV3 = Vector3.MoveTowards(dragDoubleFaceMaxV3, dragDoubleFaceMinV3, 60f);
                        dragDoubleFaceMinV3 = new Vector3(dragDoubleFaceMinV3.x, dragDoubleFaceMinV3.z, dragDoubleFaceMinV3.z);
                        dragDoubleFaceMaxV3 = new Vector3(dragDoubleFaceMaxV3.x, dragDoubleFaceMaxV3.z, dragDoubleFaceMaxV3.z);
                    }
                    else
                    {
                        // For a non-window dragged on the left, both bounds come from ending
                        // points. Min is pulled in by 60 and Max is left where it is.
                        if (faceGaiaWall.lastWallIsInLine())
                        {
                            dragDoubleFaceMinV3 = faceGaiaLastWall.EndingPoint.ToVector3();
                        }
                        else
                        {
                            dragDoubleFaceMinV3 = faceGaiaWall.EndingPoint.ToVector3();
                        }
                        if (faceGaiaWall.nextWallIsInLine())
                        {
                            dragDoubleFaceMaxV3 = faceGaiaNexWall.EndingPoint.ToVector3();
                        }
                        else
                        {
                            dragDoubleFaceMaxV3 = faceGaiaWall.EndingPoint.ToVector3();
                        }
                        dragDoubleFaceMinV3 = Vector3.MoveTowards(dragDoubleFaceMinV3, dragDoubleFaceMaxV3, 60f);

                        dragDoubleFaceMaxV3 = Vector3.MoveTowards(dragDoubleFaceMaxV3, dragDoubleFaceMinV3, 0f);
                        dragDoubleFaceMinV3 = new Vector3(dragDoubleFaceMinV3.x, dragDoubleFaceMinV3.z, dragDoubleFaceMinV3.z);
                        dragDoubleFaceMaxV3 = new Vector3(dragDoubleFaceMaxV3.x, dragDoubleFaceMaxV3.z, dragDoubleFaceMaxV3.z);
                    }

                }

                //记录拖动的相关信息
                setCurDragFaceWallRelationWall(faceWall);
            }

            //背墙
            if (backWall != null)
            {
                // The back wall writes to the same two bound fields. When both walls exist, these
                // values overwrite the ones just computed for the face wall.
                GaiaWall backGaiaWall = backWall;
                GaiaWall backGaiaLastWall = backGaiaWall.GetLastWall();
                GaiaWall backGaiaNexWall = backGaiaWall.GetNextWall();
                // The back wall uses the opposite pattern to the non-window face wall. "right"
                // uses ending points and pulls Min in by 60, while "left" uses starting points and
                // pulls Max in by 60.
                if (AccurateDrawCreateGObj.current.cur2DDragObj.name == "right")
                {
                    if (backGaiaWall.lastWallIsInLine())
                    {
                        dragDoubleFaceMinV3 = backGaiaLastWall.EndingPoint.ToVector3();
                    }
                    else
                    {
                        dragDoubleFaceMinV3 = backGaiaWall.EndingPoint.ToVector3();
                    }
                    if (backGaiaWall.nextWallIsInLine())
                    {
                        dragDoubleFaceMaxV3 = backGaiaNexWall.EndingPoint.ToVector3();
                    }
                    else
                    {
                        dragDoubleFaceMaxV3 = backGaiaWall.EndingPoint.ToVector3();
                    }
                    dragDoubleFaceMinV3 = Vector3.MoveTowards(dragDoubleFaceMinV3, dragDoubleFaceMaxV3, 60f);

                    dragDoubleFaceMaxV3 = Vector3.MoveTowards(dragDoubleFaceMaxV3, dragDoubleFaceMinV3, 0f);
                    dragDoubleFaceMinV3 = new Vector3(dragDoubleFaceMinV3.x, dragDoubleFaceMinV3.z, dragDoubleFaceMinV3.z);
                    dragDoubleFaceMaxV3 = new Vector3(dragDoubleFaceMaxV3.x, dragDoubleFaceMaxV3.z, dragDoubleFaceMaxV3.z);
                }
                else if (AccurateDrawCreateGObj.current.cur2DDragObj.name == "left")
                {
                    if (backGaiaWall.lastWallIsInLine())
                    {
                        dragDoubleFaceMinV3 = backGaiaLastWall.StartingPoint.ToVector3();
                    }
                    else
                    {
                        dragDoubleFaceMinV3 = backGaiaWall.StartingPoint.ToVector3();
                    }
                    if (backGaiaWall.nextWallIsInLine())
                    {
                        dragDoubleFaceMaxV3 = backGaiaNexWall.StartingPoint.ToVector3();
                    }
                    else
                    {
                        dragDoubleFaceMaxV3 = backGaiaWall.StartingPoint.ToVector3();
                    }
                    dragDoubleFaceMinV3 = Vector3.MoveTowards(dragDoubleFaceMinV3, dragDoubleFaceMaxV3, 0f);

                    dragDoubleFaceMaxV3 = Vector3.MoveTowards(dragDoubleFaceMaxV3, dragDoubleFaceMinV3, 60f);
                    dragDoubleFaceMinV3 = new Vector3(dragDoubleFaceMinV3.x, dragDoubleFaceMinV3.z, dragDoubleFaceMinV3.z);
                    dragDoubleFaceMaxV3 = new Vector3(dragDoubleFaceMaxV3.x, dragDoubleFaceMaxV3.z, dragDoubleFaceMaxV3.z);
                }
                // When both walls exist this runs after the face-wall version and resets the two
                // flags. They then describe only the back wall's surroundings.
                setCurDragBackWallRelationWall(backWall);

            }
        }
    }



    /// <summary>
    /// 记录需要拖动的面墙相关的墙信息
    /// 墙上下是否有关联双面物体
    /// </summary>
    /// <param name="faceWall"></param>
    void setCurDragFaceWallRelationWall(GaiaWall faceWall)
    {
        // A null wall returns before any field is touched, so every stored wall, GameObject and
        // flag keeps its value from the previous drag.
        if (faceWall == null)
        {
            return;
        }
        ShareMethods.shareMethods.AddLogStrMessage("setCurDragFaceWallRelationWall");

        // Both flags are cleared first so that each call reports only the wall passed in.
        dragLastWallHaveDoubleFace = false;
        dragNextWallHaveDoubleFace = false;
        FaceGaiaWall = faceWall;

        faceGaiaLastWall = FaceGaiaWall.GetLastWall();
        faceGaiaNexWall = FaceGaiaWall.GetNextWall();
        if (FaceGaiaWall != null)
        {
            FaceGaiaWallGobj = get2DWallGObjByName(FaceGaiaWall.GUID);
        }
        // The neighbour GameObject fields are assigned only when that neighbour exists. Otherwise
        // they keep whatever an earlier call stored.
        if (faceGaiaLastWall != null)
        {
            faceGaiaLastWallGobj = get2DWallGObjByName(faceGaiaLastWall.GUID);
        }
        if (faceGaiaNexWall != null)
        {
            faceGaiaNexWallGobj = get2DWallGObjByName(faceGaiaNexWall.GUID);
        }

        ShareMethods.shareMethods.AddLogStrMessage("setCurDragFaceWallRelationWall 11");

        //判断是否关联有双面物体
        if (faceGaiaLastWall != null && faceGaiaLastWall.GetLastWall() != null)
        {
            // The test looks two walls away, at the previous wall of the previous wall. Either a
            // non-empty double-face list or any non-null LWinB result sets the flag.
            if (faceGaiaLastWall.GetLastWall().GetDoubleFaceAttachments().Count > 0 || faceGaiaLastWall.GetLastWall().GetLWinBDoubleFaceAttachments() != null)
            {
                dragLastWallHaveDoubleFace = true;
            }
        }
        if (faceGaiaNexWall != null && faceGaiaNexWall.GetNextWall() != null)
        {
            // This is the same two-step test on the other side: the next wall of the next wall.
            if (faceGaiaNexWall.GetNextWall().GetDoubleFaceAttachments().Count > 0 || faceGaiaNexWall.GetNextWall().GetLWinBDoubleFaceAttachments() != null)
            {
                dragNextWallHaveDoubleFace = true;
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("setCurDragFaceWallRelationWall 22");

    }

    /// <summary>
    /// 记录需要拖动的背墙相关的墙信息
    /// 墙上下是否有关联双面物体
    /// </summary>
    /// <param name="backWall"></param>
    void setCurDragBackWallRelationWall(GaiaWall backWall)
    {
        // Unlike the face-wall version the back wall itself is not checked here: a null back wall
        // throws.
        dragLastWallHaveDoubleFace = false;
        dragNextWallHaveDoubleFace = false;
        BrackGaiaWall = backWall;

        // The wall is dereferenced without a prior check, so its neighbours are read straight from
        // it.
        braceGaiaLastWall = BrackGaiaWall.GetLastWall();
        braceGaiaNexWall = BrackGaiaWall.GetNextWall();

        BrackGaiaWallGobj = get2DWallGObjByName(BrackGaiaWall.GUID);
        // As in the face-wall version, the neighbour GameObject fields are written only for
        // neighbours that exist.
        if (braceGaiaLastWall != null)
        {
            braceGaiaLastWallGobj = get2DWallGObjByName(braceGaiaLastWall.GUID);
        }
        if (braceGaiaNexWall != null)
        {
            braceGaiaNexWallGobj = get2DWallGObjByName(braceGaiaNexWall.GUID);
        }



        //关联在墙上下侧的物体
        if (braceGaiaLastWall != null && braceGaiaLastWall.GetLastWall() != null && (braceGaiaLastWall.GetLastWall().GetDoubleFaceAttachments().Count > 0 || braceGaiaLastWall.GetLastWall().GetLWinBDoubleFaceAttachments() != null))
        {
            // The short-circuiting && stops before GetLastWall is called on a missing neighbour.
            // The attachment test is the same two-walls-away rule as for the face wall.
            dragLastWallHaveDoubleFace = true;
        }
        if (braceGaiaNexWall != null && braceGaiaNexWall.GetNextWall() != null && (braceGaiaNexWall.GetNextWall().GetDoubleFaceAttachments().Count > 0 || braceGaiaNexWall.GetNextWall().GetLWinBDoubleFaceAttachments() != null))
        {
            dragNextWallHaveDoubleFace = true;
        }
    }

    //获取墙的长度
    float getwallLength(GaiaWall gaiawalls)
    {
        // The length stays 0 when either endpoint cannot be found in the wall data.
        float wallength = 0;
        RoomPointDto wallBeginPointDto = null, wallEndPointDto = null;
        // The wall is found by its GUID in the stored room data rather than measured from the
        // GaiaWall object itself.
        RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(gaiawalls.GUID);
        ShareMethods.GetWallBeginAndEndPoint(wallDto, out wallBeginPointDto, out wallEndPointDto);
        if (wallBeginPointDto != null && wallEndPointDto != null)
        {
            // Only the x and y of the point data are used, cast to float. Example: points (0,0)
            // and (300,400) give a length of 500.
            Vector2 beginV2 = new Vector2((float)wallBeginPointDto.x, (float)wallBeginPointDto.y);
            Vector2 endV2 = new Vector2((float)wallEndPointDto.x, (float)wallEndPointDto.y);
            wallength = Vector2.Distance(beginV2, endV2);
        }
        return wallength;
    }




    //获取左右都有的情况下 两个三角之间的距离
    int GetLeftAndRightSanJiaoMargin()
    {
        // Local positions are compared, so the result is measured in the prefabs' local space, not
        // world space.
        Vector3 leftPosV3 = AccurateDrawCreateGObj.current.LeftSanJiaoPrefab.transform.localPosition;
        Vector3 rightPosV3 = AccurateDrawCreateGObj.current.RightSanJiaoPrefab.transform.localPosition;

        float margin = Vector3.Distance(rightPosV3, leftPosV3);
        // The cast to int truncates toward zero, so a distance of 59.9 is returned as 59.
        return (int)margin;
    }

    /// <summary>
    /// The angle of the line from the left prefab to the right prefab comes from
    /// shareMathD.anglefromLine, and the int cast truncates it toward zero.
    /// </summary>
    int GetLeftAndRightSanJiaoAngle()
    {
        Vector3 leftPosV3 = AccurateDrawCreateGObj.current.LeftSanJiaoPrefab.transform.localPosition;
        Vector3 rightPosV3 = AccurateDrawCreateGObj.current.RightSanJiaoPrefab.transform.localPosition;

        float angle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(leftPosV3, rightPosV3);
        return (int)angle;
    }

    /// <summary>
    /// This returns the truncated distance between the local positions of RighLwintSanJiaoPrefab
    /// and RightSanJiaoPrefab.
    /// </summary>
    int GetRighLwinAndRightSanJiaoMargin()
    {
        Vector3 rightPosV3 = AccurateDrawCreateGObj.current.RightSanJiaoPrefab.transform.localPosition;
        Vector3 righLwintPosV3 = AccurateDrawCreateGObj.current.RighLwintSanJiaoPrefab.transform.localPosition;

        float margin = Vector3.Distance(righLwintPosV3, rightPosV3);
        return (int)margin;
    }
    /// <summary>
    /// Despite "Right" in the name, this measures LeftLwinSanJiaoPrefab against LeftSanJiaoPrefab
    /// and truncates the distance to an int.
    /// </summary>
    int GetLeftLwinAndRightSanJiaoMargin()
    {
        Vector3 leftPosV3 = AccurateDrawCreateGObj.current.LeftSanJiaoPrefab.transform.localPosition;
        Vector3 leftLwinPosV3 = AccurateDrawCreateGObj.current.LeftLwinSanJiaoPrefab.transform.localPosition;

        float margin = Vector3.Distance(leftLwinPosV3, leftPosV3);
        return (int)margin;
    }
}
