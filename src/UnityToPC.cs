/*
 * Receives string messages, mostly flags or JSON, through public handler methods and turns each
 * one into UI work. It parses payloads with LitJson's JsonMapper, picks a window from
 * UIBaseManger.GetWindow<T>() based on the payload's values, and opens, closes or updates that
 * window. Some handlers only store the payload in a public property, such as RenderResultJson,
 * WeldefenRoomJson, ReturnData, GroupsData, IsShowTips or m_SpriteState, for other code to read
 * later. The instance registers itself in the static unityToPC field in Awake and survives scene
 * loads, so the handlers keep working after LoadScene calls. Flag strings are compared exactly, so
 * only the listed values such as "1" or "0" take the special branch.
 */
using System;
using System.Xml.Serialization;
using LitJson;
using UnityEngine;
using UnityEngine.EventSystems;

public class UnityToPC : MonoBehaviour
{
    [HideInInspector]
    public static UnityToPC unityToPC;

	/// <summary>
	/// Set only by _UserDragProDontAddLocal, which parses the incoming string with bool.Parse. Any
	/// text other than true or false (case-insensitive, surrounding spaces allowed) throws there.
	/// </summary>
	public bool m_SpriteState { get; private set;}
	
	private void Awake()
	{
		// Awake runs before any Start, so other components can reach the handler through unityToPC
		// from their own Start. A second instance that awakes would replace this reference.
		unityToPC = this;
	}

    private void Start()
    {
        // Keeps this object alive across scene loads, including the LoadScene(0) in
        // __BackToIosView, so unityToPC stays valid after a scene change.
        DontDestroyOnLoad(gameObject);
    }


    #region 目前1_7_0_dot_2使用的方法
    /// <summary>
    /// ab消息删除提示
    /// </summary>
    /// <param name="str"></param>
    public void _ModifyRecordMessageIOS(string str)
    {
        // int.Parse throws FormatException on non-numeric text. Values outside 0 to 2 match no
        // case but still reach the DrawSpriteChange refresh at the end.
        switch (int.Parse(str))
        {
            case 0:
                // In back-exit mode the program data is cleared with "QuitUnity", the render panel
                // is closed if one exists, and the menu scene is loaded. The early return skips
                // the final DrawSpriteChange.
                if (PCController.backExitDesign)
                {
                    CUserInterface.userInterface.fnClearCurrentProgramData("QuitUnity");
                    // The returned window is tested first, and CloseRender runs only when that
                    // test passes; a Unity object converts to false when it is null or destroyed.
                    if (UIBaseManger.GetWindow<StartRenderPanel>())
                    {
                        UIBaseManger.GetWindow<StartRenderPanel>().CloseRender();
                    }
                    UIBaseManger.GetWindow<MenuListManger>().LoadScene();
                    return;
                }
                else
                {
                    // Outside facsimile mode the user is asked to confirm. In facsimile mode the
                    // view is cleared with "ClearView" and no prompt is shown.
                    if(!UIBaseManger.GetWindow<TopOpratePanel>().fascimlie)
                        UIBaseManger.GetWindow<NewBuildPanel>().SetContent("确定返回？");
                    else
                    {
                        CUserInterface.userInterface.fnClearCurrentProgramData("ClearView");
                    }
                }
                break;
            case 1:
                UIBaseManger.GetWindow<NewBuildPanel>().SetContent("是否保存样板间？");
                break;
            case 2:
                // The prompt text depends on RoomStyleAndType.Instance.IsRender: when it is true,
                // the prompt mentions unfinished renders.
                UIBaseManger.GetWindow<NewBuildPanel>().SetContent(RoomStyleAndType.Instance.IsRender ? "有渲染图未完成是否返回？" : "确定返回？");
                break;
        }

        UIBaseManger.GetWindow<TopOpratePanel>().DrawSpriteChange();
    }

	/// <summary>
	/// 美图完成
	/// </summary>
	public void _UserCaptureEffectPictureEnd()
	{
		PCController.pcController.showAlertMessage("拍照完成",3);
	}
	
	/// <summary>
	/// 云渲染
	/// </summary>
	public string RenderResultJson { get; private set;}

