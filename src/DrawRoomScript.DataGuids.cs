/*
 * Gives a house layout solution fresh identities. ChangeCurDataGUID replaces the GUIDs of rooms,
 * points, walls, openings, products, groups, surrounds and screenshots with newly generated ones,
 * resets their ids, and can also renew the solution's own GUID. Each step walks the other
 * collections of the same HouseLayoutSolutionDto and rewrites every reference still holding an old
 * GUID before it overwrites the owner's gUID, so all matching is done against old values. Rooms,
 * points, walls, openings, products and the solution also pass each old/new pair to
 * AccurateDrawCreateGObj.current.ChangeGaiaGUID. Call order matters: the room step looks up stored
 * screenshots by the solution's still-unchanged GUID, so screenshot and solution GUIDs are
 * replaced last.
 */
using UnityEngine;
using System;
using System.Xml.Linq;
using System.Collections.Generic;
using System.Linq;

public partial class DrawRoomScript : MonoBehaviour {

    /// <summary>
    /// 更新当前数据中的GUID    -  生成新的的GUID  把旧的GUID换掉  把他们的关联关系进行修改
    /// </summary>
    public void ChangeCurDataGUID(HouseLayoutSolutionDto changedHouseDto, bool changeHouseGUID) {


        ShareMethods.shareMethods.AddLogStrMessage("ChangeCurDataGUID  statr = " + changeHouseGUID);
        #region 修改房间的数据
        // Rooms must go first. This step copies each screenshot's room link from stored records,
        // which are fetched by the current solution GUID and matched by screenshot GUID. Both of
        // those GUIDs are only replaced further down in this method.
        ChangeCurDataRoomGUID(changedHouseDto);
        #endregion

        #region 修改点的数据
        ShareMethods.shareMethods.AddLogStrMessage("ChangeCurDataGUID  修改点的数据 ");
        // Runs after the room step, so the points' own room links are already rewritten. This step
        // relinks wall endpoints and room point lists.
        ChangeCurDataPointGUID(changedHouseDto);
        #endregion

        #region  修改墙的数据
        ShareMethods.shareMethods.AddLogStrMessage("ChangeCurDataGUID  修改墙的数据 ");
        // Besides the walls themselves, this renumbers their doors, windows and holes. It also
        // relinks products, room wall lists, waist lines and custom images to the new wall GUIDs.
        ChangeCurDataWallGUID(changedHouseDto);
        #endregion

        #region 修改产品的数据
        ShareMethods.shareMethods.AddLogStrMessage("ChangeCurDataGUID  修改家具的数据 ");
        // Products are relinked by equality or substring replacement across products, rooms,
        // groups, surrounds, default lights, sub-textures and colour changes.
        ChangeCurDataProductGUID(changedHouseDto);
        #endregion

        #region 修改组合和环绕的数据
        ShareMethods.shareMethods.AddLogStrMessage("ChangeCurDataGUID  修改组合和环绕的数据 ");
        // Groups run after products, so group Products strings already carry the new product
        // GUIDs. This step only relinks product-to-group and group-to-group links.
        ChangeCurDataGroupAroundGUID(changedHouseDto);
        #endregion

        #region 修改截图的数据
        ShareMethods.shareMethods.AddLogStrMessage("ChangeCurDataGUID  修改截图的数据 ");
        // Screenshot GUIDs change only now, after the room step has matched screenshots against
        // stored records by their old GUIDs.
        ChangeCurDataScreenshotGUID(changedHouseDto);
        #endregion

        ShareMethods.shareMethods.AddLogStrMessage("ChangeCurDataGUID  修改数据END ");

        #region 如果修改方案的ID,GUID   那么需要修改方案数据
        // When false, the solution keeps its id and GUID, and groups, screenshots and colour
        // changes keep pointing at it.
        if (changeHouseGUID) {//如果修改GUID
            string newHouseGUID = System.Guid.NewGuid().ToString();

            AccurateDrawCreateGObj.current.ChangeGaiaGUID(changedHouseDto.gUID, newHouseGUID);
            // Unlike the other records, whose ids are strings set to "0", the solution's id is
            // numeric and set to 0.
            changedHouseDto.id = 0;
            changedHouseDto.gUID = newHouseGUID;
            //修改组关联关系
            foreach (var group in changedHouseDto.groupProductList) {
                // Every group is pointed at the new solution GUID without comparing its previous
                // value.
                group.HouseLayoutGUID = changedHouseDto.gUID;
            }
            // Null screenshot entries are skipped; every other screenshot gets the new solution
            // GUID.
            for (int i = changedHouseDto.solutionTextures.Count - 1; i >= 0; i--) {
                D3ProductScreenshotRelationshipDto texDto = changedHouseDto.solutionTextures[i];
                if (texDto != null) {
                    texDto.houseGUID = changedHouseDto.gUID;
                }
            }
            // The colour-change data is optional, so it is only relinked when present.
            if (changedHouseDto.texturechangecolors != null) {
                changedHouseDto.texturechangecolors.solutionGUID = newHouseGUID;
            }
        }
        #endregion

        ShareMethods.shareMethods.AddLogStrMessage("ChangeCurDataGUID  end ");
    }

