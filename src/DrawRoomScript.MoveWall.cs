/*
 * Handles dragging walls and wall end points in a floor plan: it records where custom images sit
 * on the walls a drag will affect, and it shifts or places a wall's two end points. It also snaps
 * a moved wall onto a close wall of another room, merges overlapping walls that lie on one line,
 * and repositions custom images once the drag ends. MoveWallBegin or MovePointBegin fills
 * customImageDic with one distance per custom image GUID; ChangeWallCustomImageScale, run at the
 * end of MoveWallEnd, reads those distances back to place each image on the resized mesh.
 * MoveWall_New and MoveWall_Athena write the new coordinates into the RoomPointDto data and move
 * the point objects, then hand DrawHouseImage.current.ReloadAllWall the list of walls whose points
 * changed. DeleteOverlapWall marks merged walls and their products deleted, saves their old
 * finishes per room through SetOldTextDic into oldWallTex and oldWallTexkeyStr, and adds
 * replacement walls built from the four end points.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using LantaviaUnityShare;

public partial class DrawRoomScript : MonoBehaviour
{
    #region 开始拉墙皮时 拖动墙皮


    /// <summary>
    /// Captures, before a wall drag, how far each live custom image on that wall sits from its wall
    /// mesh's lower bound. An image qualifies when its WallGUID appears inside the dragged object's
    /// name. The distance is measured in the x-z plane and stored under the image GUID for
    /// ChangeWallCustomImageScale to reuse after the move. Dictionary.Add throws if two qualifying
    /// images share a gUID.
    /// </summary>
    public void MoveWallBegin(GameObject curMoverWallGObj)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MoveWallBegin start ");

        // Cleared first because ChangeWallCustomImageScale repositions every image whose GUID is
        // still a key; a leftover entry would move an image by an offset measured before an
        // earlier drag.
        customImageDic.Clear();

        foreach (HouseUsedCustomImage hUCusImg in ShareMethods.currentProgramData.HouseUsedCustomImage)
        {
            if (hUCusImg.State == (int)StateType.Delete) continue;
            // This is a substring test on the object name, not equality, so any wall object whose
            // name contains the image's WallGUID matches.
            if (curMoverWallGObj.name.Contains(hUCusImg.WallGUID))
            {
                GameObject bgImageObj = CHouse3D_DragObject.current.returnWallChildObj(hUCusImg.WallGUID, hUCusImg.WallMeshName);
                if (bgImageObj != null)
                {
                    // Only the x and z of the mesh bounds minimum are used; they pair with the
                    // first and third parts of the stored coordinate below.
                    Vector2 imageMeshMinPoint = new Vector2(bgImageObj.GetComponent<MeshFilter>().mesh.bounds.min.x, bgImageObj.GetComponent<MeshFilter>().mesh.bounds.min.z);
                    // coordinate holds three floats joined by underscores, so "30_50_40" splits
                    // into x 30, y 50, z 40; float.Parse throws on a malformed part, and fewer
                    // than three parts throws an index error.
                    string[] imageMinPoint = hUCusImg.coordinate.Split('_');
                    float x = float.Parse(imageMinPoint[0]);
                    float y = float.Parse(imageMinPoint[1]);
                    float z = float.Parse(imageMinPoint[2]);
                    // Example: a mesh minimum of (0, 0) and a coordinate of "30_50_40" give the
                    // distance from (0, 0) to (30, 40), which is 50; the middle value plays no
                    // part.
                    float dis = Vector2.Distance(imageMeshMinPoint, new Vector2(x, z));
                    customImageDic.Add(hUCusImg.gUID, dis);
                }
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MoveWallBegin end ");
    }

    /// <summary>
    /// Does the same capture as MoveWallBegin, but for every wall that begins or ends at the
    /// dragged point, because moving one point resizes all of those walls and moves the images on
    /// them.
    /// </summary>
    public void MovePointBegin(GameObject curMoverPointGObj)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MovePointBegin start ");
        // Returning here happens before the Clear, so a null point leaves the previous drag's
        // entries in customImageDic.
        if (curMoverPointGObj == null)
        {
            return;
        }
        customImageDic.Clear();

        // The point object's name is used as the point GUID to look up its data.
        RoomPointDto pointD = ShareMethods.GetPointDataByGUID(curMoverPointGObj.name);
        List<RoomWallDto> beginWallList = null, endWallList = null;
        ShareMethods.GetWallsByPoint(pointD, out beginWallList, out endWallList);
        // If the point is unknown or either wall list is missing, the method stops, and the
        // dictionary has already been cleared.
        if (pointD == null || beginWallList == null || endWallList == null)
        {
            return;
        }
        // Walls that begin at the point and walls that end at it are merged into one list so that
        // a single loop covers both sides of the point.
        List<RoomWallDto> normalWallList = new List<RoomWallDto>();
        normalWallList.AddRange(beginWallList);
        normalWallList.AddRange(endWallList);

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MovePointBegin 1 ");

        foreach (RoomWallDto wallD in normalWallList)
        {
            foreach (HouseUsedCustomImage hUCusImg in ShareMethods.currentProgramData.HouseUsedCustomImage)
            {
                if (hUCusImg.State == (int)StateType.Delete) continue;
                // Here the wall's own gUID is the string searched for the image's WallGUID,
                // whereas MoveWallBegin searches the object name.
                if (wallD.gUID.Contains(hUCusImg.WallGUID))
                {
                    GameObject bgImageObj = CHouse3D_DragObject.current.returnWallChildObj(hUCusImg.WallGUID, hUCusImg.WallMeshName);
                    if (bgImageObj == null) continue;
                    Vector2 imageMeshMinPoint = new Vector2(bgImageObj.GetComponent<MeshFilter>().mesh.bounds.min.x, bgImageObj.GetComponent<MeshFilter>().mesh.bounds.min.z);
                    string[] imageMinPoint = hUCusImg.coordinate.Split('_');
                    float x = float.Parse(imageMinPoint[0]);
                    float y = float.Parse(imageMinPoint[1]);
                    float z = float.Parse(imageMinPoint[2]);
                    float dis = Vector2.Distance(imageMeshMinPoint, new Vector2(x, z));
                    customImageDic.Add(hUCusImg.gUID, dis);
                }
            }
        }


        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MovePointBegin end ");
    }

    /// <summary>
    /// Saves the finishes on each side of a wall before a merge deletes it, keyed by the GUID of
    /// the room that GetWallMeshInRoom finds for that side's mesh. Side A's fields are stored under
    /// the room for child WallMesh_A, and side B's under the room for WallMesh_B. Each entry maps
    /// six fixed keys to strings. oldWallTexkeyStr holds the same keys as oldWallTex and is checked
    /// first, so the first wall saved for a room is kept, later walls for that room are ignored,
    /// and Add never sees a duplicate key.
    /// </summary>
    private void SetOldTextDic(RoomWallDto wall)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetOldTextDic start ");

        GameObject wallFatherObj = ShareMethods.getWallObjectByGUID(wall.gUID);
        GameObject wallA = ShareMethods.GetSubGameObjectBySubName(wallFatherObj, "WallMesh_A");
        GameObject wallB = ShareMethods.GetSubGameObjectBySubName(wallFatherObj, "WallMesh_B");

        RoomDto roomA = ShareMethods.GetWallMeshInRoom(wall, wallA);
        RoomDto roomB = ShareMethods.GetWallMeshInRoom(wall, wallB);

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetOldTextDic 1 ");

        // The length test rejects room GUIDs of five characters or fewer, including empty ones, so
        // that side records nothing.
        if (roomA != null && roomA.gUID.Length > 5 && !oldWallTexkeyStr.Contains(roomA.gUID))
        {
            Dictionary<string, string> oldTextDic = new Dictionary<string, string>();
            oldTextDic.Add("WallmeshTextureID", wall.WallmeshATextureID);
            oldTextDic.Add("Wallmeshcolor", wall.WallmeshAcolor);
            oldTextDic.Add("WallMeshTiJiaoXianID", wall.WallMeshATiJiaoXianID);
            // Concatenating with string.Empty turns the height into its string form, whatever its
            // type, so that it fits the string dictionary.
            oldTextDic.Add("WallMeshTiJiaoXianHeight", wall.WallMeshATiJiaoXianHeight + string.Empty);
            oldTextDic.Add("WallMeshDingXianID", wall.WallMeshADingXianID);
            oldTextDic.Add("WallMeshDingXianHeight", wall.WallMeshADingXianHeight + string.Empty);
            oldWallTex.Add(roomA.gUID, oldTextDic);
            oldWallTexkeyStr.Add(roomA.gUID);
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetOldTextDic 2 ");

        // Side B is checked independently, so a wall with the same room on both sides stores only
        // side A's finishes for it.
        if (roomB != null && roomB.gUID.Length > 5 && !oldWallTexkeyStr.Contains(roomB.gUID))
        {
            Dictionary<string, string> oldTextDic = new Dictionary<string, string>();
            oldTextDic.Add("WallmeshTextureID", wall.WallmeshBTextureID);
            oldTextDic.Add("Wallmeshcolor", wall.WallmeshBcolor);
            oldTextDic.Add("WallMeshTiJiaoXianID", wall.WallMeshBTiJiaoXianID);
            oldTextDic.Add("WallMeshTiJiaoXianHeight", wall.WallMeshBTiJiaoXianHeight + string.Empty);
            oldTextDic.Add("WallMeshDingXianID", wall.WallMeshBDingXianID);
            oldTextDic.Add("WallMeshDingXianHeight", wall.WallMeshBDingXianHeight + string.Empty);

            oldWallTex.Add(roomB.gUID, oldTextDic);
            oldWallTexkeyStr.Add(roomB.gUID);
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetOldTextDic end ");
    }

    /// <summary>
    /// Places the wall's begin point at startV2 and its end point at endV2 directly, without the
    /// clearance check MoveWall_New applies. It then moves both point objects, refreshes doors and
    /// windows, updates the selection state and reloads. Only the moved wall goes into
    /// changePointWallList, so the neighbouring walls that share these points are not passed to
    /// ReloadAllWall.
    /// </summary>
    public void MoveWall_Athena(GameObject curMoverWallGObj, Vector2 startV2, Vector2 endV2)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MoveWall_Athena start ");

        // This runs before the null check, so the follow-mouse object and line are removed even
        // when nothing is moved.
        RemoveFollowMouseGObjAndLine();
        if (curMoverWallGObj == null)
        {
            return;
        }
        // Wall objects are named by their wall GUID, which is how the wall data is found.
        RoomWallDto curMoveWallData = ShareMethods.GetWallDataByGUID(curMoverWallGObj.name);
        List<RoomWallDto> changePointWallList = new List<RoomWallDto>();
        if (curMoveWallData != null)
        {
            RoomPointDto roomPointDtoA = null, roomPointDtoB = null;
            ShareMethods.GetWallBeginAndEndPoint(curMoveWallData, out roomPointDtoA, out roomPointDtoB);
            if (roomPointDtoA != null && roomPointDtoB != null)
            {
                changePointWallList.Add(curMoveWallData);

                // The coordinates are written onto the point objects returned by
                // GetWallBeginAndEndPoint before the scene objects are moved to match them.
                roomPointDtoA.x = startV2.x;
                roomPointDtoA.y = startV2.y;
                roomPointDtoB.x = endV2.x;
                roomPointDtoB.y = endV2.y;


                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MoveWall_New 6 ");

                GameObject pointAObj = ShareMethods.GetPointGObj(roomPointDtoA);
                if (pointAObj != null)
                {
                    pointAObj.transform.localPosition = new Vector3((float)roomPointDtoA.x, (float)roomPointDtoA.y, -15f);
                }
                GameObject pointBObj = ShareMethods.GetPointGObj(roomPointDtoB);
                if (pointBObj != null)
                {
                    pointBObj.transform.localPosition = new Vector3((float)roomPointDtoB.x, (float)roomPointDtoB.y, -15f);
                }

                // Doors and windows on the wall are refreshed once before the reload and again for
                // each listed wall after it.
                ShareMethods.RefreshDoorAndWinLocationTo2D(curMoveWallData);
                ChooseWallSetState(curMoverWallGObj);
                DrawHouseImage.current.ReloadAllWall(false, false, changePointWallList);
                foreach (RoomWallDto item in changePointWallList)
                {
                    ShareMethods.RefreshDoorAndWinLocationTo2D(item);
                }
            }
        }
    }

    /// <summary>
    /// 拖拽状态，保存墙体,点数据
    /// 拖拽某墙改变墙的两个点 2015-3-11 14  
    /// </summary>
    public void MoveWall_New(GameObject curMoverWallGObj, Vector3 moveDistance)
    {
        // Moves both end points of the wall by moveDistance, but only if neither new end would
        // come within leastMargin of the far end of another wall joined at that end. If the move
        // is refused, the points stay where they are, but the snap, refresh and reload steps below
        // still run.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MoveWall_New start ");

        RemoveFollowMouseGObjAndLine();
        if (curMoverWallGObj == null)
        {
            return;
        }
        RoomWallDto curMoveWallData = ShareMethods.GetWallDataByGUID(curMoverWallGObj.name);
        List<RoomWallDto> changePointWallList = new List<RoomWallDto>();
        if (curMoveWallData != null)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MoveWall_New 1 ");
            RoomPointDto roomPointDtoA = null, roomPointDtoB = null;
            ShareMethods.GetWallBeginAndEndPoint(curMoveWallData, out roomPointDtoA, out roomPointDtoB);

            if (roomPointDtoA != null && roomPointDtoB != null)
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MoveWall_New 2 ");

                bool canMove = true;

                // Example: point A at (100, 0) moved by (15, 0) lands at (115, 0); a wall joined
                // at A whose far end is at (130, 0) is then 15 away, which is not more than 20, so
                // the whole move is refused.
                float leastMargin = 20f;
                float currentX = (float)roomPointDtoA.x + moveDistance.x;
                float currentY = (float)roomPointDtoA.y + moveDistance.y;
                List<RoomWallDto> wallDtoListA1 = null, wallDtoListA2 = null;

                // The code reads far ends from EndPointGUID for the first list and from
                // BeginPointGUID for the second, treating them as walls that begin and end at this
                // point respectively.
                ShareMethods.GetWallsByPoint(roomPointDtoA, out wallDtoListA1, out wallDtoListA2);

                // Every wall touching end A is collected before the check, so all of them are
                // reloaded even when the move is refused.
                changePointWallList.AddRange(wallDtoListA1);
                changePointWallList.AddRange(wallDtoListA2);

                foreach (RoomWallDto wallDtoA1 in wallDtoListA1)
                {
                    // The moved wall itself is skipped because its far end is the other end point,
                    // which moves by the same amount.
                    if (wallDtoA1.gUID == curMoverWallGObj.name) continue;
                    // Walls with no scene object are left out of the clearance check.
                    if (ShareMethods.GetWallGObj(wallDtoA1) == null) continue;
                    RoomPointDto opossitePoint = ShareMethods.GetPointDataByGUID(wallDtoA1.EndPointGUID);
                    float distance = Vector2.Distance(new Vector2(currentX, currentY), new Vector2((float)opossitePoint.x, (float)opossitePoint.y));
                    if (Mathf.Abs(distance) <= leastMargin)
                    {
                        canMove = false;
                        break;
                    }
                }

                if (canMove)
                {
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MoveWall_New 3 ");
                    foreach (RoomWallDto wallDtoA2 in wallDtoListA2)
                    {
                        if (wallDtoA2.gUID == curMoverWallGObj.name) continue;
                        if (ShareMethods.GetWallGObj(wallDtoA2) == null) continue;
                        RoomPointDto opossitePoint = ShareMethods.GetPointDataByGUID(wallDtoA2.BeginPointGUID);
                        float distance = Vector2.Distance(new Vector2(currentX, currentY), new Vector2((float)opossitePoint.x, (float)opossitePoint.y));
                        if (Mathf.Abs(distance) <= leastMargin)
                        {
                            canMove = false;
                            break;
                        }
                    }
                }


                if (canMove)
                {
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MoveWall_New 4 ");
                    // End B gets the same two checks against its own joined walls; the list
                    // variables are reused, and its walls are appended to changePointWallList only
                    // when end A has passed.
                    float currentXB = (float)roomPointDtoB.x + moveDistance.x;
                    float currentYB = (float)roomPointDtoB.y + moveDistance.y;
                    wallDtoListA1 = null; wallDtoListA2 = null;

                    ShareMethods.GetWallsByPoint(roomPointDtoB, out wallDtoListA1, out wallDtoListA2);

                    changePointWallList.AddRange(wallDtoListA1);
                    changePointWallList.AddRange(wallDtoListA2);

                    foreach (RoomWallDto wallDtoA1 in wallDtoListA1)
                    {
                        if (wallDtoA1.gUID == curMoverWallGObj.name) continue;
                        if (ShareMethods.GetWallGObj(wallDtoA1) == null) continue;
                        RoomPointDto opossitePoint = ShareMethods.GetPointDataByGUID(wallDtoA1.EndPointGUID);
                        float distance = Vector2.Distance(new Vector2(currentXB, currentYB), new Vector2((float)opossitePoint.x, (float)opossitePoint.y));
                        if (Mathf.Abs(distance) <= leastMargin)
                        {
                            canMove = false;
                            break;
                        }
                    }
                    if (canMove)
                    {
                        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MoveWall_New 5 ");
                        foreach (RoomWallDto wallDtoA2 in wallDtoListA2)
                        {
                            if (wallDtoA2.gUID == curMoverWallGObj.name) continue;
                            if (ShareMethods.GetWallGObj(wallDtoA2) == null) continue;
                            RoomPointDto opossitePoint = ShareMethods.GetPointDataByGUID(wallDtoA2.BeginPointGUID);
                            float distance = Vector2.Distance(new Vector2(currentXB, currentYB), new Vector2((float)opossitePoint.x, (float)opossitePoint.y));
                            if (Mathf.Abs(distance) <= leastMargin)
                            {
                                canMove = false;
                                break;
                            }
                        }
                    }

                }

                if (canMove)
                {
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MoveWall_New 6 ");

                    // Both ends move by the same vector, so the wall keeps its length and
                    // direction and only its position changes.
                    GameObject pointAObj = ShareMethods.GetPointGObj(roomPointDtoA);
                    roomPointDtoA.x += moveDistance.x;
                    roomPointDtoA.y += moveDistance.y;

                    if (pointAObj != null)
                    {
                        pointAObj.transform.localPosition = new Vector3((float)roomPointDtoA.x, (float)roomPointDtoA.y, -15f);
                    }
                    GameObject pointBObj = ShareMethods.GetPointGObj(roomPointDtoB);
                    roomPointDtoB.x += moveDistance.x;
                    roomPointDtoB.y += moveDistance.y;

                    if (pointBObj != null)
                    {
                        pointBObj.transform.localPosition = new Vector3((float)roomPointDtoB.x, (float)roomPointDtoB.y, -15f);
                    }
                }

                // Snapping runs after the move and may replace the new coordinates with those of a
                // close wall; it uses followMouseGObj's position to decide which nearby wall
                // counts.
                CheckWallOverlap(curMoverWallGObj);

                ShareMethods.RefreshDoorAndWinLocationTo2D(curMoveWallData);

                ChooseWallSetState(curMoverWallGObj);

                // ReloadAllWall receives every wall that touches either end, so the neighbouring
                // walls are rebuilt against the moved points.
                DrawHouseImage.current.ReloadAllWall(false, false, changePointWallList);
                foreach (RoomWallDto item in changePointWallList)
                {
                    ShareMethods.RefreshDoorAndWinLocationTo2D(item);
                }
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MoveWall_New end ");
    }

    /// <summary>
    /// 拖拽墙的时候 是否位置和其他墙重复
    /// </summary>
    /// <param name="curMoverWallGObj"></param>
    public void DeleteOverlapWall(GameObject curMoverWallGObj)
    {
        // Merges the moved wall with any other live wall that lies on the same vertical or
        // horizontal line and whose span overlaps it. Both walls are marked deleted and hidden,
        // and replacement walls made by OverlapPointSortCreateWall from the four end points are
        // added to WallList after duplicates are removed. Products on the moved wall are gathered
        // first but deleted only if a merge happens; if nothing overlaps, no data changes.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DeleteOverlapWall start ");

        RoomWallDto curMoveWallData = ShareMethods.GetWallDataByGUID(curMoverWallGObj.name);
        List<RoomProductDto> allDeleteList = new List<RoomProductDto>();
        foreach (RoomProductDto pDto in ShareMethods.currentProgramData.RoomProductDtoList)
        {
            if (pDto.DeleteStatus == (int)StateType.Delete) continue;
            if (pDto.wallGUID != null && pDto.wallGUID == curMoverWallGObj.name)
            {
                allDeleteList.Add(pDto);
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DeleteOverlapWall 1 ");
        List<RoomWallDto> addWallList = new List<RoomWallDto>();
        RoomPointDto curBeginPoint = null, curEndPoint = null;
        ShareMethods.GetWallBeginAndEndPoint(curMoveWallData, out curBeginPoint, out curEndPoint);

        if (curBeginPoint != null)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DeleteOverlapWall 2 ");

            bool canOverLap = false;

            foreach (RoomWallDto wallD in ShareMethods.currentProgramData.WallList)
            {
                // The moved wall is skipped. Walls marked deleted earlier in this same loop are
                // skipped too, because DeleteStatus is set inside the loop.
                if (wallD.DeleteStatus == (int)StateType.Delete || wallD.gUID == curMoveWallData.gUID)
                {
                    continue;  // 跳过要删除的
                }
                RoomPointDto pointA = null, pointB = null;
                ShareMethods.GetWallBeginAndEndPoint(wallD, out pointA, out pointB);

                if (pointA != null)
                {
                    int areOverlap = (int)PointOrderType.Order_NULL;
                    // Vertical case: begin x values and end x values must each agree within
                    // overlapDifference; then the walls overlap if any end of either lies strictly
                    // inside the other's y span. Example: the current wall runs y 0 to 100 and the
                    // other runs y 50 to 200 at the same x; 50 lies between 0 and 100, so they
                    // match. Walls that only touch at y 100 do not, because every comparison is
                    // strict.
                    if (Mathf.Abs((float)(curBeginPoint.x - pointA.x)) < overlapDifference && Mathf.Abs((float)(curEndPoint.x - pointB.x)) < overlapDifference)
                    {
                        if ((curBeginPoint.y > pointA.y && curBeginPoint.y < pointB.y)
                            || (curBeginPoint.y < pointA.y && curBeginPoint.y > pointB.y)
                            || (curEndPoint.y > pointA.y && curEndPoint.y < pointB.y)
                            || (curEndPoint.y < pointA.y && curEndPoint.y > pointB.y)
                            || (pointA.y > curBeginPoint.y && pointA.y < curEndPoint.y)
                            || (pointA.y < curBeginPoint.y && pointA.y > curEndPoint.y)
                            || (pointB.y > curBeginPoint.y && pointB.y < curEndPoint.y)
                            || (pointB.y < curBeginPoint.y && pointB.y > curEndPoint.y))
                        {
                            areOverlap = (int)PointOrderType.Order_x;
                        }

                    }
                    // The horizontal case mirrors the vertical one with y and x swapped; if both
                    // cases match, Order_y is kept because it is assigned last.
                    if (Mathf.Abs((float)(curBeginPoint.y - pointA.y)) < overlapDifference && Mathf.Abs((float)(curEndPoint.y - pointB.y)) < overlapDifference)
                    {
                        if ((curBeginPoint.x > pointA.x && curBeginPoint.x < pointB.x)
                            || (curBeginPoint.x < pointA.x && curBeginPoint.x > pointB.x)
                            || (curEndPoint.x > pointA.x && curEndPoint.x < pointB.x)
                            || (curEndPoint.x < pointA.x && curEndPoint.x > pointB.x)
                            || (pointA.x > curBeginPoint.x && pointA.x < curEndPoint.x)
                            || (pointA.x < curBeginPoint.x && pointA.x > curEndPoint.x)
                            || (pointB.x > curBeginPoint.x && pointB.x < curEndPoint.x)
                            || (pointB.x < curBeginPoint.x && pointB.x > curEndPoint.x))
                        {
                            areOverlap = (int)PointOrderType.Order_y;
                        }
                    }
                    if (areOverlap != (int)PointOrderType.Order_NULL)
                    {
                        // Products attached to the absorbed wall join those of the moved wall for
                        // deletion after the merge.
                        foreach (RoomProductDto pDto in ShareMethods.currentProgramData.RoomProductDtoList)
                        {
                            if (pDto.DeleteStatus == (int)StateType.Delete)
                            {
                                continue;
                            }
                            if (pDto.wallGUID != null && pDto.wallGUID == wallD.gUID)
                            {
                                allDeleteList.Add(pDto);
                            }
                        }
                        canOverLap = true;
                        // The absorbed wall's finishes are saved before it is marked deleted,
                        // while its data still describes both sides.
                        SetOldTextDic(wallD);       //老的贴图

                        GameObject wObj = ShareMethods.GetWallGObj(wallD);
                        if (wObj != null)
                        {
                            wObj.SetActive(false);
                        }
                        wallD.DeleteStatus = (int)StateType.Delete;

                        // The moved wall is marked deleted at each match; with several overlapping
                        // walls, each one adds its own replacement set built from the same
                        // unchanged current end points.
                        wObj = ShareMethods.GetWallGObj(curMoveWallData);
                        if (wObj != null)
                        {
                            wObj.SetActive(false);
                        }
                        curMoveWallData.DeleteStatus = (int)StateType.Delete;

                        List<RoomPointDto> allBePointList = new List<RoomPointDto>();
                        allBePointList.Add(curBeginPoint);
                        allBePointList.Add(curEndPoint);
                        allBePointList.Add(pointA);
                        allBePointList.Add(pointB);

                        // The four points are passed in the fixed order current begin, current
                        // end, other begin, other end, together with the orientation found above.
                        addWallList.AddRange(DrawHouseImage.current.OverlapPointSortCreateWall(allBePointList, areOverlap));
                    }


                }
            }


            if (canOverLap)
            {
                // Replacement sets from several matches can repeat a wall; a candidate is dropped
                // when its two point GUIDs equal those of a wall already kept, in either order.
                // For example, after A→B is kept, B→A is dropped.
                List<RoomWallDto> trueAddWallList = new List<RoomWallDto>();
                foreach (RoomWallDto currentWD in addWallList)
                {
                    int sameTimes = 0;
                    foreach (RoomWallDto aWD in trueAddWallList)
                    {
                        if ((currentWD.BeginPointGUID == aWD.BeginPointGUID && currentWD.EndPointGUID == aWD.EndPointGUID)
                            || (currentWD.BeginPointGUID == aWD.EndPointGUID && currentWD.EndPointGUID == aWD.BeginPointGUID))
                        {
                            sameTimes++;
                        }
                    }

                    if (sameTimes == 0) trueAddWallList.Add(currentWD);
                }

                ShareMethods.currentProgramData.WallList.AddRange(trueAddWallList);




                // The deleted moved wall is passed alongside the new walls, so ReloadAllWall is
                // given both the removed wall and its replacements.
                List<RoomWallDto> changePointWallList = new List<RoomWallDto>();
                changePointWallList.Add(curMoveWallData);
                changePointWallList.AddRange(trueAddWallList);
                DrawHouseImage.current.ReloadAllWall(true, true, changePointWallList);


                // 2015-08-05 合并墙壁时，相关的门窗产品需要删掉

                foreach (RoomProductDto pDto in allDeleteList)
                {
                    // The product object is found by the product GUID; each gathered product is
                    // marked deleted even when no scene object exists for it.
                    GameObject pObj = ShareMethods.GetProduct3DGObj(pDto.gUID);

                    pDto.DeleteStatus = (int)StateType.Delete;
                    if (pObj != null)
                        pObj.SetActive(false);
                }
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DeleteOverlapWall end ");
    }

    /// <summary>
    /// 拖拽墙时 如果靠近其他房间的墙 则对齐到该墙
    /// </summary>
    /// <param name="curMoverWallGObj"></param>
    private void CheckWallOverlap(GameObject curMoverWallGObj)
    {
        // Snaps the dragged wall onto a nearly coincident wall that belongs to none of the rooms
        // containing it. The x values are copied when both ends are within alignMargin of the
        // other wall's x values and the mouse is within four margins (80) in y of the point
        // GetVerticalIntersectionPoint returns on that wall; y values are copied in the same way.
        // Only the point data and point objects change here; the caller does the reloading.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CheckWallOverlap start ");

        bool hasAligned = false;
        // The mouse position is converted into the local space of GlobalObject.points so it can be
        // compared with point coordinates.
        Vector3 mouseLocalPoint = GlobalObject.points.transform.InverseTransformPoint(followMouseGObj.transform.position);
        RoomWallDto curWallData = ShareMethods.GetWallDataByGUID(curMoverWallGObj.name);
        RoomPointDto curBeginPoint = null, curEndPoint = null;
        ShareMethods.GetWallBeginAndEndPoint(curWallData, out curBeginPoint, out curEndPoint);

        if (curBeginPoint != null)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CheckWallOverlap 1 ");

            // Walls of the dragged wall's own rooms are gathered so they can be excluded, which
            // stops the wall snapping to walls of the same room.
            List<string> sameRoomWallGUIDList = new List<string>();
            foreach (RoomDto roomD in ShareMethods.currentProgramData.RoomList)
            {
                if (roomD == null || roomD.DeleteStatus == (int)StateType.Delete) continue;
                if (roomD.WallGUIDList != null && roomD.WallGUIDList.Contains(curMoverWallGObj.name))
                {
                    foreach (string wallGUID in roomD.WallGUIDList)
                    {
                        if (!sameRoomWallGUIDList.Contains(wallGUID) && wallGUID != curMoverWallGObj.name)
                        {
                            sameRoomWallGUIDList.Add(wallGUID);
                        }
                    }
                }
            }

            int alignMargin = 20;     //对齐余量
            foreach (RoomWallDto wallD in ShareMethods.currentProgramData.WallList)
            {
                if (wallD == null || wallD.DeleteStatus == (int)StateType.Delete || wallD.gUID == curWallData.gUID || sameRoomWallGUIDList.Contains(wallD.gUID))
                {
                    continue;
                }
                RoomPointDto pointA = null, pointB = null;
                ShareMethods.GetWallBeginAndEndPoint(wallD, out pointA, out pointB);
                if (pointA == null || pointB == null) continue;

                bool isOnSegment = false;
                // The returned point is compared with the mouse position so that snapping happens
                // only near where the pointer is.
                Vector2 verticalPoint = shareMathD.GetVerticalIntersectionPoint(new Vector2((float)pointA.x, (float)pointA.y), new Vector2((float)pointB.x, (float)pointB.y), (Vector2)mouseLocalPoint, out isOnSegment);

                // Example: begin x 103 against 100 and end x 98 against 100 are both within 20; if
                // the returned point's y is within 80 of the mouse, both ends take x 100. A later
                // matching wall in the loop can overwrite an earlier snap.
                if (Mathf.Abs((float)(curBeginPoint.x - pointA.x)) < alignMargin && Mathf.Abs((float)(curEndPoint.x - pointB.x)) < alignMargin && Mathf.Abs(verticalPoint.y - mouseLocalPoint.y) < alignMargin * 4)
                {
                    hasAligned = true;
                    // Each end takes its own partner's coordinate, so the moved wall lines up
                    // with the other wall.
                    curBeginPoint.x = (float)pointA.x;
                    curEndPoint.x = (float)pointB.x;
                }
                if (Mathf.Abs((float)(curBeginPoint.y - pointA.y)) < alignMargin && Mathf.Abs((float)(curEndPoint.y - pointB.y)) < alignMargin && Mathf.Abs(verticalPoint.x - mouseLocalPoint.x) < alignMargin * 4)
                {
                    hasAligned = true;
                    curBeginPoint.y = (float)pointA.y;
                    curEndPoint.y = (float)pointB.y;
                }
            }

            // The point objects are moved only when some wall matched, so they follow the snapped
            // data.
            if (hasAligned)
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CheckWallOverlap 2 ");
                if (curBeginPoint != null)
                {
                    GameObject beginPointObj = ShareMethods.GetPointGObj(curBeginPoint);
                    if (beginPointObj != null)
                    {
                        beginPointObj.transform.localPosition = new Vector3((float)curBeginPoint.x, (float)curBeginPoint.y, -15f);
                    }
                }
                if (curEndPoint != null)
                {
                    GameObject endPointObj = ShareMethods.GetPointGObj(curEndPoint);
                    if (endPointObj != null)
                    {
                        endPointObj.transform.localPosition = new Vector3((float)curEndPoint.x, (float)curEndPoint.y, -15f);
                    }
                }
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CheckWallOverlap end ");
    }

    #endregion


    /// <summary>
    /// 拉墙并确认当前点 ，坐标等信息//保存墙体点数据
    /// </summary>
    public void MoveWallEnd(GameObject curMoverWallGObj)
    {
        // Finishes a wall drag. It allows the end points to be dragged again, forgets the
        // remembered last points, snaps the ends to nearby wall points and reloads the wall. It
        // then aims the 3D camera at all points and repositions custom images using the offsets
        // captured when the drag began.
        ShareMethods.shareMethods.AddLogStrMessage("DragRoom.MoveWallEnd begin!!");
        moveWallCreatBeginPoint = true;//拉墙鼠标抬起后允许墙体开始点被拖动（防止墙体已经画出来了开始点就动了）
        moveWallCreatEndPoint = true;
        _curMoveWallLastBeginPoint = null;
        _curMoveWallLastEndPoint = null;

        if (curMoverWallGObj != null)
        {
            //拖动鼠标时 如果临近其他墙的起始点 则自动纠正
            MoveWallEndCheckOverlapPoint(curMoverWallGObj);

            ShareMethods.shareMethods.AddLogStrMessage("DragRoom.MoveWallEnd begin 222222!!");
            List<RoomWallDto> wallDtoList = new List<RoomWallDto>();
            RoomWallDto wallD = ShareMethods.GetWallDataByGUID(curMoverWallGObj.name);
            wallDtoList.Add(wallD);
            DrawHouseImage.current.ReloadAllWall(true, true, wallDtoList);
            ShareMethods.shareMethods.AddLogStrMessage("DragRoom.MoveWallEnd begin 3333333!!");


        }
        // The camera is retargeted over the whole PointList even when no wall object was given.
        cHouse3D_Set3DCam.SetCameraTargetPosition(ShareMethods.currentProgramData.PointList, 2800f);

        // This runs after the reload and relies on customImageDic having been filled by
        // MoveWallBegin or MovePointBegin earlier in the drag.
        ChangeWallCustomImageScale();

        ShareMethods.shareMethods.AddLogStrMessage("DragRoom.MoveWallEnd end!!");
    }


    /// <summary>
    /// 移动墙改变墙位置后改变墙上的自定义图片缩放
    /// </summary>
    public void ChangeWallCustomImageScale()
    {
        // For every live custom image on a live wall, finds its object under furniturePanel by a
        // GUID substring match, recomputes its coordinate when customImageDic holds an offset for
        // it, and reapplies its display mode and size. Images without a captured offset keep their
        // coordinate but are still refreshed. Walls and images are matched here by exact GUID
        // equality, unlike the substring tests in the begin methods.
        ShareMethods.shareMethods.AddLogStrMessage("ChangeWallCustomImageScale begin");

        foreach (RoomWallDto wallD in ShareMethods.currentProgramData.WallList)
        {
            if (wallD.DeleteStatus == (int)StateType.Delete) continue;

            foreach (HouseUsedCustomImage hUCusImg in ShareMethods.currentProgramData.HouseUsedCustomImage)
            {
                if (hUCusImg.State == (int)StateType.Delete) continue;

                if (wallD.gUID == hUCusImg.WallGUID)
                {
                    GameObject cusImg = null;

                    // The panel's children are scanned in order, and the first child whose name
                    // contains the image GUID is used.
                    for (int i = 0; i < GlobalObject.furniturePanel.transform.childCount; i++)
                    {
                        if (GlobalObject.furniturePanel.transform.GetChild(i).name.Contains(hUCusImg.gUID))
                        {
                            cusImg = GlobalObject.furniturePanel.transform.GetChild(i).gameObject;
                            break;
                        }
                    }
                    // An image with no panel object is skipped entirely, so neither its coordinate
                    // nor its size is touched.
                    if (cusImg == null) continue;
                    

                    if (customImageDic.ContainsKey(hUCusImg.gUID))
                    {
                        GameObject bgImageObj = CHouse3D_DragObject.current.returnWallChildObj(hUCusImg.WallGUID, hUCusImg.WallMeshName);

                        if (bgImageObj != null && bgImageObj.GetComponent<MeshFilter>() != null)
                        {
                            Vector2 imgMinPoint = new Vector2(bgImageObj.GetComponent<MeshFilter>().mesh.bounds.min.x, bgImageObj.GetComponent<MeshFilter>().mesh.bounds.min.z);
                            Vector2 imgMaxPoint = new Vector2(bgImageObj.GetComponent<MeshFilter>().mesh.bounds.max.x, bgImageObj.GetComponent<MeshFilter>().mesh.bounds.max.z);
                            // The helper is given the mesh's new bounds minimum and maximum in the
                            // x-z plane together with the stored distance; the x and y of the
                            // result become the first and third parts of the new coordinate.
                            Vector2 newImageMinPoint = shareMathD.GetPointByMarginSegmentBeginPointTo2D(imgMinPoint, imgMaxPoint, customImageDic[hUCusImg.gUID]);
                            string[] oldMinArray = hUCusImg.coordinate.Split('_');

                            float y = float.Parse(oldMinArray[1]);//高度并不改变

                            // The string is rebuilt in the same underscore format with the old
                            // middle value kept; float-to-string conversion uses the current
                            // culture, the same culture float.Parse reads with.
                            hUCusImg.coordinate = newImageMinPoint.x + "_" + y + "_" + newImageMinPoint.y;
                        }
                    }

                    Params param = new Params();
                    // Exactly one of the three mode flags is set; any ShowType other than JuZhong
                    // or ZhengPu falls through to isPingPu.
                    if (hUCusImg.ShowType == CustomImageType.JuZhong)
                    {
                        param.isJuZhong = 1;
                    }
                    else if (hUCusImg.ShowType == CustomImageType.ZhengPu)
                    {
                        param.isZhengPu = 1;
                    }
                    else
                    {
                        param.isPingPu = 1;
                    }

                    param.width = hUCusImg.Width;
                    param.height = hUCusImg.Height;

                    // Width and height come unchanged from the image data, so this call applies
                    // the current mode and size to the found object.
                    cHouse3D.ModificationCustomImageData(param, cusImg);
                }
            }
        }

        ShareMethods.shareMethods.AddLogStrMessage("ChangeWallCustomImageScale end");
    }
}
