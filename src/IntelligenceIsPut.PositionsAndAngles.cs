/*
 * Computes where wall-aligned furniture goes in the floor plan and at what angle, working in the
 * house parent's local coordinates. Each placement puts a temporary GameObject at the given point
 * under the house parent, moves it under the chosen wall's "Sprite_B" child so its local y can be
 * shifted in that wall's frame, then reads it back in house coordinates. When
 * ShareMethods.TriangleInPolygonOuter is true for the shifted point, the shift is redone with the
 * sign reversed and the model is turned 180 degrees (270 for ProductPos). Wall GUIDs, sizes, a
 * chair counter and a chair queue are fields of this partial class that these methods share.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// 定位具体产品在模型的位置
/// </summary>
public partial class IntelligenceIsPut : MonoBehaviour {

    /// <summary>
    /// 以墙的方式获得3D端点击的物品的位置
    /// </summary>
    public void RetumDiTan3DPos(Vector3 point,out Vector3 _pos)
    {
        // Stays null when the room type code is none of "100", "101" or "110", and that null is
        // then passed to the wall lookup.
        string qiangGuid = null;//墙的id
        // Temporary marker used only to convert between house-parent and wall-sprite coordinates;
        // it is destroyed at the end of the method.
        GameObject moveGobj = new GameObject();
        //体验场景的wall
        if (weldeFenRoomDto.romeTypeCode == "100")
        {
            qiangGuid = chuangtouqiang;
        }
        // Room types "101" and "110" use the sofa wall, and fall back to shafaqiang2 when
        // shafaqiang is unset.
        if (weldeFenRoomDto.romeTypeCode == "101" || weldeFenRoomDto.romeTypeCode == "110")
        {
            if (shafaqiang != null)
            {
                qiangGuid = shafaqiang;
            }
            else
            {
                qiangGuid = shafaqiang2;
            }
        }
        // The wall record is looked up by GUID and its scene object is found from that record;
        // both are needed because the offset is applied in the scene object's sprite frame.
        RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(qiangGuid);
        GameObject wallobj = ShareMethods.GetWallGObj(wallDto);
        GameObject sprite_B_1 = wallobj.transform.Find("Sprite_B").gameObject;
        // Setting localPosition while the marker is parented to the house parent puts it at point
        // in house coordinates; reparenting through transform.parent keeps its world position, so
        // afterwards localPosition gives the same spot in the wall sprite's frame.
        moveGobj.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
        moveGobj.transform.localPosition = point;
        moveGobj.transform.parent = sprite_B_1.transform;
        //墙的壁挂偏移
        //1，体验场景的wall
        if (weldeFenRoomDto.romeTypeCode == "100")
        {
            // Assigning a Vector2 sets local z to 0 and moves the marker along the sprite's local
            // -y by chuangW; for type "100" that is the whole offset.
            moveGobj.transform.localPosition = new Vector2(moveGobj.transform.localPosition.x, moveGobj.transform.localPosition.y - chuangW);
        }
        if (weldeFenRoomDto.romeTypeCode == "101" || weldeFenRoomDto.romeTypeCode == "110")
        {
            // With sofa type 4 the offset is shafaW minus half of chajiW, otherwise shafaW plus 60
            // plus half of chajiW; e.g. shafaW 200 and chajiW 80 give 160 or 300.
            if (creataShaFaTapy == 4)
            {
                moveGobj.transform.localPosition = new Vector2(moveGobj.transform.localPosition.x, moveGobj.transform.localPosition.y - (shafaW - chajiW / 2));
            }
            else{
                moveGobj.transform.localPosition = new Vector2(moveGobj.transform.localPosition.x, moveGobj.transform.localPosition.y - (shafaW + 60 + chajiW / 2));
            }
        }
        // InverseTransformPoint takes the marker's world position back into house-parent
        // coordinates, the space used both for the result and for the polygon test.
        Vector3 pos = DrawRoomScript.drawRoomScript.houseParent.transform.InverseTransformPoint(moveGobj.transform.position);
        // The first candidate is written to _pos at once, so the out parameter is set even when
        // the test below does not replace it.
        _pos = pos;
        //移除的位置不在多边形内
        if(ShareMethods.TriangleInPolygonOuter(weldeFenRoomDto.WallGUIDList, pos))
        {
            // The shifted point counts as outside the room, so a second marker repeats the steps
            // with the offset's sign reversed, landing on the other side of the wall line; its
            // result replaces _pos without being tested again.
            GameObject moveGobj_fan = new GameObject();
            GameObject sprite_B_1_fan = wallobj.transform.Find("Sprite_B").gameObject;
            moveGobj_fan.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
            moveGobj_fan.transform.localPosition = point;
            moveGobj_fan.transform.parent = sprite_B_1_fan.transform;
            //墙的壁挂偏移
            //1，体验场景的wall
            if (weldeFenRoomDto.romeTypeCode == "100")
            {
                // Same magnitudes as the first pass, only added instead of subtracted; with the
                // numbers above the marker moves 160 or 300 along +y.
                moveGobj_fan.transform.localPosition = new Vector2(moveGobj_fan.transform.localPosition.x, moveGobj_fan.transform.localPosition.y + chuangW);
            }
            if (weldeFenRoomDto.romeTypeCode == "101" || weldeFenRoomDto.romeTypeCode == "110")
            {
                if (creataShaFaTapy == 4)
                {
                    moveGobj_fan.transform.localPosition = new Vector2(moveGobj_fan.transform.localPosition.x, moveGobj_fan.transform.localPosition.y + (shafaW - chajiW / 2));
                }
                else
                {
                    moveGobj_fan.transform.localPosition = new Vector2(moveGobj_fan.transform.localPosition.x, moveGobj_fan.transform.localPosition.y + (shafaW + 60 + chajiW / 2));
                }
            }
            Vector3 pos_fan = DrawRoomScript.drawRoomScript.houseParent.transform.InverseTransformPoint(moveGobj_fan.transform.position);
            _pos = pos_fan;
            Destroy(moveGobj_fan);
        }
        // The first marker is removed here whichever branch ran; the second one is destroyed
        // inside the branch once its position has been read.
        Destroy(moveGobj);
    }
    /// <summary>
    /// 获得生成台灯的位置和旋转角度
    /// </summary>
    /// <param name="Gobj">产品模型</param>
    /// <param name="point">鼠标位置</param>
    /// <param name="_roomProDto">插入的数据库的产品对象</param>
    public void RetumTaiDengPos(GameObject Gobj, Vector3 point, RoomProductDto _roomProDto)
    {
        // Places a lamp model against the bedside wall chuangtouqiang and records its final
        // position and angle in the DTO.
        GameObject moveGobj = new GameObject();
        RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(chuangtouqiang);
        GameObject wallobj = ShareMethods.GetWallGObj(wallDto);
        GameObject sprite_B_1 = wallobj.transform.Find("Sprite_B").gameObject;
        moveGobj.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
        moveGobj.transform.localPosition = point;
        moveGobj.transform.parent = sprite_B_1.transform;
        // Shifts by half of chuangtouguiL; e.g. a length of 50 moves the marker 25 along the
        // sprite's local -y.
        moveGobj.transform.localPosition = new Vector2(moveGobj.transform.localPosition.x, moveGobj.transform.localPosition.y - chuangtouguiL / 2);
        Vector3 pos = DrawRoomScript.drawRoomScript.houseParent.transform.InverseTransformPoint(moveGobj.transform.position);
        // Parenting the model to the wall sprite, zeroing its local rotation and parenting it back
        // leaves its world rotation equal to the sprite's; only rotation is set here, the position
        // is assigned at the end.
        Gobj.transform.parent = sprite_B_1.transform;
        Gobj.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
        Gobj.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
        Vector3 _pos = pos;
        //移除的位置不在多边形内
        if (ShareMethods.TriangleInPolygonOuter(weldeFenRoomDto.WallGUIDList, pos))
        {
            GameObject moveGobj_fan = new GameObject();
            GameObject sprite_B_1_fan = wallobj.transform.Find("Sprite_B").gameObject;
            moveGobj_fan.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
            moveGobj_fan.transform.localPosition = point;
            moveGobj_fan.transform.parent = sprite_B_1_fan.transform;
            // In the fallback the half length is added instead, so the same example moves 25 along
            // +y.
            moveGobj_fan.transform.localPosition = new Vector2(moveGobj_fan.transform.localPosition.x, moveGobj_fan.transform.localPosition.y + chuangtouguiL / 2);
            Vector3 pos_fan = DrawRoomScript.drawRoomScript.houseParent.transform.InverseTransformPoint(moveGobj_fan.transform.position);
            _pos = pos_fan;
            Gobj.transform.parent = sprite_B_1.transform;
            // On the fallback side the model takes the sprite's rotation turned 180 degrees around
            // z, matching the reversed offset.
            Gobj.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 180));
            Gobj.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
            Destroy(moveGobj_fan);
        }
        // Every model placed by this file gets a local z of -6. coordinate is stored as the string
        // "x_y" from default float formatting, and angle is the world euler z left by the rotation
        // steps above.
        Gobj.transform.localPosition = new Vector3(_pos.x, _pos.y, -6f);
        _roomProDto.coordinate = _pos.x + "_" + _pos.y;
        _roomProDto.angle = Gobj.transform.eulerAngles.z;
        Destroy(moveGobj);
    }

    /// <summary>
    /// Computes the same lamp position as RetumTaiDengPos but returns it through _pos only,
    /// touching no model and no DTO.
    /// </summary>
    public void Retum3DTaiDengPos(Vector3 point, out Vector3 _pos)
    {
        GameObject moveGobj = new GameObject();
        RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(chuangtouqiang);
        GameObject wallobj = ShareMethods.GetWallGObj(wallDto);
        GameObject sprite_B_1 = wallobj.transform.Find("Sprite_B").gameObject;
        moveGobj.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
        moveGobj.transform.localPosition = point;
        moveGobj.transform.parent = sprite_B_1.transform;
        moveGobj.transform.localPosition = new Vector2(moveGobj.transform.localPosition.x, moveGobj.transform.localPosition.y - chuangtouguiL / 2);
        Vector3 pos = DrawRoomScript.drawRoomScript.houseParent.transform.InverseTransformPoint(moveGobj.transform.position);
        _pos = pos;
        //移除的位置不在多边形内
        if (ShareMethods.TriangleInPolygonOuter(weldeFenRoomDto.WallGUIDList, pos))
        {
            GameObject moveGobj_fan = new GameObject();
            GameObject sprite_B_1_fan = wallobj.transform.Find("Sprite_B").gameObject;
            moveGobj_fan.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
            moveGobj_fan.transform.localPosition = point;
            moveGobj_fan.transform.parent = sprite_B_1_fan.transform;
            moveGobj_fan.transform.localPosition = new Vector2(moveGobj_fan.transform.localPosition.x, moveGobj_fan.transform.localPosition.y + chuangtouguiL / 2);
            Vector3 pos_fan = DrawRoomScript.drawRoomScript.houseParent.transform.InverseTransformPoint(moveGobj_fan.transform.position);
            _pos = pos_fan;
            Destroy(moveGobj_fan);
        }
        Destroy(moveGobj);
    }

    /// <summary>
    /// 获得生成床帘位置和旋转角度
    /// </summary>
    /// <param name="point">鼠标位置</param>
    public void RetumChangLianPos(string name, Vector2 point,double Weight,out Vector2 _pos,out double angle)
    {
        
        // name is a wall GUID and Weight is the distance along the sprite's local y, cast to float
        // before use.
        GameObject moveGobj = new GameObject();
        RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(name);
        GameObject wallobj = ShareMethods.GetWallGObj(wallDto);
        GameObject sprite_B_1 = wallobj.transform.Find("Sprite_B").gameObject;
        moveGobj.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
        moveGobj.transform.localPosition = point;
        moveGobj.transform.parent = sprite_B_1.transform;
        moveGobj.transform.localPosition = new Vector2(moveGobj.transform.localPosition.x, moveGobj.transform.localPosition.y - (float)Weight);
        // The cast to Vector2 drops z, so only a 2D position is returned.
        Vector2 pos = (Vector2)DrawRoomScript.drawRoomScript.houseParent.transform.InverseTransformPoint(moveGobj.transform.position);
        // The marker is already a child of sprite_B_1; zeroing its local rotation and moving it to
        // the house parent makes its world z angle the wall sprite's, which becomes angle.
        moveGobj.transform.parent = sprite_B_1.transform;
        moveGobj.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
        moveGobj.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
        angle = moveGobj.transform.eulerAngles.z;
        //移除的位置不在多边形内
        _pos = pos;
        // In the fallback the offset is flipped and the angle becomes the sprite's turned by 180;
        // Unity reports euler angles from 0 to 360, so a wall at 90 gives 270.
        if (ShareMethods.TriangleInPolygonOuter(weldeFenRoomDto.WallGUIDList, pos))
        {
            GameObject moveGobj_fan = new GameObject();
            GameObject sprite_B_1_fan = wallobj.transform.Find("Sprite_B").gameObject;
            moveGobj_fan.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
            moveGobj_fan.transform.localPosition = point;
            moveGobj_fan.transform.parent = sprite_B_1_fan.transform;
            moveGobj_fan.transform.localPosition = new Vector2(moveGobj_fan.transform.localPosition.x, moveGobj_fan.transform.localPosition.y + (float)Weight);
            Vector2 pos_fan = (Vector2)DrawRoomScript.drawRoomScript.houseParent.transform.InverseTransformPoint(moveGobj_fan.transform.position);
            moveGobj_fan.transform.parent = sprite_B_1.transform;
            moveGobj_fan.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 180));
            moveGobj_fan.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
            angle = moveGobj_fan.transform.eulerAngles.z;
            _pos = pos_fan;
            Destroy(moveGobj_fan);
        }
        Destroy(moveGobj);
    }


    /// <summary>
    /// 获得床头靠枕距离地面的偏移,台灯距离地面的偏移
    /// </summary>
    public void getTaiDengmarginFloor(out double Dengmargin)
    {
        // Only copies the field; no wall or room state is consulted.
        Dengmargin = chuangtouguiH;
    }
    /// <summary>
    /// 获得床头靠枕的角度
    /// </summary>
    public void getchuangAngle(out double angle)
    {
        //体验场景
        RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(chuangtouqiang);
        // Same computation as getProductAngle with chuangtouqiang: angle stays 0 when either wall
        // end point is missing.
        RoomPointDto beginPoint_C = null;
        RoomPointDto endPoint_C = null;
        ShareMethods.GetWallBeginAndEndPoint(wallDto, out beginPoint_C, out endPoint_C);
        angle = 0;
        //计算wall角度
        if (beginPoint_C != null && endPoint_C != null)
        {
            Vector2 P1, P2;
            P1 = new Vector2((float)beginPoint_C.x, (float)beginPoint_C.y);
            P2 = new Vector2((float)endPoint_C.x, (float)endPoint_C.y);
            // anglefromLine receives the end point first and the begin point second, the same
            // order every angle getter here uses, so products on one wall share one angle.
            float wallAngle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(P2, P1);
            angle = wallAngle;
        }
    }
    /// <summary>
    /// 获得地毯的角度
    /// </summary>
    public void getditanAngle(out double angle)
    {
        // Picks the wall with the same rules as RetumDiTan3DPos, so the carpet's angle comes from
        // the wall its position was offset from; for other room type codes wallName stays null.
        string wallName = null;
        //前面墙的墙名
        //1,体验场景
        if (weldeFenRoomDto.romeTypeCode == "100")
        {
            wallName = chuangtouqiang;
        }
        //2,次卧和主卧
        if (weldeFenRoomDto.romeTypeCode == "101" || weldeFenRoomDto.romeTypeCode == "110")
        {
            if (shafaqiang != null)
            {
                wallName = shafaqiang;
            }
            else
            {
                wallName = shafaqiang2;
            }
        }


        RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(wallName);
        RoomPointDto beginPoint_C = null;
        RoomPointDto endPoint_C = null;
        ShareMethods.GetWallBeginAndEndPoint(wallDto, out beginPoint_C, out endPoint_C);
        angle = 0;
        //计算wall角度
        if (beginPoint_C != null && endPoint_C != null)
        {
            Vector2 P1, P2;
            P1 = new Vector2((float)beginPoint_C.x, (float)beginPoint_C.y);
            P2 = new Vector2((float)endPoint_C.x, (float)endPoint_C.y);
            float wallAngle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(P2, P1);
            angle = wallAngle;
        }
    }
    /// <summary>
    /// 获得沙发的角度
    /// </summary>
    public void getshafaAngle(out double angle)
    {
        // The sofa wall is shafaqiang when set and otherwise shafaqiang2, the same choice made by
        // RetumProductDianShiGuiPos, RetumProductChaJiPos and RetumProductPos.
        double degree = 0;
        string wallName = null;
        if (shafaqiang != null)
        {
            wallName = shafaqiang;
        }
        else
        {
            wallName = shafaqiang2;
        }

        getProductAngle(wallName, out degree);

        angle = degree;
    }
    /// <summary>
    /// 获得电视柜的角度
    /// </summary>
    public void getdianshiguiAngle(out double angle)
    {
        double degree = 0;
        string wallName = null;
        // With no dianshiqiang the TV cabinet angle falls back to the bedside wall.
        if (dianshiqiang == null)
        {
            wallName = chuangtouqiang;
        }
        else
        {
            wallName = dianshiqiang;
        }

        getProductAngle(wallName, out degree);

        angle = degree;
    }
    /// <summary>
    /// 获得窗帘角度
    /// </summary>
    public void getchuanglianAngle(out double angle)
    {
        double degree = 0;
        // The curtain angle follows chuangqiang, the wall RetumProductChuangLianPos offsets from.
        getProductAngle(chuangqiang, out degree);
        angle = degree;
    }
    /// <summary>
    /// 获得餐桌的角度
    /// </summary>
    public void getChanZhuoAngle(out double angle)
    {
        double degree = 0;
        // The table angle follows cantingbeijingqiang, the wall ProductPos uses for that name.
        getProductAngle(cantingbeijingqiang,out degree);
        angle = degree;
    }

    public void getcanbianguiAngle(out double angle)
    {
        double degree = 0;
        // The sideboard angle follows the jiuguiqiang wall.
        getProductAngle(jiuguiqiang, out degree);
        angle = degree;
    }

    /// <summary>
    /// 获得餐椅的角度
    /// </summary>
    public double getChanYiAngle()
    {
        // createCanYiNum counts calls and is not reset here, so only the first two chairs get +90;
        // e.g. with the table wall at 30 degrees, calls 1 and 2 return 120 and every later call
        // returns -60.
        createCanYiNum++;
        double angle = 0;
        double CanZhuoAngle = 0;
        getProductAngle(cantingbeijingqiang, out CanZhuoAngle);
        double res = 0;
        if (createCanYiNum <= 2)
        {
            res = CanZhuoAngle + 90;
        }
        else
        {
            res = CanZhuoAngle - 90;
        }
        angle = res;
        return angle;
    }
        //靠墙的产品
    public void getProductAngle(string name, out double angle)
    {
        // Shared helper for wall-aligned products: looks up the wall by GUID and, when both end
        // points exist, returns anglefromLine(end, begin); otherwise angle stays 0.
        RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(name);
        RoomPointDto beginPoint_C = null;
        RoomPointDto endPoint_C = null;
        ShareMethods.GetWallBeginAndEndPoint(wallDto, out beginPoint_C, out endPoint_C);
        angle = 0;
        //计算wall角度
        if (beginPoint_C != null && endPoint_C != null)
        {
            Vector2 P1, P2;
            P1 = new Vector2((float)beginPoint_C.x, (float)beginPoint_C.y);
            P2 = new Vector2((float)endPoint_C.x, (float)endPoint_C.y);
            float wallAngle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(P2, P1);
            angle = wallAngle;
        }
    }


    /// <summary>
    /// 获得生成电视柜位置和旋转角度
    /// </summary>
    /// <param name="Gobj">产品模型</param>
    /// <param name="point">鼠标位置</param>
    /// <param name="weight">电视柜模型和床的距离</param>
    /// <param name="_roomProDto">插入的数据库的产品对象</param>
    public void RetumProductDianShiGuiPos(GameObject Gobj, Vector3 point, double weight,RoomProductDto _roomProDto)
    {
        // The position is worked out in the sofa wall's sprite frame, while part of the offset
        // distance comes from chuangqiang below.
        string wallName = null;
        if (shafaqiang != null)
        {
            wallName = shafaqiang;
        }
        else
        {
            wallName = shafaqiang2;
        }

        GameObject moveGobj = new GameObject();
        RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(wallName);
        GameObject wallobj = ShareMethods.GetWallGObj(wallDto);

        // Thickness ends up as the distance between the end points of chuangqiang, that wall's
        // length, and stays 0 if either point is missing.
        RoomWallDto wallDto_CR = ShareMethods.GetWallDataByGUID(chuangqiang);
        RoomPointDto beginPoint_Temp = null;
        RoomPointDto endPoint_Temp = null;
        ShareMethods.GetWallBeginAndEndPoint(wallDto_CR, out beginPoint_Temp, out endPoint_Temp);
        float Thickness = 0;
        if (beginPoint_Temp != null && endPoint_Temp != null)
        {
            Vector2 p1 = new Vector2((float)beginPoint_Temp.x, (float)beginPoint_Temp.y);
            Vector2 p2 = new Vector2((float)endPoint_Temp.x, (float)endPoint_Temp.y);
            //墙体长度
            Thickness = Vector2.Distance(p1, p2);
        }
        GameObject sprite_B_1 = wallobj.transform.Find("Sprite_B").gameObject;
        moveGobj.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
        moveGobj.transform.localPosition = point;
        moveGobj.transform.parent = sprite_B_1.transform;
        // The offset is -(weight/10/2) + Thickness - dianshizaoxingqiangW - 5; e.g. weight 400,
        // Thickness 300 and dianshizaoxingqiangW 10 give -20 + 300 - 10 - 5 = 265. The float cast
        // makes the divisions non-integer.
        moveGobj.transform.localPosition = new Vector2(moveGobj.transform.localPosition.x, moveGobj.transform.localPosition.y - (float)weight / 10 / 2 + Thickness-dianshizaoxingqiangW -5);
        Vector3 pos = DrawRoomScript.drawRoomScript.houseParent.transform.InverseTransformPoint(moveGobj.transform.position);
        Gobj.transform.parent = sprite_B_1.transform;
        Gobj.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
        Gobj.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
        Vector3 _pos = pos;
        //移除的位置不在多边形内
        if (ShareMethods.TriangleInPolygonOuter(weldeFenRoomDto.WallGUIDList, pos))
        {
            GameObject moveGobj_fan = new GameObject();
            GameObject sprite_B_1_fan = wallobj.transform.Find("Sprite_B").gameObject;
            moveGobj_fan.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
            moveGobj_fan.transform.localPosition = point;
            moveGobj_fan.transform.parent = sprite_B_1_fan.transform;
            // Every term is negated in the fallback, so the same example gives -265.
            moveGobj_fan.transform.localPosition = new Vector2(moveGobj_fan.transform.localPosition.x, moveGobj_fan.transform.localPosition.y + (float)weight / 10 / 2 - Thickness + dianshizaoxingqiangW + 5);
            Vector3 pos_fan = DrawRoomScript.drawRoomScript.houseParent.transform.InverseTransformPoint(moveGobj_fan.transform.position);
            _pos = pos_fan;
            Gobj.transform.parent = sprite_B_1.transform;
            Gobj.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 180));
            Gobj.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
            Destroy(moveGobj_fan);
        }
        Gobj.transform.localPosition = new Vector3(_pos.x, _pos.y, -6f);
        _roomProDto.coordinate = _pos.x + "_" + _pos.y;
        _roomProDto.angle = Gobj.transform.eulerAngles.z;
        Destroy(moveGobj);
    }

    /// <summary>
    /// 获得生成床帘位置和旋转角度
    /// </summary>
    /// <param name="Gobj">产品模型</param>
    /// <param name="point">鼠标位置</param>
    /// <param name="weight">床帘模型和床的距离</param>
    /// <param name="_roomProDto">插入的数据库的产品对象</param>
    public void RetumProductChuangLianPos(GameObject Gobj, Vector3 point, double weight, RoomProductDto _roomProDto)
    {
        // The curtain model is placed against chuangqiang, and its final position and angle go
        // into the DTO.
        GameObject moveGobj = new GameObject();
        RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(chuangqiang);
        GameObject wallobj = ShareMethods.GetWallGObj(wallDto);
        GameObject sprite_B_1 = wallobj.transform.Find("Sprite_B").gameObject;
        moveGobj.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
        moveGobj.transform.localPosition = point;
        moveGobj.transform.parent = sprite_B_1.transform;
        // The offset is -(weight/2) - 5; e.g. weight 20 gives -15.
        moveGobj.transform.localPosition = new Vector2(moveGobj.transform.localPosition.x, moveGobj.transform.localPosition.y - (float)weight / 2 -5);
        Vector3 pos = DrawRoomScript.drawRoomScript.houseParent.transform.InverseTransformPoint(moveGobj.transform.position);
        Gobj.transform.parent = sprite_B_1.transform;
        Gobj.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
        Gobj.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
        Vector3 _pos = pos;
        //移除的位置不在多边形内
        if (ShareMethods.TriangleInPolygonOuter(weldeFenRoomDto.WallGUIDList, pos))
        {
            GameObject moveGobj_fan = new GameObject();
            GameObject sprite_B_1_fan = wallobj.transform.Find("Sprite_B").gameObject;
            moveGobj_fan.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
            moveGobj_fan.transform.localPosition = point;
            moveGobj_fan.transform.parent = sprite_B_1_fan.transform;
            // Only the weight term changes sign and the 5 is still subtracted, so weight 20 gives
            // +5 here rather than +15.
            moveGobj_fan.transform.localPosition = new Vector2(moveGobj_fan.transform.localPosition.x, moveGobj_fan.transform.localPosition.y + (float)weight / 2 - 5);
            Vector3 pos_fan = DrawRoomScript.drawRoomScript.houseParent.transform.InverseTransformPoint(moveGobj_fan.transform.position);
            _pos = pos_fan;
            Gobj.transform.parent = sprite_B_1.transform;
            Gobj.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 180));
            Gobj.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
            Destroy(moveGobj_fan);
        }
        Gobj.transform.localPosition = new Vector3(_pos.x, _pos.y, -6f);
        _roomProDto.coordinate = _pos.x + "_" + _pos.y;
        _roomProDto.angle = Gobj.transform.eulerAngles.z;
        Destroy(moveGobj);
    }

    /// <summary>
    /// 获得生成产品在边桌上的方法
    /// </summary>
    /// <param name="Gobj">台灯模型</param>
    /// <param name="a">传入5就是边桌台灯</param>
    public void RetumProductChaJiPos(GameObject Gobj, Vector3 point, double weight,int a, RoomProductDto _roomProDto)
    {
        // a chooses the offset: 5 uses half of bianzhuoW plus shafazaoxingqiangW, and 6 uses the
        // sofa and coffee-table offset of RetumDiTan3DPos; any other value leaves the marker on
        // the clicked point, rotated to the sprite.
        GameObject moveGobj = new GameObject();
        string wallName = null;
        if (shafaqiang != null)
        {
            wallName = shafaqiang;
        }
        else
        {
            wallName = shafaqiang2;
        }
        RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(wallName);
        GameObject wallobj = ShareMethods.GetWallGObj(wallDto);
        GameObject sprite_B_1 = wallobj.transform.Find("Sprite_B").gameObject;
        moveGobj.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
        moveGobj.transform.localPosition = point;
        moveGobj.transform.parent = sprite_B_1.transform;
        if (a == 5)
        {
            // E.g. bianzhuoW 50 and shafazaoxingqiangW 10 move the marker 35 along the sprite's
            // local -y.
            moveGobj.transform.localPosition = new Vector2(moveGobj.transform.localPosition.x, moveGobj.transform.localPosition.y - bianzhuoW / 2 - shafazaoxingqiangW);
        }
        if (a == 6)
        {
            if (creataShaFaTapy == 4)
            {
                moveGobj.transform.localPosition = new Vector2(moveGobj.transform.localPosition.x, moveGobj.transform.localPosition.y - (shafaW - chajiW / 2));
            }
            else
            {
                moveGobj.transform.localPosition = new Vector2(moveGobj.transform.localPosition.x, moveGobj.transform.localPosition.y - (shafaW + 60 + chajiW / 2));
            }
        }
        Vector3 pos = DrawRoomScript.drawRoomScript.houseParent.transform.InverseTransformPoint(moveGobj.transform.position);
        Vector3 _pos = pos;
        Gobj.transform.parent = sprite_B_1.transform;
        Gobj.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
        Gobj.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
        //移除的位置不在多边形内
        if (ShareMethods.TriangleInPolygonOuter(weldeFenRoomDto.WallGUIDList, pos))
        {
            GameObject moveGobj_fan = new GameObject();
            GameObject sprite_B_1_fan = wallobj.transform.Find("Sprite_B").gameObject;
            moveGobj_fan.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
            moveGobj_fan.transform.localPosition = point;
            moveGobj_fan.transform.parent = sprite_B_1_fan.transform;
            // The fallback repeats the same cases for a with each sign reversed, and the model is
            // turned 180 degrees.
            if (a == 5)
            {
                moveGobj_fan.transform.localPosition = new Vector2(moveGobj_fan.transform.localPosition.x, moveGobj_fan.transform.localPosition.y + bianzhuoW / 2 + shafazaoxingqiangW);
            }
            if (a == 6)
            {
                if (creataShaFaTapy == 4)
                {
                    moveGobj_fan.transform.localPosition = new Vector2(moveGobj_fan.transform.localPosition.x, moveGobj_fan.transform.localPosition.y + (shafaW- chajiW / 2));
                }
                else
                {
                    moveGobj_fan.transform.localPosition = new Vector2(moveGobj_fan.transform.localPosition.x, moveGobj_fan.transform.localPosition.y + (shafaW + 60 + chajiW / 2));
                }
            }
            Vector3 pos_fan = DrawRoomScript.drawRoomScript.houseParent.transform.InverseTransformPoint(moveGobj_fan.transform.position);
            _pos = pos_fan;
            Gobj.transform.parent = sprite_B_1.transform;
            Gobj.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 180));
            Gobj.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
            Destroy(moveGobj_fan);
        }
        Gobj.transform.localPosition = new Vector3(_pos.x, _pos.y, -6f);
        _roomProDto.coordinate = _pos.x + "_" + _pos.y;
        _roomProDto.angle = Gobj.transform.eulerAngles.z;
        Destroy(moveGobj);
    }
    /// <summary>
    /// 获得生成产品在沙发靠枕上的位置 
    /// </summary>
    /// <param name="Gobj">产品模型</param>
    /// <param name="point">鼠标位置</param>
    /// <param name="weight">产品模型和靠枕的距离</param>
    /// <param name="_roomProDto">插入的数据库的产品对象</param>
    public void RetumProductPos(GameObject Gobj, Vector3 point, double weight, RoomProductDto _roomProDto)
    {
        string wallName = null;
        if (shafaqiang != null)
        {
            wallName = shafaqiang;
        }
        else
        {
            wallName = shafaqiang2;
        }
        GameObject moveGobj = new GameObject();
        RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(wallName);
        GameObject wallobj = ShareMethods.GetWallGObj(wallDto);
        GameObject sprite_B_1 = wallobj.transform.Find("Sprite_B").gameObject;
        moveGobj.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
        moveGobj.transform.localPosition = point;
        moveGobj.transform.parent = sprite_B_1.transform;
        // The offset is weight/10/2 plus shafazaoxingqiangW; e.g. weight 300 and
        // shafazaoxingqiangW 10 give 25 along local -y, or +25 in the fallback.
        moveGobj.transform.localPosition = new Vector2(moveGobj.transform.localPosition.x, moveGobj.transform.localPosition.y - (float)weight / 10 / 2-shafazaoxingqiangW);
        Vector3 pos = DrawRoomScript.drawRoomScript.houseParent.transform.InverseTransformPoint(moveGobj.transform.position);
        Gobj.transform.parent = sprite_B_1.transform;
        Gobj.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
        Gobj.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
        Vector3 _pos = pos;
        //移除的位置不在多边形内
        if (ShareMethods.TriangleInPolygonOuter(weldeFenRoomDto.WallGUIDList, pos))
        {
            GameObject moveGobj_fan = new GameObject();
            GameObject sprite_B_1_fan = wallobj.transform.Find("Sprite_B").gameObject;
            moveGobj_fan.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
            moveGobj_fan.transform.localPosition = point;
            moveGobj_fan.transform.parent = sprite_B_1_fan.transform;
            moveGobj_fan.transform.localPosition = new Vector2(moveGobj_fan.transform.localPosition.x, moveGobj_fan.transform.localPosition.y + (float)weight / 10 / 2 + shafazaoxingqiangW);
            Vector3 pos_fan = DrawRoomScript.drawRoomScript.houseParent.transform.InverseTransformPoint(moveGobj_fan.transform.position);
            Gobj.transform.parent = sprite_B_1.transform;
            Gobj.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 180));
            Gobj.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
            _pos = pos_fan;
            Destroy(moveGobj_fan);
        }
        Gobj.transform.localPosition = new Vector3(_pos.x, _pos.y, -6f);
        _roomProDto.coordinate = _pos.x + "_" + _pos.y;
        _roomProDto.angle = Gobj.transform.eulerAngles.z;
        Destroy(moveGobj);
    }

    /// <summary>
    /// 获得生成产品的方法
    /// </summary>
    /// <param name="Gobj">产品模型</param>
    /// <param name="name">传入cantingbeijingqiang表示餐厅背景墙</param>
    /// <param name="point">鼠标位置</param>
    /// <param name="weight">产品模型和餐厅背景墙的距离</param>
    /// <param name="_roomProDto">插入的数据库的产品对象</param>
    
    public void ProductPos(GameObject Gobj, string name, Vector3 point, double weight, RoomProductDto _roomProDto)
    {
        // Only the literal name "cantingbeijingqiang" maps to a wall; any other name leaves
        // wallName null for the lookup.
        string wallName = null;
        if (name == "cantingbeijingqiang")
        {
            wallName = cantingbeijingqiang;
        }
        RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(wallName);
        GameObject wallobj = ShareMethods.GetWallGObj(wallDto);
        GameObject moveGobj = new GameObject();
        GameObject sprite_B_1 = wallobj.transform.Find("Sprite_B").gameObject;
        moveGobj.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
        moveGobj.transform.localPosition = point;
        moveGobj.transform.parent = sprite_B_1.transform;
        // Unlike the other placements the first try shifts along +y; e.g. weight 600 and
        // cantingzaoxingqiangW 10 give 30 + 10 + 5 = 45, and the fallback uses -45.
        moveGobj.transform.localPosition = new Vector2(moveGobj.transform.localPosition.x, moveGobj.transform.localPosition.y + (float)weight / 10 / 2 + cantingzaoxingqiangW+5);
        Vector3 pos = DrawRoomScript.drawRoomScript.houseParent.transform.InverseTransformPoint(moveGobj.transform.position);
        Gobj.transform.parent = sprite_B_1.transform;
        // The model is turned 90 degrees from the wall sprite, and 270 when the fallback side is
        // used.
        Gobj.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 90));
        Gobj.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
        Vector3 _pos = pos;
        //移除的位置不在多边形内
        if (ShareMethods.TriangleInPolygonOuter(weldeFenRoomDto.WallGUIDList, pos))
        {
            GameObject moveGobj_fan = new GameObject();
            GameObject sprite_B_1_fan = wallobj.transform.Find("Sprite_B").gameObject;
            moveGobj_fan.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
            moveGobj_fan.transform.localPosition = point;
            moveGobj_fan.transform.parent = sprite_B_1_fan.transform;
            moveGobj_fan.transform.localPosition = new Vector2(moveGobj_fan.transform.localPosition.x, moveGobj_fan.transform.localPosition.y - (float)weight / 10 / 2 - cantingzaoxingqiangW-5);
            Vector3 pos_fan = DrawRoomScript.drawRoomScript.houseParent.transform.InverseTransformPoint(moveGobj_fan.transform.position);
            Gobj.transform.parent = sprite_B_1.transform;
            Gobj.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 270));
            Gobj.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
            _pos = pos_fan;
            Destroy(moveGobj_fan);
        }
        Gobj.transform.localPosition = new Vector3(_pos.x, _pos.y, -6f);
        _roomProDto.coordinate = _pos.x + "_" + _pos.y;
        _roomProDto.angle = Gobj.transform.eulerAngles.z;
        Destroy(moveGobj);
    }

    public void ProductCanYiPos(string name, Vector3 point, double weight, out Vector3 _pos,
        out double myAngel)
    {
        // Takes the front entry of canYiV3AndAngelList and removes it, so each call yields the
        // next chair; name, point and weight do not affect the result, and the list must hold an
        // entry for every call.
        CanYiPostionAndAngel can = canYiV3AndAngelList[0];
        _pos = canYiV3AndAngelList[0].myPostion;
        myAngel = canYiV3AndAngelList[0].myAngel;
        canYiV3AndAngelList.RemoveAt(0);
    }

    public double ProductCanYiAngel()
    {
        double angle = 0;
        double CanZhuoAngle = 0;
        getProductAngle(cantingbeijingqiang, out CanZhuoAngle);

        // Consumes the same queue as ProductCanYiPos, so calling both for one chair takes two
        // entries. The result is the stored angle relative to the table wall; e.g. 120 stored with
        // the wall at 30 gives 90.
        CanYiPostionAndAngel can = canYiV3AndAngelList[0];
        angle = canYiV3AndAngelList[0].myAngel - CanZhuoAngle;
        canYiV3AndAngelList.RemoveAt(0);
        return angle;
    }
}
