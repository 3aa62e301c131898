/*
 * Part of the CHouse3D MonoBehaviour: it holds the static instance reference, shared state for the
 * 3D house view, and the coroutine that tears a loaded house down so the next one can start from
 * an empty 2D editor. InitAllClearedDicAndList creates any shared list or dictionary that is null,
 * because ClearCurrentProgramData later calls Clear on many of them with no null check.
 * ClearCurrentProgramData first switches the app back to 2D, moving gesture input from the
 * CHouse3D object to the 2D house anchor. It then destroys 2D and 3D objects in small batches,
 * yielding a frame between batches, and empties the caches. Finally it loads an empty layout,
 * resets rulers, measurement and transforms, frees memory, and can leave for another scene.
 */
using UnityEngine;
using System.Collections;
using LitJson;
using System.Collections.Generic;
using System;
using UnityEngine.SceneManagement;

public partial class CHouse3D : MonoBehaviour {
    /// <summary>
    /// Layers of the 3D scene that hits are filtered by: 15 is the guide layer that hidden walls
    /// are put on, which picking skips.
    /// </summary>
    public enum currSceneLayer
    {
        productWallZhuiJiaXian = 15
    }

    public GameObject houseParent;
    public UIScrollView scrollView;
    public UIGrid uigrid;
    public GameObject gridPanel;                //目录下载显示panel
    public GameObject texturePanel;
    public GameObject screenshotItem;            //截图显示模型
    public GameObject testMenModel;
    public GameObject textChuangModel;
    /// <summary>
    /// Static handle other scripts use to reach the single active instance; assigned in Awake.
    /// </summary>
    public static CHouse3D cHouse3D;


    private int pointindex;
    public GameObject currentChooseProduct;
    public GameObject _3DCamera;
    public GameObject _3DTarget;
    private const float fMainColor = 0.5882353f;
    private const float fManColorXishu = 0.08f;
    private Texture2D screenShot;
    /// <summary>
    /// Filled in Start from the object named "Initial"; stays null until Start has run.
    /// </summary>
    private ChangeDoorWin cChangeDoorWin;

    [HideInInspector]
    public GameObject curTiJiaoXianAndDingXian;
    /// <summary>
    /// Public state flags in this block are read and written by other parts of the class and by
    /// other scripts; ClearCurrentProgramData does not reset them.
    /// </summary>
    public bool cloudRenderStatus;
    public int recordProductNumber = 0;
    public GameObject in2DMainCamera;
    [HideInInspector]
    public bool isCloudPanorama;
    [HideInInspector]
    public bool isSetCloudLight;
    [HideInInspector]
    public bool isCloseSetLightGo3D = false;
    public GameObject quanJingObj;
    public GameObject quanJingQiuObj;
    public GameObject quanJingCameraObj;
    public bool isCheckQuanJingIn2D;
    public GameObject weldeFenDownObj;
    public Texture2D cTestQuanJing;
    Transform curCameraTran;            //全景需要，记录当前相机的位置
    float curCameraNear;                //全景相机的clipping状态
    float curidealDistance;             //camera3D的idealDistance数值
    [HideInInspector]
    public bool changeTextureQuality = false;         //是否改变贴图质量
    long longZeroNum = 0;               //多点触碰 脚本中会用
    bool isDoubleDrag = false;          //多点触碰 脚本中会用
    private bool isPinch = false;       //多点触碰 脚本中会用  给制墙的时候会用
    float camera3DminScaleSize;  //3D缩小范围
    [HideInInspector]
    public GameObject curTapOneSelectLight; //3d场景中连击测试  当前选择的扇区
    float lastTapOneTime = 0.0f;        //3d场景中连击测试  上一次点击的时间
    bool curIsLongPress = false;        //长按测试
    List<RoomWallDto> refulshWallCurrentAllWall = null;   //刷新刚进入html5不绘制的时候的当前墙集合
    [HideInInspector]
    public bool isSetQuanJingCamera = false;               //是否是放置全景相机
    private string curPanoramaURL;             //当前漫游的全景url
    private string curPanoramSolutionID;      //当前漫游的全景SolutionID值
    private int allFaceCount = 0;                   //关于裁剪面数的问题
    [HideInInspector]
    public bool isBeginDrawBoDaXian;

