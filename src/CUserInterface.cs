/*
 * Bridges the Unity scene and its native host in both directions from one MonoBehaviour, which
 * Awake publishes as the static userInterface. Inbound, the public instance methods take a string
 * or nothing, mostly log it through ShareMethods.shareMethods, and pass it on to
 * CSencesController.Instance or another scene singleton, so those must already exist. Outbound,
 * the static methods choose a channel per event: UnityToPC when ShareMethods.CheckPlatformIsPC()
 * holds; otherwise, if CheckPlatformIsiOS() holds, the matching __Internal extern when
 * isIOSandAndroid() is true, else UnityCallAndroid with the extern's name as text. Some senders
 * also check DrawRoomScript flags or the device type first.
 */
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// 该类主要用于IOS与U3D的接收和发送信息
/// </summary>
public class CUserInterface : MonoBehaviour
{
    /// <summary>
    /// 单例
    /// </summary>
    public static CUserInterface userInterface;
    /// <summary>
    /// IOS与unity交互枚举
    /// </summary>
    enum enumInterface
    {
        /// <summary>
        /// Member names are the wire format. fnCommonFromIOS turns the host string into a member
        /// with the case-sensitive Enum.Parse, so renaming a member changes what the host must
        /// send. Numeric text also parses, counting in declared order from NewProgect as 0 up to
        /// HideFurnitureSize as 13, so reordering members changes what a number means.
        /// </summary>
        NewProgect,//老版本
        DrawHouse,//开始画房子
        EedDrawHouse,//停止画房子    
        DrawRoom,//开始画房间
        EndDrawRoom,//停止画房间
        /// <summary>
        /// Cancel_2D, Regain_2D and Return_2D, like NewProgect, parse successfully but have no case
        /// in fnCommonFromIOS. Sending one of them only produces the start and end diagnosis log
        /// lines.
        /// </summary>
        Cancel_2D,//撤销
        Regain_2D,//恢复
        Return_2D,//自动矫正
        Return_3D,//返回到3D
        HideRulers,//隐藏尺寸
        WallsMidline,//尺寸标注在墙体中心线处
        WallsWithin,//尺寸标注在墙内体
        ShowFurnitureSize,//显示家具标尺
        HideFurnitureSize,//隐藏家具标尺

    };

    //客槽端返回给unity

    [DllImport("__Internal")]

    private static extern void _HouseChickMessage2D(string strMessage);
    /// <summary>
    /// The __Internal imports bind to symbols linked into the native host, so a call works only
    /// where the host supplies that symbol. The static senders further down reach these imports
    /// only after the PC check fails and both ShareMethods platform checks pass. This one receives
    /// the 2D double-click product JSON from fnDoubleClickProsToIOS.
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _HouseDoubleClickProsMessage2D(string strMessage);
    /// <summary>
    /// Native end of fnUserChickEvent3DtoIOS. On PC the same click JSON goes to
    /// UnityToPC._UserHouseChickEvent3D instead.
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _HouseChickMessage3D(string strMessage);
    /// <summary>
    /// Native end of fnUserChickEventSucaiToIOS, which forwards the material click JSON unchanged.
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _HouseChickEventSucai3D(string strMessage);
    /// <summary>
    /// Native end of fnUserChickEventHole3DtoIOS. Its PC counterpart is
    /// UnityToPC._UserHouseChickHoleMessage3D.
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _HouseChickHoleMessage3D(string strMessage);
    /// <summary>
    /// Native end of fnUserChickEventFurredCeiling3DtoIOS. On PC the message goes to
    /// _UserHouseChickFurrMessage instead.
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _HouseChickFurredCeilingMessage3D(string strMessage);
    /// <summary>
    /// Native end of fnUserChickEventShadow3DtoIOS. That sender has an empty PC branch, so shadow
    /// edits reach only this import.
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _HouseChickShadowMessage3D(string strMessage);//阴影编辑
    /// <summary>
    /// Native end of fnUserChickEventYaoXian3DtoIOS. PC gets _UserYaoXianMessageToiOS with the same
    /// string.
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _YaoXianMessageToiOS(string strMessage);
    /// <summary>
    /// The ceiling-light, sculpture and wall-decor imports below are reached from their
    /// fnUserChickEvent*3DtoIOS senders, each of which also has a UnityToPC counterpart. The
    /// custom-image sender has an empty PC branch instead.
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _HouseChickCeilingLightMessage3D(string strMessage);
    [DllImport("__Internal")]
    private static extern void _HouseChickSculptureMessage3D(string strMessage);
    [DllImport("__Internal")]
    private static extern void _HouseChickWallDecorMessage3D(string strMessage);
    [DllImport("__Internal")]
    private static extern void _HouseChickCustomImageMessage3D(string strMessage);

    /// <summary>
    /// Native end of fnUserChickWindowEvent2DtoIOS. The 3D door and window click goes to
    /// _WindowAndDoorChickMessage3D instead.
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _WindowAndDoorChickMessage2D(string strMessage);
    /// <summary>
    /// Native end of fnUserChickRoomEvent2DtoIOS. PC gets _UserRoomChickMessage2D.
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _RoomChickMessage2D(string strMessage);

    /// <summary>
    /// Called from fnreturnJingZhunClickRoomByValuetoIOS, whose PC branch is empty.
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _returnJingZhunClickRoomByValue(string strMessage);
    /// <summary>
    /// Takes no argument. fnLongpressDeleteWalltoIOS calls it directly, while its non-native route
    /// passes a single space as the parameter text.
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _LongpressDeleteWall();
    /// <summary>
    /// Same pattern as _LongpressDeleteWall, called from fnLongpressDeleteRoomtoIOS.
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _LongpressDeleteRoom();
    /// <summary>
    /// The two toast imports are called from fnJingZhunRuHuMenToastToIOS and
    /// fnJingZhunQiangBiaoDiBiaoToastToIOS. Both of those senders send nothing on PC.
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _JingZhunRuHuMenToast(string strMessage);
    [DllImport("__Internal")]
    private static extern void _JingZhunQiangBiaoDiBiaoToast(string strMessage);
    /// <summary>
    /// The general toast import. Its sender, fnNewAlertCommonToasttoIOS, also has a PC target,
    /// UnityToPC._newAlertCommonToast.
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _newAlertCommonToast(string strMessage);

    /// <summary>
    /// Takes the value as text, named num. _returniOSAiRoomHaveDataIsContinue3DTOIOS passes it
    /// through unchanged.
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _returniOSAiRoomHaveDataIsContinue(string num);

    /// <summary>
    /// The AI-room completion import takes no argument. The loading-progress import below takes a
    /// string from fnreturnAiRoomCurLoadingNumToiOS.
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _returnAiRoomComplete();

    [DllImport("__Internal")]
    private static extern void _returnAiRoomCurLoadingNum(string jsonvalue);

    /// <summary>
    /// Native end of fnreturnPrintDataToiOSToIOS. PC receives _UserFnGetPrintData instead.
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _returnPrintDataToiOS(string jsonvalue);

    /// <summary>
    /// Native end of fnGuiZaoNiTuAnFullEndToiOS, which has no PC target.
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _GuiZaoNiTuAnFullEnd(string jsonvalue);

    /// <summary>
    /// Native end of fnBatchChangeReturnTexturesTOios, whose PC branch is empty.
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _BatchChangeReturnTextures(string jsonvalue);
  

    /// <summary>
    /// The batch-change button import and the render-list button import below are called from
    /// fnSetBatchChangeTexturesBtnStatusToiOS and fn_SetRenderListButtonStatusToiOS. Both of those
    /// senders are native only.
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _SetBatchChangeTexturesBtnStatus(string jsonvalue);

    [DllImport("__Internal")]
    private static extern void _SetRenderListButtonStatus(string jsonvalue);

    /// <summary>
    /// Native end of fnGetShopsDataFromU3DtoIOS, which neither logs nor sends anything on PC.
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _GetShopsDataFromU3D(string strMessage);

    /// <summary>
    /// The three GuiZaoNi click imports (ShangPin, CaiZhi, SuCai) and _returnGuiZaoNiWH are
    /// native-only targets of their fnUserChickEventGuiZaoNi*3DtoIOS and fnReturnGuiZaoNiWH3DtoIOS
    /// senders.
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _ClickGuiZaoNiShangPin(string jsonvalue);
    [DllImport("__Internal")]
    private static extern void _ClickGuiZaoNiCaiZhi(string jsonvalue);

    [DllImport("__Internal")]
    private static extern void _ClickGuiZaoNiSuCai(string jsonvalue);

    [DllImport("__Internal")]
    private static extern void _returnGuiZaoNiWH(string jsonvalue);

    /// <summary>
    /// Native end of fnEditSculptureClickToiOS, which has no PC counterpart.
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _EditSculptureClickToiOS(string jsonvalue);
    /// <summary>
    /// Native end of fnUserChickWindowEvent3DtoIOS. PC gets _UserWindowAndDoorChickMessage3D.
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _WindowAndDoorChickMessage3D(string strMessage);

    /// <summary>
    /// 客槽端关闭UI
    /// </summary>
    /// <param name="typename"></param>
    [DllImport("__Internal")]
    private static extern void _TwoClickCloseToIOSUI(string typename);

    /// <summary>
    /// Native end of fnReturnCurrentHouseIsHaveWall. That sender logs the JSON before branching.
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _ReturnCurrentHouseIsHaveWall(string typename);

    //menssage json ={"Type":"","Message":"" }
    [DllImport("__Internal", EntryPoint = "_HouseSaveToDataBase")]
    private static extern void _HouseSaveToDataBase(string strMessage);

    /// <summary>
    /// The facsimile imports here carry completion notices for the floor-plan tracing flow.
    /// _LoadFacsimileImageEnd takes no argument; the others carry a JSON string from their senders.
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _DrawFacsimileComplete(string jsonvalue);
    [DllImport("__Internal")]
    private static extern void _DrawSingleWallEnd(string jsonvalue);
    [DllImport("__Internal")]
    private static extern void _LoadFacsimileImageEnd();
    [DllImport("__Internal")]
    private static extern void _FacsimileRealScaleEnd(string jsonvalue);
    /// <summary>
    /// The two map-switch imports take no argument. fnUserClickMapGoto3D and fnUserClickMapGoto2D
    /// call them, or pass an empty string on the non-native route.
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _ClickMapGoto3D();
    [DllImport("__Internal")]
    private static extern void _ClickMapGoto2D();
    /// <summary>
    /// Native end of fnListeningLogMessage, which has no PC target.
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _ListeningLogMessage(string jsonvalue);
    /// <summary>
    /// Native end of fnUserDrawRectRoomEndToIOS.
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _UserDrawRectRoomEnd(string jsonvalue);
    /// <summary>
    /// Receives the change code "0", "1" or "2" computed by fnModifyRecordMessage.
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _ModifyRecordMessageIOS(string strMessage);
    /// <summary>
    /// Native end of fnOpenEffectPictureLibraryToIos. The inventory and buy-products imports after
    /// it are reached from fnPrintInventoryDataToIos and fnBuyProductsDataToiOS, which send nothing
    /// on PC.
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _OpenEffectPictureLibrary(string jsonvalue);
    [DllImport("__Internal")]
    private static extern void _PrintInventoryData(string jsonvalue);
    [DllImport("__Internal")]
    private static extern void _BuyProductsData(string jsonvalue);
    /// <summary>
    /// Parameterless notices. _AlertNewRoomInOtherRoom and _HouseLoadingComplete are called from
    /// senders with empty PC branches.
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _AlertNewRoomInOtherRoom();
    [DllImport("__Internal")]
    private static extern void _HouseLoadingComplete();

    /// <summary>
    /// Reached from fnUserDrawPointAddedNewRoom only when neither the PC branch nor the Unity
    /// mobile UI branch applies.
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _UserDrawPointAddedNewRoom();

    /// <summary>
    /// Native end of fnUserHouseNullToIOS, which sends nothing on PC.
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _UserHouseNull();

    /// <summary>
    /// Native end of fnClearDataEmd. The panorama-display import after it is reached from
    /// fnPanoImgDisplayEnd.
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _ClearCurrentProgramDataEnd();
    [DllImport("__Internal")]
    private static extern void _PanoImgDisplayEnd();
    /// <summary>
    /// Native end of fnUserChickTiJiaoXianAndDingXian3DtoIOS.
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _HouseChickTiJiaoXianAndDingXian(string jsonvalue);
    /// <summary>
    /// Receives "0" when ShareMethods.isShowFamilyNew() is true and "1" when it is false, by way of
    /// fnIsShowNewFamily and fnIsShowFamilyNewBtn3DtoIOS.
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _IsShowFamilyNewBtn(string isShow);
    /// <summary>
    /// Receives the text "true" or "false" built by fnDragProDontAddToiOS from its bool argument.
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _DragProDontAddLocal(string jsonvalue);
    [DllImport("__Internal")]
    private static extern void _fnDragProDataError();
    /// <summary>
    /// Carries the alert text from fnAlertMessageToiOS unchanged.
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _AlertMessageToiOS(string jsonvalue);
    /// <summary>
    /// Reached from fnAlertCaptureEffectPictureEnd only when DrawRoomScript.isUnityMobileUI is
    /// false.
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _CaptureEffectPictureEnd();
    [DllImport("__Internal")]
    private static extern void _CreateCloudRenderResultEnd(string jsonvalue);
    [DllImport("__Internal")]
    private static extern void _CreateEffectPictureEndAddDB(string jsonvalue);

    /// <summary>
    /// The three "Dont" imports are parameterless. Their senders skip PC and pass an empty string
    /// on the non-native route.
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _FristLeftDragProDontToiOS();
    [DllImport("__Internal")]
    private static extern void _FristCreateRoomDontToiOS();
    [DllImport("__Internal")]
    private static extern void _LeftDragPro3DDontToIOS();

    /// <summary>
    /// Receives the room JSON that fnInformCurrentHaveSomeRoom asks CSencesController for before
    /// branching.
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _InformCurrentHaveSomeRoom(string jsonvalue);

    /// <summary>
    /// Both rendering imports receive the JSON from CSencesController.fnRenderingAllArticle. They
    /// are called by fnRenderingAllArticle and fnRenderingAllArticleTotalPrice respectively.
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _RenderingAllArticle(string jsonvalue);

    [DllImport("__Internal")]
    private static extern void _RenderingAllArticleTotalPrice(string jsonvalue);


    /// <summary>
    /// Parameterless requests sent by fnGetMemoryToIOS and fnGetTextureQuality. fnGetMemoryFromIOS
    /// is the inbound method that parses a memory figure into ShareMethods.useMemoryInPadValue.
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _GetMemoryFromPad();
    [DllImport("__Internal")]
    private static extern void _GetTextureQualityFromPad();

    /// <summary>
    /// Native end of fnSetLoading. PC gets _UserSetLoadingView with the same value.
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _SetLoadingView(string jsonvalue);

    /// <summary>
    /// The ceramic-tile and border-line imports from here on are reached from the fn*BoDaXian* and
    /// fnCiZhuanViewMessageToiOS senders. _CreateBoDaXianMessageToiOS is the only one of them
    /// without a payload.
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _CreateBoDaXianMessageToiOS();

    [DllImport("__Internal")]
    private static extern void _CiZhuanViewMessageToiOS(string jsonvalue);

    [DllImport("__Internal")]
    private static extern void _BoDaXianMessageToiOS(string jsonvalue);

    [DllImport("__Internal")]
    private static extern void _HandBoDaXianComplete(string json);

    /// <summary>
    /// Native end of fnUserClickEventPinHua3DtoIOS.
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _DoubleClickPinHua(string value);

    /// <summary>
    /// The around-data and group-data imports are reached from fnCurrentAroundDataToiOS and
    /// fnCurrentGroupDataToiOS. Both of those senders also have UnityToPC targets.
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _CurrentAroundData(string value);

    [DllImport("__Internal")]
    private static extern void _CurrentGroupData(string value);

    /// <summary>
    /// Parameterless alert notice from fnSplitGroupAlertToiOS.
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _SplitGroupAlert();

    [DllImport("__Internal")]
    private static extern void _FurnitureAlignAlert();

    /// <summary>
    /// Native end of fnSetDrawWallHelpMessageToiOS, which has no PC target.
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _SetDrawWallHelpMessage(string jsonvalue);

    /// <summary>
    /// Receives "1" to show and "0" to hide, encoded by fnSetZuHeBtnShowOrHiddenToiOS.
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _SetZuHeBtnShowOrHidden(string jsonvalue);

    /// <summary>
    /// Receives "1" or "0" from fnSetCloudRenderBtnStatusToiOS, matching its bool argument.
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _SetCloudRenderBtnStatus(string jsonvalue);

    /// <summary>
    /// Native end of fnReturnPanoramas, which sends nothing on PC.
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _ReturnPanoramas(string jsonvalue);

    /// <summary>
    /// Parameterless. Reached from fnDeleteLoadingBoxMessageToIOS.
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _DeleteLoadingBoxMessage();

    /// <summary>
    /// The ceiling-partition imports here are reached from the fn*CeilingPartition*ToiOS and
    /// fnCloseCeilingDrawViewToiOS senders. Only _DoubleCeilingPartitionModify and
    /// _ExitCeilingDrawFeedbackInformation take a payload.
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _DoubleCeilingPartition();

    [DllImport("__Internal")]
    private static extern void _DoubleCeilingPartitionModify(string jsonvalue);

    [DllImport("__Internal")]
    private static extern void _DrawCeilingPartitionEnd();

    [DllImport("__Internal")]
    private static extern void _ExitCeilingDrawFeedbackInformation(string jsonvalue);

    [DllImport("__Internal")]
    private static extern void _CloseCeilingDrawView();

    /// <summary>
    /// Native end of fnCheckQuickCopyIsInRoomToIOS. The two showroom-load imports after it belong
    /// to the quick-copy flow and are native only.
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _CheckQuickCopyIsInRoom(string jsonvalue);

    [DllImport("__Internal")]
    private static extern void _QuickCopyShowroomLoadComplete();

    [DllImport("__Internal")]
    private static extern void _QuickCopyShowroomLoadAllComplete(string jsonvalue);

    /// <summary>
    /// Native end of fnEnterHomeEndToiOS.
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _EnterHomeEnd();

    /// <summary>
    /// The light and sun click imports are called by fnClickLightToiOS and fnClickSunToiOS, which
    /// also have PC targets. _CloseSetLightEnd is parameterless and native only.
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _ClickLight(string jsonvalue);

    [DllImport("__Internal")]
    private static extern void _ClickSun(string jsonvalue);

    [DllImport("__Internal")]
    private static extern void _CloseSetLightEnd();

    /// <summary>
    /// Receives the layout GUID text from fnCurrentHouseLayoutGUIDToIOS.
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _CurrentHouseLayoutGUID(string jsonvalue);
    /// <summary>
    /// Native end of fnSendiOSCreateSmallImgByLocalPath, which has no PC target.
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _CreateSmallByLocalPath(string jsonvalue);

    /// <summary>
    /// Parameterless completion notices from fnfinishScaleRoomToIOS and fnfinishLoad3DToIOS.
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _finishScaleRoom();

    [DllImport("__Internal")]
    private static extern void _finishLoad3D();

    /// <summary>
    /// Native end of fnChangeFloorMarkOrWallMarkSizetoIOS.
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _ChangeFloorOrWallMark(string jsonvalue);

    /// <summary>
    /// Native end of fnUndoOrRedoDisplayStatustoIOS. PC gets _UserUndoRedoDisplayStatus.
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _UndoRedoDisplayStatus(string jsonvalue);

    /// <summary>
    /// Parameterless. Reached from fnShowEnterDecoAlertToIOS.
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _ShowEnterDecoAlert();

    /// <summary>
    /// Native end of fnEnterDecoSaveProgramDatatoIOS, whose PC branch is empty.
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _EnterDecoSaveProgramData(string jsonvalue);

    /// <summary>
    /// Native end of fnReturnSaveAsNewHousetoIOS.
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _returnSaveAsNewHouse(string jsonvalue);

    /// <summary>
    /// Receives the JSON from fnTapMarginLinetoIOS. The inbound fnChangeMarginNum carries the
    /// opposite direction.
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _ChangeMarginNum(string jsonvalue);

    /// <summary>
    /// The guide imports are reached from fnHelpTypetoIOS (precise drawing) and fnFreeDrawHelpType
    /// (free drawing). The two door-point imports after them take no argument.
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _returnJingZhunGuide(string jsonvalue);

    [DllImport("__Internal")]
    private static extern void _returnFreeDrawGuide(string jsonvalue);
    
    [DllImport("__Internal")]
    private static extern void _returnJingZhunDrawSecondDoorPoint();

    [DllImport("__Internal")]
    private static extern void _returnJingZhunDrawSecondDoor();

    /// <summary>
    /// Receives "true" or "false" from fnDragMarkDontAddToiOS.
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _DragMarkDontAddLocal(string jsonvalue);

