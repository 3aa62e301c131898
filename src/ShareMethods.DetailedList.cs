/*
 * Builds the bill of materials for the current house plan, plus a few scene helpers that work on
 * the same plan data. saveHouselayoutGetDetailedList first runs NumCutImage to capture a
 * screenshot as the main image. It then walks every live room, computing wall, floor and ceiling
 * areas and piece counts, with per-wall opening data from getDetaiedListWallDataList, and stores
 * the result in currentProgramData.DetailedList. ReturnHouselayoutGetDetailed serializes that list
 * to JSON and passes it on. BatchChangeTexture swaps the price option and the texture or model of
 * placed products whose option title matches a name. All of these share currentProgramData, the
 * is3D flag and the GlobalObject cameras.
 */
using System;
using System.IO;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Timers;
using LitJson;
using UnityEngine.UI;

public partial class ShareMethods : MonoBehaviour {

    /// <summary>
    /// Makes two passes over changeColorPriceOptionDetailsList. The first gathers the texture IDs
    /// of options titled name and fetches them in one call. The second visits each matching option
    /// and each placed product of the same product. For each, it builds a new detail-title key,
    /// finds the price entry with that key, and then either reloads the model or swaps only the
    /// texture.
    /// </summary>
    public void BatchChangeTexture(string name)
    {
        shareMethods.AddLogStrMessage("BatchChangeTexture name = " + name);
        // The batch flag and the loading indicator are raised here and are not cleared anywhere in
        // this method.
        beginBatchChangeTexture = true;
        CUserInterface.fnSetLoading("1");
        List<string> AllTextureIDList = new List<string>();
        Dictionary<string, ProductModelTextures> pMTDict = new Dictionary<string, ProductModelTextures>();

        List<string> priceIDList = new List<string>();
        foreach (ProductPriceOptionDetails detail in changeColorPriceOptionDetailsList)
        {
            // IDs are compared in string form so that each texture is requested once. Only
            // positive IDs from options whose Title equals name are kept.
            if (detail != null && detail.textureID > 0 && !AllTextureIDList.Contains(detail.textureID + string.Empty) && detail.Title == name)
            {
                AllTextureIDList.Add(detail.textureID + string.Empty);
            }

            // Price IDs are collected from every option, not only from those whose title matches
            // name.
            if (detail !=null && detail.priceID > 0 && !priceIDList.Contains(detail.priceID + string.Empty))
            {
                priceIDList.Add(detail.priceID + string.Empty);
            }
        }

        // Example: texture IDs 12 and 15 become "12,15". An empty list gives an empty string.
        string textureIDs = String.Join(",", AllTextureIDList.ToArray());

        // The returned dictionary is keyed by texture ID in string form, and the lookups below
        // build the same form with textureID + string.Empty.
        pMTDict = CSencesController.Instance.fnGetProductModelTexturesListProductIDs(textureIDs);

        shareMethods.AddLogStrMessage("BatchChangeTexture 222");

        foreach (ProductPriceOptionDetails textureItem in changeColorPriceOptionDetailsList)
        {
            if (textureItem == null || textureItem.Title != name)
            {
                continue;
            }

            // Scans every placed product in the plan, skipping null entries and those with
            // DeleteStatus 1. The product ID is compared as a string.
            foreach (RoomProductDto rproduct in currentProgramData.RoomProductDtoList)
            {
                if (rproduct == null || rproduct.DeleteStatus == 1)
                {
                    continue;
                }

                if (rproduct.productID == textureItem.productID.ToString())
                {
                    GameObject pGObj = GetProduct3DGObj(rproduct.gUID);

                    // The product is skipped unless the object returned by CHouse3D_Drag.getXNT
                    // carries a FurnitureInfo3D that has dtoParms. That component is needed later
                    // to replace the model list.
                    GameObject colliderGObj = CHouse3D_Drag.getXNT(pGObj);

                    if (colliderGObj == null || colliderGObj.GetComponent<FurnitureInfo3D>() == null || colliderGObj.GetComponent<FurnitureInfo3D>().dtoParms == null)
                    {
                        continue;
                    }

                    // The product is skipped if its texture was not returned by the batch fetch.
                    if (pMTDict.ContainsKey(textureItem.textureID + string.Empty) == false || pMTDict[textureItem.textureID + string.Empty] == null)
                    {
                        continue;
                    }

                    ProductPriceDto changePriceItem = null;
                    // Finds the product's current price entry by matching the entry ID, as a
                    // string, against productPriceID.
                    foreach (ProductPriceDto item in changeColorPriceList)
                    {
                        if (item.ID + string.Empty == rproduct.productPriceID)
                        {
                            changePriceItem = item;
                            break;
                        }
                    }

                    // Builds the option-title key of the product's current price entry. Details of
                    // BindType 1 take the new name and all others keep their own title; details
                    // with a null or empty title are left out.
                    List<string> detailsTitleStrList = new List<string>();
                    foreach (ProductPriceDetailDto detail in changePriceItem.details)
                    {
                        if (detail == null || string.IsNullOrEmpty(detail.title))
                        {
                            continue;
                        }

                        if (detail.BindType == 1)
                        {
                            detailsTitleStrList.Add(name);
                        }
                        else
                        {
                            detailsTitleStrList.Add(detail.title);
                        }
                    }

                    // Example: details "Oak" (BindType 1) and "Large" (BindType 0) with name
                    // "Walnut" give "Walnut_Large".
                    string titleStr = string.Join("_", detailsTitleStrList.ToArray());

                    ProductPriceDto newItem = null;

                    // The first entry with the same title key and product ID wins. If no entry
                    // matches, the product is left unchanged.
                    foreach (ProductPriceDto item in changeColorPriceList)
                    {
                        if (titleStr == item.detailsTitleStr && item.productID == textureItem.productID)
                        {
                            newItem = item;
                            break;
                        }
                    }

                    if (newItem != null)
                    {
                        // The price ID and price are switched to the new entry before the visual
                        // update.
                        rproduct.productPriceID = newItem.ID.ToString();

                        rproduct.price = newItem.FinallyPrice;

                        ProductModelTextures newPMT = pMTDict[textureItem.textureID + string.Empty];

                        FurnitureInfo3D collider3DInfo = colliderGObj.GetComponent<FurnitureInfo3D>();

                        // If the new texture belongs to a different model, the object is destroyed
                        // and the new model is downloaded. If the model is the same, only the
                        // texture is replaced on the existing object.
                        if (rproduct.ModelID != newPMT.ModelID)
                        {
                            rproduct.ModelID = newPMT.ModelID;
                            rproduct.MakeupID = newPMT.ID;

                            // DestroyImmediate removes the old object at once, so pGObj must not
                            // be used on this branch after this line.
                            DestroyImmediate(pGObj);

                            ProductModels pandaProductModels = CSencesController.Instance.fnGetProductModels(rproduct.ModelID);

                            // The fetched model's makeup list is reduced to just the new texture,
                            // so the download applies only that one.
                            pandaProductModels.ModelMakeUPList.Clear();
                            pandaProductModels.ModelMakeUPList.Add(newPMT);

                            // The info's model list is reused or created so that it ends up
                            // holding exactly this one model.
                            if (collider3DInfo.dtoParms.ModelList != null)
                            {
                                collider3DInfo.dtoParms.ModelList.Clear();
                            }
                            else
                            {
                                collider3DInfo.dtoParms.ModelList = new List<ProductModels>();
                            }
                            collider3DInfo.dtoParms.ModelList.Add(pandaProductModels);

                            FurnitureData furnitureData = new FurnitureData();

                            // coordinate is an underscore-separated string, and its first two
                            // parts become the plan location after division by exceptNum. A string
                            // with fewer than two parts throws here.
                            string[] floatArr = rproduct.coordinate.Split('_');

                            furnitureData.furLocation = new Vector2(DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(floatArr[0]) / exceptNum, DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(floatArr[1]) / exceptNum);
                            furnitureData.GUID = rproduct.gUID;

                            // The model, the callback CHouse3D.cHouse3D.DownLoadModelCallBackTo,
                            // the placement data and the furniture info are handed to
                            // DownloadManage together. This gives the callback the GUID and the
                            // location of the object.
                            DownloadManage.downloadManage.downloadModelAssetCallBackTo(pandaProductModels, CHouse3D.cHouse3D.DownLoadModelCallBackTo, furnitureData, collider3DInfo);
                        }
                        else
                        {
                            // On this branch MakeupID takes the option's texture ID. The model
                            // branch above uses newPMT.ID instead.
                            rproduct.MakeupID = textureItem.textureID.ToString();

                            // Only the first model's makeup list is replaced, so ModelList must
                            // already hold at least one entry.
                            collider3DInfo.dtoParms.ModelList[0].ModelMakeUPList.Clear();
                            collider3DInfo.dtoParms.ModelList[0].ModelMakeUPList.Add(newPMT);

                            // The texture load runs as a coroutine on this component, so it can
                            // still be running after this method returns.
                            StartCoroutine(CHouse3D.cHouse3D.DownLoadTexture(pGObj, newPMT, collider3DInfo.dtoParms));
                        }
                    }
                }
            }
        }

        shareMethods.AddLogStrMessage("BatchChangeTexture end");
    }

