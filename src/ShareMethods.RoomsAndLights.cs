/*
 * Helpers on the shared ShareMethods class that keep plan data in step with the drawing engine's
 * rooms and prepare scene work from that data. CreateRoomDtoByGaiaRoom and deleteRoomDtoByGaiaRoom
 * copy GaiaRoom, GaiaWall and GaiaPoint state into the RoomDto, RoomWallDto and RoomPointDto lists
 * held in currentProgramData, matching records by GUID. Other methods read those same records to
 * collect product IDs, count 3D items still to load into the static my3DProductAmount, and snap
 * wall-mounted 3D objects onto walls. The remaining helpers build default lights, compute
 * rectangle corners, reset download queues and caches, and cache the length label shown for each
 * wall. getNy3DAllProducts and getRemoveProductIDsByRoom walk the room's WallGUIDList, which
 * CreateRoomDtoByGaiaRoom rebuilds on every sync.
 */
using UnityEngine;
using System.Collections;
using System.IO;

using GaiaDrawingEnginee;


using System.Collections.Generic;
using System;

public partial class ShareMethods : MonoBehaviour
{
    /// <summary>
    /// 通过房间得到这个房间下所有的所有资源ID
    /// </summary>
    /// <returns>The remove product i ds by room.</returns>
    /// <param name="room">Room.</param>
    public List<string> getRemoveProductIDsByRoom(RoomDto room)
    {

        // Collects the product IDs a room uses: the ceiling and floor textures, both textures of
        // each live BoDaXian, each live wall's two mesh textures, four line IDs and live YaoXian
        // textures, and each live room product's productID. Duplicates are kept, so a texture ID
        // shared by two walls appears twice.
        shareMethods.AddDiagnosisLogStrMessage("getRemoveProductIDsByRoom");

        // A null room yields this empty list. Otherwise entries follow the scan order: room
        // textures, BoDaXian, walls, then products.
        List<string> re = new List<string>();
        if (room == null) {
            return re;
        }

        // A null, empty or "0" ProductID counts as "no product assigned" and is skipped. The same
        // three-way test guards every texture below.
        if (room.CeilingTex != null && room.CeilingTex.ProductID != null
            && room.CeilingTex.ProductID != string.Empty
            && room.CeilingTex.ProductID != "0")
        {
            re.Add(room.CeilingTex.ProductID);
        }

        if (room.FloorTex != null && room.FloorTex.ProductID != null
            && room.FloorTex.ProductID != string.Empty
            && room.FloorTex.ProductID != "0")
        {
            re.Add(room.FloorTex.ProductID);
        }

        if (room.BoDaXianList != null && room.BoDaXianList.Count > 0)
        {
            foreach (BoDaXianDto item in room.BoDaXianList)
            {
                // Entries whose status is Deleted stay in the list but must not contribute IDs.
                if (item == null || item.DeleteStatus == (int)DataStatus.Deleted)
                {
                    continue;
                }

                if (item.BoDaXianTex != null && item.BoDaXianTex.ProductID != null &&
                    item.BoDaXianTex.ProductID != string.Empty
                    && item.BoDaXianTex.ProductID != "0")
                {
                    re.Add(item.BoDaXianTex.ProductID);
                }

                if (item.FloorTex != null && item.FloorTex != null && item.FloorTex.ProductID != null &&
                    item.FloorTex.ProductID != string.Empty
                    && item.FloorTex.ProductID != "0")
                {
                    re.Add(item.FloorTex.ProductID);
                }


            }
        }
        shareMethods.AddDiagnosisLogStrMessage("getRemoveProductIDsByRoom 11");

        // Walls are resolved through GetWallDataByGUID. A GUID with no matching wall record is
        // skipped the same way as a deleted wall.
        foreach (string item in room.WallGUIDList)
        {
            RoomWallDto wall = GetWallDataByGUID(item);

            if (wall == null || wall.DeleteStatus == (int)DataStatus.Deleted)
            {
                continue;
            }


            if (wall.WallMeshATex != null && wall.WallMeshATex.ProductID != null &&
                wall.WallMeshATex.ProductID != string.Empty
                && wall.WallMeshATex.ProductID != "0")
            {
                re.Add(wall.WallMeshATex.ProductID);
            }

            if (wall.WallMeshBTex != null && wall.WallMeshBTex.ProductID != null &&
                wall.WallMeshBTex.ProductID != string.Empty
                && wall.WallMeshBTex.ProductID != "0")
            {
                re.Add(wall.WallMeshBTex.ProductID);
            }

            // These four line IDs are plain strings on the wall, not texture objects, so the test
            // is applied to the string itself.
            if (wall.WallMeshATiJiaoXianID != null && wall.WallMeshATiJiaoXianID != string.Empty
                && wall.WallMeshATiJiaoXianID != "0")
            {
                re.Add(wall.WallMeshATiJiaoXianID);
            }

            if (wall.WallMeshBTiJiaoXianID != null && wall.WallMeshBTiJiaoXianID != string.Empty
                && wall.WallMeshBTiJiaoXianID != "0")
            {
                re.Add(wall.WallMeshBTiJiaoXianID);
            }

            if (wall.WallMeshADingXianID != null && wall.WallMeshADingXianID != string.Empty
                && wall.WallMeshADingXianID != "0")
            {
                re.Add(wall.WallMeshADingXianID);
            }

            if (wall.WallMeshBDingXianID != null && wall.WallMeshBDingXianID != string.Empty
                && wall.WallMeshBDingXianID != "0")
            {
                re.Add(wall.WallMeshBDingXianID);
            }

            if (wall.YaoXianList != null && wall.YaoXianList.Count > 0)
            {
                foreach (YaoXianDto yaoXian in wall.YaoXianList)
                {
                    if (yaoXian == null || yaoXian.DeleteStatus == (int)DataStatus.Deleted)
                    {
                        continue;
                    }
                    if (yaoXian.YaoXianTex != null && yaoXian.YaoXianTex.ProductID != null &&
                        yaoXian.YaoXianTex.ProductID != string.Empty
                        && yaoXian.YaoXianTex.ProductID != "0")
                    {
                        re.Add(yaoXian.YaoXianTex.ProductID);
                    }
                    if (yaoXian.WallTex != null && yaoXian.WallTex.ProductID != null
                        && yaoXian.WallTex.ProductID != string.Empty
                        && yaoXian.WallTex.ProductID != "0")
                    {
                        re.Add(yaoXian.WallTex.ProductID);
                    }
                }
            }
        }
        shareMethods.AddDiagnosisLogStrMessage("getRemoveProductIDsByRoom 22");


        foreach (string item in room.RoomProductDtoGUIDList)
        {

            // Products are resolved by GUID the same way walls are, so missing and deleted
            // products are both skipped.
            RoomProductDto product = GetProductDataByGUID(item);

            if (product == null || product.DeleteStatus == (int)DataStatus.Deleted)
            {
                continue;
            }


            // Here only empty and "0" are excluded before the ID is added.
            if (product.productID != string.Empty && product.productID != "0")
            {
                re.Add(product.productID);
            }
        }


        shareMethods.AddDiagnosisLogStrMessage("getRemoveProductIDsByRoom end");
        return re;
    }

