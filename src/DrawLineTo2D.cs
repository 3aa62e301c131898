/*
 * Drives selection feedback in the 2D plan view. It decides which product, door, window, hole,
 * light or floor a tap or drag picks, draws thick GL outlines around the selection, groups and
 * attachments after the camera renders, and shows distance labels from the selection to the walls
 * around it in OnGUI. The drag callbacks set currentDrawLine2DProductObj and showWallSize and
 * rebuild wallSizeLines, which OnPostRender and OnGUI read every frame, so a drag must begin
 * before anything is drawn. A second strand keeps rulers (BiaoChi entries in preceptBiaoChiDto)
 * between two products or between a product and a wall, and can move a product to a typed distance
 * from another. State is shared through static members of this class and of ShareMethods,
 * DrawRoomScript, GlobalObject and DrawWallSizeInfo.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using System.Linq;
using GaiaDrawingEnginee;
using Attachment = GaiaDrawingEnginee.Attachment;
using GaiaDrawingEnginee.Attachment;
using UnityEngine.EventSystems;


/// <summary>
/// Unity calls OnPostRender only for scripts on a camera's GameObject, so the outline drawing here
/// needs this component to sit on the camera that renders the 2D view. OnGUI and the public drag
/// and measuring callbacks work from any host.
/// </summary>
public class DrawLineTo2D : MonoBehaviour
{
    /// <summary>
    /// 是否根据其他物体计算平铺尺寸
    /// </summary>
    public static bool showObjectBounds = false;

    /// <summary>
    /// Set in Awake and used by other code, and by this class itself in OnDragMoveBegin and
    /// SetProductMeasureMent, to reach the live instance. If several instances exist, the one that
    /// woke last is the one stored here.
    /// </summary>
    public static DrawLineTo2D current = null;

    /// <summary>
    /// Turned on when something is selected or a drag begins on an object, and off in
    /// OnDragMoveEnd. While it is on, OnGUI draws labels for wallSizeLines and OnPostRender
    /// refreshes the corner points.
    /// </summary>
    public bool showWallSize;
    public GUISkin skin;
    public Material matGL;
    public Material matGreen;
    public Material matHuang;
    public Material matHei;

    /// <summary>
    /// 为了统一不管 点击的是墙体还是物品 都赋值给产品 一起处理逻辑
    /// </summary>
    public GameObject currentDrawLine2DProductObj;

    /// <summary>
    /// Shared by every instance. refreshWallSize and refreshDoorWallSize refill its up, down, left
    /// and right entries through setValue, then append those same four objects to wallSizeLines in
    /// that order.
    /// </summary>
    public static OnWallLineJoint wallLineJoint = new OnWallLineJoint();

    /// <summary>
    /// Objects stacked under the last tap spot: the picked object, then every Furniture the ray
    /// passes, then the first Floor. Repeated taps at the same spot step through it with curTapNum.
    /// </summary>
    [HideInInspector]
    public List<GameObject> allTapGObjs = new List<GameObject>();
    /// <summary>
    /// Screen position of the tap that started the current stack. A later tap within
    /// ShareMethods.tapPointDistanceNum of it counts as the same spot.
    /// </summary>
    [HideInInspector]
    public Vector2 lastTapPos = Vector2.zero;

    /// <summary>
    /// Separate from DrawWallSizeInfo.furnitureBounds, which is the list that the selection and
    /// drag code here clear and fill.
    /// </summary>
    public static List<LineJoint> furnitureBounds = new List<LineJoint>();
    /// <summary>
    /// Holds up to four distance lines from the selection, in the order up, down, left, right. It
    /// is cleared and rebuilt on every drag update and emptied at drag end. OnGUI labels only the
    /// entries that have both isShow and showLabel set.
    /// </summary>
    public List<LineJoint> wallSizeLines = new List<LineJoint>();
    /// <summary>
    /// Rulers currently known. Each pairs OBJ1GUID with OBJ2GUID (two products) or OBJ1GUID with
    /// WallGUID (a product and a wall). Measuring checks this list first, so an existing pair is
    /// redrawn instead of added again.
    /// </summary>
    public List<BiaoChi> preceptBiaoChiDto = new List<BiaoChi>();

    /// <summary>
    /// World point where refreshWallSize's ray met the matched wall.
    /// </summary>
    Vector3 wallPoint = Vector3.zero;

    /// <summary>
    /// Label box size in GUI pixels. Every label is centred on its anchor by subtracting half the
    /// width and half the height.
    /// </summary>
    float labelWidth = 240;
    float labelHeight = 60;
    /// <summary>
    /// 记录2D中点击的家具
    /// </summary>
    public GameObject LoadingBox2D;

    /// <summary>
    /// Furniture whose group tint was applied last. OnPostRender compares its name with the current
    /// selection and, when they differ, resets the old group to white before tracking the new one.
    /// </summary>
    GameObject lastDrawLine2DProductObj;

    /// <summary>
    /// Product picked on the previous measuring tap. The next pick pairs with it to make a ruler.
    /// </summary>
    GameObject lastGobj;

    /// <summary>
    /// 线条的一端
    /// </summary>
    Vector3 proLengthCenter = Vector3.zero;
    /// <summary>
    /// Midpoint of the right edge, where the width label of showFurSize is drawn.
    /// </summary>
    Vector3 proWidthCenter = Vector3.zero;
    Vector3 proHeightCenter = Vector3.zero;
    /// <summary>
    /// World corners of the selected product's UI rectangle, written by setProSizePoint from local
    /// points (-w/2,-h/2), (w/2,-h/2), (w/2,h/2) and (-w/2,h/2), in that order.
    /// </summary>
    Vector3 proP1Position = Vector3.zero;
    Vector3 proP2Position = Vector3.zero;
    Vector3 proP3Position = Vector3.zero;
    Vector3 proP4Position = Vector3.zero;
    Vector3 proP5Position = Vector3.zero;
    Vector3 proP6Position = Vector3.zero;
    Vector3 proP7Position = Vector3.zero;
    Vector3 proP8Position = Vector3.zero;

    /// <summary>
    /// Surface the selection is measured against. When an object is selected it is the first Floor
    /// under the finger; for a door, window or hole it is FurnitureInfo3D.parentWall.
    /// refreshWallSize matches ray hits against the part of its name before the first '_'.
    /// </summary>
    GameObject parentWall;

    /// <summary>
    /// 是否拖动后显示 删除按钮
    /// </summary>
    public bool isGroupAndShowDeleteBtn;

    /// <summary>
    /// Index into allTapGObjs of the object picked at the current tap spot. It wraps to 0 once it
    /// reaches the stack's count.
    /// </summary>
    int curTapNum;

    /// <summary>
    /// Data for the door, window or hole being dragged. At most one is set per drag, chosen by
    /// myType 1, 2 or 3, and refreshDoorWallSize reads its realSize.
    /// </summary>
    RoomWallDoorDto curDragDoor;
    RoomWallWindowDto curDragWin;
    RoomWallHoleDto curDragHole;

    /// <summary>
    /// Sets outline thickness through iw = 1 / Screen.width * lineWidth * 0.5. At a screen width of
    /// 1920 that is 1/1920*20*0.5 ≈ 0.0052 world units each side of the line.
    /// </summary>
    int lineWidth = 20;

    void Awake()
    {
        // Later instances overwrite this, so only the last one to wake is reachable through
        // current.
        current = this;
    }

    /// <summary>
    /// 获取2d选择的碰撞体
    /// </summary>
    GameObject HitColliderGame
    {
        get
        {
            // Mirrors DrawRoomScript.drawRoomScript.weldefenGObj and is null when nothing is
            // picked there.
            if (DrawRoomScript.drawRoomScript.weldefenGObj != null)
                return DrawRoomScript.drawRoomScript.weldefenGObj;
            return null;
        }
    }

    // Use this for initialization
    void Start()
    {

    }

    /// <summary>
    /// 是否满足测量间距显示的条件
    /// </summary>
    bool IsDrawSize
    {
        get
        {
            // True only when the picked object has a FurnitureInfo3D with myType 0. Other types,
            // or objects without the component, fall back to the plain GUI labels in OnGUI.
            bool canDraw = false;
            if (HitColliderGame != null)
            {
                FurnitureInfo3D fi = HitColliderGame.GetComponent<FurnitureInfo3D>();
                if (fi != null)
                {
                    int curFiType = fi.myType;
                    if (curFiType == 0)
                        canDraw = true;
                }
            }
            return canDraw;
        }
    }

    /// <summary>
    /// 因为不存在不选择 就显示4条边 所以选择物体的时候就隐藏四条线
    /// </summary>
    void OnGUI()
    {
        // With the left drag handle missing or hidden and no size display active, the margin lines
        // are hidden. HideLine receives showWallSize, which is false at that point.
        if (GlobalObject.leftDragPointObj == null || !GlobalObject.leftDragPointObj.activeSelf)
        {
            if (!showWallSize)
                FurnitureMarginLine.Instance.HideLine(showWallSize);
        }

        if (showWallSize)
        {
            // The skin is set before any label is drawn, so its label style and the text colours
            // changed below apply to every label in this pass.
            GUI.skin = skin;
            for (int i = 0; i < wallSizeLines.Count; ++i)
            {
                // Computed before the IsDrawSize test so that margin line slot i follows the
                // visibility of wallSizeLines[i] even for entries that get no text.
                bool isShowLable = wallSizeLines[i].showLabel && wallSizeLines[i].isShow;
                if (IsDrawSize)
                {
                    FurnitureMarginLine.Instance.Hide(i, isShowLable);
                }
                if (wallSizeLines[i].isShow && wallSizeLines[i].showLabel)
                {
                    // Text is drawn only while something is picked in DrawRoomScript. Without a
                    // pick, the lines stay listed but unlabelled.
                    if (DrawRoomScript.drawRoomScript.weldefenGObj != null)
                    {
                        Vector3 pos = GlobalObject.camera2D.WorldToScreenPoint(wallSizeLines[i].center);
                        // The endpoints are moved into houseAnchor's local space so the length is
                        // measured in plan units. That length times 10 is shown with an mm suffix,
                        // so endpoints 150 apart read 1500 mm.
                        Vector3 begin = GlobalObject.houseAnchor.transform.InverseTransformPoint(wallSizeLines[i].begin);
                        Vector3 end = GlobalObject.houseAnchor.transform.InverseTransformPoint(wallSizeLines[i].end);
                        double m = Vector2.Distance(begin, end) * 10;
                        if (IsDrawSize)
                        {
                            // The arrow display receives the length cast to int, which truncates:
                            // 1234.9 becomes 1234.
                            FurnitureMarginLine.Instance.SetArrowAndPoint(i, wallSizeLines[i].begin, wallSizeLines[i].end, wallSizeLines[i].center, (int)m);
                        }
                        else
                        {
                            // Four white copies offset one pixel diagonally, then a black copy on
                            // top, give the text a white outline. GUI y grows downward, hence
                            // Screen.height - pos.y. A centre at screen (500, 300) on a screen
                            // 1080 high gives a 240×60 rect at x 380, y 750.
                            skin.label.normal.textColor = Color.white;
                            GUI.Label(new Rect(pos.x - labelWidth / 2 - 1, Screen.height - pos.y - labelHeight / 2 - 1, labelWidth, labelHeight), string.Format("{0:0.##} mm", m));
                            GUI.Label(new Rect(pos.x - labelWidth / 2 + 1, Screen.height - pos.y - labelHeight / 2 + 1, labelWidth, labelHeight), string.Format("{0:0.##} mm", m));
                            GUI.Label(new Rect(pos.x - labelWidth / 2 + 1, Screen.height - pos.y - labelHeight / 2 - 1, labelWidth, labelHeight), string.Format("{0:0.##} mm", m));
                            GUI.Label(new Rect(pos.x - labelWidth / 2 - 1, Screen.height - pos.y - labelHeight / 2 + 1, labelWidth, labelHeight), string.Format("{0:0.##} mm", m));
                            skin.label.normal.textColor = Color.black;
                            GUI.Label(new Rect(pos.x - labelWidth / 2, Screen.height - pos.y - labelHeight / 2, labelWidth, labelHeight), string.Format("{0:0.##} mm", m));
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// 显示长宽尺寸  只是显示 不是编辑
    /// </summary>
    void showFurSize(int length, int width)
    {
        // Both labels are rotated to the product's z angle around their own centre: the GUI matrix
        // is rotated by minus the angle, the label is drawn, then the matrix is rotated back. The
        // anchors come from proLengthCenter and proWidthCenter, so setProSizePoint must have run
        // first.
        Vector3 posLength = GlobalObject.camera2D.WorldToScreenPoint(proLengthCenter);
        GUIUtility.RotateAroundPivot(-currentDrawLine2DProductObj.transform.localRotation.eulerAngles.z, new Vector2(posLength.x, Screen.height - posLength.y));
        skin.label.normal.textColor = Color.white;
        GUI.Label(new Rect(posLength.x + 1 - labelWidth / 2, Screen.height - posLength.y + 1 - labelHeight / 2, labelWidth, labelHeight), string.Format("{0:0.##} mm", length));
        GUI.Label(new Rect(posLength.x + 1 - labelWidth / 2, Screen.height - posLength.y - 1 - labelHeight / 2, labelWidth, labelHeight), string.Format("{0:0.##} mm", length));
        GUI.Label(new Rect(posLength.x - 1 - labelWidth / 2, Screen.height - posLength.y + 1 - labelHeight / 2, labelWidth, labelHeight), string.Format("{0:0.##} mm", length));
        skin.label.normal.textColor = Color.black;
        GUI.Label(new Rect(posLength.x - labelWidth / 2, Screen.height - posLength.y - labelHeight / 2, labelWidth, labelHeight), string.Format("{0:0.##} mm", length));
        GUIUtility.RotateAroundPivot(currentDrawLine2DProductObj.transform.localRotation.eulerAngles.z, new Vector2(posLength.x, Screen.height - posLength.y));

        Vector3 posWidth = GlobalObject.camera2D.WorldToScreenPoint(proWidthCenter);
        // The width label turns a further 90° so its text runs along the side edge instead of the
        // bottom edge.
        GUIUtility.RotateAroundPivot(-currentDrawLine2DProductObj.transform.localRotation.eulerAngles.z - 90, new Vector2(posWidth.x, Screen.height - posWidth.y));
        skin.label.normal.textColor = Color.white;
        GUI.Label(new Rect(posWidth.x - 1 - labelWidth / 2, Screen.height - posWidth.y - 1 - labelHeight / 2, labelWidth, labelHeight), string.Format("{0:0.##} mm", width));
        GUI.Label(new Rect(posWidth.x + 1 - labelWidth / 2, Screen.height - posWidth.y + 1 - labelHeight / 2, labelWidth, labelHeight), string.Format("{0:0.##} mm", width));
        GUI.Label(new Rect(posWidth.x + 1 - labelWidth / 2, Screen.height - posWidth.y - 1 - labelHeight / 2, labelWidth, labelHeight), string.Format("{0:0.##} mm", width));
        GUI.Label(new Rect(posWidth.x - 1 - labelWidth / 2, Screen.height - posWidth.y + 1 - labelHeight / 2, labelWidth, labelHeight), string.Format("{0:0.##} mm", width));
        skin.label.normal.textColor = Color.black;
        GUI.Label(new Rect(posWidth.x - labelWidth / 2, Screen.height - posWidth.y - labelHeight / 2, labelWidth, labelHeight), string.Format("{0:0.##} mm", width));
    }

    /// <summary>
    /// Computes the world positions of the selected product's four rectangle corners and of the
    /// midpoints of its bottom and right edges, from its UIWidget size. Doors, windows and holes,
    /// missing or deleted products, and objects without a UITexture and UIWidget return early and
    /// leave the previous values in place.
    /// </summary>
    public void setProSizePoint()
    {
        if (currentDrawLine2DProductObj != null && currentDrawLine2DProductObj.GetComponent<BoxCollider>() != null)
        {
            if (currentDrawLine2DProductObj.tag == "Door" || currentDrawLine2DProductObj.tag == "Window" || currentDrawLine2DProductObj.tag == "Hole")
            {
                return;
            }
            RoomProductDto curRoomProductDto = ShareMethods.GetProductDataByGUID(currentDrawLine2DProductObj.name);
            if (curRoomProductDto == null || curRoomProductDto.DeleteStatus == 1)
            {
                return;
            }
            if (currentDrawLine2DProductObj.GetComponent<UITexture>() == null || currentDrawLine2DProductObj.GetComponent<UITexture>().GetComponent<UIWidget>() == null)
                return;
            // The widget's pixel width and height are treated as sizes in the product's local
            // space.
            int width = currentDrawLine2DProductObj.GetComponent<UITexture>().GetComponent<UIWidget>().width;
            int height = currentDrawLine2DProductObj.GetComponent<UITexture>().GetComponent<UIWidget>().height;
            Vector2 p1point = Vector2.zero;
            Vector2 p2point = Vector2.zero;
            Vector2 p3point = Vector2.zero;
            Vector2 p4point = Vector2.zero;
            // A temporary child placed at the product's origin turns product-local points into
            // world points: set its localPosition, then read its position. This keeps the
            // product's rotation and scale. Destroy removes the child at the end of the frame.
            GameObject probe = new GameObject();
            probe.transform.position = currentDrawLine2DProductObj.transform.position;
            probe.transform.parent = currentDrawLine2DProductObj.transform;
            // width and height are ints, so the halves truncate. A 201×100 widget gives corners at
            // x ±100 and y ±50 around the probe's local position.
            p1point = new Vector2(probe.transform.localPosition.x - width / 2, probe.transform.localPosition.y - height / 2);
            p2point = new Vector2(probe.transform.localPosition.x + width / 2, probe.transform.localPosition.y - height / 2);
            p3point = new Vector2(probe.transform.localPosition.x + width / 2, probe.transform.localPosition.y + height / 2);
            p4point = new Vector2(probe.transform.localPosition.x - width / 2, probe.transform.localPosition.y + height / 2);
            probe.transform.localPosition = p1point;
            proP1Position = probe.transform.position;
            probe.transform.localPosition = p2point;
            proP2Position = probe.transform.position;
            probe.transform.localPosition = p3point;
            proP3Position = probe.transform.position;
            probe.transform.localPosition = p4point;
            proP4Position = probe.transform.position;
            // The length anchor is taken between p1 and p2 (the bottom edge) and the width anchor
            // between p2 and p3 (the right edge). Each local point is converted through the probe,
            // as the corners were.
            Vector2 centerPoint = DrawRoomScript.drawRoomScript.shareMathD.GetCenterPoint(p1point, p2point);
            probe.transform.localPosition = centerPoint;
            proLengthCenter = probe.transform.position;
            centerPoint = DrawRoomScript.drawRoomScript.shareMathD.GetCenterPoint(p2point, p3point);
            probe.transform.localPosition = centerPoint;
            proWidthCenter = probe.transform.position;
            Destroy(probe);
        }
    }

    /// <summary>
    /// Runs after the camera has rendered, so the GL quads drawn here lie over the finished frame.
    /// Any exception in this method is swallowed by the catch at its end, and the rest of that
    /// frame's outlines are then not drawn.
    /// </summary>
    void OnPostRender()
    {
        try
        {
            // Corner points are refreshed only while size lines exist and something is picked in
            // DrawRoomScript.
            if (showWallSize && wallSizeLines.Count > 0 && DrawRoomScript.drawRoomScript.weldefenGObj != null)
            {
                setProSizePoint();
            }

            // While a group is being built, every picked object gets its own collider outline and
            // nothing else in this method runs for the frame.
            if (ShareMethods.shareMethods != null && ShareMethods.shareMethods.isAddProductGroup)
            {
                if (ShareMethods.shareMethods.currentGroupObjs.Count > 0)
                {
                    for (int i = 0; i < ShareMethods.shareMethods.currentGroupObjs.Count; i++)
                    {
                        if (ShareMethods.shareMethods.currentGroupObjs[i] != null && ShareMethods.shareMethods.currentGroupObjs[i].GetComponent<BoxCollider>() != null)
                        {
                            drawLine(ShareMethods.shareMethods.currentGroupObjs[i].GetComponent<BoxCollider>().bounds.min, ShareMethods.shareMethods.currentGroupObjs[i].GetComponent<BoxCollider>().bounds.max);
                        }
                    }
                }
            }
            else
            {
                if (currentDrawLine2DProductObj != null)
                {
                    if (currentDrawLine2DProductObj.CompareTag("Furniture"))
                    {//家具
                        // The first furniture selection is only recorded. A later selection with a
                        // different name first resets the previous group's tint to white.
                        if (lastDrawLine2DProductObj == null)
                        {
                            lastDrawLine2DProductObj = currentDrawLine2DProductObj;
                        }
                        if (lastDrawLine2DProductObj != null)
                        {
                            if (lastDrawLine2DProductObj.name != currentDrawLine2DProductObj.name)
                            {
                                setGroupObjsColor(lastDrawLine2DProductObj, Color.white);
                                lastDrawLine2DProductObj = currentDrawLine2DProductObj;
                            }
                        }
                        FurnitureInfo3D fi = currentDrawLine2DProductObj.GetComponent<FurnitureInfo3D>();
                        if (fi != null)
                        {
                            //设置选择的颜色
                            RoomProductDto curRoomProductDto = ShareMethods.GetProductDataByGUID(fi.myProGUID);
                            HouseGroupProduct hgp = null;
                            HouseGroupProduct level1hgp = null;
                            if (curRoomProductDto != null)
                            {
                                ShareMethods.shareMethods.GetProductInGroupAndLevel1Group(curRoomProductDto.gUID, out hgp, out level1hgp);
                            }
                            // level1hgp is the outermost group holding the product. When there is
                            // none, only the product's own collider is outlined.
                            if (level1hgp != null)
                            {
                                List<string> produuctGUIDS = ShareMethods.shareMethods.GetGroupAllSubProduct(level1hgp);
                                //一个组
                                if (produuctGUIDS != null && produuctGUIDS.Count > 0)
                                {
                                    GameObject groupObj = ShareMethods.shareMethods.getGroupNodeObjIn2D(level1hgp.GUID);
                                    // GetComponentsInChildren returns an empty array, never null,
                                    // so this test passes whenever groupObj exists. With no
                                    // colliders the extremes stay at zero and the outline
                                    // collapses to the origin.
                                    if (groupObj != null && groupObj.GetComponentsInChildren<BoxCollider>() != null)
                                    {
                                        BoxCollider[] boxs = groupObj.GetComponentsInChildren<BoxCollider>();
                                        float maxX = 0;
                                        float minX = 0;
                                        float maxY = 0;
                                        float minY = 0;
                                        float maxZ = 0;
                                        float minZ = 0;
                                        // first seeds the extremes from the first collider found,
                                        // so the union is not pulled toward zero. Colliders
                                        // spanning x 2..5 and 4..9 give minX 2 and maxX 9.
                                        bool first = true;
                                        for (int i = 0; i < boxs.Length; ++i)
                                        {
                                            if (boxs[i] == null)
                                                continue;
                                            BoxCollider bc = boxs[i];
                                            if (bc != null && bc.transform.GetComponent<UITexture>() != null)
                                            {
                                                // Every collider with a UITexture in the group is
                                                // tinted with the click colour on each frame, and
                                                // the tint stays until setGroupObjsColor paints it
                                                // white.
                                                bc.transform.GetComponent<UITexture>().color = ShareMethods.shareMethods.currentClickGroupColor;
                                            }
                                            if (first)
                                            {
                                                first = false;
                                                minX = bc.bounds.min.x;
                                                minY = bc.bounds.min.y;
                                                minZ = bc.bounds.min.z;
                                                maxX = bc.bounds.max.x;
                                                maxY = bc.bounds.max.y;
                                                maxZ = bc.bounds.max.z;
                                            }
                                            else
                                            {
                                                if (minX > bc.bounds.min.x)
                                                    minX = bc.bounds.min.x;
                                                if (minY > bc.bounds.min.y)
                                                    minY = bc.bounds.min.y;
                                                if (minZ > bc.bounds.min.z)
                                                    minZ = bc.bounds.min.z;
                                                if (maxX < bc.bounds.max.x)
                                                    maxX = bc.bounds.max.x;
                                                if (maxY < bc.bounds.max.y)
                                                    maxY = bc.bounds.max.y;
                                                if (maxZ < bc.bounds.max.z)
                                                    maxZ = bc.bounds.max.z;
                                            }
                                        }
                                        drawLine(new Vector3(minX, minY, minZ), new Vector3(maxX, maxY, maxZ));
                                        // The group delete button appears only after a drag
                                        // (isGroupAndShowDeleteBtn) and only on iPad, Windows or
                                        // macOS device types. It is placed at the union's max
                                        // corner, and its local z is then set to -22.
                                        if (isGroupAndShowDeleteBtn && (ShareMethods.curDeviceType == MyDeviceType.iPad || ShareMethods.curDeviceType == MyDeviceType.Windows || ShareMethods.curDeviceType == MyDeviceType.MacOS))
                                        {
                                            if (!GlobalObject.groupDeleteBtn.activeSelf)
                                            {
                                                GlobalObject.groupDeleteBtn.SetActive(true);
                                            }
                                            GlobalObject.groupDeleteBtn.transform.position = new UnityEngine.Vector3(maxX, maxY, maxZ);
                                            GlobalObject.groupDeleteBtn.transform.localPosition = new UnityEngine.Vector3(GlobalObject.groupDeleteBtn.transform.localPosition.x, GlobalObject.groupDeleteBtn.transform.localPosition.y, -22);
                                        }
                                        else
                                        {
                                            if (GlobalObject.groupDeleteBtn.activeSelf)
                                            {
                                                GlobalObject.groupDeleteBtn.SetActive(false);
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    if (GlobalObject.groupDeleteBtn.activeSelf)
                                    {
                                        GlobalObject.groupDeleteBtn.SetActive(false);
                                    }
                                    if (currentDrawLine2DProductObj != null && currentDrawLine2DProductObj.GetComponent<BoxCollider>() != null)
                                    {
                                        drawLine(currentDrawLine2DProductObj.GetComponent<BoxCollider>().bounds.min, currentDrawLine2DProductObj.GetComponent<BoxCollider>().bounds.max);
                                    }
                                }
                            }
                            else
                            {
                                if (GlobalObject.groupDeleteBtn.activeSelf)
                                {
                                    GlobalObject.groupDeleteBtn.SetActive(false);
                                }
                                if (currentDrawLine2DProductObj != null && currentDrawLine2DProductObj.GetComponent<BoxCollider>() != null)
                                {
                                    drawLine(currentDrawLine2DProductObj.GetComponent<BoxCollider>().bounds.min, currentDrawLine2DProductObj.GetComponent<BoxCollider>().bounds.max);
                                }
                            }
                        }
                    }
                    else
                    {
                        if (GlobalObject.groupDeleteBtn.activeSelf)
                        {
                            GlobalObject.groupDeleteBtn.SetActive(false);
                        }
                        // For a selection that is not furniture, a door-type double-face
                        // attachment is outlined through the pos1 and pos2 markers of its L1, L2
                        // and L3 children. Any other kind gets its collider box.
                        if (AccurateDrawCreateGObj.current.curDoubleFaceAttachment != null)
                        {
                            if (AccurateDrawCreateGObj.current.curDoubleFaceAttachment.Type == Attachment.AttachmentType.Door)//双开主门
                            {
                                GameObject attaParentGobj = ShareMethods.GetSubGameObjectBySubName(AccurateDrawCreateGObj.current.accurateDraw2DParent, AccurateDrawCreateGObj.current.curDoubleFaceAttachment.GUID);
                                if (attaParentGobj != null)
                                {
                                    GameObject level1Gobj = ShareMethods.GetSubGameObjectBySubName(attaParentGobj, "L1");
                                    GameObject level2Gobj = ShareMethods.GetSubGameObjectBySubName(attaParentGobj, "L2");
                                    GameObject level3Gobj = ShareMethods.GetSubGameObjectBySubName(attaParentGobj, "L3");
                                    GameObject level1pos1Gobj = ShareMethods.GetSubGameObjectBySubName(level1Gobj, "pos1");
                                    GameObject level1pos2Gobj = ShareMethods.GetSubGameObjectBySubName(level1Gobj, "pos2");
                                    GameObject level2pos1Gobj = ShareMethods.GetSubGameObjectBySubName(level2Gobj, "pos1");
                                    GameObject level2pos2Gobj = ShareMethods.GetSubGameObjectBySubName(level2Gobj, "pos2");
                                    GameObject level3pos1Gobj = ShareMethods.GetSubGameObjectBySubName(level3Gobj, "pos1");
                                    GameObject level3pos2Gobj = ShareMethods.GetSubGameObjectBySubName(level3Gobj, "pos2");
                                    // The markers are passed as P1..P6 = L1.pos1, L1.pos2,
                                    // L2.pos1, L2.pos2, L3.pos1, L3.pos2. If any marker is
                                    // missing, the access throws and the catch ends this frame's
                                    // drawing.
                                    drawLwinLine(level1pos1Gobj.transform.position, level1pos2Gobj.transform.position, level2pos1Gobj.transform.position, level2pos2Gobj.transform.position, level3pos1Gobj.transform.position, level3pos2Gobj.transform.position);
                                }
                            }
                            else
                            {
                                if (currentDrawLine2DProductObj != null && currentDrawLine2DProductObj.GetComponent<BoxCollider>() != null)
                                {
                                    drawLine(currentDrawLine2DProductObj.GetComponent<BoxCollider>().bounds.min, currentDrawLine2DProductObj.GetComponent<BoxCollider>().bounds.max);
                                }
                            }
                        }
                        else
                        {
                            if (currentDrawLine2DProductObj != null && currentDrawLine2DProductObj.GetComponent<BoxCollider>() != null)
                            {
                                drawLine(currentDrawLine2DProductObj.GetComponent<BoxCollider>().bounds.min, currentDrawLine2DProductObj.GetComponent<BoxCollider>().bounds.max);
                            }
                        }
                    }
                }

                // The loading box replaces any tracked group tint and becomes the tracked object
                // itself. The next furniture pick with another name therefore passes it to
                // setGroupObjsColor. LoadingBox2D needs a BoxCollider.
                if (LoadingBox2D != null)
                {
                    if (lastDrawLine2DProductObj != null)
                    {
                        setGroupObjsColor(lastDrawLine2DProductObj, Color.white);
                        lastDrawLine2DProductObj = null;
                    }

                    Vector3 begin = Vector3.zero, end = Vector3.zero;
                    begin = LoadingBox2D.GetComponent<BoxCollider>().bounds.min;
                    end = LoadingBox2D.GetComponent<BoxCollider>().bounds.max;
                    drawLine(begin, end);
                    if (lastDrawLine2DProductObj == null)
                    {
                        lastDrawLine2DProductObj = LoadingBox2D;
                    }
                }

                //画区域
                if (ShareMethods.currentProgramData.ProviderType == 2)
                {
                    List<DoubleFaceAttachment> doubleFaceAttachmentList = AccurateDrawCreateGObj.current.drawingEnginee.Result.DataContext.GetDoubleFaceAttachments();
                    foreach (DoubleFaceAttachment doubleFaceAttachment in doubleFaceAttachmentList)
                    {
                        if (currentDrawLine2DProductObj != null && currentDrawLine2DProductObj.name == doubleFaceAttachment.GUID) continue;//防止叠加选中框
                        GameObject doubleFaceAttagObj = AccurateDrawShareMathods.current.get2DDoubleFaceAttachmentGObjByGUID(doubleFaceAttachment.GUID);
                        if (doubleFaceAttagObj != null && !doubleFaceAttachment.isSetted)
                        {
                            if (doubleFaceAttachment.Type == Attachment.AttachmentType.Door)
                            {
                                GameObject attaParentGobj = ShareMethods.GetSubGameObjectBySubName(AccurateDrawCreateGObj.current.accurateDraw2DParent, doubleFaceAttachment.GUID);
                                if (attaParentGobj != null)
                                {
                                    GameObject level1Gobj = ShareMethods.GetSubGameObjectBySubName(attaParentGobj, "L1");
                                    GameObject level2Gobj = ShareMethods.GetSubGameObjectBySubName(attaParentGobj, "L2");
                                    GameObject level3Gobj = ShareMethods.GetSubGameObjectBySubName(attaParentGobj, "L3");
                                    GameObject level1pos1Gobj = ShareMethods.GetSubGameObjectBySubName(level1Gobj, "pos1");
                                    GameObject level1pos2Gobj = ShareMethods.GetSubGameObjectBySubName(level1Gobj, "pos2");
                                    GameObject level2pos1Gobj = ShareMethods.GetSubGameObjectBySubName(level2Gobj, "pos1");
                                    GameObject level2pos2Gobj = ShareMethods.GetSubGameObjectBySubName(level2Gobj, "pos2");
                                    GameObject level3pos1Gobj = ShareMethods.GetSubGameObjectBySubName(level3Gobj, "pos1");
                                    GameObject level3pos2Gobj = ShareMethods.GetSubGameObjectBySubName(level3Gobj, "pos2");
                                    bool isNeedDrawLwinLine = true;
                                    // While the current attachment is a door, the outlines of
                                    // other door attachments are left out.
                                    if (AccurateDrawCreateGObj.current.curDoubleFaceAttachment != null && AccurateDrawCreateGObj.current.curDoubleFaceAttachment.Type == Attachment.AttachmentType.Door) { isNeedDrawLwinLine = false; }
                                    if (isNeedDrawLwinLine)
                                        drawAttachmentsLwinLine(level1pos1Gobj.transform.position, level1pos2Gobj.transform.position, level2pos1Gobj.transform.position, level2pos2Gobj.transform.position, level3pos1Gobj.transform.position, level3pos2Gobj.transform.position);
                                }
                            }
                            else
                            {
                                drawAttachmentsLine(doubleFaceAttagObj.GetComponent<BoxCollider>().bounds.min, doubleFaceAttagObj.GetComponent<BoxCollider>().bounds.max);
                            }
                        }
                    }

                    //画地物标签线
                    List<WallMark> wallMarkList = AccurateDrawCreateGObj.current.drawingEnginee.Result.DataContext.GetWallMarks();
                    foreach (WallMark wallMark in wallMarkList)
                    {
                        if (currentDrawLine2DProductObj != null && currentDrawLine2DProductObj.name == wallMark.GUID) continue;//防止叠加选中框
                        GameObject wallMaskGobj = AccurateDrawShareMathods.current.get2DDoubleFaceAttachmentGObjByGUID(wallMark.GUID);
                        if (wallMaskGobj != null)
                        {
                            // Only the two anti-elevator wall mark types get outlines.
                            if (wallMark.WallMarkType == WallMarkType.ThreeAntiElevator || wallMark.WallMarkType == WallMarkType.TwoAntiElevator)
                            {
                                if (!wallMark.isSetted)
                                    drawAttachmentsLine(wallMaskGobj.GetComponent<BoxCollider>().bounds.min, wallMaskGobj.GetComponent<BoxCollider>().bounds.max);
                            }
                        }
                    }
                }
            }
        }
        catch (Exception ex)
        {

        }
    }

    /// <summary>
    /// Adds or removes the tapped furniture in the multi-selection
    /// ShareMethods.shareMethods.currentGroupObjs while group building is on. The object on top at
    /// the finger (OverlapProductSuperstratum) takes precedence over the raw hit.
    /// </summary>
    public void weldeFenChooseBegin(int fingerIndex, Vector2 fingerPos)
    {
        ShareMethods.shareMethods.AddLogStrMessage("DrawLineTo2D weldeFenChooseBegin begin");
        //多选逻辑 需要选择成组的 不能选择已经成组的
        if (UICamera.lastHit.collider != null && UICamera.lastHit.collider.CompareTag("Furniture"))
        {
            GameObject clickObj = ShareMethods.OverlapProductSuperstratum(fingerPos);
            if (clickObj == null)
            {
                clickObj = UICamera.lastHit.collider.gameObject;
            }
            if (ShareMethods.shareMethods.isAddProductGroup && clickObj != null)
            {
                RoomProductDto curRoom = ShareMethods.GetProductDataByGUID(clickObj.name);
                bool isSameRoom = true;
                // The first pick fixes the room, and later picks must be in the same room. A pick
                // without product data never matches and is ignored.
                if (ShareMethods.shareMethods.currentGroupInRoomGUID == string.Empty && curRoom != null)
                {
                    ShareMethods.shareMethods.currentGroupInRoomGUID = curRoom.RoomDtoGuid;
                }
                else
                {
                    if (curRoom != null && ShareMethods.shareMethods.currentGroupInRoomGUID == curRoom.RoomDtoGuid)
                    {
                    }
                    else//不同一个房间
                    {
                        isSameRoom = false;
                    }
                }

                if (isSameRoom)
                {
                    //在列表中不存在 就添加 存在就减掉
                    if (!ShareMethods.shareMethods.currentGroupObjs.Contains(clickObj))
                    {
                        //存在更高的products 则组内添加最高组的所有物品  更高的包含这个
                        HouseGroupProduct hgTopP = null;
                        HouseGroupProduct level1hg = null;
                        ShareMethods.shareMethods.GetProductInGroupAndLevel1Group(clickObj.name, out hgTopP, out level1hg);
                        // A product already in a group brings in every product of its outermost
                        // group, each tinted. For each member it also adds the active objects
                        // listed in OnProductsGUID (comma-separated) and its BeddingGUID object.
                        // Values of five characters or fewer are skipped.
                        if (hgTopP != null)
                        {
                            List<string> groupGUIDS = ShareMethods.shareMethods.GetGroupAllSubProduct(level1hg);
                            for (int i = 0; i < groupGUIDS.Count; i++)
                            {
                                GameObject memberObj = ShareMethods.GetProductGObj(groupGUIDS[i]);
                                RoomProductDto memberProductDto = ShareMethods.GetProductDataByGUID(groupGUIDS[i]);
                                if (memberProductDto == null)
                                    continue;
                                if (memberObj != null)
                                {
                                    ShareMethods.shareMethods.currentGroupObjs.Add(memberObj);
                                    if (memberObj.GetComponent<UITexture>() != null)
                                    {
                                        memberObj.GetComponent<UITexture>().color = ShareMethods.shareMethods.currentClickGroupColor;
                                    }
                                }
                                if (memberProductDto.OnProductsGUID != null && memberProductDto.OnProductsGUID != string.Empty && memberProductDto.OnProductsGUID.Length > 5)
                                {
                                    string[] onpros = memberProductDto.OnProductsGUID.Split(',');
                                    for (int j = 0; j < onpros.Length; j++)
                                    {
                                        GameObject insideObj = ShareMethods.GetProductGObj(onpros[j]);
                                        if (insideObj != null && insideObj.activeSelf)
                                        {
                                            ShareMethods.shareMethods.currentGroupObjs.Add(insideObj);
                                        }
                                    }
                                }
                                if (memberProductDto.BeddingGUID != null && memberProductDto.BeddingGUID != string.Empty && memberProductDto.BeddingGUID.Length > 5)
                                {
                                    GameObject insideObj = ShareMethods.GetProductGObj(memberProductDto.BeddingGUID);
                                    if (insideObj != null && !ShareMethods.shareMethods.currentGroupObjs.Contains(insideObj))
                                    {
                                        ShareMethods.shareMethods.currentGroupObjs.Add(insideObj);
                                    }
                                }
                            }
                        }
                        else
                        {
                            //有上层就添加上产品  否则就添加自身  先添加自身
                            ShareMethods.shareMethods.currentGroupObjs.Add(clickObj);
                            // An ungrouped product joins alone without a tint, then pulls in its
                            // OnProductsGUID and BeddingGUID objects under the same length rule.
                            RoomProductDto curRoomProductDto = ShareMethods.GetProductDataByGUID(clickObj.name);
                            if (curRoomProductDto != null && curRoomProductDto.OnProductsGUID != null && curRoomProductDto.OnProductsGUID != string.Empty && curRoomProductDto.OnProductsGUID.Length > 5)
                            {
                                string[] onpros = curRoomProductDto.OnProductsGUID.Split(',');
                                for (int i = 0; i < onpros.Length; i++)
                                {
                                    GameObject insideObj = ShareMethods.GetProductGObj(onpros[i]);
                                    if (insideObj != null && insideObj.activeSelf)
                                    {
                                        ShareMethods.shareMethods.currentGroupObjs.Add(insideObj);
                                    }
                                }
                            }
                            if (curRoomProductDto != null && curRoomProductDto.BeddingGUID != null && curRoomProductDto.BeddingGUID != string.Empty && curRoomProductDto.BeddingGUID.Length > 5)
                            {
                                GameObject insideObj = ShareMethods.GetProductGObj(curRoomProductDto.BeddingGUID);
                                if (insideObj != null && !ShareMethods.shareMethods.currentGroupObjs.Contains(insideObj))
                                {
                                    ShareMethods.shareMethods.currentGroupObjs.Add(insideObj);
                                }
                            }
                        }
                    }
                    else
                    {
                        // Removing a grouped product also drops and untints the other members of
                        // its outermost group that are in the selection, so a group leaves as a
                        // whole.
                        ShareMethods.shareMethods.currentGroupObjs.Remove(clickObj);
                        HouseGroupProduct hgTopP = null;
                        HouseGroupProduct level1hg = null;
                        ShareMethods.shareMethods.GetProductInGroupAndLevel1Group(clickObj.name, out hgTopP, out level1hg);
                        if (level1hg != null)
                        {
                            clickObj.GetComponent<UITexture>().color = Color.white;
                            List<string> groupGUIDS = ShareMethods.shareMethods.GetGroupAllSubProduct(level1hg);
                            for (int i = 0; i < groupGUIDS.Count; i++)
                            {
                                if (groupGUIDS[i] != clickObj.name)
                                {
                                    GameObject memberObj = ShareMethods.GetProductGObj(groupGUIDS[i]);
                                    if (memberObj != null && ShareMethods.shareMethods.currentGroupObjs.Contains(memberObj))
                                    {
                                        ShareMethods.shareMethods.currentGroupObjs.Remove(memberObj);
                                        if (memberObj.GetComponent<UITexture>() != null)
                                        {
                                            memberObj.GetComponent<UITexture>().color = Color.white;
                                        }
                                    }
                                }
                            }
                        }
                        // When the selection is empty, the room lock is released so the next pick
                        // may start in any room.
                        if (ShareMethods.shareMethods.currentGroupObjs.Count == 0)
                        {
                            ShareMethods.shareMethods.currentGroupInRoomGUID = string.Empty;
                        }
                    }
                }
                else
                {
                    //不在同一个房间
                }
            }
        }

        ShareMethods.shareMethods.AddLogStrMessage("DrawLineTo2D weldeFenChooseBegin end");
    }

    /// <summary>
    /// Paints every member of cObj's outermost group with cColor. Ungrouped products, objects
    /// without FurnitureInfo3D and objects without product data are left as they are. cObj must not
    /// be null.
    /// </summary>
    public void setGroupObjsColor(GameObject cObj, Color cColor)
    {
        FurnitureInfo3D fi = cObj.GetComponent<FurnitureInfo3D>();
        if (fi == null)
        {
            return;
        }
        //设置选择的颜色
        RoomProductDto curRoomProductDto = ShareMethods.GetProductDataByGUID(fi.myProGUID);
        if (curRoomProductDto == null)
        {
            return;
        }
        HouseGroupProduct hgp = null;
        HouseGroupProduct level1hgp = null;
        ShareMethods.shareMethods.GetProductInGroupAndLevel1Group(curRoomProductDto.gUID, out hgp, out level1hgp);
        if (level1hgp != null)
        {
            List<string> produuctGUIDS = ShareMethods.shareMethods.GetGroupAllSubProduct(level1hgp);
            //一个组
            if (produuctGUIDS != null && produuctGUIDS.Count > 0)
            {
                for (int i = 0; i < produuctGUIDS.Count; i++)
                {
                    GameObject memberObj = ShareMethods.GetProductGObj(produuctGUIDS[i]);
                    if (memberObj != null && memberObj.GetComponent<UITexture>() != null)
                    {
                        memberObj.GetComponent<UITexture>().color = cColor;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Draws the x–y outline of the box spanned by corners a and b as thick matGreen quads at z -8.
    /// The 24 points form 12 pairs: the four edges of the a.y face, the four of the b.y face, and
    /// four edges joining them along y.
    /// </summary>
    void drawLine(Vector3 a, Vector3 b)
    {
        GL.PushMatrix();

        List<Vector3> points = new List<Vector3>();
        points.Add(new Vector3(a.x, a.y, a.z));
        points.Add(new Vector3(a.x, a.y, b.z));
        points.Add(new Vector3(a.x, a.y, b.z));
        points.Add(new Vector3(b.x, a.y, b.z));
        points.Add(new Vector3(b.x, a.y, b.z));
        points.Add(new Vector3(b.x, a.y, a.z));
        points.Add(new Vector3(b.x, a.y, a.z));
        points.Add(new Vector3(a.x, a.y, a.z));

        points.Add(new Vector3(a.x, b.y, a.z));
        points.Add(new Vector3(a.x, b.y, b.z));
        points.Add(new Vector3(a.x, b.y, b.z));
        points.Add(new Vector3(b.x, b.y, b.z));
        points.Add(new Vector3(b.x, b.y, b.z));
        points.Add(new Vector3(b.x, b.y, a.z));
        points.Add(new Vector3(b.x, b.y, a.z));
        points.Add(new Vector3(a.x, b.y, a.z));

        points.Add(new Vector3(a.x, a.y, a.z));
        points.Add(new Vector3(a.x, b.y, a.z));
        points.Add(new Vector3(a.x, a.y, b.z));
        points.Add(new Vector3(a.x, b.y, b.z));
        points.Add(new Vector3(b.x, a.y, b.z));
        points.Add(new Vector3(b.x, b.y, b.z));
        points.Add(new Vector3(b.x, a.y, a.z));
        points.Add(new Vector3(b.x, b.y, a.z));

        int arrayNum = points.Count;

        float iw = 1f / Screen.width * lineWidth * 0.5f;
        matGreen.SetPass(0);
        GL.Begin(GL.QUADS);

        // Each pair becomes one quad. perpendicularVec swaps x and y of the pair's difference: for
        // (0,0)→(10,0) that is (0,-10,0), normalised to (0,-1,0)·iw, so the quad is 2·iw thick
        // across the line. Pairs that differ only in z have no x–y extent, and zero-length pairs
        // get a zero offset.
        for (int i = 0; i < arrayNum / 2; i++)
        {
            Vector3 perpendicularVec = (new Vector3(points[i * 2].y, points[i * 2].x, points[i * 2].z) - new Vector3(points[i * 2 + 1].y, points[i * 2 + 1].x, points[i * 2 + 1].z)).normalized * iw;
            Vector3 pt1 = new Vector3(points[i * 2].x, points[i * 2].y, -8);
            Vector3 pt2 = new Vector3(points[i * 2 + 1].x, points[i * 2 + 1].y, -8);
            GL.Vertex(pt1 - perpendicularVec);
            GL.Vertex(pt1 + perpendicularVec);
            GL.Vertex(pt2 + perpendicularVec);
            GL.Vertex(pt2 - perpendicularVec);
        }
        GL.End();
        GL.PopMatrix();
    }

    /// <summary>
    /// Draws the closed outline P1→P2→P3→P6→P5→P4→P1 in matGreen, widening each segment as drawLine
    /// does. With the marker order OnPostRender passes, it walks L1.pos1, L1.pos2, L2.pos1,
    /// L3.pos2, L3.pos1, L2.pos2.
    /// </summary>
    void drawLwinLine(Vector3 P1, Vector3 P2, Vector3 P3, Vector3 P4, Vector3 P5, Vector3 P6)
    {
        GL.PushMatrix();

        List<Vector3> points = new List<Vector3>();
        points.Add(new Vector3(P1.x, P1.y, P1.z));
        points.Add(new Vector3(P2.x, P2.y, P2.z));
        points.Add(new Vector3(P2.x, P2.y, P2.z));
        points.Add(new Vector3(P3.x, P3.y, P3.z));
        points.Add(new Vector3(P3.x, P3.y, P3.z));
        points.Add(new Vector3(P6.x, P6.y, P6.z));

        points.Add(new Vector3(P6.x, P6.y, P6.z));
        points.Add(new Vector3(P5.x, P5.y, P5.z));
        points.Add(new Vector3(P5.x, P5.y, P5.z));
        points.Add(new Vector3(P4.x, P4.y, P4.z));
        points.Add(new Vector3(P4.x, P4.y, P4.z));
        points.Add(new Vector3(P1.x, P1.y, P1.z));

        int arrayNum = points.Count;

        float iw = 1f / Screen.width * lineWidth * 0.5f;
        matGreen.SetPass(0);
        GL.Begin(GL.QUADS);

        for (int i = 0; i < arrayNum / 2; i++)
        {
            Vector3 perpendicularVec = (new Vector3(points[i * 2].y, points[i * 2].x, points[i * 2].z) - new Vector3(points[i * 2 + 1].y, points[i * 2 + 1].x, points[i * 2 + 1].z)).normalized * iw;
            Vector3 pt1 = new Vector3(points[i * 2].x, points[i * 2].y, -8);
            Vector3 pt2 = new Vector3(points[i * 2 + 1].x, points[i * 2 + 1].y, -8);
            GL.Vertex(pt1 - perpendicularVec);
            GL.Vertex(pt1 + perpendicularVec);
            GL.Vertex(pt2 + perpendicularVec);
            GL.Vertex(pt2 - perpendicularVec);
        }
        GL.End();
        GL.PopMatrix();
    }

    /// <summary>
    /// Same six-segment outline as drawLwinLine, but in matHuang. OnPostRender uses it for door
    /// attachments that are not selected.
    /// </summary>
    void drawAttachmentsLwinLine(Vector3 P1, Vector3 P2, Vector3 P3, Vector3 P4, Vector3 P5, Vector3 P6)
    {
        GL.PushMatrix();

        List<Vector3> points = new List<Vector3>();
        points.Add(new Vector3(P1.x, P1.y, P1.z));
        points.Add(new Vector3(P2.x, P2.y, P2.z));
        points.Add(new Vector3(P2.x, P2.y, P2.z));
        points.Add(new Vector3(P3.x, P3.y, P3.z));
        points.Add(new Vector3(P3.x, P3.y, P3.z));
        points.Add(new Vector3(P6.x, P6.y, P6.z));

        points.Add(new Vector3(P6.x, P6.y, P6.z));
        points.Add(new Vector3(P5.x, P5.y, P5.z));
        points.Add(new Vector3(P5.x, P5.y, P5.z));
        points.Add(new Vector3(P4.x, P4.y, P4.z));
        points.Add(new Vector3(P4.x, P4.y, P4.z));
        points.Add(new Vector3(P1.x, P1.y, P1.z));

        int arrayNum = points.Count;

        float iw = 1f / Screen.width * lineWidth * 0.5f;
        matHuang.SetPass(0);
        GL.Begin(GL.QUADS);

        for (int i = 0; i < arrayNum / 2; i++)
        {
            Vector3 perpendicularVec = (new Vector3(points[i * 2].y, points[i * 2].x, points[i * 2].z) - new Vector3(points[i * 2 + 1].y, points[i * 2 + 1].x, points[i * 2 + 1].z)).normalized * iw;
            Vector3 pt1 = new Vector3(points[i * 2].x, points[i * 2].y, -8);
            Vector3 pt2 = new Vector3(points[i * 2 + 1].x, points[i * 2 + 1].y, -8);
            GL.Vertex(pt1 - perpendicularVec);
            GL.Vertex(pt1 + perpendicularVec);
            GL.Vertex(pt2 + perpendicularVec);
            GL.Vertex(pt2 - perpendicularVec);
        }
        GL.End();
        GL.PopMatrix();
    }

    /// <summary>
    /// Same box outline as drawLine, but in matHuang. OnPostRender uses it for attachments and wall
    /// marks that are not set yet.
    /// </summary>
    public void drawAttachmentsLine(Vector3 a, Vector3 b)
    {
        GL.PushMatrix();

        List<Vector3> points = new List<Vector3>();
        points.Add(new Vector3(a.x, a.y, a.z));
        points.Add(new Vector3(a.x, a.y, b.z));
        points.Add(new Vector3(a.x, a.y, b.z));
        points.Add(new Vector3(b.x, a.y, b.z));
        points.Add(new Vector3(b.x, a.y, b.z));
        points.Add(new Vector3(b.x, a.y, a.z));
        points.Add(new Vector3(b.x, a.y, a.z));
        points.Add(new Vector3(a.x, a.y, a.z));

        points.Add(new Vector3(a.x, b.y, a.z));
        points.Add(new Vector3(a.x, b.y, b.z));
        points.Add(new Vector3(a.x, b.y, b.z));
        points.Add(new Vector3(b.x, b.y, b.z));
        points.Add(new Vector3(b.x, b.y, b.z));
        points.Add(new Vector3(b.x, b.y, a.z));
        points.Add(new Vector3(b.x, b.y, a.z));
        points.Add(new Vector3(a.x, b.y, a.z));

        points.Add(new Vector3(a.x, a.y, a.z));
        points.Add(new Vector3(a.x, b.y, a.z));
        points.Add(new Vector3(a.x, a.y, b.z));
        points.Add(new Vector3(a.x, b.y, b.z));
        points.Add(new Vector3(b.x, a.y, b.z));
        points.Add(new Vector3(b.x, b.y, b.z));
        points.Add(new Vector3(b.x, a.y, a.z));
        points.Add(new Vector3(b.x, b.y, a.z));

        int arrayNum = points.Count;

        float iw = 1f / Screen.width * lineWidth * 0.5f;
        matHuang.SetPass(0);
        GL.Begin(GL.QUADS);

        for (int i = 0; i < arrayNum / 2; i++)
        {
            Vector3 perpendicularVec = (new Vector3(points[i * 2].y, points[i * 2].x, points[i * 2].z) - new Vector3(points[i * 2 + 1].y, points[i * 2 + 1].x, points[i * 2 + 1].z)).normalized * iw;
            Vector3 pt1 = new Vector3(points[i * 2].x, points[i * 2].y, -8);
            Vector3 pt2 = new Vector3(points[i * 2 + 1].x, points[i * 2 + 1].y, -8);
            GL.Vertex(pt1 - perpendicularVec);
            GL.Vertex(pt1 + perpendicularVec);
            GL.Vertex(pt2 + perpendicularVec);
            GL.Vertex(pt2 - perpendicularVec);
        }
        GL.End();

        GL.PopMatrix();
    }

    /// <summary>
    /// Same box outline as drawLine, but in matHei.
    /// </summary>
    public void drawAttachmentsLineSetupCompleted(Vector3 a, Vector3 b)
    {
        GL.PushMatrix();

        List<Vector3> points = new List<Vector3>();
        points.Add(new Vector3(a.x, a.y, a.z));
        points.Add(new Vector3(a.x, a.y, b.z));
        points.Add(new Vector3(a.x, a.y, b.z));
        points.Add(new Vector3(b.x, a.y, b.z));
        points.Add(new Vector3(b.x, a.y, b.z));
        points.Add(new Vector3(b.x, a.y, a.z));
        points.Add(new Vector3(b.x, a.y, a.z));
        points.Add(new Vector3(a.x, a.y, a.z));

        points.Add(new Vector3(a.x, b.y, a.z));
        points.Add(new Vector3(a.x, b.y, b.z));
        points.Add(new Vector3(a.x, b.y, b.z));
        points.Add(new Vector3(b.x, b.y, b.z));
        points.Add(new Vector3(b.x, b.y, b.z));
        points.Add(new Vector3(b.x, b.y, a.z));
        points.Add(new Vector3(b.x, b.y, a.z));
        points.Add(new Vector3(a.x, b.y, a.z));

        points.Add(new Vector3(a.x, a.y, a.z));
        points.Add(new Vector3(a.x, b.y, a.z));
        points.Add(new Vector3(a.x, a.y, b.z));
        points.Add(new Vector3(a.x, b.y, b.z));
        points.Add(new Vector3(b.x, a.y, b.z));
        points.Add(new Vector3(b.x, b.y, b.z));
        points.Add(new Vector3(b.x, a.y, a.z));
        points.Add(new Vector3(b.x, b.y, a.z));

        int arrayNum = points.Count;

        float iw = 1f / Screen.width * lineWidth * 0.5f;
        matHei.SetPass(0);
        GL.Begin(GL.QUADS);

        for (int i = 0; i < arrayNum / 2; i++)
        {
            Vector3 perpendicularVec = (new Vector3(points[i * 2].y, points[i * 2].x, points[i * 2].z) - new Vector3(points[i * 2 + 1].y, points[i * 2 + 1].x, points[i * 2 + 1].z)).normalized * iw;
            Vector3 pt1 = new Vector3(points[i * 2].x, points[i * 2].y, -8);
            Vector3 pt2 = new Vector3(points[i * 2 + 1].x, points[i * 2 + 1].y, -8);
            GL.Vertex(pt1 - perpendicularVec);
            GL.Vertex(pt1 + perpendicularVec);
            GL.Vertex(pt2 + perpendicularVec);
            GL.Vertex(pt2 - perpendicularVec);
        }
        GL.End();
        GL.PopMatrix();
    }

    void OnEnable()
    {
    }

    void OnDisable()
    {        
    }

    /// <summary>
    /// 移除所有相互覆盖选中的产品
    /// </summary>
    public void clearAllTapGObj()
    {
        // Turns every listed collider back on, then empties the list.
        if (allTapGObjs != null && allTapGObjs.Count > 0)
        {
            ShareMethods.shareMethods.AddLogStrMessage("clearAllTapGObj allTapGObjs != null && allTapGObjs.Count > 0");
            foreach (GameObject fgobj in allTapGObjs)
            {
                if (fgobj != null && fgobj.GetComponent<BoxCollider>() != null)
                {
                    fgobj.GetComponent<BoxCollider>().enabled = true;
                }
            }
            allTapGObjs.Clear();
        }
        // The cycle index is reset even when the list was already empty, so the next stack always
        // starts at its first entry.
        curTapNum = 0;
    }

    /// <summary>
    /// 设置选中物体 绘制外边界线的物体对象
    /// </summary>
    public void setCurDrawLine2DObj(GameObject obj, Vector2 fingerPos)
    {
        // Makes obj the selection and copies its rotation to the shared drag helper transform. It
        // seeds DrawWallSizeInfo.furnitureBounds with obj's collider box and turns on both size
        // displays. obj needs a BoxCollider.
        Ray ray = GlobalObject.camera2D.ScreenPointToRay(fingerPos);
        currentDrawLine2DProductObj = obj;
        Transform dragTmpT = CHouse3D_Drag.tmpTransform.transform;
        dragTmpT.rotation = currentDrawLine2DProductObj.transform.rotation;
        DrawWallSizeInfo.furnitureBounds.Clear();
        DrawWallSizeInfo.furnitureBounds.Add(new LineJoint(currentDrawLine2DProductObj.GetComponent<BoxCollider>().bounds.min, currentDrawLine2DProductObj.GetComponent<BoxCollider>().bounds.max));
        DrawWallSizeInfo.showObjectBounds = true;
        showWallSize = true;
        // The first Floor under the finger becomes parentWall. If there is none, parentWall keeps
        // its old value.
        RaycastHit[] hitResults = Physics.RaycastAll(ray);
        for (int i = 0; i < hitResults.Length; i++)
        {
            if (hitResults[i].transform.CompareTag("Floor"))
            {
                parentWall = hitResults[i].transform.gameObject;
                break;
            }
        }
        //重置隐藏状态
        obj.SetActive(false);
        obj.SetActive(true);
    }

    /// <summary>
    /// 拖动事件开始  需要重算产品离左右点 或上下点的距离
    /// </summary>
    public void OnDragMoveBegin(int fingerIndex, Vector2 fingerPos, My2DFingerGestureType fingerGestureType)
    {
        // A pointer over a UI element, a locked 2D/3D mode or group building each end the call
        // before any state changes.
        if (EventSystem.current.IsPointerOverGameObject())
        {
            return;
        }

        if (CSencesController.Instance.IsLock2Dand3D)
        {
            return;
        }
        //如果建群操作 则这个不执行
        if (ShareMethods.shareMethods.isAddProductGroup)
        {
            return;
        }
        // The dragged opening data is cleared at every start, so refreshDoorWallSize never reads
        // data left over from an earlier drag.
        curDragDoor = null;
        curDragWin = null;
        curDragHole = null;
        ShareMethods.shareMethods.AddLogStrMessage("DrawLineTo2D OnDragMoveBegin");
        Ray ray = GlobalObject.camera2D.ScreenPointToRay(fingerPos);
        RaycastHit hit;
        // Only the nearest collider decides the branch. The overlay lookup and tap cycling below
        // may then pick a different object.
        if (Physics.Raycast(ray, out hit))//打中了物体
        {
            //判断是否点击在按钮上
            if (hit.collider.name == "GroupBtn")
            {
                return;
            }
            // Door, Window and Hole tags always count. The three 2DDefault tags count only when
            // ProviderType and basicsProviderType are both 1.
            if (hit.collider.CompareTag("Door") || hit.collider.CompareTag("Window") || hit.collider.CompareTag("Hole") || ((hit.collider.CompareTag("2DDefaultDoorTag")|| hit.collider.CompareTag("2DDefaultWinTag") || hit.collider.CompareTag("2DDefaultYaKouTag")) && ShareMethods.currentProgramData.ProviderType==1 && ShareMethods.currentProgramData.basicsProviderType==1))
            {
                //上下拖动的话应该边界 左右的话应该是高度
                ShareMethods.shareMethods.AddLogStrMessage("DrawLineTo2D OnDragMoveBegin Door");
                // If the opening's name matches the current furniture selection, that group's tint
                // is reset first.
                if (currentDrawLine2DProductObj != null && currentDrawLine2DProductObj.name == hit.collider.name && currentDrawLine2DProductObj.CompareTag("Furniture"))
                {
                    setGroupObjsColor(currentDrawLine2DProductObj, Color.white);
                }
                FurnitureInfo3D tFi = hit.transform.GetComponent<FurnitureInfo3D>();
                // Deleted openings, or openings without FurnitureInfo3D, are ignored and the old
                // selection stays.
                if (tFi != null && !tFi.CheckMyProDeleteStatus())
                {
                    currentDrawLine2DProductObj = hit.collider.gameObject;
                    // myType 1, 2 and 3 look up door, window or hole data by the object's name.
                    // Any other value leaves all three null, and refreshDoorWallSize then builds
                    // no lines.
                    if (tFi.myType == 1)
                    {
                        curDragDoor = ShareMethods.searchDoorFromData(currentDrawLine2DProductObj.name);
                    }
                    else if (tFi.myType == 2)
                    {
                        curDragWin = ShareMethods.searchWindowFromData(currentDrawLine2DProductObj.name);
                    }
                    else if (tFi.myType == 3)
                    {
                        curDragHole = ShareMethods.searchHoleFromData(currentDrawLine2DProductObj.name);
                    }
                    if (DrawRoomScript.drawRoomScript.currentChooseWall != null)
                    {
                        DrawRoomScript.drawRoomScript.clearCurChooseWall();
                    }
                    parentWall = tFi.parentWall;
                    DrawWallSizeInfo.furnitureBounds.Clear();
                    DrawWallSizeInfo.furnitureBounds.Add(new LineJoint(currentDrawLine2DProductObj.GetComponent<BoxCollider>().bounds.min, currentDrawLine2DProductObj.GetComponent<BoxCollider>().bounds.max));
                    DrawWallSizeInfo.showObjectBounds = true;
                    showWallSize = true;
                    ShareMethods.shareMethods.AddLogStrMessage("DrawLineTo2D OnDragMoveBegin fi.CheckMyProDeleteStatus ()");
                }
            }
            else if (hit.collider.CompareTag("Furniture") || hit.collider.CompareTag("Wall") || hit.transform.parent.name.Equals("MargineLine"))
            {
                // Furniture, walls and children of an object named MargineLine all go through the
                // tap-cycling path.
                ShareMethods.shareMethods.AddLogStrMessage("DrawLineTo2D OnDragMoveBegin Furniture");
                showWallSize = true;
                //获取外观叠加的物体
                GameObject tapGobj = ShareMethods.OverlapProductSuperstratum(fingerPos);
                if (tapGobj == null)
                {
                    tapGobj = hit.collider.gameObject;
                }
                // The deletion status is read from the ray's own hit, while tapGobj may be the
                // overlay product. A wall passes without product data.
                FurnitureInfo3D fi = hit.transform.GetComponent<FurnitureInfo3D>();
                RoomProductDto curRoomProductDto = null;
                if (fi != null)
                {
                    curRoomProductDto = ShareMethods.GetProductDataByGUID(fi.myProGUID);
                }
                if ((curRoomProductDto != null && curRoomProductDto.DeleteStatus == 0) || tapGobj.CompareTag("Wall"))
                {
                    // Finger-down gestures do nothing here. The selection changes only on the
                    // other gesture types.
                    if (fingerGestureType != My2DFingerGestureType.My2DFingerDown)
                    {
                        bool needClear = false;//是否需清除旧值
                        bool isInitTapInfo = false;//是否初始化点击信息
                        // A tap within ShareMethods.tapPointDistanceNum of the last one, with a
                        // stack recorded, steps to the next object. With [A, B, Floor] at index 0,
                        // taps pick B, then Floor, then wrap to A. Picking Floor clears the stack,
                        // so the following tap starts a new one.
                        if (Vector2.Distance(lastTapPos, fingerPos) < ShareMethods.tapPointDistanceNum && allTapGObjs.Count > 0)
                        {
                            //同一个位置
                            for (int i = allTapGObjs.Count - 1; i >= 0; i--)
                            {
                                // Destroyed entries are pruned before the index moves, so the wrap
                                // uses the live count.
                                GameObject tgo = allTapGObjs[i];
                                if (tgo == null)
                                {
                                    allTapGObjs.Remove(tgo);
                                }
                            }
                            curTapNum++;
                            if (curTapNum >= allTapGObjs.Count)
                            {
                                curTapNum = 0;
                            }
                            if (allTapGObjs.Count > curTapNum)
                            {
                                tapGobj = allTapGObjs[curTapNum];
                            }
                        }
                        else//不同位置要清空
                        {
                            // A new spot resets the stack, and the object from the overlay lookup
                            // or the hit is used as is.
                            lastTapPos = fingerPos;
                            if (allTapGObjs.Count > 0)
                            {
                                clearAllTapGObj();
                            }
                            isInitTapInfo = true;
                        }
                        // Furniture becomes the selection at once. A wall tap only records the
                        // stack.
                        if (tapGobj.CompareTag("Furniture") || tapGobj.CompareTag("Wall"))
                        {
                            if (tapGobj.CompareTag("Furniture"))
                            {
                                setCurDrawLine2DObj(tapGobj, fingerPos);
                            }
                            RaycastHit[] hitResults = Physics.RaycastAll(ray);
                            // At a new spot the stack starts with the picked object, then every
                            // other Furniture in the order RaycastAll returns them, then the first
                            // Floor. Duplicates are skipped.
                            if (isInitTapInfo)
                            {
                                //点击的都加入产品
                                allTapGObjs.Add(tapGobj);
                                for (int i = 0; i < hitResults.Length; i++)
                                {
                                    if (hitResults[i].transform.CompareTag("Furniture"))
                                    {
                                        if (!allTapGObjs.Contains(hitResults[i].transform.gameObject))
                                        {
                                            allTapGObjs.Add(hitResults[i].transform.gameObject);
                                        }
                                    }
                                }
                            }
                            for (int i = 0; i < hitResults.Length; i++)
                            {
                                if (hitResults[i].transform.CompareTag("Floor"))
                                {
                                    if (isInitTapInfo && !allTapGObjs.Contains(hitResults[i].transform.gameObject))
                                    {
                                        allTapGObjs.Add(hitResults[i].transform.gameObject);
                                    }
                                    break;
                                }
                            }
                            // In measuring mode every furniture or wall pick also feeds the ruler
                            // logic.
                            if (ShareMethods.shareMethods.isMeasuringDistance)
                            {
                                current.measuringDistance();
                            }
                        }
                        else if (tapGobj.CompareTag("Floor"))
                        {//墙体 地板
                            // Tapping the floor deselects, hides the delete button, clears the
                            // stack and passes the room found by the floor's name to
                            // DrawRoomScript.TapSelectRoom.
                            if (currentDrawLine2DProductObj != null && currentDrawLine2DProductObj.CompareTag("Furniture"))
                            {
                                setGroupObjsColor(currentDrawLine2DProductObj, Color.white);
                            }
                            if (GlobalObject.groupDeleteBtn.activeSelf)
                            {
                                GlobalObject.groupDeleteBtn.SetActive(false);
                            }
                            lastDrawLine2DProductObj = null;
                            currentDrawLine2DProductObj = null;
                            //点击不同于家具或者墙体 则清空
                            if (allTapGObjs.Count > 0)
                            {
                                clearAllTapGObj();
                            }
                            RoomDto curRoomDto = ShareMethods.GetRoomDtoDataByGUID(tapGobj.name);
                            DrawRoomScript.drawRoomScript.TapSelectRoom(curRoomDto);//地板逻辑也是一样的代码
                        }
                    }
                }
                else
                {
                    // A deleted or unknown product under the finger clears the selection and its
                    // tint.
                    ShareMethods.shareMethods.AddLogStrMessage("DrawLineTo2D OnDragMoveBegin DeleteStatus 1");
                    if (currentDrawLine2DProductObj != null && currentDrawLine2DProductObj.CompareTag("Furniture"))
                    {
                        setGroupObjsColor(currentDrawLine2DProductObj, Color.white);
                    }
                    if (GlobalObject.groupDeleteBtn.activeSelf)
                    {
                        GlobalObject.groupDeleteBtn.SetActive(false);
                    }
                    lastDrawLine2DProductObj = null;
                    currentDrawLine2DProductObj = null;
                }
            }
            else if (hit.collider.CompareTag("MyLightTag"))
            {
                // Lights are selected with no product-data or deletion check, and their collider
                // box seeds the bounds.
                ShareMethods.shareMethods.AddLogStrMessage("DrawLineTo2D OnDragMoveBegin MyLightTag");
                currentDrawLine2DProductObj = hit.collider.gameObject;
                DrawWallSizeInfo.furnitureBounds.Clear();
                DrawWallSizeInfo.furnitureBounds.Add(new LineJoint(currentDrawLine2DProductObj.GetComponent<BoxCollider>().bounds.min, currentDrawLine2DProductObj.GetComponent<BoxCollider>().bounds.max));
                DrawWallSizeInfo.showObjectBounds = true;
                showWallSize = true;
            }
            else
            {
                // Any other collider deselects, except one named GroupBtn.
                ShareMethods.shareMethods.AddLogStrMessage("DrawLineTo2D OnDragMoveBegin other");
                if (hit.transform.name != "GroupBtn")
                {
                    if (currentDrawLine2DProductObj != null && currentDrawLine2DProductObj.CompareTag("Furniture"))
                    {
                        setGroupObjsColor(currentDrawLine2DProductObj, Color.white);
                    }
                    if (GlobalObject.groupDeleteBtn.activeSelf)
                    {
                        GlobalObject.groupDeleteBtn.SetActive(false);
                    }
                    lastDrawLine2DProductObj = null;
                    currentDrawLine2DProductObj = null;
                }
            }
        }
        else//没打中碰撞体
        {
            // Tapping empty space clears the selection through clearCurDrawLine2DProduct.
            ShareMethods.shareMethods.AddLogStrMessage("DrawLineTo2D OnDragMoveBegin hit null");
            clearCurDrawLine2DProduct();
        }
        ShareMethods.shareMethods.AddLogStrMessage("DrawLineTo2D OnDragMoveBegin end");
    }

    /// <summary>
    /// 清空清空移出对象
    /// </summary>
    public void clearCurDrawLine2DProduct()
    {
        // Resets the selected furniture's group tint to white, hides the group delete button and
        // forgets both the current and the tracked object. The tint must be reset before the field
        // is nulled, because setGroupObjsColor needs the object.
        if (currentDrawLine2DProductObj != null && currentDrawLine2DProductObj.CompareTag("Furniture"))
        {
            setGroupObjsColor(currentDrawLine2DProductObj, Color.white);
        }
        if (GlobalObject.groupDeleteBtn.activeSelf)
        {
            GlobalObject.groupDeleteBtn.SetActive(false);
        }
        lastDrawLine2DProductObj = null;
        currentDrawLine2DProductObj = null;
    }

    public void OnDragMoveUpDate(int fingerIndex, Vector2 fingerPos, Vector2 delta)
    {
        // The bounds are rebuilt from the collider's current position on every move, so the box
        // follows the dragged object. Without a collider the list stays empty.
        if (DrawWallSizeInfo.showObjectBounds)
        {
            DrawWallSizeInfo.furnitureBounds.Clear();
            if (currentDrawLine2DProductObj != null && currentDrawLine2DProductObj.GetComponent<BoxCollider>() != null)
            {
                DrawWallSizeInfo.furnitureBounds.Add(new LineJoint(currentDrawLine2DProductObj.GetComponent<BoxCollider>().bounds.min, currentDrawLine2DProductObj.GetComponent<BoxCollider>().bounds.max));
            }
        }
        if (showWallSize && currentDrawLine2DProductObj != null)
        {
            // Openings are measured along their own wall. Everything else is measured out to the
            // room walls.
            if (currentDrawLine2DProductObj.CompareTag("Door") || currentDrawLine2DProductObj.CompareTag("Window") || currentDrawLine2DProductObj.CompareTag("Hole"))
            {
                refreshDoorWallSize(fingerPos);
            }
            else
            {
                refreshWallSize(fingerPos);
            }
        }
    }

    /// <summary>
    /// 刷新门窗尺寸显示
    /// </summary>
    public void refreshDoorWallSize(Vector2 fingerPos)
    {
        try
        {
            // The lines are cleared first, so any early return below leaves nothing to label. The
            // opening's parent must be the wall object, named by the wall GUID.
            wallSizeLines.Clear();
            if (currentDrawLine2DProductObj != null && currentDrawLine2DProductObj.GetComponent<FurnitureInfo3D>() != null && currentDrawLine2DProductObj.transform.parent != null)
            {
                FurnitureInfo3D curFi = currentDrawLine2DProductObj.GetComponent<FurnitureInfo3D>();
                GameObject curParentWall = currentDrawLine2DProductObj.transform.parent.gameObject;//墙体
                RoomWallDto curWallDto = ShareMethods.GetWallDataByGUID(curParentWall.name);
                if (curWallDto == null)
                {
                    return;
                }
                float curMovePo = 0;
                if (curFi.myType == 1 && curDragDoor != null)
                {
                    // curMovePo is the first '_' field of realSize divided by 10, so a first field
                    // of 800 gives 80. A non-numeric field throws, and the catch logs it.
                    curMovePo = float.Parse(curDragDoor.realSize.Split('_')[0]) / 10;
                }
                else if (curFi.myType == 2 && curDragWin != null)
                {
                    curMovePo = float.Parse(curDragWin.realSize.Split('_')[0]) / 10;
                }
                else if (curFi.myType == 3 && curDragHole != null)
                {
                    curMovePo = float.Parse(curDragHole.realSize.Split('_')[0]) / 10;
                }
                else
                {
                    return;
                }
                LineJoint upLine = null; //orthographic 正交性  才可以适用
                LineJoint downLine = null;
                LineJoint leftLine = null;
                LineJoint rightLine = null;
                Vector3 myProLocalPos = new Vector3(currentDrawLine2DProductObj.transform.localPosition.x, currentDrawLine2DProductObj.transform.localPosition.y, currentDrawLine2DProductObj.transform.localPosition.z);
                //为了不被 改变动态位置坐标影响  先赋回值给物体 再计算
                currentDrawLine2DProductObj.transform.localPosition = new Vector3(currentDrawLine2DProductObj.transform.localPosition.x, currentDrawLine2DProductObj.transform.localPosition.y, currentDrawLine2DProductObj.transform.localPosition.z);
                // The opening's centre in accurateDraw2DParent space, reduced to x and y.
                Vector2 pos2DV2 = AccurateDrawCreateGObj.current.accurateDraw2DParent.transform.InverseTransformPoint(currentDrawLine2DProductObj.transform.position);
                currentDrawLine2DProductObj.transform.localPosition = myProLocalPos;
                RoomPointDto bPoint = null;
                RoomPointDto ePoint = null;
                ShareMethods.GetWallBeginAndEndPoint(curWallDto, out bPoint, out ePoint);
                if (bPoint == null || ePoint == null)
                {
                    return;
                }
                else if (bPoint.DeleteStatus == 1 || ePoint.DeleteStatus == 1)
                {
                    return;
                }
                Vector2 bVPoint = new Vector2((float)bPoint.x, (float)bPoint.y);
                Vector2 eVPoint = new Vector2((float)ePoint.x, (float)ePoint.y);
                // Each line starts half the opening width from the centre toward one wall end and
                // runs to that end. Centre (0,0) on a wall from (-200,0) to (300,0) with curMovePo
                // 80 gives lines from (-40,0) to (-200,0) and from (40,0) to (300,0), lengths 160
                // and 260. MoveTowards never overshoots, so an opening wider than its distance to
                // an end gives a zero-length line.
                Vector3 beginLook = GlobalObject.houseAnchor.transform.TransformPoint(Vector3.MoveTowards(pos2DV2, bVPoint, curMovePo / 2));
                Vector3 endLook = GlobalObject.houseAnchor.transform.TransformPoint(Vector3.MoveTowards(pos2DV2, eVPoint, curMovePo / 2));
                Vector3 worldBPV3 = GlobalObject.houseAnchor.transform.TransformPoint(bVPoint);
                Vector3 worldEPV3 = GlobalObject.houseAnchor.transform.TransformPoint(eVPoint);
                upLine = new LineJoint(beginLook, worldBPV3, true);
                downLine = new LineJoint(endLook, worldEPV3, true);
                // left and right are origin placeholders built with false as the third argument.
                // They keep the list at four entries in up, down, left, right order, matching the
                // index i that OnGUI passes to FurnitureMarginLine.
                leftLine = new LineJoint(Vector3.zero, Vector3.zero, false);
                rightLine = new LineJoint(Vector3.zero, Vector3.zero, false);
                wallLineJoint.up.setValue(upLine);
                wallLineJoint.down.setValue(downLine);
                wallLineJoint.left.setValue(leftLine);
                wallLineJoint.right.setValue(rightLine);
                wallSizeLines.Add (wallLineJoint.up);
                wallSizeLines.Add (wallLineJoint.down);
                wallSizeLines.Add (wallLineJoint.left);
                wallSizeLines.Add(wallLineJoint.right);
            }
        }
        catch (Exception ex)
        {
            // Errors are logged under the refreshWallSize label, the same text refreshWallSize
            // logs.
            ShareMethods.shareMethods.AddLogStrMessage("refreshWallSize catch error = " + ex.Message);
        }
    }

    /// <summary>
    /// 拖动事件结束 
    /// </summary>
    public void OnDragMoveEnd(int fingerIndex, Vector2 fingerPos)
    {
        // Ends all size display: both flags go off, both line lists are emptied and the overlay
        // pick is released. While 2D/3D is locked the call is skipped and the display stays as it
        // was.
        if (CSencesController.Instance.IsLock2Dand3D)
        {
            return;
        }
        showWallSize = false;
        DrawWallSizeInfo.showObjectBounds = false;
        wallSizeLines.Clear();
        DrawWallSizeInfo.furnitureBounds.Clear();
        //清空最新覆盖产品
        ShareMethods.CancelOverlapProductSuperstratum();
    }

    /// <summary>
    /// 刷新墙体标签显示
    /// </summary>
    public void refreshWallSize(Vector2 fingerPos)
    {
        try
        {
            // The lines are cleared first, so a missing FurnitureInfo3D, no matching wall hit or
            // an exception leaves no lines.
            wallSizeLines.Clear();
            if (currentDrawLine2DProductObj != null && currentDrawLine2DProductObj.GetComponent<FurnitureInfo3D>() != null)
            {
                FurnitureInfo3D curFi = currentDrawLine2DProductObj.GetComponent<FurnitureInfo3D>();
                Transform hitObj = CHouse3D_Drag.tmpTransform.transform;
                // The shared drag helper takes the object's rotation so its back direction can
                // serve as the ray direction for objects not on the floor.
                hitObj.rotation = currentDrawLine2DProductObj.transform.rotation;
                int wallIndex = -1;

                // The ray starts at the object's position raised by half its collider depth in z.
                Vector3 origin = new Vector3(currentDrawLine2DProductObj.transform.position.x, currentDrawLine2DProductObj.transform.position.y, currentDrawLine2DProductObj.transform.position.z + currentDrawLine2DProductObj.GetComponent<BoxCollider>().bounds.size.z / 2);
                Ray ray;
                //计算与天花板 和  地板的 距离
                if (curFi.parentTag == "floor")
                {
                    // For floor-parented objects the collider centre z is added as well, and the
                    // ray points along +z.
                    origin.z += currentDrawLine2DProductObj.GetComponent<BoxCollider>().bounds.center.z;//增加z轴的高度，在这里是地板高度
                    ray = new Ray(origin, new Vector3(0, 0, 10000));
                }
                else
                {
                    ray = new Ray(origin, hitObj.TransformDirection(Vector3.back * 10));
                }
                GameObject curFindWall = null;
                // The first hit whose name up to the first '_' equals parentWall's prefix is
                // taken: parentWall "abc_1" matches a collider "abc_2". With no match, or with
                // parentWall null, no lines are built.
                RaycastHit[] hitResults = Physics.RaycastAll(ray);
                for (int i = 0; i < hitResults.Length; i++)
                {
                    //name
                    if (parentWall != null && parentWall.name.Split(new char[] { '_' })[0] == hitResults[i].collider.name.Split(new char[] { '_' })[0])
                    {
                        curFindWall = hitResults[i].transform.gameObject;
                        wallPoint = hitResults[i].point;
                        wallIndex = i;
                        break;
                    }
                }
                if (wallIndex > -1)
                {
                    RoomProductDto curProdto = null;
                    //判断是否为组
                    if (curFi != null && curFi.GetMyProductDto() != null)
                    {
                        curProdto = curFi.GetMyProductDto();
                    }
                    HouseGroupProduct hgTopP = null;
                    HouseGroupProduct level1hg = null;
                    GameObject groupObj = null;
                    //没有成组的话对应方法都为null
                    GameObject curObj = currentDrawLine2DProductObj;
                    // A grouped product is measured from its outermost group's 2D node instead of
                    // from itself.
                    if (curProdto != null)
                    {
                        ShareMethods.shareMethods.GetProductInGroupAndLevel1Group(curProdto.gUID, out hgTopP, out level1hg);//获得最外层级的组  如果不是在组中的话则 hgTopP and  level1hg 都为null
                        if (level1hg != null)
                        {
                            groupObj = ShareMethods.shareMethods.getGroupNodeObjIn2D(level1hg.GUID);
                            //只有成组后获取计算的对象为组之后的生成的对象
                            curObj = groupObj;
                        }
                    }

                    Transform parentWallT = parentWall.transform;
                    LineJoint upLine = null;
                    LineJoint downLine = null;
                    LineJoint leftLine = null;
                    LineJoint rightLine = null;
                    // Only floor and ceiling parents produce lines here. For other parents the
                    // four lines stay null when they are passed to setValue.
                    if (parentWallT.CompareTag("Celling") || parentWallT.CompareTag("Floor"))
                    {
                        wallLineJoint.onWall = false;
                        Vector3 proportion = currentDrawLine2DProductObj.GetComponent<BoxCollider>().size;
                        // The room is looked up by the name of the matched hit.
                        RoomDto rdFind = ShareMethods.GetRoomDtoDataByGUID(curFindWall.name);
                        //可以是池子在墙体上选择  也能选择池子并移动 但是就是需要移动的时候赋值错误  需要加判断
                        if (groupObj != null && level1hg != null)
                        {
                            // Grouped: the sizes come from the group's realSize fields x_y_z.
                            // Ungrouped: the collider's world box is moved into houseAnchor space
                            // and its x and y extents are used, so corners (0,0) and (60,40) give
                            // 60 by 40.
                            string[] sizes = level1hg.realSize.Split('_');
                            proportion = new Vector3(float.Parse(sizes[0]), float.Parse(sizes[1]), float.Parse(sizes[2]));
                        }
                        else
                        {
                            Vector3 realsize_fMin = currentDrawLine2DProductObj.GetComponent<BoxCollider>().bounds.min;
                            Vector3 realsize_fMax = currentDrawLine2DProductObj.GetComponent<BoxCollider>().bounds.max;
                            Vector3 realsize_fMinL = GlobalObject.houseAnchor.transform.InverseTransformPoint(realsize_fMin);
                            Vector3 realsize_fMaxL = GlobalObject.houseAnchor.transform.InverseTransformPoint(realsize_fMax);
                            float sizeX = Mathf.Abs(realsize_fMinL.x - realsize_fMaxL.x);
                            float sizeY = Mathf.Abs(realsize_fMinL.y - realsize_fMaxL.y);
                            proportion = new Vector3(sizeX, sizeY, 1);
                        }
                        //计算封底 或者 天花板与墙体交点
                        Vector3 upPoint = curObj.transform.localPosition + new Vector3(0, 10000, 0);
                        Vector3 downPoint = curObj.transform.localPosition + new Vector3(0, -10000, 0);
                        Vector3 leftPoint = curObj.transform.localPosition + new Vector3(-10000, 0, 0);
                        Vector3 rightPoint = curObj.transform.localPosition + new Vector3(10000, 0, 0);
                        // Each line starts at the midpoint of the matching edge of the object: the
                        // centre plus or minus half the size on that axis, converted to world
                        // space.
                        Vector3 beginUpPoint = GlobalObject.houseAnchor.transform.TransformPoint(curObj.transform.localPosition + new Vector3(0, proportion.y / 2, 0));
                        Vector3 beginDownPoint = GlobalObject.houseAnchor.transform.TransformPoint(curObj.transform.localPosition + new Vector3(0, -proportion.y / 2, 0));
                        Vector3 beginLeftPoint = GlobalObject.houseAnchor.transform.TransformPoint(curObj.transform.localPosition + new Vector3(-proportion.x / 2, 0, 0));
                        Vector3 beginRightPoint = GlobalObject.houseAnchor.transform.TransformPoint(curObj.transform.localPosition + new Vector3(proportion.x / 2, 0, 0));
                        bool upInter = false;
                        bool downInter = false;
                        bool leftInter = false;
                        bool rightInter = false;
                        Vector3 lpa = new Vector3(curObj.transform.localPosition.x, curObj.transform.localPosition.y, 0);
                        upPoint = CalculateIntersectionPoint(rdFind, lpa, upPoint, "up", curObj, out upInter);
                        downPoint = CalculateIntersectionPoint(rdFind, lpa, downPoint, "down", curObj, out downInter);
                        leftPoint = CalculateIntersectionPoint(rdFind, lpa, leftPoint, "left", curObj, out leftInter);
                        rightPoint = CalculateIntersectionPoint(rdFind, lpa, rightPoint, "right", curObj, out rightInter);
                        upLine = new LineJoint(beginUpPoint, GlobalObject.houseAnchor.transform.TransformPoint(upPoint), true);
                        downLine = new LineJoint(beginDownPoint, GlobalObject.houseAnchor.transform.TransformPoint(downPoint), true);
                        leftLine = new LineJoint(beginLeftPoint, GlobalObject.houseAnchor.transform.TransformPoint(leftPoint), true);
                        rightLine = new LineJoint(beginRightPoint, GlobalObject.houseAnchor.transform.TransformPoint(rightPoint), true);
                    }
                    wallLineJoint.up.setValue(upLine);
                    wallLineJoint.down.setValue(downLine);
                    wallLineJoint.left.setValue(leftLine);
                    wallLineJoint.right.setValue(rightLine);
                    wallSizeLines.Add(wallLineJoint.up);
                    wallSizeLines.Add(wallLineJoint.down);
                    wallSizeLines.Add(wallLineJoint.left);
                    wallSizeLines.Add(wallLineJoint.right);
                }
            }
        }
        catch (Exception ex)
        {
            ShareMethods.shareMethods.AddLogStrMessage("refreshWallSize catch error = " + ex.Message);
        }
    }

    /// <summary>
    /// 计算和墙壁的交点
    /// </summary>
    /// <param name="_room">房间</param>
    /// <param name="proStartV3">物体移动距离从中心点的保存</param>
    /// <param name="proEndV3">和墙体的交点</param>
    /// <param name="fangxiang">方向</param>
    /// <param name="drawLineObj">绘制的物体 （墙的父物体）</param>
    /// <param name="haveIntersection">返回此方法是否有和墙壁做交点</param>
    /// <returns></returns>
    private Vector3 CalculateIntersectionPoint(RoomDto _room, Vector3 proStartV3, Vector3 proEndV3, string fangxiang, GameObject drawLineObj, out bool haveIntersection)
    {
        // haveIntersection stays false unless a wall is crossed. A null or deleted room, or a null
        // object, returns the start point unchanged.
        haveIntersection = false;
        if (_room == null || _room.DeleteStatus == 1 || drawLineObj == null)
        {
            return proStartV3;
        }
        // If no wall is crossed, the start point is returned with z -6, so the line ends at the
        // object's centre.
        Vector2 pointVector2 = new Vector2(proStartV3.x, proStartV3.y);
        //计算当前产品离墙的实际距离
        foreach (var II in _room.WallGUIDList)
        {
            // Walls are tried in WallGUIDList order and the first crossing wins, which is not
            // necessarily the nearest wall.
            RoomWallDto wallModel = ShareMethods.GetWallDataByGUID(II);
            if (wallModel == null || wallModel.DeleteStatus == 1)
            {
                continue;
            }
            RoomPointDto bp = null;
            RoomPointDto ep = null;
            ShareMethods.GetWallBeginAndEndPoint(wallModel, out bp, out ep);
            if (bp == null || ep == null)
            {
                continue;
            }
            else if (bp.DeleteStatus == 1 || ep.DeleteStatus == 1)
            {
                continue;
            }
            // Deleted walls and walls with missing or deleted endpoints are skipped before any
            // geometry is done.
            Vector2 startPoint = new Vector2((float)bp.x, (float)bp.y);
            Vector2 endPoint = new Vector2((float)ep.x, (float)ep.y);
            Vector2 nd = Vector2.zero;
            //check intersecton to check availablity of linepoint and joint point is intersect or not
            int intersect_result = DrawRoomScript.drawRoomScript.shareMathD.GetIntersections(startPoint, endPoint, new Vector2(proStartV3.x, proStartV3.y), new Vector2(proEndV3.x, proEndV3.y), out nd);
            float kd = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(startPoint, endPoint);
            // kd is compared as an angle in degrees. Walls within 45° of horizontal (below 45,
            // between 135 and 225, above 315) serve only up and down probes; the rest serve only
            // left and right, so a probe does not stop on a wall running along it.
            if (kd < 45 || (kd < 225 && kd > 135) || kd > 315)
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
            float sinKd = 0;
            float cosKd = 0;
            if (fangxiang == "left" || fangxiang == "right")
            {
                // The crossing is shifted by the wall thickness scaled for the wall's slant: x by
                // -thickness/sin(kd) for left and right, y by +thickness/cos(kd) for up and down.
                // A vertical wall (kd 90) of thickness 24 moves x by -24; a horizontal one (kd 0)
                // moves y by +24.
                sinKd = (float)wallModel.thickness / Mathf.Sin(Mathf.Deg2Rad * kd);
            }
            else
            {
                cosKd = (float)wallModel.thickness / Mathf.Cos(Mathf.Deg2Rad * kd);
            }
            //只要找到一个交点即可应为为墙体交点（物体的Y轴平行于墙体的Y轴,也就是物体的位置从中心点拉伸到边界）
            if (intersect_result == 1)
            {
                haveIntersection = true;
                pointVector2 = new Vector3(nd.x - sinKd, nd.y + cosKd, -6f);
                break;
            }
        }
        // Both the crossing and the no-crossing result get z -6.
        return new Vector3(pointVector2.x, pointVector2.y, -6f);
    }

    /// <summary>
    /// 绘制墙体尺寸
    /// </summary>
    void drawWallSize()
    {
        // Draws each of the four shared lines whose showLabel is set as a thin red GL line in
        // matGL, in world coordinates.
        GL.PushMatrix();
        matGL.SetPass(0);
        GL.Begin(GL.LINES);
        GL.Color(Color.red);
        if (wallLineJoint.up.showLabel)
        {
            GL.Vertex(wallLineJoint.up.begin);
            GL.Vertex(wallLineJoint.up.end);
        }
        if (wallLineJoint.down.showLabel)
        {
            GL.Vertex(wallLineJoint.down.begin);
            GL.Vertex(wallLineJoint.down.end);
        }
        if (wallLineJoint.left.showLabel)
        {
            GL.Vertex(wallLineJoint.left.begin);
            GL.Vertex(wallLineJoint.left.end);
        }
        if (wallLineJoint.right.showLabel)
        {
            GL.Vertex(wallLineJoint.right.begin);
            GL.Vertex(wallLineJoint.right.end);
        }
        GL.End();
        GL.PopMatrix();
    }

    /// <summary>
    /// 绘制物体的bounds
    /// </summary>
    void drawObjectBounds(Vector3 min, Vector3 max)
    {
        // Draws all 12 edges of the box from min to max as thin red GL lines in matGL.
        GL.PushMatrix();
        matGL.SetPass(0);
        GL.Begin(GL.LINES);
        GL.Color(Color.red);
        GL.Vertex3(min.x, min.y, min.z);
        GL.Vertex3(min.x, min.y, max.z);

        GL.Vertex3(min.x, min.y, max.z);
        GL.Vertex3(max.x, min.y, max.z);

        GL.Vertex3(max.x, min.y, max.z);
        GL.Vertex3(max.x, min.y, min.z);

        GL.Vertex3(max.x, min.y, min.z);
        GL.Vertex3(min.x, min.y, min.z);

        GL.Vertex3(min.x, max.y, min.z);
        GL.Vertex3(min.x, max.y, max.z);

        GL.Vertex3(min.x, max.y, max.z);
        GL.Vertex3(max.x, max.y, max.z);

        GL.Vertex3(max.x, max.y, max.z);
        GL.Vertex3(max.x, max.y, min.z);

        GL.Vertex3(max.x, max.y, min.z);
        GL.Vertex3(min.x, max.y, min.z);

        GL.Vertex3(min.x, min.y, min.z);
        GL.Vertex3(min.x, max.y, min.z);

        GL.Vertex3(min.x, min.y, max.z);
        GL.Vertex3(min.x, max.y, max.z);

        GL.Vertex3(max.x, min.y, max.z);
        GL.Vertex3(max.x, max.y, max.z);

        GL.Vertex3(max.x, min.y, min.z);
        GL.Vertex3(max.x, max.y, min.z);
        GL.End();
        GL.PopMatrix();
    }

    public void fnSetCurrenXNT(GameObject gaObj)
    {
        // Sets only the selection. The bounds, the size flags and the tints are left as they were.
        currentDrawLine2DProductObj = gaObj;
    }

    /// <summary>
    /// 测量间距
    /// </summary>
    public void measuringDistance()
    {
        // Builds a ruler between the picked object and the one picked before it. The pick comes
        // from weldefenGObj, stepping into its Sprite_B child when it has one; a Wall is passed to
        // MeasureClickWall.
        GameObject gameObject = DrawRoomScript.drawRoomScript.weldefenGObj;
        if (gameObject == null)
        {
            return;
        }
        if (gameObject.transform.Find("Sprite_B"))
        {//2D墙体
            gameObject = gameObject.transform.Find("Sprite_B").gameObject;
        }
        if (gameObject.CompareTag("Wall"))
        {
            MeasureClickWall(gameObject);
            return;
        }
        FurnitureInfo3D fi = null;
        if (currentDrawLine2DProductObj != null)
        {
            fi = currentDrawLine2DProductObj.GetComponent<FurnitureInfo3D>();
        }
        //组不参与测锯
        if (fi != null)
        {
            // Products inside a group are not measured.
            RoomProductDto curRoomProductDto = ShareMethods.GetProductDataByGUID(fi.myProGUID);
            HouseGroupProduct hgTopP = null;
            HouseGroupProduct level1hg = null;
            if (curRoomProductDto != null)
            {
                ShareMethods.shareMethods.GetProductInGroupAndLevel1Group(curRoomProductDto.gUID, out hgTopP, out level1hg);
            }
            if (level1hg != null)
            {
                return;
            }
        }
        //处理中心点的情况
        if (name != null && currentDrawLine2DProductObj != null && (name != currentDrawLine2DProductObj.name))
        {
            // name is this component's own GameObject name and holds the previously measured GUID
            // between calls. Tap A sets it to A. Tap B finds A ≠ B, loads A into lastGobj, sets
            // name to B and builds an A–B ruler.
            lastGobj = ShareMethods.GetProductGObj(name);
        }
        if ((currentDrawLine2DProductObj != null) && (currentDrawLine2DProductObj.GetComponent<BoxCollider>() != null))
        {
            name = currentDrawLine2DProductObj.name;
            if (currentDrawLine2DProductObj != null && lastGobj != null)
            {
                RoomProductDto firstPro = ShareMethods.GetProductDataByGUID(currentDrawLine2DProductObj.name);
                RoomProductDto lastPro = ShareMethods.GetProductDataByGUID(lastGobj.name);
                if (lastPro != null && firstPro != null)
                {
                    //添加标尺物体 该物体间 不能添加新标尺了
                    foreach (BiaoChi modeI in preceptBiaoChiDto)
                    {
                        if (modeI == null)
                        {
                            continue;
                        }
                        // An existing ruler for the pair, in either order, is redrawn instead of
                        // added, and lastGobj is then kept. A new ruler clears lastGobj, so the
                        // next tap starts a fresh pair.
                        if ((modeI.OBJ1GUID == lastGobj.name && modeI.OBJ2GUID == currentDrawLine2DProductObj.name) || (modeI.OBJ2GUID == lastGobj.name && modeI.OBJ1GUID == currentDrawLine2DProductObj.name))
                        {
                            if (lastPro.DeleteStatus == 0 && firstPro.DeleteStatus == 0)
                            {
                                createBiaoChi(currentDrawLine2DProductObj, lastGobj, modeI);
                                return;
                            }
                        }
                    }
                    // Both products must be undeleted for either a redraw or a new ruler.
                    if (lastPro.DeleteStatus == 0 && firstPro.DeleteStatus == 0)
                    {
                        createBiaoChi(currentDrawLine2DProductObj, lastGobj, null);
                        lastGobj = null;
                    }
                }
            }
        }
    }

    /// <summary>
    /// 测量家具和墙的距离
    /// </summary>
    private void MeasureClickWall(GameObject tapObj)
    {
        GameObject clikObj = tapObj;
        // A wall tap pairs with the product remembered in name. The wall's parent name (its GUID)
        // then replaces that value. Without an earlier product the method returns before name
        // changes.
        if (name != null && clikObj != null && (name != clikObj.transform.parent.name))
        {
            lastGobj = ShareMethods.GetProductGObj(name);
        }
        if (lastGobj == null)
        {
            return;
        }
        if ((clikObj != null) && (clikObj.GetComponent<BoxCollider>() != null))
        {
            name = clikObj.transform.parent.name;
            if (clikObj != null && lastGobj != null)
            {
                RoomProductDto lastPro = ShareMethods.GetProductDataByGUID(lastGobj.name);
                if (lastPro != null && clikObj != null)
                {
                    foreach (BiaoChi modeI in preceptBiaoChiDto)
                    {
                        if (modeI == null)
                        {
                            continue;
                        }
                        // An existing ruler between that product and this wall, in either GUID
                        // slot, is redrawn. Otherwise a new one is made and lastGobj is cleared.
                        if ((modeI.OBJ1GUID == lastGobj.name && modeI.OBJ2GUID == clikObj.transform.parent.name) || (modeI.OBJ2GUID == lastGobj.name && modeI.OBJ1GUID == clikObj.transform.parent.name))
                        {
                            if (lastPro.DeleteStatus == 0)
                            {
                                CreateBiaoChiContainsWall(lastGobj, tapObj, modeI);
                                return;
                            }
                        }
                    }
                    if (lastPro.DeleteStatus == 0)
                    {
                        CreateBiaoChiContainsWall(lastGobj, tapObj, null);
                        lastGobj = null;
                    }
                }
            }
        }

    }

    /// <summary>
    /// 测量家具 到墙体的最短距离
    /// </summary>
    /// <param name="furniture">家具</param>
    /// <param name="wall">墙体</param>
    public void FurnitureDistanceFloor(GameObject furniture, GameObject wall,out Vector2 pedalPoint, out Vector2 minPoint)
    {
        // Both outputs start at zero and stay zero for a missing or deleted product, missing wall
        // data, or a wall outside the product's room; the last case also shows a toast.
        pedalPoint = Vector2.zero;
        minPoint = Vector2.zero;
        RoomWallDto wallData = ShareMethods.GetWallDataByGUID(wall.name);
        RoomProductDto furData = ShareMethods.GetProductDataByGUID(furniture.name);

        if (furData == null || furData.DeleteStatus == 1 || wallData == null)
            return;

        if (!IsContianWall(furData.RoomDtoGuid, wallData.gUID))
        {
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("请选择家具所在房间的墙壁",0);
            return;
        }

        // The product's local position is used as its centre in the same plane as the wall's begin
        // and end points.
        Vector2 furVector = furniture.transform.localPosition;
        Vector2 wallUP = wallData.MyBPV2();
        Vector2 wallDown = wallData.MyEPV2();
        
        bool haveInter = true;
        //家具与底部墙体的垂点
        pedalPoint = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(wallUP, wallDown, furVector,out haveInter);

        //家具的各个顶点顺序 左下，右下，左上，右上 转为 左下，右下，右上，左上
        List<Vector2> pVs = ShareMethods.get2DGObjBoxColliderFourCorners(furniture);
        // get2DGObjBoxColliderFourCorners must return at least four corners, since indices 0 to 3
        // are read.
        List<Vector2> furColliPoints = new List<Vector2>();
        furColliPoints.Add(pVs[0]);
        furColliPoints.Add(pVs[1]);
        furColliPoints.Add(pVs[3]);
        furColliPoints.Add(pVs[2]);

        Vector2 crossPoint = Vector2.zero;
        List<Vector2> intersects = new List<Vector2>();
        for (int i = 0; i < furColliPoints.Count; i++)
        {
            // Each edge of the footprint, closing back to the first corner, is tested against the
            // segment from the centre to the foot point. The first crossing is where the ruler
            // meets the product's edge.
            Vector2 nodeInFur = furColliPoints[i];
            Vector2 nextNodeInFur = Vector2.zero;
            int intersect_result = -2;
            if (i < 3)
                nextNodeInFur = furColliPoints[i + 1];
            else
                nextNodeInFur = pVs[0];
            intersect_result = DrawRoomScript.drawRoomScript.shareMathD.GetIntersections(furVector, pedalPoint, nodeInFur, nextNodeInFur, out crossPoint);
            if (intersect_result == 1)
            {
                break;
            }
        }
        // minPoint is whatever crossPoint holds after the loop, which is the crossing when one was
        // found.
        minPoint = crossPoint;
    }

    /// <summary>
    /// 判断与底面墙是同一房间墙体
    /// </summary>
    private bool IsContianWall(string roomGUID, string wallGUID)
    {
        // Empty GUIDs or an unknown room give false. Otherwise the result is true only when the
        // room's WallGUIDList contains wallGUID.
        bool isContain = false;
        if (string.IsNullOrEmpty(roomGUID) || string.IsNullOrEmpty(wallGUID))
            return isContain;
        RoomDto roomData = ShareMethods.GetRoomDtoDataByGUID(roomGUID);
        if (roomData != null && roomData.WallGUIDList.Count > 0)
        {
            // Find returns null when no entry matches, and IsNullOrEmpty turns that into false.
            return !string.IsNullOrEmpty(roomData.WallGUIDList.Find((n) => n.Equals(wallGUID)));
        }
        return isContain;
    }

    /// <summary>
    /// 创建产品和墙体标尺
    /// </summary>
    /// <param name="firstGobj"></param>
    /// <param name="lastGobj"></param>
    public void CreateBiaoChiContainsWall(GameObject firstGobj, GameObject lastGobj, BiaoChi curBiaoChiDto)
    {
        // firstGobj is the product and lastGobj the wall's Sprite_B child, whose parent is named
        // by the wall GUID. A ruler passed in is reused. A new one records WallGUID and OBJ1GUID
        // only when lastGobj is tagged Wall.
        ShareMethods.shareMethods.AddLogStrMessage("CreateBiaoChiContainsWall 11");
        if (firstGobj == null || lastGobj == null)
        {
            return;
        }
        BiaoChi jl = null;
        GameObject wallSprite = lastGobj;
        if (curBiaoChiDto != null)
        {
            jl = curBiaoChiDto;
        }
        else
        {
            jl = new BiaoChi();
            //枚举墙壁和地板
            if (lastGobj.CompareTag("Wall"))
            {
                jl.WallGUID = lastGobj.transform.parent.name;
                jl.OBJ1GUID = firstGobj.name;
                wallSprite = lastGobj;
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("CreateBiaoChiContainsWall 22");
        Vector2 firstV2 = Vector2.zero;
        Vector2 lastV2 = Vector2.zero;
        if (firstGobj.GetComponent<BoxCollider>() != null)
        {
            // Without a product collider both points stay zero and the ruler collapses to the
            // origin.
            FurnitureDistanceFloor(firstGobj, wallSprite.gameObject.transform.parent.gameObject, out firstV2, out lastV2);
        }
        // createBiaoChiObj receives the product-edge crossing, then the foot point on the wall
        // twice, the second time as the elbow.
        DrawRoomScript.drawRoomScript.createBiaoChiObj(jl, lastV2, firstV2, firstV2);
    }

    /// <summary>
    /// 创建标尺
    /// </summary>
    public void createBiaoChi(GameObject flrstGobj, GameObject lastGobj, BiaoChi curBiaoChiDto)
    {
        // Finds the closest pair of footprint corners between two products and draws a ruler
        // through an elbow point. A ruler passed in is reused; otherwise a new one stores both
        // GUIDs.
        ShareMethods.shareMethods.AddLogStrMessage("createBiaoChi 11");
        if (flrstGobj == null || lastGobj == null)
        {
            return;
        }
        BiaoChi jl = null;
        if (curBiaoChiDto != null)
        {
            jl = curBiaoChiDto;
        }
        else
        {
            jl = new BiaoChi();
            // A wall object is stored under its parent's name, which is the wall GUID.
            jl.OBJ1GUID = flrstGobj.CompareTag("Wall") ? flrstGobj.transform.parent.name : flrstGobj.name;
            jl.OBJ2GUID = lastGobj.CompareTag("Wall") ? lastGobj.transform.parent.name : lastGobj.name;
        }
        ShareMethods.shareMethods.AddLogStrMessage("createBiaoChi 22");
        List<Vector2> realSize_sMin = new List<Vector2>();
        List<Vector2> realSize_fMin = new List<Vector2>();
        if (flrstGobj != null)
        {
            if (flrstGobj.GetComponent<BoxCollider>() != null)
            {
                if (flrstGobj != null)
                {
                    // Corners are gathered only for objects with product data. Otherwise the list
                    // stays empty and no ruler is drawn.
                    RoomProductDto firstP = ShareMethods.GetProductDataByGUID(flrstGobj.name);
                    if (firstP != null)
                    {
                        int proportion_xGz = int.Parse(firstP.realSize.Split('_')[0]) / 10;
                        int proportion_yGz = int.Parse(firstP.realSize.Split('_')[1]) / 10;
                        Vector2 realSize_fMinG = flrstGobj.transform.localPosition;
                        realSize_fMin = ShareMethods.get2DGObjBoxColliderFourCorners(flrstGobj);
                    }
                }
                ShareMethods.shareMethods.AddLogStrMessage("createBiaoChi 33");
                if (lastGobj != null)
                {
                    if (lastGobj.GetComponent<BoxCollider>() != null)
                    {
                        RoomProductDto lastP = ShareMethods.GetProductDataByGUID(lastGobj.name);
                        if (lastP != null)
                        {
                            int proportion_xGz = int.Parse(lastP.realSize.Split('_')[0]) / 10;
                            int proportion_yGz = int.Parse(lastP.realSize.Split('_')[1]) / 10;
                            Vector2 realSize_fMinG = lastGobj.transform.localPosition;
                            realSize_sMin = ShareMethods.get2DGObjBoxColliderFourCorners(lastGobj);
                        }
                    }
                }

                ShareMethods.shareMethods.AddLogStrMessage("createBiaoChi 44");
                Dictionary<string, float> diaccD = new Dictionary<string, float>();
                if (realSize_sMin != null && realSize_sMin.Count > 0 && realSize_fMin != null && realSize_fMin.Count > 0)
                {
                    for (int i = 0; i < realSize_sMin.Count; i++)
                    {
                        for (int j = 0; j < realSize_fMin.Count; j++)
                        {
                            // All 16 corner pairings are scored by distance. Keys join the four
                            // coordinates with '_', so identical pairings share one entry.
                            float diaccF = Vector2.Distance(realSize_sMin[i], realSize_fMin[j]);
                            string keyDiaccF = realSize_sMin[i].x + "_" + realSize_sMin[i].y + "_" + realSize_fMin[j].x + "_" + realSize_fMin[j].y;
                            if (!diaccD.ContainsKey(keyDiaccF))
                            {
                                diaccD.Add(keyDiaccF, diaccF);
                            }
                            else
                            {
                                diaccD[keyDiaccF] = diaccF;
                            }
                        }
                    }
                }

                ShareMethods.shareMethods.AddLogStrMessage("createBiaoChi 55");
                if (diaccD.Keys.Count >= 1)
                {
                    //按照距离从大到小排序 取最后一个即最小距离
                    Dictionary<string, float> odRD = diaccD.OrderByDescending(p => p.Value).ToDictionary(p => p.Key, o => o.Value);
                    string[] finalKD = odRD.Keys.Last().Split('_');
                    // Coordinates are read back from the key text, so they keep only the precision
                    // of the float-to-string conversion.
                    float w_x = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(finalKD[0]);
                    float w_y = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(finalKD[1]);
                    Vector2 w_i = new Vector2(w_x, w_y);

                    float z_x = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(finalKD[2]);
                    float z_y = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(finalKD[3]);
                    Vector2 z_i = new Vector2(z_x, z_y);

                    Vector2 w_j = new Vector2(w_x, z_y);

                    DrawRoomScript.drawRoomScript.createBiaoChiObj(jl, w_i, w_j, z_i);
                }
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("createBiaoChi end");
    }

    /// <summary>
    /// 刷新移动的物体的标尺信息
    /// </summary>
    public void refreshMoveObjBiaoChi(GameObject moveObj)
    {
        // Redraws rulers after moveObj moves. The list is walked from the end because
        // RefeshContainsWall can remove entries from it.
        if (moveObj == null)
        {
            return;
        }
        for (int i = preceptBiaoChiDto.Count - 1; i >= 0; i--)
        {
            BiaoChi jl = preceptBiaoChiDto[i];
            if (jl == null)
            {
                continue;
            }
            // Every wall ruler is refreshed on each call, whichever object moved.
            if (jl.WallGUID != null)
            {
                RefeshContainsWall(jl);
                continue;
            }
            else if (jl.OBJ2GUID != null && jl.OBJ1GUID != null)
            {
                if (jl.OBJ1GUID == moveObj.name || jl.OBJ2GUID == moveObj.name)
                {
                    if (jl.OBJ2GUID != null)
                    {
                        GameObject go1 = ShareMethods.GetProductGObj(jl.OBJ1GUID);
                        GameObject go2 = ShareMethods.GetProductGObj(jl.OBJ2GUID);
                        if (go1 != null && go2 != null)
                        {
                            RoomProductDto tpro1 = ShareMethods.GetProductDataByGUID(go1.name);
                            RoomProductDto tpro2 = ShareMethods.GetProductDataByGUID(go2.name);
                            // Only pairs that involve moveObj are redrawn, and only when both
                            // products are found and undeleted.
                            if (tpro1.DeleteStatus == 0 && tpro2.DeleteStatus == 0)
                            {
                                createBiaoChi(go1, go2, jl);
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// 刷新标尺
    /// </summary>
    private void RefeshContainsWall(BiaoChi jointLine)
    {
        if (jointLine == null)
        {
            return;
        }
        // The wall is found under GlobalObject.lines by WallGUID, and its Sprite_B child is the
        // object measured against.
        GameObject go1 = ShareMethods.GetProductGObj(jointLine.OBJ1GUID);
        GameObject go2 = ShareMethods.GetSubGameObjectBySubName(GlobalObject.lines, jointLine.WallGUID);
        if (go2 != null)
        {
            go2 = go2.transform.Find("Sprite_B").gameObject;
        }
        FurnitureInfo3D fi = null;
        if (go1 != null)
        {
            fi = go1.GetComponent<FurnitureInfo3D>();
        }
        if (fi != null)
        {
            RoomProductDto curRoomProductDto = ShareMethods.GetProductDataByGUID(fi.myProGUID);
            HouseGroupProduct hgTopP = null;
            HouseGroupProduct level1hg = null;
            if (curRoomProductDto != null)
            {
                ShareMethods.shareMethods.GetProductInGroupAndLevel1Group(curRoomProductDto.gUID, out hgTopP, out level1hg);
            }
            if (level1hg != null)//家具成组 则将之前的标识删掉
            {
                // For a grouped product, the last ruler in the list whose WallGUID equals this
                // wall's parent name is removed, and its BiaoChiGUID1 display object is destroyed
                // at once.
                BiaoChi tbiaoChi = null;
                foreach (BiaoChi modeI in preceptBiaoChiDto)
                {
                    if (!string.IsNullOrEmpty(modeI.WallGUID) && modeI.WallGUID.Equals(go2.transform.parent.name))
                    {
                        tbiaoChi = modeI;
                    }
                }
                if (tbiaoChi != null)
                {
                    GameObject deleteO = ShareMethods.GetSubGameObjectBySubName(DrawRoomScript.drawRoomScript.biaoChi, tbiaoChi.BiaoChiGUID1);
                    DestroyImmediate(deleteO);
                    preceptBiaoChiDto.Remove(tbiaoChi);
                }
                return;
            }

        }
        // Otherwise the ruler is rebuilt through CreateBiaoChiContainsWall, reusing jointLine.
        CreateBiaoChiContainsWall(go1, go2, jointLine);
    }

    public void openCeJuRefresh()
    {
        Debug.Log("OpenCeJu");
        // Redraws every known ruler: wall rulers through RefeshContainsWall, product pairs through
        // createBiaoChi when both products are found and undeleted. It walks backwards for the
        // same removal reason as refreshMoveObjBiaoChi.
        for (int i = preceptBiaoChiDto.Count - 1; i >= 0; i--)
        {
            BiaoChi jl = preceptBiaoChiDto[i];
            if (!string.IsNullOrEmpty(jl.WallGUID))
            {//包含墙的先删后建
                RefeshContainsWall(jl);
                continue;
            }
            else if (jl.OBJ2GUID != null && jl.OBJ1GUID != null)//家具和家具做标尺的
            {
                GameObject go1 = ShareMethods.GetProductGObj(jl.OBJ1GUID);
                GameObject go2 = ShareMethods.GetProductGObj(jl.OBJ2GUID);
                if (go1 != null && go2 != null)
                {
                    RoomProductDto tpro1 = ShareMethods.GetProductDataByGUID(go1.name);
                    RoomProductDto tpro2 = ShareMethods.GetProductDataByGUID(go2.name);
                    if (tpro1.DeleteStatus == 0 && tpro2.DeleteStatus == 0)
                    {
                        createBiaoChi(go1, go2, jl);
                    }
                }
            }
        }
    }

    /// <summary>
    /// 删除标尺或物体或墙体的 标尺
    /// </summary>
    public void deleteBiaoChi(GameObject moveObj)
    {
        // Removes every product-pair ruler touching moveObj and destroys both display objects,
        // named by BiaoChiGUID1 and BiaoChiGUID2.
        if (DrawRoomScript.drawRoomScript.biaoChi == null || moveObj == null || preceptBiaoChiDto == null)
        {
            return;
        }
        for (int i = preceptBiaoChiDto.Count - 1; i >= 0; i--)
        {
            BiaoChi jl = preceptBiaoChiDto[i];
            if (jl == null)
            {
                continue;
            }

            // Rulers without OBJ1GUID or OBJ2GUID are skipped, including the wall rulers
            // CreateBiaoChiContainsWall creates, which set only OBJ1GUID and WallGUID.
            if (string.IsNullOrEmpty(jl.OBJ1GUID) || string.IsNullOrEmpty(jl.OBJ2GUID))
                continue;

            if (jl.OBJ1GUID == moveObj.name || jl.OBJ2GUID == moveObj.name)
            {
                GameObject deleteO = ShareMethods.GetSubGameObjectBySubName(DrawRoomScript.drawRoomScript.biaoChi, jl.BiaoChiGUID1);
                if (deleteO != null)
                {
                    Destroy(deleteO);
                }
                deleteO = ShareMethods.GetSubGameObjectBySubName(DrawRoomScript.drawRoomScript.biaoChi, jl.BiaoChiGUID2);
                if (deleteO != null)
                {
                    Destroy(deleteO);
                }
                preceptBiaoChiDto.Remove(jl);
            }
        }
    }

    /// <summary>
    /// 根据距离摆放物体
    /// </summary>
    /// <param name="jsonValue"></param>
    public void SetProductMeasureMent(string jsonValue)
    {
        // Reads DistanceLineData from JSON: the selected product GUID, a direction, a distance and
        // LineData entries for the two products.
        DistanceLineData dld = null;
        if (!string.IsNullOrEmpty(jsonValue)) { dld = LitJson.JsonMapper.ToObject<DistanceLineData>(jsonValue); }
        int direction = dld.Direction;
        //2D的世界坐标是实际距离10倍大小
        Double distance = dld.Distance / ShareMethods.furnitureScale;
        // The sign check is on the raw input and runs after the scaled value has been computed.
        if (dld.Distance < 0)
        {
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("输入的间距距离不合法", 0);
            return;
        }
        GameObject movingObj = ShareMethods.GetProductGObj(dld.SelectGUID);
        // Single requires exactly one LineData entry with a different GUID; none or several throw.
        string otherGUID = dld.LineData.Single(t => !t.GUID.Equals(dld.SelectGUID)).GUID;
        GameObject otherObj = null;
        if (otherObj == null)
        {
            otherObj = ShareMethods.GetProductGObj(otherGUID);
        }
        RoomProductDto movingPro = ShareMethods.GetProductDataByGUID(movingObj.name);
        RoomProductDto otherPro = ShareMethods.GetProductDataByGUID(otherObj.name);
        float otherSizeX = 0;
        float otherSizeY = 0;
        // Each object's footprint size along x and y gives the half-widths that set the gap
        // between the two centres.
        ZFTools.ReCaculateFurnitureSize(otherObj, out otherSizeX, out otherSizeY);
        float movingSizeX = 0;
        float movingSizeY = 0;
        ZFTools.ReCaculateFurnitureSize(movingObj, out movingSizeX, out movingSizeY);
        float movingPosition_x = 0;
        float movingPosition_y = 0;
        float movingLocal_x = movingObj.transform.localPosition.x;
        float otherLocal_x = otherObj.transform.localPosition.x;
        float movingLocal_y = movingObj.transform.localPosition.y;
        float otherLocal_y = otherObj.transform.localPosition.y;
        // Direction 2 moves along x and anything else along y, keeping the moving product on the
        // side of the other product where it started. Other at x 100, sizeX 40, moving sizeX 20,
        // distance 10: centre gap 20+10+10 = 40, so a product on the right goes to x 140 and one
        // on the left to x 60.
        if (direction == 2)//x轴计算出center
        {
            movingPosition_y = movingObj.transform.localPosition.y;
            float centreDistance = (float)(otherSizeX / 2 + distance + movingSizeX / 2);
            if (movingLocal_x > otherLocal_x)
            {
                movingPosition_x = otherObj.transform.localPosition.x + centreDistance;
            }
            else
            {
                movingPosition_x = otherObj.transform.localPosition.x - centreDistance;
            }
        }
        else
        {
            movingPosition_x = movingObj.transform.localPosition.x;
            float centreDistance = (float)(otherSizeY / 2 + distance + movingSizeY / 2);
            if (movingLocal_y > otherLocal_y)
            {
                movingPosition_y = otherObj.transform.localPosition.y + centreDistance;
            }
            else
            {
                movingPosition_y = otherObj.transform.localPosition.y - centreDistance;
            }
        }
        RoomDto roomDtoThrough = ShareMethods.GetRoomDtoDataByGUID(movingPro.RoomDtoGuid);
        // A new centre outside the room's wall polygon rejects the move, shows a toast and sends
        // the JSON back unchanged.
        bool isOutside = ShareMethods.TriangleInPolygonOuter(roomDtoThrough.WallGUIDList, new Vector2(movingPosition_x, movingPosition_y));
        if (isOutside)
        {
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("输入距离过大，导致产品在房间外，请重新输入", 0);
            CSencesController.Instance.fnSendMeasureMentData(jsonValue);
            return;
        }
        // The move keeps z. Rulers touching the product are then redrawn, fnTwoClickCloseIOSUI is
        // called with "2", and the selection is dropped.
        movingObj.transform.localPosition = new Vector3(movingPosition_x, movingPosition_y, movingObj.transform.localPosition.z);
        refreshMoveObjBiaoChi(movingObj);
        CSencesController.Instance.fnTwoClickCloseIOSUI("2");
        current.currentDrawLine2DProductObj = null;
    }

    /// <summary>
    /// 设置家具和家具的距离
    /// </summary>
    /// <param name="jsonValue"></param>
    public void fnSetMargineLineDistance(string jsonValue)
    {
        // Delegates to FurnitureMarginLine.SetFurnitureDistance with the raw JSON.
        FurnitureMarginLine.Instance.SetFurnitureDistance(jsonValue);
    }

    /// <summary>
    /// 设置家具和墙的距离
    /// </summary>
    /// <param name="jsonValue"></param>
    public void fnSetFurniturAndWallDistance(string jsonValue)
    {
        // Delegates to FurnitureMarginLine.SureRaingingValue with the raw JSON.
        FurnitureMarginLine.Instance.SureRaingingValue(jsonValue);
    }
}
