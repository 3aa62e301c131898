/*
 * Acts as the shared hub for accurate room drawing. It holds a static instance, references to
 * edit-view objects and drag state, and handles long-press and tap gestures on the 2D plan. A long
 * press reads the collider last hit by the UI camera and clears the previous selection held on
 * AccurateDrawCreateGObj. It then records the tapped wall, door, window, sill, wall mark or floor
 * mark as the current item and asks CSencesController for a delete prompt. A tap converts the
 * screen position into house-anchor local space and either adds a room point or closes the room.
 * GUID lookups scan the drawing engine's data context.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GaiaDrawingEnginee;
using Attachment = GaiaDrawingEnginee.Attachment;
using GaiaDrawingEnginee.Attachment;

public partial class AccurateDrawShareMathods : MonoBehaviour
{
    /// <summary>
    /// 起始点标志物
    /// </summary>
    [HideInInspector]
    public GameObject BeginPoint;
    /// <summary>
    /// 绿色辅助线
    /// </summary>
    [HideInInspector]
    public GameObject LineGreen;
    /// <summary>
    /// 当前脚本单例
    /// </summary>
    public static AccurateDrawShareMathods current;
    private AddMarkData curAddMarkData;

    //编辑背景
    public GameObject EditView;

    public GameObject EditViewDoorGObj;

    public GameObject EditViewLwinGObj;

    public GameObject EditViewPingKaiGObj;

    public GameObject EditViewPiaoGObj;

    public GameObject EditViewTuiLaGObj;

    public GameObject EditViewHoleGObj;

    //长度辅助线
    public GameObject EditViewLengthLine;
    public GameObject EditViewLength2Line;
    public GameObject EditViewLengthTxT;
    public GameObject EditViewWidthLine;
    public GameObject EditViewWidth2Line;
    public GameObject EditViewWidthTxT;
    public GameObject EditViewKuanTxT;
    public GameObject EditViewHeightLine;
    public GameObject EditViewHeightTxT;
    public GameObject EditViewMarginLine;
    public GameObject EditViewMarginTxT;
    public GameObject EditViewFloor;

    public GameObject EditDoorWinHoleParent;

    public GaiaRoom doubleClickRoom;


    public bool showEditDoorWinHole3D;

    public bool showEditWallMark3D;
    private GameObject beiZhuOther;

    //收集同一两个面砖墙
    private GaiaWall FaceGaiaWall;
    private GaiaWall BrackGaiaWall;
    private GaiaWall faceGaiaLastWall;
    private GaiaWall faceGaiaNexWall;
    private GaiaWall braceGaiaLastWall;
    private GaiaWall braceGaiaNexWall;

    private GameObject FaceGaiaWallGobj;
    private GameObject BrackGaiaWallGobj;
    private GameObject faceGaiaLastWallGobj;
    private GameObject faceGaiaNexWallGobj;
    private GameObject braceGaiaLastWallGobj;
    private GameObject braceGaiaNexWallGobj;

    private bool dragLastWallHaveDoubleFace = false;
    private bool dragNextWallHaveDoubleFace = false;

    private Vector3 dragDoubleFaceMinV3 = Vector3.zero;
    private Vector3 dragDoubleFaceMaxV3 = Vector3.zero;

    private float sanJiaoAngel;//拖拽3D草图修改角度数值
    private Vector3 sanJiaoOldV3 = Vector3.zero;

    //修改页防止不修改墙长度时进行物理移动
    private Vector3 curDrawWallmarkOldV3 = Vector3.zero;
    public Attachment.Comment curDragCommentData;
    Vector3 dragL1; //拖拽时1墙长方向
    Vector3 dragL2; //拖拽时2墙长方向
    Vector3 dragV1; //拖拽时1墙正交方向
    Vector3 dragV2; //拖拽时2墙正交方向
    Vector3 dragV3; //拖拽时计算墙长的辅助
    Vector3 mouseOffset;

    //是否开始拖拽
    private bool _3DIsBeginDrag;

    //是否通过拖拽对象调用addmarkdata
    public int addMarkByDataNum;

    [HideInInspector]
    private bool returnJingZHunDrawSecondDoor = true;
    void Awake()
    {
        // The static field is overwritten by whichever instance runs Awake last. Other code
        // reaches this component through it, as OnLongPressAction does with
        // current.clearRoomSelectedStatus.
        current = this;
    }
    // Use this for initialization
    void Start()
    {

    }

    /// <summary>
    /// 长按事件
    /// </summary>
    public void OnLongPressAction()
    {
        // Only cases that identify a wall, attachment or mark set this to true. The Floor case
        // leaves it false because room deletion goes through its own request, so the delete prompt
        // below is not shown for rooms.
        bool isDeleteSuccer = false;
        if (UICamera.lastHit.collider != null)
        {
            // Clearing these five selection fields first keeps a selection from an earlier long
            // press from surviving when the new hit is of another kind. Afterwards at most one of
            // them is set. curTapObj and curGaiaRoom are not reset here.
            AccurateDrawCreateGObj.current.curDoubleFaceAttachment = null;
            AccurateDrawCreateGObj.current.curfloorMark = null;
            AccurateDrawCreateGObj.current.curWallMark = null;
            AccurateDrawCreateGObj.current.curBeam = null;
            AccurateDrawCreateGObj.current.curGaiaWall = null;

            // Colliders whose tag matches no case fall through, so nothing is selected and no
            // prompt appears.
            switch (UICamera.lastHit.collider.tag)
            {
                case "Wall":
                    isDeleteSuccer = true;//相比删房间，多一个是否删除成功的标记
                    AccurateDrawCreateGObj.current.curTapObj = UICamera.lastHit.collider.gameObject;
                    // For walls the collider's GameObject name is used as the wall GUID.
                    AccurateDrawCreateGObj.current.curGaiaWall = GetGaiaWallByWallGUID(UICamera.lastHit.collider.name);
                    break;
                case "2DDefaultDoorTag"://默认门
                    // If the tagged object lacks DoubleFaceAttachmentData, the case does nothing
                    // and the flag stays false, so no prompt is raised.
                    if (UICamera.lastHit.collider.gameObject.GetComponent<DoubleFaceAttachmentData>() != null)
                    {
                        isDeleteSuccer = true;
                        current.clearRoomSelectedStatus(null);
                        DrawRoomScript.drawRoomScript.weldefenGObj = UICamera.lastHit.collider.gameObject;
                        // The object is passed along with the last tap position recorded by
                        // DrawLineTo2D, so the 2D line selection points at the same object as
                        // curTapObj.
                        DrawLineTo2D.current.setCurDrawLine2DObj(UICamera.lastHit.collider.gameObject, DrawLineTo2D.current.lastTapPos);

                        AccurateDrawCreateGObj.current.curTapObj = UICamera.lastHit.collider.gameObject;
                        AccurateDrawCreateGObj.current.curDoubleFaceAttachment = AccurateDrawCreateGObj.current.curTapObj.GetComponent<DoubleFaceAttachmentData>().myDoubleFaceAttachment;
                    }
                    break;
                case "2DDefaultWinTag"://默认窗户
                    if (UICamera.lastHit.collider.gameObject.GetComponent<DoubleFaceAttachmentData>() != null)
                    {
                        isDeleteSuccer = true;
                        current.clearRoomSelectedStatus(null);
                        DrawRoomScript.drawRoomScript.weldefenGObj = UICamera.lastHit.collider.gameObject;
                        DrawLineTo2D.current.setCurDrawLine2DObj(UICamera.lastHit.collider.gameObject, DrawLineTo2D.current.lastTapPos);

                        AccurateDrawCreateGObj.current.curTapObj = UICamera.lastHit.collider.gameObject;
                        AccurateDrawCreateGObj.current.curDoubleFaceAttachment = AccurateDrawCreateGObj.current.curTapObj.GetComponent<DoubleFaceAttachmentData>().myDoubleFaceAttachment;
                    }
                    break;
                case "2DDefaultYaKouTag"://默认窗台
                    if (UICamera.lastHit.collider.gameObject.GetComponent<DoubleFaceAttachmentData>() != null)
                    {
                        isDeleteSuccer = true;
                        current.clearRoomSelectedStatus(null);
                        DrawRoomScript.drawRoomScript.weldefenGObj = UICamera.lastHit.collider.gameObject;
                        DrawLineTo2D.current.setCurDrawLine2DObj(UICamera.lastHit.collider.gameObject, DrawLineTo2D.current.lastTapPos);

                        AccurateDrawCreateGObj.current.curTapObj = UICamera.lastHit.collider.gameObject;
                        AccurateDrawCreateGObj.current.curDoubleFaceAttachment = AccurateDrawCreateGObj.current.curTapObj.GetComponent<DoubleFaceAttachmentData>().myDoubleFaceAttachment;
                    }
                    break;

                // Same pattern as the attachment cases, but the selected item is the WallMark held
                // by the object's WallMarkData.
                case "2DWallMark"://添加墙的备注
                    if (UICamera.lastHit.collider.gameObject.GetComponent<WallMarkData>() != null)
                    {
                        isDeleteSuccer = true;
                        current.clearRoomSelectedStatus(null);
                        DrawRoomScript.drawRoomScript.weldefenGObj = UICamera.lastHit.collider.gameObject;
                        DrawLineTo2D.current.setCurDrawLine2DObj(UICamera.lastHit.collider.gameObject, DrawLineTo2D.current.lastTapPos);

                        AccurateDrawCreateGObj.current.curTapObj = UICamera.lastHit.collider.gameObject;
                        AccurateDrawCreateGObj.current.curWallMark = UICamera.lastHit.collider.gameObject.transform.GetComponent<WallMarkData>().myWallMark;
                    }
                    break;
                // Floor marks use FloorMarkData and fill curfloorMark, leaving the attachment and
                // wall-mark fields null.
                case "2DFloorMarkTag":
                    if (UICamera.lastHit.collider.gameObject.GetComponent<FloorMarkData>() != null)
                    {
                        isDeleteSuccer = true;
                        current.clearRoomSelectedStatus(null);
                        DrawRoomScript.drawRoomScript.weldefenGObj = UICamera.lastHit.collider.gameObject;
                        DrawLineTo2D.current.setCurDrawLine2DObj(UICamera.lastHit.collider.gameObject, DrawLineTo2D.current.lastTapPos);

                        AccurateDrawCreateGObj.current.curTapObj = UICamera.lastHit.collider.gameObject;
                        AccurateDrawCreateGObj.current.curfloorMark = UICamera.lastHit.collider.gameObject.transform.GetComponent<FloorMarkData>().myRoomFloorMark;
                    }
                    break;
                case "2DDefaultWinLTag":
                    if (UICamera.lastHit.collider.gameObject.GetComponent<DoubleFaceAttachmentData>() != null)
                    {
                        isDeleteSuccer = true;
                        current.clearRoomSelectedStatus(null);
                        // For this tag the component is checked on the collider's own object, but
                        // the parent object becomes both weldefenGObj and curTapObj. The
                        // attachment is then read from that parent, while the 2D line selection
                        // still receives the child collider.
                        DrawRoomScript.drawRoomScript.weldefenGObj = UICamera.lastHit.collider.gameObject.transform.parent.gameObject;

                        AccurateDrawCreateGObj.current.curTapObj = UICamera.lastHit.collider.gameObject.transform.parent.gameObject;

                        DrawLineTo2D.current.setCurDrawLine2DObj(UICamera.lastHit.collider.gameObject, DrawLineTo2D.current.lastTapPos);
                        AccurateDrawCreateGObj.current.curDoubleFaceAttachment = AccurateDrawCreateGObj.current.curTapObj.GetComponent<DoubleFaceAttachmentData>().myDoubleFaceAttachment;
                    }
                    break;
                case "Floor":
                    // The floor object's name is split on '_' and its first part is taken as the
                    // room GUID. For example, "abc_floor" looks up room "abc". If no room matches,
                    // nothing happens.
                    GaiaRoom room = current.GetGaiaRoomByRoomGUID(UICamera.lastHit.collider.gameObject.transform.name.Split('_')[0]);


                    if (room != null)
                    {
                        AccurateDrawCreateGObj.current.curGaiaRoom = room;
                        CSencesController.Instance.fnLongpressDeleteRoom3DtoIOS();
                    }

                    break;
            }

            if (isDeleteSuccer)
            {

                // The hit object's name is sent with the prompt request; for a wall this is the
                // same GUID used for the lookup above.
                CSencesController.Instance.fnDeleteQiangBiaoAlertView(UICamera.lastHit.collider.gameObject.name);
                if (!ShareMethods.CheckPlatformIsiOS())//若果不是IOS的3D草图下则直接传数据IOS处理
                {
                    CSencesController.Instance.fnDeleteFloorOrWallMarkToU3D();
                }
            }
        }
    }

    /// <summary>
    /// 点击添加绘制点事件
    /// </summary>
    /// <param name="gesture"></param>
    public void WeldeFenDrawRoomPoint(TapGesture gesture)
    {
        Vector3 addPosition = Vector3.zero;
        // The screen point is turned into world space by the 2D camera and then into house-anchor
        // local space. New points are therefore stored in house coordinates whatever the anchor's
        // position, rotation or scale.
        var pos = GlobalObject.camera2D.ScreenToWorldPoint(gesture.Position);
        var local = GlobalObject.houseAnchor.transform.InverseTransformPoint(pos);
        bool checkIsBiHe = false;
        Ray ray = GlobalObject.camera2D.GetComponent<Camera>().ScreenPointToRay(gesture.Position);
        // All hits along the ray, up to 10000 units, are checked. A "biheBtn" button anywhere on
        // the ray takes priority over adding a point even if another collider is nearer, and the
        // first such hit found in the array is used.
        RaycastHit[] hits = ((Physics.RaycastAll(ray, 10000f)));
        GameObject biHeGobj = null;
        foreach (var temHit in hits)
        {
            if (temHit.transform.CompareTag("biheBtn"))
            {
                biHeGobj = temHit.transform.gameObject;
                checkIsBiHe = true;
                break;
            }
        }
        // Accurate and free drawing share the same filters and differ only in the target. Points
        // go to addPoint or FreeDrawRoom.weldeFenPoint, and closing calls biHeRoom with false or
        // true respectively.
        if (DrawRoomScript.drawRoomScript.isAccurateDrawRoom)
        {
            if (!checkIsBiHe)
            {
                // A tap that hit nothing in the UI camera, or that hit a default door, window or
                // sill, adds no point. Tapping those objects therefore never drops a new vertex,
                // though walls and other tags still do.
                if (UICamera.lastHit.collider != null &&
                    !UICamera.lastHit.collider.CompareTag("2DDefaultDoorTag") &&
                    !UICamera.lastHit.collider.CompareTag("2DDefaultWinTag") &&
                    !UICamera.lastHit.collider.CompareTag("2DDefaultYaKouTag"))
                {
                    addPoint(local, false);
                }
            }
            else
            {
                biHeRoom(biHeGobj, false);
            }
        }
        else
        {
            if (!checkIsBiHe)
            {
                // Same exclusions as in accurate mode, so both drawing modes react alike to taps
                // on doors, windows and sills.
                if (UICamera.lastHit.collider != null &&
                    !UICamera.lastHit.collider.CompareTag("2DDefaultDoorTag") &&
                    !UICamera.lastHit.collider.CompareTag("2DDefaultWinTag") &&
                    !UICamera.lastHit.collider.CompareTag("2DDefaultYaKouTag"))
                {
                    FreeDrawRoom.current.weldeFenPoint(local);
                }
            }
            else
            {
                biHeRoom(biHeGobj, true);
            }
        }


    }

    /// <summary>
    /// Linear scan with no early exit. When several floor marks share a GUID the last one in the
    /// list is returned, and null is returned when none match or the list is empty.
    /// </summary>
    public RoomFloorMark GetRoomFloorMarkByGUID(string guid)
    {
        RoomFloorMark foundFloorMark = null;
        List<RoomFloorMark> floorMarks = AccurateDrawCreateGObj.current.drawingEnginee.Result.DataContext.GetRoomFloorMarks();
        foreach (RoomFloorMark floorMark in floorMarks)
        {
            if (floorMark.GUID == guid)
            {
                foundFloorMark = floorMark;
            }
        }
        return foundFloorMark;
    }

    /// <summary>
    /// Same scan as GetRoomFloorMarkByGUID applied to beams: the last match wins and null means not
    /// found.
    /// </summary>
    public Beam GetBeamDataByGUID(string guid)
    {
        Beam foundBeam = null;
        List<Beam> beams = AccurateDrawCreateGObj.current.drawingEnginee.Result.DataContext.GetBeams();
        foreach (Beam beam in beams)
        {
            if (beam.GUID == guid)
            {
                foundBeam = beam;
            }
        }
        return foundBeam;
    }

    public GameObject temLWinGobj;
    public Specification3 tempLWinASp3;
    public Specification3 tempLWinBSp3;
    public int tempLWinMarginFloor;
    public GaiaPoint winLPotin;

    [HideInInspector]
    public bool isForceSetwalllength;

    public List<string> SetWallDisplay = new List<string>();
    [HideInInspector]
    public int curChangeWallNum = 1;
}