    public IEnumerator clearMyMemory()
    {
        // Coroutine that must be started with StartCoroutine. It waits for the end of the current
        // frame before asking Unity to unload unused assets, then waits one more frame end before
        // finishing.
        shareMethods.AddDiagnosisLogStrMessage("clearMyMemory");


        yield return new WaitForEndOfFrame();

        // The AsyncOperation this call returns is not yielded on, so the coroutine's end does not
        // mark the end of the unload.
        Resources.UnloadUnusedAssets();

        yield return new WaitForEndOfFrame();
    }




    /// <summary>
    /// 默认射灯
    /// </summary>
    public static LightDto createDefaultLight()
    {
        // Builds a spot light from the static defaults for type, brightness and colour. Each call
        // draws a fresh GUID, so two default lights never share an identity.
        shareMethods.AddDiagnosisLogStrMessage("createDefaultLight");
        // size uses the same underscore-joined pair format as the coordinate strings written
        // elsewhere in this class.
        return new LightDto()
        {
            GUID = System.Guid.NewGuid().ToString(),
            lightType = defaultSheDengType,
            brightness = defaultSheDengBrightness,
            color = defaultSheDengColor,
            angle = 0,
            marginFloor = 1600,
            size = "500_500"
        };
    }

    public static LightDto createDefaultWindowLight()
    {
        // Builds a window area light from its own set of defaults. Only angleX is set here, so
        // every other angle field keeps the LightDto default.
        shareMethods.AddDiagnosisLogStrMessage("createDefaultWindowLight");
        return new LightDto()
        {
            GUID = System.Guid.NewGuid().ToString(),
            lightType = defaultMianGuangType,
            brightness = defaultMianGuangBrightness,
            color = defaultMianGuangColor,
            angleX = 90,
        };
    }


    public void deleteDefaultLightByProGUID(string proGUID)
    {
        // Removes every light whose productGUID equals proGUID from each non-deleted room. It also
        // drops the matching keys from addedDefLightProGUID. Nothing happens when that collection
        // is null.
        shareMethods.AddDiagnosisLogStrMessage("deleteDefaultLightByProGUID");
        if (currentProgramData.addedDefLightProGUID != null)
        {
            foreach (RoomDto item in currentProgramData.RoomList)
            {
                if (item.DeleteStatus == (int)DataStatus.Deleted)
                {
                    continue;
                }
                if (item.addLightList != null && item.addLightList.Count > 0)
                {
                    // The loop runs backward so that removing an entry does not shift the lights
                    // still to be visited.
                    for (int k = item.addLightList.Count - 1; k >= 0; k--)
                    {
                        LightDto light = item.addLightList[k];
                        if (light.productGUID != null && light.productGUID == proGUID)
                        {
                            item.addLightList.Remove(light);

                            if (currentProgramData.addedDefLightProGUID.Contains(proGUID))
                            {
                                currentProgramData.addedDefLightProGUID.Remove(proGUID);
                            }

                            // Per-room keys are the product GUID, an underscore and the room GUID.
                            // For example, product "p1" in room "r9" gives "p1_r9". Both the plain
                            // key and the per-room key are cleared.
                            if (currentProgramData.addedDefLightProGUID.Contains(proGUID + "_" + item.gUID))
                            {
                                currentProgramData.addedDefLightProGUID.Remove(proGUID + "_" + item.gUID);
                            }
                        }
                    }
                }
            }
        }
    }

