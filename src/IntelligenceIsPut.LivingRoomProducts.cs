/*
 * Places several room products by deriving a position for each from walls and anchor points that
 * earlier steps stored in fields (shafaqiang, shafaqiang2, dianshiqiang, chuangqiang, _createChaJi
 * and others). In 3D mode each method hands a scaled x/z point to
 * DownloadAndCreateAssect.CreateDragProduct. In 2D mode three of the methods instead append a
 * RoomProductDto to ShareMethods.currentProgramData and link its GUID to the room.
 * createShaFaByProducts writes state that the others read: creataShaFaTapy and _createShaFa. It
 * must therefore run first for them to see current values. Each successful call records the
 * product ID once in createProductIDs.
 */
using UnityEngine;
using System;

public partial class IntelligenceIsPut : MonoBehaviour
{
    /// <summary>
    /// Places a product at the _createChaJi anchor, pushed away from the chosen shafaqiang wall in
    /// 2D. In 3D the anchor is only rescaled. It then either builds it in the 3D scene or records a
    /// RoomProductDto for the room.
    /// </summary>
    void createDiaoDengByProductskeTing(Products pros, RoomDto cRoom)
    {
        // The whole placement is skipped unless createBianZhuo is set, so nothing is created and
        // no product ID is recorded.
        if (!createBianZhuo)
        {
            return;
        }
        Vector3 vertor3 = Vector3.zero;
        if (ShareMethods.is3D)
        {
            vertor3 = new Vector3(_createChaJi.x * ShareMethods.exceptNum, _createChaJi.z * ShareMethods.exceptNum, 0);
        }
        else
        {
            vertor3 = _createChaJi;
            // shafaqiang takes priority; shafaqiang2 is used only when shafaqiang is null.
            String wallName = null;
            if (shafaqiang != null)
            {
                wallName = shafaqiang;
            }
            else
            {
                wallName = shafaqiang2;
            }
            RoomWallDto shafaqiangWallDto = ShareMethods.GetWallDataByGUID(wallName);
            GameObject wallObj = ShareMethods.GetWallGObj(shafaqiangWallDto);
            // A temporary GameObject converts between frames. It is given the anchor in
            // houseParent space, then reparented under the wall's Sprite_B child. Assigning
            // transform.parent keeps the world position, so its local position is then expressed
            // along that wall's axes.
            GameObject helper = new GameObject();
            GameObject bObj = wallObj.transform.Find("Sprite_B").gameObject;
            helper.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
            helper.transform.localPosition = vertor3;
            helper.transform.parent = bObj.transform;
            // The shift is along Sprite_B's local y axis. With shafaW 80 and chajiW 50, type 4
            // moves y by 80 - 25 = 55; any other type moves it by 80 + 60 + 25 = 165.
            if (creataShaFaTapy == 4)
            {//不靠墙
                helper.transform.localPosition = new Vector2(helper.transform.localPosition.x, helper.transform.localPosition.y - (shafaW - chajiW / 2));
            }
            else
            {
                helper.transform.localPosition = new Vector2(helper.transform.localPosition.x, helper.transform.localPosition.y - (shafaW + 60 + chajiW / 2));
            }
            // The shifted world position is mapped back into houseParent local space, which is the
            // frame the plan coordinates use.
            Vector3 worldPoint = DrawRoomScript.drawRoomScript.houseParent.transform.InverseTransformPoint(helper.transform.position);
            vertor3 = worldPoint;
            // When TriangleInPolygonOuter reports the shifted point against weldeFenRoomDto's
            // walls, a second helper shifts by the same amount in the opposite direction along
            // Sprite_B's y axis. It starts from vertor3, and its result replaces vertor3.
            if (ShareMethods.TriangleInPolygonOuter(weldeFenRoomDto.WallGUIDList, worldPoint))
            {
                GameObject otherSideHelper = new GameObject();
                GameObject bObj2 = wallObj.transform.Find("Sprite_B").gameObject;
                otherSideHelper.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
                otherSideHelper.transform.localPosition = vertor3;
                otherSideHelper.transform.parent = bObj2.transform;
                if (creataShaFaTapy == 4)
                {
                    otherSideHelper.transform.localPosition = new Vector2(otherSideHelper.transform.localPosition.x, otherSideHelper.transform.localPosition.y +(shafaW - chajiW / 2));
                }
                else
                {
                    otherSideHelper.transform.localPosition = new Vector2(otherSideHelper.transform.localPosition.x, otherSideHelper.transform.localPosition.y + (shafaW + 60 + chajiW / 2));
                }
                Vector3 worldPoint2 = DrawRoomScript.drawRoomScript.houseParent.transform.InverseTransformPoint(otherSideHelper.transform.position);
                vertor3 = worldPoint2;
                // Both helpers are destroyed once their positions are read, so they never stay in
                // the scene.
                UnityEngine.Object.Destroy(otherSideHelper);
            }
            UnityEngine.Object.Destroy(helper);
        }
        if (ShareMethods.is3D)
        {
            // In 3D the product is attached to the room's object named by its GUID plus "_3DCeil",
            // at the plan point divided back by exceptNum.
            GameObject floorObj = GameObject.Find(cRoom.gUID + "_3DCeil");
            Vector3 createPoi = new Vector3(vertor3.x / ShareMethods.exceptNum, 0, vertor3.y / ShareMethods.exceptNum);
            DownloadAndCreateAssect.downloadAndCreateAssect.CreateDragProduct(pros, true, floorObj, createPoi);
        }
        else
        {
            // In 2D the product is recorded as data: a new GUID, pricing and category copied from
            // the product, and the owning room's GUID.
            RoomProductDto prosD = new RoomProductDto();
            prosD.isMiniVersion = pros.isMiniVersion;
            prosD.gUID = Guid.NewGuid().ToString();
            prosD.productID = pros.ID;
            prosD.isUserCreate = pros.CanUseIn3D;
            prosD.productPriceID = pros.DefaultPriceID + "";
            prosD.categoryID = pros.CategoryID;
            prosD.price = pros.DefaultFinallyPrice;
            prosD.RoomDtoGuid = cRoom.gUID;

            // Products whose proSort equals defaultShiPinID also have their GUID listed in
            // _2DModifyPro.
            if (pros.proSort == ProduceSortList.defaultShiPinID)
            {
                ShareMethods.shareMethods._2DModifyPro.Add(prosD.gUID);
            }
            // marginFloor is the program's house height scaled by exceptNum.
            prosD.marginFloor = ShareMethods.currentProgramData.houseHeight * ShareMethods.exceptNum;
            // The position is stored as the string "x_y", for example "120.5_340".
            prosD.coordinate = vertor3.x + "_" + vertor3.y;

            prosD.DeleteStatus = 0;
            prosD.FlipStatus = "00";
            if (pros.ModelList != null && pros.ModelList.Count > 0)
            {
                // Sizes are stored as "length_width_height" strings from the first model. realSize
                // uses the Product* values and originalSize uses the raw model values.
                prosD.realSize = pros.ModelList[0].ProductLength + "_" + pros.ModelList[0].ProductWeight + "_" + pros.ModelList[0].ProductHeight;
                prosD.originalSize = pros.ModelList[0].Length + "_" + pros.ModelList[0].Weight + "_" + pros.ModelList[0].Height;
                if (pros.ModelList[0].ID != null)
                {
                    prosD.ModelID = pros.ModelList[0].ID + "";
                }
                // ModelMakeUPList[0] is read without a count check, so the first model must carry
                // at least one makeup entry.
                if (pros.ModelList[0].ModelMakeUPList[0].ID != null)
                {
                    prosD.MakeupID = pros.ModelList[0].ModelMakeUPList[0].ID + "";
                }
            }
            prosD.RoomDtoGuid = cRoom.gUID;
            ShareMethods.currentProgramData.RoomProductDtoList.Add(prosD);
            // The new GUID is added only to the non-deleted room whose GUID matches cRoom, and
            // never twice.
            foreach (RoomDto eroom in ShareMethods.currentProgramData.RoomList)
            {
                if (eroom != null && eroom.DeleteStatus == 0 && !eroom.RoomProductDtoGUIDList.Contains(prosD.gUID) && eroom.gUID == cRoom.gUID)
                {
                    eroom.RoomProductDtoGUIDList.Add(prosD.gUID);
                }
            }
        }
        // createProductIDs keeps each product ID at most once, however many times the product is
        // placed.
        if (!createProductIDs.Contains(pros.ID))
        {
            createProductIDs.Add(pros.ID);
        }
    }
    /// <summary>
    /// Places a product on the chuangqiang wall at the offset of that wall's window. It only does
    /// so when at least one live wall of the room has a window.
    /// </summary>
    private void createChuangLianByProducts(Products pros, RoomDto cRoom)
    {
        bool hasWindow = false;

        // Null walls and walls with DeleteStatus 1 are skipped. The scan stops at the first wall
        // with a non-empty window list.
        foreach (String wallGuid in cRoom.WallGUIDList)
        {
            RoomWallDto wallD = ShareMethods.GetWallDataByGUID(wallGuid);
            if (wallD == null || wallD.DeleteStatus == 1)
            {
                continue;
            }
            if (wallD.WallWindowList != null && wallD.WallWindowList.Count > 0)
            {
                hasWindow = true;
                break;
            }
            else
            {
                hasWindow = false;
            }
        }

        // When no live wall of cRoom has a window, nothing is created and no product ID is
        // recorded.
        if (!hasWindow)
        {
            return;
        }


        // Placement always uses the chuangqiang wall, not whichever wall the scan found. That
        // wall's WallWindowList must therefore be non-null.
        RoomWallDto dw = ShareMethods.GetWallDataByGUID(chuangqiang);
        Vector2 vertor2 = Vector2.zero;

        RoomProductDto prosD = new RoomProductDto();
        prosD.isMiniVersion = pros.isMiniVersion;
        double realWidthD = 0;
        // The loop keeps overwriting realWidthD, so the last window in the list decides the
        // offset.
        foreach (RoomWallWindowDto wd in dw.WallWindowList)
        {
            realWidthD = wd.distanceFromStart;
        }

        RoomPointDto startPoint = null;
        RoomPointDto endPoint = null;
        ShareMethods.GetWallBeginAndEndPoint(dw, out startPoint, out endPoint);

        prosD.angle = 0;

        if (startPoint != null && endPoint != null)
        {
            Vector2 ws = new Vector2((float)startPoint.x, (float)startPoint.y);
            Vector2 we = new Vector2((float)endPoint.x, (float)endPoint.y);
            double pangle = 0;
            // MoveTowards walks from the wall start toward its end and clamps at the end. On a
            // wall from (0,0) to (300,0), an offset of 120 gives (120,0) and an offset of 400
            // gives (300,0).
            Vector2 newMovePoit = Vector2.MoveTowards(ws, we, (float)realWidthD);
            Vector2 retV2 = Vector2.zero;
            // pros.ModelList[0] is read here without a count check, so the product needs at least
            // one model. RetumChangLianPos supplies both the final point and the angle.
            RetumChangLianPos(dw.gUID, newMovePoit, pros.ModelList[0].ProductWeight / 10, out retV2, out pangle);
            vertor2 = retV2;
            prosD.angle = pangle;
        }
        prosD.marginFloor = 0 * ShareMethods.exceptNum;
        // In 3D the product is attached to the wall's WallMesh_A child, with plan x/y mapped to 3D
        // x/z.
        if (ShareMethods.is3D)
        {
            GameObject wallGObj = ShareMethods.getWallObjectByGUID(dw.gUID);
            GameObject wallmesh = ShareMethods.GetSubGameObjectBySubName(wallGObj, "WallMesh_A");
            Vector3 createPoi = new Vector3(vertor2.x / ShareMethods.exceptNum, 0, vertor2.y / ShareMethods.exceptNum);
            DownloadAndCreateAssect.downloadAndCreateAssect.CreateDragProduct(pros, true, wallmesh, createPoi);
        }
        else
        {
            prosD.gUID = Guid.NewGuid().ToString();
            prosD.productID = pros.ID;
            prosD.wallGUID = chuangqiang;
            prosD.isUserCreate = pros.CanUseIn3D;
            prosD.productPriceID = pros.DefaultPriceID + "";
            prosD.categoryID = pros.CategoryID;
            prosD.price = pros.DefaultFinallyPrice;
            prosD.RoomDtoGuid = cRoom.gUID;
            double angle1 = 0;
            // In 2D the angle from current.getchuanglianAngle replaces the one computed from
            // RetumChangLianPos.
            current.getchuanglianAngle(out angle1);
            prosD.angle = angle1;
            if (pros.proSort == ProduceSortList.defaultShiPinID)//前端产品排序可修改的产品
            {
                ShareMethods.shareMethods._2DModifyPro.Add(prosD.gUID);
            }

            Vector3 wallposi = Vector3.zero;
            prosD.coordinate = vertor2.x + "_" + vertor2.y;

            prosD.DeleteStatus = 0;
            prosD.FlipStatus = "00";
            if (pros.ModelList != null && pros.ModelList.Count > 0)
            {
                // The stored length comes from current.chuanghuL times 10 rather than from the
                // model; width and height still come from the first model.
                prosD.realSize = (current.chuanghuL * 10) + "_" + pros.ModelList[0].ProductWeight + "_" + pros.ModelList[0].ProductHeight;
                prosD.originalSize = pros.ModelList[0].Length + "_" + pros.ModelList[0].Weight + "_" + pros.ModelList[0].Height;
                if (pros.ModelList[0].ID != null)
                {
                    prosD.ModelID = pros.ModelList[0].ID + "";
                }
                if (pros.ModelList[0].ModelMakeUPList[0].ID != null)
                {
                    prosD.MakeupID = pros.ModelList[0].ModelMakeUPList[0].ID + "";
                }
            }
            ShareMethods.currentProgramData.RoomProductDtoList.Add(prosD);

            foreach (RoomDto eroom in ShareMethods.currentProgramData.RoomList)
            {
                if (eroom != null && eroom.DeleteStatus == 0 && !eroom.RoomProductDtoGUIDList.Contains(prosD.gUID) && eroom.gUID == cRoom.gUID)
                {
                    eroom.RoomProductDtoGUIDList.Add(prosD.gUID);
                }
            }
        }
        if (!createProductIDs.Contains(pros.ID))
        {
            createProductIDs.Add(pros.ID);
        }
    }