    public void _UserCreateCloudRenderResultEnd(string str)
    {
	    // The cloud render result is kept as raw JSON and is not parsed here, so readers of
	    // RenderResultJson must parse it themselves.
	    RenderResultJson = str;
    }

	/// <summary>
	/// camjpg
	/// </summary>
	/// <param name="str"></param>
    public void _UserCreateSmallByLocalPath(string str)
    {
    }

	/// <summary>
	/// camJpg
	/// </summary>
	/// <param name="str">0没有作已经绘制中的 其它表示true</param>
    public void _UserInformCurrentHaveSomeRoom(string str)
    {
    }

	/// <summary>
	/// camjpg
	/// </summary>
	/// <param name="str"></param>
    public void _UserCreateEffectPictureEndAddDB(string str)
    {
    }

	/// <summary>
	///  +ios 去掉原图-尺寸 +UserPanoImgDisplayEnd+ios
	/// </summary>
	public void _UserPanoImgDisplayEnd()
	{
		ZFTools.CloseLoadingPanel();
	}
	
    public void _UserOpenEffectPictureLibrary(string str)
    {
        UIBaseManger.GetWindow<PictureLibraryPanel>().Open(str);
    }

    /// <summary>
    /// 设置云渲染按钮状态
    /// </summary>
    /// <param name="str"></param>
    public void _UserSetCloudRenderBtnStatus(string str)
    {
	   // Only the exact string "0" means hidden. Any other value, including an empty string,
	   // enables the button, and a null argument throws on Equals.
	   bool show=str.Equals("0")?false:true;
	    UIBaseManger.GetWindow<StartRenderPanel>().RenderState = show;
	    if (!show)
	    {
		    // When the button is disabled, the tip panel opens with the incoming string, which at
		    // this point is always "0". Enabling the button closes the tip panel.
		    UIBaseManger.GetWindow<RenderTipImagePanel>().Open(str);
	    }
	    else
	    {
            UIBaseManger.GetWindow<RenderTipImagePanel>().Close();
        }
    }

    /// <summary>
    /// 双击阳光
    /// </summary>
    /// <param name="str"></param>
    public void _UserClickSun(string str)
    {
        UIBaseManger.GetWindow<ClickSunPanel>().Open(str);
    }

    /// <summary>
    /// 双击灯光
    /// </summary>
    /// <param name="str"></param>
    public void _UserClickLight(string str)
    {
        // The JSON is parsed only to read clickLight.lightType, a numeric string. 201 opens
        // ClickMianGuangPanel, 203 opens ClickMianGuangQiuPanel, and any other number, such as
        // 202, opens ClickLightPanel. Each panel receives the original JSON, not the parsed
        // object, and a non-numeric lightType makes int.Parse throw.
        DoubleTapLightDto lightData= JsonMapper.ToObject<DoubleTapLightDto>(str);
        int type = int.Parse(lightData.clickLight.lightType);
        if (type == 201) {
            UIBaseManger.GetWindow<ClickMianGuangPanel>().Open(str);
        } else if (type == 203) {
            UIBaseManger.GetWindow<ClickMianGuangQiuPanel>().Open(str);
        } else {
            UIBaseManger.GetWindow<ClickLightPanel>().Open(str);
        }
    }

    public void _UserCurrentHouseLayoutGUID(string str)
    {
    }

	/// <summary>
	/// 绘制矩形房间完成之后刷新页面上的按钮状态
	/// </summary>
	public void _UserDrawRectRoomEnd(string str)
	{
		UIBaseManger.GetWindow<TopOpratePanel>().DrawSpriteChange();
	}

    /// <summary>
    /// 跳转2d
    /// </summary>
    public void _ClickMapGoto2D()
    {
    }

    /// <summary>
    /// 2d界面跳转3d
    /// </summary>
    public void _ClickMapGoto3D()
    {
        UIBaseManger.GetWindow<TopOpratePanel>().goto3DReloadView();
    }

    /// <summary>
    /// 获取提示信息
    /// </summary>
    /// <param name="json"></param>
    public void _newAlertCommonToast(string json)
    {
	    PromptData dto = JsonMapper.ToObject<PromptData>(json);
	    // The "MoreYaoXian" key is swapped for a readable message; every other message is shown as
	    // received.
	    if (dto.message.Equals("MoreYaoXian")) {
	        dto.message = "一面墙不允许放置超过两条腰线";
	    }        
        AlertGlobalTipPanel.Instance.ShowTipsMessgae(dto.message,1.5f);
    }