    public static string getSmallImageNameByName(string name)
    {
        // Derives a thumbnail file name by inserting "_s" before the extension and dropping any
        // directory. For example, "img/sofa.png" gives "sofa_s.png" and "sofa" gives "sofa_s". A
        // null name returns an empty string.
        shareMethods.AddDiagnosisLogStrMessage("getSmallImageNameByName");

        string resultName = string.Empty;
        if (name != null)
        {
            string extension = Path.GetExtension(name);
            resultName = Path.GetFileNameWithoutExtension(name);
            resultName = resultName + "_s" + extension;
        }
        return resultName;
    }

    public void check3DQiangShiPoint(GameObject _3DGObj, RoomProductDto _roomProDto)
    {
        // Moves a wall-mounted 3D object onto its wall surface, or onto a same-wall product facing
        // the same way, then offsets it by a product-specific depth. It writes the final local x
        // and z back to the product's coordinate. It only acts on products whose wallGUID is
        // longer than five characters and is not tagged for a floor or ceiling.
        shareMethods.AddDiagnosisLogStrMessage("check3DQiangShiPoint");

        if (_3DGObj != null && _roomProDto != null && _roomProDto.wallGUID != null &&
            _roomProDto.wallGUID.Length > 5 && !_roomProDto.wallGUID.Contains("_3DFloor") &&
            !_roomProDto.wallGUID.Contains("_3DCeil")
        )
        {
            // Collects the GUIDs of the other live products on the same wall. The object's own
            // product is excluded by matching its GUID against the GameObject name.
            List<string> zaoXinQiangProGUID = new List<string>();
            foreach (RoomProductDto item in currentProgramData.RoomProductDtoList)
            {
                if (item == null || item.DeleteStatus == (int)DataStatus.Deleted)
                {
                    continue;
                }

                if (_3DGObj.name.Contains(item.gUID))
                {
                    continue;
                }


                if (item.wallGUID == _roomProDto.wallGUID)
                {
                    zaoXinQiangProGUID.Add(item.gUID);
                }
            }

            // Saved so the object can be put back if no acceptable surface is hit.
            Vector3 sourcePosition = new Vector3(_3DGObj.transform.localPosition.x, _3DGObj.transform.localPosition.y, _3DGObj.transform.localPosition.z);
            bool isBackUp = true;
            // Step the object 5 units forward along its own axis, then cast 100 units backward.
            // The ray therefore starts in front of the wall and passes through whatever sits
            // against it.
            _3DGObj.transform.Translate(Vector3.forward * 5);
            RaycastHit[] results = Physics.RaycastAll(_3DGObj.transform.position, -_3DGObj.transform.forward, 100);

            bool isGuiZaoNiPingGai = false;
            Vector3 siGuiZaoNiPoint = Vector3.zero;
            foreach (RaycastHit hit in results)
            {
                // RaycastAll does not sort hits by distance, so the first accepted hit in array
                // order wins. A furniture hit moves the object even when it is not accepted. A
                // later hit or the restore below then decides the final position.
                if (hit.collider.CompareTag("Furniture"))
                {
                    _3DGObj.transform.position = hit.point;
                    if (hit.transform.parent != null && hit.transform.parent.parent != null)
                    {
                        bool isGaing = false;
                        foreach (string zaoXinQiangGUID in zaoXinQiangProGUID)
                        {
                            if (hit.transform.parent.parent.name.Contains(zaoXinQiangGUID))
                            {
                                // The hit only counts when its grandparent's y rotation matches
                                // the object's exactly, that is, when both face the same way on
                                // the same wall.
                                if (hit.transform.parent.parent.localRotation.eulerAngles.y == _3DGObj.transform.localRotation.eulerAngles.y)
                                {
                                    isGaing = true;
                                    isBackUp = false;
                                    // Hitting a GuiZaoNi product marks the object for an extra
                                    // forward push further down.
                                    if (hit.transform.GetComponent<FurnitureInfo3D>() != null && hit.transform.GetComponent<FurnitureInfo3D>().myProSort == ProduceSortList.defaultGuiZaoNiChanPin)
                                    {
                                        isGuiZaoNiPingGai = true;
                                    }
                                    break;
                                }
                            }
                        }

                        if (isGaing)
                        {
                            break;
                        }
                    }
                }
                else if (hit.collider.CompareTag("Wall"))
                {
                    // A wall hit is accepted only when the collider's parent is named with this
                    // product's wallGUID. Walls of other rooms in the ray's path are passed over.
                    if (hit.collider.transform.parent.name == _roomProDto.wallGUID)
                    {
                        _3DGObj.transform.position = hit.point;
                        isBackUp = false;
                        break;
                    }
                }
            }

            shareMethods.AddDiagnosisLogStrMessage("check3DQiangShiPoint 11");

            // With no accepted hit, the object returns to its saved local position. The forward
            // step and the moves made by rejected hits are both undone.
            if (isBackUp)
            {
                _3DGObj.transform.localPosition = sourcePosition;
            }

            Products pPro = CSencesController.Instance.fnGetProducts(_roomProDto.productID);

            float diyigedegaodu = 0;
            // The depth offset applies only after a successful snap. A restored object still gets
            // the 0.001 push below.
            if (!isBackUp)
            {

                switch (pPro.proSort)
                {
                    case ProduceSortList.defaultZaoXinQiang:
                        // Half of the first model's Weight converted into scene units. For
                        // example, a Weight of 240 gives 120 / (exceptNum × furnitureScale).
                        diyigedegaodu = ((float)pPro.ModelList[0].Weight / ShareMethods.exceptNum) / ShareMethods.furnitureScale / 2f;
                        break;
                    case ProduceSortList.default3DWallParentID:
                    case ProduceSortList.defaultShiGaoXian:
                        diyigedegaodu = 0;
                        break;
                    case ProduceSortList.defaultChuangLianID:
                        diyigedegaodu = ((float)pPro.ModelList[0].Weight / ShareMethods.exceptNum) / ShareMethods.furnitureScale / 2f;
                        break;
                    case ProduceSortList.defaultJiaYing:
                        diyigedegaodu = 0.01f;
                        break;
                    case ProduceSortList.defultYangTai:
                        diyigedegaodu = 0.01f;
                        break;
                    case ProduceSortList.defaultMenID:
                    case ProduceSortList.defaultChuangID:
                    case ProduceSortList.defaultLuoDiChuangID:
                        // For doors, windows and floor windows the same half amount is negated, so
                        // the object moves backward along its own forward axis instead of out from
                        // the wall.
                        diyigedegaodu = -((float)pPro.ModelList[0].Weight / ShareMethods.exceptNum) / ShareMethods.furnitureScale / 2f;
                        break;
                }
            }
            // Translate works in the object's local space, so every offset here runs along its own
            // forward axis.
            _3DGObj.transform.Translate(Vector3.forward * diyigedegaodu);

            // This small push keeps the object just in front of the surface it was snapped to.
            // GuiZaoNi products get a second push, 0.002 in total.
            _3DGObj.transform.Translate(Vector3.forward * 0.001f);
            if (isGuiZaoNiPingGai)
            {
                _3DGObj.transform.Translate(Vector3.forward * 0.001f);
            }

            // Stored as "<x × exceptNum>_<z × exceptNum>": the local z axis serves as the plan's
            // y.
            _roomProDto.coordinate = _3DGObj.transform.localPosition.x * ShareMethods.exceptNum + "_" + _3DGObj.transform.localPosition.z * ShareMethods.exceptNum;

        }
    }



