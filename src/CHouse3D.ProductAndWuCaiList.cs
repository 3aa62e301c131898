/*
 * Builds, for one room, a merged list of ProductDtos entries. Each entry carries a count, price
 * and amount, and surface items also carry an area that adds up across the room. The single method
 * first walks the room's placed products, then its walls (openings, wall faces and their YaoXian
 * lines), then the sub-textures held in the program data, then the room's BoDaXian list, and
 * finally the floor and ceiling textures. At each step it creates an entry for an unseen product
 * ID or adds to the existing one. Product and price details come from batched CSencesController
 * lookups, and each ID list is gathered in a pass before the loop that reads the lookup. The field
 * alreadydetectionwall is cleared at the start and records each wall handled, and a last pass
 * turns summed areas into piece counts and refreshes display fields.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Runtime.InteropServices;
using System;

public partial class CHouse3D : MonoBehaviour {
    /// <summary>
    /// Fills pros with at most one entry per product ID. ProductsListContainsIsHave decides whether
    /// a new entry is added, and GetProductsData returns the existing entry to update. Every step
    /// appends to or edits the same list, so the order of the sections below decides which values
    /// an entry starts with. The final section then overwrites count, amount, name, image and sale
    /// flag for the entries it finds.
    /// </summary>
    public void GetProductAndWuCaiList(RoomDto _room, out List<ProductDtos> pros)
    {
        // The list is created before the null test, so a null room yields an empty list instead of
        // leaving pros unassigned.
        pros = new List<ProductDtos>();

        // A null room skips every stage and its diagnosis messages, so nothing is looked up and
        // the shared field is not cleared.
        if (_room != null)
        {
            // alreadydetectionwall is a field that outlives this call. Clearing it here means the
            // once-per-wall test in the second wall loop only covers walls seen during this call.
            // That loop appends each handled wall GUID with an underscore before it.
            alreadydetectionwall = string.Empty;
            // The diagnosis messages mark the end of each stage. The last message written tells
            // how far a call got.
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("GetProductAndWuCaiList begin");
            #region 家具
            // First pass over the placed products gathers the distinct price IDs, so all prices
            // come back from one fnGetProductPricesByPriceIDs call instead of one call per
            // product. Records that are missing, marked DeleteStatus 1 or have no productID are
            // skipped with the same test the later passes use. The price set therefore matches the
            // products that are counted.
            List<string> productpriceIDS = new List<string>();

            foreach (string gid in _room.RoomProductDtoGUIDList)
            {                
                // Each GUID is resolved to its stored record again in every pass. The three passes
                // are independent loops over the same GUID list.
                RoomProductDto roomProdotuct = ShareMethods.GetProductDataByGUID(gid);
                if (roomProdotuct == null || roomProdotuct.DeleteStatus == 1 || roomProdotuct.productID == null)
                {
                    continue;
                }

                // A price ID shared by several products is requested once. A null price ID is not
                // filtered out here and is added like any other value.
                if (!productpriceIDS.Contains(roomProdotuct.productPriceID))
                {
                    productpriceIDS.Add(roomProdotuct.productPriceID);
                }
            }

            // pPrices is keyed by the integer form of a price ID. With no price IDs the lookup is
            // skipped and the dictionary stays empty, so each product keeps its stored price.
            Dictionary<int, float> pPrices = new Dictionary<int, float>();
            if (productpriceIDS != null && productpriceIDS.Count > 0)
            {
                // The IDs are sent as one comma-joined string. For example, "12" and "40" are sent
                // as "12,40".
                CSencesController.Instance.fnGetProductPricesByPriceIDs(string.Join(",", productpriceIDS.ToArray()), out pPrices);
            }

            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("GetProductAndWuCaiList fnGetProductPricesByPriceIDs end");

            // inFoCaches holds details for the products attached to placed items. The lookup below
            // fills it, and the third pass reads it when those attachments become area-based
            // entries.
            Dictionary<int, Products> inFoCaches = new Dictionary<int, Products>();

            #region 梁顶处理以及吊顶踢脚线，吊顶找平的产品ID
            // Second pass gathers the distinct attachment IDs: the ProductFloor product of
            // category 10130 items and the liangZhuTexProID of any item. IDs that are null, empty
            // or "0" are left out, so only real attachments are requested.
            List<string> needdetialpids = new List<string>();
            foreach (string gid in _room.RoomProductDtoGUIDList)
            {
                RoomProductDto roomProdotuct = ShareMethods.GetProductDataByGUID(gid);
                if (roomProdotuct == null || roomProdotuct.DeleteStatus == 1 || roomProdotuct.productID == null)
                {
                    continue;
                }
            
                // Only category 10130 items give their ProductFloor product. The third pass
                // repeats the same category test when it adds the matching area.
                if (roomProdotuct.categoryID == 10130)
                {
                    // The non-null check comes first in the condition, so Length and Contains are
                    // only evaluated on a real string.
                    if (roomProdotuct.ProductFloor.ProductID != null && roomProdotuct.ProductFloor.ProductID != "0" && roomProdotuct.ProductFloor.ProductID.Length > 0
                      && !needdetialpids.Contains(roomProdotuct.ProductFloor.ProductID))
                    {
                        needdetialpids.Add(roomProdotuct.ProductFloor.ProductID);
                    }
                }
                // liangZhuTexProID is gathered for items of any category, unlike ProductFloor.
                if (roomProdotuct.liangZhuTexProID != null && roomProdotuct.liangZhuTexProID != "0" && roomProdotuct.liangZhuTexProID.Length > 0
                          && !needdetialpids.Contains(roomProdotuct.liangZhuTexProID))
                {
                    needdetialpids.Add(roomProdotuct.liangZhuTexProID);
                }                
            }
            // One batched lookup covers all attachment IDs, and the result is keyed by integer
            // product ID. An attachment whose ID is missing from the result never gets an entry in
            // the third pass.
            CSencesController.Instance.GetProductInfoByProducts(string.Join(",", needdetialpids.ToArray()), out inFoCaches);
            #endregion
            // Third pass creates or updates the entry for each placed product, then for its
            // attachments. A product seen again raises the existing entry instead of adding a
            // second one.
            foreach (string gid in _room.RoomProductDtoGUIDList)           
            {                
                RoomProductDto roomProdotuct = ShareMethods.GetProductDataByGUID(gid);
                if (roomProdotuct == null || roomProdotuct.DeleteStatus == 1 || roomProdotuct.productID == null)
                {
                    continue;
                }

                // A true result from ProductsListContainsIsHave leads to a new entry. Otherwise
                // the existing entry with the same product ID is fetched and incremented. This
                // call passes the product's price ID, while GetProductsData in the else branch
                // receives only the product ID.
                if (ProductsListContainsIsHave(pros, roomProdotuct.productID, roomProdotuct.productPriceID, false))
                {                    
                    ProductDtos wucaitmp = new ProductDtos();
                    wucaitmp.RoomGUID = _room.gUID;
                    // productID is non-null after the filter above, but int.Parse still requires a
                    // decimal integer string.
                    wucaitmp.productID = int.Parse(roomProdotuct.productID);
                    wucaitmp.price = roomProdotuct.price;
                    wucaitmp.count = 1;
                    wucaitmp.productPriceID = roomProdotuct.productPriceID;
                    wucaitmp.amount = roomProdotuct.price;
                    wucaitmp.isWucai = 0;
                    // A fetched price replaces the stored one when the lookup returned one for
                    // this price ID. For example, stored price 100 and pPrices[7] = 120 for price
                    // ID "7" give price 120 and amount 120. A null price ID is tested first,
                    // because int.Parse would not accept it.
                    if (roomProdotuct.productPriceID!=null&&pPrices.ContainsKey(int.Parse(roomProdotuct.productPriceID)))
                    {
                        wucaitmp.price = pPrices[int.Parse(roomProdotuct.productPriceID)];
                        wucaitmp.amount = wucaitmp.price;
                    }

                    pros.Add(wucaitmp);
                }
                else
                {
                    // For a repeat, count rises by one and amount grows by the entry's own price,
                    // not by this record's price. For example, price 120, count 1 and amount 120
                    // become count 2 and amount 240.
                    ProductDtos wucaitmp = GetProductsData(pros, roomProdotuct.productID, false);
                    wucaitmp.count += 1;

                    wucaitmp.amount += wucaitmp.price;
                }

                #region 梁顶处理以及吊顶踢脚线，吊顶找平
                // A category 10130 item with a ProductFloor product adds length × height from its
                // realSize to that product's area.
                if (roomProdotuct.categoryID == 10130)
                {
                    if (roomProdotuct.ProductFloor.ProductID != null && roomProdotuct.ProductFloor.ProductID != "0" && roomProdotuct.ProductFloor.ProductID.Length > 0)
                    {
                        // realSize is an underscore-separated triple read as length, width,
                        // height, and only the first and third parts are used here. For example,
                        // "3000_200_2800" gives 3000 × 2800 = 8,400,000. A triple without exactly
                        // three parts, or one that fails to parse, leaves area at 0, yet the entry
                        // is still created or updated.
                        string[] realsizes = roomProdotuct.realSize.Split('_');
                        float length = 0;
                        float height = 0;
                        float area = 0;
                        if (realsizes.Length == 3 && float.TryParse(realsizes[0], out length) && float.TryParse(realsizes[2], out height))
                        {
                            area = length * height;
                        }
                        // A new attachment entry is added only when its ID parses and its details
                        // are in inFoCaches; otherwise the attachment is left out. The new entry
                        // starts with count 1 and amount equal to the default price. The final
                        // pass recomputes count and amount from the summed area.
                        if (ProductsListContainsIsHave(pros, roomProdotuct.ProductFloor.ProductID, null, false))
                        {
                            int pid = 0;
                            if (int.TryParse(roomProdotuct.ProductFloor.ProductID, out pid) && inFoCaches.ContainsKey(pid))
                            {

                                Products product = inFoCaches[pid];
                                ProductDtos wucaitmp = new ProductDtos();
                                wucaitmp.RoomGUID = _room.gUID;
                                wucaitmp.productID = int.Parse(roomProdotuct.ProductFloor.ProductID);
                                wucaitmp.wallpaintRGB = string.Empty;
                                wucaitmp.area = 0;
                                wucaitmp.area = area;
                                wucaitmp.price = product.DefaultFinallyPrice;
                                wucaitmp.productPriceID = product.DefaultPriceID + string.Empty;
                                wucaitmp.IfShowPrice = product.CanSell;
                                wucaitmp.imagepath = product.SmallImageURL;
                                wucaitmp.name = product.Name;
                                wucaitmp.isWucai = 1;
                                wucaitmp.count = 1;
                                wucaitmp.amount = product.DefaultFinallyPrice;
                                wucaitmp.AreaSizeSquareMeters = product.AreaSizeSquareMeters;
                                pros.Add(wucaitmp);
                            }
                        }
                        else
                        {
                            // An existing attachment entry only gains area here. Its count and
                            // amount are left for the final pass to derive from the total area.
                            ProductDtos wucaitmp = GetProductsData(pros, roomProdotuct.ProductFloor.ProductID, false);
                            wucaitmp.area += area;

                        }
                    }
                }
                // A liangZhuTexProID product is measured by the full surface of the item's box:
                // all six faces, 2 × (lw + lh + wh). For example, realSize "1000_200_300" gives
                // (200,000 + 300,000 + 60,000) × 2 = 1,120,000. All three parts must parse,
                // otherwise the area is 0.
                if (roomProdotuct.liangZhuTexProID != null && roomProdotuct.liangZhuTexProID != "0" && roomProdotuct.liangZhuTexProID.Length > 0)
                {
                    string[] realsizes = roomProdotuct.realSize.Split('_');
                    float length = 0;
                    float width = 0;
                    float height = 0;
                    float area = 0;
                    if (realsizes.Length == 3 && float.TryParse(realsizes[0], out length)
                        && float.TryParse(realsizes[1], out width) && float.TryParse(realsizes[2], out height))
                    {
                        area = (length * width + length * height + width * height) * 2;
                    }
                    // This uses the same create-or-accumulate rule as the ProductFloor branch: a
                    // new entry needs cached details, and an existing entry only gains area.
                    if (ProductsListContainsIsHave(pros, roomProdotuct.liangZhuTexProID, null, false))
                    {
                        int pid = 0;
                        if (int.TryParse(roomProdotuct.liangZhuTexProID, out pid) && inFoCaches.ContainsKey(pid))
                        {

                            Products product = inFoCaches[pid];
                            ProductDtos wucaitmp = new ProductDtos();
                            wucaitmp.RoomGUID = _room.gUID;
                            wucaitmp.productID = int.Parse(roomProdotuct.liangZhuTexProID);
                            wucaitmp.wallpaintRGB = string.Empty;
                            wucaitmp.area = 0;
                            wucaitmp.area = area;
                            wucaitmp.price = product.DefaultFinallyPrice;
                            wucaitmp.productPriceID = product.DefaultPriceID + string.Empty;
                            wucaitmp.IfShowPrice = product.CanSell;
                            wucaitmp.imagepath = product.SmallImageURL;
                            wucaitmp.name = product.Name;
                            wucaitmp.isWucai = 1;
                            wucaitmp.count = 1;
                            wucaitmp.amount = product.DefaultFinallyPrice;
                            wucaitmp.AreaSizeSquareMeters = product.AreaSizeSquareMeters;
                            pros.Add(wucaitmp);
                        }
                    }
                    else
                    {
                        ProductDtos wucaitmp = GetProductsData(pros, roomProdotuct.liangZhuTexProID, false);
                        wucaitmp.area += area;

                    }
                }
                #endregion
            }
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("GetProductAndWuCaiList product end");
            #endregion

            // productItemIDS collects the IDs from the first wall pass and the BoDaXian pass
            // below, and they are looked up together before the second wall loop. That covers
            // doors, windows, holes, face textures, TiJiaoXian and DingXian IDs, YaoXian products
            // and BoDaXian textures.
            List<string> productItemIDS = new List<string>();
            #region 墙
            // First wall pass only gathers IDs and creates no entries. Walls that are missing or
            // marked DeleteStatus 1 are skipped here and in the second pass.
            foreach (string wallgid in _room.WallGUIDList)
            {               
                RoomWallDto roomwallObj = ShareMethods.GetWallDataByGUID(wallgid);
                if (roomwallObj == null || roomwallObj.DeleteStatus == 1)
                {
                    continue;
                }

                if (roomwallObj.WallDoorList != null && roomwallObj.WallDoorList.Count > 0)
                {
                    foreach (RoomWallDoorDto roomwallDoor in roomwallObj.WallDoorList)
                    {
                        // Openings flagged isGaiaDefault are not gathered. The second loop still
                        // subtracts their area but does not list them as products.
                        if (roomwallDoor == null || roomwallDoor.DeleteStatus == 1 || roomwallDoor.isGaiaDefault)
                        {
                            continue;
                        }

                        if (!productItemIDS.Contains(roomwallDoor.doorProductID))
                        {
                            productItemIDS.Add(roomwallDoor.doorProductID);
                        }
                    }
                }
                if (roomwallObj.WallWindowList != null && roomwallObj.WallWindowList.Count > 0)
                {
                    foreach (RoomWallWindowDto roomwallWindow in roomwallObj.WallWindowList)
                    {
                        if (roomwallWindow == null || roomwallWindow.DeleteStatus == 1 || roomwallWindow.isGaiaDefault)
                        {
                            continue;
                        }

                        // Windows and holes keep their product ID in a field that is also named
                        // doorProductID.
                        if (!productItemIDS.Contains(roomwallWindow.doorProductID))
                        {
                            productItemIDS.Add(roomwallWindow.doorProductID);
                        }
                    }
                }
                if (roomwallObj.WallHoleList != null && roomwallObj.WallHoleList.Count > 0)
                {
                    foreach (RoomWallHoleDto roomwallHole in roomwallObj.WallHoleList)
                    {
                        if (roomwallHole == null || roomwallHole.DeleteStatus == 1 || roomwallHole.isGaiaDefault)
                        {
                            continue;
                        }
                        if (!productItemIDS.Contains(roomwallHole.doorProductID))
                        {
                            productItemIDS.Add(roomwallHole.doorProductID);
                        }
                    }
                }

                #region 找到在此处房间的两个墙

                // Get2DWallMeshInRoom gives the rooms on the wall's two sides. Side A belongs to
                // this room when firstroom is this room, and side B when secondroom is. A GUID of
                // five characters or fewer counts as no room.
                RoomDto firstroom = null, secondroom = null;
                ShareMethods.Get2DWallMeshInRoom(roomwallObj, out firstroom, out secondroom);
                //---------A面-------
                if (firstroom != null && firstroom.gUID.Length > 5 && firstroom.gUID == _room.gUID)
                {
                    // Face texture IDs are compared with the string "0", so they may be any
                    // non-empty text other than "0".
                    if (roomwallObj.WallmeshATextureID != null && roomwallObj.WallmeshATextureID.Length > 0 && roomwallObj.WallmeshATextureID != "0")
                    {
                        if (!productItemIDS.Contains(roomwallObj.WallmeshATextureID))
                            productItemIDS.Add(roomwallObj.WallmeshATextureID);
                    }
                    // TiJiaoXian and DingXian IDs are parsed before the comparison with 0. They
                    // must therefore be numeric strings, and a value such as "00" also counts as
                    // empty.
                    if (roomwallObj.WallMeshATiJiaoXianID != null && roomwallObj.WallMeshATiJiaoXianID.Length > 0&&int.Parse(roomwallObj.WallMeshATiJiaoXianID)!=0)
                    {
                        if (!productItemIDS.Contains(roomwallObj.WallMeshATiJiaoXianID))
                            productItemIDS.Add(roomwallObj.WallMeshATiJiaoXianID);
                    }
                    if (roomwallObj.WallMeshADingXianID != null && roomwallObj.WallMeshADingXianID.Length > 0&&int.Parse(roomwallObj.WallMeshADingXianID)!=0)
                    {
                        if (!productItemIDS.Contains(roomwallObj.WallMeshADingXianID))
                            productItemIDS.Add(roomwallObj.WallMeshADingXianID);
                    }
                    // YaoXian products are gathered from every non-null line of the wall. The side
                    // and DeleteStatus filters of the second loop are not applied here, so the
                    // lookup can request IDs that are never listed.
                    if (roomwallObj.YaoXianList != null && roomwallObj.YaoXianList.Count > 0)
                    {
                        foreach (YaoXianDto yaoxian in roomwallObj.YaoXianList)
                        {
                            if (yaoxian == null)
                            {
                                continue;
                            }
                            // The texture object is null-checked before its ProductID is read, and
                            // both the line's own product and its WallTex product are gathered.
                            if (yaoxian.YaoXianTex != null && !string.IsNullOrEmpty(yaoxian.YaoXianTex.ProductID))
                            {
                                if (!productItemIDS.Contains(yaoxian.YaoXianTex.ProductID))
                                    productItemIDS.Add(yaoxian.YaoXianTex.ProductID);
                            }
                            if (yaoxian.WallTex != null && !string.IsNullOrEmpty(yaoxian.WallTex.ProductID))
                            {
                                if (!productItemIDS.Contains(yaoxian.WallTex.ProductID))
                                    productItemIDS.Add(yaoxian.WallTex.ProductID);
                            }
                        }
                    }
                }
                //----------B面---------
                if (secondroom != null && secondroom.gUID.Length > 5 && secondroom.gUID == _room.gUID)
                {
                    // Side B gathers the same kinds of IDs as side A from its own B fields. The
                    // YaoXian list is shared by both sides and is walked again here.
                    if (roomwallObj.WallmeshBTextureID != null && roomwallObj.WallmeshBTextureID.Length > 0 && roomwallObj.WallmeshBTextureID != "0")
                    {
                        if (!productItemIDS.Contains(roomwallObj.WallmeshBTextureID))
                            productItemIDS.Add(roomwallObj.WallmeshBTextureID);
                    }
                    if (roomwallObj.WallMeshBTiJiaoXianID != null && roomwallObj.WallMeshBTiJiaoXianID.Length > 0 && int.Parse(roomwallObj.WallMeshBTiJiaoXianID)!=0)
                    {
                        if (!productItemIDS.Contains(roomwallObj.WallMeshBTiJiaoXianID))
                            productItemIDS.Add(roomwallObj.WallMeshBTiJiaoXianID);
                    }
                    if (roomwallObj.WallMeshBDingXianID != null && roomwallObj.WallMeshBDingXianID.Length > 0 && int.Parse(roomwallObj.WallMeshBDingXianID)!=0)
                    {
                        if (!productItemIDS.Contains(roomwallObj.WallMeshBDingXianID))
                            productItemIDS.Add(roomwallObj.WallMeshBDingXianID);
                    }
                    if (roomwallObj.YaoXianList != null && roomwallObj.YaoXianList.Count > 0)
                    {
                        foreach (YaoXianDto yaoxian in roomwallObj.YaoXianList)
                        {
                            if (yaoxian == null)
                            {
                                continue;
                            }
                            if (yaoxian.YaoXianTex != null && !string.IsNullOrEmpty(yaoxian.YaoXianTex.ProductID))
                            {
                                if (!productItemIDS.Contains(yaoxian.YaoXianTex.ProductID))
                                    productItemIDS.Add(yaoxian.YaoXianTex.ProductID);
                            }
                            if (yaoxian.WallTex != null && !string.IsNullOrEmpty(yaoxian.WallTex.ProductID))
                            {
                                if (!productItemIDS.Contains(yaoxian.WallTex.ProductID))
                                    productItemIDS.Add(yaoxian.WallTex.ProductID);
                            }
                        }
                    }
                }
                #endregion
            }
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("GetProductAndWuCaiList room wall id end");
            #endregion

            #region 波打线
            // Each live BoDaXian item gives two IDs, its BoDaXianTex product and its FloorTex
            // product, and each is added once.
            if (_room.BoDaXianList != null && _room.BoDaXianList.Count > 0)
            {
                foreach (BoDaXianDto item in _room.BoDaXianList)
                {
                    if (item == null || item.DeleteStatus == 1)
                    {
                        continue;
                    }

                    if (item.BoDaXianTex.ProductID!=null&&item.BoDaXianTex.ProductID.Length>0)
                    {
                        if (!productItemIDS.Contains(item.BoDaXianTex.ProductID))
                            productItemIDS.Add(item.BoDaXianTex.ProductID);
                    }
                    if (item.FloorTex.ProductID != null && item.FloorTex.ProductID.Length > 0)
                    {
                        if (!productItemIDS.Contains(item.FloorTex.ProductID))
                            productItemIDS.Add(item.FloorTex.ProductID);
                    }
                }
            }
            #endregion
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("GetProductAndWuCaiList bodaxian id end");
            // inFoCachesProduct stays empty when no IDs were gathered. Every later ContainsKey
            // test then fails, so entries fall back to price 0 or are skipped.
            Dictionary<int, Products> inFoCachesProduct = new Dictionary<int, Products>();
            #region 判断配件、门
            if (productItemIDS != null && productItemIDS.Count > 0)
            {
                CSencesController.Instance.GetProductInfoByProducts(string.Join(",", productItemIDS.ToArray()), out inFoCachesProduct);
            }
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("GetProductAndWuCaiList GetProductInfoByProducts");
            // Second wall pass measures each face that belongs to this room and removes its
            // openings. It splits the face at its YaoXian line heights and adds the resulting
            // areas and the opening products to the list.
            foreach (string wallgid in _room.WallGUIDList)
            {                
                RoomWallDto roomwallObj = ShareMethods.GetWallDataByGUID(wallgid);

                if (roomwallObj == null || roomwallObj.DeleteStatus == 1)
                {
                    continue;
                }
                RoomDto firstroom = null, secondroom = null;
                ShareMethods.Get2DWallMeshInRoom(roomwallObj, out firstroom, out secondroom);
                bool isoneA = false;
                bool isoneB = false;
                // isoneA and isoneB are worked out again with the same test as the first pass. The
                // two passes therefore agree on which sides this room owns.
                if (firstroom != null && firstroom.gUID.Length > 5 && firstroom.gUID == _room.gUID)
                {
                    isoneA = true;
                }
                if (secondroom != null && secondroom.gUID.Length > 5 && secondroom.gUID == _room.gUID)
                {
                    isoneB = true;
                }
                // Atihuaqiang and Ahuajiaqiang hold two MarginFloor heights taken from the lines
                // on the owned side, and Ayixianid and Aerxianid are the GUIDs of the lines they
                // came from. A height of 0 means no line of that rank was found.
                float Atihuaqiang = 0;
                float Ahuajiaqiang = 0;
                bool hasuponheigui = false;
                string Ayixianid = string.Empty;
                string Aerxianid = string.Empty;
                // Because of the else-if below, side B's lines are scanned only when side A is not
                // owned. The heights found here are then used by both face blocks further down.
                if (isoneA)
                {
                    if (roomwallObj.YaoXianList != null && roomwallObj.YaoXianList.Count > 0)
                    {
                        foreach (YaoXianDto yaoxian in roomwallObj.YaoXianList)
                        {
                            if (yaoxian == null || yaoxian.DeleteStatus == 1)
                            {
                                continue;
                            }
                            // On side A, lines whose WallMeshName contains "b" in any letter case
                            // are skipped. Side B skips names containing "a".
                            if (yaoxian.WallMeshName.ToLower().Contains("b"))
                            {
                                continue;
                            }

                            // The lowest MarginFloor ends up in Atihuaqiang. For example, with
                            // margins 2400 then 900, the first line sets Atihuaqiang to 2400. The
                            // second line, 900 < 2400, moves 2400 into Ahuajiaqiang and the first
                            // GUID into Aerxianid, and leaves 900 with the second GUID in
                            // Ayixianid. With three or more lines, any line not lower than the
                            // current lowest overwrites Ahuajiaqiang and Aerxianid.
                            if (!hasuponheigui)
                            {
                                Atihuaqiang = (float)yaoxian.MarginFloor;
                                Ayixianid = yaoxian.GUID;
                                hasuponheigui = true;
                            }
                            else
                            {
                                if (Atihuaqiang > yaoxian.MarginFloor)
                                {
                                    Ahuajiaqiang = Atihuaqiang;
                                    Atihuaqiang = (float)yaoxian.MarginFloor;
                                    Aerxianid = Ayixianid;
                                    Ayixianid = yaoxian.GUID;
                                }
                                else
                                {
                                    Ahuajiaqiang = (float)yaoxian.MarginFloor;
                                    Aerxianid = yaoxian.GUID;
                                }
                            }
                        }
                    }
                    
                }
                else if(isoneB)
                {
                    if (roomwallObj.YaoXianList != null && roomwallObj.YaoXianList.Count > 0)
                    {
                        foreach (YaoXianDto yaoxian in roomwallObj.YaoXianList)
                        {
                            if (yaoxian == null || yaoxian.DeleteStatus == 1)
                            {
                                continue;
                            }
                            if (yaoxian.WallMeshName.ToLower().Contains("a"))
                            {
                                continue;
                            }

                            // This uses the same ordering as side A and writes the same variables,
                            // so the code below does not need to know which side supplied them.
                            if (!hasuponheigui)
                            {
                                Atihuaqiang = (float)yaoxian.MarginFloor;
                                Ayixianid = yaoxian.GUID;
                                hasuponheigui = true;
                            }
                            else
                            {
                                if (Atihuaqiang > yaoxian.MarginFloor)
                                {
                                    Ahuajiaqiang = Atihuaqiang;
                                    Atihuaqiang = (float)yaoxian.MarginFloor;
                                    Aerxianid = Ayixianid;
                                    Ayixianid = yaoxian.GUID;
                                }
                                else
                                {
                                    Ahuajiaqiang = (float)yaoxian.MarginFloor;
                                    Aerxianid = yaoxian.GUID;
                                }
                            }
                        }
                    }                    
                }
                // Face width is the distance between the wall's begin and end points times the
                // project Scale. Face height is the room height times exceptNum times Scale. For
                // example, points 4 units apart with Scale 1000 give a width of 4000; with a
                // height of 2800, zimianji is 11,200,000 before openings are removed.
                RoomPointDto first = null;
                RoomPointDto second = null;
                ShareMethods.GetWallBeginAndEndPoint(roomwallObj, out first, out second);
                Vector2 center1 = new Vector2(first.x,first.y);
                Vector2 center2 = new Vector2(second.x , second.y );
                float awidth = Vector2.Distance(center1, center2)* (float)ShareMethods.currentProgramData.Scale;
                float aheight = ShareMethods.returnRoomHeight(_room) * ShareMethods.exceptNum * (float)ShareMethods.currentProgramData.Scale;
                double zimianji = awidth * aheight;

                // The face is split at the two line heights: ahuajia is the band above
                // Ahuajiaqiang, and atihua is the band between the two lines. For example, width
                // 4000, height 2800 and lines at 900 and 2400 give ahuajia = 4000 × 400 =
                // 1,600,000 and atihua = 4000 × 1900 − 1,600,000 = 6,000,000. With one line,
                // atihua is everything above it and ahuajia stays 0; with none, both stay 0.
                double atihua = 0;
                double ahuajia = 0;
                if (Ahuajiaqiang > 0)
                {
                    ahuajia = awidth * (aheight - Ahuajiaqiang);
                    atihua = awidth * (aheight - Atihuaqiang) - ahuajia;
                }
                else if (Atihuaqiang > 0)
                {
                    atihua = awidth * (aheight - Atihuaqiang);
                }
                // amenhumianji collects opening area below the lowest line, atihuaanmuban collects
                // opening area between the lines, and ahuajiamuban collects opening area above the
                // upper line. Each is later taken from zimianji, atihua and ahuajia in that order.
                double amenhumianji = 0;
                double atihuaanmuban = 0;
                double ahuajiamuban = 0;
                // Openings are subtracted and listed only the first time a wall GUID appears in
                // this call, and the GUID is appended after the wall is done. The test is a
                // substring search on the joined string. On a repeat the three sums stay 0 and
                // nothing is taken off.
                if (!alreadydetectionwall.Contains(roomwallObj.gUID))
                {
                    #region 只计算唯一的一次
                    #region 减去门
                    if (roomwallObj.WallDoorList != null && roomwallObj.WallDoorList.Count > 0)
                    {
                        foreach (RoomWallDoorDto item in roomwallObj.WallDoorList)
                        {
                            if (item == null || item.DeleteStatus == 1)
                            {
                                continue;
                            }
                            // Each opening is cut at the line heights. For example, a door 900
                            // long and 2100 high at marginFloor 0, with lines at 900 and 2400,
                            // never reaches 2400, so huajia is 0. Then tihua = 2100 − 900 = 1200
                            // adds 900 × 1200 = 1,080,000 to atihuaanmuban, and the remaining 900
                            // below the lower line adds 810,000 to amenhumianji. An opening whose
                            // realSize fails to parse removes no area but is still listed.
                            string[] realsizes = item.realSize.Split('_');
                            float lengthtmp = 0;
                            float heightrtmp = 0;
                            if (realsizes.Length == 3 && float.TryParse(realsizes[0], out lengthtmp)
                                && float.TryParse(realsizes[2], out heightrtmp))
                            {

                                float huajia = 0;
                                float tihua = 0;
                                float huajiatihua = 0;
                                // huajia is the part of the opening's height above Ahuajiaqiang.
                                // It is only computed when an upper line exists and the opening's
                                // top rises past it.
                                if (Ahuajiaqiang > 0 && item.marginFloor + heightrtmp > Ahuajiaqiang)
                                {
                                    huajia = (float)item.marginFloor + heightrtmp - Ahuajiaqiang;
                                    if (huajia > 0)//超过
                                    {
                                        ahuajiamuban += lengthtmp * huajia;
                                    }
                                    else
                                    {
                                        huajia = 0;
                                    }
                                }
                                if (Atihuaqiang > 0 && item.marginFloor + heightrtmp > Atihuaqiang)
                                {
                                    // tihua is the height above the lower line minus what was
                                    // already counted above the upper line, so no slice of the
                                    // opening is counted in both bands.
                                    tihua = (float)item.marginFloor + heightrtmp - Atihuaqiang - huajia;
                                    if (tihua > 0)//超过
                                    {
                                        atihuaanmuban += lengthtmp * tihua;
                                    }
                                    else
                                    {
                                        tihua = 0;
                                    }
                                }
                                // What is left of the height lies below the lowest line, or it is
                                // the whole height when there are no lines. Only this part reduces
                                // zimianji.
                                huajiatihua = heightrtmp - tihua - huajia;
                                amenhumianji += lengthtmp * huajiatihua;
                            }
                            if (!item.isGaiaDefault)
                            {
                                // A new opening entry takes its price and price ID from the
                                // batched cache when the ID is there. Without a hit it keeps price
                                // 0 and price ID "0". No area is set on these entries.
                                if (ProductsListContainsIsHave(pros, item.doorProductID, null, false))
                                {
                                    ProductDtos wucaitmp = new ProductDtos();
                                    wucaitmp.RoomGUID = _room.gUID;
                                    wucaitmp.productID = int.Parse(item.doorProductID);
                                    wucaitmp.price = 0;
                                    wucaitmp.count = 1;
                                    wucaitmp.productPriceID = "0";
                                    wucaitmp.amount = 0;
                                    wucaitmp.isWucai = 0;
                                    if (inFoCachesProduct.ContainsKey(wucaitmp.productID))
                                    {
                                        Products Dproduct = inFoCachesProduct[wucaitmp.productID];
                                        wucaitmp.price = Dproduct.DefaultFinallyPrice;
                                        wucaitmp.productPriceID = Dproduct.DefaultPriceID + string.Empty;
                                        wucaitmp.amount = Dproduct.DefaultFinallyPrice;
                                    }

                                    pros.Add(wucaitmp);
                                }
                                else
                                {
                                    // A repeated opening product gains one piece and its entry's
                                    // price, in the same way as a repeated placed product.
                                    ProductDtos wucaitmp = GetProductsData(pros, item.doorProductID, false);
                                    wucaitmp.count += 1;

                                    wucaitmp.amount += wucaitmp.price;
                                }
                            }
                        }
                    }
                    #endregion
                    #region 减去窗户
                    // Windows use the same area split and listing rules as doors, with the same
                    // three sums.
                    if (roomwallObj.WallWindowList != null && roomwallObj.WallWindowList.Count > 0)
                    {
                        foreach (RoomWallWindowDto item in roomwallObj.WallWindowList)
                        {
                            if (item == null || item.DeleteStatus == 1)
                            {
                                continue;
                            }
                            string[] realsizes = item.realSize.Split('_');
                            float lengthtmp = 0;
                            float heightrtmp = 0;
                            if (realsizes.Length == 3 && float.TryParse(realsizes[0], out lengthtmp)
                                && float.TryParse(realsizes[2], out heightrtmp))
                            {
                                float huajia = 0;
                                float tihua = 0;
                                float huajiatihua = 0;
                                if (Ahuajiaqiang > 0 && item.marginFloor + heightrtmp > Ahuajiaqiang)
                                {
                                    huajia = (float)item.marginFloor + heightrtmp - Ahuajiaqiang;
                                    if (huajia > 0)//超过
                                    {
                                        ahuajiamuban += lengthtmp * huajia;
                                    }
                                    else
                                    {
                                        huajia = 0;
                                    }
                                }
                                if (Atihuaqiang > 0 && item.marginFloor + heightrtmp > Atihuaqiang)
                                {
                                    tihua = (float)item.marginFloor + heightrtmp - Atihuaqiang - huajia;
                                    if (tihua > 0)//超过
                                    {
                                        atihuaanmuban += lengthtmp * tihua;
                                    }
                                    else
                                    {
                                        tihua = 0;
                                    }
                                }
                                huajiatihua = heightrtmp - tihua - huajia;

                                amenhumianji += lengthtmp * huajiatihua;
                            }

                            if (!item.isGaiaDefault)
                            {
                                if (ProductsListContainsIsHave(pros, item.doorProductID, null, false))
                                {
                                    ProductDtos wucaitmp = new ProductDtos();
                                    wucaitmp.RoomGUID = _room.gUID;
                                    wucaitmp.productID = int.Parse(item.doorProductID);
                                    wucaitmp.price = 0;
                                    wucaitmp.count = 1;
                                    wucaitmp.productPriceID = "0";
                                    wucaitmp.amount = 0;
                                    wucaitmp.isWucai = 0;
                                    if (inFoCachesProduct.ContainsKey(wucaitmp.productID))
                                    {
                                        Products Dproduct = inFoCachesProduct[wucaitmp.productID];
                                        wucaitmp.price = Dproduct.DefaultFinallyPrice;
                                        wucaitmp.productPriceID = Dproduct.DefaultPriceID + string.Empty;
                                        wucaitmp.amount = Dproduct.DefaultFinallyPrice;
                                    }

                                    pros.Add(wucaitmp);
                                }
                                else
                                {
                                    ProductDtos wucaitmp = GetProductsData(pros, item.doorProductID, false);
                                    wucaitmp.count += 1;

                                    wucaitmp.amount += wucaitmp.price;
                                }
                            }
                        }
                    }
                    #endregion
                    #region 减去墙洞
                    // Holes use the same area split and listing rules as doors and windows.
                    if (roomwallObj.WallHoleList != null && roomwallObj.WallHoleList.Count > 0)
                    {
                        foreach (RoomWallHoleDto item in roomwallObj.WallHoleList)
                        {
                            if (item == null || item.DeleteStatus == 1)
                            {
                                continue;
                            }
                            string[] realsizes = item.realSize.Split('_');
                            float lengthtmp = 0;
                            float heightrtmp = 0;
                            if (realsizes.Length == 3 && float.TryParse(realsizes[0], out lengthtmp)
                                && float.TryParse(realsizes[2], out heightrtmp))
                            {
                                float huajia = 0;
                                float tihua = 0;
                                float huajiatihua = 0;
                                if (Ahuajiaqiang > 0 && item.marginFloor + heightrtmp > Ahuajiaqiang)
                                {
                                    huajia = (float)item.marginFloor + heightrtmp - Ahuajiaqiang;
                                    if (huajia > 0)//超过
                                    {
                                        ahuajiamuban += lengthtmp * huajia;
                                    }
                                    else
                                    {
                                        huajia = 0;
                                    }
                                }
                                if (Atihuaqiang > 0 && item.marginFloor + heightrtmp > Atihuaqiang)
                                {
                                    tihua = (float)item.marginFloor + heightrtmp - Atihuaqiang - huajia;
                                    if (tihua > 0)//超过
                                    {
                                        atihuaanmuban += lengthtmp * tihua;
                                    }
                                    else
                                    {
                                        tihua = 0;
                                    }
                                }
                                huajiatihua = heightrtmp - tihua - huajia;

                                amenhumianji += lengthtmp * huajiatihua;
                            }
                            if (!item.isGaiaDefault)
                            {
                                if (ProductsListContainsIsHave(pros, item.doorProductID, null, false))
                                {
                                    ProductDtos wucaitmp = new ProductDtos();
                                    wucaitmp.RoomGUID = _room.gUID;
                                    wucaitmp.productID = int.Parse(item.doorProductID);
                                    wucaitmp.price = 0;
                                    wucaitmp.count = 1;
                                    wucaitmp.productPriceID = "0";
                                    wucaitmp.amount = 0;
                                    wucaitmp.isWucai = 0;
                                    if (inFoCachesProduct.ContainsKey(wucaitmp.productID))
                                    {
                                        Products Dproduct = inFoCachesProduct[wucaitmp.productID];
                                        wucaitmp.price = Dproduct.DefaultFinallyPrice;
                                        wucaitmp.productPriceID = Dproduct.DefaultPriceID + string.Empty;
                                        wucaitmp.amount = Dproduct.DefaultFinallyPrice;
                                    }

                                    pros.Add(wucaitmp);
                                }
                                else
                                {
                                    ProductDtos wucaitmp = GetProductsData(pros, item.doorProductID, false);
                                    wucaitmp.count += 1;

                                    wucaitmp.amount += wucaitmp.price;
                                }
                            }

                        }
                    }
                    #endregion
                    #endregion
                }
                // The opening parts come off the face and the two bands, and both bands are
                // clamped at 0. zimianji keeps the full face height, so only opening area below
                // the lowest line is taken from it. Continuing the example, 11,200,000 − 810,000 =
                // 10,390,000 and atihua becomes 6,000,000 − 1,080,000 = 4,920,000.
                zimianji = zimianji - amenhumianji;
                atihua = atihua - atihuaanmuban;
                if (atihua < 0)
                {
                    atihua = 0;
                }
                ahuajia = ahuajia - ahuajiamuban;
                if (ahuajia < 0)
                {
                    ahuajia = 0;
                }
                if (isoneA)
                {
                    // Side A's face area goes to the WallmeshATextureID product, and only when
                    // that product was returned by the batched lookup. A new entry starts at
                    // zimianji, and an existing one adds it, so two walls with the same texture
                    // sum their areas.
                    if (roomwallObj.WallmeshATextureID != null && roomwallObj.WallmeshATextureID.Length > 0 && roomwallObj.WallmeshATextureID != "0"
                        && inFoCachesProduct != null && inFoCachesProduct.Count > 0 && inFoCachesProduct.ContainsKey(int.Parse(roomwallObj.WallmeshATextureID)))
                    {
                        Products producttmp = inFoCachesProduct[int.Parse(roomwallObj.WallmeshATextureID)];
                        if (ProductsListContainsIsHave(pros, roomwallObj.WallmeshATextureID, null, false))
                        {
                            ProductDtos wucaitmp = new ProductDtos();
                            wucaitmp.RoomGUID = _room.gUID;
                            wucaitmp.productID = int.Parse(roomwallObj.WallmeshATextureID);
                            wucaitmp.wallpaintRGB = string.Empty;
                            wucaitmp.area = zimianji;
                            wucaitmp.price = producttmp.DefaultFinallyPrice;
                            wucaitmp.productPriceID = producttmp.DefaultPriceID + string.Empty;
                            wucaitmp.IfShowPrice = producttmp.CanSell;
                            wucaitmp.imagepath = producttmp.SmallImageURL;
                            wucaitmp.name = producttmp.Name;
                            wucaitmp.isWucai = 1;
                            wucaitmp.count = 1;
                            wucaitmp.amount = producttmp.DefaultFinallyPrice;
                            wucaitmp.AreaSizeSquareMeters = producttmp.AreaSizeSquareMeters;
                            pros.Add(wucaitmp);
                        }
                        else
                        {
                            ProductDtos wucaitmp = GetProductsData(pros, roomwallObj.WallmeshATextureID, false);
                            wucaitmp.area += zimianji;

                        }
                    }

                    // Each live YaoXian line on side A lists its YaoXianTex product with area 0.
                    // When the line's WallTex product is cached, it also adds a band area to that
                    // product.
                    if (roomwallObj.YaoXianList != null && roomwallObj.YaoXianList.Count > 0)
                    {
                        foreach (YaoXianDto yaoxian in roomwallObj.YaoXianList)
                        {
                            if (yaoxian == null || yaoxian.DeleteStatus == 1)
                            {
                                continue;
                            }
                            if (yaoxian.WallMeshName.ToLower().Contains("b"))
                            {
                                continue;
                            }

                            Products producttmp = null;
                            // A waist line without a trim ID, or whose trim info is not in the
                            // cache, is skipped.
                            if (yaoxian.YaoXianTex == null || string.IsNullOrEmpty(yaoxian.YaoXianTex.ProductID) || !inFoCachesProduct.ContainsKey(int.Parse(yaoxian.YaoXianTex.ProductID)))
                            {
                                continue;
                            }
                            producttmp = inFoCachesProduct[int.Parse(yaoxian.YaoXianTex.ProductID)];

                            // A new YaoXianTex entry gets area 0 and no AreaSizeSquareMeters, so
                            // the final pass leaves its count at 1.
                            if (ProductsListContainsIsHave(pros, yaoxian.YaoXianTex.ProductID, null, false))
                            {
                                ProductDtos wucaitmp = new ProductDtos();
                                wucaitmp.RoomGUID = _room.gUID;
                                wucaitmp.productID = int.Parse(yaoxian.YaoXianTex.ProductID);
                                wucaitmp.wallpaintRGB = string.Empty;
                                wucaitmp.area = 0;
                                wucaitmp.price = producttmp.DefaultFinallyPrice;
                                wucaitmp.productPriceID = producttmp.DefaultPriceID + string.Empty;
                                wucaitmp.IfShowPrice = producttmp.CanSell;
                                wucaitmp.imagepath = producttmp.SmallImageURL;
                                wucaitmp.name = producttmp.Name;
                                wucaitmp.isWucai = 1;
                                wucaitmp.count = 1;
                                wucaitmp.amount = producttmp.DefaultFinallyPrice;
                                pros.Add(wucaitmp);
                            }
                            else
                            {
                                // The existing entry is fetched but not changed, so a repeated
                                // YaoXianTex product raises neither its count nor its area.
                                GetProductsData(pros, yaoxian.YaoXianTex.ProductID, false);
                            }
                            // The WallTex ID must be non-empty, numeric, non-zero and present in
                            // the cache before any band area is given to it.
                            if (yaoxian.WallTex.ProductID != null && yaoxian.WallTex.ProductID.Length > 0 && int.Parse(yaoxian.WallTex.ProductID) != 0 && inFoCachesProduct.ContainsKey(int.Parse(yaoxian.WallTex.ProductID)))
                            {
                                producttmp = inFoCachesProduct[int.Parse(yaoxian.WallTex.ProductID)];
                                if (ProductsListContainsIsHave(pros, yaoxian.WallTex.ProductID, null, false))
                                {
                                    ProductDtos wucaitmp = new ProductDtos();
                                    wucaitmp.RoomGUID = _room.gUID;
                                    wucaitmp.productID = int.Parse(yaoxian.WallTex.ProductID);
                                    wucaitmp.wallpaintRGB = string.Empty;
                                    wucaitmp.area = 0;
                                    // The line whose GUID is Aerxianid gets atihua, the one whose
                                    // GUID is Ayixianid gets ahuajia, and any other line gets 0.
                                    // In the two-line example, the line at 2400 (Aerxianid) gets
                                    // 4,920,000 and the line at 900 (Ayixianid) gets ahuajia.
                                    if (yaoxian.GUID == Aerxianid)
                                    {
                                        wucaitmp.area = atihua;
                                    }
                                    else if (yaoxian.GUID == Ayixianid)
                                    {
                                        wucaitmp.area = ahuajia;
                                    }
                                    wucaitmp.price = producttmp.DefaultFinallyPrice;
                                    wucaitmp.productPriceID = producttmp.DefaultPriceID + string.Empty;
                                    wucaitmp.IfShowPrice = producttmp.CanSell;
                                    wucaitmp.imagepath = producttmp.SmallImageURL;
                                    wucaitmp.name = producttmp.Name;
                                    wucaitmp.isWucai = 1;
                                    wucaitmp.count = 1;
                                    wucaitmp.amount = producttmp.DefaultFinallyPrice;
                                    wucaitmp.AreaSizeSquareMeters = producttmp.AreaSizeSquareMeters;
                                    pros.Add(wucaitmp);
                                }
                                else
                                {
                                    // An existing WallTex entry adds the band area chosen by the
                                    // same GUID test. A line matching neither GUID adds nothing.
                                    ProductDtos wucaitmp = GetProductsData(pros, yaoxian.WallTex.ProductID, false);
                                    if (yaoxian.GUID == Aerxianid)
                                    {
                                        wucaitmp.area += atihua;
                                    }
                                    else if (yaoxian.GUID == Ayixianid)
                                    {
                                        wucaitmp.area += ahuajia;
                                    }
                                }

                            }
                        }
                    }

                    // Side A's TiJiaoXian and DingXian products are listed with area 0 and count
                    // 1. Later walls using the same product only fetch the entry and leave it
                    // unchanged.
                    if (roomwallObj.WallMeshATiJiaoXianID != null && roomwallObj.WallMeshATiJiaoXianID.Length > 0 && int.Parse(roomwallObj.WallMeshATiJiaoXianID) != 0 && inFoCachesProduct.ContainsKey(int.Parse(roomwallObj.WallMeshATiJiaoXianID)))
                    {
                        Products producttmp = inFoCachesProduct[int.Parse(roomwallObj.WallMeshATiJiaoXianID)];
                        if (ProductsListContainsIsHave(pros, roomwallObj.WallMeshATiJiaoXianID, null, false))
                        {
                            ProductDtos wucaitmp = new ProductDtos();
                            wucaitmp.RoomGUID = _room.gUID;
                            wucaitmp.productID = int.Parse(roomwallObj.WallMeshATiJiaoXianID);
                            wucaitmp.wallpaintRGB = string.Empty;
                            wucaitmp.area = 0;
                            wucaitmp.price = producttmp.DefaultFinallyPrice;
                            wucaitmp.productPriceID = producttmp.DefaultPriceID + string.Empty;
                            wucaitmp.IfShowPrice = producttmp.CanSell;
                            wucaitmp.imagepath = producttmp.SmallImageURL;
                            wucaitmp.name = producttmp.Name;
                            wucaitmp.isWucai = 1;
                            wucaitmp.count = 1;
                            wucaitmp.amount = producttmp.DefaultFinallyPrice;
                            pros.Add(wucaitmp);
                        }
                        else
                        {
                            GetProductsData(pros, roomwallObj.WallMeshATiJiaoXianID, false);

                        }
                    }
                    if (roomwallObj.WallMeshADingXianID != null && roomwallObj.WallMeshADingXianID.Length > 0 && int.Parse(roomwallObj.WallMeshADingXianID) != 0 && inFoCachesProduct.ContainsKey(int.Parse(roomwallObj.WallMeshADingXianID)))
                    {
                        Products producttmp = inFoCachesProduct[int.Parse(roomwallObj.WallMeshADingXianID)];
                        if (ProductsListContainsIsHave(pros, roomwallObj.WallMeshADingXianID, null, false))
                        {
                            ProductDtos wucaitmp = new ProductDtos();
                            wucaitmp.RoomGUID = _room.gUID;
                            wucaitmp.productID = int.Parse(roomwallObj.WallMeshADingXianID);
                            wucaitmp.wallpaintRGB = string.Empty;
                            wucaitmp.area = 0;
                            wucaitmp.price = producttmp.DefaultFinallyPrice;
                            wucaitmp.productPriceID = producttmp.DefaultPriceID + string.Empty;
                            wucaitmp.IfShowPrice = producttmp.CanSell;
                            wucaitmp.imagepath = producttmp.SmallImageURL;
                            wucaitmp.name = producttmp.Name;
                            wucaitmp.isWucai = 1;
                            wucaitmp.count = 1;
                            wucaitmp.amount = producttmp.DefaultFinallyPrice;
                            pros.Add(wucaitmp);
                        }
                        else
                        {
                            GetProductsData(pros, roomwallObj.WallMeshADingXianID, false);

                        }
                    }
                }
                // Side B repeats side A's handling with the B texture, the B line filter and the B
                // TiJiaoXian and DingXian IDs. The band areas and line GUIDs come from the shared
                // variables computed above.
                if (isoneB)
                {
                    // The B face texture gets the same zimianji as side A would, because both
                    // sides use one face area per wall.
                    if (roomwallObj.WallmeshBTextureID != null && roomwallObj.WallmeshBTextureID.Length > 0 && roomwallObj.WallmeshBTextureID != "0"
                        && inFoCachesProduct != null && inFoCachesProduct.Count > 0 && inFoCachesProduct.ContainsKey(int.Parse(roomwallObj.WallmeshBTextureID)))
                    {
                        Products producttmp = inFoCachesProduct[int.Parse(roomwallObj.WallmeshBTextureID)];
                        if (ProductsListContainsIsHave(pros, roomwallObj.WallmeshBTextureID, null, false))
                        {
                            ProductDtos wucaitmp = new ProductDtos();
                            wucaitmp.RoomGUID = _room.gUID;
                            wucaitmp.productID = int.Parse(roomwallObj.WallmeshBTextureID);
                            wucaitmp.wallpaintRGB = string.Empty;
                            wucaitmp.area = zimianji;
                            wucaitmp.price = producttmp.DefaultFinallyPrice;
                            wucaitmp.productPriceID = producttmp.DefaultPriceID + string.Empty;
                            wucaitmp.IfShowPrice = producttmp.CanSell;
                            wucaitmp.imagepath = producttmp.SmallImageURL;
                            wucaitmp.name = producttmp.Name;
                            wucaitmp.isWucai = 1;
                            wucaitmp.count = 1;
                            wucaitmp.amount = producttmp.DefaultFinallyPrice;
                            wucaitmp.AreaSizeSquareMeters = producttmp.AreaSizeSquareMeters;
                            pros.Add(wucaitmp);
                        }
                        else
                        {
                            ProductDtos wucaitmp = GetProductsData(pros, roomwallObj.WallmeshBTextureID, false);
                            wucaitmp.area += zimianji;

                        }
                    }


                    if (roomwallObj.YaoXianList != null && roomwallObj.YaoXianList.Count > 0)
                    {
                        foreach (YaoXianDto yaoxian in roomwallObj.YaoXianList)
                        {
                            if (yaoxian == null || yaoxian.DeleteStatus == 1)
                            {
                                continue;
                            }
                            // On side B, a line whose WallMeshName contains "a" in any letter case
                            // is treated as side A's and skipped.
                            if (yaoxian.WallMeshName.ToLower().Contains("a"))
                            {
                                continue;
                            }

                            Products producttmp = null;
                            // A line without a YaoXianTex product, or whose product is not cached,
                            // is skipped entirely, including its WallTex band.
                            if (yaoxian.YaoXianTex == null || string.IsNullOrEmpty(yaoxian.YaoXianTex.ProductID) || !inFoCachesProduct.ContainsKey(int.Parse(yaoxian.YaoXianTex.ProductID)))
                            {
                                continue;
                            }
                            producttmp = inFoCachesProduct[int.Parse(yaoxian.YaoXianTex.ProductID)];

                            if (ProductsListContainsIsHave(pros, yaoxian.YaoXianTex.ProductID, null, false))
                            {
                                ProductDtos wucaitmp = new ProductDtos();
                                wucaitmp.RoomGUID = _room.gUID;
                                wucaitmp.productID = int.Parse(yaoxian.YaoXianTex.ProductID);
                                wucaitmp.wallpaintRGB = string.Empty;
                                wucaitmp.area = 0;
                                wucaitmp.price = producttmp.DefaultFinallyPrice;
                                wucaitmp.productPriceID = producttmp.DefaultPriceID + string.Empty;
                                wucaitmp.IfShowPrice = producttmp.CanSell;
                                wucaitmp.imagepath = producttmp.SmallImageURL;
                                wucaitmp.name = producttmp.Name;
                                wucaitmp.isWucai = 1;
                                wucaitmp.count = 1;
                                wucaitmp.amount = producttmp.DefaultFinallyPrice;
                                pros.Add(wucaitmp);
                            }
                            else
                            {
                                GetProductsData(pros, yaoxian.YaoXianTex.ProductID, false);
                            }
                            if (yaoxian.WallTex.ProductID != null && yaoxian.WallTex.ProductID.Length > 0 && int.Parse(yaoxian.WallTex.ProductID) != 0 && inFoCachesProduct.ContainsKey(int.Parse(yaoxian.WallTex.ProductID)))
                            {
                                producttmp = inFoCachesProduct[int.Parse(yaoxian.WallTex.ProductID)];
                                if (ProductsListContainsIsHave(pros, yaoxian.WallTex.ProductID, null, false))
                                {
                                    ProductDtos wucaitmp = new ProductDtos();
                                    wucaitmp.RoomGUID = _room.gUID;
                                    wucaitmp.productID = int.Parse(yaoxian.WallTex.ProductID);
                                    wucaitmp.wallpaintRGB = string.Empty;
                                    // New B entries take the band area by the same GUID rule as
                                    // side A.
                                    if (yaoxian.GUID == Aerxianid)
                                    {
                                        wucaitmp.area = atihua;
                                    }
                                    else if (yaoxian.GUID == Ayixianid)
                                    {
                                        wucaitmp.area = ahuajia;
                                    }
                                    wucaitmp.price = producttmp.DefaultFinallyPrice;
                                    wucaitmp.productPriceID = producttmp.DefaultPriceID + string.Empty;
                                    wucaitmp.IfShowPrice = producttmp.CanSell;
                                    wucaitmp.imagepath = producttmp.SmallImageURL;
                                    wucaitmp.name = producttmp.Name;
                                    wucaitmp.isWucai = 1;
                                    wucaitmp.count = 1;
                                    wucaitmp.amount = producttmp.DefaultFinallyPrice;
                                    wucaitmp.AreaSizeSquareMeters = producttmp.AreaSizeSquareMeters;
                                    pros.Add(wucaitmp);
                                }
                                else
                                {
                                    ProductDtos wucaitmp = GetProductsData(pros, yaoxian.WallTex.ProductID, false);
                                    if (yaoxian.GUID == Aerxianid)
                                    {
                                        wucaitmp.area += atihua;
                                    }
                                    else if (yaoxian.GUID == Ayixianid)
                                    {
                                        wucaitmp.area += ahuajia;
                                    }
                                }
                            }
                        }
                    }

                    // Side B's TiJiaoXian and DingXian products follow side A's rule: they are
                    // listed once with area 0 and left unchanged on repeats.
                    if (roomwallObj.WallMeshBTiJiaoXianID != null && roomwallObj.WallMeshBTiJiaoXianID.Length > 0 && int.Parse(roomwallObj.WallMeshBTiJiaoXianID) != 0 && inFoCachesProduct.ContainsKey(int.Parse(roomwallObj.WallMeshBTiJiaoXianID)))
                    {
                        Products producttmp = inFoCachesProduct[int.Parse(roomwallObj.WallMeshBTiJiaoXianID)];
                        if (ProductsListContainsIsHave(pros, roomwallObj.WallMeshBTiJiaoXianID, null, false))
                        {
                            ProductDtos wucaitmp = new ProductDtos();
                            wucaitmp.RoomGUID = _room.gUID;
                            wucaitmp.productID = int.Parse(roomwallObj.WallMeshBTiJiaoXianID);
                            wucaitmp.wallpaintRGB = string.Empty;
                            wucaitmp.area = 0;
                            wucaitmp.price = producttmp.DefaultFinallyPrice;
                            wucaitmp.productPriceID = producttmp.DefaultPriceID + string.Empty;
                            wucaitmp.IfShowPrice = producttmp.CanSell;
                            wucaitmp.imagepath = producttmp.SmallImageURL;
                            wucaitmp.name = producttmp.Name;
                            wucaitmp.isWucai = 1;
                            wucaitmp.count = 1;
                            wucaitmp.amount = producttmp.DefaultFinallyPrice;
                            pros.Add(wucaitmp);
                        }
                        else
                        {
                            GetProductsData(pros, roomwallObj.WallMeshBTiJiaoXianID, false);

                        }
                    }
                    if (roomwallObj.WallMeshBDingXianID != null && roomwallObj.WallMeshBDingXianID.Length > 0 && int.Parse(roomwallObj.WallMeshBDingXianID) != 0 && inFoCachesProduct.ContainsKey(int.Parse(roomwallObj.WallMeshBDingXianID)))
                    {
                        Products producttmp = inFoCachesProduct[int.Parse(roomwallObj.WallMeshBDingXianID)];
                        if (ProductsListContainsIsHave(pros, roomwallObj.WallMeshBDingXianID, null, false))
                        {
                            ProductDtos wucaitmp = new ProductDtos();
                            wucaitmp.RoomGUID = _room.gUID;
                            wucaitmp.productID = int.Parse(roomwallObj.WallMeshBDingXianID);
                            wucaitmp.wallpaintRGB = string.Empty;
                            wucaitmp.area = 0;
                            wucaitmp.price = producttmp.DefaultFinallyPrice;
                            wucaitmp.productPriceID = producttmp.DefaultPriceID + string.Empty;
                            wucaitmp.IfShowPrice = producttmp.CanSell;
                            wucaitmp.imagepath = producttmp.SmallImageURL;
                            wucaitmp.name = producttmp.Name;
                            wucaitmp.isWucai = 1;
                            wucaitmp.count = 1;
                            wucaitmp.amount = producttmp.DefaultFinallyPrice;
                            pros.Add(wucaitmp);
                        }
                        else
                        {
                            GetProductsData(pros, roomwallObj.WallMeshBDingXianID, false);

                        }
                    }
                }
                // Marks the wall as handled, so a repeat of its GUID later in WallGUIDList does
                // not subtract or list its openings again.
                alreadydetectionwall += "_" + roomwallObj.gUID;
            }
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("GetProductAndWuCaiList room wall end");
            #region 墙增面区域
            // Sub-textures come from program-wide data and are kept only when their roomGUID
            // matches this room. Each match adds one piece, like a placed product. Its price comes
            // from inFoCachesProduct only when its ID happens to be there, because these IDs were
            // not gathered for the batched lookup.
            foreach (RoomProductSubTexture redit in ShareMethods.currentProgramData.roomProSubTexs)
            {
                // Entries that are missing, marked DeleteStatus 1, or whose subName contains
                // "_xnt" in any letter case are skipped.
                if (redit == null || redit.DeleteStatus == 1|| redit.subName.ToLower().Contains("_xnt"))
                {
                    continue;
                }

                if (redit.roomGUID == _room.gUID)
                {

                    if (ProductsListContainsIsHave(pros, redit.productID, null, false))
                    {
                        ProductDtos wucaitmp = new ProductDtos();
                        wucaitmp.RoomGUID = _room.gUID;
                        wucaitmp.productID = int.Parse(redit.productID);
                        wucaitmp.price = 0;
                        wucaitmp.count = 1;
                        wucaitmp.productPriceID = "0";
                        wucaitmp.amount = 0;
                        if (inFoCachesProduct.ContainsKey(wucaitmp.productID))
                        {
                            Products Dproduct = inFoCachesProduct[wucaitmp.productID];
                            wucaitmp.price = Dproduct.DefaultFinallyPrice;
                            wucaitmp.productPriceID = Dproduct.DefaultPriceID + string.Empty;
                            wucaitmp.amount = Dproduct.DefaultFinallyPrice;
                        }
                        pros.Add(wucaitmp);
                    }
                    else
                    {
                        // A repeated sub-texture product gains one piece and its entry's price.
                        ProductDtos wucaitmp = GetProductsData(pros, redit.productID, false);
                        wucaitmp.count += 1;

                        wucaitmp.amount += wucaitmp.price;
                    }
                }
            }
            #endregion
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("GetProductAndWuCaiList roomProSubTexs end");
            #region 波打线
            // Second BoDaXian pass adds one piece of each item's BoDaXianTex product and one of
            // its FloorTex product. Price and price ID come from the batched lookup when present,
            // and stay 0 and "0" otherwise.
            if (_room.BoDaXianList != null && _room.BoDaXianList.Count > 0)
            {
                foreach (BoDaXianDto item in _room.BoDaXianList)
                {
                    if (item == null || item.DeleteStatus == 1)
                    {
                        continue;
                    }

                    if (item.BoDaXianTex.ProductID != null && item.BoDaXianTex.ProductID.Length > 0)
                    {
                        if (ProductsListContainsIsHave(pros, item.BoDaXianTex.ProductID, null, false))
                        {
                            ProductDtos wucaitmp = new ProductDtos();
                            wucaitmp.RoomGUID = _room.gUID;
                            wucaitmp.productID = int.Parse(item.BoDaXianTex.ProductID);
                            wucaitmp.price = 0;
                            wucaitmp.count = 1;
                            wucaitmp.productPriceID = "0";
                            wucaitmp.amount = 0;
                            if (inFoCachesProduct.ContainsKey(wucaitmp.productID))
                            {
                                Products Dproduct = inFoCachesProduct[wucaitmp.productID];
                                wucaitmp.price = Dproduct.DefaultFinallyPrice;
                                wucaitmp.productPriceID = Dproduct.DefaultPriceID + string.Empty;
                                wucaitmp.amount = Dproduct.DefaultFinallyPrice;
                            }
                            pros.Add(wucaitmp);
                        }
                        else
                        {
                            // A repeat adds one to count and the entry's price to amount, so ten
                            // items sharing one texture end with count 10.
                            ProductDtos wucaitmp = GetProductsData(pros, item.BoDaXianTex.ProductID, false);
                            wucaitmp.count += 1;

                            wucaitmp.amount += wucaitmp.price;
                        }
                    }
                    if (item.FloorTex.ProductID != null && item.FloorTex.ProductID.Length > 0)
                    {
                        if (ProductsListContainsIsHave(pros, item.FloorTex.ProductID, null, false))
                        {
                            ProductDtos wucaitmp = new ProductDtos();
                            wucaitmp.RoomGUID = _room.gUID;
                            wucaitmp.productID = int.Parse(item.FloorTex.ProductID);
                            wucaitmp.price = 0;
                            wucaitmp.count = 1;
                            wucaitmp.productPriceID = "0";
                            wucaitmp.amount = 0;
                            if (inFoCachesProduct.ContainsKey(wucaitmp.productID))
                            {
                                Products Dproduct = inFoCachesProduct[wucaitmp.productID];
                                wucaitmp.price = Dproduct.DefaultFinallyPrice;
                                wucaitmp.productPriceID = Dproduct.DefaultPriceID + string.Empty;
                                wucaitmp.amount = Dproduct.DefaultFinallyPrice;
                            }
                            pros.Add(wucaitmp);
                        }
                        else
                        {
                            ProductDtos wucaitmp = GetProductsData(pros, item.FloorTex.ProductID, false);
                            wucaitmp.count += 1;

                            wucaitmp.amount += wucaitmp.price;
                        }
                    }
                }
            }
            #endregion
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("GetProductAndWuCaiList bodaxian wucai end");
            #region 地面和吊顶
            // The floor texture is area-based. Its area is the room polygon's area divided by
            // exceptNum twice, and its details come from a separate fnGetProducts call, not from
            // the batched cache. The ID must be numeric and above 0.
            if (_room.floorTextureID != null
               && _room.floorTextureID.Length > 0
               && int.Parse(_room.floorTextureID) > 0 )
            {
                if (ProductsListContainsIsHave(pros, _room.floorTextureID, null, false))
                {
                    ProductDtos wucaitmp = new ProductDtos();
                    wucaitmp.RoomGUID = _room.gUID;
                    wucaitmp.productID = int.Parse(_room.floorTextureID);
                    wucaitmp.wallpaintRGB = string.Empty;

                    wucaitmp.area = DrawRoomScript.drawRoomScript.shareMathD.PolygonAreas(ShareMethods.ReturnRoomPointDto(_room.PointGUIDList).ToArray()) / ShareMethods.exceptNum / ShareMethods.exceptNum;

                    Products producttmp = CSencesController.Instance.fnGetProducts(_room.floorTextureID);
                    wucaitmp.IfShowPrice = producttmp.CanSell;
                    wucaitmp.imagepath = producttmp.SmallImageURL;
                    wucaitmp.name = producttmp.Name;
                    wucaitmp.isWucai = 1;
                    wucaitmp.price = producttmp.DefaultFinallyPrice;
                    wucaitmp.productPriceID = producttmp.DefaultPriceID + string.Empty;
                    wucaitmp.count = 1;
                    wucaitmp.amount = producttmp.DefaultFinallyPrice;
                    pros.Add(wucaitmp);
                }
                else
                {
                    // A floor product that is already listed only adds the room's polygon area to
                    // its entry.
                    ProductDtos wucaitmp = GetProductsData(pros, _room.floorTextureID, false);

                    wucaitmp.area += DrawRoomScript.drawRoomScript.shareMathD.PolygonAreas(ShareMethods.ReturnRoomPointDto(_room.PointGUIDList).ToArray()) / ShareMethods.exceptNum / ShareMethods.exceptNum;

                }
            }
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("GetProductAndWuCaiList floor end");
            // The ceiling entry uses the same polygon area as the floor. It is built only when
            // ProductsListContainsIsHave returns true, and its details come from its own
            // fnGetProducts call.
            if (_room.ceilingTextureID != null
               && _room.ceilingTextureID.Length > 0
               && int.Parse(_room.ceilingTextureID) > 0 && ProductsListContainsIsHave(pros, _room.ceilingTextureID, null, false))
            {
                ProductDtos wucaitmp = new ProductDtos();
                wucaitmp.RoomGUID = _room.gUID;
                wucaitmp.productID = int.Parse(_room.ceilingTextureID);
                wucaitmp.wallpaintRGB = string.Empty;

                wucaitmp.area = DrawRoomScript.drawRoomScript.shareMathD.PolygonAreas(ShareMethods.ReturnRoomPointDto(_room.PointGUIDList).ToArray()) / ShareMethods.exceptNum / ShareMethods.exceptNum;

                Products producttmp = CSencesController.Instance.fnGetProducts(_room.ceilingTextureID);
                wucaitmp.IfShowPrice = producttmp.CanSell;
                wucaitmp.imagepath = producttmp.SmallImageURL;
                wucaitmp.name = producttmp.Name;
                wucaitmp.isWucai = 1;
                wucaitmp.price = producttmp.DefaultFinallyPrice;
                wucaitmp.productPriceID = producttmp.DefaultPriceID + string.Empty;
                wucaitmp.count = 1;
                wucaitmp.amount = producttmp.DefaultFinallyPrice;
                pros.Add(wucaitmp);

            }
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("GetProductAndWuCaiList ceiling end");
            #endregion
            // The final pass gives area-based entries a count from their area, then refreshes
            // display fields from one lookup.
            if (pros.Count > 0)
            {
                foreach (ProductDtos item in pros)
                {
                    // Only entries with a positive coverage per piece and a positive area are
                    // recounted. Entries with area 0, such as trims and openings, keep the count
                    // built up above.
                    if (item.AreaSizeSquareMeters > 0 && item.area > 0)
                    {
                        // area is in mm², and dividing by 1,000,000 gives m². Dividing by the
                        // coverage per piece and rounding up gives the count. Example: 25,000,000
                        // mm² at 2 m² per piece gives 12.5, which becomes 13. amount is then
                        // set to price times the new count.
                        item.count = ((int)Mathf.Ceil((float)(item.area / 1000000 / item.AreaSizeSquareMeters)));
                        item.amount = item.price * item.count;
                    }
                }

                // The distinct product IDs of all entries are gathered as strings, so the name,
                // image, sale flag and crossed price of every entry come from one batched call.
                Dictionary<int, Products> inFoCachesAll = new Dictionary<int, Products>();
                List<string> _needFindIds = new List<string>();
                foreach (ProductDtos pro in pros)
                {
                    if (!_needFindIds.Contains(pro.productID + string.Empty))
                    {
                        _needFindIds.Add(pro.productID + string.Empty);
                    }
                }
                CSencesController.Instance.GetProductInfoByProducts(string.Join(",", _needFindIds.ToArray()), out inFoCachesAll);

                foreach (ProductDtos pro in pros)
                {
                    // An entry found in the final lookup has its name, image, sale flag and
                    // crossed price replaced. An entry that is not found is marked as not showing
                    // a price, and its other fields keep what the earlier steps set.
                    if (inFoCachesAll.ContainsKey(pro.productID))
                    {
                        Products product = inFoCachesAll[pro.productID];
                        pro.IfShowPrice = product.CanSell;
                        pro.imagepath = product.SmallImageURL;
                        pro.name = product.Name;
                        pro.CrossedPrice = product.DefaultCrossedPrice;
                    }
                    else
                    {
                        pro.IfShowPrice = false;
                    }
                }
            }
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("GetProductAndWuCaiList end");
            #endregion
        }
    }
}