    private void Awake()
    {
        // Unity runs Awake on active objects before any Start, so other components' Start methods
        // can already use CHouse3D.cHouse3D.
        cHouse3D = this; 
    }

    // Use this for initialization
    private void Start()
    {
        // GameObject.Find only finds active objects; if none named "Initial" exists it returns
        // null and GetComponent then throws a NullReferenceException.
        cChangeDoorWin = GameObject.Find("Initial").GetComponent<ChangeDoorWin>();
    }

    float exceptNum = 100.0f;
    List<RoomWallDto> walls = new List<RoomWallDto>();

    //如果正在读取文件，后台被退出，虽然有unity中断，但还是没有读取处理，所以自己写个中断的方法
    public void InitAllClearedDicAndList()
    {
        // Each block only creates a collection when it is null, so collections that already exist
        // keep their contents; emptying them is left to ClearCurrentProgramData.
        if (ShareMethods.downloadedURL == null)
        {
            ShareMethods.downloadedURL = new List<string>();
        }
        if (ShareMethods.shareMethods.willDownloadedShiPin == null)
        {
            ShareMethods.shareMethods.willDownloadedShiPin = new Dictionary<string, Products>();
        }
        if (DownloadAndCreateAssect.downloadAndCreateAssect._2DLoadingBoxDic == null)
        {
            DownloadAndCreateAssect.downloadAndCreateAssect._2DLoadingBoxDic = new Dictionary<string, GameObject>();
        }
        if (DownloadAndCreateAssect.downloadAndCreateAssect._3DLoadingBoxDic == null)
        {
            DownloadAndCreateAssect.downloadAndCreateAssect._3DLoadingBoxDic = new Dictionary<string, GameObject>();
        }
        // all3DWallParent, all3DCeilingParent and all3DFloorParent are iterated and cleared in
        // ClearCurrentProgramData, so they must exist before that coroutine runs.
        if (all3DWallParent == null)
        {
            all3DWallParent = new List<GameObject>();
        }
        if (all3DCeilingParent == null)
        {
            all3DCeilingParent = new List<GameObject>();
        }
        if (all3DFloorParent == null)
        {
            all3DFloorParent = new List<GameObject>();
        }
        if (ShareMethods.shareMethods.textureAssetDic == null)
        {
            ShareMethods.shareMethods.textureAssetDic = new Dictionary<string, Texture2D>();
        }
        if (ShareMethods.loadedMaterial == null)
        {
            ShareMethods.loadedMaterial = new Dictionary<string, Material>();
        }
        if (FurnitureInfoList == null)
        {
            FurnitureInfoList = new List<FurnitureInfo3D>();
        }
        if (clockwisePoints == null)
        {
            clockwisePoints = new List<List<RoomPointDto>>();
        }
        if (roomPoints == null)
        {
            roomPoints = new List<RoomPointDto>();
        }
        if (ShareMethods._aloneWallList == null)
        {
            ShareMethods._aloneWallList = new List<RoomWallDto>();
        }
        if (ShareMethods._outerWall == null)
        {
            ShareMethods._outerWall = new List<RoomWallDto>();
        }
        if (ShareMethods._interWall == null)
        {
            ShareMethods._interWall = new List<RoomWallDto>();
        }
    }