    public void CreateRoomDtoByGaiaRoom(GaiaRoom gaiaRoom)
    {
        // Creates or refreshes the RoomDto for a GaiaRoom, together with its point and wall
        // records in currentProgramData. An existing room is found by GUID and reused. Its style,
        // type, height, point list and wall list are reset from the drawing on every call.
        shareMethods.AddDiagnosisLogStrMessage("CreateRoomDtoByGaiaRoom");

        RoomDto room = GetRoomDtoDataByGUID(gaiaRoom.GUID);
        if (room == null)
        {
            room = new RoomDto();
            if (curDeviceType != MyDeviceType.iPad && curDeviceType != MyDeviceType.MacOS && curDeviceType != MyDeviceType.Windows)
            {
                if (DrawRoomScript.drawRoomScript.UserCompanyRange == "民用")
                {
                    room.romeTypeCode = "100";
                }
                else if (DrawRoomScript.drawRoomScript.UserCompanyRange == "办公")
                {
                    room.romeTypeCode = "700";
                }
                else
                {
                    room.romeTypeCode = "700";
                }
            }

            // These defaults are set only when the record is first created. A later sync leaves
            // them as they are.
            room.isOpenedSetLight = false;
            room.WallGUIDList = new List<string>();
            room.gUID = gaiaRoom.GUID;
            room.PointGUIDList = new List<string>();
            room.ceilingTextureColor = "1_1_1";
            room.PointGUIDList = new List<string>();
            currentProgramData.RoomList.Add(room);
        }

        room.DeleteStatus = (int)DataStatus.Normal;
        room.roomStyleID = gaiaRoom.RoomStyle;
        // The type code is taken from the GaiaRoom on every call, new rooms included.
        room.romeTypeCode = gaiaRoom.RoomType.ToString();
        room.RoomHeight = gaiaRoom.RoomHeight;
        // Emptied and refilled from the drawing so that vertices removed from the room drop out of
        // its list.
        room.PointGUIDList.Clear();
        // A wall the drawing no longer holds (one an opening or a column replaced) leaves the plan's data too.
        foreach (string wallGUID in room.WallGUIDList)
            if (AccurateDrawShareMathods.current.GetGaiaWallByWallGUID(wallGUID) == null) currentProgramData.WallList.Remove(GetWallDataByGUID(wallGUID));
        // Cleared only after the check above, which needs the room's old wall list.
        room.WallGUIDList.Clear();
        List<GaiaPoint> gaiaPoints = gaiaRoom.GetPoints();
        foreach (GaiaPoint item in gaiaPoints)
        {

            // The Contains guard stops a point GUID from being listed twice if the outline returns
            // the same point.
            if (!room.PointGUIDList.Contains(item.GUID))
            {
                room.PointGUIDList.Add(item.GUID);
            }

            // Point records are looked up by GUID and shared by whichever rooms list that GUID. A
            // record is created only when none exists.
            RoomPointDto point = GetPointDataByGUID(item.GUID);
            if (point == null)
            {
                point = new RoomPointDto();
                point.gUID = item.GUID;
                currentProgramData.PointList.Add(point);
            }

            // The engine's X and Z become the plan's x and y.
            point.x = item.X;
            point.y = item.Z;

        }
        shareMethods.AddDiagnosisLogStrMessage("CreateRoomDtoByGaiaRoom 11");
        List<GaiaWall> gaiaWalls = gaiaRoom.GetWalls();
        foreach (GaiaDrawingEnginee.GaiaWall item in gaiaWalls)
        {


            // Walls are appended in the order GetWalls returns them, with no duplicate check.
            room.WallGUIDList.Add(item.GUID);

            // An existing wall keeps its thickness, status and owning room. Only its endpoints are
            // refreshed.
            RoomWallDto wall = GetWallDataByGUID(item.GUID);
            if (wall == null)
            {
                wall = new RoomWallDto(); ;
                wall.gUID = item.GUID;
                wall.DeleteStatus = (int)DataStatus.Normal;
                wall.thickness = lineWidth;
                wall.RoomDtoGuid = gaiaRoom.GUID;
                currentProgramData.WallList.Add(wall);
            }

            wall.BeginPointGUID = item.StartingPoint.GUID;
            wall.EndPointGUID = item.EndingPoint.GUID;


        }


    }

