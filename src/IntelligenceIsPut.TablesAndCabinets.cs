/*
 * Computes positions along room walls for several products from the room's wall and door data,
 * then places each product through DownloadAndCreateAssect.CreateDragProduct. Each method picks a
 * wall by a GUID field and reads its begin and end points. It then walks a distance along that
 * wall with Vector2.MoveTowards, choosing the direction by which wall endpoints coincide or by
 * flags such as isQuQidian, isRectangle and isTersect. The resulting point is in houseParent local
 * coordinates. When ShareMethods.is3D is set, the point goes through RetumPos and is divided by
 * ShareMethods.exceptNum into a floor-plane position under the "<gUID>_3DFloor" object; otherwise
 * it is turned into a world position under the "<gUID>_myFloor" object. The methods share state
 * through fields: they read _createShaFa, write values such as _createChaJi, createDianshiguiPos,
 * createCanZhuoPos, newCenterV2 and several offsets, and each placement records pros.ID once in
 * createProductIDs.
 */
using UnityEngine;
using System;

/// <summary>
/// 智能摆放
/// </summary>
public partial class IntelligenceIsPut : MonoBehaviour
{
    /// <summary>
    /// 创建茶几产品
    /// </summary>
    /// <param name="pros">Pros.</param>
    /// <param name="cRoom">C room.</param>
    private void createChaJiByProducts(Products pros, RoomDto cRoom, int Type)
    {
        // Type selects the placement: 5 puts two copies of pros along the wall named by shafaqiang
        // or shafaqiang2, and 6 puts one copy relative to _createShaFa. Any other value places
        // nothing.
        Vector3 chuangWorldP = Vector3.zero;
        if (Type == 5)
        {
            if (noCreateShaFa)
            {
                return;
            }
            // Worked example of the guard: with shafaL 180 and bianzhuoL 40, a wall shorter than
            // 260 gets nothing.
            if (shafaqiangWallLegth < shafaL + bianzhuoL * 2)//初始沙发的长度等于两个边桌的长度加自己的长度
            {
                return;
            }
            // shafaqiang wins whenever it is set; shafaqiang2 is only used when shafaqiang is
            // null.
            string _shafaqiang = null;
            if (shafaqiang != null)
            {
                _shafaqiang = shafaqiang;
            }
            else
            {
                _shafaqiang = shafaqiang2;
            }

            RoomWallDto w = null;
            if (_shafaqiang != null)
            {
                w = ShareMethods.GetWallDataByGUID(_shafaqiang);
            }
            RoomPointDto BP = null;
            RoomPointDto EP = null;
            ShareMethods.GetWallBeginAndEndPoint(w, out BP, out EP);
            if (BP != null && EP != null)
            {
                Vector2 v_BP = new Vector2((float)BP.x, (float)BP.y);
                Vector2 v_EP = new Vector2((float)EP.x, (float)EP.y);
                float f = 0;
                // The two positions straddle the old ShaFaoffsetOfLineStartingPoint by shafaL/2 +
                // bianzhuoL/2 each way. For example, 200 with shafaL 180 and bianzhuoL 40 gives 90
                // and 310, which are 220 apart. The field itself is lowered to the first value, so
                // a later call starts from the shifted offset rather than the original one.
                f = ShaFaoffsetOfLineStartingPoint;
                ShaFaoffsetOfLineStartingPoint = ShaFaoffsetOfLineStartingPoint - shafaL / 2 - bianzhuoL / 2;
                f = f + shafaL / 2 + bianzhuoL / 2;
                RoomWallDto cqw = ShareMethods.GetWallDataByGUID(chuangqiang);
                RoomPointDto bP = null;
                RoomPointDto eP = null;
                ShareMethods.GetWallBeginAndEndPoint(cqw, out bP, out eP);
                Vector2 newV2 = Vector2.zero;
                Vector2 guiV2 = Vector2.zero;
                // Both distances are measured from one end of the wall, and the window wall
                // chuangqiang decides which end. If its endpoints can't be found, both points stay
                // at Vector2.zero.
                if (bP != null && eP != null)
                {
                    Vector2 c_BP = new Vector2((float)bP.x, (float)bP.y);
                    Vector2 c_EP = new Vector2((float)eP.x, (float)eP.y);
                    // For room type code "110" the isQuQidian flag alone picks the end: when set,
                    // distances run from EP toward BP, otherwise from BP toward EP. MoveTowards
                    // never passes its target, so an offset longer than the wall stops at the far
                    // endpoint. Only the EP case also stores the first point in the newCenterV2
                    // field.
                    if (cRoom.romeTypeCode == "110")
                    {
                        if (isQuQidian)
                        {
                            newV2 = Vector2.MoveTowards(v_EP, v_BP, ShaFaoffsetOfLineStartingPoint);
                            guiV2 = Vector2.MoveTowards(v_EP, v_BP, f);
                            newCenterV2 = newV2;
                        }
                        else
                        {
                            newV2 = Vector2.MoveTowards(v_BP, v_EP, ShaFaoffsetOfLineStartingPoint);
                            guiV2 = Vector2.MoveTowards(v_BP, v_EP, f);
                        }

                    }
                    else
                    {
                        // Otherwise the shared corner decides. If the window wall starts where
                        // this wall ends, distances run from EP; if it ends where this wall
                        // starts, they run from BP. If both hold, the second assignment wins, and
                        // if neither holds both points stay at zero.
                        if (c_BP == v_EP)//判断是否有连接点
                        {
                            newV2 = Vector2.MoveTowards(v_EP, v_BP, ShaFaoffsetOfLineStartingPoint);
                            guiV2 = Vector2.MoveTowards(v_EP, v_BP, f);
                            newCenterV2 = newV2;
                        }
                        if (c_EP == v_BP)
                        {
                            newV2 = Vector2.MoveTowards(v_BP, v_EP, ShaFaoffsetOfLineStartingPoint);
                            guiV2 = Vector2.MoveTowards(v_BP, v_EP, f);

                        }
                    }
                }
                // A throwaway child of houseParent converts each local point to a world position,
                // which only the 2D branch uses; the 3D branch passes the local v and vg to
                // RetumPos.
                Vector3 v = new Vector3(newV2.x, newV2.y, 0);

                GameObject parentOBJ = new GameObject();
                parentOBJ.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
                parentOBJ.transform.localPosition = v;
                Vector3 v3World = new Vector3(parentOBJ.transform.position.x, parentOBJ.transform.position.y, parentOBJ.transform.position.z);
                chuangWorldP = v3World;
                // Unity defers Destroy to the end of the frame, but the world position has already
                // been copied, so the object serves only as scratch.
                UnityEngine.Object.Destroy(parentOBJ);

                Vector3 vg = new Vector3(guiV2.x, guiV2.y, 0);
                GameObject parentOBJg = new GameObject();
                parentOBJg.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
                parentOBJg.transform.localPosition = vg;
                Vector3 v3Worldg = new Vector3(parentOBJg.transform.position.x, parentOBJg.transform.position.y, parentOBJg.transform.position.z);
                UnityEngine.Object.Destroy(parentOBJg);

                // In 3D, RetumPos receives each local point, bianzhuoW scaled by 10 and the same
                // wall GUID chosen above. Its result divided by ShareMethods.exceptNum gives the
                // floor x and z, with height 0. Both copies use the same pros.
                if (ShareMethods.is3D)
                {
                    GameObject Floor3D = GameObject.Find(cRoom.gUID + "_3DFloor");

                    Vector3 bp = Vector3.zero;
                    Vector3 bp2 = Vector3.zero;
                    if (shafaqiang != null)
                    {
                        RetumPos(v, bianzhuoW * 10, shafaqiang, out bp);
                        RetumPos(vg, bianzhuoW * 10, shafaqiang, out bp2);
                    }
                    else
                    {
                        RetumPos(v, bianzhuoW * 10, shafaqiang2, out bp);
                        RetumPos(vg, bianzhuoW * 10, shafaqiang2, out bp2);
                    }
                    Vector3 vbbz = new Vector3(bp.x / ShareMethods.exceptNum, 0, bp.y / ShareMethods.exceptNum);
                    DownloadAndCreateAssect.downloadAndCreateAssect.CreateDragProduct(pros, true, Floor3D, vbbz);

                    Vector3 v222 = new Vector3(bp2.x / ShareMethods.exceptNum, 0, bp2.y / ShareMethods.exceptNum);
                    DownloadAndCreateAssect.downloadAndCreateAssect.CreateDragProduct(pros, true, Floor3D, v222);


                }
                else
                {
                    // In 2D both copies go under the room's "_myFloor" object at their world
                    // points, the guiV2 point first.
                    GameObject myFloor = GameObject.Find(cRoom.gUID + "_myFloor");
                    DownloadAndCreateAssect.downloadAndCreateAssect.CreateDragProduct(pros, false, myFloor, v3Worldg);
                    DownloadAndCreateAssect.downloadAndCreateAssect.CreateDragProduct(pros, false, myFloor, chuangWorldP);
                }
                // The Contains check keeps createProductIDs free of duplicates even though two
                // copies were placed.
                if (!createProductIDs.Contains(pros.ID))
                {
                    createProductIDs.Add(pros.ID);
                }
            }
        }

        // 创建茶几
        if (Type == 6)
        {
            // Type 6 needs chuangWallLength of at least shafaW + 60 + chajiW; shafaW 90 and chajiW
            // 60 require 210. createBianZhuo is set as soon as this check passes, before any
            // placement.
            if (chuangWallLength < shafaW + 60 + chajiW)
            {
                return;
            }
            createBianZhuo = true;
            if (ShareMethods.is3D)
            {

                Vector3 pos = Vector3.zero;
                GameObject Floor3D = GameObject.Find(cRoom.gUID + "_3DFloor");
                pos = _createShaFa;
                double offset = 0;
                // The distance from _createShaFa depends on creataShaFaTapy. With shafaW 90 and
                // chajiW 60, type 4 gives 900 - 300 = 600 and any other type gives 900 + 600 + 300
                // = 1800. RetumPos then receives twice that value.
                if (creataShaFaTapy == 4)
                {
                    offset = shafaW * 10 - chajiW * 10 / 2;
                }
                else
                {
                    offset = shafaW * 10 + 600 + chajiW * 10 / 2;
                }
                //沙发墙体选择
                name = null;
                if (shafaqiang != null)
                {
                    name = shafaqiang;
                }
                else
                {
                    name = shafaqiang2;
                }

                // RetumPos writes its result back into pos, replacing the copy of _createShaFa;
                // only its x and y feed the floor position.
                RetumPos(pos, offset*2, name, out pos);


                Vector3 v3r = new Vector3(pos.x / ShareMethods.exceptNum, 0, pos.y / ShareMethods.exceptNum);
                // In 3D _createChaJi holds the scaled floor position, while in 2D it holds the raw
                // _createShaFa value, so its frame depends on the mode.
                _createChaJi = v3r;
                DownloadAndCreateAssect.downloadAndCreateAssect.CreateDragProduct(pros, true, Floor3D, v3r);


            }
            else
            {
                // The 2D branch applies no offset: the product goes at the world position of
                // _createShaFa itself.
                Vector3 sofaPos = _createShaFa;
                _createChaJi = sofaPos;
                GameObject parentOBJ = new GameObject();
                parentOBJ.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
                parentOBJ.transform.localPosition = sofaPos;
                Vector3 v3World = new Vector3(parentOBJ.transform.position.x, parentOBJ.transform.position.y, parentOBJ.transform.position.z);

                GameObject myFloor = GameObject.Find(cRoom.gUID + "_myFloor");
                DownloadAndCreateAssect.downloadAndCreateAssect.CreateDragProduct(pros, false, myFloor, v3World);
                UnityEngine.Object.Destroy(parentOBJ);

            }
            if (!createProductIDs.Contains(pros.ID))
            {
                createProductIDs.Add(pros.ID);
            }

        }
    }

