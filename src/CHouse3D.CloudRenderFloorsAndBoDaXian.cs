/*
 * Converts a room's floor, ceiling, custom images and its BoDaXian regions into the
 * CloudRenderResult DTOs, and builds a BoDaXian polygon interactively one clicked point at a time.
 * The export methods read two sources: the stored RoomDto records, and the live GameObjects under
 * GlobalObject.boDaXianParent or found by GUID, whose mesh vertices and transforms give the
 * geometry. Custom images from ShareMethods.currentProgramData are matched to a surface by
 * category and GUID. JuZhong images go through AddCustomImageToCloud into a separate list; the
 * other show types replace the surface texture. CreateBoDaXianDto keeps its drawing state in
 * boDaXianPointList and boDaXianWallList between calls, and on closing turns them into a
 * BoDaXianDto added to the room.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public partial class CHouse3D : MonoBehaviour
{
    /// <summary>
    /// Rebuilds cloudRender.BoDaXians from scratch for one room, so call it after the BoDaXian
    /// GameObjects exist in the scene. A null room returns before the list is created, which leaves
    /// any previous BoDaXians value untouched. An entry is added only if it has points and none of
    /// its wall vertices are NaN.
    /// </summary>
    private void SetCloudRenderResultBoDaXianData(CloudRenderResult cloudRender, RoomDto _room)
    {
        if (_room == null)
        {
            return;
        }
        ShareMethods.shareMethods.AddLogStrMessage("SetCloudRenderResultBoDaXianData start ");
        // The list is assigned before the BoDaXianList null check, so a room with no BoDaXian list
        // still exports an empty list rather than null.
        cloudRender.BoDaXians = new List<CloudRenderBoDaXianDto>();
        if (_room.BoDaXianList == null)
        {
            return;
        }
        foreach (BoDaXianDto item in _room.BoDaXianList)
        {
            // Entries flagged with DeleteStatus 1, or stored on this room but tagged with another
            // room's GUID, are not exported.
            if (item == null || item.DeleteStatus == 1 || item.RoomGUID != _room.gUID)
                continue;
            // A NaN vertex in any wall sets this to false, which drops the whole entry at the end.
            // The loop still runs to completion.
            bool canAddToCloudRender = true;
            CloudRenderBoDaXianDto cloudBoDaXian = new CloudRenderBoDaXianDto();

            cloudBoDaXian.Lines = new List<CloudRenderBoDaXianLineDto>();
            foreach (BoDaXianWallDto wallItem in item.BoDaXianWalls)
            {
                if (wallItem == null || wallItem.DeleteStatus == 1)
                    continue;
                CloudRenderBoDaXianLineDto cline = new CloudRenderBoDaXianLineDto();
                cline.Points = new List<CloudRenderPointDto>();
                // Each wall's GameObject is found by name under the BoDaXian parent, using the
                // wall GUID. A wall with no object or no MeshFilter adds no line.
                GameObject currentWallObj = ShareMethods.GetSubGameObjectBySubName(GlobalObject.boDaXianParent, wallItem.GUID);
                if (currentWallObj == null || currentWallObj.GetComponent<MeshFilter>() == null)
                    continue;
                MeshFilter currentMesh = currentWallObj.GetComponent<MeshFilter>();
                // Mesh x and z become the cloud X and Y. The height comes from the object's own
                // localPosition.y, so every point of one wall shares the same Z.
                foreach (Vector3 vec in currentMesh.mesh.vertices)
                {
                    CloudRenderPointDto pcloud = new CloudRenderPointDto();
                    pcloud.X = vec.x;
                    pcloud.Y = vec.z;
                    pcloud.Z = currentWallObj.transform.localPosition.y;
                    if (double.IsNaN(pcloud.X) || double.IsNaN(pcloud.Y) || double.IsNaN(pcloud.Z))
                    {
                        canAddToCloudRender = false;
                    }
                    cline.Points.Add(pcloud);
                }
                // The line length is taken from the stored begin and end point DTOs, not from the
                // mesh. If either point can't be resolved, the line is dropped even though its
                // mesh points were already built.
                BoDaXianPointDto bpointDto =
                    DownloadAndCreateAssect.downloadAndCreateAssect.getBoDaXianPointDto(wallItem.BeginPointGUID, item);
                BoDaXianPointDto epointDto =
                    DownloadAndCreateAssect.downloadAndCreateAssect.getBoDaXianPointDto(wallItem.EndPointGUID, item);
                if (bpointDto == null || epointDto == null)
                    continue;
                // Both endpoints and the width are divided by ShareMethods.exceptNum to bring
                // stored units into scene units. The width is then also divided by furnitureScale.
                Vector2 bcvec = new Vector2((float)bpointDto.X / ShareMethods.exceptNum, (float)bpointDto.Y / ShareMethods.exceptNum);
                Vector2 ecvec = new Vector2((float)epointDto.X / ShareMethods.exceptNum, (float)epointDto.Y / ShareMethods.exceptNum);
                cline.Length = Vector2.Distance(bcvec, ecvec);
                cline.Width = item.Width / ShareMethods.exceptNum / ShareMethods.furnitureScale;
                cloudBoDaXian.Lines.Add(cline);
            }
            ShareMethods.shareMethods.AddLogStrMessage("SetCloudRenderResultBoDaXianData 2 ");
            if (item.BoDaXianTex != null)
            {
                cloudBoDaXian.TextureID = CSencesController.Instance.fnGetTextureIDByProductID(item.BoDaXianTex.ProductID);
            }

            // Without points there are no corner or floor data, so the entry is skipped entirely,
            // including its lines and TextureID.
            if (item.BoDaXianPoints == null || item.BoDaXianPoints.Count == 0)
                continue;
            cloudBoDaXian.ZhuanJiaos = new List<CloudRenderBoDaXianZhuanJiaoDto>();
            cloudBoDaXian.FloorPoints = new List<CloudRenderPointDto>();

            // The bounding box is seeded from the first point so that min and max start on a real
            // value. With points (0,0), (300,0) and (300,200) it ends at left 0, right 300, up 0
            // and down 200.
            float left = (float)item.BoDaXianPoints[0].X;
            float right = (float)item.BoDaXianPoints[0].X;
            float up = (float)item.BoDaXianPoints[0].Y;
            float down = (float)item.BoDaXianPoints[0].Y;
            // This is looked up once per entry and used for every floor point's Z. The code
            // assumes an object named after the BoDaXian GUID exists under the parent.
            GameObject boDaXianParentItem = ShareMethods.GetSubGameObjectBySubName(GlobalObject.boDaXianParent, item.GUID);
            foreach (BoDaXianPointDto pItem in item.BoDaXianPoints)
            {
                // Corner data are taken only for points that have a scene object. FloorPoints gets
                // one entry per point regardless, so the two lists can differ in length.
                GameObject currentPointObj = ShareMethods.GetSubGameObjectBySubName(GlobalObject.boDaXianParent, pItem.GUID);
                if (currentPointObj != null)
                {
                    CloudRenderBoDaXianZhuanJiaoDto zhuanjiao = new CloudRenderBoDaXianZhuanJiaoDto();
                    zhuanjiao.CenterPoint = new CloudRenderPointDto();
                    // The mapping is local x→X, z→Y, y→Z. The scale pair is x and z, and the angle
                    // is the yaw around the vertical axis.
                    zhuanjiao.CenterPoint.X = currentPointObj.transform.localPosition.x;
                    zhuanjiao.CenterPoint.Y = currentPointObj.transform.localPosition.z;
                    zhuanjiao.CenterPoint.Z = currentPointObj.transform.localPosition.y;
                    zhuanjiao.ScaleX = currentPointObj.transform.localScale.x;
                    zhuanjiao.ScaleY = currentPointObj.transform.localScale.z;
                    zhuanjiao.Angle = currentPointObj.transform.localRotation.eulerAngles.y;
                    cloudBoDaXian.ZhuanJiaos.Add(zhuanjiao);
                }
                CloudRenderPointDto cfpoint = new CloudRenderPointDto();
                // Floor points are scaled by exceptNum. The bounding box below uses the raw X/Y,
                // so FloorLength and FloorWidth stay in stored units.
                cfpoint.X = pItem.X / ShareMethods.exceptNum;
                cfpoint.Y = pItem.Y / ShareMethods.exceptNum;
                cfpoint.Z = boDaXianParentItem.transform.localPosition.y;
                cloudBoDaXian.FloorPoints.Add(cfpoint);
                if (left > (float)pItem.X) left = (float)pItem.X;
                if (up > (float)pItem.Y) up = (float)pItem.Y;
                if (right < (float)pItem.X) right = (float)pItem.X;
                if (down < (float)pItem.Y) down = (float)pItem.Y;
            }
            ShareMethods.shareMethods.AddLogStrMessage("SetCloudRenderResultBoDaXianData ");
            // With the example box above, FloorLength = 300 - 0 = 300 and FloorWidth = 200 - 0 =
            // 200. "up" holds the minimum Y and "down" the maximum.
            cloudBoDaXian.FloorLength = right - left;
            cloudBoDaXian.FloorWidth = down - up;
            // The inner texture and its five UV values are only filled when the floor texture has
            // a non-empty ProductID. Otherwise the DTO keeps its defaults.
            if (item.FloorTex != null && item.FloorTex.ProductID != null && item.FloorTex.ProductID.Length > 0)
            {
                cloudBoDaXian.InnerProductTextureID = CSencesController.Instance.fnGetTextureIDByProductID(item.FloorTex.ProductID);
                double ftdouble = 0.0d; double fudouble = 0.0d; double frdouble = 0.0d; double fxdouble = 0.0d; double fydouble = 0.0d;
                // GetTexDtoData returns width, height, rotation and X/Y offsets through out
                // parameters, in that order.
                GetTexDtoData(item.FloorTex, out ftdouble, out fudouble, out frdouble, out fxdouble, out fydouble);
                cloudBoDaXian.FloorTextureLength = ftdouble;
                cloudBoDaXian.FloorTextureWidth = fudouble;
                cloudBoDaXian.FloorUVRotate = frdouble;
                cloudBoDaXian.FloorUVX = fxdouble;
                cloudBoDaXian.FloorUVY = fydouble;
            }
            ShareMethods.shareMethods.AddLogStrMessage("SetCloudRenderResultBoDaXianData ");
            foreach (HouseUsedCustomImage img in ShareMethods.currentProgramData.HouseUsedCustomImage)
            {
                if (img == null || img.State == 1)
                    continue;
                // An image belongs to this entry when its category is "bodaxianfenqu" and its
                // WallGUID contains the entry GUID, compared case-insensitively. Several matches
                // are applied in list order, so later ones overwrite earlier ones.
                if (img.BelongCategory.ToLower() == "bodaxianfenqu" && img.WallGUID.ToLower().Contains(item.GUID.ToLower()))
                {
                    // JuZhong images keep the inner texture and go to the room-wide
                    // CustomizedImages list instead.
                    if (img.ShowType == CustomImageType.JuZhong)
                    {
                        AddCustomImageToCloud(cloudRender, img);
                    }
                    else
                    {
                        // Any other show type swaps the inner product texture for the user's
                        // customized image. The ID is cleared to 0, and int.Parse throws if the
                        // image ID isn't numeric.
                        cloudBoDaXian.InnerProductTextureID = 0;
                        UserCustomImage userImage = CSencesController.Instance.fnGetUserCustomImageLocal(img.ImageGUID);
                        cloudBoDaXian.InnerCustomizedImageID = int.Parse(userImage.ID);
                        cloudBoDaXian.FloorTextureLength = img.Width;
                        cloudBoDaXian.FloorTextureWidth = img.Height;
                        // PingPu maps to ImageType 1 and ZhengPu to 0. Any other type leaves
                        // ImageType as it was.
                        switch (img.ShowType)
                        {
                            case CustomImageType.PingPu:
                                cloudBoDaXian.ImageType = 1;
                                break;
                            case CustomImageType.ZhengPu:
                                cloudBoDaXian.ImageType = 0;
                                break;
                            default:
                                break;
                        }
                    }
                }
            }
            ShareMethods.shareMethods.AddLogStrMessage("SetCloudRenderResultBoDaXianData");
            if (canAddToCloudRender)
            {
                cloudRender.BoDaXians.Add(cloudBoDaXian);
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("SetCloudRenderResultBoDaXianDataend");
    }
    /// <summary>
    /// Sets the room-level ceiling and floor texture fields, then lets matching custom images
    /// override them. _room is dereferenced without a null check.
    /// </summary>
    private void SetCloudRenderResultCeilAndFloorData(CloudRenderResult cloudRender, RoomDto _room)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCloudRenderResultCeilAndFloorData start");
        // The ceiling resets to 0 on every call. The 16×16 size is only used when a product ID
        // parses to a positive value and no CeilingTex overrides it.
        cloudRender.CeilingTextureID = 0;
        // long.Parse throws a FormatException for a non-numeric ID. An ID of "0" or below keeps
        // texture 0.
        if (_room.ceilingTextureID != null && _room.ceilingTextureID.Length > 0 && long.Parse(_room.ceilingTextureID) > 0)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCloudRenderResultCeilAndFloorData 1");
            cloudRender.CeilingTextureID = CSencesController.Instance.fnGetTextureIDByProductID(_room.ceilingTextureID);
            cloudRender.CeilingTextureWidth = 16;
            cloudRender.CeilingTextureHeight = 16;
            if (_room.CeilingTex != null)
            {
                double dw = 0.0; double dh = 0.0; double dr = 0.0; double dx = 0.0; double dy = 0.0;
                GetTexDtoData(_room.CeilingTex, out dw, out dh, out dr, out dx, out dy);
                // The sizes from GetTexDtoData are truncated to int. The rotation and offsets are
                // read but not exported for the ceiling.
                cloudRender.CeilingTextureWidth = (int)dw;
                cloudRender.CeilingTextureHeight = (int)dh;
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCloudRenderResultCeilAndFloorData 2");
        // The floor texture starts at longZeroNum and is replaced only for a positive numeric
        // floorTextureID. Unlike the ceiling, no default size is set, so the width and height keep
        // whatever cloudRender already held.
        cloudRender.FloorTextureID = longZeroNum;
        if (!string.IsNullOrEmpty(_room.floorTextureID) && long.Parse(_room.floorTextureID) > 0)
        {
            cloudRender.FloorTextureID = CSencesController.Instance.fnGetTextureIDByProductID(_room.floorTextureID);
            if (_room.FloorTex != null)
            {
                double dw = 0.0; double dh = 0.0; double dr = 0.0; double dx = 0.0; double dy = 0.0;
                // The floor also exports rotation and X/Y offsets, with the sizes truncated to
                // int.
                GetTexDtoData(_room.FloorTex, out dw, out dh, out dr, out dx, out dy);
                cloudRender.FloorTextureWidth = (int)dw;
                cloudRender.FloorTextureHeight = (int)dh;
                cloudRender.FloorTextureRotate = dr;
                cloudRender.FloorTextureXOffset = dx;
                cloudRender.FloorTextureYOffset = dy;
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCloudRenderResultCeilAndFloorData 3");
        // Images are matched to this room when their WallGUID contains the room GUID, compared
        // case-insensitively. The category "floor" targets the floor and "celling", spelled that
        // way, targets the ceiling.
        foreach (HouseUsedCustomImage img in ShareMethods.currentProgramData.HouseUsedCustomImage)
        {
            if (img == null || img.State == 1)
                continue;
            if (img.BelongCategory.ToLower() == "floor" && img.WallGUID.ToLower().Contains(_room.gUID.ToLower()))
            {
                if (img.ShowType == CustomImageType.JuZhong)
                {
                    AddCustomImageToCloud(cloudRender, img);
                }
                else
                {
                    // A non-JuZhong floor image clears the product texture and sets the customized
                    // image ID and size instead. PingPu gives display type 1 and ZhengPu gives 0.
                    cloudRender.FloorTextureID = longZeroNum;
                    UserCustomImage userImage = CSencesController.Instance.fnGetUserCustomImageLocal(img.ImageGUID);
                    cloudRender.FloorTextureCustomizedImageID = long.Parse(userImage.ID);
                    cloudRender.FloorTextureWidth = (int)img.Width;
                    cloudRender.FloorTextureHeight = (int)img.Height;
                    switch (img.ShowType)
                    {
                        case CustomImageType.PingPu:
                            cloudRender.FloorCustomImageDisplayType = 1;
                            break;
                        case CustomImageType.ZhengPu:
                            cloudRender.FloorCustomImageDisplayType = 0;
                            break;
                        default:
                            break;
                    }
                }
            }
            else if (img.BelongCategory.ToLower() == "celling" && img.WallGUID.ToLower().Contains(_room.gUID.ToLower()))
            {
                if (img.ShowType == CustomImageType.JuZhong)
                {
                    AddCustomImageToCloud(cloudRender, img);
                }
                else
                {
                    // The ceiling branch mirrors the floor branch, setting the ceiling's
                    // customized-image ID, size and display type.
                    cloudRender.CeilingTextureID = longZeroNum;
                    UserCustomImage userImage = CSencesController.Instance.fnGetUserCustomImageLocal(img.ImageGUID);
                    cloudRender.CeilingTextureCustomizedImageID = long.Parse(userImage.ID);
                    cloudRender.CeilingTextureWidth = img.Width;
                    cloudRender.CeilingTextureHeight = img.Height;
                    switch (img.ShowType)
                    {
                        case CustomImageType.PingPu:
                            cloudRender.CeilingCustomizedImageDisplayType = 1;
                            break;
                        case CustomImageType.ZhengPu:
                            cloudRender.CeilingCustomizedImageDisplayType = 0;
                            break;
                        default:
                            break;
                    }
                }
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCloudRenderResultCeilAndFloorData end");
    }

    /// <summary>
    /// Exports one custom image as a quad placed in the world. It is added to
    /// cloudRender.CustomizedImages only when its scene object is found, its mesh has at least four
    /// vertices, and its user image ID is non-zero.
    /// </summary>
    private void AddCustomImageToCloud(CloudRenderResult cloudRender, HouseUsedCustomImage _cusImg)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("AddCustomImageToCloud start");
        bool addToCloudRender = false;
        CloudRenderCustomImageDto customImage = new CloudRenderCustomImageDto();
        // GameObject.Find looks up the image object by its gUID name anywhere in the active scene.
        GameObject currentWallCustomObj = GameObject.Find(_cusImg.gUID);
        GameObject parentObj = null;
        // The object is detached from its parent so that its localPosition and localRotation below
        // read as world values. It is re-parented at the end.
        if (currentWallCustomObj != null && currentWallCustomObj.transform.parent != null)
        {
            parentObj = currentWallCustomObj.transform.parent.gameObject;
            currentWallCustomObj.transform.parent = null;
        }
        UserCustomImage userImg = CSencesController.Instance.fnGetUserCustomImageLocal(_cusImg.ImageGUID);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("AddCustomImageToCloud 1");
        // long.Parse throws on a non-numeric ID. A null or zero ID skips the export but still
        // reaches the re-parenting step.
        if (userImg.ID != null && long.Parse(userImg.ID) != 0)
        {
            customImage.CustomizedImageID = long.Parse(userImg.ID);
            customImage.Length = _cusImg.Width;
            customImage.Height = _cusImg.Height;
            if (currentWallCustomObj != null)
            {
                customImage.points = new List<CloudRenderPointDto>();
                MeshFilter currentMesh = currentWallCustomObj.GetComponent<MeshFilter>();
                // Only the first four vertices are exported, with y and z swapped so that X/Y lie
                // on the floor plane and Z is the height. A mesh with fewer than four vertices
                // leaves addToCloudRender false.
                if (currentMesh.mesh.vertices.Length >= 4)
                {
                    addToCloudRender = true;
                    for (int i = 0; i < 4; i++)
                    {
                        Vector3 vec = currentMesh.mesh.vertices[i];
                        CloudRenderPointDto pcloud = new CloudRenderPointDto();
                        pcloud.X = vec.x;
                        pcloud.Y = vec.z;
                        pcloud.Z = vec.y;
                        customImage.points.Add(pcloud);
                    }
                }
                // The position and rotation are copied axis for axis without the y/z swap used for
                // the vertices. Because the object is detached, they are world values.
                customImage.Point = new CloudRenderPointDto();
                customImage.Point.X = currentWallCustomObj.transform.localPosition.x;
                customImage.Point.Y = currentWallCustomObj.transform.localPosition.y;
                customImage.Point.Z = currentWallCustomObj.transform.localPosition.z;
                customImage.RotateAngle = new CloudRenderRotateAngle();
                customImage.RotateAngle.X = currentWallCustomObj.transform.localRotation.eulerAngles.x;
                customImage.RotateAngle.Y = currentWallCustomObj.transform.localRotation.eulerAngles.y;
                customImage.RotateAngle.Z = currentWallCustomObj.transform.localRotation.eulerAngles.z;
            }
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("AddCustomImageToCloud 2");
            // The UV rotation sign depends only on whether the wall mesh name contains "b",
            // ignoring case: 1 if it does and -1 if not.
            if (_cusImg.WallMeshName.ToLower().Contains("b"))
                customImage.UVRotate = 1.0d;
            else
                customImage.UVRotate = -1.0d;
            customImage.ShowType = 2;
            // The list is created whenever the image ID is valid, even if this image ends up not
            // being added.
            if (cloudRender.CustomizedImages == null)
                cloudRender.CustomizedImages = new List<CloudRenderCustomImageDto>();
            if (addToCloudRender)
            {
                cloudRender.CustomizedImages.Add(customImage);
            }
        }
        // parentObj is only non-null when the object was found with a parent, so this restores the
        // hierarchy that was changed above.
        if (parentObj != null)
        {
            currentWallCustomObj.transform.parent = parentObj.transform;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("AddCustomImageToCloud end");
    }

    /// <summary>
    /// Only the exact string "show" turns debug mode on. Any other value leaves isDebugModel as it
    /// was.
    /// </summary>
    public void GetModelMeshCountList(string mode)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("GetModelMeshCountList");
        if (mode == "show")
        {
            ShareMethods.shareMethods.isDebugModel = true;
        }
    }
    public void ShowModelMeshList()
    {
    }


    /// <summary>
    /// Handles one click while a BoDaXian outline is being drawn. It snaps the point, rejects
    /// points on the last segment or crossing earlier ones, and closes the polygon when the click
    /// lands near the first point. Otherwise it appends the point, a corner marker and a wall
    /// segment. vec's x and z are used as the plane coordinates, in the same units as the stored
    /// points.
    /// </summary>
    private void CreateBoDaXianDto(Vector3 vec, bool isUI)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateBoDaXianDto start");
        float x = vec.x;
        float y = vec.z;

        // Snapping relative to the previous point: if the direction is within 20° of 90° or 270°,
        // X is copied from the previous point so the segment is straight along Y. If it is within
        // 20° of 0° or 180°, Y is copied instead. The segment length blength is kept in both
        // cases.
        if (boDaXianPointList.Count > 0)
        {
            float bothazard = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(new Vector2((float)boDaXianPointList[boDaXianPointList.Count - 1].X,
            (float)boDaXianPointList[boDaXianPointList.Count - 1].Y), new Vector2(vec.x, vec.z));
            float blength = Vector2.Distance(new Vector2((float)boDaXianPointList[boDaXianPointList.Count - 1].X, (float)boDaXianPointList[boDaXianPointList.Count - 1].Y),
                new Vector2(vec.x, vec.z));
            if (Mathf.Abs(bothazard - 270f) < 20f || Mathf.Abs(bothazard - 90f) < 20f)
            {
                y = (float)boDaXianPointList[boDaXianPointList.Count - 1].Y - blength * Mathf.Sin(Mathf.Deg2Rad * bothazard);
                x = (float)boDaXianPointList[boDaXianPointList.Count - 1].X;
            }
            else if (Mathf.Abs(bothazard - 00f) < 20f || Mathf.Abs(bothazard - 180f) < 20f)
            {
                x = (float)boDaXianPointList[boDaXianPointList.Count - 1].X - blength * Mathf.Cos(Mathf.Deg2Rad * bothazard);
                y = (float)boDaXianPointList[boDaXianPointList.Count - 1].Y;
            }
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateBoDaXianDto 1");
        // Rejects a click that falls on the segment between the last two points. By the triangle
        // inequality dis is never positive and is near 0 only on that segment. With points (0,0),
        // (100,0) and a click at (50,2), dis ≈ 100 − 50.04 − 50.04 ≈ −0.08, so the click is
        // ignored.
        if (boDaXianPointList.Count > 1)
        {

            Vector2 phone_Inti1 = new Vector2(x, y);
            Vector2 lastPoint = new Vector2((float)boDaXianPointList[boDaXianPointList.Count - 2].X, (float)boDaXianPointList[boDaXianPointList.Count - 2].Y);
            Vector2 lastLastPoint = new Vector2((float)boDaXianPointList[boDaXianPointList.Count - 1].X, (float)boDaXianPointList[boDaXianPointList.Count - 1].Y);
            float dis = Vector2.Distance(lastPoint, lastLastPoint) -
                Vector2.Distance(lastPoint, phone_Inti1) -
                Vector2.Distance(phone_Inti1, lastLastPoint);
            if (Mathf.Abs(dis) < 5f)
                return;
        }

        // The GUID stays empty unless the polygon closes. Because closing returns early, every
        // point and wall created further down gets an empty ParentGUID.
        string boDaXianDtoGUID = string.Empty;
        float distance = 80f;
        float width = 150f;
        // 判断波打线是否闭合
        if (boDaXianPointList.Count > 2)
        {
            // The closing test needs at least three existing points, and it measures from the raw
            // click vec rather than the snapped x/y.
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateBoDaXianDto 2");
            RoomDto room = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);

            //首点和最后点在距离小于30时 闭合
            if (Vector2.Distance(new Vector2((float)boDaXianPointList[0].X, (float)boDaXianPointList[0].Y),
                new Vector2(vec.x, vec.z)) < 30f)
            {
                // Before closing, the first point is moved to the position computed from the first
                // segment and the last point. The clones below therefore carry the adjusted start.
                Vector2 start = new Vector2((float)boDaXianPointList[0].X, (float)boDaXianPointList[0].Y);
                Vector2 secondPoint = new Vector2((float)boDaXianPointList[1].X, (float)boDaXianPointList[1].Y);
                Vector2 end = new Vector2((float)boDaXianPointList[boDaXianPointList.Count - 1].X, (float)boDaXianPointList[boDaXianPointList.Count - 1].Y);
                bool lastTime = false;
                Vector2 vv2_first = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPointExtensionCord(start, secondPoint, end, out lastTime);
                boDaXianPointList[0].X = vv2_first.x;
                boDaXianPointList[0].Y = vv2_first.y;
                BoDaXianDto boDaXianDto = new BoDaXianDto();
                boDaXianDto.GUID = System.Guid.NewGuid() + string.Empty;
                boDaXianDto.RoomGUID = room.gUID;
                boDaXianDtoGUID = boDaXianDto.GUID;
                boDaXianDto.DeleteStatus = 0;
                boDaXianDto.MyType = 0;
                boDaXianDto.Width = width;
                boDaXianDto.DistanceWall = distance;
                // The points are cloned, so the saved BoDaXianDto doesn't share objects with the
                // drawing list.
                boDaXianDto.BoDaXianPoints = new List<BoDaXianPointDto>();
                foreach (BoDaXianPointDto pointDto in boDaXianPointList)
                {
                    boDaXianDto.BoDaXianPoints.Add(pointDto.Clone());
                }
                // The area is computed from the cloned points as a polygon and stored on the DTO.
                List<Vector2> points = DownloadAndCreateAssect.downloadAndCreateAssect.getBoDaXianPointsVec(boDaXianDto.BoDaXianPoints, true);
                float boDaXianArea = DrawRoomScript.drawRoomScript.shareMathD.PolygonAreas(points.ToArray());
                boDaXianDto.Area = boDaXianArea;
                // Builds one wall per point, joining it to the next point. The last point wraps to
                // index 0, so n points give n walls forming a closed loop.
                for (int i = 0; i < boDaXianDto.BoDaXianPoints.Count; i++)
                {
                    BoDaXianPointDto p1 = boDaXianDto.BoDaXianPoints[i];
                    BoDaXianPointDto p2 = new BoDaXianPointDto();
                    if (i == boDaXianDto.BoDaXianPoints.Count - 1)
                    {
                        p2 = boDaXianDto.BoDaXianPoints[0];
                    }
                    else
                    {
                        p2 = boDaXianDto.BoDaXianPoints[i + 1];
                    }
                    BoDaXianWallDto boWallDto = new BoDaXianWallDto();
                    boWallDto.BeginPointGUID = p1.GUID;
                    boWallDto.EndPointGUID = p2.GUID;
                    boWallDto.DeleteStatus = 0;
                    boWallDto.GUID = System.Guid.NewGuid() + string.Empty;
                    boWallDto.ParentGUID = boDaXianDto.GUID;
                    if (boDaXianDto.BoDaXianWalls == null)
                    {
                        boDaXianDto.BoDaXianWalls = new List<BoDaXianWallDto>();
                    }
                    boDaXianDto.BoDaXianWalls.Add(boWallDto);
                }
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateBoDaXianDto 3");
                // The border texture always comes from the currently selected boDaXianProductDto,
                // with a fresh GUID.
                if (boDaXianDto.BoDaXianTex == null)
                {
                    boDaXianDto.BoDaXianTex = new MyTextureDto();
                }
                boDaXianDto.BoDaXianTex.GUID = System.Guid.NewGuid() + string.Empty;
                boDaXianDto.BoDaXianTex.ProductTexURL = DownloadAndCreateAssect.downloadAndCreateAssect.boDaXianProductDto.FloorTexturedownloadURL;
                boDaXianDto.BoDaXianTex.ProductID = DownloadAndCreateAssect.downloadAndCreateAssect.boDaXianProductDto.ID;
                boDaXianDto.BoDaXianTex.AroundCornerURL = DownloadAndCreateAssect.downloadAndCreateAssect.boDaXianProductDto.AroundCornerURL;
                boDaXianDto.BoDaXianTex.ParentGUID = boDaXianDto.GUID;
                if (boDaXianDto.FloorTex == null)
                {
                    boDaXianDto.FloorTex = new MyTextureDto();
                }
                // The inner floor texture copies the room's floor texture when one is set, and
                // otherwise uses "default" with an empty ProductID. In both cases an empty TexSize
                // becomes "150_150".
                if (room.floorTextureID == null || room.floorTextureID == string.Empty)
                {
                    boDaXianDto.FloorTex.ProductID = string.Empty;
                    boDaXianDto.FloorTex.ProductTexURL = "default";
                    boDaXianDto.FloorTex.GUID = System.Guid.NewGuid() + string.Empty;
                    if (boDaXianDto.FloorTex.TexSize == string.Empty || boDaXianDto.FloorTex.TexSize == null)
                    {
                        boDaXianDto.FloorTex.TexSize = "150_150";
                    }
                }
                else
                {
                    boDaXianDto.FloorTex.ProductID = room.floorTextureID;
                    boDaXianDto.FloorTex.ProductTexURL = room.floorTextureDownloadURL;
                    boDaXianDto.FloorTex.GUID = System.Guid.NewGuid() + string.Empty;
                    if (boDaXianDto.FloorTex.TexSize == string.Empty || boDaXianDto.FloorTex.TexSize == null)
                    {
                        boDaXianDto.FloorTex.TexSize = "150_150";
                    }
                }
                if (room.BoDaXianList == null)
                {
                    room.BoDaXianList = new List<BoDaXianDto>();
                }
                room.BoDaXianList.Add(boDaXianDto);
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateBoDaXianDto 4");
                // The temporary preview objects are destroyed before the final object is built.
                // Walls are found by their GUID and points by their temporaryGUID, the names the
                // markers were given below.
                foreach (BoDaXianWallDto wall in boDaXianWallList)
                {
                    GameObject wallObj = getBoDaXianObj(wall.GUID);
                    if (wallObj != null)
                    {
                        Destroy(wallObj);
                    }
                }
                foreach (BoDaXianPointDto point in boDaXianPointList)
                {
                    GameObject pointObj = getBoDaXianObj(point.temporaryGUID);
                    if (pointObj != null)
                    {
                        Destroy(pointObj);
                    }
                }
                // The finished DTO is turned into scene objects, drawing mode is switched off, and
                // the controller is told the drawing completed with "1".
                DownloadAndCreateAssect.downloadAndCreateAssect.CreateBoDaXianObj(boDaXianDto, true);
                isBeginDrawBoDaXian = false;
                setBoDaXianOpenDrawState(isBeginDrawBoDaXian);
                CSencesController.Instance.fnHandBoDaXianComplete("1");
                return;
            }
            // Checks each earlier segment p→p+1, leaving out the one ending at the last point
            // since it shares an endpoint. If the new segment from the last point to (x, y)
            // crosses any of them, the click is ignored.
            for (int p = 0; p < boDaXianPointList.Count - 2; p++)
            {
                Vector2 start = new Vector2((float)boDaXianPointList[p].X, (float)boDaXianPointList[p].Y);
                Vector2 start_next = new Vector2((float)boDaXianPointList[p + 1].X, (float)boDaXianPointList[p + 1].Y);
                //机器判断交点
                bool isLine = DrawRoomScript.drawRoomScript.shareMathD.CheckLineIntersection(start, start_next,
                    new Vector2((float)boDaXianPointList[boDaXianPointList.Count - 1].X, (float)boDaXianPointList[boDaXianPointList.Count - 1].Y),
                    new Vector2(x, y));
                if (isLine)
                {
                    return;
                }
            }
        }
        //创建点
        BoDaXianPointDto boDaXian = new BoDaXianPointDto();
        // GUID is the lasting identity used by walls. temporaryGUID only names the preview marker
        // so it can be destroyed when the polygon closes.
        boDaXian.GUID = System.Guid.NewGuid().ToString();
        boDaXian.X = x;
        boDaXian.Y = y;
        boDaXian.ParentGUID = boDaXianDtoGUID;
        boDaXian.temporaryGUID = System.Guid.NewGuid().ToString();
        boDaXianPointList.Add(boDaXian);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateBoDaXianDto 5");
        GameObject cube = GameObject.Instantiate(GlobalObject.tijiaoxian) as GameObject;
        // The marker sits at the point divided by exceptNum, slightly above the floor at y 0.1.
        // Its size comes from the same width of 150 scaled by exceptNum and furnitureScale.
        cube.transform.localPosition = new Vector3((float)boDaXian.X / ShareMethods.exceptNum, 0.1f, (float)boDaXian.Y / ShareMethods.exceptNum);
        float width_jiaodian = width / ShareMethods.exceptNum / ShareMethods.furnitureScale;
        cube.transform.localScale = new Vector3(width_jiaodian, width_jiaodian, width_jiaodian);
        cube.transform.parent = GlobalObject.boDaXianParent.transform;
        cube.name = boDaXian.temporaryGUID;
        // The collider is disabled on the marker.
        cube.GetComponent<BoxCollider>().enabled = false;
        cube.GetComponent<Renderer>().material.mainTexture = GlobalObject.boDaXianCornerTex;
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateBoDaXianDto 6");
        // Each point after the first adds a wall DTO and a preview mesh object from the previous
        // point to this one.
        if (boDaXianPointList.Count > 1)
        {
            BoDaXianWallDto boWall = new BoDaXianWallDto();
            boWall.GUID = System.Guid.NewGuid().ToString();
            boWall.BeginPointGUID = boDaXianPointList[boDaXianPointList.Count - 2].GUID;
            boWall.EndPointGUID = boDaXianPointList[boDaXianPointList.Count - 1].GUID;
            boWall.ParentGUID = boDaXianDtoGUID;
            boDaXianWallList.Add(boWall);
            GameObject boDaXianWall = new GameObject();
            boDaXianWall.transform.parent = GlobalObject.boDaXianParent.transform;
            boDaXianWall.name = boWall.GUID;
            // The wall preview is raised to y 0.02 above the floor.
            boDaXianWall.transform.localPosition = new Vector3(0, 0.02f, 0);
            Vector2 lastPoint = new Vector2((float)boDaXianPointList[boDaXianPointList.Count - 2].X, (float)boDaXianPointList[boDaXianPointList.Count - 2].Y);
            Vector2 lastLastPoint = new Vector2((float)boDaXianPointList[boDaXianPointList.Count - 1].X, (float)boDaXianPointList[boDaXianPointList.Count - 1].Y);
            // getp returns the four corners of a strip of half-width width/furnitureScale/2 around
            // the segment, in stored point units.
            Vector2[] wallVecs = DrawRoomScript.drawRoomScript.shareMathD.getp(lastPoint, lastLastPoint, width / ShareMethods.furnitureScale / 2);
            // 切平面
            if (boDaXianWallList.Count > 1)
            {
                // Joins the new wall to the previous one. Its start edge corners 0 and 3 are
                // intersected with the previous wall's long edges, whose mesh vertices are
                // multiplied back by exceptNum. The previous wall's end corners 1 and 2 are then
                // moved to the same points, so the two strips meet without a gap or overlap.
                GameObject lastWall = getBoDaXianObj(boDaXianWallList[boDaXianWallList.Count - 2].GUID);
                Mesh lastWallMesh = lastWall.GetComponent<MeshFilter>().mesh;
                Vector3[] vecsLastWall = lastWallMesh.vertices;
                wallVecs[0] = DrawRoomScript.drawRoomScript.shareMathD.GetSegmentIntersection(wallVecs[0], wallVecs[1],
                    new Vector2(vecsLastWall[0].x * ShareMethods.exceptNum, vecsLastWall[0].z * ShareMethods.exceptNum),
                    new Vector2(vecsLastWall[1].x * ShareMethods.exceptNum, vecsLastWall[1].z * ShareMethods.exceptNum));
                wallVecs[3] = DrawRoomScript.drawRoomScript.shareMathD.GetSegmentIntersection(wallVecs[3], wallVecs[2],
                    new Vector2(vecsLastWall[3].x * ShareMethods.exceptNum, vecsLastWall[3].z * ShareMethods.exceptNum),
                    new Vector2(vecsLastWall[2].x * ShareMethods.exceptNum, vecsLastWall[2].z * ShareMethods.exceptNum));
                // When the edges are parallel the intersection is NaN. The corner then falls back
                // to the previous wall's existing end corner, which leaves the joint as it was.
                if(float.IsNaN(wallVecs[0].x)|| float.IsNaN(wallVecs[0].y))
                    wallVecs[0] = new Vector2(vecsLastWall[1].x * ShareMethods.exceptNum, vecsLastWall[1].z * ShareMethods.exceptNum);
                if (float.IsNaN(wallVecs[3].x) || float.IsNaN(wallVecs[3].y))
                    wallVecs[3] = new Vector2(vecsLastWall[2].x * ShareMethods.exceptNum, vecsLastWall[2].z * ShareMethods.exceptNum);
                // The previous wall's mesh is rebuilt from its updated vertices, with y set to 0
                // and values converted back to point units for setBoDaXianGObjMesh.
                vecsLastWall[1] = new Vector3((float)wallVecs[0].x / ShareMethods.exceptNum, 0, (float)wallVecs[0].y / ShareMethods.exceptNum);
                vecsLastWall[2] = new Vector3((float)wallVecs[3].x / ShareMethods.exceptNum, 0, (float)wallVecs[3].y / ShareMethods.exceptNum);
                Vector2[] myVecs = new Vector2[vecsLastWall.Length];
                for (int vecIndex = 0; vecIndex < myVecs.Length; vecIndex++)
                {
                    myVecs[vecIndex] = new Vector2((float)vecsLastWall[vecIndex].x * ShareMethods.exceptNum, (float)vecsLastWall[vecIndex].z * ShareMethods.exceptNum);
                }
                setBoDaXianGObjMesh(lastWall, myVecs);
            }
            setBoDaXianGObjMesh(boDaXianWall, wallVecs);
            boDaXianWall.GetComponent<Renderer>().material.shader = Shader.Find("Diffuse");
            boDaXianWall.GetComponent<Renderer>().material.color = DrawRoomScript.drawRoomScript.defaultWallColor;
            boDaXianWall.GetComponent<Renderer>().material.mainTextureScale = new Vector2(1f, 1f);
            if (isUI)
            {
                // The length between the last two points is multiplied by 10 before it is sent to
                // the UI as text.
                CSencesController.Instance.fnBoDaXianMessage((Vector2.Distance(lastPoint, lastLastPoint) * 10).ToString());
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateBoDaXianDto end");
    }
}