    public void deleteRoomDtoByGaiaRoom(GaiaRoom gaiaRoom)
    {
        // Removes the room, every point and every wall of the GaiaRoom from currentProgramData,
        // matching each by GUID. A GUID with no record is skipped.
        shareMethods.AddDiagnosisLogStrMessage("deleteRoomDtoByGaiaRoom");

        RoomDto roomDto = GetRoomDtoDataByGUID(gaiaRoom.GUID);
        if (roomDto != null)
        {
            currentProgramData.RoomList.Remove(roomDto);
            // Setting the local to null only drops the reference; the record is already out of the
            // list.
            roomDto = null;
        }
        shareMethods.AddDiagnosisLogStrMessage("deleteRoomDtoByGaiaRoom 11");
        List<GaiaPoint> gaiaPoints = gaiaRoom.GetPoints();
        foreach (GaiaPoint item in gaiaPoints)
        {       
            RoomPointDto point = GetPointDataByGUID(item.GUID);
            if (point != null)
            {
                currentProgramData.PointList.Remove(point);
                point = null;
            }
        }
        shareMethods.AddDiagnosisLogStrMessage("deleteRoomDtoByGaiaRoom 22");
        List<GaiaWall> gaiaWalls = gaiaRoom.GetWalls();
        foreach (GaiaDrawingEnginee.GaiaWall item in gaiaWalls)
        {
            RoomWallDto wall = GetWallDataByGUID(item.GUID);
            if (wall != null)
            {
                currentProgramData.WallList.Remove(wall);
                wall = null;
            }

        }

    }

    /// <summary>
    /// 判断产品是否允许删除
    /// </summary>
    /// <returns>The tap pro can delete.</returns>
    /// <param name="sortList">Sort list.</param>
    public int getTapProCanDelete(ProduceSortList sortList)
    {
        // Returns 1 when the product may be deleted and 0 when it may not. Beams, columns, doors,
        // windows and wall holes return 0 only when the plan's basics provider type is that one
        // enum value and its provider type is customer. Every other case returns 1.
        shareMethods.AddDiagnosisLogStrMessage("getTapProCanDelete");

        int re = 1;
        if (currentProgramData.basicsProviderType == (int)BasicsProviderType.欧派_0元 && currentProgramData.ProviderType == (int)ProviderType.customer)
        {
            if (sortList == ProduceSortList.defaultLiang || sortList == ProduceSortList.defaultZhuZi || sortList == ProduceSortList.defaultMenID || sortList == ProduceSortList.defaultChuangID || sortList == ProduceSortList.defaultWallHole)
            {
                re = 0;
            }
        }
        return re;
    }

