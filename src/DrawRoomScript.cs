/*
 * Runs the 2D floor-plan drawing scene and turns scan requests from a TCP link into saved house
 * layouts. Awake publishes the single instance through the static drawRoomScript, and Start builds
 * the math helper, a LocalPoint anchor and the tap settings. Update polls each frame for several
 * things: a pending scan request left by readScanningData, the end of the asset download queue,
 * mouse buttons, and hover feedback for points and walls. readScanningDataByDto runs one request
 * in order: reset the project defaults, build the house, capture a square screenshot and sample
 * its colors, write the result JSON, clear the scene, then reply over TCP. In local test mode it
 * instead moves on to the next file.
 */
using UnityEngine;
using System;
using System.IO;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using Newtonsoft.Json;
using LantaviaUnityShare;
using ZXing;
using System.Timers;
using ZXing.QrCode;

public partial class DrawRoomScript : MonoBehaviour {
    [HideInInspector]
    public LantaviaUnityShare.MathD shareMathD;
    [HideInInspector]
    public List<RoomPointDto> closePoints = new List<RoomPointDto>();
    public GameObject mianGuang_Heng;
    public GameObject mianGuang_Shu;
    public GameObject mianGuang_Qiu;
    public GameObject SheDeng;
    public GameObject wallSelectAlertAnimationPrefab;
    public GameObject pointPrefab;
    public GameObject wallPrefab;
    public GameObject houseParent;
    public GameObject floorPrefab;
    public GameObject biaoChiPrefab;
    public GameObject biaoChi;
    public GameObject floors;
    public GameObject horizontalLine;
    public GameObject verticalLine;
    [HideInInspector]
    public float curScaleSize = 1;
    [HideInInspector]
    public float minScaleSize = 0.15f;
    [HideInInspector]
    public float maxScaleSize = 10f;
    [HideInInspector]
    public List<RoomPointDto> drawRoomFourPointList = new List<RoomPointDto>();
    [HideInInspector]
    public Vector2 drawRoomBeginPoint = new Vector2();

    //内墙，中线墙，外墙
    WallMarkingLine wallMarkingLineType = WallMarkingLine.CenterWall;
    /// <summary>
    /// Set in Awake; readScanningDataByDto writes its status text through this static reference
    /// rather than through this.
    /// </summary>
    public static DrawRoomScript drawRoomScript;
    //数据库置，2D测试id
    string _2DTestProID = "0";
    static System.Timers.Timer objTimer;
    // The point the chain being drawn ends at: DORBERIX.DrawRoom keeps it, this is its point's data.
    public RoomPointDto _lastPoint
    {
        // Each read looks the point data up again by GUID, so the result follows the current
        // project data. A null lastPoint gives null, and assigning null clears lastPoint.
        get { return DORBERIX.DrawRoom.lastPoint == null ? null : ShareMethods.GetPointDataByGUID(DORBERIX.DrawRoom.lastPoint.GUID); }
        set { DORBERIX.DrawRoom.lastPoint = value == null ? null : AthenaPoint.getAthenaPointByGUID(value.gUID); }
    }
    public GameObject followMouseGObj;
    [HideInInspector]
    public bool isOverlapPoint;
    [HideInInspector]
    public RoomPointDto overlapPoint;
    [HideInInspector]
    public bool isMovePointOrWall;
    [HideInInspector]
    public bool isDrawRoom;
    [HideInInspector]
    public bool isAddClosePoints;
    [HideInInspector]
    public bool isDrawRectRoom;
    int overlapDifference = 20;
    Vector3 mouseLastPoint = new Vector3(0, 0, 0);
    [HideInInspector]
    public bool isMouseLeftBtnClick = true;
    [HideInInspector]
    public bool IsLengthShow = true;
    public bool IsUserCntrol = true;
    /// <summary>
    /// While true, Update lets the middle button drag a product, and a right click or the y key
    /// ends the placement.
    /// </summary>
    bool isCreate;