    /// <summary>
    /// Replaces houseAIRoomData with a fresh object holding one entry per room in RoomList; there
    /// is no delete-status filter. Each entry gets the room's GUID, type and style, that room's
    /// screenshots and the IDs of its products.
    /// </summary>
    public void GetShareAIRoomData(HouseLayoutSolutionDto houseLayoutSolutionDto)
    {
        houseLayoutSolutionDto.houseAIRoomData = new AIRoomData();

        List<AIRoomS> AIRoomSList = new List<AIRoomS>();

        foreach (RoomDto roomDto in houseLayoutSolutionDto.RoomList)
        {
            AIRoomS aIRoomS = new AIRoomS();
            List<Images> ImagesList = new List<Images>();
            aIRoomS.GUID = roomDto.gUID;
            aIRoomS.RoomType = roomDto.romeTypeCode;
            aIRoomS.StyleID = roomDto.roomStyleID;

            // index restarts for every room, so the first screenshot found for a room is marked as
            // its main photo ("1") and the rest are marked "0".
            int index = 0;
            foreach (D3ProductScreenshotRelationshipDto d3Proto in houseLayoutSolutionDto.solutionTextures)
            {
                if (d3Proto.RoomGUID == roomDto.gUID)
                {
                    index++;
                    Images image = new Images();
                    image.downLoadUrl = d3Proto.downLoadUrl;

                    image.SmallImageUrl = d3Proto.SmallImageUrl;

                    if (index == 1)
                    {
                        image.isMainPhoto = "1";
                    }
                    else
                    {
                        image.isMainPhoto = "0";
                    }

                    ImagesList.Add(image);
                }
            }

            List<string> ProductsList = new List<string>();

            List<ProductDtos> productDtoList = null;
            // The out list is iterated directly, so GetProductAndWuCaiList must supply a non-null
            // list.
            CHouse3D.cHouse3D.GetProductAndWuCaiList(roomDto, out productDtoList);

            foreach (ProductDtos productDtos in productDtoList)
            {
                ProductsList.Add(productDtos.productID.ToString());
            }

            aIRoomS.Products = ProductsList;
            aIRoomS.Images = ImagesList;
            AIRoomSList.Add(aIRoomS);
        }


        houseLayoutSolutionDto.houseAIRoomData.AIRoomS = AIRoomSList;
    }

    /// <summary>
    /// Waits for the full detailed-list build, screenshot included, and then reads the list that
    /// the build stored in currentProgramData. The local object created first is simply replaced.
    /// </summary>
    public IEnumerator ReturnHouselayoutGetDetailed()
    {
        DetailedList DetailedList = new DetailedList();

        yield return StartCoroutine(saveHouselayoutGetDetailedList());
        DetailedList = currentProgramData.DetailedList;

        // Serializes the list to a JSON string with LitJson's JsonMapper before handing it to
        // CSencesController.
        string jsonvalue = JsonMapper.ToJson(DetailedList);

        CSencesController.Instance.fnGetShopsDataFromU3D(jsonvalue);
    }

