/*
 * Runs the cloud-render, custom-lighting and panorama-camera modes for the clicked room in the 3D
 * house view, and fills each room's light and sun data. The public entry points,
 * SetCurCloudRenderStatus, OpenOrCloseCloudLight, resetAddLight, quitAddLight, SetCurCloudPanorama
 * and AutoSetCurCloudPanorama, flip shared flags (cloudRenderStatus, isShowHideWallSwitch,
 * isSetCloudLight, isSetQuanJingCamera) and swap the ceiling shaders and colliders. Opening light
 * mode calls SetLightGObj, which adds window lights and one room light to the room's addLightList
 * and then builds the scene objects and the sun through SetRoomSunGObj. The program-wide
 * addedDefLightProGUID list records which generated lights already exist, so repeated openings
 * don't add them twice. A JSON snapshot taken in OpenOrCloseCloudLight is what quitAddLight
 * restores, so the open call must come before the quit call.
 */
using LitJson;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
/************************************广告商3D家居相关操作类******************************************/
public partial class CHouse3D : MonoBehaviour
{
    /// <summary>
    /// 计算地面面积
    /// </summary>
    /// <param name="meshObj">地面模型</param>
    /// <returns></returns>
    double ReturnMeshArea(GameObject meshObj)
    {
        // Returns the horizontal diagonal of the mesh bounds (min corner to max corner, with Y
        // dropped) times the clicked room's height. For example, bounds spanning 3 on X and 4 on Z
        // give a diagonal of 5, and a room height of 2.8 makes the result 14.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ReturnMeshArea start  ");
        RoomDto curRoom = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
        Mesh mesh = meshObj.GetComponent<MeshFilter>().mesh;
        Vector3 vector3_1 = new Vector3(mesh.bounds.min.x, 0, mesh.bounds.min.z);
        Vector3 vector3_2 = new Vector3(mesh.bounds.max.x, 0, mesh.bounds.max.z);
        float width = Vector3.Distance(vector3_1, vector3_2);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ReturnMeshArea end  ");
        return width * ShareMethods.returnRoomHeight(curRoom);
    }
    /// <summary>
    /// 获取产品信息
    /// </summary>
    /// <param name="products"></param>
    /// <param name="productID"></param>
    /// <param name="isWallPiant"></param>
    /// <returns></returns>
    ProductDtos GetProductsData(List<ProductDtos> products, string productID, bool isWallPiant)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("GetProductsData start  ");
        ProductDtos productInfo = null;
        // The loop has no break, so with several matches the last one in the list wins. An empty
        // list or no match returns null.
        foreach (ProductDtos pi in products)
        {
            // Normal products match on productID as a string, and wall paint matches on its
            // wallpaintRGB value, which arrives through the same productID parameter.
            if (isWallPiant == false)
            {
                if (pi.productID.ToString() == productID)
                {
                    productInfo = pi;
                }
            }
            else
            {
                if (pi.wallpaintRGB == productID)
                {
                    productInfo = pi;
                }
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("GetProductsData end  ");
        return productInfo;
    }

    /// <summary>
    /// 是否是已经添加的产品
    /// </summary>
    /// <param name="products"></param>
    /// <param name="productID"></param>
    /// <param name="priceID"></param>
    /// <param name="isWallPiant"></param>
    /// <returns></returns>
    bool ProductsListContainsIsHave(List<ProductDtos> products, string productID, string priceID, bool isWallPiant)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ProductsListContainsIsHave start");
        // The meaning is inverted. The method returns true when no entry matches and false as soon
        // as any entry matches, and it scans the whole list either way.
        bool notFound = true;
        foreach (ProductDtos pi in products)
        {
            if (isWallPiant == false)
            {
                // A priceID is only used when it has two or more characters. Then an entry needs
                // both the price ID and the product ID to match. A null, empty or one-character
                // priceID such as "7" falls back to matching the product ID alone.
                if (priceID != null && priceID.Length > 1)
                {
                    if (pi.productPriceID + "" == priceID)
                    {
                        if (pi.productID.ToString() == productID)
                        {
                            notFound = false;
                        }
                    }
                }
                else
                {
                    if (pi.productID.ToString() == productID)
                    {
                        notFound = false;
                    }
                }
            }
            else
            {
                if (pi.wallpaintRGB == productID)
                {
                    notFound = false;
                }
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ProductsListContainsIsHave end");
        return notFound;
    }

    /// <summary>
    /// 检测场景是否有门窗（当前房间）
    /// </summary>
    /// <returns></returns>
    bool checkCurRoomhasWin()
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("checkCurRoomhasWin start");
        bool isWindoor = false;
        RoomDto curRoom = null;
        // Picks the first room whose gUID appears as a substring of currentClickRoomGUID. When
        // currentClickRoomGUID is empty, it picks the first non-null room that isn't deleted. A
        // deleted room is skipped unless the click GUID contains it.
        foreach (RoomDto rd in ShareMethods.currentProgramData.RoomList)
        {
            if (rd == null) { continue; }
            if (rd.DeleteStatus == 1 && !ShareMethods.currentClickRoomGUID.Contains(rd.gUID)) { continue; }
            if (ShareMethods.currentClickRoomGUID != string.Empty && !ShareMethods.currentClickRoomGUID.Contains(rd.gUID)) { continue; }
            curRoom = rd;
            break;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("checkCurRoomhasWin 1");
        //如果场景有门窗才进行设置
        if (curRoom != null && curRoom.WallGUIDList != null && curRoom.WallGUIDList.Count > 0)
            if (ShareMethods.currentProgramData.WallList != null && ShareMethods.currentProgramData.WallList.Count > 0)
            {
                // Only walls whose gUID is listed in the room's WallGUIDList count. One
                // non-deleted window on any such wall is enough to return true, and the inner
                // break only ends the scan of that wall's windows.
                foreach (RoomWallDto wall in ShareMethods.currentProgramData.WallList)
                {
                    if (wall == null || wall.DeleteStatus == 1 || wall.WallWindowList == null) { continue; }
                    if (!curRoom.WallGUIDList.Contains(wall.gUID)) { continue; }
                    foreach (RoomWallWindowDto rwwd in wall.WallWindowList)
                    {
                        if (rwwd == null || rwwd.DeleteStatus == 1) { continue; }
                        isWindoor = true;
                        break;
                    }
                }
            }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("checkCurRoomhasWin end");
        return isWindoor;
    }

    /// <summary>
    /// 开启关闭云渲染
    /// </summary>
    /// <param name="state">"1"开，"0"关</param>
    public void SetCurCloudRenderStatus(string state)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCurCloudRenderStatus start");
        RoomDto cRoom = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
        // State "1" enters cloud-render mode and "0" leaves it. Any other string changes nothing
        // beyond the log lines.
        if (state == "1")
        {
            // Locks 3D interaction and hides the wall switch. Every active ceiling then gets the
            // soft-edge cutout shader and a BoxCollider, which is the same ceiling setup that
            // closeSetLight applies.
            CSencesController.Instance.IsLock3D = true;
            cloudRenderStatus = true;
            isShowHideWallSwitch = false;
            RefulshWall(false);
            foreach (GameObject ceilingParent in all3DCeilingParent)
            {
                if (ceilingParent != null && ceilingParent.activeSelf)
                {
                    ceilingParent.GetComponent<Renderer>().material.shader = Shader.Find("Transparent/Cutout/Soft Edge Unlit");
                    ceilingParent.AddComponent<BoxCollider>();
                }
            }
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCurCloudRenderStatus 1");
        }
        else if (state == "0")
        {
            CSencesController.Instance.IsLock3D = false;
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCurCloudRenderStatus 3");
            cloudRenderStatus = false;
            isShowHideWallSwitch = true;
            RefulshWall(false);
            // Leaving the mode puts the camera back to a 60-degree field of view and a 0.3 near
            // plane, and the target back to height 1.4. It also restores the Diffuse shader and
            // removes a ceiling collider.
            _3DCamera.GetComponent<Camera>().fieldOfView = 60;
            _3DCamera.GetComponent<Camera>().nearClipPlane = 0.3f;
            _3DTarget.transform.localPosition = new Vector3(_3DTarget.transform.localPosition.x, 1.4f, _3DTarget.transform.localPosition.z);
            foreach (GameObject ceilingParent in all3DCeilingParent)
            {
                if (ceilingParent != null && ceilingParent.activeSelf)
                {
                    ceilingParent.GetComponent<Renderer>().material.shader = Shader.Find("Diffuse");
                    if (ceilingParent.GetComponent<BoxCollider>() != null)
                    {
                        GameObject.Destroy(ceilingParent.GetComponent<BoxCollider>());
                    }
                }
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCurCloudRenderStatus end");
    }
    //重置灯光
    public void resetAddLight()
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("resetAddLight start");
        // Clears the current light selection and hides the 3D arrow before the light data is
        // rebuilt.
        clearTapOneSelectLight();
        GlobalObject.threeDJianTou.SetActive(false);
        RoomDto cRoom = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
        if (cRoom != null)
        {
            // Destroys every spawned light object first. Then it drops the custom sun and empties
            // the room's light list so that everything is generated again from scratch.
            CloseLightRemoveGObj(cRoom);
            //删除定制太阳Dto
            cRoom.sunDto = null;
            cRoom.addLightList = new List<LightDto>();
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("resetAddLight 1");
            // Forgets the room's products in the list of generated lights, so a later SetLightGObj
            // no longer treats them as handled.
            foreach (string productGUID in cRoom.RoomProductDtoGUIDList)
            {
                if (ShareMethods.currentProgramData.addedDefLightProGUID.Contains(productGUID))
                {
                    ShareMethods.currentProgramData.addedDefLightProGUID.Remove(productGUID);
                }
            }
            // Walks backwards so that removing entries doesn't skip the next one. The lowercased
            // key is tested for the room gUID, which catches both the "window_room" keys and the
            // "room_RoomDefLight" key.
            for (int i = ShareMethods.currentProgramData.addedDefLightProGUID.Count - 1; i >= 0; i--)
            {
                string defLightProGUID = ShareMethods.currentProgramData.addedDefLightProGUID[i];
                if (defLightProGUID.ToLower().Contains(cRoom.gUID))
                {
                    ShareMethods.currentProgramData.addedDefLightProGUID.Remove(defLightProGUID);
                }
            }
        }
        // Reopens light mode, and with the keys gone, SetLightGObj recreates the default window
        // lights, room light and sun, then takes a new snapshot.
        OpenOrCloseCloudLight(true);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("resetAddLight end");
    }

    //设置灯光（退出）
    public void quitAddLight()
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("quitAddLight start");
        clearTapOneSelectLight();
        GlobalObject.threeDJianTou.SetActive(false);
        foreach (RoomDto rDto in ShareMethods.currentProgramData.RoomList)
        {
            if (rDto == null || rDto.DeleteStatus == 1) { continue; }
            // Only the room recorded in the snapshot is restored. Its light list and sun are
            // deserialized again from the JSON saved when light mode was opened.
            if (rDto.gUID == originalRoomLightData.roomGUID)
            {
                rDto.addLightList = JsonMapper.ToObject<List<LightDto>>(originalRoomLightData.originalRoomLightJson);
                rDto.sunDto = JsonMapper.ToObject<SunDto>(originalRoomLightData.originalRoomSunJson);
                break;
            }
        }
        // closeSetLight then removes the spawned objects and resets the ceiling and the panorama
        // camera for the restored data.
        closeSetLight();
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("quitAddLight end");
    }
    //设置灯光（开启或关闭云光控制）
    public void OpenOrCloseCloudLight(bool isOpen)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OpenOrCloseCloudLight start");
        clearTapOneSelectLight();
        GlobalObject.threeDJianTou.SetActive(false);
        if (isOpen)
        {
            // In panorama mode the panorama camera is hidden for the light session, and the walls
            // and ceiling are left as they are. Outside that mode the walls are shown, and the
            // ceiling goes back to Diffuse with no collider so that it can't be clicked.
            if (isSetQuanJingCamera) { GlobalObject.quanJingXiangJi.SetActive(false); }
            if (!isSetQuanJingCamera)
            {
                isShowHideWallSwitch = true;
                RefulshWall(false);
                foreach (GameObject ceilingParent in all3DCeilingParent)
                {
                    if (ceilingParent != null && ceilingParent.activeSelf)
                    {
                        ceilingParent.GetComponent<Renderer>().material.shader = Shader.Find("Diffuse");
                        if (ceilingParent.GetComponent<BoxCollider>() != null)
                        {
                            GameObject.Destroy(ceilingParent.GetComponent<BoxCollider>());
                        }
                    }
                }
            }
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OpenOrCloseCloudLight isOpen true");
            // isSetCloudLight stays true until closeSetLight clears it.
            isSetCloudLight = true;
            RoomDto cRoom = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
            if (cRoom != null)
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OpenOrCloseCloudLight cRoom!=null");
                GlobalObject.lightRange.SetActive(true);
                GlobalObject.lightsParent.SetActive(true);
                // Builds the light and sun data and their scene objects before the snapshot is
                // taken. The snapshot therefore already holds the generated lights and sun, and
                // quitAddLight goes back to that state, not to the data from before opening.
                SetLightGObj(cRoom, true);
                originalRoomLightData.originalRoomLightJson = JsonMapper.ToJson(cRoom.addLightList); ;
                originalRoomLightData.originalRoomSunJson = JsonMapper.ToJson(cRoom.sunDto);
                originalRoomLightData.roomGUID = cRoom.gUID;
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OpenOrCloseCloudLight originalRoomLightData end");
            }
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OpenOrCloseCloudLight end");
        }
        else
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OpenOrCloseCloudLight isOpen false");
            closeSetLight();
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OpenOrCloseCloudLight end");
    }
    //隐藏自定义灯具
    private void closeSetLight()
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("closeSetLight start");
        // Outside panorama mode this hides the walls and gives active ceilings the cutout shader
        // and a BoxCollider again.
        if (!isSetQuanJingCamera)
        {
            isShowHideWallSwitch = false;
            RefulshWall(false);
            foreach (GameObject ceilingParent in all3DCeilingParent)
            {
                if (ceilingParent != null && ceilingParent.activeSelf)
                {
                    ceilingParent.GetComponent<Renderer>().material.shader = Shader.Find("Transparent/Cutout/Soft Edge Unlit");
                    ceilingParent.AddComponent<BoxCollider>();
                }
            }
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("closeSetLight 1");
        // Hides the sun and the light-range marker and shows the ceiling objects. lightsParent
        // stays active, but its children are destroyed just below.
        GlobalObject.taiYang.SetActive(false);
        GlobalObject.lightRange.SetActive(false);
        showCeilingObject(true);
        isSetCloudLight = false;
        RoomDto cRoom = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
        if (cRoom != null)
        {
            CloseLightRemoveGObj(cRoom);
        }
        // Shows the panorama camera again when the light session began in panorama mode, which
        // undoes the hiding done in OpenOrCloseCloudLight.
        if (isSetQuanJingCamera) { GlobalObject.quanJingXiangJi.SetActive(true); }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("closeSetLight end");
    }
    void SetLightGObj(RoomDto roomDto, bool isCreateGObj)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetLightGObj start");
        // Creates missing lists so that the Contains and Add calls below can't hit a null list.
        if (roomDto.addLightList == null)
        {
            roomDto.addLightList = new List<LightDto>();
        }
        if (ShareMethods.currentProgramData.addedDefLightProGUID == null)
        {
            ShareMethods.currentProgramData.addedDefLightProGUID = new List<string>();
        }
        // For a room whose light setting was already opened, all its products and every
        // "windowGUID_roomGUID" key are marked as added. The window pass below then skips them and
        // creates no new window lights.
        if (roomDto.isOpenedSetLight)
        {
            //开启状态时需要将灯光添加到lightDtoS
            foreach (string productguID in roomDto.RoomProductDtoGUIDList)
            {
                if (!ShareMethods.currentProgramData.addedDefLightProGUID.Contains(productguID))
                {
                    ShareMethods.currentProgramData.addedDefLightProGUID.Add(productguID);
                }
            }
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetLightGObj 1");
            foreach (string wallguid in roomDto.WallGUIDList)
            {
                RoomWallDto wall = ShareMethods.GetWallDataByGUID(wallguid);
                if (wall == null || wall.DeleteStatus == 1) { continue; }
                if (wall.WallWindowList != null && wall.WallWindowList.Count > 0)
                {
                    // Deleted windows are skipped here and in the window pass below, so they never
                    // get a key or a light.
                    foreach (RoomWallWindowDto rwwd in wall.WallWindowList)
                    {
                        if (rwwd.DeleteStatus == 1) { continue; }
                        //将房间里所有自定义灯光产品都添加到房间灯光Dto里
                        if (!ShareMethods.currentProgramData.addedDefLightProGUID.Contains(rwwd.gUID + "_" + roomDto.gUID))
                        {
                            ShareMethods.currentProgramData.addedDefLightProGUID.Add(rwwd.gUID + "_" + roomDto.gUID);
                        }
                    }
                }
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetLightGObj 2");
        List<Vector2> vectypeList = new List<Vector2>();
        foreach (string pointGUID in roomDto.PointGUIDList)
        {
            RoomPointDto _RoomPointDto = ShareMethods.GetPointDataByGUID(pointGUID);
            Vector2 roomPoint = new Vector2((float)_RoomPointDto.x / exceptNum, (float)_RoomPointDto.y / exceptNum);
            vectypeList.Add(roomPoint);
        }
        foreach (string wallGUID in roomDto.WallGUIDList)
        {
            RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(wallGUID);
            if (wallDto == null || wallDto.DeleteStatus == 1) { continue; }
            if (wallDto.WallWindowList != null && wallDto.WallWindowList.Count > 0)
            {
                foreach (RoomWallWindowDto item in wallDto.WallWindowList)
                {
                    if (item.DeleteStatus == 1) { continue; }
                    // Skips windows that already have a light for this room. The key includes the
                    // room GUID because a window can border two rooms, and each room gets its own
                    // light.
                    if (ShareMethods.currentProgramData.addedDefLightProGUID.Contains(item.gUID + "_" + roomDto.gUID)) { continue; }
                    GameObject gobj = ShareMethods.GetProduct3DGObj(item.gUID);
                    GameObject parentGobj = null;
                    if (gobj == null)
                    {
                        // Falls back to a scene lookup by the "gUID_3D" object name when the
                        // product registry has no object.
                        gobj = GameObject.Find(item.gUID + "_3D");
                    }
                    if (gobj != null)
                    {
                        // Detaching keeps the world pose, so localPosition and localRotation below
                        // are read in world space. The parent is attached again after the light is
                        // built.
                        if (gobj.transform.parent != null)
                        {
                            parentGobj = gobj.transform.parent.gameObject;
                            gobj.transform.parent = null;
                        }
                    }
                    if (gobj != null)
                    {
                        // realSize is split on '_'. Index 0 is taken as the width and index 2 as
                        // the height, and index 1 isn't used here.
                        string[] realSize = item.realSize.Split('_');
                        float width = float.Parse(realSize[0]);
                        float height = float.Parse(realSize[2]);
                        // The key is only added when the window object exists, so a window whose
                        // object isn't found yet is tried again on the next call.
                        ShareMethods.currentProgramData.addedDefLightProGUID.Add(item.gUID + "_" + roomDto.gUID);
                        LightDto light = ShareMethods.createDefaultWindowLight();
                        light.productGUID = item.gUID;
                        // The light faces opposite the window's yaw: for example, a window at 90
                        // degrees gives a light angle of 270.
                        light.angle = gobj.transform.localRotation.eulerAngles.y + 180;
                        light.size = width + "_" + height;
                        light.coordinate = (gobj.transform.localPosition.x * ShareMethods.exceptNum) + "_" + (gobj.transform.localPosition.z * ShareMethods.exceptNum);
                        // Raises the window's scaled base height by half the window height so the
                        // light sits at the window's middle. For example, a height of 1500 adds
                        // 750.
                        light.marginFloor = (gobj.transform.localPosition.y * ShareMethods.exceptNum) * ShareMethods.currentProgramData.Scale + height / 2;
                        roomDto.addLightList.Add(light);
                        if (parentGobj != null)
                        {
                            gobj.transform.parent = parentGobj.transform;
                        }
                    }
                }
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetLightGObj 3");
        // The "roomGUID_RoomDefLight" key records that the room already has its main light. The
        // product pass below and the fallback after it both check it, so the room light is
        // built at most once.
        if (!ShareMethods.currentProgramData.addedDefLightProGUID.Contains(roomDto.gUID + "_RoomDefLight"))
        {
            // The key is added inside this loop but isn't checked again in it. Every ceiling
            // product of the defaultDiaoDing sort that has a 3D object therefore adds its own
            // light under the same productGUID.
            foreach (string productGUID in roomDto.RoomProductDtoGUIDList)
            {
                RoomProductDto rpd = ShareMethods.GetProductDataByGUID(productGUID);
                if (rpd == null || rpd.DeleteStatus == 1 || rpd.productID == null) { continue; }
                Products _Products = CSencesController.Instance.fnGetProducts(rpd.productID);
                if (_Products != null && _Products.proSort == ProduceSortList.defaultDiaoDing)
                {
                    GameObject gobj = ShareMethods.GetProduct3DGObj(rpd.gUID);
                    if (gobj != null)
                    {
                        Vector2 pointVector = new Vector2(gobj.transform.localPosition.x * ShareMethods.exceptNum, gobj.transform.localPosition.z * ShareMethods.exceptNum);
                        ShareMethods.currentProgramData.addedDefLightProGUID.Add(roomDto.gUID + "_RoomDefLight");
                        LightDto lightDto = ShareMethods.createDefaultWindowLight();
                        //修改产品光源所在房间和产品名称识别开始
                        lightDto.productGUID = roomDto.gUID + "_RoomDefLight";
                        //修改产品光源所在房间和产品名称识别结束
                        lightDto.angleX = 0;
                        string[] realSize = rpd.realSize.Split('_');
                        // The cast comes before the 0.8 scale. For example, a size part of
                        // "2500.7" becomes 2500 and then 2000, so the light is 80% of the
                        // product's footprint.
                        lightDto.size = (int)Convert.ToDouble(realSize[0]) * 0.8f + "_" + (int)Convert.ToDouble(realSize[1]) * 0.8f;
                        lightDto.coordinate = pointVector.x + "_" + pointVector.y;
                        // Takes the room height in the same units as the sizes, then subtracts the
                        // product's depth (realSize[2]) and 10 more, so the light hangs just below
                        // the fixture.
                        lightDto.marginFloor = ShareMethods.returnRoomHeight(roomDto) * ShareMethods.exceptNum * 10 - (int)Convert.ToDouble(realSize[2]) - 10;
                        roomDto.addLightList.Add(lightDto);
                    }
                }
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetLightGObj 4");
        //添加一个默认窗光源
        if (!ShareMethods.currentProgramData.addedDefLightProGUID.Contains(roomDto.gUID + "_RoomDefLight"))
        {
            // Runs only when no ceiling product gave the room a main light. It then builds one
            // light covering the room's bounding extent.
            float maxHeight = 0;
            Vector2 cenPoint = ShareMethods.GetRoomCenter(roomDto, out maxHeight);
            float length = 0;
            float width = 0;
            ShareMethods.GetRoomMaxLengthAndWidth(roomDto, out length, out width);
            int length2 = 0;
            int width2 = 0;
            // Each side under 300 is truncated and multiplied by 10. Otherwise 1000 is subtracted
            // after the scaling. For example, 250.6 gives 2500, 420 gives 3200, and 300 gives
            // 2000.
            if (length < 300)
            {
                length2 = (int)length * 10;
            }
            else
            {
                length2 = (int)(length * 10) - 1000;
            }
            if (width < 300)
            {
                width2 = (int)width * 10;
            }
            else
            {
                width2 = (int)(width * 10) - 1000;
            }
            ShareMethods.currentProgramData.addedDefLightProGUID.Add(roomDto.gUID + "_RoomDefLight");
            LightDto light = ShareMethods.createDefaultWindowLight();
            light.productGUID = roomDto.gUID + "_RoomDefLight";
            light.angleX = 0;
            light.brightness = 5;
            light.size = (int)length2 + "_" + (int)width2;
            light.coordinate = cenPoint.x + "_" + cenPoint.y;
            bool hasDingDiao = false;
            float dingdiaoHeight = 0;
            // Scans every product in the program and keeps those whose RoomDtoGuid contains this
            // room's gUID as a substring.
            if (ShareMethods.currentProgramData.RoomProductDtoList.Count > 0)
            {
                foreach (RoomProductDto rpd in ShareMethods.currentProgramData.RoomProductDtoList)
                {
                    if (rpd == null || rpd.DeleteStatus == 1 || string.IsNullOrEmpty(rpd.RoomDtoGuid)) { continue; }
                    if (rpd.RoomDtoGuid.Contains(roomDto.gUID))
                    {
                        // Among products with categoryID 7333 and a three-part realSize, the
                        // largest third part is kept as the drop height.
                        if (rpd.categoryID == 7333)
                        {
                            string[] realSizeSplit = rpd.realSize.Split('_');
                            if (realSizeSplit.Length == 3)
                            {
                                float h = float.Parse(realSizeSplit[2]);
                                if (dingdiaoHeight < h)
                                {
                                    dingdiaoHeight = h;
                                }
                                hasDingDiao = true;
                            }
                        }
                    }
                }
            }
            // With such products the light sits 10 below their deepest drop: for example, a height
            // term of 2800 and a drop of 300 give 2490. Without them it sits 150 below the
            // ceiling, which gives 2650 in the same case.
            if (hasDingDiao)
            {
                light.marginFloor = ShareMethods.returnRoomHeight(roomDto) * ShareMethods.exceptNum * 10 - 10 - dingdiaoHeight;
            }
            else
            {
                light.marginFloor = ShareMethods.returnRoomHeight(roomDto) * ShareMethods.exceptNum * 10 - 150;
            }
            roomDto.addLightList.Add(light);
        }

        // Every light in the list is created, including lights restored or added earlier, and the
        // sun is placed afterwards. With false, only the data is filled in.
        if (isCreateGObj)
        {
            foreach (LightDto lightDto in roomDto.addLightList)
            {
                DownloadAndCreateAssect.downloadAndCreateAssect.CreateLightByLightDto(null, lightDto);
            }
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetLightGObj 7");
            SetRoomSunGObj(roomDto);
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetLightGObj end");
    }

    void SetRoomSunGObj(RoomDto roomDto)
    {

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetRoomSunGObj start");
        float maxHeight = 0;
        Vector2 cenPoint = ShareMethods.GetRoomCenter(roomDto, out maxHeight);
        // Centres the light-range marker on the room, slightly below y = 0, after converting plan
        // units to scene units by dividing by exceptNum.
        GlobalObject.lightRange.transform.localPosition = new Vector3((float)cenPoint.x / ShareMethods.exceptNum, -(float)0.01, (float)cenPoint.y / ShareMethods.exceptNum);
        float maxWH = 0;
        // Takes the larger of the room's maximum height from GetRoomCenter and its scaled ceiling
        // height. The marker is then scaled to twice that value in scene units.
        if (maxHeight > ShareMethods.returnRoomHeight(roomDto) * ShareMethods.exceptNum) { maxWH = maxHeight; } else { maxWH = ShareMethods.returnRoomHeight(roomDto) * ShareMethods.exceptNum; }
        GlobalObject.lightRange.transform.localScale = new Vector3(maxWH / ShareMethods.exceptNum * 2, maxWH / ShareMethods.exceptNum * 2, 1);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetRoomSunGObj 1");
        // A new sun is only made when the room has none, so an edited or restored sun keeps its
        // settings and position.
        if (roomDto.sunDto == null)
        {
            roomDto.sunDto = new SunDto();
            roomDto.sunDto.GUID = System.Guid.NewGuid().ToString();
            roomDto.sunDto.isOpen = true;
            roomDto.sunDto.status = 1;
            roomDto.sunDto.angle = 45;
            // The height is one unit above the ceiling, scaled by exceptNum and furnitureScale.
            // Dividing by both again below puts the sun at roomHeight + 1 in the scene.
            roomDto.sunDto.marginFloor = (ShareMethods.returnRoomHeight(roomDto) + 1) * ShareMethods.exceptNum * ShareMethods.furnitureScale;
            // waiJing is set to 5 when the user's company range is exactly "办公", and to 1
            // otherwise.
            if (!string.IsNullOrEmpty(DrawRoomScript.drawRoomScript.UserCompanyRange) && DrawRoomScript.drawRoomScript.UserCompanyRange == "办公")
            {
                roomDto.sunDto.waiJing = 5;
            }
            else
            {
                roomDto.sunDto.waiJing = 1;
            }
            // The first position is 1.5 × maxWH to the +X side of the room centre, and this
            // distance is kept when the sun is moved to the window line.
            roomDto.sunDto.coordinate = (cenPoint.x + maxWH + maxWH / 2) + "_" + cenPoint.y;
            RoomWallWindowDto roomWallWindow = null;
            //如果房间绑定了窗，附近的房间太阳只能吸到自己房间绑定的窗上
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetRoomSunGObj 2");
            // Picks the first non-deleted window on the room's walls, which ties the sun to a
            // window of this room and not one of a neighbouring room.
            foreach (string wallguid in roomDto.WallGUIDList)
            {
                RoomWallDto wall = ShareMethods.GetWallDataByGUID(wallguid);
                if (wall == null || wall.DeleteStatus == 1) { continue; }
                if (wall.WallWindowList != null && wall.WallWindowList.Count > 0)
                {
                    foreach (RoomWallWindowDto rwwd in wall.WallWindowList)
                    {
                        if (rwwd.DeleteStatus == 1) { continue; }
                        roomWallWindow = rwwd;
                        break;
                    }
                }
                if (roomWallWindow != null) { break; }
            }
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetRoomSunGObj 3");
            if (roomWallWindow != null)
            {
                GameObject gobj = ShareMethods.GetProduct3DGObj(roomWallWindow.gUID);
                GameObject parentGobj = null;
                if (gobj != null)
                {
                    // The sun only moves when the window object has a parent. After detaching, its
                    // world X and Z are read into X and Y of a plan vector, then the parent is
                    // attached again.
                    if (gobj.transform.parent != null)
                    {
                        parentGobj = gobj.transform.parent.gameObject;
                        gobj.transform.parent = null;
                        Vector3 windowVector3 = new Vector3(gobj.transform.localPosition.x * ShareMethods.exceptNum, gobj.transform.localPosition.z * ShareMethods.exceptNum, 0);
                        if (parentGobj != null)
                        {
                            gobj.transform.parent = parentGobj.transform;
                        }
                        float sunX = float.Parse(roomDto.sunDto.coordinate.Split('_')[0]);
                        float sunY = float.Parse(roomDto.sunDto.coordinate.Split('_')[1]);
                        Vector3 sunVector3 = new Vector3(sunX, sunY, 0);
                        float sunLength = Vector3.Distance(new Vector3(cenPoint.x, cenPoint.y, 0), sunVector3);
                        float windowSunLength = Vector3.Distance(new Vector3(cenPoint.x, cenPoint.y, 0), windowVector3);
                        // Moving from the window by (window distance − sun distance) puts the sun
                        // on the centre-to-window ray at the sun distance from the centre. A
                        // negative step moves it away from the centre. For example, with the
                        // centre at (0,0), a sun distance of 600 and a window at (200,0), the step
                        // is −400 and the sun lands at (600,0).
                        Vector3 curSunVector3 = Vector3.MoveTowards(windowVector3, new Vector3(cenPoint.x, cenPoint.y, 0), windowSunLength - sunLength);
                        roomDto.sunDto.coordinate = curSunVector3.x + "_" + curSunVector3.y;
                    }
                }
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetRoomSunGObj 4");
        // Every call places the sun object from the stored coordinate, whether it was just created
        // or loaded, converting plan units to scene units.
        float sunX2 = float.Parse(roomDto.sunDto.coordinate.Split('_')[0]) / ShareMethods.exceptNum;
        float sunY2 = float.Parse(roomDto.sunDto.coordinate.Split('_')[1]) / ShareMethods.exceptNum;
        GlobalObject.taiYang.SetActive(true);
        GlobalObject.taiYang.transform.localPosition = new Vector3(sunX2, (float)roomDto.sunDto.marginFloor / ShareMethods.exceptNum / ShareMethods.furnitureScale, sunY2);
        // Child 0 of the sun object shows the open or closed icon and colour to match the sun's
        // isOpen flag.
        if (roomDto.sunDto.isOpen)
        {
            GlobalObject.taiYang.transform.GetChild(0).GetComponent<Renderer>().material.mainTexture = ShareMethods.shareMethods.sunOpenImage;
            GlobalObject.taiYang.transform.GetChild(0).GetComponent<Renderer>().material.color = ShareMethods.sunOpenColor;
        }
        else
        {
            GlobalObject.taiYang.transform.GetChild(0).GetComponent<Renderer>().material.mainTexture = ShareMethods.shareMethods.sunCloseImage;
            GlobalObject.taiYang.transform.GetChild(0).GetComponent<Renderer>().material.color = ShareMethods.sunCloseColor;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetRoomSunGObj end");
    }
    //删除灯光对象
    void CloseLightRemoveGObj(RoomDto roomDto)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CloseLightRemoveGObj start");
        // Ignores the room argument and destroys every child under lightsParent, walking backwards
        // over the child indexes. Destroy takes effect at the end of the frame.
        for (int i = GlobalObject.lightsParent.transform.childCount - 1; i >= 0; i--)
        {
            GameObject gobj = GlobalObject.lightsParent.transform.GetChild(i).gameObject;
            GameObject.Destroy(gobj);
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CloseLightRemoveGObj end");
    }
    //开启关闭全景相机
    public void SetCurCloudPanorama(string state)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCurCloudPanorama start");
        // State "1" locks 3D interaction and shows the panorama camera at floor level. State "0"
        // hides it and also leaves cloud-render mode. Other strings do nothing.
        if (state == "1")
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCurCloudPanorama 1");
            CSencesController.Instance.IsLock3D = true;
            isSetQuanJingCamera = true;
            GlobalObject.quanJingXiangJi.SetActive(true);
            RoomDto cRoom = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
            if (cRoom != null)
            {
                float maxHeight = 0;
                Vector2 cenPoint = ShareMethods.GetRoomCenter(cRoom, out maxHeight);
                // The room centre is used unless TriangleInPolygonOuterOtherV2 returns true for it
                // against the room's walls. In that case GetPolyFocus supplies the point.
                if (ShareMethods.TriangleInPolygonOuterOtherV2(cRoom.WallGUIDList, cenPoint))
                {
                    cenPoint = ShareMethods.GetPolyFocus(cRoom);
                }
                GlobalObject.quanJingXiangJi.transform.localPosition = new Vector3((float)cenPoint.x / ShareMethods.exceptNum, 0, (float)cenPoint.y / ShareMethods.exceptNum);
            }
        }
        else if (state == "0")
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCurCloudPanorama 2");
            CSencesController.Instance.IsLock3D = false;
            isSetQuanJingCamera = false;
            GlobalObject.quanJingXiangJi.SetActive(false);
            // Leaving the panorama also resets the camera, the target and the ceiling through the
            // cloud-render "0" path.
            SetCurCloudRenderStatus("0");
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCurCloudPanorama end");
    }
    //自动结束后进入自动打开全景
    public void AutoSetCurCloudPanorama()
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("AutoSetCurCloudPanorama start");
        // Does the same as SetCurCloudPanorama("1"), without needing a state argument.
        CSencesController.Instance.IsLock3D = true;
        isSetQuanJingCamera = true;
        GlobalObject.quanJingXiangJi.SetActive(true);
        RoomDto cRoom = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
        if (cRoom != null)
        {
            float maxHeight = 0;
            Vector2 cenPoint = ShareMethods.GetRoomCenter(cRoom, out maxHeight);
            if (ShareMethods.TriangleInPolygonOuterOtherV2(cRoom.WallGUIDList, cenPoint))
            {
                cenPoint = ShareMethods.GetPolyFocus(cRoom);
            }
            GlobalObject.quanJingXiangJi.transform.localPosition = new Vector3((float)cenPoint.x / ShareMethods.exceptNum, 0, (float)cenPoint.y / ShareMethods.exceptNum);
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("AutoSetCurCloudPanorama end");
    }
}