    //TCP
    [HideInInspector]
    public string tcpInputStr = string.Empty;
    [HideInInspector]
    public string tcpRetrunStr = string.Empty;

    [HideInInspector]
    public string readScanningStatusStr = string.Empty;
    [HideInInspector]
    public string tcpStatusStr = string.Empty;
    [HideInInspector]
    public bool beginReadScanning = false;
    public TCPScriptV2 tcpScriptV2;
    /// <summary>
    /// When true, readScanningDataByDto sends no TCP reply and instead calls testLocalHouseJson,
    /// which works through testLocalHouseJsons one file at a time using curTestLocalHouseJsonNum as
    /// the index.
    /// </summary>
    bool isTestLocalHouseJson = false;
    List<FileInfo> testLocalHouseJsons;
    int curTestLocalHouseJsonNum = 0;
    int testmirror_2DDoor;
    /// <summary>
    /// The pending scan request; Update starts work on it only while beginReadScanning is false,
    /// and the request is set back to null when the work ends or when its input file fails to load.
    /// </summary>
    ExportUnityDataDto curExportUnityDataDto = null;

    [HideInInspector]
    public AppMode AppCurrentMode;
    [HideInInspector]
    public List<string> wallCategorys = new List<string>();
    public CHouse3D cHouse3D;
    [HideInInspector]
    public bool isAdsorbsWall = false;
    [HideInInspector]
    public GameObject adsorbsWallObj = null;
    bool isSaving = false;
    public int isFirstPreservation = 0;

    private List<TransformationHouseLayoutData> transformationGUIDs = new List<TransformationHouseLayoutData>();

    [HideInInspector]
    public bool isDragCameraLocation = false;
    [HideInInspector]
    public string UserCompanyRange;
    [HideInInspector]
    public bool userFingerDownV2;
    [HideInInspector]
    public Vector2 fingerDownV2 = Vector2.zero;
    [HideInInspector]
    public bool facsimileState;
    [HideInInspector]
    public bool isLinmoDrag;
    [HideInInspector]
    public bool IsAreaShow = false;
    [HideInInspector]
    public GameObject gaOrigenPoint = null;
    bool isMove = false;
    //是否是手机端
    [HideInInspector]
    public bool isUnityMobileUI = false;
    float scaleChangeNum = 0;
    GameObject localPointGObj;
    /// <summary>
    /// Rewritten by OnGUI on every GUI event, so it reflects the most recent event only.
    /// </summary>
    bool isMouseScrollWhell = false;
    [HideInInspector]
    public bool facsimileStart = false;
    float facsimileImgWidth;
    float facsimileImgHeight;
    ChangeDoorWin cChangeDoorWin;

    public bool isPinch = false;
    bool isFingerDown = false;
    List<string> Go3DIsCreateDoorWin = new List<string>();
    List<RoomDto> dontRenderRoom = new List<RoomDto>();

    [HideInInspector]
    public bool beginLoad;
    [HideInInspector]
    public bool isLoadHouseFromData = false;
    [HideInInspector]
    public bool loadScene = false;

    public int recordProductNumber = 0;
    public int recordRoomNumber = 0;

    RoomPointDto _curMoveWallLastBeginPoint;
    RoomPointDto _curMoveWallLastEndPoint;

    public int currentRoomChooseNumber = 0;
    private bool curIsLongPress;
    bool isSetFirstPoint;
    public bool isBeiZhuLabelTag = false;

    private int curDragType = 0;
    [HideInInspector]
    public bool isDoubleDrag = false;
    [HideInInspector]
    public bool isBeginDrag = false;
    [HideInInspector]
    public bool isDragWall;
    [HideInInspector]
    public bool isDragFurniture;
    [HideInInspector]
    public bool isFineTuningWallAndPoint = false;
    [HideInInspector]
    public GameObject weldefenGObj = null;

