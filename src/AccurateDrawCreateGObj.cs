/*
 * Connects a DrawingEnginee instance to the Unity scene objects for an accurate floor-plan editor,
 * holding the prefabs, materials, textures and default sizes that the rendering code uses. Start
 * creates the engine with a file logger, a debug logger and an undo/redo callback, and
 * weakupDrawingEnginee swaps in an engine restored from XML with the same callbacks. Two GUID
 * lists record which engine entities currently have 2D or 3D objects in the scene, and the clear
 * and render passes consult and update them. The undo and redo coroutines first clear every scene
 * object, then step the engine, re-render all rooms, rebuild suggested closing points, and finally
 * reset the shared undo/redo flag after the frame ends. ClearAllAndRenderRoom removes rendered
 * walls, points, marks and attachments room by room and can optionally render everything again.
 */
using System;
using System.IO;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;
using GaiaDrawingEnginee;
using GaiaDrawingEnginee.Attachment;
using GaiaDrawingEnginee.ActionResults;

public partial class AccurateDrawCreateGObj : MonoBehaviour
{
    //画图引擎实例
    [HideInInspector]
    public DrawingEnginee drawingEnginee;
    /// <summary>
    /// Last status the engine pushed through RedoUndoChanged; it stays null until the first
    /// callback, which makes canUndo and canRedo report false.
    /// </summary>
    private IReDoUndoStatus ObjRedoUndoStatus = null;