    /// <summary>
    /// 创建电视桌
    /// </summary>
    /// <param name="pros">Pros.</param>
    /// <param name="cRoom">C room.</param>
    private void createDianShiGuiByProducts(Products pros, RoomDto cRoom)
    {
        // This length guard is the Type 6 guard of createChaJiByProducts plus a further 100.
        if (chuangWallLength < shafaW + 60 + chajiW + 100)
        {
            return;
        }

        // This local shadows the newCenterV2 field, so the points computed below do not change
        // that field.
        Vector2 newCenterV2 = Vector2.zero;
        RoomWallDto wDto = ShareMethods.GetWallDataByGUID(dianshiqiang);
        RoomPointDto bP = null;
        RoomPointDto eP = null;
        ShareMethods.GetWallBeginAndEndPoint(wDto, out bP, out eP);
        if (bP != null && eP != null)
        {
            Vector2 c_BP = new Vector2((float)bP.x, (float)bP.y);
            Vector2 c_EP = new Vector2((float)eP.x, (float)eP.y);
            float f = Vector2.Distance(c_BP, c_EP);
            if (f == 0)
            {
                f = Vector2.Distance(c_EP, c_BP);
            }
            double fDoor = 0;
            double lDoor = 0;
            bool isqiangkou = false;
            // Each door splits the wall into fDoor before it and lDoor after it. The longer side
            // is kept, and the offset becomes half of that side minus half the door width, taken
            // from the first '_' field of originalSize divided by 10. For example, a wall of 400
            // with a door at 300 and a size field of 1000 gives lDoor 100, so isqiangkou is true
            // and the offset is (300 - 50) / 2 = 125. With several doors only the last one counts;
            // with none the offset is the wall midpoint.
            if (wDto.WallDoorList != null && wDto.WallDoorList.Count > 0)
            {
                foreach (RoomWallDoorDto rw in wDto.WallDoorList)
                {
                    fDoor = rw.distanceFromStart;
                    string[] s = rw.originalSize.Split('_');
                    float length = float.Parse(s[0]) / 10;//墙口宽
                    lDoor = f - fDoor;
                    if (fDoor > lDoor)
                    {
                        isqiangkou = true;
                        dianshiguifsetOfLineStartingPoint = ((float)fDoor - length / 2) / 2;
                    }
                    else
                    {
                        isqiangkou = false;
                        dianshiguifsetOfLineStartingPoint = ((float)lDoor - length / 2) / 2;
                    }

                }
            }
            else
            {
                dianshiguifsetOfLineStartingPoint = f / 2;
            }

            // Twice the offset is the free span that was kept; leave when it is shorter than
            // dianshiguiL.
            if (dianshiguifsetOfLineStartingPoint * 2 < dianshiguiL)
            {
                return;
            }
            RoomWallDto cqw = ShareMethods.GetWallDataByGUID(chuangqiang);
            RoomPointDto cbP = null;
            RoomPointDto ceP = null;
            ShareMethods.GetWallBeginAndEndPoint(cqw, out cbP, out ceP);
            if (cbP != null && ceP != null)
            {
                //工程中有两种情况，电视墙的始点等于窗口墙的终点，反之
                if (!isqiangkou)
                {
                    if (cbP == eP)
                    {
                        Vector2 shang = Vector2.MoveTowards(c_EP, c_BP, dianshiguifsetOfLineStartingPoint);
                        newCenterV2 = shang;

                    }
                    if (ceP == bP)
                    {
                        Vector2 shang = Vector2.MoveTowards(c_EP, c_BP, dianshiguifsetOfLineStartingPoint);
                        newCenterV2 = shang;
                    }
                }
                else
                {
                    if (cbP == eP)
                    {
                        Vector2 shang = Vector2.MoveTowards(c_BP, c_EP, dianshiguifsetOfLineStartingPoint);
                        newCenterV2 = shang;

                    }
                    if (ceP == bP)
                    {
                        Vector2 shang = Vector2.MoveTowards(c_BP, c_EP, dianshiguifsetOfLineStartingPoint);
                        newCenterV2 = shang;
                    }
                }

            }

        }
        // Placement starts from _createShaFa, and createDianshiguiPos records that starting value
        // in both modes.
        createDianshiguiPos = _createShaFa;
        Vector3 v = new Vector3(_createShaFa.x, _createShaFa.y, 0);

        GameObject parentOBJ = new GameObject();
        parentOBJ.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
        parentOBJ.transform.localPosition = v;


        Vector3 v3World = new Vector3(parentOBJ.transform.position.x, parentOBJ.transform.position.y, parentOBJ.transform.position.z);

        UnityEngine.Object.Destroy(parentOBJ);

        if (ShareMethods.is3D)
        {
            // In 3D, v is shifted away from _createShaFa by the length of the window wall
            // chuangqiang, less dianshizaoxingqiangW and 5, before RetumPos. When the window
            // wall's points are missing, v stays unshifted.
            GameObject Floor3D = GameObject.Find(cRoom.gUID + "_3DFloor");
            Vector3 bp = Vector3.zero;
            RoomWallDto cWDto = ShareMethods.GetWallDataByGUID(chuangqiang);
            RoomPointDto cbP = null;
            RoomPointDto ceP = null;
            ShareMethods.GetWallBeginAndEndPoint(cWDto, out cbP, out ceP);
            float cDistance = 0;
            if (cbP != null && eP != null)
            {
                Vector2 cCbP = new Vector2((float)cbP.x, (float)cbP.y);
                Vector2 cCeP = new Vector2((float)ceP.x, (float)ceP.y);
                cDistance = Vector2.Distance(cCbP, cCeP);

                // The scratch object is placed under houseParent at v and then reparented to the
                // wall's "Sprite_B" child. Unity's parent setter keeps the world position, so only
                // the frame changes. The y shift therefore runs along that sprite's local y axis
                // and scales with its transform. InverseTransformPoint brings the result back into
                // houseParent local coordinates.
                GameObject shafaGameObject = new GameObject();





                string _shafaqiang = null;
                if (shafaqiang == null)
                    _shafaqiang = shafaqiang2;
                else
                    _shafaqiang = shafaqiang;


                RoomWallDto w = ShareMethods.GetWallDataByGUID(_shafaqiang);

                GameObject wgo = ShareMethods.GetWallGObj(w);

                // The sofa wall's GameObject must have a child named Sprite_B; otherwise
                // Transform.Find returns null and reading gameObject throws.
                GameObject wBgo = wgo.transform.Find("Sprite_B").gameObject;

                shafaGameObject.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
                shafaGameObject.transform.localPosition = v;

                shafaGameObject.transform.parent = wBgo.transform;
                shafaGameObject.transform.localPosition = new Vector2(shafaGameObject.transform.localPosition.x, shafaGameObject.transform.localPosition.y - cDistance+ dianshizaoxingqiangW + 5);
                Vector3 newcreateShaFa = DrawRoomScript.drawRoomScript.houseParent.transform.InverseTransformPoint(shafaGameObject.transform.position);
                v = newcreateShaFa;
                UnityEngine.Object.Destroy(shafaGameObject);

                //判断点击位置在不在包围墙内，如果不在做镜像处理
                if (ShareMethods.TriangleInPolygonOuter(weldeFenRoomDto.WallGUIDList, newcreateShaFa))
                {
                    // The retry starts again from _createShaFa and applies the opposite shift,
                    // +cDistance - dianshizaoxingqiangW - 5, replacing v.
                    GameObject shafaGameObject_1 = new GameObject();
                    GameObject wBgo_1 = wgo.transform.Find("Sprite_B").gameObject;

                    shafaGameObject_1.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
                    shafaGameObject_1.transform.localPosition = new Vector3(_createShaFa.x, _createShaFa.y, 0);

                    shafaGameObject_1.transform.parent = wBgo_1.transform;
                    shafaGameObject_1.transform.localPosition = new Vector2(shafaGameObject_1.transform.localPosition.x, shafaGameObject_1.transform.localPosition.y + cDistance- dianshizaoxingqiangW- 5);
                    Vector3 newcreateShaFa_1 = DrawRoomScript.drawRoomScript.houseParent.transform.InverseTransformPoint(shafaGameObject_1.transform.position);
                    v = newcreateShaFa_1;
                    UnityEngine.Object.Destroy(shafaGameObject_1);
                }

            }







            // RetumPos measures against dianshiqiang with dianshiguiW scaled by 10; its x and y
            // divided by exceptNum become the floor x and z.
            RetumPos(v, dianshiguiW * 10, dianshiqiang, out bp);

            Vector3 v3 = new Vector3(bp.x / ShareMethods.exceptNum, 0, bp.y / ShareMethods.exceptNum);

            DownloadAndCreateAssect.downloadAndCreateAssect.CreateDragProduct(pros, true, Floor3D, v3);
        }
        else
        {
            // 2D uses the world position of _createShaFa with no shift.
            Vector2 v33 = v3World;
            GameObject myFloor = GameObject.Find(cRoom.gUID + "_myFloor");

            DownloadAndCreateAssect.downloadAndCreateAssect.CreateDragProduct(pros, false, myFloor, v33);
        }


        if (!createProductIDs.Contains(pros.ID))
        {
            createProductIDs.Add(pros.ID);
        }
    }