    public GameObject currentChooseWall;
    public GameObject currentChooseFloor;
    public GameObject currentChooseRoom;
    public GameObject currentChooseProduct;
    public GameObject currentChoosePoint;
    [HideInInspector]
    public bool lockWallAndPoint = false;
    [HideInInspector]
    public List<D3ProductScreenshotRelationshipDto> origenSenolutionTextures = null;

    private CHouse2D cHouse2D;
    [HideInInspector]
    public bool isBeginFacsimileScanning;

    public CHouse3D_Set3DCameraTarget cHouse3D_Set3DCam;

    public Transform houseAnParent;

    [HideInInspector]
    public bool isAccurateDrawRoom = false;
    float facsimileAngle = 0;

    [HideInInspector]
    public Color facsimileWallColor = new Color(1f, 188f / 255f, 89f / 255f);
    public Color defaultWallColor = new Color(133f / 255f, 133f / 255f, 133f / 255f, 1f);
    [HideInInspector]
    public Color defaultWallColor2D = new Color(1f, 0.4f, 0f);
    List<RoomPointDto> rightAnglePoints = new List<RoomPointDto>();
    bool moveWallCreatBeginPoint = true;
    bool moveWallCreatEndPoint = true;
    Dictionary<string, Dictionary<string, string>> oldWallTex = new Dictionary<string, Dictionary<string, string>>();
    List<string> oldWallTexkeyStr = new List<string>();
    Dictionary<string, float> customImageDic = new Dictionary<string, float>();
    public float numScale = 1.5f;
    Vector2 fingerTwoFirstPoint = Vector2.zero;
    Vector2 fingerTwoSecondPoint = Vector2.zero;

    // 记录图纸贴图结果，放大镜显示
    private GameObject _newBiaoChi;
    private GameObject _newBiaoChi1;
    public GameObject magnifierObj = null;
    public Camera magnifyCamera = null;

    /// <summary>
    /// Runs before any Start, so other scripts can reach drawRoomScript from their own Start.
    /// </summary>
    void Awake() {
        drawRoomScript = this;
    }

    /// <summary>
    /// Acts only when scene index 1 loads, outside the mobile UI and on Windows or macOS players or
    /// editors. After the design button, a non-YeZhu identity opens the save panel and YeZhu waits
    /// through WaitToLoadPanel, and both then set the database. Otherwise the scene is marked as
    /// returning to 2D, loading and logging are switched on, and the project list loads after a
    /// one-second delay.
    /// </summary>
    void OnLevelWasLoaded(int level) {
        if (level == 1) {
            if (!isUnityMobileUI) {
                if (Application.platform == RuntimePlatform.WindowsPlayer ||
                    Application.platform == RuntimePlatform.OSXPlayer ||
                    Application.platform == RuntimePlatform.WindowsEditor ||
                    Application.platform == RuntimePlatform.OSXEditor) {

                    if (PCController.isDesignBtnClick) {
                        if (ZFTools.PersonIdentity != CustomerIdentity.YeZhu) {
                            SaveSolutionPanel.Instance.Open();
                        } else {
                            StartCoroutine(WaitToLoadPanel());
                        }
                        CUserInterface.userInterface.fnSetDataBase(PCDatabase.pcDBPath);
                    } else {
                        LoadingPanel.loadingPanel.BackTo2D = true;
                        CUserInterface.fnSetLoading("1");
                        CUserInterface.userInterface.fnSaveLogSet("true");
                        StartCoroutine(PCLoadScene());
                    }
                }
            }
        }
    }

    /// <summary>
    /// Shows the loading panel for one second, then sends BeginDesign a LitJson string holding only
    /// the current company range type.
    /// </summary>
    IEnumerator WaitToLoadPanel() {
        ZFTools.OpenLoadingPanel("正在加载");
        yield return new WaitForSeconds(1);
        ZFTools.CloseLoadingPanel();
        DesingInfoData dto = new DesingInfoData();
        dto.CompanyRangeType = PCController.CurrentRangeType;
        string json = LitJson.JsonMapper.ToJson(dto);
        CUserInterface.userInterface.BeginDesign(json);
    }