    /// <summary>
    /// Coroutine, so it must be started with StartCoroutine; the teardown is spread over many
    /// frames by the yield return 0 steps so no single frame does all the destruction. With
    /// isQuitUnity true it finishes by loading "Scene_Personal"; with false it stays in the scene
    /// and leaves an empty layout ready for the next house.
    /// </summary>
    public IEnumerator ClearCurrentProgramData(bool isQuitUnity)
    {
        WallCenterLineDrawScript.current.clearRealtionAthenaWalls();
        DrawHouseImage.current.oldWalls.Clear();
        CUserInterface.fnGetMemoryToIOS();
        // Memory is logged here and again near the end, so the two log lines show how much the
        // teardown released.
        Debug.Log("ClearCurrentProgramData 111 = " + ShareMethods.useMemoryInPadValue);
        DrawHouseV2SenseController.Instance.clearAllData();

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ClearCurrentProgramData  start");

        if (isQuitUnity)   //进入UnitySend接口 除非在加载provider接口时中断多次后关闭unity  否则会一直让JS等待
        {
            // Log writing is turned off when leaving Unity and turned on when only clearing for
            // another layout.
            ShareMethods.shareMethods.isU3DBeginWriteLog = false;
        }
        else
        {
            ShareMethods.shareMethods.isU3DBeginWriteLog = true;
        }

        DrawRoomScript.drawRoomScript.biaoChi.SetActive(true);
        //清空标尺里面加载的物体
        if (DrawRoomScript.drawRoomScript.biaoChi.transform.childCount > 0)
        {
            // Counts down because DestroyImmediate removes the child at once; going upward would
            // shift the remaining children to lower indices and skip every other one.
            for (int i = DrawRoomScript.drawRoomScript.biaoChi.transform.childCount - 1; i >= 0; i--)
            {
                GameObject go = DrawRoomScript.drawRoomScript.biaoChi.transform.GetChild(i).gameObject;
                DestroyImmediate(go);
            }
        }
        CSencesController.Instance.fnCancelDisplayBiaoChiTOU3D();
        DrawRoomScript.drawRoomScript.lockWallAndPoint = false;
        AccurateDrawShareMathods.current.showEditDoorWinHole3D = false;

        DownloadManage.downloadManage.clearSceneDeleteWaitingLoad();    //把场景中模型图片下载的函数清空
        StopAllCoroutines();
        // Moves the facsimile far away from the visible area instead of disabling it.
        GlobalObject.facsimileTexture.transform.localPosition = new Vector3(10000f, 10000f, 10000f);
        ShareMethods.shareMethods._2DModifyPro.Clear();
        ShareMethods.downloadedURL.Clear();//2D户型已经下载过的文件列表，清空  
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ClearCurrentProgramData  1");
        //如果同时在2D和3D中，适合编辑户型就会混乱
        ShareMethods.close3DScript();
        CHouse2D_API.open2DScript();
        // Clearing targetTexture makes camera2D render to the screen again instead of into a
        // texture.
        GlobalObject.camera2D.targetTexture = null;
        GlobalObject.camera2D.GetComponent<Camera>().enabled = true;
        GlobalObject.cameraRoam.SetActive(false);
        ShareMethods.is3D = false;
        ShareMethods.shareMethods.willDownloadedShiPin.Clear();
        DownloadAndCreateAssect.downloadAndCreateAssect.waitingLoadDic.Clear();
        DownloadAndCreateAssect.downloadAndCreateAssect._2DLoadingBoxDic.Clear();
        DownloadAndCreateAssect.downloadAndCreateAssect._3DLoadingBoxDic.Clear();
        DownloadAndCreateAssect.downloadAndCreateAssect.downLoadWallTextureGObjs.Clear();
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ClearCurrentProgramData  2");
        if (GlobalObject.mapPanelObj2D != null)
        {
            GlobalObject.mapPanelObj2D.SetActive(true);
        }
        
        CancelDragEnabled_True();//把开全景  拖拽灯光和家具进行解锁
        CHous3D_UndoAndRedo.Instance.fnDestroyListAll();    //目录3D撤销还原
        ShareMethods.shareMethods.set3DCameraTBOrbitEnabled(false);
        GlobalObject.camera3D.gameObject.GetComponent<TBOrbit>().isrotate = false;
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ClearCurrentProgramData  3");
        CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.ClearUndoAndRedo();
        // Gesture recognizers on the 2D house anchor are enabled and those on the CHouse3D object
        // are disabled, so taps, drags and long presses reach the 2D editor only. The pinch
        // recognizer is fetched singly, so the anchor must have one.
        foreach (DragRecognizer com in GlobalObject.houseAnchor.GetComponents<DragRecognizer>())
        {
            com.enabled = true;
        }
        foreach (TapRecognizer com in GlobalObject.houseAnchor.GetComponents<TapRecognizer>())
        {
            com.enabled = true;
        }
        foreach (LongPressRecognizer com in GlobalObject.houseAnchor.GetComponents<LongPressRecognizer>())
        {
            com.enabled = true;
        }
        GlobalObject.houseAnchor.GetComponent<PinchRecognizer>().enabled = true;

        // GameObject.Find returns null if no active object is named "CHouse3D", which would make
        // the following loops throw.
        GameObject cHouse3DGObj = GameObject.Find("CHouse3D");
        foreach (TapRecognizer com in cHouse3DGObj.GetComponents<TapRecognizer>())
        {
            com.enabled = false;
        }
        foreach (DragRecognizer com in cHouse3DGObj.GetComponents<DragRecognizer>())
        {
            com.enabled = false;
        }
        foreach (LongPressRecognizer com in cHouse3DGObj.GetComponents<LongPressRecognizer>())
        {
            com.enabled = false;
        }
        GlobalObject.camera3D.gameObject.SetActive(false);
        // Counting upward is fine here because Destroy is deferred to the end of the frame:
        // childCount and child indices do not change while the loop runs.
        for (int i = 0; i < GlobalObject.tijiaoxianParent.transform.childCount; i++)
        {
            GameObject go = GlobalObject.tijiaoxianParent.transform.GetChild(i).gameObject;
            Destroy(go);
            go = null;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ClearCurrentProgramData  4");
        // Waits for the helper coroutine to finish before ResetAccurateSettings, so the settings
        // are not reset while its objects are still being removed.
        yield return StartCoroutine(AccurateDrawCreateGObj.current.Clear2DAnd3DAllGObj());       //此处有yield
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ClearCurrentProgramData  5");
        AccurateDrawCreateGObj.current.ResetAccurateSettings();
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ClearCurrentProgramData  6");
        // Waiting one frame lets the deferred Destroy calls take effect and spreads the remaining
        // work over later frames.
        yield return 0;

        ////每次加载新的户型前清空 选择中组合家具的临时数据
        if (ShareMethods.shareMethods.currentGroupObjs != null && ShareMethods.shareMethods.currentGroupObjs.Count > 0)
        {
            ShareMethods.shareMethods.currentGroupObjs.Clear();
        }
        //每次加载新的笔刷住户型前清空 存储的组合家具数据
        if (ShareMethods.shareMethods.allGroupParentNodesIn2D != null && ShareMethods.shareMethods.allGroupParentNodesIn2D.Count > 0)
        {
            for (int i = 0; i < ShareMethods.shareMethods.allGroupParentNodesIn2D.Count; i++)
            {
                if (ShareMethods.shareMethods.allGroupParentNodesIn2D[i] != null)
                {
                    Destroy(ShareMethods.shareMethods.allGroupParentNodesIn2D[i]);
                }
            }
            ShareMethods.shareMethods.allGroupParentNodesIn2D.Clear();
        }
        if (ShareMethods.shareMethods.allGroupParentNodesIn3D != null && ShareMethods.shareMethods.allGroupParentNodesIn3D.Count > 0)
        {
            for (int i = 0; i < ShareMethods.shareMethods.allGroupParentNodesIn3D.Count; i++)
            {
                if (ShareMethods.shareMethods.allGroupParentNodesIn3D[i] != null)
                {
                    Destroy(ShareMethods.shareMethods.allGroupParentNodesIn3D[i]);
                }
            }
            ShareMethods.shareMethods.allGroupParentNodesIn3D.Clear();
        }
        // Hides the group delete button only if it is showing.
        if (GlobalObject.groupDeleteBtn.activeSelf)
        {
            GlobalObject.groupDeleteBtn.SetActive(false);
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ClearCurrentProgramData  8");
        yield return 0;

        //清空预留线
        for (int i = 0; i < GlobalObject.dingxianParent.transform.childCount; i++)
        {
            GameObject go = GlobalObject.dingxianParent.transform.GetChild(i).gameObject;
            Destroy(go);
            go = null;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ClearCurrentProgramData  9");
        yield return 0;
        //清空3d墙
        for (int i = 0; i < all3DWallParent.Count; i++)
        {
            GameObject go = all3DWallParent[i];
            if (go != null)
            {
                Destroy(go);
                go = null;
            }
        }
        all3DWallParent.Clear();
        yield return 0;
        //清空3d顶面
        for (int i = 0; i < all3DCeilingParent.Count; i++)
        {
            GameObject go = all3DCeilingParent[i];
            if (go != null)
            {
                Destroy(go);
                go = null;
            }
        }
        all3DCeilingParent.Clear();
        yield return 0;
        //清空3d地面
        for (int i = 0; i < all3DFloorParent.Count; i++)
        {
            GameObject go = all3DFloorParent[i];
            if (go != null)
            {
                Destroy(go);
                go = null;
            }
        }
        all3DFloorParent.Clear();
        yield return 0;
        //清空2D中的墙物体
        for (int i = 0; i < GlobalObject.houseAnchor.transform.childCount; i++)
        {
            GameObject go = GlobalObject.houseAnchor.transform.GetChild(i).gameObject;                                             //根据长度来区分门和墙还有地面
            if (go.name.Length > 20)     //大于20的是墙 地面 等
            {
                Destroy(go);
                go = null;
            }
        }
        yield return 0;
        for (int i = 0; i < GlobalObject.lines.transform.childCount; i++)
        {
            GameObject go = GlobalObject.lines.transform.GetChild(i).gameObject;                                             //根据长度来区分门和墙还有地面
            if (go.name.Length > 20)     //大于20的是墙 地面 等
            {
                Destroy(go);
                go = null;
            }
        }
        yield return 0;
        for (int i = 0; i < GlobalObject.points.transform.childCount; i++)
        {
            GameObject go = GlobalObject.points.transform.GetChild(i).gameObject;                                             //根据长度来区分门和墙还有地面
            // "DefGObj_horizontalLine" has 22 characters and would pass the length test, so it is
            // excluded by name and survives every clear.
            if (go.name.Length > 20 && go.name != "DefGObj_horizontalLine")     //大于20的是墙 地面 等
            {
                Destroy(go);
                go = null;
            }
        }
        yield return 0;
        for (int i = 0; i < GlobalObject.flools.transform.childCount; i++)
        {
            GameObject go = GlobalObject.flools.transform.GetChild(i).gameObject;                                             //根据长度来区分门和墙还有地面
            if (go.name.Length > 20)     //大于20的是墙 地面 等
            {
                Destroy(go);
                go = null;
            }
        }
        yield return 0;
        //清空2D中的家具物体
        for (int i = 0; i < GlobalObject.furniturePanel.transform.childCount; i++)
        {
            GameObject go = GlobalObject.furniturePanel.transform.GetChild(i).gameObject;                                             //根据长度来区分门和墙还有地面
            if (go.name.Length > 20)     //大于20的是墙 地面 等
            {
                Destroy(go);
                go = null;
            }
        }
        yield return 0;
        //清空2D吊顶
        for (int i = 0; i < GlobalObject.CeilingPartitionParent.transform.childCount; i++)
        {
            GameObject go = GlobalObject.CeilingPartitionParent.transform.GetChild(i).gameObject;
            if (go.name.Length > 20)     //大于20的是墙 地面 等
            {
                Destroy(go);
                go = null;
            }
        }
        yield return 0;
        //清空建议图片
        CHouse2D.cHouse2D.fnStopDownloadSheel();
        for (int i = 0; i < CHouse3D_DragObject.current.gaBoxTempList.Count; i++)
        {
            GameObject go = CHouse3D_DragObject.current.gaBoxTempList[i];
            if (go != null)
            {
                Destroy(go);
                go = null;
            }
        }
        yield return 0;
        for (int i = 0; i < CHouse2D.cHouse2D.gaLoadBox2DList.Count; i++)
        {
            GameObject go = CHouse2D.cHouse2D.gaLoadBox2DList[i];
            if (go != null)
            {
                Destroy(go);
                go = null;
            }
        }
        yield return 0;
        //清除偏移量记录
        ShareMethods.overlapProductList.Clear();
        //清除贴图
        foreach (string key in ShareMethods.shareMethods.loaderObjectDic.Keys)  // loaderObjectDic清空存储模型的集合
        {
            UnityEngine.Object loadedObject = ShareMethods.shareMethods.loaderObjectDic[key];
            if (loadedObject != null)
            {
                loadedObject = null;
            }
        }
        // Clearing the dictionary drops its references to the loaded objects.
        ShareMethods.shareMethods.loaderObjectDic.Clear();
        yield return 0;
        foreach (string key in ShareMethods.shareMethods.textureAssetDic.Keys)
        {
            Texture2D t2d = ShareMethods.shareMethods.textureAssetDic[key];
            if (t2d != null)
            {
                t2d = null;
            }
        }
        // Textures are only removed from the cache here, not destroyed.
        ShareMethods.shareMethods.textureAssetDic.Clear();
        yield return 0;
        foreach (string key in ShareMethods.loadedMaterial.Keys)
        {
            Material material = ShareMethods.loadedMaterial[key];
            if (material != null)
            {
                // Materials, unlike the textures above, are destroyed at once; passing true lets
                // DestroyImmediate destroy asset objects as well.
                DestroyImmediate(material, true);
                material = null;
            }
        }
        ShareMethods.loadedMaterial.Clear();
        yield return 0;
        // Two yields in a row wait two frames before the next step.
        yield return 0;
        // The stored data list is cleared along with the objects built under yaoXianParent.
        DownloadAndCreateAssect.downloadAndCreateAssect.allYaoXianDtoList.Clear();
        for (int i = 0; i < GlobalObject.yaoXianParent.transform.childCount; i++)
        {
            GameObject go = GlobalObject.yaoXianParent.transform.GetChild(i).gameObject;
            if (go != null)
            {
                Destroy(go);
                go = null;
            }
        }
        //清除波打线
        yield return 0;
        // Both the 3D and the 2D parents of the BoDaXian objects have their children destroyed.
        for (int i = 0; i < GlobalObject.boDaXianParent.transform.childCount; i++)
        {
            GameObject go = GlobalObject.boDaXianParent.transform.GetChild(i).gameObject;
            if (go != null)
            {
                Destroy(go);
                go = null;
            }
        }
        yield return 0;
        for (int i = 0; i < GlobalObject.BoDaXianParent_2D.transform.childCount; i++)
        {
            GameObject go = GlobalObject.BoDaXianParent_2D.transform.GetChild(i).gameObject;
            if (go != null)
            {
                Destroy(go);
                go = null;
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ClearCurrentProgramData  11");
        yield return 0;
        // These lists are emptied in place rather than replaced, so other holders of the same list
        // objects also see them empty.
        FurnitureInfoList.Clear();        //墙孔数据刷新
        clockwisePoints.Clear();        //顺时针点集合刷新
        roomPoints.Clear();        //己加载的房间数据对象刷新
        ShareMethods._aloneWallList.Clear();
        ShareMethods._outerWall.Clear();
        ShareMethods._interWall.Clear();
        // The 2D display scale is reset to 0.75 for the next layout.
        DrawRoomScript.drawRoomScript.setCur2DDisplayScale(0.75f);
        // Provider version 2 loads an empty layout (empty solution data, solution ID 0) and waits
        // for it to finish. Other versions pass null and do not wait, so the rest of this method
        // runs while that coroutine is still going.
        if (ShareMethods.currentProgramData.ProviderVersion == 2)
        {
            PlayU3DData emptyLayoutData = JsonMapper.ToObject<PlayU3DData>("{\"houseLayoutSolutionData\":\"\",\"houseLayoutSolutionID\":0}");
            yield return StartCoroutine(DrawRoomScript.drawRoomScript.CurrentProgramDataJsonToObject(emptyLayoutData, true));
        }
        else
        {
            StartCoroutine(DrawRoomScript.drawRoomScript.CurrentProgramDataJsonToObject(null, true));
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ClearCurrentProgramData  12");

        CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.ClearUndoAndRedo();      //撤销还原进行清除
        CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.ClearUndoAndRedo();      //【再次撤销】：清除【压入】列表 【还原】列表
        // Both record flags are cleared and the 3D undo lists are destroyed again, after the empty
        // layout load, so nothing from that load remains undoable.
        CHous3D_UndoAndRedo.isRecordHave3D = false;
        CHouse2D_UndoAndRedo.isRecordHave2D = false;
        CHous3D_UndoAndRedo.Instance.fnDestroyListAll();    //目录3D撤销还原

        // 3D measurement is switched off and its lines and bounds emptied; a new OnWallLineJoint
        // replaces the old one instead of being reset.
        DrawWallSizeInfo.showWallSize = false;
        DrawWallSizeInfo.showObjectBounds = false;
        DrawWallSizeInfo.wallSizeLines.Clear();
        DrawWallSizeInfo.wallLineJoint = new OnWallLineJoint(); //   目录3D添加测量功能
        DrawWallSizeInfo.furnitureBounds.Clear();

        // The same reset for 2D measurement, using the static flag and the instance's own flag and
        // list.
        DrawLineTo2D.showObjectBounds = false;
        DrawLineTo2D.current.showWallSize = false;
        DrawLineTo2D.current.wallSizeLines.Clear();
        DrawLineTo2D.wallLineJoint = new OnWallLineJoint();   //   目录2D添加测量功能        
        DrawLineTo2D.furnitureBounds.Clear();

        // Rotation of the facsimile and its rotate handle is reset to zero and the handle hidden.
        GlobalObject.facsimileTexture.transform.localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
        GlobalObject.RotateFacsimile.transform.localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
        GlobalObject.RotateFacsimile.SetActive(false);

        // The ruler and its two drag points are put back at their start positions, the points 171
        // units either side of the ruler's origin, and then hidden.
        GlobalObject.bilichiObj.transform.localPosition = new Vector3(0f, 0f, 0f);
        GlobalObject.leftDragPointObj.transform.localPosition = new Vector3(-171f, 0f, 0f);
        GlobalObject.rightDragPointObj.transform.localPosition = new Vector3(171f, 0f, 0f);
        GlobalObject.bilichiObj.SetActive(false);       //禁用标尺
        GlobalObject.leftDragPointObj.SetActive(false);
        GlobalObject.rightDragPointObj.SetActive(false);

        // The wall and point selection markers are moved far off rather than hidden.
        GlobalObject.wallChooseState.transform.localPosition = new Vector3(10000f, 1000f, 1000f);
        GlobalObject.pointChooseState.transform.localPosition = new Vector3(10000f, 1000f, 1000f);

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ClearCurrentProgramData  13");
        // Removing MeshFilter and MeshRenderer leaves the facsimile with no mesh until one is
        // built again; facsimileState is set false to match.
        if (GlobalObject.facsimileTexture.GetComponent<MeshFilter>() != null)
        {
            Destroy(GlobalObject.facsimileTexture.GetComponent<MeshFilter>());
        }
        if (GlobalObject.facsimileTexture.GetComponent<MeshRenderer>() != null)
        {
            Destroy(GlobalObject.facsimileTexture.GetComponent<MeshRenderer>());
        }
        DrawRoomScript.drawRoomScript.facsimileState = false;
        // The child named "RoomOcclusionCulling" under the house anchor is found by name and
        // destroyed if present.
        GameObject roomOcclusionCulling = ShareMethods.GetSubGameObjectBySubName(GlobalObject.houseAnchor, "RoomOcclusionCulling");
        if (roomOcclusionCulling != null)
        {
            Destroy(roomOcclusionCulling);
        }
        FastLoadShowRoom.current.isFastLoad = false;
        isShowHideInterWall = false;            //隐藏内墙功能加载下一个户型的时候都初始化

        // Room drawing is ended in both its normal and rectangle modes, and the room and product
        // counters restart at 0.
        DrawRoomScript.drawRoomScript.facsimileStart = false;
        DrawRoomScript.drawRoomScript.EndDrawRoom();
        DrawRoomScript.drawRoomScript.EndRectDrawRoom();
        DrawRoomScript.drawRoomScript.recordRoomNumber = 0;
        DrawRoomScript.drawRoomScript.recordProductNumber = 0;                  //家具使用数量 产品示例：方家具

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ClearCurrentProgramData  14");
        AccurateDrawCreateGObj.current.LeftSanJiaoPrefab.SetActive(false);
        AccurateDrawCreateGObj.current.RightSanJiaoPrefab.SetActive(false);
        recordProductNumber = 0;                                                //家具使用数量 功能示例：贝塞尔曲线家具以简洁模式使用
        AccurateDrawShareMathods.current.isForceSetwalllength = false;        //用来标示摄入强制修改墙长度
        // Only provider version 2 reports "0" for whole-house wall setting, matching the version
        // check above.
        if (ShareMethods.currentProgramData.ProviderVersion == 2)
        {
            CSencesController.Instance.curIsSettingRoomAllWalls("0");             //是否正在设置全屋的墙
        }
        // Suggested closing points are cleared only when ClosePaths exists.
        if (DrawHouseImage.current.ClosePaths != null)
        {
            CustomDrawCreateObj.instance.clearSuggestionClosingPoints(DrawHouseImage.current.ClosePaths);
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ClearCurrentProgramData  15");
        // The anchor is reset to scale 1 at the origin first, and houseAnParent then copies its
        // values, so this order is needed for both to end up equal.
        DrawRoomScript.drawRoomScript.curScaleSize = 1f;
        GlobalObject.houseAnchor.transform.localScale = new Vector3(1f, 1f, 1f);
        GlobalObject.houseAnchor.transform.localPosition = new Vector3(0, 0, 0);
        DrawRoomScript.drawRoomScript.houseAnParent.transform.localScale = GlobalObject.houseAnchor.transform.localScale;
        DrawRoomScript.drawRoomScript.houseAnParent.transform.localPosition = GlobalObject.houseAnchor.transform.localPosition;

        // Waits for clearMyMemory, then forces a garbage collection and pauses one second before
        // reporting the end of the clear.
        yield return StartCoroutine(ShareMethods.shareMethods.clearMyMemory());
        System.GC.Collect();                                            //强制性垃圾回收
        yield return new WaitForSeconds(1f);
        CSencesController.Instance.fnClearCurrentProgramDataEmd();
        CUserInterface.fnGetMemoryToIOS();
        Debug.Log("ClearCurrentProgramData 222 = " + ShareMethods.useMemoryInPadValue);
        // Counters are reset after the pause so the next layout starts numbering from 0.
        AccurateDrawShareMathods.current.addMarkByDataNum = 0;
        DrawRoomScript.drawRoomScript.isFirstPreservation = 0;

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ClearCurrentProgramData  end");

        // When quitting, Loom.initialized is reset before LoadScene; loading a scene this way
        // unloads the current scene, including this object.
        if (isQuitUnity)
        {
            Loom.initialized = false;
            SceneManager.LoadScene("Scene_Personal");
        }
    }

    void OnGUI()
    {
    }


    public Vector3 mainCameraTargetOldPos = new Vector3(0.0f, 0.0f, 0.0f);    //数据值未使用

    [HideInInspector]
    public string my3DMarkingLineSize = "0";        //数据值未使用

    [HideInInspector]
    public OriginalRoomLight originalRoomLightData = new OriginalRoomLight();

    /// <summary>
    /// Fields below belong to 3D camera and scale handling and to 2D wall refreshing; none of them
    /// is reset by ClearCurrentProgramData.
    /// </summary>
    private int arount = 1;
    private Vector3 mouseLastPoint = new Vector3();
    private float scaleChangeNum = 0.5f;
    private float curScaleSize = 1.0f;                       //3d房间的大小
    [HideInInspector]
    public float camera3DmaxScaleSize = 20f;                 //3D放大范围

    Dictionary<string, string> refulshWallMeshInRoom = new Dictionary<string, string>();    //刷新取集合的一面墙的集合，用来排除重复墙面
    List<Vector2> refulshWallAllRoomPoints = new List<Vector2>();                           //刷新平面墙时使用的点集合
    Dictionary<string, List<Vector2>> refulshWallRoomPointsDic = new Dictionary<string, List<Vector2>>();   //刷新平面墙时使用的family点集
    [HideInInspector]
    public string alreadydetectionwall = string.Empty;              // 刷新2d地面的时候只魂侧翻转的墙还有空墙刷新。

    //************************************画波打线相关*********************************************//
    string _logStr = string.Empty;
    public List<BoDaXianPointDto> boDaXianPointList = new List<BoDaXianPointDto>();          //波打线特有，存储所有波打线出来的点
    public List<BoDaXianWallDto> boDaXianWallList = new List<BoDaXianWallDto>();             //波打线特有，存储所有墙面集合

    [HideInInspector]
    public List<GameObject> waitingSetTexGObjs = new List<GameObject>();
}