    /// <summary>
    /// Must start with NumCutImage: that coroutine writes MainImage and MainImageName into
    /// currentProgramData.DetailedList, and the next lines copy them into the new list. The new
    /// list replaces the stored one only at the end, so readers see either the old list or the
    /// finished one.
    /// </summary>
    public IEnumerator saveHouselayoutGetDetailedList()
    {
        shareMethods.AddLogStrMessage("saveHouselayoutGetDetailedList begin");
        DetailedList detailedList = new DetailedList();
        detailedList.Rooms = new List<DetailedRoom>();
        // yield return StartCoroutine waits until the screenshot coroutine has fully finished.
        yield return StartCoroutine(NumCutImage(true));

        detailedList.MainImage = currentProgramData.DetailedList.MainImage;
        detailedList.MainImageName = currentProgramData.DetailedList.MainImageName;
        detailedList.AllCeilArea = 0;
        detailedList.AllWallArea = 0;
        detailedList.AllFloorArea = 0;

        shareMethods.AddLogStrMessage("saveHouselayoutGetDetailedList begin 111");
        foreach (RoomDto croom in currentProgramData.RoomList)
        {
            // Null rooms and rooms with DeleteStatus 1 are skipped, so the totals cover live rooms
            // only.
            if (croom == null || croom.DeleteStatus == 1)
            {
                continue;
            }

            DetailedRoom dr = new DetailedRoom();//建立房间的空类
            dr.RoomTypeCode = croom.romeTypeCode;//把房间的类型赋值给这个类的房间类型code
            double wallArea = 0;
            // getWallmeshAArea also writes WallmeshAArea on each wall DTO. Rounding goes through a
            // string, for example 12.3456 becomes "12.35" and then 12.35.
            wallArea = getWallmeshAArea(croom);//获得墙的面积
            wallArea = double.Parse(wallArea.ToString("0.00"));
            dr.WallArea = wallArea;//给墙的数据类赋值



            detailedList.AllWallArea = detailedList.AllWallArea + wallArea;//给总数赋值 
            double roomArea = 0;
            // The area comes from the floor's on-screen label and serves as both floor and ceiling
            // area.
            roomArea = getroomArea(croom);//获得房间地面天花的面积
            roomArea = double.Parse(roomArea.ToString("0.00"));
            dr.CeilArea = roomArea;
            dr.FloorArea = roomArea;
            dr.FloorData.Area = roomArea;
            dr.CeilData.Area = roomArea;

            detailedList.AllCeilArea = detailedList.AllCeilArea + roomArea;
            detailedList.AllFloorArea = detailedList.AllFloorArea + roomArea;

            // Builds the per-wall rows. This recomputes each wall's WallmeshAArea, overwriting the
            // value set by getWallmeshAArea above.
            dr.WallDataList = getDetaiedListWallDataList(croom);//获得墙


            // Floor product data is filled only when the texture ID is non-empty and not "0" and
            // FloorTex exists.
            if (croom.floorTextureID != null && croom.floorTextureID.Length > 0 && croom.floorTextureID != "0" && croom.FloorTex != null)
            {

                Products cproducts = CSencesController.Instance.fnGetProducts(croom.floorTextureID);//通过地板ID 获得地板的产品

                dr.FloorData.Specification = croom.FloorTex.TexSize;
                dr.FloorData.Area = roomArea;
                // TexSize is read as width_height in millimetres. A missing second part or
                // non-numeric text makes the parse throw.
                string[] spec = dr.FloorData.Specification.Split('_');//地板的规格
                float specW = float.Parse(spec[0]);
                float specH = float.Parse(spec[1]);


                if (cproducts != null)
                {
                    dr.FloorData.CategoryName = cproducts.categoryName; //给他赋值品类名称
                    dr.FloorData.ProductID = int.Parse(cproducts.ID); //给产品ID复制

                    // Defaults apply only when the product is found and either dimension is zero.
                    // For any other sort, a zero dimension stays zero, specArea becomes 0, and the
                    // division below gives infinity or NaN before the int cast.
                    if (specW == 0 || specH == 0)//没有获得地板规格 设置默认值
                    {
                        if (cproducts.proSort == ProduceSortList.defaultDiZhuanID)
                        {
                            specW = 600;
                            specH = 600;
                        }
                        else if (cproducts.proSort == ProduceSortList.defaultDiBanID)
                        {
                            specW = 900;
                            specH = 125;
                        }
                    }

                }

                // Example: a 600 × 600 mm tile covers 0.36 m², so an 18 m² room needs 18 / 0.36 =
                // 50 pieces. The int cast truncates, so 50.9 becomes 50.
                float specArea = (specW / (float)1000) * (specH / (float)1000);
                float pieceCount = (float)roomArea / specArea;  //计算地板的数量
                dr.FloorData.Count = (int)pieceCount;





            }



            if ((croom.ceilingTextureID != null) && (croom.ceilingTextureID.Length > 0) && (croom.ceilingTextureID != "0") && (croom.CeilingTex != null))//判断房间是否有天花
            {
                Products cCproducts = CSencesController.Instance.fnGetProducts(croom.ceilingTextureID);

                dr.CeilData.Specification = croom.CeilingTex.TexSize;
                dr.CeilData.Area = roomArea;

                string[] spec = dr.CeilData.Specification.Split('_');
                float specW = float.Parse(spec[0]);
                float specH = float.Parse(spec[1]);


                if (cCproducts != null)
                {
                    dr.CeilData.CategoryName = cCproducts.categoryName; //给他赋值品类名称
                    dr.CeilData.ProductID = int.Parse(cCproducts.ID); //给产品ID复制

                    // Unlike the floor, the ceiling default does not depend on the product sort:
                    // any zero dimension becomes 300 × 300 mm.
                    if (specW == 0 || specH == 0)//没有获得天花规格 设置默认值 
                    {
                        specW = 300;
                        specH = 300;
                    }
                }

                // Example: 300 × 300 mm covers 0.09 m², so an 18 m² ceiling needs 200 pieces.
                float specArea = (specW / (float)1000) * (specH / (float)1000);
                float pieceCount = (float)roomArea / specArea;  //计算天花的数量
                dr.CeilData.Count = (int)pieceCount;

            }
            else

            {
                // Without a ceiling texture, only the product ID and the placeholder category are
                // set. Count and Specification keep whatever DetailedRoom starts with.
                dr.CeilData.ProductID = 0;
                dr.CeilData.CategoryName = " ";
            }



            // Only a null floor ID resets the floor product. An empty ID or "0" simply skips the
            // floor block above.
            if (croom.floorTextureID == null)
            {
                dr.FloorData.ProductID = 0;
                dr.FloorData.CategoryName = " ";
            }

            if (croom.ceilingTextureID == null)
            {
                dr.CeilData.Specification = string.Empty;
                dr.CeilData.Count = 0;
            }

            detailedList.Rooms.Add(dr);
        }
        shareMethods.AddLogStrMessage("saveHouselayoutGetDetailedList end");
        currentProgramData.DetailedList = detailedList;
    }

