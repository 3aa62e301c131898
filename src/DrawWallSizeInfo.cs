/*
 * Shows size feedback for the object picked in the 3D room view: a thick box outline around it,
 * its length, width and height as millimetre labels, and red distance bands with labels from its
 * sides to the surrounding walls. The tap handlers (weldeFenChooseBegin, WeldeFenChooseBoDaXian,
 * WeldeFenChooseCeilingPartition) fill currentObj, currentXNT and parentWall, and
 * WeldeFenChooseEnd clears them. The drag handlers switch on showObjectBounds and showWallSize
 * when a drag starts on the selected object, then rebuild the distance segments on each update.
 * OnPostRender draws with GL after the camera renders and refreshes the label anchors through
 * setPro3DSizePoint, and OnGUI projects those anchors to the screen. The static flags,
 * wallSizeLines and wallLineJoint are the state these steps share, so the distance bands come from
 * a drag that starts on the current selection.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// OnPostRender only runs when this component sits on a camera object, while OnGUI runs on any
/// active one; Awake registers the instance in current.
/// </summary>
public class DrawWallSizeInfo : MonoBehaviour {
    /// <summary>
    /// Set in Awake, so an instance that wakes later replaces an earlier one. WeldeFenChooseEnd
    /// clears currentObj through this reference when nothing is being measured.
    /// </summary>
    public static DrawWallSizeInfo current = null;

    /// <summary>
    /// Gates the length, width and height labels in showFurSize. The PinHua, non-PinHua,
    /// CustomImage and boDaXianFenQu selection paths set it, a drag start on the selection sets it,
    /// and WeldeFenChooseEnd clears it.
    /// </summary>
    public static bool showWallSize = false;

    /// <summary>
    /// True while a drag on the selected object is in progress: OnDragMoveBegin sets it, and
    /// OnDragMoveEnd and WeldeFenChooseEnd clear it. It gates the distance bands in OnPostRender
    /// and the distance labels in OnGUI, and together with showWallSize it lets OnDragMoveUpDate
    /// rebuild the segments.
    /// </summary>
    public static bool showObjectBounds = false;

    /// <summary>
    /// A second switch for the distance labels in OnGUI only; the GL bands in OnPostRender check
    /// showObjectBounds alone.
    /// </summary>
    public static bool accurateShowObjectBounds = false;

    /// <summary>
    /// Distance segments labelled in OnGUI. Both refresh methods clear it and add the four
    /// LineJoint objects owned by wallLineJoint in up, down, left, right order, so the list holds
    /// references to those shared objects, not separate copies.
    /// </summary>
    public static List<LineJoint> wallSizeLines = new List<LineJoint>();

    /// <summary>
    /// Single holder of the four current distance segments. Each refresh overwrites its up, down,
    /// left and right members through setValue, and drawWallSize reads them directly.
    /// </summary>
    public static OnWallLineJoint wallLineJoint = new OnWallLineJoint();

    /// <summary>
    /// Holds one box that spans the selected item's renderer bounds or the boDaXianFenQu rectangle.
    /// Each selection path clears it before adding, and WeldeFenChooseEnd empties it.
    /// </summary>
    public static List<LineJoint> furnitureBounds = new List<LineJoint>();

    /// <summary>
    /// OnGUI and showFurSize recolour this skin's label style between draws to paint outlined text.
    /// </summary>
    public GUISkin skin;

    /// <summary>
    /// matGL draws the red distance bands in drawWallSize; matGreen draws the selection box in
    /// drawLine.
    /// </summary>
    public Material matGL, matGreen;

    /// <summary>
    /// Root of the current selection, used for toggling and drag matching by name. Depending on the
    /// selection path it is a group node, the item itself or the item's grandparent.
    /// </summary>
    public GameObject currentObj = null;

    /// <summary>
    /// When set, OnPostRender outlines its BoxCollider bounds the way it outlines a selection.
    /// </summary>
    public GameObject LoadingBOX = null;

    /// <summary>
    /// The object that was hit and is being measured. Its FurnitureInfo3D supplies realSize for the
    /// labels, and its bounds feed the outline and the distance segments.
    /// </summary>
    public GameObject currentXNT = null;

    private Vector3 wallPoint = Vector3.zero;

    /// <summary>
    /// Pixel size of every label rectangle; each label is centred on its anchor by subtracting half
    /// of each value.
    /// </summary>
    private float labelWidth = 320, labelHeight = 60;

    /// <summary>
    /// Whether the last raycast in each direction found a wall; drawWallSize skips a side whose
    /// flag is false. They start true and only the floor-style and boDaXian refreshes rewrite them,
    /// so the wall and column branches of refreshWallSize keep whatever values came before.
    /// </summary>
    private bool IsUp = true;
    private bool IsDown = true;
    private bool IsRight = true;
    private bool IsLeft = true;

    /// <summary>
    /// Remembers the object highlighted last, so the next OnPostRender can reset its colour to
    /// white before highlighting again.
    /// </summary>
    public GameObject lastDrawLine2DProductObj = null;

    /// <summary>
    /// Surface the selection is measured against: a wall mesh, a ceiling, the boDaXian parent, or
    /// the item itself for group picks. refreshWallSize returns early when it is null and branches
    /// on its Wall and Celling tags.
    /// </summary>
    public GameObject parentWall = null;

    /// <summary>
    /// Group and level-1 group of the product under the finger, filled at drag start by
    /// GetProductInGroupAndLevel1Group. A non-null level-1 group sends OnDragMoveUpDate to
    /// refreshWallSize and makes refreshWallSize size the item from the group's realSize.
    /// </summary>
    private HouseGroupProduct cDragObjHouseGroup = null;

    private HouseGroupProduct cDragObjHouseGroupLeve1 = null;

    /// <summary>
    /// Anchor point and value for the red label that OnGUI shows while GlobalObject.weiTiao3DLine
    /// is active; setWeiTiaoNumAndPoint sets both together.
    /// </summary>
    private Vector3 weiTiaoPoint = Vector3.zero;

    /// <summary>
    /// World-space anchors for the length, width and height labels. setPro3DSizePoint recomputes
    /// them during OnPostRender, and showFurSize projects them.
    /// </summary>
    private Vector3 proLengthCenter = Vector3.zero;

    private Vector3 proWidthCenter = Vector3.zero;

    private Vector3 proHeightCenter = Vector3.zero;

    /// <summary>
    /// World-space corners of the selected item's size box. Corners 1 to 4 form the base rectangle,
    /// and 5 to 8 are the same corners raised by the height, in matching order.
    /// </summary>
    private Vector3 proP1Position = Vector3.zero;
    private Vector3 proP2Position = Vector3.zero;
    private Vector3 proP3Position = Vector3.zero;
    private Vector3 proP4Position = Vector3.zero;
    private Vector3 proP5Position = Vector3.zero;
    private Vector3 proP6Position = Vector3.zero;
    private Vector3 proP7Position = Vector3.zero;
    private Vector3 proP8Position = Vector3.zero;


    private int weiTiaoNum = 0;

    /// <summary>
    /// Scaled against the screen width to give the half-thickness of the GL bands; see drawLine for
    /// a worked value.
    /// </summary>
    private int lineWidth = 90;

    /// <summary>
    /// Set by WeldeFenChooseLight and cleared by WeldeFenChooseLightEnd; while it is true,
    /// OnPostRender outlines the selected light.
    /// </summary>
    private bool isLightDrawLine = false;

    /// <summary>
    /// Turns on the flat rectangle outline from boDaXianLeftDown to boDaXianRightUp.
    /// WeldeFenChooseBoDaXian sets it for boDaXianFenQu objects; other selections and
    /// WeldeFenChooseEnd clear it.
    /// </summary>
    public bool isBoDaXianDrawLine = false;
    public Vector3 boDaXianLeftDown;
    public Vector3 boDaXianRightUp;

    void Awake() {
        current = this;
    }

    void Start() {
        
    }

    /// <summary>
    /// Unity can call OnGUI several times per frame. Each call projects anchors prepared elsewhere
    /// and parses the size text; it builds no geometry.
    /// </summary>
    void OnGUI() {
        if (showObjectBounds || accurateShowObjectBounds) {//用于显示选中元素时宽度
            GUI.skin = skin;
            // Only segments flagged both isShow and showLabel get text.
            for (int i = 0; i < wallSizeLines.Count; i++) {
                if (wallSizeLines[i].isShow && wallSizeLines[i].showLabel) {
                    // WorldToScreenPoint puts its origin at the bottom left, while GUI rectangles
                    // start at the top left, which is why the rectangles below use Screen.height
                    // minus the projected y.
                    Vector3 labelPoint = GlobalObject.camera3D.WorldToScreenPoint(wallSizeLines[i].center);
                    skin.label.normal.textColor = Color.white;
                    // Lengths are in world units. Multiplying by 100, truncating to int and then
                    // multiplying by 10 gives millimetres cut to a multiple of ten; for example
                    // 1.2345 becomes 123 and then 1230 mm.
                    int value = (int)(wallSizeLines[i].length * 100);
                    value *= 10;
                    // Four white copies offset by one pixel in each diagonal direction are drawn
                    // first, then the black text on top, which gives the label a white outline on
                    // any background.
                    GUI.Label(new Rect(labelPoint.x - labelWidth / 2 - 1, Screen.height - labelPoint.y - labelHeight / 2 - 1, labelWidth, labelHeight), string.Format("{0:0} mm", value));
                    GUI.Label(new Rect(labelPoint.x - labelWidth / 2 + 1, Screen.height - labelPoint.y - labelHeight / 2 + 1, labelWidth, labelHeight), string.Format("{0:0} mm", value));
                    GUI.Label(new Rect(labelPoint.x - labelWidth / 2 + 1, Screen.height - labelPoint.y - labelHeight / 2 - 1, labelWidth, labelHeight), string.Format("{0:0} mm", value));
                    GUI.Label(new Rect(labelPoint.x - labelWidth / 2 - 1, Screen.height - labelPoint.y - labelHeight / 2 + 1, labelWidth, labelHeight), string.Format("{0:0} mm", value));
                    skin.label.normal.textColor = Color.black;
                    GUI.Label(new Rect(labelPoint.x - labelWidth / 2, Screen.height - labelPoint.y - labelHeight / 2, labelWidth, labelHeight), string.Format("{0:0} mm", value));
                }
            }
        }

        // The dimension labels need a FurnitureInfo3D with a product GUID. The first non-null DTO
        // among product, window, door and hole supplies realSize, and when none exists the sizes
        // stay 0.
        if (currentXNT != null && currentXNT.GetComponent<FurnitureInfo3D>() != null && currentXNT.GetComponent<FurnitureInfo3D>().myProGUID != null) {
            int length = 0;
            int width = 0;
            int height = 0;
            if (currentXNT.GetComponent<FurnitureInfo3D>().GetMyProductDto() != null) {
                RoomProductDto myProDto = currentXNT.GetComponent<FurnitureInfo3D>().GetMyProductDto();
                // realSize is read as length_width_height, and only the part before any '.' is
                // parsed, so "1200.5_600_750" gives 1200, 600 and 750. A part that is not an
                // integer gives 0, but the string must have at least three '_' parts or the
                // indexing throws.
                string[] sizeArr = myProDto.realSize.Split('_');
                if (int.TryParse(sizeArr[0].Split('.')[0], out length)) {

                } else {
                    length = 0;
                }
                if (int.TryParse(sizeArr[1].Split('.')[0], out width)) {

                } else {
                    width = 0;
                }
                if (int.TryParse(sizeArr[2].Split('.')[0], out height)) {

                } else {
                    height = 0;
                }
            } else if (currentXNT.GetComponent<FurnitureInfo3D>() != null && currentXNT.GetComponent<FurnitureInfo3D>().GetMyWinDto() != null) {
                string[] sizeArr = currentXNT.GetComponent<FurnitureInfo3D>().GetMyWinDto().realSize.Split('_');
                if (int.TryParse(sizeArr[0].Split('.')[0], out length)) {

                } else {
                    length = 0;
                }
                if (int.TryParse(sizeArr[1].Split('.')[0], out width)) {

                } else {
                    width = 0;
                }
                if (int.TryParse(sizeArr[2].Split('.')[0], out height)) {

                } else {
                    height = 0;
                }
            } else if (currentXNT.GetComponent<FurnitureInfo3D>() != null && currentXNT.GetComponent<FurnitureInfo3D>().GetMyDoorDto() != null) {
                string[] sizeArr = currentXNT.GetComponent<FurnitureInfo3D>().GetMyDoorDto().realSize.Split('_');
                if (int.TryParse(sizeArr[0].Split('.')[0], out length)) {

                } else {
                    length = 0;
                }
                if (int.TryParse(sizeArr[1].Split('.')[0], out width)) {

                } else {
                    width = 0;
                }
                if (int.TryParse(sizeArr[2].Split('.')[0], out height)) {

                } else {
                    height = 0;
                }
            } else if (currentXNT.GetComponent<FurnitureInfo3D>() != null && currentXNT.GetComponent<FurnitureInfo3D>().GetMyHoleDto() != null) {
                string[] sizeArr = currentXNT.GetComponent<FurnitureInfo3D>().GetMyHoleDto().realSize.Split('_');
                if (int.TryParse(sizeArr[0].Split('.')[0], out length)) {

                } else {
                    length = 0;
                }
                if (int.TryParse(sizeArr[1].Split('.')[0], out width)) {

                } else {
                    width = 0;
                }
                if (int.TryParse(sizeArr[2].Split('.')[0], out height)) {

                } else {
                    height = 0;
                }
            }

            // showFurSize returns at once unless showWallSize is set. The parsing above therefore
            // runs on every GUI call, but the labels appear only after a path has turned that flag
            // on.
            showFurSize(length, width, height);
        }

        // The weiTiao label depends only on that line object being active, not on the selection.
        // It uses the same white outline with red text.
        if (GlobalObject.weiTiao3DLine.activeSelf) {
            GUI.skin = skin;
            Vector3 weitiaoLabelPoint = GlobalObject.camera3D.WorldToScreenPoint(weiTiaoPoint);
            skin.label.normal.textColor = Color.white;
            GUI.Label(new Rect(weitiaoLabelPoint.x - labelWidth / 2 - 1, Screen.height - weitiaoLabelPoint.y - labelHeight / 2 - 1, labelWidth, labelHeight), string.Format("{0:0} mm", weiTiaoNum));
            GUI.Label(new Rect(weitiaoLabelPoint.x - labelWidth / 2 + 1, Screen.height - weitiaoLabelPoint.y - labelHeight / 2 + 1, labelWidth, labelHeight), string.Format("{0:0} mm", weiTiaoNum));
            GUI.Label(new Rect(weitiaoLabelPoint.x - labelWidth / 2 + 1, Screen.height - weitiaoLabelPoint.y - labelHeight / 2 - 1, labelWidth, labelHeight), string.Format("{0:0} mm", weiTiaoNum));
            GUI.Label(new Rect(weitiaoLabelPoint.x - labelWidth / 2 - 1, Screen.height - weitiaoLabelPoint.y - labelHeight / 2 + 1, labelWidth, labelHeight), string.Format("{0:0} mm", weiTiaoNum));
            skin.label.normal.textColor = Color.red;
            GUI.Label(new Rect(weitiaoLabelPoint.x - labelWidth / 2, Screen.height - weitiaoLabelPoint.y - labelHeight / 2, labelWidth, labelHeight), string.Format("{0:0} mm", weiTiaoNum));
        }

    }

    /// <summary>
    /// Stores the value and the world point for the red label; OnGUI reads both on its next call.
    /// </summary>
    public void setWeiTiaoNumAndPoint(int num, Vector3 pointV3) {
        weiTiaoNum = num;
        weiTiaoPoint = pointV3;
    }

    /// <summary>
    /// Draws three outlined labels at the anchors that setPro3DSizePoint computed. The values
    /// arrive already in millimetres and are printed as given.
    /// </summary>
    void showFurSize(int length, int width, int height) {
        if (!showWallSize) {
            return;
        }

        GUI.skin = skin;
        Vector3 proLengthLabelPoint = GlobalObject.camera3D.WorldToScreenPoint(proLengthCenter);
        skin.label.normal.textColor = Color.white;
        GUI.Label(new Rect(proLengthLabelPoint.x - labelWidth / 2 - 1, Screen.height - proLengthLabelPoint.y - labelHeight / 2 - 1, labelWidth, labelHeight), string.Format("{0:0} mm", length));
        GUI.Label(new Rect(proLengthLabelPoint.x - labelWidth / 2 + 1, Screen.height - proLengthLabelPoint.y - labelHeight / 2 + 1, labelWidth, labelHeight), string.Format("{0:0} mm", length));
        GUI.Label(new Rect(proLengthLabelPoint.x - labelWidth / 2 + 1, Screen.height - proLengthLabelPoint.y - labelHeight / 2 - 1, labelWidth, labelHeight), string.Format("{0:0} mm", length));
        GUI.Label(new Rect(proLengthLabelPoint.x - labelWidth / 2 - 1, Screen.height - proLengthLabelPoint.y - labelHeight / 2 + 1, labelWidth, labelHeight), string.Format("{0:0} mm", length));
        skin.label.normal.textColor = Color.black;
        GUI.Label(new Rect(proLengthLabelPoint.x - labelWidth / 2, Screen.height - proLengthLabelPoint.y - labelHeight / 2, labelWidth, labelHeight), string.Format("{0:0} mm", length));

        Vector3 proWidthLabelPoint = GlobalObject.camera3D.WorldToScreenPoint(proWidthCenter);
        skin.label.normal.textColor = Color.white;
        GUI.Label(new Rect(proWidthLabelPoint.x - labelWidth / 2 - 1, Screen.height - proWidthLabelPoint.y - labelHeight / 2 - 1, labelWidth, labelHeight), string.Format("{0:0} mm", width));
        GUI.Label(new Rect(proWidthLabelPoint.x - labelWidth / 2 + 1, Screen.height - proWidthLabelPoint.y - labelHeight / 2 + 1, labelWidth, labelHeight), string.Format("{0:0} mm", width));
        GUI.Label(new Rect(proWidthLabelPoint.x - labelWidth / 2 + 1, Screen.height - proWidthLabelPoint.y - labelHeight / 2 - 1, labelWidth, labelHeight), string.Format("{0:0} mm", width));
        GUI.Label(new Rect(proWidthLabelPoint.x - labelWidth / 2 - 1, Screen.height - proWidthLabelPoint.y - labelHeight / 2 + 1, labelWidth, labelHeight), string.Format("{0:0} mm", width));
        skin.label.normal.textColor = Color.black;
        GUI.Label(new Rect(proWidthLabelPoint.x - labelWidth / 2, Screen.height - proWidthLabelPoint.y - labelHeight / 2, labelWidth, labelHeight), string.Format("{0:0} mm", width));

        Vector3 proHeightLabelPoint = GlobalObject.camera3D.WorldToScreenPoint(proHeightCenter);
        skin.label.normal.textColor = Color.white;
        GUI.Label(new Rect(proHeightLabelPoint.x - labelWidth / 2 - 1, Screen.height - proHeightLabelPoint.y - labelHeight / 2 - 1, labelWidth, labelHeight), string.Format("{0:0} mm", height));
        GUI.Label(new Rect(proHeightLabelPoint.x - labelWidth / 2 + 1, Screen.height - proHeightLabelPoint.y - labelHeight / 2 + 1, labelWidth, labelHeight), string.Format("{0:0} mm", height));
        GUI.Label(new Rect(proHeightLabelPoint.x - labelWidth / 2 + 1, Screen.height - proHeightLabelPoint.y - labelHeight / 2 - 1, labelWidth, labelHeight), string.Format("{0:0} mm", height));
        GUI.Label(new Rect(proHeightLabelPoint.x - labelWidth / 2 - 1, Screen.height - proHeightLabelPoint.y - labelHeight / 2 + 1, labelWidth, labelHeight), string.Format("{0:0} mm", height));
        skin.label.normal.textColor = Color.black;
        GUI.Label(new Rect(proHeightLabelPoint.x - labelWidth / 2, Screen.height - proHeightLabelPoint.y - labelHeight / 2, labelWidth, labelHeight), string.Format("{0:0} mm", height));

        
    }

    /// <summary>
    /// Computes world positions for the selected item's size box and label anchors. realSize is
    /// divided by 1000, so 1200_600_750 becomes 1.2, 0.6 and 0.75 along the item's local x, y and
    /// z. A temporary child of currentXNT converts these local points to world space.
    /// </summary>
    public void setPro3DSizePoint() {
        if (currentXNT != null && currentXNT.GetComponent<FurnitureInfo3D>() != null && currentXNT.GetComponent<FurnitureInfo3D>().myProGUID != null) {
            float length = 0;
            float width = 0;
            float height = 0;

            bool isDiaoDing = false;
            if (currentXNT.GetComponent<FurnitureInfo3D>().GetMyProductDto() != null) {
                RoomProductDto myProDto = currentXNT.GetComponent<FurnitureInfo3D>().GetMyProductDto();
                string[] sizeArr = myProDto.realSize.Split('_');
                // float.Parse has no fallback and uses the current culture: a non-numeric part or
                // a realSize with fewer than three parts throws here, unlike the TryParse path in
                // OnGUI.
                length = float.Parse(sizeArr[0]) / 1000;
                width = float.Parse(sizeArr[1]) / 1000;
                height = float.Parse(sizeArr[2]) / 1000;
                // For these product sorts the box hangs below the pivot. The base rectangle sits
                // one height lower in local z, so the raised corners end at the pivot level.
                if (currentXNT.GetComponent<FurnitureInfo3D>().myProSort == ProduceSortList.defaultDiaoDing || currentXNT.GetComponent<FurnitureInfo3D>().myProSort == ProduceSortList.defaultDiaoDengID || currentXNT.GetComponent<FurnitureInfo3D>().myProSort == ProduceSortList.defaultXiDingDengID || currentXNT.GetComponent<FurnitureInfo3D>().myProSort == ProduceSortList.defaultLiang) {
                    isDiaoDing = true;
                }
            } else if (currentXNT.GetComponent<FurnitureInfo3D>() != null && currentXNT.GetComponent<FurnitureInfo3D>().GetMyWinDto() != null) {
                string[] sizeArr = currentXNT.GetComponent<FurnitureInfo3D>().GetMyWinDto().realSize.Split('_');
                length = float.Parse(sizeArr[0]) / 1000;
                width = float.Parse(sizeArr[1]) / 1000;
                height = float.Parse(sizeArr[2]) / 1000;
            } else if (currentXNT.GetComponent<FurnitureInfo3D>() != null && currentXNT.GetComponent<FurnitureInfo3D>().GetMyDoorDto() != null) {
                string[] sizeArr = currentXNT.GetComponent<FurnitureInfo3D>().GetMyDoorDto().realSize.Split('_');
                length = float.Parse(sizeArr[0]) / 1000;
                width = float.Parse(sizeArr[1]) / 1000;
                height = float.Parse(sizeArr[2]) / 1000;
            } else if (currentXNT.GetComponent<FurnitureInfo3D>() != null && currentXNT.GetComponent<FurnitureInfo3D>().GetMyHoleDto() != null) {
                string[] sizeArr = currentXNT.GetComponent<FurnitureInfo3D>().GetMyHoleDto().realSize.Split('_');
                length = float.Parse(sizeArr[0]) / 1000;
                width = float.Parse(sizeArr[1]) / 1000;
                height = float.Parse(sizeArr[2]) / 1000;
            }

            // Helper placed at the item's position and parented to it with zero local rotation,
            // which puts it at the item's local origin. Setting its localPosition and reading its
            // position converts an item-local point to world space, including the item's rotation
            // and scale.
            GameObject pivotChild = new GameObject();
            pivotChild.transform.position = currentXNT.transform.position;
            pivotChild.transform.parent = currentXNT.transform;
            pivotChild.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
            Vector3 P1Position = Vector3.zero;
            Vector3 P2Position = Vector3.zero;
            Vector3 P3Position = Vector3.zero;
            Vector3 P4Position = Vector3.zero;
            Vector3 P5Position = Vector3.zero;
            Vector3 P6Position = Vector3.zero;
            // Corners are built around the helper's localPosition. Local x carries the length,
            // local y the width and local z the height.
            if (isDiaoDing) {
                P1Position = new Vector3(pivotChild.transform.localPosition.x - length / 2,
                   pivotChild.transform.localPosition.y - width / 2,
                   pivotChild.transform.localPosition.z - height);
                P2Position = new Vector3(pivotChild.transform.localPosition.x + length / 2,
                   pivotChild.transform.localPosition.y - width / 2,
                   pivotChild.transform.localPosition.z - height);
                P3Position = new Vector3(pivotChild.transform.localPosition.x + length / 2,
                   pivotChild.transform.localPosition.y + width / 2,
                   pivotChild.transform.localPosition.z - height);
                P4Position = new Vector3(pivotChild.transform.localPosition.x - length / 2,
                   pivotChild.transform.localPosition.y + width / 2,
                   pivotChild.transform.localPosition.z - height);
                P5Position = new Vector3(pivotChild.transform.localPosition.x + length / 2,
                   pivotChild.transform.localPosition.y - width / 2,
                   pivotChild.transform.localPosition.z - height);
                P6Position = new Vector3(pivotChild.transform.localPosition.x + length / 2,
                   pivotChild.transform.localPosition.y - width / 2,
                   pivotChild.transform.localPosition.z);
                
            } else {
                // In the default case the base rectangle sits at the pivot and the box rises along
                // local z. With length 1.2 and width 0.6, P1 is (-0.6, -0.3, 0) and P3 is (0.6,
                // 0.3, 0).
                P1Position = new Vector3(pivotChild.transform.localPosition.x - length / 2,
                   pivotChild.transform.localPosition.y - width / 2,
                   pivotChild.transform.localPosition.z);
                P2Position = new Vector3(pivotChild.transform.localPosition.x + length / 2,
                   pivotChild.transform.localPosition.y - width / 2,
                   pivotChild.transform.localPosition.z);
                P3Position = new Vector3(pivotChild.transform.localPosition.x + length / 2,
                   pivotChild.transform.localPosition.y + width / 2,
                   pivotChild.transform.localPosition.z);
                P4Position = new Vector3(pivotChild.transform.localPosition.x - length / 2,
                   pivotChild.transform.localPosition.y + width / 2,
                   pivotChild.transform.localPosition.z);
                P5Position = new Vector3(pivotChild.transform.localPosition.x + length / 2,
                   pivotChild.transform.localPosition.y - width / 2,
                   pivotChild.transform.localPosition.z);
                P6Position = new Vector3(pivotChild.transform.localPosition.x + length / 2,
                   pivotChild.transform.localPosition.y - width / 2,
                   pivotChild.transform.localPosition.z + height);
            }


            // Each assignment moves the helper to a local corner and reads back its world
            // position. proP5 to proP8 are P1 to P4 raised by the height in local z.
            pivotChild.transform.localPosition = P1Position;
            proP1Position = pivotChild.transform.position;

            pivotChild.transform.localPosition = P2Position;
            proP2Position = pivotChild.transform.position;

            pivotChild.transform.localPosition = P3Position;
            proP3Position = pivotChild.transform.position;

            pivotChild.transform.localPosition = P4Position;
            proP4Position = pivotChild.transform.position;

            pivotChild.transform.localPosition = new Vector3(P1Position.x, P1Position.y, P1Position.z + height);
            proP5Position = pivotChild.transform.position;

            pivotChild.transform.localPosition = new Vector3(P2Position.x, P2Position.y, P2Position.z + height);
            proP6Position = pivotChild.transform.position;

            pivotChild.transform.localPosition = new Vector3(P3Position.x, P3Position.y, P3Position.z + height);
            proP7Position = pivotChild.transform.position;

            pivotChild.transform.localPosition = new Vector3(P4Position.x, P4Position.y, P4Position.z + height);
            proP8Position = pivotChild.transform.position;

            // GetCenterPoint returns a Vector2. Assigning it to localPosition widens it to a
            // Vector3 with z = 0, so the length and width anchors lie on the item's local z = 0
            // plane.
            Vector2 centerPoint = DrawRoomScript.drawRoomScript.shareMathD.GetCenterPoint(P1Position, P2Position);
            pivotChild.transform.localPosition = centerPoint;
            proLengthCenter = pivotChild.transform.position;

            centerPoint = DrawRoomScript.drawRoomScript.shareMathD.GetCenterPoint(P2Position, P3Position);
            pivotChild.transform.localPosition = centerPoint;
            proWidthCenter = pivotChild.transform.position;

            // Moving from proP2 towards proP6 by half their distance gives the midpoint of that
            // vertical edge, which becomes the anchor for the height label.
            proHeightCenter = Vector3.MoveTowards(proP2Position, proP6Position, Vector3.Distance(proP2Position, proP6Position) / 2);

            // Destroy takes effect at the end of the frame. One helper is created and destroyed
            // per call, and OnPostRender calls this every frame while an ungrouped item or the
            // loading box is shown.
            Destroy(pivotChild);
        }
    }

    /// <summary>
    /// Runs after the camera finishes rendering, so GL drawing here lands on top of the scene. In
    /// order it draws the distance bands, the selected object or group outline, the loading box,
    /// the boDaXian rectangle and the selected light.
    /// </summary>
    void OnPostRender() {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnPostRender  start");
        if (showObjectBounds && wallSizeLines.Count > 0) {
            drawWallSize();
        }
        // The previous highlight is reset to white first; after that, the group path highlights
        // currentXNT again.
        if (currentXNT != null) {

            if (lastDrawLine2DProductObj != null) {
                setGroupObjsColor(lastDrawLine2DProductObj, Color.white);
                lastDrawLine2DProductObj = null;
            }

            // A grouped item is outlined by the union of all mesh colliders under the group's
            // node, not by the item's own bounds.
            HouseGroupProduct firstGroup = getFirstGroup(currentXNT);
            if (firstGroup != null) {
                if (lastDrawLine2DProductObj == null) {
                    lastDrawLine2DProductObj = currentXNT;
                }
                setGroupObjsColor(currentXNT, ShareMethods.shareMethods.currentClickGroupColor);

                //这部分是组合模型的边界线显示
                GameObject groupProductObj = ShareMethods.shareMethods.getGroupNodeObjIn3D(firstGroup.GUID);
                if (groupProductObj != null) {
                    MeshCollider[] meshColliders = groupProductObj.GetComponentsInChildren<MeshCollider>();
                    float cxmin = 0;
                    float cymin = 0;
                    float czmin = 0;

                    float cxmax = 0;
                    float cymax = 0;
                    float czmax = 0;

                    // isFirst seeds the extents from the first non-null collider, because seeding
                    // from zeros would stretch the box to include the world origin. Colliders
                    // spanning (0,0,0)-(1,1,1) and (-1,0.5,0)-(0.5,2,3) give (-1,0,0)-(1,2,3).
                    // With no collider, the box stays collapsed at the origin.
                    bool isFirst = true;
                    for (int j = 0; j < meshColliders.Length; j++) {
                        if (meshColliders[j] == null) {
                            continue;
                        }
                        MeshCollider cMeshCollider = meshColliders[j];
                        if (isFirst) {
                            isFirst = false;
                            cxmin = cMeshCollider.bounds.min.x;
                            cymin = cMeshCollider.bounds.min.y;
                            czmin = cMeshCollider.bounds.min.z;

                            cxmax = cMeshCollider.bounds.max.x;
                            cymax = cMeshCollider.bounds.max.y;
                            czmax = cMeshCollider.bounds.max.z;
                        } else {
                            if (cxmin > cMeshCollider.bounds.min.x) {
                                cxmin = cMeshCollider.bounds.min.x;
                            }
                            if (cymin > cMeshCollider.bounds.min.y) {
                                cymin = cMeshCollider.bounds.min.y;
                            }
                            if (czmin > cMeshCollider.bounds.min.z) {
                                czmin = cMeshCollider.bounds.min.z;
                            }

                            if (cxmax < cMeshCollider.bounds.max.x) {
                                cxmax = cMeshCollider.bounds.max.x;
                            }
                            if (cymax < cMeshCollider.bounds.max.y) {
                                cymax = cMeshCollider.bounds.max.y;
                            }
                            if (czmax < cMeshCollider.bounds.max.z) {
                                czmax = cMeshCollider.bounds.max.z;
                            }
                        }
                    }

                    // The outline is drawn only when the group's realSize has at least two '_'
                    // parts.
                    string[] realSizeArr = firstGroup.realSize.Split('_');
                    if (realSizeArr.Length >= 2) {
                        drawLine(new Vector3(cxmin, cymin, czmin), new Vector3(cxmax, cymax, czmax));
                    }
                }


            } else {
                Vector3 objboundsmin = Vector3.zero;
                Vector3 objboundsmax = Vector3.zero;
                // Marks and beams use their BoxCollider bounds. Everything else needs a Renderer
                // on currentXNT, which several selection paths add as a MeshRenderer when it is
                // missing.
                if (currentXNT.CompareTag("3DFloorMarkTag") || currentXNT.CompareTag("3DWallMarkTag") || currentXNT.CompareTag("3DBeamTag")) {
                    objboundsmin = currentXNT.GetComponent<BoxCollider>().bounds.min;
                    objboundsmax = currentXNT.GetComponent<BoxCollider>().bounds.max;
                } else {
                    objboundsmin = currentXNT.GetComponent<Renderer>().bounds.min;
                    objboundsmax = currentXNT.GetComponent<Renderer>().bounds.max;
                }
                // The Chinese comment says the offset is there so the outline edges do not
                // overlap: bounds grow by 0.1 on x and z, not on y.
                if (currentXNT.CompareTag("CeilingPartitionFloor")){//这个这样搞是为了线框边线显示不重叠
                    objboundsmin = objboundsmin - new Vector3(0.1f,0f,0.1f);
                    objboundsmax = objboundsmax + new Vector3(0.1f,0f,0.1f);
                }
                drawLine(objboundsmin, objboundsmax);
                // Also refreshes the size-label anchors on every render, so they match the
                // object's current transform.
                setPro3DSizePoint();
            }
        }

        // The loading placeholder must have a BoxCollider. It is outlined from that collider's
        // bounds and then remembered as the last highlighted object.
        if (LoadingBOX != null) {
            if (lastDrawLine2DProductObj != null) {
                setGroupObjsColor(lastDrawLine2DProductObj, Color.white);
                lastDrawLine2DProductObj = null;
            }
            HouseGroupProduct firstGroup = getFirstGroup(LoadingBOX);

            Vector3 objboundsmin = Vector3.zero;
            Vector3 objboundsmax = Vector3.zero;
            objboundsmin = LoadingBOX.GetComponent<BoxCollider>().bounds.min;
            objboundsmax = LoadingBOX.GetComponent<BoxCollider>().bounds.max;
            drawLine(objboundsmin, objboundsmax);
            setPro3DSizePoint();
            if (lastDrawLine2DProductObj == null) {
                lastDrawLine2DProductObj = LoadingBOX;
            }
        }
        if (isBoDaXianDrawLine) {
            drawLine(boDaXianLeftDown, boDaXianRightUp);
        }

        // The light's box comes from the BoxCollider on its first child, so the light needs at
        // least one child that carries that component.
        if (isLightDrawLine && CHouse3D.cHouse3D.curTapOneSelectLight != null && CHouse3D.cHouse3D.curTapOneSelectLight.transform != null) {
            Vector3 objboundsmin = CHouse3D.cHouse3D.curTapOneSelectLight.transform.GetChild(0).GetComponent<BoxCollider>().bounds.min;
            Vector3 objboundsmax = CHouse3D.cHouse3D.curTapOneSelectLight.transform.GetChild(0).GetComponent<BoxCollider>().bounds.max;
            drawLine(objboundsmin, objboundsmax);
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnPostRender  end");
    }

    /// <summary>
    /// Drops the current pick and its highlight without clearing the distance lines or flags.
    /// WeldeFenChooseEnd resets all of them.
    /// </summary>
    public void setCurrentXNTNull() {
        if (currentXNT != null) {
            HouseGroupProduct firstGroup = getFirstGroup(currentXNT);
            if (firstGroup != null) {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setCurrentXNTNull");
                setGroupObjsColor(currentXNT, Color.white);
            }
            currentXNT = null;
            lastDrawLine2DProductObj = null;
        }
    }

    /// <summary>
    /// Finds the level-1 group holding the product on cObj or any of its children, with
    /// GetComponentInChildren also checking cObj itself. It looks the product up by GUID and
    /// returns the second out value of GetProductInGroupAndLevel1Group. It returns null for a null
    /// object, a missing info component or GUID, or an unknown product.
    /// </summary>
    private HouseGroupProduct getFirstGroup(GameObject cObj) {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("getFirstGroup start");
        HouseGroupProduct ui = null;
        if (cObj != null) {
            FurnitureInfo3D furInfo = cObj.GetComponentInChildren<FurnitureInfo3D>();
            if (furInfo != null && furInfo.myProGUID != null) {
                RoomProductDto productDto = ShareMethods.GetProductDataByGUID(furInfo.myProGUID);
                HouseGroupProduct cHouseGroup = null;
                if (productDto != null) {
                    ShareMethods.shareMethods.GetProductInGroupAndLevel1Group(productDto.gUID, out cHouseGroup, out ui);
                }
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("getFirstGroup end");
        return ui;
    }


    private void setGroupObjsColor(GameObject cObj, Color cColor) {
    }

    /// <summary>
    /// Outlines the axis-aligned box with corners a and b as twelve thick edges, each drawn as a
    /// quad with matGreen.
    /// </summary>
    private void drawLine(Vector3 a, Vector3 b) {
        GL.PushMatrix();
        // Points come in pairs, one pair per edge. The first eight form the rectangle at a.y, the
        // next eight the rectangle at b.y, and the last eight the four vertical edges, so 24
        // points give 12 quads.
        List<Vector3> v3s = new List<Vector3>();
        v3s.Add(new Vector3(a.x, a.y, a.z));
        v3s.Add(new Vector3(a.x, a.y, b.z));
        v3s.Add(new Vector3(a.x, a.y, b.z));
        v3s.Add(new Vector3(b.x, a.y, b.z));
        v3s.Add(new Vector3(b.x, a.y, b.z));
        v3s.Add(new Vector3(b.x, a.y, a.z));
        v3s.Add(new Vector3(b.x, a.y, a.z));
        v3s.Add(new Vector3(a.x, a.y, a.z));
        v3s.Add(new Vector3(a.x, b.y, a.z));
        v3s.Add(new Vector3(a.x, b.y, b.z));
        v3s.Add(new Vector3(a.x, b.y, b.z));
        v3s.Add(new Vector3(b.x, b.y, b.z));
        v3s.Add(new Vector3(b.x, b.y, b.z));
        v3s.Add(new Vector3(b.x, b.y, a.z));
        v3s.Add(new Vector3(b.x, b.y, a.z));
        v3s.Add(new Vector3(a.x, b.y, a.z));
        v3s.Add(new Vector3(a.x, a.y, a.z));
        v3s.Add(new Vector3(a.x, b.y, a.z));
        v3s.Add(new Vector3(a.x, a.y, b.z));
        v3s.Add(new Vector3(a.x, b.y, b.z));
        v3s.Add(new Vector3(b.x, a.y, b.z));
        v3s.Add(new Vector3(b.x, b.y, b.z));
        v3s.Add(new Vector3(b.x, a.y, a.z));
        v3s.Add(new Vector3(b.x, b.y, a.z));

        int count = v3s.Count;
        // Half-thickness of each band in world units. It depends on the screen width but not on
        // the camera distance: with lineWidth 90 on a 1920-pixel-wide screen it is 90 / 3840,
        // about 0.023.
        float OnAndOffWidth = (1.0f / Screen.width) * lineWidth * 0.5f;

        matGreen.SetPass(0);

        GL.Begin(GL.QUADS);

        for (int j = 0; j < count / 2; j++) {//把一对线转换为一个矩形的两条边
            Vector3 d;
            d = new Vector3();
            // For an edge at constant y, the offset swaps x and z of the edge direction, which
            // gives a horizontal perpendicular: an edge along x widens along z, and one along z
            // widens along x. Vertical edges use (z, x, y) instead, which turns a direction along
            // y into an offset along z.
            if (v3s[j * 2].y == v3s[j * 2 + 1].y) {
                d = (new Vector3(v3s[j * 2].z, v3s[j * 2].y, v3s[j * 2].x) - new Vector3(v3s[j * 2 + 1].z, v3s[j * 2 + 1].y, v3s[j * 2 + 1].x)).normalized * OnAndOffWidth;
            } else {
                d = (new Vector3(v3s[j * 2].z, v3s[j * 2].x, v3s[j * 2].y) - new Vector3(v3s[j * 2 + 1].z, v3s[j * 2 + 1].x, v3s[j * 2 + 1].y)).normalized * OnAndOffWidth;
            }
            Vector3 from = new Vector3(v3s[j * 2].x, v3s[j * 2].y, v3s[j * 2].z);
            Vector3 to = new Vector3(v3s[j * 2 + 1].x, v3s[j * 2 + 1].y, v3s[j * 2 + 1].z);
            // Vertices go from-d, from+d, to+d, to-d, which forms one quad around the edge.
            GL.Vertex(from - d);
            GL.Vertex(from + d);
            GL.Vertex(to + d);
            GL.Vertex(to - d);
        }

        GL.End();

        GL.PopMatrix();
    }

    void OnEnable() {
    }

    void OnDisable() {
    }

    /// <summary>
    /// Handles a tap in the 3D view. It picks the object under the finger, records the root, the
    /// measured item and the host surface, and drops the pick when the same root is tapped again.
    /// Locked scenes and cloud-light setup ignore the tap.
    /// </summary>
    public void weldeFenChooseBegin(int fingerIndex, Vector2 fingerPos, GameObject hitGObj) {
        ShareMethods.shareMethods.AddLogStrMessage("weldeFenChooseBegin 1");
        if (CSencesController.Instance.IsLock3D || CSencesController.Instance.IsLock2Dand3D) {
            return;
        }
        if (CHouse3D.cHouse3D.isSetCloudLight) {
            ShareMethods.shareMethods.AddLogStrMessage("weldeFenChooseBegin end");
            return;//设置云光源时不选中
        }
        // With no object passed in, the hit is looked up from the finger position; the returned
        // point is not used further.
        if (hitGObj == null) {
            Vector3 hitPoint = Vector3.zero;
            WeldeFen3DSelectGameObject.Get3DHitGameObject(fingerPos, out hitGObj, out hitPoint);
        }
        if (hitGObj != null) {
            // Furniture always qualifies. The 3DDefaultYaKouTag, 3DDefaultWinTag and
            // 3DDefaultDoorTag objects qualify only when both provider type values on the current
            // program data are 1.
            if (hitGObj.CompareTag("Furniture") ||
                (ShareMethods.currentProgramData.basicsProviderType == 1 && ShareMethods.currentProgramData.ProviderType == 1
                && (hitGObj.CompareTag("3DDefaultYaKouTag") || hitGObj.CompareTag("3DDefaultWinTag") || hitGObj.CompareTag("3DDefaultDoorTag")))) {
                ShareMethods.shareMethods.AddLogStrMessage("on Tap Choose Begin Furniture");
                // An object that passes the tag test but has no FurnitureInfo3D leaves the
                // selection as it was.
                if (hitGObj.GetComponent<FurnitureInfo3D>() != null) {
                    FurnitureInfo3D furInfo = hitGObj.GetComponent<FurnitureInfo3D>();
                    RoomProductDto productDto = ShareMethods.GetProductDataByGUID(furInfo.myProGUID);
                    HouseGroupProduct cHouseLeve1Group = getFirstGroup(hitGObj);
                    // For a grouped item the root becomes the group's node, and the item itself
                    // serves as parentWall. This branch sets no toggle check and no size flags.
                    if (cHouseLeve1Group != null) {
                        ShareMethods.shareMethods.AddLogStrMessage("on Tap Choose Begin cHouseLeve1Group!=null");
                        GameObject cCurrentObj = ShareMethods.shareMethods.getGroupNodeObjIn3D(cHouseLeve1Group.GUID);
                        currentObj = cCurrentObj;
                        currentXNT = hitGObj;
                        parentWall = currentXNT;
                        ShareMethods.shareMethods.AddLogStrMessage("on Tap Choose Begin cHouseLeve1Group!=null end");
                    } else if (ShareMethods.shareMethods.CheckRoomProductIsPinHua(productDto)) {
                        ShareMethods.shareMethods.AddLogStrMessage("on Tap Choose Begin is pinhua ");
                        // Toggling compares names, not references, so two objects with the same
                        // name count as the same pick.
                        if (currentObj != null && currentObj.name == hitGObj.name) {
                            WeldeFenChooseEnd();
                            return;
                        }
                        currentObj = hitGObj;
                        currentXNT = hitGObj;
                        isBoDaXianDrawLine = false;
                        // A MeshRenderer is added when missing, so that the Renderer bounds read
                        // next exist.
                        MeshRenderer currentxntMr = currentXNT.GetComponent<MeshRenderer>();
                        if (currentxntMr == null) {
                            currentxntMr = currentXNT.AddComponent<MeshRenderer>();
                        }
                        furnitureBounds.Clear();
                        furnitureBounds.Add(new LineJoint(currentXNT.GetComponent<Renderer>().bounds.min, currentXNT.GetComponent<Renderer>().bounds.max));
                        showWallSize = true;
                    } else {
                        ShareMethods.shareMethods.AddLogStrMessage("on Tap Choose Begin dont pinhua ");
                        // A non-PinHua item must sit at least two levels deep because its
                        // grandparent becomes the root; a shallower hit ends the selection
                        // instead.
                        if (hitGObj.transform.parent == null ||
                            hitGObj.transform.parent.parent == null) {
                            WeldeFenChooseEnd();
                            return;
                        }
                        // The toggle-off applies only for fingerIndex 1; any other finger index
                        // selects the same root again.
                        if (fingerIndex == 1 &&
                            currentObj != null && currentObj.name == hitGObj.transform.parent.parent.name) {
                            WeldeFenChooseEnd();
                            return;
                        }
                        currentObj = hitGObj.transform.parent.parent.gameObject;
                        currentXNT = hitGObj;
                        isBoDaXianDrawLine = false;
                        // The great-grandparent, when it exists, is taken as the host surface.
                        if (hitGObj.transform.parent != null &&
                            hitGObj.transform.parent.parent != null &&
                            hitGObj.transform.parent.parent.parent != null) {
                            parentWall = hitGObj.transform.parent.parent.parent.gameObject;
                        } else {
                            parentWall = null;
                        }
                        // When that ancestor is tagged WallParent and is not already a wall mesh,
                        // its WallMesh_A child replaces it. That child must exist, because its
                        // gameObject is read without a null check.
                        if (hitGObj.transform.parent != null &&
                            hitGObj.transform.parent.parent != null &&
                            hitGObj.transform.parent.parent.parent != null &&
                            hitGObj.transform.parent.parent.parent.CompareTag("WallParent") &&
                            parentWall != null && !parentWall.name.Contains("WallMesh")) {

                            Transform thewallmeshtran = parentWall.transform.Find("WallMesh_A");//在这里找到墙对象的包含Wallmesh的子节点
                            parentWall = thewallmeshtran.gameObject;                           //用找到的子节点替换掉之前找到的形似Wall的父节点；同时判断之前有没有找到Wallmesh这个父孩子组合，如果已经父对象里包含了就不再重复查找
                        }

                        //对于天花板，门，窗户，摆设父对象是空，或者改了父对象为空
                        if (productDto != null && productDto.wallGUID != null && productDto.wallGUID != string.Empty) {
                            // When the product records a wall GUID, that wall's WallMesh_A takes
                            // precedence over the ancestor found above. If any lookup in this
                            // chain fails, the earlier parentWall stays.
                            RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(productDto.wallGUID);
                            if (wallDto != null) {
                                GameObject cWallObj = ShareMethods.GetWall3DGObj(wallDto);
                                if (cWallObj != null) {
                                    Transform wallMeshA = cWallObj.transform.Find("WallMesh_A");//保险起见如果Find不到则另外找，原理同上一逐步替换掉之前找到的父对象
                                    if (wallMeshA != null) {
                                        parentWall = wallMeshA.gameObject;
                                    }
                                }
                            }
                        }
                        MeshRenderer currentxntMr = currentXNT.GetComponent<MeshRenderer>();
                        if (currentxntMr == null) {
                            currentxntMr = currentXNT.AddComponent<MeshRenderer>();
                        }
                        furnitureBounds.Clear();
                        furnitureBounds.Add(new LineJoint(currentXNT.GetComponent<Renderer>().bounds.min, currentXNT.GetComponent<Renderer>().bounds.max));
                        showWallSize = true;

                        // The hit's BoxCollider is enabled when present; WeldeFenChooseEnd does
                        // not disable it again.
                        if (currentXNT.GetComponent<BoxCollider>() != null) {
                            currentXNT.GetComponent<BoxCollider>().enabled = true;
                        }
                    }
                }
            } else if (hitGObj.transform.CompareTag("CustomImage")) {
                // A custom image is both its own root and the measured item, and tapping the same
                // name again ends the selection.
                ShareMethods.shareMethods.AddLogStrMessage("on Tap Choose Begin CustomImage 111");
                if (currentObj != null && currentObj.name == hitGObj.transform.name) {
                    WeldeFenChooseEnd();
                    return;
                }
                ShareMethods.shareMethods.AddLogStrMessage("on Tap Choose Begin CustomImage 222");
                currentObj = hitGObj;
                currentXNT = hitGObj;
                isBoDaXianDrawLine = false;
                MeshRenderer currentxntMr = currentXNT.GetComponent<MeshRenderer>();
                if (currentxntMr == null) {
                    currentxntMr = currentXNT.AddComponent<MeshRenderer>();
                }
                furnitureBounds.Clear();
                furnitureBounds.Add(new LineJoint(currentXNT.GetComponent<Renderer>().bounds.min, currentXNT.GetComponent<Renderer>().bounds.max));
                showWallSize = true;
                ShareMethods.shareMethods.AddLogStrMessage("on Tap Choose Begin CustomImage end");

            } else {
                // Any other tagged hit drops the measured item and its highlight but leaves
                // currentObj, the flags and the segment lists in place.
                ShareMethods.shareMethods.AddLogStrMessage("on Tap Choose Begin else");
                HouseGroupProduct firstGroup = getFirstGroup(currentXNT);
                if (firstGroup != null) {
                    setGroupObjsColor(currentXNT, Color.white);
                }
                currentXNT = null;
                lastDrawLine2DProductObj = null;
                ShareMethods.shareMethods.AddLogStrMessage("on Tap Choose Begin else end");
            }
        } else {//点击空白处
            // A tap on empty space makes the same partial reset, and only when something was being
            // measured.
            ShareMethods.shareMethods.AddLogStrMessage("on Tap Choose Begin dont hit");
            if (currentXNT != null) {
                ShareMethods.shareMethods.AddLogStrMessage("on Tap Choose Begin currentXNT != null");
                HouseGroupProduct firstGroup = getFirstGroup(currentXNT);
                if (firstGroup != null) {
                    setGroupObjsColor(currentXNT, Color.white);
                }
                currentXNT = null;
                lastDrawLine2DProductObj = null;
            }
            ShareMethods.shareMethods.AddLogStrMessage("on Tap Choose Begin dont hit end");
        }
        ShareMethods.shareMethods.AddLogStrMessage("on Tap Choose end");
        ShareMethods.shareMethods.AddLogStrMessage("weldeFenChooseBegin end");
    }

    /// <summary>
    /// Enables the light outline in OnPostRender; it stays on until WeldeFenChooseLightEnd is
    /// called.
    /// </summary>
    public void WeldeFenChooseLight() {
        isLightDrawLine = true;
    }

    public void WeldeFenChooseLightEnd() {
        isLightDrawLine = false;
    }
    //波打线数据 选中
    public void WeldeFenChooseBoDaXian(int fingerIndex, GameObject cBoObj) {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("WeldeFenChooseBoDaXian start");
        if (CSencesController.Instance.IsLock3D || CSencesController.Instance.IsLock2Dand3D) {
            return;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("WeldeFenChooseBoDaXian 1");
        if (CHouse3D.cHouse3D.isSetCloudLight) {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("WeldeFenChooseBoDaXian 2");
            return;
        }
        // cBoObj must not be null here or in the lookup below. Tapping the current root again only
        // ends the selection; otherwise the previous selection is ended before the new one is
        // built.
        if (currentObj != null && currentObj.name == cBoObj.transform.name) {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("WeldeFenChooseBoDaXian 3");
            WeldeFenChooseEnd();
            return;
        }
        WeldeFenChooseEnd();
        // The object must carry a FurnitureInfo3D. Without a boDaXianDto, nothing is selected
        // after the reset above.
        BoDaXianDto cBoDto = cBoObj.GetComponent<FurnitureInfo3D>().boDaXianDto;
        if (cBoDto != null) {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("WeldeFenChooseBoDaXian 4");
            currentObj = cBoObj.transform.gameObject;
            // For boDaXianFenQu, the box spans the XZ extents of its points, with 2D x mapped to
            // world x and 2D y to world z. furnitureBounds runs from y 0 to 1, and the drawn
            // rectangle from y 0 to 0.05.
            if (cBoObj.CompareTag("boDaXianFenQu")) {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("WeldeFenChooseBoDaXian boDaXianFenQu");
                List<Vector2> boDaXianPointList = DownloadAndCreateAssect.downloadAndCreateAssect.
                    getBoDaXianPointsVec(cBoDto.BoDaXianPoints, true);
                Vector2 cLeftDownPoint = new Vector2();
                Vector2 cRightUpPoint = new Vector2();
                ShareMethods.getLeftDownAndRightUpPoint(boDaXianPointList, out cLeftDownPoint, out cRightUpPoint);
                furnitureBounds.Clear();
                furnitureBounds.Add(new LineJoint(new Vector3(cLeftDownPoint.x, 0, cLeftDownPoint.y), new Vector3(cRightUpPoint.x, 1, cRightUpPoint.y)));
                showWallSize = true;
                isBoDaXianDrawLine = true;
                parentWall = GlobalObject.boDaXianParent;

                boDaXianLeftDown = new Vector3(cLeftDownPoint.x, 0, cLeftDownPoint.y);
                boDaXianRightUp = new Vector3(cRightUpPoint.x, 0.05f, cRightUpPoint.y);

            } else {
                // Any other boDaXian object becomes the measured item, with the same object as
                // currentObj.
                currentXNT = cBoObj.transform.gameObject;
            }

        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("WeldeFenChooseBoDaXian end");
    }


    public void WeldeFenChooseCeilingPartition(int fingerIndex, GameObject cBoObj, bool istap) {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("WeldeFenChooseCeilingPartition start");
        if (CSencesController.Instance.IsLock3D || CSencesController.Instance.IsLock2Dand3D) {
            return;
        }
        if (CHouse3D.cHouse3D.isSetCloudLight) {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("WeldeFenChooseCeilingPartition return 1");
            return;
        }
        // istap decides whether tapping the current root drops the selection; with istap false the
        // object is always selected again.
        if (currentObj != null && currentObj.name == cBoObj.transform.name && istap) {
            WeldeFenChooseEnd();
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("WeldeFenChooseCeilingPartition return 2");
            return;
        }
        WeldeFenChooseEnd();
        // After WeldeFenChooseEnd the object becomes both the root and the picked part. Size labels
        // stay hidden because showWallSize remains false.
        if (cBoObj != null) {
            currentObj = cBoObj.transform.gameObject;
            currentXNT = cBoObj.transform.gameObject;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("WeldeFenChooseCeilingPartition end");
    }

    /// <summary>
    /// Shows distance feedback only when the drag starts on what is already selected. The hit is
    /// matched by name against currentObj in the same way each selection path chose the root, and
    /// nothing happens while currentXNT is null.
    /// </summary>
    public void OnDragMoveBegin(int fingerIndex, Vector2 fingerPos, GameObject hitGObj) {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDragMoveBegin start");
        if (CSencesController.Instance.IsLock3D || CSencesController.Instance.IsLock2Dand3D || currentXNT == null) {
            return;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDragMoveBegin 1");
        // During cloud-light setup only showObjectBounds is set. OnDragMoveUpDate also needs
        // showWallSize, so it rebuilds nothing unless that flag is already on.
        if (CHouse3D.cHouse3D.isSetCloudLight) {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDragMoveBegin 2");
            showObjectBounds = true;
        } else {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDragMoveBegin 3");
            // The group fields are reset at every drag start, so an earlier drag's group cannot
            // steer refreshWallSize.
            cDragObjHouseGroup = null;
            cDragObjHouseGroupLeve1 = null;
            if (hitGObj != null) {
                if (hitGObj.CompareTag("Furniture")) {
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDragMoveBegin 4");
                    FurnitureInfo3D furInfo = hitGObj.GetComponent<FurnitureInfo3D>();
                    RoomProductDto productDto = null;
                    if (furInfo != null) {
                        productDto = ShareMethods.GetProductDataByGUID(furInfo.myProGUID);
                    }
                    if (productDto != null) {
                        ShareMethods.shareMethods.GetProductInGroupAndLevel1Group(productDto.gUID, out cDragObjHouseGroup, out cDragObjHouseGroupLeve1);
                    }

                    if (cDragObjHouseGroupLeve1 != null) {
                        // The root of a grouped pick is compared with the level-1 group's GUID.
                        if (currentObj != null && currentObj.name == cDragObjHouseGroupLeve1.GUID) {
                            showObjectBounds = true;
                            showWallSize = true;
                        }
                    } else if (productDto != null) {
                        if (ShareMethods.shareMethods.CheckRoomProductIsPinHua(productDto)) {
                            if (currentObj != null && currentObj.name == hitGObj.transform.name) {
                                showObjectBounds = true;
                                showWallSize = true;
                            }
                        } else {
                            // This matches the grandparent root chosen in weldeFenChooseBegin, so
                            // the hit needs two parent levels here.
                            if (currentObj != null && currentObj.name == hitGObj.transform.parent.parent.name) {
                                showObjectBounds = true;
                                showWallSize = true;
                            }
                        }
                    }
                } else if (hitGObj.CompareTag("boDaXian") || hitGObj.CompareTag("boDaXianFenQu")) {
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDragMoveBegin 5");
                    if (currentObj != null && currentObj.name == hitGObj.transform.name) {
                        showObjectBounds = true;
                        showWallSize = true;
                    }
                } else if (hitGObj.transform.CompareTag("CustomImage")) {
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDragMoveBegin 6");
                    if (currentObj != null && currentObj.name == hitGObj.transform.name) {
                        showObjectBounds = true;
                        showWallSize = true;
                    }
                }
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDragMoveBegin end");
    }

    /// <summary>
    /// Rebuilds the four distance segments on each drag update while both flags are on. Group drags
    /// always go through refreshWallSize; other drags pick by currentObj's tag, and a root without
    /// one of the three tags gets no refresh.
    /// </summary>
    public void OnDragMoveUpDate(int fingerIndex, Vector2 fingerPos, Vector2 delta) {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDragMoveUpDate start");
        if (CSencesController.Instance.IsLock3D || CSencesController.Instance.IsLock2Dand3D) {
            return;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDragMoveUpDate 1");
        if (showWallSize && showObjectBounds) {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDragMoveUpDate 2");
            if (currentObj != null) {
                if (cDragObjHouseGroupLeve1 != null) {
                    refreshWallSize(fingerPos);
                } else {

                    if (currentObj.CompareTag("Furniture")) {
                        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDragMoveUpDate Furniture");
                        refreshWallSize(fingerPos);
                    } else if (currentObj.CompareTag("CustomImage")) {
                        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDragMoveUpDate CustomImage");
                        refreshWallSize(fingerPos);
                    } else if (currentObj.CompareTag("boDaXian")) {
                        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDragMoveUpDate boDaXian");
                        refreshWallSizeOfBoDaXian(fingerPos);
                    }
                }
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDragMoveUpDate end");
    }

    /// <summary>
    /// Clears only showObjectBounds, which stops the bands and distance labels. The selection, the
    /// size labels and the last segments remain.
    /// </summary>
    public void OnDragMoveEnd() {
        ShareMethods.shareMethods.AddLogStrMessage("OnDragMoveEnd end");
        showObjectBounds = false;
    }

    /// <summary>
    /// Resets the whole selection. With no measured item, it only clears the root on the registered
    /// instance and leaves the flags and lists unchanged. Otherwise it clears the flags, both
    /// lists, the root, the item and the highlight memory, calls set3DCameraTBOrbitEnabled(true)
    /// and sets isrotate on the camera's TBOrbit.
    /// </summary>
    public void WeldeFenChooseEnd() {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("void WeldeFenChooseEnd ");
        if (currentXNT == null) {
            if (current.currentObj != null) {
                current.currentObj = null;
            }
            return;
        }
        HouseGroupProduct firstGroup = getFirstGroup(currentXNT);
        if (firstGroup != null) {
            setGroupObjsColor(currentXNT, Color.white);
        }
        showWallSize = false;
        wallSizeLines.Clear();
        furnitureBounds.Clear();
        showObjectBounds = false;
        currentObj = null;
        currentXNT = null;
        lastDrawLine2DProductObj = null;
        isBoDaXianDrawLine = false;
        ShareMethods.shareMethods.set3DCameraTBOrbitEnabled(true);
        GlobalObject.camera3D.gameObject.GetComponent<TBOrbit>().isrotate = true;
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("void WeldeFenChooseEnd end");
    }

    /// <summary>
    /// Measures from a boDaXian segment to the walls. The segment record is found by currentObj's
    /// name, and its endpoints are averaged and divided by ShareMethods.exceptNum. Rays leave that
    /// midpoint at height 1 in the four world horizontal directions. The segment and both endpoints
    /// must be found, because they are used without checks.
    /// </summary>
    private void refreshWallSizeOfBoDaXian(Vector2 fingerPos) {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("refreshWallSizeOfBoDaXian start");
        FurnitureInfo3D cFurPro = currentObj.GetComponent<FurnitureInfo3D>();
        BoDaXianWallDto cCD = DownloadAndCreateAssect.downloadAndCreateAssect.getBoDaXianWallDto(currentObj.name, cFurPro.boDaXianDto);
        BoDaXianPointDto cCDP1 = DownloadAndCreateAssect.downloadAndCreateAssect.getBoDaXianPointDto(cCD.BeginPointGUID, cFurPro.boDaXianDto);
        BoDaXianPointDto cCDP2 = DownloadAndCreateAssect.downloadAndCreateAssect.getBoDaXianPointDto(cCD.EndPointGUID, cFurPro.boDaXianDto);
        // Example: endpoints with X 1000 and 3000 average to 2000 before the division by
        // exceptNum. The 2D Y value becomes world z.
        Vector2 midPoint = new Vector2((float)(cCDP1.X + cCDP2.X) / 2 / ShareMethods.exceptNum, (float)(cCDP1.Y + cCDP2.Y) / 2 / ShareMethods.exceptNum);
        wallLineJoint.onWall = false;

        wallSizeLines.Clear();
        LineJoint up = null;
        LineJoint down = null;
        LineJoint left = null;
        LineJoint right = null;


        Vector3 start = Vector3.zero;

        // Segment starts are pushed out from the midpoint by half the collider's x and z size,
        // turned by currentObj's rotation, while the rays keep world directions.
        Vector3 objSize = currentObj.GetComponent<Collider>().bounds.size;
        Bounds itemBounds = currentObj.GetComponent<Renderer>().bounds;

        Transform itemFrame = CHouse3D_Drag.tmpTransform.transform;
        itemFrame.position = new Vector3(midPoint.x, 1, midPoint.y);
        itemFrame.rotation = currentObj.transform.rotation;

        start = new Vector3(midPoint.x, 1, midPoint.y);

        itemFrame.position = start;


        RaycastHit hitUp, hitDown, hitLeft, hitRight;
        // When no wall is found, raycastWall returns a default hit with a null transform and a
        // zero point. That sets the matching flag false, so drawWallSize skips that side.
        hitUp = raycastWall(start, Vector3.forward * 100);
        hitDown = raycastWall(start, Vector3.back * 100);
        hitLeft = raycastWall(start, Vector3.left * 100);
        hitRight = raycastWall(start, Vector3.right * 100);

        Transform hitUpTransform = hitUp.transform;
        Transform hitDownTransform = hitDown.transform;
        Transform hitLeftTransform = hitLeft.transform;
        Transform hitRightTransform = hitRight.transform;

        IsUp = hitUpTransform != null ? true : false;
        IsDown = hitDownTransform != null ? true : false;
        IsRight = hitRightTransform != null ? true : false;
        IsLeft = hitLeftTransform != null ? true : false;

        // Each LineJoint runs from a side of the item to the wall hit, and the found flag is
        // passed as the third argument.
        up = new LineJoint(itemFrame.position + itemFrame.TransformDirection(0, 0, objSize.z / 2), hitUp.point, IsUp);
        down = new LineJoint(itemFrame.position + itemFrame.TransformDirection(0, 0, -objSize.z / 2), hitDown.point, IsDown);
        left = new LineJoint(itemFrame.position + itemFrame.TransformDirection(-objSize.x / 2, 0, 0), hitLeft.point, IsLeft);
        right = new LineJoint(itemFrame.position + itemFrame.TransformDirection(objSize.x / 2, 0, 0), hitRight.point, IsRight);

        // Values are copied into the shared joints through setValue, and the same joints are added
        // again to the cleared list, so OnGUI and drawWallSize both see the new segments.
        wallLineJoint.up.setValue(up);

        wallLineJoint.down.setValue(down);

        wallLineJoint.left.setValue(left);

        wallLineJoint.right.setValue(right);

        wallSizeLines.Add(wallLineJoint.up);
        wallSizeLines.Add(wallLineJoint.down);
        wallSizeLines.Add(wallLineJoint.left);
        wallSizeLines.Add(wallLineJoint.right);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("refreshWallSizeOfBoDaXian end");
    }

    /// <summary>
    /// Rebuilds the four distance segments for the measured item in one of three ways. It measures
    /// against the host wall when parentWall is tagged Wall, against a column mesh when the product
    /// has an onZhuZiGUID longer than five characters, and otherwise by raycasting to the nearest
    /// walls.
    /// </summary>
    private void refreshWallSize(Vector2 fingerPos) {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("refreshWallSize start");
        // This return happens before the list is cleared, so the previous segments stay. The later
        // returns for a missing WallMeshInfo or column object come after the clear and leave no
        // segments.
        if (currentXNT == null || currentObj == null || parentWall == null) {
            return;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("refreshWallSize 1");
        wallSizeLines.Clear();
        // itemFrame is a shared scratch transform from CHouse3D_Drag. Its position and rotation
        // are overwritten here and stay changed after return.
        Transform itemFrame = CHouse3D_Drag.tmpTransform.transform;
        itemFrame.rotation = currentObj.transform.rotation;

        int i = 5;
        if (i > -1) {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("refreshWallSize 2");
            Ray ray;

            Transform parentXX = parentWall.transform;
            itemFrame.rotation = currentObj.transform.rotation;

            // The default size is the collider's world bounds. For a grouped drag it becomes the
            // group's realSize length and width divided by ShareMethods.exceptNum, with zero
            // height, and isOnZhuZi marks that case.
            Vector3 objSize = currentXNT.GetComponent<Collider>().bounds.size;
            bool isOnZhuZi = false;
            if (cDragObjHouseGroupLeve1 != null) {
                string[] sss = cDragObjHouseGroupLeve1.realSize.Split('_');
                objSize = new Vector3(float.Parse(sss[0]) / ShareMethods.exceptNum,
                   0,
                   float.Parse(sss[1]) / ShareMethods.exceptNum);
                isOnZhuZi = true;
            }
            Bounds itemBounds = currentXNT.GetComponent<Renderer>().bounds;
            // itemFrame starts at the render bounds centre, which the wall and column branches
            // also use as their start.
            itemFrame.position = itemBounds.center;

            Vector3 start = Vector3.zero;
            LineJoint up = null;
            LineJoint down = null;
            LineJoint left = null;
            LineJoint right = null;
            if (parentXX.CompareTag("Wall")) {
                // Offset along the item's local z applied to every segment start: 0.001 for
                // products, and 0.1 for windows, doors and holes.
                float addBiaoZhao = 0.001f;
                if (currentXNT.GetComponent<FurnitureInfo3D>() != null && currentXNT.GetComponent<FurnitureInfo3D>().GetMyProductDto() != null) {
                    string[] sss = currentXNT.GetComponent<FurnitureInfo3D>().GetMyProductDto().realSize.Split('_');
                    // realSize is reordered into (length, height, width) / 1000, so 1200_600_750
                    // gives a size of (1.2, 0.75, 0.6) with the height on y.
                    objSize = new Vector3(float.Parse(sss[0]) / 1000, float.Parse(sss[2]) / 1000, float.Parse(sss[1]) / 1000);
                } else if (currentXNT.GetComponent<FurnitureInfo3D>() != null && currentXNT.GetComponent<FurnitureInfo3D>().GetMyWinDto() != null) {
                    addBiaoZhao = 0.1f;
                    string[] sss = currentXNT.GetComponent<FurnitureInfo3D>().GetMyWinDto().realSize.Split('_');
                    objSize = new Vector3(float.Parse(sss[0]) / 1000, float.Parse(sss[2]) / 1000, float.Parse(sss[1]) / 1000);
                } else if (currentXNT.GetComponent<FurnitureInfo3D>() != null && currentXNT.GetComponent<FurnitureInfo3D>().GetMyDoorDto() != null) {
                    addBiaoZhao = 0.1f;
                    string[] sss = currentXNT.GetComponent<FurnitureInfo3D>().GetMyDoorDto().realSize.Split('_');
                    objSize = new Vector3(float.Parse(sss[0]) / 1000, float.Parse(sss[2]) / 1000, float.Parse(sss[1]) / 1000);
                } else if (currentXNT.GetComponent<FurnitureInfo3D>() != null && currentXNT.GetComponent<FurnitureInfo3D>().GetMyHoleDto() != null) {
                    addBiaoZhao = 0.1f;
                    string[] sss = currentXNT.GetComponent<FurnitureInfo3D>().GetMyHoleDto().realSize.Split('_');
                    objSize = new Vector3(float.Parse(sss[0]) / 1000, float.Parse(sss[2]) / 1000, float.Parse(sss[1]) / 1000);
                }

                WallMeshInfo wallMeshInfo = parentXX.GetComponent<WallMeshInfo>();
                if (wallMeshInfo == null) {
                    return;
                }
                wallLineJoint.onWall = true;
                start = itemBounds.center;
                // The second Ray argument is a direction, taken along the item's local back axis. The
                // start is moved onto the host wall only where a hit on that exact transform is
                // found.
                ray = new Ray(start, itemFrame.TransformDirection(Vector3.back * 100));
                itemFrame.position = start;

                if (parentWall != null) {
                    RaycastHit[] hits = Physics.RaycastAll(ray);
                    // The hits are not sorted here; the first hit on the host wall in the array
                    // becomes the start.
                    for (int hiti = 0; hiti < hits.Length; hiti++) {
                        if (hits[hiti].transform == parentWall.transform) {
                            start = hits[hiti].point;
                            itemFrame.position = start;
                            break;
                        }
                    }
                }

                Vector3 wangzuoDownPoint = Vector3.zero;
                Vector3 wangyouDownPoint = Vector3.zero;
                Vector3 wangzuoUpPoint = Vector3.zero;
                Vector3 wangyouUpPoint = Vector3.zero;
                // Wall corners come from WallMeshInfo.points only when it holds exactly four:
                // points[1] and points[0] fill the lower pair, points[2] and points[3] the upper
                // pair. Any other count leaves them at Vector3.zero, so the segments end at y 0 or
                // at x = z = 0.
                if (wallMeshInfo.points.Count == 4) {
                    wangzuoDownPoint = wallMeshInfo.points[1];
                    wangyouDownPoint = wallMeshInfo.points[0];
                    wangzuoUpPoint = wallMeshInfo.points[2];
                    wangyouUpPoint = wallMeshInfo.points[3];
                }

                // Up and down run vertically from the item's top and bottom edge centres to the y
                // of a corner. Left and right run horizontally at start.y to the x and z of a
                // lower corner. All four are flagged as found.
                Vector3 upBegin = itemFrame.position + itemFrame.TransformDirection(0, objSize.y / 2, addBiaoZhao);
                Vector3 downBegin = itemFrame.position + itemFrame.TransformDirection(0, -objSize.y / 2, addBiaoZhao);
                up = new LineJoint(upBegin, new Vector3(upBegin.x, wangyouDownPoint.y, upBegin.z), true);
                down = new LineJoint(downBegin, new Vector3(downBegin.x, wangzuoUpPoint.y, downBegin.z), true);
                left = new LineJoint(itemFrame.position + itemFrame.TransformDirection(-objSize.x / 2, 0, addBiaoZhao), new Vector3(wangzuoDownPoint.x, start.y, wangzuoDownPoint.z), true);
                right = new LineJoint(itemFrame.position + itemFrame.TransformDirection(objSize.x / 2, 0, addBiaoZhao), new Vector3(wangyouDownPoint.x, start.y, wangyouDownPoint.z), true);
            } else if (currentXNT.GetComponent<FurnitureInfo3D>() != null && currentXNT.GetComponent<FurnitureInfo3D>().GetMyProductDto() != null &&
              currentXNT.GetComponent<FurnitureInfo3D>().GetMyProductDto().onZhuZiGUID != null && currentXNT.GetComponent<FurnitureInfo3D>().GetMyProductDto().onZhuZiGUID.Length > 5) {
                // In the column case the size comes from the product's realSize in the same order
                // as the wall case. The corners come from GetZhuZiMeshV3s, which must return at
                // least four entries: entries 1 and 2 are the lower pair, and 0 and 3 the upper
                // pair.
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("refreshWallSize 3");
                RoomProductDto cclDto = currentXNT.GetComponent<FurnitureInfo3D>().GetMyProductDto();
                float addBiaoZhao = 0.001f;
                string[] sss = cclDto.realSize.Split('_');
                objSize = new Vector3(float.Parse(sss[0]) / 1000, float.Parse(sss[2]) / 1000, float.Parse(sss[1]) / 1000);
                GameObject cCObj = ShareMethods.shareMethods.GetOnZhuZiMeshGObj(cclDto);
                if (cCObj == null) {
                    return;
                }
                wallLineJoint.onWall = true;
                // This branch does not raycast, so start stays at the render bounds centre.
                start = itemBounds.center;
                ray = new Ray(start, start + itemFrame.TransformDirection(Vector3.back * 100));
                itemFrame.position = start;

                Vector3 wangzuoDownPoint = Vector3.zero;
                Vector3 wangyouDownPoint = Vector3.zero;
                Vector3 wangzuoUpPoint = Vector3.zero;
                Vector3 wangyouUpPoint = Vector3.zero;
                List<Vector3> cListMesh = ShareMethods.shareMethods.GetZhuZiMeshV3s(cCObj);
                wangzuoDownPoint = cListMesh[1];
                wangyouDownPoint = cListMesh[2];
                wangzuoUpPoint = cListMesh[0];
                wangyouUpPoint = cListMesh[3];

                Vector3 upBegin = itemFrame.position + itemFrame.TransformDirection(0, objSize.y / 2, addBiaoZhao);
                Vector3 downBegin = itemFrame.position + itemFrame.TransformDirection(0, -objSize.y / 2, addBiaoZhao);
                up = new LineJoint(upBegin, new Vector3(upBegin.x, wangyouDownPoint.y, upBegin.z), true);
                down = new LineJoint(downBegin, new Vector3(downBegin.x, wangzuoUpPoint.y, downBegin.z), true);
                left = new LineJoint(itemFrame.position + itemFrame.TransformDirection(-objSize.x / 2, 0, addBiaoZhao), new Vector3(wangzuoDownPoint.x, start.y, wangzuoDownPoint.z), true);
                right = new LineJoint(itemFrame.position + itemFrame.TransformDirection(objSize.x / 2, 0, addBiaoZhao), new Vector3(wangyouDownPoint.x, start.y, wangyouDownPoint.z), true);
            } else {
                // In the floor or ceiling case, start is currentObj's position, dropped 0.1 below
                // a Celling parent or raised 0.02 otherwise. Each side's midpoint then casts a ray
                // outward.
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("refreshWallSize 4");
                wallLineJoint.onWall = false;
                start = currentObj.transform.position;
                start.y = parentXX.CompareTag("Celling") ? start.y - 0.1f : start.y + 0.02f;

                GameObject newParentDiaoDing = null;
                // For a grouped drag, a new frame with zero local rotation under itemFrame's
                // parent stands in for itemFrame, so the side offsets follow that parent's
                // rotation instead of the item's. It is destroyed at the end of this branch.
                if (isOnZhuZi) {
                    newParentDiaoDing = new GameObject();
                    newParentDiaoDing.transform.parent = itemFrame.parent;
                    newParentDiaoDing.transform.localPosition = itemFrame.localPosition;
                    newParentDiaoDing.transform.localEulerAngles = new Vector3(0, 0, 0);
                    itemFrame = newParentDiaoDing.transform;
                }

                itemFrame.position = start;
                RaycastHit hitUp, hitDown, hitLeft, hitRight;
                // The offsets are rotated with itemFrame, while the ray directions are fixed world
                // forward, back, left and right.
                hitUp = raycastWall(start + itemFrame.TransformDirection(0, 0, objSize.z / 2), Vector3.forward * 100);
                hitDown = raycastWall(start + itemFrame.TransformDirection(0, 0, -objSize.z / 2), Vector3.back * 100);
                hitLeft = raycastWall(start + itemFrame.TransformDirection(-objSize.x / 2, 0, 0), Vector3.left * 100);
                hitRight = raycastWall(start + itemFrame.TransformDirection(objSize.x / 2, 0, 0), Vector3.right * 100);

                Transform hitUpTransform = hitUp.transform;
                Transform hitDownTransform = hitDown.transform;
                Transform hitLeftTransform = hitLeft.transform;
                Transform hitRightTransform = hitRight.transform;

                // These flags persist after return, and drawWallSize reads them on every render.
                IsUp = hitUpTransform != null ? true : false;
                IsDown = hitDownTransform != null ? true : false;
                IsRight = hitRightTransform != null ? true : false;
                IsLeft = hitLeftTransform != null ? true : false;

                up = new LineJoint(itemFrame.position + itemFrame.TransformDirection(0, 0, objSize.z / 2), hitUp.point, IsUp);
                down = new LineJoint(itemFrame.position + itemFrame.TransformDirection(0, 0, -objSize.z / 2), hitDown.point, IsDown);
                left = new LineJoint(itemFrame.position + itemFrame.TransformDirection(-objSize.x / 2, 0, 0), hitLeft.point, IsLeft);
                right = new LineJoint(itemFrame.position + itemFrame.TransformDirection(objSize.x / 2, 0, 0), hitRight.point, IsRight);

                if (newParentDiaoDing != null) {
                    Destroy(newParentDiaoDing);
                }
            }

            // The shared joints are updated the same way as in the boDaXian refresh, and the same
            // four references go back into wallSizeLines.
            wallLineJoint.up.setValue(up);
            wallLineJoint.down.setValue(down);
            wallLineJoint.left.setValue(left);
            wallLineJoint.right.setValue(right);

            wallSizeLines.Add(wallLineJoint.up);
            wallSizeLines.Add(wallLineJoint.down);
            wallSizeLines.Add(wallLineJoint.left);
            wallSizeLines.Add(wallLineJoint.right);
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("refreshWallSize end");

    }

	/// <summary>
	/// Returns the nearest hit along the ray that counts as a wall, or a default RaycastHit when
	/// none does. The Ray constructor normalises dir and RaycastAll(ray) has no distance limit, so
	/// the factor of 100 that callers pass does not cap the range.
	/// </summary>
	private RaycastHit raycastWall(Vector3 start, Vector3 dir) {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("raycastWall start");
        Ray ray = new Ray(start, dir);
        // RaycastAll returns hits in no guaranteed order, so they are sorted by distance and the
        // first match is the nearest wall.
        RaycastHit[] hits = Physics.RaycastAll(ray);
        System.Array.Sort(hits, (a, b) => a.distance.CompareTo(b.distance));
        RaycastHit hitback = new RaycastHit();
        for (int i = 0; i < hits.Length; i++) {
            // Objects with FurnitureInfo3D count only when their proSort maps to the wall or
            // wallparent tag, and one with null dtoParms is passed over. Objects without
            // FurnitureInfo3D count when tagged Wall.
            FurnitureInfo3D cFurnitureInfo3D = hits[i].transform.GetComponent<FurnitureInfo3D>();
            if (cFurnitureInfo3D != null) {
                if (cFurnitureInfo3D.dtoParms != null) {
                    if (TypeManager.getTag(cFurnitureInfo3D.dtoParms.proSort) == "wall" ||
                        TypeManager.getTag(cFurnitureInfo3D.dtoParms.proSort) == "wallparent") {
                        hitback = hits[i];
                        break;
                    }
                }
            } else {
                if (hits[i].transform.CompareTag("Wall")) {
                    hitback = hits[i];
                    break;
                }
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("raycastWall end");
        return hitback;
    }

    /// <summary>
    /// Draws the current segments as red bands with matGL. A side is included only when both its
    /// InBounds check on wallLineJoint and its Is flag pass, so the index j below counts only the
    /// included sides.
    /// </summary>
    void drawWallSize() {
        GL.PushMatrix();
        List<Vector3> v3s = new List<Vector3>();
        if (wallLineJoint.upInBounds() && IsUp) {
            v3s.Add(wallLineJoint.up.begin);
            v3s.Add(wallLineJoint.up.end);
        }
        if (wallLineJoint.downInBounds() && IsDown) {
            v3s.Add(wallLineJoint.down.begin);
            v3s.Add(wallLineJoint.down.end);
        }
        if (wallLineJoint.leftInBounds() && IsLeft) {
            v3s.Add(wallLineJoint.left.begin);
            v3s.Add(wallLineJoint.left.end);
        }
        if (wallLineJoint.rightInBounds() && IsRight) {
            v3s.Add(wallLineJoint.right.begin);
            v3s.Add(wallLineJoint.right.end);
        }
        int count = v3s.Count;
        float OnAndOffWidth = (1.0f / Screen.width) * lineWidth * 0.5f;

        matGL.SetPass(0);
        GL.Color(Color.red);
        GL.Begin(GL.QUADS);

        for (int j = 0; j < count / 2; j++) {//把一对线转换为一个矩形的两条边
            Vector3 d;
            d = new Vector3();
            Vector3 from = new Vector3(v3s[j * 2].x, v3s[j * 2].y, v3s[j * 2].z);
            Vector3 to = new Vector3(v3s[j * 2 + 1].x, v3s[j * 2 + 1].y, v3s[j * 2 + 1].z);
            // On a Wall host, each segment gets two crossed bands: the first offset swaps x and y
            // of the segment direction, the second swaps y and z. A vertical segment from (0,0,0)
            // to (0,2,0) gets offsets along x and then along z. Each band is emitted in both
            // vertex orders, so one face is always front-facing.
            if (parentWall != null && parentWall.CompareTag("Wall")) {
                d = (new Vector3(v3s[j * 2].y, v3s[j * 2].x, v3s[j * 2].z) - new Vector3(v3s[j * 2 + 1].y, v3s[j * 2 + 1].x, v3s[j * 2 + 1].z)).normalized * OnAndOffWidth;
                GL.Vertex(to - d);
                GL.Vertex(to + d);
                GL.Vertex(from + d);
                GL.Vertex(from - d);
                GL.Vertex(from - d);
                GL.Vertex(from + d);
                GL.Vertex(to + d);
                GL.Vertex(to - d);

                d = (new Vector3(v3s[j * 2].x, v3s[j * 2].z, v3s[j * 2].y) - new Vector3(v3s[j * 2 + 1].x, v3s[j * 2 + 1].z, v3s[j * 2 + 1].y)).normalized * OnAndOffWidth;
                GL.Vertex(to - d);
                GL.Vertex(to + d);
                GL.Vertex(from + d);
                GL.Vertex(from - d);
                GL.Vertex(from - d);
                GL.Vertex(from + d);
                GL.Vertex(to + d);
                GL.Vertex(to - d);
            } else {
                // Away from a wall, the offset swaps x and z as in drawLine. The third and fourth
                // included bands are emitted in reversed vertex order.
                d = (new Vector3(v3s[j * 2].z, v3s[j * 2].y, v3s[j * 2].x) - new Vector3(v3s[j * 2 + 1].z, v3s[j * 2 + 1].y, v3s[j * 2 + 1].x)).normalized * OnAndOffWidth;
                if (j == 2 || j == 3) {
                    GL.Vertex(to - d);
                    GL.Vertex(to + d);
                    GL.Vertex(from + d);
                    GL.Vertex(from - d);
                } else {
                    GL.Vertex(from - d);
                    GL.Vertex(from + d);
                    GL.Vertex(to + d);
                    GL.Vertex(to - d);
                }
            }
        }

        GL.End();
        GL.PopMatrix();
    }

    /// <summary>
    /// Draws the twelve edges of the box from min to max as thin red GL lines with matGL, without
    /// the screen-scaled thickness used by drawLine.
    /// </summary>
    void drawObjectBounds( Vector3 min, Vector3 max) {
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
}