    [HideInInspector]
    public DeclareAot declareAOT = new DeclareAot();
    //用于限制
    private List<string> mHasRenderGUID = new List<string>();
    /// <summary>
    /// Counterpart of the 2D list for 3D objects; both lists are only changed through the
    /// Set/Remove helpers below, so each GUID appears at most once.
    /// </summary>
    private List<string> mHasRenderGUID_3D = new List<string>();
    /// 生成的2D父级
    public GameObject accurateDraw2DParent;
    /// 2d线预置体
    public GameObject LinePrefab;
    /// 2d中心线预置体
    public GameObject MyToCLinePrefab;
    /// 2d门预置体
    public GameObject AccurateDrawDoorPrefab;
    /// 2d飘窗预置体
    public GameObject AccurateDrawWinPiaoChuangPrefab;
    /// 2d落地窗预置体
    public GameObject AccurateDrawWinLuoDiPrefab;
    /// 2d平开窗预置体
    public GameObject AccurateDrawWinPingKaiPrefab;
    /// 2d_L形窗预置体
    public GameObject AccurateDrawWinLPrefab;
    /// 2d地面标预置体
    public GameObject AccurateDrawHolePrefab;
    /// 2D地面高度标预置体
    public GameObject FloorMark_2DPrefab;
    /// 2D墙面高度标预置体
    public GameObject WallMark_2DPrefab;
    /// 2D备注Anchor预置体
    public GameObject BeiZhuAnchorPrefab;
    /// 2D备注Line预置体
    public GameObject BeiZhuLinePrefab;
    /// 2D备注Label预置体
    public GameObject BeiZhuLabelPrefab;
    /// 右三角prefab
    public GameObject RightSanJiaoPrefab;
    /// 左三角prefab
    public GameObject LeftSanJiaoPrefab;
    /// 右L窗三角prefab 
    public GameObject RighLwintSanJiaoPrefab;
    /// 左L窗三角prefab
    public GameObject LeftLwinSanJiaoPrefab;
    /// 移动prefab
    public GameObject LeftMoveSanJiaoPrefab;
    /// 3d绿色标线材质
    public Material my3DMarkLineGreen;
    /// 3d白色标线材质
    public Material my3DMarkLinebai;
    /// 2d弧形墙材质
    public Material ArcWall2DMat;
    ///0.std标尺
    public GameObject MarkingLine1;
    ///1mmp2标尺
    public GameObject MarkingLine2;
    ///2mmp3标尺
    public GameObject MarkingLine3;
    ///3mmp4标尺
    public GameObject MarkingLine4;
    ///门辅助线1
    public GameObject DoorMarkingLine1;
    ///门辅助线2
    public GameObject DoorMarkingLine2;
    ///墙面标线预置体lu
    public GameObject Marking3DLineLeft;
    ///墙面标线预置体r
    public GameObject Marking3DLineRight;
    ///墙面标线预置体u
    public GameObject Marking3DLineUp;
    ///墙面标线预置体d
    public GameObject Marking3DLineDown;
    ///3D墙面高度标预置体
    public GameObject my3DWallMarkPrefab;
    ///3D地面面高度标预置体
    public GameObject my3DFloorMarkPrefab;
    ///3D梁预制件
    public GameObject my3DBeamPrefab;
    ///3D门预制件
    public GameObject my3DDoorPrefab;
    ///3D窗预制件
    public GameObject my3DWindowPrefab;
    ///3D过梁预制体
    public GameObject my3DPassPrefab;
    ///3D飘窗预制体
    public GameObject my3DwinPiaoChuangPrefab;
    ///3D落地窗预制体
    public GameObject my3DwinluiodiChuangPrefab;
    ///3D平开窗预制体
    public GameObject my3DwinPingkaiChuangPrefab;
    ///3D_L形飘窗预制体
    public GameObject my3DwinL1PiaoChuangPrefab;
    ///3D__由形飘窗预制体
    public GameObject my3DwinL2PiaoChuangPrefab;
    ///3D_口形飘窗预制体
    public GameObject my3DwinL3PiaoChuangPrefab;
    /// 3D墙面图标 - 壁挂炉
    public GameObject my3DWallMarkBiGuaLuPrefab;
    /// 3D墙面图标 - 电表箱
    public GameObject my3DWallMarkDianBiaoXiangPrefab;
    /// 3D墙面图标 - 开关面板
    public GameObject my3DWallMarkKaiGuanPrefab;
    /// 3D墙面图标 - 空调室内机面板
    public GameObject my3DWallMarkKongTiaoPrefab;
    /// 3D墙面图标 - 暖气片
    public GameObject my3DWallMarkNuanQiPianPrefab;
    /// 3D墙面图标 - 燃气表
    public GameObject my3DWallMarkRanQiBiaoPrefab;
    /// 3D墙面图标 - 弱点箱
    public GameObject my3DWallMarkRuoDianXiangPrefab;
    /// 3D墙面图标 - 三孔插座
    public GameObject my3DWallMarkSanKongPrefab;
    /// 3D墙面图标 - 水表
    public GameObject my3DWallMarkShuiBiaoPrefab;
    /// 3D墙面图标 - 网口
    public GameObject my3DWallMarkWangKouPrefab;
    /// 3D墙面图标 - 五孔插座
    public GameObject my3DWallMarkWuKongPrefab;
    /// 3D墙面图标 - 有线电视
    public GameObject my3DWallMarkYouXianPrefab;
    /// 壁盒
    public GameObject biHePoint1;
    public GameObject biHePoint2;
    public GameObject biHeBtn;
    [HideInInspector]
    public Vector2 biheBtnPos1 = Vector2.zero;
    [HideInInspector]
    public Vector2 biheBtnPos2 = Vector2.zero;

    /// 壁盒2
    public GameObject biHePoint11;
    public GameObject biHePoint22;
    public GameObject biHeBtn1;
    public GameObject biHePoint3;
    public GameObject biHeBtn3;
    [HideInInspector]
    public Vector2 biheBtnPos3 = Vector2.zero;

    public Texture2D xiashuiwei;

    public Texture2D matongwei;

    public Texture2D dilou;

    public Texture2D shangshuiwei;
    public Texture2D zhuzi3D;