    /// <summary>
    /// 拿墙的数据
    /// </summary>
    private List<DetailedListWallData> getDetaiedListWallDataList(RoomDto cRoom)
    {

        // Produces one row per wall GUID, in the room's wall order; GUIDs with no wall data are
        // skipped. MeditAntiExtinction sums the wall's door, window and hole areas in m², which
        // are subtracted from the wall area below.
        List<DetailedListWallData> returnList = new List<DetailedListWallData>();

        foreach (string cstring in cRoom.WallGUIDList)
        {
            float Areacount = 0;
            float MeditAntiExtinction = 0;
            DetailedListWallData newWallData = new DetailedListWallData();
            // Each kind gets a fresh object for every opening before it is filled and added, so
            // each list entry keeps its own values.
            DetailedListDoors doors = new DetailedListDoors();
            DetailedListWindows windows = new DetailedListWindows();
            DetailedListHoles holes = new DetailedListHoles();

            // This is the wall length in plan units, taken from the two end points. It stays 0
            // when either end point is missing.
            float roomRengDu = 0;
            RoomWallDto cWallDto = GetWallDataByGUID(cstring);

            if (cWallDto != null)
            {
                RoomPointDto beginPoint = null;
                RoomPointDto endPoint = null;

                GetWallBeginAndEndPoint(cWallDto, out beginPoint, out endPoint);
                if (beginPoint != null && endPoint != null)
                {
                    Vector2 beginV2 = new Vector2((float)beginPoint.x, (float)beginPoint.y);
                    Vector2 endV2 = new Vector2((float)endPoint.x, (float)endPoint.y);

                    roomRengDu = Vector2.Distance(beginV2, endV2);//获得墙的长度
                }


                if (cWallDto != null && cWallDto.WallWindowList != null && cWallDto.WallWindowList.Count > 0)
                {
                    foreach (RoomWallWindowDto windowItem in cWallDto.WallWindowList)
                    {
                        if (windowItem.DeleteStatus != 0)
                        {
                            continue;
                        }

                        //窗户的数据

                        string[] windowSize = windowItem.originalSize.Split('_');

                        // originalSize is length_thickness_height in millimetres, and dividing by
                        // 1000 gives metres. Example: "1500_240_1200" gives 1.5 × 1.2 = 1.8 m² of
                        // opening.
                        float windowSizeW = float.Parse(windowSize[0]) / (float)1000; //窗户长度
                        float windowSizeH = float.Parse(windowSize[1]) / (float)1000;//窗户的厚度
                        float windowSizeD = float.Parse(windowSize[2]) / (float)1000;//窗户的高度

                        float windowSizeWH = windowSizeW * windowSizeD; //窗户的面积

                        MeditAntiExtinction = MeditAntiExtinction + windowSizeWH; //累计要扣除的窗户面积

                        //获取窗户信息

                        Products windowPro = CSencesController.Instance.fnGetProducts(windowItem.doorProductID);

                        windows = new DetailedListWindows();
                        windows.ProductID = windowItem.doorProductID;
                        windows.CategoryName = windowPro.categoryName;
                        windows.Specification = windowItem.realSize;
                        windows.Count = cWallDto.WallWindowList.Count + 1;
                        // Example: houseHeight 2.8, height 1.2 and marginFloor 90 give 280 − 1.2 −
                        // 90 = 188.8. After rounding this is multiplied by 10, giving 1888.
                        float spaceAbove = ((float)currentProgramData.houseHeight * 100) - windowSizeD - (float)windowItem.marginFloor;
                        windows.Up = double.Parse(spaceAbove.ToString("0.00")) * 10;
                        windows.Down = double.Parse(windowItem.marginFloor.ToString("0.00"));
                        // Left is distanceFromStart × 10 minus half the width × 10. Example: 150
                        // and 1.5 m give 1500 − 7.5 = 1492.5.
                        double left = ((float)windowItem.distanceFromStart * 10) - windowSizeW * 10 / 2;
                        windows.Left = double.Parse(left.ToString("0.00"));

                        // Right is what remains of the wall: with length 400 and the numbers
                        // above, 4000 − 1492.5 − 15 = 2492.5.
                        double right = (roomRengDu * 10) - windows.Left - windowSizeW * 10;
                        windows.Right = double.Parse(right.ToString("0.00"));

                        newWallData.WindowsList.Add(windows);
                    }
                }

                // Doors follow the same size parsing, area subtraction and offset arithmetic as
                // windows.
                if (cWallDto != null && cWallDto.WallDoorList != null && cWallDto.WallDoorList.Count > 0)
                {
                    foreach (RoomWallDoorDto doorItem in cWallDto.WallDoorList)
                    {
                        if (doorItem.DeleteStatus != 0)
                        {
                            continue;
                        }

                        //门的数据

                        string[] doorSize = doorItem.originalSize.Split('_');

                        float doorSizeW = float.Parse(doorSize[0]) / (float)1000; //门长度
                        float doorSizeH = float.Parse(doorSize[1]) / (float)1000;//门的厚度
                        float doorSizeD = float.Parse(doorSize[2]) / (float)1000;//门的高度

                        // The area is length times height in m², as for the window area above.
                        float doorSizeWH = doorSizeW * doorSizeD; //门的面积

                        MeditAntiExtinction = MeditAntiExtinction + doorSizeWH; //累计要扣除的门面积

                        //获取门信息

                        Products cDoorPro = CSencesController.Instance.fnGetProducts(doorItem.doorProductID);

                        doors = new DetailedListDoors();
                        doors.ProductID = doorItem.doorProductID;
                        doors.CategoryName = cDoorPro.categoryName;
                        doors.Specification = doorItem.realSize;
                        doors.Count = cWallDto.WallDoorList.Count + 1;
                        float spaceAbove = ((float)currentProgramData.houseHeight * 100) - doorSizeD - (float)doorItem.marginFloor;
                        doors.Up = double.Parse(spaceAbove.ToString("0.00")) * 10;
                        doors.Down = double.Parse(doorItem.marginFloor.ToString("0.00"));
                        double left = ((float)doorItem.distanceFromStart * 10) - doorSizeW * 10 / 2;
                        doors.Left = double.Parse(left.ToString("0.00"));

                        double right = (roomRengDu * 10) - doors.Left - doorSizeW * 10;
                        doors.Right = double.Parse(right.ToString("0.00"));

                        newWallData.DoorsList.Add(doors);
                    }
                }


                // Holes read only the length and height parts of originalSize; their thickness is
                // not parsed.
                if (cWallDto != null && cWallDto.WallHoleList != null && cWallDto.WallHoleList.Count > 0)
                {
                    foreach (RoomWallHoleDto holeItem in cWallDto.WallHoleList)
                    {
                        if (holeItem.DeleteStatus != 0)
                        {
                            continue;
                        }

                        //孔洞的数据

                        string[] holeSize = holeItem.originalSize.Split('_');

                        float holeSizeW = float.Parse(holeSize[0]) / (float)1000; //孔洞长度
                        float holeSizeD = float.Parse(holeSize[2]) / (float)1000;//孔洞的高度

                        float holeSizeWH = holeSizeW * holeSizeD; //孔洞的面积

                        MeditAntiExtinction = MeditAntiExtinction + holeSizeWH; //累计要扣除的孔洞面积

                        //获取孔洞信息

                        Products cholerPro = CSencesController.Instance.fnGetProducts(holeItem.doorProductID);

                        holes = new DetailedListHoles();
                        holes.ProductID = holeItem.doorProductID;
                        holes.CategoryName = cholerPro.categoryName;
                        holes.Specification = holeItem.realSize;
                        holes.Count = cWallDto.WallHoleList.Count + 1;
                        float spaceAbove = ((float)currentProgramData.houseHeight * 100) - holeSizeD - (float)holeItem.marginFloor;
                        holes.Up = double.Parse(spaceAbove.ToString("0.00")) * 10;
                        holes.Down = double.Parse(holeItem.marginFloor.ToString("0.00"));
                        double left = ((float)holeItem.distanceFromStart * 10) - holeSizeW * 10 / 2;
                        holes.Left = double.Parse(left.ToString("0.00"));

                        double right = (roomRengDu * 10) - holes.Left - holeSizeW * 10;
                        holes.Right = double.Parse(right.ToString("0.00"));

                        newWallData.HolesList.Add(holes);
                    }
                }


                // The wall area is measured from the "WallMesh_A" child of the wall object.
                GameObject wallObj = GetWallGObj(cWallDto);

                GameObject aWallgameObj = null;
                aWallgameObj = GetSubGameObjectBySubName(wallObj, "WallMesh_A");

                // In 3D, the length is the XZ distance between the renderer bounds corners. In 2D,
                // it is the end-point distance divided by 100. Either length is multiplied by
                // houseHeight, the openings are subtracted, and the result is stored rounded on
                // the wall DTO. Example in 2D: 400 / 100 × 2.8 − 1.8 = 9.4.
                if (is3D)
                {
                    if (aWallgameObj != null && aWallgameObj.GetComponent<Renderer>() != null)
                    {
                        Vector3 boundsMin = aWallgameObj.GetComponent<Renderer>().bounds.min;
                        Vector3 boundsMax = aWallgameObj.GetComponent<Renderer>().bounds.max;
                        float wallLength = Vector2.Distance(new Vector2(boundsMin.x, boundsMin.z), new Vector2(boundsMax.x, boundsMax.z));
                        double wallArea = (wallLength * (float)currentProgramData.houseHeight) - MeditAntiExtinction;
                        cWallDto.WallmeshAArea = double.Parse(wallArea.ToString("0.00"));
                    }
                }
                else
                {
                    RoomPointDto wallBeginPoint = null;
                    RoomPointDto wallEndPoint = null;

                    GetWallBeginAndEndPoint(cWallDto, out wallBeginPoint, out wallEndPoint);
                    if (wallBeginPoint != null && endPoint != null)
                    {
                        Vector2 beginV2 = new Vector2((float)wallBeginPoint.x, (float)wallBeginPoint.y);
                        Vector2 endV2 = new Vector2((float)wallEndPoint.x, (float)wallEndPoint.y);

                        float wallLength = Vector2.Distance(beginV2, endV2);
                        wallLength = wallLength / 100f;
                        double wallArea = wallLength * (float)currentProgramData.houseHeight - MeditAntiExtinction;
                        cWallDto.WallmeshAArea = double.Parse(wallArea.ToString("0.00"));
                    }
                }



                // Fills product data only when the wall face has a product ID that is non-empty
                // and not "0". The area is stored either way.
                if (cWallDto.WallMeshATex.ProductID != null && cWallDto.WallMeshATex.ProductID.Length > 0 && cWallDto.WallMeshATex.ProductID != "0")
                {
                    Areacount = Areacount + (float)cWallDto.WallmeshAArea;

                    Products cwallproducts = CSencesController.Instance.fnGetProducts(cWallDto.WallMeshATex.ProductID);

                    newWallData.Area = double.Parse(Areacount.ToString("0.00"));
                    newWallData.ProductID = int.Parse(cWallDto.WallMeshATex.ProductID);
                    newWallData.Specification = cWallDto.WallMeshATex.TexSize;
                    newWallData.CategoryName = cwallproducts.categoryName;

                    //然后计算面积就是墙的面积 / e04－02－0085_200_200规格里面的面积。  然后得到产品数量


                    string[] spec = cWallDto.WallMeshATex.TexSize.Split('_');
                    float specW = float.Parse(spec[0]);
                    float specH = float.Parse(spec[1]);

                    // Here the 800 × 800 mm default applies only when both dimensions are zero,
                    // whereas the floor and ceiling use it when either one is.
                    if (specW == 0 && specH == 0)//没有获得墙面规格 设置默认值
                    {
                        specW = 800;
                        specH = 800;
                        newWallData.Specification = "800_800";
                    }

                    // Example: a 9.4 m² wall with 200 × 200 mm tiles (0.04 m²) gives 235 pieces.
                    float specArea = (specW / (float)1000) * (specH / (float)1000);
                    float pieceCount = (float)newWallData.Area / specArea;  //计算墙面产品的数量

                    newWallData.Count = (int)pieceCount;
                }
                else
                {
                    // Without a product, only the area is reported, with product 0 and a
                    // placeholder category.
                    Areacount = Areacount + (float)cWallDto.WallmeshAArea;
                    newWallData.Area = double.Parse(Areacount.ToString("0.00"));
                    newWallData.ProductID = 0;

                    newWallData.CategoryName = " ";
                }


                returnList.Add(newWallData);
            }

        }

        return returnList;

    }