    /// <summary>
    /// Places a product against wallName. Its anchor is chosen by which stored wall field wallName
    /// equals. The anchor is then pushed off a reference wall, passed through RetumChangLianPos,
    /// and finally built in 3D or recorded as a RoomProductDto.
    /// </summary>
    private void createZaoXingQiangByProducts(Products pros, RoomDto cRoom, String wallName)
    {
        ShareMethods.shareMethods.AddLogStrMessage("createZaoXingQiangByProducts wallName " + wallName);
        RoomWallDto dw = ShareMethods.GetWallDataByGUID(wallName);
        Vector2 vertor2 = Vector2.zero;

        RoomProductDto prosD = new RoomProductDto();
        prosD.isMiniVersion = pros.isMiniVersion;
        double realWidthD = 0;

        RoomPointDto startPoint = null;
        RoomPointDto endPoint = null;
        ShareMethods.GetWallBeginAndEndPoint(dw, out startPoint, out endPoint);

        prosD.angle = 0;
        double pangle = 0;
        // If the wall's end points cannot be found, vertor2 stays at zero and the angle stays 0
        // for the rest of the method.
        if (startPoint != null && endPoint != null)
        {
            Vector2 ws = new Vector2((float)startPoint.x, (float)startPoint.y);
            Vector2 we = new Vector2((float)endPoint.x, (float)endPoint.y);
            float wallLength = Vector2.Distance(ws, we);

            // A match with either shafaqiang field uses _createShaFa, the point set by
            // createShaFaByProducts, without any shift.
            if (wallName == shafaqiang || wallName == shafaqiang2)
            {
                vertor2 = _createShaFa;
            }
            else if (wallName == dianshiqiang)
            {
                vertor2 = createDianshiguiPos;

                ShareMethods.shareMethods.AddLogStrMessage("createZaoXingQiangByProducts chuangqiang " + chuangqiang);
                // jcLen is the full length of the chuangqiang wall. It drives how far the anchor
                // is pushed off the shafaqiang wall.
                RoomWallDto chuangwallD = ShareMethods.GetWallDataByGUID(chuangqiang);
                RoomPointDto jcStartPoint = null;
                RoomPointDto jcEndPoint = null;
                ShareMethods.GetWallBeginAndEndPoint(chuangwallD, out jcStartPoint, out jcEndPoint);
                float jcLen = 0;
                if (jcStartPoint != null && jcEndPoint != null)
                {
                    Vector2 jcstartPointV2 = new Vector2((float)jcStartPoint.x, (float)jcStartPoint.y);
                    Vector2 jcendPointV2 = new Vector2((float)jcEndPoint.x, (float)jcEndPoint.y);
                    jcLen = Vector2.Distance(jcstartPointV2, jcendPointV2);
                    ShareMethods.shareMethods.AddLogStrMessage("createZaoXingQiangByProducts shafaqiang " + shafaqiang);
                    // naye prefers shafaqiang and falls back to shafaqiang2; its Sprite_B supplies
                    // the axis for the shift.
                    String naye = null;
                    if (shafaqiang != null)
                    {
                        naye = shafaqiang;
                    }
                    else if (shafaqiang2 != null)
                    {
                        naye = shafaqiang2;
                    }
                    RoomWallDto shafaqiangWallDto = ShareMethods.GetWallDataByGUID(naye);
                    GameObject wallObj = ShareMethods.GetWallGObj(shafaqiangWallDto);
                    GameObject helper = new GameObject();
                    GameObject bObj = wallObj.transform.Find("Sprite_B").gameObject;
                    helper.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
                    helper.transform.localPosition = vertor2;
                    helper.transform.parent = bObj.transform;
                    // With jcLen 400 and dianshizaoxingqiangW 20, the local y moves by -400 - 20 +
                    // 5 = -415.
                    helper.transform.localPosition = new Vector2(helper.transform.localPosition.x, helper.transform.localPosition.y - jcLen - dianshizaoxingqiangW + 5);
                    Vector3 worldPoint = DrawRoomScript.drawRoomScript.houseParent.transform.InverseTransformPoint(helper.transform.position);
                    vertor2 = worldPoint;

                    UnityEngine.Object.Destroy(helper);

                    vertor2 = worldPoint;
                    // When TriangleInPolygonOuter reports the point against weldeFenRoomDto's
                    // walls, the shift is redone in the positive direction. With the same numbers
                    // that is +425, and the result replaces vertor2.
                    if (ShareMethods.TriangleInPolygonOuter(weldeFenRoomDto.WallGUIDList, vertor2))
                    {
                        GameObject otherSideHelper = new GameObject();

                        GameObject bObj2 = wallObj.transform.Find("Sprite_B").gameObject;
                        otherSideHelper.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
                        // Unlike the first pass, this helper restarts from createDianshiguiPos
                        // itself; the Vector2 cast drops its z.
                        otherSideHelper.transform.localPosition = (Vector2)createDianshiguiPos;
                        otherSideHelper.transform.parent = bObj2.transform;
                        // The other way from the anchor: this line shifts otherSideHelper, so the second world
                        // point is taken from otherSideHelper's shifted position.
                        otherSideHelper.transform.localPosition = new Vector2(otherSideHelper.transform.localPosition.x, otherSideHelper.transform.localPosition.y + jcLen + dianshizaoxingqiangW + 5);
                        Vector3 worldPoint2 = DrawRoomScript.drawRoomScript.houseParent.transform.InverseTransformPoint(otherSideHelper.transform.position);
                        vertor2 = worldPoint2;
                        UnityEngine.Object.Destroy(otherSideHelper);
                    }
                }
            }
            else if (wallName == cantingbeijingqiang)
            {
                // This anchor, createCanZhuoPos, is shifted 5 units along the cantingbeijingqiang
                // wall's own Sprite_B y axis. The shift is -5 first, or +5 when the
                // TriangleInPolygonOuter test succeeds.
                vertor2 = createCanZhuoPos;

                ShareMethods.shareMethods.AddLogStrMessage("createZaoXingQiangByProducts cantingbeijingqiang " + cantingbeijingqiang);
                RoomWallDto chuangwallD = ShareMethods.GetWallDataByGUID(cantingbeijingqiang);
                GameObject cbwallObj = ShareMethods.GetWallGObj(chuangwallD);
                GameObject helper = new GameObject();
                GameObject bObj = cbwallObj.transform.Find("Sprite_B").gameObject;
                helper.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
                helper.transform.localPosition = vertor2;
                helper.transform.parent = bObj.transform;
                helper.transform.localPosition = new Vector2(helper.transform.localPosition.x, helper.transform.localPosition.y - 5);
                Vector3 worldPoint = DrawRoomScript.drawRoomScript.houseParent.transform.InverseTransformPoint(helper.transform.position);
                vertor2 = worldPoint;

                UnityEngine.Object.Destroy(helper);

                vertor2 = worldPoint;
                if (ShareMethods.TriangleInPolygonOuter(weldeFenRoomDto.WallGUIDList, vertor2))
                {
                    GameObject otherSideHelper = new GameObject();
                    GameObject bObj2 = cbwallObj.transform.Find("Sprite_B").gameObject;
                    otherSideHelper.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
                    otherSideHelper.transform.localPosition = (Vector2)createCanZhuoPos;
                    otherSideHelper.transform.parent = bObj2.transform;
                    otherSideHelper.transform.localPosition = new Vector2(otherSideHelper.transform.localPosition.x, otherSideHelper.transform.localPosition.y + 5);
                    Vector3 worldPoint2 = DrawRoomScript.drawRoomScript.houseParent.transform.InverseTransformPoint(otherSideHelper.transform.position);
                    vertor2 = worldPoint2;
                    UnityEngine.Object.Destroy(otherSideHelper);
                }
            }
            else if (wallName == chuangtouqiang)
            {
                // This branch applies the same ±5 shift as the cantingbeijingqiang case, but to
                // _createChuangPoint against the chuangtouqiang wall. If wallName matches none of
                // the fields, vertor2 stays at zero.
                vertor2 = _createChuangPoint;

                ShareMethods.shareMethods.AddLogStrMessage("createZaoXingQiangByProducts chuangtouqiang " + chuangtouqiang);
                RoomWallDto chuangwallD = ShareMethods.GetWallDataByGUID(chuangtouqiang);
                GameObject ctwallObj = ShareMethods.GetWallGObj(chuangwallD);
                GameObject helper = new GameObject();
                GameObject bObj = ctwallObj.transform.Find("Sprite_B").gameObject;
                helper.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
                helper.transform.localPosition = vertor2;
                helper.transform.parent = bObj.transform;
                helper.transform.localPosition = new Vector2(helper.transform.localPosition.x, helper.transform.localPosition.y - 5);
                Vector3 worldPoint = DrawRoomScript.drawRoomScript.houseParent.transform.InverseTransformPoint(helper.transform.position);
                vertor2 = worldPoint;

                UnityEngine.Object.Destroy(helper);

                vertor2 = worldPoint;
                if (ShareMethods.TriangleInPolygonOuter(weldeFenRoomDto.WallGUIDList, vertor2))
                {
                    GameObject otherSideHelper = new GameObject();
                    GameObject bObj2 = ctwallObj.transform.Find("Sprite_B").gameObject;
                    otherSideHelper.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
                    otherSideHelper.transform.localPosition = (Vector2)_createChuangPoint;
                    otherSideHelper.transform.parent = bObj2.transform;
                    otherSideHelper.transform.localPosition = new Vector2(otherSideHelper.transform.localPosition.x, otherSideHelper.transform.localPosition.y + 5);
                    Vector3 worldPoint2 = DrawRoomScript.drawRoomScript.houseParent.transform.InverseTransformPoint(otherSideHelper.transform.position);
                    vertor2 = worldPoint2;
                    UnityEngine.Object.Destroy(otherSideHelper);
                }
            }

            pangle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(we, ws);
            Vector2 newMovePoit = Vector2.MoveTowards(ws, we, (float)realWidthD);
            Vector2 retV2 = Vector2.zero;
            // RetumChangLianPos turns the anchor into the final point and also yields the angle,
            // so pangle here is what the 2D record stores. pros.ModelList[0] must exist.
            RetumChangLianPos(wallName, vertor2, pros.ModelList[0].ProductWeight / 10, out retV2, out pangle);
            vertor2 = retV2;
        }
        if (ShareMethods.is3D)
        {
            GameObject wallGObj = ShareMethods.getWallObjectByGUID(dw.gUID);
            GameObject wallmesh = null;
            RoomDto firstRoomDto = null, secondRoomDto = null;
            // Get2DWallMeshInRoom returns the rooms on each side of the wall. The product goes on
            // WallMesh_A when cRoom is the first room and on WallMesh_B when it is the second. The
            // GUID length check rejects short or empty GUIDs.
            ShareMethods.Get2DWallMeshInRoom(dw, out firstRoomDto, out secondRoomDto);
            if (firstRoomDto != null && firstRoomDto.gUID.Length > 5 && firstRoomDto.gUID == cRoom.gUID)
            {
                wallmesh = ShareMethods.GetSubGameObjectBySubName(wallGObj, "WallMesh_A");
            }
            else if (secondRoomDto != null && secondRoomDto.gUID.Length > 5 && secondRoomDto.gUID == cRoom.gUID)
            {
                wallmesh = ShareMethods.GetSubGameObjectBySubName(wallGObj, "WallMesh_B");
            }
            // If cRoom matches neither side, wallmesh stays null and is passed to
            // CreateDragProduct as such.
            Vector3 createPoi = new Vector3(vertor2.x / ShareMethods.exceptNum, 0, vertor2.y / ShareMethods.exceptNum);
            DownloadAndCreateAssect.downloadAndCreateAssect.CreateDragProduct(pros, true, wallmesh, createPoi);
        }
        else
        {
            prosD.gUID = Guid.NewGuid().ToString();
            prosD.wallGUID = wallName;
            prosD.productID = pros.ID;
            prosD.isUserCreate = pros.CanUseIn3D;
            prosD.productPriceID = pros.DefaultPriceID + "";
            prosD.angle = pangle;
            prosD.categoryID = pros.CategoryID;
            prosD.price = pros.DefaultFinallyPrice;
            prosD.RoomDtoGuid = cRoom.gUID;

            prosD.marginFloor = 0;
            prosD.coordinate = vertor2.x + "_" + vertor2.y;

            prosD.DeleteStatus = 0;
            prosD.FlipStatus = "00";
            if (pros.ModelList != null && pros.ModelList.Count > 0)
            {
                // For the shafaqiang walls the stored length spans the sofa plus two side pieces.
                // With shafaL 200 and bianzhuoL 50 that is (200 + 50 + 50) * 10 = 3000.
                if (wallName == shafaqiang || wallName == shafaqiang2)
                {
                    prosD.realSize = ((shafaL + bianzhuoL + bianzhuoL) * 10) + "_" + pros.ModelList[0].ProductWeight + "_" + pros.ModelList[0].ProductHeight;
                }
                else
                {
                    prosD.realSize = pros.ModelList[0].ProductLength + "_" + pros.ModelList[0].ProductWeight + "_" + pros.ModelList[0].ProductHeight;
                }
                prosD.originalSize = pros.ModelList[0].Length + "_" + pros.ModelList[0].Weight + "_" + pros.ModelList[0].Height;
                if (pros.ModelList[0].ID != null)
                {
                    prosD.ModelID = pros.ModelList[0].ID + "";
                }
                if (pros.ModelList[0].ModelMakeUPList[0].ID != null)
                {
                    prosD.MakeupID = pros.ModelList[0].ModelMakeUPList[0].ID + "";
                }
            }

            ShareMethods.currentProgramData.RoomProductDtoList.Add(prosD);
            foreach (RoomDto eroom in ShareMethods.currentProgramData.RoomList)
            {
                if (eroom != null && eroom.DeleteStatus == 0 && !eroom.RoomProductDtoGUIDList.Contains(prosD.gUID) && eroom.gUID == cRoom.gUID)
                {
                    eroom.RoomProductDtoGUIDList.Add(prosD.gUID);
                }
            }
        }
        if (!createProductIDs.Contains(pros.ID))
        {
            createProductIDs.Add(pros.ID);
        }
    }