    public Texture2D ranqiguan;
    public Texture2D bigualu;
    public Texture2D kaiguan;
    public Texture2D kongtiaokong;
    public Texture2D nuanqipian;
    public Texture2D qiangdianxiang;
    public Texture2D ranqibiao;
    public Texture2D ruodianxiang;
    public Texture2D sankong;
    public Texture2D shuibiao;
    public Texture2D wangkou;
    public Texture2D wukong;
    public Texture2D youxian;

    /// <summary>
    /// Fixed length/width/height triples for each 3D wall icon type; the fields are private, so
    /// Unity does not serialize them and only this code sets their values.
    /// </summary>
    [HideInInspector]
    private int wallMarkKaiGuanLength = 9;
    [HideInInspector]
    private int wallMarkKaiGuanWidth = 2;
    [HideInInspector]
    private int wallMarkKaiGuanHeight = 9;

    [HideInInspector]
    private int wallMarkWangKouLength = 9;
    [HideInInspector]
    private int wallMarkWangKouWidth = 1;
    [HideInInspector]
    private int wallMarkWangKouHeight = 9;

    [HideInInspector]
    private int wallMarkShuiBiaoLength = 16;
    [HideInInspector]
    private int wallMarkShuiBiaoWidth = 9;            
    [HideInInspector]
    private int wallMarkShuiBiaoHeight = 10;

    [HideInInspector]
    private int wallMarkDianXiangLength = 40;
    [HideInInspector]
    private int wallMarkDianXiangWidth = 1;
    [HideInInspector]
    private int wallMarkDianXiangHeight = 30;

    [HideInInspector]
    private int wallMarkRanQiBiaoLength = 18;
    [HideInInspector]
    private int wallMarkRanQiBiaoWidth = 13;
    [HideInInspector]
    private int wallMarkRanQiBiaoHeight = 24;

    [HideInInspector]
    private int wallMarkDianBioXiangLength = 42;
    [HideInInspector]
    private int wallMarkDianBioXiangWidth = 2;
    [HideInInspector]
    private int wallMarkDianBioXiangHeight = 24;

    [HideInInspector]
    private int wallMarkBiGuaLuLength = 40;
    [HideInInspector]
    private int wallMarkBiGuaLuWidth = 31;
    [HideInInspector]
    private int wallMarkBiGuaLuHeight = 71;

    [HideInInspector]
    private int wallMarkDianShiLength = 9;
    [HideInInspector]
    private int wallMarkDianShiWidth = 2;
    [HideInInspector]
    private int wallMarkDianShiHeight = 9;

    [HideInInspector]
    private int wallMarkKongTiaoLength = 20;
    [HideInInspector]
    private int wallMarkKongTiaoWidth = 1;
    [HideInInspector]
    private int wallMarkKongTiaoHeight = 20;
    /// <summary>
    /// Public but hidden from the Inspector, so other scripts can read and change these window
    /// sizes while designers cannot see them.
    /// </summary>
    [HideInInspector]
    public int my3DwinLength = 67;
    [HideInInspector]
    public int my3DwinWidth = 10;
    [HideInInspector]
    public int my3DwinHeight = 99;
    /// <summary>
    /// These sizes have no initializer, so they hold whatever the Inspector sets and are 0
    /// otherwise.
    /// </summary>
    public int floorMarkDefaultLength;

    public int floorMarkDefaultWidth;

    public int floorMarkDefaultHeight;

    public int wallMarkDefaultLength;

    public float wallMarkDefaultWidth;

    public int wallMarkDefaultHeight;

    public int wallMarkNuanQiPianLength;

    public int wallMarkNuanQiPianWidth;

    public int wallMarkNuanQiPianHeight;
    public int Lwin1Length;

    public int Lwin1Width;

    public int Lwin1Height;
    public int Lwin2Length;

    public int Lwin2Width;

    public int Lwin2Height;
    public int Lwin3Length;

    public int Lwin3Width;

    public int Lwin3Height;
    public int my3DDoorLength;
    public int my3DDoorWidth;
    public int my3DDoorHeight;