    private void createCanZhuoByProducts(Products pros, RoomDto cRoom)
    {

        // Centres pros on the cantingbeijingqiang wall. In a four-wall room where that wall is
        // also menqiang, it moves pros into the larger free span beside the door instead. Nothing
        // is placed or recorded when the wall's endpoints are missing.
        double l = 0;
        double r = 0;
        RoomWallDto wDto = ShareMethods.GetWallDataByGUID(cantingbeijingqiang);
        RoomPointDto bP = null;
        RoomPointDto eP = null;
        ShareMethods.GetWallBeginAndEndPoint(wDto, out bP, out eP);
        if (bP != null && eP != null)
        {
            Vector2 c_BP = new Vector2((float)bP.x, (float)bP.y);
            Vector2 c_EP = new Vector2((float)eP.x, (float)eP.y);
            float f = Vector2.Distance(c_BP, c_EP);
            // By default the offset is half the wall length f, so the point is the wall midpoint.
            canzhuofsetOfLineStartingPoint = f / 2;
            Vector2 shang = Vector2.MoveTowards(c_BP, c_EP, canzhuofsetOfLineStartingPoint);
            // Door example: a wall of 500 with a door at distanceFromStart 150 and a second '_'
            // field of 800 gives 80. Then l = 150 and r = 350, so the else branch sets the offset
            // to (350 - 80) / 2 = 135, measured from EP. Door width here comes from the second
            // field of originalSize, whereas createDianShiGuiByProducts uses the first. With
            // several doors the last one wins.
            if (cRoom.WallGUIDList.Count == 4 && cantingbeijingqiang == menqiang)
            {
                if (wDto.WallDoorList != null && wDto.WallDoorList.Count > 0)
                {
                    foreach (RoomWallDoorDto rw in wDto.WallDoorList)
                    {
                        l = rw.distanceFromStart;
                        r = f - l;
                        if (l > r)
                        {
                            string[] s = rw.originalSize.Split('_');
                            canzhuofsetOfLineStartingPoint = ((float)rw.distanceFromStart - float.Parse(s[1]) / 10) / 2;
                            shang = Vector2.MoveTowards(c_BP, c_EP, canzhuofsetOfLineStartingPoint);
                        }
                        else
                        {
                            string[] s = rw.originalSize.Split('_');
                            canzhuofsetOfLineStartingPoint = ((float)r - float.Parse(s[1]) / 10) / 2;
                            shang = Vector2.MoveTowards(c_EP, c_BP, canzhuofsetOfLineStartingPoint);

                        }

                    }
                }
            }

            Vector3 parentPos = new Vector3(shang.x, shang.y, 0);
            // Both fields receive the local point. In 3D, createCanZhuoPosDiaodeng is overwritten
            // below with the RetumPos result before that result is divided by exceptNum.
            createCanZhuoPosDiaodeng = parentPos;
            createCanZhuoPos = parentPos;
            GameObject parentOBJ = new GameObject();
            parentOBJ.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
            parentOBJ.transform.localPosition = parentPos;
            Vector3 v3World = new Vector3(parentOBJ.transform.position.x, parentOBJ.transform.position.y, parentOBJ.transform.position.z);
            UnityEngine.Object.Destroy(parentOBJ);

            if (ShareMethods.is3D)
            {
                GameObject Floor3D = GameObject.Find(cRoom.gUID + "_3DFloor");

                Vector3 vv = Vector3.zero;

                // RetumPos receives canzhuoL scaled by 10 as its distance, measured against
                // cantingbeijingqiang.
                RetumPos(parentPos, canzhuoL*10, cantingbeijingqiang, out vv);
                createCanZhuoPosDiaodeng = vv;
                Vector3 v3 = new Vector3(vv.x / ShareMethods.exceptNum, 0, vv.y / ShareMethods.exceptNum);
                DownloadAndCreateAssect.downloadAndCreateAssect.CreateDragProduct(pros, true, Floor3D, v3);

            }
            else
            {
                // 2D places the product at the world position of the local point.
                Vector2 newCenterV222 = v3World;

                GameObject myFloor = GameObject.Find(cRoom.gUID + "_myFloor");

                DownloadAndCreateAssect.downloadAndCreateAssect.CreateDragProduct(pros, false, myFloor, newCenterV222);
            }
            if (!createProductIDs.Contains(pros.ID))
            {
                createProductIDs.Add(pros.ID);
            }

        }

    }

