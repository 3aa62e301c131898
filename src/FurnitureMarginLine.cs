/*
 * Draws up to four dimension lines (up, down, left, right) in the 2D plan. Each is built from a
 * prefab under one parent and labelled with a length in millimetres. Selecting a line highlights
 * its label and sends its length to CUserInterface. A typed-back value goes to
 * SetFurnitureDistance, which moves the welded product, or its top-level group, by the difference
 * between the old and new lengths. A second path, SetRangingValue and then SureRaingingValue,
 * moves a furniture object relative to a wall by an entered distance. The paths share
 * currentSelectMargineLine, oldLength (written as a side effect of reading SelectMargineLength),
 * MargineLineIsSelect (which freezes redraws while a line is selected) and RaingingState.
 */
using UnityEngine;

public class FurnitureMarginLine : MonoBehaviour
{
    // 上下左右
    GameObject margineLinePrefab;
    GameObject parentObj;
    /// <summary>
    /// Each side's line is created on its first Set call and reused on later redraws.
    /// </summary>
    GameObject upMarginLine;
    GameObject downMarginLine;
    GameObject leftMarginLine;
    GameObject rightMarginLine;
    /// <summary>
    /// Set only when a line is selected and never cleared, so after deselection it still names the
    /// last selected line.
    /// </summary>
    GameObject currentSelectMargineLine;