    public int my3DwinPingkaiChuangLength;
    public int my3DwinPingkaiChuangWidth;
    public int my3DwinPingkaiChuangHeight;

    public int my3DwinLuoDiChuangLength;
    public int my3DwinLuoDiChuangWidth;
    public int my3DwinLuoDiChuangHeight;

    public int my3DwinPiaoChuangLength;
    public int my3DwinPiaoChuangWidth;
    public int my3DwinPiaoChuangHeight;

    public int default3DMarkLineSize = 20;
    //本次删除标记
    [HideInInspector]
    public string cur3DDisplayRoom;
    //变量号墙标记预制物
    private GameObject drawWallMarkTempGObj;
    //被拖拽的3D墙高度标签
    [HideInInspector]
    public GameObject cur3DDragMarkObj;
    //被拖拽的2D 对象
    [HideInInspector]
    public GameObject cur2DDragObj;
    //被选中的2D 对象
    [HideInInspector]
    public GameObject curTapObj;
    //当前的room
    [HideInInspector]
    public GaiaDrawingEnginee.GaiaRoom curGaiaRoom;

    [HideInInspector]
    public RoomFloorMark curfloorMark;


    [HideInInspector]
    public DoubleFaceAttachment curDoubleFaceAttachment;

    //当前的墙面对象
    [HideInInspector]
    public GaiaWall curGaiaWall;
    //当前弯墙的墙面标记
    [HideInInspector]
    public WallMark curWallMark;
    //当前的梁对象
    [HideInInspector]
    public Beam curBeam;
    [HideInInspector]
    public int _2DDragTag = 0;
    [HideInInspector]
    public TapMarkLineData curTapMarkingLineData;
    //是否创建入口门
    [HideInInspector]
    public bool isCreateEnterDoor = false;

    public GameObject weizhi;

    private Comment curDrangCommentData;

	public bool isSetWallPos = false;
	public Vector3 SetWallPosV3 = new Vector3();

	/// <summary>
	/// Only when ProviderVersion is 2, rewrites the stored solution XML string through the engine's
	/// static ReplaceGUID; on a failed result the stored string is left as it was. The live engine
	/// instance and scene objects are not touched.
	/// </summary>
	public void ChangeGaiaGUID(string guid, string newGUID)
	{
		if (ShareMethods.currentProgramData.ProviderVersion == 2)
		{
			string dataString = ShareMethods.currentProgramData.GaiaHouseSolutionDataString;
			var actionResult = DrawingEnginee.ReplaceGUID(dataString, guid, newGUID);
			if (actionResult.IsSuccess)
			{
				ShareMethods.currentProgramData.GaiaHouseSolutionDataString = actionResult.NewDataContextXmlString;
			}
		}
	}

    /// <summary>
    /// 设置当前渲染的Guid
    /// </summary>
    /// <param name="guid"></param>
    public void SetHasRender(string guid)
    {
        // The Contains check keeps duplicates out, so a single Remove later clears the GUID
        // completely.
        if (!mHasRenderGUID.Contains(guid))
            mHasRenderGUID.Add(guid);
    }
    /// <summary>
    /// Removing a GUID that is not present is a no-op.
    /// </summary>
    public void RemoveHasRender(string guid)
    {
        mHasRenderGUID.Remove(guid);
    }
    public bool GetHasRender(string guid)
    {
        return mHasRenderGUID.Contains(guid);
    }

    /// <summary>
    /// Same rules as the 2D helpers, applied to the 3D list.
    /// </summary>
    public void SetHasRender3D(string guid)
    {
        if (!mHasRenderGUID_3D.Contains(guid))
            mHasRenderGUID_3D.Add(guid);
    }
    public void RemoveHasRender3D(string guid)
    {
        mHasRenderGUID_3D.Remove(guid);
    }
    public bool GetHasRender3D(string guid)
    {
        return mHasRenderGUID_3D.Contains(guid);
    }

