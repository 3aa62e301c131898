/*
 * Builds and tears down the drawn house. A scan DTO becomes plan points and walls, which pass
 * through the Athena room model: bay-window walls are added and their helper points removed there.
 * The model is then turned back into room DTOs, and windows, bay windows and doors are placed on
 * the walls that contain them. Preset room shapes come from fixed corner lists, built directly as
 * point and wall DTOs on mobile or through FreeDrawRoom on PC. One coroutine clears scene objects,
 * caches and data in stages, another serialises a copy of the data to save it as a new house, and
 * the 3D overview entry checks several editing states before starting one coroutine per room.
 * ShareMethods.currentProgramData is the state that the scan import, the mobile preset builder,
 * the clear and the save read or write.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GaiaDrawingEnginee;
using LitJson;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public partial class DrawRoomScript : MonoBehaviour
{
    /// <summary>
    /// Data flows from the scan DTO to RoomPointDto and RoomWallDto, into the Athena model, back to
    /// room DTOs, and then to openings on walls. The order matters. Helper points can only be
    /// deleted after CreateAthenaRoomByRoomDto has built Athena points from the DTOs, and openings
    /// are matched against the WallList as it stands after CreateRoomDtoByAthenaRoom. Points and
    /// walls are appended to PointList and WallList, so anything already in those lists stays. A
    /// null DTO skips everything except the re-centring and scale calls at the end.
    /// </summary>
    public void CreateHouselayoutSolutionByScanningJson(ScanningDtoV2 scaningDto)
    {
        if (scaningDto != null)
        {
            //先让y值反转
            foreach (ScanningPointDtoV2 p in scaningDto.PointList)
            {
                // Flipping y before the centre is taken means the centre is computed from the
                // flipped values, so the subtraction in the next loop lines up with them.
                p.y = -p.y;
            }
            //获取所有点的中心点 作为0，0
            Vector2 scaningCenter = GetScaningPointCenter(scaningDto.PointList);
            // scaning is the divisor that turns scan units into plan units. Worked example with
            // Scale 10: rulerperPixel 4 is below 10, so the divisor is 4 / 10 = 0.4 and a point 8
            // units from the centre lands at 20. rulerperPixel 20 is not below 10, so the divisor
            // is 20 / 2 = 10 and the same point lands at 0.8. A rulerperPixel of 0 uses
            // defaultRulerperPixel as it is. clearScanningData resets Scale to 10.
            float scaning = (float)ShareMethods.currentProgramData.Scale;
            if (scaningDto.rulerperPixel == 0)
            {
                scaning = scaningDto.defaultRulerperPixel;
            }
            else
            {
                if (scaningDto.rulerperPixel < scaning)
                {
                    scaning = scaningDto.rulerperPixel / scaning;
                }
                else
                {
                    scaning = scaningDto.rulerperPixel / 2;
                }
            }

            foreach (ScanningPointDtoV2 p in scaningDto.PointList)
            {
                // The scan's y becomes the z of this vector and is copied back into p.y. The scan
                // point itself is overwritten with plan coordinates, which the "飘窗" branch below
                // reads again for bayP3 and bayP4.
                Vector3 shuju = new Vector3((float)(p.x - scaningCenter.x) / scaning, 0, (float)(p.y - scaningCenter.y) / scaning);
                p.x = shuju.x;
                p.y = shuju.z;

                // The point DTO is built from coordinates that are already in the plan. The wall
                // loops below refer to points only through the scan's BeginPointGUID, EndPointGUID
                // and CornerPointGUID.
                RoomPointDto point = RoomPointDto.CreatePointByScaningPoint(p);
                ShareMethods.currentProgramData.PointList.Add(point);
            }

            // Null entries in WallList and DoorWindowList are skipped in every loop of this method
            // rather than causing a failure.
            foreach (ScanningWallDtoV2 wall in scaningDto.WallList)
            {
                if (wall == null)
                {
                    continue;
                }
                RoomWallDto newWall = RoomWallDto.CreateWallByStartAndEndPointGUID(wall.BeginPointGUID, wall.EndPointGUID);
                ShareMethods.currentProgramData.WallList.Add(newWall);
            }

            // Only bay windows add walls at this stage. "飘窗" adds one wall from its begin point to
            // its end point, and "拐角飘窗" adds two walls that meet at CornerPointGUID. Other opening
            // types add nothing here and are handled in the last loop.
            foreach (ScanningWallDtoV2 wall in scaningDto.DoorWindowList)
            {
                if (wall == null)
                {
                    continue;
                }
                //创建 墙
                if (wall.Type == "飘窗")
                {
                    RoomWallDto newWall = RoomWallDto.CreateWallByStartAndEndPointGUID(wall.BeginPointGUID, wall.EndPointGUID);
                    ShareMethods.currentProgramData.WallList.Add(newWall);
                }
                else if (wall.Type == "拐角飘窗")
                {
                    RoomWallDto beginToCornerWall = RoomWallDto.CreateWallByStartAndEndPointGUID(wall.BeginPointGUID, wall.CornerPointGUID);
                    ShareMethods.currentProgramData.WallList.Add(beginToCornerWall);
                    RoomWallDto cornerToEndWall = RoomWallDto.CreateWallByStartAndEndPointGUID(wall.CornerPointGUID, wall.EndPointGUID);
                    ShareMethods.currentProgramData.WallList.Add(cornerToEndWall);
                }
            }

            // The Athena model is built from the DTO lists filled above. The three DORBERIX calls
            // run on it before the bay-window helper points are removed.
            DrawHouseV2SenseController.Instance.CreateAthenaRoomByRoomDto();
            DORBERIX.DrawRect.WallToWall();
            DORBERIX.DrawRoom.PointToPoint();
            DORBERIX.DrawRect.ClearOnePoint();

            //飘窗数据 删除之前的 墙 点
            foreach (ScanningWallDtoV2 wall in scaningDto.DoorWindowList)
            {
                if (wall == null)
                {
                    continue;
                }
                ///减少两个附属墙的 点线
                if (wall.Type == "飘窗")
                {
                    AthenaPoint p1 = AthenaPoint.getAthenaPointByGUID(wall.P3);//用第一个点获取
                    if (p1 != null)
                    {
                        List<AthenaWall> wls = p1.getRelationWalls();
                        // Visiting the walls from last to first keeps the loop correct even if
                        // deleting a wall removes it from this same list.
                        for (int i = wls.Count - 1; i >= 0; i--)
                        {
                            AthenaWall relationWall = wls[i];
                            AthenaWall.deleteAthenaWallByGUID(relationWall.GUID);
                        }
                        AthenaPoint.deleteAthenaPointByGUID(wall.P3);
                    }
                    AthenaPoint p2 = AthenaPoint.getAthenaPointByGUID(wall.P4);
                    if (p2 != null)
                    {
                        List<AthenaWall> wls = p2.getRelationWalls();
                        for (int i = wls.Count - 1; i >= 0; i--)
                        {
                            AthenaWall relationWall = wls[i];
                            AthenaWall.deleteAthenaWallByGUID(relationWall.GUID);
                        }
                        AthenaPoint.deleteAthenaPointByGUID(wall.P4);
                    }
                }
                else if (wall.Type == "拐角飘窗")
                {
                    AthenaPoint p2 = AthenaPoint.getAthenaPointByGUID(wall.P4);
                    AthenaPoint p3 = AthenaPoint.getAthenaPointByGUID(wall.P5);
                    AthenaPoint p4 = AthenaPoint.getAthenaPointByGUID(wall.P6);
                    if (p2 != null)
                    {
                        List<AthenaWall> wls = p2.getRelationWalls();
                        for (int i = wls.Count - 1; i >= 0; i--)
                        {
                            AthenaWall relationWall = wls[i];
                            AthenaWall.deleteAthenaWallByGUID(relationWall.GUID);
                        }
                        AthenaPoint.deleteAthenaPointByGUID(wall.P4);
                    }
                    if (p3 != null)
                    {
                        List<AthenaWall> wls = p3.getRelationWalls();
                        for (int i = wls.Count - 1; i >= 0; i--)
                        {
                            AthenaWall relationWall = wls[i];
                            AthenaWall.deleteAthenaWallByGUID(relationWall.GUID);
                        }
                        AthenaPoint.deleteAthenaPointByGUID(wall.P5);
                    }
                    if (p4 != null)
                    {
                        List<AthenaWall> wls = p4.getRelationWalls();
                        for (int i = wls.Count - 1; i >= 0; i--)
                        {
                            AthenaWall relationWall = wls[i];
                            AthenaWall.deleteAthenaWallByGUID(relationWall.GUID);
                        }
                        AthenaPoint.deleteAthenaPointByGUID(wall.P6);
                    }
                }
            }

            // The pruned Athena model is converted back into room DTOs and the walls in WallList
            // are redrawn. The opening search below runs over that WallList.
            DrawHouseV2SenseController.Instance.CreateRoomDtoByAthenaRoom(false);
            DrawHouseImage.current.ReloadAllWall(true, true, ShareMethods.currentProgramData.WallList);

            // Each opening is placed on the first wall in WallList whose segment contains both its
            // begin point and its end point. Openings whose points are missing, or that no wall
            // contains, are skipped. Types other than the four handled below are ignored.
            foreach (ScanningWallDtoV2 opening in scaningDto.DoorWindowList)
            {
                if (opening == null)
                {
                    continue;
                }
                RoomWallDto wall = null;
                RoomPointDto p1 = ShareMethods.GetPointDataByGUID(opening.BeginPointGUID);
                RoomPointDto p2 = ShareMethods.GetPointDataByGUID(opening.EndPointGUID);
                if (p1 == null || p2 == null)
                {
                    continue;
                }
                // distance and scaledOpeningWidth stay 0 unless a wall matches, and they are only
                // used when one does.
                double distance = 0; int scaledOpeningWidth = 0;
                foreach (RoomWallDto roomwall in ShareMethods.currentProgramData.WallList)
                {
                    RoomPointDto wallBeginPoint = ShareMethods.GetPointDataByGUID(roomwall.BeginPointGUID);
                    RoomPointDto wallEndPoint = ShareMethods.GetPointDataByGUID(roomwall.EndPointGUID);
                    if (wallBeginPoint == null || wallEndPoint == null)
                    {
                        continue;
                    }
                    // The test is applied to both endpoints. An opening whose endpoints lie on two
                    // different walls therefore matches neither wall.
                    if (shareMathD.CheckPointInSegment(wallBeginPoint.MyV2(), wallEndPoint.MyV2(), p1.MyV2()) && shareMathD.CheckPointInSegment(wallBeginPoint.MyV2(), wallEndPoint.MyV2(), p2.MyV2()))
                    {
                        wall = roomwall;
                        Vector2 center = shareMathD.GetCenterPoint(p1.MyV2(), p2.MyV2());
                        // The opening's position is the distance from the wall's begin point to
                        // the opening's centre. scaledOpeningWidth is the opening width times 10, floored.
                        // Example: a width of 1.23 gives 12.
                        distance = Vector2.Distance(center, wallBeginPoint.MyV2());
                        scaledOpeningWidth = Mathf.FloorToInt(Vector2.Distance(p1.MyV2(), p2.MyV2()) * 10); break;
                    }

                }
                // The three opening lists are created on demand, so the Add calls below never meet
                // a null list.
                if (wall != null)
                {
                    if (wall.WallDoorList == null)
                    {
                        wall.WallDoorList = new List<RoomWallDoorDto>();
                    }
                    if (wall.WallWindowList == null)
                    {
                        wall.WallWindowList = new List<RoomWallWindowDto>();
                    }
                    if (wall.WallHoleList == null)
                    {
                        wall.WallHoleList = new List<RoomWallHoleDto>();
                    }
                    if (opening.Type == "窗")
                    {
                        // The samples string is "width_depth_height". The first field is scaledOpeningWidth,
                        // and the other two are fixed per type: "_200_1500" for a window,
                        // "_600_1500" for "飘窗", and "_200_2200" for a door.
                        string samples = scaledOpeningWidth + "_200_1500";
                        // height is passed to CreateWinByScaningData unchanged: 90 for a window
                        // and 45 for "飘窗". Doors get no height argument.
                        double height = 90;
                        opening.Type = "窗";
                        RoomWallWindowDto win = RoomWallWindowDto.CreateWinByScaningData(wall.gUID, opening.Type, distance, samples, height);
                        wall.WallWindowList.Add(win);
                        // The 2D object gets Vector2.zero for both extra points. Only "飘窗" passes
                        // real ones.
                        DownloadAndCreateAssect.downloadAndCreateAssect.createDoorWin2DGObjByScaningData(wall, null, win, opening, Vector2.zero, Vector2.zero);
                    }
                    else if (opening.Type == "飘窗")
                    {

                        string samples = scaledOpeningWidth + "_600_1500";
                        double height = 45;
                        opening.Type = "飘窗";
                        RoomWallWindowDto bayWindow = RoomWallWindowDto.CreateWinByScaningData(wall.gUID, opening.Type, distance, samples, height);
                        wall.WallWindowList.Add(bayWindow);
                        Vector2 bayP3 = Vector2.zero; Vector2 bayP4 = Vector2.zero; bool isLoadP1 = false; bool isLoadP2 = false;
                        // bayP3 and bayP4 are read from the scan list, whose x and y were
                        // overwritten with plan coordinates in the second loop. The first match
                        // for each GUID wins, and the search stops once both are found. A GUID
                        // that is absent leaves its point at Vector2.zero.
                        foreach (ScanningPointDtoV2 p in scaningDto.PointList)
                        {
                            if (p.gUID == opening.P3 && !isLoadP1)
                            {
                                bayP3 = new Vector2((float)p.x, (float)p.y);
                                isLoadP1 = true;
                            }
                            if (p.gUID == opening.P4 && !isLoadP2)
                            {
                                bayP4 = new Vector2((float)p.x, (float)p.y);
                                isLoadP2 = true;
                            }
                            if (isLoadP1 && isLoadP2)
                                break;
                        }
                        DownloadAndCreateAssect.downloadAndCreateAssect.createDoorWin2DGObjByScaningData(wall, null, bayWindow, opening, bayP3, bayP4);
                    }
                    else if (opening.Type == "拐角飘窗")
                    {
                        // "拐角飘窗" gets no window object. Its two walls were added before the Athena
                        // step.
                        continue;
                    }
                    else if (opening.Type == "门" || opening.Type == "入户门")
                    {
                        // Both "门" and "入户门" become a door with the "_200_2200" samples, and each
                        // keeps its own Type string.
                        string samples = scaledOpeningWidth + "_200_2200";
                        RoomWallDoorDto door = RoomWallDoorDto.CreateDoorByScaningData(wall.gUID, opening.Type, distance, samples);
                        wall.WallDoorList.Add(door);
                        DownloadAndCreateAssect.downloadAndCreateAssect.createDoorWin2DGObjByScaningData(wall, door, null, opening, Vector2.zero, Vector2.zero);
                    }
                }
            }
        }
        // These two calls run even when scaningDto is null. They re-centre the anchor and apply
        // the parent scale.
        ShareMethods.Goto3DSetHouseCenterPoint(null);      //锚点回到零点                
        setCurHouseAnParentScale();
    }

    /// <summary>
    /// This coroutine tears the current house down in stages and waits one frame between stages.
    /// The data lists are emptied near the end, so a caller that rebuilds must wait for the whole
    /// coroutine, for example with yield return.
    /// </summary>
    IEnumerator clearScanningData()
    {      
        // Destroy is deferred until the end of the frame, so the children stay in place and
        // childCount does not shrink while this index loop runs. Only children whose name is
        // longer than 20 characters are removed. A 36-character Guid string would qualify, while a
        // short fixed name would not.
        for (int i = 0; i < GlobalObject.houseAnchor.transform.childCount; i++)
        {
            GameObject go = GlobalObject.houseAnchor.transform.GetChild(i).gameObject;
            if (go.name.Length > 20)
            {
                Destroy(go); go = null;
            }
        }
        yield return 0;
        for (int i = 0; i < GlobalObject.lines.transform.childCount; i++)
        {
            GameObject go = GlobalObject.lines.transform.GetChild(i).gameObject;
            if (go.name.Length > 20)
            {
                Destroy(go); go = null;
            }
        }
        yield return 0;
        for (int i = 0; i < GlobalObject.points.transform.childCount; i++)
        {
            GameObject go = GlobalObject.points.transform.GetChild(i).gameObject;
            // "DefGObj_horizontalLine" is 22 characters long. It would pass the length test, so it
            // needs this explicit exception to survive.
            if (go.name.Length > 20 && go.name != "DefGObj_horizontalLine")
            {
                Destroy(go); go = null;
            }
        }
        yield return 0;
        for (int i = 0; i < GlobalObject.flools.transform.childCount; i++)
        {
            GameObject go = GlobalObject.flools.transform.GetChild(i).gameObject;
            if (go.name.Length > 20)
            {
                Destroy(go); go = null;
            }
        }

        yield return 0;
        for (int i = 0; i < GlobalObject.furniturePanel.transform.childCount; i++)
        {
            GameObject go = GlobalObject.furniturePanel.transform.GetChild(i).gameObject;
            if (go.name.Length > 20)
            {
                Destroy(go); go = null;
            }
        }

        yield return 0;
        // Every non-null object in gaLoadBox2DList is destroyed, and loaderObjectDic is emptied
        // afterwards.
        for (int i = 0; i < CHouse2D.cHouse2D.gaLoadBox2DList.Count; ++i)
        {
            GameObject go = CHouse2D.cHouse2D.gaLoadBox2DList[i];
            if (go != null)
            {
                Destroy(go); go = null;
            }
        }
        ShareMethods.shareMethods.loaderObjectDic.Clear();

        yield return 0;
        foreach (string textureKey in ShareMethods.shareMethods.textureAssetDic.Keys)
        { Texture2D texture = ShareMethods.shareMethods.textureAssetDic[textureKey]; if (texture != null) { texture = null; } }
        ShareMethods.shareMethods.textureAssetDic.Clear();

        yield return 0;
        foreach (string materialKey in ShareMethods.loadedMaterial.Keys)
        {
            Material material = ShareMethods.loadedMaterial[materialKey];
            if (material != null)
            {
                // Passing true lets DestroyImmediate destroy the material even when it is an
                // asset. Unity does not allow plain Destroy on an asset.
                DestroyImmediate(material, true);
                material = null;
            }
        }
        ShareMethods.loadedMaterial.Clear();

        //清空数据
        ShareMethods.currentProgramData.Scale = 10;
        // These defaults apply to the next house. Scale 10 becomes the starting divisor in
        // CreateHouselayoutSolutionByScanningJson. ProviderVersion 1 makes Goto3DClickDown use
        // Go3D and makes Goto3DHomeClickDown refuse the overview.
        ShareMethods.currentProgramData.amount = 0;
        ShareMethods.currentProgramData.HouseLayoutSolutionArea = 0;
        ShareMethods.currentProgramData.lightvalue = 0;
        ShareMethods.currentProgramData.houseHeight = 2.8f;
        ShareMethods.currentProgramData.ProviderType = 1;
        ShareMethods.currentProgramData.basicsProviderType = 1;
        ShareMethods.currentProgramData.ProviderVersion = 1;

        //创建的点和墙都删除 
        ShareMethods.currentProgramData.PointList.Clear();
        // Both the DTO lists and the Athena point and wall lists are emptied.
        ShareMethods.currentProgramData.WallList.Clear();
        ShareMethods.currentProgramData.RoomList.Clear();

        DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Points.Clear();
        DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls.Clear();
        // Unused assets are unloaded only after the caches above have dropped their references.
        // The frame waits separate this step from GC.Collect and from whatever the caller does
        // next.
        Resources.UnloadUnusedAssets();
        yield return new WaitForEndOfFrame();
        GC.Collect();
        yield return new WaitForEndOfFrame();
    }

    /// <summary>
    /// This coroutine saves the current house as a new one and hands the JSON to
    /// fnReturnSaveAsNewHousetoIOS. The main image names come from one of two sources. Without
    /// solution textures, a new image is produced and awaited first: SaveDefImage when DisplayType
    /// is 1, otherwise CutImage. With solution textures, the names are taken from the first
    /// texture.
    /// </summary>
    public IEnumerator saveAsNewHouse()
    {
        if (ShareMethods.currentProgramData.solutionTextures == null || ShareMethods.currentProgramData.solutionTextures.Count == 0)
        {
            if (ShareMethods.currentProgramData.DisplayType == 1)
            {
                yield return StartCoroutine(CHouse3D.cHouse3D.SaveDefImage());

            }
            else
            {
                yield return StartCoroutine(CHouse3D.cHouse3D.CutImage(true));
            }

        }
        else
        {
            if (ShareMethods.currentProgramData.solutionTextures[0].downLoadUrl != null && ShareMethods.currentProgramData.solutionTextures[0].downLoadUrl.Length > 0)
            {
                // Each image name is the text after the last '/', so "img/main.jpg" gives
                // "main.jpg", and a URL with no '/' is used whole. SmallImageUrl is split the same
                // way, but only when downLoadUrl is non-empty.
                string[] strs = ShareMethods.currentProgramData.solutionTextures[0].downLoadUrl.Split('/');
                ShareMethods.currentProgramData.MainImageFullName = strs[strs.Length - 1];
                string[] strms = ShareMethods.currentProgramData.solutionTextures[0].SmallImageUrl.Split('/');
                ShareMethods.currentProgramData.MainSmallImageFullName = strms[strms.Length - 1];
            }
        }
        ShareMethods.currentProgramData.GaiaHouseSolutionDataString = AccurateDrawCreateGObj.current.drawingEnginee.ToString();
        drawRoomScript.setSaveRoomProductIDs(ShareMethods.currentProgramData);
        ShareMethods.currentProgramData.texturechangecolors = ShareMethods.shareMethods.GetCurTextureChangeColorsData();
        ShareMethods.shareMethods.GetShareAIRoomData(ShareMethods.currentProgramData);

        // Writing the data to JSON and reading it back with LitJson yields a separate
        // HouseLayoutSolutionDto. The product list and originalGUID below are set on that object,
        // not on ShareMethods.currentProgramData.
        string jsonvalue = JsonMapper.ToJson(ShareMethods.currentProgramData);
        HouseLayoutSolutionDto returnHouseDto = JsonMapper.ToObject<HouseLayoutSolutionDto>(jsonvalue);

        List<ProductDtos> pros = new List<ProductDtos>();
        // Rooms with DeleteStatus 1 are skipped. Products from every other room are gathered into
        // one list.
        foreach (RoomDto room in ShareMethods.currentProgramData.RoomList)
        {
            if (room.DeleteStatus == 1)
            {
                continue;
            }
            List<ProductDtos> CurProducts;
            CHouse3D.cHouse3D.GetProductAndWuCaiList(room, out CurProducts);
            pros.AddRange(CurProducts);
        }

        returnHouseDto.ProductsList = pros;

        drawRoomScript.ChangeCurDataGUID(returnHouseDto, true);
        // originalGUID records the gUID of the data the copy was made from.
        returnHouseDto.originalGUID = ShareMethods.currentProgramData.gUID;


        string returnJson = JsonMapper.ToJson(returnHouseDto);
        if (Application.platform == RuntimePlatform.OSXEditor)
        {
            //存储JOSN到测试文件夹
            string testJsonPath = ShareMethods.ReturnChoosePath("JSONDATA.txt", string.Empty).Replace("file://", string.Empty);
            ShareMethods.CreateU3dLogFile(testJsonPath, returnJson);
        }
        CUserInterface.fnReturnSaveAsNewHousetoIOS(returnJson);
    }

    /// <summary>
    /// 移动端画简单房间 直接绘制房间
    /// </summary>
    /// <param name="roomType"></param>
    public void MobileCreateDefaultRoomByRoomType(CreateRoomType roomType)
    {
        // The presets are corner lists centred on the origin. For example, RoomTypeRect gives a
        // 500 by 500 square from (-250, -250) to (250, 250). RoomTypeConcave and RoomTypeCross add
        // no points here, so MobileCreateRoomByPoints runs with an empty list and creates no
        // points or walls.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MobileCreateDefaultRoomByRoomType" + roomType);
        GlobalObject.houseAnchor.transform.localPosition = Vector3.zero;
        CHouse2D_UndoAndRedo.isRecordHave2D = true;
        // RoomTypeDraw starts interactive drawing and clears the loading indicator instead of
        // building a preset.
        if (roomType == CreateRoomType.RoomTypeDraw)
        {
            BeginDrawRoom();
            CUserInterface.fnSetLoading("0");
        }
        else
        {
            List<Vector2> points = new List<Vector2>();
            switch (roomType)
            {
                case CreateRoomType.RoomTypeRect:
                    points.Add(new Vector2(250f, -250f));
                    points.Add(new Vector2(-250f, -250f));
                    points.Add(new Vector2(-250f, 250f));
                    points.Add(new Vector2(250f, 250f));
                    break;
                case CreateRoomType.RoomTypeL:
                    points.Add(new Vector2(250f, -250f));
                    points.Add(new Vector2(-250f, -250f));
                    points.Add(new Vector2(-250f, 250f));
                    points.Add(new Vector2(0f, 250f));
                    points.Add(new Vector2(0f, 0f));
                    points.Add(new Vector2(250f, 0f));
                    break;
                case CreateRoomType.RoomTypeConvex:
                    points.Add(new Vector2(300f, -300f));
                    points.Add(new Vector2(-300f, -300f));
                    points.Add(new Vector2(-300f, 100f));
                    points.Add(new Vector2(-100f, 100f));
                    points.Add(new Vector2(-100f, 300f));
                    points.Add(new Vector2(100f, 300f));
                    points.Add(new Vector2(100f, 100f));
                    points.Add(new Vector2(300f, 100f));
                    break;
                case CreateRoomType.RoomTypeLMirror:
                    points.Add(new Vector2(250f, -250f));
                    points.Add(new Vector2(-250f, -250f));
                    points.Add(new Vector2(-250f, 0f));
                    points.Add(new Vector2(0f, 0f));
                    points.Add(new Vector2(0f, 250f));
                    points.Add(new Vector2(250f, 250f));
                    break;
                case CreateRoomType.RoomTypeConvexMirror:
                    points.Add(new Vector2(300f, -100f));
                    points.Add(new Vector2(100f, -100f));
                    points.Add(new Vector2(100f, -300f));
                    points.Add(new Vector2(-100f, -300f));
                    points.Add(new Vector2(-100f, -100f));
                    points.Add(new Vector2(-300f, -100f));
                    points.Add(new Vector2(-300f, 300f));
                    points.Add(new Vector2(300f, 300f));
                    break;
                case CreateRoomType.RoomTypeConcave:
                    break;
                case CreateRoomType.RoomTypeCross:
                    break;
            }
            MobileCreateRoomByPoints(points);
        }
    }

    /// <summary>
    /// 根据点集合 移动端绘制房间
    /// </summary>
    /// <param name="points"></param>
    void MobileCreateRoomByPoints(List<Vector2> points)
    {
        // Both selection markers are moved 10000 units away, out of the drawing.
        GlobalObject.pointChooseState.transform.localPosition = new Vector3(10000f, 10000f, 10000f);
        GlobalObject.wallChooseState.transform.localPosition = new Vector3(10000f, 10000f, 10000f);
        List<RoomPointDto> roomPoints = new List<RoomPointDto>();

        // Each corner gets a new Guid and a point GameObject. It is added to both the local list
        // and PointList, so the wall indexes below follow the point order.
        for (int i = 0; i < points.Count; i++)
        {
            RoomPointDto roomPoint = new RoomPointDto();
            roomPoint.gUID = Guid.NewGuid().ToString();
            roomPoint.x = points[i].x;
            roomPoint.y = points[i].y;
            roomPoint.DeleteStatus = 0;
            DrawHouseImage.current.CreatePointGObj(roomPoint, points[i], true);
            roomPoints.Add(roomPoint);
            ShareMethods.currentProgramData.PointList.Add(roomPoint);
        }

        // Walls join each point to the next, and the last point back to the first. With 4 points
        // the walls are 0-1, 1-2, 2-3 and 3-0. A single point gives one wall from that point to
        // itself.
        for (int j = 0; j < roomPoints.Count; j++)
        {
            int nIndex1 = j;
            int nIndex2 = j + 1;
            if (j == roomPoints.Count - 1)
            {
                nIndex2 = 0;
            }
            RoomWallDto wallItemData = new RoomWallDto();
            wallItemData.gUID = Guid.NewGuid().ToString();
            wallItemData.BeginPointGUID = roomPoints[nIndex1].gUID;
            wallItemData.EndPointGUID = roomPoints[nIndex2].gUID;
            wallItemData.DeleteStatus = 0;
            wallItemData.thickness = ShareMethods.lineWidth;
            ShareMethods.currentProgramData.WallList.Add(wallItemData);
        }

        // The Athena model is built only after all points and walls are in the DTO lists. The
        // camera target then uses PointList with the value 2800.
        DrawHouseV2SenseController.Instance.CreateAthenaRoomByRoomDto();
        DrawHouseImage.current.ReloadAllWall(true, true, ShareMethods.currentProgramData.WallList);
        EndDrawRoom();
        cHouse3D_Set3DCam.SetCameraTargetPosition(ShareMethods.currentProgramData.PointList, 2800);
        CUserInterface.fnSetLoading("0");
    }

    /// <summary>
    /// PC 端 点击房间菜单直接绘制房间
    /// </summary>
    /// <param name="roomType"></param>
    public void CreateDefaultRoomByRoomType(CreateRoomType roomType)
    {
        // Both branches set isDrawRoom. While it stays true, AccurateDrawGo3DHome refuses to open
        // the overview.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateDefaultRoomByRoomType" + roomType);
        GlobalObject.houseAnchor.transform.localPosition = Vector3.zero;
        CHouse2D_UndoAndRedo.isRecordHave2D = true;
        // "RoomTypeDraw" only switches to free drawing mode; the user places the points.
        if (roomType == CreateRoomType.RoomTypeDraw)
        {
            isAccurateDrawRoom = false;
            isDrawRoom = true;
        }
        else
        {
            isDrawRoom = true;
            List<Vector2> points = new List<Vector2>();
            // Each list here has one corner fewer than the matching list in
            // MobileCreateDefaultRoomByRoomType. For example, RoomTypeRect has three corners and
            // lacks (250, 250), and RoomTypeL lacks (250, 0). RoomTypeConcave lists seven corners
            // and RoomTypeCross eleven, where the mobile version leaves both empty.
            switch (roomType)
            {
                case CreateRoomType.RoomTypeRect:
                    points.Add(new Vector2(250f, -250f));
                    points.Add(new Vector2(-250f, -250f));
                    points.Add(new Vector2(-250f, 250f));
                    break;
                case CreateRoomType.RoomTypeL:
                    points.Add(new Vector2(250f, -250f));
                    points.Add(new Vector2(-250f, -250f));
                    points.Add(new Vector2(-250f, 250f));
                    points.Add(new Vector2(0f, 250f));
                    points.Add(new Vector2(0f, 0f));
                    break;
                case CreateRoomType.RoomTypeConvex:
                    points.Add(new Vector2(300f, -300f));
                    points.Add(new Vector2(-300f, -300f));
                    points.Add(new Vector2(-300f, 100f));
                    points.Add(new Vector2(-100f, 100f));
                    points.Add(new Vector2(-100f, 300f));
                    points.Add(new Vector2(100f, 300f));
                    points.Add(new Vector2(100f, 100f));
                    break;
                case CreateRoomType.RoomTypeLMirror:
                    points.Add(new Vector2(250f, -250f));
                    points.Add(new Vector2(-250f, -250f));
                    points.Add(new Vector2(-250f, 0f));
                    points.Add(new Vector2(0f, 0f));
                    points.Add(new Vector2(0f, 250f));
                    break;
                case CreateRoomType.RoomTypeConvexMirror:
                    points.Add(new Vector2(300f, -100f));
                    points.Add(new Vector2(100f, -100f));
                    points.Add(new Vector2(100f, -300f));
                    points.Add(new Vector2(-100f, -300f));
                    points.Add(new Vector2(-100f, -100f));
                    points.Add(new Vector2(-300f, -100f));
                    points.Add(new Vector2(-300f, 300f));
                    break;
                case CreateRoomType.RoomTypeConcave:
                    points.Add(new Vector2(300f, -300f));
                    points.Add(new Vector2(-300f, -300f));
                    points.Add(new Vector2(-300f, 300f));
                    points.Add(new Vector2(-100f, 300f));
                    points.Add(new Vector2(-100f, 100f));
                    points.Add(new Vector2(100f, 100f));
                    points.Add(new Vector2(100f, 300f));
                    break;
                case CreateRoomType.RoomTypeCross:
                    points.Add(new Vector2(300f, -100f));
                    points.Add(new Vector2(100f, -100f));
                    points.Add(new Vector2(100f, -300f));
                    points.Add(new Vector2(-100f, -300f));
                    points.Add(new Vector2(-100f, -100f));
                    points.Add(new Vector2(-300f, -100f));
                    points.Add(new Vector2(-300f, 100f));
                    points.Add(new Vector2(-100f, 100f));
                    points.Add(new Vector2(-100f, 300f));
                    points.Add(new Vector2(100f, 300f));
                    points.Add(new Vector2(100f, 100f));
                    break;
            }
            FreeDrawRoom.current.CreateRoomByPoints(points);
        }
        // This runs for every room type, including RoomTypeDraw.
        ShareMethods.shareMethods.SetBatchChangeTexturesBtnStatus();
    }


    /// <summary>
    /// ProviderVersion 1 refuses the overview with a toast. Any other version goes to
    /// AccurateDrawGo3DHome.
    /// </summary>
    public void Goto3DHomeClickDown()
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Goto3DHomeClickDown");

        if (ShareMethods.currentProgramData.ProviderVersion == 1)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Goto3DHomeClickDown1");
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("该样板间不支持鸟瞰功能", 0);

        }
        else
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Goto3DHomeClickDown2");
            AccurateDrawGo3DHome();

        }
    }
    /// <summary>
    /// ProviderVersion 1 uses Go3D(true). Any other version uses AccurateDrawGo3D.
    /// </summary>
    public void Goto3DClickDown()
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Goto3DClickDown");

        if (ShareMethods.currentProgramData.ProviderVersion == 1)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Goto3DClickDown1");
            Go3D(true);
        }
        else
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Goto3DClickDown2");
            AccurateDrawGo3D();
        }
    }


    /// <summary>
    /// The method only leaves HomeMode. In any other mode the call does nothing beyond the log
    /// line.
    /// </summary>
    public void From3DHomeTo2D()
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("From3DHomeTo2D");
        if (AppCurrentMode == AppMode.HomeMode)
        { AppCurrentMode = AppMode.NormalMode; Clear3DHome(); }
    }

    /// <summary>
    /// The checks run in a fixed order: no rooms, facsimileStart, isDrawRoom, isAddProductGroup,
    /// then any open room. Each failing check shows a toast and returns before the loading
    /// indicator is shown. On success the app enters HomeMode, unused products are removed globally
    /// and per room, and CreatRoom builds the rooms.
    /// </summary>
    private void AccurateDrawGo3DHome()
    {
        // The texture quality is set to "Low" before any check, so it stays set even when a check
        // returns early.
        ShareMethods.shareMethods.curTextureQuality = "Low";
        ShareMethods.shareMethods.AddLogStrMessage("AccurateDrawGo3D  begin");
        if (AccurateDrawCreateGObj.current.drawingEnginee.Result.Rooms.Count <= 0)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("AccurateDrawGo3DHome 请先画房间");
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("请先画房间", 0);
          
            return;
        }

        if (facsimileStart)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("AccurateDrawGo3DHome 正在设置临摹底图");
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("正在设置临摹底图", 0);
           
            return;
        }

        if (isDrawRoom)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("AccurateDrawGo3DHome 请先画房间");
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("请先画房间", 0);
      
            return;
        }

        if (ShareMethods.shareMethods.isAddProductGroup)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("AccurateDrawGo3DHome 正在设置组合");
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("正在设置组合", 0);


            return;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("AccurateDrawGo3DHome 1");
        bool hasOpenRoom = false;
        // The flag is set when any room is not closed. One open room blocks the
        // whole overview.
        foreach (GaiaRoom room in AccurateDrawCreateGObj.current.drawingEnginee.Result.Rooms)
        {
            if (!room.IsClosed)
            {
                hasOpenRoom = true;
                break;
            }
        }
        if (hasOpenRoom)
        {
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("请先闭合房间", 0);
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("AccurateDrawGo3DHome 请先闭合房间");
            return;
        }

        CUserInterface.fnSetLoading("1");

        if (AccurateDrawCreateGObj.current.drawingEnginee.Result.Rooms.Count >= 1)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("AccurateDrawGo3DHome 进入3D时清理2D删除的物体");
            AppCurrentMode = AppMode.HomeMode;
            ShareMethods.shareMethods.clearAll2DDontUsedPro();
            List<GaiaRoom> Rooms = AccurateDrawCreateGObj.current.drawingEnginee.Result.Rooms;
            // Each room's unused products are removed using the RoomDto found by that room's GUID.
            foreach (GaiaRoom gaiaRoom in AccurateDrawCreateGObj.current.drawingEnginee.Result.Rooms)
            {
                RoomDto roomDto = ShareMethods.GetRoomDtoDataByGUID(gaiaRoom.GUID);
                ShareMethods.shareMethods.clearDontUsedProByIDs(ShareMethods.shareMethods.getRemoveProductIDsByRoom(roomDto), roomDto);
            }
            StartCoroutine(CreatRoom(Rooms));
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("AccurateDrawGo3DHome end");
    }

    /// <summary>
    /// For each room, products are gathered with getNy3DAllProducts and Go3DIsCreateDoorWin and
    /// dontRenderRoom are cleared. AccurateDrawGo3DByAsynchronous is then started without waiting,
    /// so the rooms load side by side. This coroutine itself ends after one end-of-frame wait.
    /// </summary>
    IEnumerator CreatRoom(List<GaiaRoom> _currentHome)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreatRoom  创建 3D家（预览所有房间）方法");
        foreach (GaiaRoom room in _currentHome)
        {
            ShareMethods.shareMethods.getNy3DAllProducts(room);
            ShareMethods.clearNullWallObject();
            Go3DIsCreateDoorWin.Clear();
            dontRenderRoom.Clear();
            CSencesController.Instance.fnreutrnDownLoadNum3D(ShareMethods.my3DProductTheCurrentLoad);
            StartCoroutine(AccurateDrawGo3DByAsynchronous(room, false));
        }
        yield return new WaitForEndOfFrame();
    }
}
