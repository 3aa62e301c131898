/*
 * Places furniture in a room laid out from wall data: four dining chairs around a table, plus
 * chests, beds, bedside cabinets and rugs, each set against a chosen wall. Every placement uses
 * the same technique: a temporary GameObject is put at a point in houseParent space, re-parented
 * to the wall's "Sprite_B" child, and moved along that child's local y axis to step away from the
 * wall line. The result is converted back into houseParent space. If TriangleInPolygonOuter
 * returns true for that point against weldeFenRoomDto.WallGUIDList, the same step is redone with
 * the opposite sign, which puts the item on the other side of the wall. The wall GUIDs and
 * furniture sizes read here are fields of the partial class that other code must set before these
 * methods run.
 */
using System;
using Assets.Script;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using Newtonsoft.Json;
using Mono.Data.Sqlite;

public partial class IntelligenceIsPut : MonoBehaviour
{//家具智能排布

    #region 、、、、、、、、、、、、、、餐桌+餐椅、、、、、、、、、、、、、、、、、、、、、、、、、、、、、、、、、、、、、、、、
    /// <summary>
    /// Computes four chair positions and angles around a table on the wall cantingbeijingqiang,
    /// stores them in canYiV3AndAngelList, then spawns one copy of pros at each position. The first
    /// entry of pros.ModelList is used for the chair depth, so an empty list throws.
    /// </summary>
    private void createCanYiByProducts(Products pros, RoomDto cRoom)
    {
        double sqrt = 0;
        double maxsqrt = 0;

        ProductModels product = pros.ModelList[0];
        // Chair depth in layout units is the model's Weight divided by 10; for example, a Weight
        // of 450 gives 45.
        float productW = (float)product.Weight / 10;



        RoomWallDto cantingbeijingqiangDto = ShareMethods.GetWallDataByGUID(cantingbeijingqiang);
        RoomPointDto firstPoint = null;
        RoomPointDto endPoint = null;
        ShareMethods.GetWallBeginAndEndPoint(cantingbeijingqiangDto, out firstPoint, out endPoint);
        // When either wall endpoint is missing, nothing is computed or spawned and
        // canYiV3AndAngelList keeps its earlier contents.
        if (firstPoint != null && endPoint != null)
        {
            Vector2 firstPointVector = new Vector2((float)firstPoint.x, (float)firstPoint.y);
            Vector2 endPointVector = new Vector2((float)endPoint.x, (float)endPoint.y);
            float distance = Vector2.Distance(firstPointVector, endPointVector);//墙面长度
            // distce1 is the table centre measured along the wall from firstPoint; by default it
            // is the wall's midpoint.
            float distce1 = distance / 2;

            // verctor1 and verctor2 mark the table's two ends along the wall, canzhuoW/2 either
            // side of the centre. For example, with a 400-long wall and canzhuoW 160, they sit 120
            // and 280 from firstPoint. MoveTowards stops at endPointVector if the distance
            // overshoots.
            Vector2 verctor1 = Vector2.MoveTowards(firstPointVector, endPointVector, distce1 - canzhuoW / 2);
            Vector2 verctor2 = Vector2.MoveTowards(firstPointVector, endPointVector, distce1 + canzhuoW / 2);

            // The table is recentred only for a four-wall room whose table wall is also menqiang
            // and carries at least one door.
            if (cRoom.WallGUIDList.Count == 4 && cantingbeijingqiang == menqiang && cantingbeijingqiangDto.WallDoorList != null && cantingbeijingqiangDto.WallDoorList.Count > 0)
            {
                // Each door overwrites distce1, verctor1 and verctor2, so with several doors only
                // the last one in WallDoorList decides the result.
                foreach (RoomWallDoorDto doorDto in cantingbeijingqiangDto.WallDoorList)
                {
                    sqrt = doorDto.distanceFromStart;
                    maxsqrt = distance - sqrt;

                    // sqrt > maxsqrt means the door is closer to endPoint than to firstPoint. In
                    // that case the table is centred in the stretch between firstPoint and the
                    // door.
                    if (sqrt > maxsqrt)
                    {

                        string[] doorSzie = doorDto.originalSize.Split('_');
                        // The second '_' field of originalSize, divided by 10, is subtracted
                        // before halving. For example, a door at 300 with field 900 gives (300 -
                        // 90) / 2 = 105, so the ends land at 25 and 185 from firstPoint. A size
                        // string with no '_' or a non-numeric field makes this line throw.
                        distce1 = ((float)doorDto.distanceFromStart - float.Parse(doorSzie[1]) / 10) / 2;
                        verctor1 = Vector2.MoveTowards(firstPointVector, endPointVector, distce1 - canzhuoW / 2);
                        verctor2 = Vector2.MoveTowards(firstPointVector, endPointVector, distce1 + canzhuoW / 2);
                    }
                    else
                    {
                        string[] doorSzie = doorDto.originalSize.Split('_');
                        // In this case the free stretch runs from endPoint to the door. For a door
                        // at 100 on a 400 wall with field 900, maxsqrt is 300 and distce1 is 105.
                        distce1 = ((float)maxsqrt - float.Parse(doorSzie[1]) / 10) / 2;
                        // Both points are measured back from endPoint. The offsets are swapped (+
                        // for verctor1, - for verctor2) so that verctor1 still lies nearer
                        // firstPoint: in the 105 example, verctor1 ends up 215 from firstPoint and
                        // verctor2 ends up 375.
                        verctor1 = Vector2.MoveTowards(endPointVector, firstPointVector, distce1 + canzhuoW / 2);
                        verctor2 = Vector2.MoveTowards(endPointVector, firstPointVector, distce1 - canzhuoW / 2);
                    }
                }
            }



            // Both shared fields are reset on every call, so repeated calls replace earlier chair
            // data instead of adding to it.
            createCanYiNum = 0;
            canYiV3AndAngelList.Clear();
            // Indices 0 and 1 sit at the verctor1 end of the table and face wallAngle + 90.
            // Indices 2 and 3 sit at the verctor2 end and face wallAngle - 90. Even indices are
            // stepped (canzhuoL - productW/2 - 10) from the wall line; odd indices are stepped
            // productW/2 + 10.
            for (int i = 0; i < 4; i++)
            {

                CanYiPostionAndAngel canyiPA = new CanYiPostionAndAngel();
                double wallAngle = 0;
                // The wall is the same on each pass, so wallAngle comes out identical for all four
                // chairs.
                getProductAngle(cantingbeijingqiang, out wallAngle);

                if (i == 0)
                {
                    canyiPA.myAngel = wallAngle + 90;
                    Vector3 pritepos = Vector3.zero;
                    // The helper is first parented to houseParent so that verctor1 is read in
                    // house coordinates before it is moved into the wall's frame.
                    GameObject helper = new GameObject();
                    RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(cantingbeijingqiang);
                    GameObject wallGobj = ShareMethods.GetWallGObj(wallDto);
                    GameObject wallInHouse = wallGobj.transform.Find("Sprite_B").gameObject;
                    helper.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
                    helper.transform.localPosition = verctor1;
                    // Assigning transform.parent keeps the helper's world position, so its new
                    // localPosition is verctor1 expressed in the wall's frame.
                    helper.transform.parent = wallInHouse.transform;
                    // With canzhuoL 140 and productW 45, the far chair is stepped 140 - 22.5 - 10
                    // = 107.5 along the wall's local -y. Assigning a Vector2 here sets local z to
                    // 0.
                    helper.transform.localPosition = new Vector2(helper.transform.localPosition.x, helper.transform.localPosition.y - (canzhuoL - productW / 2 - 10));
                    Vector3 ver1 = DrawRoomScript.drawRoomScript.houseParent.transform.InverseTransformPoint(helper.transform.position);
                    pritepos = ver1;
                    // When the point fails the room test, the chair is recomputed on the opposite
                    // side of the wall with the same distance but a positive sign.
                    if (ShareMethods.TriangleInPolygonOuter(weldeFenRoomDto.WallGUIDList, ver1))
                    {
                        GameObject otherSideHelper = new GameObject();
                        GameObject wallInHouse1 = wallGobj.transform.Find("Sprite_B").gameObject;
                        otherSideHelper.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
                        otherSideHelper.transform.localPosition = verctor1;
                        otherSideHelper.transform.parent = wallInHouse1.transform;
                        otherSideHelper.transform.localPosition = new Vector2(otherSideHelper.transform.localPosition.x, otherSideHelper.transform.localPosition.y + (canzhuoL - productW / 2 - 10));
                        Vector3 ver10 = DrawRoomScript.drawRoomScript.houseParent.transform.InverseTransformPoint(otherSideHelper.transform.position);
                        pritepos = ver10;
                        Destroy(otherSideHelper);
                    }
                    // Unity's Destroy takes effect at the end of the frame, so the helpers cost
                    // nothing after the position has been read.
                    Destroy(helper);
                    canyiPA.myPostion = pritepos;
                }
                else if (i == 1)
                {
                    canyiPA.myAngel = wallAngle + 90;
                    Vector3 pritepos = Vector3.zero;
                    GameObject helper = new GameObject();
                    RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(cantingbeijingqiang);
                    GameObject wallGobj = ShareMethods.GetWallGObj(wallDto);
                    GameObject wallInHouse = wallGobj.transform.Find("Sprite_B").gameObject;

                    helper.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
                    helper.transform.localPosition = verctor1;

                    helper.transform.parent = wallInHouse.transform;
                    // Near chair: with productW 45, it sits 22.5 + 10 = 32.5 from the wall line.
                    helper.transform.localPosition = new Vector2(helper.transform.localPosition.x, helper.transform.localPosition.y - productW / 2 - 10);
                    Vector3 ver2 = DrawRoomScript.drawRoomScript.houseParent.transform.InverseTransformPoint(helper.transform.position);
                    pritepos = ver2;

                    Destroy(helper);
                    // Destroying helper before this check is harmless because the flipped position
                    // is rebuilt from wallGobj and verctor1 only.
                    if (ShareMethods.TriangleInPolygonOuter(weldeFenRoomDto.WallGUIDList, ver2))
                    {
                        GameObject otherSideHelper = new GameObject();
                        GameObject wallInHouse1 = wallGobj.transform.Find("Sprite_B").gameObject;

                        otherSideHelper.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
                        otherSideHelper.transform.localPosition = verctor1;

                        otherSideHelper.transform.parent = wallInHouse1.transform;
                        otherSideHelper.transform.localPosition = new Vector2(otherSideHelper.transform.localPosition.x, otherSideHelper.transform.localPosition.y + productW / 2 + 10);
                        Vector3 ver20 = DrawRoomScript.drawRoomScript.houseParent.transform.InverseTransformPoint(otherSideHelper.transform.position);
                        pritepos = ver20;
                        Destroy(otherSideHelper);
                    }
                    canyiPA.myPostion = pritepos;
                }
                else if (i == 2)
                {
                    // Same far-row step as index 0, but at the verctor2 end and turned the
                    // opposite way.
                    canyiPA.myAngel = wallAngle - 90;
                    Vector3 pritepos = Vector3.zero;
                    GameObject helper = new GameObject();
                    RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(cantingbeijingqiang);
                    GameObject wallGobj = ShareMethods.GetWallGObj(wallDto);
                    GameObject wallInHouse = wallGobj.transform.Find("Sprite_B").gameObject;
                    helper.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
                    helper.transform.localPosition = verctor2;

                    helper.transform.parent = wallInHouse.transform;
                    helper.transform.localPosition = new Vector2(helper.transform.localPosition.x, helper.transform.localPosition.y - (canzhuoL - productW / 2 - 10));
                    Vector3 ver3 = DrawRoomScript.drawRoomScript.houseParent.transform.InverseTransformPoint(helper.transform.position);
                    Destroy(helper);
                    pritepos = ver3;
                    if (ShareMethods.TriangleInPolygonOuter(weldeFenRoomDto.WallGUIDList, ver3))
                    {
                        GameObject otherSideHelper = new GameObject();
                        GameObject wallInHouse1 = wallGobj.transform.Find("Sprite_B").gameObject;
                        otherSideHelper.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
                        otherSideHelper.transform.localPosition = verctor2;

                        otherSideHelper.transform.parent = wallInHouse1.transform;
                        otherSideHelper.transform.localPosition = new Vector2(otherSideHelper.transform.localPosition.x, otherSideHelper.transform.localPosition.y + (canzhuoL - productW / 2 - 10));
                        Vector3 ver30 = DrawRoomScript.drawRoomScript.houseParent.transform.InverseTransformPoint(otherSideHelper.transform.position);
                        pritepos = ver30;

                        Destroy(otherSideHelper);
                    }
                    canyiPA.myPostion = pritepos;
                }
                else if (i == 3)
                {

                    // Near-row counterpart of index 2 at the verctor2 end.
                    canyiPA.myAngel = wallAngle - 90;
                    Vector3 pritepos = Vector3.zero;
                    GameObject helper = new GameObject();
                    RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(cantingbeijingqiang);
                    GameObject wallGobj = ShareMethods.GetWallGObj(wallDto);
                    GameObject wallInHouse = wallGobj.transform.Find("Sprite_B").gameObject;
                    helper.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
                    helper.transform.localPosition = verctor2;

                    helper.transform.parent = wallInHouse.transform;
                    helper.transform.localPosition = new Vector2(helper.transform.localPosition.x, helper.transform.localPosition.y - productW / 2 - 10);
                    Vector3 ver4 = DrawRoomScript.drawRoomScript.houseParent.transform.InverseTransformPoint(helper.transform.position);
                    Destroy(helper);
                    pritepos = ver4;
                    if (ShareMethods.TriangleInPolygonOuter(weldeFenRoomDto.WallGUIDList, ver4))
                    {
                        GameObject otherSideHelper = new GameObject();
                        GameObject wallInHouse1 = wallGobj.transform.Find("Sprite_B").gameObject;
                        otherSideHelper.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
                        otherSideHelper.transform.localPosition = verctor2;
                        otherSideHelper.transform.parent = wallInHouse1.transform;
                        otherSideHelper.transform.localPosition = new Vector2(otherSideHelper.transform.localPosition.x, otherSideHelper.transform.localPosition.y + productW / 2 + 10);
                        Vector3 ver40 = DrawRoomScript.drawRoomScript.houseParent.transform.InverseTransformPoint(otherSideHelper.transform.position);
                        pritepos = ver40;

                        Destroy(otherSideHelper);
                    }
                    canyiPA.myPostion = pritepos;
                }
                // The list order matches the index, and the spawning loop below reads it by the
                // same index.
                canYiV3AndAngelList.Add(canyiPA);
            }

            // Spawns one product per stored chair entry, adding it under the room's floor object,
            // which is found by name from cRoom.gUID.
            for (int i = 0; i < 4; i++)
            {
                Vector3 angelPos = Vector3.zero;
                GameObject ee = new GameObject();
                ee.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
                ee.transform.localPosition = verctor1;

                // prepos1 is the world position of verctor1; the 2D branch uses it as the drop
                // point.
                Vector3 prepos1 = new Vector3(ee.transform.position.x, ee.transform.position.y, ee.transform.position.z);
                Destroy(ee);
                if (ShareMethods.is3D)
                {
                    // The 3D floor is looked up by the name gUID + "_3DFloor", so it must already
                    // exist under that exact name.
                    GameObject floorposthree = GameObject.Find(cRoom.gUID + "_3DFloor");

                    Vector3 pos = Vector3.zero;

                    angelPos = canYiV3AndAngelList[i].myPostion;

                    // A weight of 0 makes RetumPos apply no step away from the wall, so pos is the
                    // stored chair position taken through the wall-frame round trip.
                    RetumPos(angelPos, 0, cantingbeijingqiang, out pos);

                    // Plan x and y become 3D x and z after division by ShareMethods.exceptNum,
                    // with height 0.
                    Vector3 leftLast = new Vector3((pos.x / ShareMethods.exceptNum), 0, (pos.y / ShareMethods.exceptNum));
                    DownloadAndCreateAssect.downloadAndCreateAssect.CreateDragProduct(pros, true, floorposthree, leftLast);
                }
                else {
                    Vector2 fantuo = prepos1;
                    GameObject floorposthree = GameObject.Find(cRoom.gUID + "_myFloor");

                    DownloadAndCreateAssect.downloadAndCreateAssect.CreateDragProduct(pros, false, floorposthree, fantuo);
                }

                // The product ID is recorded once, however many copies were spawned.
                if (!createProductIDs.Contains(pros.ID))
                {
                    createProductIDs.Add(pros.ID);
                }
            }
        }
    }
    #endregion

