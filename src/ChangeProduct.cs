/*
 * Receives edit commands from the UI and applies them to the selected product in both the 2D plan
 * and the 3D scene, keeping the RoomProductDto records in ShareMethods.currentProgramData in step.
 * The two dispatchers parse a JSON ChangeType and route rotate, delete, copy and wall-nudge
 * commands; the other public methods cover nudging, mirroring, resizing, lights, YaoXian,
 * BoDaXian, sun settings and GuiZaoNi coverings. Most methods follow the same path: resolve the
 * selected object to its plan object, 3D object and FurnitureInfo3D (through
 * CHouse3D_Drag.getXNT), fetch the DTO, check for a top-level group (then the group node is acted
 * on), record undo, change transforms, and write coordinates back with 3D × exceptNum = plan
 * units. Shared state is the static Instance set in Start, the last-copy GUID and position that
 * make repeated copies step sideways, the snapshot maps filled and read inside one wall nudge, and
 * the scratch lists captured before and replayed after a ZhuZi resize.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// Singleton MonoBehaviour. Instance is only assigned when Start runs, so outside callers that go
/// through ChangeProduct.Instance, and ClickToModifyTheProductSize itself, need this component to
/// have started first.
/// </summary>
public class ChangeProduct : MonoBehaviour {
	//与UI进行交互

	public static ChangeProduct Instance;                               //代理/单例

	/// <summary>
	/// Per-wall lists of door and window objects, keyed by wall GUID, captured by
	/// ShareMethods.BeginRefreshDoorAndWinTo3D before a wall is nudged and handed back to
	/// EndRefreshDoorAndWinTo3D afterwards. WallFineTuning recreates it on every call, so it only
	/// ever holds the snapshot of the latest nudge.
	/// </summary>
	private Dictionary<string,List<GameObject>> allwindoorDics = null;
	/// <summary>
	/// Maps each wall-attached product's GUID to its straight-line distance, in plan units, from
	/// its wall's begin point, measured before a wall nudge; WallFineTuning reads it after the move
	/// to put each product back at the same distance along its wall.
	/// </summary>
	private Dictionary<string,float> allguashiDics; 					//壁饰到墙起点的距离

	/// <summary>
	/// Selections copied from DrawRoomScript and CHouse3D at the start of each dispatch, so a
	/// command always acts on whatever is selected when its JSON arrives; the 3D one is also
	/// cleared after a 3D delete.
	/// </summary>
	private GameObject gaCurrenChoose2D = null;                         //记录产品
	private GameObject gaCurrenChoose3D = null;                         //记录产品

	/// <summary>
	/// Plan position where the last copy was placed. Together with lastCopyGUID it lets repeated
	/// copies of the same source step one width further right each time instead of landing on the
	/// previous copy; e.g. a 120-wide product copied from x 500 lands at 620, then 740.
	/// </summary>
	private Vector2 lastCopyV2 = Vector2.zero;                          //复制时候的上一个位置

	/// <summary>
	/// Base grey for the light-group tint in ChangeCeilingLightType: each colour channel becomes
	/// fMainColor + intensity × fManColorXishu, so intensity 1 gives about 0.668, 2.5 about 0.788
	/// and 5 about 0.988, staying below 1 for the three presets.
	/// </summary>
	private const float fMainColor = 0.5882353f;                        //背景色
	private const float fManColorXishu = 0.08f;                         //背景色计算系数

	/// <summary>
	/// GUID of the product or top-level group copied last, null before any copy; copying a
	/// different source starts the stepping again beside that source.
	/// </summary>
	private string lastCopyGUID=null;                                 //复制时候的上一个组合

	/// <summary>
	/// Scratch lists filled by MoveProDtoObjWithScaleZhuZi before a ZhuZi product is resized and
	/// passed to the other overload of that method after the resize. ModificationSucaiScale clears
	/// and refills them at the start of each resize, and they must stay untouched between the two
	/// calls.
	/// </summary>
	private List<Vector3> proScaleVec = new List<Vector3>();
	private List<GameObject> proDtoPart = new List<GameObject>();
	private List<GameObject> proDtoOwn = new List<GameObject>();

	/// <summary>
	/// Unity calls Start once before the first frame update; until then Instance is null.
	/// </summary>
	void Start(){
		fnInitSence();
	}

	void OnGUI(){
        
	}

	/// <summary>
	/// Registers this component as the shared Instance; a second ChangeProduct in the scene would
	/// overwrite it when its own Start runs.
	/// </summary>
	void fnInitSence(){
		Instance = this;
	}

	/// <summary>
	/// Entry point for 2D edit commands: the JSON is mapped onto ChangeType, whose methodType picks
	/// the action and whose paramsAry carries the values (angle for rotation, changeType as the
	/// nudge direction for walls). Rotation, wall nudge, delete and copy are routed to the shared
	/// methods below with their Is3D flags set to false.
	/// </summary>
	public void fnUserModifyProduce2D(string jsonvalue){
        ShareMethods.shareMethods.AddLogStrMessage("fnUserModifyProduce2D jsonvalue = "+jsonvalue);

		ChangeType ctp = new ChangeType();
		// LitJson throws when the text does not map onto ChangeType, so a malformed command aborts
		// here before the selection is read or anything is changed.
		ctp = LitJson.JsonMapper.ToObject<ChangeType> (jsonvalue);
        gaCurrenChoose2D = DrawRoomScript.drawRoomScript.currentChooseProduct;
		switch(ctp.methodType){
		case "rotation_2DProduct":                                       //2D 产品旋转
                // Only rotation checks for a selection here; the delete, copy and wall-nudge
                // methods each return early on a null object themselves.
                if (gaCurrenChoose2D != null)
                {
                    // Is3D false routes through the plan branch and Is3DRecord false means no 3D
                    // undo entry; this rotation path writes no 2D undo entry either.
                    fnRotateProduct(gaCurrenChoose2D, ctp.paramsAry.angle, false, false);
                }
                break;
		case "finetuning_2DProduct":                                     //2D 产品微调
                    break;
        case "finetuning_2DWall":                                        //2D 墙微调
                // paramsAry.changeType is reused as the nudge direction and should be "up",
                // "down", "left" or "right"; the current 2D selection is expected to be a wall
                // object named by its wall GUID.
                WallFineTuning(ctp.paramsAry.changeType, gaCurrenChoose2D);
                break;
		case "delete_2DProduct":                                         //2D 产品删除
                    // true asks DeleteFurniture to write an undo entry; false selects the plan
                    // path, where the passed object is the plan object.
                    DeleteFurniture(gaCurrenChoose2D, true, false);
                    break;
		case "copy_2DProduct":                                           //2D 产品复制
                // FurnitureCopyTo yields only once, at its very end, so the whole copy runs
                // synchronously inside StartCoroutine and its results exist as soon as this call
                // returns.
                StartCoroutine(FurnitureCopyTo(gaCurrenChoose2D, false));
                break;
		case "mirror_2DProduct":                                       //2D 产品镜像
                    break;
        case "copy_2DDoorAndWindow":                                   //2D 门窗复制，移动时复制门窗
                    break;
        case "mirror_2DDoorAndWindow":                                 //2D 门窗镜像
				break;
        case "delete_2DDoorAndWindow":                                 //2D 门窗删除
				break;
        case "sure_2DDoorAndWindow":                                   //2D 门窗创建
				break;
        case "separate_WallAndPoint":                                   //分解
                break;
        case "delete_WallAndPoint":                                     //2D墙删除
                break;
        case "sure_WallAndPoint":                                       //2D墙创建
				break;
        case "delete_2DPoint":                                          //2D点删除
				break;
		case "ChangeLightValue":
                break;
        case "delete_Room":                                         //房间删除
                break;
        case "sure_ChangeRoom":                                     //添加房间颜色，接收颜色
                break;
		}
	}

	/// <summary>
	/// Entry point for 3D edit commands, matching the 2D dispatcher but taking the selection from
	/// CHouse3D and passing Is3D true, so objects are resolved from the 3D side and undo goes to
	/// CHous3D_UndoAndRedo.
	/// </summary>
	public void fnUserModifyProduce3D(string jsonvalue){

        ShareMethods.shareMethods.AddLogStrMessage("fnUserModifyProduce3D jsonvalue = "+jsonvalue);
		ChangeType ctp = new ChangeType();
		ctp = LitJson.JsonMapper.ToObject<ChangeType> (jsonvalue);
        // The 3D selection is re-read on every call, so the command follows the current selection
        // rather than an earlier one.
        gaCurrenChoose3D = CHouse3D.cHouse3D.currentChooseProduct;
		switch(ctp.methodType){
		case "rotation_3DProduct":                                       //3D 产品旋转
                if (gaCurrenChoose3D != null)
                {
                    // Both flags true: the model child is rotated and a RotationFurniture entry is
                    // written to the 3D undo stack before the stored angle changes.
                    fnRotateProduct(gaCurrenChoose3D, ctp.paramsAry.angle, true, true);
                }
                break;
		case "finetuning_3DProduct":                                       //3D 产品微调
				break;
        // These stacked labels all share one path: wall decorations, surface products and both
        // light kinds selected in 3D are deleted exactly like furniture, by the product GUID taken
        // from the object name.
        case "delete_3DWallShi":                                           //3D 删除壁饰
        case "delete_3DZaoxingding":                                       //3D 天花纹理
        case "delete_3DProduct":
        case "delete_3DZaoxingQiang":                                      //3D 墙纹理
        case "delete_3DLight_DJ":
        case "delete_3DLight_JY":
                    DeleteFurniture(gaCurrenChoose3D, true, true);
                    break;
        case "copy_3DProduct":
                    // Same synchronous coroutine as the plan copy, but with Is3D true, so a group
                    // copy also builds its 3D node and undo goes to the 3D stack.
                    StartCoroutine(FurnitureCopyTo(gaCurrenChoose3D,true));
                    break;
		case "mirror_3DProduct":                                         //3D 产品镜像
                    break;
        case "sure_3DZaoxingding":
        case "Full_3DZaoxingding":
				break;
        case "mirror_3DWallShi":
				break;
        case "finetuning_3DWallShi":
				break;
        case "ChangeModel_3DProduct":                                    //更换模型数据
				break;
        case "change_RangeLight_JY":
                break;
        case "change_IintensityLight_JY":
                break;
        case "change_RangeLight_DJ":
                break;
        case "change_IintensityLight_DJ":
                break;
        case "LengLight_DJ":
        case "NuanLight_DJ":
        case "ZiranLight_DJ":
                break;
        case "LengLight_JY":
        case "NuanLight_JY":
        case "ZiranLight_JY":
            break;
        case "sure_3DZaoxingqiang":
            break;
        case "sure_3DProductSucai":
            break;
        }
	}

    //产品旋转（2D3D）
    public void fnRotateProduct(GameObject proObj, double angle, bool Is3D, bool Is3DRecord){
		// Sets an absolute angle rather than adding to the current one. A single product gets plan
		// z rotation = angle and model-child yaw = 180 − angle, so angle 90 gives yaw 90 and angle
		// 0 gives yaw 180; a product inside a top-level group turns the whole group node instead,
		// with 3D yaw = −angle and no 180 offset. The DTO angle is read back from the plan
		// transform so it stays in the 0–360 range Unity reports.
		if (proObj == null) {
			return;
		}

        // World yaw of the model child before the change; after rotating it is compared with the
        // new yaw to decide whether attached ZhuZi objects must be moved. A 3D object with no
        // child is left alone.
        float _proY = 0;
        if (Is3D)
        {
            if (proObj.transform.childCount == 0 || proObj.transform.GetChild(0) == null)
            {
                return;
            }
            _proY = proObj.transform.GetChild(0).transform.eulerAngles.y;
        }
        
        ShareMethods.shareMethods.AddLogStrMessage("fnRotateProduct begin");

         GameObject _2dObj = null;
         GameObject _3dObj = null;
         FurnitureInfo3D _3dFurInfo = null;
         FurnitureInfo3D xntfurinfo3D = null;
         RoomProductDto _proDto = null;

        if (Is3D)//3D 选中
        {
            ShareMethods.shareMethods.AddLogStrMessage("fnRotateProduct begin Is3D");
            _3dObj = proObj;
            // getXNT finds the node that carries the FurnitureInfo3D; when there is none the
            // selected object itself is tried, and without product info the rotation is abandoned.
            GameObject xnt = CHouse3D_Drag.getXNT(_3dObj);
            if (xnt != null)
            {
                xntfurinfo3D = xnt.GetComponent<FurnitureInfo3D>();
            }
            else if (_3dObj != null)
            {
                xntfurinfo3D = _3dObj.GetComponent<FurnitureInfo3D>();
            }

            if (xntfurinfo3D == null)
            {
                return;
            }
            _proDto = xntfurinfo3D.GetMyProductDto();

            if (_proDto == null)
            {
                return;
            }
            // The plan counterpart is looked up by the product GUID stored in the info component;
            // it may be null, and then only the 3D side turns.
            _2dObj = ShareMethods.GetProductGObj(xntfurinfo3D.myProGUID);
        }
        else//2D 选中
        {
            ShareMethods.shareMethods.AddLogStrMessage("fnRotateProduct begin Is2D");
            _2dObj = proObj;
            // Plan objects are named with their product GUID, so the name alone locates the 3D
            // counterpart.
            _3dObj = ShareMethods.GetProduct3DGObj(_2dObj.name);
            if (_3dObj != null)
            {
                GameObject xnt = CHouse3D_Drag.getXNT(_3dObj);
                if (xnt != null)
                {
                    xntfurinfo3D = xnt.GetComponent<FurnitureInfo3D>();
                }
                else
                {
                    xntfurinfo3D = _3dObj.GetComponent<FurnitureInfo3D>();
                }
            }
            else
            {
                // With no 3D counterpart the info component is read from the plan object itself;
                // copies add one there when it is missing.
                xntfurinfo3D = _2dObj.GetComponent<FurnitureInfo3D>();
            }
            _proDto = xntfurinfo3D.GetMyProductDto();

        }

        /////////////////////////////////////////////////////判断是否是组合产品
        HouseGroupProduct cHouseGroup = null;
        HouseGroupProduct cHouseLeve1Group = null;
        // cHouseLeve1Group is non-null when the product sits in a top-level group; then the group
        // rather than the product is rotated, and neither undo nor the ZhuZi follow-up runs.
        ShareMethods.shareMethods.GetProductInGroupAndLevel1Group(_proDto.gUID, out cHouseGroup, out cHouseLeve1Group);

        if (cHouseLeve1Group != null)
        {
            ShareMethods.shareMethods.AddLogStrMessage("fnRotateProduct cHouseLeve1Group!=null");
            GameObject _group2DObj = ShareMethods.shareMethods.getGroupNodeObjIn2D(cHouseLeve1Group.GUID);
            if (_group2DObj != null)
            {
                _group2DObj.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, (float)angle));
                // Reading localEulerAngles back stores the engine-normalised value, e.g. −90 is
                // kept as 270.
                cHouseLeve1Group.angel = _group2DObj.transform.localEulerAngles.z;
            }
            GameObject _group3DObj = ShareMethods.shareMethods.getGroupNodeObjIn3D(cHouseLeve1Group.GUID);
            if (_group3DObj != null)
            {
                // 3D group nodes take −angle with no 180 offset, unlike the single-product model
                // child.
                _group3DObj.transform.localEulerAngles = new Vector3(0, -(float)angle, 0);
            }
            // After turning, the group's around-main-product data and real size are recomputed
            // from the new orientation; rotation passes false here while mirroring passes true.
            ShareMethods.shareMethods.setHouseAroundMainPro(cHouseLeve1Group);

            ShareMethods.shareMethods.setGroupRealSize(cHouseLeve1Group, false);
        }
        else
        {
            ShareMethods.shareMethods.AddLogStrMessage("fnRotateProduct cHouseLeve1Group==null");

            // For 3D, RecordOnProductsRelativePos is called with true before anything turns and
            // again with false once the model child has turned, bracketing the change.
            if (Is3D)
            {
                //更新31和3002地面面对应关系
                CHouse2D_API.RecordOnProductsRelativePos(_3dObj, true, true);

                // The undo entry is written before the angle changes, so it holds the old state;
                // the product linked through BeddingGUID is saved alongside when that GUID is
                // longer than five characters.
                if (Is3DRecord)
                {
                    //记录    
                    _proDto = xntfurinfo3D.GetMyProductDto();
                    RoomProductDto tmp3dBedding = null;
                    // The length test treats null, empty and very short GUID strings alike as no
                    // link.
                    if (_proDto.BeddingGUID != null && _proDto.BeddingGUID.Length > 5)
                    {
                        tmp3dBedding = ShareMethods.GetProductDataByGUID(_proDto.BeddingGUID);
                    }
                    // Every argument slot is null except the DTO and the linked DTO.
                    CHous3D_UndoAndRedo.Instance.fnSertPosAndRotData(UndoOrRedoType.RotationFurniture, null, null, _proDto, null, null, null, null, tmp3dBedding);
                }
            }

            if (_2dObj != null)
            {
                // Plan rotation is set on z only; the value is read back, so e.g. an angle of 370
                // is stored as 10.
                _2dObj.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, (float)angle));

                _proDto = xntfurinfo3D.GetMyProductDto();
                _proDto.angle = _2dObj.transform.localEulerAngles.z;
            }
            else
            {
                // Without a plan object the raw angle is stored as given, without 0–360
                // normalisation.
                _proDto.angle = angle;
            }

            if (_3dObj != null)
            {
                // Model yaw = 180 − angle, e.g. 45 gives 135 and 270 gives −90.
                _3dObj.transform.GetChild(0).localEulerAngles = new Vector3(0, -(float)angle+180, 0);
            }


            #region 当前正在旋转的是床头柜，绑定的床也跟着旋转
            // For category IDs 3175, 1010 and 22400 the product linked through BeddingGUID is
            // turned to the same absolute angle in both views, but only while its DeleteStatus is
            // 0; its stored angle is taken from this product's plan object.
            if (_proDto.categoryID == 3175 || _proDto.categoryID == 1010 || _proDto.categoryID == 22400)
            {
                //床头柜，把绑定的床找出来。
                if (_proDto.BeddingGUID != null && _proDto.BeddingGUID.Length > 5)
                {
                    RoomProductDto _RoomPro_Bedding = ShareMethods.GetProductDataByGUID(_proDto.BeddingGUID);
                    if (_RoomPro_Bedding != null && _RoomPro_Bedding.DeleteStatus == 0)
                    {
                        GameObject _2dObjBedding = ShareMethods.GetProductGObj(_RoomPro_Bedding.gUID);
                        if (_2dObjBedding != null)
                        {
                            _2dObjBedding.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, (float)angle));
                        }
                        GameObject _3dObjBedding = ShareMethods.GetProduct3DGObj(_RoomPro_Bedding.gUID);
                        if (_3dObjBedding != null)
                        {
                            _3dObjBedding.transform.GetChild(0).localEulerAngles = new Vector3(0, -(float)angle+180, 0);
                        }
                        _RoomPro_Bedding.angle = _2dObj.transform.localEulerAngles.z;
                    }
                }
            }
            #endregion

            if (Is3D)
            {
                // Second half of the before/after pair: the relative positions are recorded again
                // with false now that the model has turned.
                if (_3dObj != null)
                {
                    //更新绿区
                    CHouse2D_API.RecordOnProductsRelativePos(_3dObj, false, true);


                    GameObject _3dchildren = _3dObj.transform.GetChild(0).gameObject;//找 孩子

                    // Rebuilds the TiJiaoXian and DingXian objects for the DTO on the turned model
                    // child.
                    DownloadAndCreateAssect.downloadAndCreateAssect.CreateTiJiaoXianAndDingXianByRoomProDto(_proDto, _3dchildren);

                    //要线相关   

                    float _localRotation = _3dchildren.transform.eulerAngles.y - _proY;//local的时候跟height关系有问题
                    // Difference of world yaw after and before, e.g. 180 before and 90 after gives
                    // −90. Turns of one degree or less skip the ZhuZi move. Because Euler angles
                    // wrap, a turn from 359 to 1 reads as −358 and still passes.
                    if (Mathf.Abs(_localRotation) > 1.0f)
                    {
                        DownloadAndCreateAssect.downloadAndCreateAssect.MoveProDtoObjWithRotateZhuZi(_proDto, _3dchildren, _localRotation);
                    }


                    // The YaoXian objects on a ZhuZi are regenerated last, after any moves above
                    // have been applied.
                    DownloadAndCreateAssect.downloadAndCreateAssect.CreateYaoXianGObjToZhuZi(_proDto);
                }
            }
        }

        // Plan-only follow-up: wall size labels are redrawn and, while distance measuring is on,
        // the ruler for the rotated plan object.
        if (!Is3D)
        {
            DrawLineTo2D.current.refreshWallSize(Vector2.zero);
            //如果打开测量距离，选中模型要显示标尺
            if (ShareMethods.shareMethods.isMeasuringDistance)
            {
                DrawLineTo2D.current.refreshMoveObjBiaoChi(_2dObj);
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("fnRotateProduct end");
	}

    public void ThreeDZaoXingDingFineTuning(string tuningType, GameObject _Obj)//天花板 微调OK
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ThreeDZaoXingDingFineTuning start tuningType=" + tuningType);
        // Nudges a ceiling-type 3D product by 0.05 scene units along its own axes: Translate works
        // in the object's local space by default, so "up" moves along the object's forward and
        // "left" along its left, both following its rotation. The object name must be the product
        // GUID. Any other tuningType moves nothing but still rewrites the coordinate.
        if (_Obj == null)
        {
            return;
        }
        GameObject _3dObj = _Obj;
        // The 3D object's name is used directly as the product GUID, so a name with a suffix finds
        // no DTO and the nudge is skipped.
        RoomProductDto _roomPro = ShareMethods.GetProductDataByGUID(_3dObj.name);
        if (_roomPro == null)    //为null表示，获取的2D对象不是产品2D对象，做异常处理
        {
            return;
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ThreeDZaoXingDingFineTuning 1");
        float moveDis = 0.05f;//位移距离    //上、下、左、右   前、后

        Vector3 cur3dLocalposition = _3dObj.transform.localPosition;
        if (tuningType == "up")//上
        {
            _3dObj.transform.Translate(Vector3.forward * moveDis);
        }
        else if (tuningType == "down")//下
        {
            _3dObj.transform.Translate(-Vector3.forward * moveDis);
        }
        else if (tuningType == "left")//左
        {
            _3dObj.transform.Translate(Vector3.left * moveDis);
        }
        else if (tuningType == "right")//右
        {
            _3dObj.transform.Translate(-Vector3.left * moveDis);
        }

        // The plan coordinate is stored as "x_z" of the local position times exceptNum, the same
        // 3D-to-plan scaling used throughout; the plan object itself is not moved here.
        _roomPro.coordinate = _3dObj.transform.localPosition.x * ShareMethods.exceptNum + "_" + _3dObj.transform.localPosition.z * ShareMethods.exceptNum;

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ThreeDZaoXingDingFineTuning end");
    }

    public void FurnitureFineTuning(string tuningType, GameObject _Obj, bool Is3D)//模型产品 微调,OK
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("FurnitureFineTuning start");
        // Nudges a product one step: 5 plan units in 2D, 0.05 scene units in 3D. A product in a
        // top-level group moves the group nodes; otherwise 3D moves the model root and 2D moves
        // the plan object, each syncing the other view and the DTO coordinate. The last step picks
        // which distance lines to show in 3D.
        if (_Obj == null)
        {
            return;
        }

        ShareMethods.shareMethods.AddLogStrMessage("FurnitureFineTuning begin");
        GameObject _2dObj = null;
        GameObject _3dObj = null;
        FurnitureInfo3D _3dFurInfo = null;
        FurnitureInfo3D xntfurinfo3D = null;
        RoomProductDto _proDto = null;

        if (Is3D)//3D 选中
        {
            ShareMethods.shareMethods.AddLogStrMessage("FurnitureFineTuning begin Is3D");
            _3dObj = _Obj;
            GameObject xnt = CHouse3D_Drag.getXNT(_3dObj);
            // Unlike rotation there is no fallback to the selected object: without an info-bearing
            // node the nudge is abandoned.
            if (xnt != null && xnt.GetComponent<FurnitureInfo3D>() != null)
            {
                xntfurinfo3D = xnt.GetComponent<FurnitureInfo3D>();
                if (xntfurinfo3D != null)
                {
                    _2dObj = ShareMethods.GetProductGObj(xntfurinfo3D.myProGUID);
                    _proDto = xntfurinfo3D.GetMyProductDto();
                }
            }
            else
            {
                return;
            }
        }
        else//2D 选中
        {
            ShareMethods.shareMethods.AddLogStrMessage("FurnitureFineTuning begin ! Is3D");
            _2dObj = _Obj;
            _3dObj = ShareMethods.GetProduct3DGObj(_2dObj.name);
            // The plan path needs a FurnitureInfo3D on the plan object itself to reach the DTO;
            // without one nothing moves.
            _3dFurInfo = _2dObj.GetComponent<FurnitureInfo3D>();
            if (_3dFurInfo != null)
            {
                _proDto = _3dFurInfo.GetMyProductDto();
            }
            else
            {
                return;
            }
        }


        #region 被组合
        HouseGroupProduct cHouseGroup = null;
        HouseGroupProduct cHouseLeve1Group = null;
        ShareMethods.shareMethods.GetProductInGroupAndLevel1Group(_proDto.gUID, out cHouseGroup, out cHouseLeve1Group);

        if (cHouseLeve1Group != null)
        {
            ShareMethods.shareMethods.AddLogStrMessage("FurnitureFineTuning begin cHouseLeve1Group!=null");
            // Group steps are 5 plan units and 0.05 scene units; the two views are moved
            // independently, each only when its node exists.
            float _2dMoveDis = 5f;
            float _3dMoveDis = 0.05f;

            GameObject _group2DObj = ShareMethods.shareMethods.getGroupNodeObjIn2D(cHouseLeve1Group.GUID);
            GameObject _group3DObj = ShareMethods.shareMethods.getGroupNodeObjIn3D(cHouseLeve1Group.GUID);

            if (_group3DObj != null)
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("FurnitureFineTuning 1");
                Vector3 localPosition = _group3DObj.transform.localPosition;
                if (tuningType == "up")//上
                {
                    // 3D group nodes move on the ground plane of their parent: up/down change z,
                    // left/right change x.
                    _group3DObj.transform.localPosition = new Vector3(localPosition.x, localPosition.y, localPosition.z + _3dMoveDis);
                }
                else if (tuningType == "down")//下
                {
                    _group3DObj.transform.localPosition = new Vector3(localPosition.x, localPosition.y, localPosition.z - _3dMoveDis);
                }
                else if (tuningType == "left")//左
                {
                    _group3DObj.transform.localPosition = new Vector3(localPosition.x - _3dMoveDis, localPosition.y, localPosition.z);
                }
                else if (tuningType == "right")//右
                {
                    _group3DObj.transform.localPosition = new Vector3(localPosition.x + _3dMoveDis, localPosition.y, localPosition.z);
                }
            }
            if (_group2DObj != null)
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("FurnitureFineTuning 2");
                Vector3 localPosition = _group2DObj.transform.localPosition;
                if (tuningType == "up")//上
                {
                    // The plan node's depth is pinned to −6 on every nudge, the same depth single
                    // plan products are moved to.
                    _group2DObj.transform.localPosition = new Vector3(localPosition.x, localPosition.y + _2dMoveDis, -6);
                }
                else if (tuningType == "down")//下
                {
                    _group2DObj.transform.localPosition = new Vector3(localPosition.x, localPosition.y - _2dMoveDis, -6);
                }
                else if (tuningType == "left")//左
                {
                    _group2DObj.transform.localPosition = new Vector3(localPosition.x - _2dMoveDis, localPosition.y, -6);
                }
                else if (tuningType == "right")//右
                {
                    _group2DObj.transform.localPosition = new Vector3(localPosition.x + _2dMoveDis, localPosition.y, -6);
                }
                // Only the plan node's position is written back as the group coordinate "x_y";
                // with no plan node the stored coordinate keeps its old value.
                cHouseLeve1Group.coordinate = _group2DObj.transform.localPosition.x + "_" + _group2DObj.transform.localPosition.y;
            }
            ShareMethods.shareMethods.setHouseAroundMainPro(cHouseLeve1Group);
        }
        #endregion
        else
        {
            ShareMethods.shareMethods.AddLogStrMessage("FurnitureFineTuning begin cHouseLeve1Group == null");
            //没有被组合
            if (Is3D)
            {
                // 3D undo is recorded before any movement, so it captures the pre-nudge position.
                if (_3dObj != null)
                {
                    //记录    
                    CHous3D_UndoAndRedo.Instance.fnSertPosAndRotData(UndoOrRedoType.MoveFurniture, null, null, _proDto, null, null, null, null, null);
                    float _moveDis = 0.05f;//位移距离    //上、下、左、右
                    Vector3 localPosition = _3dObj.transform.localPosition;
                    Vector3 worldPosition = _3dObj.transform.position;
                    // A parent tagged "Wall" marks a wall-mounted product: up/down change its
                    // height, left/right slide it along its own x axis, and the plan object is not
                    // touched.
                    if (xntfurinfo3D.parentWall != null && xntfurinfo3D.parentWall.CompareTag("Wall"))
                    {
                        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("FurnitureFineTuning 3");
                        if (tuningType == "up")//上
                        {
                            _3dObj.transform.localPosition = new Vector3(localPosition.x, localPosition.y + _moveDis, localPosition.z);
                        }
                        else if (tuningType == "down")//下
                        {
                            _3dObj.transform.localPosition = new Vector3(localPosition.x, localPosition.y - _moveDis, localPosition.z);
                        }
                        else if (tuningType == "left")//左
                        {
                            // left uses −Vector3.left (local +x) and right uses +Vector3.left, so
                            // the slide follows the object's own facing.
                            _3dObj.transform.Translate(-Vector3.left * _moveDis);
                        }
                        else if (tuningType == "right")//右
                        {
                            _3dObj.transform.Translate(Vector3.left * _moveDis);
                        }
                        // Wall-mounted products store coordinate and marginFloor in plan scale;
                        // e.g. local y 1.2 becomes marginFloor 1.2 × exceptNum.
                        _proDto.coordinate = _3dObj.transform.localPosition.x * ShareMethods.exceptNum + "_" + _3dObj.transform.localPosition.z * ShareMethods.exceptNum;
                        _proDto.marginFloor = _3dObj.transform.localPosition.y * ShareMethods.exceptNum;
                    }
                    else
                    {
                        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("FurnitureFineTuning 4");
                        if (tuningType == "up")//上
                        {
                            // Floor products move on the parent's x/z axes regardless of their own
                            // rotation.
                            _3dObj.transform.localPosition = new Vector3(localPosition.x, localPosition.y, localPosition.z + _moveDis);
                        }
                        else if (tuningType == "down")//下
                        {
                            _3dObj.transform.localPosition = new Vector3(localPosition.x, localPosition.y, localPosition.z - _moveDis);
                        }
                        else if (tuningType == "left")//左
                        {
                            _3dObj.transform.localPosition = new Vector3(localPosition.x - _moveDis, localPosition.y, localPosition.z);
                        }
                        else if (tuningType == "right")//右
                        {
                            _3dObj.transform.localPosition = new Vector3(localPosition.x + _moveDis, localPosition.y, localPosition.z);
                        }

                        _proDto.coordinate = _3dObj.transform.localPosition.x * ShareMethods.exceptNum + "_" + _3dObj.transform.localPosition.z * ShareMethods.exceptNum;
                        if (_2dObj != null)
                        {
                            // The plan object follows: plan x/y = 3D x/z × exceptNum, depth −6.
                            _2dObj.transform.localPosition = new Vector3(_3dObj.transform.localPosition.x * ShareMethods.exceptNum, _3dObj.transform.localPosition.z * ShareMethods.exceptNum, -6);
                        }
                    }

                    GameObject _3dchildren = _3dObj.transform.GetChild(0).gameObject;//找 孩子

                    DownloadAndCreateAssect.downloadAndCreateAssect.CreateTiJiaoXianAndDingXianByRoomProDto(_proDto, _3dchildren);

                    //要线相关   
                    Vector3 distance = _3dchildren.transform.position - worldPosition;//local的时候跟height关系有问题
                    // The offset handed to MoveProDtoObjOnZhuZi is the model child's world
                    // position after the move minus the root's world position before it.
                    DownloadAndCreateAssect.downloadAndCreateAssect.MoveProDtoObjOnZhuZi(_proDto, _3dchildren, distance);

                    DownloadAndCreateAssect.downloadAndCreateAssect.CreateYaoXianGObjToZhuZi(_proDto);
                }
            }
            else if (_2dObj != null)
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("FurnitureFineTuning 5");
                float _moveDis = 5;
                // The product DTO goes in the fifth argument slot of the 2D undo call; all other
                // slots stay null.
                CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.MoveFurniture, null, null, null, _proDto, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null);
                Vector3 localPosition = _2dObj.transform.localPosition;
                if (tuningType == "up")//上
                {
                    _2dObj.transform.localPosition = new Vector3(localPosition.x, localPosition.y + _moveDis, -6);
                }
                else if (tuningType == "down")//下
                {
                    _2dObj.transform.localPosition = new Vector3(localPosition.x, localPosition.y - _moveDis, -6);
                }
                else if (tuningType == "left")//左
                {
                    _2dObj.transform.localPosition = new Vector3(localPosition.x - _moveDis, localPosition.y, -6);
                }
                else if (tuningType == "right")//右
                {
                    _2dObj.transform.localPosition = new Vector3(localPosition.x + _moveDis, localPosition.y, -6);
                }
                // In 2D the position is already in plan units, so it is stored unscaled.
                _proDto.coordinate = _2dObj.transform.localPosition.x + "_" + _2dObj.transform.localPosition.y;

                if (_3dObj != null)
                {
                    // The 3D counterpart follows by dividing by exceptNum and keeping its height.
                    _3dObj.transform.localPosition = new Vector3(_2dObj.transform.localPosition.x / ShareMethods.exceptNum, _3dObj.transform.localPosition.y, _2dObj.transform.localPosition.y / ShareMethods.exceptNum);
                }
                if (ShareMethods.shareMethods.isMeasuringDistance)
                {
                    DrawLineTo2D.current.refreshMoveObjBiaoChi(_2dObj);
                }
            }
        }

        if (!Is3D)
        {
            DrawLineTo2D.current.refreshWallSize(Vector2.zero);
        }
        else
        {
            // 3D nudges refresh the distance lines: mode 1 after a left/right move, mode 2 after
            // up/down or any other value.
            if (tuningType == "left" || tuningType == "right")
            {
                CSencesController.Instance.fnDisplayBianJuLineToU3D(1);
            }
            else
            {
                CSencesController.Instance.fnDisplayBianJuLineToU3D(2);
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("FurnitureFineTuning end");
    }
    public void WallFineTuning(string tuningType,GameObject _2dObj)//墙长度微调，OK 待优化
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("WallFineTuning start tuningType=" + tuningType);
        // Nudges one wall 5 plan units across itself. The order matters: snapshot doors, windows
        // and wall-attached product distances, record undo, compute the offset, move the wall,
        // then rebuild openings and re-place each product at its remembered distance along its
        // wall. DrawRoomScript's move flag and ShareMethods' drag flag are raised around the move.
        if (_2dObj == null)
        {
            return;
        }
        ShareMethods.shareMethods.AddLogStrMessage("WallFineTuning begin");
        // Both snapshot maps are rebuilt from scratch, so nothing from an earlier nudge carries
        // into this one.
        allguashiDics = new Dictionary<string, float>();
        allwindoorDics = new Dictionary<string, List<GameObject>>();

        //记录墙拖动之前的状态，后面有壁饰重新匹配
        DrawRoomScript.drawRoomScript.isMovePointOrWall = true;
        DrawRoomScript.drawRoomScript.MoveWallBegin(_2dObj);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("WallFineTuning 1");
        //保存原先门窗的位置
        foreach (RoomWallDto _wallDto in ShareMethods.currentProgramData.WallList)
        {
            if (_wallDto.DeleteStatus != 1)
            {
                // Dictionary.Add throws on a repeated key, so each live wall GUID must appear only
                // once in WallList.
                allwindoorDics.Add(_wallDto.gUID, ShareMethods.BeginRefreshDoorAndWinTo3D(_wallDto.gUID));
            }
        }

        //记录壁饰到墙底边的距离，用于微调后进行修正。
        foreach (RoomProductDto _proDto in ShareMethods.currentProgramData.RoomProductDtoList)
        {
            if (_proDto.DeleteStatus != 1)
            {
                // Only products with a wallGUID are remembered; their plan coordinate "x_y" is
                // measured against the wall's begin point, e.g. begin (100, 50) and coordinate
                // (400, 90) give about 302.65.
                if (_proDto.wallGUID != null)
                {
                    RoomWallDto _wallDto = ShareMethods.GetWallDataByGUID(_proDto.wallGUID);
                    if (_wallDto != null)
                    {
                        RoomPointDto _beginPointDto = null;
                        RoomPointDto _endPointDto = null;
                        ShareMethods.GetWallBeginAndEndPoint(_wallDto, out _beginPointDto, out _endPointDto);
                        Vector2 _startV2 = new Vector2(_beginPointDto.x, _beginPointDto.y);
                        string[] _coorArray = _proDto.coordinate.Split('_');
                        // The coordinate must contain an underscore; both parts go through
                        // StringToFloat.
                        Vector2 _pingeV2 = new Vector2(DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(_coorArray[0]), DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(_coorArray[1]));
                        allguashiDics.Add(_proDto.gUID, Vector2.Distance(_startV2, _pingeV2));
                    }
                }
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("WallFineTuning 2");
        ShareMethods.isDragWallandPoint = true;//标识是移动墙和角  OK
        RoomWallDto _roomWallDto = ShareMethods.GetWallDataByGUID(_2dObj.name);
        RoomPointDto _beginPoint = null;
        RoomPointDto _endPoint = null;
        ShareMethods.GetWallBeginAndEndPoint(_roomWallDto, out _beginPoint, out _endPoint);
        
        // Undo stores the wall and its begin point before the move.
        CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.MoveWall, _beginPoint, _roomWallDto, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null);

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("WallFineTuning 3");
        //计算微调点
        float _moveDis = 5;//移动距离
        bool _TorF = true;
        // The wall angle is truncated to an integer and made non-negative, e.g. −170 becomes 170.
        // Angles under 45, between 135 and 225, or over 315 count as horizontal (_TorF false), so
        // such a wall reacts only to up/down; any other wall only to left/right. A mismatched
        // direction leaves the offset zero.
        int _angle = Mathf.Abs((int)ShareMethods.GetWallAngle(null,_2dObj.name));
        if (_angle < 45 || (_angle < 225 && _angle > 135) || _angle > 315)
        {
            _TorF = false;
        }
        else
        {
            _TorF = true;
        }

        Vector3 _distanceLocalPos = _2dObj.transform.localPosition;
        Vector3 _YuanLocalPos = _2dObj.transform.localPosition;
        if (tuningType == "up")
        {
            if (!_TorF)
            {
                // up moves the wall +5 in plan y and down −5; left/right change x the same way;
                // the target depth is −6.
                _distanceLocalPos = new Vector3(_2dObj.transform.localPosition.x, _2dObj.transform.localPosition.y + _moveDis, -6); 
            }
        }
        else if (tuningType == "down")
        {
            if (!_TorF)
            {
                _distanceLocalPos = new Vector3(_2dObj.transform.localPosition.x, _2dObj.transform.localPosition.y - _moveDis, -6);
            }
        }
        else if (tuningType == "left")
        {
            if (_TorF)
            {
                _distanceLocalPos = new Vector3(_2dObj.transform.localPosition.x - _moveDis, _2dObj.transform.localPosition.y, -6);
            }
        }
        else if (tuningType == "right")
        {
            if (_TorF)
            {
                _distanceLocalPos = new Vector3(_2dObj.transform.localPosition.x + _moveDis, _2dObj.transform.localPosition.y, -6);
            }
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("WallFineTuning 4");
        // Offset passed to MoveWall_New; e.g. a horizontal wall nudged "up" gets y +5, plus any
        // depth difference between its current z and −6.
        Vector3 _disV3 = _distanceLocalPos - _YuanLocalPos;

        RoomWallDto _currentWallDto = ShareMethods.GetWallDataByGUID(_2dObj.name);
        // When user control is off the method returns here, before the wall is moved.
        if (!DrawRoomScript.drawRoomScript.IsUserCntrol)
        {
            return;
        }
        // MoveWall_New applies the offset; then the move flag is lowered, the mouse-follow helpers
        // removed, lineTarget reset to the origin and MoveWallEnd called.
        DrawRoomScript.drawRoomScript.MoveWall_New(_2dObj, _disV3);
        DrawRoomScript.drawRoomScript.isMovePointOrWall = false; 
        //点移动完毕 OK       
        DrawRoomScript.drawRoomScript.RemoveFollowMouseGObjAndLine();
        GlobalObject.lineTarget.transform.localPosition = new Vector3(0, 0, 0);
        DrawRoomScript.drawRoomScript.MoveWallEnd(_2dObj);
        //重置墙和门窗位置  重新构建门窗
  
		//构建墙
			foreach (RoomWallDto _tmpWall in ShareMethods.currentProgramData.WallList) {
				// Only walls present in the snapshot get their openings restored and their 3D mesh
				// with openings rebuilt; walls that did not exist before the move are skipped.
				if (_tmpWall.DeleteStatus!=1 && allwindoorDics.ContainsKey (_tmpWall.gUID)) {
					ShareMethods.EndRefreshDoorAndWinTo3D (_tmpWall.gUID, allwindoorDics [_tmpWall.gUID]);
					CHouse3D.cHouse3D.CreateWinAndDoorWallMesh(_tmpWall);
				}
			}
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("WallFineTuning 5");
        //根据壁饰距离底边距离，设置壁饰的位置
        foreach (RoomProductDto _proDto in ShareMethods.currentProgramData.RoomProductDtoList)
        {
            if (_proDto.DeleteStatus == 1)
            {
                continue;
            }
            if (allguashiDics.ContainsKey(_proDto.gUID))
            {
                // GetDisStartPointLocation gives the point at the remembered distance from the
                // wall's begin point; it is then projected perpendicularly onto the line between
                // the min and max corners of the parent wall's renderer bounds in plan units, and
                // both the 3D position and the stored coordinate come from that projection.
                Vector2 _distanceV2 = ShareMethods.GetDisStartPointLocation(_proDto.wallGUID, allguashiDics[_proDto.gUID]);
                GameObject _3dObj = ShareMethods.GetProduct3DGObj(_proDto.gUID);
                GameObject _3DGObj = CHouse3D_Drag.getXNT(_3dObj);
                // Each remembered product is expected to still have a 3D object with an info
                // component and parent wall.
                FurnitureInfo3D _furInfo3D = _3DGObj.GetComponent<FurnitureInfo3D>();

                Vector2 _start = new Vector2(_furInfo3D.parentWall.GetComponent<Renderer>().bounds.min.x * ShareMethods.exceptNum, _furInfo3D.parentWall.GetComponent<Renderer>().bounds.min.z * ShareMethods.exceptNum);
                Vector2 _end = new Vector2(_furInfo3D.parentWall.GetComponent<Renderer>().bounds.max.x * ShareMethods.exceptNum, _furInfo3D.parentWall.GetComponent<Renderer>().bounds.max.z * ShareMethods.exceptNum);
                _distanceV2 = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoints(_distanceV2, _start, _end);
                _3dObj.transform.localPosition = new Vector3(_distanceV2.x / ShareMethods.exceptNum, _3dObj.transform.localPosition.y, _distanceV2.y / ShareMethods.exceptNum);
                _proDto.coordinate = _distanceV2.x + "_" + _distanceV2.y;
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("WallFineTuning 6");
        ShareMethods.isDragWallandPoint = false;

        // With the drag flag lowered, walls are refreshed and overlapping wall faces removed as
        // the last steps.
        CHouse3D.cHouse3D.RefulshWall(false);
        //删除重叠墙面 OK
        DrawRoomScript.drawRoomScript.DeleteOverlapWall(this.gameObject);
        ShareMethods.shareMethods.AddLogStrMessage("WallFineTuning end");
    }

    /// <summary>
    /// 删除9Grid顶板 OK
    /// </summary>
    public void DeleteSGXFenQuTexture(GameObject _Obj)
    {
        // Clears the texture from one panel: the renderer gets lvZhiMat tinted fully transparent
        // white, and the product found through the grandparent's name has its ProductFloor ID and
        // URL emptied.
        if (_Obj == null || _Obj.transform.parent == null)
        {
            return;
        }

        _Obj.GetComponent<Renderer>().material = ShareMethods.shareMethods.lvZhiMat;
        _Obj.GetComponent<Renderer>().material.color = new Color(1f, 1f, 1f, 0f);
        
        RoomProductDto _roomPro = ShareMethods.GetProductDataByGUID(_Obj.transform.parent.parent.name);
        if (_roomPro != null)
        {
            if (_roomPro.ProductFloor != null)
            {
                _roomPro.ProductFloor.ProductID = "";
                _roomPro.ProductFloor.ProductTexURL = "";
            }
        }
    }

    /// <summary>
    /// 删除墙纸
    /// </summary>
    public void DeleteWallPaperTexture(GameObject _Obj)
    {
        if (_Obj == null || _Obj.transform.parent == null)
        {
            return;
        }

        // The wall GUID is the part of the parent's name before the first underscore.
        RoomWallDto _roomWall = ShareMethods.GetWallDataByGUID(_Obj.transform.parent.name.Split('_')[0]);
        if (_roomWall == null)//为null表示，获取的2D对象不是产品2D对象，做异常处理
        {
            return;
        }

        // The side comes from the lower-cased object name: one containing "_a" resets side A,
        // otherwise one containing "_b" resets side B; either way the IDs become "0" and the
        // material falls back to the default wall colour in white.
        if (_Obj.name.ToLower().Contains("_a"))
        {
            _roomWall.WallmeshATextureID = "0";
            _roomWall.WallMeshATex.ProductID = "0";
        }
        else if (_Obj.name.ToLower().Contains("_b"))
        {
            _roomWall.WallmeshBTextureID = "0";
            _roomWall.WallMeshBTex.ProductID = "0";
        }

        _Obj.GetComponent<Renderer>().material = GlobalObject.defWallColorMat;
        _Obj.GetComponent<Renderer>().material.color = Color.white;
      
    }

    /// <summary>
    /// 删除地面纹理 OK
    /// </summary>
    public void DeleteFloorTexture(GameObject _Obj)
    {
        if (_Obj == null)
        {
            return;
        }

        // The room GUID is the floor object's name up to the first underscore; the same prefix
        // fetches the floor object at the end.
        RoomDto _roomDto = ShareMethods.GetRoomDtoDataByGUID(_Obj.transform.name.Split('_')[0]);
        if (_roomDto == null)
        {
            return;
        }

        List<Vector2> _point=new List<Vector2>();//保存当前房间下点的世界2d左边,光照用
        List<Vector2> _list2DPoints = new List<Vector2>();//保存拐点，生成地面

        // Collects room corner points: a point counts only when at least two walls start or end at
        // it, so a point ending one wall and starting another qualifies while a dangling end does
        // not.
        foreach (string _strPoint in _roomDto.PointGUIDList)
        {
            RoomPointDto _pointDto = ShareMethods.GetPointDataByGUID(_strPoint);
            if (_pointDto == null || _pointDto.DeleteStatus == 1 )
            {
                continue;
            }
            List<RoomWallDto> _startList = null;
            List<RoomWallDto> _endList = null;
            ShareMethods.GetWallsByPoint(_pointDto, out _startList, out _endList);
            if (_startList != null && _endList != null)
            {
                if (_endList.Count + _startList.Count > 1)
                {
                    //返回有关联的墙，这样才是拐点 
                    _list2DPoints.Add(new Vector2(_pointDto.x / ShareMethods.exceptNum, _pointDto.y / ShareMethods.exceptNum));
                    // This corner list, used to rebuild the floor, is kept in plan units.
                    _point.Add(new Vector2(_pointDto.x, _pointDto.y));
                }
            }
        }

        // Removes near-duplicate corners, walking from the end and dropping an entry when any
        // earlier entry lies within 0.01 plan units, so the first occurrence survives; e.g. A, B,
        // A′ with A′ 0.005 from A leaves A, B.
        for (int ii = _point.Count - 1; ii >= 0; ii--)
        {
            Vector3 _ii = _point[ii];
            if (ii - 1 >= 0)
            {
                for (int mm = ii - 1; mm >= 0; mm--)
                {
                    Vector3 _mm = _point[mm];
                    if (Vector3.Distance(_ii, _mm) < 0.01f)
                    {
                        _point.RemoveAt(ii);
                        break;
                    }
                }
            }
        }

        // Texture IDs are reset to "0" and the default wall material applied before the ceiling
        // and floor are rebuilt and the floor mesh refreshed from the deduplicated corners.
        _roomDto.floorTextureID = "0";
        _roomDto.FloorTex.ProductID = "0";
        _Obj.GetComponent<Renderer>().material = GlobalObject.defWallMat;
        _Obj.GetComponent<Renderer>().material.color = Color.white;
        CHouse3D.cHouse3D.Create3DCeilAndFloor(_roomDto,true);//设置地面灯光

        GameObject _floor = ShareMethods.GetFloorGObj(_Obj.transform.name.Split('_')[0]);
        _floor.GetComponent<Renderer>().material = GlobalObject.defWallMat;
        ShareMethods.RefreshFloor(_floor, _point, false);
    }

    /// <summary>
    /// 删除3d模型   OK
    /// </summary>
    public void DeleteFurniture(GameObject _Obj, bool isInsertUndoAndRedo, bool Is3D)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DeleteFurniture start Is3D ="+Is3D);
        // Deletes a product or, when it belongs to a top-level group, the whole group with every
        // sub-group and product. Plan objects are hidden with SetActive(false) while 3D objects
        // are destroyed, and DTOs are only flagged with DeleteStatus 1, not removed from their
        // lists. isInsertUndoAndRedo controls the undo entry; Is3D says which view the passed
        // object comes from.
        if (_Obj == null)
        {
            return;
        }

        ShareMethods.shareMethods.AddLogStrMessage("DeleteFurniture begin");
		GameObject _2dObj = null;
		GameObject _3dObj = null;
        FurnitureInfo3D _3dFurInfo = null;
        FurnitureInfo3D xntfurinfo3D = null;
		RoomProductDto _proDto = null;

        if (_Obj != null  && _Obj.name != null && _Obj.name.Split('_').Length>0)
		{
            ShareMethods.shareMethods.AddLogStrMessage("DeleteFurniture 1111");
			// The name prefix before the first underscore is the GUID, so both a plan object
			// "GUID" and a 3D object "GUID_3D" resolve to the same DTO.
			_proDto = ShareMethods.GetProductDataByGUID( _Obj.name.Split('_')[0]);
		}

		if (_proDto == null)    //为null表示，获取的2D对象不是产品2D对象，做异常处理
		{
			return;
		}
        //判断是否是组合。如果是组合，2D、3D都处理
        HouseGroupProduct cHouseGroup = null;
        HouseGroupProduct cHouseLeve1Group = null;
        ShareMethods.shareMethods.GetProductInGroupAndLevel1Group(_proDto.gUID, out cHouseGroup, out cHouseLeve1Group);

        if (cHouseLeve1Group != null)//是组合，删除组合及其子对象
        {
            ShareMethods.shareMethods.AddLogStrMessage("DeleteFurniture begin cHouseLeve1Group!=null");
            GameObject _group2DObj = ShareMethods.shareMethods.getGroupNodeObjIn2D(cHouseLeve1Group.GUID);

			if(_group2DObj!=null)
			{
				_group2DObj.SetActive(false);
			}
            // The current XNT is cleared before the 3D group node is destroyed, so
            // DrawWallSizeInfo does not go on holding the destroyed node.
            if (ShareMethods.shareMethods.getGroupNodeObjIn3D(cHouseLeve1Group.GUID) != null)
            {
                GameObject _group3DObj = ShareMethods.shareMethods.getGroupNodeObjIn3D(cHouseLeve1Group.GUID);
                DrawWallSizeInfo.current.setCurrentXNTNull();
                Destroy(_group3DObj);
            }
            if (isInsertUndoAndRedo)//家具
            {
                if (!Is3D)
                {
                    // A group delete records undo only from the plan view; deleting a group from
                    // 3D writes no undo entry.
                    CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.DeleteGroup, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, cHouseLeve1Group, null, null);
                }
            }
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DeleteFurniture 1");
            // Delete flags cascade from the top group to all its sub-groups and then to every
            // product GUID returned by GetGroupAllSubProduct.
            cHouseLeve1Group.DeleteStatus = 1;
            List<HouseGroupProduct> _subGroup = ShareMethods.shareMethods.GetGroupSubGroups(cHouseLeve1Group);
            foreach (HouseGroupProduct _tmpGroup in _subGroup)
            {
                if(_tmpGroup != null)
                {
                    _tmpGroup.DeleteStatus = 1;
                }
            }

            List<string> _proDtoList = ShareMethods.shareMethods.GetGroupAllSubProduct(cHouseLeve1Group);
            for (var ii = 0; ii < _proDtoList.Count; ii++)
            {
                RoomProductDto _roomPro = ShareMethods.GetProductDataByGUID(_proDtoList[ii]);
                if (_roomPro == null)
                {
                    continue;
                }
                ShareMethods.shareMethods.deleteDefaultLightByProGUID(_roomPro.gUID);

                GameObject cHouseProduct = ShareMethods.GetProductGObj(_proDtoList[ii]);
                GameObject _3dobj = ShareMethods.GetProduct3DGObj(_proDtoList[ii]);
                if (cHouseProduct != null)
                    cHouseProduct.SetActive(false);
                if (_3dobj != null)
                    Destroy(_3dobj);

                if (_roomPro != null)
                {
                    _roomPro.DeleteStatus = 1;
                    ShareMethods.shareMethods.removeProToUsed(_roomPro.productID);
                    // Inside a group only category 3175 clears the back-link on the product
                    // referenced by its BeddingGUID; the single-product path below also covers
                    // 1010 and 22400.
                    if (_roomPro.categoryID == 3175 && _roomPro.BeddingGUID != null && _roomPro.BeddingGUID.Length > 5)
                    {
                        //床头柜
                        RoomProductDto _bedding = ShareMethods.GetProductDataByGUID(_roomPro.BeddingGUID);
                        if (_bedding != null)
                        {
                            _bedding.BeddingGUID = null;
                        }
                    }
                }
            }
            // Any plan product being drawn from is dropped and the group delete button hidden,
            // since its group is gone.
            if (DrawLineTo2D.current.currentDrawLine2DProductObj != null)
            {
                DrawLineTo2D.current.currentDrawLine2DProductObj = null;
            }

            if (GlobalObject.groupDeleteBtn.activeSelf)
            {
                GlobalObject.groupDeleteBtn.SetActive(false);
            }
		}
		else
		{
            // Single products first drop their default light and usage count, whichever view they
            // were deleted from.
            ShareMethods.shareMethods.AddLogStrMessage("DeleteFurniture 2");
            //判断是否是默认产品。默认家具
            ShareMethods.shareMethods.deleteDefaultLightByProGUID(_proDto.gUID);

            ShareMethods.shareMethods.AddLogStrMessage("DeleteFurniture begin cHouseLeve1Group==null");
            //object parent gameobject
            ShareMethods.shareMethods.removeProToUsed(_proDto.productID);
            if (Is3D)
            {
                ShareMethods.shareMethods.AddLogStrMessage("DeleteFurniture begin Is3D");
                // Camera orbiting is re-enabled and the current XNT cleared before the 3D object
                // goes away.
                ShareMethods.shareMethods.set3DCameraTBOrbitEnabled(true);
                DrawWallSizeInfo.current.currentXNT = null;

                _3dObj = _Obj;
                GameObject xnt = CHouse3D_Drag.getXNT(_3dObj);
                if (xnt != null)
                {
                    xntfurinfo3D = xnt.GetComponent<FurnitureInfo3D>();
                }
                else if (_3dObj.GetComponent<FurnitureInfo3D>() != null)
                {
                    xntfurinfo3D = _3dObj.GetComponent<FurnitureInfo3D>();
                }

                
                if (xntfurinfo3D != null)
                {
                    _2dObj = ShareMethods.GetProductGObj(_proDto.gUID);
                }

                if (isInsertUndoAndRedo)
                {
                    // 3D undo is recorded before anything is hidden or destroyed.
                    CHous3D_UndoAndRedo.Instance.fnSertPosAndRotData(UndoOrRedoType.DeleteFurniture, null, null, _proDto, null, null, null, null, null);
                }
            }
            else
		    {
                ShareMethods.shareMethods.AddLogStrMessage("DeleteFurniture begin ! Is3D");
                //object child ，gameobject
                _2dObj = _Obj;
                _3dObj = ShareMethods.GetProduct3DGObj(_2dObj.name);
		    }



		    // Plan-side removal: ruler removed, 2D undo written only for plan deletes, plan object
		    // hidden and the 3D counterpart destroyed.
		    if (_2dObj != null)
		    {
                DrawLineTo2D.current.deleteBiaoChi(_2dObj);
                ShareMethods.shareMethods.AddLogStrMessage("DeleteFurniture begin _2dObj != null");
                if (isInsertUndoAndRedo)//家具
                {
                    if (!Is3D)
                    {
                        CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.DeleteFurniture, null, null, null, _proDto, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null);
                    }
                }

                _2dObj.SetActive( false);

			    if (_3dObj != null)
			    {
                    Destroy(_3dObj);
			    }

                _proDto.DeleteStatus = 1;
                // For category IDs 3175, 1010 and 22400 the DTO referenced by BeddingGUID loses
                // its BeddingGUID, so it no longer points at the deleted product.
                if (_proDto.categoryID == 3175 || _proDto.categoryID == 1010 || _proDto.categoryID == 22400)
                {
                    //床头柜，解除绑定的床
                    if (_proDto.BeddingGUID != null && _proDto.BeddingGUID.Length > 5)
                    {
                        RoomProductDto _bedding = ShareMethods.GetProductDataByGUID(_proDto.BeddingGUID);
                        if (_bedding != null)
                        {
                            _bedding.BeddingGUID = null;
                        }
                    }
                }
			}


			// In the plan path xntfurinfo3D is never set, so this block, which also removes the
			// TiJiaoXian, DingXian, YaoXian and ZhuZi objects for the DTO, runs only for 3D
			// deletes. Overlapping products are first repainted with outColor.
			if (_3dObj != null && xntfurinfo3D != null)
			{
                ShareMethods.shareMethods.AddLogStrMessage("DeleteFurniture begin 3dGObj != null");
				

				foreach (GameObject _tmpShadow in xntfurinfo3D.currentOverlapFurs)
				{
					if (_tmpShadow != null)
					{
						CHouse3D_Drag.setObjectColorWithChild(_tmpShadow, CHouse3D_Drag.outColor);
					}
				}
                Destroy(_3dObj);
                if (_2dObj != null)
                {
                    _2dObj.SetActive(false);
                }
                DownloadAndCreateAssect.downloadAndCreateAssect.DeleteTiJiaoXianAndDingXianByRoomProDto(_proDto);
                DownloadAndCreateAssect.downloadAndCreateAssect.DeleteYaoxianByRoomProDto(_proDto, true, null);
                DownloadAndCreateAssect.downloadAndCreateAssect.DeleteZhuZiWithProDto(_proDto, isInsertUndoAndRedo, Is3D);

                _proDto.DeleteStatus = 1;
                if (_proDto.categoryID == 3175 || _proDto.categoryID == 1010 || _proDto.categoryID == 22400)
                {
                    //床头柜，解除绑定的床
                    if (_proDto.BeddingGUID != null && _proDto.BeddingGUID.Length > 5)
                    {
                        RoomProductDto _bedding = ShareMethods.GetProductDataByGUID(_proDto.BeddingGUID);
                        if (_bedding != null)
                        {
                            _bedding.BeddingGUID = null;
                        }
                    }
                }
			}
		}

        ShareMethods.shareMethods.AddLogStrMessage("DeleteFurniture 333");
        // Plan deletes end with OnDragMoveEnd to drop leftover floor lines; 3D deletes clear the
        // stored 3D selection and end the WeldeFen choice.
        if (!Is3D)
        {
            DrawLineTo2D.current.OnDragMoveEnd(1, Vector2.zero);//当删除产品，并且产品有底板线。将底板线删除了
        }
        else
        {
            gaCurrenChoose3D = null;
            DrawWallSizeInfo.current.WeldeFenChooseEnd();
        }

        ShareMethods.shareMethods.AddLogStrMessage("DeleteFurniture end");
        // Button states depend on what remains, so they are refreshed after all flags are set.
        ShareMethods.CheckZuHeBtnShowOrHidden();

        ShareMethods.shareMethods.SetBatchChangeTexturesBtnStatus();
    }

    /// <summary>
    /// 复制模型
    /// </summary>
    public IEnumerator FurnitureCopyTo(GameObject _Obj, bool Is3D)//Furniture01
    {
        // Duplicates the selected product, or its whole top-level group, as new DTOs with fresh
        // GUIDs, places the copy beside the source and records undo. Placement steps right by the
        // copy's width from the last copy of the same source; if TriangleInPolygonOuter returns
        // true for that point, a fallback searches the room's walls for a spot. The single yield
        // sits at the end, so the body runs in one go.
        ShareMethods.shareMethods.AddLogStrMessage("FurnitureCopyTo start Is3D= " + Is3D);

        if (_Obj != null)
        {
            ShareMethods.shareMethods.AddLogStrMessage("FurnitureCopyTo begin");
            GameObject _2dObj = null;
            GameObject _3dObj = null;
            FurnitureInfo3D _3dFurInfo = null;
            FurnitureInfo3D _xntfurinfo3D = null;

            // Objects are resolved as in rotation: from 3D via the XNT node, from 2D via the
            // name-matched 3D object, falling back to the plan object's own info component.
            if (Is3D)
            {
                ShareMethods.shareMethods.AddLogStrMessage("FurnitureCopyTo 1");
                _3dObj = _Obj;
                GameObject xnt = CHouse3D_Drag.getXNT(_3dObj);
                if(xnt!=null)
                {
                    _xntfurinfo3D = xnt.GetComponent<FurnitureInfo3D>();
                }
                else if (_3dObj.GetComponent<FurnitureInfo3D>() != null)
                {
                    _xntfurinfo3D = _3dObj.GetComponent<FurnitureInfo3D>();
                }

                if (_xntfurinfo3D != null)
                {
                    _2dObj = ShareMethods.GetProductGObj(_xntfurinfo3D.myProGUID);
                }
            }
            else
            {
                ShareMethods.shareMethods.AddLogStrMessage("FurnitureCopyTo 2");
                _2dObj = _Obj;
                _3dObj = ShareMethods.GetProduct3DGObj(_2dObj.name);
                if (_3dObj != null)
                {
                    GameObject xnt = CHouse3D_Drag.getXNT(_3dObj);
                    if (xnt != null)
                    {
                        _xntfurinfo3D = xnt.GetComponent<FurnitureInfo3D>();
                    } else if (_3dObj.GetComponent<FurnitureInfo3D>() != null)
                    {
                        _xntfurinfo3D = _3dObj.GetComponent<FurnitureInfo3D>();
                    }
                    
                }
                else
                {
                    _xntfurinfo3D = _2dObj.GetComponent<FurnitureInfo3D>();
                }
            }

			ShareMethods.shareMethods.AddLogStrMessage("FurnitureCopyTo 3");
            if (_xntfurinfo3D != null)//复制
            {
                RoomProductDto _procurrent = _xntfurinfo3D.GetMyProductDto();

                HouseGroupProduct cHouseGroup = null;
                HouseGroupProduct cHouseLeve1Group = null;
                if (_procurrent != null)
                {
                    ShareMethods.shareMethods.GetProductInGroupAndLevel1Group(_procurrent.gUID, out cHouseGroup, out cHouseLeve1Group);
                }
                

                if (cHouseLeve1Group != null)
                {
					ShareMethods.shareMethods.AddLogStrMessage("FurnitureCopyTo 4");
                    //1、把group都复制一倍
                    HouseGroupProduct cCopyTopGroup = cHouseLeve1Group.Clone();
                    // The top group clone gets a new GUID; every product listed in its
                    // comma-separated Products is cloned with a new GUID, assigned to the new
                    // group, and stripped of BeddingGUID, OnProductsGUID and UpProductGUID so the
                    // copies do not point at the originals' partners.
                    cCopyTopGroup.GUID = Guid.NewGuid().ToString();

                    // Old-to-new group GUID map, used afterwards to rewrite ParentGUID and key on
                    // every cloned group.
                    Dictionary<string, string> _allGroupDics = new Dictionary<string, string>();//key是原先 guid，value是copy后的guid

                    List<HouseGroupProduct> _copyHouseGroupProduct = new List<HouseGroupProduct>();
                    List<string> _copyPro = new List<string>();
                    if (cCopyTopGroup.Products != null)
                    {
                        string[] _strProducts = cCopyTopGroup.Products.Split(',');
                        for (int kk = 0; kk < _strProducts.Length; kk++)
                        {
                            RoomProductDto _roomProCurrent = ShareMethods.GetProductDataByGUID(_strProducts[kk]);
                            if (_roomProCurrent == null)
                            {
                                continue;
                            }

                            RoomProductDto _roomProNew = _roomProCurrent.Clone();
                            _roomProNew.gUID = Guid.NewGuid().ToString();
                            //床头柜有床，床有床头柜
                            _roomProNew.GroupGUID = cCopyTopGroup.GUID;
                            if (_roomProNew.BeddingGUID != null && _roomProNew.BeddingGUID != string.Empty)
                            {
                                _roomProNew.BeddingGUID = string.Empty;
                            }
                            if (_roomProNew.OnProductsGUID != null && _roomProNew.OnProductsGUID != string.Empty)
                            {
                                _roomProNew.OnProductsGUID = string.Empty;
                            }
                            if (_roomProNew.UpProductGUID != null && _roomProNew.UpProductGUID != string.Empty)
                            {
                                _roomProNew.UpProductGUID = string.Empty; 
                            }
                            ShareMethods.currentProgramData.RoomProductDtoList.Add(_roomProNew);
                            _copyPro.Add(_roomProNew.gUID);
                        }
                        // Products is rebuilt from the new GUIDs only; source GUIDs without a DTO
                        // are dropped.
                        cCopyTopGroup.Products = string.Join(",", _copyPro.ToArray());
                    }

					// The top clone is added to groupProductList here; the later merge loop skips
					// it so it is not added twice.
					ShareMethods.currentProgramData.groupProductList.Add (cCopyTopGroup);
					_copyHouseGroupProduct.Add(cCopyTopGroup);
                    _allGroupDics.Add(cHouseLeve1Group.GUID, cCopyTopGroup.GUID);
                    //2、复制子组合，或者复制底部产品

                    //找到顶部group下所有子group
                    List<HouseGroupProduct> _subAllGroup = ShareMethods.shareMethods.GetGroupSubGroups(cHouseLeve1Group);
                    if (_subAllGroup != null&&_subAllGroup.Count>0)
                    {
                        ShareMethods.shareMethods.AddLogStrMessage("FurnitureCopyTo 5");
                        //复制所有子group
                        for (var ii = 0; ii < _subAllGroup.Count; ii++)
                        {
                            // Sub-group clones are collected in _copyHouseGroupProduct and only
                            // added to groupProductList after this loop, since adding to a List
                            // while a foreach walks it would throw.
                            foreach (HouseGroupProduct _tmpGroup in ShareMethods.currentProgramData.groupProductList)
                            {
                                if (_subAllGroup[ii].GUID == _tmpGroup.GUID)//获取对应子组合的guid
                                {
                                    //copy子组合
                                    HouseGroupProduct _cCopySubGroup = _tmpGroup.Clone();
                                    _cCopySubGroup.GUID = Guid.NewGuid().ToString();

                                    List<string> _subCopyPro = new List<string>();
                                    if (_tmpGroup.Products != null&&_tmpGroup.Products!=string.Empty)
                                    {               
                                        string[] _strProducts = _tmpGroup.Products.Split(',');
                                        for (int kk = 0; kk < _strProducts.Length; kk++)
                                        {
                                            RoomProductDto _roomProCurrent = ShareMethods.GetProductDataByGUID(_strProducts[kk]);
                                            if (_roomProCurrent == null)
                                            {
                                                continue;
                                            }
                                            RoomProductDto _roomProNew = _roomProCurrent.Clone();
                                            _roomProNew.gUID = Guid.NewGuid().ToString();
                                            // Sub-group product clones keep their other links;
                                            // only GUID and GroupGUID change, and each is counted
                                            // as used.
                                            _roomProNew.GroupGUID = _cCopySubGroup.GUID;
                                            ShareMethods.currentProgramData.RoomProductDtoList.Add(_roomProNew);
                                            Debug.Log("cInNewProDto = " + _roomProNew.marginFloor + " cInNewProDto = " + _roomProNew.gUID);


                                            _subCopyPro.Add(_roomProNew.gUID);
											ShareMethods.shareMethods.addProToUsed (_roomProNew.productID);
                                        }
                                    }
                                    _allGroupDics.Add(_tmpGroup.GUID, _cCopySubGroup.GUID);
                                    _cCopySubGroup.Products = string.Join(",", _subCopyPro.ToArray());
                                    _copyHouseGroupProduct.Add(_cCopySubGroup);
                                }
                            }
                        }
                    }
                    //合并数据并赋值到add列表中
                    for (var ii = 0;ii < _copyHouseGroupProduct.Count;ii++)
                    {
                        if (_copyHouseGroupProduct[ii].GUID != cCopyTopGroup.GUID )
                        {
                            // Sub-group clones join groupProductList only now that its enumeration
                            // is over.
                            ShareMethods.currentProgramData.groupProductList.Add(_copyHouseGroupProduct[ii]);
                        }
                    }
                    //3、记录clone group 父组合的key 和 parentGUID
                    ShareMethods.shareMethods.AddLogStrMessage("FurnitureCopyTo 6");
                    // Every cloned group whose ParentGUID or key mentions an old GUID gets the new
                    // one; e.g. a sub-group whose parent was old top group T now points at T's
                    // clone, and a key containing T has T replaced.
                    foreach (string _keyGuid in _allGroupDics.Keys )
                    {
                        for (var ii = 0; ii < _copyHouseGroupProduct.Count; ii++)
                        {
							//找childGuup
                            if (_copyHouseGroupProduct[ii].ParentGUID == _keyGuid)
                            {
                                _copyHouseGroupProduct[ii].ParentGUID = _allGroupDics[_keyGuid];
                            }
                            if (_copyHouseGroupProduct[ii].key.Contains(_keyGuid))
                            {
                                _copyHouseGroupProduct[ii].key = _copyHouseGroupProduct[ii].key.Replace(_keyGuid,_allGroupDics[_keyGuid]);
                            }
                        }
                    }

                    ShareMethods.shareMethods.AddLogStrMessage("FurnitureCopyTo 7");
					// realSize "w_h_…" is parsed and truncated to whole plan units, e.g.
					// "120.7_80.2" gives 120 by 80.
					string[] realSizes = cCopyTopGroup.realSize.Split ('_');
					int bWidth = (int)float.Parse (realSizes [0]);
					int bHeigth = (int)float.Parse (realSizes [1]);
                    Vector2 _EndV2 = new Vector2();
                    GameObject _GroupNodeGObj = ShareMethods.shareMethods.getGroupNodeObjIn2D(cHouseLeve1Group.GUID);
                    GameObject _Group3DNodeGObj = ShareMethods.shareMethods.getGroupNodeObjIn3D(cHouseLeve1Group.GUID);
                    if (_GroupNodeGObj != null)
                    {
                        ShareMethods.shareMethods.AddLogStrMessage("FurnitureCopyTo 8");
                        // Repeat copies of the same group continue from lastCopyV2; a new source
                        // starts from its own node. The target is one width to the right, e.g.
                        // node at (500, 200) and width 120 gives (620, 200).
                        if (lastCopyGUID != null && lastCopyGUID == cHouseLeve1Group.GUID)
                        {
                            _EndV2 = new Vector2(lastCopyV2.x + bWidth, lastCopyV2.y);
                        }
                        else
                        {
                            _EndV2 = new Vector2(_GroupNodeGObj.transform.localPosition.x + bWidth, _GroupNodeGObj.transform.localPosition.y);
                        }

                        RoomDto _hosueData = ShareMethods.GetRoomDtoDataByGUID(cHouseLeve1Group.RoomDtoGUID);
                        // When TriangleInPolygonOuter returns true for the target against the
                        // room's walls, the target steps back one width and down one height, and
                        // the segment from it to a point 10 units to its left is tested against
                        // each live wall.
                        if (_hosueData != null && ShareMethods.TriangleInPolygonOuter(_hosueData.WallGUIDList, _EndV2))
                        {
                            _EndV2 = new Vector2(_EndV2.x-bWidth,_EndV2.y-bHeigth);

                            //向右查找
                            Vector2 lastV2 = new Vector2(_EndV2.x-10,_EndV2.y);
                            // _notFind marks that no crossing has been kept yet, so the first
                            // crossing seeds minX.
                            bool _notFind = true;
                            float minX = 0;
                            foreach (string _wallGUID in _hosueData.WallGUIDList)//该房间下对应的所有墙GUID
                            {
                                Vector2 intersectionV2 = Vector2.zero;
                                RoomWallDto cCurrentWallDto = ShareMethods.GetWallDataByGUID(_wallGUID);
                                if (cCurrentWallDto == null || cCurrentWallDto.DeleteStatus == 1)
                                {
                                    continue;
                                }
                                RoomPointDto bp = ShareMethods.GetPointDataByGUID(cCurrentWallDto.BeginPointGUID);
                                RoomPointDto ep = ShareMethods.GetPointDataByGUID(cCurrentWallDto.EndPointGUID);

                                if (bp == null || ep == null)
                                {
                                    continue;
                                }
                                Vector2 BeginV2 = new Vector2(bp.x, bp.y);
                                Vector2 EndV2 = new Vector2(ep.x, ep.y);
                                bool _isHave = DrawRoomScript.drawRoomScript.shareMathD.GetCrossPoint(_EndV2, lastV2, BeginV2, EndV2, out intersectionV2);
                                // Among crossings left of the target the largest x, the nearest
                                // wall, is kept; with no crossing at all minX stays 0.
                                if (_isHave && intersectionV2.x < _EndV2.x)
                                {
                                    if (_notFind)
                                    {                              
                                        _notFind = false;
                                        minX = intersectionV2.x;
                                    }
                                    else
                                    {
                                        if (minX < intersectionV2.x)
                                        {
                                            minX = intersectionV2.x;
                                        }
                                    }
                                }
                            }
                            // New x sits half a width plus 10 right of that wall; integer division
                            // halves the width, e.g. wall at 300 and width 125 gives 300 + 62 + 10
                            // = 372.
                            _EndV2 = new Vector2(minX + bWidth/2 + 10 , _EndV2.y);

                            // If the point is still flagged it moves up one height and the search
                            // repeats upward, keeping the smallest y above and placing the copy
                            // half a height plus 10 below that wall.
                            if (ShareMethods.TriangleInPolygonOuter(_hosueData.WallGUIDList, _EndV2))
                            {
								ShareMethods.shareMethods.AddLogStrMessage("FurnitureCopyTo 9");
								_EndV2 = new Vector2(_EndV2.x,_EndV2.y+bHeigth);
                                lastV2 = new Vector2(_EndV2.x,_EndV2.y+10);
                                _notFind = true;
                                float minY = 0;
                                foreach (string _wallGUID in _hosueData.WallGUIDList)//该房间下对应的所有墙GUID
                                {
                                    Vector2 intersectionV2 = Vector2.zero;
                                    RoomWallDto cCurrentWallDto = ShareMethods.GetWallDataByGUID(_wallGUID);
                                    if (cCurrentWallDto == null || cCurrentWallDto.DeleteStatus == 1 )
                                    {
                                        continue;
                                    }
                                    RoomPointDto bp = ShareMethods.GetPointDataByGUID(cCurrentWallDto.BeginPointGUID);
                                    RoomPointDto ep = ShareMethods.GetPointDataByGUID(cCurrentWallDto.EndPointGUID);

                                    if (bp == null || ep == null)
                                    {
                                        continue;
                                    }
                                    Vector2 BeginV2 = new Vector2(bp.x, bp.y);
                                    Vector2 EndV2 = new Vector2(ep.x, ep.y);

                                    bool _isHave = DrawRoomScript.drawRoomScript.shareMathD.GetCrossPoint(_EndV2, lastV2, BeginV2, EndV2, out intersectionV2);
                                    if (_isHave && intersectionV2.y > _EndV2.y)
                                    {
                                        if (_notFind)
                                        {
                                            _notFind = false;
                                            minY = intersectionV2.y;
                                        }
                                        else
                                        {
                                            if (minY > intersectionV2.y)
                                            {
                                                minY = intersectionV2.y;
                                            }
                                        }
                                    }
                                }
                                _EndV2 = new Vector2(_EndV2.x, minY - bHeigth/2 - 10);
                            }
                        }
                        // The last-copy state is updated only when a plan group node exists;
                        // without one the coordinate written below is 0_0_0.
                        lastCopyGUID = cHouseLeve1Group.GUID;
                        lastCopyV2 = new Vector2(_EndV2.x,_EndV2.y);
                    }
					ShareMethods.shareMethods.AddLogStrMessage("FurnitureCopyTo 8 aa");

					cCopyTopGroup.coordinate = _EndV2.x + "_" + _EndV2.y + "_0";

					// The plan group is built from the coordinate, and the coordinate is then
					// re-read from the created object in "x_y_z" form.
					GameObject cGameObj = ShareMethods.shareMethods.create2DGroupByData (cCopyTopGroup);
					cCopyTopGroup.coordinate = cGameObj.transform.localPosition.x  + "_" + cGameObj.transform.localPosition.y + "_" + cGameObj.transform.localPosition.z;
                    //创建3D组合
                    if (Is3D)
                    {
                        // Only the 3D path calls create3DGroupByData and it writes no undo here;
                        // the plan path records a CopyGroup undo entry instead.
                        ShareMethods.shareMethods.create3DGroupByData(cCopyTopGroup);
                    }
                    else
                    {
                        CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.CopyGroup, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, cCopyTopGroup, null, null);
                    }

					ShareMethods.shareMethods.AddLogStrMessage("FurnitureCopyTo 10");
                }
                else//单个模型复制
                {
					ShareMethods.shareMethods.AddLogStrMessage("FurnitureCopyTo 11");
                    // Single copy: the DTO clone gets a new GUID, is counted as used, and loses
                    // BeddingGUID, OnProductsGUID and UpProductGUID values longer than five
                    // characters.
                    RoomProductDto _roomTmpPro = new RoomProductDto();
                    _roomTmpPro = _procurrent.Clone();
                    _roomTmpPro.gUID = Guid.NewGuid().ToString();

                    ShareMethods.shareMethods.addProToUsed(_roomTmpPro.productID);
                    if (_roomTmpPro.BeddingGUID != string.Empty && _roomTmpPro.BeddingGUID != null && _roomTmpPro.BeddingGUID.Length > 5)
                    {
                        _roomTmpPro.BeddingGUID = string.Empty;//新复制的床头柜是有bedding
                    }
                    if (_roomTmpPro.OnProductsGUID != null && _roomTmpPro.OnProductsGUID != string.Empty && _roomTmpPro.OnProductsGUID.Length > 5)
                    {
                         _roomTmpPro.OnProductsGUID = string.Empty;
                    }
                    if (_roomTmpPro.UpProductGUID != null && _roomTmpPro.UpProductGUID != string.Empty && _roomTmpPro.UpProductGUID.Length > 5)
                    {
                        _roomTmpPro.UpProductGUID = string.Empty;
                    }
					ShareMethods.shareMethods.AddLogStrMessage("FurnitureCopyTo 12");
					string[] tmp2dSize = _roomTmpPro.realSize.Split ('_');
					// Width and height come from realSize divided by furnitureScale, truncated to
					// whole plan units.
					int proWidth = (int)(float.Parse (tmp2dSize [0]) / ShareMethods.furnitureScale);
					int proHeigh = (int)(float.Parse (tmp2dSize [1]) / ShareMethods.furnitureScale);

					Vector2 targetPoint = new Vector2();
					if (_2dObj != null || _3dObj != null)
					{
                        ShareMethods.shareMethods.AddLogStrMessage("FurnitureCopyTo 13");
						if (lastCopyGUID != null && lastCopyGUID == _procurrent.gUID)
                        {
                            targetPoint = new Vector2(lastCopyV2.x + proWidth, lastCopyV2.y);
                        }
                        else
                        {
                            if (_2dObj != null)
                            {
                                // Start point: the plan object's position, or the 3D position
                                // scaled by exceptNum when there is no plan object.
                                targetPoint = new Vector2(_2dObj.transform.localPosition.x + proWidth, _2dObj.transform.localPosition.y);
                            }
                            else if (_3dObj != null)
                            {
                                targetPoint = new Vector2(_3dObj.transform.localPosition.x * ShareMethods.exceptNum + proWidth, _3dObj.transform.localPosition.z * ShareMethods.exceptNum);
                            }
                        }

                        RoomDto currentRoom = ShareMethods.GetRoomDtoDataByGUID(_roomTmpPro.RoomDtoGuid);
                        // Same wall-search fallback as the group copy, using the product's own
                        // room.
                        if (currentRoom != null && ShareMethods.TriangleInPolygonOuter(currentRoom.WallGUIDList, targetPoint))
                        {
                            ShareMethods.shareMethods.AddLogStrMessage("FurnitureCopyTo 14");
                            targetPoint = new Vector2(targetPoint.x - proWidth, targetPoint.y - proHeigh);

							//向右查找
							Vector2 lastV2 = new Vector2(targetPoint.x-10,targetPoint.y);
							bool _notFind = true;
							float minX = 0;
							foreach (string _wallGUID in currentRoom.WallGUIDList)//该房间下对应的所有墙GUID
							{
								Vector2 intersectionV2 = Vector2.zero;
                                RoomWallDto cCurrentWallDto = ShareMethods.GetWallDataByGUID(_wallGUID);
                                if (cCurrentWallDto == null || cCurrentWallDto.DeleteStatus == 1)
                                {
                                    continue;
                                }
                                RoomPointDto bp = ShareMethods.GetPointDataByGUID(cCurrentWallDto.BeginPointGUID);
                                RoomPointDto ep = ShareMethods.GetPointDataByGUID(cCurrentWallDto.EndPointGUID);

                                if (bp != null && ep != null)
                                {
                                    Vector2 BeginV2 = new Vector2(bp.x, bp.y);
                                    Vector2 EndV2 = new Vector2(ep.x, ep.y);
                                    bool _isHave = DrawRoomScript.drawRoomScript.shareMathD.GetCrossPoint(targetPoint, lastV2, BeginV2, EndV2, out intersectionV2);
								    if (_isHave && intersectionV2.x < targetPoint.x)
								    {
									    if (_notFind)
									    {
										    _notFind = false;
										    minX = intersectionV2.x;
									    }
									    else
									    {
										    if (minX < intersectionV2.x)
										    {
											    minX = intersectionV2.x;
										    }
									    }
								    }
                                }
							}
							// Same arithmetic as the group case with proWidth: nearest wall on the
							// left plus half the width plus 10.
							targetPoint = new Vector2(minX + proWidth/2 + 10 , targetPoint.y);

							if (ShareMethods.TriangleInPolygonOuter(currentRoom.WallGUIDList, targetPoint))
							{
								ShareMethods.shareMethods.AddLogStrMessage("FurnitureCopyTo 15");
								targetPoint = new Vector2(targetPoint.x,targetPoint.y+proHeigh);
								lastV2 = new Vector2(targetPoint.x,targetPoint.y+10);
								_notFind = true;
								float minY = 0;
								foreach (string _wallGUID in currentRoom.WallGUIDList)//该房间下对应的所有墙GUID
								{
									Vector2 intersectionV2 = Vector2.zero;
									RoomWallDto cCurrentWallDto = ShareMethods.GetWallDataByGUID(_wallGUID);
									if (cCurrentWallDto.DeleteStatus == 1)
                                    {
                                        continue;
                                    }
                                    RoomPointDto bp = ShareMethods.GetPointDataByGUID(cCurrentWallDto.BeginPointGUID);
                                    RoomPointDto ep = ShareMethods.GetPointDataByGUID(cCurrentWallDto.EndPointGUID);

                                    Vector2 BeginV2 = new Vector2(bp.x, bp.y);
                                    Vector2 EndV2 = new Vector2(ep.x, ep.y);

                                    bool _isHave = DrawRoomScript.drawRoomScript.shareMathD.GetCrossPoint(targetPoint, lastV2, BeginV2, EndV2, out intersectionV2);
									if (_isHave && intersectionV2.y > targetPoint.y)
									{
										if (_notFind)
										{
											_notFind = false;
											minY = intersectionV2.y;
										}
										else
										{
											if (minY > intersectionV2.y)
											{
												minY = intersectionV2.y;
											}
										}
									}
								}
								targetPoint = new Vector2(targetPoint.x,minY - proHeigh/2 - 10);
							}
                        }
                        // The stepping state records this product so the next copy of it continues
                        // from here.
                        lastCopyGUID = _procurrent.gUID;
                        lastCopyV2 = new Vector2(targetPoint.x, targetPoint.y);
                    }
					GameObject cloneChouse2DProduct = null;
					GameObject clone3dProduct = null;
                    FurnitureInfo3D cInfoNew = null;
					if (_3dObj != null)
					{
						ShareMethods.shareMethods.AddLogStrMessage("FurnitureCopyTo 16");
					    // The 3D clone is a full Instantiate of the source, renamed "GUID_3D" and
					    // parented beside it; its info component gets the new GUID and the
					    // source's type, sort, parameters and parent wall.
					    clone3dProduct = Instantiate(_3dObj);
						clone3dProduct.name = _roomTmpPro.gUID + "_3D";
					    clone3dProduct.transform.parent = _3dObj.transform.parent;				    
                        GameObject xnt = CHouse3D_Drag.getXNT(clone3dProduct);
                        if (xnt != null)
                        {
                            cInfoNew = xnt.GetComponent<FurnitureInfo3D>();
                        }
                        else if (clone3dProduct.GetComponent<FurnitureInfo3D>() != null)
                        {
                            cInfoNew = clone3dProduct.GetComponent<FurnitureInfo3D>();
                        }

                        cInfoNew.myType = _xntfurinfo3D.myType;
						cInfoNew.myProGUID = _roomTmpPro.gUID;
						cInfoNew.myProSort = _xntfurinfo3D.myProSort;
						cInfoNew.dtoParms = _xntfurinfo3D.dtoParms;
						cInfoNew.parentWall = _xntfurinfo3D.parentWall;

						if (clone3dProduct != null && clone3dProduct.transform.childCount > 0)
						{
							// For defaultLiang and defaultZhuZi sorts every child under the model
							// child switches to the Transparent/Diffuse shader found by name, so
							// each of those children must have a Renderer.
							if (cInfoNew.myProSort == ProduceSortList.defaultLiang || cInfoNew.myProSort == ProduceSortList.defaultZhuZi)
							{
								GameObject _3dchildren = clone3dProduct.transform.GetChild(0).gameObject;
					           
							    if (_3dchildren.transform.childCount > 0)
							    {
							       for (int ii = 0; ii < _3dchildren.transform.childCount; ii++)
							       {
							           GameObject _3dchildrenChildren = _3dchildren.transform.GetChild(ii).gameObject;
							           _3dchildrenChildren.GetComponent<Renderer>().material.shader = Shader.Find("Transparent/Diffuse");
							       }
							    }

							}
						}

						// PinHua products rebuild their mesh from a rectangle centred on the
						// origin with half the width and height in scene units; others are moved
						// to the target, keeping their height.
						if (ShareMethods.shareMethods.CheckRoomProductIsPinHua(_roomTmpPro))
						{
							float width = float.Parse( _roomTmpPro.realSize.Split('_')[0]) / ShareMethods.furnitureScale;
							float height = float.Parse(_roomTmpPro.realSize.Split('_')[1]) / ShareMethods.furnitureScale;
							// Sizes here stay fractional: realSize / furnitureScale / exceptNum /
							// 2 gives the half extents in scene units.
							List<Vector2> points = DrawRoomScript.drawRoomScript.shareMathD.getPointsByLengthAndWidth(new Vector2(0, 0), width / ShareMethods.exceptNum / 2, height / ShareMethods.exceptNum /2);
							DownloadAndCreateAssect.downloadAndCreateAssect.RefreshPinHuaMesh(clone3dProduct, points,_roomTmpPro);
						}
						else
						{
                            if (clone3dProduct != null)
                            {
                                clone3dProduct.transform.localPosition = new Vector3(targetPoint.x / ShareMethods.exceptNum, _3dObj.transform.localPosition.y, targetPoint.y / ShareMethods.exceptNum);
                            }
						}
					}

					if (_2dObj != null)
					{
						ShareMethods.shareMethods.AddLogStrMessage("FurnitureCopyTo 17");
					    // The plan clone is named with the bare GUID, which is how other methods
					    // find it, and gets an info component if the source had none.
					    cloneChouse2DProduct = Instantiate(_2dObj);
					    cloneChouse2DProduct.name = _roomTmpPro.gUID;
					    cloneChouse2DProduct.transform.parent = _2dObj.transform.parent;
					    if (cloneChouse2DProduct.GetComponent<FurnitureInfo3D>() == null)
					    {
					        cloneChouse2DProduct.AddComponent<FurnitureInfo3D>();
                        }
                        FurnitureInfo3D _cloneFurInfo = cloneChouse2DProduct.GetComponent<FurnitureInfo3D>();

                        _cloneFurInfo.myType = _xntfurinfo3D.myType;
						_cloneFurInfo.myProGUID = _roomTmpPro.gUID;
						_cloneFurInfo.myProSort = _xntfurinfo3D.myProSort;
						_cloneFurInfo.dtoParms = _xntfurinfo3D.dtoParms;

						_cloneFurInfo.parentWall = _xntfurinfo3D.parentWall;


						// The plan clone copies the source's z rotation, position depth and scale,
						// so it looks like the source apart from position.
						cloneChouse2DProduct.transform.localEulerAngles = new Vector3(0, 0, _2dObj.transform.localEulerAngles.z);
						if (clone3dProduct != null)
						{
							clone3dProduct.transform.localPosition = new Vector3(targetPoint.x / ShareMethods.exceptNum, _3dObj.transform.localPosition.y, targetPoint.y / ShareMethods.exceptNum);
						}
						cloneChouse2DProduct.transform.localPosition = new Vector3(targetPoint.x, targetPoint.y, _2dObj.transform.localPosition.z);
						// The new DTO's coordinate comes from the plan clone, so it is in plan
						// units.
						_roomTmpPro.coordinate = cloneChouse2DProduct.transform.localPosition.x + "_" + cloneChouse2DProduct.transform.localPosition.y;

						ShareMethods.shareMethods.AddLogStrMessage("FurnitureCopyTo 18");
                        // The NGUI widget depth decides the plan clone's draw order among the
                        // other widgets.
                        if (_roomTmpPro.categoryID == 7390)
						{
							cloneChouse2DProduct.GetComponent<UITexture>().GetComponent<UIWidget>().depth = 9;
						}
						else if (_roomTmpPro.categoryID == 3180)
						{
							cloneChouse2DProduct.GetComponent<UITexture>().GetComponent<UIWidget>().depth = 10;
						}
						else if (_roomTmpPro.categoryID == 3000)
						{
							cloneChouse2DProduct.GetComponent<UITexture>().GetComponent<UIWidget>().depth = 13;
						}

						if (_roomTmpPro.categoryID == 3175)
						{
							cloneChouse2DProduct.GetComponent<UITexture>().GetComponent<UIWidget>().depth = 12;
						}
						else
						{
							cloneChouse2DProduct.GetComponent<UITexture>().GetComponent<UIWidget>().depth = 11;
						}
						cloneChouse2DProduct.transform.localScale = new Vector3(_2dObj.transform.localScale.x, _2dObj.transform.localScale.y, _2dObj.transform.localScale.z);
                        // The new info component and the DTO clone are registered only now, at the
                        // end of placement.
                        CHouse3D.FurnitureInfoList.Add(cInfoNew);
					    ShareMethods.currentProgramData.RoomProductDtoList.Add(_roomTmpPro);
                    }
					else
					{
						ShareMethods.shareMethods.AddLogStrMessage("FurnitureCopyTo 19");
                        CHouse3D.FurnitureInfoList.Add(cInfoNew);
						ShareMethods.currentProgramData.RoomProductDtoList.Add(_roomTmpPro);
					}
					// SetProductInRoom receives the plan clone, which is null when the source had
					// no plan object.
					CHouse2D.cHouse2D.SetProductInRoom(cloneChouse2DProduct);
                    if (Is3D)
                    {
                        // Undo records AddFurniture on the stack matching the view the copy was
                        // made from.
                        CHous3D_UndoAndRedo.Instance.fnSertPosAndRotData(UndoOrRedoType.AddFurniture, null, null, _roomTmpPro, null, null, null, null, null);
                    }
                    else
                    {
                        CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.AddFurniture, null, null, null, _roomTmpPro, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null);
                    }
				}
			}
            ShareMethods.shareMethods.AddLogStrMessage("FurnitureCopyTo end");
        }
        ShareMethods.CheckZuHeBtnShowOrHidden();
		ShareMethods.shareMethods.AddLogStrMessage("FurnitureCopyTo end");
	    // The single yield at the end lets this be started as a coroutine while all the work still
	    // happens before StartCoroutine returns.
	    yield return 0;
	}

    /// <summary>
    /// 镜像  OKUNO
    /// </summary>
    public void FurnitureMirrorImage(string MirrorType, GameObject _Obj,bool Is3D,bool IsRecord)//根据镜像值调用镜像方法
    {
        // Applies a flip code to a product and its views. MirrorType is passed unchanged to
        // MirrorOverturn and stored as FlipStatus. A top-level group is flipped as a whole only
        // when IsRecord is true; otherwise the 3D or 2D branch flips the product and its
        // counterpart.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("FurnitureMirrorImage start MirrorType =" + MirrorType);
        if (_Obj == null)
        {
            return;
        }

        ShareMethods.shareMethods.AddLogStrMessage("FurnitureMirrorImage begin");
        GameObject _2dObj = null;
        GameObject _3dObj = null;
        FurnitureInfo3D _3dFurInfo = null;
        FurnitureInfo3D xntfurinfo3D = null;
        // The GUID is the object name up to the first underscore, so both plan and 3D names work.
        RoomProductDto _proDto = ShareMethods.GetProductDataByGUID(_Obj.name.Split('_')[0]);

        if (_proDto != null)
        {
            HouseGroupProduct cHouseGroup = null;
            HouseGroupProduct cHouseLeve1Group = null;
            ShareMethods.shareMethods.GetProductInGroupAndLevel1Group(_proDto.gUID, out cHouseGroup, out cHouseLeve1Group);

            if (cHouseLeve1Group != null && IsRecord)
            {
                ShareMethods.shareMethods.AddLogStrMessage("FurnitureMirrorImage 此产品是组合");
                GameObject _group2DObj = ShareMethods.shareMethods.getGroupNodeObjIn2D(cHouseLeve1Group.GUID);

                // Group nodes are flipped with isGroup true, which flips the node itself rather
                // than its first child.
                MirrorOverturn(MirrorType, _group2DObj, false, true);

                if (ShareMethods.shareMethods.getGroupNodeObjIn3D(cHouseLeve1Group.GUID) != null)
                {
                    GameObject _group3DObj = ShareMethods.shareMethods.getGroupNodeObjIn3D(cHouseLeve1Group.GUID);
                    MirrorOverturn(MirrorType, _group3DObj, true, true);
                }

                if (!Is3D && IsRecord)
                {
                    CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.MirrorGroup, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, cHouseLeve1Group, null, null);
                }

                cHouseLeve1Group.FlipStatus = MirrorType;
                ShareMethods.shareMethods.setHouseAroundMainPro(cHouseLeve1Group);
                // Real size is recomputed with true after a flip; rotation passes false.
                ShareMethods.shareMethods.setGroupRealSize(cHouseLeve1Group, true);
            }
            else if (Is3D)
            {
                ShareMethods.shareMethods.AddLogStrMessage("FurnitureMirrorImage Is3D");
                _3dObj = _Obj;
                GameObject xnt = CHouse3D_Drag.getXNT(_3dObj);
                if (xnt != null)
                {
                    xntfurinfo3D = xnt.GetComponent<FurnitureInfo3D>();
                }
                else if ( _3dObj.GetComponent<FurnitureInfo3D>() != null)
                {
                    xntfurinfo3D = _3dObj.GetComponent<FurnitureInfo3D>();
                }
               
                // The plan counterpart is found by the DTO GUID and flipped before the 3D model.
                _2dObj = ShareMethods.GetProductGObj(_proDto.gUID);

                if (_2dObj != null)
                {
                    MirrorOverturn(MirrorType, _2dObj, false, false);
                }

                if (xntfurinfo3D != null && _proDto != null)
                {
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("FurnitureMirrorImage 1");
                    // For category IDs 3175, 1010 and 22400 the live product referenced by
                    // BeddingGUID receives the same flip in both views; only its transforms
                    // change.
                    if (_proDto.categoryID == 3175 || _proDto.categoryID == 1010 || _proDto.categoryID == 22400)
                    {
                        //床头柜，把绑定的床找出来。
                        if (_proDto.BeddingGUID != null && _proDto.BeddingGUID.Length > 5)
                        {
                            RoomProductDto _RoomPro_Bedding = ShareMethods.GetProductDataByGUID(_proDto.BeddingGUID);
                            if (_RoomPro_Bedding != null && _RoomPro_Bedding.DeleteStatus == 0)
                            {
                                GameObject _2dObjBedding = ShareMethods.GetProductGObj(_RoomPro_Bedding.gUID);
                                if (_2dObjBedding != null)
                                {
                                    MirrorOverturn(MirrorType, _2dObjBedding, false, false);
                                }
                                GameObject _3dObjBedding = ShareMethods.GetProduct3DGObj(_RoomPro_Bedding.gUID);
                                if (_3dObjBedding != null)
                                {
                                    MirrorOverturn(MirrorType, _3dObjBedding, true, false);
                                }
                            }
                        }
                    }
                    // Undo is written before FlipStatus changes, so it holds the previous code.
                    if (IsRecord)
                    {
                        //记录
                        CHous3D_UndoAndRedo.Instance.fnSertPosAndRotData(UndoOrRedoType.MirrorFurniture, null, null, _proDto, null, null, null, null, null);
                    }

                    _proDto.FlipStatus = MirrorType;

                    MirrorOverturn(MirrorType, _3dObj, true, false);


                }
            }
            else
            {
                ShareMethods.shareMethods.AddLogStrMessage("FurnitureMirrorImage !Is3D");
                _2dObj = _Obj;
                _3dObj = ShareMethods.GetProduct3DGObj(_2dObj.name);

                MirrorOverturn(MirrorType, _2dObj, false, false);

                _3dFurInfo = _2dObj.GetComponent<FurnitureInfo3D>();
                if (IsRecord)
                {
                    CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.MirrorFurniture, null, null, null, _proDto, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null);
                }
                _proDto.FlipStatus = MirrorType;

                if (_3dObj != null)
                {
                    MirrorOverturn(MirrorType, _3dObj, true, false);
                }
            }

            // After a 3D flip the plan wall sizes are redrawn.
            if (Is3D)
            {
               ShareMethods.shareMethods.AddLogStrMessage("FurnitureMirrorImage !Is3D 111");
                DrawLineTo2D.current.refreshWallSize(Vector2.zero);
            }
          
        }

    }
    
    /// <summary>
    /// 往复镜像
    /// </summary>
    public void MirrorOverturn(string MirrorValue,GameObject _Obj,bool Is3D,bool isGroup)
    {
        // Sets scale signs from a two-character code and the absolute scale, so the result does
        // not depend on the current flip: calling twice with the same code gives the same scale.
        // In 3D the first character flips x and the second z; in 2D the first flips x and the
        // second y. E.g. a 3D scale of (−2, 1, 3) with "01" becomes (2, 1, −3). Other codes leave
        // the scale as it is.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MirrorOverturn start  MirrorValue =" + MirrorValue);
        if(_Obj==null)
        {
            return;
        }
		GameObject mirrorObj = null;
        // For a single 3D product the model child is flipped so the root keeps its transform;
        // groups, and 3D objects without children, are flipped directly.
        if (Is3D)
        {
            if (isGroup)
            {
                mirrorObj = _Obj;
            }
            else
            {
                if (_Obj.transform.childCount > 0)
                {
                    mirrorObj = _Obj.transform.GetChild(0).gameObject;
                }
                else
                {
                    mirrorObj = _Obj;
                }
            }
          
        }
		else
		{
            mirrorObj = _Obj;
		}

		float scaleX = Mathf.Abs(mirrorObj.transform.localScale.x);
		float scaleY = Mathf.Abs(mirrorObj.transform.localScale.y);
		float scaleZ = Mathf.Abs(mirrorObj.transform.localScale.z);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MirrorOverturn 1");
        if (Is3D)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MirrorOverturn 2");
            if (MirrorValue == "01")
            {
                mirrorObj.transform.localScale = new Vector3(scaleX, scaleY, -scaleZ);
            }
            else if (MirrorValue == "00")
            {
                mirrorObj.transform.localScale = new Vector3(scaleX, scaleY, scaleZ);
            }
            else if (MirrorValue == "11")
            {
                mirrorObj.transform.localScale = new Vector3(-scaleX, scaleY, -scaleZ);
            }
            else if (MirrorValue == "10")
            {
                mirrorObj.transform.localScale = new Vector3(-scaleX, scaleY, scaleZ);
            }
        }
        else
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MirrorOverturn 3");
            if (MirrorValue == "01")
            {
                mirrorObj.transform.localScale = new Vector3(scaleX, -scaleY, scaleZ);
            }
            else if (MirrorValue == "00")
            {
                mirrorObj.transform.localScale = new Vector3(scaleX, scaleY, scaleZ);
            }
            else if (MirrorValue == "11")
            {
                mirrorObj.transform.localScale = new Vector3(-scaleX, -scaleY, scaleZ);
            }
            else if (MirrorValue == "10")
            {
                mirrorObj.transform.localScale = new Vector3(-scaleX, scaleY, scaleZ);
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MirrorOverturn end");
    }

    /// <summary>
    /// 修改length、width   3d天花调整 OK
    /// </summary>
	public void ModificationFurredCeilingWidthAndLength(Params paramsData, GameObject _3dObj, bool isInfoIOS = false)
	{
        // Resizes a 3D ceiling product. With isBeFullOf 1 it fills the room: the extents of the
        // wall faces belonging to the room give size and centre. Otherwise length, width, height
        // and margin come straight from paramsData. Scales divide the target size by originalSize,
        // swapping the length and width divisors when the model child is turned away from 0° or
        // 180°.
        ShareMethods.shareMethods.AddLogStrMessage("ModificationFurredCeilingWidthAndLength begin");
		if (paramsData == null || _3dObj == null)
		{
			return;
		}

        GameObject xnt = CHouse3D_Drag.getXNT(_3dObj);
        if (xnt == null)
        {
            return;
        }
        FurnitureInfo3D _3dFurInfo = xnt.GetComponent<FurnitureInfo3D>();

		if (_3dFurInfo == null)
		{
			return;
		}

		RoomProductDto _roomPro = _3dFurInfo.GetMyProductDto();
       
        // Undo is recorded before any change.
        CHous3D_UndoAndRedo.Instance.fnSertPosAndRotData(UndoOrRedoType.ChangeDiaoDing, null, null, _roomPro, null, null, null, null, null); 
        if (paramsData.isBeFullOf == 1)
        {
            ShareMethods.shareMethods.AddLogStrMessage("ModificationFurredCeilingWidthAndLength paramsData.isBeFullOf == 1");
            RoomDto _tmpRoom = ShareMethods.GetRoomDtoDataByProduct(_roomPro.gUID);
            List<Vector2> inRoomPoints = new List<Vector2>();
           
            // For each live wall of the room, the A and B faces that GetWallMeshInRoom assigns to
            // this room contribute their renderer bounds' min and max corners on the ground plane,
            // without duplicates.
            if (_tmpRoom != null && _tmpRoom.WallGUIDList.Count > 0)
            {
                for (int ii = 0; ii < _tmpRoom.WallGUIDList.Count; ii++)
                {
					RoomWallDto _currentWall = ShareMethods.GetWallDataByGUID(_tmpRoom.WallGUIDList[ii]);
					if (_currentWall == null || _currentWall.DeleteStatus == 1)
					{
						continue;
					}

					GameObject _wall3dGameObj = CHouse3D.cHouse3D.getWallByGUID(_tmpRoom.WallGUIDList[ii]);
                    if (_wall3dGameObj != null)
					{
						//a
						GameObject _WallMesh_A = null;
						if (_wall3dGameObj.transform.Find("WallMesh_A") != null)
						{
							_WallMesh_A = _wall3dGameObj.transform.Find("WallMesh_A").gameObject;
						}
						if (_WallMesh_A != null)
						{
							RoomDto _WallAInRoomDto = ShareMethods.GetWallMeshInRoom(_currentWall, _WallMesh_A);
							if (_WallAInRoomDto != null && _WallAInRoomDto.gUID == _tmpRoom.gUID)
						    {
								Vector2 _upRight = new Vector2(_WallMesh_A.GetComponent<Renderer>().bounds.max.x, _WallMesh_A.GetComponent<Renderer>().bounds.max.z);
								Vector2 _downleft = new Vector2(_WallMesh_A.GetComponent<Renderer>().bounds.min.x, _WallMesh_A.GetComponent<Renderer>().bounds.min.z);
						
						        if (!inRoomPoints.Contains(_downleft))
						            inRoomPoints.Add(_downleft);
						        if (!inRoomPoints.Contains(_upRight))
						            inRoomPoints.Add(_upRight);
						    }
						}
						//b
						GameObject _WallMesh_B = null;
						if (_wall3dGameObj.transform.Find("WallMesh_B") != null)
						{
							_WallMesh_B = _wall3dGameObj.transform.Find("WallMesh_B").gameObject;
						}

						if (_WallMesh_B != null)
						{
							RoomDto _WallBInRoomDto = ShareMethods.GetWallMeshInRoom(_currentWall, _WallMesh_B);
							if (_WallBInRoomDto != null && _WallBInRoomDto.gUID == _tmpRoom.gUID)
							{
								Vector2 _upRight = new Vector2(_WallMesh_B.GetComponent<Renderer>().bounds.max.x, _WallMesh_B.GetComponent<Renderer>().bounds.max.z);
								Vector2 _downleft = new Vector2(_WallMesh_B.GetComponent<Renderer>().bounds.min.x, _WallMesh_B.GetComponent<Renderer>().bounds.min.z);

								if (!inRoomPoints.Contains(_downleft))
									inRoomPoints.Add(_downleft);
								if (!inRoomPoints.Contains(_upRight))
									inRoomPoints.Add(_upRight);
							}
						}
					}
                }

                

            }

            if (inRoomPoints.Count > 0)
            {
                ShareMethods.shareMethods.AddLogStrMessage("ModificationFurredCeilingWidthAndLength paramsData.isBeFullOf == 1 inRoomPoints.Count ");
                // Axis-aligned box around all collected corners, in scene units; with no corners
                // nothing is resized.
                float minX = inRoomPoints[0].x;
                float maxX = inRoomPoints[0].x;
                float minY = inRoomPoints[0].y;
                float maxY = inRoomPoints[0].y;
                for (var ii = 0; ii < inRoomPoints.Count; ii++)
                {
                    Vector2 roomPoint = inRoomPoints[ii];
                    if (minX > roomPoint.x)
                    {
                        minX = roomPoint.x;
                    }
                    if (maxX < roomPoint.x)
                    {
                        maxX = roomPoint.x;
                    }
                    if (minY > roomPoint.y)
                    {
                        minY = roomPoint.y;
                    }
                    if (maxY < roomPoint.y)
                    {
                        maxY = roomPoint.y;
                    }
                }

                // Plan sizes come from the box: scene extent × furnitureScale × exceptNum.
                float _lengthResult = Mathf.Abs(maxX - minX) * ShareMethods.furnitureScale * ShareMethods.exceptNum;

                float _widthResult = Mathf.Abs(maxY - minY) * ShareMethods.furnitureScale * ShareMethods.exceptNum;

                string[] _originalArr = _roomPro.originalSize.Split('_');
                string[] _realSizeArray = _roomPro.realSize.Split('_');

                // Height keeps its current ratio of real height over original height.
                float _heigthResult = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(_realSizeArray[2]) / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(_originalArr[2]);

                // Adding 0.1 and taking the remainder by 180 tests for a yaw near 0 or 180: 179.95
                // gives 0.05 and passes, 90 gives 90.1 and does not.
                if (Mathf.Abs(((_3dObj.transform.GetChild(0).localEulerAngles.y + 0.1f) % 180)) < 5)
                {
                    _3dObj.transform.localScale = new Vector3(
                        _lengthResult / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(_originalArr[0]),
                        _heigthResult,
                        _widthResult / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(_originalArr[1]));
                }
                else
                {
                    _3dObj.transform.localScale = new Vector3(
                        _lengthResult / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(_originalArr[1]),
                        _heigthResult,
                        _widthResult / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(_originalArr[0]));
                }

                // The node is centred on the box at its current height.
                _3dObj.transform.localPosition = new Vector3((maxX + minX) / 2, _3dObj.transform.localPosition.y, (maxY+ minY) / 2);
                _roomPro.coordinate = (maxX + minX) / 2 + "_" + (maxY + minY) / 2 ;

                _roomPro.realSize = _lengthResult + "_" + _widthResult + "_" + _realSizeArray[2];
                // Matching DTOs in the list get the same size and the centre scaled by exceptNum;
                // when the list holds the same object as _roomPro, this later write is the
                // coordinate that remains.
                foreach (RoomProductDto _tmpPro in ShareMethods.currentProgramData.RoomProductDtoList)
                {
                    if (_tmpPro.gUID == _roomPro.gUID)
                    {
                        _tmpPro.realSize = _lengthResult + "_" + _widthResult + "_" + _realSizeArray[2];
                        _tmpPro.coordinate = (maxX + minX) / 2 * ShareMethods.exceptNum + "_" + (maxY + minY) / 2 * ShareMethods.exceptNum;
                    }
                }
                
                if (isInfoIOS)
                {
                    CHouse3D.cHouse3D.TwoClickDiaoDing(_roomPro);
                }
            }                        
        }
        else
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationFurredCeilingWidthAndLength 1");
            // Manual mode: height above floor is margin / furnitureScale / exceptNum in scene
            // units, while marginFloor keeps margin / furnitureScale.
            _3dObj.transform.localPosition = new Vector3(_3dObj.transform.localPosition.x, (float)paramsData.margin / ShareMethods.furnitureScale / ShareMethods.exceptNum, _3dObj.transform.localPosition.z);
            if (paramsData.margin == 0)
            {
                _roomPro.marginFloor = 0;
            }
            else
            {
                _roomPro.marginFloor = paramsData.margin / ShareMethods.furnitureScale;
            }

            ShareMethods.shareMethods.AddLogStrMessage("ModificationFurredCeilingWidthAndLength paramsData.isBeFullOf != 1");         
            string[] _realSizeArray = _roomPro.realSize.Split('_');            
            string[] _originalArr = _roomPro.originalSize.Split('_');

            float _heigthResult = (float)paramsData.height / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(_originalArr[2]);
           
            // Example: originalSize "1000_800_50" with length 2000 and width 800 gives x scale 2
            // and z scale 1; at 90° the divisors swap to 800 and 1000, giving 2.5 and 0.8.
            if (Mathf.Abs(((_3dObj.transform.GetChild(0).localEulerAngles.y + 0.1f) % 180)) < 5)
            {
                _3dObj.transform.localScale = new Vector3(
                    (float)paramsData.length / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(_originalArr[0]),
                    _heigthResult,
                    (float)paramsData.width / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(_originalArr[1]));
            }
            else
            {
                _3dObj.transform.localScale = new Vector3(
                    (float)paramsData.length / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(_originalArr[1]),
                    _heigthResult,
                    (float)paramsData.width / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(_originalArr[0]));
            }
          
            // realSize stores the requested length, width and height as given.
            _roomPro.realSize = paramsData.length + "_" + paramsData.width + "_" + paramsData.height;
        }
        ShareMethods.shareMethods.AddLogStrMessage("ModificationFurredCeilingWidthAndLength paramsData.isBeFullOf end");
    }

    /// <summary>
    /// 修改selectedValues     //3d天花调整OK
    /// </summary>
    public void ModificationFurredCeilingAngle(Params paramsData, GameObject _3dObj)
    {
        // Turns the ceiling product's model child a further 90° on each call, writes that yaw into
        // every DTO with the same GUID and asks CHouse3D to redraw it; e.g. yaw 270 becomes 360,
        // which Unity may report as 0 on the next read. The XNT and its info component are
        // required.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationFurredCeilingAngle start");
        if (_3dObj == null)
        {
            return;
        }
        GameObject xnt = CHouse3D_Drag.getXNT(_3dObj);
        FurnitureInfo3D _furInfo3D = xnt.GetComponent<FurnitureInfo3D>();

        RoomProductDto _roomPro = _furInfo3D.GetMyProductDto();

        float _newAngle = _3dObj.transform.GetChild(0).localEulerAngles.y + 90;
        _3dObj.transform.GetChild(0).localEulerAngles = new Vector3(0, _newAngle, 0);
        foreach (RoomProductDto _tmpPro in ShareMethods.currentProgramData.RoomProductDtoList)
        {
            if (_tmpPro.gUID == _roomPro.gUID)
            {
                _tmpPro.angle = _newAngle;
            }
        }
        string[] _originalArr = _roomPro.realSize.Split('_');
        // realSize is rewritten from its first three parts, so any extra part is dropped and fewer
        // than three parts would throw.
        _roomPro.realSize = _originalArr[0] + "_" + _originalArr[1] + "_" + _originalArr[2];
        CHouse3D.cHouse3D.TwoClickDiaoDing(_roomPro);
        
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationFurredCeilingAngle end");
    }

    #region 产品模型信息修改

    /// <summary>
    /// 切换产品模型和材质
    /// </summary>
    public IEnumerator ChangeProductModelAndMakeUp(string ModelID, string MakeUpID, int priceID, GameObject currentChooseProduct)
    {
        // Switches the selected product's model or material. A different ModelID destroys the
        // current object and downloads the new model, rebuilt by CHouse3D's callback at the DTO
        // position; the same ModelID with a non-zero MakeUpID swaps the texture set in place. A
        // non-zero priceID updates the price in both cases.
        ShareMethods.shareMethods.beginBatchChangeTexture = true;
        CUserInterface.fnSetLoading("1");
        ShareMethods.shareMethods.AddLogStrMessage("ChangeProductModelAndMakeUp start ModelID="+ModelID);

        GameObject xnt = CHouse3D_Drag.getXNT(currentChooseProduct);
        if (xnt != null && xnt.GetComponent<FurnitureInfo3D>() != null)
        {
            FurnitureInfo3D furinfo3DData = xnt.GetComponent<FurnitureInfo3D>();
            RoomProductDto _roomPro = furinfo3DData.GetMyProductDto();
            Debug.Log("MakeUpID = " + MakeUpID);
            // The DTO gets the new ModelID and MakeupID before the download starts.
            if (_roomPro != null && ModelID != _roomPro.ModelID)//换模型
            {
                ShareMethods.shareMethods.AddLogStrMessage("ChangeProductModelAndMakeUp 1");
			    Destroy (currentChooseProduct);
                ProductModels modelData = CSencesController.Instance.fnGetProductModels(ModelID);

			    FurnitureData furD = new FurnitureData ();
                string[] size = _roomPro.coordinate.Split ('_');

				// The stored plan coordinate "x_y" is converted back to scene units for the new
				// model's location.
				furD.furLocation = new Vector2 (DrawRoomScript.drawRoomScript.shareMathD.StringToFloat (size [0]) / ShareMethods.exceptNum, DrawRoomScript.drawRoomScript.shareMathD.StringToFloat (size [1]) / ShareMethods.exceptNum);

				furD.GUID = _roomPro.gUID;

				_roomPro.ModelID = ModelID;
				_roomPro.MakeupID = MakeUpID;



                ShareMethods.shareMethods.AddLogStrMessage("ChangeProductModelAndMakeUp 1 1");
                // The info component is cloned because the original goes away with the destroyed
                // object.
                DownloadManage.downloadManage.downloadModelAssetCallBackTo(modelData,
                    new DownloadManage.DownLoadModelCallBackTo(CHouse3D.cHouse3D.DownLoadModelCallBackTo),
                    furD, furinfo3DData.Clone());
			    // This yield waits one frame, so in the model branch the price update below runs
			    // in the next frame.
			    yield return 0;
			}
			else if(_roomPro != null && int.Parse(MakeUpID) != 0)//换材质，怎么匹配之前的
			{
                // Reached only when MakeUpID parses to a non-zero integer; int.Parse throws for
                // non-numeric text.
                Debug.Log("2222 MakeUpID = " + MakeUpID);
                ShareMethods.shareMethods.AddLogStrMessage("ChangeProductModelAndMakeUp 2");
            	_roomPro.MakeupID = MakeUpID;
				ProductModelTextures retTex = CSencesController.Instance.fnGetProductModelTextures(MakeUpID);
                if (currentChooseProduct != null)
                {
                    if (furinfo3DData.dtoParms == null)
                    {
                        // Product parameters are fetched when the info component has none.
                        furinfo3DData.dtoParms = CSencesController.Instance.fnGetProducts(_roomPro.productID);
                    }
                    if (furinfo3DData.dtoParms != null && furinfo3DData.dtoParms.ModelList != null)
                    {
                        // Only the model entry matching the DTO's ModelID has its makeup list
                        // replaced by the single chosen texture set, which DownLoadTexture then
                        // applies.
                        foreach (ProductModels modeli in furinfo3DData.dtoParms.ModelList)
                        {
                            if (modeli != null && modeli.ID == _roomPro.ModelID)
                            {
                                modeli.ModelMakeUPList.Clear();
                                modeli.ModelMakeUPList.Add(retTex);
                                break;
                            }
                        }
                        
                        ShareMethods.shareMethods.AddLogStrMessage("ChangeProductModelAndMakeUp 2 2");
                        StartCoroutine(CHouse3D.cHouse3D.DownLoadTexture(currentChooseProduct, retTex, furinfo3DData.dtoParms));
                    }
                }
            }
             
            Debug.Log("333 _roomPro.MakeupID = " + _roomPro.MakeupID);
            if (priceID != 0)//不等于0，才进入
            {
                ChangeCurProPriceID(priceID, currentChooseProduct);
            }

        }
        ShareMethods.shareMethods.AddLogStrMessage("ChangeProductModelAndMakeUp end");
    }

    /// <summary>
    /// 更改价格
    /// </summary>
    private void ChangeCurProPriceID(int priceID, GameObject currentChooseProduct)
    {
        // Updates the first DTO whose GUID appears anywhere in the object's name, so "GUID" and
        // "GUID_3D" both match; productPriceID is stored as text and price comes from
        // CSencesController.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ChangeCurProPriceID start");
        foreach (RoomProductDto _tmpProDa in ShareMethods.currentProgramData.RoomProductDtoList)
        {
            if (currentChooseProduct != null && currentChooseProduct.name.Contains(_tmpProDa.gUID))
            {
                _tmpProDa.productPriceID = priceID + "";
                _tmpProDa.price = CSencesController.Instance.GetProductPriceByPriceID(priceID);

                break;
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ChangeCurProPriceID end");
    }
    #endregion

    /// <summary>
    /// 改变产品-外形属性修改
    /// </summary>
    public void ChangeShadowLightRange(float range, GameObject currentChooseProduct)
    {
    }

    /// <summary>
    /// 改变产品-外形属性修改
    /// </summary>
    public void ChangeShadowLightBright(float bright, GameObject currentChooseProduct)
    {

    }

    /// <summary>
    /// 改变产品-外形属性修改
    /// </summary>
    public void ChangeShadowLightType(string changeType, GameObject currentChooseProduct)
    {

    }

    /// <summary>
    /// 改变照射范围
    /// </summary>
    public void ChangeCeilingLightRange(float range, GameObject currentChooseProduct)
    {
        // The Light's range is ten times the UI value while the DTO keeps the UI value, e.g. 0.8
        // gives range 8. A product without a Light still stores the value.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ChangeCeilingLightRange start range=" + range);
        GameObject xnt = CHouse3D_Drag.getXNT(currentChooseProduct);
        FurnitureInfo3D furinfo3DData = xnt.GetComponent<FurnitureInfo3D>();
        Light olight = xnt.GetComponent<Light>();
        if (olight != null)
        {
            olight.range = range * 10;
        }
        RoomProductDto _roomPro = furinfo3DData.GetMyProductDto();
        _roomPro.lightRange = range;
    }

    public void ChangeCeilingLightScale(Params paramsData, GameObject _3dObj)
    {
        // Scales the light node against originalSize with length on x, height on y and width on z,
        // with no rotation swap, then sets height above floor from margin as the other resize
        // methods do.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ChangeCeilingLightScale start ");
        GameObject xnt = CHouse3D_Drag.getXNT(_3dObj);
        FurnitureInfo3D furinfo3DData = xnt.GetComponent<FurnitureInfo3D>();


        RoomProductDto _roomPro = furinfo3DData.GetMyProductDto();       
        string[] _realSizeArray = _roomPro.realSize.Split('_');
        string[] _originalArr = _roomPro.originalSize.Split('_');
        _3dObj.transform.localScale = new Vector3(
            (float)paramsData.length / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(_originalArr[0]),
             (float)paramsData.height / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(_originalArr[2]),
            (float)paramsData.width / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(_originalArr[1]));
        _roomPro.realSize = paramsData.length + "_" + paramsData.width + "_" + paramsData.height;
        _3dObj.transform.localPosition = new Vector3(_3dObj.transform.localPosition.x, (float)paramsData.margin / ShareMethods.furnitureScale / ShareMethods.exceptNum, _3dObj.transform.localPosition.z);
        _roomPro.marginFloor = paramsData.margin / ShareMethods.furnitureScale;

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ChangeCeilingLightScale end ");
    }

    public void ChangCeilingLightFineTuning(string tuningType, GameObject _3dGObj)
    {
        // Moves by 0.05 on the parent's x/z axes through localPosition, so unlike the ceiling
        // nudge the direction ignores the object's rotation; the coordinate is stored in plan
        // scale.
        if (_3dGObj == null)
        {
            return;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ChangCeilingLightFineTuning start tuningType="+ tuningType);
        GameObject xnt = CHouse3D_Drag.getXNT(_3dGObj);
        if (xnt == null)
        {
            return;
        }
        FurnitureInfo3D _furInfo3D = xnt.GetComponent<FurnitureInfo3D>();
        if (_furInfo3D == null)
        {
            return;
        }
        RoomProductDto _roomPro = _furInfo3D.GetMyProductDto();
        if (_roomPro == null)
        {
            return;
        }

        float _moveDis = 0.05f;//位移距离    //上、下、左、右   前、后
        
        Vector3 localPosition = _3dGObj.transform.localPosition;
        if (tuningType == "up")//上
        {
            _3dGObj.transform.localPosition = new Vector3(localPosition.x , localPosition.y, localPosition.z + _moveDis);
        }
        else if (tuningType == "down")//下
        {
            _3dGObj.transform.localPosition = new Vector3(localPosition.x, localPosition.y, localPosition.z - _moveDis);
        }
        else if (tuningType == "left")//左
        {
            _3dGObj.transform.localPosition = new Vector3(localPosition.x - _moveDis, localPosition.y, localPosition.z);
        }
        else if (tuningType == "right")//右
        {
            _3dGObj.transform.localPosition = new Vector3(localPosition.x + _moveDis, localPosition.y, localPosition.z);
        }

        _roomPro.coordinate = _3dGObj.transform.localPosition.x * ShareMethods.exceptNum + "_" + _3dGObj.transform.localPosition.z * ShareMethods.exceptNum;
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ChangCeilingLightFineTuning end");
    }

    /// <summary>
    /// 改变明暗程度
    /// </summary>
    public void ChangeCeilingLightBright(float bright, GameObject currentChooseProduct)
    {
        // Intensity is ten times the UI value and the DTO keeps the UI value, e.g. 0.3 gives
        // intensity 3.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ChangeCeilingLightBright start bright=" + bright);
        GameObject xnt = CHouse3D_Drag.getXNT(currentChooseProduct);
        FurnitureInfo3D furinfo3DData = xnt.GetComponent<FurnitureInfo3D>();
        Light olight = xnt.GetComponent<Light>();
        if (olight != null)
        {
            olight.intensity = bright * 10;
        }
        RoomProductDto _roomPro = furinfo3DData.GetMyProductDto();
        _roomPro.lightness = bright;
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ChangeCeilingLightBright end");
    }

    /// <summary>
    /// 改变颜色，冷、暖、自然
    /// </summary>
    public void ChangeCeilingLightType(string changType, GameObject currentChooseProduct)
    {
        // Applies one of three presets to the XNT's Light, then stores range and intensity divided
        // by 10 to match the scale used by the range and brightness methods: LengLight_DJ gives
        // lightness 0.1 and range 1, NuanLight_DJ 0.5 and 1, ZiranLight_DJ 0.25 and 0.5. An
        // unknown type leaves the Light as it is but still refreshes the DTO and tint.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ChangeCeilingLightType start changType=" + changType);
        GameObject xnt = CHouse3D_Drag.getXNT(currentChooseProduct);
        FurnitureInfo3D furinfo3DData = xnt.GetComponent<FurnitureInfo3D>();
        Light olight = xnt.GetComponent<Light>();
        if (olight == null)
        {
            return;
        }

        if (changType == "LengLight_DJ")//冷 
        {
            olight.intensity = 1;
            olight.range = 10;
        }
        else if (changType == "NuanLight_DJ")//暖
        {
            olight.intensity = 5;
            olight.range = 10;
        }
        else if (changType == "ZiranLight_DJ")//自然 
        {
            olight.intensity = 2.5f;
            olight.range = 5;
        }

        RoomProductDto _roomPro = furinfo3DData.GetMyProductDto();
        _roomPro.lightRange = olight.range / 10;
        _roomPro.lightness = olight.intensity / 10;
        // Every child of the XNT's parent, the XNT included, is tinted the same grey from the
        // intensity and must have a Renderer.
        Transform _lightGroup = xnt.transform.parent;
        for (int ii = 0; ii < _lightGroup.childCount; ii++)
        {
            Transform _child = _lightGroup.GetChild(ii);
            _child.GetComponent<Renderer>().material.color = new Color(fMainColor + olight.intensity * fManColorXishu, fMainColor + olight.intensity * fManColorXishu, fMainColor + olight.intensity * fManColorXishu, 1);
        }
        CHouse3D.cHouse3D.TwoClickXiDingDeng(_roomPro);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ChangeCeilingLightType end");
    }

    /// <summary>
    /// 造型墙-修改宽度高度  3d
    /// </summary>
    public void ModificationSculptureWidthAndLength(Params paramsData, GameObject _3dObj)
    {
        // Scales a shaped wall product on x and y only, with z kept at 1, and realSize keeps its
        // original depth; e.g. originalSize "1200_20_2400" with width 2400 and height 2400 gives
        // scale (2, 1, 1) and realSize "2400_20_2400". Undo is recorded first.
        if (_3dObj == null || paramsData == null)
        {
            return;
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationSculptureWidthAndLength start");
        GameObject xnt = CHouse3D_Drag.getXNT(_3dObj);
        if (xnt != null)
        {
            FurnitureInfo3D cInfo3DCurrent = xnt.GetComponent<FurnitureInfo3D>();
            if (cInfo3DCurrent != null && cInfo3DCurrent.GetMyProductDto() != null)
            {
                RoomProductDto cProCurrent = cInfo3DCurrent.GetMyProductDto();
                CHous3D_UndoAndRedo.Instance.fnSertPosAndRotData(UndoOrRedoType.ChangeZaoXingQiang, null, null, cProCurrent, null, null, null, null, null);
                string[] originalSize = cProCurrent.originalSize.Split('_');
                _3dObj.transform.localScale = new Vector3((float)paramsData.width / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(originalSize[0]), (float)paramsData.height / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(originalSize[2]), 1);
                cProCurrent.realSize = paramsData.width + "_" + originalSize[1] + "_" + paramsData.height;
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationSculptureWidthAndLength end");
    }

    /// <summary>
    /// 修改尺寸
    /// </summary>
	public void ModificationSucaiScale(Params paramsAry, GameObject _3dObj, bool isClickToModifyTheProductSize= false)
	{
        // Applies a new length, width, height and margin to a 3D product, keeping any mirror sign,
        // then resizes the plan widget and refreshes UVs and attached objects. For ZhuZi products
        // the move data is captured before the scale changes and replayed after.
        // isClickToModifyTheProductSize leaves marginFloor and the 3D ruler alone.
        ShareMethods.shareMethods.AddLogStrMessage("ModificationSucaiScale begin");
        if (_3dObj == null)
		{
			return;
		}
        GameObject xnt = CHouse3D_Drag.getXNT(_3dObj);
        if (xnt == null)
        {
            return;
        }
        FurnitureInfo3D _3dFurInfo = xnt.GetComponent<FurnitureInfo3D>();

		if (_3dFurInfo == null)
		{
			return;
		}

		RoomProductDto _roomPro = _3dFurInfo.GetMyProductDto();
        if (_roomPro == null)
        {
            return;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationSucaiScale 1");
        // Capture step for ZhuZi: the scratch lists are emptied and refilled from the current
        // transform, before undo and scaling.
        if (_3dFurInfo.myProSort == ProduceSortList.defaultZhuZi && _3dObj != null)
        {
            if (proScaleVec != null)
            {
                proScaleVec.Clear();
            }
            if (proDtoPart != null)
            {
                proDtoPart.Clear();
            }
            if (proDtoOwn != null)
            {
                proDtoOwn.Clear();
            }

            DownloadAndCreateAssect.downloadAndCreateAssect.MoveProDtoObjWithScaleZhuZi(_roomPro, _3dObj, ref proScaleVec, ref proDtoPart, ref proDtoOwn);
        }
       
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationSucaiScale 2");
        CHous3D_UndoAndRedo.Instance.fnSertPosAndRotData(UndoOrRedoType.ChangeSuCai, null, null, _roomPro, null, null, null, null, null);

        // Category 3180 only reacts when margin is below 10, snapping height to 0.003; larger
        // margins leave its height unchanged. All other products get margin / furnitureScale /
        // exceptNum.
        if (_roomPro.categoryID == 3180)//地面8次线
        {
			ShareMethods.shareMethods.AddLogStrMessage("ModificationSucaiScale _roomPro.categoryID == 3180");
            if (paramsAry.margin < 10)//小于10 设置为0
            {
                _3dObj.transform.localPosition = new Vector3(_3dObj.transform.localPosition.x, 0.003f, _3dObj.transform.localPosition.z);
            }
        }
        else
        {
            _3dObj.transform.localPosition = new Vector3(_3dObj.transform.localPosition.x, (float)paramsAry.margin / ShareMethods.furnitureScale / ShareMethods.exceptNum, _3dObj.transform.localPosition.z);
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationSucaiScale 3");
        string[] _originalArr = _roomPro.originalSize.Split('_');
        
        float _lengthResult = (float)paramsAry.length / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(_originalArr[0]);
        float _widthResult = (float)paramsAry.width / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(_originalArr[1]);

        // A zero original height is replaced by 10 and a zero requested height by 1 before
        // dividing; the second changes the caller's paramsAry, so realSize below records height 1.
        float _heigthResult = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(_originalArr[2]);
        if (_heigthResult == 0)
        {
            _heigthResult =10;
        }
        if (paramsAry.height == 0)
        {
            paramsAry.height = 1;
        }
        
        // Wall-attached products (wallGUID set and not containing "_3DFloor") and category 7333
        // are scaled on the root, all others on the model child. A negative existing axis keeps
        // its sign, so a mirrored product stays mirrored: x at −1.5 with a new ratio of 1.5 stays
        // −1.5.
        if (_roomPro.wallGUID != null && _roomPro.wallGUID.Length > 0 && !_roomPro.wallGUID.Contains("_3DFloor"))
        {
            if(_3dObj.transform.localScale.x < 0)
            {
                _lengthResult = -_lengthResult;   
            }
            if(_3dObj.transform.localScale.z < 0)
            {
                _widthResult = -_widthResult;
            }
            _3dObj.transform.localScale = new Vector3(_lengthResult, (float)paramsAry.height / _heigthResult, _widthResult);
        }
        else if (_roomPro.categoryID == 7333)
        {
            if (_3dObj.transform.localScale.x < 0)
            {
                _lengthResult = -_lengthResult;
            }
            if (_3dObj.transform.localScale.z < 0)
            {
                _widthResult = -_widthResult;
            }
            _3dObj.transform.localScale = new Vector3(_lengthResult, (float)paramsAry.height / _heigthResult, _widthResult);

        }
        else
        {
            if (_3dObj.transform.GetChild(0).localScale.x < 0)
            {
                _lengthResult = -_lengthResult;
            }
            if (_3dObj.transform.GetChild(0).localScale.z < 0)
            {
                _widthResult = -_widthResult;
            }
            _3dObj.transform.GetChild(0).localScale = new Vector3(_lengthResult, (float)paramsAry.height / _heigthResult, _widthResult);
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationSucaiScale 4");
        // The plan widget and its collider follow realSize divided by furnitureScale, truncated to
        // whole units.
        GameObject _2dObj = ShareMethods.GetProductGObj(_roomPro.gUID);
        _roomPro.realSize = paramsAry.length + "_" + paramsAry.width + "_" + paramsAry.height;
        if (!isClickToModifyTheProductSize)
        {
            _roomPro.marginFloor = paramsAry.margin / ShareMethods.furnitureScale;
        }
        if (_2dObj != null)
        {
			ShareMethods.shareMethods.AddLogStrMessage("ModificationSucaiScale _2dObj != null");
			var _Widget = _roomPro.realSize.Split('_');
            int _W = (int)(float.Parse(_Widget[0]) / ShareMethods.furnitureScale);
            int _H = (int)(float.Parse(_Widget[1]) / ShareMethods.furnitureScale);
            if (_2dObj.GetComponent<UITexture>() != null && _2dObj.GetComponent<UITexture>().GetComponent<UIWidget>() != null)
            {
                _2dObj.GetComponent<UITexture>().GetComponent<UIWidget>().width = _W;
                _2dObj.GetComponent<UITexture>().GetComponent<UIWidget>().height = _H;
            }
            if (_2dObj.GetComponent<BoxCollider>() != null)
            {
                _2dObj.GetComponent<BoxCollider>().size = new Vector3(_W, _H, 1);
            }
        }

        // defaultShiGaoXian refreshes the floor UVs from ProductFloor.TexSize; defaultLiang and
        // defaultZhuZi refresh UVs on each direct child of the model whose lower-cased name
        // contains "furniture" but not "_xnt".
        if (_3dFurInfo.myProSort == ProduceSortList.defaultShiGaoXian && _3dObj != null)
        {
			ShareMethods.shareMethods.AddLogStrMessage("ModificationSucaiScale furData.myProSort == ProduceSortList.defaultShiGaoXian");
            //拼花图修改uv
            GameObject floor = CHouse3D_Drag.getFloor(_3dObj);
            if (floor != null)
            {
                if ( _roomPro.ProductFloor.TexSize != null && _roomPro.ProductFloor.TexSize.Length > 0)
                {
                    ShareMethods.SetYaoxianUVMeshChange(floor, "1_" + _roomPro.ProductFloor.TexSize + "_0");
                }
            }
        }
        else if (_3dFurInfo.myProSort == ProduceSortList.defaultLiang || _3dFurInfo.myProSort == ProduceSortList.defaultZhuZi)
        {
            if (_3dObj != null)
            {
                GameObject _3dchildren = _3dObj.transform.GetChild(0).gameObject;
                for (var jj = 0; jj < _3dchildren.transform.childCount; jj++)
                {
                    GameObject _Children = _3dchildren.transform.GetChild(jj).gameObject;
                    if (!_Children.name.ToLower().Contains("_xnt") && _Children.name.ToLower().Contains("furniture"))//不包含 XNT的节点
                    {
                        DownloadAndCreateAssect.downloadAndCreateAssect.setLiangOrZhuZiTexUV(_roomPro, _Children);
                    }
                }
            }
        }
        //对应要线也要修改
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationSucaiScale 5");
        // Replay step: lines and YaoXian are rebuilt, then the captured lists are applied with the
        // new size.
        if (_3dFurInfo.myProSort == ProduceSortList.defaultZhuZi && _3dObj != null)
        {
            GameObject _3dchildren = _3dObj.transform.GetChild(0).gameObject;
            DownloadAndCreateAssect.downloadAndCreateAssect.CreateTiJiaoXianAndDingXianByRoomProDto(_roomPro, _3dchildren);
            DownloadAndCreateAssect.downloadAndCreateAssect.CreateYaoXianGObjToZhuZi(_roomPro);

            //要线相关   
            DownloadAndCreateAssect.downloadAndCreateAssect.MoveProDtoObjWithScaleZhuZi(proScaleVec, proDtoPart, proDtoOwn);
        }
       
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationSucaiScale 6");
        //刷新3d标尺
        if (!isClickToModifyTheProductSize&&DrawWallSizeInfo.current.currentXNT != null && DrawWallSizeInfo.current.currentXNT.GetComponent<BoxCollider>() != null && DrawWallSizeInfo.current.currentXNT.tag.Equals("Furniture"))
        {
            //设置collider disable，再enable 设置位置会有问题
            DrawWallSizeInfo.current.currentXNT.GetComponent<BoxCollider>().enabled = false;
            // Only for normal edits on a Furniture-tagged XNT with a collider: the collider is
            // disabled and the WeldeFen choice ended so the 3D ruler is redrawn.
            DrawWallSizeInfo.current.WeldeFenChooseEnd();
        }

        ShareMethods.shareMethods.AddLogStrMessage("ModificationSucaiScale end");
    }

    /// <summary>
    /// 修改2D尺寸
    /// </summary>
	public void Modification2DProductScale(Params paramsAry, GameObject _2dObj, bool isInsertUndoAndRedo, bool isClickToModifyTheProductSize = false)
	{       
        // Plan-side resize: the plan object named by its GUID gets widget and collider size from
        // realSize / furnitureScale, and the 3D counterpart, if any, is scaled and lifted with the
        // same rules as ModificationSucaiScale. Undo is optional; the click flag leaves
        // marginFloor unchanged.
        ShareMethods.shareMethods.AddLogStrMessage("Modification2DProductScale start");
        if (_2dObj == null)
		{
			return;
		}
        RoomProductDto _proDto = ShareMethods.GetProductDataByGUID(_2dObj.name);
        if (_proDto == null)    //为null表示，获取的2D对象不是产品2D对象，做异常处理
        {
            return;
        }
        if (isInsertUndoAndRedo)
        {
            CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.ChangeSuCai, null, null, null, _proDto, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null);
        }
        ShareMethods.shareMethods.AddLogStrMessage("Modification2DProductScale 1");
        _proDto.realSize = paramsAry.length + "_" + paramsAry.width + "_" + paramsAry.height;
        if (!isClickToModifyTheProductSize)
        {
            _proDto.marginFloor = paramsAry.margin / ShareMethods.furnitureScale;
        }
        var _Widget = _proDto.realSize.Split('_');
        int _W = (int)(float.Parse(_Widget[0]) / ShareMethods.furnitureScale);
        int _H = (int)(float.Parse(_Widget[1]) / ShareMethods.furnitureScale);
        _2dObj.GetComponent<UITexture>().GetComponent<UIWidget>().width = _W;
        _2dObj.GetComponent<UITexture>().GetComponent<UIWidget>().height = _H;
        _2dObj.GetComponent<BoxCollider>().size = new Vector3(_W, _H, 1);
        ShareMethods.shareMethods.AddLogStrMessage("Modification2DProductScale 2");
        GameObject _3dObj = ShareMethods.GetProduct3DGObj(_2dObj.name);

        if (_3dObj != null)
        {
            ShareMethods.shareMethods.AddLogStrMessage("Modification2DProductScale 3");
            // Here the 3180 test reads the stored marginFloor rather than the incoming margin.
            if (_proDto.categoryID == 3180)//地面8次线
            {
                if (_proDto.marginFloor < 10)//1mm以内，其他地方是0.003
                {
                    _3dObj.transform.localPosition = new Vector3(_3dObj.transform.localPosition.x, 0.003f, _3dObj.transform.localPosition.z);
                }
            }
            else
            {
                _3dObj.transform.localPosition = new Vector3(_3dObj.transform.localPosition.x, (float)paramsAry.margin / ShareMethods.furnitureScale / ShareMethods.exceptNum, _3dObj.transform.localPosition.z);
            }
            string[] _originalArr = _proDto.originalSize.Split( '_');
           
            // Ratios come from the realSize just written, which equals the incoming length and
            // width.
            float _lengthResult = float.Parse(_Widget[0]) / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(_originalArr[0]);
            float _widthResult = float.Parse(_Widget[1]) / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(_originalArr[1]);

            float _heigthResult = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(_originalArr[2]);
            if (_heigthResult == 0)
            {
                _heigthResult = 10;
            }
            
            if (paramsAry.height == 0)
            {
                paramsAry.height = 1;
            }
            ShareMethods.shareMethods.AddLogStrMessage("Modification2DProductScale 4");
            if (_proDto.wallGUID != null && _proDto.wallGUID.Length > 0 && !_proDto.wallGUID.Contains("_3DFloor"))
            {
                if (_3dObj.transform.localScale.x < 0)
                {
                    _lengthResult = -_lengthResult;   
                }
                if (_3dObj.transform.localScale.z < 0)
                {
                    _widthResult = -_widthResult;
                }
                _3dObj.transform.localScale = new Vector3(_lengthResult, (float)paramsAry.height / _heigthResult, _widthResult);
            }
            else if (_proDto.categoryID == 7333)
            {
                if (_3dObj.transform.localScale.x < 0)
                {
                    _lengthResult = -_lengthResult;
                }
                if (_3dObj.transform.localScale.z < 0)
                {
                    _widthResult = -_widthResult;
                }
                _3dObj.transform.localScale = new Vector3(_lengthResult, (float)paramsAry.height / _heigthResult, _widthResult);

            }
            else
            {
                if (_3dObj.transform.GetChild(0).localScale.x < 0)
                {
                    _lengthResult = -_lengthResult;
                }
                if (_3dObj.transform.GetChild(0).localScale.z < 0)
                {
                    _widthResult = -_widthResult;
                }
                _3dObj.transform.GetChild(0).localScale = new Vector3(_lengthResult, (float)paramsAry.height / _heigthResult, _widthResult);
            }
           
        }

        // Wall sizes are redrawn whether or not a 3D counterpart exists.
        DrawLineTo2D.current.refreshWallSize(Vector2.zero);

        ShareMethods.shareMethods.AddLogStrMessage("Modification2DProductScale end");
    }

    /// <summary>
    /// 修改腰线属性
    /// </summary>
    public void ModifyYaoXian(Params paramsAry, GameObject _3dObj)//OK
    {
        // Updates a YaoXian's width and margin and redraws it. On a ZhuZi (parent tagged
        // Furniture) the product's YaoXian objects are recreated. On a wall, isUseAllRoom 1
        // spreads the change across every live wall of the room the face belongs to; otherwise
        // only this YaoXian and its wall are refreshed.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModifyYaoXian start");
        if (_3dObj == null || _3dObj.GetComponent<FurnitureInfo3D>() == null || _3dObj.GetComponent<FurnitureInfo3D>().yaoXianDto == null)
        {
            return;
        }
        // The record is looked up by the GUID held on the component; without it nothing changes.
        YaoXianDto _tmpYaoxian = ShareMethods.shareMethods.getYaoXianDtoByGUID(_3dObj.GetComponent<FurnitureInfo3D>().yaoXianDto.GUID);
        if (_tmpYaoxian == null)
        {
            return;
        }
        _tmpYaoxian.Width = paramsAry.width;
        _tmpYaoxian.MarginFloor = paramsAry.margin;

        if (_3dObj.GetComponent<FurnitureInfo3D>().parentWall != null && _3dObj.GetComponent<FurnitureInfo3D>().parentWall.CompareTag( "Furniture"))
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModifyYaoXian 1");
            //柱子             
            RoomProductDto _productDto = ShareMethods.GetProductDataByGUID(_3dObj.GetComponent<FurnitureInfo3D>().parentWall.name);
            DownloadAndCreateAssect.downloadAndCreateAssect.CreateYaoXianGObjToZhuZi(_productDto);
        }
        else
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModifyYaoXian 2");
            bool _isIncludeRoom = true;
            if (paramsAry.isUseAllRoom == 1)
            {
                _isIncludeRoom = true;
            }
            else
            {
                _isIncludeRoom = false;
            }

            RoomWallDto _currentWall = ShareMethods.GetWallDataByGUID(_tmpYaoxian.WallGUID);
            if (_currentWall == null)
            {
                return;
            }
            if (_isIncludeRoom)//相连
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModifyYaoXian 3");
                //先找到房间，找到房间中重合的墙，去匹配腰线
                GameObject _3dObjWall = ShareMethods.GetWall3DGObj(_currentWall);
                GameObject _AorBChildObj = null;
                if (_3dObjWall != null)
                {
                    // Any WallMeshName containing a lower-case "a" selects face A, otherwise face
                    // B.
                    if (_tmpYaoxian.WallMeshName.Contains("a"))
                    {
                        _AorBChildObj = ShareMethods.GetSubGameObjectBySubName(_3dObjWall, "WallMesh_A");
                    }
                    else
                    {
                        _AorBChildObj = ShareMethods.GetSubGameObjectBySubName(_3dObjWall, "WallMesh_B");
                    }
                }

                RoomDto currentRoom = ShareMethods.GetWallMeshInRoom(_currentWall, _AorBChildObj);

                if (currentRoom != null)
                {
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModifyYaoXian 4");
                    for (int kk = 0; kk < currentRoom.WallGUIDList.Count; kk++)
                    {
						RoomWallDto _tmpWalldto = ShareMethods.GetWallDataByGUID(currentRoom.WallGUIDList[kk]);

						if (_tmpWalldto.DeleteStatus == 1)
						{
							continue;
						}
						// A wall with no YaoXian gets a new one from the same product, group GUID
						// and margin, with the new width.
						if (_tmpWalldto.YaoXianList.Count == 0)
						{
							_tmpWalldto.YaoXianList = new List<YaoXianDto>();
							Products retPro = CSencesController.Instance.fnGetProducts(_tmpYaoxian.YaoXianTex.ProductID);

							YaoXianDto tmpYaoxian = DownloadAndCreateAssect.downloadAndCreateAssect.NewYaoXianDto(currentRoom, _tmpWalldto, retPro, _tmpYaoxian.MyGroupGUID, (float)_tmpYaoxian.MarginFloor);
							tmpYaoxian.Width = paramsAry.width;
							_tmpWalldto.YaoXianList.Add(tmpYaoxian);

						}
						else if (_tmpWalldto.YaoXianList.Count > 0)
						{
							//如果有相同GUID的 为修改          
							//如果有不相同的腰线2、3 则添加到集合。
							List<string> KeyGUID = new List<string>();
							YaoXianDto findYaoxianDto = null;
							// Looks for a live YaoXian of the same group to update; other live
							// ones are counted by distinct GUID. A new one is added only when
							// fewer than two others exist, so a wall already carrying two other
							// YaoXian gets nothing.
							for (int ii = 0; ii < _tmpWalldto.YaoXianList.Count; ii++)
							{
								if (_tmpWalldto.YaoXianList[ii].DeleteStatus == 1)
								{
									continue;
								}
								if (_tmpWalldto.YaoXianList[ii].MyGroupGUID == _tmpYaoxian.MyGroupGUID)
								{
									findYaoxianDto = _tmpWalldto.YaoXianList[ii];
									break;
								}
								else
								{
									if (!KeyGUID.Contains(_tmpWalldto.YaoXianList[ii].GUID))
									{
										KeyGUID.Add(_tmpWalldto.YaoXianList[ii].GUID);
									}
								}
							}

							if (findYaoxianDto != null)
							{
								findYaoxianDto.Width = paramsAry.width;
								findYaoxianDto.MarginFloor = paramsAry.margin;
							}
							else if (KeyGUID != null && KeyGUID.Count < 2)
							{
								Products retPro = CSencesController.Instance.fnGetProducts(_tmpYaoxian.YaoXianTex.ProductID);
								YaoXianDto tmpYaoxian = DownloadAndCreateAssect.downloadAndCreateAssect.NewYaoXianDto(currentRoom, _tmpWalldto, retPro, _tmpYaoxian.MyGroupGUID, (float)_tmpYaoxian.MarginFloor);
								tmpYaoxian.Width = paramsAry.width;
								_tmpWalldto.YaoXianList.Add(tmpYaoxian);
							}
						}
						//刷新腰线             
						DownloadAndCreateAssect.downloadAndCreateAssect.RefulshYaoXian(_tmpWalldto, true);
						// Every wall in the room is redrawn with its YaoXian and its mesh with
						// openings, even when nothing on it changed.
						CHouse3D.cHouse3D.CreateWinAndDoorWallMesh(_tmpWalldto);
                    }
                }

            }
            else
            {
                //找到本身的腰线，判断腰线是否是1、组合腰线 2、单个腰线
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModifyYaoXian 5");
                DownloadAndCreateAssect.downloadAndCreateAssect.RefulshYaoXian(_tmpYaoxian, true);
                CHouse3D.cHouse3D.CreateWinAndDoorWallMesh(_currentWall);
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModifyYaoXian end");
    }

    /// <summary>
    /// 获取墙上mesh的名字
    /// </summary>
    public string getWallMeshName(string cRoomGUID, string wallGUID)
    {
        // Returns "a" or "b" for the wall face that GetWallMeshInRoom places in the given room.
        // "a" is also the result when neither face matches or the wall object is missing; "b"
        // comes back only when B matches and A does not.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("getWallMeshName start");
        string result = "a";
        GameObject tmpWallObj = ShareMethods.getWallObjectByGUID(wallGUID);
          
        RoomWallDto _wallData = ShareMethods.GetWallDataByGUID(wallGUID);
        RoomDto roomA = null;
        RoomDto roomB = null;
        GameObject meshA = null;
        GameObject meshB = null;
        if (tmpWallObj != null)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("getWallMeshName 1");
            meshA = ShareMethods.GetSubGameObjectBySubName(tmpWallObj, "WallMesh_A");
            meshB = ShareMethods.GetSubGameObjectBySubName(tmpWallObj, "WallMesh_B");

            // An exact child-name match replaces the result of the substring lookup above.
            for (int jj = 0; jj < tmpWallObj.transform.childCount; jj++)
            {
                if (tmpWallObj.transform.GetChild(jj).name == "WallMesh_A")
                {
                    meshA = tmpWallObj.transform.GetChild(jj).gameObject;
                    break;
                }
            }
            for (int jj = 0; jj < tmpWallObj.transform.childCount; jj++)
            {
                if (tmpWallObj.transform.GetChild(jj).name == "WallMesh_B")
                {
                    meshB = tmpWallObj.transform.GetChild(jj).gameObject;
                    break;
                }
            }

            roomA = ShareMethods.GetWallMeshInRoom(_wallData, meshA);
            roomB = ShareMethods.GetWallMeshInRoom(_wallData, meshB);
        }
        if (roomA != null && roomA.gUID == cRoomGUID)
        {
            result = "a";
        }
        else if (roomB != null && roomB.gUID == cRoomGUID)
        {
            result = "b";
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("getWallMeshName end");
        return result;
    }

    /// <summary>
    /// 删除相关属性贴图
    /// </summary>
    public void ModifyDeleteYaoXian(Params paramsAry, GameObject _3dObj) //OK
    {
        // The object name is both the YaoXian lookup key and the test of what to delete: a name
        // containing the YaoXian GUID removes the YaoXian, one containing its WallTex GUID clears
        // only that wall texture.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModifyDeleteYaoXian start");
        if (_3dObj == null)
        {
            return;
        }
        YaoXianDto tmpYaoxian = ShareMethods.shareMethods.getYaoXianDtoByGUID(_3dObj.name);
        if (tmpYaoxian == null)
        {
            return;
        }
        if (_3dObj.name.Contains(tmpYaoxian.GUID))
        {
            if (_3dObj.GetComponent<FurnitureInfo3D>() != null && _3dObj.GetComponent<FurnitureInfo3D>().parentWall != null && _3dObj.GetComponent<FurnitureInfo3D>().parentWall.CompareTag("Furniture"))
            {
                // On a ZhuZi the YaoXian's WallGUID holds the product GUID, which selects the
                // product whose YaoXian is deleted.
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModifyDeleteYaoXian 1");
                //柱子
                RoomProductDto _productDto = ShareMethods.GetProductDataByGUID(tmpYaoxian.WallGUID);
                DownloadAndCreateAssect.downloadAndCreateAssect.DeleteYaoxianByRoomProDto(_productDto, true, tmpYaoxian);
            }
            else
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModifyDeleteYaoXian 2");
                bool _isIncludeRoom = false;
                if (paramsAry != null && paramsAry.isUseAllRoom == 1)
                {
                    _isIncludeRoom = true;
                }
                else
                {
                    _isIncludeRoom = false;
                }

                if (_isIncludeRoom)     //删除重合腰线
                {
                    // With isUseAllRoom 1 every YaoXian sharing the group GUID is deleted, or just
                    // this one when the group lookup returns none; a null paramsAry counts as 0.
                    List<YaoXianDto> _groupList = ShareMethods.getGroupYaoXianDto(tmpYaoxian.MyGroupGUID);
                    if (_groupList != null && _groupList.Count > 0)
                    {
                        for (var ii = 0; ii < _groupList.Count; ii++)
                        {
                            DownloadAndCreateAssect.downloadAndCreateAssect.deleteYaoXian(_groupList[ii]);
                        }
                    }
                    else
                    {
                        DownloadAndCreateAssect.downloadAndCreateAssect.deleteYaoXian(tmpYaoxian);
                    }
                }
                else    //删除当条腰线
                {
                    DownloadAndCreateAssect.downloadAndCreateAssect.deleteYaoXian(tmpYaoxian);
                }
               
            }
        }
        else if (tmpYaoxian.WallTex != null && !String.IsNullOrEmpty(tmpYaoxian.WallTex.GUID) && _3dObj.name.Contains(tmpYaoxian.WallTex.GUID))
        {
            //删除墙贴图
            tmpYaoxian.WallTex.ProductID = string.Empty;
            tmpYaoxian.WallTex.ProductTexURL = string.Empty;
            tmpYaoxian.WallTex.TexColor = string.Empty;
            // The texture fields are emptied and the face falls back to the default wall colour
            // material in white.
            _3dObj.GetComponent<Renderer>().material = GlobalObject.defWallColorMat;
            _3dObj.GetComponent<Renderer>().material.color = Color.white;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModifyDeleteYaoXian end");
    }

    /// <summary>
    /// 删除波打线
    /// </summary>
	public void modifyDeleteBoDaXian(Params paramsAry, GameObject _3dObj)
	{
		// Flags a BoDaXian as deleted and destroys its objects. With a 3D object both its 3D and
		// plan objects go; otherwise the current plan selection is used and only plan objects are
		// destroyed. Drag and line-drawing state is reset in every case.
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("modifyDeleteBoDaXian start");

		if (_3dObj != null)
		{
			ShareMethods.shareMethods.AddDiagnosisLogStrMessage("modifyDeleteBoDaXian 1");
			FurnitureInfo3D _3dFurInfo = _3dObj.GetComponent<FurnitureInfo3D>();
			if (_3dFurInfo != null && _3dFurInfo.boDaXianDto != null)
			{
                _3dFurInfo.boDaXianDto.DeleteStatus = 1;
                List<GameObject> _bdxGroupsObjs = DownloadAndCreateAssect.downloadAndCreateAssect.getBoDaXianGroupObjs(_3dFurInfo.boDaXianDto, false);
                for (int ii = 0; ii < _bdxGroupsObjs.Count; ii++)
				{
					if (_bdxGroupsObjs[ii] == null)
					{
						continue;
					}
					Destroy(_bdxGroupsObjs[ii]);//删除3d关联
					
				}

                List<GameObject> _bdxGroups2DObjs = DownloadAndCreateAssect.downloadAndCreateAssect.getBoDaXianGroupObjs2D(_3dFurInfo.boDaXianDto, false);
                for (int ii = 0; ii < _bdxGroups2DObjs.Count; ii++)
                {
                    if (_bdxGroups2DObjs[ii] == null)
                    {
                        continue;
                    }
                    Destroy(_bdxGroups2DObjs[ii]);//删除2d关联
                }
            }
		}
		else if (DrawRoomScript.drawRoomScript.currentChooseProduct != null)
		{
			ShareMethods.shareMethods.AddDiagnosisLogStrMessage("modifyDeleteBoDaXian 2");
			FurnitureInfo3D _3dFurInfo = DrawRoomScript.drawRoomScript.currentChooseProduct.GetComponent<FurnitureInfo3D>();
			if (_3dFurInfo != null && _3dFurInfo.boDaXianDto != null)
			{
                _3dFurInfo.boDaXianDto.DeleteStatus = 1;
                List<GameObject> _bdxGroupsObjs = DownloadAndCreateAssect.downloadAndCreateAssect.getBoDaXianGroupObjs2D(_3dFurInfo.boDaXianDto, false);
				for (int ii = 0; ii < _bdxGroupsObjs.Count; ii++)
				{
					if (_bdxGroupsObjs[ii] == null)
					{
						continue;
					}
					Destroy(_bdxGroupsObjs[ii]);
				}
			}
		}

		CHouse3D_Drag.current.isDrag = false;
		DrawWallSizeInfo.current.isBoDaXianDrawLine = false;
		DrawWallSizeInfo.current.currentXNT = null;
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("modifyDeleteBoDaXian end");
	}

    /// <summary>
    /// 修改环绕桌椅的相对角度
    /// </summary>
	public void ChangeSurroundDeskChairRadian (string mainProGUID, float angle)
	{
		//环绕组合角度改变
		GameObject mainProObj = ShareMethods.GetProductGObj(mainProGUID);
        // Re-angles a surround arrangement. The HouseProAround whose SubProGUIDs contains the main
        // GUID and the group whose Products contains it are found by substring match; CHouse2D
        // recomputes the layout, and the group's coordinate and size are rebuilt from the new
        // member bounds. A product in an arrangement must also belong to a live group.
        ShareMethods.shareMethods.AddLogStrMessage("ChangeSurroundDeskChairRadian");
        if (mainProObj != null)
		{
			RoomProductDto mainProDto = ShareMethods.GetProductDataByGUID(mainProGUID);
			//环绕桌椅组合
			HouseProAround HouseAround = null;
			//产品所在的组合
			HouseGroupProduct proBelongGroup = null;
			if (ShareMethods.currentProgramData.proAroundList != null && ShareMethods.currentProgramData.proAroundList.Count > 0)
			{
				foreach (HouseProAround tmpProAround in ShareMethods.currentProgramData.proAroundList)
				{
					if (tmpProAround.DeleteStatus == 1)
					{
						continue;
					}
					// Substring matching means a GUID appearing inside another entry also matches;
					// the first live set found wins.
					if (tmpProAround.SubProGUIDs.Contains(mainProDto.gUID))
					{
						HouseAround = tmpProAround;
						break;
					}
				}
			}
			if (ShareMethods.currentProgramData.groupProductList != null && ShareMethods.currentProgramData.groupProductList.Count > 0)
			{
				foreach (HouseGroupProduct _tmpGroup in ShareMethods.currentProgramData.groupProductList)
				{
					if (_tmpGroup.DeleteStatus == 1)
					{
						continue;
					}
					if (_tmpGroup.Products != null && _tmpGroup.Products.Length > 0 && _tmpGroup.Products.Contains(mainProDto.gUID))
					{
						proBelongGroup = _tmpGroup;
						break;
					}
				}
			}

			//如果属于环绕桌椅组合
			if (HouseAround != null)
			{
                ShareMethods.shareMethods.AddLogStrMessage("ChangeSurroundDeskChairRadian 围绕角度");
                CHouse2D cHouse2DManager = CHouse2D.cHouse2D;
				List<RoomProductDto> surroundProList = new List<RoomProductDto>();
				List<string> GUIDList = new List<string>();
				string[] GUIDS = HouseAround.SubProGUIDs.Split(',');
				foreach (string pId in GUIDS)
				{
					//浅拷贝，不是深拷贝。直接修改就好
 
					RoomProductDto _proDto =ShareMethods.GetProductDataByGUID(pId);
					surroundProList.Add(_proDto);
					GUIDList.Add(pId);
				}
				// The first member serves as the template; spacing is divided by furnitureScale
				// and the angle truncated, e.g. 45.7 is passed as 45 while AroundRadian keeps
				// 45.7.
				cHouse2DManager.changeAroundyiziRotationwith(HouseAround.MainProX, HouseAround.MainProY, 
                    HouseAround.MainProLength, HouseAround.MainProWidth, (int)angle, surroundProList[0], (float)HouseAround.AroundProSpace / ShareMethods.furnitureScale, 
                    (float)HouseAround.MainProSpace / ShareMethods.furnitureScale, Convert.ToInt32(HouseAround.AroundType), surroundProList);

				HouseAround.AroundRadian = angle;

				//环绕组合开关修改后            
				Vector2 currentMinPoint = new Vector2();
				Vector2 currentMaxPoint = new Vector2();
				Vector2 endPoint = new Vector2();
				// Bounds of all members give the new size and end point, converted into
				// houseAnchor's local space.
				ShareMethods.shareMethods.getMinAndMaxPointInGroup(null, GUIDList, out currentMinPoint, out currentMaxPoint, out endPoint);
				Vector3 endV3 = GlobalObject.houseAnchor.transform.InverseTransformPoint(new Vector3(endPoint.x, endPoint.y, 0));
				proBelongGroup.coordinate = endV3.x + "_" + endV3.y + "_" + 0;
				Vector3 minV3 = GlobalObject.houseAnchor.transform.InverseTransformPoint(currentMinPoint);
				Vector3 maxV3 = GlobalObject.houseAnchor.transform.InverseTransformPoint(currentMaxPoint);
				float _width = Mathf.Abs(minV3.x - maxV3.x);
				float _height = Mathf.Abs(minV3.y - maxV3.y);
				proBelongGroup.realSize = _width + "_" + _height + "_" + 0;

				//新的方法
				GameObject _groupObj = ShareMethods.shareMethods.getGroupNodeObjIn2D(proBelongGroup.GUID);
				// Members and the centre mark are moved under houseAnchor before the group node
				// moves; setting transform.parent keeps world positions, so moving the node does
				// not drag them. They are then re-attached, again keeping world positions, and
				// member scale is reset to 1.
				List<GameObject> groupGObjList = new List<GameObject>();
				foreach (RoomProductDto _tmpProduct in surroundProList)
				{
					GameObject _proGObj = ShareMethods.GetProductGObj(_tmpProduct.gUID);
					//父对象修改下、  mark
					_proGObj.transform.parent = GlobalObject.houseAnchor.transform;
					groupGObjList.Add(_proGObj);
				}

				//中心点的马克点跟父节点都为GlobalObject.houseAnchor.transform
				GameObject markObj = _groupObj.transform.Find("MainProCenterPoint").gameObject;
				markObj.transform.parent = GlobalObject.houseAnchor.transform;

				_groupObj.transform.localPosition = new Vector3(endV3.x, endV3.y, _groupObj.transform.localPosition.z);
				markObj.transform.parent = _groupObj.transform;
				foreach (GameObject _proGObj in groupGObjList)
				{
					_proGObj.transform.parent = _groupObj.transform;
					_proGObj.transform.localScale = new Vector3(1, 1, 1);
				}
                ShareMethods.shareMethods.AddLogStrMessage("ChangeSurroundDeskChairRadian 围绕组合设置角度");
            }
		}
	}

    /// <summary>
    /// 设置太阳
    /// </summary>
    public void saveChangeSun(SunDto changeSunDto)
    {
        // Copies four sun settings into the clicked room, lifts the clicked light to marginFloor /
        // exceptNum / furnitureScale, and swaps the sun icon's texture and colour for on or off.
        // The clicked room and light must exist.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("saveChangeSun start");
        RoomDto _room = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
        _room.sunDto.isOpen = changeSunDto.isOpen;
        _room.sunDto.status = changeSunDto.status;
        _room.sunDto.waiJing = changeSunDto.waiJing;
        _room.sunDto.marginFloor = changeSunDto.marginFloor;
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("saveChangeSun 1");
        ShareMethods.curClickLight.transform.localPosition = new Vector3(ShareMethods.curClickLight.transform.localPosition.x, (float)_room.sunDto.marginFloor / ShareMethods.exceptNum / ShareMethods.furnitureScale, ShareMethods.curClickLight.transform.localPosition.z);

        if (_room.sunDto.isOpen)
        {
            GlobalObject.taiYang.transform.GetChild(0).GetComponent<Renderer>().material.mainTexture = ShareMethods.shareMethods.sunOpenImage;
            GlobalObject.taiYang.transform.GetChild(0).GetComponent<Renderer>().material.color = ShareMethods.sunOpenColor;
        }
        else
        {
            GlobalObject.taiYang.transform.GetChild(0).GetComponent<Renderer>().material.mainTexture = ShareMethods.shareMethods.sunCloseImage;
            GlobalObject.taiYang.transform.GetChild(0).GetComponent<Renderer>().material.color = ShareMethods.sunCloseColor;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("saveChangeSun end");
    }

    /// <summary>
    /// 设置灯光
    /// </summary>
	public void saveChangeLight(ChangeLightDto changeLightDto)
	{
        // Copies brightness, size, margin and colour into the clicked light's record and moves its
        // object to the new height, with the 3D arrow following.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("saveChangeLight start");
        RoomDto _room = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
		if (_room != null && ShareMethods.curClickLight != null)
		{
			LightDto LiDto = ShareMethods.getLightByName(_room, ShareMethods.curClickLight.name);
			if (LiDto != null)
			{
				bool IsClearTap = false;
				//值不等于,而且不是iPad，PC
                if (ShareMethods.curDeviceType != MyDeviceType.iPad && ShareMethods.curDeviceType != MyDeviceType.Windows 
                    && ShareMethods.curDeviceType != MyDeviceType.MacOS)
                {
					// On devices other than iPad, Windows and macOS a change of size or margin
					// also clears the tap selection at the end.
					if (LiDto.size != changeLightDto.size || LiDto.marginFloor != changeLightDto.marginFloor)
					{
						IsClearTap = true;
					}
				}
				LiDto.brightness = changeLightDto.brightness;
				LiDto.size = changeLightDto.size;
				LiDto.marginFloor = changeLightDto.marginFloor;
				LiDto.color = changeLightDto.color;
				ShareMethods.curClickLight.transform.localPosition = new Vector3(ShareMethods.curClickLight.transform.localPosition.x, (float)LiDto.marginFloor / ShareMethods.exceptNum / ShareMethods.furnitureScale, ShareMethods.curClickLight.transform.localPosition.z);
				GlobalObject.threeDJianTou.transform.localPosition = ShareMethods.curClickLight.transform.localPosition;
				
				//判断_lightDto是否是区域光 LIGHT-201主灯 202吊灯 203壁灯 204射灯
				if (LiDto.lightType == "201" || LiDto.lightType == "202" || LiDto.lightType == "203" || LiDto.lightType == "204")
				{
					GameObject _lightGObj = ShareMethods.curClickLight.transform.GetChild(0).gameObject;

					// Size "x_z" is divided by 1000 for the child's scale, e.g. "600_400" gives
					// (0.6, 1, 0.4).
					string[] curLightSize = LiDto.size.Split('_');
					float _lightSizeX = float.Parse(curLightSize[0]) / 1000;
					float _lightSizeZ = float.Parse(curLightSize[1]) / 1000;
					if (_lightGObj != null)
					{
						_lightGObj.transform.localScale = new Vector3(_lightSizeX, 1, _lightSizeZ);
					}
				}
				if (IsClearTap)
				{
					CHouse3D.cHouse3D.clearTapOneSelectLight();
				}
			}
			ShareMethods.shareMethods.AddDiagnosisLogStrMessage("saveChangeLight end");
		}
    }

    /// <summary>
    /// 2D标尺 暂时没用
    /// </summary>
    public void DisplayCur2DObjectMarginLine(int type)
    {
    }

    /// <summary>
    /// 3D标尺
    /// </summary>
	public void DisplayCur3DObjectMarginLine(int type)
	{
		// Shows a 3D distance line for the clicked light or, if none, the selected product. type 1
		// and 3 set the orbit camera's yaw to 50 and type 2 to 135, choosing direction left, ding
		// or up; any other type draws left without touching the camera. Products with the listed
		// sorts get no line, and the XNT must carry dtoParms.
		if (ShareMethods.curClickLight == null && CHouse3D.cHouse3D.currentChooseProduct == null)
		{
			return;
		}
		if (ShareMethods.curClickLight != null)
		{
			string direction = "left";
			switch (type)
			{
				case 1:// DisplayingDirectionLeft;
					direction = "left";
                    GlobalObject.camera3D.GetComponent<TBOrbit>().IdealYaw = 50f;
					break;
				case 2://DisplayingDirectionTop
					direction = "up";
                    GlobalObject.camera3D.GetComponent<TBOrbit>().IdealYaw = 135f;
					break;
				case 3://DisplayingDirectionBottom
					direction = "ding";
                    GlobalObject.camera3D.GetComponent<TBOrbit>().IdealYaw = 50f;
					break;
			}
            refreshCur3DObjectMarginLine(ShareMethods.curClickLight.transform.GetChild(0).gameObject, direction, true);
		}
		else if (CHouse3D.cHouse3D.currentChooseProduct != null)
		{
			// The line is measured from the Furniture_XNT node under the model child.
			GameObject tmpChild = ShareMethods.GetSubGameObjectBySubName(CHouse3D.cHouse3D.currentChooseProduct.transform.GetChild(0).gameObject, "Furniture_XNT");

			if (tmpChild != null)
			{
                if (tmpChild != null && tmpChild.GetComponent<FurnitureInfo3D>() != null)
                {
                    FurnitureInfo3D _tmpFur3DInfo = tmpChild.GetComponent<FurnitureInfo3D>();
                    if (_tmpFur3DInfo.dtoParms.proSort != ProduceSortList.default3DWallParentID && _tmpFur3DInfo.dtoParms.proSort != ProduceSortList.defaultGuaHuaID
                       && _tmpFur3DInfo.dtoParms.proSort != ProduceSortList.defaultChuangLianID && _tmpFur3DInfo.dtoParms.proSort != ProduceSortList.defaultMenID
                       && _tmpFur3DInfo.dtoParms.proSort != ProduceSortList.defaultChuangID && _tmpFur3DInfo.dtoParms.proSort != ProduceSortList.defaultLuoDiChuangID
                       && _tmpFur3DInfo.dtoParms.proSort != ProduceSortList.defaultWallHole && _tmpFur3DInfo.dtoParms.proSort != ProduceSortList.defaultWallDengID
                       && _tmpFur3DInfo.dtoParms.proSort != ProduceSortList.defaultPinHua && _tmpFur3DInfo.dtoParms.proSort != ProduceSortList.defaultZhengQiang
                       && _tmpFur3DInfo.dtoParms.proSort != ProduceSortList.defaultZaoXinQiang && _tmpFur3DInfo.dtoParms.proSort != ProduceSortList.defultYangTai
                       && _tmpFur3DInfo.dtoParms.proSort != ProduceSortList.defaultShiGaoXian && _tmpFur3DInfo.dtoParms.proSort != ProduceSortList.defaultGuiZaoNiChanPin)
                    {
                        string direction = "left";
                        switch (type)
                        {
                            case 1:// DisplayingDirectionLeft;
                                direction = "left";
                                GlobalObject.camera3D.GetComponent<TBOrbit>().IdealYaw = 50f;
                                break;
                            case 2://DisplayingDirectionTop
                                direction = "up";
                                GlobalObject.camera3D.GetComponent<TBOrbit>().IdealYaw = 135f;
                                break;
                            case 3://DisplayingDirectionBottom
                                direction = "ding";
                                GlobalObject.camera3D.GetComponent<TBOrbit>().IdealYaw = 50f;
                                break;
                        }
                        refreshCur3DObjectMarginLine(tmpChild, direction, false);
                    }
                }
			}
		}
    }

    /// <summary>
    /// 隐藏3D开关高度标尺
    /// </summary>
    public void Close3DMarginLine()
    {
        // Hides the shared 3D marker line; refreshCur3DObjectMarginLine shows it again.
        GlobalObject.weiTiao3DLine.SetActive(false);
    }

    /// <summary>
    /// 隐藏2D开关高度标尺
    /// </summary>
	public void Close2DMarginLine()
	{
        // Hides the shared 2D marker line.
        GlobalObject.weiTiao2DLine.SetActive(false);
	}

    private IEnumerator displayMarginRefulshWall()
    {
        // The wall refresh runs 0.2 seconds after the marker line has been placed.
        yield return new WaitForSeconds(0.2f);
        CHouse3D.cHouse3D.RefulshWall(true);
    }

    /// <summary>
    /// 刷新3D标尺线
    /// </summary>
	public void refreshCur3DObjectMarginLine(GameObject currentObj, string name, bool isLight)
	{
		// Draws one distance line. For up and left, a point on the object's side is found from its
		// collider size and rotation, CalculateIntersectionPoint finds the wall in that direction,
		// and the line is centred between them, scaled to the distance and labelled. ding draws a
		// vertical line from the node down to y 0. Lights use the parent's height and other
		// products the grandparent's.
		if (currentObj == null||currentObj.transform.parent==null)
		{
			return;
		}

		ShareMethods.shareMethods.AddLogStrMessage("refreshCur3DObjectMarginLine 11 name = " + name);
		RoomDto currRoom = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
		GameObject _Child = currentObj;
		// A shared helper transform takes the object's rotation and position so side offsets
		// follow the object's orientation.
		Transform go_orientation = CHouse3D_Drag.tmpTransform.transform;
		go_orientation.rotation = currentObj.transform.rotation;
		// The collider is enabled while its bounds are read; its earlier state is put back at the
		// end.
		bool IsTmp = _Child.GetComponent<BoxCollider>().enabled;
		_Child.GetComponent<BoxCollider>().enabled = true;
		Vector3 myGORealSize = _Child.GetComponent<BoxCollider>().bounds.size;
		Bounds childBound = _Child.GetComponent<Renderer>().bounds;
		go_orientation.position = childBound.center;
		Vector3 localPosition = Vector3.zero;
		localPosition = currentObj.transform.position;
		go_orientation.position = localPosition;

		// Ray ends reach 1000 scene units along world forward (up) and world left.
		Vector3 upEndRay = Vector3.forward * (1000);
		Vector3 leftEndRay = Vector3.left * (1000);
		bool upHasIntersection = false;
		bool leftHasIntersection = false;

		ShareMethods.shareMethods.AddLogStrMessage("refreshCur3DObjectMarginLine 22");
		GlobalObject.weiTiao3DLine.SetActive(false);
		if (name == "up")
		{
			Vector3 disV3 = Vector3.zero;
			// Lights offset along local z by half the collider's z size; other products use the
			// same half size along local y.
			if (isLight)
			{
				disV3 = go_orientation.position + go_orientation.TransformDirection(0, 0, myGORealSize.z / 2);
			}
			else
			{
				disV3 = go_orientation.position + go_orientation.TransformDirection(0, myGORealSize.z / 2, 0);
			}
			upEndRay = CalculateIntersectionPoint(currRoom, disV3, upEndRay, "up", out upHasIntersection);

			Vector3 startP = disV3;
			Vector3 endP = upEndRay;
			Vector3 centralPoint = DrawRoomScript.drawRoomScript.shareMathD.getCenterPointOnLine(startP, endP);

			float disRay = Mathf.Abs(Vector3.Distance(startP, endP));

			// The label is ceil(distance × exceptNum × 10), e.g. a plan length of 12.34 reads 124.
			DrawWallSizeInfo.current.setWeiTiaoNumAndPoint(Mathf.CeilToInt(disRay * ShareMethods.exceptNum * 10), startP);
			GlobalObject.weiTiao3DLine.SetActive(true);
			GlobalObject.weiTiao3DLine.transform.localPosition = centralPoint;
			// The marker's x scale stretches it over the distance in plan units divided by
			// default3DMarkLineSize; a 90° y rotation turns it along z.
			GlobalObject.weiTiao3DLine.transform.localScale = new Vector3(disRay * ShareMethods.exceptNum / AccurateDrawCreateGObj.current.default3DMarkLineSize, 5, 0.5f);
			GlobalObject.weiTiao3DLine.transform.localRotation = Quaternion.Euler(new Vector3(0, 90, 0));

			if (isLight)
			{
                // Height: the light's parent height, or the product's grandparent height plus
                // 0.01.
                GlobalObject.weiTiao3DLine.transform.localPosition =
                    new Vector3(GlobalObject.weiTiao3DLine.transform.localPosition.x,
                        currentObj.transform.parent.transform.localPosition.y,
                        GlobalObject.weiTiao3DLine.transform.localPosition.z);
			}
			else
			{
                GlobalObject.weiTiao3DLine.transform.localPosition =
                    new Vector3(GlobalObject.weiTiao3DLine.transform.localPosition.x,
                        currentObj.transform.parent.transform.parent.transform.localPosition.y+0.01f,
                        GlobalObject.weiTiao3DLine.transform.localPosition.z);
			}

		}
		else if (name == "left")
		{
			Vector3 disV3 = Vector3.zero;
			if (isLight)
			{
				disV3 = go_orientation.position + go_orientation.TransformDirection(-myGORealSize.x / 2, 0, 0);
			}
			else
			{
				disV3 = go_orientation.position + go_orientation.TransformDirection(myGORealSize.x / 2, 0, 0);
			}

			leftEndRay = CalculateIntersectionPoint(currRoom, disV3, leftEndRay, "left", out leftHasIntersection);

			Vector3 startP = disV3;
			Vector3 endP = leftEndRay;
			Vector3 centralPoint = DrawRoomScript.drawRoomScript.shareMathD.getCenterPointOnLine(startP, endP);

			float disRay = Mathf.Abs(Vector3.Distance(startP, endP));
			DrawWallSizeInfo.current.setWeiTiaoNumAndPoint(Mathf.CeilToInt(disRay * ShareMethods.exceptNum * 10), disV3);
			GlobalObject.weiTiao3DLine.SetActive(true);
			GlobalObject.weiTiao3DLine.transform.localPosition = centralPoint;
			GlobalObject.weiTiao3DLine.transform.localScale = new Vector3(disRay * ShareMethods.exceptNum / AccurateDrawCreateGObj.current.default3DMarkLineSize, 5, 0.5f);
			GlobalObject.weiTiao3DLine.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
			if (isLight)
			{
                GlobalObject.weiTiao3DLine.transform.localPosition =
                    new Vector3(GlobalObject.weiTiao3DLine.transform.localPosition.x,
                        currentObj.transform.parent.transform.localPosition.y,
                        GlobalObject.weiTiao3DLine.transform.localPosition.z);
			}
			else
			{
                GlobalObject.weiTiao3DLine.transform.localPosition =
                    new Vector3(GlobalObject.weiTiao3DLine.transform.localPosition.x,
                        currentObj.transform.parent.transform.parent.transform.localPosition.y+0.01f,
                        GlobalObject.weiTiao3DLine.transform.localPosition.z);
			}


		}
		else if (name == "ding")
		{
			// ding measures straight down from the node to floor level, e.g. a node at y 2.4 draws
			// a 2.4-unit line turned 90° on z.
			Vector3 cenP1 = Vector3.zero;
			Vector3 cenP2 = Vector3.zero;
			if (isLight)
			{
				cenP1 = currentObj.transform.parent.transform.localPosition;
				cenP2 = new Vector3(cenP1.x, 0, cenP1.z);
			}
			else
			{
				cenP1 = currentObj.transform.parent.transform.parent.transform.localPosition;
				cenP2 = new Vector3(cenP1.x, 0, cenP1.z);
			}
			Vector3 centralPoint = DrawRoomScript.drawRoomScript.shareMathD.getCenterPointOnLine(cenP1, cenP2);
			float disRay = Mathf.Abs(Vector3.Distance(cenP1, cenP2));

			DrawWallSizeInfo.current.setWeiTiaoNumAndPoint(Mathf.CeilToInt(disRay * ShareMethods.exceptNum * 10), cenP1);
			GlobalObject.weiTiao3DLine.SetActive(true);
			GlobalObject.weiTiao3DLine.transform.localPosition = centralPoint;
			GlobalObject.weiTiao3DLine.transform.localScale = new Vector3(disRay * ShareMethods.exceptNum / AccurateDrawCreateGObj.current.default3DMarkLineSize, 5, 0.5f);
			GlobalObject.weiTiao3DLine.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 90));
		}

		ShareMethods.shareMethods.AddLogStrMessage("refreshCur3DObjectMarginLine 33");
		_Child.GetComponent<BoxCollider>().enabled = IsTmp;
		//重新刷新墙，微调才会有标尺
		StartCoroutine(displayMarginRefulshWall());
    }

    /// <summary>
    /// 刷新3d标尺计算方法
    /// </summary>
    private Vector3 CalculateIntersectionPoint (RoomDto _room, Vector3 proStartV3, Vector3 proEndV3, string fangxiang, out bool haveIntersection)
	{
		// Walks the room's live walls in order and returns the first crossing that
		// GetIntersections reports as 1, in scene units at the start height; with no room or no
		// crossing it returns the start point, so the line length is zero.
		haveIntersection = false;
        if (_room == null || _room.DeleteStatus == 1)
        {
            return proStartV3;
        }
        Vector2 intersectionV2 = new Vector2(proStartV3.x * ShareMethods.exceptNum, proStartV3.z * ShareMethods.exceptNum);
        foreach (string _wallGUID in _room.WallGUIDList)//该房间下对应的所有墙GUID
        {
            RoomWallDto cCurrentWallDto = ShareMethods.GetWallDataByGUID(_wallGUID);
            if (cCurrentWallDto == null || cCurrentWallDto.DeleteStatus == 1)
            {
                continue;
            }
            RoomPointDto tBeginDto = null;
            RoomPointDto tEndDto =null;
            ShareMethods.GetWallBeginAndEndPoint(cCurrentWallDto, out tBeginDto, out tEndDto);
            if (tBeginDto == null  || tEndDto == null || tBeginDto.DeleteStatus == 1 || tEndDto.DeleteStatus == 1)
            {
                continue;
            }
            Vector2 BeginV2 = new Vector2(tBeginDto.x, tBeginDto.y);
            Vector2 EndV2 = new Vector2(tEndDto.x, tEndDto.y);

            Vector2 tmpIntersectionV2 = Vector2.zero;
            int result = DrawRoomScript.drawRoomScript.shareMathD.GetIntersections(BeginV2, EndV2, new Vector2(proStartV3.x * ShareMethods.exceptNum, proStartV3.z * ShareMethods.exceptNum), new Vector2(proEndV3.x * ShareMethods.exceptNum, proEndV3.z * ShareMethods.exceptNum), out tmpIntersectionV2);

            float tmpAngle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(BeginV2, EndV2);

            // Walls are filtered by orientation: near-horizontal walls are ignored for left/right
            // rays and near-vertical ones for up/down rays.
            if (tmpAngle < 45 || (tmpAngle < 225 && tmpAngle > 135) || tmpAngle > 315)
            {
                if (fangxiang == "left" || fangxiang == "right")
                {
                    continue;
                }
            }
            else
            {
                if (fangxiang == "up" || fangxiang == "down")
                {
                    continue;
                }
            }
            float offX = 0;
            float offY = 0;

            // The crossing is pushed by wall thickness corrected for the wall angle: left/right
            // subtract thickness / sin(angle) from x, up/down add thickness / cos(angle) to y.
            // E.g. a 90° wall of thickness 24 shifts x by −24; a 180° wall shifts y by −24.
            if (fangxiang == "left" || fangxiang == "right")
            {
                offX = (float)cCurrentWallDto.thickness / Mathf.Sin(Mathf.Deg2Rad * tmpAngle);
            }
            else
            {
                offY = (float)cCurrentWallDto.thickness / Mathf.Cos(Mathf.Deg2Rad * tmpAngle);
            }
            if (result == 1)
            {
				haveIntersection = true;
                // Only the first crossing counts; the loop stops here.
                intersectionV2 = new Vector3(tmpIntersectionV2.x -offX, tmpIntersectionV2.y + offY, -6);
                break;
            }
        }
        return new Vector3(intersectionV2.x / ShareMethods.exceptNum, proStartV3.y, intersectionV2.y / ShareMethods.exceptNum);
    }

   /// <summary>
   /// 微距开关高度,选择开关，设置角度   3d
   /// </summary>
    public void WeiTiaoOrXuanZhuanLight(string value)
    {
        // Applies a nudge (type 1) or rotation (type 2) sent as JSON to the clicked light; the
        // JSON GUID must match the clicked light's name.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("WeiTiaoOrXuanZhuanLight start");
        WeiTiaoOrXuanZhuanLightDto _weiTiaoDto = LitJson.JsonMapper.ToObject<WeiTiaoOrXuanZhuanLightDto>(value);
        if (ShareMethods.curClickLight == null || ShareMethods.curClickLight.name != _weiTiaoDto.GUID)
        {
            return;
        }

        RoomDto _CurrentRoomDto = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
        LightDto currentLightDto = ShareMethods.getLightByName(_CurrentRoomDto, ShareMethods.curClickLight.name);
        if (_weiTiaoDto.type == 1)//微调开关
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("WeiTiaoOrXuanZhuanLight 1");
            // x and z move the stored coordinate by num / furnitureScale; y changes marginFloor by
            // num directly.
            string[] originalCoor = currentLightDto.coordinate.Split('_');
            float _coorX = float.Parse(originalCoor[0]);
            float _coorY = float.Parse(originalCoor[1]);
            float _marginFloor = (float)currentLightDto.marginFloor;
            if (_weiTiaoDto.action == "add")//增加移动-----------z轴向上-y轴向上
            {
                switch (_weiTiaoDto.zhouXiang)
                {
                    case "x":
                        _coorX = _coorX + _weiTiaoDto.num / ShareMethods.furnitureScale;
                        break;
                    case "y":
                        _marginFloor = _marginFloor + _weiTiaoDto.num;
                        break;
                    case "z":
                        _coorY = _coorY + _weiTiaoDto.num / ShareMethods.furnitureScale;
                        break;
                }
            }
            else if (_weiTiaoDto.action == "sub")//减少移动
            {
                switch (_weiTiaoDto.zhouXiang)
                {
                    case "x":
                        _coorX = _coorX - _weiTiaoDto.num / ShareMethods.furnitureScale;
                        break;
                    case "y":
                        _marginFloor = _marginFloor - _weiTiaoDto.num;
                        break;
                    case "z":
                        _coorY = _coorY - _weiTiaoDto.num / ShareMethods.furnitureScale;
                        break;
                }
            }

            // marginFloor is saved before the range check, so a height change is kept even when
            // the position is not applied.
            currentLightDto.marginFloor = _marginFloor;
            Vector3 lightPos = new Vector3((float)_coorX / ShareMethods.exceptNum, _marginFloor / ShareMethods.exceptNum / ShareMethods.furnitureScale, (float)_coorY / ShareMethods.exceptNum);
            bool _isTmpAction = true;
            //判断点击的固件是否超出范围，超出范围后 不能移动开关。
            RaycastHit[] allHits = null;
            // A downward ray from the new position looks for an object named LightRange; the new
            // coordinate and position are applied only when such a hit is found.
            allHits = Physics.RaycastAll(lightPos, -Vector3.up, 10000);
            foreach (var hitt in allHits)
            {
                if (hitt.transform != null && hitt.transform.name == "LightRange")
                {
                    _isTmpAction = false;
                    break;
                }
            }
            if (!_isTmpAction)
            {
                currentLightDto.coordinate = _coorX + "_" + _coorY;
                ShareMethods.curClickLight.transform.localPosition = lightPos;
            }
            GlobalObject.threeDJianTou.transform.localPosition = ShareMethods.curClickLight.transform.localPosition;
            // Distance lines: mode 1 for x, 3 for y, 2 for z.
            switch (_weiTiaoDto.zhouXiang)
            {
                case "x"://左右移动
                    CSencesController.Instance.fnDisplayBianJuLineToU3D(1);
                    break;
                case "y"://上下移动
                    CSencesController.Instance.fnDisplayBianJuLineToU3D(3);
                    break;
                case "z"://前后移动
                    CSencesController.Instance.fnDisplayBianJuLineToU3D(2);
                    break;
            }
        }
        else if (_weiTiaoDto.type == 2)//旋转开关
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("WeiTiaoOrXuanZhuanLight 2");
            if (_weiTiaoDto.action == "add")//增加旋转
            {
                switch (_weiTiaoDto.zhouXiang)
                {
                    case "x":
                        currentLightDto.angleX = currentLightDto.angleX + _weiTiaoDto.num;
                        break;
                    case "y":
                        currentLightDto.angle = currentLightDto.angle + _weiTiaoDto.num;
                        break;
                    case "z":
                        currentLightDto.angleZ = currentLightDto.angleZ + _weiTiaoDto.num;
                        break;
                }
            }
            else if (_weiTiaoDto.action == "sub")//减少旋转
            {
                switch (_weiTiaoDto.zhouXiang)
                {
                    case "x":
                        currentLightDto.angleX = currentLightDto.angleX - _weiTiaoDto.num;
                        break;
                    case "y":
                        currentLightDto.angle = currentLightDto.angle - _weiTiaoDto.num;
                        break;
                    case "z":
                        currentLightDto.angleZ = currentLightDto.angleZ - _weiTiaoDto.num;
                        break;
                }
            }
            // Rotation is absolute from the stored angles: angleX on x, angle on y, angleZ on z of
            // the light's first child.
            ShareMethods.curClickLight.transform.GetChild(0).localRotation = Quaternion.Euler(new Vector3((float)currentLightDto.angleX, (float)currentLightDto.angle, (float)currentLightDto.angleZ));
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("WeiTiaoOrXuanZhuanLight end");
    }

    /// <summary>
    /// 旋转开关
    /// </summary>
	public void rotateLight(ChangeLightDto changeLightDto)
	{
        // Sets the clicked light's stored angle and rotates its root about z to it; a clicked
        // light must exist.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("rotateLight start");
        RoomDto _CurrentRoomDto = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
		LightDto _LightCurrentDto = ShareMethods.getLightByName(_CurrentRoomDto, ShareMethods.curClickLight.name);
		_LightCurrentDto.angle = changeLightDto.angle;
		ShareMethods.curClickLight.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, (float)changeLightDto.angle));
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("rotateLight end");
    }

    /// <summary>
    /// 复制开关
    /// </summary>
	public void copyLight()
	{
        // Clones the clicked light with a new GUID, shifts its x by the light's width in plan
        // units (size / furnitureScale, truncated), adds it to the room's addLightList and creates
        // its object. Lights with no record are ignored.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("copyLight start");
        RoomDto _CurrentRoomDto = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
		LightDto _LightCurrentDto = ShareMethods.getLightByName(_CurrentRoomDto, ShareMethods.curClickLight.name);
		if(_LightCurrentDto != null)
		{
			LightDto _LightCurrentClone = _LightCurrentDto.Clone();
			_LightCurrentClone.GUID = Guid.NewGuid().ToString();
			string[] originalCoor = _LightCurrentClone.coordinate.Split('_');
			string[] _originSize = _LightCurrentClone.size.Split('_');
			int _originWidth = (int)(float.Parse(_originSize[0]) / ShareMethods.furnitureScale);
			float _coorX = float.Parse(originalCoor[0]) + _originWidth;
			_LightCurrentClone.coordinate = _coorX + "_" + originalCoor[1];
			
			_CurrentRoomDto.addLightList.Add(_LightCurrentClone);
			
			DownloadAndCreateAssect.downloadAndCreateAssect.CreateLightByLightDto(null, _LightCurrentClone);
		}
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("copyLight end");
    }

    /// <summary>
    /// 删除开关
    /// </summary>
	public void deleteLight()
	{
        // Removes the clicked light only when it is one of the room's added lights. The break
        // right after Remove matters: continuing a foreach after changing the list would throw.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("deleteLight start");
        RoomDto _CurrentRoomDto =ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
        foreach (LightDto _LightCurrentDto in _CurrentRoomDto.addLightList)
		{
			if(_LightCurrentDto.GUID  == ShareMethods.curClickLight.name)
			{
				_CurrentRoomDto.addLightList.Remove(_LightCurrentDto);
				CHouse3D.cHouse3D.clearTapOneSelectLight();
                Destroy(ShareMethods.curClickLight);
                ShareMethods.curClickLight = null;
                GlobalObject.threeDJianTou.SetActive(false);
                break;
			}

		}
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("deleteLight end");
	}

    /// <summary>
    /// 重漫造型墙
    /// </summary>
    public void chongMan3DZaoXingQiang(GameObject _3DGObj)
    {
        // Stretches a shaped-wall product across its whole wall: length becomes the wall length
        // and height the room height, both in plan scale, and the product is centred on the face
        // belonging to its room and pushed out by half its width plus 0.01. The object name must
        // be the product GUID.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("chongMan3DZaoXingQiang start");
        if (_3DGObj == null)
        {
            return;
        }

        RoomProductDto _roomPro = ShareMethods.GetProductDataByGUID(_3DGObj.name);
        if (_roomPro == null)   //为null表示，获取的2D对象不是产品2D对象，做异常处理
        {
            return;
        }

        RoomWallDto _roomWall = ShareMethods.GetWallDataByGUID(_roomPro.wallGUID);
        if (_roomWall == null)
        {
            return;
        }
        RoomDto _roomDto = ShareMethods.GetRoomDtoDataByGUID(_roomWall.RoomDtoGuid);

        if (_roomWall == null)//表示找不到墙
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("chongMan3DZaoXingQiang 1");
            _roomPro.DeleteStatus = 1;   //删除
            Destroy(_3DGObj);
        }
        else
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("chongMan3DZaoXingQiang 2");
            GameObject _3dWallObj = ShareMethods.getWallObjectByGUID(_roomPro.wallGUID);
            // Face lookup uses lower-case names; the face whose room is the product's room is
            // used, otherwise B, and A if B is missing.
            GameObject _3dChildWallObj = ShareMethods.GetSubGameObjectBySubName(_3dWallObj, "wallmesh_a");
            GameObject _3dChildWallObj1 = ShareMethods.GetSubGameObjectBySubName(_3dWallObj, "wallmesh_b");
            //检测位于a还是b面
            RoomDto cRoomA = ShareMethods.GetWallMeshInRoom(_roomWall, _3dChildWallObj);
            RoomDto cRoomB = ShareMethods.GetWallMeshInRoom(_roomWall, _3dChildWallObj1);



            RoomPointDto fCurrentBeginDto = null;
            RoomPointDto fCurrentEndDto = null;
            
            ShareMethods.GetWallBeginAndEndPoint(_roomWall, out fCurrentBeginDto, out fCurrentEndDto);
            if (fCurrentBeginDto == null || fCurrentEndDto == null)
            {
                return;
            }

            // Wall length between begin and end points in plan units, later multiplied by
            // furnitureScale as the new length.
            float _originalX = Vector2.Distance(new Vector2(fCurrentBeginDto.x, fCurrentBeginDto.y), new Vector2(fCurrentEndDto.x, fCurrentEndDto.y));

            string[] _originalArr = _roomPro.originalSize.Split('_');
            string[] _realSizeArray = _roomPro.realSize.Split('_');

            float _lengthResult = float.Parse(_realSizeArray[0]);
            float _widthResult = float.Parse(_realSizeArray[1]);
            float _heigthResult = float.Parse(_realSizeArray[2]);

            GameObject tmpMesh = null;
            if (cRoomA != null && cRoomA.gUID == _roomPro.RoomDtoGuid)
            {
                tmpMesh = _3dChildWallObj;
            }
            else
            {
                tmpMesh = _3dChildWallObj1;
            }
            if (tmpMesh == null)
            {
                tmpMesh = _3dChildWallObj;
            }
            _lengthResult = _originalX * ShareMethods.furnitureScale;

            MeshFilter tmpMash = tmpMesh.GetComponent<MeshFilter>();
            if (tmpMash != null)
            {
                Vector3 p3 = tmpMash.mesh.vertices[3];
                Vector3 p2 = tmpMash.mesh.vertices[2];
                // MoveTowards by half the distance puts the object at the midpoint of mesh
                // vertices 3 and 2.
                _3DGObj.transform.position = Vector3.MoveTowards(p3, p2, Vector3.Distance(p3, p2) / 2);
                _roomPro.coordinate = _3DGObj.transform.localPosition.x * ShareMethods.exceptNum + "_" + _3DGObj.transform.localPosition.z * ShareMethods.exceptNum;
                _3DGObj.transform.position = _3DGObj.transform.position + _3DGObj.transform.TransformDirection(Vector3.forward * ((float)_widthResult / ShareMethods.exceptNum / ShareMethods.furnitureScale / 2 + 0.01f));
            }

            // Height = room height × exceptNum × furnitureScale; all three scales then divide by
            // originalSize.
            _heigthResult = ShareMethods.returnRoomHeight(_roomDto) * ShareMethods.exceptNum * ShareMethods.furnitureScale;


            float _lengthResultScale = _lengthResult / float.Parse(_originalArr[0]);
            float _heigthResultScale = _heigthResult / float.Parse(_originalArr[2]);
            float _widthResultScale = _widthResult / float.Parse(_originalArr[1]);

            _3DGObj.transform.localScale = new Vector3(
            _lengthResultScale,
            _heigthResultScale,
            _widthResultScale);

            Products dto = CSencesController.Instance.fnGetProducts(_roomPro.productID);
            float prolenth = 0;
            if (dto != null)
            {
                prolenth = (float)dto.ModelList[0].Weight / ShareMethods.exceptNum / 10 / 2;
            }
            _3DGObj.transform.Translate(Vector3.back * prolenth);
            _roomPro.realSize = _lengthResult + "_" + _widthResult + "_" + _heigthResult;            //处理size的保存 有切换操作会有reload方法调用
            
            _3DGObj.transform.Translate(Vector3.forward * prolenth);
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("chongMan3DZaoXingQiang end");
    }

    public void ModificationGuiZaoNiScale(Params paramsAry, GameObject _3dObj)
    {
        // Matches the texture tiling of the Furniture01 part to the model child's x/y scale on
        // both the main and _BumpMap textures, then stores the new size and rebuilds the covering.
        // For defaultGuiZaoNiSuCai, display type 0 tiles by scale and 1 shows the texture once at
        // (1, 1); other types leave tiling alone.
        ShareMethods.shareMethods.AddLogStrMessage("ModificationGuiZaoNiScale 111");
        if (_3dObj == null)
        {
            return;
        }
        GameObject xnt = CHouse3D_Drag.getXNT(_3dObj);
        if (xnt == null)
        {
            return;
        }
        FurnitureInfo3D _3dFurInfo = xnt.GetComponent<FurnitureInfo3D>();

        if (_3dFurInfo == null)
        {
            return;
        }

        RoomProductDto _roomPro = _3dFurInfo.GetMyProductDto();
        if (_roomPro == null)
        {
            return;
        }


        //修改贴图uv
        GameObject _3DGObjSub01 = ShareMethods.GetSubGameObjectBySubName(_3dObj.transform.GetChild(0).gameObject, "Furniture01");
        if (_3dFurInfo.myProSort == ProduceSortList.defaultGuiZaoNiSuCai && _3DGObjSub01 != null)
        {
            ShareMethods.shareMethods.AddLogStrMessage("ModificationGuiZaoNiScale 333 111");
			int displayTYpe = CSencesController.Instance.fnGetGuiZaoNiSuCaiDisplayType(_roomPro.productID);

            //法线如果修改为为平铺模式，则要修改法线的值
            if (displayTYpe == 0)
            {
                ShareMethods.shareMethods.AddLogStrMessage("ModificationGuiZaoNiScale 333 222");
                _3DGObjSub01.GetComponent<Renderer>().material.mainTextureScale = new Vector2(_3dObj.transform.GetChild(0).localScale.x, _3dObj.transform.GetChild(0).localScale.y);
                _3DGObjSub01.GetComponent<Renderer>().material.SetTextureScale("_BumpMap", new Vector2(_3dObj.transform.GetChild(0).localScale.x, _3dObj.transform.GetChild(0).localScale.y));
            }
            else if (displayTYpe == 1)
            {
                ShareMethods.shareMethods.AddLogStrMessage("ModificationGuiZaoNiScale 333 333");
                _3DGObjSub01.GetComponent<Renderer>().material.mainTextureScale = new Vector2(1, 1);
                _3DGObjSub01.GetComponent<Renderer>().material.SetTextureScale("_BumpMap", new Vector2(1, 1));
            }
        }
        else if (_3DGObjSub01 != null)
        {
            ShareMethods.shareMethods.AddLogStrMessage("ModificationGuiZaoNiScale 333 444");
            _3DGObjSub01.GetComponent<Renderer>().material.mainTextureScale = new Vector2(_3dObj.transform.GetChild(0).localScale.x, _3dObj.transform.GetChild(0).localScale.y);
            _3DGObjSub01.GetComponent<Renderer>().material.SetTextureScale("_BumpMap", new Vector2(_3dObj.transform.GetChild(0).localScale.x, _3dObj.transform.GetChild(0).localScale.y));
        }

        ShareMethods.shareMethods.AddLogStrMessage("ModificationGuiZaoNiScale 444");
        // Tiling uses the scale already on the transform; only realSize is updated here.
        _roomPro.realSize = paramsAry.length + "_" + paramsAry.width + "_" + paramsAry.height;

        //以下为贴图属性
        ShareMethods.shareMethods.setGuiZaoNiLayerByWallGUID(_roomPro.wallGUID);
        ShareMethods.shareMethods.createGuiZaoNiShangPinMesh(ShareMethods.GetWallDataByGUID(_roomPro.wallGUID), _roomPro, _3dObj, false);
        ShareMethods.shareMethods.AddLogStrMessage("ModificationGuiZaoNiScale end");
    }

    /// <summary>
    /// 旋转柜子倪
    /// </summary>
    public void RotateGuiZaoNi(double angle )
    {
        // Turns the selected covering's model child about z to the given absolute angle, stores it
        // in GuiZaoNiAngel and rebuilds the mesh.
        GameObject _3dObj = CHouse3D.cHouse3D.currentChooseProduct;
        if (_3dObj == null)
        {
            return;
        }
        ShareMethods.shareMethods.AddLogStrMessage("fnRotateProduct begin");

        GameObject _3dObj0306 = null;
        FurnitureInfo3D xntfurinfo3D = null;
        RoomProductDto _proDto = null;

        ShareMethods.shareMethods.AddLogStrMessage("fnRotateProduct begin Is3D");
        _3dObj0306 = _3dObj;
        GameObject xnt = CHouse3D_Drag.getXNT(_3dObj0306);
        if (xnt != null)
        {
            xntfurinfo3D = xnt.GetComponent<FurnitureInfo3D>();
        }
        else if (_3dObj0306 != null)
        {
            xntfurinfo3D = _3dObj0306.GetComponent<FurnitureInfo3D>();
        }

        if (xntfurinfo3D == null)
        {
            return;
        }
        _proDto = xntfurinfo3D.GetMyProductDto();

        if (_proDto == null)
        {
            return;
        }

        /////////////////////////////////////////////////////判断是否是组合产品
        HouseGroupProduct cHouseGroup = null;
        HouseGroupProduct cHouseLeve1Group = null;
        ShareMethods.shareMethods.GetProductInGroupAndLevel1Group(_proDto.gUID, out cHouseGroup, out cHouseLeve1Group);
		ShareMethods.shareMethods.AddLogStrMessage("fnRotateProduct cHouseLeve1Group==null");
		
        // RecordOnProductsRelativePos runs once, before the turn.
        CHouse2D_API.RecordOnProductsRelativePos(_3dObj0306, true,true);

		
		if (_3dObj0306 != null)
		{
			_3dObj0306.transform.GetChild(0).localEulerAngles = new Vector3(0, 0, (float)angle);
		}
        _proDto.angle = _3dObj0306.transform.localRotation.z;
		ShareMethods.shareMethods.AddLogStrMessage("fnRotateProduct end");
		
		_proDto.GuiZaoNiAngel = angle;
        // The mesh is rebuilt from the wall, DTO and object after GuiZaoNiAngel is set.
        ShareMethods.shareMethods.createGuiZaoNiShangPinMesh(ShareMethods.GetWallDataByGUID(_proDto.wallGUID), _proDto, _3dObj, false);
    }

    /// <summary>
    /// 铺贴柜子倪
    /// </summary>
    public void BespreadGuiZaoNiWithAllWall(RoomWallDto _wall, RoomProductDto _productDto)
    {
        // Computes, without moving any object, the size and placement a covering needs to fill one
        // face of the given wall: the face belonging to the clicked room supplies length and
        // centre, and the house height is reduced by any TiJiaoXian and DingXian on that face.
        // Only DTO fields are written; if neither face matches, length stays 0 and the centre at
        // the origin.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("BespreadGuiZaoNiWithAllWall start");
        //产品
        
        RoomDto _wallARoom = null;
        RoomDto _wallBRoom = null;
        ShareMethods.Get2DWallMeshInRoom(_wall, out _wallARoom, out _wallBRoom);
        float _lengthResult = 0;
        float _widthResult = 1;
        float _heigthResult = (float)ShareMethods.currentProgramData.houseHeight;

        ShareMethods.shareMethods.AddLogStrMessage("BespreadGuiZaoNi 33");

        Vector3 _centerV3 = new Vector3();
        GameObject _wall3Dgobj = ShareMethods.GetWall3DGObj(_wall);
        if (_wall3Dgobj == null)
        {
            return;
        }
        // ss is the TiJiaoXian height in scene units; it becomes the bottom offset so the covering
        // starts above it.
        float ss = 0;
        if (_wallARoom != null && _wallARoom.gUID == ShareMethods.currentClickRoomGUID)
        {
            ShareMethods.shareMethods.AddLogStrMessage("BespreadGuiZaoNi 44");
            GameObject _AChildObj = ShareMethods.GetSubGameObjectBySubName(_wall3Dgobj, "WallMesh_A");
            MeshFilter _AMeshFilter = _AChildObj.GetComponent<MeshFilter>();

            Vector3 AChildP2 = _AMeshFilter.mesh.vertices[2];
            Vector3 AChildP3 = _AMeshFilter.mesh.vertices[3];

            _lengthResult = Vector3.Distance(AChildP2, AChildP3);

            Vector2 _centerV2 = DrawRoomScript.drawRoomScript.shareMathD.GetCenterPoint(new Vector2(AChildP2.x, AChildP2.z), new Vector2(AChildP3.x, AChildP3.z));
            _centerV3 = new Vector3(_centerV2.x, 0, _centerV2.y);

            //加上踢脚线
            if (_wall.WallMeshATiJiaoXianID != null)
            {
                int _tmpTiJiaoXianID = 0;
                // A TiJiaoXian or DingXian counts only when its ID parses as a non-zero integer.
                if (int.TryParse(_wall.WallMeshATiJiaoXianID, out _tmpTiJiaoXianID))
                {
                    if (_tmpTiJiaoXianID != 0)
                    {
                        _heigthResult -= _wall.WallMeshATiJiaoXianHeight / ShareMethods.exceptNum;
                        ss = _wall.WallMeshATiJiaoXianHeight / ShareMethods.exceptNum;
                    }
                }
            }

            //加上顶线
            if (_wall.WallMeshADingXianID != null)
            {
                int _tmpDingXianID = 0;
                if (int.TryParse(_wall.WallMeshADingXianID, out _tmpDingXianID))
                {
                    if (_tmpDingXianID != 0)
                    {
                        _heigthResult -= _wall.WallMeshADingXianHeight / ShareMethods.exceptNum;
                    }
                }
            }
        }
        else if (_wallBRoom != null && _wallBRoom.gUID == ShareMethods.currentClickRoomGUID)
        {
            ShareMethods.shareMethods.AddLogStrMessage("BespreadGuiZaoNi 55");

            GameObject _BChildObj = ShareMethods.GetSubGameObjectBySubName(_wall3Dgobj, "WallMesh_B");
            MeshFilter _BMeshFilter = _BChildObj.GetComponent<MeshFilter>();
            Vector3 BChildP2 = _BMeshFilter.mesh.vertices[2];
            Vector3 BChildP3 = _BMeshFilter.mesh.vertices[3];
            _lengthResult = Vector3.Distance(BChildP2, BChildP3);
            Vector2 _centerV2 = DrawRoomScript.drawRoomScript.shareMathD.GetCenterPoint(new Vector2(BChildP2.x, BChildP2.z), new Vector2(BChildP3.x, BChildP3.z));
            _centerV3 = new Vector3(_centerV2.x, 0, _centerV2.y);
            //加上踢脚线
            if (_wall.WallMeshBTiJiaoXianID != null)
            {
                int _tmpTiJiaoXianID = 0;
                if (int.TryParse(_wall.WallMeshBTiJiaoXianID, out _tmpTiJiaoXianID))
                {
                    if (_tmpTiJiaoXianID != 0)
                    {
                        _heigthResult -= _wall.WallMeshBTiJiaoXianHeight / ShareMethods.exceptNum;
                        ss = _wall.WallMeshBTiJiaoXianHeight / ShareMethods.exceptNum;
                    }
                }
            }

            //加上顶线
            if (_wall.WallMeshBDingXianID != null)
            {
                int _tmpDingXianID = 0;
                if (int.TryParse(_wall.WallMeshBDingXianID, out _tmpDingXianID))
                {
                    if (_tmpDingXianID != 0)
                    {
                        _heigthResult -= _wall.WallMeshBDingXianHeight / ShareMethods.exceptNum;
                    }
                }
            }
        }


        string[] _realSizeArray = _productDto.realSize.Split('_');
        // realSize rounds (length + 0.024) × 1000 up, so a 3.0 face gives about 3024; width is
        // always 1000. marginFloor = (height / 2 + ss) × exceptNum puts the centre mid-height
        // above the TiJiaoXian.
        _productDto.realSize = Mathf.CeilToInt((_lengthResult + 0.024f) * 1000) + "_" + Mathf.CeilToInt((_widthResult + 0) * 1000) + "_" + Mathf.CeilToInt((_heigthResult) * 1000);
        _productDto.coordinate = _centerV3.x * ShareMethods.exceptNum + "_" + _centerV3.z * ShareMethods.exceptNum;
        _productDto.marginFloor = (_heigthResult / 2 + ss) * ShareMethods.exceptNum;
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("BespreadGuiZaoNiWithAllWall end");
    }

    /// <summary>
    /// 铺贴柜子倪
    /// </summary>
    public void BespreadGuiZaoNi()
    {
        // Same fit as above for the selected covering, but its own room decides the face and the
        // result is applied: angle reset, model child unrotated, node placed at the face centre
        // and mid-height, DTO updated, size reported to the UI as JSON and the mesh rebuilt.
        ShareMethods.shareMethods.AddLogStrMessage("BespreadGuiZaoNi 11");
        GameObject _3dObj = CHouse3D.cHouse3D.currentChooseProduct;
        if (_3dObj == null)
        {
            return;
        }
        GameObject xnt = CHouse3D_Drag.getXNT(_3dObj);
        if (xnt == null)
        {
            return;
        }
        FurnitureInfo3D _3dFurInfo = xnt.GetComponent<FurnitureInfo3D>();
        if (_3dFurInfo == null)
        {
            return;
        }

        RoomProductDto _productDto = ShareMethods.GetProductDataByGUID(_3dFurInfo.myProGUID);

        if (_productDto == null)    //为null表示，获取的2D对象不是产品2D对象，做异常处理
        {
            return;
        }
        //柜子倪 角度还原
        _productDto.GuiZaoNiAngel = 0;
        // The parent wall's object name must be the wall GUID.
        RoomWallDto _wall = ShareMethods.GetWallDataByGUID(_3dFurInfo.parentWall.name); 

        if (_wall == null)
        {
            return;
        }
        GameObject _wall3Dgobj = ShareMethods.GetWall3DGObj(_wall);
        if (_wall3Dgobj == null)
        {
            return;
        }

        ShareMethods.shareMethods.AddLogStrMessage("BespreadGuiZaoNi 22");

        RoomDto _wallARoom = null;
        RoomDto _wallBRoom = null;
        ShareMethods.Get2DWallMeshInRoom(_wall, out _wallARoom, out _wallBRoom);
        float _lengthResult = 0;
        float _widthResult = 1;
        float _heigthResult = (float)ShareMethods.currentProgramData.houseHeight;

        ShareMethods.shareMethods.AddLogStrMessage("BespreadGuiZaoNi 33");

        Vector3 _centerV3 = new Vector3();
        float  ss = 0;
        if (_wallARoom != null && _wallARoom.gUID == _productDto.RoomDtoGuid)
        {
            ShareMethods.shareMethods.AddLogStrMessage("BespreadGuiZaoNi 44");
            GameObject _AChildObj = ShareMethods.GetSubGameObjectBySubName(_wall3Dgobj, "WallMesh_A");
            MeshFilter _AMeshFilter = _AChildObj.GetComponent<MeshFilter>();
   
            Vector3 AChildP2 = _AMeshFilter.mesh.vertices[2];
            Vector3 AChildP3 = _AMeshFilter.mesh.vertices[3];

            _lengthResult = Vector3.Distance(AChildP2,AChildP3);

            Vector2 _centerV2 = DrawRoomScript.drawRoomScript.shareMathD.GetCenterPoint(new Vector2(AChildP2.x, AChildP2.z), new Vector2(AChildP3.x, AChildP3.z));
            _centerV3 = new Vector3(_centerV2.x, 0, _centerV2.y);

            //加上踢脚线
            if (_wall.WallMeshATiJiaoXianID != null)
            {
                int _tmpTiJiaoXianID = 0;
                if (int.TryParse(_wall.WallMeshATiJiaoXianID, out _tmpTiJiaoXianID))
                {
                    if (_tmpTiJiaoXianID != 0)
                    {
                        _heigthResult -= _wall.WallMeshATiJiaoXianHeight / ShareMethods.exceptNum;
                        ss = _wall.WallMeshATiJiaoXianHeight / ShareMethods.exceptNum;
                    }
                }
            }

            //加上顶线
            if (_wall.WallMeshADingXianID != null)
            {
                int _tmpDingXianID = 0;
                if (int.TryParse(_wall.WallMeshADingXianID, out _tmpDingXianID))
                {
                    if (_tmpDingXianID != 0)
                    {
                        _heigthResult -= _wall.WallMeshADingXianHeight / ShareMethods.exceptNum;
                    }
                }
            }
        }
        else if (_wallBRoom != null && _wallBRoom.gUID == _productDto.RoomDtoGuid)
        {
            ShareMethods.shareMethods.AddLogStrMessage("BespreadGuiZaoNi 55");

            GameObject _BChildObj = ShareMethods.GetSubGameObjectBySubName(_wall3Dgobj, "WallMesh_B");
            MeshFilter _BMeshFilter = _BChildObj.GetComponent<MeshFilter>();
            Vector3 BChildP2 = _BMeshFilter.mesh.vertices[2];
            Vector3 BChildP3 = _BMeshFilter.mesh.vertices[3];
            _lengthResult = Vector3.Distance(BChildP2, BChildP3);
            Vector2 _centerV2 = DrawRoomScript.drawRoomScript.shareMathD.GetCenterPoint(new Vector2(BChildP2.x, BChildP2.z), new Vector2(BChildP3.x, BChildP3.z));
            _centerV3 = new Vector3(_centerV2.x, 0, _centerV2.y);
            //加上踢脚线
            if (_wall.WallMeshBTiJiaoXianID != null)
            {
                int _tmpTiJiaoXianID = 0;
                if (int.TryParse(_wall.WallMeshBTiJiaoXianID, out _tmpTiJiaoXianID))
                {
                    if (_tmpTiJiaoXianID != 0)
                    {
                        _heigthResult -= _wall.WallMeshBTiJiaoXianHeight / ShareMethods.exceptNum;
                        ss = _wall.WallMeshBTiJiaoXianHeight / ShareMethods.exceptNum;
                    }
                }
            }

            //加上顶线
            if (_wall.WallMeshBDingXianID != null)
            {
                int _tmpDingXianID = 0;
                if (int.TryParse(_wall.WallMeshBDingXianID, out _tmpDingXianID))
                {
                    if (_tmpDingXianID != 0)
                    {
                        _heigthResult -= _wall.WallMeshBDingXianHeight / ShareMethods.exceptNum;
                    }
                }
            }
        }

        ShareMethods.shareMethods.AddLogStrMessage("BespreadGuiZaoNi 66");
        //还原角度
        _3dObj.transform.GetChild(0).localEulerAngles = new Vector3(0, 0, 0);
        string[] _originalArr = _productDto.originalSize.Split('_');
        string[] _realSizeArray = _productDto.realSize.Split('_');
        
        float _lengthResultScale = _lengthResult / (float.Parse(_originalArr[0]) / 1000f);
        float _widthResultScale = _widthResult / (float.Parse(_originalArr[1]) / 1000f);
        float _heigthResultScale = _heigthResult / (float.Parse(_originalArr[2]) / 1000f);
        // Height placement: half the remaining height plus the TiJiaoXian offset.
        _3dObj.transform.localPosition = new Vector3(_centerV3.x, _heigthResult / 2 + ss, _centerV3.z);

        ShareMethods.shareMethods.AddLogStrMessage("BespreadGuiZaoNi 77");
        GameObject _3DGObjSub01 = ShareMethods.GetSubGameObjectBySubName(_3dObj.transform.GetChild(0).gameObject, "Furniture01");
        float _lengthSizeReal = Mathf.Ceil(_lengthResult*1000);
        float _heightSizeReal = Mathf.Ceil(_heigthResult*1000);
        // Here the length gets no 0.024 allowance and width is 1 × 1000.
        _productDto.realSize = _lengthSizeReal + "_" + _widthResult * 1000 + "_" + _heightSizeReal;
        _productDto.coordinate = _3dObj.transform.localPosition.x * ShareMethods.exceptNum + "_" + _3dObj.transform.localPosition.z * ShareMethods.exceptNum;
        _productDto.marginFloor = _3dObj.transform.localPosition.y * ShareMethods.exceptNum;

        //以下为贴图属性
        ShareMethods.shareMethods.setGuiZaoNiLayerByWallGUID(_productDto.wallGUID);

        ChangeType tmpChang = new ChangeType();

        tmpChang.methodType = "";

        string[] _3dRealSize = _productDto.realSize.Split('_');
        tmpChang.paramsAry.length = _lengthSizeReal;
        tmpChang.paramsAry.width = 1;
        tmpChang.paramsAry.height = _heightSizeReal;
        tmpChang.paramsAry.angle = 0;
        // The margin reported to the UI is marginFloor × 10.
        tmpChang.paramsAry.margin = _productDto.marginFloor * 10;
        tmpChang.paramsAry.productID = _productDto.productID;


        string str_json = JsonMapper.ToJson(tmpChang);

        // The JSON built from ChangeType reaches the UI through fnReturnGuiZaoNiWH with an empty
        // methodType.
        CSencesController.Instance.fnReturnGuiZaoNiWH(str_json);

        ShareMethods.shareMethods.createGuiZaoNiShangPinMesh(_wall, _productDto, _3dObj,false);
        ShareMethods.shareMethods.AddLogStrMessage("BespreadGuiZaoNi end");
    }

    /// <summary>
    /// 设置柜子倪颜色
    /// </summary>
    public void setGuiZaoNiColorSuCai(string color)
    {
        // color is "r_g_b" with 0–255 channels, e.g. "255_128_0" becomes (1, 0.502, 0); the string
        // itself is stored on the DTO found by the selected object's name.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setGuiZaoNiColorSuCai start color=" + color);
        GameObject _3DGObjSub01 = ShareMethods.GetSubGameObjectBySubName(CHouse3D.cHouse3D.currentChooseProduct.transform.GetChild(0).gameObject, "Furniture01");
        string[] _rgb = color.Split('_');
        _3DGObjSub01.GetComponent<Renderer>().material.color = new Color(float.Parse(_rgb[0]) / 255, float.Parse(_rgb[1]) / 255, float.Parse(_rgb[2]) / 255);
        RoomProductDto _productDto = ShareMethods.GetProductDataByGUID(CHouse3D.cHouse3D.currentChooseProduct.name);
        _productDto.guiZaoNiSuCaiColor = color;
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setGuiZaoNiColorSuCai end");
    }

    /// <summary>
    /// 尺寸调整页面中点击应用尺寸修改即可做产品实时尺寸修改
    /// </summary>
    public void ClickToModifyTheProductSize(Params paramsAry)
    {
        // Routes an applied size edit to the active view; both calls pass the click flag, so
        // marginFloor is left as it is.
        if (ShareMethods.is3D)
        {
            Instance.ModificationSucaiScale(paramsAry, CHouse3D.cHouse3D.currentChooseProduct, true);
        }
        else
        {
            // The plan path also records a ChangeSuCai undo entry.
            Instance.Modification2DProductScale(paramsAry, DrawRoomScript.drawRoomScript.currentChooseProduct, true, true);
        }
    }
}