	/// <summary>
	/// 画出第一个点时的UI方法 
	/// </summary>
	public void _UserDrawPointAddedNewRoom()
	{
		UIBaseManger.GetWindow<TopOpratePanel>().DrawSpriteChange();
    }


	/// <summary>
	/// 绘制墙体完成
	/// </summary>
	public void _UserDrawSingleWallEnd(string str)
	{
		UIBaseManger.GetWindow<ClickSingleWallEndPanel>().Open(str);
	}


    /// <summary>
    /// 2d\3d执行uandr方法出发
    /// </summary>
    public void _UserUndoRedoDisplayStatus(string str)
    {
        // Copies undo and redo availability onto TopOpratePanel in one call, so both flags always
        // come from the same message.
        UndoRedoDisplayStatusData dto = JsonMapper.ToObject<UndoRedoDisplayStatusData>(str);
        TopOpratePanel panel = UIBaseManger.GetWindow<TopOpratePanel>();
        panel.CanUnDo = dto.canUndo;
        panel.CanReDo = dto.canRedo;
    }

    /// <summary>
    /// 2d选中组合提示信息【只有选中多个物体的时候才显示】
    /// </summary>
    public void _UserSetZuHeBtnShowOrHidden(string str)
    {
	    // Only "1" enables the combine state; every other value disables it.
	    if (str.Equals("1"))
	    {
		    UIBaseManger.GetWindow<TopOpratePanel>().CombineState = true;
	    }
	    else
	    {
		    UIBaseManger.GetWindow<TopOpratePanel>().CombineState = false;
	    }
    }

	/// <summary>
	/// 拆分组合提示信息页面
	/// </summary>
	public void _UserSplitGroupAlert()
	{
		UIBaseManger.GetWindow<DeleteMessagePanel>().OpenSetContent("确定拆分组合?", "zuhe");
	}

    /// <summary>
    ///  判断当前房间是否有墙体（跳转3D之前判断是否存在墙体）
    /// </summary>
    /// <param name="str">1为有墙 0为没有墙</param>
    public void _UserReturnCurrentHouseIsHaveWall(string str)
    {
        // Only "1" allows going to 3D; every other value, including "0", forbids it.
        UIBaseManger.GetWindow<TopOpratePanel>().isCanGoTo3D = str.Equals("1") ? true : false;
    }

	/// <summary>
    /// 2d点击房间属性
    /// </summary>
    /// <param name="str"></param>
    public void _UserRoomChickMessage2D(string str)
    {
	    // A tap that lands on a Unity UI element is ignored, so clicking through an open panel
	    // does not also open the room property panel. The same check guards several 3D handlers
	    // below.
	    if (!EventSystem.current.IsPointerOverGameObject())
	    {
		    UIBaseManger.GetWindow<RoomChickMessage2DPanel>().Open(str);
	    }
    }

	/// <summary>
    /// 墙门窗属性
    /// </summary>
    public void _UserWindowAndDoorChickMessage2D(string jsonValue)
    {
	    ChangeType jsonType = JsonMapper.ToObject<ChangeType>(jsonValue);
	    // Only methodType "ClickWall" opens ClickWindowAndDoor; any other value opens
	    // ClickDoorPanel. Both panels receive the full JSON.
	    if (jsonType.methodType.Equals("ClickWall"))
	    {
		    UIBaseManger.GetWindow<ClickWindowAndDoor>().Open(jsonValue);
	    }
	    else
	    {
		    UIBaseManger.GetWindow<ClickDoorPanel>().Open(jsonValue);
	    }
    }

