/*
 * Builds the JSON snapshot of the current house plan and hands it to CSencesController, either
 * when the user saves or when moving to the decoration page, and also holds the follow-up run
 * after a save. SaveProgramDataToJson is a coroutine. It first makes sure the plan has a main
 * screenshot, either by capturing one or by promoting an existing texture. It then clones
 * ShareMethods.currentProgramData, keeps only entries not marked deleted, measures floor, wall and
 * trim areas from scene objects, strips products whose loading boxes still hold a Cube, and
 * serializes the copy. The live plan's screenshot list and custom-image list are edited in place,
 * while the other filtering works on the copy. Diagnosis begin and end logs bracket the run, and
 * isSaving stops a second call from running while one is still yielding.
 */
using System;
using System.IO;
using UnityEngine;
using ZXing;
using ZXing.Common;
using BitMatrix = ZXing.Common.BitMatrix;
using System.Collections.Generic;
using System.Collections;
using LitJson;


/// <summary>
/// 室内出图
/// </summary>
public partial class DrawRoomScript : MonoBehaviour
{
    /// <summary>
    /// 把数据转换成jsonstring
    /// 适用于 点击保存设计按钮进行保存时使用
    /// 转换后传给C#
    /// </summary>
    public IEnumerator SaveProgramDataToJson(bool isEnterDeco)
    {



        // callingJson is the whole live plan serialized before anything changes, so both the begin
        // and the end diagnosis log record the state the save started from.
        var callingJson = JsonMapper.ToJson(ShareMethods.currentProgramData);
        var callingParams = string.Empty;

        // These values travel unchanged to AddDiagnosisBeginLog and to AddDiagnosisEndLog in both
        // branches; only errorMessage can turn isSuccess false.
        var targetFunc = "SaveProgramDataToJson";
        var targetOS = "U3DEngine";
        var isSuccess = true;
        var errorMessage = string.Empty;
        var errorType = string.Empty;



        ShareMethods.shareMethods.AddDiagnosisBeginLog(callingJson, callingParams, targetFunc, targetOS);



        ShareMethods.shareMethods.AddLogStrMessage("SaveProgramDataToJson begin");


        // The save body runs only when ShareMethods.CurrentHouseIsHaveWall() returns true and
        // isSaving is false; any other case falls to the else branch, which calls fnUserHouseNull
        // instead.
        if (ShareMethods.CurrentHouseIsHaveWall() && isSaving == false)
        {

            // Set before the first yield, so a second call arriving while screenshots are being
            // captured finds isSaving true and does not start a parallel copy.
            isSaving = true;
            
            CUserInterface.fnSetLoading("1");
            #region 做截图
            // Screenshot handling has three cases: no textures, exactly one, or several. Each case
            // ends either with a new capture or with MainImageFullName and MainSmallImageFullName
            // taken from an existing texture.
            if (ShareMethods.currentProgramData.solutionTextures == null || ShareMethods.currentProgramData.solutionTextures.Count == 0)
            {
                #region 截取默认图片

                // With no textures a fresh main image is made: SaveDefImage when DisplayType is 1,
                // and CutImage(true) for every other value. The coroutine waits for the capture to
                // finish before any data is copied.
                if (ShareMethods.currentProgramData.DisplayType == 1) // 户型图
                {
                    ShareMethods.shareMethods.AddLogStrMessage("SaveProgramDataToJson begin cutimage a");
                    yield return StartCoroutine(CHouse3D.cHouse3D.SaveDefImage());
                }
                else // 普通方案
                {
                    ShareMethods.shareMethods.AddLogStrMessage("SaveProgramDataToJson begin cutimage b");
                    yield return StartCoroutine(CHouse3D.cHouse3D.CutImage(true));
                }
                #endregion
            }
            else
            {
                // Collects the GUIDs of screenshot entries dropped below, so fnDeleteHouseImage
                // can remove them in one call after every case has been handled.
                List<string> removeImageGuids = new List<string>(); // 用于生成图片直接替换掉截图时删除

                if (ShareMethods.currentProgramData.solutionTextures.Count == 1)
                {
                    // A single texture with a download URL has its local copy checked. A single
                    // texture without a URL just triggers a new capture.
                    if (!string.IsNullOrEmpty((ShareMethods.currentProgramData.solutionTextures[0].downLoadUrl)))
                    {
                        ShareMethods.shareMethods.AddLogStrMessage("SaveProgramDataToJson begin cutimage c");

                        string cLocationUrl = ShareMethods.ReturnPanoramaChoosePath(ShareMethods.currentProgramData.solutionTextures[0].downLoadUrl, ShareMethods.currentProgramData.id + string.Empty);
                        FileInfo file = new FileInfo(cLocationUrl.Replace("file://", string.Empty));
                        if (file.Exists)
                        {
                            WWW _www = new WWW(cLocationUrl);
                            yield return _www;
                            if (string.IsNullOrEmpty(_www.error) && _www.isDone)
                            {
                                int texWidth = _www.texture.width;
                                int texHeight = _www.texture.height;
                                // An image of exactly 600 by 450 pixels is removed from
                                // solutionTextures, queued for deletion and replaced by a
                                // CutImage(true) capture. Any other size stays as the main image.
                                if (texWidth == 600 && texHeight == 450)
                                {
                                    removeImageGuids.Add(ShareMethods.currentProgramData.solutionTextures[0].gUID);
                                    ShareMethods.currentProgramData.solutionTextures.RemoveAt(0);

                                    yield return StartCoroutine(CHouse3D.cHouse3D.CutImage(true));
                                }
                                else
                                {
                                    // The stored names are the last path segment of each URL; for
                                    // example, a downLoadUrl ending in "/img/abc.jpg" gives
                                    // MainImageFullName "abc.jpg". SmallImageUrl is split the same
                                    // way.
                                    var cMainImageInfo = ShareMethods.currentProgramData.solutionTextures[0];
                                    var mainImageUrlParts = cMainImageInfo.downLoadUrl.Split('/');
                                    ShareMethods.currentProgramData.MainImageFullName = mainImageUrlParts[mainImageUrlParts.Length - 1];
                                    var smallImageUrlParts = cMainImageInfo.SmallImageUrl.Split('/');
                                    ShareMethods.currentProgramData.MainSmallImageFullName = smallImageUrlParts[smallImageUrlParts.Length - 1];
                                }
                            }
                        }
                    }
                    else
                    {
                        yield return StartCoroutine(CHouse3D.cHouse3D.CutImage(true));
                    }
                }
                else
                {
                    // With several textures, only the first non-null entry flagged isMainPhoto is
                    // examined. The loop breaks after it whether or not its file exists, so any
                    // later flagged entry is ignored.
                    bool changeMainImage = false;
                    for (int i = 0; i < ShareMethods.currentProgramData.solutionTextures.Count; i++)
                    {
                        if (ShareMethods.currentProgramData.solutionTextures[i] == null)
                        {
                            continue;
                        }
                        D3ProductScreenshotRelationshipDto _screenImg = ShareMethods.currentProgramData.solutionTextures[i];
                        if (_screenImg.isMainPhoto == true)
                        {
                            ShareMethods.shareMethods.AddLogStrMessage("SaveProgramDataToJson begin cutimage d");

                            string cLocationUrl = ShareMethods.ReturnPanoramaChoosePath(_screenImg.downLoadUrl, ShareMethods.currentProgramData.id + string.Empty);
                            FileInfo mainImageFile = new FileInfo(cLocationUrl.Replace("file://", string.Empty));
                            if (mainImageFile.Exists)
                            {
                                WWW _www = new WWW(cLocationUrl);
                                yield return _www;
                                if (string.IsNullOrEmpty(_www.error) && _www.isDone)
                                {
                                    int texWidth = _www.texture.width;
                                    int texHeight = _www.texture.height;
                                    if (texWidth == 600 && texHeight == 450)
                                    {
                                        removeImageGuids.Add(ShareMethods.currentProgramData.solutionTextures[i].gUID);
                                        // RemoveAt(i) shifts later entries down, which does not
                                        // disturb this loop because the break right after ends it.
                                        ShareMethods.currentProgramData.solutionTextures.RemoveAt(i);
                                        changeMainImage = true;
                                    }
                                }
                            }
                            break;
                        }
                    }
                    // When the main image was removed, the first remaining non-null texture with a
                    // download URL is promoted: its names are copied and its isMainPhoto is set.
                    // For example, with [main 600x450, A, B] the main entry is removed and A
                    // becomes main. A new capture is taken only if no remaining texture has a URL.
                    if (changeMainImage != false)
                    {
                        bool haveMainImage = false;
                        for (int i = 0; i < ShareMethods.currentProgramData.solutionTextures.Count; i++)
                        {
                            if (ShareMethods.currentProgramData.solutionTextures[i] == null)
                            {
                                continue;
                            }
                            D3ProductScreenshotRelationshipDto _screenImg = ShareMethods.currentProgramData.solutionTextures[i];
                            if (string.IsNullOrEmpty(_screenImg.downLoadUrl) == false)
                            {
                                ShareMethods.shareMethods.AddLogStrMessage("SaveProgramDataToJson begin cutimage e");

                                var curImageUrlSplitString = _screenImg.downLoadUrl.Split('/');
                                if (curImageUrlSplitString.Length >= 1)
                                {
                                    ShareMethods.currentProgramData.MainImageFullName = curImageUrlSplitString[curImageUrlSplitString.Length - 1];
                                    var curSmallImageUrlStringSplit = _screenImg.SmallImageUrl.Split('/');
                                    if (curSmallImageUrlStringSplit.Length >= 1)
                                    {
                                        ShareMethods.currentProgramData.MainSmallImageFullName = curSmallImageUrlStringSplit[curSmallImageUrlStringSplit.Length - 1];
                                    }
                                    else
                                    {
                                        ShareMethods.currentProgramData.MainSmallImageFullName = curImageUrlSplitString[curImageUrlSplitString.Length - 1];
                                    }
                                    haveMainImage = true;
                                    _screenImg.isMainPhoto = true;
                                    break;
                                }
                            }
                        }
                        if (haveMainImage == false)
                        {
                            yield return StartCoroutine(CHouse3D.cHouse3D.CutImage(true));
                        }
                    }
                }
                // Runs for both the single-texture and the several-texture case, after any
                // replacement capture. Nothing is sent when no image was dropped.
                if (removeImageGuids.Count > 0)
                {
                    ShareMethods.shareMethods.AddLogStrMessage("SaveProgramDataToJson begin cutimage f");

                    CSencesController.Instance.fnDeleteHouseImage(removeImageGuids);
                }
            }
            #endregion //截图部分结束
            //如果在产品模式下添加的产品，在单击保存后，将新添加的产品的subName添加到产品数组里面
            ShareMethods.shareMethods.AddLogStrMessage("SaveProgramDataToJson 1 创建returnProgramData对象, 便于承载当前数据改动");
            // Called before Clone, so the copy taken on the next step already reflects whatever
            // this call changes in the live plan.
            addHouseLayoutProductIDToList(true);

            #region  创建returnProgramData对象, 便于承载当前数据改动
            // The copy is what gets serialized. Its lists are replaced below by filtered clones,
            // so entries marked deleted remain in the live plan in memory but are not saved.
            HouseLayoutSolutionDto returnProgramData = ShareMethods.currentProgramData.Clone();

            // texturechangecolors is taken fresh from GetCurTextureChangeColorsData rather than
            // from the cloned plan.
            returnProgramData.texturechangecolors = ShareMethods.shareMethods.GetCurTextureChangeColorsData();

            returnProgramData.roomProSubTexs = new List<RoomProductSubTexture>();
            foreach (var item in ShareMethods.currentProgramData.roomProSubTexs)
            {
                // A sub-texture is kept only when it is non-null, has DeleteStatus 0, and its
                // lowercased subName does not contain "_xnt".
                if (item != null && item.DeleteStatus == 0 && !(item.subName.ToLower().Contains("_xnt")))
                {
                    returnProgramData.roomProSubTexs.Add(item.Clone());
                }
            }

            returnProgramData.RoomList = new List<RoomDto>();
            returnProgramData.WallList = new List<RoomWallDto>();
            returnProgramData.PointList = new List<RoomPointDto>();
            returnProgramData.RoomProductDtoList = new List<RoomProductDto>();

            returnProgramData.DisplayType = ShareMethods.currentProgramData.DisplayType;



            ShareMethods.shareMethods.AddLogStrMessage("SaveProgramDataToJson 2 克隆房间到对象");
            // 克隆房间到对象
            foreach (RoomDto room in ShareMethods.currentProgramData.RoomList)
            {
                // Only rooms with DeleteStatus 0 are copied. The floor-area step later writes its
                // areas onto these copies, not onto the live rooms.
                if (room.DeleteStatus == 0)
                {
                    returnProgramData.RoomList.Add(room.Clone());
                }
            }
            ShareMethods.shareMethods.AddLogStrMessage("SaveProgramDataToJson 3 克隆墙,及墙上门窗垭口");
            // 克隆墙,及墙上门窗垭口
            foreach (RoomWallDto wall in ShareMethods.currentProgramData.WallList)
            {
                if (wall != null && wall.DeleteStatus == 0)
                {
                    // Each opening list on the copy is rebuilt only when the source list is
                    // non-empty, skipping null entries and those with DeleteStatus 1. For example,
                    // doors [d1, deleted d2, null] are saved as [clone of d1]; an empty source
                    // list is left as Clone produced it.
                    RoomWallDto cWall = wall.Clone();
                    if (wall.WallDoorList.Count > 0)
                    {
                        cWall.WallDoorList = new List<RoomWallDoorDto>();
                        foreach (var door in wall.WallDoorList)
                        {
                            if (door == null || door.DeleteStatus == 1)
                            {
                                continue;
                            }
                            cWall.WallDoorList.Add(door.Clone());
                        }
                    }

                    if (wall.WallWindowList.Count > 0)
                    {
                        cWall.WallWindowList = new List<RoomWallWindowDto>();
                        foreach (var window in wall.WallWindowList)
                        {
                            if (window == null || window.DeleteStatus == 1)
                            {
                                continue;
                            }
                            cWall.WallWindowList.Add(window.Clone());
                        }
                    }
                    if (wall.WallHoleList.Count > 0)
                    {
                        cWall.WallHoleList = new List<RoomWallHoleDto>();
                        foreach (var hole in wall.WallHoleList)
                        {
                            if (hole == null || hole.DeleteStatus == 1)
                            {
                                continue;
                            }
                            cWall.WallHoleList.Add(hole.Clone());
                        }
                    }
                    returnProgramData.WallList.Add(cWall);
                }
            }

            ShareMethods.shareMethods.AddLogStrMessage("SaveProgramDataToJson 4 克隆点信息");
            // 克隆点信息
            foreach (RoomPointDto point in ShareMethods.currentProgramData.PointList)
            {
                // Points follow the same rule: non-null and DeleteStatus 0 only.
                if (point != null && point.DeleteStatus == 0)
                {
                    returnProgramData.PointList.Add(point.Clone());
                }
            }

            ShareMethods.shareMethods.AddLogStrMessage("SaveProgramDataToJson 5 克隆产品信息");
            // 克隆产品信息
            foreach (RoomProductDto pro in ShareMethods.currentProgramData.RoomProductDtoList)
            {
                if (pro != null && pro.DeleteStatus == 0)
                {
                    returnProgramData.RoomProductDtoList.Add(pro.Clone());
                }
            }

            ShareMethods.shareMethods.AddLogStrMessage("SaveProgramDataToJson 6  物才包括拨打线,腰线, 柱子饰品等和产品列表");
            // 物才包括拨打线,腰线, 柱子饰品等和产品列表
            List<ProductDtos> pros = new List<ProductDtos>();

            // alreadydetectionwall is cleared before collection starts. GetProductAndWuCaiList
            // then runs once per non-deleted live room, and each room's result is appended in
            // RoomList order.
            CHouse3D.cHouse3D.alreadydetectionwall = string.Empty;
            foreach (RoomDto room in ShareMethods.currentProgramData.RoomList)
            {
                if (room.DeleteStatus == 1)
                    continue;

                List<ProductDtos> prosInRoom;



                // 收集产品和物才列表
                CHouse3D.cHouse3D.GetProductAndWuCaiList(room, out prosInRoom);

                // 添加到列表中
                pros.AddRange(prosInRoom);
            }

            returnProgramData.ProductsList = pros;



            ShareMethods.shareMethods.AddLogStrMessage("SaveProgramDataToJson 7 循环地板天花板的面积");
            // 循环地板天花板的面积
            double houseallarea = 0;
            // Floor area is read from the floor object's "AreaLabel" text. For example, "12.5㎡" is
            // split at ㎡ into "12.5", parsed with shareMathD.StringToFloat, and written as both
            // ceiling and floor area of the copied room. HouseAllArea sums only rooms that have a
            // floor object; the others keep their cloned values and add nothing.
            foreach (RoomDto room in returnProgramData.RoomList)
            {
                // 删除的忽略掉
                if (room.DeleteStatus == 1)
                    continue;

                GameObject floorObj = ShareMethods.GetFloorGObj(room.gUID);
                if (floorObj != null)
                {
                    string areaText = floorObj.transform.Find("AreaLabel").GetComponent<UILabel>().text.Split('㎡')[0];
                    room.ceilingMaterialArea = shareMathD.StringToFloat(areaText);
                    room.floorMaterialArea = shareMathD.StringToFloat(areaText);
                    houseallarea += room.floorMaterialArea;
                }

            }

            returnProgramData.HouseAllArea = houseallarea;

            ShareMethods.shareMethods.AddLogStrMessage("SaveProgramDataToJson 8 循环所有墙壁，踢脚线，顶线的面积");
            // Wall areas treat the XZ diagonal of each mesh's world bounds as its length. For
            // example, bounds from (0,0,0) to (3,2.8,4) give length 5, and a returnRoomHeight of
            // 2.8 gives an A-face area of 14. Faces A and B are measured separately.
            foreach (RoomWallDto wall in returnProgramData.WallList)
            {
                // roomData is looked up by wall.RoomDtoGuid before the delete check and is used
                // only as input to returnRoomHeight.
                RoomDto roomData = ShareMethods.GetRoomDtoDataByGUID(wall.RoomDtoGuid);

                // 删除的忽略
                if (wall.DeleteStatus == 1)
                    continue;

                // A wall with no scene object keeps whatever area values its clone carried.
                GameObject wallAllObj = ShareMethods.getWallObjectByGUID(wall.gUID);

                // 找不到墙就忽略
                if (wallAllObj == null)
                    continue;

                // A墙面积
                GameObject wallMeshAObj = null;
                if (wallAllObj.transform.Find("WallMesh_A") != null)
                {
                    wallMeshAObj = wallAllObj.transform.Find("WallMesh_A").gameObject;
                }

                if (wallMeshAObj != null && wallMeshAObj.GetComponent<Renderer>() != null)
                {
                    Vector3 min = wallMeshAObj.GetComponent<Renderer>().bounds.min;
                    Vector3 max = wallMeshAObj.GetComponent<Renderer>().bounds.max;

                    float dis = Vector2.Distance(new Vector2(min.x, min.z), new Vector2(max.x, max.z));

                    wall.WallmeshAArea = dis * ShareMethods.returnRoomHeight(roomData);
                }

                // A墙踢脚线和顶线面积
                GameObject tijiaoAParObj = null;
                GameObject dingxianAParObj = null;

                // "a" and "b" select the wall side whose skirting and top-line objects are
                // returned. A null or renderer-less result leaves that area unchanged.
                ShareMethods.GetWallTiJiaoXianAndDingXian(wall.gUID, "a", out tijiaoAParObj, out dingxianAParObj);

                if (tijiaoAParObj != null && tijiaoAParObj.GetComponent<Renderer>() != null)
                {
                    Vector3 min = tijiaoAParObj.GetComponent<Renderer>().bounds.min;
                    Vector3 max = tijiaoAParObj.GetComponent<Renderer>().bounds.max;

                    float dis = Vector2.Distance(new Vector2(min.x, min.z), new Vector2(max.x, max.z));

                    // Skirting and top-line areas multiply the same XZ bounds length by a fixed
                    // 0.1f instead of a room height, so a skirting 5 units long gives 0.5.
                    wall.WallMeshATiJiaoXianArea = dis * 0.1f;
                }

                if (dingxianAParObj != null && dingxianAParObj.GetComponent<Renderer>() != null)
                {
                    Vector3 min = dingxianAParObj.GetComponent<Renderer>().bounds.min;
                    Vector3 max = dingxianAParObj.GetComponent<Renderer>().bounds.max;

                    float dis = Vector2.Distance(new Vector2(min.x, min.z), new Vector2(max.x, max.z));

                    wall.WallMeshADingXianArea = dis * 0.1f;
                }

                // B墙面积
                GameObject wallMeshBObj = null;
                // The B face repeats the A-face measurement with its own mesh, skirting and top
                // line.
                if (wallAllObj.transform.Find("WallMesh_B") != null)
                {
                    wallMeshBObj = wallAllObj.transform.Find("WallMesh_B").gameObject;
                }
                if (wallMeshBObj != null && wallMeshBObj.GetComponent<Renderer>() != null)
                {
                    Vector3 min = wallMeshBObj.GetComponent<Renderer>().bounds.min;
                    Vector3 max = wallMeshBObj.GetComponent<Renderer>().bounds.max;

                    float dis = Vector2.Distance(new Vector2(min.x, min.z), new Vector2(max.x, max.z));

                    wall.WallmeshBArea = dis * ShareMethods.returnRoomHeight(roomData);
                }

                // B墙踢脚线和顶线
                GameObject tijiaoBParObj = null;
                GameObject dingxianBParObj = null;

                ShareMethods.GetWallTiJiaoXianAndDingXian(wall.gUID, "b", out tijiaoBParObj, out dingxianBParObj);

                if (tijiaoBParObj != null && tijiaoBParObj.GetComponent<Renderer>() != null)
                {
                    Vector3 min = tijiaoBParObj.GetComponent<Renderer>().bounds.min;
                    Vector3 max = tijiaoBParObj.GetComponent<Renderer>().bounds.max;

                    float dis = Vector2.Distance(new Vector2(min.x, min.z), new Vector2(max.x, max.z));

                    wall.WallMeshBTiJiaoXianArea = dis * 0.1f;
                }

                if (dingxianBParObj != null && dingxianBParObj.GetComponent<Renderer>() != null)
                {
                    Vector3 min = dingxianBParObj.GetComponent<Renderer>().bounds.min;
                    Vector3 max = dingxianBParObj.GetComponent<Renderer>().bounds.max;

                    float dis = Vector2.Distance(new Vector2(min.x, min.z), new Vector2(max.x, max.z));

                    wall.WallMeshBDingXianArea = dis * 0.1f;
                }

            }
            // Removal is split into collecting and then removing, because a List cannot be changed
            // while foreach enumerates it. Deleted walls are only collected here and are removed
            // at step 12.
            ShareMethods.shareMethods.AddLogStrMessage("SaveProgramDataToJson 9 过滤掉删除的墙面及门窗垭口");
            // 过滤掉删除的墙面及门窗垭口
            List<RoomWallDto> deleteWalls = new List<RoomWallDto>();
            foreach (RoomWallDto wall in returnProgramData.WallList)
            {
                if (wall.DeleteStatus == 1)
                {
                    deleteWalls.Add(wall);
                }
                else
                {
                    List<RoomWallWindowDto> deleteWindows = new List<RoomWallWindowDto>();
                    List<RoomWallDoorDto> deleteDoors = new List<RoomWallDoorDto>();
                    List<RoomWallHoleDto> deleteHoles = new List<RoomWallHoleDto>();

                    foreach (RoomWallWindowDto window in wall.WallWindowList)
                    {
                        if (window.DeleteStatus == 1)
                        {
                            deleteWindows.Add(window);
                        }
                    }
                    foreach (RoomWallWindowDto window in deleteWindows)
                    {
                        wall.WallWindowList.Remove(window);
                    }
                    foreach (RoomWallDoorDto door in wall.WallDoorList)
                    {
                        if (door.DeleteStatus == 1)
                        {
                            deleteDoors.Add(door);
                        }
                    }
                    foreach (RoomWallDoorDto door in deleteDoors)
                    {
                        wall.WallDoorList.Remove(door);
                    }
                    foreach (RoomWallHoleDto hole in wall.WallHoleList)
                    {
                        if (hole.DeleteStatus == 1)
                        {
                            deleteHoles.Add(hole);
                        }
                    }
                    foreach (RoomWallHoleDto hole in deleteHoles)
                    {
                        wall.WallHoleList.Remove(hole);
                    }
                }
            }
            ShareMethods.shareMethods.AddLogStrMessage("SaveProgramDataToJson 10 收集自定义图片");
            // 收集自定义图片
            List<HouseUsedCustomImage> deleteCustoms = new List<HouseUsedCustomImage>();
            // Unlike the other filters, this one changes the live plan: custom images with State 1
            // are removed from currentProgramData itself, and from the copy.
            foreach (HouseUsedCustomImage custom in ShareMethods.currentProgramData.HouseUsedCustomImage)
            {
                if (custom.State == 1)
                {
                    deleteCustoms.Add(custom);
                }
            }
            ShareMethods.shareMethods.AddLogStrMessage("SaveProgramDataToJson 11 删除自定义图片");
            // 删除自定义图片
            foreach (HouseUsedCustomImage custom in deleteCustoms)
            {
                ShareMethods.currentProgramData.HouseUsedCustomImage.Remove(custom);
            }
            returnProgramData.HouseUsedCustomImage.RemoveAll(custom => custom.State == 1);
            ShareMethods.shareMethods.AddLogStrMessage("SaveProgramDataToJson 12 删除墙");
            // 删除墙
            foreach (RoomWallDto wall in deleteWalls)
            {
                returnProgramData.WallList.Remove(wall);
            }
            ShareMethods.shareMethods.AddLogStrMessage("SaveProgramDataToJson 13 收集点信息");
            // 删除点
            List<RoomPointDto> deletePoints = new List<RoomPointDto>();
            // Points, products and rooms repeat the collect-then-remove pattern on the copy.
            foreach (RoomPointDto point in returnProgramData.PointList)
            {
                if (point.DeleteStatus == 1)
                {
                    deletePoints.Add(point);
                }
            }
            ShareMethods.shareMethods.AddLogStrMessage("SaveProgramDataToJson 14 删除点");
            foreach (RoomPointDto point in deletePoints)
            {
                returnProgramData.PointList.Remove(point);
            }
            ShareMethods.shareMethods.AddLogStrMessage("SaveProgramDataToJson 15 收集家具信息");
            // 删除家具信息
            List<RoomProductDto> deleteProducts = new List<RoomProductDto>();
            foreach (RoomProductDto pro in returnProgramData.RoomProductDtoList)
            {
                if (pro.DeleteStatus == 1)
                {
                    deleteProducts.Add(pro);
                }
            }
            ShareMethods.shareMethods.AddLogStrMessage("SaveProgramDataToJson 16 删除家具信息");
            foreach (RoomProductDto pro in deleteProducts)
            {
                returnProgramData.RoomProductDtoList.Remove(pro);
            }
            ShareMethods.shareMethods.AddLogStrMessage("SaveProgramDataToJson 17 收集房间信息");
            // 删除房间信息
            List<RoomDto> deleteRooms = new List<RoomDto>();
            foreach (RoomDto room in returnProgramData.RoomList)
            {
                if (room.DeleteStatus == 1)
                {
                    deleteRooms.Add(room);
                }
            }
            ShareMethods.shareMethods.AddLogStrMessage("SaveProgramDataToJson 18 删除房间信息");
            foreach (RoomDto room in deleteRooms)
            {
                returnProgramData.RoomList.Remove(room);
            }


            #region 过滤二维和三维里的cube
            ShareMethods.shareMethods.AddLogStrMessage("SaveProgramDataToJson 19 收集二维里的cube");
            // A loading box that still has a "Cube" child marks its product GUID. GUIDs are
            // gathered from the 2D and 3D loading-box dictionaries together; the Contains check
            // keeps a key present in both from being added twice.
            List<string> noloadPros = new List<string>();
            foreach (string guid in DownloadAndCreateAssect.downloadAndCreateAssect._2DLoadingBoxDic.Keys)
            {
                GameObject proObj = DownloadAndCreateAssect.downloadAndCreateAssect._2DLoadingBoxDic[guid];
                if (proObj != null && proObj.transform.Find("Cube") != null)
                {


                    if (!noloadPros.Contains(guid))
                    {
                        noloadPros.Add(guid);
                    }
                }
            }

            ShareMethods.shareMethods.AddLogStrMessage("SaveProgramDataToJson 20 收集三维里的cube");
            foreach (string guid in DownloadAndCreateAssect.downloadAndCreateAssect._3DLoadingBoxDic.Keys)
            {
                GameObject proObj = DownloadAndCreateAssect.downloadAndCreateAssect._3DLoadingBoxDic[guid];
                if (proObj != null && proObj.transform.Find("Cube") != null)
                {
                    if (!noloadPros.Contains(guid))
                    {
                        noloadPros.Add(guid);
                    }
                }
            }

            ShareMethods.shareMethods.AddLogStrMessage("SaveProgramDataToJson 21 从房间产品清单里面删除这些cube");
            // Each such GUID is removed from the first copied room whose RoomProductDtoGUIDList
            // contains it, and the search stops at that room.
            foreach (string guid in noloadPros)
            {
                bool isInARoom = false;
                foreach (RoomDto room in returnProgramData.RoomList)
                {
                    if (room.RoomProductDtoGUIDList.Contains(guid))
                    {
                        isInARoom = true;
                        if (room.RoomProductDtoGUIDList.Contains(guid))
                        {
                            room.RoomProductDtoGUIDList.Remove(guid);
                        }
                        break;
                    }
                }
                // When no room lists the GUID, it is matched against groups by substring. Any
                // group whose GUID occurs inside it (for example, box "G1_abc" and group "G1") has
                // all sub-products from GetGroupAllSubProduct removed from the room whose gUID
                // equals the group's RoomDtoGUID.
                if (!isInARoom)
                {
                    foreach (HouseGroupProduct group in returnProgramData.groupProductList)
                    {
                        if (guid.Contains(group.GUID))
                        {
                            var subProList = ShareMethods.shareMethods.GetGroupAllSubProduct(group);
                            foreach (RoomDto room in returnProgramData.RoomList)
                            {
                                if (room.gUID == group.RoomDtoGUID)
                                {
                                    foreach (var pro in subProList)
                                    {
                                        if (room.RoomProductDtoGUIDList.Contains(pro))
                                        {
                                            room.RoomProductDtoGUIDList.Remove(pro);
                                        }
                                    }
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            #endregion
            ShareMethods.shareMethods.AddLogStrMessage("SaveProgramDataToJson 22 设置房间中使用的产品ID (该方法原始作用是保存时设置速搭数据)");
            // 设置房间中使用的产品ID
            setSaveRoomProductIDs(returnProgramData);
            ShareMethods.shareMethods.AddLogStrMessage("SaveProgramDataToJson deleteGroups");
            // Groups, and entries in proAroundList, that have DeleteStatus 1 are dropped from the
            // copy with the same collect-then-remove pattern.
            List<HouseGroupProduct> deleteGroups = new List<HouseGroupProduct>();

            foreach (HouseGroupProduct gp in returnProgramData.groupProductList)
            {
                if (gp.DeleteStatus == 1)
                {
                    deleteGroups.Add(gp);
                }
            }
            foreach (HouseGroupProduct gp in deleteGroups)
            {
                returnProgramData.groupProductList.Remove(gp);
            }
            ShareMethods.shareMethods.AddLogStrMessage("SaveProgramDataToJson deleteArounds");
            // 删除多余的货架组件
            List<HouseProAround> deleteArounds = new List<HouseProAround>();

            foreach (HouseProAround gp in returnProgramData.proAroundList)
            {
                if (gp.DeleteStatus == 1)
                {
                    deleteArounds.Add(gp);
                }
            }
            foreach (HouseProAround gp in deleteArounds)
            {
                returnProgramData.proAroundList.Remove(gp);
            }
            ShareMethods.shareMethods.AddLogStrMessage("SaveProgramDataToJson deletebodaxian");
            //删除断开点数组中多余的拨打线
            foreach (RoomDto room in returnProgramData.RoomList)
            {
                // For each copied room, BoDaXian entries marked deleted are removed. Each kept
                // entry writes its GUID into the ParentGUID of every point it owns, so the saved
                // points name their parent. A null or empty BoDaXianList is skipped.
                List<BoDaXianDto> deleteDaXian = new List<BoDaXianDto>();

                if (room.BoDaXianList != null && room.BoDaXianList.Count > 0)
                {
                    //收集删除的对象
                    foreach (BoDaXianDto bodaxian in room.BoDaXianList)
                    {
                        if (bodaxian.DeleteStatus == 1)
                        {
                            deleteDaXian.Add(bodaxian);
                        }
                        else
                        {
                            //把拨打线ID赋给子点
                            foreach (BoDaXianPointDto point in bodaxian.BoDaXianPoints)
                            {
                                point.ParentGUID = bodaxian.GUID;
                            }
                        }

                    }

                }
                if (deleteDaXian.Count > 0)
                {
                    //删除多余拨打线
                    foreach (BoDaXianDto boDaXianDto in deleteDaXian)
                    {
                        room.BoDaXianList.Remove(boDaXianDto);
                    }
                }

            }
            #endregion
            // isSaving is cleared here, before serialization and the controller call, rather than
            // at the end of the coroutine.
            isSaving = false;


            // 保存出JSON相关
            returnProgramData.GaiaHouseSolutionDataString = AccurateDrawCreateGObj.current.drawingEnginee.ToString();
            string jsonvalue = LitJson.JsonMapper.ToJson(returnProgramData);
            // isEnterDeco picks the receiver: fnEnterDecoSaveProgramData when entering the
            // decoration page, and fnUserChickEventSaveProgramData for the save button. Both
            // receive the same JSON string.
            if (isEnterDeco) //转到装饰页面时的保存
            {
                CSencesController.Instance.fnEnterDecoSaveProgramData(jsonvalue);
            }
            else //点击保存设计时的保存
            {
                CSencesController.Instance.fnUserChickEventSaveProgramData(jsonvalue);
            }
            returnProgramData = null;
            #region 输出json数据 测试用代码
            // Only in the macOS editor is the JSON also written to JSONDATA.txt at the path from
            // ReturnChoosePath. Either way the coroutine yields once before logging the end.
            if (Application.platform == RuntimePlatform.OSXEditor)
            {
                var jsonFilePath = ShareMethods.ReturnChoosePath("JSONDATA.txt", string.Empty).Replace("file://", string.Empty);
                ShareMethods.CreateU3dLogFile(jsonFilePath, jsonvalue, 0);
                yield return 0;
            }
            else
            {
                yield return 0;
            }
            #endregion
            ShareMethods.shareMethods.AddLogStrMessage("SaveProgramDataToJson end");

            #region 上传埋点数据
            var outputParams = string.Empty;

            // isSuccess becomes false only when errorMessage is non-empty. The serialized JSON is
            // passed as the output value of the end log.
            if (!string.IsNullOrEmpty(errorMessage))            
            {
                isSuccess = false;
            }

            ShareMethods.shareMethods.AddDiagnosisEndLog(callingJson, callingParams, targetFunc, targetOS, jsonvalue, outputParams, isSuccess, errorMessage, errorType);
            #endregion
        }
        else
        {
            // The else branch waits one frame, calls fnUserHouseNull, and logs the end with a
            // fixed error message and empty output. It is taken both when the house check fails
            // and when a save is already running.
            yield return 0;
            ShareMethods.shareMethods.AddLogStrMessage("SaveProgramDataToJson fnUserHouseNull");
            CSencesController.Instance.fnUserHouseNull();

            errorMessage = "NOT NORMALL 房间没有墙的保存";

            ShareMethods.shareMethods.AddDiagnosisEndLog(callingJson, callingParams, targetFunc, targetOS, string.Empty, string.Empty, isSuccess, errorMessage, errorType);


        }

    }

    /// <summary>
    /// 保存完成后调用的方法
    /// </summary>
    public void SaveProgramDataSuccess()
    {
        ShareMethods.shareMethods.AddLogStrMessage("SaveProgramDataSuccess  start");
        // Both the 2D and the 3D undo/redo record flags are reset to false once a save completes.
        CHouse2D_UndoAndRedo.isRecordHave2D = false;
        CHous3D_UndoAndRedo.isRecordHave3D = false;

        // A new List is built from solutionTextures, so later additions or removals on the live
        // list do not change origenSenolutionTextures, although both lists share the same entry
        // objects.
        origenSenolutionTextures = new List<D3ProductScreenshotRelationshipDto>(ShareMethods.currentProgramData.solutionTextures);

        // Only plans with ProviderVersion 2 count saves in isFirstPreservation. On the first such
        // save (counter 0), a plan with ProviderType 2 whose drawing engine reports no rooms gets
        // createEntranceDoor; later saves only increment the counter.
        if (ShareMethods.currentProgramData.ProviderVersion == 2)
        {

            if (isFirstPreservation == 0)
            {
                List<GaiaDrawingEnginee.GaiaRoom> rooms = AccurateDrawCreateGObj.current.drawingEnginee.Result.DataContext.GetRooms();
                if (ShareMethods.currentProgramData.ProviderVersion == 2 && ShareMethods.currentProgramData.ProviderType == 2 && rooms.Count == 0)
                {
                    AccurateDrawRoom.current.createEntranceDoor();
                }
            }
            isFirstPreservation++;
        }

        ShareMethods.shareMethods.AddLogStrMessage("SaveProgramDataSuccess  end");
    }

}