    /// <summary>
    /// Sets Gobj against a storage wall, half its depth away from the wall line, turned to match
    /// the wall. It then writes the resulting "x_y" coordinate and z angle back into _roomProDto.
    /// </summary>
    public void RetumChestPos(GameObject Gobj, Vector3 point, double weight, RoomProductDto _roomProDto)
    {
        string yiugimWallGUID = null;
        // Wall preference is yiguiqiang, then jiuguiqiang, then menqiang.
        if (yiguiqiang != null)
        {
            yiugimWallGUID = yiguiqiang;
        }
        else if (jiuguiqiang != null)
        {
            yiugimWallGUID = jiuguiqiang;
        }
        if (yiugimWallGUID == null)
        {
            yiugimWallGUID = menqiang;
        }
        GameObject helper = new GameObject();
        RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(yiugimWallGUID);
        GameObject wallGobj = ShareMethods.GetWallGObj(wallDto);
        GameObject wallInHouse = wallGobj.transform.Find("Sprite_B").gameObject;
        helper.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
        helper.transform.localPosition = point;

        helper.transform.parent = wallInHouse.transform;
        // The step is Weight/10/2, half the converted depth; for example, a Weight of 600 gives
        // 30.
        helper.transform.localPosition = new Vector2(helper.transform.localPosition.x, helper.transform.localPosition.y - (float)weight / 10 / 2);
        Vector3 ver1 = DrawRoomScript.drawRoomScript.houseParent.transform.InverseTransformPoint(helper.transform.position);
        // Parenting Gobj to the wall sprite and zeroing its local rotation aligns it with the
        // wall. Re-parenting to houseParent then keeps that world rotation.
        Gobj.transform.parent = wallInHouse.transform;
        Gobj.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));

        Gobj.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
        Vector3 pos = ver1;
        if (ShareMethods.TriangleInPolygonOuter(weldeFenRoomDto.WallGUIDList, ver1))
        {
            GameObject otherSideHelper = new GameObject();
            GameObject wallInHouse1 = wallGobj.transform.Find("Sprite_B").gameObject;
            otherSideHelper.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
            otherSideHelper.transform.localPosition = point;

            otherSideHelper.transform.parent = wallInHouse1.transform;
            otherSideHelper.transform.localPosition = new Vector2(otherSideHelper.transform.localPosition.x, otherSideHelper.transform.localPosition.y + (float)weight / 10 / 2);
            Vector3 ver10 = DrawRoomScript.drawRoomScript.houseParent.transform.InverseTransformPoint(otherSideHelper.transform.position);
            Gobj.transform.parent = wallInHouse.transform;
            // On the flipped side, the item is turned 180 degrees in the wall's frame so that it
            // faces the room from there.
            Gobj.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 180));
            Gobj.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
            pos = ver10;

            Destroy(otherSideHelper);
        }

        // Local z is fixed at -6 in houseParent space for every placement made here.
        Gobj.transform.localPosition = new Vector3(pos.x, pos.y, -6f);
        _roomProDto.coordinate = pos.x + "_" + pos.y;
        // The stored angle is the world-space z rotation produced by the wall alignment.
        _roomProDto.angle = Gobj.transform.eulerAngles.z;
        Destroy(helper);

    }

    /// <summary>
    /// Returns the angle of the same wall RetumChestPos picks, using yiguiqiang, then jiuguiqiang,
    /// then menqiang.
    /// </summary>
    public void grtYiguimenAngle(out double angle)
    {
        string yiugimWallGUID = null;
        if (yiguiqiang != null)
        {
            yiugimWallGUID = yiguiqiang;
        }
        else if (jiuguiqiang != null)
        {
            yiugimWallGUID = jiuguiqiang;
        }
        if (yiugimWallGUID == null)
        {
            yiugimWallGUID = menqiang;
        }
        RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(yiugimWallGUID);
        RoomPointDto firstPoint = null;
        RoomPointDto endPoint = null;
        ShareMethods.GetWallBeginAndEndPoint(wallDto, out firstPoint, out endPoint);
        // angle stays 0 when either endpoint of the chosen wall is missing.
        angle = 0;
        if (firstPoint != null && endPoint != null)
        {
            Vector2 firstPointVector = new Vector2((float)firstPoint.x, (float)firstPoint.y);
            Vector2 endPointVector = new Vector2((float)endPoint.x, (float)endPoint.y);
            // Endpoints are passed end first, then first; swapping them would change the line's
            // direction.
            float anglePre = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(endPointVector, firstPointVector);
            angle = anglePre;
        }
    }

    /// <summary>
    /// Computes, without moving any object, where a point ends up after stepping Weight/10/2 off
    /// the wall with GUID name. It flips to the other side when the room test returns true.
    /// </summary>
    public void RetumPos(Vector3 point, double weight, string name, out Vector3 _pos)
    {
        GameObject helper = new GameObject();
        RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(name);
        GameObject wallGobj = ShareMethods.GetWallGObj(wallDto);
        GameObject wallInHouse = wallGobj.transform.Find("Sprite_B").gameObject;
        helper.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
        helper.transform.localPosition = point;
        helper.transform.parent = wallInHouse.transform;
        // With weight 0 there is no step, though local z is still reset to 0 in the wall frame.
        helper.transform.localPosition = new Vector2(helper.transform.localPosition.x, helper.transform.localPosition.y - (float)weight / 10 / 2);
        Vector3 ver1 = DrawRoomScript.drawRoomScript.houseParent.transform.InverseTransformPoint(helper.transform.position);
        _pos = ver1;
        Destroy(helper);

        // _pos already holds the first-side result and is replaced only when that point fails the
        // room test.
        if (ShareMethods.TriangleInPolygonOuter(weldeFenRoomDto.WallGUIDList, ver1))
        {
            GameObject otherSideHelper = new GameObject();
            GameObject wallInHouse1 = wallGobj.transform.Find("Sprite_B").gameObject;
            otherSideHelper.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
            otherSideHelper.transform.localPosition = point;

            otherSideHelper.transform.parent = wallInHouse1.transform;
            otherSideHelper.transform.localPosition = new Vector2(otherSideHelper.transform.localPosition.x, otherSideHelper.transform.localPosition.y + (float)weight / 10 / 2);
            Vector3 ver10 = DrawRoomScript.drawRoomScript.houseParent.transform.InverseTransformPoint(otherSideHelper.transform.position);
            _pos = ver10;

            Destroy(otherSideHelper);
        }
    }

    /// <summary>
    /// Places a bed against chuangtouqiang and records its coordinate and angle in _roomProDto.
    /// </summary>
    public void RetumBEDPos(GameObject Gobj, Vector3 point, double weight, RoomProductDto _roomProDto)
    {
        GameObject helper = new GameObject();
        RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(chuangtouqiang);
        GameObject wallGobj = ShareMethods.GetWallGObj(wallDto);
        GameObject wallInHouse = wallGobj.transform.Find("Sprite_B").gameObject;
        helper.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
        helper.transform.localPosition = point;

        helper.transform.parent = wallInHouse.transform;
        // The step adds 5 and chuangtouzaoxingqiangW to half the converted depth. For example, a
        // Weight of 2000 with a width of 10 gives 100 + 5 + 10 = 115.
        helper.transform.localPosition = new Vector2(helper.transform.localPosition.x, helper.transform.localPosition.y - (float)weight / 10 / 2 - 5 - chuangtouzaoxingqiangW);
        Vector3 ver1 = DrawRoomScript.drawRoomScript.houseParent.transform.InverseTransformPoint(helper.transform.position);
        Gobj.transform.parent = wallInHouse.transform;
        Gobj.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));

        Gobj.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
        Vector3 pos = ver1;
        if (ShareMethods.TriangleInPolygonOuter(weldeFenRoomDto.WallGUIDList, ver1))//如果床的位置在房间外部
        {
            GameObject otherSideHelper = new GameObject();
            GameObject wallInHouse1 = wallGobj.transform.Find("Sprite_B").gameObject;
            otherSideHelper.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
            otherSideHelper.transform.localPosition = point;

            otherSideHelper.transform.parent = wallInHouse1.transform;
            otherSideHelper.transform.localPosition = new Vector2(otherSideHelper.transform.localPosition.x, otherSideHelper.transform.localPosition.y + (float)weight / 10 / 2 + 5 + chuangtouzaoxingqiangW);
            Vector3 ver1m = DrawRoomScript.drawRoomScript.houseParent.transform.InverseTransformPoint(otherSideHelper.transform.position);
            Gobj.transform.parent = wallInHouse.transform;
            // A bed moved to the far side is turned 180 degrees so that its head still points at
            // the wall.
            Gobj.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 180));
            Gobj.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
            pos = ver1m;

            Destroy(otherSideHelper);
        }



        // The coordinate string joins x and y with '_' and uses the current culture's number
        // format.
        Gobj.transform.localPosition = new Vector3(pos.x, pos.y, -6f);
        _roomProDto.coordinate = pos.x + "_" + pos.y;
        _roomProDto.angle = Gobj.transform.eulerAngles.z;
        Destroy(helper);
    }


    /// <summary>
    /// Uses the same wall and the same step formula as RetumBEDPos, so a cabinet with the bed's
    /// weight would land at the bed's distance from the wall.
    /// </summary>
    public void RetumChuangtouguiPos(GameObject Gobj, Vector3 point, double weight, RoomProductDto _roomProDto)
    {
        GameObject helper = new GameObject();
        RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(chuangtouqiang);
        GameObject wallGobj = ShareMethods.GetWallGObj(wallDto);
        GameObject wallInHouse = wallGobj.transform.Find("Sprite_B").gameObject;
        helper.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
        helper.transform.localPosition = point;

        helper.transform.parent = wallInHouse.transform;
        helper.transform.localPosition = new Vector2(helper.transform.localPosition.x, helper.transform.localPosition.y - (float)weight / 10 / 2 - 5 - chuangtouzaoxingqiangW);
        Vector3 ver1 = DrawRoomScript.drawRoomScript.houseParent.transform.InverseTransformPoint(helper.transform.position);
        Vector3 pos = ver1;
        Gobj.transform.parent = wallInHouse.transform;
        Gobj.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));

        Gobj.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
        if (ShareMethods.TriangleInPolygonOuter(weldeFenRoomDto.WallGUIDList, ver1))
        {
            GameObject otherSideHelper = new GameObject();
            GameObject wallInHouse1 = wallGobj.transform.Find("Sprite_B").gameObject;
            otherSideHelper.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
            otherSideHelper.transform.localPosition = point;

            otherSideHelper.transform.parent = wallInHouse1.transform;
            otherSideHelper.transform.localPosition = new Vector2(otherSideHelper.transform.localPosition.x, otherSideHelper.transform.localPosition.y + (float)weight / 10 / 2 + 5 + chuangtouzaoxingqiangW);
            Vector3 ver10 = DrawRoomScript.drawRoomScript.houseParent.transform.InverseTransformPoint(otherSideHelper.transform.position);
            pos = ver10;
            Gobj.transform.parent = wallInHouse.transform;
            Gobj.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 180));
            Gobj.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;

            Destroy(otherSideHelper);
        }

        Gobj.transform.localPosition = new Vector3(pos.x, pos.y, -6f);
        _roomProDto.coordinate = pos.x + "_" + pos.y;
        _roomProDto.angle = Gobj.transform.eulerAngles.z;
        Destroy(helper);
    }


    /// <summary>
    /// Places a rug in front of the bed wall or the sofa wall, chosen by the room type code, and
    /// records its coordinate and angle.
    /// </summary>
    public void RetumDiTanPos(GameObject Gobj, Vector3 point, RoomProductDto _roomProDto)
    {
        GameObject helper = new GameObject();
        string groupWallGUID = null;
        // Code "100" uses chuangtouqiang. Codes "101" and "110" use shafaqiang, or shafaqiang2
        // when shafaqiang is null. Any other code leaves groupWallGUID null.
        if (weldeFenRoomDto.romeTypeCode == "100")
        {
            groupWallGUID = chuangtouqiang;
        }
        else if (weldeFenRoomDto.romeTypeCode == "101" || weldeFenRoomDto.romeTypeCode == "110")
        {
            if (shafaqiang != null)
            {
                groupWallGUID = shafaqiang;
            }
            else
            {
                groupWallGUID = shafaqiang2;
            }
        }
        RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(groupWallGUID);
        GameObject wallGobj = ShareMethods.GetWallGObj(wallDto);
        GameObject wallInHouse = wallGobj.transform.Find("Sprite_B").gameObject;
        helper.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
        helper.transform.localPosition = point;

        helper.transform.parent = wallInHouse.transform;
        // The step matches the room type. For "100" it is the full chuangW. For the sofa types it
        // depends on creataShaFaTapy, and other codes get no step.
        if (weldeFenRoomDto.romeTypeCode == "100")
        {
            helper.transform.localPosition = new Vector2(helper.transform.localPosition.x, helper.transform.localPosition.y - chuangW);
        }
        else if (weldeFenRoomDto.romeTypeCode == "101" || weldeFenRoomDto.romeTypeCode == "110")
        {
            // With shafaW 90 and chajiW 60, type 4 steps 90 - 30 = 60, while any other type steps
            // 60 + 90 + 30 = 180.
            if (creataShaFaTapy == 4)
            {
                helper.transform.localPosition = new Vector2(helper.transform.localPosition.x, helper.transform.localPosition.y - (shafaW - chajiW / 2));
            }
            else
            {
                helper.transform.localPosition = new Vector2(helper.transform.localPosition.x, helper.transform.localPosition.y - (60 + shafaW + chajiW / 2));
            }

        }
        Vector3 ver1 = DrawRoomScript.drawRoomScript.houseParent.transform.InverseTransformPoint(helper.transform.position);
        Gobj.transform.parent = wallInHouse.transform;
        Gobj.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));

        Gobj.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
        Vector3 pos = ver1;
        if (ShareMethods.TriangleInPolygonOuter(weldeFenRoomDto.WallGUIDList, ver1))
        {
            GameObject otherSideHelper = new GameObject();
            GameObject wallInHouse1 = wallGobj.transform.Find("Sprite_B").gameObject;
            otherSideHelper.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
            otherSideHelper.transform.localPosition = point;

            otherSideHelper.transform.parent = wallInHouse1.transform;
            // The flipped side repeats the same per-type distance with a positive sign, so the rug
            // keeps its distance from the wall on either side.
            if (weldeFenRoomDto.romeTypeCode == "100")
            {
                otherSideHelper.transform.localPosition = new Vector2(otherSideHelper.transform.localPosition.x, otherSideHelper.transform.localPosition.y + chuangW);
            }
            else if (weldeFenRoomDto.romeTypeCode == "101" || weldeFenRoomDto.romeTypeCode == "110")
            {

                if (creataShaFaTapy == 4)
                {
                    otherSideHelper.transform.localPosition = new Vector2(otherSideHelper.transform.localPosition.x, otherSideHelper.transform.localPosition.y + (shafaW - chajiW / 2));
                }
                else
                {
                    otherSideHelper.transform.localPosition = new Vector2(otherSideHelper.transform.localPosition.x, otherSideHelper.transform.localPosition.y + (60 + shafaW + chajiW / 2));
                }
            }
            Vector3 ver10 = DrawRoomScript.drawRoomScript.houseParent.transform.InverseTransformPoint(otherSideHelper.transform.position);
            Gobj.transform.parent = wallInHouse.transform;
            Gobj.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 180));
            Gobj.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
            pos = ver10;
            Destroy(otherSideHelper);
        }

        // The write-back is the same as for chests and beds: z is set to -6, then the "x_y"
        // coordinate and world z angle are stored.
        Gobj.transform.localPosition = new Vector3(pos.x, pos.y, -6f);
        _roomProDto.coordinate = pos.x + "_" + pos.y;
        _roomProDto.angle = Gobj.transform.eulerAngles.z;
        Destroy(helper);
    }
}
