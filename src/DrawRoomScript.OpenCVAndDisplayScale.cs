/*
 * Converts OpenCV scan JSON into the current program's points and walls, and also handles 2D zoom,
 * refreshing of texture metadata, loading of house JSON, inner wall-corner points and GUID mapping
 * records. ReadOpenCVJson cleans the scanned geometry in a fixed order: merge close points, snap
 * near-equal coordinates, split walls at points lying on them, drop duplicate walls, extend
 * dangling ends, and collapse straight-through points. Only then does it convert image coordinates
 * into centred, y-up coordinates, build the 2D objects and pick a fitting display scale.
 * ShareMethods.currentProgramData, curScaleSize and the GlobalObject scene objects form the state
 * these methods share.
 */
using Dest.Math;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using GaiaDrawingEnginee;
using LitJson;
using System.Xml.Serialization;
using System.Linq.Expressions;


public partial class DrawRoomScript : MonoBehaviour
{
    /// <summary>
    /// 读取openCV上传的json
    /// </summary>
    /// <param name="jsonvalue"></param>
    public void ReadOpenCVJson(string jsonvalue)
    {
        ShareMethods.shareMethods.AddLogStrMessage("ReadOpenCVJson begin");
        isBeginFacsimileScanning = true;
        clearOpenCVData();
        // 2016-9-6 新增项目中修改比例
        float operationWidth = facsimileImgWidth * (float)(ShareMethods.currentProgramData.houseLayoutSolutionDiagramDto.scale);
        float operationHeight = facsimileImgHeight * (float)(ShareMethods.currentProgramData.houseLayoutSolutionDiagramDto.scale);
        if(jsonvalue != null)
        {
            ShareMethods.shareMethods.AddLogStrMessage("ReadOpenCVJson jsonvalue != null");
            ScanningDto scaningDto = JsonMapper.ToObject<ScanningDto>(jsonvalue);
            #region 处理接近的点变成一个
            ShareMethods.shareMethods.AddLogStrMessage("ReadOpenCVJson scaningDto.PointList");
            // First merge pass. The point visited in the outer loop survives, and any other live
            // point within 20 units is marked deleted after every wall that used it is re-pointed
            // to the survivor. For example, A(100,100) and B(110,105) are about 11.2 apart, so B
            // is flagged and walls that used B now use A. Points already flagged are skipped so
            // they cannot absorb others.
            for(int intPoint = (scaningDto.PointList.Count - 1); intPoint >= 0; intPoint--)
            {
                ScanningPointDto pointdto = scaningDto.PointList[intPoint];
                if(pointdto.deleteStatus == 1)
                {
                    continue;
                }
                Vector2 pointV1 = new Vector2((float)(pointdto.x), (float)(pointdto.y));
                foreach(ScanningPointDto pointDto2 in scaningDto.PointList)
                {
                    // Points are matched by gUID, so the point never merges with itself.
                    if (pointDto2.gUID == pointdto.gUID)
                    {
                        continue;
                    }
                    if (pointDto2.deleteStatus == 1)
                    {
                        continue;
                    }
                    Vector2 pointV2 = new Vector2((float)(pointDto2.x), (float)(pointDto2.y));
                    if (Mathf.Abs(Vector2.Distance(pointV1, pointV2)) < 20)
                    {
                        foreach (ScanningWallDto walldto in scaningDto.WallList)
                        {
                            if (walldto.BeginPointGUID == pointDto2.gUID)
                            {
                                walldto.BeginPointGUID = pointdto.gUID;
                            }
                            if (walldto.EndPointGUID == pointDto2.gUID)
                            {
                                walldto.EndPointGUID = pointdto.gUID;
                            }
                        }
                        // Only a flag is set here, because removing from PointList inside the
                        // foreach over it would break the enumeration. The next loop does the
                        // actual removal.
                        pointDto2.deleteStatus = 1;
                    }
                }
            }

            ShareMethods.shareMethods.AddLogStrMessage("ReadOpenCVJson scaningDto.PointList 2");
            // Runs backwards by index, so removing a flagged point never shifts an entry that has
            // not been checked yet.
            for (int intPoint = (scaningDto.PointList.Count - 1); intPoint >= 0; intPoint--)
            {
                ScanningPointDto pointdto = scaningDto.PointList[intPoint];
                if(pointdto.deleteStatus == 1)
                {
                    scaningDto.PointList.Remove(pointdto);
                }
            }

            ShareMethods.shareMethods.AddLogStrMessage("ReadOpenCVJson scaningDto.PointList 3");
            // Snaps coordinates so that nearly straight walls become exactly horizontal or
            // vertical. Any other point whose x is within 10 takes this point's x, and y is
            // handled independently. For example, (100,200) and (106,450) become (100,200) and
            // (100,450). Only fields change here, so the nested foreach over the same list stays
            // valid.
            foreach (ScanningPointDto pointdto1 in scaningDto.PointList)
            {
                foreach (ScanningPointDto pointDto2 in scaningDto.PointList)
                {
                    if (pointdto1 == pointDto2)
                    {
                        continue;
                    }
                    if (Mathf.Abs((float)(pointdto1.x) - (float)(pointDto2.x)) < 10)
                    {
                        pointDto2.x = pointdto1.x;
                    }
                    if (Mathf.Abs((float)(pointdto1.y) - (float)(pointDto2.y)) < 10)
                    {
                        pointDto2.y = pointdto1.y;
                    }
                }
            }
            #endregion

            #region 处理在一个线段上的点
            ShareMethods.shareMethods.AddLogStrMessage("ReadOpenCVJson scaningDto.PointList 4");
            foreach (ScanningPointDto pointdto in scaningDto.PointList)
            {
                // Backwards by index, because a split appends two walls at the end and removes the
                // current one. Walls still to be visited sit at lower indices, so they keep their
                // positions, and the new walls are not revisited for this point.
                for(int intWall = (scaningDto.WallList.Count - 1); intWall >= 0; intWall--)
                {
                    ScanningWallDto wallDto = scaningDto.WallList[intWall];
                    // A wall that already ends at this point cannot be split by it.
                    if(wallDto.BeginPointGUID == pointdto.gUID || wallDto.EndPointGUID == pointdto.gUID)
                    {
                        continue;
                    }
                    Vector2 pointV1 = new Vector2((float)(pointdto.x), (float)(pointdto.y));
                    ScanningPointDto pointDtoBegin1 = GetScanningPointDtoByGUID(scaningDto, wallDto.BeginPointGUID);
                    ScanningPointDto pointDtoEnd1 = GetScanningPointDtoByGUID(scaningDto, wallDto.EndPointGUID);
                    Vector2 pointVBegin1 = new Vector2((float)pointDtoBegin1.x, (float)pointDtoBegin1.y);
                    Vector2 pointVEnd1 = new Vector2((float)pointDtoEnd1.x, (float)pointDtoEnd1.y);
                    // The split happens only when the point lies on the wall and is more than 10
                    // from both ends, so a point that is effectively an endpoint does not create a
                    // tiny wall. For example, wall (0,0)-(100,0) with a point at (40,0) becomes
                    // (0,0)-(40,0) and (40,0)-(100,0).
                    if(shareMathD.CheckPointInSegment(pointVBegin1, pointVEnd1, pointV1)
                        && Mathf.Abs(Vector2.Distance(pointVBegin1, pointV1)) > 10 
                        && Mathf.Abs(Vector2.Distance(pointVEnd1, pointV1)) > 10)
                    {
                        ScanningWallDto walldto1 = new ScanningWallDto();
                        walldto1.BeginPointGUID = wallDto.BeginPointGUID;
                        walldto1.EndPointGUID = pointdto.gUID;
                        scaningDto.WallList.Add(walldto1);
                        ScanningWallDto walldto2 = new ScanningWallDto();
                        walldto2.BeginPointGUID = pointdto.gUID;
                        walldto2.EndPointGUID = wallDto.EndPointGUID;
                        scaningDto.WallList.Add(walldto2);
                        scaningDto.WallList.Remove(wallDto);
                    }
                }
            }

            #endregion

            #region 优化墙体：删除重复 、优化摘下来多余的点
            ShareMethods.shareMethods.AddLogStrMessage("ReadOpenCVJson scaningDto.WallList");
            // Removes walls that join the same two points, in either direction. Going backwards,
            // the higher-indexed copy is removed first. When the loop reaches the remaining copy,
            // it no longer finds a partner, so one wall of each duplicate pair is kept. For
            // example, W0 A-B and W1 B-A: W1 is removed at z=1, and W0 survives at z=0.
            for (int z = (scaningDto.WallList.Count - 1); z >= 0; z--)
            {
                ScanningWallDto walldto1 = scaningDto.WallList[z];
                foreach(ScanningWallDto walldto2 in scaningDto.WallList)
                {
                    if(walldto1 == walldto2)
                    {
                        continue;
                    }
                    if (walldto2.BeginPointGUID == walldto1.BeginPointGUID && walldto2.EndPointGUID == walldto1.EndPointGUID)
                    {
                        // The break right after Remove is required, because the foreach enumerator
                        // over WallList must not continue once the list has changed.
                        scaningDto.WallList.Remove(walldto1);
                        break;
                    }
                    else if (walldto2.EndPointGUID == walldto1.BeginPointGUID && walldto2.BeginPointGUID == walldto1.EndPointGUID)
                    {
                        scaningDto.WallList.Remove(walldto1);
                        break;
                    }
                    else if (walldto2.BeginPointGUID == walldto1.EndPointGUID && walldto2.EndPointGUID == walldto1.BeginPointGUID)
                    {
                        scaningDto.WallList.Remove(walldto1);
                        break;
                    }
                }
            }

            ShareMethods.shareMethods.AddLogStrMessage("ReadOpenCVJson scaningDto.WallList 1");
            // Extends dangling wall ends to a nearby point on the wall's line. A count of 1 means
            // only this wall touches that endpoint. Walls added here are appended past the loop's
            // start index, so they are not examined in this pass.
            for (int z = (scaningDto.WallList.Count - 1); z >= 0; z--) {
                ScanningWallDto walldto = scaningDto.WallList[z];
                //根据端点查找被几个墙线连接 1 2 >= 3
                int beginPointUsedWalls = GetScanningPointUsedWallNum(scaningDto, walldto.BeginPointGUID);
                int endPointUsedWalls = GetScanningPointUsedWallNum(scaningDto, walldto.EndPointGUID);
                ScanningPointDto pointDtoBegin = GetScanningPointDtoByGUID(scaningDto, walldto.BeginPointGUID);
                ScanningPointDto pointDtoEnd = GetScanningPointDtoByGUID(scaningDto, walldto.EndPointGUID);
                Vector2 pointVBegin = new Vector2((float)pointDtoBegin.x, (float)pointDtoBegin.y);
                Vector2 pointVEnd = new Vector2((float)pointDtoEnd.x, (float)pointDtoEnd.y);
                // Begin side. For example, wall A(0,0)-B(100,0) with A used only here and C(-60,0)
                // on the line: C is 60 from A and 160 from B, so it qualifies, and wall C-A is
                // added because 60 < 150.
                if (beginPointUsedWalls == 1) {
                    bool bIsFirst = true;
                    float nearestLen = 0;
                    ScanningPointDto addPointDto = null;
                    foreach (ScanningPointDto pointdto in scaningDto.PointList) {
                        if (pointdto.gUID == walldto.BeginPointGUID || pointdto.gUID == walldto.EndPointGUID)
                            continue;
                        Vector2 pointV = new Vector2((float)pointdto.x, (float)pointdto.y);
                        // The point must be collinear with the wall and nearer its begin than its
                        // end, so only points beyond or around the open begin end qualify. nearestLen
                        // is the smallest such distance.
                        if (shareMathD.isPointOnSegmentOrLine(pointVEnd, pointVBegin, pointV) && Vector2.Distance(pointVEnd, pointV) > Vector2.Distance(pointVBegin, pointV)) {
                            if (bIsFirst) {
                                bIsFirst = false;
                                addPointDto = pointdto;
                                nearestLen = Vector2.Distance(pointVBegin, pointV);
                            } else {
                                float curLen = Vector2.Distance(pointVBegin, pointV);
                                if (curLen < nearestLen) {
                                    addPointDto = pointdto;
                                    nearestLen = Vector2.Distance(pointVBegin, pointV);
                                }
                            }
                        }
                    }
                    // A new wall is added only if a candidate was found within 150 units of the
                    // open end. Farther points leave the end dangling.
                    if (addPointDto != null && nearestLen < 150) {
                        ScanningWallDto walldto1 = new ScanningWallDto();
                        walldto1.BeginPointGUID = addPointDto.gUID;
                        walldto1.EndPointGUID = walldto.BeginPointGUID;
                        scaningDto.WallList.Add(walldto1);
                    }
                }
                // Mirror of the begin-side search. Candidates must be on the wall's line and
                // nearer the end than the begin, and the nearest within 150 is joined by a wall
                // from the end.
                if (endPointUsedWalls == 1) {
                    bool bIsFirst = true;
                    float nearestLen = 0;
                    ScanningPointDto addPointDto = null;
                    foreach (ScanningPointDto pointdto in scaningDto.PointList) {
                        if (pointdto.gUID == walldto.BeginPointGUID || pointdto.gUID == walldto.EndPointGUID)
                            continue;
                        Vector2 pointV = new Vector2((float)pointdto.x, (float)pointdto.y);
                        if (shareMathD.isPointOnSegmentOrLine(pointVBegin, pointVEnd, pointV) && Vector2.Distance(pointVBegin, pointV) > Vector2.Distance(pointVEnd, pointV)) {
                            if (bIsFirst) {
                                bIsFirst = false;
                                addPointDto = pointdto;
                                nearestLen = Vector2.Distance(pointVEnd, pointV);
                            } else {
                                float curLen = Vector2.Distance(pointVEnd, pointV);
                                if (curLen < nearestLen) {
                                    addPointDto = pointdto;
                                    nearestLen = Vector2.Distance(pointVEnd, pointV);
                                }
                            }
                        }
                    }
                    if (addPointDto != null && nearestLen < 150) {
                        ScanningWallDto walldto1 = new ScanningWallDto();
                        walldto1.BeginPointGUID = walldto.EndPointGUID;
                        walldto1.EndPointGUID = addPointDto.gUID;
                        scaningDto.WallList.Add(walldto1);
                    }
                }
            }

            ShareMethods.shareMethods.AddLogStrMessage("ReadOpenCVJson scaningDto.WallList 2");
            // Collapses points where two walls meet in a straight line. For example,
            // P1(0,0)-P(50,0)-P2(100,0), with P used by exactly two walls, becomes a single wall
            // P1-P2, and P is removed. The loop runs backwards because points are removed during
            // it.
            for (int z = (scaningDto.PointList.Count - 1); z >= 0; z--) {
                ScanningPointDto pointdto = scaningDto.PointList[z];
                if(pointdto == null)
                {
                    continue;
                }
                int usedWalls = GetScanningPointUsedWallNum(scaningDto, pointdto.gUID);
                // Corners and junctions are left alone. Only points joined by exactly two walls
                // can be straight pass-throughs.
                if (usedWalls == 2) {
                    List<ScanningWallDto> walldtos = GetScanningPointUsedWall(scaningDto, pointdto.gUID);
                    if (walldtos != null && walldtos.Count >= 2) {
                        ScanningWallDto walldto1 = walldtos [0];
                        ScanningWallDto walldto2 = walldtos [1];
                        ScanningPointDto pointDto1 = null;
                        ScanningPointDto pointDto2 = null;
                        if (walldto1 != null && walldto2 != null) {
                            // For each of the two walls, the code picks its endpoint that is not
                            // the shared point, whichever direction the wall runs.
                            if (walldto1.BeginPointGUID == pointdto.gUID) {
                                pointDto1 = GetScanningPointDtoByGUID (scaningDto, walldto1.EndPointGUID);
                            } else {
                                pointDto1 = GetScanningPointDtoByGUID (scaningDto, walldto1.BeginPointGUID);
                            }
                            if (walldto2.BeginPointGUID == pointdto.gUID) {
                                pointDto2 = GetScanningPointDtoByGUID (scaningDto, walldto2.EndPointGUID);
                            } else {
                                pointDto2 = GetScanningPointDtoByGUID (scaningDto, walldto2.BeginPointGUID);
                            }
                            if (pointDto1 != null && pointDto2 != null) {
                                Vector2 pointV = new Vector2 ((float)pointdto.x, (float)pointdto.y);
                                Vector2 pointV1 = new Vector2 ((float)pointDto1.x, (float)pointDto1.y);
                                Vector2 pointV2 = new Vector2 ((float)pointDto2.x, (float)pointDto2.y);
                                if (shareMathD.ThreePointInLine (pointV1, pointV, pointV2)) {
                                    scaningDto.PointList.Remove (pointdto);
                                    scaningDto.WallList.Remove (walldto1);
                                    scaningDto.WallList.Remove (walldto2);
                                    ScanningWallDto walldtonew = new ScanningWallDto();
                                    walldtonew.BeginPointGUID = pointDto1.gUID;
                                    walldtonew.EndPointGUID = pointDto2.gUID;
                                    scaningDto.WallList.Add(walldtonew);
                                }
                            }
                        }
                    }
                }
            }
            #endregion
            ShareMethods.shareMethods.AddLogStrMessage("ReadOpenCVJson create json");
            // Converts image coordinates into the drawing's coordinates. The origin moves to the
            // centre of the working area, and y is negated so it points up. For example, with a
            // working size of 1000 by 800, (300,100) becomes (-200,300). When a working size is 0,
            // that axis is only copied or negated, with no centring.
            foreach(ScanningPointDto pointDto in scaningDto.PointList)
            {
                RoomPointDto point = new RoomPointDto();
                point.gUID = pointDto.gUID;
                // 2016-9-6 新增项目中修改比例
                if (operationWidth != 0)
                {
                    point.x = pointDto.x - operationWidth / 2;
                }
                else
                {
                    point.x = pointDto.x;
                }

                if (operationHeight != 0)
                {
                    point.y = -(pointDto.y - operationHeight / 2);
                }
                else
                {
                    point.y = -pointDto.y;
                }
                // Points are appended to the current program's list, and each keeps the scanned
                // gUID that the walls refer to.
                ShareMethods.currentProgramData.PointList.Add(point);
            }
            foreach (ScanningWallDto wallDto in scaningDto.WallList)
            {
                // Merging can leave a wall whose two ends were re-pointed to the same point. Such
                // zero-length walls are not carried over.
                if(wallDto.BeginPointGUID == wallDto.EndPointGUID)
                {
                    continue;
                }
                RoomWallDto wall = new RoomWallDto();
                // Each wall gets a fresh GUID. Its thickness comes from the shared line width.
                wall.gUID = Guid.NewGuid().ToString();
                wall.BeginPointGUID = wallDto.BeginPointGUID;
                wall.EndPointGUID = wallDto.EndPointGUID;
                wall.DeleteStatus = 0;
                wall.thickness = ShareMethods.lineWidth;
                ShareMethods.currentProgramData.WallList.Add(wall);
            }

        }else{
            ShareMethods.shareMethods.AddLogStrMessage("ReadOpenCVJson jsonvalue === null");
        }

        ShareMethods.shareMethods.AddLogStrMessage("ReadOpenCVJson set go3DBtn");
        // This runs whether or not JSON was given. It keeps the small map texture object's x and z
        // and sets its local y to 100000.
        if (GlobalObject.littleMapTextureObj != null) {
            GlobalObject.littleMapTextureObj.transform.localPosition = new Vector3(GlobalObject.littleMapTextureObj.transform.localPosition.x, 100000, GlobalObject.littleMapTextureObj.transform.localPosition.z);
        }
        ShareMethods.shareMethods.AddLogStrMessage("ReadOpenCVJson create room");
        // Point objects and walls are built only when the program has at least one point and one
        // wall.
        if (ShareMethods.currentProgramData.PointList.Count > 0 && ShareMethods.currentProgramData.WallList.Count > 0) {
            foreach (RoomPointDto point in ShareMethods.currentProgramData.PointList) {
                DrawHouseImage.current.CreatePointGObj (point, new Vector3 ((float)(point.x), (float)(point.y), 0), true);
            }

            DrawHouseImage.current.ReloadAllWall (true, true, ShareMethods.currentProgramData.WallList);
        }

        // The layout is written, the room is created and the loading state is set to "0" in every
        // case, including when jsonvalue was null.
        ShareMethods.shareMethods.writeCurHouseLayoutData();
        DrawHouseV2SenseController.Instance.CreateAthenaRoomByRoomDto();
        CUserInterface.fnSetLoading("0");
        //设置缩放判断是否需要缩放
        float widthScale = 1024 / operationWidth;
        float heightScale = 768 / operationHeight;
        if (widthScale < 1 && heightScale < 1) {
            //需要进行缩放
            float curScale = 1;
            if(widthScale < heightScale) {
                curScale = widthScale;
            }else {
                curScale = heightScale;
            }
            if(curScale < minScaleSize) {
                curScale = minScaleSize;
            }
            curScaleSize = curScale;
            setCur2DDisplayScale (curScaleSize);
        }
        ShareMethods.shareMethods.AddLogStrMessage("ReadOpenCVJson end");
    }
    /// <summary>
    /// 设置2D缩放
    /// </summary>
    /// <param name="setScale"></param>
    public void setCur2DDisplayScale(float setScale) {
        ShareMethods.shareMethods.AddLogStrMessage ("setCur2DDisplayScale  start");
        // The layout anchor is scaled uniformly, and every wall label gets the inverse scale so
        // its text keeps the same on-screen size. For example, setScale 0.5 gives a textScale of
        // 2.
        curScaleSize = setScale;
        GlobalObject.houseAnchor.transform.localScale = new Vector3 (setScale, setScale, setScale);
        float textScale = 1 / setScale;
        for (int intChild = 0; intChild < GlobalObject.lines.transform.childCount; intChild++) {
            GameObject wallObj = GlobalObject.lines.transform.GetChild (intChild).gameObject;
            // Inactive children and the two named selection-state objects have no length label to
            // rescale.
            if (wallObj.name == "wall_choosestate" || !wallObj.activeSelf || wallObj.name == "ChooesWallState") {
                continue;
            }
            UILabel lineLabel = wallObj.transform.Find ("Sprite_B").GetComponentInChildren<UILabel> ();
            //这里是因为修改文字墙体高低
            if (lineLabel.transform.localScale.y < 0) {
                lineLabel.transform.localScale = new Vector3 (textScale, -textScale, textScale);
            } else {
                lineLabel.transform.localScale = new Vector3 (textScale, textScale, textScale);
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage ("setCur2DDisplayScale  1");
        // Labels of positioned walls in the drawing engine's rooms are rescaled too. As a side
        // effect, currentClickRoomGUID is set to each room's GUID in turn and ends on the last
        // room's GUID. numScale records the latest text scale.
        List<GaiaRoom> gaiaRooms = AccurateDrawCreateGObj.current.drawingEnginee.Result.Rooms;
        if (gaiaRooms != null && gaiaRooms.Count > 0) {
            foreach(GaiaRoom gaiaRoom in gaiaRooms) {
                ShareMethods.currentClickRoomGUID = gaiaRoom.GUID;
                List<GaiaWall> gaiaWalls = gaiaRoom.GetWalls();
                foreach(GaiaWall gaiaWall in gaiaWalls) {
                    if (gaiaWall.isSetted) {
                        GameObject wallObj = AccurateDrawShareMathods.current.get2DWallGObjByName (gaiaWall.GUID);
                        if (wallObj != null) {
                            UILabel lineLabel = wallObj.GetComponentInChildren<UILabel> ();
                            if (lineLabel != null) {
                                lineLabel.transform.localScale = new Vector3 (textScale, textScale, textScale);

                                drawRoomScript.numScale = textScale;

                            }
                        }
                    }
                }
            }
        }

        ShareMethods.shareMethods.AddLogStrMessage ("setCur2DDisplayScale  2");
        // Scale bar sizing. Its width is setScale times exceptNum, and its height is 27 divided by
        // textScale, which equals 27 times setScale, truncated to int. For example, setScale 0.5
        // with exceptNum 200 gives width 100 and height 13. The label's x becomes -(100-55)/2 =
        // -22.5, so the label follows the bar's left part as the bar changes width.
        GlobalObject.bilichiBar.GetComponent<UISprite>().GetComponent<UIWidget>().width = (int)(setScale * ShareMethods.exceptNum);
        GlobalObject.bilichiBar.GetComponent<UISprite>().GetComponent<UIWidget>().height = (int)(27 / textScale);
        // The anchor is recentred at the local origin after each scale change.
        GlobalObject.houseAnchor.transform.localPosition = Vector3.zero;
        GameObject bilichiText = GlobalObject.bilichiBar.transform.GetChild (0).gameObject;
        bilichiText.transform.localPosition = new Vector3 (-(GlobalObject.bilichiBar.GetComponent<UISprite> ().GetComponent<UIWidget> ().width - 55) / 2f, bilichiText.transform.localPosition.y, bilichiText.transform.localPosition.z);

        ShareMethods.shareMethods.AddLogStrMessage("setCur2DDisplayScale  end");
    }

    /// <summary>
    /// 设置2D缩放
    /// </summary>
    /// <param name="setScale"></param>
    public void SlidersetCur2DDisplayScalebegin(float setScale) {
        // A ray is cast from the screen centre through the 2D camera, and the pivot parent moves
        // to each hit in turn. The last hit in the returned array wins. With no hits, the pivot
        // keeps its previous position.
        Ray ray = GlobalObject.camera2D.ScreenPointToRay(new Vector2(Screen.width / 2, Screen.height / 2));
        RaycastHit[] hits = Physics.RaycastAll(ray, System.Single.PositiveInfinity);
        foreach (RaycastHit hit in hits)
        {
            houseAnParent.position = hit.point;
        }
        // The pivot takes the anchor's current scale before the anchor is placed under it. Because
        // assigning transform.parent keeps the world placement, the plan does not jump when it is
        // reparented.
        houseAnParent.localScale = GlobalObject.houseAnchor.transform.localScale;
        GlobalObject.houseAnchor.transform.parent = houseAnParent;
        curScaleSize = setScale;

        setCurHouseAnParentScale();
    }

    /// <summary>
    /// 缩放结束
    /// </summary>
    public void SlidersetCur2DDisplayScaleEnd() {
        // Ends a slider zoom by placing houseParent under the 2D camera's transform.
        houseParent.transform.parent = GlobalObject.camera2D.transform;
    }

    /// <summary>
    /// 更新下载文件的相关参数，方便判断
    /// </summary>
    private void refreshImageData()
    {
        ShareMethods.shareMethods.AddLogStrMessage("refreshImageData  start");
        // Matches each solution texture to a house image with the same gUID and copies its URLs,
        // type and main-photo flag. Both URL fields take downLoadUrl. Render progress is copied
        // only when positive, so a stored progress is not reset to 0. The break stops at the first
        // match. Nothing is copied unless both lists are non-empty.
        List<D3ProductScreenshotRelationshipDto> houseImages = CSencesController.Instance.fnGetHouseImageByHouseGUID(ShareMethods.currentProgramData.gUID);
        if(houseImages.Count > 0 && ShareMethods.currentProgramData.solutionTextures.Count > 0)
        {
            foreach (D3ProductScreenshotRelationshipDto dto in ShareMethods.currentProgramData.solutionTextures)
            {
                foreach(D3ProductScreenshotRelationshipDto houseImage in houseImages)
                {
                    if (houseImage.gUID == dto.gUID)
                    {
                        dto.downLoadUrl = houseImage.downLoadUrl;
                        dto.downLoadAllUrl = houseImage.downLoadUrl;
                        dto.SmallImageUrl = houseImage.SmallImageUrl;
                        dto.Type = houseImage.Type;
                        dto.isMainPhoto = houseImage.isMainPhoto;
                        if (houseImage.CloudRenderProgress > 0)
                        {
                            dto.CloudRenderProgress = houseImage.CloudRenderProgress;
                        }
                        break;
                    }
                }
            }
        }
        // Clear empties the list object returned by the controller itself, not only the local
        // reference.
        houseImages.Clear();
        houseImages = null;
        ShareMethods.shareMethods.AddLogStrMessage("refreshImageData  end");
    }

    /// <summary>
    /// Parses a layout JSON and starts CurrentProgramDataJsonToObject with it. "NaN.0" is replaced
    /// by "0" before parsing. On iOS, the small map's collider is disabled and its texture removed
    /// first.
    /// </summary>
    public void setHouseJsonToU3D(string jsonvalue, bool isDeleteLog)
    {
        //解决浦东数据问题
        jsonvalue = jsonvalue.Replace("NaN.0", "0");
        ShareMethods.shareMethods.AddLogStrMessage("setHouseJsonToU3D  start");
        if(ShareMethods.CheckPlatformIsiOS())
        {
            if (GlobalObject.littleMapTextureObj != null)
            {
                GlobalObject.littleMapTextureObj.GetComponent<BoxCollider>().enabled = false;
                GlobalObject.littleMapTextureObj.GetComponent<UITexture>().mainTexture = null;
            }
        }
        
        // If parsing or starting the coroutine throws, the error is logged and shown. The
        // coroutine is then started with a minimal JSON that has empty layout data and ID 0, so
        // loading still continues instead of stopping here.
        try {
            ShareMethods.shareMethods.AddLogStrMessage("setHouseJsonToU3D  jsonvalue" + jsonvalue);
            PlayU3DData playU3dData = JsonMapper.ToObject<PlayU3DData>(jsonvalue);
            StartCoroutine (CurrentProgramDataJsonToObject(playU3dData, isDeleteLog));
        } catch (Exception e) {
            ShareMethods.shareMethods.AddLogStrMessage("ReadJson ToObject error : " + e.Message);
            CSencesController.Instance.fnAlertMessage("ReadJsonError : " + e.Message);
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("样板间读取失败 : " + e.Message, 0);
            PlayU3DData playU3dData = JsonMapper.ToObject<PlayU3DData>("{\"houseLayoutSolutionData\":\"\",\"houseLayoutSolutionID\":0}");
            StartCoroutine(CurrentProgramDataJsonToObject(playU3dData, isDeleteLog));
        }
        ShareMethods.shareMethods.AddLogStrMessage("setHouseJsonToU3D  edn");
    }

    /// <summary>
    /// 获取空间多变形的内部墙线上的点
    /// </summary>
    /// <returns>The interior wall point by room and point.</returns>
    /// <param name="roomPoints">Room points.</param>
    /// <param name="polygon">Polygon.</param>
    private List<Vector2> GetInteriorWallPointByRoomAndPoint(List<Vector2> roomPoints, out Polygon2 polygon) {
        // Computes one inner corner point for each vertex of a room polygon. With fewer than 3
        // points, polygon stays null and the input list itself is returned, not a copy.
        ShareMethods.shareMethods.AddLogStrMessage ("GetInteriorWallPointByRoomAndPoint  start");
        List<Vector2> interiorPoints = new List<Vector2> ();
        polygon = null;
        if (roomPoints.Count >= 3) {
            ShareMethods.shareMethods.AddLogStrMessage ("GetInteriorWallPointByRoomAndPoint  1");
            polygon = new Polygon2 (roomPoints.ToArray());
            // Vertices are written into the polygon and its edges refreshed before any containment
            // test uses it.
            for (int intPointX = 0; intPointX < roomPoints.Count; intPointX++) {
                polygon [intPointX] = new Vector2 (roomPoints [intPointX].x, roomPoints [intPointX].y);
            }
            polygon.UpdateEdges ();
            for (int pointIndex = 0; pointIndex < roomPoints.Count; pointIndex++) {
                Vector2 thisPoint = roomPoints [pointIndex];
                Vector2 preV2 = new Vector2 ();
                Vector2 latterV2 = new Vector2 ();
                // Neighbours wrap around, so the first vertex's previous point is the last one and
                // the last vertex's next point is the first one.
                if (pointIndex == 0) {
                    preV2 = roomPoints [roomPoints.Count - 1];
                    latterV2 = roomPoints [pointIndex + 1];
                } else if (pointIndex == (roomPoints.Count - 1)) {
                    preV2 = roomPoints [pointIndex - 1];
                    latterV2 = roomPoints [0];
                } else {
                    preV2 = roomPoints [pointIndex - 1];
                    latterV2 = roomPoints [pointIndex + 1];
                }
                // The code treats getp's results as two segments, elements 0-1 and 2-3, beside
                // each edge, using offset 5. The segment whose midpoint falls inside the polygon
                // is taken as the inner one.
                Vector2 [] preP = shareMathD.getp (preV2, thisPoint, 5);
                Vector2 prePoint = shareMathD.GetCenterPoint (preP [0], preP [1]);
                Vector2 prePoint2 = shareMathD.GetCenterPoint (preP [2], preP [3]);
                bool pre11 = polygon.ContainsSimple (prePoint);
                bool pre12 = polygon.ContainsSimple (prePoint2);
                Vector2 [] laP = shareMathD.getp (thisPoint, latterV2, 5);
                Vector2 laPoint = shareMathD.GetCenterPoint (laP [0], laP [1]);
                Vector2 laPoint2 = shareMathD.GetCenterPoint (laP [2], laP [3]);
                bool la11 = polygon.ContainsSimple (laPoint);
                bool la12 = polygon.ContainsSimple (laPoint2);
                //思路采用向内偏移法
                if (pre11 && la11) {
                    interiorPoints.Add (shareMathD.GetSegmentIntersection (preP [0], preP [1], laP [0], laP [1]));
                } else if (pre11 && la12) {
                    interiorPoints.Add (shareMathD.GetSegmentIntersection (preP [0], preP [1], laP [2], laP [3]));
                } else if (pre12 && la11) {
                    interiorPoints.Add (shareMathD.GetSegmentIntersection (preP [2], preP [3], laP [0], laP [1]));
                } else if (pre12 && la12) {
                    interiorPoints.Add (shareMathD.GetSegmentIntersection (preP [2], preP [3], laP [2], laP [3]));
                } 
            }
            return interiorPoints;

        }
        ShareMethods.shareMethods.AddLogStrMessage ("GetInteriorWallPointByRoomAndPoint  2");
        return roomPoints;

    }

    /// <summary>
    /// 添加开模与Gaia对应关系
    /// </summary>
    /// <param name="originalGUID"></param>
    /// <param name="gaiaGUID"></param>
    private void addTransformationGUID(string originalGUID,string gaiaGUID)
    {
        ShareMethods.shareMethods.AddLogStrMessage("addTransformationGUID  start");
        // Appends a record pairing an original GUID with its Gaia GUID. Repeated calls add
        // repeated records, because nothing checks for an existing pair.
        TransformationHouseLayoutData data = new TransformationHouseLayoutData();
        data.originalGUID = originalGUID;
        data.gaiaNewGUID = gaiaGUID;
        transformationGUIDs.Add(data);
        ShareMethods.shareMethods.AddLogStrMessage("addTransformationGUID  end");
    }

}