    /// <summary>
    /// Waits one second, then sets the database before loading the layout, because the load call
    /// comes after fnSetDataBase.
    /// </summary>
    IEnumerator PCLoadScene() {
        yield return new WaitForSeconds(1);
        CUserInterface.userInterface.fnSetDataBase(PCDatabase.pcDBPath);
        CUserInterface.userInterface.fnLoadProgectList(PCController.curHouseLayoutJson);
    }

    /// <summary>
    /// The frame rate is raised to 144 while this object is enabled and put back to 60 in
    /// OnDisable; both methods reset the downto45 and downto30 counters, and only this one checks
    /// shareMethods for null first.
    /// </summary>
    void OnEnable() {
        Application.targetFrameRate = 144;
        if (ShareMethods.shareMethods != null) {
            ShareMethods.shareMethods.downto45 = 0;
            ShareMethods.shareMethods.downto30 = 0;
        }
    }

    void OnDisable() {
        Application.targetFrameRate = 60;
        ShareMethods.shareMethods.downto45 = 0;
        ShareMethods.shareMethods.downto30 = 0;
    }
    static Dictionary<string, int> aqj = null;
    /// <summary>
    /// The MathD instance must be started before any mouse hit calculation, as the existing note
    /// says. LocalPoint is made a child of houseParent at local origin with unit scale. HouseAnchor
    /// and Initial are found by name, and each TapRecognizer on HouseAnchor gets a 0.3 second limit
    /// between taps.
    /// </summary>
    void Start() {
        ZFTools.setShowWallSelectAlertStringStatus(1);
        // 初始化MathD，不然鼠标碰撞计算会有异常
        shareMathD = new MathD();
        shareMathD.startMathD();

        IsUserCntrol = true;
        localPointGObj = new GameObject();
        localPointGObj.name = "LocalPoint";
        localPointGObj.transform.parent = houseParent.transform;
        localPointGObj.transform.localPosition = new Vector3(0, 0, 0);
        localPointGObj.transform.localScale = new Vector3(1, 1, 1);
        cHouse2D = GameObject.Find("HouseAnchor").GetComponent<CHouse2D>();
        cChangeDoorWin = GameObject.Find("Initial").GetComponent<ChangeDoorWin>();
        // 墙体标线
        MarkWallCenter();
        // 设置 TapRecognizer 
        GameObject houseAnchorObj = GameObject.Find("HouseAnchor");
        if (houseAnchorObj != null) {
            if (houseAnchorObj.GetComponents<TapRecognizer>() != null) {
                TapRecognizer[] taps = houseAnchorObj.GetComponents<TapRecognizer>();
                foreach (TapRecognizer tap in taps) {
                    tap.MaxDelayBetweenTaps = 0.3f;
                }
            }

        }
    }
    /// <summary>
    /// Sets the same version and provider type values that readScanningDataByDto writes at the
    /// start of each scan.
    /// </summary>
    public void changeVersionTo1() {
        ShareMethods.currentProgramData.ProviderVersion = 1;
        ShareMethods.currentProgramData.basicsProviderType = 1;
    }

    /// <summary>
    /// OnGUI can run several times per frame, so Update sees the scroll state of the last event
    /// handled.
    /// </summary>
    void OnGUI() {
        Event e = Event.current;
        if (e != null) {
            isMouseScrollWhell = e.isScrollWheel;  //是否是滚轮滚动    是返回true
        }
    }
   

