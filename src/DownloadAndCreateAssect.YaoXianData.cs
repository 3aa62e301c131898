/*
 * Builds and refreshes YaoXian band records on walls and on zhuzi products, and gathers BoDaXian
 * scene objects and point lists. A drop enters through CreateYaoxianAllOrSingle, which picks the
 * zhuzi path or the wall path; for walls it can fan out over DragProductToU3D's lastoverList under
 * one shared group GUID. The data method then checks the target and the per-owner limit, computes
 * the floor margin, builds the YaoXianDto through NewYaoXianDto or NewYaoXianDtoToZhuZi, appends
 * it to the owner's list and starts the object build. Every new record is also appended to the
 * shared allYaoXianDtoList. The RefulshYaoXian overloads rebuild existing records' scene objects
 * through the same CreateYaoXianGObj coroutine.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GaiaDrawingEnginee;
using System.Linq;
using Newtonsoft.Json;
using Object = UnityEngine.Object;

public partial class DownloadAndCreateAssect : MonoBehaviour
{

    /// <summary>
    /// Collects the children of GlobalObject.boDaXianParent whose FurnitureInfo3D carries a
    /// BoDaXianDto with the same GUID as cBoDto, so one record can map to several scene objects.
    /// Outside undo or redo, inactive children are skipped; during undo or redo they are included
    /// too. Children without the component or without a record are ignored, and an empty list comes
    /// back when nothing matches.
    /// </summary>
    public List<GameObject> getBoDaXianGroupObjs(BoDaXianDto cBoDto, bool isUndoOrRedo)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("getBoDaXianGroupObjs");
        var groupObjs = new List<GameObject>();

        for (int i = 0; i < GlobalObject.boDaXianParent.transform.childCount; i++)
        {
            var child = GlobalObject.boDaXianParent.transform.GetChild(i).gameObject;

            if (!isUndoOrRedo && !child.activeSelf)
                continue;

            var finfo = child.GetComponent<FurnitureInfo3D>();
            if (finfo != null && finfo.boDaXianDto != null && finfo.boDaXianDto.GUID == cBoDto.GUID)
                groupObjs.Add(child);
        }

        return groupObjs;
    }

    /// <summary>
    /// Same matching as getBoDaXianGroupObjs, but over the children of
    /// GlobalObject.BoDaXianParent_2D; the 2D objects also carry their record on a FurnitureInfo3D
    /// component.
    /// </summary>
    public List<GameObject> getBoDaXianGroupObjs2D(BoDaXianDto cBoDto, bool isUndoOrRedo)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("getBoDaXianGroupObjs2D");
        var groupObjs = new List<GameObject>();

        for (int i = 0; i < GlobalObject.BoDaXianParent_2D.transform.childCount; i++)
        {
            var child = GlobalObject.BoDaXianParent_2D.transform.GetChild(i).gameObject;

            if (!isUndoOrRedo && !child.activeSelf)
                continue;

            var finfo = child.GetComponent<FurnitureInfo3D>();
            if (finfo != null && finfo.boDaXianDto != null && finfo.boDaXianDto.GUID == cBoDto.GUID)
                groupObjs.Add(child);
        }

        return groupObjs;
    }

    /// <summary>
    /// Sorts the list in place by Area, largest first, with a bubble sort: pass i sinks the
    /// smallest remaining area to position n - i, and the loop stops early after a pass with no
    /// swap. Equal areas are never swapped, so their order is kept. For example, areas 3, 7, 5
    /// become 7, 3, 5 and then 7, 5, 3 in the first pass; the second pass swaps nothing and ends
    /// the sort. Lists of zero or one entry skip the loop.
    /// </summary>
    public void SortBoDaXian(List<BoDaXianDto> cList)
    {
        int n = cList.Count; //objects array size
        bool exitLoop = false;
        BoDaXianDto tmp;
        for (int i = 1; (i < n) && !exitLoop; i++)
        {
            exitLoop = true;
            for (int j = 0; j < (n - i); j++)
            {
                if (cList[j].Area < cList[j + 1].Area)
                {
                    exitLoop = false;   //if exchange happen that mean array may not be sorted 
                    //swap elements
                    tmp = cList[j];
                    cList[j] = cList[j + 1];
                    cList[j + 1] = tmp;
                }
            }
        }
    }

    /// <summary>
    /// Each entry must be "x_y": a missing part makes the index lookup throw and non-numeric text
    /// makes float.Parse throw, while parts after the second are ignored.
    /// </summary>
    public List<Vector2> getBoDaXianPoints(List<string> points)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("getBoDaXianPoints");
        List<Vector2> cList = new List<Vector2>();
        for (int i = 0; i < points.Count; i++)
        {
            var cStr = points[i].Split('_');
            // For example, with exceptNum 100, "250_-30" becomes (2.5, -0.3).
            cList.Add(new Vector2(float.Parse(cStr[0]) / ShareMethods.exceptNum, float.Parse(cStr[1]) / ShareMethods.exceptNum));
        }
        return cList;
    }

    /// <summary>
    /// Unlike getBoDaXianPoints, the coordinates are kept as parsed doubles without dividing by
    /// exceptNum, so the records stay in stored units. Each point gets a fresh GUID, so repeated
    /// calls on the same strings produce distinct records, and ParentGUID links each one to
    /// cBoDaXianD.
    /// </summary>
    public List<BoDaXianPointDto> getBoDaXianPointsDto(List<string> points, BoDaXianDto cBoDaXianD)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("getBoDaXianPointsDto");
        List<BoDaXianPointDto> cList = new List<BoDaXianPointDto>();
        for (int i = 0; i < points.Count; i++)
        {
            var cStr = points[i].Split('_');
            var cPointDto = new BoDaXianPointDto();
            cPointDto.X = double.Parse(cStr[0]);
            cPointDto.Y = double.Parse(cStr[1]);
            cPointDto.GUID = Guid.NewGuid() + string.Empty;
            cPointDto.ParentGUID = cBoDaXianD.GUID;
            cList.Add(cPointDto);
        }
        return cList;
    }

    /// <summary>
    /// In 3D the stored values are scaled down by exceptNum; in 2D they are used as stored. Points
    /// with a NaN coordinate or a coordinate above 100000 after scaling are dropped, so the result
    /// can be shorter than the input, while large negative values are kept. For example, with
    /// exceptNum 100 a stored point (150000, 20) becomes (1500, 0.2) in 3D and is kept, but in 2D
    /// it stays (150000, 20) and is dropped.
    /// </summary>
    public List<Vector2> getBoDaXianPointsVec(List<BoDaXianPointDto> cPointsDto, bool is3D)
    {
        List<Vector2> cList = new List<Vector2>();
        for (int i = 0; i < cPointsDto.Count; i++)
        {
            var tmpVec = new Vector2();
            if (is3D)
            {
                tmpVec = new Vector2((float)cPointsDto[i].X / ShareMethods.exceptNum, (float)cPointsDto[i].Y / ShareMethods.exceptNum);
            }
            else
            {
                tmpVec = new Vector2((float)cPointsDto[i].X, (float)cPointsDto[i].Y);
            }
            float x = tmpVec.x;
            float y = tmpVec.y;
            if (float.IsNaN(x) || float.IsNaN(y) || x > 100000 || y > 100000)
            {
                continue;
            }
            cList.Add(tmpVec);
        }

        return cList;
    }

    #region 创建腰线
    /// <summary>
    /// Routes a dropped product to the zhuzi path when the hit object's parent name contains
    /// zhuzi_M, and to the wall path otherwise. The zhuzi path handles only the hit object and
    /// ignores lastoverList. On the wall path, an empty lastoverList means a single record on the
    /// hit object; otherwise every listed object gets a record under one shared group GUID, and the
    /// list is cleared afterwards so the next drop starts empty.
    /// </summary>
    private void CreateYaoxianAllOrSingle(Products proDto, bool is3D, GameObject curHitObj, Vector3 curHitPoint)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateYaoxianAllOrSingle");
        // 柱子暂时取消批量功能
        if (curHitObj != null && curHitObj.transform.parent != null)
        {
            bool isCreateYaoXianOnZhuZi = false;
            if (curHitObj.transform.parent.name.Contains("zhuzi_M"))
            {
                isCreateYaoXianOnZhuZi = true;
            }
            if (isCreateYaoXianOnZhuZi)
            {
                ShareMethods.shareMethods.AddLogStrMessage("isCreateYaoXianOnZhuZi true");
                // Each zhuzi drop gets a group GUID of its own.
                string tmpGUID = Guid.NewGuid().ToString();
                CreateYaoXianDataToZhuZi(proDto, is3D, curHitObj, curHitPoint, tmpGUID);
            }
            else
            {
                ShareMethods.shareMethods.AddLogStrMessage("CreateYaoxianAllOrSingle");
                if (DragProductToU3D.dragProductToU3D.lastoverList.Count == 0)
                {
                    string tmpGUID = Guid.NewGuid().ToString();
                    CreateYaoXianData(proDto, is3D, curHitObj, curHitPoint, tmpGUID);
                }
                else
                {
                    var tmpGUID = Guid.NewGuid().ToString();
                    foreach (var cLine in DragProductToU3D.dragProductToU3D.lastoverList)
                    {
                        CreateYaoXianData(proDto, is3D, cLine, curHitPoint, tmpGUID);
                    }
                    DragProductToU3D.dragProductToU3D.lastoverList.Clear();
                }
            }
        }
        else
        {
            // A null hit object, or one without a parent, also takes the wall path;
            // CreateYaoXianData then reports a null hit through fnDragProDontAdd(true).
            ShareMethods.shareMethods.AddLogStrMessage("CreateYaoxianAllOrSingle");
            if (DragProductToU3D.dragProductToU3D.lastoverList.Count == 0)
            {
                string tmpGUID = Guid.NewGuid().ToString();
                CreateYaoXianData(proDto, is3D, curHitObj, curHitPoint, tmpGUID);
            }
            else
            {
                var tmpGUID = Guid.NewGuid().ToString();
                foreach (var cLine in DragProductToU3D.dragProductToU3D.lastoverList)
                {
                    CreateYaoXianData(proDto, is3D, cLine, curHitPoint, tmpGUID);
                }
                DragProductToU3D.dragProductToU3D.lastoverList.Clear();
            }
        }
    }

    /// <summary>
    /// Validates the drop target, limits the number of records and sets the floor margin before
    /// building. fnDragProDontAdd is called with true when there is no hit object or no wall record
    /// for the parent's name, and with false once a hit exists; the later early returns (zhuzi_M
    /// parent, arc wall, no room, too many records) leave it at false.
    /// </summary>
    public void CreateYaoXianData(Products proDto, bool is3D, GameObject curHitObj, Vector3 curHitPoint, string groupGUID)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateYaoXianData");
        if (curHitObj == null)
        {
            CSencesController.Instance.fnDragProDontAdd(true);
            return;
        }

        CSencesController.Instance.fnDragProDontAdd(false);

        // 如果是柱子，直接返回
        if (curHitObj.transform.parent != null && curHitObj.transform.parent.name == "zhuzi_M")
        {
            return;
        }

        // The parent object's name is used as the wall GUID; an object with no parent gets no
        // wall.
        RoomWallDto cWall = curHitObj.transform.parent != null ? ShareMethods.GetWallDataByGUID(curHitObj.transform.parent.name) : null;
       

        // 拖放的对象为窗子box_col或者门子box_col
        if (cWall == null)
        {
            CSencesController.Instance.fnDragProDontAdd(true);
            return;
        }

        GameObject go = curHitObj;

        // 若半径墙，返回
        var wallData = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID(cWall.gUID);
        if (wallData != null && wallData.isArcWall)
        {
            return;
        }

        // Dropping on an existing band's area object (tag yaoxianfenqu) redirects the new record
        // to that band's wall and wall side, A when WallMeshName contains "a" and B otherwise, so
        // the room is then looked up from the wall mesh rather than from the band object.
        if (curHitObj.CompareTag("yaoxianfenqu") && curHitObj.GetComponent<FurnitureInfo3D>() != null && curHitObj.GetComponent<FurnitureInfo3D>().yaoXianDto != null)
        {
            YaoXianDto yaoXianDto1 = curHitObj.GetComponent<FurnitureInfo3D>().yaoXianDto;
            cWall = ShareMethods.GetWallDataByGUID(yaoXianDto1.WallGUID);

            GameObject wallGO = ShareMethods.GetWall3DGObj(cWall);
            if (yaoXianDto1.WallMeshName.Contains("a"))
            {
                go = ShareMethods.GetSubGameObjectBySubName(wallGO, "WallMesh_A");
            }
            else
            {
                go = ShareMethods.GetSubGameObjectBySubName(wallGO, "WallMesh_B");
            }

        }
        // The room is the one on the side of the wall that go faces; without a room no record is
        // made.
        RoomDto curRoom = ShareMethods.GetWallMeshInRoom(cWall, go);
        if (curRoom == null)
        {
            return;
        }

        // At most two records are allowed per wall side in a room; a third drop shows the
        // MoreYaoXian alert and toast and changes nothing.
        List<YaoXianDto> cLineDto = ShareMethods.ReturnCurWallYaoXianNum(null, cWall, curRoom.gUID);
        if (cLineDto.Count >= 2)
        {
            string tmpStr = "MoreYaoXian";
            CSencesController.Instance.fnAlertMessage(tmpStr);
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS(tmpStr, 0);

            return;
        }

        bool isAllMeshWall = ShareMethods.CheckYaoXianIsCreateAllWall(curRoom);
        // With no existing record the margin is 1000 stored units. With one, the new margin is set
        // relative to it: if the existing one is above the hit point, half its margin is used,
        // otherwise the hit height converted to stored units. For example, with exceptNum 100 and
        // furnitureScale 10, an existing MarginFloor of 1200 and a hit at y 0.5 give 600, while a
        // hit at y 1.5 gives 1500. A null entry keeps 1000.
        float jiaojiLiDiMian = 1000;
        if (cLineDto.Count == 1)
        {
            if (cLineDto[0] != null)
            {
                // MarginFloor is stored in exceptNum × furnitureScale units, while curHitPoint.y
                // is in scene units. For example, with exceptNum 100 and furnitureScale 10, a MarginFloor
                // of 1200 is compared against y = 1.2.
                if (cLineDto[0].MarginFloor / ShareMethods.exceptNum / ShareMethods.furnitureScale > curHitPoint.y)
                    jiaojiLiDiMian = (float)(cLineDto[0].MarginFloor) / 2;
                else
                    jiaojiLiDiMian = curHitPoint.y * ShareMethods.exceptNum * ShareMethods.furnitureScale;
            }
        }
        
        var yaoXianDto = NewYaoXianDto(curRoom, cWall, proDto, groupGUID, jiaojiLiDiMian);

        // The record is added to the wall before the coroutine starts, so it is already in
        // YaoXianList during the build; the two null arguments stand where RefulshYaoXian passes
        // the existing band objects.
        cWall.YaoXianList.Add(yaoXianDto);
        StartCoroutine(CreateYaoXianGObj(cWall, yaoXianDto, proDto, null, null, isAllMeshWall, true));
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateYaoXianData end");
    }

    /// <summary>
    /// Zhuzi counterpart of CreateYaoXianData: the record's owner is the RoomProductDto named by
    /// the hit object's grandparent, and records go into its zhuZiYaoXianList, capped at two with
    /// an alert. The margin is just the hit height in stored units, e.g. y 0.8 gives 800 when
    /// exceptNum × furnitureScale is 1000. No arc or room checks are made, and the build is a
    /// direct call to CreateYaoXianGObjToZhuZi with the whole product.
    /// </summary>
    public void CreateYaoXianDataToZhuZi(Products proDto, bool is3D, GameObject curHitObj, Vector3 curHitPoint, string groupGUID)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateYaoXianDataToZhuZi start");
        RoomProductDto cWall = null;
        if (curHitObj == null)
        {
            CSencesController.Instance.fnDragProDontAdd(true);
            return;
        }

        if (curHitObj.transform.parent != null && curHitObj.transform.parent.parent != null)
        {
            cWall = ShareMethods.GetProductDataByGUID(curHitObj.transform.parent.parent.name);
        }

        // 拖放的对象为窗子box_col或者门子box_col
        if (cWall == null)
        {
            CSencesController.Instance.fnDragProDontAdd(true);
            return;
        }

        // Here fnDragProDontAdd(false) comes only after the owner is found, whereas the wall path
        // sets it before the wall lookup.
        CSencesController.Instance.fnDragProDontAdd(false);

        List<YaoXianDto> tmpZhuZiYaoXianList = cWall.zhuZiYaoXianList;
        if (tmpZhuZiYaoXianList.Count >= 2)
        {
            string tmpStr = "每个柱子最多只能添加两条腰线";
            CSencesController.Instance.fnAlertMessage(tmpStr);
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS(tmpStr, 0);

            return;
        }
        float jiaojiLiDiMian = (curHitPoint.y) * ShareMethods.exceptNum * ShareMethods.furnitureScale;
        var yaoXianDto = NewYaoXianDtoToZhuZi(cWall, proDto, groupGUID, jiaojiLiDiMian);

        cWall.zhuZiYaoXianList.Add(yaoXianDto);
        CreateYaoXianGObjToZhuZi(cWall);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateYaoXianDataToZhuZi end");
    }

    /// <summary>
    /// Builds the record for one wall side: the side whose room matches _room gives WallMeshName
    /// and the source texture wallMeshATex. The record gets two textures: YaoXianTex from the
    /// dropped product with fixed defaults, and WallTex copied from that side's colour, texture
    /// product, size and offset, with "default" as the URL when none is known. The record is
    /// registered in allYaoXianDtoList before WallTex is filled; the list holds the same object, so
    /// later field changes show there too.
    /// </summary>
    public YaoXianDto NewYaoXianDto(RoomDto _room, RoomWallDto wall, Products proDto, string groupGUID, float marginFloor)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("NewYaoXianDto start");

        MyTextureDto wallMeshATex = new MyTextureDto();
        YaoXianDto yaoxian = new YaoXianDto();
        GameObject wallGAO = ShareMethods.getWallObjectByGUID(wall.gUID);
        GameObject meaha = ShareMethods.GetSubGameObjectBySubName(wallGAO, "wallmesh_a");
        GameObject meshb = ShareMethods.GetSubGameObjectBySubName(wallGAO, "wallmesh_b");

        var roomA = ShareMethods.GetWallMeshInRoom(wall, meaha);
        var roomB = ShareMethods.GetWallMeshInRoom(wall, meshb);

        yaoxian.GUID = Guid.NewGuid().ToString();
        yaoxian.RoomGUID = _room.gUID;
        yaoxian.WallGUID = wall.gUID;

        bool isWallMesh_A = false;
        // Side A is checked first, so if both sides face the same room A wins. If neither matches,
        // WallMeshName stays unset, wallMeshATex stays the blank object created above, and the
        // side-B branch below fills it from the B colour and texture.
        if (roomA != null && roomA.gUID == _room.gUID)
        {
            yaoxian.WallMeshName = "a";
            // wallMeshATex now refers to the wall's own MyTextureDto, so the colour and product ID
            // set on it below are written into wall.WallMeshATex as well.
            wallMeshATex = wall.WallMeshATex;
            isWallMesh_A = true;
        }
        else if (roomB != null && roomB.gUID == _room.gUID)
        {
            yaoxian.WallMeshName = "b";
            wallMeshATex = wall.WallMeshBTex;
            isWallMesh_A = false;
        }


        yaoxian.Width = 100;
        yaoxian.MarginFloor = marginFloor;
        yaoxian.DeleteStatus = 0;
        yaoxian.MyGroupGUID = groupGUID;
        yaoxian.YaoXianTex = new MyTextureDto();
        yaoxian.YaoXianTex.GUID = Guid.NewGuid().ToString();
        // The band texture starts white, at size 100_100 with no offset or rotation; only its
        // product ID and URL come from proDto.
        yaoxian.YaoXianTex.TexColor = "1_1_1";
        yaoxian.YaoXianTex.ParentGUID = yaoxian.GUID;
        yaoxian.YaoXianTex.ProductID = proDto.ID;
        yaoxian.YaoXianTex.ProductTexURL = proDto.FloorTexturedownloadURL;
        yaoxian.YaoXianTex.TexSize = "100_100";
        yaoxian.YaoXianTex.TexOffset = "0_0";
        yaoxian.YaoXianTex.TexAngle = 0;

        allYaoXianDtoList.Add(yaoxian);

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("NewYaoXianDto 1");

        yaoxian.WallTex = new MyTextureDto();
        yaoxian.WallTex.GUID = Guid.NewGuid().ToString();

        HouseUsedCustomImage bandCustomImage = null;
        if (isWallMesh_A)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("NewYaoXianDto 2");
            // A non-empty colour or texture ID stored on the wall for side A overrides what the
            // side-A texture held.
            if (wall.WallmeshAcolor != null && wall.WallmeshAcolor != string.Empty)
            {
                wallMeshATex.TexColor = wall.WallmeshAcolor;
            }
            if (wall.WallmeshATextureID != null && wall.WallmeshATextureID != string.Empty)
            {
                wallMeshATex.ProductID = wall.WallmeshATextureID;
                var tmpPro = CSencesController.Instance.fnGetProducts(wall.WallmeshATextureID);
                if (tmpPro != null)
                {
                    wallMeshATex.ProductTexURL = tmpPro.FloorTexturedownloadURL;
                }
            }

            // Searches the program's custom images for the first one on this wall's A side that is
            // not in State 1 and has a GUID longer than five characters. A copy gets a new GUID,
            // points its WallGUID at the band's WallTex GUID and is tagged yaoxianfenqu, so the
            // band area carries the wall's custom image.
            foreach (var wallCustomImage in ShareMethods.currentProgramData.HouseUsedCustomImage)
            {
                if (wallCustomImage == null || wallCustomImage.State == 1)
                    continue; //代表找到赋值完了

                if (wallCustomImage.WallGUID == wall.gUID)
                {
                    if (wallCustomImage.gUID != null && wallCustomImage.gUID.Length > 5)
                    {
                        if (wallCustomImage.WallMeshName.ToLower().Contains("a"))
                        {
                            //直接赋值Image
                            //产生临时的tmpHouseCustomImage 再赋值
                            bandCustomImage = wallCustomImage.Clone();
                            bandCustomImage.gUID = Guid.NewGuid().ToString();
                            bandCustomImage.WallGUID = yaoxian.WallTex.GUID;
                            bandCustomImage.BelongCategory = "yaoxianfenqu";
                            ShareMethods.currentProgramData.HouseUsedCustomImage.Add(bandCustomImage);
                            // The break right after Add is needed: continuing the foreach after
                            // the list changed would make the enumerator throw
                            // InvalidOperationException.
                            break;
                        }
                    }
                }
            }
        }
        else
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("NewYaoXianDto 3");
            if (wall.WallmeshBcolor != null && wall.WallmeshBcolor != string.Empty)
            {
                wallMeshATex.TexColor = wall.WallmeshBcolor;
            }
            if (wall.WallmeshBTextureID != null && wall.WallmeshBTextureID != string.Empty)
            {
                wallMeshATex.ProductID = wall.WallmeshBTextureID;

                var tmpPro = CSencesController.Instance.fnGetProducts(wall.WallmeshBTextureID);
                if (tmpPro != null)
                {
                    // On side B the URL comes from fnGetD3ProductTexDownloadURLByProID rather than
                    // from the product's FloorTexturedownloadURL; long.Parse throws if the texture
                    // ID is not a whole number.
                    wallMeshATex.ProductTexURL = CSencesController.Instance.fnGetD3ProductTexDownloadURLByProID(long.Parse(wall.WallmeshBTextureID));
                }
            }

            // Same custom image copy as for side A, matching images whose WallMeshName contains
            // "b".
            foreach (var wallCustomImage in ShareMethods.currentProgramData.HouseUsedCustomImage)
            {
                if (wallCustomImage == null || wallCustomImage.State == 1)
                    continue; //代表找到赋值完了

                if (wallCustomImage.WallGUID == wall.gUID)
                {
                    if (wallCustomImage.gUID != null && wallCustomImage.gUID.Length > 5)
                    {
                        if (wallCustomImage.WallMeshName.ToLower().Contains("b"))
                        {
                            //直接赋值Image
                            //产生临时的tmpHouseCustomImage 再赋值
                            bandCustomImage = wallCustomImage.Clone();
                            bandCustomImage.gUID = Guid.NewGuid().ToString();
                            bandCustomImage.WallGUID = yaoxian.WallTex.GUID;
                            bandCustomImage.BelongCategory = "yaoxianfenqu";
                            ShareMethods.currentProgramData.HouseUsedCustomImage.Add(bandCustomImage);
                            break;
                        }
                    }
                }
            }

        }
        

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("NewYaoXianDto 4");

        if (wallMeshATex != null && wallMeshATex.TexColor != null && wallMeshATex.TexColor != string.Empty)
        {
            yaoxian.WallTex.TexColor = wallMeshATex.TexColor;
        }

        yaoxian.WallTex.ParentGUID = yaoxian.GUID;
        if (wallMeshATex != null && wallMeshATex.ProductID != null && wallMeshATex.ProductID != string.Empty)
        {
            yaoxian.WallTex.ProductID = wallMeshATex.ProductID;
        }

        if (wallMeshATex != null && wallMeshATex.ProductTexURL != null && wallMeshATex.ProductTexURL != string.Empty)
        {
            yaoxian.WallTex.ProductTexURL = wallMeshATex.ProductTexURL;
        }
        else
        {
            yaoxian.WallTex.ProductTexURL = "default";
        }

        // The size keeps the stored "width_height" pair unless fnGetTextureWidthHeight reports
        // values other than -10 for a part. For example, stored "200_300" with a reported width
        // 150 and height -10 gives "150_300". A TexSize without "_" makes the index 1 lookup
        // throw.
        if (wallMeshATex != null && wallMeshATex.TexSize != null && wallMeshATex.TexSize != string.Empty && wallMeshATex != null && wallMeshATex.ProductID != null)
        {
            var width = wallMeshATex.TexSize.Split('_')[0];
            var height = wallMeshATex.TexSize.Split('_')[1];

            double tmpWidth = -10;
            double tmpHeight = -10;
            CSencesController.Instance.fnGetTextureWidthHeight(wallMeshATex.ProductID, out tmpWidth, out tmpHeight);
            if (tmpWidth != -10)
                width = tmpWidth.ToString();

            if (tmpHeight != -10)
                height = tmpHeight.ToString();

            yaoxian.WallTex.TexSize = width + "_" + height;
        }
        if (wallMeshATex != null && wallMeshATex.TexOffset != null && wallMeshATex.TexOffset != string.Empty)
        {
            yaoxian.WallTex.TexOffset = wallMeshATex.TexOffset;
        }

        // The angle is copied without a check, so a blank source texture passes on its default
        // angle.
        yaoxian.WallTex.TexAngle = wallMeshATex.TexAngle;
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("NewYaoXianDto end");
        return yaoxian;
    }

    /// <summary>
    /// Zhuzi version of NewYaoXianDto: RoomGUID comes from the product's RoomDtoGuid, WallGUID
    /// holds the zhuzi product's own GUID, and the side is fixed at "a". YaoXianTex gets the same
    /// defaults as on walls. WallTex starts with URL "default" and angle 0, takes its product ID
    /// and URL from liangZhuTexProID, and takes a size only when both liangZhuTex width and height
    /// are positive; its colour is left unset and no custom image is copied.
    /// </summary>
    public YaoXianDto NewYaoXianDtoToZhuZi(RoomProductDto _zhuZiProDto, Products proDto, string groupGUID, float marginFloor)
    {

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("NewYaoXianDtoToZhuZi start");
        YaoXianDto yaoxian = new YaoXianDto();
        yaoxian.GUID = Guid.NewGuid().ToString();
        yaoxian.RoomGUID = _zhuZiProDto.RoomDtoGuid;
        yaoxian.WallGUID = _zhuZiProDto.gUID;

        yaoxian.WallMeshName = "a";
        yaoxian.Width = 100;
        yaoxian.MarginFloor = marginFloor;
        yaoxian.DeleteStatus = 0;
        yaoxian.MyGroupGUID = groupGUID;
        yaoxian.YaoXianTex = new MyTextureDto();
        yaoxian.YaoXianTex.GUID = Guid.NewGuid().ToString();
        yaoxian.YaoXianTex.TexColor = "1_1_1";
        yaoxian.YaoXianTex.ParentGUID = yaoxian.GUID;
        yaoxian.YaoXianTex.ProductID = proDto.ID;
        yaoxian.YaoXianTex.ProductTexURL = proDto.FloorTexturedownloadURL;
        yaoxian.YaoXianTex.TexSize = "100_100";
        yaoxian.YaoXianTex.TexOffset = "0_0";
        yaoxian.YaoXianTex.TexAngle = 0;

        allYaoXianDtoList.Add(yaoxian);

        yaoxian.WallTex = new MyTextureDto();
        yaoxian.WallTex.GUID = Guid.NewGuid().ToString();
        yaoxian.WallTex.ParentGUID = yaoxian.GUID;
        yaoxian.WallTex.ProductTexURL = "default";
        yaoxian.WallTex.TexAngle = 0;

        if (_zhuZiProDto.liangZhuTexProID != null && _zhuZiProDto.liangZhuTexProID != string.Empty)
        {
            yaoxian.WallTex.ProductID = _zhuZiProDto.liangZhuTexProID;
            var tmpPro = CSencesController.Instance.fnGetProducts(_zhuZiProDto.liangZhuTexProID);
            if (tmpPro != null)
            {
                yaoxian.WallTex.ProductTexURL = tmpPro.FloorTexturedownloadURL;
            }
        }

        if (_zhuZiProDto.liangZhuTexProTexWidth > 0 && _zhuZiProDto.liangZhuTexProTexHeight > 0)
        {
            yaoxian.WallTex.TexSize = _zhuZiProDto.liangZhuTexProTexWidth + "_" + _zhuZiProDto.liangZhuTexProTexHeight;
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("NewYaoXianDtoToZhuZi end");
        return yaoxian;
    }

    /// <summary>
    /// 异步操作下回腰线
    /// </summary>
    public void RefulshYaoXian(RoomWallDto cWall, bool isDownloadTex)
    {
        // Rebuilds the scene objects of each record on cWall with DeleteStatus 0, but only for the
        // side facing the room in currentClickRoomGUID. With an empty currentClickRoomGUID, or a
        // room on neither side, isRoomAorB stays 0 and nothing is rebuilt. The existing band and
        // WallTex objects are looked up by GUID and passed to CreateYaoXianGObj with isAllMeshWall
        // false.
        ShareMethods.shareMethods.AddLogStrMessage("RefulshYaoXian begin");
        if (cWall != null && cWall.YaoXianList != null && cWall.YaoXianList.Count > 0)
        {
            for (int i = 0; i < cWall.YaoXianList.Count; i++)
            {
                var yaoxian = cWall.YaoXianList[i];
                if (yaoxian != null && yaoxian.DeleteStatus == 0)
                {
                    int isRoomAorB = 0;
                    if (ShareMethods.currentClickRoomGUID != string.Empty)
                    {
                        RoomDto cRoomA = null; RoomDto cRoomB = null;
                        ShareMethods.Get2DWallMeshInRoom(cWall, out cRoomA, out cRoomB);

                        // Contains matches when the room GUID appears anywhere in
                        // currentClickRoomGUID; side A is tried before side B.
                        if (cRoomA != null && ShareMethods.currentClickRoomGUID.Contains(cRoomA.gUID))
                        {
                            isRoomAorB = 1;
                        }
                        else if (cRoomB != null && ShareMethods.currentClickRoomGUID.Contains(cRoomB.gUID))
                        {
                            isRoomAorB = 2;
                        }
                    }
                    bool isPass = false;
                    // WallMeshName is compared in lower case: "a" records pass only for side 1 and
                    // "b" records only for side 2.
                    if (!string.IsNullOrEmpty(yaoxian.WallMeshName) && yaoxian.WallMeshName.ToLower() == "a" && isRoomAorB == 1)
                    {
                        isPass = true;
                    }
                    else if (!string.IsNullOrEmpty(yaoxian.WallMeshName) && yaoxian.WallMeshName.ToLower() == "b" && isRoomAorB == 2)
                    {
                        isPass = true;
                    }

                    if (isPass)
                    {
                        var yaoXianGO = ShareMethods.GetProduct3DGObj(yaoxian.GUID);
                        var yaoXianTexGO = ShareMethods.GetProduct3DGObj(yaoxian.WallTex.GUID);

                        var tmpPro = CSencesController.Instance.fnGetProducts(yaoxian.YaoXianTex.ProductID);
                        // The band's texture URL is refreshed from the product catalogue before
                        // the rebuild. A product ID that is not found leaves the stored URL.
                        if (tmpPro != null)
                            yaoxian.YaoXianTex.ProductTexURL = tmpPro.FloorTexturedownloadURL;

                        StartCoroutine(CreateYaoXianGObj(cWall, yaoxian, tmpPro, yaoXianGO, yaoXianTexGO, false, isDownloadTex));
                    }
                }
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("RefulshYaoXian end");
    }

    /// <summary>
    /// Rebuilds one record without the clicked-room filter: the wall comes from WallGUID, the
    /// existing objects from the record's GUID and WallTex GUID, and the product URL is refreshed
    /// as in the wall overload before CreateYaoXianGObj starts.
    /// </summary>
    public void RefulshYaoXian(YaoXianDto cYaoXianDto, bool isDownloadTex)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("RefulshYaoXian start");
        var cWall = ShareMethods.GetWallDataByGUID(cYaoXianDto.WallGUID);
        var yaoXianGO = ShareMethods.GetProduct3DGObj(cYaoXianDto.GUID);
        var yaoXianTexGO = ShareMethods.GetProduct3DGObj(cYaoXianDto.WallTex.GUID);

        var tmpPro = CSencesController.Instance.fnGetProducts(cYaoXianDto.YaoXianTex.ProductID);
        if (tmpPro != null)
            cYaoXianDto.YaoXianTex.ProductTexURL = tmpPro.FloorTexturedownloadURL;

        StartCoroutine(CreateYaoXianGObj(cWall, cYaoXianDto, tmpPro, yaoXianGO, yaoXianTexGO, false, isDownloadTex));
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("RefulshYaoXian end");
    }
    #endregion
}
