/*
 * Resets the wall references, furniture sizes and creation flags used by automatic placement,
 * reports which products were and were not placed for an AI room, and forwards a double-clicked
 * room to the 2D room event. Reports and room-change requests are serialized with LitJson and
 * handed to CSencesController.
 */
using System;
using LitJson;
using UnityEngine;

public partial class IntelligenceIsPut : MonoBehaviour
{
    //begin清空墙体值

    private void clearWallName()
    {
        // Every wall reference is nulled and every size zeroed so values from a previous room do
        // not carry into the next placement pass, so any new wall or size field belongs here too.
        isQuQidian = false;
        isKaoChuang = false;
        linmenqiang = null;
        linmenqiang2 = null;
        linchuangqiang = null;
        linchuangqiang2 = null;
        chuangtouqiang = null;
        chuangqiang = null;
        menqiang = null;
        yiguiqiang = null;
        shafaqiang = null;
        shafaqiang2 = null;
        dianshiqiang = null;
        jiuguiqiang = null;
        cantingbeijingqiang = null;
        createBianZhuo = false;
        yiguiW = 0;
        yiguiL = 0;
        chuangL = 0;
        chuangW = 0;
        chuangtouguiL = 0;
        chuangtouguiH = 0;
        chuanglianW = 0;
        shafaW = 0;
        shafaL = 0;
        chuanghuL = 0;
        bianzhuoL = 0;
        bianzhuoW = 0;
        dianshiguiW = 0;
        dianshiguiL = 0;
        chajiW = 0;
        chuangtouzaoxingqiangW = 0;
        dianshizaoxingqiangW = 0;
        shafazaoxingqiangW = 0;
        cantingzaoxingqiangW = 0;
        //clearBool
        ischuangtouqiang = false;
        createChuangTouGui = false;
        createChuangTouGui2 = false;
        NocreateChuangTouGui = false;
        NocreateYigui = false;
        NocreateChuang = false;
    }

    //end清空墙体值


    public void returnUnuserdProductsJson(string AIRoom)
    {

        returnUnuserdProducts ru = new returnUnuserdProducts();

        // The image paths below are read from this result without a null check, so AIRoom has to
        // resolve to room data.
        MyDBAIRoomData aIRoomData = CSencesController.Instance.fnGetAIRoomData(AIRoom);
        ru.HouseGUID = ShareMethods.currentProgramData.gUID;
        // The ID comes from the AIRoomID field, not from the AIRoom argument, which is used only
        // for the image lookup.
        ru.AIRoomID = AIRoomID;
        ru.NoLoad = NocreateProductIDs;
        ru.Load = createProductIDs;
        // Room type and style come from the weldeFenRoomDto field, so it must already hold this
        // room.
        ru.RoomType =weldeFenRoomDto.romeTypeCode;
        ru.StyleID = weldeFenRoomDto.roomStyleID;
        ru.downLoadUrl = aIRoomData.ImageFilePath;
        ru.SmallImageUrl = aIRoomData.SmallImageFilePath;

        string json = JsonMapper.ToJson(ru);
        CSencesController.Instance.fnShowNoopsuchePutUnAddProductID(json);

    }
    /// <summary>
    /// 双击海报
    /// </summary>
    /// <param name="_room"></param>
    public void shuangjiRoom(RoomDto _room)
    {
        // A null room is ignored and no event is sent.
        if (_room != null)
        {
            current.weldeFenRoomDto = _room;
            ChangeType changeType = new ChangeType();
            changeType.methodType = "ChickRoom";
            changeType.paramsAry.RoomName = _room.name;
            changeType.paramsAry.roomStyleID = Convert.ToInt32(_room.roomStyleID);
            changeType.paramsAry.romeTypeCode = Convert.ToInt32(_room.romeTypeCode);
            //客厅2d图的尺寸(墙高)
            changeType.paramsAry.height = ShareMethods.currentProgramData.houseHeight * ShareMethods.exceptNum * ShareMethods.furnitureScale;
            string json = JsonMapper.ToJson(changeType);
            CSencesController.Instance.fnUserChickRoomEvent2D(json);
        }
    }
}