    private static FurnitureMarginLine instance;
    /// <summary>
    /// Written only by the SelectMargineLength getter; SetFurnitureDistance uses it as the baseline
    /// the typed length is compared with.
    /// </summary>
    private double oldLength;
    private UILabel label;
    private UITexture uiTexture;
    /// <summary>
    /// These three are stored by SetRangingValue and read back by SureRaingingValue.
    /// </summary>
    private GameObject raingGobj;
    private GameObject wallGobj;
    private GameObject furnitureGobj;
    public FurnitureMarginLine()
    { }
    /// <summary>
    /// Finds or creates the "MargineLine" object, parents it under houseAnchor with an identity
    /// local transform, and adds this component. Unity runs Awake inside AddComponent, so that
    /// lookup under houseAnchor happens after the parenting.
    /// </summary>
    public static FurnitureMarginLine Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject gameObject = GameObject.Find("MargineLine");
                if (gameObject == null)
                {
                    gameObject = new GameObject("MargineLine");
                }
                gameObject.transform.parent = GlobalObject.houseAnchor.transform;
                gameObject.transform.localPosition = Vector3.zero;
                gameObject.transform.localScale = Vector3.one;
                instance = gameObject.AddComponent<FurnitureMarginLine>();
            }
            return instance;
        }
    }
    /// <summary>
    /// While true, SetMarigineLineName returns early, so the selected line's position and label
    /// stay fixed while its value is edited.
    /// </summary>
    bool MargineLineIsSelect
    {
        get;
        set;
    }

    /// <summary>
    /// True from SetRangingValue until SureRaingingValue succeeds or Update hides the panel; while
    /// set, HideLine(false) leaves the highlight and panel alone.
    /// </summary>
    bool RaingingState
    {
        get;
        set;
    }
    /// <summary>
    /// Reads the integer before the first space of the label, so "1235 mm" gives 1235. With no
    /// label or unparsable text it falls back to the collider width times ten, rounded up: a size.x
    /// of 123 gives 1230. The result is also stored in oldLength, and it is 0 with nothing
    /// selected.
    /// </summary>
    double SelectMargineLength
    {
        get
        {
            if (currentSelectMargineLine != null)
            {
                bool state = false;
                string str = null;
                int intValue = 0;
                if (currentSelectMargineLine.GetComponentInChildren<UILabel>() != null)
                {
                    str = currentSelectMargineLine.GetComponentInChildren<UILabel>().text;
                    if (!int.TryParse(str.Split(' ')[0], out intValue))
                    {
                        state = true;
                    }
                }
                else
                {
                    state = true;
                }
                if (state)
                {
                    intValue = Mathf.CeilToInt(currentSelectMargineLine.GetComponent<BoxCollider>().size.x * 10);
                }
                oldLength = intValue;
                return intValue;
            }
            oldLength = 0;
            return 0;
        }
    }
    /// <summary>
    /// Returns an empty string with nothing selected, so the switches on it fall to their default
    /// case.
    /// </summary>
    string SelectName
    {
        get
        {
            if (currentSelectMargineLine != null)
            {
                return currentSelectMargineLine.name;
            }
            return string.Empty;
        }
    }

    /// <summary>
    /// Caches the label it finds; with no selected line it returns the cached one, which is null
    /// before any selection.
    /// </summary>
    public UILabel MargineLineLabel
    {
        get
        {
            if (currentSelectMargineLine != null)
            {
                label = currentSelectMargineLine.GetComponentInChildren<UILabel>();
            }
            return label;
        }
    }
    /// <summary>
    /// The texture under the label acts as the highlight background; only its alpha is changed.
    /// </summary>
    UITexture SelectUITexture
    {
        get
        {
            if (MargineLineLabel != null)
            {
                uiTexture = MargineLineLabel.GetComponentInChildren<UITexture>();
            }
            return uiTexture;
        }
    }
    /// <summary>
    /// Holds the label rotation saved just before SelectLabelBg turns the label, so UnSelectBg can
    /// put it back.
    /// </summary>
    Quaternion SelectQuaternion
    {
        get;
        set;
    }

    // 重置标注线的背景
    private void ResetLabelBg(GameObject go)
    {
        UnSelectBg(upMarginLine);
        UnSelectBg(downMarginLine);
        UnSelectBg(leftMarginLine);
        UnSelectBg(rightMarginLine);
    }

    /// <summary>
    /// For the up and down lines, restores the saved rotation only if this line is the selected
    /// one, since only that label was turned. It then sets the background alpha to 0 and keeps its
    /// colour. It expects a UILabel with a UITexture child under the line.
    /// </summary>
    private void UnSelectBg(GameObject go)
    {
        if (go != null)
        {
            UILabel label = go.GetComponentInChildren<UILabel>();
            switch (go.name)
            {
                case "up":
                case "down":
                    if (go == currentSelectMargineLine)
                    {
                        label.transform.localRotation = SelectQuaternion;
                    }
                    break;
                default:
                    break;
            }
            UITexture uiTexture = label.GetComponentInChildren<UITexture>();
            uiTexture.color = new Color(uiTexture.color.r, uiTexture.color.g, uiTexture.color.b, 0);
        }
    }

    /// <summary>
    /// The up line sits at z 90 and the down line at z -90, so turning their labels by -90 and 90
    /// makes the text read level while selected. The background alpha then goes to 1.
    /// </summary>
    private void SelectLabelBg()
    {
        if (currentSelectMargineLine != null)
        {
            SelectQuaternion = MargineLineLabel.transform.localRotation;
            switch (SelectName)
            {
                case "up":
                    MargineLineLabel.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, -90));
                    break;
                case "down":
                    MargineLineLabel.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 90));
                    break;
                default:
                    break;
            }
            SelectUITexture.color = new Color(SelectUITexture.color.r, SelectUITexture.color.g, SelectUITexture.color.b, 1);
        }
    }

    /// <summary>
    /// Loads the prefab once and finds the parent object under houseAnchor that new lines are added
    /// to.
    /// </summary>
    private void Awake()
    {
        if (margineLinePrefab == null)
        {
            margineLinePrefab = Resources.Load<GameObject>("UnityCore/MargineLine");
        }
        parentObj = ShareMethods.GetSubGameObjectBySubName(GlobalObject.houseAnchor, "MargineLine");
        RaingingState = false;
    }



    /// <summary>
    /// The prefab extends along local +x from its start point, so the z rotation sets the
    /// direction: up 90, down -90, left 180 and right 0.
    /// </summary>
    public void SetUpMarinLine(Vector3 start, Vector3 end, int length)
    {
        if (upMarginLine == null)
        {
            upMarginLine = NGUITools.AddChild(parentObj, margineLinePrefab);
        }
        SetMarigineLineName(start, end, length, upMarginLine, "up", Quaternion.Euler(0, 0, 90));
    }

    public void SetDownMarigneLine(Vector3 start, Vector3 end, int length)
    {
        if (downMarginLine == null)
        {
            downMarginLine = NGUITools.AddChild(parentObj, margineLinePrefab);
        }
        SetMarigineLineName(start, end, length, downMarginLine, "down", Quaternion.Euler(0, 0, -90));
    }

    public void SetLeftMargineLine(Vector3 start, Vector3 end, int length)
    {
        if (leftMarginLine == null)
        {
            leftMarginLine = NGUITools.AddChild(parentObj, margineLinePrefab);
        }
        SetMarigineLineName(start, end, length, leftMarginLine, "left", Quaternion.Euler(0, 0, 180));
    }


    public void SetRightMargineLine(Vector3 start, Vector3 end, int length)
    {
        if (rightMarginLine == null)
        {
            rightMarginLine = NGUITools.AddChild(parentObj, margineLinePrefab);
        }
        SetMarigineLineName(start, end, length, rightMarginLine, "right", Quaternion.Euler(0, 0, 0));
    }

    /// <summary>
    /// Index 0 is up, 1 down, 2 left and 3 right; any other index, or a line not yet created,
    /// changes nothing.
    /// </summary>
    public void Hide(int index, bool state)
    {
        if (upMarginLine != null && index == 0)
        {
            upMarginLine.SetActive(state);
        }
        if (downMarginLine != null && index == 1)
        {
            downMarginLine.SetActive(state);
        }
        if (leftMarginLine != null && index == 2)
        {
            leftMarginLine.SetActive(state);
        }

        if (rightMarginLine != null && index == 3)
        {
            rightMarginLine.SetActive(state);
        }
    }


    /// <summary>
    /// The name is set before MargineLineValue because that method checks for "left" to turn the
    /// label.
    /// </summary>
    void SetMarigineLineName(Vector3 start, Vector3 end, int length, GameObject line, string name, Quaternion quaternion)
    {
        if (MargineLineIsSelect)
        {
            return;
        }
        line.name = name;
        MargineLineValue(start, end, line, quaternion, length);
        SetTriggerCallBack(line);
    }

    /// <summary>
    /// Subscribes only when the object has no UIEventListener yet, so repeated redraws of the same
    /// line do not stack handlers; UIEventListener.Get adds the component.
    /// </summary>
    private void SetTriggerCallBack(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        if (listener == null)
        {
            UIEventListener.Get(go).onSelect += MargineLineSelectCallback;
        }
    }

    /// <summary>
    /// Deselect events are ignored while PanelManger.IsClickOnUGUI is non-empty, so clicking on
    /// UGUI does not drop the selection. On select, reading SelectMargineLength also stores
    /// oldLength, which SetFurnitureDistance later compares against.
    /// </summary>
    void MargineLineSelectCallback(GameObject marginLine, bool state)
    {
        if (!string.IsNullOrEmpty(PanelManger.IsClickOnUGUI) && !state)
        {
            return;
        }
        if (CaculatePanel.Instance != null)
        {
            CaculatePanel.Instance.Close();
        }
        if (currentSelectMargineLine != null)
        {
            ResetLabelBg(currentSelectMargineLine);
        }
        MargineLineIsSelect = state;
        if (state)
        {
            currentSelectMargineLine = marginLine;
            SelectLabelBg();
            CUserInterface.fnSetMargineLine(System.Convert.ToDouble(SelectMargineLength).ToString("0"));
        }
        else
        {
            if (CaculatePanel.Instance != null)
            {
                CaculatePanel.Instance.Close();
            }
            ResetLabelBg(marginLine);
        }

    }

    /// <summary>
    /// Takes a new length in millimetres and moves the object by (new - old) / 10 plan units. The
    /// sign depends on the side: for old 1230 and input 1500, "left" adds 27 to x, "right"
    /// subtracts 27 from x, "down" adds 27 to y and "up" subtracts 27 from y. Every path after the
    /// first guard ends by clearing the highlight and the selection flag.
    /// </summary>
    public void SetFurnitureDistance(string value)
    {
        if (DrawRoomScript.drawRoomScript.weldefenGObj == null)
        {
            return;
        }
        // Non-numeric text is treated as a negative value, and a negative value takes the toast
        // branch instead.
        double inputLength;
        if (!double.TryParse(value, out inputLength))
        {
            inputLength = -1;
        }
        if (inputLength >= 0)
        {
            if (DrawRoomScript.drawRoomScript.weldefenGObj != null)
            {
                RoomProductDto roomProductDto = ShareMethods.GetProductDataByGUID(DrawRoomScript.drawRoomScript.weldefenGObj.name);
                HouseGroupProduct groupProduct = null;
                HouseGroupProduct level1GroupProduct = null;
                // If the product belongs to a group, the whole top-level group is moved instead of
                // the single object.
                ShareMethods.shareMethods.GetProductInGroupAndLevel1Group(roomProductDto.gUID, out groupProduct, out level1GroupProduct);
                if (groupProduct != null)
                {
                    GameObject groupNode2D = ShareMethods.shareMethods.getGroupNodeObjIn2D(level1GroupProduct.GUID);
                    GameObject groupNode3D = ShareMethods.shareMethods.getGroupNodeObjIn3D(level1GroupProduct.GUID);
                    Vector3 groupLocalPosition = groupNode2D.transform.localPosition;
                    float x = groupLocalPosition.x;
                    float y = groupLocalPosition.y;
                    float z = groupLocalPosition.z;
                    switch (SelectName)
                    {
                        case "up":
                            y += (float)((oldLength - inputLength) / 10); ;
                            break;
                        case "down":
                            y += ((float)(inputLength - oldLength)) / 10;
                            break;
                        case "left":
                            x += ((float)(inputLength - oldLength)) / 10;
                            break;
                        case "right":
                            x += ((float)(oldLength - inputLength)) / 10;
                            break;
                        default:
                            break;
                    }
                    Vector3 endP = new Vector3(x, y, z);
                    if (groupNode2D != null)
                    {
                        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("FurnitureFineTuning 2");
                        Vector3 oldPos = groupNode2D.transform.localPosition;
                        groupNode2D.transform.localPosition = endP;
                        // The group's stored coordinate is rewritten as "x_y" from the new 2D
                        // local position.
                        level1GroupProduct.coordinate = groupNode2D.transform.localPosition.x + "_" + groupNode2D.transform.localPosition.y;
                    }


                    if (groupNode3D != null)
                    {
                        // The 3D node takes the 2D x and y divided by exceptNum as its x and z and
                        // keeps its own y.
                        groupNode3D.transform.localPosition = new Vector3(endP.x / ShareMethods.exceptNum, groupNode3D.transform.localPosition.y, endP.y / ShareMethods.exceptNum);
                    }
                    // Redraws the dimension lines for the moved object, falling back to the welded
                    // object when none is current.
                    if (DrawLineTo2D.current.currentDrawLine2DProductObj == null)
                    {
                        DrawLineTo2D.current.currentDrawLine2DProductObj = DrawRoomScript.drawRoomScript.weldefenGObj;
                    }
                    DrawLineTo2D.current.refreshMoveObjBiaoChi(DrawLineTo2D.current.currentDrawLine2DProductObj);
                    DrawLineTo2D.current.refreshWallSize(Vector2.zero);
                }
                else
                {
                    Vector3 endP = DrawRoomScript.drawRoomScript.weldefenGObj.transform.localPosition;
                    float x = endP.x;
                    float y = endP.y;
                    float z = endP.z;
                    switch (SelectName)
                    {
                        case "up":
                            y += (float)((oldLength - inputLength) / 10); ;
                            break;
                        case "down":
                            y += ((float)(inputLength - oldLength)) / 10;
                            break;
                        case "left":
                            x += ((float)(inputLength - oldLength)) / 10;
                            break;
                        case "right":
                            x += ((float)(oldLength - inputLength)) / 10;
                            break;
                        default:
                            break;
                    }
                    Vector3 endPoint = new Vector3(x, y, z);
                    RoomDto roomDto = ShareMethods.GetRoomDtoDataByGUID(roomProductDto.RoomDtoGuid);
                    // Only this single-product branch tests the new point against the room's
                    // walls. A point outside the room shows a toast saying the distance is too
                    // large and the product would be outside the room, and the object is not
                    // moved.
                    bool state = ShareMethods.TriangleInPolygonOuter(roomDto.WallGUIDList, new Vector2(x, y));
                    if (state)
                    {
                        CSencesController.Instance.fnNewAlertCommonToast3DToIOS("输入距离过大，导致产品在房间外，请重新输入", 0);
                    }
                    else
                    {

                        DrawRoomScript.drawRoomScript.weldefenGObj.transform.localPosition = endPoint;
                        if (DrawLineTo2D.current.currentDrawLine2DProductObj == null)
                        {
                            DrawLineTo2D.current.currentDrawLine2DProductObj = DrawRoomScript.drawRoomScript.weldefenGObj;
                        }
                        DrawLineTo2D.current.refreshMoveObjBiaoChi(DrawLineTo2D.current.currentDrawLine2DProductObj);
                        DrawLineTo2D.current.refreshWallSize(Vector2.zero);
                    }
                }
            }
        }
        else
        {
            // Negative or unparsable input shows a toast asking for a correct distance, and
            // nothing is moved.
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("请输入正确的距离", 0);
        }
        ResetLabelBg(currentSelectMargineLine);
        MargineLineIsSelect = false;
    }

    /// <summary>
    /// Does something only while a line is selected. It closes the calculator panel, clears the
    /// highlight and ends the selection.
    /// </summary>
    public void unSelected()
    {
        if (MargineLineIsSelect)
        {
            if (CaculatePanel.Instance != null)
            {
                CaculatePanel.Instance.Close();
            }
            if (currentSelectMargineLine != null)
            {
                ResetLabelBg(currentSelectMargineLine);
            }
            MargineLineIsSelect = false;
        }
    }

    /// <summary>
    /// Both points are converted into houseAnchor local space, and the distance ignores z. For a
    /// local distance of 123.47, pointDistance is 1234.7 and the width is (int)1234.7 / 10 = 123.
    /// The label reads "1235 mm" because ToString("0") rounds.
    /// </summary>
    void MargineLineValue(Vector3 start, Vector3 end, GameObject go, Quaternion theta, int width)
    {
        Vector3 _start = GlobalObject.houseAnchor.transform.InverseTransformPoint(start);
        Vector3 _end = GlobalObject.houseAnchor.transform.InverseTransformPoint(end);

        double pointDistance = Vector2.Distance(_start, _end) * 10;

        go.transform.localPosition = _start;
        UISprite sprite = go.GetComponent<UISprite>();
        BoxCollider boxCollider = sprite.GetComponent<BoxCollider>();
        sprite.width = (int)pointDistance / 10;
        // The collider matches the sprite's length and is 20 units tall, centred on the sprite.
        boxCollider.size = new Vector3(sprite.width, 20, 0);
        boxCollider.center = new Vector3(sprite.width / 2f, sprite.height / 2f, 0);
        UILabel label = sprite.GetComponentInChildren<UILabel>();
        Vector3 localPosition = label.transform.localPosition;
        // The left line is rotated 180, so its label is turned -180 to keep the text level.
        if (go.name.Equals("left"))
        {
            label.transform.localRotation = Quaternion.Euler(0, 0, -180);
        }
        // pointDistance / 20 equals half the local distance, which places the label at the
        // midpoint; z -10 keeps it in front of the line.
        label.transform.localPosition = new Vector3((float)pointDistance / 20, localPosition.y, -10);
        label.text = System.Convert.ToDouble(pointDistance).ToString("0") + " mm";

        go.transform.localRotation = theta;
    }


    /// <summary>
    /// Draws the line for side i (0 up, 1 down, 2 left, 3 right). It then shows every existing
    /// line, which also reveals any line hidden through Hide.
    /// </summary>
    public void SetArrowAndPoint(int i, Vector3 startP, Vector3 endP, Vector3 center, int width)
    {
        switch (i)
        {
            case 0:
                SetUpMarinLine(startP, endP, width);
                break;
            case 1:
                SetDownMarigneLine(startP, endP, width);
                break;
            case 2:
                SetLeftMargineLine(startP, endP, width);
                break;
            case 3:
                SetRightMargineLine(startP, endP, width);
                break;
            default:
                break;
        }
        HideLine(true);
    }

    /// <summary>
    /// Hiding clears the highlight and closes the open calculator panel, but only when no ranging
    /// is in progress and WallSizeController is not selecting.
    /// </summary>
    public void HideLine(bool state)
    {
        if (upMarginLine != null)
        {
            upMarginLine.SetActive(state);
        }
        if (downMarginLine != null)
        {
            downMarginLine.SetActive(state);
        }
        if (leftMarginLine != null)
        {
            leftMarginLine.SetActive(state);
        }
        if (rightMarginLine != null)
        {
            rightMarginLine.SetActive(state);
        }
        if (!state && !RaingingState && !WallSizeController.Instance.SelectState)
        {
            ResetLabelBg(currentSelectMargineLine);
            if (CaculatePanel.Instance != null && CaculatePanel.Instance.gameObject.activeSelf)
            {
                CaculatePanel.Instance.Close();
            }
        }
    }

    /// <summary>
    /// Sends the ranging sprite's width times ten as the current distance, the same scale the
    /// dimension labels use.
    /// </summary>
    public void SetRangingValue(GameObject wall, GameObject furniture, GameObject raingingGame)
    {
        RaingingState = true;
        raingGobj = raingingGame;
        wallGobj = wall;
        furnitureGobj = furniture;
        float length = raingingGame.GetComponentInChildren<UISprite>().width;
        string valueStr = (length * 10).ToString();
        CUserInterface.fnSetFurnitureAndWallDistance(valueStr);
    }

    /// <summary>
    /// Does nothing if no furniture is stored or the value is not a number. The entered value is
    /// divided by ShareMethods.furnitureScale to get plan units.
    /// </summary>
    public void SureRaingingValue(string value)
    {
        float valueFloat = 0;
        if (furnitureGobj != null && float.TryParse(value, out valueFloat))
        {
            float moveValue = float.Parse(value) / ShareMethods.furnitureScale;
            float coverUIwidth;
            float coverUIheight = 0;
            ZFTools.ReCaculateFurnitureSize(furnitureGobj, out coverUIwidth, out coverUIheight);
            var originalObjPos = furnitureGobj.transform.localPosition;
            Vector2 originalPos = Vector2.zero;
            Vector2 collisionPos = Vector2.zero;
            DrawLineTo2D.current.FurnitureDistanceFloor(furnitureGobj, wallGobj, out originalPos, out collisionPos);

            Vector2 targetPos = Vector2.MoveTowards(originalPos, collisionPos, moveValue);
            var endPos = Vector2.zero;
            float xDis = System.Math.Abs(collisionPos.x - originalObjPos.x);
            float yDis = System.Math.Abs(collisionPos.y - originalObjPos.y);
            float finalX = 0;
            float finalY = 0;
            // When the collision point lines up with the furniture in x (within 0.1), only y
            // changes. The furniture centre goes moveValue plus half its height past originalPos,
            // on the side it is on now. With originalPos.y 100, a furniture y of 80, moveValue 20
            // and height 30, finalY is 100 - 20 - 15 = 65.
            if (xDis < 0.1f)
            {
                finalX = originalObjPos.x;
                if (originalObjPos.y < originalPos.y)
                {
                    finalY = originalPos.y - moveValue - coverUIheight / 2;
                }
                else
                    finalY = originalPos.y + moveValue + coverUIheight / 2;
                endPos = new Vector2(finalX, finalY);
            }
            else if (yDis < 0.1f)
            {
                finalY = originalObjPos.y;
                if (originalObjPos.x < originalPos.x)
                {
                    finalX = originalPos.x - moveValue - coverUIwidth / 2;
                }
                else
                    finalX = originalPos.x + moveValue + coverUIwidth / 2;
                endPos = new Vector2(finalX, finalY);
            }
            else
            {
                // Otherwise MoveTowards steps from originalPos toward collisionPos by moveValue,
                // stopping at collisionPos. The furniture is shifted by that target's offset from
                // collisionPos.
                finalX = targetPos.x;
                finalY = targetPos.y;
                targetPos = new Vector2(finalX, finalY);

                endPos = targetPos - collisionPos + new Vector2(originalObjPos.x, originalObjPos.y);

            }


            Vector3 endPoint = new Vector3(endPos.x, endPos.y, originalObjPos.z);
            furnitureGobj.transform.localPosition = endPoint;
            RaingingState = false;
            DrawLineTo2D.current.refreshMoveObjBiaoChi(furnitureGobj);
        }
    }

    /// <summary>
    /// Solves the line through two points for x at a given y. For (1,3) and (2,5), K is 2 and B is
    /// 1, so y 7 gives x 3. A K of 0 gives an infinite or NaN result rather than an exception.
    /// </summary>
    private double binaryEquationGetX(float x1, float y1, float x2, float y2, double y)
    {
        var KB = KBValue(x1, y1, x2, y2);
        float K = KB.x;
        float B = KB.y;
        return (y - B) / K;
    }
    /// <summary>
    /// Gives the slope K and intercept B of y = Kx + B through the two points. Equal x values
    /// divide by zero in float, giving infinity or NaN.
    /// </summary>
    private Vector2 KBValue(float x1, float y1, float x2, float y2)
    {
        float K = (y1 - y2) / (x1 - x2);
        float B = (x1 * y2 - x2 * y1) / (x1 - x2);

        return new Vector2(K, B);
    }
    /// <summary>
    /// When the calculator panel is open, the pointer is not on UGUI and leftDragPointObj is
    /// inactive, it hides the panel and ends any ranging.
    /// </summary>
    private void Update()
    {
        if (CaculatePanel.Instance != null && string.IsNullOrEmpty(PanelManger.IsClickOnUGUI))
        {
            if (CaculatePanel.Instance.gameObject.activeSelf && !GlobalObject.leftDragPointObj.activeSelf)
            {
                CaculatePanel.Instance.gameObject.SetActive(false);
                RaingingState = false;
            }
        }
    }
}
