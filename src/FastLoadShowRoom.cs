/*
 * Pastes a saved group of furnishings, given as JSON, into one room of the layout held in
 * ShareMethods.currentProgramData, and can undo that paste. setRoomAndPos stores the target room
 * GUID and drop point. LoadQuickCopy snapshots the whole layout as JSON, strips the room, gives
 * the pasted records new GUIDs, merges them in and starts 2D loading, plus 3D loading in 3D mode.
 * QuickCopyShowroomChangeComplete then places 3D-only items against walls, switches view and
 * reports what loaded to CSencesController, while CancelSuDa rebuilds the layout from the
 * snapshot. The later methods read rayRoom, roomGroupDto, groupMaxDto and oldHouseJson, so
 * LoadQuickCopy must run first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// Scene component reached through the static current field. Its fields carry one paste from
/// LoadQuickCopy through to completion or cancellation, and a second LoadQuickCopy before
/// completion overwrites them.
/// </summary>
public class FastLoadShowRoom : MonoBehaviour
{
    /// <summary>
    /// Drop point from setRoomAndPos; LoadQuickCopy writes it into the lowest-level group's
    /// coordinate as x_y.
    /// </summary>
    private Vector2 endPos = Vector2.zero;
    /// <summary>
    /// GUID of the room receiving the paste. Every later step in this class resolves it again
    /// through ShareMethods.GetRoomDtoDataByGUID, so it has to name the room LoadQuickCopy used;
    /// LoadQuickCopy rewrites it when the stored value finds no room.
    /// </summary>
    private string rayRoom;
    /// <summary>
    /// Parsed paste payload, kept after LoadQuickCopy because QuickCopyShowroomChangeComplete reads
    /// its product, group-position and BoDaXian lists; by then it holds the regenerated GUIDs.
    /// </summary>
    private RoomGroupDto roomGroupDto;
    /// <summary>
    /// Despite the name, this is the pasted group with the lowest Level. It receives the drop
    /// position and is the first place the selection code looks for a product to select.
    /// </summary>
    private HouseGroupProduct groupMaxDto;
    /// <summary>
    /// True between LoadQuickCopy and QuickCopyShowroomChangeComplete; the latter returns at once
    /// when it is false, so it does its work once per paste.
    /// </summary>
    public bool isFastLoad;
    /// <summary>
    /// Room GUID that the first pasted product carried in the payload, captured before it is
    /// rewritten to the target room and sent back in the completion report. A payload with no
    /// products leaves the previous value in place.
    /// </summary>
    private string OldRoomGUID;
    /// <summary>
    /// JSON copy of the whole layout taken before the target room is cleared; CancelSuDa
    /// deserializes it to replace ShareMethods.currentProgramData.
    /// </summary>
    private string oldHouseJson;
    /// <summary>
    /// GUIDs of pasted groups whose Level is not 1, recorded before ChangeCurDataGroupAroundGUID
    /// replaces them, so the completion report lists the payload's own group GUIDs and not the
    /// newly generated ones.
    /// </summary>
    private List<string> LoadedGroups = new List<string>();
    /// <summary>
    /// Set in Awake to the most recently awakened instance.
    /// </summary>
    public static FastLoadShowRoom current = null;
    private RoomDto CancelSuDaqian = null;
    void Awake()
    {
        // Other scripts reach this component through current, which is assigned here before Start
        // runs.
        current = this;
    }
    
    // Use this for initialization
    void Start()
    {
        
    }
   
    /// <summary>
    /// Only stores the values. Nothing is checked until LoadQuickCopy looks the room up and falls
    /// back to the first room when the GUID is unknown.
    /// </summary>
    public void setRoomAndPos(string _rayRoom, Vector2 _endPos) {
        rayRoom = _rayRoom;
        endPos = _endPos;
    }
    /// <summary>
    /// 最终开始加载快速新开间
    /// </summary>
    /// <param name="jsonvalue">Jsonvalue.</param>
    public void LoadQuickCopy(string jsonvalue)
    {
        // The fallback below uses RoomList[0], so with no rooms there is nothing to paste into and
        // the method returns before touching any state.
        ShareMethods.shareMethods.AddLogStrMessage("LoadQuickCopy start");
        if (ShareMethods.currentProgramData.RoomList.Count == 0)
        {
            return;
        }
        // Wall categories are fetched from the scene controller only while the list is still
        // empty, so repeated pastes reuse the first result.
        if (DrawRoomScript.drawRoomScript.wallCategorys.Count == 0)
        {
            CSencesController.Instance.fnWallCategorys(out DrawRoomScript.drawRoomScript.wallCategorys);
        }
        ShareMethods.shareMethods.AddLogStrMessage("LoadQuickCopy start 11");
        // Emptied on each paste so the completion report lists only this payload's groups;
        // isFastLoad arms QuickCopyShowroomChangeComplete.
        LoadedGroups.Clear();
        isFastLoad = true;
        // An unknown rayRoom falls back to the first room, and rayRoom is rewritten so every later
        // lookup by rayRoom in this class reaches that same room.
        RoomDto roomDto = ShareMethods.GetRoomDtoDataByGUID(rayRoom);
        if (roomDto == null)
        {
            roomDto = ShareMethods.currentProgramData.RoomList[0];
            rayRoom = roomDto.gUID;
        }
        ShareMethods.currentClickRoomGUID = roomDto.gUID;
        oldHouseJson = null;
        // The snapshot must be taken before ClearChooseRoomAllProduct, because clearing marks
        // records deleted and resets textures in the very data being serialized; CancelSuDa relies
        // on this pre-clear copy.
        oldHouseJson = JsonMapper.ToJson(ShareMethods.currentProgramData);
        // Clearing has to come before the merge below. ClearChooseRoomAllProduct marks every group
        // whose RoomDtoGUID equals this room as deleted, which would also catch the pasted groups
        // once their RoomDtoGUID is set to this room and they are added to the list.
        ClearChooseRoomAllProduct(roomDto);
        // From here on, every record the payload carries is edited in place before being merged,
        // so roomGroupDto and the layout share the same objects.
        roomGroupDto = JsonMapper.ToObject<RoomGroupDto>(jsonvalue);
        if (roomGroupDto.groupProList.Count > 0)
        {
            OldRoomGUID = roomGroupDto.groupProList[0].RoomDtoGuid;
        }
        foreach (HouseGroupProduct item in roomGroupDto.groupList)
        {
            // Level-1 groups are left out of LoadedGroups. The GUIDs added here are still the
            // payload's own, because regeneration only happens on the next step.
            if (item.Level != 1)
            {
                LoadedGroups.Add(item.GUID);
            }
        }
        // The pasted records join the same lists as the existing ones, so they get fresh GUIDs
        // here, with every cross-reference inside the payload rewritten to match.
        ChangeCurDataGroupAroundGUID(roomGroupDto);
        // Re-homes every group to the target room and finds the one with the smallest Level. The
        // strict comparison keeps the first of equal levels: Levels 2, 1, 1 select the first group
        // with Level 1. A group is chosen only if its Level is below 1000; otherwise groupMaxDto
        // keeps whatever it held before.
        int minLevel = 1000;
        foreach (HouseGroupProduct item in roomGroupDto.groupList)
        {
            item.RoomDtoGUID = roomDto.gUID;
            if (minLevel > item.Level)
            {
                groupMaxDto = item;
                minLevel = item.Level;
            }

        }
        // Each pasted product moves to the target room, and its GUID is appended to the room's
        // list only if it is not already there.
        foreach (RoomProductDto item in roomGroupDto.groupProList)
        {
            item.RoomDtoGuid = roomDto.gUID;
            if (!roomDto.RoomProductDtoGUIDList.Contains(item.gUID))
            {
                roomDto.RoomProductDtoGUIDList.Add(item.gUID);
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("LoadQuickCopy one");
        // Only the lowest-level group is placed at the drop point. For endPos (120, -40) the
        // stored coordinate is 120_-40.
        groupMaxDto.coordinate = endPos.x + "_" + endPos.y;
        ShareMethods.currentProgramData.groupProductList.AddRange(roomGroupDto.groupList);
        ShareMethods.currentProgramData.RoomProductDtoList.AddRange(roomGroupDto.groupProList);
        // The payload's ceiling texture replaces the blank one set by ClearChooseRoomAllProduct
        // only when it names a ProductID; otherwise the room stays blank. The floor check below
        // works the same way.
        if (roomGroupDto.CeilingTex != null && roomGroupDto.CeilingTex.ProductID != string.Empty && roomGroupDto.CeilingTex.ProductID.Length > 0)
        {
            roomDto.CeilingTex = roomGroupDto.CeilingTex;
            roomDto.ceilingTextureID = roomGroupDto.CeilingTex.ProductID;
        }
        if (roomGroupDto.FloorTex != null && roomGroupDto.FloorTex.ProductID != string.Empty && roomGroupDto.FloorTex.ProductID.Length > 0)
        {
            roomDto.FloorTex = roomGroupDto.FloorTex;
            roomDto.floorTextureID = roomGroupDto.FloorTex.ProductID;
        }
        // Custom images on this room's floor or ceiling, whose WallGUID is the room GUID plus
        // _3DFloor or _3DCeil, are set to State 1. Every custom-image loop in this class skips
        // that value.
        foreach (HouseUsedCustomImage item in ShareMethods.currentProgramData.HouseUsedCustomImage)
        {
            if (item.State == 1)
            {
                continue;
            }
            if (item.WallGUID == roomDto.gUID + "_3DFloor")
            {
                item.State = 1;
            }
            else if (item.WallGUID == roomDto.gUID + "_3DCeil")
            {
                item.State = 1;
            }
        }
        // For each kind, the first payload entry whose Default flag is 0 is applied to all walls
        // of the room. If no entry has 0, the reference stays null and that kind keeps the empty
        // values left by the clear.
        RoomGroupWallDto roomGroupWallDtoDefault = null;
        RoomGroupYaoXianDto roomGroupYaoXianDtoDefault = null;
        RoomGroupTiJiaoXianDto roomGroupTiJiaoXianDtoDefault = null;
        RoomGroupDingXianDto roomGroupDingXianDtoDefault = null;
        foreach (RoomGroupWallDto item in roomGroupDto.RoomGroupWallDtoList)
        {
            if (item.DefaultWall == 0)
            {
                roomGroupWallDtoDefault = item;
                break;
            }
        }
        foreach (RoomGroupYaoXianDto item in roomGroupDto.RoomGroupYaoXianDtoList)
        {
            if (item.DefaultYaoXian == 0)
            {
                roomGroupYaoXianDtoDefault = item;
                break;
            }
        }
        foreach (RoomGroupTiJiaoXianDto item in roomGroupDto.RoomGroupTiJiaoXianDtoList)
        {
            if (item.DefaultTiJiaoXian == 0)
            {
                roomGroupTiJiaoXianDtoDefault = item;
                break;
            }
        }
        foreach (RoomGroupDingXianDto item in roomGroupDto.RoomGroupDingXianDtoList)
        {
            if (item.DefaultDingXian == 0)
            {
                roomGroupDingXianDtoDefault = item;
                break;
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("LoadQuickCopy two");
        // A wall can border two rooms, one per mesh side. Get2DWallMeshInRoom reports which room
        // each side faces, and only the side or sides facing the target room get the defaults. The
        // length check rejects short or blank room GUIDs before the comparison.
        foreach (string item in roomDto.WallGUIDList)
        {
            RoomWallDto roomWallDto = ShareMethods.GetWallDataByGUID(item);
            RoomDto roomDtoA = null;
            RoomDto roomDtoB = null;
            ShareMethods.Get2DWallMeshInRoom(roomWallDto, out roomDtoA, out roomDtoB);
            if (roomDtoA != null && roomDtoA.gUID.Length > 5 && roomDtoA.gUID == roomDto.gUID)
            {
                if (roomGroupWallDtoDefault != null)
                {
                    roomWallDto.WallMeshATex = roomGroupWallDtoDefault.wallTex;
                    roomWallDto.WallmeshATextureID = roomGroupWallDtoDefault.wallTex.ProductID;
                }
                // Custom images on side A are those whose WallMeshName contains a in any case.
                // They are marked State 1, and their 2D objects under furniturePanel are
                // destroyed.
                foreach (HouseUsedCustomImage customImage in ShareMethods.currentProgramData.HouseUsedCustomImage)
                {
                    if (customImage.State == 1)
                    {
                        continue;
                    }
                    if (customImage.WallGUID == item && customImage.WallMeshName.ToLower().Contains("a"))
                    {
                        customImage.State = 1;
                        GameObject subObj = ShareMethods.GetSubGameObjectBySubName(GlobalObject.furniturePanel, customImage.gUID);
                        if (subObj != null)
                        {
                            Destroy(subObj);
                        }
                    }
                }
                if (roomGroupYaoXianDtoDefault != null)
                {
                    // Each wall side gets its own clone with freshly generated GUIDs, so the
                    // records added to different walls carry different GUIDs. Within one clone,
                    // WallTex and YaoXianTex share the same new GUID.
                    YaoXianDto newYaoXianDto = roomGroupYaoXianDtoDefault.yaoXianDto.Clone();
                    #region 重新生成guid
                    string yaoXianDtoGUID = System.Guid.NewGuid().ToString();
                    newYaoXianDto.GUID = yaoXianDtoGUID;
                    string YaoXianTexGUID = System.Guid.NewGuid().ToString();
                    newYaoXianDto.WallTex.GUID = YaoXianTexGUID;
                    newYaoXianDto.YaoXianTex.GUID = YaoXianTexGUID;
                    #endregion

                    newYaoXianDto.WallGUID = roomWallDto.gUID;
                    newYaoXianDto.WallMeshName = "a";
                    roomWallDto.YaoXianList.Add(newYaoXianDto);
                }
                // TiJiaoXian and DingXian are stored on the wall side as a product ID plus a
                // height, both copied from the default entry.
                if (roomGroupTiJiaoXianDtoDefault != null)
                {
                    roomWallDto.WallMeshATiJiaoXianID = roomGroupTiJiaoXianDtoDefault.WallMeshTiJiaoXianID;
                    roomWallDto.WallMeshATiJiaoXianHeight = roomGroupTiJiaoXianDtoDefault.WallMeshTiJiaoXianHeight;
                }
                if (roomGroupDingXianDtoDefault != null)
                {
                    roomWallDto.WallMeshADingXianID = roomGroupDingXianDtoDefault.WallMeshDingXianID;
                    roomWallDto.WallMeshADingXianHeight = roomGroupDingXianDtoDefault.WallMeshDingXianHeight;
                }

            }
            // Side B repeats the side A steps with the B fields and the custom images whose mesh
            // name contains b. A wall whose two sides both face this room receives both updates.
            if (roomDtoB != null && roomDtoB.gUID.Length > 5 && roomDtoB.gUID == roomDto.gUID)
            {
                if (roomGroupWallDtoDefault != null)
                {
                    roomWallDto.WallMeshBTex = roomGroupWallDtoDefault.wallTex;
                    roomWallDto.WallmeshBTextureID = roomGroupWallDtoDefault.wallTex.ProductID;
                }
                foreach (HouseUsedCustomImage customImage in ShareMethods.currentProgramData.HouseUsedCustomImage)
                {
                    if (customImage.State == 1)
                    {
                        continue;
                    }
                    if (customImage.WallGUID == item && customImage.WallMeshName.ToLower().Contains("b"))
                    {
                        customImage.State = 1;
                        GameObject subObj = ShareMethods.GetSubGameObjectBySubName(GlobalObject.furniturePanel, customImage.gUID);
                        if (subObj != null)
                        {
                            Destroy(subObj);
                        }
                    }
                }
                if (roomGroupYaoXianDtoDefault != null)
                {
                    YaoXianDto newYaoXianDto = roomGroupYaoXianDtoDefault.yaoXianDto.Clone();
                    #region 重新生成guid
                    string yaoXianDtoGUID = System.Guid.NewGuid().ToString();
                    newYaoXianDto.GUID = yaoXianDtoGUID;
                    string YaoXianTexGUID = System.Guid.NewGuid().ToString();
                    newYaoXianDto.WallTex.GUID = YaoXianTexGUID;
                    newYaoXianDto.YaoXianTex.GUID = YaoXianTexGUID;
                    #endregion

                    newYaoXianDto.WallGUID = roomWallDto.gUID;
                    newYaoXianDto.WallMeshName = "b";
                    roomWallDto.YaoXianList.Add(newYaoXianDto);
                }
                if (roomGroupTiJiaoXianDtoDefault != null)
                {
                    roomWallDto.WallMeshBTiJiaoXianID = roomGroupTiJiaoXianDtoDefault.WallMeshTiJiaoXianID;
                    roomWallDto.WallMeshBTiJiaoXianHeight = roomGroupTiJiaoXianDtoDefault.WallMeshTiJiaoXianHeight;
                }
                if (roomGroupDingXianDtoDefault != null)
                {
                    roomWallDto.WallMeshBDingXianID = roomGroupDingXianDtoDefault.WallMeshDingXianID;
                    roomWallDto.WallMeshBDingXianHeight = roomGroupDingXianDtoDefault.WallMeshDingXianHeight;
                }
            }
        }
        // The payload's BoDaXian records are attached to the room as they are. They follow the
        // ones ClearChooseRoomAllProduct marked deleted, which stay in the list.
        foreach (RoomGroupBoDaXianDto item in roomGroupDto.RoomGroupBoDaXianDtoList)
        {
            item.boDaXian.RoomGUID = roomDto.gUID;
            roomDto.BoDaXianList.Add(item.boDaXian);
        }
        // Adds the room's product counts back; this is the counterpart of the false call made at
        // the start of the clear.
        ShareMethods.shareMethods.createOrRemoveProductNumByRoom(roomDto, true);
        ShareMethods.shareMethods.AddLogStrMessage("LoadQuickCopy three");
        // In 3D mode the 3D load runs as a coroutine that skips 3D-only categories and sets
        // isBeginLoadSuDa when done, while the 2D load runs immediately in the same frame. In 2D
        // mode the other rooms are first covered with occlusion planes.
        if (ShareMethods.is3D)
        {
            StartCoroutine(Load3DQuickCopyShowRoom(false,true));
           
            Load2DQuickCopyShowRoom(true);
        }
        else
        {
            CreateOcclusionCullingRoom(roomDto);
            Load2DQuickCopyShowRoom(true);
        }
       
        // Runs before the 3D coroutine has finished, since the coroutine was only started above.
        ShareMethods.shareMethods.writeCurHouseLayoutData();
        ShareMethods.shareMethods.AddLogStrMessage("LoadQuickCopy end");
    }
    /// <summary>
    /// 清除当前选择得房间所有产品
    /// </summary>
    public void ClearChooseRoomAllProduct(RoomDto room)
    {
        // A null room is ignored. Otherwise every step below works on that room's data and scene
        // objects.
        if (room == null)
        {
            return;
        }
        // Product counts are removed while the room's product list still holds the old GUIDs;
        // LoadQuickCopy adds them back after merging.
        ShareMethods.shareMethods.createOrRemoveProductNumByRoom(room, false);
        ShareMethods.shareMethods.AddLogStrMessage("ClearChooseRoomAllProduct start");
        #region 清除地板背景
        // The room's ceiling and floor fall back to empty texture records and IDs. The 2D floor
        // releases its texture, takes the default material and is refreshed at the default UV
        // scale.
        room.CeilingTex = new MyTextureDto();
        room.FloorTex = new MyTextureDto();
        room.ceilingTextureID = null;
        room.floorTextureID = null;
        GameObject floor2D = ShareMethods.GetFloorGObj(room.gUID);
        floor2D.GetComponent<Renderer>().material.mainTexture = null;
        floor2D.GetComponent<Renderer>().material = GlobalObject.defWallMat;
        ShareMethods.Refresh2DFloorMesh(floor2D, ShareMethods.defFloorUVScale, ShareMethods.defFloorUVScale);

        GameObject floorObj = null;
        GameObject ceilObj = null;
        ShareMethods.GetRoom3DCeilAnd3DFloorByRoomGUID(room.gUID, out ceilObj, out floorObj);
        // The 3D floor, when one exists, gets the same reset as the 2D floor.
        if (floorObj != null)
        {
            floorObj.GetComponent<Renderer>().material.mainTexture = null;
            floorObj.GetComponent<Renderer>().material = GlobalObject.defWallMat;
            ShareMethods.Refresh3DFloorMesh(floorObj, ShareMethods.defFloorUVScale, ShareMethods.defFloorUVScale, true);
        }
        #endregion
        #region 删除波打线
        // Each BoDaXian's 3D and 2D objects are destroyed after their textures are released. The
        // record is marked deleted but not removed, so it stays in BoDaXianList and in any later
        // JSON snapshot.
        foreach (BoDaXianDto item in room.BoDaXianList)
        {
            List<GameObject> boDaXianObjs = DownloadAndCreateAssect.downloadAndCreateAssect.getBoDaXianGroupObjs(item, false);
            for (int i = 0; i < boDaXianObjs.Count; i++)
            {
                if (boDaXianObjs[i] == null)
                {
                    continue;
                }
                if (boDaXianObjs[i].GetComponent<Renderer>() != null)
                {
                    boDaXianObjs[i].GetComponent<Renderer>().material.mainTexture = null;
                }
               
                Destroy(boDaXianObjs[i]);
            }
            List<GameObject> boDaXianObjs2D = DownloadAndCreateAssect.downloadAndCreateAssect.getBoDaXianGroupObjs2D(item, false);
            for (int i = 0; i < boDaXianObjs2D.Count; i++)
            {
                if (boDaXianObjs2D[i] == null)
                {
                    continue;
                }
                if (boDaXianObjs2D[i].GetComponent<Renderer>() != null)
                {
                    boDaXianObjs2D[i].GetComponent<Renderer>().material.mainTexture = null;
                }
               

                Destroy(boDaXianObjs2D[i]);
            }
            item.DeleteStatus = 1;
        }
        #endregion
        #region 清楚产品
       
        // Products listed on the room are soft-deleted: their scene objects are destroyed and
        // their records kept with DeleteStatus 1. A GUID with no record still has its objects
        // removed.
        foreach (string item in room.RoomProductDtoGUIDList)
        {
            RoomProductDto pro = ShareMethods.GetProductDataByGUID(item);
            GameObject pro2D = ShareMethods.GetProductGObj(item);
            GameObject pro3D = ShareMethods.GetProduct3DGObj(item);
            if (pro2D != null)
            {
                if(pro2D.GetComponent<UITexture>()!=null)
                {
                    pro2D.GetComponent<UITexture>().mainTexture = null;
                }
               
                // DestroyImmediate removes the 2D object within this frame, unlike Destroy, which
                // waits until the end of the frame.
                DestroyImmediate(pro2D);
            }
            if (pro3D != null)
            {
                // Before destruction, textures are released on the children of the first child,
                // except those whose name contains xnt in any case.
                if(pro3D.transform.childCount>0)
                {
                    for (int i = 0; i < pro3D.transform.GetChild(0).childCount; i++)
                    {
                        GameObject child=pro3D.transform.GetChild(0).GetChild(i).gameObject;
                        if (child.name.ToLower().Contains("xnt"))
                        {
                            continue;
                        }
                        if (child.GetComponent<Renderer>() != null)
                        {
                            child.GetComponent<Renderer>().material.mainTexture = null;
                        }
                    }
                }
                
                Destroy(pro3D);
            }
            if (pro != null)
            {
                pro.DeleteStatus = 1;
            }
        }
        #endregion
        ShareMethods.shareMethods.AddLogStrMessage("ClearChooseRoomAllProduct one");
        #region 清除之前生成加载box
        // Every group recorded for this room, including ones already deleted, is marked deleted
        // along with its subgroups and every product inside them. Product GUIDs with no record are
        // skipped.
        foreach (HouseGroupProduct item in ShareMethods.currentProgramData.groupProductList)
        {
            if (item.RoomDtoGUID != room.gUID)
            {
                continue;
            }
            item.DeleteStatus = 1;
            List<HouseGroupProduct> childGroups = ShareMethods.shareMethods.GetGroupSubGroups(item);
            foreach (HouseGroupProduct itemchildGroup in childGroups)
            {
                if (itemchildGroup != null)
                {
                    itemchildGroup.DeleteStatus = 1;
                }
            }
            List<string> childInGroup = ShareMethods.shareMethods.GetGroupAllSubProduct(item);
            for (int i = 0; i < childInGroup.Count; i++)
            {
                RoomProductDto pro = ShareMethods.GetProductDataByGUID(childInGroup[i]);
                if (pro == null)
                {
                    continue;
                }
                GameObject pro2D = ShareMethods.GetProductGObj(childInGroup[i]);
                GameObject pro3D = ShareMethods.GetProduct3DGObj(childInGroup[i]);
                if (pro2D != null)
                {
                    Destroy(pro2D);
                }
                if (pro3D != null)
                {
                    Destroy(pro3D);
                }
                if (pro != null)
                {
                    pro.DeleteStatus = 1;
                    // For a category 3175 product whose BeddingGUID is longer than five
                    // characters, the linked product's BeddingGUID is cleared, so it no longer
                    // points at the product just deleted.
                    if (pro.categoryID == 3175 && pro.BeddingGUID != null && pro.BeddingGUID.Length > 5)
                    {
                        RoomProductDto beddProDto = ShareMethods.GetProductDataByGUID(pro.BeddingGUID);
                        if (beddProDto != null)
                        {
                            beddProDto.BeddingGUID = null;
                        }
                    }
                }
            }
            #region 删除组
            GameObject group = ShareMethods.shareMethods.getGroupNodeObjIn2D(item.GUID);
            if (group != null)
            {
                Destroy(group);
            }
            if (ShareMethods.shareMethods.getGroupNodeObjIn3D(item.GUID) != null)
            {
                GameObject group3D = ShareMethods.shareMethods.getGroupNodeObjIn3D(item.GUID);
                DrawWallSizeInfo.current.setCurrentXNTNull();
                if (group3D != null)
                {
                    Destroy(group3D);
                }
            }
            #endregion
        }
        #endregion
        ShareMethods.shareMethods.AddLogStrMessage("ClearChooseRoomAllProduct two");
        #region 墙面和腰线等处理
        // Each wall side facing this room is reset. Its texture and TiJiaoXian/DingXian data are
        // emptied and its live YaoXian are removed through deleteYaoXian. When its 2D mesh exists,
        // the mesh takes the default material with the UnityCore/maopiqiang resource texture and
        // is refreshed to the room height.
        foreach (string item in room.WallGUIDList)
        {
            RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(item);
            RoomDto wallRoom = ShareMethods.GetRoomDtoDataByGUID(wallDto.RoomDtoGuid);
            RoomDto roomWallA = null;
            RoomDto roomWallB = null;
            ShareMethods.Get2DWallMeshInRoom(wallDto, out roomWallA, out roomWallB);
            GameObject wall2D = ShareMethods.getWallObjectByGUID(item);
            GameObject wallMeshA = ShareMethods.GetSubGameObjectBySubName(wall2D, "WallMesh_A");
            GameObject wallMeshB = ShareMethods.GetSubGameObjectBySubName(wall2D, "WallMesh_B");
            if (roomWallA != null && roomWallA.gUID.Length > 5 && roomWallA.gUID == room.gUID)
            {
                wallDto.WallMeshATex = new MyTextureDto();
                wallDto.WallmeshATextureID = string.Empty;
                wallDto.WallMeshATiJiaoXianID = string.Empty;
                wallDto.WallMeshATiJiaoXianHeight = 0;
                wallDto.WallMeshADingXianID = string.Empty;
                wallDto.WallMeshADingXianHeight = 0;
                foreach (YaoXianDto yaoXian in wallDto.YaoXianList)
                {
                    if (yaoXian.DeleteStatus == 1)
                    {
                        continue;
                    }
                    if (yaoXian.WallMeshName.Contains("a"))
                    {
                        DownloadAndCreateAssect.downloadAndCreateAssect.deleteYaoXian(yaoXian);
                    }
                }
                if (wallMeshA != null)
                {
                    wallMeshA.GetComponent<Renderer>().material.mainTexture = null;
                    wallMeshA.GetComponent<Renderer>().material = GlobalObject.defWallMat;
                    wallMeshA.GetComponent<Renderer>().material.mainTexture = Resources.Load("UnityCore/maopiqiang") as Texture;
                    ShareMethods.Refresh3DWallMesh(wallMeshA, wallMeshA.GetComponent<Renderer>().material.mainTexture, ShareMethods.returnRoomHeight(wallRoom), true, null);
                    GameObject tiJiaoXianObj = null;
                    GameObject dingXianObj = null;
                    // DeleteTiJiaoXianAndDingXian takes no object, so curTiJiaoXianAndDingXian is
                    // set to each found object right before the call that removes it.
                    ShareMethods.GetWallTiJiaoXianAndDingXian(wallDto.gUID, "a", out tiJiaoXianObj, out dingXianObj);
                    if (tiJiaoXianObj != null)
                    {
                        CHouse3D.cHouse3D.curTiJiaoXianAndDingXian = tiJiaoXianObj;
                        CHouse3D.cHouse3D.DeleteTiJiaoXianAndDingXian(false);
                    }
                    if (dingXianObj != null)
                    {
                        CHouse3D.cHouse3D.curTiJiaoXianAndDingXian = dingXianObj;
                        CHouse3D.cHouse3D.DeleteTiJiaoXianAndDingXian(false);
                    }

                }
            }
            // Side B repeats the side A reset with the B fields, YaoXian whose mesh name contains
            // b, and the b objects.
            if (roomWallB != null && roomWallB.gUID.Length > 5 && roomWallB.gUID == room.gUID)
            {
                wallDto.WallMeshBTex = new MyTextureDto();
                wallDto.WallmeshBTextureID = string.Empty;
                wallDto.WallMeshBTiJiaoXianID = string.Empty;
                wallDto.WallMeshBTiJiaoXianHeight = 0;
                wallDto.WallMeshBDingXianID = string.Empty;
                wallDto.WallMeshBDingXianHeight = 0;
                foreach (YaoXianDto yaoXian in wallDto.YaoXianList)
                {
                    if (yaoXian.DeleteStatus == 1)
                    {
                        continue;
                    }
                    if (yaoXian.WallMeshName.Contains("b"))
                    {
                        DownloadAndCreateAssect.downloadAndCreateAssect.deleteYaoXian(yaoXian);
                    }
                }
                if (wallMeshB != null)
                {
                    wallMeshB.GetComponent<Renderer>().material.mainTexture = null;
                    wallMeshB.GetComponent<Renderer>().material = GlobalObject.defWallMat;
                    wallMeshB.GetComponent<Renderer>().material.mainTexture = Resources.Load("UnityCore/maopiqiang") as Texture;
                    ShareMethods.Refresh3DWallMesh(wallMeshB, wallMeshB.GetComponent<Renderer>().material.mainTexture, ShareMethods.returnRoomHeight(wallRoom), true, null);

                    GameObject tiJiaoXianObj = null;
                    GameObject dingXianObj = null;
                    ShareMethods.GetWallTiJiaoXianAndDingXian(wallDto.gUID, "b", out tiJiaoXianObj, out dingXianObj);
                    if (tiJiaoXianObj != null)
                    {
                        CHouse3D.cHouse3D.curTiJiaoXianAndDingXian = tiJiaoXianObj;
                        CHouse3D.cHouse3D.DeleteTiJiaoXianAndDingXian(false);
                    }
                    if (dingXianObj != null)
                    {
                        CHouse3D.cHouse3D.curTiJiaoXianAndDingXian = dingXianObj;
                        CHouse3D.cHouse3D.DeleteTiJiaoXianAndDingXian(false);
                    }
                }
            }
        }
        #endregion
        //除去其他多余预制
        ShareMethods.shareMethods.clearAll2DDontUsedPro();
        // Called after everything above has been destroyed or queued for destruction, so the
        // ShareMethods cleanup sees the room already emptied.
        ShareMethods.shareMethods.clearAll3DDontUsedPro();
        ShareMethods.shareMethods.AddLogStrMessage("ClearChooseRoomAllProduct end");
    }
    /// <summary>
    /// 创建遮挡面
    /// </summary>
    /// <param name="room"></param>
    public void CreateOcclusionCullingRoom(RoomDto room)
    {
        ShareMethods.shareMethods.AddLogStrMessage("CreateOcclusionCullingRoom start");
        // A single RoomOcclusionCulling container under houseAnchor is reused across calls and
        // created at the anchor's origin with unit scale when missing.
        // QuickCopyShowroomChangeComplete destroys it in 2D mode, and RestoreRoomClearFrontProduct
        // destroys it in both modes.
        GameObject roomOcclusionCulling = ShareMethods.GetSubGameObjectBySubName(GlobalObject.houseAnchor, "RoomOcclusionCulling");
        if (roomOcclusionCulling == null)
        {
            roomOcclusionCulling = new GameObject();
            roomOcclusionCulling.transform.parent = GlobalObject.houseAnchor.transform;
            roomOcclusionCulling.transform.localScale = new Vector3(1f, 1f, 1f);
            roomOcclusionCulling.transform.localPosition = new Vector3(0, 0, 0);
            roomOcclusionCulling.name = "RoomOcclusionCulling";
        }
        // Every live room except the target gets a copy of its 2D floor. The copy has its children
        // hidden, its tag reset, its texture removed, a half-transparent black Transparent/Diffuse
        // material and a local z of -45 in the container. Calling the method again adds another
        // set of copies.
        foreach (RoomDto item in ShareMethods.currentProgramData.RoomList)
        {
            if (item.DeleteStatus == 1)
            {
                continue;
            }
            if (item.gUID == room.gUID)
            {
                continue;
            }
            GameObject floorObj2D = ShareMethods.GetFloorGObj(item.gUID);
            if (floorObj2D != null)
            {
                GameObject culling = Instantiate(floorObj2D);
                if (culling != null)
                {
                    culling.name += "-Culling";
                    culling.transform.parent = roomOcclusionCulling.transform;
                    for (int i = 0; i < culling.transform.childCount; i++)
                    {
                        GameObject child = culling.transform.GetChild(i).gameObject;
                        child.SetActive(false);
                    }
                    culling.transform.localScale = new Vector3(1f, 1f, 1f);
                    culling.tag = "Untagged";
                    culling.GetComponent<Renderer>().material.mainTexture = null;
                    culling.transform.localPosition = new Vector3(0, 0, -45);
                    culling.GetComponent<Renderer>().material.shader = Shader.Find("Transparent/Diffuse");
                    culling.GetComponent<Renderer>().material.color = new Color(0f, 0f, 0f, 0.5f);
                }
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("CreateOcclusionCullingRoom end");
    }
    #region 加载快速复制 2D
    /// <summary>
    /// Creates 2D loading boxes for live products of the target room that have no 2D object yet, so
    /// a repeated call adds no duplicate boxes. With isSuccess true in 2D mode it finally sets
    /// isBeginLoadSuDa; in 3D mode that flag is left to Load3DQuickCopyShowRoom.
    /// </summary>
    public void Load2DQuickCopyShowRoom(bool isSuccess)
    {
        ShareMethods.shareMethods.AddLogStrMessage("Load2DQuickCopyShowRoom start");
        DrawRoomScript.drawRoomScript.setGroupLevel2D(false);
        if (ShareMethods.currentProgramData.RoomProductDtoList.Count > 0)
        {
            foreach (RoomProductDto item in ShareMethods.currentProgramData.RoomProductDtoList)
            {
                if (item == null)
                {
                    continue;
                }
                // Products with no room GUID pass this filter. The test is a substring match
                // against rayRoom, so a product counts as in the room when its room GUID appears
                // inside rayRoom.
                if (item.RoomDtoGuid != null && !rayRoom.Contains(item.RoomDtoGuid))
                {
                    continue;
                }
                
                if (item.DeleteStatus == 1)
                {
                    continue;
                }
                // A wallGUID longer than five characters that contains Floor or Ceil is cleared,
                // which detaches the product from that surface.
                if (item.wallGUID != null && item.wallGUID.Length > 5)
                {
                    if (item.wallGUID.Contains("Floor") || item.wallGUID.Contains("Ceil"))
                    {
                        item.wallGUID = string.Empty;
                    }
                }
                GameObject pro = ShareMethods.GetProductGObj(item.gUID);
                if (pro != null)
                {
                    continue;
                }

                // The button image is requested for every product found in the catalog; 3D-only
                // categories stop there and get no 2D box.
                Products pr = CSencesController.Instance.fnGetProducts(item.productID);
                if (pr != null)
                {
                     DownloadManage.downloadManage.downloadButtonImageUrl(pr.ButtonImageUrl, pr);
                    if (!ShareMethods.shareMethods.isOnlyCreateIn3D(item.categoryID))
                    {
                        DownloadAndCreateAssect.downloadAndCreateAssect.CreateProLoadingBoxIn2D(item, pr, false);
                    }
                }
                // Each product is registered in CHouse2D with the room named by its own
                // RoomDtoGuid, when that room exists.
                if (item.RoomDtoGuid != null && item.RoomDtoGuid != string.Empty)
                {
                    RoomDto curRoom=ShareMethods.GetRoomDtoDataByGUID(item.RoomDtoGuid);
                    if (curRoom != null)
                    {
                        CHouse2D.cHouse2D.SetProductInRoomByGUID(item.gUID, curRoom.gUID);
                    }
                }
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("Load2DQuickCopyShowRoom one");
        if (isSuccess && !ShareMethods.is3D)
        {
            ShareMethods.shareMethods.isBeginLoadSuDa = true;
        }
        ShareMethods.shareMethods.AddLogStrMessage("Load2DQuickCopyShowRoom end");
    }
    /// <summary>
    /// 首次选择当前组内产品(优先选择第一级组)
    /// </summary>
    public void CurrentChoose2DProduct()
    {
        // Picks the first GUID in the top group's comma list that has a 2D object; for p1,p2 with
        // no object for p1, p2 is chosen. Without a product list, it scans the live groups of the
        // target room and tries the first product of each until one resolves. weldefenGObj and
        // currentChooseProduct receive the same object.
        if(groupMaxDto.Products!=null&&groupMaxDto.Products.Length>0)
        {
            string[] proArray=groupMaxDto.Products.Split(',');
            foreach (string item in proArray)
            {
                GameObject pro2D = ShareMethods.GetProductGObj(item);
                if (pro2D != null)
                {
                    DrawRoomScript.drawRoomScript.weldefenGObj = pro2D;
                    DrawRoomScript.drawRoomScript.currentChooseProduct = pro2D;
                    break;
                }
            }
        }
        else
        {
            RoomDto rayRoomDto = ShareMethods.GetRoomDtoDataByGUID(rayRoom);
            foreach (HouseGroupProduct g in ShareMethods.currentProgramData.groupProductList)
            {
                if (g.DeleteStatus == 1)
                {
                    continue;
                }
                if (g.RoomDtoGUID == rayRoomDto.gUID)
                {
                    string[] proArray = g.Products.Split(',');
                    if (proArray.Length > 0)
                    {
                        DrawRoomScript.drawRoomScript.weldefenGObj = ShareMethods.GetProductGObj(proArray[0]);
                        DrawRoomScript.drawRoomScript.currentChooseProduct = ShareMethods.GetProductGObj(proArray[0]);
                        if (DrawRoomScript.drawRoomScript.currentChooseProduct != null)
                        {
                            break;
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Makes the same choice as CurrentChoose2DProduct but with 3D objects, and sets only
    /// CHouse3D's currentChooseProduct.
    /// </summary>
    public void CurrentChoose3DProduct()
    {
        if (groupMaxDto.Products != null && groupMaxDto.Products.Length > 0)
        {
            string[] proArray = groupMaxDto.Products.Split(',');
            foreach (string item in proArray)
            {
                GameObject pro3D = ShareMethods.GetProduct3DGObj(item);
                if (pro3D != null)
                {
                    CHouse3D.cHouse3D.currentChooseProduct = pro3D;
                    break;
                }
            }
        }
        else
        {
            RoomDto rayRoomDto = ShareMethods.GetRoomDtoDataByGUID(rayRoom);
            foreach (HouseGroupProduct g in ShareMethods.currentProgramData.groupProductList)
            {
                if (g.DeleteStatus == 1)
                {
                    continue;
                }
                if (g.RoomDtoGUID == rayRoomDto.gUID)
                {
                    string[] proArray = g.Products.Split(',');
                    if (proArray.Length > 0)
                    {
                        CHouse3D.cHouse3D.currentChooseProduct = ShareMethods.GetProduct3DGObj(proArray[0]);
                        if (CHouse3D.cHouse3D.currentChooseProduct != null)
                        {
                            break;
                        }
                    }
                }
            }
        }
    }
    #endregion
    #region 加载快速复制 3D
    /// <summary>
    /// Loads the target room's products in 3D. isCreateOther false skips 3D-only categories and
    /// true includes them; beginLoadSuDa decides whether isBeginLoadSuDa is set once every product
    /// has been placed or queued.
    /// </summary>
    public IEnumerator Load3DQuickCopyShowRoom(bool isCreateOther, bool beginLoadSuDa)
    {
        ShareMethods.shareMethods.AddLogStrMessage("Load3DQuickCopyShowRoom start");
        RoomDto currentRoom=ShareMethods.GetRoomDtoDataByGUID(rayRoom);
        // Every group whose RoomDtoGUID contains the target room GUID adds its product GUIDs to
        // the room list without duplicates. Each of those products is moved to the room, so
        // products reached only through a group are still loaded below.
        foreach (HouseGroupProduct g in ShareMethods.currentProgramData.groupProductList)
        {
            if (g == null)
            {
                continue;
            }
            if (g.RoomDtoGUID.Contains(currentRoom.gUID))
            {
                if (g.Products != null && g.Products.Split(',').Length > 0)
                {
                    string[] proStrs = g.Products.Split(',');
                    foreach (string productGUID in proStrs)
                    {
                        if (!currentRoom.RoomProductDtoGUIDList.Contains(productGUID))
                        {
                            currentRoom.RoomProductDtoGUIDList.Add(productGUID);
                        }
                        RoomProductDto roomProDto = ShareMethods.GetProductDataByGUID(productGUID);
                        if (roomProDto != null)
                        {
                            roomProDto.RoomDtoGuid = currentRoom.gUID;
                        }
                    }
                }
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("Load3DQuickCopyShowRoom one");
        // Waits until the 3D group levels are set before any product is placed under a group node.
        yield return StartCoroutine(DrawRoomScript.drawRoomScript.setGroupLevel3D(false));
        //加载当前房间产品
        ShareMethods.shareMethods.AddLogStrMessage("Load3DQuickCopyShowRoom two");
        foreach (RoomProductDto item in ShareMethods.currentProgramData.RoomProductDtoList)
        {
            if (item.DeleteStatus == 1)
            {
                continue;
            }
            bool isOnlyCreateIn3DBool = false;
            if (!isCreateOther)
            {
                isOnlyCreateIn3DBool = ShareMethods.shareMethods.isOnlyCreateIn3D(item.categoryID);
            }
            if (isOnlyCreateIn3DBool)
            {
                continue;
            }
            // Room membership here is a substring test on the product's RoomDtoGuid.
            if (item.RoomDtoGuid!=null&&item.RoomDtoGuid.Contains(currentRoom.gUID))
            {
                // An existing 3D object is only re-parented under its group's 3D node, which is
                // created on demand, and placed from its 2D data. Coordinate x_y maps to local x
                // and z, and marginFloor to y, each divided by ShareMethods.exceptNum: 300_150
                // with marginFloor 80 gives (300, 80, 150) divided by exceptNum. Objects in no
                // group stay where they are.
                if (ShareMethods.GetProduct3DGObj(item.gUID) != null)
                {
                    GameObject pro3DObj = ShareMethods.GetProduct3DGObj(item.gUID);
                    HouseGroupProduct group=null;
                    HouseGroupProduct level1Group = null;
                    ShareMethods.shareMethods.GetProductInGroupAndLevel1Group(item.gUID, out group, out level1Group);
                    if (group != null)
                    {
                        if(ShareMethods.shareMethods.getGroupNodeObjIn3D(group.GUID) == null)
                        {
                            ShareMethods.shareMethods.addGroupParentNodeIn3D(group);
                        }
                        GameObject groupGameobj = ShareMethods.shareMethods.getGroupNodeObjIn3D(group.GUID);
                        pro3DObj.transform.parent = groupGameobj.transform;
                        string[] coordinateStr = item.coordinate.Split('_');
                        pro3DObj.transform.localPosition = new Vector3(float.Parse(coordinateStr[0])/ ShareMethods.exceptNum, (float)item.marginFloor /ShareMethods.exceptNum, float.Parse(coordinateStr[1]) / ShareMethods.exceptNum);
                    }
                }
                else
                {
                    // A product with no 3D object gets a 3D loading box. First, when the saved
                    // ModelID differs, the catalog product's first model is replaced by that model
                    // with only the saved makeup. When the model matches, its makeup list is reset
                    // to the saved MakeupID unless that ID parses to 0.
                    Products pr = null;
                    pr = CSencesController.Instance.fnGetProducts(item.productID);
                    if (pr.ModelList.Count > 0)
                    {
                        if (pr.ModelList[0].ID != item.ModelID)
                        {
                            ProductModels pm = CSencesController.Instance.fnGetProductModels(item.ModelID);
                            pm.ModelMakeUPList = new List<ProductModelTextures>();
                            pm.ModelMakeUPList.Add(CSencesController.Instance.fnGetProductModelTextures(item.MakeupID));
                            pr.ModelList[0] = pm;
                        }
                        else if (pr.ModelList[0].ModelMakeUPList.Count > 0 && pr.ModelList[0].ModelMakeUPList[0].ID != item.MakeupID && int.Parse(item.MakeupID) != 0)
                        {
                            pr.ModelList[0].ModelMakeUPList.Clear();
                            pr.ModelList[0].ModelMakeUPList.Add(CSencesController.Instance.fnGetProductModelTextures(item.MakeupID));
                        }
                    }
                    // Products of the defaultShiPinID sort are queued once per GUID in
                    // willDownloadedShiPin; LoadQuickCopyOtherObject3D later walks these entries
                    // to set heights.
                    if (pr.proSort == ProduceSortList.defaultShiPinID&&!ShareMethods.shareMethods.willDownloadedShiPin.ContainsKey(item.gUID))
                    {
                        ShareMethods.shareMethods.willDownloadedShiPin.Add(item.gUID,pr);
                    }
                    DownloadAndCreateAssect.downloadAndCreateAssect.CreateProLoadingBoxIn3D(item, pr);
                }
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("Load3DQuickCopyShowRoom three");
        #region 选择的产品
        // Selection follows CurrentChoose3DProduct, except that groups with an empty product list
        // are skipped instead of split.
        if (groupMaxDto.Products != null && groupMaxDto.Products.Length > 0)
        {
            string[] proArray = groupMaxDto.Products.Split(',');
            foreach (string item in proArray)
            {
                GameObject pro3D = ShareMethods.GetProduct3DGObj(item);
                if (pro3D != null)
                {
                    CHouse3D.cHouse3D.currentChooseProduct = pro3D;
                    break;
                }
            }
        }
        else
        {
            RoomDto rayRoomDto = ShareMethods.GetRoomDtoDataByGUID(rayRoom);
            foreach (HouseGroupProduct g in ShareMethods.currentProgramData.groupProductList)
            {
                if (g.DeleteStatus == 1)
                {
                    continue;
                }
                if (g.RoomDtoGUID == rayRoomDto.gUID)
                {
                    if (g.Products == null || g.Products.Length == 0)
                    {
                        continue;
                    }
                    string[] proArray = g.Products.Split(',');
                    if (proArray.Length > 0)
                    {
                        GameObject pro3D = ShareMethods.GetProduct3DGObj(proArray[0]);
                        if (pro3D != null)
                        {
                            CHouse3D.cHouse3D.currentChooseProduct = pro3D;
                            break;
                        }
                    }
                }
            }
        }
        #endregion
        // Set last, after every product has a 3D object or a loading box, and only when the caller
        // asks for it.
        if (beginLoadSuDa)
        {
            //最后开始加载速搭
            ShareMethods.shareMethods.isBeginLoadSuDa = true;
        }
        ShareMethods.shareMethods.AddLogStrMessage("Load3DQuickCopyShowRoom end");
    }
    #endregion
    /// <summary>
    /// 快速新开间切换模式完成(二中模式下调用此方法)
    /// </summary>
    public void QuickCopyShowroomChangeComplete()
    {
        // Completes a paste once: it returns unless LoadQuickCopy set isFastLoad, and it clears
        // the flag straight away.
        if (!isFastLoad)
        {
            return;
        }
        CUserInterface.fnSetLoading("1");
        ShareMethods.shareMethods.AddLogStrMessage("QuickCopyShowroomChangeComplete start");
        GlobalObject.littleMapTextureObj.SetActive(true);
        isFastLoad = false;
        RoomDto room = ShareMethods.GetRoomDtoDataByGUID(rayRoom);
        // The payload's group-relative product positions and BoDaXian points are converted through
        // this 2D node of the top group.
        GameObject group2D = ShareMethods.shareMethods.getGroupNodeObjIn2D(groupMaxDto.GUID);
        // Both lists hold catalog productIDs rather than record GUIDs, so a product that appears
        // twice in the payload is listed twice.
        List<string> LittleProductsGUID = new List<string>();//轻量化和球需要去选择放置可摆放产品ID集合
        List<string> NoLoadProductsGUID = new List<string>();//当前房间摆放不下进行删除产品ID集合
        // Products not limited to 3D are reported as loaded as they stand. 3D-only ones are
        // positioned here from the RoomGroupProductDto with the same GUID, which still matches
        // because ChangeCurDataGroupAroundGUID renamed both. A 3D-only product with no such entry,
        // or with no 2D group node, ends up in neither list.
        foreach (RoomProductDto item in roomGroupDto.groupProList)
        {
            if (ShareMethods.shareMethods.isOnlyCreateIn3D(item.categoryID))
            {
                RoomGroupProductDto roomGroupProductDto=null;
                foreach (RoomGroupProductDto groupProduct in roomGroupDto.RoomGroupProductDtoList)
                {
                    if (groupProduct.GUID==item.gUID)
                    {
                        roomGroupProductDto = groupProduct;
                        break;
                    }
                }
                if (roomGroupProductDto != null&&group2D!=null)
                {
                    ShareMethods.shareMethods.AddLogStrMessage("QuickCopyShowroomChangeComplete 11111");
                    // The stored x,y are local to the group node: they go to world space and then
                    // into houseAnchor space, and the group's z rotation is added to the angle. A
                    // product at angle 30 in a group turned 90 degrees ends at 120.
                    Vector3 worldPoint = group2D.transform.TransformPoint(new Vector3((float)roomGroupProductDto.x, (float)roomGroupProductDto.y, 0));
                    Vector3 localPoint = GlobalObject.houseAnchor.transform.InverseTransformPoint(worldPoint);
                    item.coordinate = localPoint.x + "_" + localPoint.y;
                    item.angle += group2D.transform.localEulerAngles.z;
                    // realSize is read as w_d and divided by furnitureScale to give the footprint,
                    // whose four corners are computed around the converted point at the product's
                    // angle. The midpoints of corners 0–1 and 2–3, together with a point derived
                    // from them with distance 10000, define the probe segment tested against the
                    // walls.
                    string[] productXYStr = item.realSize.Split('_');
                    float prX = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(productXYStr[0]);
                    float prY = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(productXYStr[1]);
                    List<Vector2> vertices = DrawRoomScript.drawRoomScript.shareMathD.RotateAngleSolveFourVertex(prX / ShareMethods.furnitureScale, prY / ShareMethods.furnitureScale, new Vector2(localPoint.x, localPoint.y), Mathf.Deg2Rad * (float)item.angle);
                    Vector2 recedingPoint = (vertices[0] + vertices[1]) / 2f;
                    Vector2 recedingPoint1 = (vertices[2] + vertices[3]) / 2f;
                    Vector2 recedingPoint3D = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPointTo2D(recedingPoint, recedingPoint1, 10000);
                    bool isCan = false;
                    Products pro = CSencesController.Instance.fnGetProducts(item.productID);
                    // Products of these sorts skip wall placement and are reported as loaded at
                    // the converted position.
                    if(pro.proSort==ProduceSortList.defaultTianHuaBanID || pro.proSort == ProduceSortList.defaultXiDingDengID || pro.proSort == ProduceSortList.defaultDiaoDengID || pro.proSort == ProduceSortList.defaultDiaoDing || pro.proSort == ProduceSortList.defaultZhengQiang || pro.proSort == ProduceSortList.defaultLiang)
                    {
                        //增加天花板/吸顶灯/吊灯
                        LittleProductsGUID.Add(item.productID);
                        continue;
                    }
                    if (room != null)
                    {
                        // The first wall of the room whose chosen offset line the probe crosses
                        // wins. The product moves to the crossing point, takes that wall's GUID
                        // and the line's angle, and is reported as loaded.
                        foreach (string roomWallGUID in room.WallGUIDList)
                        {
                            ShareMethods.shareMethods.AddLogStrMessage("QuickCopyShowroomChangeComplete 22222");
                            RoomWallDto roomWallDto = ShareMethods.GetWallDataByGUID(roomWallGUID);
                            if (roomWallDto != null)
                            {
                                RoomPointDto roomPointDtoBegin = null;
                                RoomPointDto roomPointDtoEnd = null;
                                ShareMethods.GetWallBeginAndEndPoint(roomWallDto, out roomPointDtoBegin, out roomPointDtoEnd);
                                if (roomPointDtoBegin != null && roomPointDtoEnd != null)
                                {
                                    Vector2 localPointBegin = new Vector2((float)roomPointDtoBegin.x, (float)roomPointDtoBegin.y);
                                    Vector2 localPointEnd = new Vector2((float)roomPointDtoEnd.x, (float)roomPointDtoEnd.y);
                                    RoomDto roomDtoA = null;
                                    RoomDto roomDtoB = null;
                                    ShareMethods.Get2DWallMeshInRoom(roomWallDto, out roomDtoA, out roomDtoB);
                                    //切算得出墙面正确的线条X，Y
                                    Vector2[] fourPoints = DrawRoomScript.drawRoomScript.shareMathD.getp(localPointBegin, localPointEnd, (float)roomWallDto.thickness);
                                    // getp turns the wall's end points and thickness into four
                                    // points. When side A faces the room, points 2 and 3 are used;
                                    // when side B does, points 0 and 1; when both do, B's
                                    // assignment comes last and wins.
                                    Vector2 leftPoitnT = new Vector2();
                                    Vector2 leftPoitnB = new Vector2();
                                    if (roomDtoA != null && roomDtoA.gUID == room.gUID)
                                    {
                                        leftPoitnT = fourPoints[2];
                                        leftPoitnB = fourPoints[3];
                                    }
                                    if (roomDtoB != null && roomDtoB.gUID == room.gUID)
                                    {
                                        leftPoitnT = fourPoints[0];
                                        leftPoitnB = fourPoints[1];
                                    }
                                    if (DrawRoomScript.drawRoomScript.shareMathD.CheckLineIntersection(recedingPoint1, recedingPoint3D, leftPoitnT, leftPoitnB))
                                    {
                                        Vector2 realPoint = DrawRoomScript.drawRoomScript.shareMathD.GetSegmentIntersection(recedingPoint1, recedingPoint3D, leftPoitnT, leftPoitnB);
                                        item.wallGUID = roomWallDto.gUID;
                                        item.coordinate = realPoint.x + "_" + realPoint.y;
                                        item.angle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(leftPoitnT, leftPoitnB);
                                        isCan = true;
                                        LittleProductsGUID.Add(item.productID);
                                        break;
                                    }
                                }
                            }

                        }
                    }
                    // A 3D-only product that no wall line catches is marked deleted and reported
                    // as not loaded.
                    if (!isCan)
                    {
                        item.DeleteStatus = 1;
                        NoLoadProductsGUID.Add(item.productID);
                    }
                }
            }
            else
            {
                LittleProductsGUID.Add(item.productID);
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("QuickCopyShowroomChangeComplete one");
        // Each BoDaXian point takes the position of the group point with the same GUID, converted
        // from the group node into BoDaXianParent_2D space.
        foreach (RoomGroupBoDaXianDto item in roomGroupDto.RoomGroupBoDaXianDtoList)
        {
            foreach (BoDaXianPointDto pointDto in item.boDaXian.BoDaXianPoints)
            {
                foreach (RoomGroupBoDaXianPointDto groupPointDto in item.RoomGroupBoDaXianPointDtoList)
                {
                    if (pointDto.GUID == groupPointDto.GUID)
                    {
                        Vector3 worldPoint = group2D.transform.TransformPoint(new Vector3((float)groupPointDto.x, (float)groupPointDto.y, 0));
                        Vector3 localPoint = GlobalObject.BoDaXianParent_2D.transform.InverseTransformPoint(worldPoint);
                        pointDto.X = localPoint.x;
                        pointDto.Y = localPoint.y;
                        break;
                    }
                }
            }
        }
        // In 3D mode, walls, openings and the remaining products are loaded. In 2D mode, the
        // occlusion planes are removed and the view enters 3D through Goto3DClickDown. The string
        // passed to fnTwoClickCloseIOSUI follows the mode.
        if (ShareMethods.is3D)
        {
            StartCoroutine(LoadQuickCopyOtherObject3D());
            CSencesController.Instance.fnTwoClickCloseIOSUI("3");
        }
        else {
            GameObject roomOcclusionCulling = ShareMethods.GetSubGameObjectBySubName(GlobalObject.houseAnchor, "RoomOcclusionCulling");
            if (roomOcclusionCulling != null)
            {
                Destroy(roomOcclusionCulling);
            }
            CSencesController.Instance.fnTwoClickCloseIOSUI("2");
            DrawRoomScript.drawRoomScript.Goto3DClickDown();
        }
        // Each of the three lists is joined with commas and no comma after the last item, so a, b,
        // c becomes a,b,c. An empty list leaves its field at the DTO's default.
        QuickCopyShowRoomDto reStr = new QuickCopyShowRoomDto();
        for (int i = 0; i < LittleProductsGUID.Count; i++)
        {
            if (LittleProductsGUID.Count - 1 == i)
            {
                reStr.LoadedProduct += LittleProductsGUID[i];
            }
            else
            {
                reStr.LoadedProduct += LittleProductsGUID[i] + ",";
            }
        }
        for (int i = 0; i < NoLoadProductsGUID.Count; i++)
        {
            if (NoLoadProductsGUID.Count - 1 == i)
            {
                reStr.NoLoadedProduct += NoLoadProductsGUID[i];
            }
            else
            {
                reStr.NoLoadedProduct += NoLoadProductsGUID[i] + ",";
            }
        }
        for (int i = 0; i < LoadedGroups.Count; i++)
        {
            if (LoadedGroups.Count - 1 == i)
            {
                reStr.LoadedGroup += LoadedGroups[i];
            }
            else
            {
                reStr.LoadedGroup += LoadedGroups[i] + ",";
            }
        }
        // The report carries the target room's GUID and the payload's former room GUID. After it
        // is sent, the layout is written and DrawLineTo2D's delete-button flag is set.
        reStr.RoomGUID = room.gUID;
        reStr.OldRoomGUID = OldRoomGUID;
        string reValue = JsonMapper.ToJson(reStr);
        CSencesController.Instance.fnQuickCopyShowroomLoadAllComplete(reValue);
        ShareMethods.shareMethods.writeCurHouseLayoutData();
        DrawLineTo2D.current.isGroupAndShowDeleteBtn = true;
        ShareMethods.shareMethods.AddLogStrMessage("QuickCopyShowroomChangeComplete end");
    }
    #region 加载快速复制 墙面 腰线等
    /// <summary>
    /// For each live wall of the target room, creates 2D loading boxes and requests button images
    /// for its live doors, windows and holes. It also requests images for the wall's DingXian,
    /// TiJiaoXian and YaoXian products.
    /// </summary>
    private void LoadQuickCopyOtherObject2D()
    {
        ShareMethods.shareMethods.AddLogStrMessage("LoadQuickCopyOtherObject2D start");
        RoomDto currentRoom = ShareMethods.GetRoomDtoDataByGUID(rayRoom);
        foreach (string wallGUID in currentRoom.WallGUIDList)
        {
            RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(wallGUID);
            if (wallDto.DeleteStatus == 1)
            {
                continue;
            }
            if (wallDto.WallDoorList != null && wallDto.WallDoorList.Count > 0)
            {
                for (int i = 0; i < wallDto.WallDoorList.Count; i++)
                {
                    if (wallDto.WallDoorList[i].DeleteStatus == 1)
                    {
                        continue;
                    }
                    Products pr = CSencesController.Instance.fnGetProducts(wallDto.WallDoorList[i].doorProductID);
                    DownloadManage.downloadManage.downloadButtonImageUrl(pr.ButtonImageUrl, pr);
                    DownloadAndCreateAssect.downloadAndCreateAssect.CreateDoorWinLoadingBoxIn2D(wallDto.WallDoorList[i], null, null, pr);
                }
            }
            if (wallDto.WallWindowList != null && wallDto.WallWindowList.Count > 0)
            {
                for (int i = 0; i < wallDto.WallWindowList.Count; i++)
                {
                    if (wallDto.WallWindowList[i].DeleteStatus == 1)
                    {
                        continue;
                    }
                    Products pr = CSencesController.Instance.fnGetProducts(wallDto.WallWindowList[i].doorProductID);
                    DownloadManage.downloadManage.downloadButtonImageUrl(pr.ButtonImageUrl, pr);
                    DownloadAndCreateAssect.downloadAndCreateAssect.CreateDoorWinLoadingBoxIn2D(null, wallDto.WallWindowList[i], null, pr);
                }
            }
            if (wallDto.WallHoleList != null && wallDto.WallHoleList.Count > 0)
            {
                for (int i = 0; i < wallDto.WallHoleList.Count; i++)
                {
                    if (wallDto.WallHoleList[i].DeleteStatus == 1)
                    {
                        continue;
                    }
                    Products pr = CSencesController.Instance.fnGetProducts(wallDto.WallHoleList[i].doorProductID);
                    DownloadManage.downloadManage.downloadButtonImageUrl(pr.ButtonImageUrl, pr);
                    DownloadAndCreateAssect.downloadAndCreateAssect.CreateDoorWinLoadingBoxIn2D(null, null, wallDto.WallHoleList[i], pr);
                }
            }
            if (wallDto.WallMeshADingXianID != null && wallDto.WallMeshADingXianID.Length > 0)
            {
                Products pr = CSencesController.Instance.fnGetProducts(wallDto.WallMeshADingXianID);
                if (pr != null)
                {
                    DownloadManage.downloadManage.downloadButtonImageUrl(pr.ButtonImageUrl, pr);
                }
            }
            if (wallDto.WallMeshBDingXianID != null && wallDto.WallMeshBDingXianID.Length > 0)
            {
                Products pr = CSencesController.Instance.fnGetProducts(wallDto.WallMeshBDingXianID);
                if (pr != null)
                {
                    DownloadManage.downloadManage.downloadButtonImageUrl(pr.ButtonImageUrl, pr);
                }
            }
            if (wallDto.WallMeshATiJiaoXianID != null && wallDto.WallMeshATiJiaoXianID.Length > 0)
            {
                Products pr = CSencesController.Instance.fnGetProducts(wallDto.WallMeshATiJiaoXianID);
                if (pr != null)
                {
                    DownloadManage.downloadManage.downloadButtonImageUrl(pr.ButtonImageUrl, pr);
                }
            }
            if (wallDto.WallMeshBTiJiaoXianID != null && wallDto.WallMeshBTiJiaoXianID.Length > 0)
            {
                Products pr = CSencesController.Instance.fnGetProducts(wallDto.WallMeshBTiJiaoXianID);
                if (pr != null)
                {
                    DownloadManage.downloadManage.downloadButtonImageUrl(pr.ButtonImageUrl, pr);
                }
            }
            if (wallDto.YaoXianList != null && wallDto.YaoXianList.Count > 0)
            {
                for (int i = 0; i < wallDto.YaoXianList.Count; i++)
                {
                    if (wallDto.YaoXianList[i].DeleteStatus == 1)
                    {
                        continue;
                    }
                    Products pr = CSencesController.Instance.fnGetProducts(wallDto.YaoXianList[i].YaoXianTex.ProductID);
                    DownloadManage.downloadManage.downloadButtonImageUrl(pr.ButtonImageUrl, pr);
                    Products wallTexProduct = CSencesController.Instance.fnGetProducts(wallDto.YaoXianList[i].WallTex.ProductID);
                    if (wallTexProduct != null)
                    {
                        DownloadManage.downloadManage.downloadButtonImageUrl(wallTexProduct.ButtonImageUrl, wallTexProduct);
                    }
                }
            }
        }
        // A floor loading box is created only when the floor product has a
        // FloorTexturedownloadURL. Live BoDaXian records then get their images requested and their
        // objects created.
        Products floorProduct = CSencesController.Instance.fnGetProducts(currentRoom.floorTextureID);
        if (floorProduct.FloorTexturedownloadURL != null && floorProduct.FloorTexturedownloadURL.Length > 0)
        {
            DownloadManage.downloadManage.downloadButtonImageUrl(floorProduct.ButtonImageUrl, floorProduct);
            DownloadAndCreateAssect.downloadAndCreateAssect.CreateFloorLoadingBoxIn2D(currentRoom, null);
        }
        if (currentRoom.BoDaXianList != null && currentRoom.BoDaXianList.Count > 0)
        {
            foreach (BoDaXianDto item in currentRoom.BoDaXianList)
            {
                if (item.DeleteStatus == 1)
                {
                    continue;
                }
                Products boDaXianProduct = CSencesController.Instance.fnGetProducts(item.BoDaXianTex.ProductID);
                DownloadManage.downloadManage.downloadButtonImageUrl(boDaXianProduct.ButtonImageUrl, boDaXianProduct);
                Products boDaXianFloorProduct = CSencesController.Instance.fnGetProducts(item.FloorTex.ProductID);
                if (boDaXianFloorProduct != null)
                {
                    DownloadManage.downloadManage.downloadButtonImageUrl(boDaXianFloorProduct.ButtonImageUrl, boDaXianFloorProduct);
                }
                DownloadAndCreateAssect.downloadAndCreateAssect.CreateBoDaXianObj(item, false);
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("LoadQuickCopyOtherObject2D end");
    }
    /// <summary>
    /// 3D follow-up of a paste or restore. With loadProducts true it starts Load3DQuickCopyShowRoom
    /// including 3D-only categories and setting isBeginLoadSuDa, without waiting for it; the 2D
    /// pass runs with isSuccess false, so it leaves the flag alone.
    /// </summary>
    private IEnumerator LoadQuickCopyOtherObject3D(bool loadProducts = true) {
        ShareMethods.shareMethods.AddLogStrMessage("LoadQuickCopyOtherObject3D start");
        RoomDto currentRoom = ShareMethods.GetRoomDtoDataByGUID(rayRoom);
        //再导入3D需要加载的产品
        if (loadProducts)
        {
            StartCoroutine(Load3DQuickCopyShowRoom(true, true));
        }
        Load2DQuickCopyShowRoom(false);
        // Wall textures for the room's live walls are applied first, then ceiling and floor
        // textures; each coroutine is waited on before the next starts.
        List<RoomWallDto> setTexWall = new List<RoomWallDto>();
        foreach (string wallGUID in currentRoom.WallGUIDList)
        {
            RoomWallDto wallDtoN = ShareMethods.GetWallDataByGUID(wallGUID);
            if (wallDtoN != null && wallDtoN.DeleteStatus == 0)
            {
                setTexWall.Add(wallDtoN);
            }
        }
        yield return StartCoroutine(DrawRoomScript.drawRoomScript.SetAllWallTexture(setTexWall));
        yield return StartCoroutine(DrawRoomScript.drawRoomScript.SetAllCeilAndFloorTexture());
        // For every wall from getCurrentRoomAllWallData, door, window and hole boxes start as
        // separate coroutines that are not waited on, while custom images on that wall are created
        // one at a time. TiJiaoXian and DingXian are then built under the wall's 3D object, and
        // its YaoXian refreshed.
        List<RoomWallDto> cAllWalls = ShareMethods.shareMethods.getCurrentRoomAllWallData(currentRoom);
        if (cAllWalls != null)
        {
            for (int i = 0; i < cAllWalls.Count; i++)
            {
                if (cAllWalls[i].WallDoorList != null && cAllWalls[i].WallDoorList.Count > 0)
                {
                    for (int j = 0; j < cAllWalls[i].WallDoorList.Count; j++)
                    {
                        RoomWallDoorDto wallDoorDto = cAllWalls[i].WallDoorList[j];
                        if (wallDoorDto.DeleteStatus == 1)
                        {
                            continue;
                        }
                        Products pr = null;
                        pr = CSencesController.Instance.fnGetProducts(wallDoorDto.doorProductID);

                        StartCoroutine(DownloadAndCreateAssect.downloadAndCreateAssect.CreateDoorWinBoxIn3D(wallDoorDto, null, pr));
                    }
                }
                if (cAllWalls[i].WallWindowList != null && cAllWalls[i].WallWindowList.Count > 0)
                {
                    for (int j = 0; j < cAllWalls[i].WallWindowList.Count; j++)
                    {
                        RoomWallWindowDto wallDoorDto = cAllWalls[i].WallWindowList[j];
                        if (wallDoorDto.DeleteStatus == 1)
                        {
                            continue;
                        }
                        Products pr = null;
                        pr = CSencesController.Instance.fnGetProducts(wallDoorDto.doorProductID);
                        StartCoroutine(DownloadAndCreateAssect.downloadAndCreateAssect.CreateDoorWinBoxIn3D(null, wallDoorDto, pr));
                    }
                }
                ShareMethods.shareMethods.AddLogStrMessage("LoadQuickCopyOtherObject3D one_" + i);
                if (cAllWalls[i].WallHoleList != null && cAllWalls[i].WallHoleList.Count > 0)
                {
                    for (int j = 0; j < cAllWalls[i].WallHoleList.Count; j++)
                    {
                        RoomWallHoleDto wallDoorDto = cAllWalls[i].WallHoleList[j];
                        if (wallDoorDto.DeleteStatus == 1)
                        {
                            continue;
                        }
                        Products pr = null;
                        pr = CSencesController.Instance.fnGetProducts(wallDoorDto.doorProductID);
                        
                        StartCoroutine(DownloadAndCreateAssect.downloadAndCreateAssect.CreateHoleLoadingBoxIn3D(wallDoorDto, pr));
                    }
                }
                foreach (HouseUsedCustomImage item in ShareMethods.currentProgramData.HouseUsedCustomImage)
                {
                    if (item.State == 1)
                    {
                        continue;
                    }
                    if (item.WallGUID == cAllWalls[i].gUID && item.gUID != null && item.gUID.Length > 5)
                    {
                        yield return StartCoroutine(CHouse3D_DragObject.current.CreateCustomImageTo3D(item, true));
                    }
                }
                GameObject wallParent = ShareMethods.GetWall3DGObj(cAllWalls[i]);
                CHouse3D.cHouse3D.CreateTiJiaoXianAndDingXianByData(cAllWalls[i], wallParent);
                DownloadAndCreateAssect.downloadAndCreateAssect.RefulshYaoXian(cAllWalls[i], true);
             
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("LoadQuickCopyOtherObject3D two");

        ShareMethods.shareMethods.AddLogStrMessage("Go3D HouseUsedCustomImage");
        // This second pass matches by substring, so any image not in State 1 whose WallGUID
        // contains the room GUID is created, including ids built from the room GUID plus a suffix.
        foreach (HouseUsedCustomImage item in ShareMethods.currentProgramData.HouseUsedCustomImage)
        {
            if (item.State == 1)
            {
                continue;
            }
            if (item.WallGUID.Contains(currentRoom.gUID))
            {
                yield return StartCoroutine(CHouse3D_DragObject.current.CreateCustomImageTo3D(item, true));
            }
        }

        DrawRoomScript.drawRoomScript.createCurrentRoomBoDaXian(currentRoom, true);
        // Each queued ShiPin has its height set using its catalog product; the dictionary is not
        // emptied here.
        if (ShareMethods.shareMethods.willDownloadedShiPin != null && ShareMethods.shareMethods.willDownloadedShiPin.Count > 0)
        {
            ShareMethods.shareMethods.AddLogStrMessage("进入3D完成 房间内产品下载完成后，饰品全部刷新下高度");
            foreach (string item in ShareMethods.shareMethods.willDownloadedShiPin.Keys)
            {
                DownloadAndCreateAssect.downloadAndCreateAssect.setShiPinHeightOrBedding(ShareMethods.shareMethods.willDownloadedShiPin[item], item);
            }
            ShareMethods.shareMethods.AddLogStrMessage("进入3D完成 房间内产品下载完成后，饰品全部刷新下高度 end");
        }
        ShareMethods.shareMethods.AddLogStrMessage("LoadQuickCopyOtherObject3D end");
    }
    #endregion
    /// <summary>
    /// Passes the JSON unchanged to groupDownloadCreateQuickObj and touches none of this class's
    /// fields.
    /// </summary>
    public void CreateUseSingleGroup(string jsonvalue)
    {
        DownloadAndCreateAssect.downloadAndCreateAssect.groupDownloadCreateQuickObj(jsonvalue);
    }
    /// <summary>
    /// Gives every group, product, BoDaXian, BoDaXian point, door, window and hole in the payload a
    /// new GUID. Each record's references are rewritten while its old GUID is still in place, and
    /// then the record itself is renamed. For example, child G2 with ParentGUID G1 ends up pointing
    /// at G1's new GUID.
    /// </summary>
    private void ChangeCurDataGroupAroundGUID(RoomGroupDto roomGroupDto)
    {
        //需要改的GUID 组guid, 组下产品guid
        //组guid修改
        foreach (HouseGroupProduct item in roomGroupDto.groupList)
        {
            string item_NewGUID = System.Guid.NewGuid().ToString();
            foreach (RoomProductDto product in roomGroupDto.groupProList)
            {
                if (product.GroupGUID == item.GUID)
                {
                    product.GroupGUID = item_NewGUID;
                }
            }
            foreach(HouseGroupProduct otherGroup in roomGroupDto.groupList)
            {
                if (otherGroup.ParentGUID == item.GUID)
                {
                    otherGroup.ParentGUID = item_NewGUID;
                }
                // key can contain the GUID inside a longer string, so the GUID is replaced as a
                // substring instead of compared.
                if (otherGroup.key.Contains(item.GUID))
                {
                    otherGroup.key = otherGroup.key.Replace(item.GUID, item_NewGUID);
                }
            }
            item.GUID = item_NewGUID;
        }
        //产品guid
        foreach (RoomProductDto item in roomGroupDto.groupProList)
        {
            // UpProductGUID is compared exactly. OnProductsGUID is updated by substring
            // replacement, and a BeddingGUID that contains the old GUID is replaced whole. Group
            // position entries and the groups' comma product lists follow the new GUID too.
            string item_NewGUID = System.Guid.NewGuid().ToString();
            foreach (RoomProductDto otherProduct in roomGroupDto.groupProList)
            {
                if (otherProduct.UpProductGUID != null && otherProduct.UpProductGUID == item.gUID)
                {
                    otherProduct.UpProductGUID = item_NewGUID;
                }
                if (otherProduct.OnProductsGUID != null && otherProduct.OnProductsGUID.Contains(item.gUID))
                {
                    otherProduct.OnProductsGUID = otherProduct.OnProductsGUID.Replace(item.gUID, item_NewGUID);
                }
                if (otherProduct.BeddingGUID != null && otherProduct.BeddingGUID.Contains(item.gUID))
                {
                    otherProduct.BeddingGUID = item_NewGUID;
                }
            }
            foreach (RoomGroupProductDto groupProduct in roomGroupDto.RoomGroupProductDtoList)
            {
                if (groupProduct.GUID==item.gUID)
                {
                    groupProduct.GUID = item_NewGUID;
                }
            }
            foreach (HouseGroupProduct d in roomGroupDto.groupList)
            {
                if (d.Products != null && d.Products.Length > 0 && d.Products.Contains(item.gUID))
                {
                    d.Products = d.Products.Replace(item.gUID, item_NewGUID);
                }
            }

            item.gUID = item_NewGUID;
        }
        //波打线
        foreach (RoomGroupBoDaXianDto item in roomGroupDto.RoomGroupBoDaXianDtoList)
        {
            // Each BoDaXian and its floor texture get new GUIDs. Every point gets one as well,
            // copied to the matching group point and to the begin and end references of the
            // BoDaXian walls before the point itself is renamed.
            string boda_NewGUID = System.Guid.NewGuid().ToString();
            item.boDaXian.GUID = boda_NewGUID;
            string floor_NewGUID = System.Guid.NewGuid().ToString();
            item.boDaXian.FloorTex.GUID = floor_NewGUID;
            foreach (BoDaXianPointDto point in item.boDaXian.BoDaXianPoints)
            {
                string pointNewGUID = System.Guid.NewGuid().ToString();
                foreach (RoomGroupBoDaXianPointDto groupPoint in item.RoomGroupBoDaXianPointDtoList)
                {
                    if (point.GUID == groupPoint.GUID)
                    {
                        groupPoint.GUID = pointNewGUID;
                        break;
                    }
                }
                foreach (BoDaXianWallDto borderWall in item.boDaXian.BoDaXianWalls)
                {
                    if (borderWall.BeginPointGUID == point.GUID)
                    {
                        borderWall.BeginPointGUID = pointNewGUID;
                    }
                    if (borderWall.EndPointGUID == point.GUID)
                    {
                        borderWall.EndPointGUID = pointNewGUID;
                    }
                }
                point.GUID = pointNewGUID;
            }
        }
        #region 门窗洞
        // Doors, windows and holes only receive new GUIDs; nothing else in the payload is
        // rewritten to follow them.
        foreach (RoomGroupWallDoorDto groupDoor in roomGroupDto.RoomGroupWallDoorDtoList)
        {
            string gUID = System.Guid.NewGuid().ToString();
            groupDoor.roomWallDoorDto.gUID = gUID;
        }
        foreach (RoomGroupWallWindowDto groupWindow in roomGroupDto.RoomGroupWallWindowDtoList)
        {
            string gUID = System.Guid.NewGuid().ToString();
            groupWindow.roomWallWindowDto.gUID = gUID;
        }
        foreach (RoomGroupWallHoleDto groupHole in roomGroupDto.RoomGroupWallHoleDtoList)
        {
            string gUID = System.Guid.NewGuid().ToString();
            groupHole.roomWallHoleDto.gUID = gUID;
        }
        #endregion
    }

    /// <summary>
    /// 快速新开间中心取消速搭(二三中）
    /// </summary>
    public void CancelSuDa()
    {
        // Cancels the paste. The SuDa flag is dropped first. If the target room still resolves,
        // waiting downloads are cleared and every coroutine on this component is stopped, so no
        // pending load writes into data that is about to be replaced. The host is notified in
        // every case.
        ShareMethods.shareMethods.isBeginLoadSuDa = false;
        RoomDto roomDto = ShareMethods.GetRoomDtoDataByGUID(rayRoom);
        if (roomDto != null)
        {
            DownloadManage.downloadManage.clearSceneDeleteWaitingLoad();
            StopAllCoroutines();
            // Clearing removes the pasted scene objects; the data edits it makes are thrown away
            // when the snapshot replaces currentProgramData.
            ClearChooseRoomAllProduct(roomDto);
            ShareMethods.shareMethods.cancelURL();
            ShareMethods.currentProgramData = null;
            ShareMethods.currentProgramData = JsonMapper.ToObject<HouseLayoutSolutionDto>(oldHouseJson);
            // Looked up again because the previous RoomDto belongs to the discarded data.
            roomDto = ShareMethods.GetRoomDtoDataByGUID(rayRoom);
            RestoreRoomClearFrontProduct(roomDto);
        }
        CSencesController.Instance.fnQuickCopyCancleComplete();
    }
    /// <summary>
    /// 快速新开间中心取消速搭（按照之前数据恢复） 二中下调用
    /// </summary>
    public void RestoreRoomClearFrontProduct(RoomDto room)
    {
        // In 3D mode this starts the 3D product load, including 3D-only categories and without
        // setting isBeginLoadSuDa, and the wall and opening pass with its own product load turned
        // off. The two coroutines run side by side.
        if (ShareMethods.is3D)
        {
            StartCoroutine(Load3DQuickCopyShowRoom(true, false));
            StartCoroutine(LoadQuickCopyOtherObject3D(false));
        }
        StartCoroutine(DrawRoomScript.drawRoomScript.SetAll2DFloorTexture());
        // The 2D product loop applies the same filters as Load2DQuickCopyShowRoom. The host
        // receives the mode string only when the product list is not empty.
        if (ShareMethods.currentProgramData.RoomProductDtoList.Count > 0)
        {
            foreach (RoomProductDto item in ShareMethods.currentProgramData.RoomProductDtoList)
            {
                if (item.RoomDtoGuid != null && !rayRoom.Contains(item.RoomDtoGuid))
                {
                    continue;
                }
                if (item.DeleteStatus == 1)
                {
                    continue;
                }
                if (item.wallGUID != null && item.wallGUID.Length > 5)
                {
                    if (item.wallGUID.Contains("Floor") || item.wallGUID.Contains("Ceil"))
                    {
                        item.wallGUID = string.Empty;
                    }
                }
                GameObject pro = ShareMethods.GetProductGObj(item.gUID);
                if (pro != null)
                {
                    continue;
                }
                Products pr = null;
                pr = CSencesController.Instance.fnGetProducts(item.productID);

                DownloadManage.downloadManage.downloadButtonImageUrl(pr.ButtonImageUrl, pr);
                if (!ShareMethods.shareMethods.isOnlyCreateIn3D(item.categoryID))
                {
                    DownloadAndCreateAssect.downloadAndCreateAssect.CreateProLoadingBoxIn2D(item, pr, false);
                }
                if (item.RoomDtoGuid != null && item.RoomDtoGuid != string.Empty)
                {
                    RoomDto curRoom = ShareMethods.GetRoomDtoDataByGUID(item.RoomDtoGuid);
                    if (curRoom != null)
                    {
                        CHouse2D.cHouse2D.SetProductInRoomByGUID(item.gUID, curRoom.gUID);
                    }
                }
            }
            if (ShareMethods.is3D)
            {
                CSencesController.Instance.fnreturnCancleSingleRoom("3");
            }
            else
            {
                CSencesController.Instance.fnreturnCancleSingleRoom("2");
            }
        }
        // The occlusion container is removed in both modes.
        GameObject roomOcclusionCulling = ShareMethods.GetSubGameObjectBySubName(GlobalObject.houseAnchor, "RoomOcclusionCulling");
        if (roomOcclusionCulling != null)
        {
            Destroy(roomOcclusionCulling);
        }
    }
}