    /// <summary>
    /// 2d点击家具属性
    /// </summary>
    /// <param name="str"></param>
    public void _UserHouseChickMessage2D(string str)
    {
	    // Routing by isGroup and Type works like this. isGroup 1 with Type 0 or 1 opens
	    // ClickFurnitureGroupPanel and returns. isGroup 0 opens HouseClickMessagePanel, and
	    // isGroup 1 with Type 2 opens PutChairGroupPanel in 2D. Any other pair, for example
	    // isGroup 1 with Type 3, opens nothing.
	    DoubleClickProduct dto = JsonMapper.ToObject<DoubleClickProduct>(str);
	    if (dto.isGroup == 1)
	    {
		    if (dto.Type == 1 || dto.Type == 0)
		    {
			    UIBaseManger.GetWindow<ClickFurnitureGroupPanel>().Open(str);
			    return;
		    }
	    }
	    if (dto.isGroup == 0)
	    {
		    UIBaseManger.GetWindow<HouseClickMessagePanel>().Open(str);
	    }
	    else if (dto.isGroup == 1 && dto.Type == 2)
	    {
            // Is3D is assigned before Open, so its value is in place when the panel opens; the 3D
            // handler sets it to true instead.
            UIBaseManger.GetWindow<PutChairGroupPanel>().Is3D = false;
            UIBaseManger.GetWindow<PutChairGroupPanel>().Open(str);
        }
    }

	public void _UserHouseDoubleClickProsMessage2D(string str)
	{
		// Null or empty payloads are ignored.
		if (!string.IsNullOrEmpty(str))
		{
			UIBaseManger.GetWindow<MultipleFurniturePanel>().Open(str);
		}
	}


    /// <summary>
    /// 长按删除墙 wall
    /// </summary>
    public void _UserLongpressDeleteWall()
    {
	    // The second argument is a tag passed along with the prompt. The room variant below uses
	    // "2dRoom", and the split prompt uses "zuhe".
	    UIBaseManger.GetWindow<DeleteMessagePanel>().OpenSetContent("确定删除墙?", "2dWall");
	}

	public void _UserLongpressDeleteRoom()
	{
		UIBaseManger.GetWindow<DeleteMessagePanel>().OpenSetContent("确定删除房间？", "2dRoom");
	}


    /// <summary>
    /// 点击3d家具属性
    /// </summary>
    /// <param name="str"></param>
    public void _UserHouseChickEvent3D(string str)
    {
	    // Uses the same routing as the 2D handler, with one difference. Any non-zero isGroup not
	    // caught by the first branch, such as isGroup 1 with Type 3 or isGroup 2, opens
	    // PutChairGroupPanel in 3D mode instead of being dropped.
	    DoubleClickProduct dto = JsonMapper.ToObject<DoubleClickProduct>(str);
	    if (dto.isGroup == 1)
	    {
		    if (dto.Type == 1 || dto.Type == 0)
		    {
			    UIBaseManger.GetWindow<ClickFurnitureGroupPanel>().Open(str);
			    return;
		    }
	    }
	    if (dto.isGroup == 0)
	    {
		    UIBaseManger.GetWindow<HouseChick3DEventPanel>().Open(str);
	    }
	    else
	    {
            UIBaseManger.GetWindow<PutChairGroupPanel>().Is3D = true;
            UIBaseManger.GetWindow<PutChairGroupPanel>().Open(str);
        }
    }


    /// <summary>
    /// 点击3d洞口属性
    /// </summary>
    /// <param name="json"></param>
    public void _UserHouseChickHoleMessage3D(string json)
    {
	    UIBaseManger.GetWindow<Click3DHolePanel>().Open(json);
    }

    /// <summary>
    /// 点击3d墙饰属性
    /// </summary>
    /// <param name="str"></param>
    public void _UserHouseChickWallDecorMessage3D(string str)
    {
	    if (!EventSystem.current.IsPointerOverGameObject())
	    {
		    UIBaseManger.GetWindow<HouseChickWallDecorMessagePanel>().Open(str);
	    }
    }

    /// <summary>
    /// 双击了品画
    /// </summary>
    /// <param name="str"></param>
    public void _UserDoubleClickPinHua(string str)
    {
	    UIBaseManger.GetWindow<Click3DPinHuaPanel>().Open(str);
    }

	/// <summary>
	/// 点击3D房间地面属性
	/// </summary>
	/// <param name="str"></param>
	public void _UserHouseChickFurrMessage(string str)
	{
        if (!EventSystem.current.IsPointerOverGameObject()) {
            UIBaseManger.GetWindow<HouseChick3DFurrMessagePanel>().Open(str);
        }
    }