    public void getNy3DAllProducts(GaiaRoom currentRoom)
    {
        // Adds the room's still-to-load 3D items to the static my3DProductAmount and never resets
        // it, so the total builds up across calls. It counts products without a 3D object yet,
        // non-default doors, windows and holes, custom wall images, and normal BoDaXian entries.
        shareMethods.AddDiagnosisLogStrMessage("getNy3DAllProducts");

        if (currentRoom != null)
        {

            RoomDto currentRoomDto = GetRoomDtoDataByGUID(currentRoom.GUID);

            foreach (RoomProductDto item in currentProgramData.RoomProductDtoList)
            {

                if (item == null || item.DeleteStatus == (int)DataStatus.Deleted)
                {
                    continue;
                }
                bool isCurrentRoomPro = false;
                // A product belongs to the room when its RoomDtoGuid contains the room GUID as a
                // substring.
                if (item.RoomDtoGuid != null && item.RoomDtoGuid.Contains(currentRoomDto.gUID))
                {
                    isCurrentRoomPro = true;
                }

                if (item.wallGUID != null && item.wallGUID.Length > 5)
                {
                    // The wall key is the text before the first underscore. For example,
                    // "w1_3DFloor" maps to "w1", which is then looked for in the room's wall list.
                    string productWallGUID = item.wallGUID.Split('_')[0];
                    if (currentRoomDto.WallGUIDList.Contains(productWallGUID))
                    {
                        isCurrentRoomPro = true;
                    }
                }


                //是当前房间的产品
                if (isCurrentRoomPro)
                {
                    // Products that already have a 3D object are skipped, so only objects still to
                    // be built are counted.
                    if (GetProduct3DGObj(item.gUID) != null)
                    {
                        continue;
                    }
                    my3DProductAmount = my3DProductAmount + 1;
                }
            }




            shareMethods.AddDiagnosisLogStrMessage("getNy3DAllProducts 222");

            List<RoomWallDto> roomWalls = shareMethods.getCurrentRoomAllWallData(currentRoomDto);
            if (roomWalls != null)
            {
                for (int i = 0; i < roomWalls.Count; i++)
                {


                    if (roomWalls[i].WallDoorList != null && roomWalls[i].WallDoorList.Count > 0)
                    {
                        for (int k = 0; k < roomWalls[i].WallDoorList.Count; k++)
                        {
                            RoomWallDoorDto door = roomWalls[i].WallDoorList[k];
                            if (door == null || door.DeleteStatus == (int)DataStatus.Deleted)
                            {
                                continue;
                            }

                            // Openings the engine created as defaults are not counted as loadable
                            // products.
                            if(door.isGaiaDefault)
                            {
                                continue;
                            }

                            my3DProductAmount = my3DProductAmount + 1;


                        }
                    }


                    if (roomWalls[i].WallWindowList != null && roomWalls[i].WallWindowList.Count > 0)
                    {
                        for (int k = 0; k < roomWalls[i].WallWindowList.Count; k++)
                        {
                            RoomWallWindowDto window = roomWalls[i].WallWindowList[k];
                            if (window == null || window.DeleteStatus == (int)DataStatus.Deleted)
                            {
                                continue;
                            }

                            if (window.isGaiaDefault)
                            {
                                continue;
                            }

                            my3DProductAmount = my3DProductAmount + 1;
                        }
                    }

                    if (roomWalls[i].WallHoleList != null && roomWalls[i].WallHoleList.Count > 0)
                    {
                        for (int k = 0; k < roomWalls[i].WallHoleList.Count; k++)
                        {
                            RoomWallHoleDto hole = roomWalls[i].WallHoleList[k];
                            if (hole == null || hole.DeleteStatus == (int)DataStatus.Deleted)
                            {
                                continue;
                            }

                            if (hole.isGaiaDefault)
                            {
                                continue;
                            }
                            
                            my3DProductAmount = my3DProductAmount + 1;
                        }
                    }
                    // Custom images are counted per wall: each live one on this wall whose GUID is
                    // longer than five characters adds one. The whole image list is scanned once
                    // for each wall.
                    foreach (HouseUsedCustomImage customImage in currentProgramData.HouseUsedCustomImage)
                    {
                        if (customImage == null || customImage.State == (int)DataStatus.Deleted)
                        {
                            continue;
                        }

                        if (customImage.WallGUID == roomWalls[i].gUID && customImage.gUID != null && customImage.gUID.Length > 5)
                        {
                            my3DProductAmount = my3DProductAmount + 1;
                        }
                    }



                }
            }








            shareMethods.AddDiagnosisLogStrMessage("getNy3DAllProducts 333");

            if (currentRoomDto.BoDaXianList != null && currentRoomDto.BoDaXianList.Count > 0)
            {
                for (int i = 0; i < currentRoomDto.BoDaXianList.Count; i++)
                {
                    // BoDaXian entries count only with Normal status. The loops above instead skip
                    // Deleted, so an entry with any other status counts there but not here.
                    if (currentRoomDto.BoDaXianList[i] != null && currentRoomDto.BoDaXianList[i].DeleteStatus == (int)DataStatus.Normal)
                    {
                        my3DProductAmount = my3DProductAmount + 1;
                    }
                }
            }
        }
    }