    /// <summary>
    /// Sums the net area of every wall of the room and stores each wall's value on its DTO. Walls
    /// with no data, or with no usable mesh or end points, add nothing.
    /// </summary>
    public float getWallmeshAArea(RoomDto cRoom)
    {
        float TotalArea = 0;
        foreach (string wallGUID in cRoom.WallGUIDList)
        {
            float antiExtinction = 0;
            RoomWallDto cWallDto = GetWallDataByGUID(wallGUID);
            if (cWallDto != null)
            {
                if (cWallDto != null && cWallDto.WallWindowList != null && cWallDto.WallWindowList.Count > 0)
                {
                    foreach (RoomWallWindowDto windowItem in cWallDto.WallWindowList)
                    {
                        if (windowItem.DeleteStatus != 0)
                        {
                            continue;
                        }

                        //窗户的数据

                        string[] windowSize = windowItem.originalSize.Split('_');

                        // Dividing by 10 and then by 100 equals dividing by 1000. Example: 1500 mm
                        // becomes 150 and then 1.5 m, the same metres as in
                        // getDetaiedListWallDataList.
                        float windowSizeW = float.Parse(windowSize[0]) / 10f; //窗户长度
                        float windowSizeD = float.Parse(windowSize[2]) / 10f;//窗户的高度

                        float windowSizeWH = windowSizeW / 100f * (windowSizeD / 100f); //窗户的面积

                        antiExtinction = antiExtinction + windowSizeWH;
                    }
                }

                if (cWallDto != null && cWallDto.WallDoorList != null && cWallDto.WallDoorList.Count > 0)
                {
                    foreach (RoomWallDoorDto doorItem in cWallDto.WallDoorList)
                    {
                        if (doorItem.DeleteStatus != 0)
                        {
                            continue;
                        }

                        //门的数据

                        string[] doorSize = doorItem.originalSize.Split('_');

                        float doorSizeW = float.Parse(doorSize[0]) / 10f; //门长度
                        float doorSizeD = float.Parse(doorSize[2]) / 10f;//门的高度

                        float doorSizeWH = doorSizeW / 100f * (doorSizeD / 100f); //门的面积

                        antiExtinction = antiExtinction + doorSizeWH;

                    }
                }


                if (cWallDto != null && cWallDto.WallHoleList != null && cWallDto.WallHoleList.Count > 0)
                {
                    // This loop reads the hole list and adds each hole's area.
                    foreach (RoomWallHoleDto holeItem in cWallDto.WallHoleList)
                    {
                        if (holeItem.DeleteStatus != 0)
                        {
                            continue;
                        }

                        string[] holeSize = holeItem.originalSize.Split('_');

                        float holeSizeW = float.Parse(holeSize[0]) / 10f; //孔洞长度
                        float holeSizeD = float.Parse(holeSize[2]) / 10f;//孔洞的高度

                        float holeSizeWH = holeSizeW / 100f * (holeSizeD / 100f); //孔洞的面积

                        antiExtinction = antiExtinction + holeSizeWH;

                    }
                }

                // The wall object is looked up by GUID. In 3D its "wallmesh_a" child supplies the
                // renderer bounds used for the length.
                GameObject wallObj = getWallObjectByGUID(cWallDto.gUID);



                if (is3D)
                {
                    GameObject aWallObj = GetWallGObj(cWallDto);
                    GameObject aWallgameObj = null;

                    aWallgameObj = GetSubGameObjectBySubName(wallObj, "wallmesh_a");

                    if (aWallgameObj != null && aWallgameObj.GetComponent<Renderer>() != null)
                    {
                        Vector3 boundsMin = aWallgameObj.GetComponent<Renderer>().bounds.min;
                        Vector3 boundsMax = aWallgameObj.GetComponent<Renderer>().bounds.max;
                        float wallLength = Vector2.Distance(new Vector2(boundsMin.x, boundsMin.z), new Vector2(boundsMax.x, boundsMax.z));
                        cWallDto.WallmeshAArea = wallLength * (float)currentProgramData.houseHeight - antiExtinction;
                        TotalArea = TotalArea + (float)cWallDto.WallmeshAArea;
                    }
                }
                else
                {
                    RoomPointDto beginPoint = null;
                    RoomPointDto endPoint = null;

                    GetWallBeginAndEndPoint(cWallDto, out beginPoint, out endPoint);
                    if (beginPoint != null && endPoint != null)
                    {
                        Vector2 beginV2 = new Vector2((float)beginPoint.x, (float)beginPoint.y);
                        Vector2 endV2 = new Vector2((float)endPoint.x, (float)endPoint.y);

                        float wallLength = Vector2.Distance(beginV2, endV2);
                        wallLength = wallLength / 100f;
                        cWallDto.WallmeshAArea = wallLength * (float)currentProgramData.houseHeight - antiExtinction;
                        TotalArea = TotalArea + (float)cWallDto.WallmeshAArea;
                    }
                }
            }
        }

        return TotalArea;
    }