	/// <summary>
	/// 点击提脚线和顶线
	/// </summary>
	/// <param name="str"></param>
	public void _UserHouseChickTiJiaoXianAndDingXian(string str)
	{
        UIBaseManger.GetWindow<HouseClickTiJiaoXian3DPanel>().Open(str);
    }


	/// <summary>
    /// 墙门窗属性
    /// </summary>
    public void _UserWindowAndDoorChickMessage3D(string str)
	{
        if (!EventSystem.current.IsPointerOverGameObject()) {
            UIBaseManger.GetWindow<ClickWinsowAndDoorMessag3DPanel>().Open(str);
        }
    }

	/// <summary>
	/// 选中3D柱子的时候显示详情
	/// </summary>
	/// <param name="str"></param>
	public void _UserCiZhuanViewMessageToiOS(string str)
	{
        if (!EventSystem.current.IsPointerOverGameObject()) {
            UIBaseManger.GetWindow<CiZhuanViewMessagePanel>().Open(str);
        }
    }

	/// <summary>
	/// 3d吊顶灯属性
	/// </summary>
	/// <param name="str"></param>
	public void _UserHouseChickCeilingLightMessage3D(string str)
	{
		UIBaseManger.GetWindow<ClickCeilLightPanel>().Open(str);
    }

	/// <summary>
	/// 点击雕塑件
	/// </summary>
	/// <param name="str"></param>
	public void _UserHouseChickSculptureMessage3D(string str)
	{
        if (!EventSystem.current.IsPointerOverGameObject()) {
            UIBaseManger.GetWindow<HouseChickScuplature3DPanel>().Open(str);
        }
    }

    /// <summary>
    /// 3d--双击腰线时
    /// </summary>
    /// <param name="str"></param>
    public void _UserYaoXianMessageToiOS(string str)
    {
        if (!EventSystem.current.IsPointerOverGameObject()) {
            UIBaseManger.GetWindow<HouseClickYaoXian3DPanel>().Open(str);
        }
    }

    /// <summary>
    /// 第一次画踢脚线的时候
    /// </summary>
    public void _UserCreateBoDaXianMessageToiOS()
    {
        // No payload comes with this message, so the panel is opened with an empty string.
        UIBaseManger.GetWindow<ClickCreateBoDaXianPanel>().Open(string.Empty);
    }

    public void _UserBoDaXianMessageToiOS(string str)
    {
        // "0" opens the delete panel; any other value opens the point panel with that value.
        if (str.Equals("0"))
        {
            UIBaseManger.GetWindow<ClickDeleteBDXPanel>().Open(str);
        }
        else
        {
            UIBaseManger.GetWindow<ClickBoDaXianPointPanel>().Open(str);
        }
    }

    public void _UserHandBoDaXianComplete(string str)
    {
        // Only "1" ends hand drawing: the two skirting-line panels close, and the menu and top bar
        // come back. Other values change nothing.
        if (str.Equals("1"))
        {
            UIBaseManger.GetWindow<MenuListManger>().Open(string.Empty);
            UIBaseManger.GetWindow<ClickShowBoDaXianPanel>().Close();
            UIBaseManger.GetWindow<ClickBoDaXianPointPanel>().Close();
            UIBaseManger.GetWindow<TopOpratePanel>().Open(string.Empty);
        }
    }

    /// <summary>
    /// ios响应吊顶功能请求 二次拆砖
    /// </summary>
    public void _UserDoubleCeilingPartition()
    {
	    // Hides the top bar and the menu list before showing the ceiling drawing panel; nothing in
	    // this method reopens them.
	    UIBaseManger.GetWindow<TopOpratePanel>().Close();
	    UIBaseManger.GetWindow<MenuListManger>().Close();
	    UIBaseManger.GetWindow<ClickDrawCeilPanel>().Open(string.Empty);
    }

    /// <summary>
    /// 吊顶状态反馈
    /// </summary>
    public bool IsShowTips { get; private set; }
    public void _UserExitCeilingDrawFeedbackInformation(string str)
    {
	    // Only "0" clears IsShowTips; any other value sets it.
	    IsShowTips = str.Equals("0") ? false : true;
    }


    /// <summary>
    /// 吊顶绘制结束
    /// </summary>
    public void _UserCloseCeilingDrawView()
    {
	    
    }