    /// <summary>
    /// Chooses a centre point along the shafaqiang wall and places the product there. It also
    /// leaves tapy, the centre and the too-short flag in fields for the later methods.
    /// </summary>
    private void createShaFaByProducts(Products pros, RoomDto cRoom, int tapy)
    {
        // creataShaFaTapy is stored before any check, so later calls see the new type even if no
        // product is placed.
        creataShaFaTapy = tapy;
        // An empty ModelList leaves everything else untouched and records no product ID.
        if (pros.ModelList.Count > 0)
        {
            ProductModels naiqiLiPorModle = pros.ModelList[0];

            name = null;
            if (shafaqiang != null)
            {
                name = shafaqiang;
            }
            else
            {
                name = shafaqiang2;
            }

            RoomWallDto shafaqiangWallDto = ShareMethods.GetWallDataByGUID(name);

            RoomPointDto startPoint = null;
            RoomPointDto endPoint = null;
            ShareMethods.GetWallBeginAndEndPoint(shafaqiangWallDto, out startPoint, out endPoint);

            if (startPoint != null && endPoint != null)
            {
                Vector2 ws = new Vector2((float)startPoint.x, (float)startPoint.y);
                Vector2 we = new Vector2((float)endPoint.x, (float)endPoint.y);
                float wallLength = Vector2.Distance(ws, we);

                if (wallLength == 0)
                {
                    wallLength = Vector2.Distance(we, ws);
                }

                // Model lengths are ten times plan units. A model 2200 long needs 220 of wall; on
                // a 200 wall noCreateShaFa is set and the method returns.
                if (wallLength < naiqiLiPorModle.Length / 10f)
                {
                    noCreateShaFa = true;
                    return;
                }
                noCreateShaFa = false;

                double shafaqiangleft = 0;
                double shafaqiangRight = 0;

                // The dianshiqiang wall must exist. When it has doors, the free span on the larger
                // side of a door limits how much of the wall the sofa gets.
                RoomWallDto dianshiqiangD = ShareMethods.GetWallDataByGUID(dianshiqiang);
                if (dianshiqiangD.WallDoorList != null && dianshiqiangD.WallDoorList.Count > 0)
                {
                    foreach (RoomWallDoorDto dw in dianshiqiangD.WallDoorList)
                    {
                        float dianshiqiangLength = 0;
                        RoomPointDto dsStartPoint = null;
                        RoomPointDto dsEndPoint = null;
                        ShareMethods.GetWallBeginAndEndPoint(dianshiqiangD, out dsStartPoint, out dsEndPoint);

                        if (dsStartPoint != null && dsEndPoint != null)
                        {
                            Vector2 ws2 = new Vector2((float)dsStartPoint.x, (float)dsStartPoint.y);
                            Vector2 we2 = new Vector2((float)dsEndPoint.x, (float)dsEndPoint.y);
                            dianshiqiangLength = Vector2.Distance(ws2, we2);

                            if (dianshiqiangLength == 0)
                            {
                                dianshiqiangLength = Vector2.Distance(we, ws);
                            }
                        }
                        // Each door overwrites the results, so the last door in the list decides
                        // them.
                        shafaqiangleft = dw.distanceFromStart;
                        string[] szzz2 = dw.originalSize.Split('_');
                        // originalSize must start with a number followed by '_'; that first value
                        // divided by 10 is taken as the door width.
                        float dianshiwidth = float.Parse(szzz2[0]) / 10f;
                        shafaqiangRight = dianshiqiangLength - shafaqiangleft;
                        // For a 500 wall with a door at 150 and a width of 90, left is 150 and
                        // right is 350. The length becomes 350 - 45 = 305 and the offset becomes
                        // 152.5.
                        if (shafaqiangleft > shafaqiangRight)
                        {
                            shafaqiangWallLegth = (float)(shafaqiangleft - dianshiwidth / 2);
                            ShaFaoffsetOfLineStartingPoint = ((float)shafaqiangleft - dianshiwidth / 2) / 2;
                        }
                        else
                        {
                            shafaqiangWallLegth = (float)(shafaqiangRight - dianshiwidth / 2);
                            ShaFaoffsetOfLineStartingPoint = ((float)shafaqiangRight - dianshiwidth / 2) / 2;
                        }
                        // If that span is shorter than shafaL, the whole shafaqiang wall is used,
                        // centred at half its length.
                        if (shafaqiangWallLegth < shafaL)
                        {
                            shafaqiangWallLegth = wallLength;
                            ShaFaoffsetOfLineStartingPoint = wallLength / 2;
                        }
                    }
                }
                else
                {
                    shafaqiangWallLegth = wallLength;
                    ShaFaoffsetOfLineStartingPoint = wallLength / 2;
                }
                // For room type code "110" the centre sits shafaL / 2 + bianzhuoL from one end.
                // With 200 and 50 that is 150, measured from the end when isQuQidian is set and
                // from the start otherwise.
                if (cRoom.romeTypeCode == "110")
                {
                    if (isQuQidian)
                    {
                        ShaFaoffsetOfLineStartingPoint = shafaL / 2 + bianzhuoL;
                        Vector2 moveNewPoint = Vector2.MoveTowards(we, ws, ShaFaoffsetOfLineStartingPoint);
                        newCenterV2 = moveNewPoint;
                    }
                    else
                    {
                        ShaFaoffsetOfLineStartingPoint = shafaL / 2 + bianzhuoL;
                        Vector2 moveNewPoint = Vector2.MoveTowards(ws, we, ShaFaoffsetOfLineStartingPoint);
                        newCenterV2 = moveNewPoint;
                    }
                }
                else
                {
                    // Otherwise the corner the shafaqiang wall shares with the chuangqiang wall
                    // decides the measuring end. When chuangqiang starts at this wall's end, the
                    // offset is taken from the end; when it ends at this wall's start, from the
                    // start.
                    RoomWallDto chuangwallD = ShareMethods.GetWallDataByGUID(chuangqiang);
                    RoomPointDto StartPoint = null;
                    RoomPointDto EndPoint = null;
                    ShareMethods.GetWallBeginAndEndPoint(chuangwallD, out StartPoint, out EndPoint);

                    if (StartPoint != null && EndPoint != null)
                    {
                        // If neither end-point test holds, newCenterV2 keeps whatever value it
                        // held before this call.
                        if (StartPoint == endPoint)
                        {
                            Vector2 moveNewPoint = Vector2.MoveTowards(we, ws, ShaFaoffsetOfLineStartingPoint);
                            newCenterV2 = moveNewPoint;
                        }
                        if (EndPoint == startPoint)
                        {
                            Vector2 moveNewPoint = Vector2.MoveTowards(ws, we, ShaFaoffsetOfLineStartingPoint);
                            newCenterV2 = moveNewPoint;
                        }
                    }
                }

                Vector3 newCenter = new Vector3(newCenterV2.x, newCenterV2.y, 0);
                // _createShaFa is what createZaoXingQiangByProducts later uses as the anchor for
                // the shafaqiang walls.
                _createShaFa = newCenter;
                // A temporary child of houseParent converts the plan centre into a world position,
                // poi, for the 2D call.
                GameObject oo = new GameObject();
                oo.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
                oo.transform.localPosition = newCenter;
                Vector3 poi = new Vector3(oo.transform.position.x, oo.transform.position.y, oo.transform.position.z);
                UnityEngine.Object.Destroy(oo);
                if (ShareMethods.is3D)
                {
                    // In 3D, RetumPos adjusts the centre using shafaW times 10 and the same wall
                    // choice as above. The result is scaled into 3D x/z on the room's "_3DFloor"
                    // object.
                    GameObject floorObj = GameObject.Find(cRoom.gUID + "_3DFloor");
                    Vector3 retV3 = Vector3.zero;
                    if (shafaqiang != null)
                    {
                        RetumPos(newCenter, shafaW * 10, shafaqiang, out retV3);
                    }
                    else
                    {
                        RetumPos(newCenter, shafaW * 10, shafaqiang2, out retV3);
                    }
                    Vector3 createPoi = new Vector3(retV3.x / ShareMethods.exceptNum, 0, retV3.y / ShareMethods.exceptNum);
                    DownloadAndCreateAssect.downloadAndCreateAssect.CreateDragProduct(pros, true, floorObj, createPoi);
                }
                else
                {
                    // In 2D this method builds no RoomProductDto itself; it passes the world point
                    // to CreateDragProduct with false on the room's "_myFloor" object.
                    GameObject floorObj = GameObject.Find(cRoom.gUID + "_myFloor");
                    DownloadAndCreateAssect.downloadAndCreateAssect.CreateDragProduct(pros, false, floorObj, poi);
                }
                // The ID is recorded only when the wall's end points were found and placement was
                // attempted.
                if (!createProductIDs.Contains(pros.ID))
                {
                    createProductIDs.Add(pros.ID);
                }
            }
        }

    }
}
