/*
 * Fills a CloudRenderResult for one room from the room's data and from live scene objects: the
 * outline and product data for TiJiaoXian and DingXian, the sun, added lights, the camera pose,
 * the floor outline points and the wall doors. Each method writes straight into the passed
 * cloudRender, so the caller decides the order. The floor outline comes from
 * SetCloudRenderResultPointData_Accurate when a GaiaRoom exists. Otherwise
 * SetCloudRenderResultPointData builds it and may call addWallMeshPointToCloudrenderPoints to
 * splice in wall-mesh corners. Plan coordinates are scaled by exceptNum, and some scene objects
 * are briefly unparented so their local transform reads as a world transform.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public partial class CHouse3D : MonoBehaviour
{
    #region 提交线定线
    /** 设置渲染结果的提交线 数据
    */
    private void SetCloudRenderResultTiJiaoXianAndDingXian(CloudRenderResult cloudRender, RoomDto _room)
    {
        // Takes the TiJiaoXian and DingXian product, texture and height from the side of each room
        // wall that faces the clicked room. It then builds one floor-level ring of wall begin
        // points and stores it as the outline for whichever of the two was found.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCloudRenderResultTiJiaoXianAndDingXian start");
        // These flags turn true only when some wall side holds a real product ID, and they decide
        // at the end whether the outline list is assigned at all.
        bool hasTiJiaoXian = false;
        bool hasDingXian = false;
        // Walls are visited in WallGUIDList order, and each match overwrites the texture and
        // height fields, so the last wall with a product decides the values.
        foreach (var wallGuid in _room.WallGUIDList)
        {
            RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(wallGuid);
            // The value stays 0 when currentClickRoomGUID is empty or when neither side belongs to
            // the clicked room, and then neither branch below reads the wall.
            int wallSideIndex = 0;//墙的面，0默认，1=A，2=B
            if (ShareMethods.currentClickRoomGUID != string.Empty)//如果是浴室材质，那么默认的地砖和踢脚线为null,需要判定当前点击的房间GUID
            {
                RoomDto aRoomDto = null;
                RoomDto bRoomDto = null;
                // The out values are the rooms on side A and side B of the wall; either may be
                // null, so each is checked before its gUID is read.
                ShareMethods.Get2DWallMeshInRoom(wallDto, out aRoomDto, out bRoomDto);
                // When both sides belong to the clicked room, the wall lies inside that room and
                // gives no side to read, so it is skipped.
                if (aRoomDto != null && aRoomDto.gUID == ShareMethods.currentClickRoomGUID && bRoomDto != null && bRoomDto.gUID == ShareMethods.currentClickRoomGUID)
                {
                    continue;
                }
                // Side A is tested first, so a wall that somehow matched on both sides would
                // already have been skipped above.
                if (aRoomDto != null && aRoomDto.gUID == ShareMethods.currentClickRoomGUID)
                {
                    wallSideIndex = 1;
                }
                else if (bRoomDto != null && bRoomDto.gUID == ShareMethods.currentClickRoomGUID)
                {
                    wallSideIndex = 2;
                }
            }
            if (wallSideIndex == 1)
            {
                // An ID counts only when it is non-null, non-empty and not the string "0", so "0"
                // means no product on that side.
                if (wallDto.WallMeshATiJiaoXianID != null && wallDto.WallMeshATiJiaoXianID != string.Empty && wallDto.WallMeshATiJiaoXianID != "0")
                {
                    hasTiJiaoXian = true;
                    cloudRender.TiJiaoXianTextureID = CSencesController.Instance.fnGetTextureIDByProductID(wallDto.WallMeshATiJiaoXianID);
                    cloudRender.TiJiaoXianHeight = wallDto.WallMeshATiJiaoXianHeight;
                }
                if (wallDto.WallMeshADingXianID != null && wallDto.WallMeshADingXianID != string.Empty && wallDto.WallMeshADingXianID != "0")
                {
                    hasDingXian = true;
                    cloudRender.DingXianTextureID = CSencesController.Instance.fnGetTextureIDByProductID(wallDto.WallMeshADingXianID);
                    cloudRender.DingXianHeight = wallDto.WallMeshADingXianHeight;
                }
            }
            else if (wallSideIndex == 2)
            {
                if (wallDto.WallMeshBTiJiaoXianID != null && wallDto.WallMeshBTiJiaoXianID != string.Empty && wallDto.WallMeshBTiJiaoXianID != "0")
                {
                    hasTiJiaoXian = true;
                    cloudRender.TiJiaoXianTextureID = CSencesController.Instance.fnGetTextureIDByProductID(wallDto.WallMeshBTiJiaoXianID);
                    cloudRender.TiJiaoXianHeight = wallDto.WallMeshBTiJiaoXianHeight;
                }
                if (wallDto.WallMeshBDingXianID != null && wallDto.WallMeshBDingXianID != string.Empty && wallDto.WallMeshBDingXianID != "0")
                {
                    hasDingXian = true;
                    cloudRender.DingXianTextureID = CSencesController.Instance.fnGetTextureIDByProductID(wallDto.WallMeshBDingXianID);
                    cloudRender.DingXianHeight = wallDto.WallMeshBDingXianHeight;
                }
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCloudRenderResultTiJiaoXianAndDingXian 2");
        //判断房间是不是顺时针
        List<UnityEngine.Vector2> PointList = new List<UnityEngine.Vector2>();
        // Only straight walls of this room feed the winding test, and only with their begin point,
        // so arc walls play no part in the orientation decision.
        foreach (var wall in cloudRender.Walls)
        {
            if (wall.isArcWall)
            {
                continue;
            }
            if (!_room.WallGUIDList.Contains(wall.wallGUID))
            {
                continue;
            }
            UnityEngine.Vector2 beginPoint = new UnityEngine.Vector2((float)wall.BeginX, (float)wall.BeginY);
            PointList.Add(beginPoint);
        }

        //判断点的顺序，暂时按逆时针处理 反了
        bool isClockWise = DrawRoomScript.drawRoomScript.shareMathD.JudgeClockwise(PointList);

        // Both branches emit the begin points of this room's walls, one in list order and one in
        // reverse, so a ring that JudgeClockwise does not report as clockwise is flipped before
        // output.
        List<CloudRenderPointDto> pointList = new List<CloudRenderPointDto>();
        if (isClockWise)
        {
            foreach (var wall in cloudRender.Walls)
            {
                if (!_room.WallGUIDList.Contains(wall.wallGUID))
                {
                    continue;
                }
                if (wall.isArcWall)
                {
                    // Arc points are copied up to Count - 2, so the final arc point of each arc
                    // wall is not emitted here.
                    for (int i = 0; i < wall.arcPointList.Count - 1; i++)
                    {
                        CloudRenderPointDto arcPoint = wall.arcPointList[i];
                        CloudRenderPointDto point = new CloudRenderPointDto();
                        point.X = arcPoint.X;
                        // Points lie on the floor plane: Y is fixed at 0 and the plan Y value is
                        // carried in Z.
                        point.Y = 0;
                        point.Z = arcPoint.Z;
                        pointList.Add(point);
                    }
                }
                else
                {
                    CloudRenderPointDto beginPoint = new CloudRenderPointDto();
                    beginPoint.X = wall.BeginX;
                    beginPoint.Y = 0;
                    beginPoint.Z = wall.BeginY;
                    // Straight walls shorter than 0.05 drop their begin point, so a wall of length
                    // 0.03 adds nothing and a wall of length 0.05 adds its corner.
                    if (wall.WallLength >= 0.05f)
                        pointList.Add(beginPoint);
                }

                // The closing point is the begin point of Walls[0], added after the last listed
                // wall. It only appears when that last wall belongs to this room, because the
                // continue above skips it otherwise.
                if (wall == cloudRender.Walls[cloudRender.Walls.Count - 1])
                {
                    CloudRenderWallDto closingWall = cloudRender.Walls[0];
                    CloudRenderPointDto closingPoint = new CloudRenderPointDto();
                    closingPoint.X = closingWall.BeginX;
                    closingPoint.Y = 0;
                    closingPoint.Z = closingWall.BeginY;
                    pointList.Add(closingPoint);
                }
            }
        }
        else
        {
            // The reverse walk applies the same room filter, arc handling and length threshold as
            // the forward branch, just from the end of the list.
            for (int i = cloudRender.Walls.Count - 1; i >= 0; i--)
            {
                CloudRenderWallDto wall = cloudRender.Walls[i];
                if (!_room.WallGUIDList.Contains(wall.wallGUID))
                {
                    continue;
                }
                if (wall.isArcWall)
                {
                    // Reverse walk over the arc starts at Count - 2, so the last arc point is
                    // skipped as in the clockwise branch, keeping one copy of each shared corner in
                    // reversed order.
                    for (int k = wall.arcPointList.Count - 2; k >= 0; k--)
                    {
                        CloudRenderPointDto arcPoint = wall.arcPointList[k];
                        CloudRenderPointDto point = new CloudRenderPointDto();
                        point.X = arcPoint.X;
                        point.Y = 0;
                        point.Z = arcPoint.Z;
                        pointList.Add(point);
                    }
                }
                else
                {
                    CloudRenderPointDto beginPoint = new CloudRenderPointDto();
                    beginPoint.X = wall.BeginX;
                    beginPoint.Y = 0;
                    beginPoint.Z = wall.BeginY;
                    if (wall.WallLength >= 0.05f)
                        pointList.Add(beginPoint);
                }

                // In reverse order the ring ends at Walls[0], so the closing point is the begin
                // point of the last listed wall.
                if (wall == cloudRender.Walls[0])
                {
                    CloudRenderWallDto closingWall = cloudRender.Walls[cloudRender.Walls.Count - 1];
                    CloudRenderPointDto closingPoint = new CloudRenderPointDto();
                    closingPoint.X = closingWall.BeginX;
                    closingPoint.Y = 0;
                    closingPoint.Z = closingWall.BeginY;
                    pointList.Add(closingPoint);
                }
            }
        }

        // When both are present, DingXianPoints and TiJiaoXianPoints receive the same list
        // instance.
        if (hasDingXian)
            cloudRender.DingXianPoints = pointList;
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCloudRenderResultTiJiaoXianAndDingXian 3");
        if (hasTiJiaoXian)
            cloudRender.TiJiaoXianPoints = pointList;
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCloudRenderResultTiJiaoXianAndDingXian end");
    }
    #endregion

    #region 自然光
    /*
     * 设置自然光数据
     */
    private void SetCloudRenderResultSun(CloudRenderResult cloudRender, RoomDto _room)
    {
        // Copies the room's sun settings into cloudRender.Sun and leaves Sun untouched when there
        // is nothing to copy.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCloudRenderResultSun start"); 
        // A null room, a missing sunDto or a closed sun all return before any field is written, so
        // IsOpen keeps whatever value it had.
        if (_room == null || _room.sunDto == null || !_room.sunDto.isOpen)
        { 
            return;
        }
        cloudRender.Sun.IsOpen = true;

        // Only status 1 sets IsAM; every other status value gives false.
        if (_room.sunDto.status == 1)
        {
            cloudRender.Sun.IsAM = true;
        }
        else
        {
            cloudRender.Sun.IsAM = false;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCloudRenderResultSun 2");
        double cX = 0;
        double cZ = 0;
        // The coordinate string is split on '_' as x then z, and each part is divided by
        // exceptNum. For example, "1500_2000" gives 1500/exceptNum and 2000/exceptNum. With fewer
        // than two parts the position stays at 0,0, and a part that is not a number makes
        // double.Parse throw.
        if (_room.sunDto.coordinate != null && _room.sunDto.coordinate.Split('_').Length >= 2)
        {
            cX = double.Parse(_room.sunDto.coordinate.Split('_')[0]) / ShareMethods.exceptNum;
            cZ = double.Parse(_room.sunDto.coordinate.Split('_')[1]) / ShareMethods.exceptNum;
        }
        cloudRender.Sun.Position = new CloudRenderPointDto();
        cloudRender.Sun.Position.X = cX;
        // Height is divided by both exceptNum and furnitureScale, while X and Z are divided by
        // exceptNum only.
        cloudRender.Sun.Position.Y = _room.sunDto.marginFloor / ShareMethods.exceptNum / ShareMethods.furnitureScale;
        cloudRender.Sun.Position.Z = cZ;
        cloudRender.Sun.waiJing = _room.sunDto.waiJing;
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCloudRenderResultSun 3");
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCloudRenderResultSun end");
    }
    #endregion

    /// <summary>
    /// 设置灯光数据
    /// </summary>
    private void SetCloudRenderResultLight(CloudRenderResult cloudRender, RoomDto _room)
    {
        // Converts each added light of the room into a CloudRenderLightDto with position, size,
        // colour, brightness and rotation, plus a target point for types other than 201–203, and
        // appends it to CustomizedLights.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCloudRenderResultLight start");
        // A null or empty addLightList returns at once, so CustomizedLights is left as it was.
        if (_room.addLightList == null || _room.addLightList.Count <= 0)
        {
            return;
        }
        foreach (LightDto tt in _room.addLightList)
        {
            if (tt == null)
                continue;
            CloudRenderLightDto lightData = new CloudRenderLightDto();
            // lightType is parsed as an int here but compared as a string below, so it must be a
            // numeric string.
            lightData.LightType = int.Parse(tt.lightType);
            // size must hold at least two '_'-separated numbers, read as length then width; unlike
            // coordinate, it has no fallback when parts are missing.
            lightData.Length = double.Parse(tt.size.Split('_')[0]);
            lightData.Width = double.Parse(tt.size.Split('_')[1]);
            double X = 0;
            // Height above the floor is scaled the same way as the sun's: by exceptNum and then by
            // furnitureScale.
            double MarginFloorY = (tt.marginFloor / ShareMethods.exceptNum / ShareMethods.furnitureScale);
            double Z = 0;
            if (tt.coordinate != null && tt.coordinate.Split('_').Length >= 2)
            {
                X = double.Parse(tt.coordinate.Split('_')[0]) / ShareMethods.exceptNum;
                Z = double.Parse(tt.coordinate.Split('_')[1]) / ShareMethods.exceptNum;
            }

            lightData.Pointion = new CloudRenderPointDto();
            lightData.Pointion.X = X;
            lightData.Pointion.Y = MarginFloorY;
            lightData.Pointion.Z = Z;
            lightData.Brightness = tt.brightness;
            lightData.Color = tt.color;
            lightData.RotateAngle = new CloudRenderRotateAngle();
            lightData.RotateAngle.X = tt.angleX;
            // Types "201" and "202" add 180 to the Y angle without wrapping, so an angle of 270
            // becomes 450.
            if (tt.lightType == "201" || tt.lightType == "202")
            {
                lightData.RotateAngle.Y = tt.angle + 180;
            }
            else
            {
                lightData.RotateAngle.Y = tt.angle;
            }

            lightData.RotateAngle.Z = tt.angleZ;
            // Types 201, 202 and 203 get no targetPointion at all. Every other type gets one,
            // taken from the scene when the light object exists and from the light's own position
            // otherwise.
            if (tt.lightType != "201" && tt.lightType != "202" && tt.lightType != "203")
            {
                // The light's GameObject is looked up by its GUID, and the VectorPoint child is
                // searched under its first child.
                GameObject aLightObj = ShareMethods.getLightGObjByname(tt.GUID);
                lightData.targetPointion = new CloudRenderPointDto();
                if (aLightObj != null && aLightObj.transform.GetChild(0) != null)
                {
                    GameObject vectorPoint = ShareMethods.GetSubGameObjectBySubName(aLightObj.transform.GetChild(0).gameObject, "VectorPoint");
                    // Detaching VectorPoint makes its localPosition equal its world position for
                    // the read. Setting transform.parent keeps the world pose, and afterwards it
                    // is parented to the light's first child.
                    vectorPoint.transform.parent = null;
                    lightData.targetPointion.X = vectorPoint.transform.localPosition.x;
                    lightData.targetPointion.Y = vectorPoint.transform.localPosition.y;
                    lightData.targetPointion.Z = vectorPoint.transform.localPosition.z;
                    vectorPoint.transform.parent = aLightObj.transform.GetChild(0);
                }
                else
                {
                    //如果没有目标点，那么目标点就是灯坐标
                    lightData.targetPointion.X = X;
                    lightData.targetPointion.Y = MarginFloorY;
                    lightData.targetPointion.Z = Z;
                }
            }
            // Each non-null light adds exactly one entry, in addLightList order.
            cloudRender.CustomizedLights.Add(lightData);
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCloudRenderResultLight end");
    }

    #region 视角
    /// <summary>
    /// 设置视角
    /// </summary>
    private void SetCloudRenderResultCameraData(CloudRenderResult cloudRender, GameObject mainCamera)
    {
        // Writes the camera position, rotation, field of view and near clip plane into
        // cloudRender. The position comes from the panorama camera when isSetQuanJingCamera is
        // set.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCloudRenderResultCameraData start");
        // The panorama camera object is activated before its transform is read; this method never
        // deactivates it.
        if (isSetQuanJingCamera) //是否选择全景镜头
        {
            GlobalObject.quanJingXiangJi.SetActive(true);
        }
        cloudRender.CameraCoordinate = new CloudRenderPointDto();
        if (isSetQuanJingCamera)
        {
            cloudRender.CameraCoordinate.X = GlobalObject.quanJingXiangJi.transform.localPosition.x;
            cloudRender.CameraCoordinate.Y = GlobalObject.quanJingXiangJi.transform.localPosition.y;
            cloudRender.CameraCoordinate.Z = GlobalObject.quanJingXiangJi.transform.localPosition.z;
        }
        else
        {
            cloudRender.CameraCoordinate.X = mainCamera.transform.localPosition.x;
            cloudRender.CameraCoordinate.Y = mainCamera.transform.localPosition.y;
            cloudRender.CameraCoordinate.Z = mainCamera.transform.localPosition.z;
        }
        // Rotation, field of view and clip plane always come from mainCamera, even when the
        // position was taken from the panorama camera.
        cloudRender.CameraAngleRotate = new CloudRenderRotateAngle();
        cloudRender.CameraAngleRotate.X = mainCamera.transform.localRotation.eulerAngles.x;
        cloudRender.CameraAngleRotate.Y = mainCamera.transform.localRotation.eulerAngles.y;
        cloudRender.CameraAngleRotate.Z = mainCamera.transform.localRotation.eulerAngles.z;
        cloudRender.CameraFieldOfView = mainCamera.GetComponent<Camera>().fieldOfView;
        // CameraClippingPlanes receives only the near clip distance; the far plane is not sent.
        cloudRender.CameraClippingPlanes = mainCamera.GetComponent<Camera>().nearClipPlane;
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCloudRenderResultCameraData end");
    }
    #endregion

    #region 获取变动后的房间内点的数据
    private void SetCloudRenderResultPointData_Accurate(CloudRenderResult cloudRender, RoomDto _room)
    {
        // Builds cloudRender.Points from the GaiaRoom's walls when one exists: wall start points,
        // inner arc points, then removal of points that lie on the segment between their
        // neighbours. When no GaiaRoom exists, it falls back to SetCloudRenderResultPointData.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCloudRenderResultPointData_Accurate start");
        // A null result here sends control to the fallback branch at the end, which rebuilds the
        // points from RoomDto data instead.
        GaiaDrawingEnginee.GaiaRoom currentRoom = AccurateDrawShareMathods.current.GetGaiaRoomByRoomGUID(_room.gUID);
        if (currentRoom != null)
        {
           
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCloudRenderResultPointData_Accurate 1");
            List<GaiaDrawingEnginee.GaiaWall> roomWalls = currentRoom.GetWalls();
            foreach (GaiaDrawingEnginee.GaiaWall wall in roomWalls)
            {
                CloudRenderPointDto point = new CloudRenderPointDto();
                // Plan x and y are divided by exceptNum and stored in X and Y, unlike the
                // TiJiaoXian ring, which puts plan y in Z.
                float bx = (wall.StartingPoint.ToVector2().x / exceptNum);
                float by = (wall.StartingPoint.ToVector2().y / exceptNum);
                point.X = bx;
                point.Y = by;

                // A straight wall whose start lies less than 5 unscaled units from its previous
                // wall's start is dropped. For example, starts 3,4 apart (distance 5) are kept,
                // while 3,3 apart (about 4.24) are skipped.
                if (wall.GetLastWall() != null && wall.isArcWall == false)
                {
                    if (UnityEngine.Vector2.Distance(wall.StartingPoint.ToVector2(), wall.GetLastWall().StartingPoint.ToVector2()) < 5)
                        continue;
                }

                cloudRender.Points.Add(point);
                // For arc walls, the start point is followed by the interior arc points 1 to Count
                // - 2; the two arc ends are not repeated.
                if (wall.isArcWall)
                {
                    if (wall.unityArcPoints.Count > 0)
                    {
                        for (int i = 1; i < wall.unityArcPoints.Count - 1; i++)
                        {
                            UnityEngine.Vector3 arcPoint = wall.unityArcPoints[i];
                            CloudRenderPointDto arcp = new CloudRenderPointDto();
                            arcp.X = arcPoint.x / ShareMethods.exceptNum;
                            arcp.Y = arcPoint.y / ShareMethods.exceptNum;
                            cloudRender.Points.Add(arcp);
                        }
                    }
                }
            }
            // Pruning runs only with more than 3 points, so a triangle or smaller set is kept as
            // is.
            if (cloudRender.Points.Count > 3)
            {
                List<CloudRenderPointDto> collinearPoints = new List<CloudRenderPointDto>();
                // Every point is tested against the unmodified list, and removals happen only
                // after the scan, so a removal cannot change which neighbours later points see.
                for (int i = 0; i < cloudRender.Points.Count; i++)
                {
                    CloudRenderPointDto curPoint = cloudRender.Points[i];
                    CloudRenderPointDto prePoint;
                    CloudRenderPointDto nextPoint;
                    // Each point is tested against its previous and next points, wrapping past
                    // both ends, so i is checked against the segment from i-1 to i+1.
                    if (i == cloudRender.Points.Count - 1)
                    {
                        prePoint = cloudRender.Points[i - 1];
                        nextPoint = cloudRender.Points[0];
                    }
                    else if (i == 0)
                    {
                        prePoint = cloudRender.Points[cloudRender.Points.Count - 1];
                        nextPoint = cloudRender.Points[i + 1];
                    }
                    else
                    {
                        prePoint = cloudRender.Points[i - 1];
                        nextPoint = cloudRender.Points[i + 1];
                    }
                    UnityEngine.Vector2 curV2 = new UnityEngine.Vector2((float)curPoint.X, (float)curPoint.Y);
                    UnityEngine.Vector2 lastV2 = new UnityEngine.Vector2((float)prePoint.X, (float)prePoint.Y);
                    UnityEngine.Vector2 nextV2 = new UnityEngine.Vector2((float)nextPoint.X, (float)nextPoint.Y);
                    // For example, in the ring (0,0),(1,0),(2,0),(2,2),(0,2), point (1,0) lies on
                    // the segment from (0,0) to (2,0) and is collected for removal.
                    if (DrawRoomScript.drawRoomScript.shareMathD.CheckPointInSegment(lastV2, nextV2, curV2))
                    {
                        collinearPoints.Add(curPoint);
                    }
                }
                if (collinearPoints.Count > 0)
                {
                    for (int i = collinearPoints.Count - 1; i >= 0; i--)
                    {
                        CloudRenderPointDto collinearPoint = collinearPoints[i];
                        cloudRender.Points.Remove(collinearPoint);
                    }
                }
            }
        }
        else
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCloudRenderResultPointData_Accurate 2");
            SetCloudRenderResultPointData(cloudRender,_room);
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCloudRenderResultPointData_Accurate end");
    }
    #endregion

    #region 获取房间内点的数据
    private void SetCloudRenderResultPointData(CloudRenderResult cloudRender, RoomDto _room)
    {
        // Builds cloudRender.Points from the room's point GUIDs. It first tries a 2D convex hull.
        // If that is not taken, it walks the points in order and replaces a point with wall-mesh
        // corners when a wall attached to it leads away from the room's own points.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCloudRenderResultPointData start");
        List<RoomWallDto> aWallList = new List<RoomWallDto>();
        List<RoomWallDto> bWallList = new List<RoomWallDto>();
        // coordinates is filled in PointGUIDList order, so the hull's vertex indexes map straight
        // back to GUIDs.
        UnityEngine.Vector2[] coordinates = new UnityEngine.Vector2[_room.PointGUIDList.Count];
        int k = 0;
        foreach (string pointGuid in _room.PointGUIDList)
        {
            RoomPointDto currPointDto = ShareMethods.GetPointDataByGUID(pointGuid);
            UnityEngine.Vector2 pointV2 = new UnityEngine.Vector2((float)currPointDto.x, (float)currPointDto.y);
            coordinates[k] = pointV2;
            k++;
        }

        int[] verticeIndexes;
        int pIndex;

        // The hull result is used only when pIndex is 2 and verticeIndexes is non-null; any other
        // result uses the per-point walk below.
        Dest.Math.ConvexHull.Create2D((IList<Vector2>)coordinates, out verticeIndexes, out pIndex, 0.00001f);
        if(coordinates != null && verticeIndexes != null && pIndex == 2)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCloudRenderResultPointData 1");
            for (int i = 0; i < verticeIndexes.Length; i++)
            {
                // Only hull vertices are emitted, in hull order, so a point inside the hull, such
                // as a concave corner, does not appear.
                RoomPointDto hullPoint = ShareMethods.GetPointDataByGUID(_room.PointGUIDList[verticeIndexes[i]]);
                CloudRenderPointDto point = new CloudRenderPointDto();
                float bx = ((float)hullPoint.x / exceptNum);
                float by = ((float)hullPoint.y / exceptNum);
                point.X = bx;
                point.Y = by;
                cloudRender.Points.Add(point);
            }

        }
        else
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCloudRenderResultPointData 2");
            k = 0;
            // The walk adds either the scaled point itself or the corners of one attached wall for
            // each room point, in PointGUIDList order.
            foreach (string pointGuid in _room.PointGUIDList)
            {
                RoomPointDto currPointDto = ShareMethods.GetPointDataByGUID(pointGuid);
                UnityEngine.Vector2 currV2P = new UnityEngine.Vector2((float)currPointDto.x, (float)currPointDto.y);
                RoomPointDto lastPointDto = null;
                // The comparison point is the final point when k is 0, the first point when k is
                // the final index, and the point at k - 1 otherwise.
                if (k == 0)
                {
                    lastPointDto = ShareMethods.GetPointDataByGUID(_room.PointGUIDList[_room.PointGUIDList.Count - 1]);
                }
                else if (_room.PointGUIDList.Count - 1 == k)
                {
                    lastPointDto = ShareMethods.GetPointDataByGUID(_room.PointGUIDList[0]);
                }
                else
                {
                    lastPointDto = ShareMethods.GetPointDataByGUID(_room.PointGUIDList[k - 1]);
                }
                UnityEngine.Vector2 lastV2P = new UnityEngine.Vector2((float)lastPointDto.x, (float)lastPointDto.y);
                bool needReplace = true; //从前到后或者从后到前有时候会产生两个点,从而上下两个wallmesh渲染时会判定成一样的，此时我们超前看一步，当出现两个循环接壤的时候。
                aWallList.Clear();
                bWallList.Clear();
                // Every wall in the program is scanned. aWallList collects walls starting at this
                // point and bWallList collects walls ending here; both are cleared per point.
                for (int j = 0; j < ShareMethods.currentProgramData.WallList.Count; j++)
                {
                    RoomWallDto wallDto = ShareMethods.currentProgramData.WallList[j];
                    if (wallDto.BeginPointGUID == pointGuid)
                    {
                        aWallList.Add(wallDto);
                    }
                    if (wallDto.EndPointGUID == pointGuid)
                    {
                        bWallList.Add(wallDto);
                    }
                }
                if (aWallList.Count > 0)
                {
                    for (int j = 0; j < aWallList.Count; j++)
                    {
                        RoomWallDto wall = aWallList[j];
                        // A wall whose far end is also a room point is skipped, so only walls
                        // leaving the room's point set can replace the point.
                        if (_room.PointGUIDList.Contains(wall.EndPointGUID))
                        {
                            continue;
                        }
                        RoomPointDto bPointDto = ShareMethods.GetPointDataByGUID(wall.EndPointGUID);
                        UnityEngine.Vector2 oPointV2 = new UnityEngine.Vector2((float)bPointDto.x, (float)bPointDto.y);

                        // The first qualifying wall wins: its far end must give false from
                        // TriangleInPolygonOuter and must not lie on the line through the
                        // comparison point and the current point. Its mesh corners are then added
                        // in place of the point.
                        if (!ShareMethods.TriangleInPolygonOuter(_room.WallGUIDList, oPointV2) &&
                            !DrawRoomScript.drawRoomScript.shareMathD.isPointOnSegmentOrLine(lastV2P, currV2P, oPointV2))
                        {
                            needReplace = false;
                            addWallMeshPointToCloudrenderPoints(cloudRender, _room, wall, true);
                            break;
                        }
                    }
                }
                // End-point walls are considered only when no begin-point wall already replaced
                // this point, so at most one wall is spliced in per point.
                if (bWallList.Count > 0 && needReplace)
                {
                    for (int j = 0; j < bWallList.Count; j++)
                    {
                        RoomWallDto wall = bWallList[j];
                        if (_room.PointGUIDList.Contains(wall.BeginPointGUID))
                        {
                            continue;
                        }
                        RoomPointDto aPointDto = ShareMethods.GetPointDataByGUID(wall.BeginPointGUID);
                        UnityEngine.Vector2 aPointV2 = new UnityEngine.Vector2((float)aPointDto.x, (float)aPointDto.y);

                        if (!ShareMethods.TriangleInPolygonOuter(_room.WallGUIDList, aPointV2) &&
                            !DrawRoomScript.drawRoomScript.shareMathD.isPointOnSegmentOrLine(lastV2P, currV2P, aPointV2))
                        {
                            needReplace = false;
                            addWallMeshPointToCloudrenderPoints(cloudRender, _room, wall, false);
                            break;
                        }
                    }
                }

                // With no replacement, the point is added scaled by exceptNum, as in the hull
                // branch.
                if (needReplace)
                {
                    CloudRenderPointDto point = new CloudRenderPointDto();
                    float bx = ((float)currPointDto.x / exceptNum);
                    float by = ((float)currPointDto.y / exceptNum);
                    point.X = bx;
                    point.Y = by;
                    cloudRender.Points.Add(point);
                }

                k++;
            }
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCloudRenderResultPointData end");
    }
    #endregion

    #region 添加墙皮顶点添加到点集合
    private void addWallMeshPointToCloudrenderPoints(CloudRenderResult cloudRender, RoomDto _room, RoomWallDto _wall, bool isBeginPoint)
    {
        // Adds both faces of the given wall to cloudRender, then appends four corner points from
        // the wall's two mesh sides and a fill wall. The corner order depends on the room's
        // winding and on whether the shared room point is the wall's begin or end.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("addWallMeshPointToCloudrenderPoints start");
        // The winding is judged on the ordered point list from CompositionRoomOrderPointList for
        // this wall and room, not on cloudRender.Points.
        bool isClockWise = DrawRoomScript.drawRoomScript.shareMathD.JudgeClockwise(ShareMethods.CompositionRoomOrderPointList(_wall, _room));
        GameObject currWallObj = ShareMethods.getWallObjectByGUID(_wall.gUID);

        if (_wall != null && currWallObj != null)
        {
            // Both faces of the wall are added, sides 1 and 2, before the corners; when the wall
            // object is missing nothing is added.
            AddCloudRenderResultWall(cloudRender, _room, _wall, currWallObj, 1);
            AddCloudRenderResultWall(cloudRender, _room, _wall, currWallObj, 2);
        }
        // Without a wall GameObject, no wall, corner or fill data is added.
        if (currWallObj == null)
        {
            return;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("addWallMeshPointToCloudrenderPoints 1");
        GameObject wallMeshA = ShareMethods.GetSubGameObjectBySubName(currWallObj, "wallmesh_a");
        GameObject wallMeshB = ShareMethods.GetSubGameObjectBySubName(currWallObj, "wallmesh_b");
        // Each mesh's WallMeshInfo must hold at least two points, since points[0] and points[1]
        // are read. Their x and z go into X and Y with no exceptNum scaling.
        WallMeshInfo workedWallMeshInfo = wallMeshA.GetComponent<WallMeshInfo>();
        WallMeshInfo lastWallMeshInfo = wallMeshB.GetComponent<WallMeshInfo>();
        // A begin point in a clockwise room, or an end point in a counterclockwise one, emits side
        // B's points 1 and 0 before side A's; the other cases emit A before B.
        if ((isBeginPoint && isClockWise) || (!isBeginPoint && !isClockWise))
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("addWallMeshPointToCloudrenderPoints 2");
            CloudRenderPointDto cb3 = new CloudRenderPointDto();
            cb3.X = (float)lastWallMeshInfo.points[1].x;
            cb3.Y = (float)lastWallMeshInfo.points[1].z;
            cloudRender.Points.Add(cb3);

            CloudRenderPointDto cb4 = new CloudRenderPointDto();
            cb4.X = (float)lastWallMeshInfo.points[0].x;
            cb4.Y = (float)lastWallMeshInfo.points[0].z;
            cloudRender.Points.Add(cb4);

            CloudRenderPointDto cb1 = new CloudRenderPointDto();
            cb1.X = (float)workedWallMeshInfo.points[1].x;
            cb1.Y = (float)workedWallMeshInfo.points[1].z;
            cloudRender.Points.Add(cb1);

            CloudRenderPointDto cb2 = new CloudRenderPointDto();
            cb2.X = (float)workedWallMeshInfo.points[0].x;
            cb2.Y = (float)workedWallMeshInfo.points[0].z;
            cloudRender.Points.Add(cb2);
            // The last argument tells AddCloudRenderResultFillWall which corner order was used: 1
            // here and 2 in the other branch.
            AddCloudRenderResultFillWall(cloudRender, workedWallMeshInfo, lastWallMeshInfo, 1);//FillWall
        }
        else
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("addWallMeshPointToCloudrenderPoints 3");
            lastWallMeshInfo = wallMeshB.GetComponent<WallMeshInfo>();
            workedWallMeshInfo = wallMeshA.GetComponent<WallMeshInfo>();
            CloudRenderPointDto cb1 = new CloudRenderPointDto();
            cb1.X = (float)workedWallMeshInfo.points[1].x;
            cb1.Y = (float)workedWallMeshInfo.points[1].z;
            cloudRender.Points.Add(cb1);
            CloudRenderPointDto cb2 = new CloudRenderPointDto();
            cb2.X = (float)workedWallMeshInfo.points[0].x;
            cb2.Y = (float)workedWallMeshInfo.points[0].z;
            cloudRender.Points.Add(cb2);
            CloudRenderPointDto cb3 = new CloudRenderPointDto();
            cb3.X = (float)lastWallMeshInfo.points[1].x;
            cb3.Y = (float)lastWallMeshInfo.points[1].z;
            cloudRender.Points.Add(cb3);
            CloudRenderPointDto cb4 = new CloudRenderPointDto();
            cb4.X = (float)lastWallMeshInfo.points[0].x;
            cb4.Y = (float)lastWallMeshInfo.points[0].z;
            cloudRender.Points.Add(cb4);
            AddCloudRenderResultFillWall(cloudRender, workedWallMeshInfo, lastWallMeshInfo, 2);//FillWall
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("addWallMeshPointToCloudrenderPoints end");
    }
    #endregion

    /** 获取线和面Mesh的 WallMeshInfo 和 贴图ID等
     * 
     * _meshARoom 默认显示线墙面对应的房间A
     * _meshBRoom 默认显示线墙面对应的房间B
     * _room 当前房间
     * _roomWall 当前房间 的墙
     * _cloudW 渲染墙对象
     * wmi 墙面
     * TextureProductID 墙面材质ID
    */
    private void GetWallMeshInfoAndTiJiaoXianDingXianData(RoomDto _meshARoom, RoomDto _meshBRoom,
        RoomDto _room, RoomWallDto _roomWall, CloudRenderWallDto _cloudW, GameObject otherWallMeshA, GameObject otherWallMeshB, out WallMeshInfo wmi, out long TextureProductID, out bool isMeshA)
    {
        // Picks the mesh side of the wall that faces _room and returns its WallMeshInfo, its
        // texture product ID and whether it is side A. Side A is checked first.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("GetWallMeshInfoAndTiJiaoXianDingXianData start");
        wmi = null;
        TextureProductID = 0L;
        isMeshA = true;
        // When neither side's room matches, the outputs stay as set above: wmi null,
        // TextureProductID 0 and isMeshA true.
        if (_meshARoom != null && _meshARoom.gUID == _room.gUID)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("GetWallMeshInfoAndTiJiaoXianDingXianData 1");
            isMeshA = true;
            wmi = otherWallMeshA.GetComponent<WallMeshInfo>();
            // The texture ID string is parsed with long.Parse, which throws on non-numeric text;
            // zero or negative values leave TextureProductID at 0.
            if (_roomWall.WallmeshATextureID != null && _roomWall.WallmeshATextureID.Length > 0 && long.Parse(_roomWall.WallmeshATextureID) > 0)
            {
                TextureProductID = long.Parse(_roomWall.WallmeshATextureID);
            }
        }
        else if (_meshBRoom != null && _meshBRoom.gUID == _room.gUID)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("GetWallMeshInfoAndTiJiaoXianDingXianData 2");
            isMeshA = false;
            wmi = otherWallMeshB.GetComponent<WallMeshInfo>();
            if (_roomWall.WallmeshBTextureID != null && _roomWall.WallmeshBTextureID.Length > 0 && long.Parse(_roomWall.WallmeshBTextureID) > 0)
            {
                TextureProductID = long.Parse(_roomWall.WallmeshBTextureID);
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("GetWallMeshInfoAndTiJiaoXianDingXianData end");
    }

    #region 渲染墙的门的数据
    private void GetWallDoorList(RoomWallDto _roomWall, List<CloudRenderProductDto> wallDoorList, RoomDto _room)
    {
        // Converts each live door of the wall into a CloudRenderProductDto with product ID, sizes,
        // scale, position, rotation and texture, and appends it to wallDoorList.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("GetWallDoorList start");
        foreach (var wallDoorDto in _roomWall.WallDoorList)
        {
            // A null door or one with DeleteStatus 1 is skipped without touching the scene.
            if (wallDoorDto == null || wallDoorDto.DeleteStatus == 1)//门删除
            {
                continue;
            }

            GameObject doorGObj = ShareMethods.GetProduct3DGObj(wallDoorDto.gUID);
            if (wallDoorDto.isGaiaDefault)
            {
                // Doors with isGaiaDefault are found by the name gUID + "_3D", replacing the
                // GetProduct3DGObj lookup.
                doorGObj = GameObject.Find(wallDoorDto.gUID + "_3D");
            }
            GameObject productParent = null;
            // The door is unparented so its local transform values equal world values while they
            // are read; it is reparented further down.
            if (doorGObj != null && doorGObj.transform.parent != null)
            {
                productParent = doorGObj.transform.parent.gameObject;
                doorGObj.transform.parent = null;
            }

            CloudRenderProductDto wallDoorData = new CloudRenderProductDto();
            wallDoorData.isMiniVersion = wallDoorDto.isMiniVersion;
            if (!wallDoorDto.isGaiaDefault)
            { 
                // Non-default doors need a numeric doorProductID, while default doors always send
                // ProductID 0.
                wallDoorData.ProductID = long.Parse(wallDoorDto.doorProductID);
            }
            else
            {
                wallDoorData.ProductID = 0;
            }

            // originalSize must hold three '_'-separated numbers, read as length, width then
            // height.
            wallDoorData.Length = double.Parse(wallDoorDto.originalSize.Split('_')[0]);
            wallDoorData.Width = double.Parse(wallDoorDto.originalSize.Split('_')[1]);
            wallDoorData.Height = double.Parse(wallDoorDto.originalSize.Split('_')[2]);

            if (doorGObj != null)
            {
                wallDoorData.Scale = new CloudRenderScale();
                Products product = CSencesController.Instance.fnGetProducts(wallDoorDto.doorProductID);
                // When the product's isMiniVersion differs from the door's, the product's value
                // wins.
                if(product.isMiniVersion != wallDoorData.isMiniVersion)
                {
                    wallDoorData.isMiniVersion = product.isMiniVersion;
                }
                wallDoorData.Scale.X = doorGObj.transform.localScale.x;

                // For this category, Scale.Z is given the sign of Scale.X. Equal signs keep z,
                // while mixed signs or a zero flip it: x = -1 with z = 1 sends Z = -1.
                if (product.CategoryID == 7305)
                {
                    if (doorGObj.transform.localScale.x > 0
                        && doorGObj.transform.localScale.z > 0)
                    {
                        wallDoorData.Scale.Z = doorGObj.transform.localScale.z;
                    }
                    else if (doorGObj.transform.localScale.x < 0
                        && doorGObj.transform.localScale.z < 0)
                    {
                        wallDoorData.Scale.Z = doorGObj.transform.localScale.z;
                    }
                    else
                    {
                        wallDoorData.Scale.Z = -doorGObj.transform.localScale.z;
                    }
                }
                else
                {
                    wallDoorData.Scale.Z = doorGObj.transform.localScale.z;//浴室门在面的里面或者外面会导致方向反转，触电板需要让渲染锚地和我们的一样只需要把z轴反转即可
                }
                wallDoorData.Scale.Y = doorGObj.transform.localScale.y;

                wallDoorData.Coordinate = new CloudRenderPointDto();
                wallDoorData.Coordinate.X = doorGObj.transform.localPosition.x;
                wallDoorData.Coordinate.Y = doorGObj.transform.localPosition.y;
                wallDoorData.Coordinate.Z = doorGObj.transform.localPosition.z;

                wallDoorData.RotateAngle = new CloudRenderRotateAngle();
                wallDoorData.RotateAngle.X = doorGObj.transform.localRotation.eulerAngles.x;
                wallDoorData.RotateAngle.Y = doorGObj.transform.localRotation.eulerAngles.y;
                wallDoorData.RotateAngle.Z = doorGObj.transform.localRotation.eulerAngles.z;
                // Default doors send TextureID 0 and mark themselves with isDefModel 1 and
                // defModelType 1.
                if (wallDoorDto.isGaiaDefault)
                {
                    wallDoorData.TextureID = 0;
                    wallDoorData.isDefModel = 1;
                    wallDoorData.defModelType = 1;
                }
                else
                {
                    wallDoorData.TextureID = CSencesController.Instance.fnGetTextureIDByProductID(wallDoorDto.doorProductID);
                }
                // Every door gets 180 added to its Y rotation without wrapping, so 270 is sent as
                // 450.
                wallDoorData.RotateAngle.Y = wallDoorData.RotateAngle.Y + 180;
                // Only doors with a found GameObject are added; a door without one still has its
                // product data parsed but is left out.
                wallDoorList.Add(wallDoorData);
            }
            if (productParent != null)
            {
                doorGObj.transform.parent = productParent.transform;
            }

        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("GetWallDoorList end");
    }
    #endregion
}