    #region 修改截图的数据
    private void ChangeCurDataScreenshotGUID(HouseLayoutSolutionDto changedHouseDto) {
        ShareMethods.shareMethods.AddLogStrMessage("ChangeCurDataScreenshotGUID  statr ");
        // Only screenshots with a non-empty GUID get a new GUID and an id of "0". Null entries and
        // entries without a GUID are left untouched; their room and solution links are handled in
        // other steps.
        for (int texIndex = changedHouseDto.solutionTextures.Count - 1; texIndex >= 0; texIndex--) {
            D3ProductScreenshotRelationshipDto texDto = changedHouseDto.solutionTextures[texIndex];
            if (texDto != null && texDto.gUID != null && texDto.gUID.Length > 0) {
                //修改方案id和GUID之间的关联关系
                string newScreenGUID = System.Guid.NewGuid().ToString();
                texDto.id = "0";
                texDto.gUID = newScreenGUID;
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("ChangeCurDataScreenshotGUID  end ");
    }
    #endregion

    #region 修改产品的数据
    /// <summary>
    /// 修改产品的GUID  并修改关联的产品GUID数据
    /// </summary>
    private void ChangeCurDataProductGUID(HouseLayoutSolutionDto changedHouseDto) {
        ShareMethods.shareMethods.AddLogStrMessage("ChangeCurDataProductGUID  statr ");
        // Each product's new GUID is pushed into every reference first, because all the matches
        // below compare against the old product.gUID. The product's own id and GUID are
        // overwritten at the end of the loop body.
        foreach (var product in changedHouseDto.RoomProductDtoList) {
            string newProductGUID = System.Guid.NewGuid().ToString();//生成新的GUID

            #region 产品之间的关联关系
            foreach (var proDto in changedHouseDto.RoomProductDtoList) {
                // UpProductGUID holds a single GUID, so it is relinked only on an exact match.
                if (proDto.UpProductGUID != null && proDto.UpProductGUID == product.gUID) {
                    proDto.UpProductGUID = newProductGUID;
                }

                // OnProductsGUID can carry several GUIDs in one string, so only the matching
                // substring is replaced. For "A,B" with B renewed to C, it becomes "A,C".
                if (proDto.OnProductsGUID != null && proDto.OnProductsGUID.Contains(product.gUID)) {
                    proDto.OnProductsGUID = proDto.OnProductsGUID.Replace(product.gUID, newProductGUID);
                }

                // Unlike OnProductsGUID, a bedding link or the following onZhuZiGUID link that
                // contains the old GUID is replaced as a whole by the single new GUID.
                if (proDto.BeddingGUID != null && proDto.BeddingGUID.Contains(product.gUID)) {
                    proDto.BeddingGUID = newProductGUID;
                }

                if (proDto.onZhuZiGUID != null && proDto.onZhuZiGUID.Contains(product.gUID))
                {
                    proDto.onZhuZiGUID = newProductGUID;
                }
            }
            #endregion

            #region 产品和房间之间的关联关系
            foreach (var roomDto in changedHouseDto.RoomList) {
                // Only the first occurrence in a room's product list is replaced, located through
                // IndexOf.
                if (roomDto.RoomProductDtoGUIDList.Contains(product.gUID)) {
                    int index = roomDto.RoomProductDtoGUIDList.IndexOf(product.gUID);
                    roomDto.RoomProductDtoGUIDList[index] = newProductGUID;
                }
            }
            #endregion

            #region 产品和组的关联关系
            foreach (var group in changedHouseDto.groupProductList) {
                // Group Products is a GUID string, so the old GUID is replaced as a substring.
                // Null or empty strings are skipped.
                if (group.Products != null && group.Products.Length > 0 && group.Products.Contains(product.gUID)) {
                    group.Products = group.Products.Replace(product.gUID, newProductGUID);
                }
            }
            #endregion

            #region 产品和环绕之间的关联关系
            // A surround's sub-product string is patched by substring replacement, while its main
            // product is relinked only on an exact match.
            foreach (var aroud in changedHouseDto.proAroundList) {
                if (aroud.SubProGUIDs.Contains(product.gUID)) {
                    aroud.SubProGUIDs = aroud.SubProGUIDs.Replace(product.gUID, newProductGUID);
                }
                if (aroud.MainProductGUID == product.gUID) {
                    aroud.MainProductGUID = newProductGUID;
                }
            }
            #endregion

            #region 产品和默认灯光之间的关联关系
            // The list is changed inside its own foreach, so the loop breaks right after the swap.
            // The new GUID is appended at the end rather than kept in place. Only an exact key
            // match is handled here; keys that embed room or window GUIDs are rewritten in the
            // room and wall steps.
            foreach (var lightKey in changedHouseDto.addedDefLightProGUID) {
                if (lightKey == product.gUID) {
                    changedHouseDto.addedDefLightProGUID.Remove(lightKey);
                    changedHouseDto.addedDefLightProGUID.Add(newProductGUID);
                    break;
                }
            }
            #endregion

            AccurateDrawCreateGObj.current.ChangeGaiaGUID(product.gUID, newProductGUID);

            #region 更换产品上的贴图HISTORY
            foreach (RoomProductSubTexture texInfo in changedHouseDto.roomProSubTexs) {
                // Sub-texture records whose subName contains "_xnt" in any letter case keep their
                // old product link; all others that match are moved to the new GUID.
                if (texInfo != null && !texInfo.subName.ToLower().Contains("_xnt")) {
                    if (texInfo.roomProductGUID == product.gUID) {
                        texInfo.roomProductGUID = newProductGUID;
                    }
                }
            }
            #endregion

            #region 更换产品上的贴图BOTH
            // Colour-change images are relinked only when the colour data and its room list exist
            // and are non-empty.
            if (changedHouseDto.texturechangecolors != null) {
                if (changedHouseDto.texturechangecolors.rooms != null && changedHouseDto.texturechangecolors.rooms.Count > 0) {
                    foreach (var colorRoom in changedHouseDto.texturechangecolors.rooms) {
                        foreach (var item in colorRoom.images) {
                            if (item.targetGUID == product.gUID) {
                                item.targetGUID = newProductGUID;
                            }
                        }
                    }
                }
            }
            #endregion

            // Set last, because every match above used the old product.gUID.
            product.id = "0";
            product.gUID = newProductGUID;
        }

        ShareMethods.shareMethods.AddLogStrMessage("ChangeCurDataProductGUID  end ");
    }
    #endregion

    #region 修改组合和环绕的数据
    private void ChangeCurDataGroupAroundGUID(HouseLayoutSolutionDto changedHouseDto) {
        ShareMethods.shareMethods.AddLogStrMessage("ChangeCurDataGroupAroundGUID  start ");
        // Each group gets a new GUID, and products and other groups pointing at it are updated
        // before group.GUID is overwritten.
        foreach (var group in changedHouseDto.groupProductList) {
            string newGroupGUID = System.Guid.NewGuid().ToString();//生成新的GUID
            #region 修改房间中的关联关系
            foreach (var product in changedHouseDto.RoomProductDtoList) {
                if (product.GroupGUID == group.GUID) {
                    product.GroupGUID = newGroupGUID;
                }
            }
            #endregion
            #region 修改 组合和组合之间的关联关系
            foreach (var gItem in changedHouseDto.groupProductList) {//修改组关联
                // ParentGUID is relinked by exact match. A group key can embed a group GUID, so it
                // is patched by substring replacement.
                if (gItem.ParentGUID == group.GUID) {
                    gItem.ParentGUID = newGroupGUID;
                }

                if (gItem.key.Contains(group.GUID)) {
                    gItem.key = gItem.key.Replace(group.GUID, newGroupGUID);
                }
            }
            #endregion

            group.GUID = newGroupGUID;
        }
        // Surrounds only receive fresh GUIDs; nothing in this method is relinked to them
        // afterwards.
        foreach (var aroud in changedHouseDto.proAroundList) {//修改环绕
            string newGroupGUID = System.Guid.NewGuid().ToString();//生成新的GUID
            aroud.GUID = newGroupGUID;
        }
        ShareMethods.shareMethods.AddLogStrMessage("ChangeCurDataGroupAroundGUID  end ");
    }
    #endregion

    #region 修改房间的数据
    private void ChangeCurDataRoomGUID(HouseLayoutSolutionDto changedHouseDto) {
        ShareMethods.shareMethods.AddLogStrMessage("ChangeCurDataRoomGUID  start ");

        // 截图的关联数据不在这处理的原因是 ： 截图是交给服务器生成  所有对只自增Id进行编辑处理  所以 房间信息发生变化  所以需要在 改变房间GUID之前 需要先给到改变后的房间GUIDs 
        // 改变截图和房间的关系
        List<D3ProductScreenshotRelationshipDto> dbTexs = CSencesController.Instance.fnGetHouseImageByHouseGUID(changedHouseDto.gUID);
        // Any open screenshot whose GUID equals a stored one takes the stored RoomGUID. If several
        // stored records match, the last one wins; unmatched screenshots keep their own RoomGUID.
        for (int texIndex = 0; texIndex < changedHouseDto.solutionTextures.Count; texIndex++) {
            D3ProductScreenshotRelationshipDto texDto = changedHouseDto.solutionTextures[texIndex];   //已打开的截图

            for (int i = 0; i < dbTexs.Count; i++) {
                D3ProductScreenshotRelationshipDto texDto2 = dbTexs[i];  //已经存储到数据库的截图

                if (texDto.gUID == texDto2.gUID) {
                    texDto.RoomGUID = texDto2.RoomGUID;
                }
            }
        }

        ShareMethods.shareMethods.AddLogStrMessage("ChangeCurDataRoomGUID  1 ");
        // Null rooms are skipped and keep nothing to relink; every other room gets a new GUID and
        // id "0".
        foreach (var roomDto in changedHouseDto.RoomList) {
            if (roomDto == null) {
                continue;
            }
            string newRoomGUID = System.Guid.NewGuid().ToString();//生成新的GUID

            #region 修改更换贴图的房间关联关系
            // Colour-change rooms refer to layout rooms by GUID and are moved on an exact match.
            if (changedHouseDto.texturechangecolors != null && changedHouseDto.texturechangecolors.rooms != null && changedHouseDto.texturechangecolors.rooms.Count > 0) {
                foreach (var roomItem in changedHouseDto.texturechangecolors.rooms) {
                    if (roomItem.roomGUID == roomDto.gUID) {
                        roomItem.roomGUID = newRoomGUID;
                    }
                }
            }
            #endregion

            #region 更改产品的房间关联关系
            // ProductsList and RoomProductDtoList are separate collections, so each is relinked on
            // its own.
            if (changedHouseDto.ProductsList != null && changedHouseDto.ProductsList.Count > 0) {
                foreach (var proDto in changedHouseDto.ProductsList) {
                    if (proDto.RoomGUID == roomDto.gUID) {
                        proDto.RoomGUID = newRoomGUID;
                    }
                }
            }
            #endregion

            #region 修改产品的房间关联关系
            foreach (var item in changedHouseDto.RoomProductDtoList) {
                if (item.RoomDtoGuid != null && item.RoomDtoGuid == roomDto.gUID) {
                    item.RoomDtoGuid = newRoomGUID;
                }
            }
            #endregion

            #region 修改自定义纪录的房间关联关系
            foreach (var item in changedHouseDto.roomProSubTexs) {
                // As in the product step, sub-texture records whose subName contains "_xnt" keep
                // their old room link.
                if (item != null && !item.subName.ToLower().Contains("_xnt")) {
                    if (item.roomGUID == roomDto.gUID) {
                        item.roomGUID = newRoomGUID;
                    }
                }
            }
            #endregion
            #region 修改点的房间关联关系
            foreach (var item in changedHouseDto.PointList) {
                if (item.RoomDtoGuid != null && item.RoomDtoGuid == roomDto.gUID) {
                    item.RoomDtoGuid = newRoomGUID;
                }
            }
            #endregion
            #region 修改波打线的房间关联关系
            // Border lines belong to this room, so each one is set to the new GUID without
            // comparing.
            if (roomDto.BoDaXianList != null && roomDto.BoDaXianList.Count > 0) {
                for (int w = 0; w < roomDto.BoDaXianList.Count; w++) {
                    roomDto.BoDaXianList[w].RoomGUID = newRoomGUID;
                }
            }
            #endregion
            #region 修改组合的房间关联关系
            foreach (var group in changedHouseDto.groupProductList) {
                if (group.RoomDtoGUID != null && group.RoomDtoGUID == roomDto.gUID) {
                    group.RoomDtoGUID = newRoomGUID;
                }
            }
            #endregion
            #region 修改 截图的房间关联关系
            // Screenshots with a null or empty room link are skipped. Their links were already
            // refreshed from the stored records at the top of this method.
            for (int i = changedHouseDto.solutionTextures.Count - 1; i >= 0; i--) {//修改截图关联
                D3ProductScreenshotRelationshipDto texDto = changedHouseDto.solutionTextures[i];
                if (texDto != null && texDto.RoomGUID != null && texDto.RoomGUID.Length > 0 && texDto.RoomGUID == roomDto.gUID) {
                    texDto.RoomGUID = newRoomGUID;
                }
            }
            #endregion

            #region 修改 AI的房间关联关系
            if (changedHouseDto.houseAIRoomData != null) {
                // AI room entries use the room GUID as their own GUID, so a match is renamed
                // directly.
                for (int aiRoomIndex = changedHouseDto.houseAIRoomData.AIRoomS.Count - 1; aiRoomIndex >= 0; aiRoomIndex--) {
                    AIRoomS aiRoom = changedHouseDto.houseAIRoomData.AIRoomS[aiRoomIndex];

                    if (aiRoom.GUID == roomDto.gUID) {
                        aiRoom.GUID = newRoomGUID;
                    }
                }
            }
            #endregion

            #region 修改默认灯具的房间GUID关联关系 //XNTAddDefLight
            // Scanning backwards keeps appended keys out of the scan. For [k0, k1, k2] with k1
            // containing the room GUID, the scan starts at index 2, then at index 1 removes k1 and
            // appends k1' to give [k0, k2, k1'], and then only index 0 remains.
            for (int lightIndex = changedHouseDto.addedDefLightProGUID.Count - 1; lightIndex >= 0; lightIndex--) {
                string lightKey = changedHouseDto.addedDefLightProGUID[lightIndex];
                if (lightKey.Contains(roomDto.gUID)) {//房间默认灯具
                    string newLightKey = lightKey.Replace(roomDto.gUID, newRoomGUID);
                    changedHouseDto.addedDefLightProGUID.Remove(lightKey);
                    changedHouseDto.addedDefLightProGUID.Add(newLightKey);
                }
            }

            foreach (var light in roomDto.addLightList) {
                // Any default-light GUID containing the old room GUID is rebuilt entirely as the
                // new room GUID plus "_RoomDefLight", whatever else the old string held.
                if (!string.IsNullOrEmpty(light.productGUID) && light.productGUID.Contains(roomDto.gUID)) {//房间默认灯具
                    light.productGUID = newRoomGUID + "_RoomDefLight";
                }
            }
            #endregion

            // The room's own id and GUID change only after every reference has been matched
            // against the old value.
            AccurateDrawCreateGObj.current.ChangeGaiaGUID(roomDto.gUID, newRoomGUID);
            roomDto.id = "0";
            roomDto.gUID = newRoomGUID;
        }

        ShareMethods.shareMethods.AddLogStrMessage("ChangeCurDataRoomGUID  end ");
    }
    #endregion

    #region 修改点的数据
    private void ChangeCurDataPointGUID(HouseLayoutSolutionDto changedHouseDto) {
        ShareMethods.shareMethods.AddLogStrMessage("ChangeCurDataPointGUID  start ");
        foreach (var pointDto in changedHouseDto.PointList) {
            string newPointGUID = System.Guid.NewGuid().ToString();//生成新的GUID

            #region 墙和点之间的关联关系
            // Start and end are checked separately, so a wall whose two ends share a point gets
            // both ends relinked.
            foreach (var wallDto in changedHouseDto.WallList) {
                if (wallDto.BeginPointGUID == pointDto.gUID) {
                    wallDto.BeginPointGUID = newPointGUID;
                }
                if (wallDto.EndPointGUID == pointDto.gUID) {
                    wallDto.EndPointGUID = newPointGUID;
                }
            }
            #endregion

            #region 房间和点之间的关联关系
            foreach (var roomDto in changedHouseDto.RoomList) {
                // Every occurrence in a room's point list is replaced, not just the first. The
                // Contains check only avoids scanning rooms that lack the point.
                if (roomDto.PointGUIDList.Contains(pointDto.gUID)) {
                    for (int j = 0; j < roomDto.PointGUIDList.Count; j++) {
                        if (roomDto.PointGUIDList[j] == pointDto.gUID) {
                            roomDto.PointGUIDList[j] = newPointGUID;
                        }
                    }
                }
            }
            #endregion

            // Points are renamed last in their iteration, after walls and rooms have been matched
            // on the old GUID.
            AccurateDrawCreateGObj.current.ChangeGaiaGUID(pointDto.gUID, newPointGUID);
            pointDto.id = "0";
            pointDto.gUID = newPointGUID;
        }
        ShareMethods.shareMethods.AddLogStrMessage("ChangeCurDataPointGUID  end ");
    }
    #endregion

    #region 修改墙的数据
    private void ChangeCurDataWallGUID(HouseLayoutSolutionDto changedHouseDto) {
        ShareMethods.shareMethods.AddLogStrMessage("ChangeCurDataWallGUID  statr ");
        // Maps an opening's old GUID to its new GUID across all walls and across the door, window
        // and hole lists. Separate opening records that share a GUID end up with the same new
        // GUID.
        Dictionary<string, string> wallOtherDataGUIDs = new Dictionary<string, string>();
        // New wall GUIDs are made up front so each opening copy can relink both of its sides.
        Dictionary<string, string> wallNewGUIDs = new Dictionary<string, string>();
        // Walls with a null GUID get no entry, and a GUID that occurs twice keeps the first
        // generated value.
        foreach (var wallDto in changedHouseDto.WallList) {
            if (wallDto.gUID != null && !wallNewGUIDs.ContainsKey(wallDto.gUID)) {
                wallNewGUIDs.Add(wallDto.gUID, System.Guid.NewGuid().ToString());
            }
        }
        foreach (var wallDto in changedHouseDto.WallList) {
            // Uses the precomputed GUID so that openings on other walls that point here agree with
            // it. A wall with a null GUID draws a fresh, unmapped one.
            string newWallGUID = wallDto.gUID != null && wallNewGUIDs.ContainsKey(wallDto.gUID) ? wallNewGUIDs[wallDto.gUID] : System.Guid.NewGuid().ToString();//生成新的GUID
            #region 墙 和产品之间产生的 关联关系
            // Products hosted on this wall are moved to the wall's new GUID.
            foreach (var proDto in changedHouseDto.RoomProductDtoList) {
                if (proDto.wallGUID != null && proDto.wallGUID == wallDto.gUID) {
                    proDto.wallGUID = newWallGUID;
                }
            }
            #endregion
            #region 墙和门窗洞 产生的 关联关系
            foreach (var groupDd in wallDto.WallDoorList) {
                if (groupDd == null) {
                    continue;
                }

                groupDd.id = "0";

                // The first record seen for an old GUID creates the mapping. Later records with
                // that GUID reuse the same new value and are reported to ChangeGaiaGUID again.
                if (!wallOtherDataGUIDs.ContainsKey(groupDd.gUID)) {
                    string newGUID = System.Guid.NewGuid().ToString();
                    wallOtherDataGUIDs.Add(groupDd.gUID, newGUID);
                    AccurateDrawCreateGObj.current.ChangeGaiaGUID(groupDd.gUID, newGUID);
                    groupDd.gUID = newGUID;
                } else {
                    string newGUID = wallOtherDataGUIDs[groupDd.gUID];
                    AccurateDrawCreateGObj.current.ChangeGaiaGUID(groupDd.gUID, newGUID);
                    groupDd.gUID = newGUID;
                }

                // An opening relinks both of its sides, each to the new GUID of its wall.
                if (groupDd.wallGUID != null && wallNewGUIDs.ContainsKey(groupDd.wallGUID)) {
                    groupDd.wallGUID = wallNewGUIDs[groupDd.wallGUID];
                }
                if (groupDd.backWallGUID != null && wallNewGUIDs.ContainsKey(groupDd.backWallGUID)) {
                    groupDd.backWallGUID = wallNewGUIDs[groupDd.backWallGUID];
                }
            }
            foreach (var groupDd in wallDto.WallWindowList) {
                if (groupDd == null) {
                    continue;
                }
                groupDd.id = "0";

                // Window lights below are matched on the still-old groupDd.gUID, which is why
                // groupDd.gUID is only assigned after them.
                if (!wallOtherDataGUIDs.ContainsKey(groupDd.gUID)) {
                    string newGUID = System.Guid.NewGuid().ToString();
                    wallOtherDataGUIDs.Add(groupDd.gUID, newGUID);
                    AccurateDrawCreateGObj.current.ChangeGaiaGUID(groupDd.gUID, newGUID);


                    #region //修改关联的默认光带 XNTAddWinLight
                    // Backward scan with remove-and-append, as in the room step. Any key embedding
                    // the window GUID has that part substituted.
                    for (int g = changedHouseDto.addedDefLightProGUID.Count - 1; g >= 0; g--) {
                        string lightKey = changedHouseDto.addedDefLightProGUID[g];
                        if (lightKey.Contains(groupDd.gUID)) {//关联默认光带
                            string newLightKey = lightKey.Replace(groupDd.gUID, newGUID);
                            changedHouseDto.addedDefLightProGUID.Remove(lightKey);
                            changedHouseDto.addedDefLightProGUID.Add(newLightKey);
                        }
                    }
                    #endregion

                    #region 修改默认灯具的GUID关联关系
                    // Rooms are matched by the old wall GUID, which is still in their WallGUIDList
                    // because that list is rewritten only further down for this wall. Rooms marked
                    // deleted are skipped.
                    foreach (var roomDto in changedHouseDto.RoomList) {
                        if (roomDto == null || roomDto.DeleteStatus == 1) {
                            continue;
                        }

                        if (roomDto.WallGUIDList != null && roomDto.WallGUIDList.Contains(wallDto.gUID)) {//关联默认灯具
                            foreach (var light in roomDto.addLightList) {
                                if (!string.IsNullOrEmpty(light.productGUID) && light.productGUID == groupDd.gUID) {
                                    light.productGUID = newGUID;
                                }
                            }
                        }
                    }
                    #endregion


                    groupDd.gUID = newGUID;
                } else {
                    // A later record for the same window reuses the mapped GUID. Its lights were
                    // relinked with the first record only.
                    string newGUID = wallOtherDataGUIDs[groupDd.gUID];
                    AccurateDrawCreateGObj.current.ChangeGaiaGUID(groupDd.gUID, newGUID);
                    groupDd.gUID = newGUID;
                }

                if (groupDd.wallGUID != null && wallNewGUIDs.ContainsKey(groupDd.wallGUID)) {
                    groupDd.wallGUID = wallNewGUIDs[groupDd.wallGUID];
                }
                if (groupDd.backWallGUID != null && wallNewGUIDs.ContainsKey(groupDd.backWallGUID)) {
                    groupDd.backWallGUID = wallNewGUIDs[groupDd.backWallGUID];
                }
            }
            // Holes follow the same mapping and side relinking as doors, with no light handling.
            foreach (var groupDd in wallDto.WallHoleList) {
                if (groupDd == null) {
                    continue;
                }
                groupDd.id = "0";

                if (!wallOtherDataGUIDs.ContainsKey(groupDd.gUID)) {
                    string newGUID = System.Guid.NewGuid().ToString();
                    wallOtherDataGUIDs.Add(groupDd.gUID, newGUID);
                    AccurateDrawCreateGObj.current.ChangeGaiaGUID(groupDd.gUID, newGUID);
                    groupDd.gUID = newGUID;
                } else {
                    string newGUID = wallOtherDataGUIDs[groupDd.gUID];
                    AccurateDrawCreateGObj.current.ChangeGaiaGUID(groupDd.gUID, newGUID);
                    groupDd.gUID = newGUID;
                }

                if (groupDd.wallGUID != null && wallNewGUIDs.ContainsKey(groupDd.wallGUID)) {
                    groupDd.wallGUID = wallNewGUIDs[groupDd.wallGUID];
                }
                if (groupDd.backWallGUID != null && wallNewGUIDs.ContainsKey(groupDd.backWallGUID)) {
                    groupDd.backWallGUID = wallNewGUIDs[groupDd.backWallGUID];
                }
            }
            // Waist lines belong to this wall, so each non-null one takes the new wall GUID
            // without comparing.
            if (wallDto.YaoXianList != null && wallDto.YaoXianList.Count > 0) {
                for (int x = 0; x < wallDto.YaoXianList.Count; x++) {
                    if (wallDto.YaoXianList[x] == null) {
                        continue;
                    }
                    wallDto.YaoXianList[x].WallGUID = newWallGUID;
                }
            }
            #endregion
            #region 修改房间中包含的墙
            foreach (var roomDto in changedHouseDto.RoomList) {//修改房间中的墙关联关系
                // All occurrences in a room's wall list are replaced; null entries are skipped.
                if (roomDto.WallGUIDList.Contains(wallDto.gUID)) {
                    for (int j = 0; j < roomDto.WallGUIDList.Count; j++) {
                        if (roomDto.WallGUIDList[j] == null) {
                            continue;
                        }
                        if (roomDto.WallGUIDList[j] == wallDto.gUID) {
                            roomDto.WallGUIDList[j] = newWallGUID;
                        }
                    }
                }
            }
            #endregion

            #region 截图中墙的位置对应关系
            foreach (var item in changedHouseDto.HouseUsedCustomImage) {
                if (item == null) {
                    continue;
                }

                // A custom image whose WallGUID contains the old wall GUID has its whole WallGUID
                // replaced by the new one.
                if (item.WallGUID.Contains(wallDto.gUID)) {
                    item.WallGUID = newWallGUID;
                }
            }
            #endregion

            // The wall is renamed last, after rooms, products, openings and images have been
            // matched on the old GUID.
            AccurateDrawCreateGObj.current.ChangeGaiaGUID(wallDto.gUID, newWallGUID);
            wallDto.id = "0";
            wallDto.gUID = newWallGUID;
        }
        ShareMethods.shareMethods.AddLogStrMessage("ChangeCurDataWallGUID  end ");
    }
    #endregion

    /// <summary>
    /// Only stores the value into HouseOwnerRequestID.
    /// </summary>
    public void SetHouseOwnerRequestID(string ownerRequestID)
    {
        HouseOwnerRequestID = ownerRequestID;
    }

    [HideInInspector]
    //供其它客户端拉取数据时使用
    public string HouseOwnerRequestID;

}