	/// <summary>
    /// 响应 ios属性界面 吊顶修改界面 二次砌砖
    /// </summary>
    /// <param name="str"></param>
    public void _UserDoubleCeilingPartitionModify(string str)
    {
        UIBaseManger.GetWindow<ClickCeilModifyPanel>().Open(str);
    }

	public void _UserDrawCeilingPartitionEnd()
	{
		// Marks ceiling drawing as finished on ClickDrawCeilPanel without closing the panel.
		UIBaseManger.GetWindow<ClickDrawCeilPanel>().DrawState = false;
	}
	
	/// <summary> 通过样板间id获取样板id </summary>
	public WeldefenRoomJson WeldefenRoomJson { get; private set;}
	public void _UserReturnRoomStyleAndTypeID(string str)
	{
		// Stores the parsed result for later reads; each new message replaces the previous one.
		WeldefenRoomJson dto= JsonMapper.ToObject<WeldefenRoomJson>(str);
		WeldefenRoomJson = dto;
	}

	/// <summary> 返回当前可用家具 </summary>
	public returnUnuserdProducts ReturnData { get; private set;}
	public void _UserReturnUnuserdProducts(string str)
	{
		// ReturnData is assigned before ShowUsedPanel runs, so the property is already current
		// when the AI room panel shows. The AI cancel panel is closed afterwards.
		returnUnuserdProducts dto = JsonMapper.ToObject<returnUnuserdProducts>(str);
		ReturnData = dto;
		UIBaseManger.GetWindow<MenuListManger>().OpenSinglePanel<AIRoomPanel>().ShowUsedPanel();
		AiRoomCancelPanel.Instance.Close();
	}

	/// <summary>
	/// 可继续使用AI的提示
	/// </summary>
	/// <param name="str"></param>
	public void _UserReturniOSAiRoomHaveDataIsContinue(string str)
	{
		// The cancel panel is closed for every value. "1" asks to clear furniture, "2" and "3"
		// also warn that function and style will change, and any other value shows no prompt.
		AiRoomCancelPanel.Instance.Close();
		switch (str)
		{
			case "1":
				UIBaseManger.GetWindow<ContinueAIRoomPanel>().SetContent("该操作会清空房间中除门，窗，垭口外的所有家具，是否继续？");
				break;
			case "2":
			case "3":
				UIBaseManger.GetWindow<ContinueAIRoomPanel>().SetContent("该操作会清空房间中除门，窗，垭口外的所有家具并且修改房间内功能及风格，是否继续？");
				break;
		}
	}

	/// <summary>
	/// AI——Room是否适合智能摆放
	/// </summary>
	/// <param name="str"></param>
	public void _UserReturnIsApplyNoopsuchePut(string str)
	{
		// Only "0" and "2" show a tip; "1", "3" and any other value just close the cancel panel.
		AiRoomCancelPanel.Instance.Close();
		switch (str)
		{
			case "0":
				UIBaseManger.GetWindow<AiRoomTipsPanel>().SetContent("当前房间内未创建“门窗”，无法进行智能摆放，请返回创建");
				break;
			case "1":
				break;
			case "2":
				UIBaseManger.GetWindow<AiRoomTipsPanel>().SetContent("请拖动到房间中");
				break;
			case "3":
				break;
		}
	}
	
	/// <summary>
	/// 另存为款式
	/// </summary>
	/// <param name="str"></param>
	public void _UserReturnSaveAsNewHouse(string str)
	{
		
	}
	