    public void cancelReturnEmpty2DResource()
    {
        // Resets both 2D loading counters. It then empties the download manager's waiting,
        // loading, skip and callback lists, each only when it exists. Nothing happens to the
        // download manager when it is absent.
        ShareMethods.my2DProductAmount = 0;
        ShareMethods.my2DProductTheCurrentLoad = 0;
        if (DownloadManage.downloadManage != null)
        {

            if (DownloadManage.downloadManage.waitingLoadList != null)
            {
                DownloadManage.downloadManage.waitingLoadList.Clear();
            }
            if (DownloadManage.downloadManage.loadingList != null)
            {
                DownloadManage.downloadManage.loadingList.Clear();
            }
            if (DownloadManage.downloadManage.dontDownloadList != null)
            {
                DownloadManage.downloadManage.dontDownloadList.Clear();
            }
            if (DownloadManage.downloadManage.callbackList != null)
            {
                DownloadManage.downloadManage.callbackList.Clear();
            }
        }


    }


    public void cancelURL()
    {
        // Walks downloadedURL backward, so removals do not skip entries. A URL stays only if it is
        // a key in all three caches: loader objects, textures and materials. Missing from any one
        // of them removes it.
        shareMethods.AddDiagnosisLogStrMessage("cancelURL");

        for (int i = downloadedURL.Count - 1; i >= 0; i--)
        {
            string u = downloadedURL[i];

            if (loaderObjectDic.ContainsKey(u))
            {

            }
            else
            {
                ShareMethods.downloadedURL.Remove(u);
            }

            if (textureAssetDic.ContainsKey(u))
            {

            }
            else
            {
                ShareMethods.downloadedURL.Remove(u);
            }

            if (loadedMaterial.ContainsKey(u))
            {

            }
            else
            {
                ShareMethods.downloadedURL.Remove(u);
            }

        }
    }

    public static List<Vector2> getPointFourCorners(Vector2 point, float _lengthj)
    {
        // Corners of a square of side _lengthj centred on point, in the order top-left, top-right,
        // bottom-left, bottom-right with y upward. For example, (10,20) with 4 gives (8,22),
        // (12,22), (8,18), (12,18).
        shareMethods.AddDiagnosisLogStrMessage("getPointFourCorners point = " + point + " _lengthj = " + _lengthj);
        List<Vector2> re = new List<Vector2>();

        Vector2 v1 = new Vector2(point.x - (_lengthj / 2f), point.y + (_lengthj / 2f));
        re.Add(v1);

        Vector2 v2 = new Vector2(point.x + (_lengthj / 2f), point.y + (_lengthj / 2f));
        re.Add(v2);

        Vector2 v3 = new Vector2(point.x - (_lengthj / 2f), point.y - (_lengthj / 2f));
        re.Add(v3);

        Vector2 v4 = new Vector2(point.x + (_lengthj / 2f), point.y - (_lengthj / 2f));
        re.Add(v4);

        return re;

    }

    public static List<Vector2> getPointFourCorners(Vector2 point, float _lengthj, float wide)
    {
        // Same corner order for a rectangle _lengthj wide along x and wide tall along y. For
        // example, (0,0) with 6 and 2 gives (-3,1), (3,1), (-3,-1), (3,-1).
        List<Vector2> re = new List<Vector2>();

        Vector2 v1 = new Vector2(point.x - (_lengthj / 2f), point.y + (wide / 2f));
        re.Add(v1);

        Vector2 v2 = new Vector2(point.x + (_lengthj / 2f), point.y + (wide / 2f));
        re.Add(v2);

        Vector2 v3 = new Vector2(point.x - (_lengthj / 2f), point.y - (wide / 2f));
        re.Add(v3);

        Vector2 v4 = new Vector2(point.x + (_lengthj / 2f), point.y - (wide / 2f));
        re.Add(v4);

        return re;

    }

    public static List<Vector2> get2DGObjBoxColliderFourCorners(GameObject _2dGObj)
    {

        // The object must carry a BoxCollider. Its world-space bounds give the x and y extents,
        // and z is dropped.
        BoxCollider bc = _2dGObj.GetComponent<BoxCollider>();
        List<Vector2> re = new List<Vector2>();

        {
            // The Vector2 to Vector3 cast puts each corner at world z = 0 before it is converted
            // into houseAnchor's local space. The order here is min-min, min-max, max-min,
            // max-max, which differs from getPointFourCorners.
            Vector3 point_min_min = GlobalObject.houseAnchor.transform.InverseTransformPoint((Vector3)(new Vector2(bc.bounds.min.x, bc.bounds.min.y)));
            Vector2 v1 = new Vector2(point_min_min.x, point_min_min.y);
            re.Add(v1);
        }

        {
            Vector3 point_min_max = GlobalObject.houseAnchor.transform.InverseTransformPoint((Vector3)(new Vector2(bc.bounds.min.x, bc.bounds.max.y)));
            Vector2 v2 = new Vector2(point_min_max.x, point_min_max.y);
            re.Add(v2);
        }
        {
            Vector3 point_max_min = GlobalObject.houseAnchor.transform.InverseTransformPoint((Vector3)(new Vector2(bc.bounds.max.x, bc.bounds.min.y)));
            Vector2 v3 = new Vector2(point_max_min.x, point_max_min.y);
            re.Add(v3);
        }

        {
            Vector3 point_max_max = GlobalObject.houseAnchor.transform.InverseTransformPoint((Vector3)(new Vector2(bc.bounds.max.x, bc.bounds.max.y)));
            Vector2 v4 = new Vector2(point_max_max.x, point_max_max.y);
            re.Add(v4);
        }
        return re;
    }

