/*
 * Records, for each room of the given solution, the IDs of the products used in it, as a
 * comma-separated, duplicate-free string in the room's Products field. The sources are placed
 * products with their textures and trims, border lines, floor and ceiling, the wall sides facing
 * the room, and the doors, windows and holes on its walls. Product, texture and wall records are
 * found through ShareMethods and its current program data, not read from the argument, so both
 * must describe the same solution. As a side effect, game objects of products for which
 * isOnlyCreateIn3D is false are appended to ShareMethods.shareMethods.currentGroupObjs.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public partial class DrawRoomScript : MonoBehaviour {

    /// <summary>
    /// 将当前产品中,每个房间里包含的产品id 都记录保存到 roomDto  里面
    /// </summary>
    public void setSaveRoomProductIDs(HouseLayoutSolutionDto returnProgramData) {

        ShareMethods.shareMethods.AddLogStrMessage("setSaveRoomProductIDs");

        // Each room starts with an empty list; IDs keep the order in which they are first found.
        foreach (RoomDto rDto in returnProgramData.RoomList) {
            //房间
            List<string> productIDs = new List<string>();
            for (int productIndex = 0; productIndex < rDto.RoomProductDtoGUIDList.Count; productIndex++) {
                string gaiaGUID = rDto.RoomProductDtoGUIDList[productIndex];
                // A product that cannot be found or is marked deleted is skipped entirely, along
                // with its textures, trims and game object.
                RoomProductDto productDto = ShareMethods.GetProductDataByGUID(gaiaGUID);

                if (productDto == null || productDto.DeleteStatus == 1) {
                    continue;
                }

                if (!productIDs.Contains(productDto.productID)) {
                    productIDs.Add(productDto.productID);
                }

                #region 添加产品上的贴图
                // Textures are read from ShareMethods.currentProgramData, not from the argument,
                // and matched to the product by its GUID.
                foreach (var texInfo in ShareMethods.currentProgramData.roomProSubTexs) {
                    if (texInfo == null || texInfo.DeleteStatus == 1) {
                        continue;
                    }
                    // A category 22270 texture counts only when it has a GuiZaoNiTuAnImageURL.
                    if (texInfo.categoryID == 22270 && string.IsNullOrEmpty(texInfo.GuiZaoNiTuAnImageURL)) {
                        continue;
                    }

                    if (texInfo.roomProductGUID == gaiaGUID && !productIDs.Contains(texInfo.productID)) {
                        productIDs.Add(texInfo.productID);
                    }
                }
                #endregion

                #region 产品的 自定义工艺（叠压腰线，顶角线，踢脚线）
                // For each trim ID, null, empty or "0" means no trim, and the ID is not added.
                if (productDto.zhuZiDingXianID != null && productDto.zhuZiDingXianID != string.Empty && productDto.zhuZiDingXianID != "0" && !productIDs.Contains(productDto.zhuZiDingXianID))
                {
                    productIDs.Add(productDto.zhuZiDingXianID);
                }
                if (productDto.zhuZiTiJiaoXianID != null && productDto.zhuZiTiJiaoXianID != string.Empty && productDto.zhuZiTiJiaoXianID != "0" && !productIDs.Contains(productDto.zhuZiTiJiaoXianID))
                {
                    productIDs.Add(productDto.zhuZiTiJiaoXianID);
                }
                #endregion

                #region 产品的 两侧木板
                if (productDto.liangZhuTexProID != null && productDto.liangZhuTexProID != string.Empty && productDto.liangZhuTexProID != "0" && !productIDs.Contains(productDto.liangZhuTexProID))
                {
                    productIDs.Add(productDto.liangZhuTexProID);
                }
                #endregion

                #region 产品的内部腰线
                // Only waist lines with DeleteStatus 0 count. The waist-line texture and wall
                // texture are each added when set and not "0".
                if (productDto.zhuZiYaoXianList != null && productDto.zhuZiYaoXianList.Count > 0) {
                    foreach (var yao in productDto.zhuZiYaoXianList) {
                        if (yao != null && yao.DeleteStatus == 0) {
                            if (yao.YaoXianTex.ProductID != null && yao.YaoXianTex.ProductID != string.Empty && yao.YaoXianTex.ProductID != "0" && !productIDs.Contains(yao.YaoXianTex.ProductID)) {
                                productIDs.Add(yao.YaoXianTex.ProductID);
                            }
                            if (yao.WallTex != null && yao.WallTex.ProductID != null && yao.WallTex.ProductID != string.Empty && yao.WallTex.ProductID != "0" && !productIDs.Contains(yao.WallTex.ProductID)) {
                                productIDs.Add(yao.WallTex.ProductID);
                            }
                        }
                    }
                }
                #endregion

                #region 将需要截图的产品 添加到组合总 (就是墙壁所对着的产品才需要截图)
                // The object list is not cleared here, so objects from every room are appended to
                // it.
                if (!ShareMethods.shareMethods.isOnlyCreateIn3D(productDto.categoryID)) {//排除 3DonlyShow
                    GameObject productObj = ShareMethods.GetProductGObj(gaiaGUID);
                    if (productObj != null) {
                        ShareMethods.shareMethods.currentGroupObjs.Add(productObj);
                    }
                }
                #endregion
            }

            ShareMethods.shareMethods.AddLogStrMessage("SaveProgramDataToJson 快速复制样板间所需数据 1");

            #region 波打线
            // Deleted or null border entries are skipped. The border texture ID is added whenever
            // new; the floor texture ID only when it is non-empty.
            foreach (var item in rDto.BoDaXianList) {
                if (item == null || item.DeleteStatus == 1) {
                    continue;
                }

                if (!productIDs.Contains(item.BoDaXianTex.ProductID)) {
                    productIDs.Add(item.BoDaXianTex.ProductID);
                }
                if (item.FloorTex.ProductID != null && item.FloorTex.ProductID.Length > 0 && !productIDs.Contains(item.FloorTex.ProductID)) {
                    productIDs.Add(item.FloorTex.ProductID);
                }
            }
            #endregion

            #region 整个房间的地板
            // The room-wide floor and ceiling textures count only when their IDs are non-empty.
            if (rDto.FloorTex.ProductID != null && rDto.FloorTex.ProductID.Length > 0 && !productIDs.Contains(rDto.FloorTex.ProductID)) {
                productIDs.Add(rDto.FloorTex.ProductID);
            }
            #endregion

            #region 房间的天花板
            if (rDto.CeilingTex.ProductID != null && rDto.CeilingTex.ProductID.Length > 0 && !productIDs.Contains(rDto.CeilingTex.ProductID)) {
                productIDs.Add(rDto.CeilingTex.ProductID);
            }
            #endregion

            // Wall GUIDs that resolve to no wall are skipped.
            for (int w = 0; w < rDto.WallGUIDList.Count; w++) {

                var wallDto = ShareMethods.GetWallDataByGUID(rDto.WallGUIDList[w]);

                if (wallDto == null) {
                    continue;
                }

                RoomDto outRoom1 = null; RoomDto outRoom2 = null;
                // outRoom1 gates the A-side data and outRoom2 the B-side data. A wall whose two
                // sides both match this room contributes both sides, and a room GUID of five
                // characters or fewer never matches.
                ShareMethods.Get2DWallMeshInRoom(wallDto, out outRoom1, out outRoom2);
                if (outRoom1 != null && outRoom1.gUID.Length > 5 && outRoom1.gUID == rDto.gUID) {
                    if (wallDto.WallMeshATex.ProductID != null && wallDto.WallMeshATex.ProductID.Length > 0 && !productIDs.Contains(wallDto.WallMeshATex.ProductID)) {
                        productIDs.Add(wallDto.WallMeshATex.ProductID);
                    }

                    if (wallDto.WallMeshATiJiaoXianID != null && wallDto.WallMeshATiJiaoXianID.Length > 0 && !productIDs.Contains(wallDto.WallMeshATiJiaoXianID)) {
                        productIDs.Add(wallDto.WallMeshATiJiaoXianID);
                    }

                    if (wallDto.WallMeshADingXianID != null && wallDto.WallMeshADingXianID.Length > 0 && !productIDs.Contains(wallDto.WallMeshADingXianID)) {
                        productIDs.Add(wallDto.WallMeshADingXianID);
                    }

                    #region 叠压腰线
                    foreach (var item in wallDto.YaoXianList) {
                        // Only waist lines on mesh "a" belong to the A side.
                        if (item.WallMeshName == "a") {
                            if (item.WallTex.ProductID != null && item.WallTex.ProductID.Length > 0 && !productIDs.Contains(item.WallTex.ProductID)) {
                                productIDs.Add(item.WallTex.ProductID);
                            }
                            if (item.YaoXianTex.ProductID != null && item.YaoXianTex.ProductID.Length > 0 && !productIDs.Contains(item.YaoXianTex.ProductID)) {
                                productIDs.Add(item.YaoXianTex.ProductID);
                            }
                        }
                    }
                    #endregion
                }
                if (outRoom2 != null && outRoom2.gUID.Length > 5 && outRoom2.gUID == rDto.gUID) {
                    if (wallDto.WallMeshBTex.ProductID != null && wallDto.WallMeshBTex.ProductID.Length > 0 && !productIDs.Contains(wallDto.WallMeshBTex.ProductID)) {
                        productIDs.Add(wallDto.WallMeshBTex.ProductID);
                    }

                    // The B side adds the WallMeshB skirting and crown IDs.
                    if (wallDto.WallMeshBTiJiaoXianID != null && wallDto.WallMeshBTiJiaoXianID.Length > 0 && !productIDs.Contains(wallDto.WallMeshBTiJiaoXianID)) {
                        productIDs.Add(wallDto.WallMeshBTiJiaoXianID);
                    }

                    if (wallDto.WallMeshBDingXianID != null && wallDto.WallMeshBDingXianID.Length > 0 && !productIDs.Contains(wallDto.WallMeshBDingXianID)) {
                        productIDs.Add(wallDto.WallMeshBDingXianID);
                    }

                    #region 叠压腰线
                    // Only waist lines on mesh "b" belong to the B side.
                    foreach (var item in wallDto.YaoXianList) {
                        if (item.WallMeshName == "b") {
                            if (item.WallTex.ProductID != null && item.WallTex.ProductID.Length > 0 && !productIDs.Contains(item.WallTex.ProductID)) {
                                productIDs.Add(item.WallTex.ProductID);
                            }
                            if (item.YaoXianTex.ProductID != null && item.YaoXianTex.ProductID.Length > 0 && !productIDs.Contains(item.YaoXianTex.ProductID)) {
                                productIDs.Add(item.YaoXianTex.ProductID);
                            }
                        }
                    }
                    #endregion
                }

                #region 墙,门,窗户,洞,上挂着的相关产品
                // Openings are not filtered by side, so an opening on a wall listed by two rooms
                // counts for both. Null, deleted and isGaiaDefault entries are skipped.
                if (wallDto.WallDoorList != null && wallDto.WallDoorList.Count > 0) {
                    foreach (var wdItem in wallDto.WallDoorList) {
                        if (wdItem == null || wdItem.DeleteStatus == 1 || wdItem.isGaiaDefault) {
                            continue;
                        }

                        if (!productIDs.Contains(wdItem.doorProductID)) {
                            productIDs.Add(wdItem.doorProductID);
                        }
                    }
                }
                if (wallDto.WallWindowList != null && wallDto.WallWindowList.Count > 0) {
                    foreach (var wdItem in wallDto.WallWindowList) {
                        if (wdItem == null || wdItem.DeleteStatus == 1 || wdItem.isGaiaDefault) {
                            continue;
                        }

                        if (!productIDs.Contains(wdItem.doorProductID)) {
                            productIDs.Add(wdItem.doorProductID);
                        }
                    }
                }
                if (wallDto.WallHoleList != null && wallDto.WallHoleList.Count > 0) {
                    foreach (var wdItem in wallDto.WallHoleList) {
                        if (wdItem == null || wdItem.DeleteStatus == 1 || wdItem.isGaiaDefault) {
                            continue;
                        }

                        if (!productIDs.Contains(wdItem.doorProductID)) {
                            productIDs.Add(wdItem.doorProductID);
                        }
                    }
                }
                #endregion
            }

            // Builds the same result as joining with commas: ["12", "34", "56"] becomes
            // "12,34,56", and an empty list leaves an empty string.
            rDto.Products = string.Empty;
            for (int i = 0; i < productIDs.Count; i++) {

                if (i == productIDs.Count - 1) {
                    rDto.Products += productIDs[i];
                } else {
                    rDto.Products = rDto.Products + productIDs[i] + ",";
                }
            }
        }
    }
}