	/// <summary>
	/// AI——ROOM操作成功
	/// </summary>
	public void _UserReturnAiRoomComplete()
	{
		// Closes both the AI cancel panel and the loading panel once the AI operation reports
		// completion.
		AiRoomCancelPanel.Instance.Close();
		ZFTools.CloseLoadingPanel();
	}
		/// <summary>
    /// 控制加载界面的显示和隐藏
    /// </summary>
    /// <param name="str"></param>
    public void _UserSetLoadingView(string str)
    {
        // Nothing happens while LoadingPanel.loadingPanel is null. "1" opens the loading view,
        // using the default text for DisplayType 0 or 1 and an explicit message otherwise; any
        // other value closes it.
        if (LoadingPanel.loadingPanel != null)
        {
	        if (str.Equals("1"))
	        {
		        if (ShareMethods.currentProgramData.DisplayType == 0 || ShareMethods.currentProgramData.DisplayType == 1)
		        {
			        LoadingPanel.loadingPanel.openLoading();
		        }
		        else
		        {
			        LoadingPanel.loadingPanel.openLoading("正在加载，请稍后");
		        }
	        }
	        else
	        {
		        LoadingPanel.loadingPanel.closeLoading();
	        }
        }
	}
        /// <summary>
        /// IOS关闭时二次确认反馈
        /// </summary>
        /// <param name="str"></param>
        public void _UserTwoClickCloseToIOSUI(string str)
        {
	     
        }
        public void _UserDeleteLoadingBoxMessage()
        {
	        UIBaseManger.GetWindow<DeleteLoadingBoxPanel>().Open(string.Empty);
        }
        public void _UserCurrentAroundData(string json)
        {
	        // The parsed surrounding data is handed to PutTheChairPanel through its Dto property;
	        // the panel is not opened here.
	        AroundData dto=JsonMapper.ToObject<AroundData>(json);
	        UIBaseManger.GetWindow<PutTheChairPanel>().Dto = dto;
        }
        public void _return2D3DCancleFinsih()
        {
	        // Resets the 2D/3D switch: shows a cancel toast, closes the loading panel and clears
	        // GoandReturnState.
	        AlertGlobalTipPanel.Instance.ShowTipsMessgae("取消成功",2f);
	        ZFTools.CloseLoadingPanel();
	        UIBaseManger.GetWindow<TopOpratePanel>().GoandReturnState = false;
        }
		
        /// <summary>
		/// 保存方案
		/// </summary>
		/// <param name="str"></param>
		public void _UserHouseSaveToDataBase(string str)
		{
			// The top bar refresh runs first for every save. In normal save mode the loading panel
			// closes and, unless back-exit is set, a solution panel chosen by PersonIdentity
			// opens. In any other save mode the result is saved for the selected client, and the
			// loading panel is left open.
			UIBaseManger.GetWindow<TopOpratePanel>().DrawSpriteChange();
			if (PCController.saveStatus == (int)SaveType.Noraml)
			{
				ZFTools.CloseLoadingPanel();
				if (!PCController.backExitDesign)
				{
					if (ZFTools.PersonIdentity == CustomerIdentity.YeZhu)
					{
						UIBaseManger.GetWindow<YeZhuSolutionPanel>().Open(str);
					}
					else
					{
						UIBaseManger.GetWindow<SaveClientSolutionPanel>().Open(str);
					}
				}
			}
			else
			{
				// With no client selected, the save mode falls back to Noraml and the same panel
				// choice as the normal path runs, this time without the back-exit check.
				string curclientdata = ZFTools.GetCurSelectClientDataJsonStr();
				if (!string.IsNullOrEmpty(curclientdata))
				{
					// Both the client JSON and the save result are parsed before
					// saveHouseLayoutSolution is called with them.
					ClientsResponseData clientdto = JsonMapper.ToObject<ClientsResponseData>(curclientdata);
					HouseLayoutSolutionDto houseLayoutDto = JsonMapper.ToObject<HouseLayoutSolutionDto>(str);
					PCController.pcController.saveHouseLayoutSolution(houseLayoutDto, clientdto);
				}
				else
				{
					PCController.saveStatus = (int)SaveType.Noraml;
					ZFTools.CloseLoadingPanel();
					if (ZFTools.PersonIdentity == CustomerIdentity.YeZhu)
					{
						UIBaseManger.GetWindow<YeZhuSolutionPanel>().Open(str);
					}
					else
					{
						UIBaseManger.GetWindow<SaveClientSolutionPanel>().Open(str);
					}
				}

			}
		}

		public void _UserFnGetPrintData(string jsonValue)
		{
			// JsonValue is set before Open, so the quotation panel already holds the print data
			// when it opens.
			QuotationOrderPanel.Instance.JsonValue = jsonValue;
			QuotationOrderPanel.Instance.Open(null);
		}

		public void _UserFnMeasureMentData(string jsonValue){
			HouseUIManger.Instance.MeaasurePanel.Open(jsonValue);
        }