    void Update() {
        // A scan request that the TCP thread kept (readScanningData) is read here, on the main thread.
        if (curExportUnityDataDto != null && !beginReadScanning) {
            // Set before parsing so that the next frame does not start a second coroutine for the
            // same request while this one is running.
            beginReadScanning = true;
            try {
                // The input file is read in one call on the main thread; an I/O failure or a JSON
                // failure both end up in the catch below.
                ScanningDtoV2 dto = JsonConvert.DeserializeObject<ScanningDtoV2>(File.ReadAllText(curExportUnityDataDto.InputJsonFileFullName));
                StartCoroutine(readScanningDataByDto(dto, curExportUnityDataDto.OutputSolutionImageFileFullName, curExportUnityDataDto.OutputSolutinJsonFileFullName));
            }
            catch (Exception ex) {
                // A file that does not read is answered as the link's other errors; the next request is taken.
                curExportUnityDataDto = null;
                tcpScriptV2._tcpSendMessage(false, ex.Message);
            }
        }
        //读取房间
        if (beginLoad) {
            // Loading counts as finished once the waiting dictionary has no keys. The crash GUID
            // and load flags are then cleared, and when loadScene is set the end-of-load callback
            // runs, 3D grouping starts as a coroutine in 3D mode, and 2D grouping runs at once.
            if (DownloadAndCreateAssect.downloadAndCreateAssect.waitingLoadDic.Keys == null || DownloadAndCreateAssect.downloadAndCreateAssect.waitingLoadDic.Keys.Count <= 0) {
                ShareMethods.currentProgramData.CrashGUID = null;
                beginLoad = false;
                isLoadHouseFromData = false;
                if (loadScene) {
                    ShareMethods.shareMethods.AddLogStrMessage("加载完成回调iOS方法 fnLoadHouseEnd");
                    CSencesController.Instance.fnLoadHouseEnd();
                    if (ShareMethods.is3D) {
                        ShareMethods.shareMethods.AddLogStrMessage("加载完成回调iOS方法 ShareMethods.is3D fnSetLoading");
                        CUserInterface.fnSetLoading("0");
                        //3D模型加入组
                        StartCoroutine(setGroupLevel3D(true));
                    }
                    setGroupLevel2D(true);
                }

                // On devices other than iPad, macOS and Windows the loading indicator is hidden
                // whether or not loadScene was set.
                if (ShareMethods.curDeviceType != MyDeviceType.iPad &&
                    ShareMethods.curDeviceType != MyDeviceType.MacOS &&
                    ShareMethods.curDeviceType != MyDeviceType.Windows) {
                    CUserInterface.fnSetLoading("0");
                }
            }
        }

        if (Input.GetMouseButtonUp(0)) {
            isMouseLeftBtnClick = true;
        }

        if (Input.GetMouseButtonUp(1)) {
            isMouseLeftBtnClick = false;
        }

        if (isCreate) {
            //滚轮中键按下
            if (Input.GetMouseButton(2)) {
                // Runs on every frame the middle button is held, so the dragged product follows
                // the pointer.
                DragProductToU3D.dragProductToU3D.moveDrag(Input.mousePosition, false);
            }
            //鼠标右键点击
            if (Input.GetMouseButton(1)) {
                isCreate = false;
                // The reply joins the test product id and the pointer position with underscores;
                // with id "0" and the pointer at 512,300 it reads "0_512_300". Non-integral
                // coordinates keep their decimals.
                string returnStr = string.Format("{0}_{1}_{2}", _2DTestProID, Input.mousePosition.x, Input.mousePosition.y);
                CSencesController.Instance.fnUserReleaseEvent2D(returnStr);
            }

            //键盘y键按下
            if (Input.GetKeyDown("y")) {
                isCreate = false;
                string returnStr = string.Format("{0}_{1}_{2}", _2DTestProID, Input.mousePosition.x, Input.mousePosition.y);
                CSencesController.Instance.fnUserReleaseEvent2D(returnStr);
            }
        }
        //2D模式且为画房间模式
        if (isDrawRoom || isDrawRectRoom) {
            isOverlapPoint = false;
            overlapPoint = null;
            isAdsorbsWall = false;
            if (!ShareMethods.CheckPlatformIsiOS()) {
                Vector3 mouseScreenPos = Input.mousePosition;
                Vector3 mouseWorldPos = GlobalObject.camera2D.ScreenToWorldPoint(mouseScreenPos);
                followMouseGObj.transform.position = mouseWorldPos;
                CheckPointOverlapAndHorizontalAndVertical();
            }
            else {
                Vector3 mouseScreenPos = Input.mousePosition;
                Vector3 mouseWorldPos = GlobalObject.camera2D.ScreenToWorldPoint(mouseScreenPos);
                followMouseGObj.transform.position = mouseWorldPos;
                CheckPointOverlapAndHorizontalAndVertical();
            }

        }
        else if (!ShareMethods.isDragWallandPoint) {
            if (!ShareMethods.CheckPlatformIsiOS()) {
                Ray ray = UICamera.mainCamera.ScreenPointToRay(Input.mousePosition);
                RaycastHit hitInfo;
                if (Physics.Raycast(ray, out hitInfo)) {
                    if (hitInfo.collider != null) {
                        Vector3 posV3;
                        posV3 = new Vector3();
                        if (hitInfo.collider.CompareTag("Wall")) {
                            posV3 = GlobalObject.lines.transform.InverseTransformPoint(hitInfo.point);
                            // Wall colliders are looked up by their object name, so a wall
                            // GameObject's name is used as its wall GUID.
                            RoomWallDto wallItemDto = ShareMethods.GetWallDataByGUID(hitInfo.collider.name);
                            Vector2 beginPoint = new Vector2();
                            Vector2 endPoint = new Vector2();
                            if (wallItemDto != null) {
                                RoomPointDto beginRoomPointDto = null;
                                RoomPointDto endRoomPointDto = null;
                                // Both end points come back through out parameters; when the wall
                                // record is missing, beginPoint and endPoint stay at zero.
                                ShareMethods.GetWallBeginAndEndPoint(wallItemDto, out beginRoomPointDto, out endRoomPointDto);
                                if (beginRoomPointDto != null) {
                                    beginPoint = new Vector2((float)beginRoomPointDto.x, (float)beginRoomPointDto.y);
                                    endPoint = new Vector2((float)endRoomPointDto.x, (float)endRoomPointDto.y);
                                }
                            }
                            //到始点角度
                            float _angleBegin = shareMathD.anglefromLine(beginPoint, endPoint);
                            GlobalObject.point_choosestate.transform.localPosition = new Vector3(10000, 10000, 10000);
                        }
                        else if (hitInfo.collider.CompareTag("Point")) {
                            // The hit point is converted into the local space of the points
                            // container, because the marker is placed with localPosition in that
                            // space.
                            posV3 = GlobalObject.points.transform.InverseTransformPoint(hitInfo.point);
                            GlobalObject.point_choosestate.transform.localPosition = new Vector3(posV3.x, posV3.y, -8);
                        }
                        else {
                            GlobalObject.point_choosestate.transform.localPosition = new Vector3(10000, 10000, 10000);
                        }
                    }
                    else {
                        GlobalObject.point_choosestate.transform.localPosition = new Vector3(10000, 10000, 10000);
                    }
                }

            }
        }
    }