    /// <summary>
    /// Reads the floor's "AreaLabel" text and parses the part before the ㎡ sign, so "18.5㎡" gives
    /// 18.5. A room with no floor object gives 0. A missing label child or non-numeric text throws.
    /// </summary>
    public float getroomArea(RoomDto _room)
    {
        float roomArea = 0f;
        GameObject floor = GetFloorGObj(_room.gUID);
        if (floor != null)
        {
            //1.获取房间的面积值
            string areaText = floor.transform.Find("AreaLabel").GetComponent<UILabel>().text.Split('㎡')[0];
            roomArea = float.Parse(areaText);
        }
        return roomArea;
    }

    /// <summary>
    /// Prepares a clean top view: it centers the house, aims the camera, uses the 2D camera in 3D
    /// mode, moves the minimap aside, numbers the walls and hides the products. It then grabs the
    /// screen to a PNG, waits for the file, asks for a thumbnail, restores the scene and records
    /// the image as the plan's main image.
    /// </summary>
    public IEnumerator NumCutImage(bool isSaveCutIamge)
    {
        Goto3DSetHouseCenterPoint(null);
        DrawRoomScript.drawRoomScript.cHouse3D_Set3DCam.SetCameraTargetPosition(currentProgramData.PointList, 2800f);
       
        shareMethods.AddLogStrMessage("CutImage begin");

        GlobalObject.cameraRoam.GetComponent<Camera>().enabled = false;

        if (is3D)//主相机切换 保证3D图片和2D对应
        {
            GlobalObject.camera3D.gameObject.SetActive(false);
            GlobalObject.camera2D.targetTexture = null;
            GlobalObject.camera2D.GetComponent<Camera>().enabled = true;
            GlobalObject.cameraRoam.SetActive(false);
            GlobalObject.camera2D.gameObject.SetActive(true);
        }

     
        GlobalObject.littleMapTextureObj.SetActive(false);
        GlobalObject.littleMapTextureObj.transform.localPosition = new Vector3(GlobalObject.littleMapTextureObj.transform.localPosition.x, 100000, GlobalObject.littleMapTextureObj.transform.localPosition.z);


        setWallNume();


        // Runs a frame with the labels, hidden products and camera switch applied, so the capture
        // shows that state.
        yield return new WaitForEndOfFrame();



        shareMethods.AddLogStrMessage("CutImage begin 11111");

        // The capture is the full screen in RGB24, so its size follows the current window.
        Texture2D CutImage = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);