		/// <summary>
		/// 拖动家具不添加下，不显示拖动的图片
		/// </summary>
		/// <param name="str"></param>
		public void _UserDragProDontAddLocal(string str)
		{
			//变化m_SpriteState的状态
			m_SpriteState=bool.Parse(str);
		}

		/// <summary>
		/// 平面图到PC
		/// </summary>
		/// <param name="jsonValue"></param>
		public void _DesignHouseLayoutInfoToPC(string jsonValue)
		{
			// The raw JSON is passed unchanged to PCController to start designing from it.
			PCController.pcController.BeginDesignByDesignHouseLayoutInfoData(jsonValue);
		}
		#endregion
		/// <summary>
		/// Loads the scene at build index 0; this object survives the load because of
		/// DontDestroyOnLoad in Start.
		/// </summary>
		public void __BackToIosView()
		{
			//返回主界面
			UnityEngine.SceneManagement.SceneManager.LoadScene(0);
		}

		/// <summary>
		/// 显示进度
		/// </summary>
		/// <param name="value">Value.</param>
		public void ShowProgress(string value){
			// Progress is forwarded only while the loading panel exists and its GameObject is
			// active; otherwise the value is dropped.
			if (LoadingPanel.loadingPanel != null&&LoadingPanel.loadingPanel.gameObject.activeSelf)
			{
				LoadingPanel.loadingPanel.ShowProgress(value);
			}
		}

		/// <summary>
		/// 硬装—材质渲染完成
		/// </summary>
		public void _UserMiniModelMaterialComplete()
		{
			// Closes the mini material panel before calling UIBaseManger.Instance.Open().
			HouseUIManger.Instance.MiniMatPanel.Close();
			UIBaseManger.Instance.Open();
		}

		public string GroupsData { get; set; }
		public void __UserCurrentGroupData(string jsonValue)
		{
			// The group data is stored as raw JSON, and the public setter lets other code replace
			// it too.
			GroupsData = jsonValue;
		}
		
		/// <summary> 清空数据完成 </summary>
		public void _UserClearCurrentProgramDataEnd()
		{
			// Clearing continues into picking an image only in facsimile mode. On success the
			// chosen path is passed on with backslashes turned into forward slashes, so
			// C:\img\a.png becomes C:/img/a.png. An unsuccessful pick does nothing.
			if (UIBaseManger.GetWindow<TopOpratePanel>().fascimlie)
			{
				SelectPicturePanel.Instance.OpenDiaogBack((texture, path, succeeded) =>
				{
					if (succeeded)
					{
						CUserInterface.userInterface.facsimileImageFilePath(path.Replace("\\","/"));
					}
				});
			}
		}

		/// <summary>
		/// 载入临摹图片完成
		/// </summary>
		public void _UserLoadFacsimileImageEnd()
		{
			ZFTools.DebugInfo("调用临摹UI");
			UIBaseManger.CloseOpenPane();
			UIBaseManger.GetWindow<FacsimilePanel>().Open(string.Empty);
		}

		/// <summary>
		/// 临摹的时候绘制真实尺寸的点
		/// </summary>
		public void _UserDrawFacsimileComplete(string json)
		{
			ZFTools.DebugInfo(
				$"拖动标尺结束：{json} --{Input.mousePosition}");
			json = $"{Input.mousePosition.x}_{Input.mousePosition.y}";
			// CaculatePanel opens at the current mouse position. When it calls back with a value
			// n, the loading panel is shown first, and then fnFacsimileRealScale(n) passes the
			// real size on.
			CaculatePanel.Instance.Open(n =>
			{
				ZFTools.OpenLoadingPanel( "正在上传图片");
				CUserInterface.userInterface.fnFacsimileRealScale(n);
			}, Input.mousePosition, "标明尺寸, 系统会自动识别","请输入真实尺寸");
		}
		
		/// <summary>
		/// 真实尺寸的计算完成
		/// </summary>
		/// <param name="json"></param>
		public void _UserFacsimileRealScaleEnd(string json)
		{
			ZFTools.DebugInfo($"返回临摹的图片和图片尺寸：{json}");

			// UploadImage runs as a coroutine started on this object. It therefore continues
			// across frames and is tied to this persistent object rather than to the panel.
			StartCoroutine(UIBaseManger.GetWindow<FacsimilePanel>().UploadImage(json));
		}
}
