/*
 * Builds cloud-render records for one wall face, plus helper data for trim lines, openings,
 * partition footprints and beam or column faces. AddCloudRenderResultWall finds the face meshes,
 * fills a CloudRenderWallDto with geometry, texture, UV, custom-image and YaoXian data and opening
 * lists, then appends it to cloudRender.Walls. The helpers parse "a_b" texture strings, build
 * polylines along a wall that break at door, window and hole edges, test wall membership by a
 * downward raycast onto a floor, and export mesh vertices. Shared state read here includes
 * ShareMethods.currentProgramData (ProviderVersion, HouseUsedCustomImage) and the children of
 * GlobalObject.yaoXianParent.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using GaiaDrawingEnginee;
using Newtonsoft.Json;

public partial class CHouse3D : MonoBehaviour
{
    /// <summary>
    /// Builds one CloudRenderWallDto for _roomWall and appends it to cloudRender.Walls only if
    /// every early check passes. Any early return adds nothing. addWallMeshType picks which face
    /// DTOs reach GetWallMeshInfoAndTiJiaoXianDingXianData: 1 passes only face A, 2 passes only
    /// face B, and any other value passes both. That call returns the mesh info, texture product ID
    /// and face flag that every later step uses.
    /// </summary>
    private void AddCloudRenderResultWall(CloudRenderResult cloudRender, RoomDto _room, RoomWallDto _roomWall, GameObject _roomWallGobj, int addWallMeshType)
    {
        // Numbered diagnosis messages mark checkpoints, so the last one logged shows where a run
        // stopped.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("AddCloudRenderResultWall start");

        GameObject gubj_a = ShareMethods.GetSubGameObjectBySubName(_roomWallGobj, "wallmesh_a");
        GameObject gubj_b = ShareMethods.GetSubGameObjectBySubName(_roomWallGobj, "wallmesh_b");

        // Under ProviderVersion 1 both "wallmesh_a" and "wallmesh_b" children must exist. Under
        // any other version only "wallmesh_a" is required, and gubj_b may be null from here on.
        if (ShareMethods.currentProgramData.ProviderVersion == 1)
        {
            if (gubj_a == null || gubj_b == null)
            {
                return;
            }
        }
        else
        {
            if (gubj_a == null)
            {
                return;
            }
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("AddCloudRenderResultWall 1");

        RoomDto wallMeshADto = ShareMethods.GetWallMeshInRoom(_roomWall, gubj_a);
        RoomDto wallMeshBdto = ShareMethods.GetWallMeshInRoom(_roomWall, gubj_b);

        CloudRenderWallDto cWall = new CloudRenderWallDto();
        cWall.wallGUID = _roomWall.gUID;

        WallMeshInfo mwi = null;
        long texID = 0;
        bool isMeshA = true;

        // The out values mwi, texID and isMeshA are set only by this call. isMeshA later decides
        // which face's texture and YaoXian entries are used.
        if (addWallMeshType == 1)
        {
            GetWallMeshInfoAndTiJiaoXianDingXianData(wallMeshADto, null, _room, _roomWall, cWall, gubj_a, gubj_b, out mwi, out texID, out isMeshA);
        }
        else if (addWallMeshType == 2)
        {
            GetWallMeshInfoAndTiJiaoXianDingXianData(null, wallMeshBdto, _room, _roomWall, cWall, gubj_a, gubj_b, out mwi, out texID, out isMeshA);
        }
        else
        {
            GetWallMeshInfoAndTiJiaoXianDingXianData(wallMeshADto, wallMeshBdto, _room, _roomWall, cWall, gubj_a, gubj_b, out mwi, out texID, out isMeshA);
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("AddCloudRenderResultWall 2");

        GaiaWall gWall = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID(_roomWall.gUID);

        // Arc walls send their arc polyline and the room height. Straight walls send begin and end
        // points taken from the mesh, so only straight walls need mwi.
        if (gWall != null && gWall.isArcWall)
        {
            cWall.isArcWall = true;
            cWall.arcPointList = new List<CloudRenderPointDto>();

            // Unity's y axis is vertical, so x and z become the DTO's X and Y and y becomes Z,
            // each divided by exceptNum. For example, (100, 30, 250) becomes X=100/exceptNum,
            // Y=250/exceptNum, Z=30/exceptNum.
            foreach (Vector3 arcPoint in gWall.unityArcPoints)
            {
                CloudRenderPointDto arcPointDto = new CloudRenderPointDto();
                arcPointDto.X = arcPoint.x / ShareMethods.exceptNum;
                arcPointDto.Y = arcPoint.z / ShareMethods.exceptNum;
                arcPointDto.Z = arcPoint.y / ShareMethods.exceptNum;

                cWall.arcPointList.Add(arcPointDto);
            }

            cWall.WallHigh = ShareMethods.returnRoomHeight(_room);
        }
        else
        {
            // A straight wall with no mesh info is dropped entirely, with nothing added to Walls.
            if (mwi == null)
            {
                return;
            }

            // points[3] is the begin point and points[2] the end point, and the distance from
            // points[2] to points[1] is the height, so mwi.points needs at least four entries.
            // With points[3]=(0,0,0), points[2]=(4,0,0) and points[1]=(4,2.8,0), length is 4 and
            // height is 2.8.
            cWall.BeginX = mwi.points[3].x;
            cWall.BeginY = mwi.points[3].z;
            cWall.EndX = mwi.points[2].x;
            cWall.EndY = mwi.points[2].z;
            cWall.WallLength = Vector3.Distance(mwi.points[3], mwi.points[2]);
            cWall.WallHigh = Vector3.Distance(mwi.points[1], mwi.points[2]);
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("AddCloudRenderResultWall 3");

        // This must run after WallHigh and WallLength are set. It reads WallLength and can lower
        // WallHigh to the lowest YaoXian MarginFloor on this face. Arc walls reach it without
        // WallLength being set in this method.
        SetCloudrenderResultYaoXianData(cloudRender, cWall, _roomWall, isMeshA);

        cWall.WallTextureID = longZeroNum;

        if (texID > 0)
        {
            // The numeric product ID is turned into a string for the lookup. A texID of 0 or less
            // keeps longZeroNum, and then no UV data is filled.
            cWall.WallTextureID = CSencesController.Instance.fnGetTextureIDByProductID(texID + string.Empty);

            MyTextureDto theTex = null;

            // The texture comes from the face chosen by isMeshA. If that face has no texture,
            // Width, Height and the UV fields stay unset.
            if (_roomWall.WallMeshATex != null && isMeshA)
            {
                theTex = _roomWall.WallMeshATex;
            }
            else if (_roomWall.WallMeshBTex != null && !isMeshA)
            {
                theTex = _roomWall.WallMeshBTex;
            }

            if (theTex != null)
            {
                double texWidth = 0;
                double texHeight = 0;
                double texRotate = 0;
                double offsetX = 0;
                double offsetY = 0;

                this.GetTexDtoData(theTex, out texWidth, out texHeight, out texRotate, out offsetX, out offsetY);

                cWall.Width = texWidth;
                cWall.Height = texHeight;
                cWall.TextureUVRotate = texRotate;
                cWall.TextureUVXOffset = offsetX;
                cWall.TextureUVYOffset = offsetY;
            }
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("AddCloudRenderResultWall 4");

        // 0 is the default. Only a PingPu custom image below changes it to 1.
        cWall.WallCustomType = 0;

        // Custom images with State 1 are skipped. JuZhong images on this wall go through
        // AddCustomImageToCloud as separate entries and leave the wall untouched. Any other
        // matching image replaces the wall texture, and if several match, the last one in the list
        // wins.
        foreach (HouseUsedCustomImage huci in ShareMethods.currentProgramData.HouseUsedCustomImage)
        {
            if (huci.State == 1)
            {
                continue;
            }

            if (huci.WallGUID == _roomWall.gUID)
            {
                if (huci.ShowType == CustomImageType.JuZhong)
                {
                    this.AddCustomImageToCloud(cloudRender, huci);

                    continue;
                }

                UserCustomImage uci = CSencesController.Instance.fnGetUserCustomImageLocal(huci.ImageGUID);

                // long.Parse throws on a non-numeric ID. An ID that parses to 0 is skipped like a
                // null one.
                if (uci.ID == null || long.Parse(uci.ID) == 0)
                {
                    continue;
                }

                // The texture ID is cleared so the custom image ID takes over. Width and Height
                // come from the image record, not the texture.
                cWall.WallTextureID = longZeroNum;
                cWall.WallCustomizedImageID = long.Parse(uci.ID);
                cWall.Width = huci.Width;
                cWall.Height = huci.Height;

                // Show types other than PingPu and ZhengPu leave WallCustomType as it was, either
                // 0 or the value from an earlier match.
                switch (huci.ShowType)
                {
                    case CustomImageType.PingPu:
                        cWall.WallCustomType = 1;
                        break;
                    case CustomImageType.ZhengPu:
                        cWall.WallCustomType = 0;
                        break;
                    default:
                        break;
                }

                MyTextureDto theTex = null;

                if (_roomWall.WallMeshATex != null && isMeshA)
                {
                    theTex = _roomWall.WallMeshATex;
                }
                else if (_roomWall.WallMeshBTex != null && !isMeshA)
                {
                    theTex = _roomWall.WallMeshBTex;
                }

                double texWidth = 0;
                double texHeight = 0;
                double texRotate = 0;
                double offsetX = 0;
                double offsetY = 0;

                // Only rotation and offsets are taken from the face texture here. Its parsed width
                // and height are discarded because the image size was already set.
                if (theTex != null)
                {
                    this.GetTexDtoData(theTex, out texWidth, out texHeight, out texRotate, out offsetX, out offsetY);

                    cWall.TextureUVRotate = texRotate;
                    cWall.TextureUVXOffset = offsetX;
                    cWall.TextureUVYOffset = offsetY;
                }
            }
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("AddCloudRenderResultWall 5");

        // Fresh lists are created before the helpers fill them, so each wall record gets its own
        // door, window and hole lists.
        cWall.Doors = new List<CloudRenderProductDto>();
        GetWallDoorList(_roomWall, cWall.Doors, _room);
        cWall.Windows = new List<CloudRenderProductDto>();
        GetWallWindowList(_roomWall, cWall.Windows, _room);
        cWall.Holes = new List<CloudRenderProductDto>();
        GetWallHoleList(_roomWall, cWall.Holes, _room);

        // Appending comes last, so a record is never half-added when an earlier return is taken.
        cloudRender.Walls.Add(cWall);

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("AddCloudRenderResultWall 6");
    }

    #region 纹理UV信息---

    /// <summary>
    /// Splits TexSize and TexOffset on '_' into two doubles. For example, "800_600" gives width 800
    /// and height 600. A string with any other part count, or one containing "Infinity", leaves
    /// both values 0. A part that is not a number makes double.Parse throw. TexAngle passes through
    /// unchanged. The caller must pass a non-null _texDto.
    /// </summary>
    private void GetTexDtoData(MyTextureDto _texDto, out double width, out double height, out double rotate, out double offsetX, out double offsetY)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("GetTexDtoData start");
             
        width = 0;
        height = 0;
        rotate = 0;
        offsetX = 0;
        offsetY = 0;

        if (_texDto.TexSize != null && _texDto.TexSize.Split('_').Length == 2 && !_texDto.TexSize.Contains("Infinity"))
        {
            width = double.Parse(_texDto.TexSize.Split('_')[0]);
            height = double.Parse(_texDto.TexSize.Split('_')[1]);
        }

        if (_texDto.TexAngle != 0)
        {
            rotate = _texDto.TexAngle;
        }

        if (_texDto.TexOffset != null && _texDto.TexOffset.Split('_').Length == 2 && !_texDto.TexOffset.Contains("Infinity"))
        {
            offsetX = double.Parse(_texDto.TexOffset.Split('_')[0]);
            offsetY = double.Parse(_texDto.TexOffset.Split('_')[1]);
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("GetTexDtoData end");
    }

    #endregion

    #region 瑶线数据---

    /// <summary>
    /// Adds a CloudRenderYaoXianDto for each live YaoXian entry on the chosen face. Each record
    /// holds a polyline at the entry's centre height, a texture ID, a width and length, two inner
    /// points from the inner mesh, and inner texture or custom-image data. _cloudW.WallHigh is
    /// lowered to the smallest MarginFloor seen, even for entries that are later skipped because
    /// their meshes are missing.
    /// </summary>
    private void SetCloudrenderResultYaoXianData(CloudRenderResult cloudRender, CloudRenderWallDto _cloudW, RoomWallDto _roomWall, bool isMeshA)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCloudrenderResultYaoXianData start");

        // _roomWall.YaoXianList must be non-null. Null entries and entries with DeleteStatus 1 are
        // skipped.
        foreach (YaoXianDto yxd in _roomWall.YaoXianList)
        {
            if (yxd == null || yxd.DeleteStatus == 1)
            {
                continue;
            }

            // The face is matched by letter. On face A any mesh name that holds "b" is skipped,
            // and on face B any name that does not hold "b" is skipped, with no regard to case.
            if (isMeshA && yxd.WallMeshName.ToLower().Contains("b"))
            {
                continue;
            }

            if (!isMeshA && !yxd.WallMeshName.ToLower().Contains("b"))
            {
                continue;
            }

            // WallHigh only goes down, never up. After the loop it equals the minimum of its start
            // value and every checked MarginFloor/exceptNum/furnitureScale.
            if (_cloudW.WallHigh > yxd.MarginFloor / ShareMethods.exceptNum / ShareMethods.furnitureScale)
            {
                _cloudW.WallHigh = yxd.MarginFloor / ShareMethods.exceptNum / ShareMethods.furnitureScale;
            }

            // The trim mesh is found by the entry's GUID among the children of
            // GlobalObject.yaoXianParent. If it is missing, only this entry is skipped.
            GameObject gObj = ShareMethods.GetSubGameObjectBySubName(GlobalObject.yaoXianParent, yxd.GUID);

            if (gObj == null)
            {
                continue;
            }

            MeshFilter meshFilter = gObj.GetComponent<MeshFilter>();

            CloudRenderYaoXianDto crYaoXian = new CloudRenderYaoXianDto();
            // The height passed is the strip's centre line in raw units. For example, MarginFloor
            // 900 and Width 100 give 950, which GetYaoXianPoint then scales.
            crYaoXian.points = this.GetYaoXianPoint(_roomWall, meshFilter.mesh.vertices, isMeshA, (float)(yxd.MarginFloor + yxd.Width / 2));

            crYaoXian.SelfTextureID = CSencesController.Instance.fnGetTextureIDByProductID(yxd.YaoXianTex.ProductID);

            crYaoXian.YaoXianWidth = yxd.Width / ShareMethods.exceptNum / ShareMethods.furnitureScale;

            // Length is the wall length plus half the scaled strip width. For arc walls WallLength
            // may still hold its default here.
            crYaoXian.YaoXianLength = _cloudW.WallLength + crYaoXian.YaoXianWidth / 2;

            crYaoXian.InnerPoints = new List<CloudRenderPointDto>();

            // The inner mesh is looked up by the WallTex GUID. If it or its MeshFilter is missing,
            // crYaoXian is discarded.
            GameObject gObjInner = ShareMethods.GetSubGameObjectBySubName(GlobalObject.yaoXianParent, yxd.WallTex.GUID);

            if (gObjInner == null)
            {
                continue;
            }

            MeshFilter innerMeshFilter = gObjInner.GetComponent<MeshFilter>();

            if (innerMeshFilter == null)
            {
                continue;
            }

            // Inner points come from vertices 3 and 2 of the inner mesh in that mesh's local
            // space. Each is lowered by half the strip width on Z, and x and z map to X and Y.
            CloudRenderPointDto crPointInner1 = new CloudRenderPointDto();
            crPointInner1.X = innerMeshFilter.mesh.vertices[3].x;
            crPointInner1.Y = innerMeshFilter.mesh.vertices[3].z;
            crPointInner1.Z = innerMeshFilter.mesh.vertices[3].y - crYaoXian.YaoXianWidth / 2;

            crYaoXian.InnerPoints.Add(crPointInner1);

            CloudRenderPointDto crPointInner2 = new CloudRenderPointDto();
            crPointInner2.X = innerMeshFilter.mesh.vertices[2].x;
            crPointInner2.Y = innerMeshFilter.mesh.vertices[2].z;
            crPointInner2.Z = innerMeshFilter.mesh.vertices[2].y - crYaoXian.YaoXianWidth / 2;

            crYaoXian.InnerPoints.Add(crPointInner2);

            // The null test comes first so the later calls cannot hit a null string. int.Parse
            // still throws on a non-numeric ID or one beyond int range, and an ID of 0 gets no
            // inner texture.
            if (yxd.WallTex.ProductID != null && yxd.WallTex.ProductID != string.Empty && yxd.WallTex.ProductID.ToLower() != "null" && yxd.WallTex.ProductID.Length > 0 && int.Parse(yxd.WallTex.ProductID) != 0)
            {
                crYaoXian.InnerTextureID = CSencesController.Instance.fnGetTextureIDByProductID(yxd.WallTex.ProductID);

                double texWidth = 0;
                double texHeight = 0;
                double texRotate = 0;
                double offsetX = 0;
                double offsetY = 0;

                this.GetTexDtoData(yxd.WallTex, out texWidth, out texHeight, out texRotate, out offsetX, out offsetY);

                // The texture's first size part becomes InnerWallTextureLength and its second
                // becomes InnerWallTextureWidth.
                crYaoXian.InnerWallTextureLength = texWidth;
                crYaoXian.InnerWallTextureWidth = texHeight;
                crYaoXian.InnerWallTextureUVRotate = texRotate;
                crYaoXian.InnerWallTextureUVX = offsetX;
                crYaoXian.InnerWallTextureUVY = offsetY;
            }

            foreach (HouseUsedCustomImage huci in ShareMethods.currentProgramData.HouseUsedCustomImage)
            {
                if (huci.State == 1)
                {
                    continue;
                }

                // Matching is case-insensitive and by substring. Any live "yaoxianfenqu" image
                // whose WallGUID contains the inner texture GUID applies, and the last applicable
                // one overwrites earlier ones.
                if (huci.BelongCategory == "yaoxianfenqu" && huci.WallGUID.ToLower().Contains(yxd.WallTex.GUID.ToLower()))
                {
                    if (huci.ShowType == CustomImageType.JuZhong)
                    {
                        this.AddCustomImageToCloud(cloudRender, huci);

                        continue;
                    }

                    UserCustomImage uci = CSencesController.Instance.fnGetUserCustomImageLocal(huci.ImageGUID);

                    if (uci.ID == null || long.Parse(uci.ID) == 0)
                    {
                        continue;
                    }

                    crYaoXian.WallCustomType = 0;
                    crYaoXian.WallCustomizedImageID = long.Parse(uci.ID);
                    crYaoXian.InnerWallTextureLength = huci.Width;
                    crYaoXian.InnerWallTextureWidth = huci.Height;

                    switch (huci.ShowType)
                    {
                        case CustomImageType.PingPu:
                            crYaoXian.WallCustomType = 1;
                            break;
                        case CustomImageType.ZhengPu:
                            crYaoXian.WallCustomType = 0;
                            break;
                        default:
                            break;
                    }
                }
            }

            RoomDto rDto = ShareMethods.GetRoomDtoDataByGUID(_roomWall.RoomDtoGuid);

            crYaoXian.InnerLength = _cloudW.WallLength;
            // The inner width is the distance between vertices 2 and 1 of the inner mesh.
            crYaoXian.InnerWidth = Vector3.Distance(innerMeshFilter.mesh.vertices[2], innerMeshFilter.mesh.vertices[1]);

            // The list is created on first use, so a wall with no qualifying entries keeps
            // YaoXians null.
            if (_cloudW.YaoXians == null)
            {
                _cloudW.YaoXians = new List<CloudRenderYaoXianDto>();
            }

            _cloudW.YaoXians.Add(crYaoXian);
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCloudrenderResultYaoXianData end");
    }

    /// <summary>
    /// Returns a horizontal polyline from v3s[3] to v3s[2] at height
    /// marginFloor/exceptNum/furnitureScale. For each opening whose vertical span contains that
    /// height, it inserts two points at the opening's side edges. Points map x and z to X and Y.
    /// </summary>
    private List<CloudRenderPointDto> GetYaoXianPoint(RoomWallDto wallDto, Vector3[] v3s, bool isMeshA, float marginFloor)
    {
        List<CloudRenderPointDto> result = new List<CloudRenderPointDto>();

        CloudRenderPointDto p0 = new CloudRenderPointDto();
        p0.X = v3s[3].x;
        p0.Y = v3s[3].z;
        p0.Z = marginFloor / ShareMethods.exceptNum / ShareMethods.furnitureScale;

        result.Add(p0);

        // Openings are fetched only if the wall lists at least one door, window or hole. Otherwise
        // the result is just the two end points.
        if ((wallDto.WallDoorList != null && wallDto.WallDoorList.Count > 0) || (wallDto.WallWindowList != null && wallDto.WallWindowList.Count > 0) || (wallDto.WallHoleList != null && wallDto.WallHoleList.Count > 0))
        {
            List<MyDoorWinInWall> mdWins = null;

            if (isMeshA)
            {
                GetDoorWinListByWall(wallDto, out mdWins, true);
            }
            else
            {
                GetDoorWinListByWall(wallDto, out mdWins, false);
            }

            // The loop runs backwards so removing an item does not shift items not yet visited.
            for (int i = mdWins.Count - 1; i >= 0; i--)
            {
                MyDoorWinInWall mdWall = mdWins[i];

                float mFloor = 0;
                float mHigh = 0;

                if (mdWall._myDoor != null)
                {
                    // realSize is read as parts split on '_', with index 2 used as height and
                    // index 0 as width below. It needs at least three parts, or indexing throws.
                    string[] reArr0 = mdWall._myDoor.realSize.Split('_');

                    mFloor = (float)mdWall._myDoor.marginFloor / ShareMethods.exceptNum;
                    mHigh = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(reArr0[2]) / ShareMethods.furnitureScale / ShareMethods.exceptNum;
                }
                else if (mdWall._myWin != null)
                {
                    string[] reArr0 = mdWall._myWin.realSize.Split('_');

                    mFloor = (float)mdWall._myWin.marginFloor / ShareMethods.exceptNum;
                    mHigh = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(reArr0[2]) / ShareMethods.furnitureScale / ShareMethods.exceptNum;
                }
                else if (mdWall._myHole != null)
                {
                    string[] reArr0 = mdWall._myHole.realSize.Split('_');

                    mFloor = (float)mdWall._myHole.marginFloor / ShareMethods.exceptNum;
                    mHigh = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(reArr0[2]) / ShareMethods.furnitureScale / ShareMethods.exceptNum;
                }

                // An opening is kept only if bottom <= h <= bottom + height, where h is the scaled
                // line height. With h = 0.95, a door spanning 0 to 2.1 is kept, and a window
                // starting at 1.0 is removed.
                if (mFloor > marginFloor / ShareMethods.exceptNum / ShareMethods.furnitureScale || marginFloor / ShareMethods.exceptNum / ShareMethods.furnitureScale > mFloor + mHigh)
                {
                    mdWins.Remove(mdWall);
                }
            }

            List<Vector3> vers = new List<Vector3>();
            vers.Add(v3s[3]);
            vers.Add(v3s[2]);

            // Pairs are added in the order GetDoorWinListByWall returns, with no sorting here.
            for (int i = 0; i < mdWins.Count; i++)
            {
                MyDoorWinInWall mdWall = mdWins[i];

                float mWidth = 0;

                if (mdWall._myDoor != null)
                {
                    string[] reArr0 = mdWall._myDoor.realSize.Split('_');

                    mWidth = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(reArr0[0]) / ShareMethods.furnitureScale / ShareMethods.exceptNum;
                }
                else if (mdWall._myWin != null)
                {
                    string[] reArr0 = mdWall._myWin.realSize.Split('_');

                    mWidth = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(reArr0[0]) / ShareMethods.furnitureScale / ShareMethods.exceptNum;
                }
                else if (mdWall._myHole != null)
                {
                    string[] reArr0 = mdWall._myHole.realSize.Split('_');

                    mWidth = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(reArr0[0]) / ShareMethods.furnitureScale / ShareMethods.exceptNum;
                }

                // marginLeft is treated as the opening's centre, measured from v3s[3] toward
                // v3s[2]. A centre at 2.0 with width 0.9 gives edges at 1.55 and 2.45.
                float mLeft1 = (float)mdWall.marginLeft / ShareMethods.exceptNum - mWidth / 2;
                float mLeft2 = (float)mdWall.marginLeft / ShareMethods.exceptNum + mWidth / 2;

                // Only vers[0] and vers[1] are read, so every edge is measured from the same
                // segment start.
                Vector3 ver0 = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPoint(vers[0], vers[1], mLeft1);

                vers.Add(ver0);

                CloudRenderPointDto p1 = new CloudRenderPointDto();
                p1.X = ver0.x;
                p1.Y = ver0.z;
                p1.Z = marginFloor / ShareMethods.exceptNum / ShareMethods.furnitureScale;

                result.Add(p1);

                Vector3 ver1 = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPoint(vers[0], vers[1], mLeft2);

                vers.Add(ver1);

                CloudRenderPointDto p2 = new CloudRenderPointDto();
                p2.X = ver1.x;
                p2.Y = ver1.z;
                p2.Z = marginFloor / ShareMethods.exceptNum / ShareMethods.furnitureScale;

                result.Add(p2);
            }
        }

        // The end point is always added last, after any opening edges.
        CloudRenderPointDto p3 = new CloudRenderPointDto();
        p3.X = v3s[2].x;
        p3.Y = v3s[2].z;
        p3.Z = marginFloor / ShareMethods.exceptNum / ShareMethods.furnitureScale;

        result.Add(p3);

        return result;
    }

    #endregion

    #region 墙梯脚线计算---

    /// <summary>
    /// Returns true when one wall end is in the room's point list and a downward ray from the other
    /// end hits the room's floor. The floor is any hit whose name contains "_3DFloor" and the room
    /// GUID. This needs floor colliders in the physics scene. The ray starts at y=1 and reaches
    /// 10000 units down.
    /// </summary>
    bool CheckWallInRoom(RoomWallDto _roomWall, RoomDto _room)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CheckWallInRoom start");

        bool result = false;

        if (_room.PointGUIDList.Contains(_roomWall.BeginPointGUID) || _room.PointGUIDList.Contains(_roomWall.EndPointGUID))
        {
            RaycastHit[] rhs = null;

            // If both ends are in the room, this branch wins, so the ray is cast from the end
            // point.
            if (_room.PointGUIDList.Contains(_roomWall.BeginPointGUID))
            {
                RoomPointDto rpDto = ShareMethods.GetPointDataByGUID(_roomWall.EndPointGUID);

                // The point's y becomes Unity z, and both are divided by this class's exceptNum.
                float x = (float)rpDto.x / exceptNum;
                float y = (float)rpDto.y / exceptNum;

                rhs = Physics.RaycastAll(new Vector3(x, 1, y), Vector3.down, 10000f);
            }
            else if (_room.PointGUIDList.Contains(_roomWall.EndPointGUID))
            {
                RoomPointDto rpDto = ShareMethods.GetPointDataByGUID(_roomWall.BeginPointGUID);

                float x = (float)rpDto.x / exceptNum;
                float y = (float)rpDto.y / exceptNum;

                rhs = Physics.RaycastAll(new Vector3(x, 1, y), Vector3.down, 10000f);
            }

            // rhs is set here because the outer condition guarantees one of the two branches ran.
            if (rhs.Length > 0)
            {
                foreach (RaycastHit rh in rhs)
                {
                    if (rh.transform.name.Contains("_3DFloor") && rh.transform.name.Contains(_room.gUID))
                    {
                        result = true;
                        break;
                    }
                }
            }
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CheckWallInRoom end");

        return result;
    }

    /// <summary>
    /// Appends four footprint corners, using only X and Y from Unity x and z. The list is not
    /// cleared first. For face A the order is A3, A2, then B2 and B3 each moved 0.001 toward their
    /// A counterparts. For face B it is B3, B2 moved 0.001 toward B3, then A2 and A3 moved 0.001
    /// toward B2 and B3. MoveTowards never passes its target, so B2=(0,0,0.2) toward A2=(0,0,0)
    /// gives (0,0,0.199).
    /// </summary>
    void SetGeQiangMeshPoints(List<CloudRenderPointDto> points, WallMeshInfo wmiA, WallMeshInfo wmiB, bool isMeshA)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetGeQiangMeshPoints start");

        if (isMeshA)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetGeQiangMeshPoints 1");

            CloudRenderPointDto p0 = new CloudRenderPointDto();
            p0.X = wmiA.points[3].x;
            p0.Y = wmiA.points[3].z;

            points.Add(p0);

            CloudRenderPointDto p1 = new CloudRenderPointDto();
            p1.X = wmiA.points[2].x;
            p1.Y = wmiA.points[2].z;

            points.Add(p1);

            CloudRenderPointDto p2 = new CloudRenderPointDto();

            Vector3 nudgedPoint = Vector3.MoveTowards(wmiB.points[2], wmiA.points[2], 0.001f);

            p2.X = nudgedPoint.x;
            p2.Y = nudgedPoint.z;

            points.Add(p2);

            CloudRenderPointDto p3 = new CloudRenderPointDto();

            nudgedPoint = Vector3.MoveTowards(wmiB.points[3], wmiA.points[3], 0.001f);

            p3.X = nudgedPoint.x;
            p3.Y = nudgedPoint.z;

            points.Add(p3);
        }
        else
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetGeQiangMeshPoints 2");

            CloudRenderPointDto p0 = new CloudRenderPointDto();
            p0.X = wmiB.points[3].x;
            p0.Y = wmiB.points[3].z;

            points.Add(p0);

            CloudRenderPointDto p1 = new CloudRenderPointDto();

            Vector3 nudgedPoint = Vector3.MoveTowards(wmiB.points[2], wmiB.points[3], 0.001f);

            p1.X = nudgedPoint.x;
            p1.Y = nudgedPoint.z;

            points.Add(p1);

            CloudRenderPointDto p2 = new CloudRenderPointDto();

            nudgedPoint = Vector3.MoveTowards(wmiA.points[2], wmiB.points[2], 0.001f);

            p2.X = nudgedPoint.x;
            p2.Y = nudgedPoint.z;

            points.Add(p2);

            CloudRenderPointDto p3 = new CloudRenderPointDto();

            nudgedPoint = Vector3.MoveTowards(wmiA.points[3], wmiB.points[3], 0.001f);

            p3.X = nudgedPoint.x;
            p3.Y = nudgedPoint.z;

            points.Add(p3);
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetGeQiangMeshPoints end");
    }

    /// <summary>
    /// Like GetYaoXianPoint, this returns a polyline from points[3] to points[2] with edge pairs
    /// inserted for openings. Z is left unset, and an opening is kept whenever its bottom is at or
    /// below jiaoXianHeight/exceptNum. For example, if that threshold is 0.1, a door at 0 splits
    /// the line and a window at 0.9 does not.
    /// </summary>
    private List<CloudRenderPointDto> GetWallTiJiaoXianPoint(RoomWallDto wallDto, WallMeshInfo wmi, bool isMeshA, float jiaoXianHeight)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("GetWallTiJiaoXianPoint start");

        List<CloudRenderPointDto> result = new List<CloudRenderPointDto>();

        CloudRenderPointDto p0 = new CloudRenderPointDto();
        p0.X = wmi.points[3].x;
        p0.Y = wmi.points[3].z;

        result.Add(p0);

        if ((wallDto.WallDoorList != null && wallDto.WallDoorList.Count > 0) || (wallDto.WallWindowList != null && wallDto.WallWindowList.Count > 0) || (wallDto.WallHoleList != null && wallDto.WallHoleList.Count > 0))
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("GetWallTiJiaoXianPoint 1");

            List<MyDoorWinInWall> mdWins = null;

            if (isMeshA)
            {
                GetDoorWinListByWall(wallDto, out mdWins, true);
            }
            else
            {
                GetDoorWinListByWall(wallDto, out mdWins, false);
            }

            // The loop runs backwards so Remove does not skip the next element.
            for (int i = mdWins.Count - 1; i >= 0; i--)
            {
                MyDoorWinInWall mdWall = mdWins[i];

                float mFloor = 0;

                if (mdWall._myDoor != null)
                {
                    mFloor = (float)mdWall._myDoor.marginFloor / ShareMethods.exceptNum;
                }
                else if (mdWall._myWin != null)
                {
                    mFloor = (float)mdWall._myWin.marginFloor / ShareMethods.exceptNum;
                }
                else if (mdWall._myHole != null)
                {
                    mFloor = (float)mdWall._myHole.marginFloor / ShareMethods.exceptNum;
                }

                // Only the bottom height is tested, so every opening that starts at or below the
                // line cuts it, whatever its height.
                if (mFloor > jiaoXianHeight / ShareMethods.exceptNum)
                {
                    mdWins.Remove(mdWall);
                }
            }

            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("GetWallTiJiaoXianPoint 2");

            List<Vector3> vers = new List<Vector3>();
            vers.Add(wmi.points[3]);
            vers.Add(wmi.points[2]);

            for (int i = 0; i < mdWins.Count; i++)
            {
                MyDoorWinInWall mdWall = mdWins[i];

                float mWidth = 0;

                if (mdWall._myDoor != null)
                {
                    string[] reArr0 = mdWall._myDoor.realSize.Split('_');

                    mWidth = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(reArr0[0]) / ShareMethods.furnitureScale / ShareMethods.exceptNum;
                }
                else if (mdWall._myWin != null)
                {
                    string[] reArr0 = mdWall._myWin.realSize.Split('_');

                    mWidth = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(reArr0[0]) / ShareMethods.furnitureScale / ShareMethods.exceptNum;
                }
                else if (mdWall._myHole != null)
                {
                    string[] reArr0 = mdWall._myHole.realSize.Split('_');

                    mWidth = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(reArr0[0]) / ShareMethods.furnitureScale / ShareMethods.exceptNum;
                }

                // Edges lie half the opening width on either side of its marginLeft centre,
                // measured from points[3] along the wall.
                float mLeft1 = (float)mdWall.marginLeft / ShareMethods.exceptNum - mWidth / 2;
                float mLeft2 = (float)mdWall.marginLeft / ShareMethods.exceptNum + mWidth / 2;

                Vector3 ver0 = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPoint(vers[0], vers[1], mLeft1);

                vers.Add(ver0);

                CloudRenderPointDto p1 = new CloudRenderPointDto();
                p1.X = ver0.x;
                p1.Y = ver0.z;

                result.Add(p1);

                Vector3 ver1 = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPoint(vers[0], vers[1], mLeft2);

                vers.Add(ver1);

                CloudRenderPointDto p2 = new CloudRenderPointDto();
                p2.X = ver1.x;
                p2.Y = ver1.z;

                result.Add(p2);
            }
        }

        CloudRenderPointDto p3 = new CloudRenderPointDto();
        p3.X = wmi.points[2].x;
        p3.Y = wmi.points[2].z;

        result.Add(p3);

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("GetWallTiJiaoXianPoint end");

        return result;
    }

    #endregion

    #region 梁或柱子信息---

    /// <summary>
    /// Appends a face record for a beam (Liang) or column (ZhuZi) face named furniture01 to
    /// furniture06. Width and height are picked from realSize by type and face name, and points are
    /// the mesh vertices in world space. The face object is detached while it is read and then
    /// attached to parentObj.
    /// </summary>
    private void SetCloudRenderResultLiangOrZhuMianData(CloudRenderResult cloudRender, RoomProductDto _proData, GameObject parentObj, GameObject mianGObj, CloudRenderProType proType, long textureID)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCloudRenderResultLiangOrZhuMianData start");

        if (parentObj == null || mianGObj == null)
        {
            return;
        }

        CloudRenderLiangOrZhuMianDto crlzmd = new CloudRenderLiangOrZhuMianDto();

        crlzmd.Width = _proData.liangZhuTexProTexWidth;
        crlzmd.Height = _proData.liangZhuTexProTexHeight;

        string[] realArr = _proData.realSize.Split('_');
        float beginwidth = 0;
        float beginlength = 0;
        float realHighNum = 0;

        // The conditions run in order and stop at the first failure. "600_400" has two parts, so
        // all three sizes stay 0. With "600_x_300", beginwidth is 600, beginlength is reset to 0
        // by the failed TryParse, and realHighNum is never parsed.
        if (realArr.Length == 3 && float.TryParse(realArr[0], out beginwidth) && float.TryParse(realArr[1], out beginlength) && float.TryParse(realArr[2], out realHighNum))
        {

        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCloudRenderResultLiangOrZhuMianData 1");

        // For Liang, 01/02 give width×high, 03/04 give width×length and 05/06 give length×high.
        // For ZhuZi, 01/02 give width×high, 03/04 give length×high and 05/06 give width×length.
        // Any other name leaves mianWidth and mianHigh unset.
        if (proType == CloudRenderProType.Liang)
        {
            if (mianGObj.name.ToLower() == "furniture01" || mianGObj.name.ToLower() == "furniture02")
            {
                crlzmd.mianWidth = beginwidth;
                crlzmd.mianHigh = realHighNum;
            }
            else if (mianGObj.name.ToLower() == "furniture03" || mianGObj.name.ToLower() == "furniture04")
            {
                crlzmd.mianWidth = beginwidth;
                crlzmd.mianHigh = beginlength;
            }
            else if (mianGObj.name.ToLower() == "furniture05" || mianGObj.name.ToLower() == "furniture06")
            {
                crlzmd.mianWidth = beginlength;
                crlzmd.mianHigh = realHighNum;
            }
        }
        else if (proType == CloudRenderProType.ZhuZi)
        {
            if (mianGObj.name.ToLower() == "furniture01" || mianGObj.name.ToLower() == "furniture02")
            {
                crlzmd.mianWidth = beginwidth;
                crlzmd.mianHigh = realHighNum;
            }
            else if (mianGObj.name.ToLower() == "furniture03" || mianGObj.name.ToLower() == "furniture04")
            {
                crlzmd.mianWidth = beginlength;
                crlzmd.mianHigh = realHighNum;
            }
            else if (mianGObj.name.ToLower() == "furniture05" || mianGObj.name.ToLower() == "furniture06")
            {
                crlzmd.mianWidth = beginwidth;
                crlzmd.mianHigh = beginlength;
            }
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCloudRenderResultLiangOrZhuMianData 2");

        crlzmd.textureID = textureID;

        // The face is detached here and then attached to parentObj at the end, which may not be
        // its former parent.
        mianGObj.transform.parent = null;

        MeshFilter mf = mianGObj.GetComponent<MeshFilter>();
        Mesh mm = mf.mesh;

        // Only furniture04 lists its vertices in reverse order. Every other face keeps mesh order.
        if (mianGObj.name.ToLower() == "furniture04")
        {
            for (int i = mm.vertices.Length - 1; i >= 0; i--)
            {
                Vector3 vertex = mm.vertices[i];

                // TransformPoint turns local vertices into world coordinates, and all three axes
                // are copied unchanged with no scaling or swap.
                Vector3 worldV3 = mianGObj.transform.TransformPoint(vertex);

                CloudRenderPointDto crp = new CloudRenderPointDto();
                crp.X = worldV3.x;
                crp.Y = worldV3.y;
                crp.Z = worldV3.z;

                crlzmd.points.Add(crp);
            }
        }
        else
        {
            for (int i = 0; i < mm.vertices.Length; i++)
            {
                Vector3 vertex = mm.vertices[i];

                Vector3 worldV3 = mianGObj.transform.TransformPoint(vertex);

                CloudRenderPointDto crp = new CloudRenderPointDto();
                crp.X = worldV3.x;
                crp.Y = worldV3.y;
                crp.Z = worldV3.z;

                crlzmd.points.Add(crp);
            }
        }

        mianGObj.transform.parent = parentObj.transform;

        cloudRender.liangOrZhuMians.Add(crlzmd);

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCloudRenderResultLiangOrZhuMianData end");
    }

    #endregion
}