        Rect rect = new Rect(0, 0, Screen.width, Screen.height);

        // ReadPixels must follow WaitForEndOfFrame, or it would read a frame that has not finished
        // rendering.
        yield return new WaitForEndOfFrame();
        CutImage.ReadPixels(rect, 0, 0, false);
        CutImage.Apply();
        yield return CutImage;

        string guid = System.Guid.NewGuid().ToString();
        CutImage.name = guid;
        string path = ReturnChoosePath(guid + ".png", currentProgramData.id.ToString());  //本地与服务器地址一致
        string url = path.Replace("/Furnitures/", "/FangAnBrowse/");


        byte[] bts = CutImage.EncodeToPNG();

        CreateAssetsFile(url.Replace("file://", string.Empty), bts, bts.Length);

        float totalTime = 5f; //等待阈值为5秒
        // Polls every 0.1 s until the file appears. The budget shrinks by Time.deltaTime rather
        // than by the wait length, and when it runs out the method continues without the file.
        while (!System.IO.File.Exists(url.Replace("file://", string.Empty)) && totalTime > 0)
        {
            yield return new WaitForSeconds(0.1f);

            totalTime -= Time.deltaTime;
        }

        bts = null;
        CSencesController.Instance.fnCreateSmallImgByLocalPath(url.Replace("file://", string.Empty));


        GlobalObject.cameraRoam.GetComponent<Camera>().enabled = true;
        shareMethods.AddLogStrMessage("CutImage begin 22222");
        yield return CutImage;
        // Destroy frees the captured texture once its bytes have been written.
        Destroy(CutImage);
        CutImage = null;

        GlobalObject.littleMapTextureObj.SetActive(true);
        GlobalObject.littleMapTextureObj.transform.localPosition = new Vector3(GlobalObject.littleMapTextureObj.transform.localPosition.x, 325.3217f, GlobalObject.littleMapTextureObj.transform.localPosition.z);

        // Restores the wall labels to lengths and shows the products again, undoing setWallNume.
        recoverWallNume();


        // Created on demand so that the image fields can be set even before any list exists.
        if (currentProgramData.DetailedList == null)
        {
            currentProgramData.DetailedList = new DetailedList();
        }

        currentProgramData.DetailedList.MainImage = url;//替换主图情况
        currentProgramData.DetailedList.MainImageName = guid;//替换主图情况

        shareMethods.AddLogStrMessage("CutImage end");