    /// <summary>
    /// The download-count and single-room-cancel imports are reached from senders that neither log
    /// nor send anything on PC.
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _returnDownloadNum2D(string jsonvalue);
    [DllImport("__Internal")]
    private static extern void _returnDownloadNum3D(string jsonvalue);
    [DllImport("__Internal")]
    private static extern void _returnCancleSingleRoom(string jsonvalue);
    /// <summary>
    /// Parameterless. Reached from fnQuickCopyCancleCompleteToIos.
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _QuickCopyCancleComplete();
    /// <summary>
    /// Carries the text value passed to fnIsApplyNoopsuchePut3DtoIOS.
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _returnIsApplyNoopsuchePut(string num);
    /// <summary>
    /// Native end of _returnRoomStyleAndTypeID3DTOIOS.
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _returnRoomStyleAndTypeID(string jsonvalue);
    [DllImport("__Internal")]
    private static extern void _IsApplyNoopsuchePut(string num);
    /// <summary>
    /// Native end of fnShowNoopsuchePutUnAddProductID3DtoIOS, which has no PC target.
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _ShowNoopsuchePutUnAddProductID(string num);

    /// <summary>
    /// The CAD export, wall-setting and locate-alert imports are reached from the three
    /// underscore-prefixed *3DToIOS senders. Each of those logs its JSON first and skips PC.
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _returnExportCadHouseData(string json);

    [DllImport("__Internal")]
    private static extern void _curIsSettingRoomAllWalls(string json);

    [DllImport("__Internal")]
    private static extern void _ShowDeleteZhuangXiuDingWeiAlertView(string json);

    /// <summary>
    /// Native end of _returnUnuserdProducts3DTOIOS, which does not log.
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _returnUnuserdProducts(string jsonvalue);

    /// <summary>
    /// Native end of DesignHouseLayoutInfoToPlantform. The location import after it is reached from
    /// StartLocation.
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _DesignHouseLayoutInfo(string jsonvalue);
    [DllImport("__Internal")]
    private static extern void _SetLocationState(string jsonvalue);

    /// <summary>
    /// Unlike the other imports, this one returns a string from the host rather than void.
    /// </summary>
    [DllImport("__Internal")]
    private static extern string _returnMemberInfo();

    /// <summary>
    /// Parameterless. Reached from fnBackToIosView. The load-progress import after it carries the
    /// value from fnShowProgress.
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _backToIosView();

    [DllImport("__Internal")]
    private static extern void _showLoadProgress(string jsonvalue);

    /// <summary>
    /// 编辑器新材质替换完成通知（进入编辑空间）
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _MiniModelChangeMaterialComplete();

    /// <summary>
    /// Reached from fnMeasureMentData only on devices other than iPad. On iPad the measurement is
    /// shown in Unity's own panel instead.
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _SetMeasureDistance(string jsonValue);
    /// <summary>
    /// 外墙评测距离显示回调
    /// </summary>
    /// <param name="jsonValue"></param>
    [DllImport("__Internal")]
    private static extern void _SetWallSize(string jsonValue);
    /// <summary>
    /// 通知客户端往内部移动动线
    /// </summary>
    /// <param name="jsonValue"></param>
    [DllImport("__Internal")]
    private static extern void _SetMargineLineDistance(string jsonValue);

    /// <summary>
    /// 通知客户端往内部移动动线
    /// </summary>
    /// <param name="jsonValue"></param>
    [DllImport("__Internal")]
    private static extern void _SetFurniturAndWallDistance(string jsonValue);

    // Use this for initialization
    void Awake()
    {
        // Whichever instance awakens last owns the static reference. Nothing here clears it when
        // the object is destroyed.
        userInterface = this;
    }

    /// <summary>
    /// 加载funiture场景
    /// </summary>
    public void fnLoadLevel0()
    {
        // Index 0 is loaded in the default single mode, which unloads the current scenes. This
        // component goes with them unless it is kept across loads elsewhere.
        SceneManager.LoadScene(0); // 加载funiture
    }

    /// <summary>
    /// 客户端统一返回信息类
    /// 包含关闭UI，新建，撤销，返回2d，自动矫正等功能
    /// </summary>
    /// <param name="str">客户端传过来的枚举解析为类型</param>
    public void fnCommonFromIOS(string str)
    {
        // Logged before parsing, so rejected strings still appear in the diagnosis log.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnCommonFromIOS start str = " + str);
        // Only a placeholder. On a parse failure the method returns before the switch, so this
        // default is never acted on.
        CUserInterface.enumInterface type = CUserInterface.enumInterface.NewProgect;
        try
        {
            // Enum.Parse is case-sensitive here and also accepts numeric text: "3" becomes
            // DrawRoom, while "99" parses to an undefined value that matches no case. A null
            // string throws ArgumentNullException, and an empty or unknown name throws
            // ArgumentException; both are caught below.
            type = (CUserInterface.enumInterface)Enum.Parse(typeof(CUserInterface.enumInterface), str);
        }
        catch (Exception e)
        {
            // print writes to the Unity console, not the diagnosis log. The early return also
            // skips the end log line, so a rejected command shows only the start entry.
            print("U3D ErrorMessage from fnCommonFromIOS(): " + e.Message);
            return;
        }

        // Ten of the fourteen members have cases. The rest, and undefined numeric values, fall
        // through without effect but still reach the end log.
        switch (type)
        {
            case CUserInterface.enumInterface.DrawHouse://开始画墙
                CSencesController.Instance.fnStartDrawHouse();
                break;
            case CUserInterface.enumInterface.EedDrawHouse://结束画墙
                CSencesController.Instance.fnEndDrawHouse();
                break;
            case CUserInterface.enumInterface.DrawRoom://开始画房间
                CSencesController.Instance.fnStartDrawRoom();
                break;
            case CUserInterface.enumInterface.EndDrawRoom://结束画房间
                CSencesController.Instance.fnEndDrawRoom();
                break;
            case CUserInterface.enumInterface.Return_3D://点击返回3D
                CSencesController.Instance.fnReturn3Dto2D();
                break;
            // HideRulers, WallsMidline and WallsWithin select dimension-display modes, each as its
            // own command. The host therefore sends one message per mode change rather than a
            // combined state.
            case CUserInterface.enumInterface.HideRulers:
                CSencesController.Instance.fnHideRulers();
                break;
            case CUserInterface.enumInterface.WallsMidline:
                CSencesController.Instance.fnWallsMidline();
                break;
            case CUserInterface.enumInterface.WallsWithin:
                CSencesController.Instance.fnWallsWithin();
                break;
            case CUserInterface.enumInterface.ShowFurnitureSize:
                CSencesController.Instance.fnShowFurnitureSize();
                break;
            case CUserInterface.enumInterface.HideFurnitureSize:
                CSencesController.Instance.fnHideFurnitureSize();
                break;
        }
        // Written after any successful parse, including members that matched no case.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnCommonFromIOS end");
    }

    /// <summary>
    /// 客槽端返回3D方法
    /// </summary>
    public void fnGo3D()
    {
        // No payload: the host only signals the switch, and fnGo3DToU3D receives no argument from
        // here.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnGo3D");
        CSencesController.Instance.fnGo3DToU3D();
    }

    /// <summary>
    /// 客户端传过来的内存信息
    /// </summary>
    /// <param name="value"></param>
    public void fnGetMemoryFromIOS(string value)
    {
        // The raw text is logged before any validation, so malformed values are still recorded.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnGetMemoryFromIOS value = " + value);

        // The value is accepted only when it is non-null and not the literal text "null". Other
        // text then has to parse as a float.
        if (value != null && value.GetType().FullName == "System.String" && value != "null")
        {
            float result = 0;
            // float.TryParse uses the current culture. "1536" stores 1536f, while "abc" fails and
            // leaves useMemoryInPadValue at its previous value, with no error reported.
            if (float.TryParse(value, out result))
            {
                ShareMethods.useMemoryInPadValue = result;
            }
        }
    }