    /// <summary>
    /// Only records the request; Update starts the work on the next frame, where Unity calls such
    /// as StartCoroutine and file reads for the scan are run.
    /// </summary>
    public void readScanningData(ExportUnityDataDto dto) {
        curExportUnityDataDto = dto;
    }

    /// <summary>
    /// Returns without doing anything once the index reaches the file count. The output paths come
    /// from the input name, so "a-result.json" gives "a-result-unity.jpg" and
    /// "a-result-unity.json". The index moves up after the coroutine starts, so the status line
    /// shows the zero-based position of the current file.
    /// </summary>
    void testLocalHouseJson() {
        if (curTestLocalHouseJsonNum >= testLocalHouseJsons.Count) {
            return;
        }
        FileInfo info = testLocalHouseJsons[curTestLocalHouseJsonNum];
        tcpStatusStr = string.Format("{0}/{1} path = {2}", curTestLocalHouseJsonNum, testLocalHouseJsons.Count, info.FullName);
        string unityImagePath = info.FullName.Replace("-result.json", "-result-unity.jpg");
        string jsonPath = info.FullName.Replace("-result.json", "-result-unity.json");
        FileStream fs = new FileStream(info.FullName, FileMode.Open, FileAccess.Read);
        StreamReader sr = new StreamReader(fs);
        string jsonStr = sr.ReadToEnd();
        sr.Close();
        fs.Close();
        sr = null;
        fs = null;

        ScanningDtoV2 dto = JsonConvert.DeserializeObject<ScanningDtoV2>(jsonStr);
        StartCoroutine(readScanningDataByDto(dto, unityImagePath, jsonPath));
        curTestLocalHouseJsonNum++;
    }