        // Reverses the earlier camera switch, so camera2D renders into newRenderTexture2D again.
        if (is3D)//主相机切换 保证3D图片和2D对应
        {
            GlobalObject.camera3D.gameObject.SetActive(true);
            GlobalObject.camera2D.targetTexture = GlobalObject.newRenderTexture2D;
            GlobalObject.camera2D.GetComponent<Camera>().enabled = false;
            GlobalObject.cameraRoam.SetActive(true);
            GlobalObject.camera2D.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Numbers each room's walls 0, 1, 2 … in WallGUIDList order and doubles the label scale, then
    /// hides the room's product objects. The counter restarts per room and advances only for walls
    /// that have an object. Each wall object needs a "Sprite_B" child, or Find fails.
    /// </summary>
    public void setWallNume()//将墙标签里面填上数字
    {
        foreach (RoomDto croom in currentProgramData.RoomList)
        {
            int i = 0;
            foreach (string cstr in croom.WallGUIDList)
            {
                RoomWallDto warllDto = GetWallDataByGUID(cstr);
                if (warllDto != null)
                {
                    GameObject wallobj = GetWallGObj(warllDto);

                    if (wallobj != null)
                    {
                        GameObject Mytarget = wallobj.transform.Find("Sprite_B").gameObject;
                        UILabel Mytext = Mytarget.GetComponentInChildren<UILabel>();
                        Mytext.transform.localScale = new Vector3(2, 2, 2);
                        Mytext.text = i.ToString();
                        i++;

                    }
                }
            }

            if (croom.RoomProductDtoGUIDList != null && croom.RoomProductDtoGUIDList.Count > 0)
            {
                foreach (string productGUID in croom.RoomProductDtoGUIDList)
                {
                    GameObject productObj = GetProductGObj(productGUID);

                    if (productObj != null)
                    {
                        productObj.SetActive(false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Undoes setWallNume: labels return to scale 1 and show the wall length, and the room's
    /// product objects are shown again.
    /// </summary>
    public void recoverWallNume()
    {
        foreach (RoomDto croom in currentProgramData.RoomList)
        {
            foreach (string cstr in croom.WallGUIDList)
            {
                RoomWallDto warllDto = GetWallDataByGUID(cstr);
                if (warllDto != null)
                {
                    GameObject wallobj = GetWallGObj(warllDto);
                    if (wallobj != null)
                    {
                        GameObject Mytarget = wallobj.transform.Find("Sprite_B").gameObject;
                        UILabel Mytext = Mytarget.GetComponentInChildren<UILabel>();
                        Mytext.transform.localScale = new Vector3(1, 1, 1);

                        //计算墙的长度
                        RoomPointDto beginPoint = null;
                        RoomPointDto endPoint = null;

                        GetWallBeginAndEndPoint(warllDto, out beginPoint, out endPoint);
                        if (beginPoint != null && endPoint != null)
                        {
                            Vector2 beginV2 = new Vector2((float)beginPoint.x, (float)beginPoint.y);
                            Vector2 endV2 = new Vector2((float)endPoint.x, (float)endPoint.y);

                            float wallRengdu = Vector2.Distance(beginV2, endV2);

                            // Both factors are truncated before multiplying. Example: a length of
                            // 399.7 with furnitureScale 10.0 gives 399 × 10 = 3990.
                            int wallRengduInt = ((int)wallRengdu) * ((int)furnitureScale);

                            Mytext.text = wallRengduInt.ToString();
                        }
                    }
                }
            }

            if (croom.RoomProductDtoGUIDList != null && croom.RoomProductDtoGUIDList.Count > 0)
            {
                foreach (string productGUID in croom.RoomProductDtoGUIDList)
                {
                    GameObject productObj = GetProductGObj(productGUID);

                    if (productObj != null)
                    {
                        productObj.SetActive(true);
                    }
                }
            }
        }
    }

    //等比例缩放
    public Texture2D ScaleTexture(Texture2D source, int targetWidth, int targetHeight)
    {
        Texture2D result = new Texture2D(targetWidth, targetHeight, source.format, true);
        Color[] rpixels = result.GetPixels(0);
        float incX = (((float)1 / source.width) * ((float)source.width / targetWidth));
        float incY = (((float)1 / source.height) * ((float)source.height / targetHeight));
        for (int px = 0; px < rpixels.Length; px++)
        {
            rpixels[px] = source.GetPixelBilinear(incX * ((float)px % targetWidth),
                                           incY * (Mathf.Floor(px / targetWidth)));
        }

        result.SetPixels(rpixels, 0);
        result.Apply();
        return result;
    }

    public static string GetCurOSName()
    {
        string osName = string.Empty;
        // Windows and macOS, editor or player, map to "pc", iPhone to "ios" and Android to
        // "android". Any other platform returns string.Empty.
        if (Application.platform == RuntimePlatform.WindowsEditor ||
           Application.platform == RuntimePlatform.WindowsPlayer ||
           Application.platform == RuntimePlatform.OSXEditor ||
           Application.platform == RuntimePlatform.OSXPlayer)
        {
            osName = "pc";
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            osName = "ios";
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            osName = "android";
        }
        return osName;
    }

    /// <summary>
    /// Linear search through the connector lists of live rooms. The break leaves only the inner
    /// loop, so a GUID that appears in several rooms resolves to the last room that has it. Returns
    /// null when nothing matches.
    /// </summary>
    public static BoDaXianDto GetBoDaXianDtoByGUID(string guid)
    {
        BoDaXianDto r = null;

        foreach (RoomDto room in currentProgramData.RoomList)
        {
            if (room == null || room.DeleteStatus == 1 || room.BoDaXianList == null || room.BoDaXianList.Count <= 0)
            {
                continue;
            }

            foreach (BoDaXianDto bodaxian in room.BoDaXianList)
            {
                if (bodaxian == null)
                {
                    continue;
                }

                if (bodaxian.GUID == guid)
                {
                    r = bodaxian;
                    break;
                }
            }
        }

        return r;
    }
}