    /// <summary>
    /// 退出全屏
    /// </summary>
    public void fnFullScreenBack()
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnFullScreenBack");
        // No argument is read. Leaving full screen is handled entirely by fnBackOnFullScreen on
        // the controller.
        CSencesController.Instance.fnBackOnFullScreen();
    }

    /// <summary>
    /// unity加载数据，
    /// </summary>
    /// <param name="strPath"></param>
    public void fnSetDataBase(string strPath)
    {
        // The path is logged and handed over exactly as received. No existence or format check
        // happens here.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnSetDataBase =" + strPath);
        CSencesController.Instance.fnStartInitDataBase(strPath);
    }

    /// <summary>
    /// 进入方案
    /// </summary>
    /// <param name="strProgectName"></param>
    public void fnLoadProgectList(string strProgectName)
    {
        // The flag is set before the structured log call and before EnterSolutionDetails, so both
        // run with it already set.
        ShareMethods.shareMethods.isU3DBeginWriteLog = true;
        string fileName = string.Empty;
        string funcName = string.Empty;
        // StackTrace(1, true) skips this method's own frame, so frame 0 is the method that called
        // fnLoadProgectList. File information is requested; when no symbols are available,
        // GetFileName returns null and fileName stays empty.
        StackTrace callstack = new StackTrace(1, true);
        if (callstack != null)
        {
            // GetFrame returns null when no frame exists at that index. The nested null checks
            // leave both names empty instead of throwing.
            StackFrame callerFramce = callstack.GetFrame(0);
            if (callerFramce != null)
            {
                if (callerFramce.GetFileName() != null)
                {
                    fileName = (callerFramce.GetFileName()).ToString();
                }
                if (callerFramce.GetMethod() != null)
                {
                    funcName = (callerFramce.GetMethod()).ToString();
                }
            }
        }
        // Passes the caller's file and method, the OS name, the current time, the plan name and
        // the name of the controller method about to run, with empty placeholders and true for the
        // remaining arguments. It is written before entering the plan so it is recorded even if
        // that step fails.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage(fileName, funcName, ShareMethods.GetCurOSName(), System.DateTime.Now, strProgectName, string.Empty, "CSencesController.Instance.EnterSolutionDetails", "u3d", string.Empty, string.Empty, true, string.Empty, string.Empty,System.DateTime.Now);

        // The plan name travels unparsed. An empty or null name reaches EnterSolutionDetails as
        // is.
        CSencesController.Instance.EnterSolutionDetails(strProgectName);
    }

    /// <summary>
    /// 退出诊断日志
    /// </summary>
    public void fnCloseDiagnosisLog()
    {
        // Only clears the flag. Nothing in this class sets isOpenDiagnosisLog back to true.
        ShareMethods.shareMethods.isOpenDiagnosisLog = false;
    }

    /// <summary>
    /// 另存新方案并点击3D
    /// </summary>
    public void fnSaveAsNewHouse()
    {
        // Takes no payload and does not log. The save-as-new result is sent back through
        // fnReturnSaveAsNewHousetoIOS.
        CSencesController.Instance.fnSaveAsNewHouseToU3D();
    }

    /// <summary>
    /// 删除遮罩
    /// </summary>
    /// <param name="strProgectName"></param>
    public void DeleteLoadingBoxTo(string strProgectName)
    {
        // The argument is only logged; DeleteLoadingBoxToU3d receives nothing from it.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DeleteLoadingBoxTo = " + strProgectName);
        CSencesController.Instance.DeleteLoadingBoxToU3d();
    }

    /// <summary>
    /// 当前企业是否能发布工程
    /// </summary>
    public void fnIsShowNewFamily()
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnIsShowNewFamily");


        // The boolean is turned into text with an inverted mapping: true becomes "0" and false
        // becomes "1". It is then sent through fnIsShowFamilyNewBtn3DtoIOS, which does nothing on
        // PC.
        bool isShow = ShareMethods.isShowFamilyNew();

        string strMessage = string.Empty;
        if (isShow)
        {
            strMessage = "0";
        }
        else
        {
            strMessage = "1";
        }

        CUserInterface.fnIsShowFamilyNewBtn3DtoIOS(strMessage);
    }
    /// <summary>
    /// 2dios旋转产品
    /// </summary>
    /// <param name="isRotate"></param>
    public void fnIsRotateProductIn2D(string isRotate)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnIsRotateProductIn2D isRotate=" + isRotate);
        // Only the exact text "0" enables rotation; "1", null or anything else disables it. The
        // shared flag is written before the controller call, so fnStartOrEndRotateProductIn2D
        // already sees the new state.
        if (isRotate == "0")
        {
            ShareMethods.isRotateProductIn2D = true;
            CSencesController.Instance.fnStartOrEndRotateProductIn2D(true);
        }
        else
        {
            ShareMethods.isRotateProductIn2D = false;
            CSencesController.Instance.fnStartOrEndRotateProductIn2D(false);
        }
    }

    /// <summary>
    /// 拖拽产品开始
    /// </summary>
    /// <param name="strMessage"></param>
    public void fnDragProduce2DStart(string strMessage)
    {
        // The 2D drag methods form a set: start, moving and end forward to fnUserDragEvent2D,
        // fnUserMovingEvent2D and fnUserReleaseEvent2D respectively, each with the raw host
        // string.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnDragProduce2DStart strMessage=" + strMessage);
        CSencesController.Instance.fnUserDragEvent2D(strMessage);
    }

    /// <summary>
    /// 保存方案数据, 获取当前方案的所有数据返回到客户端
    /// </summary>
    public void fnSaveProgramDataSuccess()
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnSaveProgramDataSuccess");
        // No payload. The controller gathers the plan data itself, and the result leaves through
        // its own outbound calls.
        CSencesController.Instance.fnSaveProgramDataSuccessTo2D();
    }

    /// <summary>
    /// 修改3D方案的编辑背景图片
    /// </summary>
    /// <param name="strMessage"></param>
    public void fnChangeMainPhotoToU3D(string strMessage)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnChangeMainPhotoToU3D strMessage=" + strMessage);
        // The photo description is passed through unparsed, so a malformed value surfaces inside
        // fnChangeMainPhoto, not here.
        CSencesController.Instance.fnChangeMainPhoto(strMessage);
    }

    /// <summary>
    /// 2dios双击产品还原
    /// </summary>
    /// <param name="strMessage"></param>
    public void fnSelectDoubleClickFurGUIDToU3D(string strMessage)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnSelectDoubleClickFurGUIDToU3D strMessage=" + strMessage);
        // The GUID string is forwarded unchanged; no format check happens here.
        CSencesController.Instance.fnSelectDoubleClickFurGUID(strMessage);
    }

    /// <summary>
    /// 拖拽产品移动中
    /// </summary>
    /// <param name="strMessage"></param>
    public void fnMoveingProduce2D(string strMessage)
    {
        // Logged on every move message, so a long drag adds one diagnosis entry per update.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnMoveingProduce2D strMessage=" + strMessage);
        CSencesController.Instance.fnUserMovingEvent2D(strMessage);
    }

    /// <summary>
    /// 拖拽产品移动结束
    /// </summary>
    /// <param name="strMessage"></param>
    public void fnDragProduce2DEnd(string strMessage)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnDragProduce2DEnd strMessage=" + strMessage);
        // Closes the 2D drag set. The release JSON goes to fnUserReleaseEvent2D unchanged.
        CSencesController.Instance.fnUserReleaseEvent2D(strMessage);
    }

    /// <summary>
    /// 在3d摆放一个产品
    /// </summary>
    /// <param name="strMessage"></param>
    public void fnDragProduce3DStart(string strMessage)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnDragProduce3DStart strMessage=" + strMessage);
        // The 3D drag methods mirror the 2D ones: start, moving and end go to fnUserDragEvent3D,
        // fnUserMovingEvent3D and fnUserReleaseEvent3D.
        CSencesController.Instance.fnUserDragEvent3D(strMessage);
    }

    /// <summary>
    /// 删除场景中的单品
    /// </summary>
    /// <param name="strMessage"></param>
    public void fnDeleteSolutionTexture(string strMessage)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnDeleteSolutionTexture strMessage=" + strMessage);
        // Deletion is keyed by whatever the host string contains. This method neither parses it
        // nor checks it for null.
        CSencesController.Instance.fnDeleteSolutionTexture3D(strMessage);
    }

    /// <summary>
    /// 3D屏幕移动产品
    /// </summary>
    /// <param name="strMessage"></param>
    public void fnMoveingProduce3D(string strMessage)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnMoveingProduce3D strMessage=" + strMessage);
        // Like the 2D moving handler, this logs once per update message.
        CSencesController.Instance.fnUserMovingEvent3D(strMessage);
    }

    /// <summary>
    /// 3D屏幕移动产品结束
    /// </summary>
    /// <param name="strMessage"></param>
    public void fnDragProduce3DEnd(string strMessage)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnDragProduce3DEnd strMessage=" + strMessage);
        // Ends the 3D drag set by forwarding the release JSON.
        CSencesController.Instance.fnUserReleaseEvent3D(strMessage);
    }

    /// <summary>
    /// 客槽端发送自定义模型修改信息
    /// </summary>
    /// <param name="strMessage"></param>
    public void fnsendOnFingerCustomMove(string strMessage)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnsendOnFingerCustomMove strMessage=" + strMessage);
        // The custom-object methods here map move, create, click and delete onto the matching
        // fnsend*3D controller calls.
        CSencesController.Instance.fnsendOnFingerCustomMove3D(strMessage);
    }

    /// <summary>
    /// Create request for a custom object; the JSON is forwarded as received.
    /// </summary>
    public void fnsendCreateCustomObject(string strMessage)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnsendCreateCustomObject strMessage=" + strMessage);
        CSencesController.Instance.fnsendCreateCustomObject3D(strMessage);
    }

    /// <summary>
    /// The method name's spelling differs from the controller's fnsendClickCustomObject3D, but the
    /// two are paired here.
    /// </summary>
    public void fnsendCilckCustomObject(string strMessage)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnsendCilckCustomObject strMessage=" + strMessage);
        CSencesController.Instance.fnsendClickCustomObject3D(strMessage);
    }

    /// <summary>
    /// strMessage is only logged; fnsendDeleteCustomObject3D is called without it.
    /// </summary>
    public void fnsendDeleteCustomObject(string strMessage)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnsendDeleteCustomObject strMessage=" + strMessage);
        CSencesController.Instance.fnsendDeleteCustomObject3D();
    }


    /// <summary>
    /// The _True and _False methods here, and the 2D pair below, express a host flag as two
    /// separate controller calls rather than one parsed argument.
    /// </summary>
    public void fnCancelDragEnabled_True()
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnCancelDragEnabled_True ");
        CSencesController.Instance.fnCancelDragEnabled_True3D();
    }
    public void fnCancelDragEnabled_False()
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnCancelDragEnabled_False ");
        CSencesController.Instance.fnCancelDragEnabled_False3D();
    }

    /// <summary>
    /// The 2D counterparts of the pair above. They call the controller's True2D and False2D
    /// methods.
    /// </summary>
    public void fnCancelDragEnabled2D_True()
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnCancelDragEnabled2D_True ");
        CSencesController.Instance.fnCancelDragEnabled_True2D();
    }
    public void fnCancelDragEnabled2D_False()
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnCancelDragEnabled2D_False ");
        CSencesController.Instance.fnCancelDragEnabled_False2D();
    }

    /// <summary>
    /// The request ID is set through the controller. fnClearHouseOwnerRequestID below clears it
    /// directly on DrawRoomScript instead.
    /// </summary>
    public void fnSetHouseOwnerRequestID(string jsonvalue)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnSetHouseOwnerRequestID json = " + jsonvalue);
        CSencesController.Instance.fnSetHouseOwnerRequestIDToU3D(jsonvalue);
    }

    public void fnClearHouseOwnerRequestID()
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnClearHouseOwnerRequestID ");
        // Writing DrawRoomScript.drawRoomScript directly means that singleton must exist. The
        // value becomes an empty string, not null.
        DrawRoomScript.drawRoomScript.HouseOwnerRequestID = string.Empty;
    }

    /// <summary>
    /// 点击方案列表子控件（3D图片排列）离开场景
    /// </summary>
    public void fnClickHomepageLeave3D()
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnClickHomepageLeave3D ");

        // Ignored while DrawRoomScript reports beginLoad or loadScene, so a tap during loading is
        // dropped, not queued. The log line above is still written.
        if (DrawRoomScript.drawRoomScript.beginLoad || DrawRoomScript.drawRoomScript.loadScene)
            return;
        CSencesController.Instance.fnClickHomePageLevel();
    }

    /// <summary>
    /// 修改墙体写入数据库
    /// </summary>
    /// <param name="strJSON"></param>
    public void fnModifyDrawWallEdit(string strJSON)
    {
        // Same caller-capture pattern as fnLoadProgectList: after skipping this frame, frame 0 is
        // the caller, and both names stay empty when unavailable.
        string fileName = string.Empty;
        string funcName = string.Empty;
        StackTrace callstack = new StackTrace(1, true);
        if (callstack != null)
        {
            StackFrame callerFramce = callstack.GetFrame(0);
            if (callerFramce != null)
            {
                if (callerFramce.GetFileName() != null)
                {
                    fileName = (callerFramce.GetFileName()).ToString();
                }
                if (callerFramce.GetMethod() != null)
                {
                    funcName = (callerFramce.GetMethod()).ToString();
                }
            }
        }

        // Records the wall JSON and the target method name before the call, so the input is logged
        // even if fnDrawSingleWallDataTo2D throws.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage(fileName, funcName, ShareMethods.GetCurOSName(), System.DateTime.Now, strJSON, string.Empty, "CSencesController.Instance.fnDrawSingleWallDataTo2D", "u3d", string.Empty, string.Empty, true, string.Empty, string.Empty,System.DateTime.Now);

        CSencesController.Instance.fnDrawSingleWallDataTo2D(strJSON);
    }

    /// <summary>
    /// The quick-copy showroom methods forward drag updates, drag end, load and change-complete to
    /// their ...ToU3D counterparts, passing the host JSON unchanged where one is given.
    /// </summary>
    public void fnQuickCopyShowroomDragUpDate(string jsonvalue)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnQuickCopyShowroomDragUpDate jsonvalue=" + jsonvalue);
        CSencesController.Instance.fnQuickCopyShowroomDragUpDateToU3D(jsonvalue);
    }

    public void fnQuickCopyShowroomDragEnd(string jsonvalue)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnQuickCopyShowroomDragEnd jsonvalue=" + jsonvalue);
        CSencesController.Instance.fnQuickCopyShowroomDragEndToU3D(jsonvalue);
    }

    public void fnLoadQuickCopy(string jsonvalue)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnLoadQuickCopy jsonvalue=" + jsonvalue);
        CSencesController.Instance.fnLoadQuickCopyToU3D(jsonvalue);
    }

    public void fnQuickCopyShowroomChangeComplete()
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnQuickCopyShowroomChangeComplete");
        CSencesController.Instance.fnQuickCopyShowroomChangeCompleteToU3D();
    }

    /// <summary>
    /// Forwards one combination's JSON. The related group alerts go out through
    /// fnSplitGroupAlertToiOS and fnCurrentGroupDataToiOS.
    /// </summary>
    public void fnSendSingleZuHe(string jsonvalue)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnSendSingleZuHe jsonvalue=" + jsonvalue);
        CSencesController.Instance.fnSendSingleZuHeToU3D(jsonvalue);
    }

    /// <summary>
    /// 改变2D下所有吊线的高度
    /// </summary>
    /// <param name="jsonstr"></param>
    public void fnChangeTiJiaoXianAndDingXian(string jsonstr)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnChangeTiJiaoXianAndDingXian jsonstr = " + jsonstr);
        // An exact, case-sensitive sentinel: only "Delete" removes the lines. Every other string,
        // including null, is treated as height data.
        if (jsonstr == "Delete")
        {
            CSencesController.Instance.fnDeleteTiJiaoXianAndDingXian();
        }
        else
        {
            CSencesController.Instance.fnChangeTiJiaoXianAndDingXianHeight(jsonstr);
        }
    }

    /// <summary>
    /// 撤销操作
    /// </summary>
    public void fnUndoOrRedoOperation_Undo()
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnUndoOrRedoOperation_Undo");
        // Undo and redo share fnUndoOrRedoOperation and differ only in the UndoOrRedoStatus value.
        // The 3D pair further down uses fnUndoOrRedoOperation3D the same way.
        CSencesController.Instance.fnUndoOrRedoOperation(UndoOrRedoStatus.UndoStatus);
    }

    /// <summary>
    /// 回退操作
    /// </summary>
    public void fnUndoOrRedoOperation_Redo()
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnUndoOrRedoOperation_Redo");
        CSencesController.Instance.fnUndoOrRedoOperation(UndoOrRedoStatus.RedoStatus);
    }

    /// <summary>
    /// 画完一个房间，没有画墙的时候  修改3d对应画房间点
    /// </summary>
    /// <param name="jsonstr"></param>
    public void fnUserDrawRectRoomEndComfirm(string jsonstr)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnUserDrawRectRoomEndComfirm  json =" + jsonstr);
        // The rectangle-room confirmation JSON is forwarded as is. The matching outbound notice is
        // fnUserDrawRectRoomEndToIOS.
        CSencesController.Instance.fnUserDrawRectRoom_End(jsonstr);
    }

    /// <summary>
    /// 修改2d产品方向角度
    /// </summary>
    /// <param name="strMessage"></param>
    public void fnModifyProduce2D(string strMessage)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnModifyProduce2D  strMessage =" + strMessage);
        // The direction and angle edits are passed as the raw host string to
        // fnUserModifyProduce2D.
        CSencesController.Instance.fnUserModifyProduce2D(strMessage);
    }
    /// <summary>
    /// Has the same target as fnModify2DWall further down; the two names differ only in letter
    /// case.
    /// </summary>
    public void fnModify2dWall(string strMessage)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnModify2dWall  strMessage =" + strMessage);
        CSencesController.Instance.fnUserModify2dWall(strMessage);
    }

    /// <summary>
    /// 修改2d洞口尺寸
    /// </summary>
    /// <param name="strMessage"></param>
    public void fnModifyDoorAndWindow2D(string strMessage)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnModifyDoorAndWindow2D  strMessage =" + strMessage);
        // The 2D opening-size edit is forwarded without parsing.
        CSencesController.Instance.fnUserModifyDoorAndWindow2D(strMessage);
    }

    /// <summary>
    /// 修改3d产品大小角度
    /// </summary>
    /// <param name="strMessage"></param>
    public void fnModifyProduce3D(string strMessage)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnModifyProduce3D  strMessage =" + strMessage);
        // The 3D counterpart of fnModifyProduce2D.
        CSencesController.Instance.fnUserModifyProduce3D(strMessage);
    }

    /// <summary>
    /// 修改3d洞口尺寸位置
    /// </summary>
    /// <param name="strMessage"></param>
    public void fnModifyDoorAndWindow3D(string strMessage)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnModifyDoorAndWindow3D  strMessage =" + strMessage);
        // Note the controller name order: it uses WinAndDoor rather than DoorAndWindow.
        CSencesController.Instance.fnUserModifyWinAndDoor3D(strMessage);
    }

    /// <summary>
    /// 修改3d保存数据[例如吊线高度修改墙体材质]
    /// </summary>
    /// <param name="strMessage"></param>
    public void fnModifySaveDataBase(string strMessage)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnModifySaveDataBase  strMessage =" + strMessage);
        // Passes a generic save payload. Its content decides what fnModifySaveDataBaseTo changes.
        CSencesController.Instance.fnModifySaveDataBaseTo(strMessage);
    }

    /// <summary>
    /// 清除3d当前数据
    /// </summary>
    /// <param name="strMessage"></param>
    public void fnClearCurrentProgramData(string strMessage)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnClearCurrentProgramData  strMessage =" + strMessage);
        // The clear request string goes to the controller. Completion is reported back through
        // fnClearDataEmd.
        CSencesController.Instance.fnClearCurrentProgramDataTo3D(strMessage);
    }

    /// <summary>
    /// 捕获图片并生成特效图  渲染
    /// </summary>
    /// <param name="jsonvalue"></param>
    public void fnProCaptureEffectPicture(string jsonvalue)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnProCaptureEffectPicture  jsonvalue =" + jsonvalue);
        // jsonvalue is logged but not passed on; fnProCaptureEffectPictureTo3D takes no argument.
        CSencesController.Instance.fnProCaptureEffectPictureTo3D();
    }

    /// <summary>
    /// 获取保存在本地的图片当做背景图片
    /// </summary>
    /// <param name="jsonvalue"></param>
    public void fnEffectPictureLibrary(string jsonvalue)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnEffectPictureLibrary  jsonvalue =" + jsonvalue);
        // The library request JSON is forwarded unchanged.
        CSencesController.Instance.fnEffectPictureLibraryTo3D(jsonvalue);
    }
    /// <summary>
    /// Adding and deleting cloud-render photos map to fnAddEffectPictureLibrary and
    /// fnDelEffectPictureLibrary, with the JSON unchanged.
    /// </summary>
    public void fnAddCloudRenderToPhotoList(string jsonvalue)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnAddCloudRenderToPhotoList  jsonvalue =" + jsonvalue);
        CSencesController.Instance.fnAddEffectPictureLibrary(jsonvalue);

    }
    public void fnDelCloudRenderToPhotoList(string jsonvalue)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnDelCloudRenderToPhotoList  jsonvalue =" + jsonvalue);
        CSencesController.Instance.fnDelEffectPictureLibrary(jsonvalue);

    }

    public void fnSetPanoramRoomType(string jsonvalue)
    {
        // The panorama room-type JSON is forwarded without checks.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnSetPanoramRoomType  jsonvalue =" + jsonvalue);
        CSencesController.Instance.fnSetPanoramRoomTypeToU3D(jsonvalue);
    }

    /// <summary>
    /// 请求领用清单
    /// </summary>
    /// <param name="jsonvalue"></param>
    public void fnRequestPrintInventoryData(string jsonvalue)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnRequestPrintInventoryData  jsonvalue =" + jsonvalue);

        // Only the exact text "True" (capital T, as bool.ToString produces) clears displayed
        // render images or panoramas first. "true" or anything else skips the clearing, but the
        // inventory is requested either way.
        if (jsonvalue == "True")
        {
            ShareMethods.shareMethods.displayRenderImgOrPanoramaClearAll3D();
        }

        CSencesController.Instance.fnPrintInventoryData();
    }

    /// <summary>
    /// 立即购买
    /// </summary>
    public void fnGetBuyProductsData()
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnGetBuyProductsData");
        // No payload. The purchase data goes back out through fnBuyProductsDataToiOS.
        CSencesController.Instance.fnBuyProductsData();
    }

    /// <summary>
    /// 修改户型图真实比例
    /// </summary>
    /// <param name="strMessage"></param>
    public void fnFacsimileRealScale(string strMessage)
    {
        // The scale value is forwarded unchanged. The completion notice returns through
        // fnFacsimileRealScaleEndIOS.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnFacsimileRealScale  strMessage =" + strMessage);

        CSencesController.Instance.fnFacsimileRealScaleTo2D(strMessage);
    }
    /// <summary>
    /// Facsimile scanning end and image path are forwarded as received.
    /// DrawRoomScript.isBeginFacsimileScanning is one of the flags checked by
    /// fnTwoClickCloseToIOSUI.
    /// </summary>
    public void facsimileScanningEndToU3D(string strMessage)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("facsimileScanningEndToU3D  strMessage =" + strMessage);

        CSencesController.Instance.facsimileScanningEnd(strMessage);
    }
    public void facsimileImageFilePath(string strMessage)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("facsimileImageFilePath  strMessage =" + strMessage);

        CSencesController.Instance.facsimileImageFilePathTo2D(strMessage);
    }
    /// <summary>
    /// 3D 撤销操作
    /// </summary>
    public void fnUndoOrRedoOperation_Undo3D()
    {
        // 3D undo; same status value as the 2D undo but routed to the 3D controller method.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnUndoOrRedoOperation_Undo3D");
        CSencesController.Instance.fnUndoOrRedoOperation3D(UndoOrRedoStatus.UndoStatus);
    }

    /// <summary>
    /// 3D回退操作
    /// </summary>
    public void fnUndoOrRedoOperation_Redo3D()
    {
        // 3D redo, paired with the undo above.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnUndoOrRedoOperation_Redo3D");
        CSencesController.Instance.fnUndoOrRedoOperation3D(UndoOrRedoStatus.RedoStatus);
    }

    public void fnGoto3DIsHaveWall()
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnGoto3DIsHaveWall");
        // Asks the controller whether walls exist. The answer is sent back through
        // fnReturnCurrentHouseIsHaveWall.
        CSencesController.Instance.fnGoto3DIsHaveWall3D();
    }

    /// <summary>
    /// 是否需要去掉跨度
    /// </summary>
    /// <param name="jsonvalue"></param>
    public void fnShowHideAreaLabel(string jsonvalue)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnShowHideAreaLabel json =" + jsonvalue);
        // The visibility flag is passed as text. This method does not interpret it.
        CSencesController.Instance.fnShowHideAreaLabel3D(jsonvalue);
    }

    public void fnChangeNameAndAddress(string jsonvalue)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnChangeNameAndAddress json =" + jsonvalue);
        // Name and address JSON forwarded to fnChangeNameAndAddress3D.
        CSencesController.Instance.fnChangeNameAndAddress3D(jsonvalue);
    }

    /// <summary>
    /// 是否需要隐藏内墙
    /// </summary>
    /// <param name="state"></param>
    public void fnShowHideInterWall(string state)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnShowHideInterWall json =" + state);
        // The state text is forwarded as received; "true" and "1" are not distinguished here.
        CSencesController.Instance.fnShowHideInterWall3D(state);
    }

    /// <summary>
    /// 是否需要隐藏地板
    /// </summary>
    /// <param name="jsonvalue"></param>
    public void fnShowHideFloor(string jsonvalue)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnShowHideFloor json =" + jsonvalue);
        // The floor visibility value goes to a method with a 2D suffix, fnShowHideFloor2D.
        CSencesController.Instance.fnShowHideFloor2D(jsonvalue);
    }

    /// <summary>
    /// 拍照
    /// </summary>
    public void fnGetCloudRenderJSON()
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnGetCloudRenderJSON ");
        // Takes no payload. The cloud-render JSON is assembled by fnCloudRenderJSON.
        CSencesController.Instance.fnCloudRenderJSON();
    }

    /// <summary>
    /// 天空盒控制自动设置天空盒贴图
    /// </summary>
    public void fnAutoSetCurCloudPanorama()
    {
        // One of the few inbound methods that writes no diagnosis log line.
        CSencesController.Instance.fnAutoCurCloudPanorama();
    }

    /// <summary>
    /// 渲染管理控制器发送渲染状态
    /// </summary>
    /// <param name="state"></param>
    public void fnSetCloudRenderStatus(string state)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnSetCloudRenderStatus json = " + state);
        // Status and progress from the render manager arrive as text and are forwarded to
        // fnSetCloudRender and fnCloudRenderProgress without parsing.
        CSencesController.Instance.fnSetCloudRender(state);
    }

    /// <summary>
    /// 渲染管理控制器发送渲染的进度
    /// </summary>
    /// <param name="state"></param>
    public void fnChangeCloudRenderProgress(string state)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnChangeCloudRenderProgress json = " + state);
        CSencesController.Instance.fnCloudRenderProgress(state);
    }

    //设置保存需要设置的模型物体
    public void fnBaseCompileModelSet(string str)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnBaseCompileModelSet json = " + str);
        // The model-set list is passed as one string. Splitting or parsing it is left to
        // fnBaseCompileModelSetList.
        CSencesController.Instance.fnBaseCompileModelSetList(str);
    }

    /// <summary>
    /// 查看反馈客户端的日志状态
    /// </summary>
    /// <param name="str"></param>
    public void fnSaveLogSet(string str)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnSaveLogSet json = " + str);
        // The flag is reset first, so any value other than the exact lower-case "true" (including
        // "True" or null) leaves saving off.
        ShareMethods.shareMethods.isSaveLog = false;
        if (str == "true")
        {
            ShareMethods.shareMethods.isSaveLog = true;
        }
    }

    public void fnSetTextureQuality(string str)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnSetTextureQuality json = " + str);
        // Texture quality arrives as text. fnGetTextureQuality is the outbound request for it.
        CSencesController.Instance.fnSetTextureQualityToU3D(str);
    }

    public void fnLock3D(string strMessage)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnLock3D strMessage = " + strMessage);
        // The lock methods forward the raw flag text; fnSetLock3D and fnSetLock2Dand3D read it.
        CSencesController.Instance.fnSetLock3D(strMessage);
    }
    public void fnLock2Dand3D(string strMessage)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnLock2Dand3D strMessage = " + strMessage);
        CSencesController.Instance.fnSetLock2Dand3D(strMessage);
    }
    public void fnRenderingMoneyArticle(string strMessage)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnRenderingMoneyArticle strMessage = " + strMessage);
        // The message is only logged. The article list is rebuilt and sent by the static
        // fnRenderingAllArticle.
        fnRenderingAllArticle();
    }

    public void fnRenderingMoneyArticleTotalPrice(string strMessage)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnRenderingMoneyArticleTotalPrice strMessage = " + strMessage);
        // Only logs the message, then calls the instance method that sends the article JSON to the
        // total-price native entry.
        fnRenderingAllArticleTotalPrice();
    }
    public void fnSetYaoXianType(string strMessage)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnSetYaoXianType strMessage = " + strMessage);
        // The line-type text is forwarded as received.
        CSencesController.Instance.SetYaoXianTypeToU3D(strMessage);
    }
    public void CreateBoDaXianByStr(string strMessage)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateBoDaXianByStr strMessage = " + strMessage);
        // Creation from a string and automatic creation of border lines both pass the host string
        // through unchanged.
        CSencesController.Instance.CreateBoDaXianByStrToU3D(strMessage);
    }
    public void AutoCreateBoDaXian(string strMessage)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("AutoCreateBoDaXian strMessage = " + strMessage);
        CSencesController.Instance.AutoCreateBoDaXianToU3D(strMessage);
    }

    public void fnSetBoDaXianType(string strMessage)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnSetBoDaXianType strMessage = " + strMessage);
        // The border-line type is forwarded without checks.
        CSencesController.Instance.fnSetBoDaXianTypeToU3D(strMessage);
    }

    public void CiZhuanGuiGe(string strMessage)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CiZhuanGuiGe strMessage = " + strMessage);
        // The tile-specification string goes to CiZhuanGuiGeToU3D as is.
        CSencesController.Instance.CiZhuanGuiGeToU3D(strMessage);
    }

    public void fnOpenRenderingInform(string strMessage)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnOpenRenderingInform strMessage = " + strMessage);
        // Calls the outbound fnInformCurrentHaveSomeRoom, which asks the controller for the room
        // JSON and sends it back to the host.
        fnInformCurrentHaveSomeRoom();
    }
    public void fnCreateAround(string jsonvalue)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnCreateAround jsonvalue = " + jsonvalue);
        // fnCreateAroundToU3d is a coroutine started on this MonoBehaviour. It continues over
        // later frames after this method returns, and stops if this component's GameObject is
        // disabled or destroyed.
        StartCoroutine(CSencesController.Instance.fnCreateAroundToU3d(jsonvalue));
    }

    public void fnGetCurrentAroundData(string jsonvalue)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnGetCurrentAroundData jsonvalue = " + jsonvalue);
        // jsonvalue is only logged. The around data is sent back through fnCurrentAroundDataToiOS.
        CSencesController.Instance.fnGetCurrentAroundDataToU3D();
    }
    public void fnChangeAroundRadian(string jsonvalue)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnChangeAroundRadian jsonvalue = " + jsonvalue);
        // The radian value is forwarded as text; this method does no numeric conversion.
        CSencesController.Instance.fnChangeAroundRadianToU3d(jsonvalue);
    }

    public void fnFavoriteGroup(string jsonvalue)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnFavoriteGroup jsonvalue = " + jsonvalue);
        // jsonvalue is only logged; fnFavoriteGroupToU3D takes no argument. The end step below
        // does pass its JSON.
        CSencesController.Instance.fnFavoriteGroupToU3D();
    }

    public void fnFavoriteGroupEnd(string jsonvalue)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnFavoriteGroupEnd jsonvalue = " + jsonvalue);
        CSencesController.Instance.fnFavoriteGroupEndToU3D(jsonvalue);
    }

    public void fnOpenCloseSingleClickIosUI(string jsonvalue)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnOpenCloseSingleClickIosUI jsonvalue = " + jsonvalue);
        // The open and close flag for the single-click host UI goes through unchanged.
        CSencesController.Instance.fnOpenCloseSingleClickIosUIToU3d(jsonvalue);
    }
    public void ConfirmSplitGroup()
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ConfirmSplitGroup");
        // The split and align confirmations take no payload. They answer fnSplitGroupAlertToiOS
        // and the furniture-align alert.
        CSencesController.Instance.ConfirmSplitGroupToU3d();
    }

    public void fnGetFromIOSMeasureMent(string json)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnGetFromIOSMeasureMent:" + json);
        // The measurement JSON is forwarded as received. The outbound side is fnMeasureMentData.
        CSencesController.Instance.fnGetMeasureMentData(json);
    }

    public void ConfirmFurnitureAlign()
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ConfirmFurnitureAlign");
        CSencesController.Instance.ConfirmFurnitureAlignToU3d();
    }
    public void GruopDownloaded(string guid)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("GruopDownloaded guid =" + guid);
        // The GUID is forwarded as is. The controller method name keeps the same spelling.
        CSencesController.Instance.GruopDownloadedToU3d(guid);
    }

    public void fnResetPanning()
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnResetPanning");
        // No payload; resets panning through fnSetResetPanning.
        CSencesController.Instance.fnSetResetPanning();
    }

    public void fnGetPanoramas(string str)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnGetPanoramas str =" + str);
        // The panorama request string is forwarded. Results return via fnReturnPanoramas.
        CSencesController.Instance.fnGetPanoramasToU3d(str);
    }

    public void fnOpenUnityFinger(string str)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnOpenUnityFinger str =" + str);
        // str is only logged; fnOpenUnityFingerToU3d takes no argument.
        CSencesController.Instance.fnOpenUnityFingerToU3d();
    }

    public void fnFineTuningDrawCeilingPartition(string value)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnFineTuningDrawCeilingPartition value =" + value);
        // The ceiling-partition methods from here to fnExitCeilingDrawRequest forward the drawing
        // flow's steps. Only the fine-tuning and begin-or-end calls carry a value.
        CSencesController.Instance.fnFineTuningDrawCeilingPartitionToU3D(value);
    }

    public void fnDeleteDrawCeilingPartition()
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnDeleteDrawCeilingPartition");
        CSencesController.Instance.fnDeleteDrawCeilingPartitionToU3d();
    }

    public void fnExitCeilingPartitionDelete()
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnExitCeilingPartitionDelete");
        CSencesController.Instance.fnExitCeilingPartitionDeleteToU3d();
    }

    public void fnDrawCeiling()
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnDrawCeiling");
        CSencesController.Instance.fnDrawCeilingToU3d();
    }

    public void fnCompleteDrawCeilingPartition()
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnCompleteDrawCeilingPartition");
        CSencesController.Instance.fnCompleteDrawCeilingPartitionToU3d();
    }

    public void fnBeginOrEndDrawCeilingPartition(string value)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnBeginOrEndDrawCeilingPartition value =" + value);
        CSencesController.Instance.fnBeginOrEndDrawCeilingPartitionToU3D(value);
    }

    public void fnExitCeilingDrawRequest()
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnExitCeilingDrawRequest");
        CSencesController.Instance.fnExitCeilingDrawRequestToU3D();
    }

    /// <summary>
    /// 客户端返回是否进入添加灯光界面
    /// </summary>
    /// <param name="value"></param>
    public void fnOpenOrCloseAddLight(string value)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnOpenOrCloseAddLight value =" + value);
        // The value is passed through unchanged, so the controller decides what counts as open or
        // close.
        CSencesController.Instance.fnOpenOrCloseAddLightToU3D(value);
    }

    public void fnWeiTiaoLight(string value)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnWeiTiaoLight value =" + value);
        // Light fine-tuning data forwarded unchanged.
        CSencesController.Instance.fnWeiTiaoLightToU3D(value);
    }

    public void fnDisplayBianJu1Line()
    {
        // fnDisplayBianJu1Line, fnDisplayBianJu2Line and fnDisplayJuDing1Line share one controller
        // method, selected by 1, 2 and 3. None of the four line methods writes a diagnosis log.
        CSencesController.Instance.fnDisplayBianJuLineToU3D(1);
    }
    public void fnDisplayBianJu2Line()
    {
        CSencesController.Instance.fnDisplayBianJuLineToU3D(2);
    }
    public void fnDisplayJuDing1Line()
    {
        CSencesController.Instance.fnDisplayBianJuLineToU3D(3);
    }
    public void fnCloseBianJuLine()
    {
        // Closes whichever line is shown; takes no selector.
        CSencesController.Instance.fnCloseBianJuLineToU3D();
    }


    /// <summary>
    /// 重新布置灯光
    /// </summary>
    public void fnResetAddLight()
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnResetAddLight");
        // Reset and quit take no payload. Adding, changing and sun edits below pass their JSON
        // unchanged.
        CSencesController.Instance.fnResetAddLightToU3D();
    }

    /// <summary>
    /// 退出布灯
    /// </summary>
    public void fnQuitAddLight()
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnQuitAddLight");
        CSencesController.Instance.fnQuitAddLightToU3D();
    }

    public void fnAddLight(string value)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnAddLight value =" + value);
        CSencesController.Instance.fnAddLightToU3D(value);
    }

    /// <summary>
    /// 修改灯光
    /// </summary>
    /// <param name="value"></param>
    public void fnChangeLight(string value)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnChangeLight value =" + value);
        CSencesController.Instance.fnChangeLightToU3D(value);

    }

    /// <summary>
    /// 修改阳光
    /// </summary>
    /// <param name="value"></param>
    public void fnChangeSun(string value)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnChangeSun value =" + value);
        CSencesController.Instance.fnChangeSunToU3D(value);
    }

    public void fnCreateOneRoomByType(string value)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnCreateOneRoomByType value =" + value);
        // Room creation by type is forwarded with logging. The mobile-phone variant below skips
        // the log.
        CSencesController.Instance.fnCreateOneRoomByTypeToU3D(value);
    }
    public void fnMobilePhoneCreateOneRoomByType(string value)
    {
        // Same as fnCreateOneRoomByType but routed to the mobile controller method, and without a
        // log entry.
        CSencesController.Instance.fnMobileCreateOneRoomByTypeToU3D(value);
    }
    public void fnCreateAccurateDrawRoom(string value)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnCreateAccurateDrawRoom value =" + value);
        // The precise-draw room JSON goes to fnCreateAccurateDrawRoomToU3D unchanged.
        CSencesController.Instance.fnCreateAccurateDrawRoomToU3D(value);
    }

    public void fnCanEnterDeco()
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnCanEnterDeco");
        // No payload; a check request whose answer leaves through the controller's own outbound
        // calls.
        CSencesController.Instance.fnCanEnterDecoToU3D();
    }

    /// <summary>
    /// 点击3D两个UI的返回键 
    /// shopping ui和my favorite ui
    /// </summary>
    /// <param name="value">true关闭两个界面</param>
    public void fnEnterDeco(string value)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnEnterDeco value =" + value);
        // The value is forwarded as text; this method does not interpret it.
        CSencesController.Instance.fnEnterDecoToU3D(value);
    }

    public void fnChangeEntranceDoorAngle(string value)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnChangeEntranceDoorAngle value =" + value);
        // The entrance-door angle and size edits both pass raw strings to their controller
        // methods.
        CSencesController.Instance.fnChangeEntranceDoorAngleToU3D(value);
    }

    /// <summary>
    /// 户型图修改入户门尺寸
    /// </summary>
    /// <param name="value"></param>
    public void fnChangeEntranceDoorSize(string value)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnChangeEntranceDoorSize value =" + value);
        CSencesController.Instance.fnChangeEntranceDoorSizeToU3D(value);
    }

    public void fnChangeFrom2DTo3DEnterHome()
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnChangeFrom2DTo3DEnterHome");
        // Parameterless switch from 2D into the 3D home view.
        CSencesController.Instance.fnChangeFrom2DTo3DEnterHomeToU3D();

    }

    public void fnFreeDrawBirdEyeView()
    {
        // No log entry; switches to the bird's-eye view in free drawing.
        CSencesController.Instance.fnFreeDrawBirdEyeViewToU3D();
    }
    public void fnChangeKaiHeDircetionToU3D(string Value)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnChangeKaiHeDircetionToU3D value =" + Value);
        // Passes the opening-direction value to the door-specific controller method.
        CSencesController.Instance.fnChangeKaiHeDirectionToU3DDoor(Value);
    }

    public void fnChangeFloorOrWallMarkSize(string Value)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnChangeFloorOrWallMarkSize value =" + Value);
        // Mark size changes go inbound here. The outbound size notice is
        // fnChangeFloorMarkOrWallMarkSizetoIOS.
        CSencesController.Instance.fnChangeFloorOrWallMarkSizeToU3D(Value);
    }

    public void fnMarkDragBegin(string value)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnMarkDragBegin value =" + value);
        // Mark dragging mirrors product dragging: begin, update and end map to three controller
        // calls, each with the raw string.
        CSencesController.Instance.fnMarkDragBeginToU3D(value);
    }

    public void fnMarkDragUpDate(string value)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnMarkDragUpDate value =" + value);
        CSencesController.Instance.fnMarkDragUpDateToU3D(value);
    }

    public void fnMarkDragEnd(string value)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnMarkDragEnd value =" + value);
        CSencesController.Instance.fnMarkDragEndToU3D(value);
    }
    public void fnDeleteFloorOrWallMark()
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnDeleteFloorOrWallMark");
        // Deletes the current floor or wall mark; no payload.
        CSencesController.Instance.fnDeleteFloorOrWallMarkToU3D();
    }

    /// <summary>
    /// 当前角度自动选择编辑墙线显示距离的第几条评测线
    /// </summary>
    /// <param name="value"></param>
    public void fnChangeMarginNum(string value)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnChangeMarginNum value =" + value);
        // The index text is forwarded. The outbound counterpart is fnTapMarginLinetoIOS.
        CSencesController.Instance.fnChangeMarginNumToU3D(value);
    }

    /// <summary>
    /// unity通知废绎2d保存的接口
    /// </summary>
    /// <param name="strJson"></param>
    public static void fnUserHouseSaveToDataBasetoIOS(string strJson)
    {
        // Unlike most senders, the native route is skipped entirely when
        // DrawRoomScript.isUnityMobileUI is set, so with the Unity mobile UI only PC sends a save
        // notice.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnUserHouseSaveToDataBasetoIOS strJson =" + strJson);

        if (ShareMethods.CheckPlatformIsPC()) //PC端
        {
            UnityToPC.unityToPC._UserHouseSaveToDataBase(strJson);
        }
        else if (!DrawRoomScript.drawRoomScript.isUnityMobileUI)
        {
            if (ShareMethods.CheckPlatformIsiOS())//iOS端
            {
                if (ShareMethods.isIOSandAndroid())
                {
                    _HouseSaveToDataBase(strJson);
                }
                else
                {
                    UnityCallAndroid("_HouseSaveToDataBase", strJson);
                }
            }

        }
    }

    public static void fnCanceEmptyReturn2DSuccesstoIOS(string strJson)
    {
        // Only PC receives this. strJson is neither logged nor passed, and on other platforms the
        // method does nothing.
        if (ShareMethods.CheckPlatformIsPC()) //PC端
        {
            UnityToPC.unityToPC._return2D3DCancleFinsih();
        }
    }

    public static void fnEnterDecoSaveProgramDatatoIOS(string strJSON)
    {
        // The empty PC branch ends the chain, so PC gets no notice while the native host does.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnEnterDecoSaveProgramDatatoIOS strJson =" + strJSON);

        if (ShareMethods.CheckPlatformIsPC()) //PC端
        {
        }
        else if (ShareMethods.CheckPlatformIsiOS())//iOS端
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _EnterDecoSaveProgramData(strJSON);
            }
            else
            {
                UnityCallAndroid("_EnterDecoSaveProgramData", strJSON);
            }
        }
    }

    public static void fnReturnSaveAsNewHousetoIOS(string strJson)
    {
        // Writes no diagnosis log line. The JSON goes out on whichever channel applies.
        if (ShareMethods.CheckPlatformIsPC()) //PC端
        {
            UnityToPC.unityToPC._UserReturnSaveAsNewHouse(strJson);
        }
        else if (ShareMethods.CheckPlatformIsiOS())//iOS端
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _returnSaveAsNewHouse(strJson);
            }
            else
            {
                UnityCallAndroid("_returnSaveAsNewHouse", strJson);
            }
        }
    }

    public static void fnReturnCurrentHouseIsHaveWall(string strJson)
    {
        // Logged before branching, so the wall-existence answer is recorded whichever platform
        // receives it.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnReturnCurrentHouseIsHaveWall strJson =" + strJson);

        if (ShareMethods.CheckPlatformIsPC()) //PC端
        {
            UnityToPC.unityToPC._UserReturnCurrentHouseIsHaveWall(strJson);
        }
        else if (ShareMethods.CheckPlatformIsiOS())//iOS端
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _ReturnCurrentHouseIsHaveWall(strJson);
            }
            else
            {
                UnityCallAndroid("_ReturnCurrentHouseIsHaveWall", strJson);
            }
        }
    }

    /// <summary>
    /// 校正墙体向客户端发送数据
    /// </summary>
    /// <param name="jsonvalue"></param>
    public static void fnDrawDrawWallComplete2DtoIOS(string jsonvalue)
    {
        // Sends the corrected wall data out. On PC it reaches _UserDrawSingleWallEnd, the same
        // event the native _DrawSingleWallEnd receives.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnDrawDrawWallComplete2DtoIOS jsonvalue =" + jsonvalue);

        if (ShareMethods.CheckPlatformIsPC())//PC端
        {
            UnityToPC.unityToPC._UserDrawSingleWallEnd(jsonvalue);
        }
        else if (ShareMethods.CheckPlatformIsiOS())//iOS端
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _DrawSingleWallEnd(jsonvalue);
            }
            else
            {
                UnityCallAndroid("_DrawSingleWallEnd", jsonvalue);
            }
        }
    }

    /// <summary>
    /// 户型图港真实比例调整完毕返回到客槽端
    /// </summary>
    /// <param name="jsonvalue"></param>
    public static void fnFacsimileRealScaleEndIOS(string jsonvalue)
    {
        // Completion notice for the real-scale step that fnFacsimileRealScale started inbound.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnFacsimileRealScaleEndIOS jsonvalue =" + jsonvalue);

        if (ShareMethods.CheckPlatformIsPC())//PC端
        {
            UnityToPC.unityToPC._UserFacsimileRealScaleEnd(jsonvalue);
        }
        else if (ShareMethods.CheckPlatformIsiOS())//iOS端
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _FacsimileRealScaleEnd(jsonvalue);
            }
            else
            {
                UnityCallAndroid("_FacsimileRealScaleEnd", jsonvalue);
            }
        }
    }

    /// <summary>
    /// 加在洁面图文布局完成之后回到客户端
    /// </summary>
    public static void fnLoadFacsimileImageEndIOS()
    {
        // Parameterless notice. The non-native route passes an empty string for the missing
        // payload.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnLoadFacsimileImageEndIOS");

        if (ShareMethods.CheckPlatformIsPC())//PC端
        {
            UnityToPC.unityToPC._UserLoadFacsimileImageEnd();
        }
        else if (ShareMethods.CheckPlatformIsiOS())//iOS端
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _LoadFacsimileImageEnd();
            }
            else
            {
                UnityCallAndroid("_LoadFacsimileImageEnd", string.Empty);
            }
        }
    }
    /// <summary>
    /// 绘制流程完成
    /// </summary>
    public static void fnDrawFacsimileComplete2DtoIOS(string jsonvalue)
    {
        // Reports that the facsimile drawing flow finished, with its JSON on PC and on the native
        // extern.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnDrawFacsimileComplete2DtoIOS jsonvalue =" + jsonvalue);
        if (ShareMethods.CheckPlatformIsPC())//PC端
        {
            UnityToPC.unityToPC._UserDrawFacsimileComplete(jsonvalue);
        }
        else if (ShareMethods.CheckPlatformIsiOS())//iOS端
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _DrawFacsimileComplete(jsonvalue);
            }
            else
            {
                UnityCallAndroid("_DrawFacsimileComplete", string.Empty);
            }
        }
    }

    /// <summary>
    /// 点击2D的UI
    /// </summary>
    /// <param name="strJSON"></param>
    public static void fnUserChickEvent2DtoIOS(string strJSON)
    {
        // The 2D click JSON is logged, then sent to exactly one channel.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnUserChickEvent2DtoIOS jsonvalue =" + strJSON);

        if (ShareMethods.CheckPlatformIsPC())//PC端
        {
            UnityToPC.unityToPC._UserHouseChickMessage2D(strJSON);
        }
        else if (ShareMethods.CheckPlatformIsiOS())//iOS端
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _HouseChickMessage2D(strJSON);
            }
            else
            {
                UnityCallAndroid("_HouseChickMessage2D", strJSON);
            }
        }
    }

    public static void fnDoubleClickProsToIOS(string strJSON)
    {
        // Double-click product info goes out on the first channel whose platform check passes.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnDoubleClickProsToIOS jsonvalue =" + strJSON);
        if (ShareMethods.CheckPlatformIsPC())//PC端
        {
            UnityToPC.unityToPC._UserHouseDoubleClickProsMessage2D(strJSON);
        }
        else if (ShareMethods.CheckPlatformIsiOS())//iOS端
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _HouseDoubleClickProsMessage2D(strJSON);
            }
            else
            {
                UnityCallAndroid("_HouseDoubleClickProsMessage2D", strJSON);
            }
        }
    }

    public static void DesignHouseLayoutInfoToPlantform(string strJson)
    {
        // Writes no log line. PC receives _DesignHouseLayoutInfoToPC with the same JSON.
        if (ShareMethods.CheckPlatformIsPC())//PC端
        {
            UnityToPC.unityToPC._DesignHouseLayoutInfoToPC(strJson);
        }
        else if (ShareMethods.CheckPlatformIsiOS())//ios && Android Plantform
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _DesignHouseLayoutInfo(strJson);
            }
            else
            {
                UnityCallAndroid("_DesignHouseLayoutInfo", strJson);
            }
        }
    }

    public static void StartLocation(string strJson)
    {
        // The empty PC branch ends the chain, so locating is requested only from the native host.
        // Both native routes also write a Unity console line.
        if (ShareMethods.CheckPlatformIsPC())//PC端
        {
        }
        else if (ShareMethods.CheckPlatformIsiOS())//ios && Android Plantform
        {
            if (ShareMethods.isIOSandAndroid())
            {
                UnityEngine.Debug.Log("dingwei iOS");
                _SetLocationState(strJson);
            }
            else
            {
                UnityEngine.Debug.Log("dingwei");
                UnityCallAndroid("_SetLocationState", strJson);
            }
        }
    }

    //点击2D门窗
    public static void fnUserChickWindowEvent2DtoIOS(string strJSON)
    {
        // The 2D door and window click goes to UnityToPC on PC and to the native host otherwise.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnUserChickWindowEvent2DtoIOS jsonvalue =" + strJSON);
        if (ShareMethods.CheckPlatformIsPC())//PC端
        {
            UnityToPC.unityToPC._UserWindowAndDoorChickMessage2D(strJSON);
        }
        else if (ShareMethods.CheckPlatformIsiOS())//iOS端
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _WindowAndDoorChickMessage2D(strJSON);
            }
            else
            {
                UnityCallAndroid("_WindowAndDoorChickMessage2D", strJSON);
            }
        }
    }

    //点击２Ｄ房间
    public static void fnUserChickRoomEvent2DtoIOS(string strJSON)
    {
        // 2D room click; same routing as the door and window sender above.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnUserChickRoomEvent2DtoIOS jsonvalue =" + strJSON);
        if (ShareMethods.CheckPlatformIsPC())//PC端
        {
            UnityToPC.unityToPC._UserRoomChickMessage2D(strJSON);
        }
        else if (ShareMethods.CheckPlatformIsiOS())//iOS端
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _RoomChickMessage2D(strJSON);
            }
            else
            {
                UnityCallAndroid("_RoomChickMessage2D", strJSON);
            }
        }
    }

    public static void fnUserChickWindowEvent3DtoIOS(string strJSON)
    {
        // The 3D door and window click uses its own PC and native targets, separate from the 2D
        // ones.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnUserChickWindowEvent3DtoIOS jsonvalue =" + strJSON);

        if (ShareMethods.CheckPlatformIsPC())//PC端
        {
            UnityToPC.unityToPC._UserWindowAndDoorChickMessage3D(strJSON);
        }
        else if (ShareMethods.CheckPlatformIsiOS())//iOS端
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _WindowAndDoorChickMessage3D(strJSON);
            }
            else
            {
                UnityCallAndroid("_WindowAndDoorChickMessage3D", strJSON);
            }
        }
    }

    public static void fnTwoClickCloseToIOSUI(string typename)
    {
        // PC receives the close request unconditionally. Elsewhere it is withheld while
        // DrawRoomScript.isBeginFacsimileScanning is true, and in that case nothing is sent.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnTwoClickCloseToIOSUI typename =" + typename);
        if (ShareMethods.CheckPlatformIsPC())//PC端
        {
            UnityToPC.unityToPC._UserTwoClickCloseToIOSUI(typename);
        }
        else if (ShareMethods.CheckPlatformIsiOS() && !DrawRoomScript.drawRoomScript.isBeginFacsimileScanning)//iOS端
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _TwoClickCloseToIOSUI(typename);
            }
            else
            {
                UnityCallAndroid("_TwoClickCloseToIOSUI", typename);
            }
        }
    }

    public static void fnUserChickEvent3DtoIOS(string strJSON)
    {
        // Generic 3D click. Its PC target, _UserHouseChickEvent3D, is also used by
        // fnUserChickEventSucaiToIOS.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnUserChickEvent3DtoIOS strJSON =" + strJSON);

        if (ShareMethods.CheckPlatformIsPC())//PC端
        {
            UnityToPC.unityToPC._UserHouseChickEvent3D(strJSON);
        }
        else if (ShareMethods.CheckPlatformIsiOS())//iOS端
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _HouseChickMessage3D(strJSON);
            }
            else
            {
                UnityCallAndroid("_HouseChickMessage3D", strJSON);
            }
        }
    }
    public static void fnUserClickEventPinHua3DtoIOS(string strJson)
    {
        // The pattern double-click JSON goes to _UserDoubleClickPinHua on PC.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnUserClickEventPinHua3DtoIOS strJSON =" + strJson);

        if (ShareMethods.CheckPlatformIsPC())//PC端
        {
            UnityToPC.unityToPC._UserDoubleClickPinHua(strJson);
        }
        else if (ShareMethods.CheckPlatformIsiOS())//iOS端
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _DoubleClickPinHua(strJson);
            }
            else
            {
                UnityCallAndroid("_DoubleClickPinHua", strJson);
            }
        }
    }

    public static void fnUserChickEventSucaiToIOS(string strJSON)
    {
        // The material click is logged and routed like the generic 3D click, but uses its own
        // native extern.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnUserChickEventSucaiToIOS strJSON =" + strJSON);

        if (ShareMethods.CheckPlatformIsPC())//PC端
        {
            UnityToPC.unityToPC._UserHouseChickEvent3D(strJSON);
        }
        else if (ShareMethods.CheckPlatformIsiOS())//iOS端
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _HouseChickEventSucai3D(strJSON);
            }
            else
            {
                UnityCallAndroid("_HouseChickEventSucai3D", strJSON);
            }
        }
    }

    public static void fnUserChickTiJiaoXianAndDingXian3DtoIOS(string strJSON)
    {
        // Skirting and top-line clicks have dedicated targets on both PC and native.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnUserChickTiJiaoXianAndDingXian3DtoIOS strJSON =" + strJSON);

        if (ShareMethods.CheckPlatformIsPC())//PC端
        {
            UnityToPC.unityToPC._UserHouseChickTiJiaoXianAndDingXian(strJSON);
        }
        else if (ShareMethods.CheckPlatformIsiOS())//iOS端
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _HouseChickTiJiaoXianAndDingXian(strJSON);
            }
            else
            {
                UnityCallAndroid("_HouseChickTiJiaoXianAndDingXian", strJSON);
            }
        }
    }

    public static void fnIsShowFamilyNewBtn3DtoIOS(string isShow)
    {
        // The empty PC branch means PC gets no family-button state. The native host receives the
        // "0"/"1" text computed by fnIsShowNewFamily.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnIsShowFamilyNewBtn3DtoIOS strJSON =" + isShow);

        if (ShareMethods.CheckPlatformIsPC())//PC端
        {

        }
        else if (ShareMethods.CheckPlatformIsiOS())//iOS端
        {

            if (ShareMethods.isIOSandAndroid())
            {
                _IsShowFamilyNewBtn(isShow);
            }
            else
            {
                UnityCallAndroid("_IsShowFamilyNewBtn", isShow);
            }
        }
    }

    public static void fnUserChickEventHole3DtoIOS(string strJSON)
    {
        // Hole clicks go to _UserHouseChickHoleMessage3D on PC.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnUserChickEventHole3DtoIOS strJSON =" + strJSON);

        if (ShareMethods.CheckPlatformIsPC())//PC端
        {
            UnityToPC.unityToPC._UserHouseChickHoleMessage3D(strJSON);
        }
        else if (ShareMethods.CheckPlatformIsiOS())//iOS端
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _HouseChickHoleMessage3D(strJSON);
            }
            else
            {
                UnityCallAndroid("_HouseChickHoleMessage3D", strJSON);
            }
        }
    }

    public static void fnUserChickEventFurredCeiling3DtoIOS(string strJSON)
    {
        // Ceiling clicks reach PC under the shorter name _UserHouseChickFurrMessage.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnUserChickEventFurredCeiling3DtoIOS strJSON =" + strJSON);

        if (ShareMethods.CheckPlatformIsPC())//PC端
        {
            UnityToPC.unityToPC._UserHouseChickFurrMessage(strJSON);
        }
        else if (ShareMethods.CheckPlatformIsiOS())//iOS端
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _HouseChickFurredCeilingMessage3D(strJSON);
            }
            else
            {
                UnityCallAndroid("_HouseChickFurredCeilingMessage3D", strJSON);
            }
        }
    }

    public static void fnUserChickEventShadow3DtoIOS(string strJSON)
    {
        // Native only: the PC branch is empty.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnUserChickEventShadow3DtoIOS strJSON =" + strJSON);

        if (ShareMethods.CheckPlatformIsPC())//PC端
        {

        }
        else if (ShareMethods.CheckPlatformIsiOS())//iOS端
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _HouseChickShadowMessage3D(strJSON);
            }
            else
            {
                UnityCallAndroid("_HouseChickShadowMessage3D", strJSON);
            }
        }
    }

    public static void fnUserChickEventYaoXian3DtoIOS(string strJson)
    {
        // Hanging-line clicks go to both PC and native.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnUserChickEventYaoXian3DtoIOS strJSON =" + strJson);

        if (ShareMethods.CheckPlatformIsPC())//PC端
        {
            UnityToPC.unityToPC._UserYaoXianMessageToiOS(strJson);
        }
        else if (ShareMethods.CheckPlatformIsiOS())//iOS端
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _YaoXianMessageToiOS(strJson);
            }
            else
            {
                UnityCallAndroid("_YaoXianMessageToiOS", strJson);
            }
        }
    }

    public static void fnGetMemoryToIOS()
    {
        // A parameterless request. Nothing is requested on PC, and the reply, if any, arrives
        // through an inbound method.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnGetMemoryToIOS");

        if (ShareMethods.CheckPlatformIsPC())//PC端
        {

        }
        else if (ShareMethods.CheckPlatformIsiOS())//iOS端
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _GetMemoryFromPad();
            }
            else
            {
                UnityCallAndroid("_GetMemoryFromPad", string.Empty);
            }
        }
    }

    public static void fnGetTextureQuality()
    {
        // Same shape as fnGetMemoryToIOS, but for texture quality. fnSetTextureQuality is the
        // inbound method that forwards a quality value.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnGetTextureQuality");

        if (ShareMethods.CheckPlatformIsPC())//PC端
        {

        }
        else if (ShareMethods.CheckPlatformIsiOS())//iOS端
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _GetTextureQualityFromPad();
            }
            else
            {
                UnityCallAndroid("_GetTextureQualityFromPad", string.Empty);
            }
        }

    }

    public static void fnUserChickEventCeilingLight3DtoIOS(string strJSON)
    {
        // Ceiling-light clicks reach PC and native.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnUserChickEventCeilingLight3DtoIOS  json =" + strJSON);

        if (ShareMethods.CheckPlatformIsPC())//PC端
        {
            UnityToPC.unityToPC._UserHouseChickCeilingLightMessage3D(strJSON);
        }
        else if (ShareMethods.CheckPlatformIsiOS())//iOS端
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _HouseChickCeilingLightMessage3D(strJSON);
            }
            else
            {
                UnityCallAndroid("_HouseChickCeilingLightMessage3D", strJSON);
            }
        }
    }

    public static void fnUserChickEventSculpture3DtoIOS(string strJSON)
    {
        // Sculpture clicks reach PC and native.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnUserChickEventSculpture3DtoIOS  json =" + strJSON);
        if (ShareMethods.CheckPlatformIsPC())//PC端
        {
            UnityToPC.unityToPC._UserHouseChickSculptureMessage3D(strJSON);
        }
        else if (ShareMethods.CheckPlatformIsiOS())//iOS端
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _HouseChickSculptureMessage3D(strJSON);
            }
            else
            {
                UnityCallAndroid("_HouseChickSculptureMessage3D", strJSON);
            }
        }
    }

    public static void fnUserChickEventWallDecor3DtoIOS(string strJSON)
    {
        // Wall-decor clicks reach PC and native.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnUserChickEventWallDecor3DtoIOS  json =" + strJSON);

        if (ShareMethods.CheckPlatformIsPC())//PC端
        {
            UnityToPC.unityToPC._UserHouseChickWallDecorMessage3D(strJSON);
        }
        else if (ShareMethods.CheckPlatformIsiOS())//iOS端
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _HouseChickWallDecorMessage3D(strJSON);
            }
            else
            {
                UnityCallAndroid("_HouseChickWallDecorMessage3D", strJSON);
            }
        }
    }

    public static void fnUserChickEventCustomImage3DtoIOS(string strJSON)
    {
        // Custom-image clicks are native only.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnUserChickEventCustomImage3DtoIOS  json =" + strJSON);
        if (ShareMethods.CheckPlatformIsPC())//PC端
        {

        }
        else if (ShareMethods.CheckPlatformIsiOS())//iOS端
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _HouseChickCustomImageMessage3D(strJSON);
            }
            else
            {
                UnityCallAndroid("_HouseChickCustomImageMessage3D", strJSON);
            }
        }
    }

    public static void fnUserClickMapGoto2D()
    {
        // The map-switch senders are parameterless. The non-native route passes an empty string.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnUserClickMapGoto2D");

        if (ShareMethods.CheckPlatformIsPC())//PC端
        {
            UnityToPC.unityToPC._ClickMapGoto2D();
        }
        else if (ShareMethods.CheckPlatformIsiOS())//iOS端
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _ClickMapGoto2D();
            }
            else
            {
                UnityCallAndroid("_ClickMapGoto2D", string.Empty);
            }
        }
    }

    public static void fnUserClickMapGoto3D()
    {
        // Mirror of fnUserClickMapGoto2D for the 3D direction.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnUserClickMapGoto3D");

        if (ShareMethods.CheckPlatformIsPC())//PC端
        {
            UnityToPC.unityToPC._ClickMapGoto3D();
        }
        else if (ShareMethods.CheckPlatformIsiOS())//iOS端
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _ClickMapGoto3D();
            }
            else
            {
                UnityCallAndroid("_ClickMapGoto3D", string.Empty);
            }
        }
    }

    /// <summary>
    /// 画完一个区域方法 end
    /// </summary>
    /// <param name="jsonvalue"></param>
    public static void fnUserDrawRectRoomEndToIOS(string jsonvalue)
    {
        // Logs, then sends the rectangle-room JSON. The inbound confirmation arrives at
        // fnUserDrawRectRoomEndComfirm.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnUserDrawRectRoomEndToIOS json =" + jsonvalue);
        if (ShareMethods.CheckPlatformIsPC())//PC端
        {
            UnityToPC.unityToPC._UserDrawRectRoomEnd(jsonvalue);
        }
        else if (ShareMethods.CheckPlatformIsiOS())//iOS端
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _UserDrawRectRoomEnd(jsonvalue);
            }
            else
            {
                UnityCallAndroid("_UserDrawRectRoomEnd", jsonvalue);
            }
        }
    }

    /// <summary>
    /// 是否添加到新区域中
    /// </summary>
    public static void fnUserDrawPointAddedNewRoom()
    {
        // The branch order sets priority: PC first, then the Unity mobile UI through UnityToMobile
        // with an empty payload, and only then the native host.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnUserDrawPointAddedNewRoom");

        if (ShareMethods.CheckPlatformIsPC())//PC端
        {
            UnityToPC.unityToPC._UserDrawPointAddedNewRoom();
        }
        else if (DrawRoomScript.drawRoomScript.isUnityMobileUI)
        {
            UnityToMobile._UserDrawPointAddedNewRoom(string.Empty);
        }
        else if (ShareMethods.CheckPlatformIsiOS())//iOS端
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _UserDrawPointAddedNewRoom();
            }
            else
            {
                UnityCallAndroid("_UserDrawPointAddedNewRoom", null);
            }
        }
    }

    /// <summary>
    /// 判断户型是否为空
    /// </summary>
    public static void fnUserHouseNullToIOS()
    {
        // Native only; PC has an empty branch.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnUserHouseNullToIOS");

        if (ShareMethods.CheckPlatformIsPC())//PC端
        {

        }
        else if (ShareMethods.CheckPlatformIsiOS())//iOS端
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _UserHouseNull();
            }
            else
            {
                UnityCallAndroid("_UserHouseNull", null);
            }
        }
    }

    public static void fnListeningLogMessage(string jsonvalue)
    {
        // Forwards listened log text to the native host; nothing is sent on PC.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnListeningLogMessage json =" + jsonvalue);

        if (ShareMethods.CheckPlatformIsPC())//PC端
        {

        }
        else if (ShareMethods.CheckPlatformIsiOS())//iOS端
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _ListeningLogMessage(jsonvalue);
            }
            else
            {
                UnityCallAndroid("_ListeningLogMessage", jsonvalue);
            }
        }
    }

    public static void fnModifyRecordMessage(bool isModify)
    {
        // Uses AddLogStrMessage rather than the diagnosis logger used elsewhere in this class.
        ShareMethods.shareMethods.AddLogStrMessage("fnModifyRecordMessage json =" + isModify);

        // The result code sent out as decimal text: 0, 1 or 2, as the inline note describes.
        int num = 0;//0不修改,1修改编辑附材,2修改全屋设计附材
        // With no walls the code stays 0, even when isModify is true.
        if (ShareMethods.CurrentHouseIsHaveWall())
        {
            // Both the current and the original texture lists must be non-null, or the code stays
            // 0 regardless of isModify.
            if (ShareMethods.currentProgramData.solutionTextures != null && DrawRoomScript.drawRoomScript.origenSenolutionTextures != null)
            {
                // isModify alone raises the result to 1. The scan below can then raise it to 2, or
                // set 1 again.
                if (isModify)
                {
                    num = 1;
                }
                // A current entry counts as new when no original entry shares its gUID. The first
                // new entry with Type >= 1 sets 2 and stops the scan; new entries with lower Type
                // set 1. Example: isModify false and current [A Type 0 also in original, B Type 0
                // new, C Type 2 new] gives 1 at B, then 2 at C, so "2" is sent.
                foreach (D3ProductScreenshotRelationshipDto dto in ShareMethods.currentProgramData.solutionTextures)
                {
                    // Null entries on either side are skipped. A null current entry neither counts
                    // as new nor stops the scan.
                    if (dto != null)
                    {
                        bool isNew = true;
                        foreach (D3ProductScreenshotRelationshipDto originalDto in DrawRoomScript.drawRoomScript.origenSenolutionTextures)
                        {
                            if (originalDto != null)
                            {
                                if (dto.gUID == originalDto.gUID)
                                {
                                    isNew = false;
                                    // Leaves only the inner search. The outer loop continues with
                                    // the next current entry.
                                    break;
                                }
                            }
                        }

                        if (isNew)
                        {
                            if (dto.Type >= 1)
                            {
                                num = 2;
                                // This break sits in the outer loop body, so it ends the whole
                                // scan: 2 is the highest code and cannot be lowered.
                                break;
                            }
                            else
                            {
                                num = 1;
                            }
                        }
                    }
                }
            }
        }

        // A second checkpoint entry, written after the scan and before any sending.
        ShareMethods.shareMethods.AddLogStrMessage("fnModifyRecordMessage 2222");

        if (ShareMethods.CheckPlatformIsPC())//PC端
        {
            // Sent as "0", "1" or "2" on whichever channel applies.
            UnityToPC.unityToPC._ModifyRecordMessageIOS(num.ToString());
        }
        else if (ShareMethods.CheckPlatformIsiOS())//iOS端
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _ModifyRecordMessageIOS(num.ToString());
            }
            else
            {
                UnityCallAndroid("_ModifyRecordMessageIOS", num.ToString());
            }
        }
    }

    /// <summary>
    /// 通知客户端进入贴图素材库
    /// </summary>
    /// <param name="jsonvalue"></param>
    public static void fnOpenEffectPictureLibraryToIos(string jsonvalue)
    {
        // Asks the host to open the texture library. PC uses _UserOpenEffectPictureLibrary.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnOpenEffectPictureLibraryToIos jsonvalue =" + jsonvalue);

        if (ShareMethods.CheckPlatformIsPC())//PC端
        {
            UnityToPC.unityToPC._UserOpenEffectPictureLibrary(jsonvalue);
        }
        else if (ShareMethods.CheckPlatformIsiOS())//iOS端
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _OpenEffectPictureLibrary(jsonvalue);
            }
            else
            {
                UnityCallAndroid("_OpenEffectPictureLibrary", jsonvalue);
            }
        }
    }

    public static void fnPrintInventoryDataToIos(string jsonvalue)
    {
        // Native only; the inventory JSON is not sent on PC.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnPrintInventoryDataToIos jsonvalue =" + jsonvalue);

        if (ShareMethods.CheckPlatformIsPC())//PC端
        {
        }
        else if (ShareMethods.CheckPlatformIsiOS())//iOS端
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _PrintInventoryData(jsonvalue);
            }
            else
            {
                UnityCallAndroid("_PrintInventoryData", jsonvalue);
            }
        }
    }

    public static void fnBuyProductsDataToiOS(string jsonvalue)
    {
        // Native only, like the inventory sender above.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnBuyProductsDataToiOS jsonvalue =" + jsonvalue);

        if (ShareMethods.CheckPlatformIsPC())//PC端
        {
        }
        else if (ShareMethods.CheckPlatformIsiOS())//iOS端
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _BuyProductsData(jsonvalue);
            }
            else
            {
                UnityCallAndroid("_BuyProductsData", jsonvalue);
            }
        }
    }

    public void fnSetFilePathFromAndroid(string strPath)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnSetFilePathFromAndroid jsonvalue =" + strPath);

        // Stores the path in a static field on CSencesController, so it outlives this component
        // and is shared by all readers.
        CSencesController.strAndroidPath = strPath;
    }

    public static void UnityCallAndroid(string methodname, string parameter)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("UnityCallAndroid methodname =" + methodname + "+parameter=" + parameter);
    }

    /// <summary>
    /// 弹出提示方法，提示当前区域不是最新方案<2dios实现>
    /// </summary>
    public static void fnAlertMessageNewRoomInOtherRoom()
    {
        // A parameterless alert, native only.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnAlertMessageNewRoomInOtherRoom");

        if (ShareMethods.CheckPlatformIsPC())//PC端
        {
        }
        else if (ShareMethods.CheckPlatformIsiOS())//iOS端
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _AlertNewRoomInOtherRoom();
            }
            else
            {
                UnityCallAndroid("_AlertNewRoomInOtherRoom", string.Empty);
            }
        }
    }

    /// <summary>
    /// 加载房屋户型完成时
    /// </summary>
    public static void fnHouseLoadingComplete()
    {
        // The loading-complete notice is native only; PC receives nothing.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnHouseLoadingComplete");

        if (ShareMethods.CheckPlatformIsPC())//PC端
        {
        }
        else if (ShareMethods.CheckPlatformIsiOS())//iOS端
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _HouseLoadingComplete();
            }
            else
            {
                UnityCallAndroid("_HouseLoadingComplete", string.Empty);
            }
        }
    }

    /// <summary>
    /// 切换户型后发往客槽，当前数据已经完成
    /// </summary>
    public static void fnClearDataEmd()
    {
        // Completion notice for the clearing requested through fnClearCurrentProgramData.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnClearDataEmd");

        if (ShareMethods.CheckPlatformIsPC())//PC端
        {
            UnityToPC.unityToPC._UserClearCurrentProgramDataEnd();
        }
        else if (ShareMethods.CheckPlatformIsiOS())//iOS端
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _ClearCurrentProgramDataEnd();
            }
            else
            {
                UnityCallAndroid("_ClearCurrentProgramDataEnd", string.Empty);
            }
        }
    }

    /// <summary>
    /// PC端VR背景替换完成，通知前端生成缩略图
    /// </summary>
    public static void fnPanoImgDisplayEnd()
    {
        // PC and native both receive the panorama-display completion.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnPanoImgDisplayEnd");

        if (ShareMethods.CheckPlatformIsPC())//PC端
        {
            UnityToPC.unityToPC._UserPanoImgDisplayEnd();
        }
        else if (ShareMethods.CheckPlatformIsiOS())//iOS端
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _PanoImgDisplayEnd();
            }
            else
            {
                UnityCallAndroid("_PanoImgDisplayEnd", string.Empty);
            }
        }
    }

    public void fnLockWallAndPoint(string isLock)
    {
        // The lock flag text is forwarded without interpretation.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnLockWallAndPoint isLock=" + isLock);

        CSencesController.Instance.fnLockWallAndPointToU3D(isLock);
    }

    public void fnAddHouseLayoutImage(string json)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnAddHouseLayoutImage json=" + json);
        // The layout image JSON goes straight to the controller.
        CSencesController.Instance.fnAddHouseLayoutImageToU3D(json);
    }

    /// <summary>
    /// ios客户端来改变editUI的状态
    /// </summary>
    public void fnSetUserInterFace(string strMessage)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnSetUserInterFace strMessage=" + strMessage);

        // Edit UI state changes are forwarded as the raw host string.
        CSencesController.Instance.fnUserInterFace(strMessage);
    }

    /// <summary>
    /// 退出编辑实用率小鸡，保存编辑实用率小鸡写入的数据
    /// </summary>
    public void fnCloseBiLiChiSetting()
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnCloseBiLiChiSetting");

        // No payload; closing triggers saving inside fnCloseBiLiChi.
        CSencesController.Instance.fnCloseBiLiChi();
    }

    /// <summary>
    /// 因为搬动时出错所以不走创建单品流程
    /// </summary>
    public static void fnDragProDontAddToiOS(bool dontAdd)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnDragProDontAddToiOS dontAdd=" + dontAdd);

        // The bool is encoded as the text "true" or "false" for both the PC and native routes.
        string strdontAdd = "true";
        if (dontAdd == false)
        {
            strdontAdd = "false";
        }
        if (ShareMethods.CheckPlatformIsPC())//PC端
        {
            UnityToPC.unityToPC._UserDragProDontAddLocal(strdontAdd);
        }
        else if (ShareMethods.CheckPlatformIsiOS())//iOS端
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _DragProDontAddLocal(strdontAdd);
            }
            else
            {
                UnityCallAndroid("_DragProDontAddLocal", strdontAdd);
            }
        }
    }

    /// <summary>
    /// 第一次点搬动点非法时
    /// </summary>
    public static void fnDragProDataErrorToiOS()
    {
        // The error notice is native only and takes no payload.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnDragProDataErrorToiOS");
        if (ShareMethods.CheckPlatformIsPC())//PC端
        {
        }
        else if (ShareMethods.CheckPlatformIsiOS())//iOS端
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _fnDragProDataError();
            }
            else
            {
                UnityCallAndroid("_fnDragProDataError", string.Empty);
            }
        }
    }

    /// <summary>
    /// 客户端弹出框，确定就不再搬产品
    /// </summary>
    public static void fnAlertMessageToiOS(string alertStr)
    {
        // The alert text goes to the native host unchanged; nothing is sent on PC.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnAlertMessageToiOS alertStr=" + alertStr);
        if (ShareMethods.CheckPlatformIsPC())//PC端
        {
        }
        else if (ShareMethods.CheckPlatformIsiOS())//iOS端
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _AlertMessageToiOS(alertStr);
            }
            else
            {
                UnityCallAndroid("_AlertMessageToiOS", alertStr);
            }
        }
    }

    /// <summary>
    /// 通知客户端拍照结束
    /// </summary>
    public static void fnAlertCaptureEffectPictureEnd()
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnAlertCaptureEffectPictureEnd");
        if (ShareMethods.CheckPlatformIsPC())//PC端
        {
            // PC is notified first. Other platforms are skipped entirely while
            // DrawRoomScript.isUnityMobileUI is set.
            UnityToPC.unityToPC._UserCaptureEffectPictureEnd();
        }
        else if (!DrawRoomScript.drawRoomScript.isUnityMobileUI)
        {
            if (ShareMethods.CheckPlatformIsiOS())//iOS端
            {
                if (ShareMethods.isIOSandAndroid())
                {
                    _CaptureEffectPictureEnd();
                }
                else
                {
                    UnityCallAndroid("_CaptureEffectPictureEnd", string.Empty);
                }
            }
        }
    }

    /// <summary>
    /// 通知客户端云渲染完成，并将结果传回iPad客户端
    /// </summary>
    public static void fnCreateCloudRenderResultEnd(string json)
    {
        // Cloud-render results go to both PC and native with the same JSON.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnCreateCloudRenderResultEnd json =" + json);

        if (ShareMethods.CheckPlatformIsPC())//PC端
        {
            UnityToPC.unityToPC._UserCreateCloudRenderResultEnd(json);
        }
        else if (ShareMethods.CheckPlatformIsiOS())//iOS端
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _CreateCloudRenderResultEnd(json);
            }
            else
            {
                UnityCallAndroid("_CreateCloudRenderResultEnd", json);
            }
        }
    }
    /// <summary>
    ///客户端生成特效小图
    /// </summary>
    public static void fnSendiOSCreateSmallImgByLocalPath(string json)
    {
        // Native only; asks the host to build a small image from a local path.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnSendiOSCreateSmallImgByLocalPath json =" + json);

        if (ShareMethods.CheckPlatformIsPC())//PC端
        {

        }
        else if (ShareMethods.CheckPlatformIsiOS())//iOS端
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _CreateSmallByLocalPath(json);
            }
            else
            {
                UnityCallAndroid("_CreateSmallByLocalPath", json);
            }
        }
    }

    /// <summary>
    /// 生成特效图，通知客户端添加数据
    /// </summary>
    /// <param name="json"></param>
    public static void fnCreateEffectPictureEndAddDB(string json)
    {
        // PC and native both receive the new effect-picture JSON.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnCreateEffectPictureEndAddDB json =" + json);

        if (ShareMethods.CheckPlatformIsPC())//PC端
        {
            UnityToPC.unityToPC._UserCreateEffectPictureEndAddDB(json);
        }
        else if (ShareMethods.CheckPlatformIsiOS())//iOS端
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _CreateEffectPictureEndAddDB(json);
            }
            else
            {
                UnityCallAndroid("_CreateEffectPictureEndAddDB", json);
            }
        }
    }

    /// <summary>
    /// 客户端第一次接收到左键拖拽产品
    /// </summary>
    public static void fnFristLeftDragProDontToiOS()
    {
        // The three "Dont" senders from here are native only and parameterless.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnFristLeftDragProDontToiOS");

        if (ShareMethods.CheckPlatformIsPC())//PC端
        {

        }
        else if (ShareMethods.CheckPlatformIsiOS())//iOS端
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _FristLeftDragProDontToiOS();
            }
            else
            {
                UnityCallAndroid("_FristLeftDragProDontToiOS", string.Empty);
            }
        }
    }

    /// <summary>
    /// 客户接受到内部创建房子的指令
    /// </summary>
    public static void fnFristCreateRoomDontToiOS()
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnFristCreateRoomDontToiOS");

        if (ShareMethods.CheckPlatformIsPC())//PC端
        {

        }
        else if (ShareMethods.CheckPlatformIsiOS())//iOS端
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _FristCreateRoomDontToiOS();
            }
            else
            {
                UnityCallAndroid("_FristCreateRoomDontToiOS", string.Empty);
            }
        }
    }

    /// <summary>
    /// 客户端接受到3d左键拖拽禁止通知
    /// </summary>
    public static void fnLeftDragPro3DDontToIOS()
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnLeftDragPro3DDontToIOS");

        if (ShareMethods.CheckPlatformIsPC())//PC端
        {

        }
        else if (ShareMethods.CheckPlatformIsiOS())//iOS端
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _LeftDragPro3DDontToIOS();
            }
            else
            {
                UnityCallAndroid("_LeftDragPro3DDontToIOS", string.Empty);
            }
        }
    }

    public static void fnInformCurrentHaveSomeRoom()
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnInformCurrentHaveSomeRoom");

        // The room JSON is built by the controller before the platform branch, so it is computed
        // even when nothing is sent.
        string strJson = CSencesController.Instance.fnInformCurrentHaveSomeRoom();
        if (ShareMethods.CheckPlatformIsPC())//PC端
        {
            UnityToPC.unityToPC._UserInformCurrentHaveSomeRoom(strJson);
        }
        else if (ShareMethods.CheckPlatformIsiOS())//iOS端
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _InformCurrentHaveSomeRoom(strJson);
            }
            else
            {
                UnityCallAndroid("_InformCurrentHaveSomeRoom", strJson);
            }
        }
    }

    /// <summary>
    /// 向2d发送物体信息
    /// </summary>
    public static void fnRenderingAllArticle()
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnRenderingAllArticle");

        // The JSON is built first. On PC nothing is sent, but the controller call still runs.
        string strJson = CSencesController.Instance.fnRenderingAllArticle();

        if (ShareMethods.CheckPlatformIsPC())//PC端
        {

        }
        else if (ShareMethods.CheckPlatformIsiOS())//iOS端
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _RenderingAllArticle(strJson);
            }
            else
            {
                UnityCallAndroid("_RenderingAllArticle", strJson);
            }
        }
    }

    /// <summary>
    /// An instance method, unlike the other senders, so callers need this component. It builds the
    /// same JSON as fnRenderingAllArticle but sends it to the total-price native entry.
    /// </summary>
    public void fnRenderingAllArticleTotalPrice()
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnRenderingAllArticleTotalPrice");

        string strJson = CSencesController.Instance.fnRenderingAllArticle();

        if (ShareMethods.CheckPlatformIsPC())//PC端
        {

        }
        else if (ShareMethods.CheckPlatformIsiOS())//iOS端
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _RenderingAllArticleTotalPrice(strJson);
            }
            else
            {
                UnityCallAndroid("_RenderingAllArticleTotalPrice", strJson);
            }
        }
    }

    /// <summary>
    /// 设置加载界面横屏竖屏
    /// </summary>
    /// <param name="value"></param>
    public static void fnSetLoading(string value)
    {
        // The orientation value goes to PC or native unchanged.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnSetLoading value =" + value);


        if (ShareMethods.CheckPlatformIsPC())//PC端
        {
            UnityToPC.unityToPC._UserSetLoadingView(value);
        }
        else if (ShareMethods.CheckPlatformIsiOS())//iOS端
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _SetLoadingView(value);
            }
            else
            {
                UnityCallAndroid("_SetLoadingView", value);
            }
        }
    }

    /// <summary>
    /// 创建波打线带参数
    /// </summary>
    public static void fnCreateBoDaXianMessageToiOS()
    {
        // A parameterless request. On the non-native route the name is sent with an empty string.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnCreateBoDaXianMessageToiOS");
        if (ShareMethods.CheckPlatformIsPC())//PC端
        {
            UnityToPC.unityToPC._UserCreateBoDaXianMessageToiOS();
        }
        else if (ShareMethods.CheckPlatformIsiOS())//iOS端
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _CreateBoDaXianMessageToiOS();
            }
            else
            {
                UnityCallAndroid("_CreateBoDaXianMessageToiOS", string.Empty);
            }
        }
    }

    public static void fnCiZhuanViewMessageToiOS(string jsonvalue)
    {
        // Tile view data goes to both PC and native.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnCiZhuanViewMessageToiOS json =" + jsonvalue);

        if (ShareMethods.CheckPlatformIsPC())//PC端
        {
            UnityToPC.unityToPC._UserCiZhuanViewMessageToiOS(jsonvalue);
        }
        else if (ShareMethods.CheckPlatformIsiOS())//iOS端
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _CiZhuanViewMessageToiOS(jsonvalue);
            }
            else
            {
                UnityCallAndroid("_CiZhuanViewMessageToiOS", jsonvalue);
            }
        }
    }

    /// <summary>
    /// 告知2D创建波打线带参数
    /// </summary>
    public static void fnBoDaXianMessageToiOS(string jsonvalue)
    {
        // The border-line parameters go to both PC and native.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnBoDaXianMessageToiOS json =" + jsonvalue);

        if (ShareMethods.CheckPlatformIsPC())//PC端
        {
            UnityToPC.unityToPC._UserBoDaXianMessageToiOS(jsonvalue);
        }
        else if (ShareMethods.CheckPlatformIsiOS())//iOS端
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _BoDaXianMessageToiOS(jsonvalue);
            }
            else
            {
                UnityCallAndroid("_BoDaXianMessageToiOS", jsonvalue);
            }
        }
    }

    /// <summary>
    /// 绘制波打线完成
    /// </summary>
    /// <param name="value"></param>
    public static void fnHandBoDaXianCompleteToiOS(string value)
    {
        // Completion of hand-drawn border lines, sent to both PC and native.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnHandBoDaXianCompleteToiOS json =" + value);

        if (ShareMethods.CheckPlatformIsPC())//PC端
        {
            UnityToPC.unityToPC._UserHandBoDaXianComplete(value);
        }
        else if (ShareMethods.CheckPlatformIsiOS())//iOS端
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _HandBoDaXianComplete(value);
            }
            else
            {
                UnityCallAndroid("_HandBoDaXianComplete", value);
            }
        }
    }

    public static void fnCurrentAroundDataToiOS(string value)
    {
        // Around data goes to PC and native. The inbound request is fnGetCurrentAroundData.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnCurrentAroundDataToiOS json =" + value);

        if (ShareMethods.CheckPlatformIsPC())//PC端
        {
            UnityToPC.unityToPC._UserCurrentAroundData(value);
        }
        else if (ShareMethods.CheckPlatformIsiOS())//iOS端
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _CurrentAroundData(value);
            }
            else
            {
                UnityCallAndroid("_CurrentAroundData", value);
            }
        }
    }

    public static void fnCurrentGroupDataToiOS(string value)
    {
        // Group data goes to PC through the double-underscore __UserCurrentGroupData.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnCurrentGroupDataToiOS json =" + value);

        if (ShareMethods.CheckPlatformIsPC())//PC端
        {
            UnityToPC.unityToPC.__UserCurrentGroupData(value);
        }
        else if (ShareMethods.CheckPlatformIsiOS())//iOS端
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _CurrentGroupData(value);
            }
            else
            {
                UnityCallAndroid("_CurrentGroupData", value);
            }
        }
    }

    public static void fnSplitGroupAlertToiOS()
    {
        // The split-group alert goes to PC and native. The confirmation returns through
        // ConfirmSplitGroup.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnSplitGroupAlertToiOS");

        if (ShareMethods.CheckPlatformIsPC())//PC端
        {
            UnityToPC.unityToPC._UserSplitGroupAlert();
        }
        else if (ShareMethods.CheckPlatformIsiOS())//iOS端
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _SplitGroupAlert();
            }
            else
            {
                UnityCallAndroid("_SplitGroupAlert", string.Empty);
            }
        }
    }

    public static void fnFurnitureAlignAlertToiOS()
    {
    }

    /// <summary>
    /// 告知客户端显示画墙时的提示信息
    /// </summary>
    /// <param name="str"></param>
    public static void fnSetDrawWallHelpMessageToiOS(string str)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnFurnitureAlignAlertToiOS");
        // The help text is native only.
        if (ShareMethods.CheckPlatformIsPC())//PC端
        {

        }
        else if (ShareMethods.CheckPlatformIsiOS())//iOS端
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _SetDrawWallHelpMessage(str);
            }
            else
            {
                UnityCallAndroid("_SetDrawWallHelpMessage", str);
            }
        }
    }

    /// <summary>
    /// 不是组合家具时
    /// </summary>
    /// <param name="isShow"></param>
    public static void fnSetZuHeBtnShowOrHiddenToiOS(bool isShow)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnSetZuHeBtnShowOrHiddenToiOS isshow =" + isShow);

        // true becomes "1" and false "0". PC receives it regardless, while other platforms are
        // skipped when isUnityMobileUI is set.
        string isShowText = "0";
        if (isShow)
        {
            isShowText = "1";
        }
        if (ShareMethods.CheckPlatformIsPC())//PC端
        {
            UnityToPC.unityToPC._UserSetZuHeBtnShowOrHidden(isShowText);
        }
        else if (!DrawRoomScript.drawRoomScript.isUnityMobileUI)
        {
            if (ShareMethods.CheckPlatformIsiOS())//iOS端
            {
                if (ShareMethods.isIOSandAndroid())
                {
                    _SetZuHeBtnShowOrHidden(isShowText);
                }
                else
                {
                    UnityCallAndroid("_SetZuHeBtnShowOrHidden", isShowText);
                }
            }
        }
    }

    /// <summary>
    /// 告知ios客户端是否需要显示云渲染按钮  false---不显示  true---显示
    /// </summary>
    /// <param name="isRender"></param>
    public static void fnSetCloudRenderBtnStatusToiOS(bool isRender)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnSetCloudRenderBtnStatusToiOS isRender =" + isRender);

        // true becomes "1" and false "0", sent to PC or native.
        string isRenderText = "0";
        if (isRender)
        {
            isRenderText = "1";
        }
        if (ShareMethods.CheckPlatformIsPC())//PC端
        {
            UnityToPC.unityToPC._UserSetCloudRenderBtnStatus(isRenderText);
        }
        else if (ShareMethods.CheckPlatformIsiOS())//iOS端
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _SetCloudRenderBtnStatus(isRenderText);
            }
            else
            {
                UnityCallAndroid("_SetCloudRenderBtnStatus", isRenderText);
            }
        }
    }

    /// <summary>
    /// 向客户端发送天空盒数据
    /// </summary>
    public static void fnReturnPanoramas(string str)
    {
        // Panorama data is native only.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnReturnPanoramas str =" + str);

        if (ShareMethods.CheckPlatformIsPC())//PC端
        {
        }
        else if (ShareMethods.CheckPlatformIsiOS())//iOS端
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _ReturnPanoramas(str);
            }
            else
            {
                UnityCallAndroid("_ReturnPanoramas", str);
            }
        }
    }

    /// <summary>
    /// 发送当前户型的guid给客户端
    /// </summary>
    /// <param name="guid"></param>
    public static void fnCurrentHouseLayoutGUIDToIOS(string guid)
    {
        // The GUID text goes to PC and native unchanged.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnCurrentHouseLayoutGUIDToIOS guid =" + guid);

        if (ShareMethods.CheckPlatformIsPC())//PC端
        {
            UnityToPC.unityToPC._UserCurrentHouseLayoutGUID(guid);
        }
        else if (ShareMethods.CheckPlatformIsiOS())//iOS端
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _CurrentHouseLayoutGUID(guid);
            }
            else
            {
                UnityCallAndroid("_CurrentHouseLayoutGUID", guid);
            }
        }
    }

    /// <summary>
    /// 暗藏遮罩
    /// </summary>
    public static void fnDeleteLoadingBoxMessageToIOS()
    {
        // Removes the host's loading mask on PC or native. The inbound DeleteLoadingBoxTo acts
        // inside Unity.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnDeleteLoadingBoxMessageToIOS");

        if (ShareMethods.CheckPlatformIsPC())//PC端
        {
            UnityToPC.unityToPC._UserDeleteLoadingBoxMessage();
        }
        else if (ShareMethods.CheckPlatformIsiOS())//iOS端
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _DeleteLoadingBoxMessage();
            }
            else
            {
                UnityCallAndroid("_DeleteLoadingBoxMessage", string.Empty);
            }
        }
    }

    /// <summary>
    /// 双击画吊顶
    /// </summary>
    public static void fnDoubleCeilingPartitionToiOS()
    {
        // A parameterless double-click ceiling notice for PC and native.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnDoubleCeilingPartitionToiOS");

        if (ShareMethods.CheckPlatformIsPC())//PC端
        {
            UnityToPC.unityToPC._UserDoubleCeilingPartition();
        }
        else if (ShareMethods.CheckPlatformIsiOS())//iOS端
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _DoubleCeilingPartition();
            }
            else
            {
                UnityCallAndroid("_DoubleCeilingPartition", string.Empty);
            }
        }
    }

    /// <summary>
    /// 双击修改吊顶，发送信息到客户端
    /// </summary>
    /// <param name="jsonvalue"></param>
    public static void fnDoubleCeilingPartitionModifyToiOS(string jsonvalue)
    {
        // The ceiling modification JSON goes to PC and native.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnDoubleCeilingPartitionModifyToiOS json =" + jsonvalue);

        if (ShareMethods.CheckPlatformIsPC())//PC端
        {
            UnityToPC.unityToPC._UserDoubleCeilingPartitionModify(jsonvalue);
        }
        else if (ShareMethods.CheckPlatformIsiOS())//iOS端
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _DoubleCeilingPartitionModify(jsonvalue);
            }
            else
            {
                UnityCallAndroid("_DoubleCeilingPartitionModify", jsonvalue);
            }
        }
    }

    /// <summary>
    /// 通知客户端吊顶结束了
    /// </summary>
    public static void fnDrawCeilingPartitionEndToiOS()
    {
        // Ceiling drawing has ended; parameterless.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnDrawCeilingPartitionEndToiOS");

        if (ShareMethods.CheckPlatformIsPC())//PC端
        {
            UnityToPC.unityToPC._UserDrawCeilingPartitionEnd();
        }
        else if (ShareMethods.CheckPlatformIsiOS())//iOS端
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _DrawCeilingPartitionEnd();
            }
            else
            {
                UnityCallAndroid("_DrawCeilingPartitionEnd", string.Empty);
            }
        }
    }

    /// <summary>
    /// 向客户端发送退出编辑吊顶的请求
    /// </summary>
    /// <param name="jsonvalue"></param>
    public static void fnExitCeilingDrawFeedbackInformationToiOS(string jsonvalue)
    {
        // The exit-request information goes to PC and native. The inbound reply path is
        // fnExitCeilingDrawRequest.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnExitCeilingDrawFeedbackInformationToiOS jsonvalue =" + jsonvalue);

        if (ShareMethods.CheckPlatformIsPC())//PC端
        {
            UnityToPC.unityToPC._UserExitCeilingDrawFeedbackInformation(jsonvalue);
        }
        else if (ShareMethods.CheckPlatformIsiOS())//iOS端
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _ExitCeilingDrawFeedbackInformation(jsonvalue);
            }
            else
            {
                UnityCallAndroid("_ExitCeilingDrawFeedbackInformation", string.Empty);
            }
        }
    }

    public static void fnCloseCeilingDrawViewToiOS()
    {
        // Native only; closes the host's ceiling draw view.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnCloseCeilingDrawViewToiOS");

        if (ShareMethods.CheckPlatformIsPC())//PC端
        {

        }
        else if (ShareMethods.CheckPlatformIsiOS())//iOS端
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _CloseCeilingDrawView();
            }
            else
            {
                UnityCallAndroid("_CloseCeilingDrawView", string.Empty);
            }
        }
    }

    /// <summary>
    /// 客户端快照搬运界面的接口提问
    /// </summary>
    /// <param name="jsonvalue"></param>
    public static void fnCheckQuickCopyIsInRoomToIOS(string jsonvalue)
    {
        // Native only; quick-copy room check data.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnCheckQuickCopyIsInRoomToIOS jsonvalue =" + jsonvalue);

        if (ShareMethods.CheckPlatformIsPC())//PC端
        {

        }
        else if (ShareMethods.CheckPlatformIsiOS())//iOS端
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _CheckQuickCopyIsInRoom(jsonvalue);
            }
            else
            {
                UnityCallAndroid("_CheckQuickCopyIsInRoom", string.Empty);
            }
        }
    }

    public static void fnQuickCopyShowroomLoadCompleteToIOS()
    {
        // The per-showroom completion is parameterless. The all-complete sender below carries
        // JSON.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnQuickCopyShowroomLoadCompleteToIOS");
        if (ShareMethods.CheckPlatformIsPC())//PC端
        {

        }
        else if (ShareMethods.CheckPlatformIsiOS())//iOS端
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _QuickCopyShowroomLoadComplete();
            }
            else
            {
                UnityCallAndroid("_QuickCopyShowroomLoadComplete", string.Empty);
            }
        }
    }

    public static void fnQuickCopyShowroomLoadAllCompleteToIOS(string jsonvalue)
    {
        // Native only; the final quick-copy completion with its JSON.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnQuickCopyShowroomLoadAllCompleteToIOS json =" + jsonvalue);

        if (ShareMethods.CheckPlatformIsPC())//PC端
        {

        }
        else if (ShareMethods.CheckPlatformIsiOS())//iOS端
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _QuickCopyShowroomLoadAllComplete(jsonvalue);
            }
            else
            {
                UnityCallAndroid("_QuickCopyShowroomLoadAllComplete", jsonvalue);
            }
        }
    }

    public static void fnEnterHomeEndToiOS()
    {
        // Native only; parameterless.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnEnterHomeEndToiOS");

        if (ShareMethods.CheckPlatformIsPC())//PC端
        {

        }
        else if (ShareMethods.CheckPlatformIsiOS())//iOS端
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _EnterHomeEnd();
            }
            else
            {
                UnityCallAndroid("_EnterHomeEnd", string.Empty);
            }
        }
    }

    public static void fnCloseSetLightEndToiOS()
    {
        // Native only; closing the light settings has finished.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnCloseSetLightEndToiOS");

        if (ShareMethods.CheckPlatformIsPC())//PC端
        {

        }
        else if (ShareMethods.CheckPlatformIsiOS())//iOS端
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _CloseSetLightEnd();
            }
            else
            {
                UnityCallAndroid("_CloseSetLightEnd", string.Empty);
            }
        }
    }

    public static void fnClickLightToiOS(string jsonvalue)
    {
        // Light clicks go to PC and native.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnClickLightToiOS json =" + jsonvalue);

        if (ShareMethods.CheckPlatformIsPC())//PC端
        {
            UnityToPC.unityToPC._UserClickLight(jsonvalue);
        }
        else if (ShareMethods.CheckPlatformIsiOS())//iOS端
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _ClickLight(jsonvalue);
            }
            else
            {
                UnityCallAndroid("_ClickLight", jsonvalue);
            }
        }
    }

    public static void fnClickSunToiOS(string jsonvalue)
    {
        // Sun clicks go to PC and native.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnClickSunToiOS json =" + jsonvalue);

        if (ShareMethods.CheckPlatformIsPC())//PC端
        {
            UnityToPC.unityToPC._UserClickSun(jsonvalue);
        }
        else if (ShareMethods.CheckPlatformIsiOS())//iOS端
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _ClickSun(jsonvalue);
            }
            else
            {
                UnityCallAndroid("_ClickSun", jsonvalue);
            }
        }
    }

    public static void fnfinishScaleRoomToIOS()
    {
        // Native only; room scaling has finished.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnfinishScaleRoomToIOS");

        if (ShareMethods.CheckPlatformIsPC())//PC端
        {

        }
        else if (ShareMethods.CheckPlatformIsiOS())//iOS端
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _finishScaleRoom();
            }
            else
            {
                UnityCallAndroid("_finishScaleRoom", string.Empty);
            }
        }
    }

    public static void fnfinishLoad3DToIOS()
    {
        // Native only; 3D loading has finished.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnfinishLoad3DToIOS");

        if (ShareMethods.CheckPlatformIsPC())//PC端
        {

        }
        else if (ShareMethods.CheckPlatformIsiOS())//iOS端
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _finishLoad3D();
            }
            else
            {
                UnityCallAndroid("_finishLoad3D", string.Empty);
            }
        }
    }

    public static void fnChangeFloorMarkOrWallMarkSizetoIOS(string jsonvalue)
    {
        // Native only; mark size data.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnChangeFloorMarkOrWallMarkSizetoIOS json =" + jsonvalue);

        if (ShareMethods.CheckPlatformIsPC())//PC端
        {

        }
        else if (ShareMethods.CheckPlatformIsiOS())//iOS端
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _ChangeFloorOrWallMark(jsonvalue);
            }
            else
            {
                UnityCallAndroid("_ChangeFloorOrWallMark", jsonvalue);
            }
        }
    }

    public static void fnUndoOrRedoDisplayStatustoIOS(string jsonvalue)
    {
        // Undo and redo button states go to PC and native.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnUndoOrRedoDisplayStatustoIOS json =" + jsonvalue);

        if (ShareMethods.CheckPlatformIsPC())//PC端
        {
            UnityToPC.unityToPC._UserUndoRedoDisplayStatus(jsonvalue);
        }
        else if (ShareMethods.CheckPlatformIsiOS())//iOS端
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _UndoRedoDisplayStatus(jsonvalue);
            }
            else
            {
                UnityCallAndroid("_UndoRedoDisplayStatus", jsonvalue);
            }
        }
    }

    public static void fnShowEnterDecoAlertToIOS()
    {
        // A native-only alert with no payload.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnShowEnterDecoAlertToIOS");
        if (ShareMethods.CheckPlatformIsPC())//PC端
        {
        }
        else if (ShareMethods.CheckPlatformIsiOS())//iOS端
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _ShowEnterDecoAlert();
            }
            else
            {
                UnityCallAndroid("_ShowEnterDecoAlert", string.Empty);
            }
        }
    }

    //点击2D切换楼间距
    public static void fnTapMarginLinetoIOS(string strJSON)
    {
        // Native only; sends the selected spacing line.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnTapMarginLinetoIOS json =" + strJSON);
        if (ShareMethods.CheckPlatformIsPC())//PC端
        {
        }
        else if (ShareMethods.CheckPlatformIsiOS())//iOS端
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _ChangeMarginNum(strJSON);
            }
            else
            {
                UnityCallAndroid("_ChangeMarginNum", strJSON);
            }
        }
    }

    /// <summary>
    /// iOS录制屏幕
    /// </summary>
    /// <param name="strJSON"></param>
    public static void fnHelpTypetoIOS(string strJSON) //精准绘图
    {
        // Native only; the precise-drawing guide type.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnHelpTypetoIOS json =" + strJSON);
        if (ShareMethods.CheckPlatformIsPC())//PC端
        {
        }
        else if (ShareMethods.CheckPlatformIsiOS())//iOS端
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _returnJingZhunGuide(strJSON);
            }
            else
            {
                UnityCallAndroid("_returnJingZhunGuide", strJSON);
            }
        }

    }

    public void fnSkipHelp()
    {
        // A skip request from the host; no payload.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnSkipHelp");
        CSencesController.Instance.fnSkipHelpToU3d();
    }

    public static void fnFreeDrawHelpType(string strJSON) //自由绘图
    {
        // Native only; the free-drawing guide type.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnFreeDrawHelpType json=" + strJSON);
        if (ShareMethods.CheckPlatformIsPC())//PC端
        {
        }
        else if (ShareMethods.CheckPlatformIsiOS())//iOS端
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _returnFreeDrawGuide(strJSON);
            }
            else
            {
                UnityCallAndroid("_returnFreeDrawGuide", strJSON);
            }
        }
    }


    public static void fnReturnJingZhunDrawSecondDoorPointToiOS()
    {
        // The door-point and door notices are native only and parameterless.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnReturnJingZhunDrawSecondDoorPointToiOS");






        if (ShareMethods.CheckPlatformIsPC())//PC端
        {
        }
        else if (ShareMethods.CheckPlatformIsiOS())//iOS端
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _returnJingZhunDrawSecondDoorPoint();
            }
            else
            {
                UnityCallAndroid("_returnJingZhunDrawSecondDoorPoint", string.Empty);
            }
        }
    }


    public static void fnReturnJingZhunDrawSecondDoorToiOS()
    {
        // Native only; parameterless.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnReturnJingZhunDrawSecondDoorToiOS");
        if (ShareMethods.CheckPlatformIsPC())//PC端
        {
        }
        else if (ShareMethods.CheckPlatformIsiOS())//iOS端
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _returnJingZhunDrawSecondDoor();
            }
            else
            {
                UnityCallAndroid("_returnJingZhunDrawSecondDoor", string.Empty);
            }
        }
    }

    /// <summary>
    /// 因为搬动时出错所以不走创建mark流程
    /// </summary>
    public static void fnDragMarkDontAddToiOS(bool dontAdd)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnDragMarkDontAddToiOS bool =" + dontAdd);

        // The bool is encoded as the text "true" or "false" and sent to the native host only.
        string strdontAdd = "true";
        if (dontAdd == false)
        {
            strdontAdd = "false";
        }

        if (ShareMethods.CheckPlatformIsPC())//PC端
        {
        }
        else if (ShareMethods.CheckPlatformIsiOS())//iOS端
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _DragMarkDontAddLocal(strdontAdd);
            }
            else
            {
                UnityCallAndroid("_DragMarkDontAddLocal", strdontAdd);
            }
        }
    }

    public void fnChangeProduct(string productID)
    {
    }

    public void fnDeleteFloorTopWallPaperWithProduct()
    {
    }

    /// <summary>
    /// 编辑窗口删除产品
    /// </summary>
    public void fnDeleteProductFromCClient()
    {
        // The edit-window product commands write no log. Delete takes no value; mirror and
        // rotation forward their value text.
        CSencesController.Instance.fnDeleteProductFromCClientToU3D();
    }

    /// <summary>
    /// 编辑窗口镜像产品
    /// </summary>
    public void fnMirrorProductFromCClient(string cValue)
    {
        CSencesController.Instance.fnMirrorProductFromCClientToU3D(cValue);
    }

    /// <summary>
    /// 编辑窗口旋转产品
    /// </summary>
    public void fnRotationProductFromCClient(string cValue)
    {
        CSencesController.Instance.fnRotationProductFromCClientToU3D(cValue);
    }

    /// <summary>
    /// 专辑自动吸附
    /// </summary>
    /// <param name="strJSON"></param>
    public static void fnreturnDownloadNum2DToiOS(string strJSON)
    {
        // The download-count and single-room-cancel senders write no log and are native only.
        if (ShareMethods.CheckPlatformIsPC())//PC端
        {
        }
        else if (ShareMethods.CheckPlatformIsiOS())//iOS端
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _returnDownloadNum2D(strJSON);
            }
            else
            {
                UnityCallAndroid("_returnDownloadNum2D", strJSON);
            }
        }
    }

    public static void fnreturnDownloadNum3DToiOS(string strJSON)
    {
        if (ShareMethods.CheckPlatformIsPC())//PC端
        {
        }
        else if (ShareMethods.CheckPlatformIsiOS())//iOS端
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _returnDownloadNum3D(strJSON);
            }
            else
            {
                UnityCallAndroid("_returnDownloadNum3D", strJSON);
            }
        }
    }
    public static void fnreturnCancleSingleRoomToiOS(string strJSON)
    {
        if (ShareMethods.CheckPlatformIsPC())//PC端
        {
        }
        else if (ShareMethods.CheckPlatformIsiOS())//iOS端
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _returnCancleSingleRoom(strJSON);
            }
            else
            {
                UnityCallAndroid("_returnCancleSingleRoom", strJSON);
            }
        }
    }
    public void fncancelReturn2DEmpty3DResource()
    {
        // The cancel and SuDa requests take no payload and write no log.
        CSencesController.Instance.fncancelReturn2DEmpty3DResourceToU3D();
    }
    public void fnCancelSuDa()
    {
        CSencesController.Instance.fnCancelSuDaToU3D();
    }

    public static void fnQuickCopyCancleCompleteToIos()
    {
        // Native only; quick-copy cancellation is complete.
        if (ShareMethods.CheckPlatformIsPC())//PC端
        {

        }
        else if (ShareMethods.CheckPlatformIsiOS())//iOS端
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _QuickCopyCancleComplete();
            }
            else
            {
                UnityCallAndroid("_QuickCopyCancleComplete", string.Empty);
            }
        }
    }

    public void fnNoopsychePut(string num)
    {
        // The count text is forwarded without logging.
        CSencesController.Instance.fnNoopsychePutToU3D(num);
    }

    public static void _returnRoomStyleAndTypeID3DTOIOS(string json)
    {
        // Writes no log. PC gets _UserReturnRoomStyleAndTypeID.
        if (ShareMethods.CheckPlatformIsPC())//PC端
        {
            UnityToPC.unityToPC._UserReturnRoomStyleAndTypeID(json);
        }
        else if (ShareMethods.CheckPlatformIsiOS())//iOS端
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _returnRoomStyleAndTypeID(json);
            }
            else
            {
                UnityCallAndroid("_returnRoomStyleAndTypeID", json);
            }
        }
    }

    public static void fnIsApplyNoopsuchePut3DtoIOS(string num)
    {
        // Writes no log. PC gets _UserReturnIsApplyNoopsuchePut with the same text.
        if (ShareMethods.CheckPlatformIsPC())//PC端
        {
            UnityToPC.unityToPC._UserReturnIsApplyNoopsuchePut(num);
        }
        else if (ShareMethods.CheckPlatformIsiOS())//iOS端
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _returnIsApplyNoopsuchePut(num);
            }
            else
            {
                UnityCallAndroid("_returnIsApplyNoopsuchePut", num);
            }
        }
    }

    public static void fnShowNoopsuchePutUnAddProductID3DtoIOS(string num)
    {
        // Native only, with no log.
        if (ShareMethods.CheckPlatformIsPC())//PC端
        {
        }
        else if (ShareMethods.CheckPlatformIsiOS())//iOS端
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _ShowNoopsuchePutUnAddProductID(num);
            }
            else
            {
                UnityCallAndroid("_ShowNoopsuchePutUnAddProductID", num);
            }
        }
    }
    public void fnReturnIszhinengbaifang()
    {
        // The requests from here to fnRenturnHardOutfitData take no payload and write no log.
        CSencesController.Instance.fnReturnIszhinengbaifangToU3D();
    }

    public void fnPaiZhao()
    {
        CSencesController.Instance.fnPaiZhaoTo3D();
    }

    public void fnRenturnHardOutfitData()
    {
        CSencesController.Instance.fnRenturnHardOutfitDataTo3D();
    }
    public void fnCloseDoorWinHoleEditView()
    {
        //窗口消失
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnCloseDoorWinHoleEditView");

        // Closes the door, window and hole edit view; no payload.
        CSencesController.Instance.fnCloseDoorWinHoleEditViewTo3D();
    }

    public void fnCurChangeDoorWinHoleSizeType(string json)
    {
        //在窗口改变洞口大小类型的改变
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnCurChangeDoorWinHoleSizeType json =" + json);

        // Size-type changes are forwarded as the raw JSON.
        CSencesController.Instance.fnCurChangeDoorWinHoleSizeTypeTo3D(json);
    }
    public void fnExportCadGetHouseData()
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnExportCadGetHouseData");


        // No payload. The house data returns through _returnExportCadHouseData3DToIOS.
        CSencesController.Instance.fnExportCadGetHouseDataTO3D();
    }

    public void fnSendPopViewRect(string json)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnSendPopViewRect json=" + json);
        // The popup rectangle JSON is forwarded unchanged.
        CSencesController.Instance.fnSendPopViewRectTO3D(json);
    }
    public static void _returnExportCadHouseData3DToIOS(string json)
    {
        // Native only; the exported CAD data is logged first.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("_returnExportCadHouseData3DToIOS json=" + json);

        if (ShareMethods.CheckPlatformIsPC())//PC端
        {

        }
        else if (ShareMethods.CheckPlatformIsiOS())//iOS端
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _returnExportCadHouseData(json);
            }
            else
            {
                UnityCallAndroid("_returnExportCadHouseData", json);
            }
        }
    }

    public static void _curIsSettingRoomAllWalls3DToIOS(string json)
    {
        // Native only; the wall-setting state is logged first.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("_curIsSettingRoomAllWalls3DToIOS json=" + json);

        if (ShareMethods.CheckPlatformIsPC())//PC端
        {

        }
        else if (ShareMethods.CheckPlatformIsiOS())//iOS端
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _curIsSettingRoomAllWalls(json);
            }
            else
            {
                UnityCallAndroid("_curIsSettingRoomAllWalls", json);
            }
        }
    }
    public static void _ShowDeleteZhuangXiuDingWeiAlertView3DToIOS(string json)
    {
        // Native only; the locate-delete alert.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("_ShowDeleteZhuangXiuDingWeiAlertView3DToIOS json=" + json);

        if (ShareMethods.CheckPlatformIsPC())//PC端
        {

        }
        else if (ShareMethods.CheckPlatformIsiOS())//iOS端
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _ShowDeleteZhuangXiuDingWeiAlertView(json);
            }
            else
            {
                UnityCallAndroid("_ShowDeleteZhuangXiuDingWeiAlertView", json);
            }
        }
    }

    public static void fnreturnJingZhunClickRoomByValuetoIOS(string strJSON)
    {
        // Native only; the clicked-room value is logged first.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnreturnJingZhunClickRoomByValuetoIOS strJSON=" + strJSON);
        if (ShareMethods.CheckPlatformIsPC())//PC端
        {
        }
        else if (ShareMethods.CheckPlatformIsiOS())//iOS端
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _returnJingZhunClickRoomByValue(strJSON);
            }
            else
            {
                UnityCallAndroid("_returnJingZhunClickRoomByValue", strJSON);
            }
        }
    }

    /// <summary>
    /// 通知3d修改房间属性（地板材质和踢脚线示意图）
    /// </summary>
    /// <param name="json"></param>
    public void fnModifyRoomProperties(string json)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnModifyRoomProperties strJSON=" + json);

        // Room property edits are forwarded as the raw JSON.
        CSencesController.Instance.fnModifyRoomPropertiesTO3D(json);
    }

    /// <summary>
    /// 客户端设置3D户型长按隐藏跨度
    /// </summary>
    public static void fnLongpressDeleteWalltoIOS()
    {
        // The long-press notices go to PC and native. The non-native route passes a single space
        // rather than an empty string.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnLongpressDeleteWalltoIOS");
        if (ShareMethods.CheckPlatformIsPC())//PC端
        {
            UnityToPC.unityToPC._UserLongpressDeleteWall();
        }
        else if (ShareMethods.CheckPlatformIsiOS())//iOS端
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _LongpressDeleteWall();
            }
            else
            {
                UnityCallAndroid("_LongpressDeleteWall", " ");
            }
        }
    }

    /// <summary>
    /// 客户端设置3D户型长按隐藏房间面积
    /// </summary>
    public static void fnLongpressDeleteRoomtoIOS()
    {
        // Same routing as fnLongpressDeleteWalltoIOS.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnLongpressDeleteRoomtoIOS");
        if (ShareMethods.CheckPlatformIsPC())//PC端
        {
            UnityToPC.unityToPC._UserLongpressDeleteRoom();
        }
        else if (ShareMethods.CheckPlatformIsiOS())//iOS端
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _LongpressDeleteRoom();
            }
            else
            {
                UnityCallAndroid("_LongpressDeleteRoom", " ");
            }
        }
    }

    public void fnModify2DWall(string json)
    {
        // Forwards to the same controller method as fnModify2dWall.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnModify2DWall json" + json);
        CSencesController.Instance.fnUserModify2dWall(json);
    }


    public static void fnJingZhunRuHuMenToastToIOS(string json)
    {
        // The two JingZhun toasts are native only.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnJingZhunRuHuMenToastToIOS json" + json);
        if (ShareMethods.CheckPlatformIsPC())//PC端
        {

        }
        else if (ShareMethods.CheckPlatformIsiOS())//iOS端
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _JingZhunRuHuMenToast(json);
            }
            else
            {
                UnityCallAndroid("_JingZhunRuHuMenToast", json);
            }
        }
    }

    public static void fnJingZhunQiangBiaoDiBiaoToastToIOS(string json)
    {
        // Native only; shares the toast pattern above.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnJingZhunQiangBiaoDiBiaoToastToIOS json" + json);
        if (ShareMethods.CheckPlatformIsPC())//PC端
        {

        }
        else if (ShareMethods.CheckPlatformIsiOS())//iOS端
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _JingZhunQiangBiaoDiBiaoToast(json);
            }
            else
            {
                UnityCallAndroid("_JingZhunQiangBiaoDiBiaoToast", json);
            }
        }
    }

    public static void fnNewAlertCommonToasttoIOS(string json)
    {
        // A common toast for PC and native.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnNewAlertCommonToasttoIOS json" + json);
        if (ShareMethods.CheckPlatformIsPC())//PC端
        {
            UnityToPC.unityToPC._newAlertCommonToast(json);
        }
        else if (ShareMethods.CheckPlatformIsiOS())//iOS端
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _newAlertCommonToast(json);
            }
            else
            {
                UnityCallAndroid("_newAlertCommonToast", json);
            }
        }
    }

    /// <summary>
    /// 向客户端发送，当前商品使用详情id,如果是专题房间这个id必定为空
    /// </summary>
    /// <param name="id"></param>
    public static void _returnUnuserdProducts3DTOIOS(string id)
    {
        // Writes no log. The id goes to PC and native unchanged.
        if (ShareMethods.CheckPlatformIsPC())//PC端
        {
            UnityToPC.unityToPC._UserReturnUnuserdProducts(id);
        }
        else if (ShareMethods.CheckPlatformIsiOS())//iOS端
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _returnUnuserdProducts(id);
            }
            else
            {
                UnityCallAndroid("_returnUnuserdProducts", id);
            }
        }
    }

    public static void _returniOSAiRoomHaveDataIsContinue3DTOIOS(string num)
    {
        // The AI-room continue prompt goes to PC and native. The host answer arrives at
        // fnAiRoomIsContinue.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("_returniOSAiRoomHaveDataIsContinue3DTOIOS json" + num);
        if (ShareMethods.CheckPlatformIsPC())//PC端
        {
            UnityToPC.unityToPC._UserReturniOSAiRoomHaveDataIsContinue(num);
        }
        else if (ShareMethods.CheckPlatformIsiOS())//iOS端
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _returniOSAiRoomHaveDataIsContinue(num);
            }
            else
            {
                UnityCallAndroid("_returniOSAiRoomHaveDataIsContinue", num);
            }
        }
    }

    public static void fnreturnAiRoomCompleteToiOS()
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnreturnCancleSingleRoomToiOS");
        // A parameterless completion notice for PC and native.
        if (ShareMethods.CheckPlatformIsPC())//PC端
        {
            UnityToPC.unityToPC._UserReturnAiRoomComplete();
        }
        else if (ShareMethods.CheckPlatformIsiOS())//iOS端
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _returnAiRoomComplete();
            }
            else
            {
                UnityCallAndroid("_returnAiRoomComplete", string.Empty);
            }
        }
    }
    public static void fnreturnAiRoomCurLoadingNumToiOS(string str)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnreturnCancleSingleRoomToiOS");
        // Native only; the loading progress text.
        if (ShareMethods.CheckPlatformIsPC())//PC端
        {
        }
        else if (ShareMethods.CheckPlatformIsiOS())//iOS端
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _returnAiRoomCurLoadingNum(str);
            }
            else
            {
                UnityCallAndroid("_returnAiRoomCurLoadingNum", str);
            }
        }
    }

    public void fnGetShareAIRoomData()
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnGetShareAIRoomData");
        // The AI-room inbound methods forward the share request, drag updates, drag end and the
        // continue answer to their IOSTOU3D controller methods.
        CSencesController.Instance.fnGetShareAIRoomDataIOSTOU3D();
    }

    public void fnAIRoomDragUpDate(string coordinate)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnAIRoomDragUpDate json =" + coordinate);
        CSencesController.Instance.fnAIRoomDragUpdateIOSTOU3D(coordinate);
    }

    public void fnAIRoomDragEnd(string AIRoomID)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnAIRoomDragEnd json =" + AIRoomID);
        CSencesController.Instance.fnAIRoomDragEndIOSTOU3D(AIRoomID);
    }

    public void fnAiRoomIsContinue(string num)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnAiRoomIsContinue json =" + num);
        CSencesController.Instance.fnAiRoomIsContinueIOSTOU3D(num);
    }

    public void fnStartProductDistance()
    {
        // Starting and ending product distance rulers takes no payload and writes no log.
        CSencesController.Instance.fnCreateBiaoChi3D();
    }

    public void fnEndProductDistance()
    {
        CSencesController.Instance.fnCancelDisplayBiaoChiTOU3D();
    }

    public void fnGetPrintData()
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnGetPrintData");
        // No payload. The print data returns through fnreturnPrintDataToiOSToIOS.
        CSencesController.Instance.fnGetPrintDataTOU3D();
    }

    public static void fnreturnPrintDataToiOSToIOS(string jsonvalue)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnreturnPrintDataToiOSToIOS jsonvalue=" + jsonvalue);

        // PC receives the print data through _UserFnGetPrintData.
        if (ShareMethods.CheckPlatformIsPC())
        {
            UnityToPC.unityToPC._UserFnGetPrintData(jsonvalue);
        }
        else if (ShareMethods.CheckPlatformIsiOS())//iOS端
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _returnPrintDataToiOS(jsonvalue);
            }
            else
            {
                UnityCallAndroid("_returnPrintDataToiOS", jsonvalue);
            }
        }
    }

    public static void fnUserChickEventGuiZaoNiSuCai3DtoIOS(string strJSON)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnUserChickEventGuiZaoNiSuCai3DtoIOS jsonvalue=" + strJSON);

        // The GuiZaoNi click senders are native only, and each logs first.
        if (ShareMethods.CheckPlatformIsPC())//PC端
        {
        }
        else if (ShareMethods.CheckPlatformIsiOS())//iOS端
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _ClickGuiZaoNiSuCai(strJSON);
            }
            else
            {
                UnityCallAndroid("_ClickGuiZaoNiSuCai", strJSON);
            }
        }
    }

    public static void fnUserChickEventGuiZaoNiShangPin3DtoIOS(string strJSON)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnUserChickEventGuiZaoNiShangPin3DtoIOS jsonvalue=" + strJSON);

        // Native only; the product click.
        if (ShareMethods.CheckPlatformIsPC())//PC端
        {
        }
        else if (ShareMethods.CheckPlatformIsiOS())//iOS端
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _ClickGuiZaoNiShangPin(strJSON);
            }
            else
            {
                UnityCallAndroid("_ClickGuiZaoNiShangPin", strJSON);
            }
        }
    }

    public static void fnUserChickEventGuiZaoNiCaiZhi3DToiOS(string strJSON)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnUserChickEventGuiZaoNiCaiZhi3DToiOS jsonvalue=" + strJSON);
        // Native only; the material click.
        if (ShareMethods.CheckPlatformIsPC())//PC端
        {
        }
        else if (ShareMethods.CheckPlatformIsiOS())//iOS端
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _ClickGuiZaoNiCaiZhi(strJSON);
            }
            else
            {
                UnityCallAndroid("_ClickGuiZaoNiCaiZhi", strJSON);
            }
        }
    }

    public static void fnReturnGuiZaoNiWH3DtoIOS(string strJSON)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnReturnGuiZaoNiWH3DtoIOS jsonvalue=" + strJSON);
        // Native only; the width and height JSON.
        if (ShareMethods.CheckPlatformIsPC())//PC端
        {
        }
        else if (ShareMethods.CheckPlatformIsiOS())//iOS端
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _returnGuiZaoNiWH(strJSON);
            }
            else
            {
                UnityCallAndroid("_returnGuiZaoNiWH", strJSON);
            }
        }
    }

    public static void fnEditSculptureClickToiOS(string strJSON)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnEditSculptureClickToiOS jsonvalue=" + strJSON);
        // Native only; the sculpture edit click.
        if (ShareMethods.CheckPlatformIsPC())//PC端
        {
        }
        else if (ShareMethods.CheckPlatformIsiOS())//iOS端
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _EditSculptureClickToiOS(strJSON);
            }
            else
            {
                UnityCallAndroid("_EditSculptureClickToiOS", strJSON);
            }
        }
    }

    public static void fnGuiZaoNiTuAnFullEndToiOS(string strJSON)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnGuiZaoNiTuAnFullEndToiOS jsonvalue=" + strJSON);
        // Native only; the pattern fill has finished.
        if (ShareMethods.CheckPlatformIsPC())//PC端
        {
        }
        else if (ShareMethods.CheckPlatformIsiOS())//iOS端
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _GuiZaoNiTuAnFullEnd(strJSON);
            }
            else
            {
                UnityCallAndroid("_GuiZaoNiTuAnFullEnd", strJSON);
            }
        }
    }

    public void fnSetGuiZaoNiFull()
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnSetGuiZaoNiFull");
        // The GuiZaoNi inbound commands take no payload, apart from color and rotation, which
        // forward their text.
        CSencesController.Instance.fnSetGuiZaoNiFullToU3D();
    }

    public void fnDeleteGuiZaoNi()
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnDeleteGuiZaoNi");
        CSencesController.Instance.fnDeleteGuiZaoNiToU3D();
    }

    public void fnChangeGuiZaoNiColor(string strMessage)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnChangeGuiZaoNiColor strMessage=" + strMessage);
        // The color text goes to the controller's underscore-prefixed method.
        CSencesController.Instance._ChangeGuiZaoNiColorToU3D(strMessage);
    }

    public void fnDeleteGuiZaoNiCaiZhi()
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnDeleteGuiZaoNiCaiZhi");
        CSencesController.Instance.fnDeleteGuiZaoNiCaiZhiToU3D();
    }

    public void fnRotationGuiZaoNiTuAn(string strMessage)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnRotationGuiZaoNiTuAn strMessage" + strMessage);
        // The rotation text is forwarded unchanged.
        CSencesController.Instance.fnRotationGuiZaoNiTuAnToU3D(strMessage);
    }

    public void fnEditSculpture()
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnEditSculpture");
        // The edit entry points from here forward to their ...ToU3D methods without a payload.
        CSencesController.Instance.fnEditSculptureToU3D();
    }

    public void fnEditFurredCeiling()
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnEditFurredCeiling");
        CSencesController.Instance.fnEditFurredCeilingToU3D();
    }

    public void fnEditMiniModelMaterial()
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnEditMiniModelMatrial");
        // The log text spells the name "Matrial". The controller method is spelled
        // fnEditMiniModelMaterailToU3D.
        CSencesController.Instance.fnEditMiniModelMaterailToU3D();
    }

    public string fnGetWallLengthAndRoomHeight(string type)
    {
        // The only inbound method that returns a value. The controller's string result goes
        // straight back to the caller, with no logging.
        return CSencesController.Instance.GetWallLengthAndRoomHegiht(type);
    }

    public void fnEditGuiZaoNiShangPin()
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnEditGuiZaoNiShangPin");
        CSencesController.Instance.fnEditGuiZaoNiShangPinToU3D();
    }

    public void fnSaveEdit()
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnSaveEdit");
        // Save and close are separate commands; neither carries data.
        CSencesController.Instance.fnSaveEditToU3D();
    }

    public void fnCloseEdit()
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnCloseEdit");
        CSencesController.Instance.fnCloseEditToU3D();
    }

    public void fnTexureEditEnd(string strMessage)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnTexureEditEnd strMessage=" + strMessage);
        // The end of a texture edit carries the result string; close carries nothing.
        CSencesController.Instance.fnTextureEditEndToU3D(strMessage);
    }

    public void fnTexureEditClose()
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnTexureEditClose");
        CSencesController.Instance.fnTextureEditCloseToU3D();
    }

    public void fnEditChoiceProductToU3D(string strMessage)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnEditChoiceProductToU3D strMessage=" + strMessage);
        // The chosen product string is forwarded unchanged.
        CSencesController.Instance.fnEditChoiceProduct(strMessage);
    }


    public void fnGuiZaoNiTuAnFull()
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnGuiZaoNiTuAnFull");
        // Fills the GuiZaoNi pattern; the end notice goes out through fnGuiZaoNiTuAnFullEndToiOS.
        CSencesController.Instance.fnGuiZaoNiTuAnFullToU3D();
    }

    public void fnClickToModifyTheProductSize(string strMessage)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnClickToModifyTheProductSize strMessage=" + strMessage);
        // Size edits arrive as text and are forwarded.
        CSencesController.Instance.fnClickToModifyTheProductSizeToU3D(strMessage);
    }

    public void fnGetProductTitleList()
    {
        // No log; requests the product title list.
        CSencesController.Instance.fnGetproductTitleListIosTu3D();
    }

    /// <summary>
    /// 墙体信息发送到客户端
    /// </summary>
    /// <param name="strJSON"></param>
    public static void fnBatchChangeReturnTexturesTOios(string strJSON)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnEditSculptureClickToiOS jsonvalue=" + strJSON);
        // Native only; the texture data is sent unchanged.
        if (ShareMethods.CheckPlatformIsPC())//PC端
        {
        }
        else if (ShareMethods.CheckPlatformIsiOS())//iOS端
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _BatchChangeReturnTextures(strJSON);
            }
            else
            {
                UnityCallAndroid("_BatchChangeReturnTextures", strJSON);
            }
        }
    }

    public static void fnSetBatchChangeTexturesBtnStatusToiOS(string strJSON)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnSetBatchChangeTexturesBtnStatusToiOS jsonvalue=" + strJSON);
        // Native only; the button state text.
        if (ShareMethods.CheckPlatformIsPC())//PC端
        {
        }
        else if (ShareMethods.CheckPlatformIsiOS())//iOS端
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _SetBatchChangeTexturesBtnStatus(strJSON);
            }
            else
            {
                UnityCallAndroid("_SetBatchChangeTexturesBtnStatus", strJSON);
            }
        }
    }
    public static void fn_SetRenderListButtonStatusToiOS(string strJSON)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnSetBatchChangeTexturesBtnStatusToiOS jsonvalue=" + strJSON);
        // Native only; the render list button state.
        if (ShareMethods.CheckPlatformIsPC())//PC端
        {
        }
        else if (ShareMethods.CheckPlatformIsiOS())//iOS端
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _SetRenderListButtonStatus(strJSON);
            }
            else
            {
                UnityCallAndroid("_SetRenderListButtonStatus", strJSON);
            }
        }
    }
    public void fnBatchChangeTexture(string strMessage)
    {
        // No log; the batch texture text is forwarded.
        CSencesController.Instance.fnBatchChangeTextureTo3D(strMessage);
    }

    public void fnCancelAiRoom()
    {
        // Goes directly to AIRoomManager.current, not through CSencesController.
        AIRoomManager.current.CancelMatch();
    }

    public void fnReturnHouselayoutGetDetailedList()
    {
        // No payload and no log.
        CSencesController.Instance.fnReturnHouselayoutGetDetailedListToU3D();
    }

    //进入卖场时发送ios相关信息
    public static void fnGetShopsDataFromU3DtoIOS(string strJSON)
    {
        // Native only, and writes no log.
        if (ShareMethods.CheckPlatformIsPC())//PC端
        {
        }
        else if (ShareMethods.CheckPlatformIsiOS())//iOS端
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _GetShopsDataFromU3D(strJSON);
            }
            else
            {
                UnityCallAndroid("_GetShopsDataFromU3D", strJSON);
            }
        }
    }

    /// <summary>
    /// 墙体评测距离显示的接口
    /// </summary>
    /// <param name="strJosn"></param>
    public static void fnMeasureMentData(string strJosn)
    {
        // PC receives the measurement JSON through _UserFnMeasureMentData.
        if (ShareMethods.CheckPlatformIsPC())//PC端
        {
            UnityToPC.unityToPC._UserFnMeasureMentData(strJosn);
        }
        else if (ShareMethods.CheckPlatformIsiOS())//ios
        {
            if (ShareMethods.isIOSandAndroid())
            {
                // On iPad the measurement is shown in Unity's own HouseUIManger MeaasurePanel
                // instead of the native host. Other devices that pass the same checks get
                // _SetMeasureDistance.
                if (ShareMethods.curDeviceType == MyDeviceType.iPad)
                {
                    HouseUIManger.Instance.MeaasurePanel.Open(strJosn);
                }
                else
                {
                    _SetMeasureDistance(strJosn);
                }
            }
            else
            {
                UnityCallAndroid("_SetMeasureDistance", strJosn);
            }
        }
    }

    public void BeginDesign(string strJSON)
    {
        // LitJson's JsonMapper throws on malformed JSON, so a bad payload stops the method before
        // any panel changes.
        DesingInfoData data = JsonMapper.ToObject<DesingInfoData>(strJSON);
        // Only CompanyRangeType 1 counts as an enterprise. Any other value takes the
        // non-enterprise paths below.
        bool isCompanEnterprise = data.CompanyRangeType == 1;
        if (HouseUIManger.Instance.DrawWay != null)
        {
            Destroy(HouseUIManger.Instance.DrawWay.gameObject);
            HouseUIManger.Instance.DrawWay = null;
        }
        DrawWayPanel panel = HouseUIManger.Instance.DrawWay;
        switch (ShareMethods.curDeviceType)
        {
            case MyDeviceType.iPhone:
            case MyDeviceType.Android:
                // On phones, a non-enterprise user gets MobileSelectHouseType and an enterprise
                // user gets MobileDrawWay. In both cases the splash is then hidden.
                if (!isCompanEnterprise)
                    MobileSelectHouseType.Open(isCompanEnterprise);
                else
                    MobileDrawWay.Open();
                HideSplash();
                break;
            case MyDeviceType.iPad:
                panel.JsonValue = isCompanEnterprise.ToString();
                panel.Open();
                break;
            case MyDeviceType.Windows:
                if (!isCompanEnterprise)
                {
                    // On Windows, non-enterprise users go through PanelManger.CombineInfo with
                    // fixed arguments instead of the draw-way panel.
                    PanelManger.CombineInfo(1, null, -1);
                }
                else
                {
                    panel.JsonValue = isCompanEnterprise.ToString();
                    panel.Open();
                }
                break;
            // MacOS and unrecognised device types do nothing.
            case MyDeviceType.MacOS:
                break;
            default:
                break;
        }
    }

    public void HideSplash()
    {
        // Runs as a coroutine on this component, so the hide request can wait for the frame to
        // finish.
        StartCoroutine(hidesplash());
    }
    IEnumerator hidesplash()
    {

        // WaitForEndOfFrame resumes after this frame has rendered, so the UI opened in the same
        // frame is drawn before the hide request is sent.
        yield return new WaitForEndOfFrame();

        UnityCallAndroid("hideSplash", string.Empty);
    }

    public void fnGetMobileLocation(string strJson)
    {
        // Phones look up the panel by name at call time. GameObject.Find finds only an active
        // MobileCanvas, and a missing canvas, child or component ends in a NullReferenceException.
        // iPad uses the HouseTypeSearch reference on HouseUIManger; other devices ignore the
        // location.
        switch (ShareMethods.curDeviceType)
        {
            case MyDeviceType.iPhone:
            case MyDeviceType.Android:
                GameObject.Find("MobileCanvas").transform.Find("MobileSearchTypePanel").GetComponent<MobileSearchTypePanel>().GeteLocalPos(strJson);
                break;
            case MyDeviceType.iPad:
                HouseUIManger.Instance.HouseTypeSearch.GeteLocalPos(strJson);
                break;
            default:
                break;
        }
    }

    public static string fnGetMobileClientInfo()
    {
        return string.Empty;
    }

    /// <summary>
    /// 画墙点的评测线发生改变之后发送给客户端
    /// </summary>
    /// <param name="jsonValue"></param>
    public void fnSetWallSize(string jsonValue)
    {
        // The wall size text goes to WallCenterLineDrawScript.current, so that object must exist.
        WallCenterLineDrawScript.current.ExternalSettingWallSize(jsonValue);
    }

    public void fnSetMargineLineDistance(string jsonVlaue)
    {
        // The spacing distance goes to DrawLineTo2D.current rather than the controller.
        DrawLineTo2D.current.fnSetMargineLineDistance(jsonVlaue);
    }

    /// <summary>
    /// 设置家具和户型距离
    /// </summary>
    /// <param name="jsonValue"></param>
    public void fnSetFurnitureBetweenWallSize(string jsonValue)
    {
        // Same target object as fnSetMargineLineDistance, but a separate method for
        // furniture-to-wall distance.
        DrawLineTo2D.current.fnSetFurniturAndWallDistance(jsonValue);
    }

    /// <summary>
    /// 返回到前端
    /// </summary>
    public static void fnBackToIosView()
    {
        // Writes no log. PC returns through __BackToIosView.
        if (ShareMethods.CheckPlatformIsPC())//PC端
        {
            UnityToPC.unityToPC.__BackToIosView();
        }
        else if (ShareMethods.CheckPlatformIsiOS())//iOS端
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _backToIosView();
            }
            else
            {
                UnityCallAndroid("_backToIosView", string.Empty);
            }
        }
    }

    /// <summary>
    /// 显示进度条
    /// </summary>
    /// <param name="value"></param>
    public static void fnShowProgress(string value)
    {
        // Native only, with no log; the progress value is sent unchanged.
        if (ShareMethods.CheckPlatformIsPC())//PC端
        {
        }
        else if (ShareMethods.CheckPlatformIsiOS())//iOS端
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _showLoadProgress(value);
            }
            else
            {
                UnityCallAndroid("_showLoadProgress", value);
            }
        }
    }

    public static void fnMiniModelMaterialComplete()
    {
        // Notifies PC or native that the mini-model material change is complete.
        if (ShareMethods.CheckPlatformIsPC())//PC端
        {
            UnityToPC.unityToPC._UserMiniModelMaterialComplete();
        }
        else if (ShareMethods.CheckPlatformIsiOS())//iOS端
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _MiniModelChangeMaterialComplete();
            }
            else
            {
                UnityCallAndroid("_MiniModelChangeMaterialComplete", string.Empty);
            }
        }
    }

    public static void fnExternalWallSize(string json)
    {
        // Native only; the outer wall size JSON.
        if (ShareMethods.CheckPlatformIsPC())//PC端
        {
        }
        else if (ShareMethods.CheckPlatformIsiOS())//iOS端
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _SetWallSize(json);
            }
            else
            {
                UnityCallAndroid("_SetWallSize", json);
            }
        }
    }

    public static void fnSetMargineLine(string jsonValue)
    {
        // PC and iPad both show the distance inside Unity through ZFTools. Only non-iPad devices
        // on the native route get _SetMargineLineDistance.
        if (ShareMethods.CheckPlatformIsPC())//PC端
        {
            ZFTools._UserSetMargineLineDistance(jsonValue);
        }
        else if (ShareMethods.CheckPlatformIsiOS())//iOS端
        {
            if (ShareMethods.isIOSandAndroid())
            {
                if (ShareMethods.curDeviceType == MyDeviceType.iPad)
                {
                    ZFTools._UserSetMargineLineDistance(jsonValue);
                }
                else
                {
                    _SetMargineLineDistance(jsonValue);
                }
            }
            else
            {
                UnityCallAndroid("_SetMargineLineDistance", jsonValue);
            }
        }
    }

    public static void fnSetFurnitureAndWallDistance(string jsonValue)
    {
        // Same routing as fnSetMargineLine, but it calls the two-argument ZFTools overload with
        // null as the second argument.
        if (ShareMethods.CheckPlatformIsPC())//PC端
        {
            ZFTools._UserSetMargineLineDistance(jsonValue, null);
        }
        else if (ShareMethods.CheckPlatformIsiOS())//iOS端
        {
            if (ShareMethods.isIOSandAndroid())
            {
                if (ShareMethods.curDeviceType == MyDeviceType.iPad)
                {
                    ZFTools._UserSetMargineLineDistance(jsonValue, null);
                }
                else
                {
                    _SetFurniturAndWallDistance(jsonValue);
                }
            }
            else
            {
                UnityCallAndroid("_SetFurniturAndWallDistance", jsonValue);
            }
        }
    }
}