    /// <summary>
    /// Resets the project data to fixed scan defaults: scale 10, no standard-room flag, zero area
    /// and light, a height of 2.8, and provider type, basics type and version all set to 1. It then
    /// builds the house from the scan. A failure while building is caught, recorded as an error
    /// message, and reported over TCP after cleanup.
    /// </summary>
    public IEnumerator readScanningDataByDto(ScanningDtoV2 scaningDto, string unityImagePath, string jsonPath) {
        drawRoomScript.readScanningStatusStr = "begin Read Scanning";
        ShareMethods.currentProgramData.Scale = 10d;  //房型图比例尺
        ShareMethods.currentProgramData.amount = 0d;  //方案是否标准间 0非1标
        ShareMethods.currentProgramData.HouseLayoutSolutionArea = 0;  //方案面积
        ShareMethods.currentProgramData.lightvalue = 0;  //设计灯光强度
        ShareMethods.currentProgramData.houseHeight = 2.8f;  //默认高度      
        ShareMethods.currentProgramData.ProviderType = 1;  //1:当前为CAD识别    * 2:可能为功耗图
        ShareMethods.currentProgramData.basicsProviderType = 1;  //文件来源类型ID
        ShareMethods.currentProgramData.ProviderVersion = 1;  //可能为版本信息，后续增加后附1

        // Yields one frame before building so that the new status text and defaults are in place
        // before CreateHouselayoutSolutionByScanningJson runs.
        yield return new WaitForEndOfFrame();
        drawRoomScript.readScanningStatusStr = "create house";
        bool isError = false;
        string errorMessage = string.Empty;
        try {
            CreateHouselayoutSolutionByScanningJson(scaningDto);
        }
        catch (Exception) {
            isError = true;
            errorMessage = "unity create HouseLayoutSolution error";
        }
        yield return new WaitForEndOfFrame();
        if (!isError) {
            drawRoomScript.readScanningStatusStr = "cut image unityImagePath = " + unityImagePath;
            // The capture is a square with side Screen.height, centered horizontally. On a
            // 1920×1080 screen the rect starts at x = (1920 − 1080) / 2 = 420 and is 1080 pixels
            // wide.
            Texture2D cutImage = new Texture2D(Screen.height, Screen.height, TextureFormat.RGB24, false);
            Rect rect = new Rect((Screen.width - Screen.height) / 2, 0, Screen.height, Screen.height);
            // ReadPixels is called after WaitForEndOfFrame so that it copies the finished frame
            // rather than one still being drawn.
            yield return new WaitForEndOfFrame();
            cutImage.ReadPixels(rect, 0, 0);
            cutImage.Apply();
            // Yielding a plain object such as the texture makes the coroutine wait one frame
            // before continuing.
            yield return cutImage;
            drawRoomScript.readScanningStatusStr = "cut image cutImage end";
            byte[] bts = cutImage.EncodeToJPG();
            FileStream sw = new FileStream(unityImagePath, FileMode.Create);
            sw.Write(bts, 0, bts.Length);
            sw.Close();
            sw.Dispose();

            yield return new WaitForEndOfFrame();
            drawRoomScript.readScanningStatusStr = "cut image write file end";
            // The pixel array is row-major, so pixel x,y is found at y × width + x.
            Color32[] colors = cutImage.GetPixels32();
            int widthNum = cutImage.width;
            int heightNum = cutImage.height;

            int testNum = 10;
            bool quiteExe = false;
            // Takes ten random samples and skips fully transparent ones. If any sample has exactly
            // RGB 255,0,254, the application quits.
            for (int i = 0; i < testNum; i++) {
                int x = UnityEngine.Random.Range(0, widthNum);
                int y = UnityEngine.Random.Range(0, heightNum);
                Color32 color = colors[y * widthNum + x];
                if (color.a <= 0) {
                    continue;
                }
                string curColorStr = string.Format("{0},{1},{2}", color.r, color.g, color.b);
                string compareColorStr = string.Format("{0},{1},{2}", 255, 0, 254);
                if (curColorStr == compareColorStr) {
                    quiteExe = true;
                    break;
                }
            }
            if (quiteExe) {
                Application.Quit();
            }

            // Counts how many of 30 random samples are exactly RGB 205,205,205. A transparent
            // sample is skipped without being counted, so even one transparent hit keeps the count
            // below 30.
            int errorColorNum = 0;
            testNum = 30;
            for (int i = 0; i < testNum; i++) {
                int x = UnityEngine.Random.Range(0, widthNum);
                int y = UnityEngine.Random.Range(0, heightNum);
                Color32 color = colors[y * widthNum + x];
                if (color.a <= 0) {
                    continue;
                }
                string curColorStr = string.Format("{0},{1},{2}", color.r, color.g, color.b);
                string compareColorStr = string.Format("{0},{1},{2}", 205, 205, 205);
                if (curColorStr == compareColorStr) {
                    errorColorNum++;
                }
            }
            drawRoomScript.readScanningStatusStr = "cut image color end";
            // Only when all 30 samples match is the screen read again and the JPG at
            // unityImagePath overwritten with the new capture.
            if (errorColorNum == testNum) {
                drawRoomScript.readScanningStatusStr = "cut image errorColorNum == testNum";
                cutImage.ReadPixels(rect, 0, 0);
                cutImage.Apply();
                yield return cutImage;
                bts = cutImage.EncodeToJPG();
                sw = new FileStream(unityImagePath, FileMode.Create);
                sw.Write(bts, 0, bts.Length);
                sw.Close();
                sw.Dispose();
                yield return new WaitForEndOfFrame();
            }
            drawRoomScript.readScanningStatusStr = "create house Json";
            // The whole project data is serialized with LitJson and written to jsonPath, which was
            // named by the request or built from the test file name.
            string returnJson = LitJson.JsonMapper.ToJson(ShareMethods.currentProgramData);
            ShareMethods.CreateU3dLogFile(jsonPath, returnJson);
            yield return new WaitForEndOfFrame();
        }
        // The scene is cleared whether or not building failed, and the pending request is dropped
        // after a 0.1 second pause.
        yield return StartCoroutine(clearScanningData());
        yield return new WaitForSeconds(0.1f);
        curExportUnityDataDto = null;
        drawRoomScript.readScanningStatusStr = "end Read Scanning";
        // Only TCP mode sends a reply: false with the error message, or true with an empty
        // message.
        if (!isTestLocalHouseJson) {
            if (isError) {
                tcpScriptV2._tcpSendMessage(false, errorMessage);
            }
            else {
                tcpScriptV2._tcpSendMessage(true, string.Empty);
            }
        }
        yield return new WaitForEndOfFrame();
        // Unused assets are unloaded and a garbage collection is forced after every scan, so
        // repeated scans do not pile up textures and house objects.
        Resources.UnloadUnusedAssets();
        yield return new WaitForEndOfFrame();
        GC.Collect();
        // In test mode the next file is started only after all cleanup for this one has finished.
        if (isTestLocalHouseJson) {
            testLocalHouseJson();
        }
    }

}