    /// <summary>
    /// 创建餐边柜
    /// </summary>
    /// <param name="pros">Pros.</param>
    /// <param name="cRoom">C room.</param>
    private void createcanbianguiByProducts(Products pros, RoomDto cRoom)
    {
        // Only the first model's Length is used, and an empty ModelList places nothing.
        if (pros.ModelList.Count > 0)
        {
            ProductModels mLM = pros.ModelList[0];
            string cabinetWallGUID = null;
            // Non-rectangular rooms use jiuguiqiang and rectangular ones use menqiang; a null
            // jiuguiqiang also falls back to menqiang.
            if (!isRectangle)
            {
                cabinetWallGUID = jiuguiqiang;
            }
            else
            {
                cabinetWallGUID = menqiang;
            }

            if (cabinetWallGUID == null)
                cabinetWallGUID = menqiang;
            RoomWallDto wDto = ShareMethods.GetWallDataByGUID(cabinetWallGUID);
            RoomPointDto bP = null;
            RoomPointDto eP = null;
            ShareMethods.GetWallBeginAndEndPoint(wDto, out bP, out eP);
            if (bP != null && eP != null)
            {
                Vector2 c_BP = new Vector2((float)bP.x, (float)bP.y);
                Vector2 c_EP = new Vector2((float)eP.x, (float)eP.y);
                float f = Vector2.Distance(c_BP, c_EP);
                // The offset stays 0 unless the cabinet wall shares a corner with
                // cantingbeijingqiang. With no shared corner, the product lands on whichever
                // endpoint MoveTowards starts from.
                float offsetOfLineStartingPoint = 0;

                RoomWallDto cWDto = ShareMethods.GetWallDataByGUID(cantingbeijingqiang);
                RoomPointDto cbP = null;
                RoomPointDto ceP = null;

                ShareMethods.GetWallBeginAndEndPoint(cWDto, out cbP, out ceP);
                if (cbP != null && ceP != null)
                {
                    Vector2 cCbP = new Vector2((float)cbP.x, (float)cbP.y);
                    Vector2 cCeP = new Vector2((float)ceP.x, (float)ceP.y);
                    float cDistance = Vector2.Distance(cCbP, cCeP);
                    // f - Length/10/2 puts the centre half the model length short of the far end.
                    // For example, f 300 and Length 1200 give 240, leaving 60 to the endpoint
                    // MoveTowards heads toward. Either shared corner gives the same value; the
                    // branches below choose the direction.
                    if (c_BP == cCeP)
                    {
                        offsetOfLineStartingPoint = f - (float)mLM.Length / 10 / 2;
                    }
                    if (c_EP == cCbP)
                    {
                        offsetOfLineStartingPoint = f - (float)mLM.Length / 10 / 2;
                    }

                    RoomWallDto bz = ShareMethods.GetWallDataByGUID(chuangqiang);
                    RoomPointDto oQAP = null;
                    RoomPointDto oLQP = null;
                    ShareMethods.GetWallBeginAndEndPoint(bz, out oQAP, out oLQP);
                    if (oQAP != null && oLQP != null)
                    {
                        Vector2 windowWallStart = new Vector2((float)oQAP.x, (float)oQAP.y);
                        Vector2 windowWallEnd = new Vector2((float)oLQP.x, (float)oLQP.y);
                        // isTersect is a field. This method sets it to true here when the window
                        // wall meets cantingbeijingqiang at either end, and does not reset it
                        // first, so an earlier value carries over when neither match holds.
                        if (windowWallStart == cCeP || cCbP == windowWallEnd)
                        {
                            isTersect = true;
                        }
                    }

                    if (cRoom.WallGUIDList.Count > 4)//五边形及以上几个面放九桂鱼背景墙
                    {

                        // In rooms with more than four walls, the jiuguiqiang wall can override
                        // isTersect. Its end meeting cantingbeijingqiang's start sets isTersect,
                        // and its start meeting that wall's end clears it, which wins if both
                        // hold. Afterwards false measures from EP and true from BP.
                        RoomWallDto wjDto = ShareMethods.GetWallDataByGUID(jiuguiqiang);
                        RoomPointDto pwjP = null;
                        RoomPointDto ewjP = null;
                        ShareMethods.GetWallBeginAndEndPoint(wjDto, out pwjP, out ewjP);
                        if (pwjP != null && ewjP != null)
                        {
                            Vector2 wineWallStart = new Vector2((float)pwjP.x, (float)pwjP.y);
                            Vector2 wineWallEnd = new Vector2((float)ewjP.x, (float)ewjP.y);
                            //旧餐边柜墙要与九桂鱼背景墙相交
                            if (wineWallEnd == cCbP)
                            {
                                isTersect = true;
                            }
                            if (wineWallStart == cCeP)
                            {
                                isTersect = false;
                            }
                        }

                        Vector2 newCenterV2;
                        if (!isTersect)
                        {
                            newCenterV2 = Vector2.MoveTowards(c_EP, c_BP, offsetOfLineStartingPoint);
                        }
                        else
                        {
                            newCenterV2 = Vector2.MoveTowards(c_BP, c_EP, offsetOfLineStartingPoint);
                        }

                        this.newCenterV2 = newCenterV2;


                    }
                    else
                    {
                        // For four or fewer walls, rectangular rooms use isQuQidian alone, where
                        // set measures from EP. Other rooms go by isTersect and then by room type.
                        if (isRectangle)
                        {
                            if (!isQuQidian)
                            {
                                Vector2 newCenterV2 = Vector2.MoveTowards(c_BP, c_EP, offsetOfLineStartingPoint);
                                this.newCenterV2 = newCenterV2;
                            }
                            else
                            {
                                Vector2 newCenterV2 = Vector2.MoveTowards(c_EP, c_BP, offsetOfLineStartingPoint);
                                this.newCenterV2 = newCenterV2;
                            }

                        }
                        else if (!isTersect)
                        {//五边形，1、第一道非餐边柜墙为餐厅背景墙，2、餐边柜旧墙与餐厅背景墙不相交

                            // In room type "110" the direction depends on which wall
                            // cantingbeijingqiang is; the menqiang and chuangqiang cases map
                            // isQuQidian in opposite ways.
                            if (cRoom.romeTypeCode == "110")
                            {
                                if (cantingbeijingqiang == menqiang)
                                {//1、第一道非餐边柜墙为餐厅背景墙
                                    if (!isQuQidian)
                                    {
                                        Vector2 newCenterV2 = Vector2.MoveTowards(c_EP, c_BP, offsetOfLineStartingPoint);
                                        this.newCenterV2 = newCenterV2;
                                    }
                                    else
                                    {
                                        Vector2 newCenterV2 = Vector2.MoveTowards(c_BP, c_EP, offsetOfLineStartingPoint);
                                        this.newCenterV2 = newCenterV2;
                                    }
                                }
                                else if (cantingbeijingqiang == chuangqiang)
                                {//2、第一道非餐边柜墙为窗墙
                                    if (!isQuQidian)
                                    {
                                        Vector2 newCenterV2 = Vector2.MoveTowards(c_BP, c_EP, offsetOfLineStartingPoint);
                                        this.newCenterV2 = newCenterV2;
                                    }
                                    else
                                    {
                                        Vector2 newCenterV2 = Vector2.MoveTowards(c_EP, c_BP, offsetOfLineStartingPoint);
                                        this.newCenterV2 = newCenterV2;
                                    }
                                }
                                else
                                {
                                    // Otherwise the jiuguiqiang wall's endpoints are compared with
                                    // the window wall's corners. If neither matches,
                                    // this.newCenterV2 keeps whatever it held before and the
                                    // product is placed there.
                                    RoomWallDto wjDto1 = ShareMethods.GetWallDataByGUID(jiuguiqiang);
                                    RoomPointDto pwjP1 = null;
                                    RoomPointDto ewjP1 = null;
                                    ShareMethods.GetWallBeginAndEndPoint(wjDto1, out pwjP1, out ewjP1);
                                    if (pwjP1 != null && ewjP1 != null)
                                    {
                                        if (pwjP1 == oLQP)
                                        {//3、第三道墙为九桂鱼背景墙
                                            Vector2 newCenterV2 = Vector2.MoveTowards(c_BP, c_EP, offsetOfLineStartingPoint);
                                            this.newCenterV2 = newCenterV2;
                                        }
                                        else if (ewjP1 == oQAP)
                                        {
                                            Vector2 newCenterV2 = Vector2.MoveTowards(c_EP, c_BP, offsetOfLineStartingPoint);
                                            this.newCenterV2 = newCenterV2;
                                        }
                                    }

                                }
                            }
                            else
                            {
                                // Other room types measure from EP.
                                Vector2 newCenterV2 = Vector2.MoveTowards(c_EP, c_BP, offsetOfLineStartingPoint);
                                this.newCenterV2 = newCenterV2;
                            }

                        }
                        else
                        {
                            // With isTersect true, the distance is measured from BP.
                            Vector2 newCenterV2 = Vector2.MoveTowards(c_BP, c_EP, offsetOfLineStartingPoint);
                            this.newCenterV2 = newCenterV2;
                        }

                    }

                    // this.newCenterV2 is in houseParent local coordinates, and _createChuang
                    // stores its world position in both modes.
                    Vector3 parentPos = new Vector3(this.newCenterV2.x, this.newCenterV2.y, 0);
                    GameObject parentOBJ = new GameObject();
                    parentOBJ.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
                    parentOBJ.transform.localPosition = parentPos;
                    Vector3 v3World = new Vector3(parentOBJ.transform.position.x, parentOBJ.transform.position.y, parentOBJ.transform.position.z);
                    _createChuang = v3World;
                    if (ShareMethods.is3D)
                    {
                        GameObject Floor3D = GameObject.Find(cRoom.gUID + "_3DFloor");

                        Vector3 _3DFloorPos = Vector3.zero;
                        // In 3D the cabinet is offset from the wall chosen above.
                        RetumPos(parentPos, canbianguiW*10, cabinetWallGUID, out _3DFloorPos);
                        // RetumPos received canbianguiW scaled by 10; its x and y divided by
                        // exceptNum become the floor x and z.
                        Vector3 pushPos = new Vector3(_3DFloorPos.x / ShareMethods.exceptNum, 0, _3DFloorPos.y / ShareMethods.exceptNum);
                        DownloadAndCreateAssect.downloadAndCreateAssect.CreateDragProduct(pros, true, Floor3D, pushPos);

                    }
                    else
                    {
                        GameObject myFloor = GameObject.Find(cRoom.gUID + "_myFloor");

                        DownloadAndCreateAssect.downloadAndCreateAssect.CreateDragProduct(pros, false, myFloor, v3World);
                    }
                    if (!createProductIDs.Contains(pros.ID))
                    {
                        createProductIDs.Add(pros.ID);
                    }
                    // The scratch object is destroyed only after its world position has been
                    // stored and used.
                    UnityEngine.Object.Destroy(parentOBJ);
                }

            }
        }
    }

}
