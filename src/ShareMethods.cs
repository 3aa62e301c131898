/*
 * Shared, scene-wide helper component for a room-design app, reached through the static
 * shareMethods reference that Awake sets. Start classifies the device and derives a reference
 * screen size. Update lowers the frame-rate cap when FPS stays low. FixedUpdate flushes buffered
 * logs once downloads are idle. The static helpers switch the 3D interaction scripts on and off,
 * rebuild floor and ceiling polygon meshes with an area label, place room labels and normalise
 * UVs. Because the static helpers log through shareMethods.AddDiagnosisLogStrMessage, Awake must
 * have run before any of them is called.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;
using Mono.Data.Sqlite;
using UnityEngine.UI;
using GaiaDrawingEnginee;
using Dest.Math;

/// <summary>
/// <para>Tags: 公共方法类</para>
/// </summary>
public partial class ShareMethods : MonoBehaviour
{
    /// <summary>
    /// DeleteStatus values of the plan's records.
    /// </summary>
    public enum StatusEnum
    {
        NormalData = 0,
        /// <summary>
        /// Same value as the literal 1 that CurrentHouseIsHaveWall compares against a wall's
        /// DeleteStatus to skip deleted walls.
        /// </summary>
        HadDelete = 1
    }

    #region 变量定义

    #region 自定义变量
    //方便新手引导
    public GameObject door;//关门状态指针
    public Texture sunOpenImage;//查看三维是白天图片
    public Texture sunCloseImage;//查看三维是黑夜图片
    /// <summary>
    /// ShareMethods 实例
    /// </summary>
    public static ShareMethods shareMethods;
    /// <summary>
    /// 是否开启记录日志开关
    /// </summary>
    [HideInInspector]
    public bool isSaveLog;
    /// <summary>
    /// 是否正在往产品组合方案添加产品
    /// </summary>
    [HideInInspector]
    public bool isAddProductGroup;
    /// <summary>
    /// 是否暂停unity,该变量用于一些有交互功能的插件，unity物体动态互动动画与插件交互控制的时候暂停unity,同时该变量控制unity的暂停和播放
    /// </summary>
    [HideInInspector]
    public bool isPauseUnity;
    [HideInInspector]
    public static GameObject curClickLight = null;//点击的灯光对象
    [HideInInspector]
    public bool isBeginLoadSuDa;
    [HideInInspector]
    public bool isClearAll3D;
    [HideInInspector]
    public bool isU3DBeginWriteLog = false;

    public Material furnitureDefMat;//家装默认材质
    [HideInInspector]
    public bool isDebugModel;//是否开启了debug模式可以查看unity收集日志
    [HideInInspector]
    public bool isOpenDiagnosisLog = false;//诊断日志开关
    string diagnosisFolderName; //诊断日志保存文件名称
    string diagnosisFileName; //诊断日志保存文件文件夹名称
    [HideInInspector]
    public bool isMeasuringDistance = false;
    [HideInInspector]
    public bool beginBatchChangeTexture;
    #endregion

    #region 墙纸材质
    public Material lvZhiMat;
    public Material buXiuGangMat;
    public Material BoLiMat;
    public Material HeiSeBoLiMat;
    public Material MoShaBoLiMat;
    public Material ChaSeBoLiMat;
    public Material ShuangMianMat;
    #endregion

    #region fps优化相关自定义变量
    /// <summary>
    /// Holds its iPhone default only until Start overwrites it from the device model and platform.
    /// </summary>
    [HideInInspector]
    public static MyDeviceType curDeviceType = MyDeviceType.iPhone;//当前的硬件平台
    /// <summary>
    /// Frames counted in the current sampling window; SetFps resets it together with passedTime
    /// when a window closes.
    /// </summary>
    private int frameCount = 0;
    private float passedTime = 0.0f;
    /// <summary>
    /// Length of one FPS sampling window in seconds. It is compared against summed Time.deltaTime,
    /// which is scaled time, so a changed Time.timeScale stretches or shrinks the real window.
    /// </summary>
    private float fpsByDeltatime = 1.5f;//改成fps对其进行优化，观察作用。
    /// <summary>
    /// Average FPS of the last finished window, not a per-frame value.
    /// </summary>
    private float realtimeFPS;//实时FPS
    /// <summary>
    /// Both counters stop at 10 and nothing here resets them, so once either reaches 10 its frame
    /// cap stays for the rest of the session.
    /// </summary>
    public int downto45 = 0;//等到fps下降到45的时候开始统计次数
    public int downto30 = 0;//等到fps下降到30的时候开始统计次数

    #endregion

    #region 存储到数据库相关自定义变量
    /// <summary>
    /// Counts FixedUpdate steps since the last log flush. It keeps rising while downloads are busy,
    /// so a flush happens on the first eligible step after the queues empty.
    /// </summary>
    private int writeMemoryTimer = 0;
    [HideInInspector]
    public bool isWriteData;//是否有数据需要写入到数据库
    #endregion

    /// <summary>
    /// 当前使用纹理资源集合 key=资源路径 value = 纹理 
    /// </summary>
    [HideInInspector]
    public Dictionary<string, Texture2D> textureAssetDic = new Dictionary<string, Texture2D>() ;
    /// <summary>
    /// 当前使用资源集合 key=资源路径 value = 纹理
    /// </summary>
    [HideInInspector]
    public Dictionary<string, UnityEngine.Object> loaderObjectDic = new Dictionary<string, UnityEngine.Object>() ;
    /// <summary>
    /// 2D还未下载完成集合 key = GameObject value = 还未下载的产品
    /// </summary>
    [HideInInspector]
    public Dictionary<string, Products> willDownloadedShiPin = new Dictionary<string, Products>() ;
    /// <summary>
    /// 3D使用到的产品集合 key = url value = UsedProDto
    /// </summary>
    [HideInInspector]
    public Dictionary<string, UsedProDto> _3DUsedPro = new Dictionary<string, UsedProDto>() ;
    /// <summary>
    /// 在2D发生修改的产品
    /// </summary>
    public List<string> _2DModifyPro = new List<string>() ;


    /// <summary>
    /// 当前组在方案中的GUID
    /// </summary>
    [HideInInspector]
    public string currentGroupInRoomGUID = string.Empty;
    /// <summary>
    /// 当前选中组背景转变颜色
    /// </summary>
    [HideInInspector]
    public Color currentClickGroupColor = Color.white;
    /// <summary>
    /// 当前组家具包含的产品
    /// </summary>
    [HideInInspector]
    public List<GameObject> currentGroupObjs = new List<GameObject>() ;
    /// <summary>
    /// 记录当前所有组合2D方案的第一个父节点
    /// </summary>
    [HideInInspector]
    public List<GameObject> allGroupParentNodesIn2D = new List<GameObject>() ;
    /// <summary>
    /// 记录当前所有组合3D方案的第一个父节点
    /// </summary>
    [HideInInspector]
    public List<GameObject> allGroupParentNodesIn3D = new List<GameObject>() ;

    #region 日志相关自定义变量
    //用于直接展示的时候显示链表
    //用于诊断日志展示时显示
    [HideInInspector]
    public List<string> logStrList = new List<string>() ;

    /// <summary>
    /// Structured log entries handed to fnWriteLogInfo in diagnosis mode; nothing in this code
    /// clears it after a write.
    /// </summary>
    List<LogInfoObject> logInfoList = new List<LogInfoObject>() ;
    [HideInInspector]
    public bool isWriteTxtEnd = true ;
    #endregion

    /// <summary>
    /// 设置纹理质量
    /// </summary>
    [HideInInspector]
    public string curTextureQuality = "High" ;

    //铺满乳白色扣板大小为1.4143*1.4143的m，地面则会按比例放大1.3
    [HideInInspector]
    public float puManGuiZaoNiScale = 1f;


    /// <summary>
    /// 修改颜色UI 
    /// </summary>
    List<ProductPriceOptionDetails> changeColorPriceOptionDetailsList = new List<ProductPriceOptionDetails>();
    List<ProductPriceDto> changeColorPriceList = new List<ProductPriceDto>();

    public MiniModelChangeMaterial miniModelChangMaterial = new MiniModelChangeMaterial();

    #endregion

    #region GameComponent
    /// <summary>
    /// Measures average FPS over fpsByDeltatime-second windows and, after 10 slow windows, lowers
    /// Application.targetFrameRate. Example: 60 frames in 1.5 s gives 40 FPS, which is below 43, so
    /// downto30 rises.
    /// </summary>
    void SetFps()
    {
        frameCount++;
        passedTime += Time.deltaTime;

        //fps优化
        if (passedTime >= fpsByDeltatime)
        {
            // Uses passedTime rather than fpsByDeltatime as the divisor, because the window closes
            // on the first frame that reaches or passes 1.5 s.
            realtimeFPS = frameCount / passedTime;
            // The else-if means one window raises at most one counter. Once downto30 is capped at
            // 10, a reading below 43 falls through to the second branch and raises downto45 as
            // long as it is below 57.
            if (realtimeFPS < 43 && downto30 < 10)
            {
                downto30++;
            }
            else if (realtimeFPS < 57 && downto45 < 10)
            {
                downto45++;
            }

            // Re-assigned on every window after the counter hits 10, not just once.
            if (downto45 == 10)
            {
                Application.targetFrameRate = 45;
            }

            // Checked after the 45 cap, so when both counters are at 10, 30 wins.
            if (downto30 == 10)
            {
                Application.targetFrameRate = 30;
            }

            // Resetting both values starts a fresh window; any leftover time beyond 1.5 s is
            // dropped rather than carried over.
            passedTime = 0;
            frameCount = 0;
        }
    }

    void Update()
    {
        SetFps() ;
    }

    /// <summary>
    /// Publishes this instance as the static shareMethods before any Start runs, and sets the group
    /// highlight to the grey-green RGB (154,197,149) scaled to 0–1.
    /// </summary>
    void Awake()
    {
        //设置集体颜色灰绿色
        currentClickGroupColor = new Color(154 / 255f, 197 / 255f, 149 / 255f, 1) ;

        //设置ShareMethod实例
        shareMethods = this;
    }

    // Use this for initialization
    void Start()
    {
        //识别当前运行的硬件平台
        if (SystemInfo.deviceModel.Contains("Macmini"))
        {
            // "Macmini" is checked before the platform tests so a Mac mini is classed as MacOS.
            // The iPad branch below can still downgrade to iPhone.
            curDeviceType = MyDeviceType.MacOS;
        }
        else if (SystemInfo.deviceModel.Contains("iPad"))
        {
            // For an iPad running one of these three application identifiers, the device is
            // treated as iPhone so that build uses the phone layout; every other iPad identifier
            // gets iPad.
            if (Application.identifier == "com.lantaviacompany.DecorationPhone"
                || Application.identifier == "com.lantavia.DecoForiPhone" || Application.identifier == "com.lantaviacompany.CALVOVIKUniversal")
            {
                curDeviceType = MyDeviceType.iPhone;
            }
            else
            {
                curDeviceType = MyDeviceType.iPad;
            }
        }
        else if (SystemInfo.deviceModel.Contains("iPhone") ||
                    SystemInfo.deviceModel.Contains("iPod"))
        {
            curDeviceType = MyDeviceType.iPhone;
        }
        else if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor)
        {
            curDeviceType = MyDeviceType.Windows;
        }
        else if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.OSXPlayer)
        {
            curDeviceType = MyDeviceType.MacOS;
        }
        else
        {
            curDeviceType = MyDeviceType.Android;
        }

        if(SystemInfo.deviceModel.Contains("iPad"))
        {
            // The reference size always stores the longer screen side as width. Example: a
            // 2048×1536 iPad in landscape gives 1024×768, and in portrait the halves are swapped
            // to give the same result.
            if (Screen.width > Screen.height)
            {
                iOSDefScreenWidth = Screen.width / 2;
                iOSDefScreenHeight = Screen.height / 2;
            }
            else
            {
                iOSDefScreenWidth = Screen.height / 2;
                iOSDefScreenHeight = Screen.width / 2;
            }

            // An iPad whose screen is already 1024×768 in either orientation keeps 1024×768
            // instead of being halved to 512×384.
            if(Screen.width == 1024 && Screen.height == 768 || Screen.height == 1024 && Screen.width == 768)
            {
                iOSDefScreenWidth = 1024;
                iOSDefScreenHeight = 768;
            }
        }
        else if(SystemInfo.deviceModel.Contains("iPhone") || SystemInfo.deviceModel.Contains("iPod"))
        {
            if (Screen.width > Screen.height)
            {
                // iPhone scale depends on the long side. 1334 pixels is halved (1334×750 →
                // 667×375), 1920 pixels maps to a fixed 736×414, and any other size is divided by
                // 3 (2436×1125 → 812×375).
                if (Screen.width == 1334)
                {
                    iOSDefScreenWidth = Screen.width / 2;
                    iOSDefScreenHeight = Screen.height / 2;
                }
                else if (Screen.width == 1920)
                {
                    iOSDefScreenWidth = 736;
                    iOSDefScreenHeight = 414;
                }
                else
                {
                    iOSDefScreenWidth = Screen.width / 3;
                    iOSDefScreenHeight = Screen.height / 3;
                }
            }
            else
            {
                // Portrait mirror of the landscape rules: the height is tested and the sides are
                // swapped so width stays the longer side.
                if(Screen.height == 1334)
                {
                    iOSDefScreenWidth = Screen.height / 2;
                    iOSDefScreenHeight = Screen.width / 2;
                }else if(Screen.height == 1920)
                {
                    iOSDefScreenWidth = 736;
                    iOSDefScreenHeight = 414;
                }
                else
                {
                    iOSDefScreenWidth = Screen.height / 3;
                    iOSDefScreenHeight = Screen.width / 3;
                }
            }
        }else if(Application.platform == RuntimePlatform.Android)
        {
            if (Screen.width > Screen.height)
            {
                // Android uses the same long-side rule with a threshold. Screens 2436 pixels or
                // longer are divided by 3, smaller ones by 2. Example: 1920×1080 → 960×540.
                if(Screen.width >= 2436)
                {
                    iOSDefScreenWidth = Screen.width / 3;
                    iOSDefScreenHeight = Screen.height / 3;
                }
                else
                {
                    iOSDefScreenWidth = Screen.width / 2;
                    iOSDefScreenHeight = Screen.height / 2;
                }
            }
            else
            {
                if(Screen.height >= 2436)
                {
                    iOSDefScreenWidth = Screen.height / 3;
                    iOSDefScreenHeight = Screen.width / 3;
                }
                else
                {
                    iOSDefScreenWidth = Screen.height / 2;
                    iOSDefScreenHeight = Screen.width / 2;
                }
            }
        }
        else
        {
            // Desktop and editor platforms fall back to a fixed 1024×768 reference size.
            iOSDefScreenWidth = 1024;
            iOSDefScreenHeight = 768;
        }

        // Records the chosen size and the raw inputs that produced it, so a wrong layout can be
        // traced from the diagnosis log.
        shareMethods.AddDiagnosisLogStrMessage("iOSDefScreenWidth = " + iOSDefScreenWidth + " iOSDefScreenHeight = " + iOSDefScreenHeight);
        shareMethods.AddDiagnosisLogStrMessage("SystemInfo.deviceModel = " + SystemInfo.deviceModel);
        shareMethods.AddDiagnosisLogStrMessage("Application.identifier = " + Application.identifier);
        shareMethods.AddDiagnosisLogStrMessage("Screen.width = " + Screen.width );
        shareMethods.AddDiagnosisLogStrMessage("Screen.height = " + Screen.height );
    }

    /// <summary>
    /// Runs only after isU3DBeginWriteLog is set. A flush needs four things at once: the previous
    /// write finished (isWriteTxtEnd), more than 150 fixed steps elapsed, and all three download
    /// queues empty.
    /// </summary>
    void FixedUpdate()
    {
        if (isU3DBeginWriteLog)
        {
            writeMemoryTimer++;
            if (isWriteTxtEnd && writeMemoryTimer > 150 && DownloadManage.downloadManage.dontDownloadList.Count == 0
                && DownloadManage.downloadManage.waitingLoadList.Count == 0 && DownloadManage.downloadManage.loadingList.Count == 0)
            {
                // Reset before the try block, so a write that throws still waits another 151 steps
                // before the next attempt.
                writeMemoryTimer = 0;
                try
                {
                    // Appends a memory snapshot first, so it is included in the log batch written
                    // in this same step.
                    AddCurMemoryLogStrMessage();

                    if (isOpenDiagnosisLog)
                    {
                        //写logInfoList日志信息
                        CSencesController.Instance.fnWriteLogInfo(logInfoList);
                        // Diagnosis mode writes the structured list and then starts a coroutine
                        // that writes the current house layout as JSON.
                        StartCoroutine(shareMethods.writeCurHouseLayoutDataJsonStr());
                    }
                    else
                    {
                        //如果不是设置开启诊断日志的话
                        string logStr = string.Join(string.Empty, logStrList.ToArray());
                        // The buffer is joined and cleared before the write coroutine starts, so
                        // messages logged while the file write runs go into the next batch instead
                        // of being lost or duplicated.
                        logStrList.Clear();
                        StartCoroutine(writeLogStrToTxt(logStr));
                    }
                }
                catch (Exception ex)
                {
                    // Only exceptions thrown synchronously are caught here; an error inside a
                    // started coroutine surfaces later and outside this try.
                    shareMethods.AddLogStrMessage("writeLogStrToTxt catch error = " + ex.Message);
                }
            }
        }
    }
    #endregion

    #region 公共方法
    /// <summary>
    /// 
    /// 掉试过程中打印Log
    /// </summary>
    /// <param name="alertLog"> 要打印的log </param>
    public void EvnoRenDebugLog(string alertLog)
    {
        // Reads the flag through the static instance, so this logs nothing until debug mode is
        // switched on.
        if (shareMethods.isDebugModel)
        {
            UnityEngine.Debug.Log(alertLog);
        }
    }

    /// <summary>
    /// 
    /// 获取当前时间
    /// </summary>
    /// <param name="timeFormat">时间格式</param>
    public static string GetCurTime(string timeFormat)
    {
        string time = null;
        // A null format falls back to hours, minutes, seconds and milliseconds, for example
        // "14:03:07.250". Any other string goes straight to DateTime.ToString.
        if (timeFormat == null)
        {
            time = System.DateTime.Now.ToString("HH:mm:ss.fff");
        }
        else
        {
            time = System.DateTime.Now.ToString(timeFormat);
        }

        return time;
    }

    /// <summary>
    /// 
    /// 检测当前运行平台是否是iOSwindows
    /// </summary>
    public static bool CheckPlatformIsiOS()
    {
        //如果是编辑器的话不加载三维相关场景和脚本
        if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor)
        {
            // False only in the Windows or macOS editor; every player build returns true, Android
            // included.
            return false;
        }

        return true;
    }
    /// <summary>
    /// 检测平台是否是PC平台
    /// 2016年12月13日 修改,添加了MacosX平台
    /// </summary>
    /// <returns></returns>
    public static bool CheckPlatformIsPC()
    {
        //如果为MIX模式，则查看为IOS平台
        if (DrawRoomScript.drawRoomScript.isUnityMobileUI)
            return false;

        // The mobile-UI flag is checked first, so a desktop build using the mobile UI reports
        // false here even on Windows or macOS.
        if (Application.platform == RuntimePlatform.WindowsEditor || 
            Application.platform == RuntimePlatform.OSXEditor ||
            Application.platform == RuntimePlatform.WindowsPlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// 
    /// 检测平台是否是ios和android
    /// </summary>
    public static bool isIOSandAndroid()
    {
        // Returns true on every platform except Android, editors and desktop players included.
        if(Application.platform == RuntimePlatform.Android)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// iOS坐标点转成 U3D坐标点
    /// </summary>
    /// <param name="pos">iOS点</param>
    /// <returns></returns>
    public static Vector2 IosPositionToU3D(Vector2 pos)
    {
        // Returns the input unchanged; the only effect is the diagnosis log entry.
        shareMethods.AddDiagnosisLogStrMessage("IosPositionToU3D pos = " + pos);

        return pos;
    }

    /// <summary>
    /// Re-enables camera orbit, wall drag, furniture drag and wall-size display. Unlike
    /// close3DScript it checks none of the current instances for null, so all of them must exist
    /// when it is called.
    /// </summary>
    public static void open3DScript()
    {
        shareMethods.AddDiagnosisLogStrMessage("open3DScript");

        //旋转放大缩小
        shareMethods.set3DCameraTBOrbitEnabled(true);

        //墙拖拽
        CHouse3D_Drag.current.enabled = true;

        //家具拖拽
        CHouse3D_DragObject.current.enabled = true;

        //尺寸触发
        DrawWallSizeInfo.current.enabled = true;
    }

    /// <summary>
    /// Disables the same four components as open3DScript. The orbit and the two drag/size
    /// components are guarded by null checks, so this can run before the 3D camera or those scripts
    /// exist.
    /// </summary>
    public static void close3DScript()
    {
        shareMethods.AddDiagnosisLogStrMessage("close3DScript");

        //关闭相机旋转放大缩小
        if (GlobalObject.camera3D != null && GlobalObject.camera3D.GetComponent<TBOrbit>() != null)
        {
            shareMethods.set3DCameraTBOrbitEnabled(false);
        }

        //关闭墙拖拽
        CHouse3D_Drag.current.enabled = false;

        //关闭物品的拖拽
        if (CHouse3D_DragObject.current != null)
        { 
            CHouse3D_DragObject.current.enabled = false;
        }

        //关闭射线触发
        if (DrawWallSizeInfo.current != null)
        { 
            DrawWallSizeInfo.current.enabled = false;
        }
        
    }

    /// <summary>
    /// 判断当前户型是否有可以撤销的记录
    /// </summary>
    /// <returns> true : 有记录:、  false : 没有记录</returns>
    public static bool IsHaveModifyRecord()
    {
        shareMethods.AddDiagnosisLogStrMessage("IsHaveModifyRecord");

        // True if either the 2D or the 3D undo history holds a record.
        if (CHouse2D_UndoAndRedo.isRecordHave2D || CHous3D_UndoAndRedo.isRecordHave3D)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public static bool CurrentHouseIsHaveWall()
    {
        shareMethods.AddDiagnosisLogStrMessage("CurrentHouseIsHaveWall");

        bool isHaveWall = false;

        //工程xml是否有墙面
        foreach (GaiaRoom room in AccurateDrawCreateGObj.current.drawingEnginee.Result.Rooms)
        {
            if (room.GetWalls().Count > 0)
            {
                isHaveWall = true;

                break;
            }
        }

        //pms是否有墙面  因为工程的户型xml数据或者房间id被修改掉   注释添加墙面现实出CAD的问题
        foreach (RoomWallDto cRoomWallDto in ShareMethods.currentProgramData.WallList)
        {
            // Skips null entries and walls marked deleted (DeleteStatus 1).
            if (cRoomWallDto == null || cRoomWallDto.DeleteStatus == 1)
                continue;

            isHaveWall = true;

            break;
        }

        //配饰设计时候默认有墙面
        isHaveWall = true;

        return isHaveWall;
    }
    #region 地板优化相关
    /// <summary>
    /// 更新地板
    /// </summary>
    /// <param name="myFloorObj"></param>
    /// <param name="cornerPoints"></param>
    /// <param name="is3D"></param>
    public static void RefreshFloor(GameObject myFloorObj, List<Vector2> cornerPoints, bool is3D)
    {
        // Rebuilds a floor or ceiling mesh from its corner polygon. 3D meshes lie in the XZ plane
        // and 2D meshes in the XY plane. For 2D floors it also refreshes the area and name labels,
        // and for floors it reapplies the default UV scale.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("RefreshFloor start is3D = " + is3D);

        // Fewer than three corners cannot form a polygon, so the mesh is left exactly as it was.
        if (cornerPoints.Count < 3)
        {
            return;
        }

        MeshFilter floorMeshFilter = (MeshFilter)myFloorObj.GetComponent(typeof(MeshFilter));
        Mesh floorMesh = floorMeshFilter.mesh;
        // While editing an existing plan (not a new one), dragging points or walls in 2D skips the
        // rebuild so the mesh is not regenerated on every drag step.
        if (!DownloadAndCreateAssect.downloadAndCreateAssect.isNewAndProgram)
        {
            //是否更新
            if (isDragWallandPoint)
            {
                //2D模式下不更新地板
                if (DrawRoomScript.drawRoomScript.isMovePointOrWall == true && !is3D)
                {
                    return;
                }
            }
        }
        // Triangles are cleared before vertices, and later vertices are set before triangles. This
        // order keeps the triangle indices from pointing past the vertex count at any moment,
        // which Unity rejects.
        floorMesh.triangles = new int[0];
        floorMesh.vertices = new Vector3[0];

        //重点----uv必须是和2维坐标对应
        Vector2[] meshPoints = new Vector2[cornerPoints.Count];
        Vector2[] uvPoints = new Vector2[cornerPoints.Count];

        List<Vector3> boderpoint = new List<Vector3>();

        for (int i = 0; i < cornerPoints.Count; i++)
        {
            Vector2 cornerPoint = cornerPoints[i];
            meshPoints[i] = new Vector2(cornerPoint.x, cornerPoint.y);
            if (is3D)
            {
                uvPoints[i] = new Vector2(cornerPoint.x, cornerPoint.y);
            }
            else
            {
                // In 2D the points used for triangulation are divided by exceptNum. A uniform
                // scale leaves the triangle indices unchanged, so they still match meshPoints.
                uvPoints[i] = new Vector2(cornerPoint.x / ShareMethods.exceptNum, cornerPoint.y / ShareMethods.exceptNum);
            }
            boderpoint.Add(new Vector3(cornerPoint.x, 0, cornerPoint.y));
        }

        //Note that the orientation of the triangles (clockwise or counter-clockwise) determines which direction is considered the "forward" face.
        int[] currentTriangles = DrawRoomScript.drawRoomScript.shareMathD.TriangulatePolygon(uvPoints); //三角化

        //绘制时的坐标转换
        Vector3[] meshVerticesList = new Vector3[meshPoints.Length];
        for (int i = 0; i < meshPoints.Length; i++)
        {
            Vector2 meshPoint = meshPoints[i];

            if (is3D)
            {
                //3D面,mesh面存放的坐标x--点的x,z--点的y
                meshVerticesList[i] = new Vector3(meshPoint.x, 0, meshPoint.y);
            }
            else
            {
                //2D面改
                meshVerticesList[i] = new Vector3(meshPoint.x, meshPoint.y, 0);
            }
            
        }

        // Vertices keep the same order as cornerPoints, which the triangle indices from the
        // triangulation rely on.
        floorMesh.vertices = meshVerticesList;

        floorMesh.triangles = currentTriangles;

        Vector2[] uvpoints = new Vector2[meshVerticesList.Length];
        for (int i = 0; i < meshVerticesList.Length; i++)
        {
            if (is3D)
            {
                // UVs equal the raw plane coordinates, so a texture repeats once per coordinate
                // unit until a later UV scale step changes it.
                uvpoints[i] = new Vector2(meshVerticesList[i].x, meshVerticesList[i].z);
            }
            else
            {
                uvpoints[i] = new Vector2(meshVerticesList[i].x, meshVerticesList[i].y);
            }
        }
        // Area and name labels exist only on 2D floors, found by the room GUID stored in the
        // object's name.
        if (myFloorObj.CompareTag("Floor") && !is3D)
        {
            RoomDto cRoomDto = GetRoomDtoDataByGUID(myFloorObj.name);
            if (cRoomDto != null)
            {
                //设置面积
                UILabel label = myFloorObj.transform.Find("AreaLabel").GetComponent<UILabel>();
                // Accumulates thickness × length for each wall, which is subtracted from the
                // polygon area before converting to square metres. Example, if exceptNum were 100:
                // a polygon area of 2,000,000 minus a wall band of 100,000 gives 1,900,000 / 100 /
                // 100 = 190, plus 0.01, shown as "190.01㎡".
                float w = 0;
                for (int i = 0; i < cRoomDto.WallGUIDList.Count; i++)
                {
                    RoomPointDto pointF0 = null;
                    RoomPointDto pointF1 = null;

                    RoomWallDto cRoomWallDto = GetWallDataByGUID(cRoomDto.WallGUIDList[i]);
                    if (cRoomWallDto != null)
                    {
                        GetWallBeginAndEndPoint(cRoomWallDto, out pointF0, out pointF1);
                    }

                    if (pointF0 != null && pointF1 != null)
                    {
                        float WallLength = Vector2.Distance(new Vector2((float)pointF0.x, (float)pointF0.y), new Vector2((float)pointF1.x, (float)pointF1.y));
                        w += (float)cRoomWallDto.thickness * WallLength;
                    }
                }
                //地面积
                float areaNum = (DrawRoomScript.drawRoomScript.shareMathD.PolygonAreas(uvpoints) - w ) / ShareMethods.exceptNum / ShareMethods.exceptNum + 0.01f;
                label.text = areaNum.ToString("0.00") + "\u33a1";

                UILabel nameLabel = myFloorObj.transform.Find("NameLabel").GetComponent<UILabel>();
                // The name label keeps its previous text when the room has no name.
                if (cRoomDto.name != null && cRoomDto.name != string.Empty && cRoomDto.name.Length > 0) {
                    nameLabel.text = cRoomDto.name;
                }

                setAreaAndNameLabelLocalPosition(label, nameLabel, cornerPoints);
            }
        }
        // Mesh.uv copies the array, so the in-place rewrite by SetPolygonUV in the ceiling branch
        // does not affect this assignment; the ceiling then receives the rewritten array.
        floorMesh.uv = uvpoints;

        if (myFloorObj.CompareTag("Celling"))
        {
            // Ceilings get UVs normalised to 0–1 across the room's bounding box, so one texture
            // stretches over the whole ceiling instead of tiling.
            floorMesh.uv = SetPolygonUV(uvpoints, (Texture2D)myFloorObj.GetComponent<Renderer>().material.mainTexture, meshPoints);
        }
            

        // Bounds and normals must follow the new vertices, or culling and lighting would still use
        // the old shape.
        floorMesh.RecalculateBounds();
        floorMesh.RecalculateNormals();
        //scallUV
        if (myFloorObj.CompareTag("Floor"))
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("RefreshFloor myFloorObj.CompareTag(Floor)");
            //设置地板
            RoomDto cRoomDto = GetRoomDtoDataByGUID(myFloorObj.name);
            if (cRoomDto != null)
            {
                // An ID of "0" or an empty ID counts as no floor texture. A real product triggers
                // the default UV scale only when its sort is the default floor sort; other
                // products are left alone here.
                if (cRoomDto.floorTextureID != null && cRoomDto.floorTextureID.Length > 0 && cRoomDto.floorTextureID != "0")
                {
                    Products cProducts = CSencesController.Instance.fnGetProducts(cRoomDto.floorTextureID);
                    if(cProducts.proSort == ProduceSortList.defaultDiBanID)
                    {
                        if (!is3D)
                        {
                            Refresh2DFloorMesh(myFloorObj, defFloorUVScale, defFloorUVScale);
                        }
                        else
                        {
                            Refresh3DFloorMesh(myFloorObj, defFloorUVScale, defFloorUVScale, true);
                        }
                    }
                }
                else
                {
                    // Floors with no texture ID also get the default scale.
                    if (!is3D)
                    {
                        Refresh2DFloorMesh(myFloorObj, defFloorUVScale, defFloorUVScale);
                    }
                    else
                    {
                        Refresh3DFloorMesh(myFloorObj, defFloorUVScale, defFloorUVScale, true);
                    }
                }
            }
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("RefreshFloor end");
    }

    /// <summary>
    /// 设置房间面积和名称的位置
    /// </summary>
    /// <param name="arealabel"></param>
    /// <param name="namelabel"></param>
    /// <param name="cornerPoints"></param>
    public static void setAreaAndNameLabelLocalPosition(UILabel arealabel, UILabel namelabel, List<Vector2> cornerPoints)
    {
        // Takes the bounding-box centre of the corners as the first label position. The list must
        // be non-empty because index 0 is read directly; RefreshFloor only calls this with at
        // least three points.
        float Xmin = cornerPoints[0].x;
        float Ymax = cornerPoints[0].y;
        float Xmax = cornerPoints[0].x;
        float Ymin = cornerPoints[0].y;

        foreach (Vector2 cornerPoint in cornerPoints)
        {
            if (cornerPoint.x < Xmin)
                Xmin = cornerPoint.x;
            if (cornerPoint.y > Ymax)
                Ymax = cornerPoint.y;

            if (cornerPoint.x > Xmax)
                Xmax = cornerPoint.x;
            if (cornerPoint.y < Ymin)
                Ymin = cornerPoint.y;
        }

        //包围盒中心点
        Vector2 centerPoint = new Vector2((Xmin + Xmax) / 2, (Ymin + Ymax) / 2);
        // The area label sits 12 below the centre and the name 12 above, so the pair spans 24
        // units.
        arealabel.gameObject.transform.localPosition = new Vector3(centerPoint.x, centerPoint.y - 12, 0);
        namelabel.gameObject.transform.localPosition = new Vector3(centerPoint.x, centerPoint.y + 12, 0);

        // Probes 60 units left and right of the centre to detect a centre that falls outside the
        // room, for example in an L-shaped room.
        Vector2 leftCenterPoint = new Vector2(centerPoint.x - 60, centerPoint.y);
        Vector2 rightCenterPoint = new Vector2(centerPoint.x + 60, centerPoint.y);
        // UpdateEdges is called before ContainsSimple so the containment tests use edges built
        // from these corners.
        Polygon2 polygon2 = new Polygon2(cornerPoints.ToArray());
        polygon2.UpdateEdges();

        bool isLeftInside = polygon2.ContainsSimple(leftCenterPoint);
        bool isRightInside = polygon2.ContainsSimple(rightCenterPoint);

        //这两种情况都表示楼层向左或者向右
        if (isLeftInside && !isRightInside)
        {
            // Only the left probe is inside, so the labels shift 120 units left toward the room's
            // body.
            arealabel.gameObject.transform.localPosition = new Vector3(centerPoint.x - 120, centerPoint.y - 12, 0);
            namelabel.gameObject.transform.localPosition = new Vector3(centerPoint.x - 120, centerPoint.y + 12, 0);

            Vector2 leftP1 = new Vector2(centerPoint.x - 120, centerPoint.y - 12);
            Vector2 leftP2 = new Vector2(centerPoint.x - 120, centerPoint.y + 12);
            bool isLeftP1Inside = polygon2.ContainsSimple(leftP1);
            bool isLeftP2Inside = polygon2.ContainsSimple(leftP2);
            //只要有一点不在这设置在上面
            if (!isLeftP1Inside)
            {
                // Lower label point outside: the pair moves up 24 so the area label sits at +12
                // and the name at +24. Upper point outside: the pair moves down 24 instead.
                arealabel.gameObject.transform.localPosition = new Vector3(centerPoint.x - 120, centerPoint.y + 12, 0);
                namelabel.gameObject.transform.localPosition = new Vector3(centerPoint.x - 120, centerPoint.y + 24, 0);
            }
            else if (!isLeftP2Inside)
            {
                arealabel.gameObject.transform.localPosition = new Vector3(centerPoint.x - 120, centerPoint.y - 24, 0);
                namelabel.gameObject.transform.localPosition = new Vector3(centerPoint.x - 120, centerPoint.y - 12, 0);
            }
        }
        else if (!isLeftInside && isRightInside)
        {
            // Mirror of the left case. The probe variables keep their "left" names but test the
            // points 120 units to the right.
            arealabel.gameObject.transform.localPosition = new Vector3(centerPoint.x + 120, centerPoint.y - 12, 0);
            namelabel.gameObject.transform.localPosition = new Vector3(centerPoint.x + 120, centerPoint.y + 12, 0);

            Vector2 leftP1 = new Vector2(centerPoint.x + 120, centerPoint.y - 12);
            Vector2 leftP2 = new Vector2(centerPoint.x + 120, centerPoint.y + 12);
            bool isLeftP1Inside = polygon2.ContainsSimple(leftP1);
            bool isLeftP2Inside = polygon2.ContainsSimple(leftP2);
            //只要有一点不在这设置在上面
            if (!isLeftP1Inside)
            {
                arealabel.gameObject.transform.localPosition = new Vector3(centerPoint.x + 120, centerPoint.y + 12, 0);
                namelabel.gameObject.transform.localPosition = new Vector3(centerPoint.x + 120, centerPoint.y + 24, 0);
            }
            else if (!isLeftP2Inside)
            {
                arealabel.gameObject.transform.localPosition = new Vector3(centerPoint.x + 120, centerPoint.y - 24, 0);
                namelabel.gameObject.transform.localPosition = new Vector3(centerPoint.x + 120, centerPoint.y - 12, 0);
            }
        }
        else if (!isLeftInside && !isRightInside && cornerPoints.Count > 2)
        {
            // Both probes outside, for example a narrow room. It searches from the midpoint of the
            // first edge toward the foot of a perpendicular on another edge, and uses the halfway
            // point.
            Vector2 point0 = cornerPoints[0];
            Vector2 point1 = cornerPoints[1];

            //获取第一个点到第二个点中间的点
            Vector2 middlePoint = Vector2.MoveTowards(point0, point1, Vector2.Distance(point0, point1) / 2);

            // Edges are tried in order and the first candidate whose centre and both ±12 label
            // points are inside wins. If none qualifies, the bounding-box placement stays.
            for (int i = 1; i < cornerPoints.Count; i++)
            {
                Vector2 edgeStart = cornerPoints[i];
                Vector2 edgeEnd = Vector2.zero;
                if (i == cornerPoints.Count - 1)
                {
                    edgeEnd = cornerPoints[1];
                }
                else
                {
                    edgeEnd = cornerPoints[i + 1];
                }

                //求中点垂直点
                bool isIntersection = false;
                Vector2 intersectionPoint = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(edgeStart, edgeEnd, middlePoint, out isIntersection);

                if (isIntersection)
                {
                    // Halfway between the first edge's midpoint and the perpendicular foot, which
                    // lies between two facing walls.
                    Vector2 finalPoint = Vector2.MoveTowards(middlePoint, intersectionPoint, Vector2.Distance(middlePoint, intersectionPoint) / 2);
                    bool isFinalInside = polygon2.ContainsSimple(finalPoint);

                    bool isfinalP1Inside = polygon2.ContainsSimple(new Vector2(finalPoint.x, finalPoint.y - 12));
                    bool isfinalP2Inside = polygon2.ContainsSimple(new Vector2(finalPoint.x, finalPoint.y + 12));

                    //垂直距离中点在里边，则文字显示在此
                    if (isFinalInside && isfinalP1Inside && isfinalP2Inside)
                    {
                        arealabel.gameObject.transform.localPosition = new Vector3(finalPoint.x, finalPoint.y - 12, 0);
                        namelabel.gameObject.transform.localPosition = new Vector3(finalPoint.x, finalPoint.y + 12, 0);
                        break;
                    }
                }
            }
        }

        polygon2 = null;
    }

    /// <summary>
    /// 获取房间中心点，并判断是否在户型内部，与墙的距离是否超出50像素，如果都满足，则房间中心为最佳位置
    /// </summary>
    /// <param name="cRoomDto"></param>
    /// <returns></returns>
    static Vector2 GetRoomCenterSetLabelLocation(RoomDto cRoomDto, List<Vector2> cornerPoints)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("GetRoomCenterSetLabelLocation start");

        // Returns (0,0) for an empty corner list, since no candidate is ever computed.
        Vector2 retPos = new Vector2();

        List<Vector2> cornerPoints0 = new List<Vector2>();
        List<Vector2> cornerPoints1 = new List<Vector2>();

        // Splits corners into even and odd indices and concatenates them. Example: six corners
        // become the order 0,2,4,1,3,5, so consecutive pairs join non-adjacent corners and their
        // midpoints fall toward the room's interior.
        for (int i = 0; i < cornerPoints.Count; i++)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("GetRoomCenterSetLabelLocation cornerPoints = " + cornerPoints[i]);

            if (i % 2 == 0)
            {
                cornerPoints0.Add(cornerPoints[i]);
            }
            else
            {
                cornerPoints1.Add(cornerPoints[i]);
            }
        }

        List<Vector2> cornerPoints2 = new List<Vector2>();
        cornerPoints2.AddRange(cornerPoints0);
        cornerPoints2.AddRange(cornerPoints1);

        // Each candidate is the midpoint of neighbours in the reordered list; the last one pairs
        // the final entry with the first.
        for (int i = 0; i < cornerPoints2.Count; i++)
        {
            if (i == cornerPoints2.Count - 1)
            {
                retPos = (cornerPoints2[i] + cornerPoints2[0]) / 2;
            }
            else
            {
                retPos = (cornerPoints2[i] + cornerPoints2[i + 1]) / 2;
            }

            // Only a candidate for which TriangleInPolygonOuterOther returns false goes on to the
            // wall-distance check.
            if (!TriangleInPolygonOuterOther(cRoomDto.WallGUIDList, retPos))
            {
                bool isBreak = false;

                foreach (string wallGuid in cRoomDto.WallGUIDList)
                {
                    RoomWallDto cwallDto = GetWallDataByGUID(wallGuid);
                    RoomPointDto interstionpoint0 = null;
                    RoomPointDto interstionpoint1 = null;
                    if (cwallDto != null)
                    {
                        GetWallBeginAndEndPoint(cwallDto, out interstionpoint0, out interstionpoint1);
                    }
                    
                    if (interstionpoint0 != null && interstionpoint1 != null)
                    {
                        bool vertIsIntersection = false;
                        Vector2 interstionPoint = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(
                            new Vector2((float)interstionpoint0.x, (float)interstionpoint0.y), new Vector2((float)interstionpoint1.x, (float)interstionpoint1.y), retPos, out vertIsIntersection);

                        if (!vertIsIntersection)
                            continue;

                        // A candidate within 50 units of a perpendicular foot on any of the room's
                        // walls is rejected and the next candidate is tried.
                        if(Vector2.Distance(retPos, interstionPoint) < 50f)
                        {
                            isBreak = true;
                            break;
                        }
                    }
                }

                //不跳出则赋值
                if (!isBreak)
                {
                    // First candidate with no wall that close is accepted. If none passes, the
                    // last computed midpoint is returned anyway.
                    break;  
                }
            }
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("GetRoomCenterSetLabelLocation end");

        return retPos;
    }

    /// <summary>
    /// 设置地板的Uv值
    /// </summary>
    /// <param name="uvpoints"></param>
    /// <param name="tex"></param>
    /// <param name="roomPoint"></param>
    /// <returns></returns>
    public static Vector2[] SetPolygonUV(Vector2[] uvpoints, Texture2D tex, Vector2[] roomPoint)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetPolygonUV start");

        // Reads roomPoint[0] directly, so roomPoint must be non-empty. The tex parameter plays no
        // part in the result.
        Vector2 minPoint = roomPoint[0];
        float minX = minPoint.x;
        float maxX = minPoint.x;
        float minY = minPoint.y;
        float maxY = minPoint.y;
        //获取包围盒
        for (int i = 0; i < roomPoint.Length; i++)
        {
            Vector2 point = roomPoint[i];
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetPolygonUV roomPoint[i] " + roomPoint[i]);
            if (minX > point.x)
                minX = point.x;
            if (maxX < point.x)
                maxX = point.x;
            if (minY > point.y)
                minY = point.y;
            if (maxY < point.y)
                maxY = point.y;
        }
        // Shifts UVs so the room's minimum corner becomes the origin. A component that goes
        // negative resets the whole point to (0,0). The input array is overwritten in place and
        // also returned.
        for (int i = 0; i < uvpoints.Length; i++)
        {
            uvpoints[i] = new Vector2(uvpoints[i].x - minX, uvpoints[i].y - minY);
            if (uvpoints[i].x < 0f || uvpoints[i].y < 0f)
            {
                uvpoints[i] = new Vector2(0, 0);
            }
        }

        //归化
        float minX2 = uvpoints[0].x;
        float maxX2 = uvpoints[0].x;
        float minY2 = uvpoints[0].y;
        float maxY2 = uvpoints[0].y;
        //获取UV包围盒
        for (int i = 0; i < uvpoints.Length; i++)
        {
            Vector2 uvpoint = uvpoints[i];
            if (minX2 > uvpoint.x)
                minX2 = uvpoint.x;
            if (maxX2 < uvpoint.x)
                maxX2 = uvpoint.x;
            if (minY2 > uvpoint.y)
                minY2 = uvpoint.y;
            if (maxY2 < uvpoint.y)
                maxY2 = uvpoint.y;
        }
        for (int i = 0; i < uvpoints.Length; i++)
        {
            // Divides by the largest shifted coordinate so UVs span 0–1. Example: x from 200 to
            // 600 shifts to 0–400, and then 400 maps to 1 and 200 to 0.5. A room with zero width
            // or height makes the divisor 0, giving infinite or NaN UVs.
            uvpoints[i] = new Vector2(uvpoints[i].x / maxX2, uvpoints[i].y / maxY2); //截面
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetPolygonUV end");

        return uvpoints;
    }

    #endregion
    #endregion
}