    private List<GameObject> closingGObjs = new List<GameObject>();

    /// <summary>
    /// Awake runs before any Start in the scene, so current is already set when other components'
    /// Start methods run.
    /// </summary>
    private void Awake()
    {
        current = this;
    }

    private void Start()
    {
        // Empty helper object created at the scene root, named so that it can be found by name.
        drawWallMarkTempGObj = new GameObject();
        drawWallMarkTempGObj.name = "drawWallMarkTempGObj";
        // The engine reports through three callbacks: writeLogStr writes to a file, printLogStr
        // writes to the debug log, and RedoUndoChanged caches the undo/redo status.
        drawingEnginee = DrawingEnginee.CreateInstance(writeLogStr, printLogStr, RedoUndoChanged);
    }
    public void weakupDrawingEnginee(string xmlStr)
    {
        // Replaces the current engine with one restored from the XML string. ObjRedoUndoStatus
        // keeps its old value until the new engine calls RedoUndoChanged.
        drawingEnginee = DrawingEnginee.Wakeup(xmlStr, writeLogStr, printLogStr, RedoUndoChanged);
    }

    private void writeLogStr(string message)
    {
        // Logging to file happens only in the Unity editor; player builds ignore the message.
        if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor)
        {
            // In the editor, dataPath is the project's Assets folder, so the log file lands next
            // to the assets.
            string path = Application.dataPath + "/MyLog.txt";
            //创建一个StreamWriter的实例 
            StreamWriter sr;
            //创建一个FileInfo的实例，同时绑定path变量，此处path为带文件名的完整路径 
            FileInfo fi = new FileInfo(path);

            //文件不存在时AppendText会同时创建这个文件
            if (!fi.Exists)
            {
                sr = fi.AppendText();
            }
            else
            {
                sr = fi.AppendText();
            }
            // WriteLine adds its own line terminator after the extra "\n", so each message is
            // followed by a blank line.
            sr.WriteLine(message + "\n");
            //关闭资源 
            sr.Close();
            //释放内容资源 
            sr.Dispose();
        }
    }public void printLogStr(string message)
    {
        // Forwards engine messages to the shared debug logger with a fixed prefix so they can be
        // told apart from other log lines.
        ShareMethods.shareMethods.EvnoRenDebugLog("printLogStr=" + message);
    }
    public bool canUndo
    {
        get
        {
            if (ObjRedoUndoStatus == null)
                return false;
            return ObjRedoUndoStatus.CanUnDo;
        }
    }
    public bool canRedo
    {
        get
        {
            if (ObjRedoUndoStatus == null)
                return false;
            return ObjRedoUndoStatus.CanReDo;
        }
    }

    /// <summary>
    /// Engine callback: caches the latest status before forwarding it, because setUndoRedoStatus
    /// reads it through canUndo and canRedo.
    /// </summary>
    private void RedoUndoChanged(GaiaDrawingEnginee.IReDoUndoStatus status)
    {
        ObjRedoUndoStatus = status;
        setUndoRedoStatus();
    }

    /// <summary>
    /// 设置撤销重做状态
    /// </summary>
    public void setUndoRedoStatus()
    {
		// Only ProviderType 2 pushes the status to the host as JSON, for example
		// {"canUndo":true,"canRedo":false}; other providers only poll canUndo and canRedo.
		if (ShareMethods.currentProgramData.ProviderType == 2)
		{
			var dataStr = new UndoRedoDisplayStatusData{canUndo = this.canUndo,canRedo=this.canRedo};
			var json = LitJson.JsonMapper.ToJson(dataStr);
			CSencesController.Instance.fnUndoOrRedoDisplayStatus(json);
		}
    }

    /// <summary>
    /// 撤销
    /// </summary>
    public IEnumerator accurateDrawRoomUndoAction(bool drawRoom)
    {
        // With nothing to undo, the coroutine skips straight to the end-of-frame reset of the
        // undo/redo flag.
        if (canUndo)
        {
            // Waits for every 2D and 3D object to be cleared before the engine changes state, so
            // the re-render below starts from an empty scene.
            yield return StartCoroutine(Clear2DAnd3DAllGObj());
			// Exceptions from Undo are logged and swallowed; rendering still runs against whatever
			// state the engine holds afterwards.
			try {
				this.drawingEnginee.Undo ();
			} catch (Exception ex) {
				ShareMethods.shareMethods.AddLogStrMessage ("accurateDrawRoomUndoAction catch error = " + ex.Message);
			}
			DrawRoomScript.drawRoomScript.isDrawRoom = drawRoom;
			RenderAllRoom ();

			// If a current room still exists, its suggested closing points are recomputed; the
			// wall display list is cleared only when that request succeeds.
			if (null != getCurRoom ()) {
				var suggestionPoints = this.drawingEnginee.GetSuggestionClosingPoints (getCurRoom ());
				if (suggestionPoints.IsSuccess) {
					AccurateDrawShareMathods.current.SetWallDisplay.Clear ();
					createSuggestionClisingPoints (suggestionPoints.SuggestionClosingPoints);
				}
			} else if (!this.canUndo && ShareMethods.currentProgramData.ProviderType == 2 && this.isCreateEnterDoor) {
				if (null != this.drawingEnginee.Result.DataContext.GetRooms() && this.drawingEnginee.Result.DataContext.GetRooms().Count == 0) {
					AccurateDrawRoom.current.createEntranceDoor ();
				}
			}
			// Clears the forced wall-length setting so it does not carry over into the state after
			// the undo.
			AccurateDrawShareMathods.current.isForceSetwalllength = false;
        }
        //重置标记
        yield return new WaitForEndOfFrame();
        CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.isBeginUndoOrRedo = false;
    }
    /// <summary>
    /// 重做
    /// </summary>
    public IEnumerator accurateDrawRoomRedoAction(bool drawRoom)
    {
        if (canRedo)
        {
            // When nothing can be undone (the initial state) on ProviderType 2, the entrance door
            // created for that state is removed before redoing, the reverse of the undo branch
            // that recreates it.
            if (!this.canUndo && ShareMethods.currentProgramData.ProviderType == 2)
            {
                AccurateDrawRoom.current.clearEntranceDoor();
            }
            // Same order as undo: clear the scene, step the engine, render again.
            yield return StartCoroutine(Clear2DAnd3DAllGObj());
			// Exceptions from Redo are logged and swallowed, and rendering continues.
			try {
				drawingEnginee.Redo ();                
			} catch (Exception ex) {
				ShareMethods.shareMethods.AddLogStrMessage ("accurateDrawRoomRedoAction catch error = " + ex.Message);
			}
			DrawRoomScript.drawRoomScript.isDrawRoom = drawRoom;
			RenderAllRoom ();
			// Suggested closing points are requested for the current room and are created only
			// when the request succeeds.
			var suggestionPoints = drawingEnginee.GetSuggestionClosingPoints (getCurRoom ());
			if (suggestionPoints.IsSuccess) {
				createSuggestionClisingPoints (suggestionPoints.SuggestionClosingPoints);
			}
        }
        // Deferred to the end of the frame for the same reason as in the undo coroutine.
        yield return new WaitForEndOfFrame();
        CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.isBeginUndoOrRedo = false;
    }

    /// <summary>
    /// Reads CurrentRoom from the engine's latest result; the undo coroutine checks the value for
    /// null before using it.
    /// </summary>
    public GaiaRoom getCurRoom()
    {
        DrawingResult result = drawingEnginee.Result;
        return result.CurrentRoom;
    }
    /// <summary>
    /// 清理2D和3D中的所有内容
    /// 重新绘制
    /// </summary>
    public void ClearAllAndRenderRoom(bool Create)
    {
        // For each room, builds the room DTO and then destroys its rendered 2D wall objects,
        // endpoints, wall marks and double-face attachments. Floor objects are removed only when
        // Create is false. Floor marks are then cleared for the whole data context, and
        // RenderAllRoom runs again when Create is true.
        ShareMethods.shareMethods.AddLogStrMessage("ClearAllAndRenderRoom Create = " + Create);
        List<GaiaRoom> rooms = this.drawingEnginee.Result.DataContext.GetRooms();
        foreach (var _room in rooms)
        {
            // Null entries in the room list are skipped.
            if (_room == null)
                continue;
            ShareMethods.shareMethods.AddLogStrMessage("ClearAllAndRenderRoom _room = " + _room.GUID);
            //创建房间三维对象
            ShareMethods.shareMethods.CreateRoomDtoByGaiaRoom(_room);

            #region 删除墙 框
            List<GaiaWall> walls = _room.GetWalls();
            foreach (var wall in walls)
            {
                // Only walls flagged as rendered in 2D are handled here, so wall marks are cleared
                // only for such walls.
                if (GetHasRender(wall.GUID))
                {
                    // Scene objects are located by their GUID name under the 2D parent.
                    GameObject wallGObj = ShareMethods.GetSubGameObjectBySubName(this.accurateDraw2DParent, wall.GUID);
                    if (wallGObj != null)
                    {

                        // Door, hole and window objects are moved up to the wall's parent before
                        // the wall is destroyed, because DestroyImmediate also destroys children;
                        // if no wall data is found, nothing is moved and they are destroyed with
                        // the wall.
                        RoomWallDto wallData = ShareMethods.GetWallDataByGUID(wall.GUID);
                        if (wallData != null)
                        {
                            foreach (var door in wallData.WallDoorList)
                            {
                                if (door != null)
                                {
                                    if (wallGObj.transform.Find(door.gUID) != null)
                                    {
                                        GameObject doorGObj = wallGObj.transform.Find(door.gUID).gameObject;
                                        doorGObj.transform.parent = wallGObj.transform.parent;
                                    }
                                }
                            }
                            foreach (var hole in wallData.WallHoleList)
                            {
                                if (hole != null)
                                {
                                    if (wallGObj.transform.Find(hole.gUID) != null)
                                    {
                                        GameObject holeGObj = wallGObj.transform.Find(hole.gUID).gameObject;
                                        holeGObj.transform.parent = wallGObj.transform.parent;
                                    }
                                }
                            }
                            foreach (var win in wallData.WallWindowList)
                            {
                                if (win != null)
                                {
                                    if (wallGObj.transform.Find(win.gUID) != null)
                                    {
                                        GameObject winGObj = wallGObj.transform.Find(win.gUID).gameObject;
                                        winGObj.transform.parent = wallGObj.transform.parent;
                                    }
                                }
                            }
                        }
                        // Destroyed immediately, not at frame end, so later name lookups in this
                        // same call no longer find the old object.
                        GameObject.DestroyImmediate(wallGObj);
                        // Both the 2D and 3D flags for the wall are cleared, so the next render
                        // treats the wall as new in both views.
                        RemoveHasRender(wall.GUID);
                        RemoveHasRender3D(wall.GUID);
                    }
                    //墙面高度标签 2D
                    List<WallMark> wallMarks = wall.GetRoomWallMarks();
                    // Each wall mark loses its 2D object under the parent and its global 3D object
                    // named GUID plus "_3DWallMark"; its flags are cleared even when no object was
                    // found.
                    if (wallMarks.Count > 0)
                    {
                        foreach (var wallMark in wallMarks)
                        {
                            //创建2D 
                            GameObject wallMarkGobj = ShareMethods.GetSubGameObjectBySubName(this.accurateDraw2DParent, wallMark.GUID);
                            if (wallMarkGobj != null)
                            {
                                GameObject.DestroyImmediate(wallMarkGobj);
                            }
                            RemoveHasRender(wallMark.GUID);
                            GameObject wallMark3DGobj = GameObject.Find(wallMark.GUID + "_3DWallMark");
                            if (wallMark3DGobj != null)
                            {
                                GameObject.DestroyImmediate(wallMark3DGobj);
                            }
                            RemoveHasRender3D(wallMark.GUID);
                        }
                    }
                }

                // Walls that share a point see it only once: after the first wall destroys it and
                // clears its flag, the second wall's GetHasRender check fails.
                if (wall.StartingPoint != null && GetHasRender(wall.StartingPoint.GUID))
                {
                    GameObject StartingPointObj = ShareMethods.GetSubGameObjectBySubName(this.accurateDraw2DParent, wall.StartingPoint.GUID);
                    GameObject.DestroyImmediate(StartingPointObj);
                    RemoveHasRender(wall.StartingPoint.GUID);
                }
                if (wall.EndingPoint != null && GetHasRender(wall.EndingPoint.GUID))
                {
                    GameObject EndingPointObj = ShareMethods.GetSubGameObjectBySubName(this.accurateDraw2DParent, wall.EndingPoint.GUID);
                    GameObject.DestroyImmediate(EndingPointObj);
                    RemoveHasRender(wall.EndingPoint.GUID);
                }
                // Double-face attachments are destroyed whether or not they are flagged, and only
                // their 2D flag is cleared.
                List<DoubleFaceAttachment> dfAttachments = wall.GetDoubleFaceAttachments();
                if (dfAttachments != null && dfAttachments.Count > 0)
                {
                    foreach (var dfA in dfAttachments)
                    {
                        GameObject doorGObj = ShareMethods.GetSubGameObjectBySubName(this.accurateDraw2DParent, dfA.GUID);
                        if (doorGObj != null)
                        {
                            GameObject.DestroyImmediate(doorGObj);
                        }
                        RemoveHasRender(dfA.GUID);
                    }
                }
            }
            #endregion
            ShareMethods.shareMethods.AddLogStrMessage("ClearAllAndRenderRoom floorGObj");
            // With Create false the room's floor object is destroyed; with Create true it is kept.
            if (!Create)
            {
                var floorGObj = ShareMethods.GetFloorGObj(_room.GUID);
                if (floorGObj != null)
                {
                    GameObject.DestroyImmediate(floorGObj);
                }
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("ClearAllAndRenderRoom floorMarks");
        // Floor marks come from the whole data context rather than per room, and are removed like
        // wall marks, with 3D objects named GUID plus "_3DFloorMark".
        var floorMarks = this.drawingEnginee.Result.DataContext.GetRoomFloorMarks();
        foreach (var floormark in floorMarks)
        {
            if (floormark == null)
                continue;
            //创建2D 
            GameObject floorMarkGobj = ShareMethods.GetSubGameObjectBySubName(this.accurateDraw2DParent, floormark.GUID);
            if (floorMarkGobj != null)
            {
                GameObject.DestroyImmediate(floorMarkGobj);
            }
            RemoveHasRender(floormark.GUID);
            GameObject floorMarkGobjA = GameObject.Find(floormark.GUID + "_3DFloorMark");
            if (floorMarkGobjA != null)
            {
                GameObject.DestroyImmediate(floorMarkGobjA);
            }
            RemoveHasRender3D(floormark.GUID);
        }

        // Re-rendering happens only after every room and floor mark has been cleared, so
        // RenderAllRoom finds all flags reset.
        if (Create)
        {
            ShareMethods.shareMethods.AddLogStrMessage("ClearAllAndRenderRoom RenderAllRoom");
            RenderAllRoom();
        }
        // Both triangle handles are hidden whether or not the rooms were rendered again.
        current.LeftSanJiaoPrefab.SetActive(false);
        current.RightSanJiaoPrefab.SetActive(false);
    }
}