    /// <summary>
    /// 设定墙的标注高度
    /// </summary>
    /// <param name="wallGUID">Wall GUI.</param>
    /// <param name="displayWallLength">Display wall length.</param>
    public static void setWallDisplayLength(string wallGUID, int displayWallLength)
    {
        // Stores the length label for a wall. The dictionary is created on first use, and an
        // existing entry is removed and re-added, which overwrites it.
        shareMethods.AddDiagnosisLogStrMessage("setWallDisplayLength wallGUID = " + wallGUID + " displayWallLength  =" + displayWallLength);
        if (currentProgramData.displayWallLengthDic == null)
        {
            currentProgramData.displayWallLengthDic = new Dictionary<string,int>();
        }

        if(currentProgramData.displayWallLengthDic.ContainsKey(wallGUID))
        {
            currentProgramData.displayWallLengthDic.Remove(wallGUID);
        }

        currentProgramData.displayWallLengthDic.Add(wallGUID, displayWallLength);
       
    }

    /// <summary>
    /// 得到墙的标注长度
    /// </summary>
    /// <returns>The wall display lengt.</returns>
    /// <param name="wallGUID">Wall GUI.</param>
    public static int getWallDisplayLengt(string wallGUID)
    {
        // Returns the label length for a wall, or 0 when neither a stored value nor any geometry
        // is found. A stored value gives way to the engine wall's displayDistance once isSetted is
        // true. With no engine wall, it gives way to the plan-point length when the two differ by
        // more than 10. With nothing stored, the length is computed and cached.
        shareMethods.AddDiagnosisLogStrMessage("getWallDisplayLengt start wallGUID = " + wallGUID);
        int re = 0;
        if (currentProgramData.displayWallLengthDic != null&&currentProgramData.displayWallLengthDic.ContainsKey(wallGUID))
        {
            re = currentProgramData.displayWallLengthDic[wallGUID];

            GaiaWall w = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID(wallGUID);
            if (w != null)
            {
                // While isSetted is false, the stored value is returned without comparing it to
                // the engine wall's geometry.
                if (w.isSetted)
                {
                    re = w.displayDistance;
                }
            }
            else
            {
                
                RoomWallDto rw2 = GetWallDataByGUID(wallGUID);
                if (rw2 != null)
                {


                    RoomPointDto rp1 = null;
                    RoomPointDto rp2 = null;
                    GetWallBeginAndEndPoint(rw2, out rp1, out rp2);



                    if (rp1 != null && rp2 != null)
                    {

                        Vector2 p1 = new Vector2((float)rp1.x, (float)rp1.y);
                        Vector2 p2 = new Vector2((float)rp2.x, (float)rp2.y);

                        float d = Vector2.Distance(p1, p2);
                        // CeilToInt rounds up, so a scaled distance of 2999.2 becomes 3000.
                        int lengthFromPoints =Mathf.CeilToInt(d * furnitureScale);
                        // For example, stored 3000 against a measured 3008 keeps 3000, while 3020
                        // replaces it. The replacement is returned but not written back to the
                        // dictionary.
                        if (Mathf.Abs(re-lengthFromPoints)>10)
                        {
                            re=lengthFromPoints;
                        }
                    }
                }
            }
            shareMethods.AddDiagnosisLogStrMessage("getWallDisplayLengt 111");
        }
        else
        {
            GaiaWall w = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID(wallGUID);
            if (w != null)
            {

                Vector2 p1 = new Vector2(w.StartingPoint.X, w.StartingPoint.Z);
                Vector2 p2 = new Vector2(w.EndingPoint.X, w.EndingPoint.Z);


                float d = Vector2.Distance(p1, p2);
                re = Mathf.CeilToInt(d * furnitureScale);
                // Caching the computed length means later calls take the stored-value branch
                // above.
                setWallDisplayLength(wallGUID, re);

            }
            else
            {

                RoomWallDto rw2 = GetWallDataByGUID(wallGUID);
                if (rw2 != null)
                {

                    RoomPointDto rp1 = null;
                    RoomPointDto rp2 = null;
                    GetWallBeginAndEndPoint(rw2, out rp1, out rp2);



                    if (rp1 != null && rp2 != null)
                    {

                        Vector2 p1 = new Vector2((float)rp1.x, (float)rp1.y);
                        Vector2 p2 = new Vector2((float)rp2.x, (float)rp2.y);


                        float d = Vector2.Distance(p1, p2);
                        re = Mathf.CeilToInt(d * furnitureScale);
                        // The plan-point fallback caches its result the same way. When neither
                        // wall is found, nothing is stored and 0 is returned.
                        setWallDisplayLength(wallGUID, re);
                    }
                }
            }
            shareMethods.AddDiagnosisLogStrMessage("getWallDisplayLengt 222");
        }

        shareMethods.AddDiagnosisLogStrMessage("getWallDisplayLengt end");
        return re;
    }

}
