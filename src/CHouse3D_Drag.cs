/*
 * Turns pointer drags in the 3D room view into moves of furniture, groups, doors, windows, holes,
 * custom images, boDaXian lines, ceiling partitions, lights and a QuanJingXiangJi marker, then
 * writes the results back into the room data and the 2D plan. Each kind has a begin, update and
 * end call. Begin picks the target, turns off camera orbit and fixes a drag plane (v1, v2, v3)
 * plus a grip offset. Update casts the camera-through-pointer line onto that plane, and end saves
 * coordinates and restores orbit. The target fields, raytag, lastPosition and the _curMove*
 * records are shared between the three calls, so update and end only act after a matching begin.
 * Openings are kept on their wall by isInRoomWall and setDoorTransform, and small items are lifted
 * onto the products beneath them by onDragMoveUpdateSetAdsorbentMesh.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Dest.Math;
using System.Linq;
using Newtonsoft.Json;

/// <summary>
/// Scene component reached through the static current field; its input layer calls the
/// begin/update/end triples below with a finger index and screen position, and it keeps drag state
/// between those calls in instance fields and a few statics.
/// </summary>
public class CHouse3D_Drag : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so an instance that wakes later replaces the earlier one as the shared
    /// entry point.
    /// </summary>
    public static CHouse3D_Drag current;

    /// <summary>
    /// True from a begin call that accepted a target until the matching end; the furniture update
    /// does nothing while it is false.
    /// </summary>
    [HideInInspector]
    public bool isDrag = false;
    /// <summary>
    /// Last drag-plane target used by the delta-based moves (PinHua items, groups, boDaXian). An x
    /// of -5000 is the marker for "unset": the next update adopts its own point as the start, so
    /// its first delta is zero.
    /// </summary>
    public static Vector3 lastPosition = Vector3.zero;

    /// <summary>
    /// Helper created by begin for items and groups placed through a coordinate string. It shares
    /// currentObj's parent, so its localPosition times exceptNum is the coordinate; it collects
    /// every drag delta, and OnDragMoveEnd destroys it.
    /// </summary>
    private GameObject tempPinHuaObj;

    /// <summary>
    /// Transform that is actually moved; it can be the hit object, its grandparent, or the object
    /// selected in DrawWallSizeInfo.
    /// </summary>
    private Transform currentObj = null;
    private Vector3 objPoint = Vector3.zero;

    /// <summary>
    /// l1 is the camera position and l2 a world point under the pointer; together they form the
    /// pick line intersected with the drag plane.
    /// </summary>
    private Vector3 l1;
    private Vector3 l2;
    /// <summary>
    /// v1, v2 and v3 span the drag plane chosen at begin; update intersects every new pick line
    /// with this same plane, so the plane does not follow the object.
    /// </summary>
    private Vector3 v1;
    private Vector3 v2;
    private Vector3 v3;
    /// <summary>
    /// For plane drags this is object position minus the first plane hit, so the grabbed point
    /// stays under the pointer. For ceiling partition drags it instead holds the previous l2, the
    /// baseline for the next movement.
    /// </summary>
    private Vector3 mouseOffset;

    /// <summary>
    /// Cleared at the end of every furniture drag that gets past the null checks.
    /// </summary>
    public static bool isTriggerStay = false;

    /// <summary>
    /// Object whose FurnitureInfo3D or group name drives update and end; update returns as soon as
    /// it is null.
    /// </summary>
    private GameObject currentXNT = null;
    /// <summary>
    /// Lower-cased tag that selects the update and end branch: "untagged" for free floor moves,
    /// "wall" for products tied to a wall or ZhuZi, "customimage", "ceilingpartition", "bodaxian",
    /// and the literal MyLightTag or QuanJingXiangJi set by their own begin calls.
    /// </summary>
    private string raytag = string.Empty;
    /// <summary>
    /// Empty scene object made once in Awake and exposed to other scripts; nothing in this class
    /// moves it.
    /// </summary>
    public static GameObject tmpTransform = null;

    private Vector3 wallPoint = Vector3.zero;
    /// <summary>
    /// Copy of the dragged record's realSize string taken at begin.
    /// </summary>
    private string realSize;

    /// <summary>
    /// The _curMove* fields hold the data record being dragged. Begin fills the one that matches
    /// FurnitureInfo3D.myType, and end sets all four back to null.
    /// </summary>
    private RoomProductDto _curMovePro = null;
    private GameObject _curMoveProGObj = null;
    /// <summary>
    /// Footprint length and width read from the moved object's box collider at begin;
    /// getOverLapProduct multiplies them by exceptNum.
    /// </summary>
    private float _curMoveProGObjLength = 0f;
    private float _curMoveProGObjWidth = 0f;
    private RoomWallDoorDto _curMoveDoor = null;
    private RoomWallWindowDto _curMoveWin = null;
    private RoomWallHoleDto _curMoveHole = null;
    /// <summary>
    /// Wall carrying the dragged opening or wall product; isInRoomWall and setDoorTransform read
    /// its start and end points and length.
    /// </summary>
    private RoomWallDto _curWall = null;
    /// <summary>
    /// Set when the dragged product has a BeddingGUID of more than five characters. Update then
    /// moves the bedding's 3D object along x and z with the product while keeping its own height.
    /// </summary>
    private bool isBeddingInBed = false;
    private RoomProductDto cBeddingInBedDto = null;
    private GameObject cBeddingInBedObj3D = null;
    private GameObject cBeddingInBedObj2D = null;
    private GameObject onPressDownGameobject = null;
    /// <summary>
    /// Local position of the opening's root (the hit's grandparent) at begin; setDoorTransform puts
    /// the object back there when the final position fails its checks.
    /// </summary>
    private Vector3 doorWinHoleOldV3 = Vector3.zero;
    /// <summary>
    /// World-space ends of the bottom edge of the ZhuZi face a product is attached to, from mesh
    /// vertices 0 and 3; isInRoomWall tests candidates against this segment.
    /// </summary>
    private Vector3 dragOnZhuZimesh0 = Vector3.zero;
    private Vector3 dragOnZhuZimesh3 = Vector3.zero;
    /// <summary>
    /// Height range allowed for a ZhuZi-mounted product: the y of face vertex 0 as minimum and of
    /// vertex 1 as maximum.
    /// </summary>
    private float dragOnZhuZiMinY = 0f;
    private float dragOnZhuZiMaxY = 0f;
    /// <summary>
    /// Counts adsorb calls; the full overlap and raycast check runs on every 15th call and then
    /// resets the count to 0.
    /// </summary>
    private int FrameCoount = 0;
    /// <summary>
    /// Height found by the last full adsorb check; it is reapplied on the calls in between so the
    /// item keeps its height until the next check.
    /// </summary>
    private float PosHeight = 0f;


    #region 脚本事件

    /// <summary>
    /// Registers this instance as current and creates the tmpTransform helper; each Awake creates a
    /// new helper object.
    /// </summary>
    void Awake()
    {
        current = this;

        tmpTransform = new GameObject();
        tmpTransform.name = "_tmp_Transform";
    }

    void Start()
    {

    }

    void OnEnable()
    {

    }

    void OnDisable()
    {

    }

    void OnGUI()
    {
      
    }

    #endregion


    #region 移动拖拽对象处理(例如：窗户/门/角机/照射坐便器/地台糟/于法...)

    /// <summary>
    /// Chooses the drag target for a hit object and prepares the drag plane and grip offset.
    /// Branches are tried in this order: Furniture-tagged objects (or default door, window and
    /// YaKou objects when both provider types are 1), then CustomImage, then an already selected
    /// boDaXian object. Afterwards, in ceiling editing state, a selected ceiling partition replaces
    /// whatever was chosen. Only a branch whose checks all pass sets isDrag, and every early return
    /// leaves it unset, so the following update calls do nothing.
    /// </summary>
    public void OnDragMoveBegin(int fingerIndex, Vector2 fingerPos, GameObject hitGObj)
    {
        // While either lock flag is on, begin returns before clearing anything, so the fields keep
        // whatever the previous drag left.
        ShareMethods.shareMethods.AddLogStrMessage("OnDragMoveBegin start");
        //断电情况下  不能移动任何3D产品
        if (CSencesController.Instance.IsLock3D || CSencesController.Instance.IsLock2Dand3D)
        {
            
            return;
        }
        // Target state is cleared before any test, so a begin that finds nothing leaves update
        // with no object to move.
        this.currentObj = null;
        this.currentXNT = null;
        this.raytag = null;
        // isEnabled is a static switch shared by all instances; when false, begin, update and end
        // for furniture do nothing.
        if (CHouse3D_Drag.isEnabled)
        {
            if (hitGObj != null)
            {
                // With basicsProviderType and ProviderType both 1, default door, window and YaKou
                // objects take the furniture path; for other provider types only Furniture-tagged
                // objects do.
                if (hitGObj.transform.CompareTag("Furniture") || (ShareMethods.currentProgramData.basicsProviderType == 1 && ShareMethods.currentProgramData.ProviderType == 1 && (
                    hitGObj.CompareTag("3DDefaultYaKouTag") || hitGObj.CompareTag("3DDefaultWinTag") || hitGObj.CompareTag("3DDefaultDoorTag"))))
                {
                    ShareMethods.shareMethods.AddLogStrMessage("OnDragMoveBegin hit.transform tag Furniture");
                    // A hit without FurnitureInfo3D falls through this branch without starting a
                    // drag.
                    FurnitureInfo3D fi = hitGObj.GetComponent<FurnitureInfo3D>();
                    bool isGroupProduct = false;
                    if (fi != null)
                    {

                        // The product record is found through the GUID stored on the component; a
                        // missing record skips the group test and the PinHua test below.
                        RoomProductDto cRoomProDto = ShareMethods.GetProductDataByGUID(fi.myProGUID);
                        if (cRoomProDto != null)
                        {
                            ShareMethods.shareMethods.AddLogStrMessage("OnDragMoveBegin cRoomProDto =" + cRoomProDto.gUID);
                            HouseGroupProduct cHouseGroupProduct = null;
                            HouseGroupProduct cHouseLeve1GroupLast = null;
                            //匹配组合产品
                            if (cRoomProDto != null)
                            {
                                // Fills both out values; only the level-1 group result decides
                                // whether the whole group is dragged instead of the single
                                // product.
                                ShareMethods.shareMethods.GetProductInGroupAndLevel1Group(cRoomProDto.gUID, out cHouseGroupProduct, out cHouseLeve1GroupLast);
                            }
                            // In a group drag the mover is whatever DrawWallSizeInfo currently
                            // selects, not the hit object, so with no selection the drag is
                            // refused.
                            if (cHouseLeve1GroupLast != null)
                            {
                                ShareMethods.shareMethods.AddLogStrMessage("OnDragMoveBegin cHouseLeve1GroupLast!=null");
                                if (DrawWallSizeInfo.current.currentObj == null)
                                {
                                    return;
                                }
                                this.currentObj = DrawWallSizeInfo.current.currentObj.transform;
                                // The helper starts at the group's stored coordinate divided by
                                // exceptNum, at the mover's current height. Example with exceptNum
                                // 100: coordinate "1200_800" gives local position (12, y, 8).
                                // Update moves the helper by each delta and copies its x and z to
                                // the mover.
                                tempPinHuaObj = new GameObject();
                                tempPinHuaObj.transform.parent = currentObj.transform.parent;
                                // float.Parse uses the current culture and throws on a malformed
                                // part; a coordinate without "_" throws when index 1 is read.
                                float X = float.Parse(cHouseLeve1GroupLast.coordinate.Split('_')[0]);
                                float Z = float.Parse(cHouseLeve1GroupLast.coordinate.Split('_')[1]);
                                tempPinHuaObj.transform.localPosition = new Vector3(X / ShareMethods.exceptNum, currentObj.transform.localPosition.y, Z / ShareMethods.exceptNum);
                                tempPinHuaObj.transform.localScale = new Vector3(1, 1, 1);
                                this.currentXNT = DrawWallSizeInfo.current.currentObj;
                                // The selected object's own tag becomes raytag; update recognises
                                // the group by currentXNT's name rather than by this tag.
                                this.raytag = currentObj.transform.tag.ToLower();

                                // Orbit is switched off so the same pointer motion does not also
                                // turn the camera; every end call switches it back on.
                                GlobalObject.camera3D.GetComponent<TBOrbit>().enabled = false;
                                (GlobalObject.camera3D).gameObject.GetComponent<TBOrbit>().isrotate = false;
                                v1 = currentObj.transform.position;
                                // v2 and v3 lie 10 units along the mover's local axes. Right plus
                                // up gives a vertical plane for items whose parentTag is wall or
                                // wallparent; right plus forward gives a horizontal plane
                                // otherwise.
                                v2 = currentObj.transform.position + currentObj.TransformDirection(Vector3.right * 10f);
                                if (fi.parentTag.ToLower() == "wall" || fi.parentTag.ToLower() == "wallparent")
                                {
                                    v3 = DrawWallSizeInfo.current.currentObj.transform.position + currentObj.TransformDirection(Vector3.up * 10f);
                                }
                                else
                                    v3 = DrawWallSizeInfo.current.currentObj.transform.position + currentObj.TransformDirection(Vector3.forward * 10f);
                                l1 = (GlobalObject.camera3D).transform.position;

                                // ScreenToWorldPoint with z = 100 gives the world point 100 units
                                // in front of the camera under the pointer, so l1 to l2 runs along
                                // the pick ray.
                                l2 = GlobalObject.camera3D.ScreenToWorldPoint(new Vector3(fingerPos.x, fingerPos.y, 100));

                                // Point where the pick line meets the drag plane. Storing position
                                // minus this point lets update place the object at hit + offset,
                                // so it does not jump to the pointer.
                                Vector3 intersection = DrawRoomScript.drawRoomScript.shareMathD.getLinePlanePoint(l1, l2, v1, v2, v3);
                                mouseOffset = currentObj.transform.position - intersection;
                                // The unset marker makes the first update take its own point as
                                // the start, so the group does not jump.
                                lastPosition = new Vector3(-5000, 0, 0);

                                isDrag = true;
                                // Marks the group path as taken, so the single-product paths below
                                // are skipped.
                                isGroupProduct = true;


                            }
                        }
                        if (!isGroupProduct)
                        {
                            ShareMethods.shareMethods.AddLogStrMessage("OnDragMoveBegin !isGroupProduct");
                            // PinHua items move through their coordinate, the same way as groups,
                            // and only when the selected object is the hit object itself (compared
                            // by name).
                            if (cRoomProDto != null && ShareMethods.shareMethods.CheckRoomProductIsPinHua(cRoomProDto))
                            {
                                if (DrawWallSizeInfo.current.currentObj == null)
                                {
                                    return;
                                }
                                if (hitGObj == null)
                                {
                                    return;
                                }
                                if (DrawWallSizeInfo.current.currentObj.name != hitGObj.name)
                                {
                                    return;
                                }
                                ShareMethods.shareMethods.AddLogStrMessage("OnDragMoveBegin CheckRoomProductIsPinHua cRoomProDto.coordinate = " + cRoomProDto.coordinate);
                                // A coordinate without "_" prepares no plane, but the code after
                                // this block still turns off orbit and may start the drag through
                                // the myType switch.
                                if (cRoomProDto.coordinate.Contains("_"))
                                {
                                    float X = float.Parse(cRoomProDto.coordinate.Split('_')[0]);
                                    float Z = float.Parse(cRoomProDto.coordinate.Split('_')[1]);
                                    this.currentObj = DrawWallSizeInfo.current.currentObj.transform;
                                    tempPinHuaObj = new GameObject();
                                    tempPinHuaObj.transform.parent = currentObj.transform.parent;
                                    // Same placement rule as for groups: the coordinate divided by
                                    // exceptNum, at the mover's current height.
                                    tempPinHuaObj.transform.localPosition = new Vector3(X / ShareMethods.exceptNum, currentObj.transform.localPosition.y, Z / ShareMethods.exceptNum);
                                    tempPinHuaObj.transform.localScale = new Vector3(1, 1, 1);
                                    this.currentXNT = DrawWallSizeInfo.current.currentObj;
                                    this.raytag = currentObj.transform.tag.ToLower();

                                    v1 = currentObj.transform.position;
                                    v2 = currentObj.transform.position + currentObj.TransformDirection(Vector3.right * 10f);
                                    if (fi.parentTag.ToLower() == "wall" || fi.parentTag.ToLower() == "wallparent")
                                    {
                                        v3 = DrawWallSizeInfo.current.currentObj.transform.position + currentObj.TransformDirection(Vector3.up * 10f);
                                    }
                                    else
                                        v3 = DrawWallSizeInfo.current.currentObj.transform.position + currentObj.TransformDirection(Vector3.forward * 10f);
                                    l1 = (GlobalObject.camera3D).transform.position;

                                    l2 = GlobalObject.camera3D.ScreenToWorldPoint(new Vector3(fingerPos.x, fingerPos.y, 100));

                                    Vector3 intersection = DrawRoomScript.drawRoomScript.shareMathD.getLinePlanePoint(l1, l2, v1, v2, v3);
                                    mouseOffset = currentObj.transform.position - intersection;
                                    lastPosition = new Vector3(-5000, 0, 0);
                                }
                            }
                            else if(fi != null)
                            {
                                ShareMethods.shareMethods.AddLogStrMessage("OnDragMoveBegin furData !=null");
                                RoomProductDto cRoomProData = ShareMethods.GetProductDataByGUID(fi.myProGUID);
                                // Product parameters are fetched by productID and cached on the
                                // component the first time this path needs them.
                                if (fi.dtoParms == null && cRoomProData != null)
                                {
                                    fi.dtoParms = CSencesController.Instance.fnGetProducts(cRoomProData.productID);
                                }
                                if (DrawWallSizeInfo.current.currentObj == null)
                                {
                                    return;
                                }
                                //拖拽多个相同墙面上的产品(例如：一个柜子的上面的一些产品都可以拖动柜子)
                                if (DrawWallSizeInfo.current.currentObj != null && hitGObj != null && hitGObj.transform.parent != null && hitGObj.transform.parent.parent != null)
                                {
                                    if (ShareMethods.curDeviceType == MyDeviceType.iPad || ShareMethods.curDeviceType ==  MyDeviceType.MacOS || ShareMethods.curDeviceType == MyDeviceType.Windows)
                                    {
                                        if (DrawWallSizeInfo.current.currentObj.name != hitGObj.transform.parent.parent.name)
                                        {
                                            return;
                                        }
                                    } else if (DrawWallSizeInfo.current.currentObj.transform.parent != null && DrawWallSizeInfo.current.currentObj.transform.parent.parent != null)
                                    {
                                        if (DrawWallSizeInfo.current.currentObj.transform.parent.parent.name != hitGObj.transform.parent.parent.name)
                                        {
                                            return;
                                        }
                                    } else if(DrawWallSizeInfo.current.currentObj.transform.parent == null || DrawWallSizeInfo.current.currentObj.transform.parent.parent == null)
                                    {
                                        if (DrawWallSizeInfo.current.currentObj.name != hitGObj.transform.parent.parent.name)
                                        {
                                            return;
                                        }
                                    }
                                   
                                }
                                // The mover is the hit's grandparent, and the great-grandparent's
                                // tag picks the update branch. With fewer ancestors, currentObj
                                // stays null and update returns without moving anything.
                                if (hitGObj.transform.parent != null && hitGObj.transform.parent.parent != null && hitGObj.transform.parent.parent.parent != null)
                                {
                                    ShareMethods.shareMethods.AddLogStrMessage("OnDragMoveBegin set currentObj begin");
                                    this.currentObj = hitGObj.transform.parent.parent.transform;
                                    this.raytag = hitGObj.transform.parent.parent.parent.tag.ToLower();
                                    // Plain furniture uses the absolute hit + offset move in
                                    // update, so lastPosition only records the start position.
                                    lastPosition = currentObj.position;
                                    // The plane passes through the hit child's position but takes
                                    // its orientation from the mover's axes.
                                    v1 = hitGObj.transform.position;
                                    v2 = hitGObj.transform.position + currentObj.TransformDirection(Vector3.right * 10f);
                                    if (fi.parentTag.ToLower() == "wall" || fi.parentTag.ToLower() == "wallparent")
                                    {
                                        v3 = hitGObj.transform.position + currentObj.TransformDirection(Vector3.up * 10f);
                                    }
                                    else
                                        v3 = hitGObj.transform.position + currentObj.TransformDirection(Vector3.forward * 10f);
                                    l1 = (GlobalObject.camera3D).transform.position;

                                    l2 = GlobalObject.camera3D.ScreenToWorldPoint(new Vector3(fingerPos.x, fingerPos.y, 100));

                                    Vector3 intersection = DrawRoomScript.drawRoomScript.shareMathD.getLinePlanePoint(l1, l2, v1, v2, v3);
                                    mouseOffset = currentObj.transform.position - intersection;
                                    // Products on a ZhuZi record the face they are attached to. A
                                    // GUID of five characters or fewer counts as none; the same
                                    // length rule is used below for wallGUID and BeddingGUID.
                                    if(fi.GetMyProductDto() != null &&  fi.GetMyProductDto().onZhuZiGUID != null && fi.GetMyProductDto().onZhuZiGUID.Length > 5)
                                    {
                                        RoomProductDto productDto = fi.GetMyProductDto();
                                        GameObject ZhuZi = ShareMethods.GetProduct3DGObj(productDto.onZhuZiGUID);
                                        if(ZhuZi != null)
                                        {
                                            GameObject ZhuZimesh = ShareMethods.GetSubGameObjectBySubName(ZhuZi.transform.GetChild(0).gameObject, productDto.onZhuZiMeshName);
                                            if(ZhuZimesh != null)
                                            {
                                                // The face is taken out of the hierarchy while its
                                                // vertices are read, and is then placed directly
                                                // under the ZhuZi's first child.
                                                ZhuZimesh.transform.parent = null;
                                                Mesh zhuZiMe = ZhuZimesh.GetComponent<MeshFilter>().mesh;
                                                // Vertices 0 and 3 give the bottom edge and vertex 1
                                                // the top height, so the face mesh needs at least
                                                // four vertices in that order.
                                                dragOnZhuZimesh0 = ZhuZimesh.transform.TransformPoint(zhuZiMe.vertices[0]);
                                                Vector3 dragOnZhuZimesh1 = ZhuZimesh.transform.TransformPoint(zhuZiMe.vertices[1]);
                                                dragOnZhuZimesh3 = ZhuZimesh.transform.TransformPoint(zhuZiMe.vertices[3]);
                                                ZhuZimesh.transform.parent = ZhuZi.transform.GetChild(0);
                                                dragOnZhuZiMinY = dragOnZhuZimesh0.y;
                                                dragOnZhuZiMaxY = dragOnZhuZimesh1.y;

                                            }
                                        }
                                    }
                                    ShareMethods.shareMethods.AddLogStrMessage("OnDragMoveBegin set currentObj end");
                                }

                            }

                            // Reached for every non-group furniture hit, including cases where the
                            // PinHua or ancestor checks above prepared no plane.
                            GlobalObject.camera3D.GetComponent<TBOrbit>().enabled = false;
                            (GlobalObject.camera3D).gameObject.GetComponent<TBOrbit>().isrotate = false;

                            ShareMethods.shareMethods.AddLogStrMessage("OnDragMoveBegin get currentXNT");
                            // currentXNT is always the hit object here, while currentObj may be
                            // its grandparent or the selected object.
                            this.currentXNT = hitGObj;
                            if (currentXNT.GetComponent<BoxCollider>() != null)
                            {
                                // The hit object's box collider is switched on for the drag.
                                currentXNT.GetComponent<BoxCollider>().enabled = true;
                            }

                            FurnitureInfo3D cFurnitureInfo3D = currentXNT.GetComponent<FurnitureInfo3D>(); ;
                            if (cFurnitureInfo3D != null)
                            {
                                ShareMethods.shareMethods.AddLogStrMessage("OnDragMoveBegin fi.myType = " + cFurnitureInfo3D.myType);
                                // myType selects the record kind: 0 product, 1 door, 2 window, 3
                                // hole. Any other value starts no drag.
                                switch (cFurnitureInfo3D.myType)
                                {
                                    case 0:
                                        // Record and 3D object are both found by the component's
                                        // GUID; the footprint size is read once here and reused by
                                        // every adsorb check.
                                        _curMovePro = ShareMethods.GetProductDataByGUID(cFurnitureInfo3D.myProGUID);
                                        _curMoveProGObj = ShareMethods.GetProduct3DGObj(cFurnitureInfo3D.myProGUID);
                                        CHouse2D.cHouse2D.GetProBoxcolliderMinAndMaxPoint(_curMoveProGObj, out _curMoveProGObjLength, out _curMoveProGObjWidth);
                                        if (_curMovePro != null)
                                        {
                                            // Products tied to a wall or ZhuZi switch raytag to
                                            // "wall", so update uses the
                                            // move-then-setDoorTransform branch instead of the
                                            // free floor move.
                                            if (_curMovePro.wallGUID != null && _curMovePro.wallGUID.Length > 5)
                                            {
                                                raytag = "wall";
                                                _curWall = ShareMethods.GetWallDataByGUID(_curMovePro.wallGUID);
                                            }
                                            else if (_curMovePro.onZhuZiGUID != null && _curMovePro.onZhuZiGUID.Length > 5)
                                            {
                                                raytag = "wall";
                                            }

                                            realSize = _curMovePro.realSize;
                                            GameObject cGameObject = ShareMethods.GetProduct3DGObj(cFurnitureInfo3D.myProGUID);
                                            // This call with true is paired with a call on the
                                            // same object with false in OnDragMoveEnd.
                                            CHouse2D_API.RecordOnProductsRelativePos(cGameObject, true, false);
                                            RoomProductDto cFurnitureProDto = cFurnitureInfo3D.GetMyProductDto();
                                            // Bedding state from an earlier drag is cleared before
                                            // it is looked up again for this product.
                                            isBeddingInBed = false;
                                            cBeddingInBedDto = null;
                                            cBeddingInBedObj2D = null;
                                            cBeddingInBedObj3D = null;
                                            // The bedding's record and its 2D and 3D objects are
                                            // found through the product's BeddingGUID.
                                            if (cFurnitureProDto != null && cFurnitureProDto.BeddingGUID != null && cFurnitureProDto.BeddingGUID.Length > 5)
                                            {
                                                isBeddingInBed = true;
                                                cBeddingInBedDto = ShareMethods.GetProductDataByGUID(cFurnitureProDto.BeddingGUID);
                                                cBeddingInBedObj2D = ShareMethods.GetProductGObj(cFurnitureProDto.BeddingGUID);
                                                cBeddingInBedObj3D = ShareMethods.GetProduct3DGObj(cFurnitureProDto.BeddingGUID);
                                            }
                                            //过滤梁或地面
                                            bool _canDrag = true;
                                            if (cFurnitureProDto != null)
                                            {
                                                // Beams and room floor marks share the Furniture
                                                // path but never start a drag: _canDrag false skips
                                                // both the undo entry and isDrag.
                                                if (AccurateDrawCreateGObj.current.drawingEnginee.Result.DataContext.GetBeam(cFurnitureProDto.gUID) != null)
                                                {
                                                    ShareMethods.shareMethods.AddLogStrMessage("OnDragMoveBegin 11 _canDrag = false;");
                                                    _canDrag = false;
                                                }
                                                else if (AccurateDrawCreateGObj.current.drawingEnginee.Result.DataContext.GetRoomFloorMark(cFurnitureProDto.gUID) != null)
                                                {
                                                    ShareMethods.shareMethods.AddLogStrMessage("OnDragMoveBegin 22 _canDrag = false;");
                                                    _canDrag = false;
                                                }
                                            }
                                            if (_canDrag)
                                            {
                                                ShareMethods.shareMethods.AddLogStrMessage("OnDragMoveBegin");
                                                // The undo entry is recorded here, before the first
                                                // update moves anything, together with the bedding
                                                // record when there is one.
                                                CHous3D_UndoAndRedo.Instance.fnSertPosAndRotData(UndoOrRedoType.MoveFurniture, null, null, _curMovePro, null, null, null, null, cBeddingInBedDto);
                                                isDrag = true;
                                            }

                                        }
                                        break;
                                    case 1://门
                                        // Start local position of the opening's root, kept so a
                                        // rejected drop can go back to it.
                                        doorWinHoleOldV3 = hitGObj.transform.parent.parent.transform.localPosition;
                                        _curMoveDoor = ShareMethods.searchDoorFromData(cFurnitureInfo3D.myProGUID);
                                        // A door needs a wall GUID to start moving; the window and
                                        // hole cases below only require their record.
                                        if (_curMoveDoor != null && _curMoveDoor.wallGUID != null)
                                        {
                                            realSize = _curMoveDoor.realSize;
                                            _curWall = ShareMethods.GetWallDataByGUID(_curMoveDoor.wallGUID);
                                            CHous3D_UndoAndRedo.Instance.fnSertPosAndRotData(UndoOrRedoType.MoveDoorOrWin, null, null, null, _curMoveDoor, null, null, null, null);
                                            isDrag = true;
                                            ShareMethods.shareMethods.AddLogStrMessage("OnDragMoveBegin");
                                        }
                                        break;
                                    case 2://窗
                                        doorWinHoleOldV3 = hitGObj.transform.parent.parent.transform.localPosition;
                                        // The window's wall is looked up from its wallGUID without
                                        // a null test; a null _curWall later makes
                                        // setDoorTransform skip snapping.
                                        _curMoveWin = ShareMethods.searchWindowFromData(cFurnitureInfo3D.myProGUID);
                                        if (_curMoveWin != null)
                                        {
                                            realSize = _curMoveWin.realSize;
                                            _curWall = ShareMethods.GetWallDataByGUID(_curMoveWin.wallGUID);
                                            CHous3D_UndoAndRedo.Instance.fnSertPosAndRotData(UndoOrRedoType.MoveDoorOrWin, null, null, null, null, _curMoveWin, null, null, null);
                                            isDrag = true;
                                            ShareMethods.shareMethods.AddLogStrMessage("OnDragMoveBegin _curMoveWin");
                                        }
                                        break;
                                    case 3://孔洞
                                        doorWinHoleOldV3 = hitGObj.transform.parent.parent.transform.localPosition;
                                        // Holes follow the same pattern as windows: record, size,
                                        // wall and an undo entry before isDrag is set.
                                        _curMoveHole = ShareMethods.searchHoleFromData(cFurnitureInfo3D.myProGUID);
                                        if (_curMoveHole != null)
                                        {
                                            realSize = _curMoveHole.realSize;
                                            _curWall = ShareMethods.GetWallDataByGUID(_curMoveHole.wallGUID);
                                            CHous3D_UndoAndRedo.Instance.fnSertPosAndRotData(UndoOrRedoType.MoveDoorOrWin, null, null, null, null, null, _curMoveHole, null, null);
                                            isDrag = true;
                                            ShareMethods.shareMethods.AddLogStrMessage("OnDragMoveBegin _curMoveHole ");
                                        }
                                        break;

                                }
                            }

                        }
                    }
                }
                else if (hitGObj.transform.CompareTag("CustomImage"))
                {
                    ShareMethods.shareMethods.AddLogStrMessage("OnDragMoveBegin hit.transform tag CustomImage");
                    GlobalObject.camera3D.GetComponent<TBOrbit>().enabled = false;
                    (GlobalObject.camera3D).gameObject.GetComponent<TBOrbit>().isrotate = false;
                    // Custom images are moved themselves: currentXNT and currentObj are both the
                    // hit, and raytag becomes "customimage".
                    currentXNT = hitGObj;
                    currentObj = hitGObj.transform;
                    raytag = hitGObj.tag.ToLower();
                    lastPosition = currentObj.position;
                    // The image's data is found by the object's name, and the wall or surface it
                    // lies on is found from that data.
                    HouseUsedCustomImage customParms = ShareMethods.GetUserCustomImageDataByGUID(currentXNT.name);
                    GameObject CuWall = CHouse3D.cHouse3D.GetCustomCurrentWallObj(customParms);
                    if (CuWall != null)
                    {

                        // mesh.vertices are local to the wall mesh; its first three vertices
                        // define the drag plane, taken as they are.
                        v1 = CuWall.GetComponent<MeshFilter>().mesh.vertices[0];
                        v2 = CuWall.GetComponent<MeshFilter>().mesh.vertices[1];
                        v3 = CuWall.GetComponent<MeshFilter>().mesh.vertices[2];
                        l1 = (GlobalObject.camera3D).transform.position;

                        l2 = GlobalObject.camera3D.ScreenToWorldPoint(new Vector3(fingerPos.x, fingerPos.y, 100));

                        Vector3 intersection = DrawRoomScript.drawRoomScript.shareMathD.getLinePlanePoint(l1, l2, v1, v2, v3);
                        mouseOffset = currentObj.transform.position - intersection;
                        isDrag = true;
                    }

                }
                else
                {
                    // Any other tag only proceeds when a boDaXian area or line is already selected
                    // in DrawWallSizeInfo; the hit object itself is not used.
                    if (DrawWallSizeInfo.current.currentObj == null)
                    {
                        
                        return;
                    }
                    if (DrawWallSizeInfo.current.currentObj.CompareTag("boDaXianFenQu") || DrawWallSizeInfo.current.currentObj.CompareTag("boDaXian"))
                    {
                        ShareMethods.shareMethods.AddLogStrMessage("OnDragMoveBegin hit.transform tag bodaxianfenqu bodaxian");
                        GlobalObject.camera3D.GetComponent<TBOrbit>().enabled = false;
                        (GlobalObject.camera3D).gameObject.GetComponent<TBOrbit>().isrotate = false;
                        // The selected object becomes both mover and currentXNT, and its
                        // lower-cased tag ("bodaxianfenqu" or "bodaxian") picks the update branch.
                        currentObj = DrawWallSizeInfo.current.currentObj.transform;
                        currentXNT = DrawWallSizeInfo.current.currentObj;
                        raytag = currentObj.transform.tag.ToLower();
                        v1 = currentObj.transform.position;
                        v2 = currentObj.transform.position + currentObj.TransformDirection(Vector3.right * 10f);
                        if (raytag == "wall" || raytag == "wallparent")
                        {
                            v3 = DrawWallSizeInfo.current.currentObj.transform.position + currentObj.TransformDirection(Vector3.up * 10f);
                        }
                        else
                            v3 = DrawWallSizeInfo.current.currentObj.transform.position + currentObj.TransformDirection(Vector3.forward * 10f);
                        l1 = (GlobalObject.camera3D).transform.position;

                        l2 = GlobalObject.camera3D.ScreenToWorldPoint(new Vector3(fingerPos.x, fingerPos.y, 100));

                        Vector3 intersection = DrawRoomScript.drawRoomScript.shareMathD.getLinePlanePoint(l1, l2, v1, v2, v3);
                        mouseOffset = currentObj.transform.position - intersection;
                        // boDaXian moves use the delta scheme, so lastPosition starts unset.
                        lastPosition = new Vector3(-5000, 0, 0);

                        isDrag = true;
                    }
                }
            }
            //编辑吊顶状态下(3DSense)
            if (DrawCeilingPartition.current.isDrawCeilingState)
            {
                // This block runs after the tag branches, so in ceiling editing a selected
                // partition or partition point replaces whatever target they chose.
                if (DrawWallSizeInfo.current.currentObj == null)
                {

                    return;
                }
                if (DrawWallSizeInfo.current.currentObj.CompareTag("CeilingPartition") || DrawWallSizeInfo.current.currentObj.CompareTag("CeilingPartitionFloor"))
                {
                    ShareMethods.shareMethods.AddLogStrMessage("OnDragMoveBegin hit.transform tag CeilingPartition CeilingPartitionFloor");

                    currentObj = DrawWallSizeInfo.current.currentObj.transform;
                    currentXNT = DrawWallSizeInfo.current.currentObj;
                    raytag = DrawWallSizeInfo.current.currentObj.tag.ToLower();
                    // The plane vertices are stored, but ceiling updates never intersect them;
                    // they move by the difference between successive l2 points.
                    if (currentObj != null && currentObj.GetComponent<MeshFilter>() != null && currentObj.GetComponent<MeshFilter>().mesh != null)
                    {
                        Vector3[] verts = currentObj.GetComponent<MeshFilter>().mesh.vertices;
                        if (verts.Length >= 3)
                        {
                            v1 = verts[0];
                            v2 = verts[1];
                            v3 = verts[2];
                           
                            l1 = (GlobalObject.camera3D).transform.position;

                            l2 = GlobalObject.camera3D.ScreenToWorldPoint(new Vector3(fingerPos.x, fingerPos.y, 100));
                            // mouseOffset holds the starting l2 here, the baseline for the first
                            // update's movement.
                            mouseOffset = l2;
                            lastPosition = new Vector3(-5000, 0, 0);
                            isDrag = true;
                        }
                    }
                    
                }
            }

            ShareMethods.shareMethods.AddLogStrMessage("OnDragMoveBegin end");
        }
    }

    /// <summary>
    /// 拖动触发时 , drag触摸点 在产品上移动( FingerMove state)
    /// </summary>
    /// <param name="fingerIndex">触摸或鼠标索引</param>
    /// <param name="fingerPos"></param>
    public void OnDragMoveUpDate(int fingerIndex, Vector2 fingerPos, Vector2 delta)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDragMoveUpDate  start");
        if (CSencesController.Instance.IsLock3D || CSencesController.Instance.IsLock2Dand3D)
        {
            return;
        }

        if (CHouse3D_Drag.isEnabled)
        {
            if (this.isDrag)
            {
                // Only JuZhong images follow the pointer; images with other show types keep their
                // coordinate.
                if (raytag == "customimage")
                {
                    HouseUsedCustomImage customParms = ShareMethods.GetUserCustomImageDataByGUID(currentXNT.name);
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDragMoveUpDate  customimage parms.ShowType = " + customParms.ShowType);
                    if (customParms.ShowType == CustomImageType.JuZhong)
                    {
                        l1 = (GlobalObject.camera3D).transform.position;

                        l2 = GlobalObject.camera3D.ScreenToWorldPoint(new Vector3(fingerPos.x, fingerPos.y, 100));

                        Vector3 intersection = DrawRoomScript.drawRoomScript.shareMathD.getLinePlanePoint(l1, l2, v1, v2, v3);
                        GameObject CuWall = CHouse3D.cHouse3D.GetCustomCurrentWallObj(customParms);
                        // The coordinate is saved as "x_y_z" of the raw plane hit, without the
                        // grip offset, and the mesh and UV builder for the image's category then
                        // redraws the image.
                        customParms.coordinate = intersection.x +"_" + intersection.y + "_" + intersection.z;
                        switch (customParms.BelongCategory.ToLower())
                        {
                            case "wall":
                                CHouse3D_DragObject.current.CreateCustomImageMeshUV_Center(currentXNT, ShareMethods.GetWallDataByGUID(customParms.WallGUID), customParms, customParms.Width, customParms.Height);
                                break;
                            case "floor":
                                // Floor, ceiling and bodaxianfenqu images use the same centred
                                // builder with a different bool, followed by a floor-mesh refresh.
                                CHouse3D_DragObject.current.CreateCustomImageMeshUV_FloorCenter(currentXNT, customParms, customParms.Width, customParms.Height,true);
                                ShareMethods.Refresh3DFloorMesh(currentXNT, customParms.Width, customParms.Height, false);
                                break;
                            case "celling":
                                CHouse3D_DragObject.current.CreateCustomImageMeshUV_FloorCenter(currentXNT, customParms, customParms.Width, customParms.Height, false);
                                ShareMethods.Refresh3DFloorMesh(currentXNT, customParms.Width, customParms.Height, false);
                                break;
                            case "bodaxianfenqu":
                                CHouse3D_DragObject.current.CreateCustomImageMeshUV_FloorCenter(currentXNT, customParms, customParms.Width, customParms.Height, true);
                                ShareMethods.Refresh3DFloorMesh(currentXNT, customParms.Width, customParms.Height, false);
                                break;
                            case "yaoxianfenqu":
                               // YaoXian images take their wall and side from the YaoXian record
                               // of the surface: side "a" maps to "_A", anything else to "_B".
                               YaoXianDto YaoXianDtoRef = CuWall.GetComponent<FurnitureInfo3D>().yaoXianDto;
                                if (YaoXianDtoRef.WallMeshName == "a")
                                {
                                    customParms.WallMeshName = "_A";
                                }
                                else
                                {
                                    customParms.WallMeshName = "_B";
                                }
                                CHouse3D_DragObject.current.CreateCustomImageMeshUV_Center(currentXNT, ShareMethods.GetWallDataByGUID(YaoXianDtoRef.WallGUID), customParms, customParms.Width, customParms.Height);
                                break;

                        }
                    }
                    
                }
                if (currentXNT == null)
                {
                    return;
                }
                // Custom images without FurnitureInfo3D skip this branch and fall to the ceiling
                // and group tests below.
                FurnitureInfo3D fiTest = currentXNT.GetComponent<FurnitureInfo3D>();
                if (fiTest != null)
                {
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDragMoveUpDate  fiTest!=null");
                    if (currentXNT.GetComponent<BoxCollider>() != null)
                    {
                        currentXNT.GetComponent<BoxCollider>().enabled = true;
                    }
                    // The object is moved only after the collider is switched on; a null mover
                    // ends the update here.
                    if (currentObj == null)
                    {
                        return;
                    }
                    l1 = (GlobalObject.camera3D).transform.position;

                    l2 = GlobalObject.camera3D.ScreenToWorldPoint(new Vector3(fingerPos.x, fingerPos.y, 100));

                    // One plane hit per update; every branch below derives its target from it.
                    Vector3 intersection = DrawRoomScript.drawRoomScript.shareMathD.getLinePlanePoint(l1, l2, v1, v2, v3);

                    // A null boDaXianDto means an ordinary product or opening; otherwise the
                    // object is a boDaXian line or area.
                    if (fiTest.boDaXianDto == null)
                    {
                        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDragMoveUpDate  fiTest.boDaXianDto==null");
                        //拖拽产品
                        RoomProductDto _mCurrentProData = ShareMethods.GetProductDataByGUID(fiTest.myProGUID);
                        bool _hadSetPos = false;
                        // 拖拽饰品
                        if (ShareMethods.shareMethods.CheckRoomProductIsPinHua(_mCurrentProData))
                        {
                            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDragMoveUpDate  3");
                            
                            // Delta scheme: target = hit + offset. If the target differs from
                            // lastPosition, direction = last − target and the helper moves by
                            // −direction. Example: last (2,0,3) and target (2.5,0,3) give
                            // direction (−0.5,0,0), so the helper shifts +0.5 in x.
                            Vector3 objCenterPoint = intersection + mouseOffset;
                            bool change = false;
                            Vector3 direction = objCenterPoint;
                            float x = float.Parse(_mCurrentProData.coordinate.Split('_')[0]);
                            float z = float.Parse(_mCurrentProData.coordinate.Split('_')[1]);
                            // A move only counts when isInRoomWall accepts the target. A rejected
                            // target leaves lastPosition unchanged, so the next accepted point is
                            // compared with the last accepted one.
                            if (isInRoomWall(objCenterPoint))
                            {
                                //飘花初始化

                                if (lastPosition.x == -5000)
                                {
                                    lastPosition = objCenterPoint;
                                }
                                if (lastPosition != objCenterPoint)
                                {

                                    change = true;
                                    direction = lastPosition - objCenterPoint;
                                    lastPosition = objCenterPoint;

                                }
                            }

                            if (change)
                            {
                                x -= direction.x * ShareMethods.exceptNum * ShareMethods.furnitureScale;
                                z -= direction.z * ShareMethods.exceptNum * ShareMethods.furnitureScale;
                                tempPinHuaObj.transform.position -= direction;
                                // The coordinate string is rebuilt from the helper's local x and z
                                // times exceptNum, and the mover copies the helper's world x and z
                                // with y set to 0.
                                _mCurrentProData.coordinate = tempPinHuaObj.transform.localPosition.x * ShareMethods.exceptNum + "_" + tempPinHuaObj.transform.localPosition.z * ShareMethods.exceptNum;
                                currentObj.transform.position = new Vector3(tempPinHuaObj.transform.position.x, 0, tempPinHuaObj.transform.position.z);
                            }
                        }
                        else
                        {
                            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDragMoveUpDate  4");
                            // "untagged" is the free floor move: the mover goes straight to hit +
                            // offset, with its height taken from the drag plane.
                            if (raytag == "untagged")
                            {
                                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDragMoveUpDate  raytag == untagged");

                                currentObj.transform.position = intersection + mouseOffset;

                                // Bedding follows only in x and z; when it does, the adsorb check
                                // is skipped for this update.
                                if (isBeddingInBed && cBeddingInBedObj3D != null)
                                {

                                    cBeddingInBedObj3D.transform.position = new Vector3(currentObj.transform.position.x, cBeddingInBedObj3D.transform.position.y, currentObj.transform.position.z);
                                    _hadSetPos = true;
                                }
                            } else if (ShareMethods.currentProgramData.basicsProviderType == 2 && raytag.ToLower().Contains("default"))
                            {
                            }
                            else
                            {
                                // Reached for tags such as "wall" and "wallparent", and for
                                // default objects unless basicsProviderType is 2 (then they do not
                                // move at all). The object moves first, then setDoorTransform
                                // snaps openings and updates the 2D plan without the final range
                                // checks.
                                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDragMoveUpDate  raytag != untagged");
                                //优化门窗在房间内拖动视图
                                currentObj.transform.position = intersection + mouseOffset;
                                setDoorTransform(fiTest, false);
                            }
                            if (!_hadSetPos)
                            {
                                // Runs the height check for shiPin-sort products after every
                                // non-bedding move.
                                onDragMoveUpdateSetAdsorbentMesh(fiTest);
                            }

                        }
                    }
                    else
                    {
                        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDragMoveUpDate  5");
                        //拖拽绾线
                        Vector3 objCenterPoint = intersection + mouseOffset;
                        bool change = false;
                        Vector3 direction = objCenterPoint;
                        if (isInRoomWall(objCenterPoint))
                        {
                            //飘花初始化

                            if (lastPosition.x == -5000)
                            {
                                lastPosition = objCenterPoint;
                            }
                            if (lastPosition != objCenterPoint)
                            {

                                change = true;
                                direction = lastPosition - objCenterPoint;
                                lastPosition = objCenterPoint;

                            }
                        }
                       
                        if (change)
                        {
                            // Whole area: every point shifts by −direction, with world x and z
                            // written to the point's X and Y and scaled by exceptNum, and then the
                            // line geometry is rebuilt.
                            if (raytag.ToLower() == "bodaxianfenqu")
                            {
                                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDragMoveUpDate raytag ==boDaXianFenQu");
                                for (int i = 0; i < fiTest.boDaXianDto.BoDaXianPoints.Count; i++)
                                {
                                    BoDaXianPointDto cBoDaXianPointDto = fiTest.boDaXianDto.BoDaXianPoints[i];

                                    cBoDaXianPointDto.X -= direction.x * ShareMethods.exceptNum;
                                    cBoDaXianPointDto.Y -= direction.z * ShareMethods.exceptNum;
                                }

                                DownloadAndCreateAssect.downloadAndCreateAssect.RefulshBoDaXian(fiTest.boDaXianDto);
                            }
                            else if (raytag.ToLower() == "bodaxian")
                            {
                                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDragMoveUpDate raytag ==boDaXian");
                                // A single boDaXian segment moves across itself: the segment's
                                // begin and end points both shift on one axis only, which is
                                // chosen from the segment's angle.
                                BoDaXianDto curBoDaXianDto = currentObj.GetComponent<FurnitureInfo3D>().boDaXianDto;
                                BoDaXianWallDto cBoDaXianWallDto = DownloadAndCreateAssect.downloadAndCreateAssect.getBoDaXianWallDto(currentObj.name, curBoDaXianDto);
                                BoDaXianPointDto curBeginPointDto = DownloadAndCreateAssect.downloadAndCreateAssect.getBoDaXianPointDto(cBoDaXianWallDto.BeginPointGUID, curBoDaXianDto);
                                BoDaXianPointDto curEndPointDto = DownloadAndCreateAssect.downloadAndCreateAssect.getBoDaXianPointDto(cBoDaXianWallDto.EndPointGUID, curBoDaXianDto);
                                if (curBeginPointDto != null)
                                {
                                    Vector2 curBeginPointLocation = new Vector2((float)curBeginPointDto.X, (float)curBeginPointDto.Y);
                                    Vector2 curEndPointLocation = new Vector2((float)curEndPointDto.X, (float)curEndPointDto.Y);

                                    float angle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(curBeginPointLocation, curEndPointLocation);
                                    // Taking anglefromLine as degrees from the x axis, these bands
                                    // hold segments within 45° of horizontal, which move only in
                                    // Y; the rest move only in X. Example: points (0,0) and
                                    // (300,0) give angle 0, so only Y changes.
                                    if (angle < 45 || (angle < 225 && angle > 135) || angle > 315)
                                    {
                                        curBeginPointDto.Y -= direction.z * ShareMethods.exceptNum;
                                        curEndPointDto.Y -= direction.z * ShareMethods.exceptNum;
                                    }
                                    else
                                    {
                                        curBeginPointDto.X -= direction.x * ShareMethods.exceptNum;
                                        curEndPointDto.X -= direction.x * ShareMethods.exceptNum;


                                    }
                                    DownloadAndCreateAssect.downloadAndCreateAssect.RefulshBoDaXian(fiTest.boDaXianDto);
                                }
                                
                            }
                        }
                    }
                }
                //编辑吊顶状态下(3DSense)
                else if (raytag.ToLower() == "ceilingpartition" || raytag.ToLower() == "ceilingpartitionfloor")
                   {
                    // Ceiling drags use the raw movement of the point 100 units in front of the
                    // camera: change = new l2 − previous l2. At the end of the branch l2 becomes
                    // the new baseline, even when the move was refused.
                    l2 = GlobalObject.camera3D.ScreenToWorldPoint(new Vector3(fingerPos.x, fingerPos.y, 100));

                    Vector3 change = l2 - mouseOffset;
                    // Partitions move only in ceiling editing state, and not while a new partition
                    // is being drawn.
                    if (DrawCeilingPartition.current.isDrawCeilingState && !DrawCeilingPartition.current.isBeginDrawCeiling)
                    {
                        RoomDto cRoomDto = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
                        // With exactly one room, that room is used whatever the clicked room GUID
                        // holds.
                        if (ShareMethods.currentProgramData.RoomList.Count == 1)
                        {
                            cRoomDto = ShareMethods.currentProgramData.RoomList[0];
                        }
                        // Whole partition: candidate points are the stored points plus change
                        // (world x to x, world z to y), multiplied by exceptNum for the
                        // containment test. The stored points are shifted, unscaled, and the mesh
                        // rebuilt only when ISContainsCeilingPartitions returns false.
                        if (raytag.ToLower() == "ceilingpartitionfloor" && cRoomDto != null && currentObj != null)
                        {
                            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDragMoveUpDate raytag ==ceilingpartitionfloor");

                            CeilingPartitionDto curCeilingPartitionDto = null;
                            foreach (CeilingPartitionDto cCeilingPartitionDto in cRoomDto.CeilingPartitionList)
                            {
                                if (cCeilingPartitionDto != null && currentObj.name == cCeilingPartitionDto.GUID)
                                {
                                    curCeilingPartitionDto = cCeilingPartitionDto;
                                    break;
                                }
                            }
                            if (curCeilingPartitionDto != null)
                            {
                                List<Vector2> pannelPointList = new List<Vector2>();
                                for (int i = 0; i < curCeilingPartitionDto.CeilingPartitionPointList.Count; i++)
                                {
                                    CeilingPartitionPointDto cCeilingPartitionPointDto = curCeilingPartitionDto.CeilingPartitionPointList[i];

                                    // Example with exceptNum 100: point (3, 4) and change (0.1, _,
                                    // 0.2) give the candidate (310, 420).
                                    pannelPointList.Add((new Vector2((float)cCeilingPartitionPointDto.x + change.x, (float)cCeilingPartitionPointDto.y + change.z)) * ShareMethods.exceptNum);
                                }
                                bool isCon = DrawCeilingPartition.current.ISContainsCeilingPartitions(curCeilingPartitionDto, cRoomDto, pannelPointList);
                                if (!isCon)
                                {
                                    for (int i = 0; i < curCeilingPartitionDto.CeilingPartitionPointList.Count; i++)
                                    {
                                        CeilingPartitionPointDto cCeilingPartitionPointDto = curCeilingPartitionDto.CeilingPartitionPointList[i];
                                        cCeilingPartitionPointDto.x += change.x;
                                        cCeilingPartitionPointDto.y += change.z;
                                    }
                                    DrawCeilingPartition.current.RefreshCeilingPartitionMesh(curCeilingPartitionDto);
                                }

                            }

                            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDragMoveUpDate raytag ==ceilingpartitionfloor end");
                        }
                        else if (raytag.ToLower() == "ceilingpartition" && cRoomDto != null && currentObj != null)
                        {
                            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDragMoveUpDate raytag ==ceilingpartition");

                            CeilingPartitionDto curCeilingPartitionDto = null;
                            CeilingPartitionPointDto currentCeilingPartitionPoint = null;
                            CeilingPartitionPointDto dragNextCeilingPartitionPoint = null;
                            // Finds the partition that owns the dragged point by GUID. Its partner
                            // is the next point, and index 3 wraps to index 0, which closes a
                            // four-point outline.
                            foreach (CeilingPartitionDto cCeilingPartitionDto in cRoomDto.CeilingPartitionList)
                            {
                                if (cCeilingPartitionDto == null)
                                {
                                    continue;
                                }
                                for (int i = 0; i < cCeilingPartitionDto.CeilingPartitionPointList.Count; i++)
                                {
                                    CeilingPartitionPointDto cCeilingPartitionPointDto = cCeilingPartitionDto.CeilingPartitionPointList[i];
                                    if (cCeilingPartitionPointDto != null && currentObj.name == cCeilingPartitionPointDto.GUID)
                                    {
                                        curCeilingPartitionDto = cCeilingPartitionDto;
                                        currentCeilingPartitionPoint = cCeilingPartitionPointDto;
                                        if (i == 3)
                                        {
                                            dragNextCeilingPartitionPoint = cCeilingPartitionDto.CeilingPartitionPointList[0];
                                        }
                                        else if (cCeilingPartitionDto.CeilingPartitionPointList.Count > i + 1)
                                        {
                                            dragNextCeilingPartitionPoint = cCeilingPartitionDto.CeilingPartitionPointList[i + 1];
                                        }
                                        break;
                                    }
                                }
                                if (curCeilingPartitionDto != null)
                                {
                                    break;
                                }
                            }
                            if (curCeilingPartitionDto != null)
                            {
                                List<Vector2> pannelPointList = new List<Vector2>();
                                for (int i = 0; i < curCeilingPartitionDto.CeilingPartitionPointList.Count; i++)
                                {
                                    CeilingPartitionPointDto cCeilingPartitionPointDto = curCeilingPartitionDto.CeilingPartitionPointList[i];
                                    if (cCeilingPartitionPointDto == null)
                                    {
                                        continue;
                                    }
                                    // Only the dragged point and its partner get the change, on
                                    // the one axis chosen from their segment's angle, so the edge
                                    // between them slides parallel to itself.
                                    if (cCeilingPartitionPointDto.GUID == currentCeilingPartitionPoint.GUID || dragNextCeilingPartitionPoint.GUID == cCeilingPartitionPointDto.GUID)
                                    {
                                        //判断一下是当前拖拽可移动点(拖拽点和连接拖拽之后的点都变化)
                                        Vector2 curBeginPointLocation = new Vector2((float)currentCeilingPartitionPoint.x, (float)currentCeilingPartitionPoint.y);
                                        Vector2 curEndPointLocation = new Vector2((float)dragNextCeilingPartitionPoint.x, (float)dragNextCeilingPartitionPoint.y);

                                        float angle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(curBeginPointLocation, curEndPointLocation);
                                        float chaX = (float)cCeilingPartitionPointDto.x;
                                        float chaY = (float)cCeilingPartitionPointDto.y;
                                        if (angle < 45 || (angle < 225 && angle > 135) || angle > 315)
                                        {
                                            chaY = (float)cCeilingPartitionPointDto.y + change.z;
                                        }
                                        else
                                        {
                                            chaX = (float)cCeilingPartitionPointDto.x + change.x;
                                        }
                                        // Untouched points enter the test list unchanged, so the
                                        // containment test sees the whole outline as it would be
                                        // after the move.
                                        pannelPointList.Add((new Vector2(chaX, chaY)) * ShareMethods.exceptNum);

                                    }
                                    else
                                    {
                                        pannelPointList.Add((new Vector2((float)cCeilingPartitionPointDto.x, (float)cCeilingPartitionPointDto.y)) * ShareMethods.exceptNum);
                                    }
                                }
                                bool isCon = DrawCeilingPartition.current.ISContainsCeilingPartitions(curCeilingPartitionDto, cRoomDto, pannelPointList);
                                // The stored points are changed only after the candidate outline
                                // has passed the containment test.
                                if (!isCon) {
                                    if (currentCeilingPartitionPoint != null)
                                    {
                                        Vector2 curBeginPointLocation = new Vector2((float)currentCeilingPartitionPoint.x, (float)currentCeilingPartitionPoint.y);
                                        Vector2 curEndPointLocation = new Vector2((float)dragNextCeilingPartitionPoint.x, (float)dragNextCeilingPartitionPoint.y);
                                        float angle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(curBeginPointLocation, curEndPointLocation);
                                        if (angle < 45 || (angle < 225 && angle > 135) || angle > 315)
                                        {
                                            currentCeilingPartitionPoint.y = currentCeilingPartitionPoint.y + change.z;
                                            dragNextCeilingPartitionPoint.y = dragNextCeilingPartitionPoint.y + change.z;
                                        }
                                        else
                                        {
                                            currentCeilingPartitionPoint.x = currentCeilingPartitionPoint.x + change.x;
                                            dragNextCeilingPartitionPoint.x = dragNextCeilingPartitionPoint.x + change.x;
                                        }
                                        DrawCeilingPartition.current.RefreshCeilingPartitionMesh(curCeilingPartitionDto);
                                    }

                                }

                            }

                            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDragMoveUpDate raytag ==ceilingpartition end");
                        }
                    }
                    // The baseline moves on every update, so each update applies only the movement
                    // since the previous one.
                    mouseOffset = l2;
                }
                else if (ShareMethods.shareMethods.GetHouseGroupProductByGUID(currentXNT.name) != null)
                {
                    // Group drag: the last/target delta scheme moves tempPinHuaObj, the mover
                    // copies its x and z with world y 0, and the group coordinate is rewritten
                    // from the mover's local position.
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDragMoveUpDate move zu he");
                    l1 = (GlobalObject.camera3D).transform.position;

                    l2 = GlobalObject.camera3D.ScreenToWorldPoint(new Vector3(fingerPos.x, fingerPos.y, 100));

                    Vector3 intersection = DrawRoomScript.drawRoomScript.shareMathD.getLinePlanePoint(l1, l2, v1, v2, v3);
                    Vector3 objCenterPoint = intersection + mouseOffset;
                    bool change = false;
                    Vector3 direction = objCenterPoint;
                    //飘花初始化

                    if (lastPosition.x == -5000)
                    {
                        lastPosition = objCenterPoint;
                    }
                    // No isInRoomWall check here; any change of target counts as movement.
                    if (lastPosition != objCenterPoint)
                    {

                        change = true;
                        direction = lastPosition - objCenterPoint;
                        lastPosition = objCenterPoint;

                    }
                    if (change)
                    {
                        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDragMoveUpDate move zu he cDrag");
                        tempPinHuaObj.transform.position -= direction;
                        HouseGroupProduct curHouseGroupProduct = ShareMethods.shareMethods.GetHouseGroupProductByGUID(currentXNT.name);
                        currentObj.transform.position = new Vector3(tempPinHuaObj.transform.position.x, 0, tempPinHuaObj.transform.position.z);
                        // The coordinate gets a trailing "_", so it has an empty third part;
                        // OnDragMoveEnd reads only the first two parts.
                        curHouseGroupProduct.coordinate = currentObj.transform.localPosition.x * ShareMethods.exceptNum + "_" + currentObj.transform.localPosition.z * ShareMethods.exceptNum + "_" ;


                    }
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDragMoveUpDate move zu he end");
                }

            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDragMoveUpDate  end");
    }

    /// <summary>
    /// 设置 拖拽移动过程中 , 在可吸附的mesh上 设置变色或粘附到该可吸附mesh高度
    /// </summary>
    /// <param name="fiTest"></param>
    private void onDragMoveUpdateSetAdsorbentMesh(FurnitureInfo3D fiTest)
    {
        if (fiTest != null &&  fiTest.myProSort == ProduceSortList.defaultShiPinID && _curMoveProGObj != null)
        {
            FrameCoount++;
            // Example: calls 1 to 14 reuse PosHeight; call 15 runs the full check and resets the
            // count, so the check runs once every 15 updates.
            if (FrameCoount == 15)
            {
                List<Vector2> fourPoints;
                List<RoomProductDto> overLapList = getOverLapProduct(out fourPoints);
                RoomProductDto curUpProduct = ShareMethods.GetProductDataByGUID(_curMovePro.UpProductGUID);
                // Unlinking happens first, so a product for which no support is found ends with no
                // UpProductGUID. OnProductsGUID is a comma-joined GUID list, and Contains here
                // tests for a substring of that string.
                if(curUpProduct != null && curUpProduct.OnProductsGUID.Contains(_curMovePro.gUID))
                {
                    string[] strArray = curUpProduct.OnProductsGUID.Split(',');
                    List<string> OnProducts = strArray.ToList();
                    OnProducts.Remove(_curMovePro.gUID);
                    curUpProduct.OnProductsGUID = string.Join(",", OnProducts.ToArray());
                    _curMovePro.UpProductGUID = null;
                }
                if (overLapList.Count > 0)
                {
                    RoomProductDto cProData = _curMovePro;
                    string[] mySizeStrSplit = cProData.realSize.Split('_');
                    float x = (float)System.Convert.ToDouble(mySizeStrSplit[0]);
                    float z = (float)System.Convert.ToDouble(mySizeStrSplit[1]);
                    // The mover's centre is added as a fifth probe point after the four footprint
                    // corners.
                    fourPoints.Add(new Vector2(_curMoveProGObj.transform.position.x * ShareMethods.exceptNum, _curMoveProGObj.transform.position.z * ShareMethods.exceptNum));
                    float maxHulight = 0f;
                    foreach (RoomProductDto overlapPro in overLapList)
                    {
                        string[] sizeStrSplit = overlapPro.realSize.Split('_');
                        int proHeight = 0;
                        int.TryParse(sizeStrSplit[2], out proHeight);
                        // The probe start height is the top of the tallest overlapping product:
                        // marginFloor × 10 plus the third realSize field. Example: marginFloor 40
                        // and height 750 give 1150, which is then divided by exceptNum and
                        // furnitureScale. A height field that is not an integer counts as 0.
                        if ((float)(overlapPro.marginFloor * 10.0) + proHeight > maxHulight)
                        {
                            maxHulight = (float)(overlapPro.marginFloor * 10.0) + proHeight;
                        }

                    }
                    maxHulight = maxHulight / ShareMethods.exceptNum / ShareMethods.furnitureScale;
                    float minUpY = _curMoveProGObj.transform.position.y;
                    bool isFirstFound = true;
                    RoomProductDto upFurnitureRoData = null;
                    // Each probe runs from that top height straight down to 0 in the mover's
                    // parent space. The highest hit over all probes and overlapping products wins.
                    // minUpY starts at the current y, so with no hit the height stays as it is.
                    foreach (var item in fourPoints)
                    {
                        Vector3 BeginRayPos = _curMoveProGObj.transform.parent.transform.TransformPoint(item.x / ShareMethods.exceptNum, maxHulight, item.y / ShareMethods.exceptNum);
                        Vector3 EndRayPos = _curMoveProGObj.transform.parent.transform.TransformPoint(item.x / ShareMethods.exceptNum, 0f, item.y / ShareMethods.exceptNum);
                        //是否在线上
                        for (int i = 0; i < overLapList.ToArray().Length; i++)
                        {
                            GameObject AdsorbProduct3DGObj = ShareMethods.GetProduct3DGObj(overLapList[i].gUID);
                            MeshFilter[] meshfilter = AdsorbProduct3DGObj.GetComponentsInChildren<MeshFilter>();//这里是从模型中拿到组成的模型列表。
                            bool inLine = false;  //检查线段是否与模型有相交，并获得最上层的高度用来设置模型浮起来的高度
                            // inLine reports whether the segment met any of the product's meshes;
                            // the returned height is used only when it did.
                            float curheight = CHouse2D.cHouse2D.FindSegmentIntersectionFurnitureGObj(meshfilter, BeginRayPos, EndRayPos, out inLine);
                            if (inLine)
                            {
                                if (isFirstFound)
                                {
                                    upFurnitureRoData = overLapList[i];
                                    minUpY = curheight;
                                    isFirstFound = false;
                                }
                                else if (minUpY < curheight)
                                {
                                    upFurnitureRoData = overLapList[i];
                                    minUpY = curheight;
                                }
                            }

                        }
                    }
                    // The new support adds the mover's GUID to its OnProductsGUID list, creating
                    // the list when it was empty.
                    if (upFurnitureRoData != null)
                    {
                        _curMovePro.UpProductGUID = upFurnitureRoData.gUID;
                        List<string> OnProducts = new List<string>();
                        if (!string.IsNullOrEmpty(upFurnitureRoData.OnProductsGUID))
                        {
                            string[] strArray = upFurnitureRoData.OnProductsGUID.Split(',');
                            OnProducts = strArray.ToList();
                        }
                        OnProducts.Add(_curMovePro.gUID);
                        upFurnitureRoData.OnProductsGUID = string.Join(",", OnProducts.ToArray());
                    }
                    _curMoveProGObj.transform.position = new Vector3(_curMoveProGObj.transform.position.x, minUpY, _curMoveProGObj.transform.position.z);
                    // marginFloor is written only on this path; a drop to 0 below leaves it as it
                    // was.
                    _curMovePro.marginFloor = minUpY * ShareMethods.exceptNum;
                }
                else
                {
                    _curMoveProGObj.transform.position = new Vector3(_curMoveProGObj.transform.position.x, 0 , _curMoveProGObj.transform.position.z);
                }
                // The height just applied is kept for the 14 calls until the next full check.
                PosHeight = _curMoveProGObj.transform.position.y;
                FrameCoount = 0;
            }
            else
            {
                // Between checks the plane move may have changed y, so the stored height is forced
                // back.
                _curMoveProGObj.transform.position = new Vector3(_curMoveProGObj.transform.position.x, PosHeight , _curMoveProGObj.transform.position.z);
            }

            ShareMethods.shareMethods.AddLogStrMessage("SetHeightForMoveProductEnd  9");
        }

    }

    /// <summary>
    /// 获取移动过程中 与之有重叠的产品(实际用来计算产品适合摆放的高度)
    /// </summary>
    /// <param name="fourPoints"></param>
    private List<RoomProductDto> getOverLapProduct(out List<Vector2> fourPoints)
    {
        List<RoomProductDto> OverLap = new List<RoomProductDto>();
        // The mover's rectangle uses the collider size and local position times exceptNum, rotated
        // by its angle converted to radians.
        fourPoints = DrawRoomScript.drawRoomScript.shareMathD.RotateAngleSolveFourVertex(_curMoveProGObjLength * ShareMethods.exceptNum, _curMoveProGObjWidth * ShareMethods.exceptNum, 
            new Vector2(_curMoveProGObj.transform.localPosition.x * ShareMethods.exceptNum, _curMoveProGObj.transform.localPosition.z * ShareMethods.exceptNum), Mathf.Deg2Rad * (float)_curMovePro.angle);
        var DrawingProduct = new Vector2[]
        {    
             new Vector2(fourPoints[3].x, fourPoints[3].y),    
             new Vector2(fourPoints[2].x, fourPoints[2].y),
             new Vector2(fourPoints[1].x, fourPoints[1].y),
             new Vector2(fourPoints[0].x, fourPoints[0].y)
        };
        Polygon2 poly = new Polygon2(DrawingProduct);
        foreach (RoomProductDto roPro in ShareMethods.currentProgramData.RoomProductDtoList)
        {
            if(roPro != null && roPro.DeleteStatus != 1 && roPro.gUID != _curMovePro.gUID)
            {
                //滚动条/晾衣架/晾衣杆(7333，3305，10110)不可成为上方产品,成为上方产品时其new_floor 10，且其他家具无法在上方摆放
                //筛选 earth产品('普通地笠','阁楼地笠' 7396)和大地毯(22300)
                if (roPro.categoryID == 7333 || roPro.categoryID == 3305 || roPro.categoryID == 10110 || roPro.categoryID == 7396 || roPro.categoryID == 22300)
                {
                    continue;
                }
                // Products already resting on the mover cannot become its support; the check is a
                // substring test on the GUID list.
                if (!string.IsNullOrEmpty(_curMovePro.OnProductsGUID) && _curMovePro.OnProductsGUID.Contains(roPro.gUID))
                {
                    continue;
                }
                // Other products use the first two realSize fields divided by furnitureScale as
                // their size and the first two coordinate fields as their centre; a missing part
                // throws.
                string[] szStr = roPro.realSize.Split('_');
                string[] coordinateStr = roPro.coordinate.Split('_');
                float coordinateX = float.Parse(coordinateStr[0]);
                float coordinateZ = float.Parse(coordinateStr[1]);
                float prox = (float)Convert.ToDouble(szStr[0]);
                float proz = (float)Convert.ToDouble(szStr[1]);
                List<Vector2> toFourPoints = DrawRoomScript.drawRoomScript.shareMathD.RotateAngleSolveFourVertex(prox / ShareMethods.furnitureScale, proz / ShareMethods.furnitureScale, new Vector2(coordinateX, coordinateZ), Mathf.Deg2Rad * (float)roPro.angle);
                var DrawingProduct1 = new Vector2[]
                {
                    new Vector2(toFourPoints[3].x, toFourPoints[3].y), //左下角
                    new Vector2(toFourPoints[2].x, toFourPoints[2].y), //右下角
                    new Vector2(toFourPoints[1].x, toFourPoints[1].y), //右上角
                    new Vector2(toFourPoints[0].x, toFourPoints[0].y)//左上角
                };
                Polygon2 poly1 = new Polygon2(DrawingProduct1);
                // Any touching or overlapping pair counts; nothing here compares heights.
                bool DrawDoorIfPlanIntersectsRoom = Intersection.TestConvexPolygon2ConvexPolygon2(poly, poly1);
                if (DrawDoorIfPlanIntersectsRoom)
                {
                    OverLap.Add(roPro);
                }

            }
        }
        poly = null;
        return OverLap;
    }
    /// <summary>
    /// Finishes a drag. It writes final positions to the data and the 2D plan, restores camera
    /// orbit, and clears the drag state. A ceiling partition drag returns at once: ceiling
    /// changes are already written during updates.
    /// </summary>
    public void OnDragMoveEnd(int fingerIndex, Vector2 fingerPos)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDragMoveEnd  start");
        // The ceiling begin never turned orbit off, so this early return has nothing to restore.
        if(DrawCeilingPartition.current.isDrawCeilingState && (raytag == "ceilingpartition" || raytag == "ceilingpartitionfloor"))
        {
            return;
        }
        //断电情况下  不能移动任何3D产品
        if (CSencesController.Instance.IsLock3D || CSencesController.Instance.IsLock2Dand3D)
        {
            return;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("chouse3d_drag OnDragMoveEnd begin");
        if (CHouse3D_Drag.isEnabled)
        {
            if (isDrag)
            {
                // isDrag is reset and orbit restored before the null checks, so a drag whose
                // target has gone still gives the camera back its orbit.
                isDrag = false;
                GlobalObject.camera3D.GetComponent<TBOrbit>().enabled = true;
                (GlobalObject.camera3D).gameObject.GetComponent<TBOrbit>().isrotate = true;
                if (currentXNT == null)
                {
                    return;
                }
                if (currentObj == null)
                {
                    return;
                }


                FurnitureInfo3D fi = currentXNT.GetComponent<FurnitureInfo3D>();
                if (fi != null)
                {
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDragMoveEnd fi != null");
                    if (isTriggerStay)
                    {

                    }
                    // Objects painted overColor during the drag are painted white again. Passing
                    // cWhite does not add to the list, so the list is not changed while it is
                    // being iterated.
                    if (greenColorGObjs != null && greenColorGObjs.Count > 0)
                    {
                        foreach (GameObject grObjs in greenColorGObjs)
                        {
                            if (grObjs == null)
                            {
                                continue;
                            }
                            setObjectColorWithChild(grObjs, cWhite);
                        }
                        greenColorGObjs.Clear();
                        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDragMoveEnd greenColorGObjs.Clear");
                    }

                    if (fi.boDaXianDto == null)
                    {
                        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDragMoveEnd fi.boDaXianDto==null");
                        RoomProductDto mCurrentUseProData = ShareMethods.GetProductDataByGUID(fi.myProGUID);
                        // PinHua end: the 2D object is placed from the stored coordinate, with its
                        // two parts as 2D x and y and z set to -6.
                        if (mCurrentUseProData != null && ShareMethods.shareMethods.CheckRoomProductIsPinHua(mCurrentUseProData))
                        {
                            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDragMoveEnd cProductDto");
                            GameObject nGameObject = ShareMethods.GetProductGObj(fi.myProGUID);
                            if (nGameObject != null)
                            {
                                float fx = float.Parse(mCurrentUseProData.coordinate.Split('_')[0]);
                                float fz = float.Parse(mCurrentUseProData.coordinate.Split('_')[1]);
                                nGameObject.transform.localPosition = new Vector3(fx, fz, -6f);
                            }
                        }
                        else
                        {

                            if (fi.myType == 0 && mCurrentUseProData != null)
                            {
                                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDragMoveEnd 11 fi.myType == 0");
                                GameObject nGameObject = ShareMethods.GetProduct3DGObj(fi.myProGUID);
                                // A product dropped outside the clicked room (location lookup
                                // empty, or not contained in currentClickRoomGUID) goes back to
                                // the room centre. When TriangleInPolygonOuterOtherV2 reports true
                                // for that centre, GetPolyFocus supplies the point instead. The
                                // height stays unchanged.
                                string LoactionInRoomInside_lantavia = ShareMethods.GetLoactionInRoomInside_lantavia(new Vector2(nGameObject.transform.localPosition.x * ShareMethods.exceptNum, nGameObject.transform.localPosition.z * ShareMethods.exceptNum));
                                if (string.IsNullOrEmpty(LoactionInRoomInside_lantavia) || !ShareMethods.currentClickRoomGUID.Contains(LoactionInRoomInside_lantavia))
                                {
                                    //添加家具拖离地面时,归还到中心点(可通过Unity工具-显示房间center 查看)
                                    RoomDto curRoom = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
                                    float curRoomArea;
                                    Vector2 center = ShareMethods.GetRoomCenter(curRoom, out curRoomArea);
                                    if (ShareMethods.TriangleInPolygonOuterOtherV2(curRoom.WallGUIDList, center))
                                    {
                                        center = ShareMethods.GetPolyFocus(curRoom);

                                    }
                                    nGameObject.transform.localPosition = new Vector3(center.x / ShareMethods.exceptNum, nGameObject.transform.localPosition.y, center.y / ShareMethods.exceptNum);


                                }
                                if (nGameObject != null)
                                {
                                    // Second half of the RecordOnProductsRelativePos pair started
                                    // in OnDragMoveBegin.
                                    CHouse2D_API.RecordOnProductsRelativePos(nGameObject, false, false);
                                }
                            }

                            if (currentObj != null)
                            {
                                // Floor moves hand the final data write to
                                // CHouse2D_API.MoveProductEnd, then the bedding state is cleared.
                                if (raytag == "untagged")
                                {
                                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDragMoveEnd untagged");
                                    CHouse2D_API.MoveProductEnd(currentObj.gameObject);
                                    if (isBeddingInBed)
                                    {
                                        isBeddingInBed = false;
                                        cBeddingInBedObj2D = null;
                                        cBeddingInBedObj3D = null;
                                    }
                                }
                                else if (fi.myType == 0 && mCurrentUseProData != null)
                                {
                                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDragMoveEnd 22 fi.myType == 0");
                                    RoomProductDto _proDto = ShareMethods.GetProductDataByGUID(fi.myProGUID);
                                    if (_proDto == null)
                                    {
                                        return;
                                    }
                                    // Some sorts are saved at a point offset from the pivot. The
                                    // object is translated back by reduceY along its own axis, its
                                    // local position is written as coordinate and marginFloor, and
                                    // then it is translated forward again so the scene is
                                    // unchanged. Example with exceptNum 100: ModelList[0].Weight
                                    // 200 gives 200 / 100 / 10 / 2 = 0.1.
                                    Products _cProducts = CSencesController.Instance.fnGetProducts(_proDto.productID);
                                    float reduceY = 0f;
                                    if (_cProducts != null)
                                    {
                                        switch (_cProducts.proSort)
                                        {
                                            case ProduceSortList.defaultChuangLianID:
                                                reduceY = (float)_cProducts.ModelList[0].Weight / ShareMethods.exceptNum / 10f / 2f;
                                                break;
                                            case ProduceSortList.defaultZaoXinQiang:
                                                reduceY = (float)_cProducts.ModelList[0].Weight / ShareMethods.exceptNum / 10f / 2f;
                                                break;
                                            case ProduceSortList.default3DWallParentID:
                                            case ProduceSortList.defaultShiGaoXian:
                                                reduceY = 0f;
                                                break;
                                        }
                                    }
                                    // Translate uses the object's local axes by default, so back
                                    // and forward here follow the product's own orientation.
                                    currentObj.transform.Translate(Vector3.back * reduceY);
                                    Vector3 xzPos = currentObj.localPosition;
                                    _proDto.coordinate = xzPos.x * ShareMethods.exceptNum + "_" + xzPos.z * ShareMethods.exceptNum;
                                    _proDto.marginFloor = xzPos.y * ShareMethods.exceptNum;
                                    currentObj.transform.Translate(Vector3.forward * reduceY);
                                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDragMoveEnd 22 fi.myType == 0 end");
                                }
                                // The call with true runs the final range checks for openings and
                                // may move the object back to its start before the 2D plan is
                                // updated.
                                lastPosition = currentObj.position;
                                setDoorTransform(fi, true);

                                if (fi.myType == 0 && mCurrentUseProData != null)
                                {
                                    RoomProductDto _proDto = ShareMethods.GetProductDataByGUID(fi.myProGUID);
                                    if (_proDto != null)
                                    {
                                        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDragMoveEnd _proDto != null");
                                        // Products tied to a wall get one more position check
                                        // against the wall after the save.
                                        ShareMethods.shareMethods.check3DQiangShiPoint(currentObj.gameObject, _proDto);

                                    }

                                }

                            }
                        }
                    }
                }
                else if (ShareMethods.shareMethods.GetHouseGroupProductByGUID(currentXNT.name) != null)
                {
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDragMoveEnd  ShareMethods.shareMethods.GetHouseGroupProductByGUID(currentXNT.name)!=null");
                    HouseGroupProduct curHouseGroupProduct = ShareMethods.shareMethods.GetHouseGroupProductByGUID(currentXNT.name);
                    // Group end only places the group's 2D node from the coordinate saved during
                    // update, with z -6.
                    GameObject cNode2dObj = ShareMethods.shareMethods.getGroupNodeObjIn2D(curHouseGroupProduct.GUID);
                    string[] tStr = curHouseGroupProduct.coordinate.Split('_');
                    if (cNode2dObj != null)
                    {
                        cNode2dObj.transform.localPosition = new Vector3(float.Parse(tStr[0]), float.Parse(tStr[1]), -6f);
                    }
                }
                // Reached by every furniture or group end that did not return early. It destroys
                // the helper and forgets the dragged records, so the next begin starts from
                // nothing.
                isTriggerStay = false;
                currentXNT = null;
                currentObj = null;
                wallPoint = Vector3.zero;
                if(tempPinHuaObj != null)
                {
                    Destroy(tempPinHuaObj);
                    tempPinHuaObj = null;
                }
                this._curMovePro = null;
                this._curMoveDoor = null;
                this._curMoveWin = null;
                this._curMoveHole = null;
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("chouse3d_drag OnDragMoveEnd end");
    }

    #endregion

    #region 移动拖拽灯光处理

    /// <summary>
    /// State for a light drag: the room under the drag, the light record, and a flag for the object
    /// named taiyang, whose position goes to the room's sunDto instead of a LightDto.
    /// </summary>
    private RoomDto curDragLightInRoom = null;
    private LightDto curDragLightDto = null;
    private bool isDragTaiYang = false;
    private Vector2 curDragLightInRoomCenter = Vector2.zero;
    /// <summary>
    /// setObjectColorWithChild tracks objects painted with this colour; outColor and cWhite are
    /// both white.
    /// </summary>
    public static Color overColor = Color.green;
    public static Color outColor = new Color(1f, 1f, 1f);
    public static Color cWhite = Color.white;
    /// <summary>
    /// 开始自定义灯光
    /// </summary>
    /// <param name="fingerIndex"></param>
    /// <param name="fingerPos"></param>
    public void OnDragMyLightBegin(int fingerIndex, Vector2 fingerPos)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDragMyLightBegin  start");

        this.currentObj = null;
        this.currentXNT = null;
        this.raytag = null;
        isDragTaiYang = false;
        curDragLightDto = null;
        curDragLightInRoom = null;

        // RaycastAll returns hits in no guaranteed order, so "first" means first in the returned
        // array.
        Ray ray = GlobalObject.camera3D.ScreenPointToRay((Vector3)fingerPos);
        RaycastHit[] hits = Physics.RaycastAll(ray, 10000);
        foreach (RaycastHit hit in hits)
        {
            if (hit.transform.CompareTag("MyLightTag") && CHouse3D.cHouse3D.curTapOneSelectLight != null && hit.transform.parent.name == CHouse3D.cHouse3D.curTapOneSelectLight.name)
            {
                isDrag = true;
                GlobalObject.camera3D.GetComponent<TBOrbit>().enabled = false;
                (GlobalObject.camera3D).gameObject.GetComponent<TBOrbit>().isrotate = false;
                curDragLightInRoom = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
                // The tagged hit is a child of the light; its parent is the object that is moved
                // and looked up by name.
                currentObj = hit.transform.parent;
                this.raytag = "MyLightTag";
                if (currentObj.name == "taiyang")
                {

                    isDragTaiYang = true;
                }
                else
                {
                    curDragLightDto = ShareMethods.getLightByName(curDragLightInRoom, currentObj.name);
                }



                v1 = currentObj.transform.position;
                v2 = currentObj.transform.position + currentObj.TransformDirection(Vector3.right * 10f);
                v3 = currentObj.transform.position + currentObj.TransformDirection(Vector3.forward * 10f);
                l1 = (GlobalObject.camera3D).transform.position;

                l2 = GlobalObject.camera3D.ScreenToWorldPoint(new Vector3(fingerPos.x, fingerPos.y, 100));

                Vector3 intersection = DrawRoomScript.drawRoomScript.shareMathD.getLinePlanePoint(l1, l2, v1, v2, v3);
                mouseOffset = currentObj.transform.position - intersection;
                float curRoomArea = 0f;
                curDragLightInRoomCenter = ShareMethods.GetRoomCenter(curDragLightInRoom,out curRoomArea);
                   
                break;
            }

        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDragMyLightBegin  end");
    }

    public void onDragMyLightUpdate(int fingerIndex, Vector2 fingerPos, Vector2 delta)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("onDragMyLightUpdate  start");

        // Works only after OnDragMyLightBegin set raytag to MyLightTag; it does not check isDrag
        // or isEnabled.
        if (currentObj != null && this.raytag == "MyLightTag")
        {
            l1 = (GlobalObject.camera3D).transform.position;

            l2 = GlobalObject.camera3D.ScreenToWorldPoint(new Vector3(fingerPos.x, fingerPos.y, 100));

            Vector3 intersection = DrawRoomScript.drawRoomScript.shareMathD.getLinePlanePoint(l1, l2, v1, v2, v3);
            Vector3 curObjTarget = intersection + mouseOffset;
            // The old position is copied so the move can be undone within this same update.
            Vector3 lastV3 = new Vector3(currentObj.transform.position.x, currentObj.transform.position.y, currentObj.transform.position.z);
            currentObj.transform.position = curObjTarget;

            bool canMoveWall = true;
            RaycastHit[] hits = null;
            // A downward ray from the new position must meet an object named LightRange; otherwise
            // the old position is restored, so lights stay over such ranges.
            hits = Physics.RaycastAll(currentObj.localPosition, Vector3.down, 10000);
            foreach (RaycastHit hit in hits)
            {
                if (hit.transform != null && hit.transform.name=="LightRange")
                {
                    canMoveWall = false;
                    break;
                }
               
            }
            if (canMoveWall)
            {
                currentObj.position = lastV3;
            }

            // The arrow helper follows the light only while it is shown.
            if (GlobalObject.threeDJianTou.activeSelf)
            {
                GlobalObject.threeDJianTou.transform.localPosition = currentObj.localPosition;
            }

        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("onDragMyLightUpdate  end");
    }
    /// <summary>
    /// Saves the light's local x and z times exceptNum as "x_z", into the room's sunDto for taiyang
    /// or into the LightDto otherwise; height is not saved. isDrag and orbit are reset even when no
    /// light drag was active.
    /// </summary>
    public void onDragMyLightEnd(int fingerIndex, Vector2 fingerPos)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("onDragMyLightEnd  start");
        isDrag = false;
        GlobalObject.camera3D.GetComponent<TBOrbit>().enabled = true;
        (GlobalObject.camera3D).gameObject.GetComponent<TBOrbit>().isrotate = true;

        if (currentObj != null && this.raytag == "MyLightTag")
        {
            if (isDragTaiYang && curDragLightInRoom != null && curDragLightInRoom.sunDto != null)
            {
                curDragLightInRoom.sunDto.coordinate = currentObj.transform.localPosition.x * ShareMethods.exceptNum + "_" + currentObj.transform.localPosition.z * ShareMethods.exceptNum;
            }else if(curDragLightDto != null)
            {
                curDragLightDto.coordinate = currentObj.transform.localPosition.x * ShareMethods.exceptNum + "_" + currentObj.transform.localPosition.z * ShareMethods.exceptNum;
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("onDragMyLightEnd  end");

    }

    #endregion
    #region 全景相机
    /// <summary>
    /// 开始拖拽全景相机
    /// </summary>
    /// <param name="fingerIndex"></param>
    /// <param name="fingerPos"></param>
    public void OnDragQuanJingCameraBegin(int fingerIndex, Vector2 fingerPos)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDragQuanJingCameraBegin  start");

        this.currentObj = null;
        this.currentXNT = null;
        this.raytag = null;
        isDragTaiYang = false;
        curDragLightDto = null;
        curDragLightInRoom = null;
        Ray ray = GlobalObject.camera3D.ScreenPointToRay((Vector3)fingerPos);
        RaycastHit[] hits = Physics.RaycastAll(ray, 10000);
        foreach (RaycastHit hit in hits)
        {
            if (hit.transform.CompareTag("QuanJingXiangJi"))
            {
                isDrag = true;
                GlobalObject.camera3D.GetComponent<TBOrbit>().enabled = false;
                (GlobalObject.camera3D).gameObject.GetComponent<TBOrbit>().isrotate = false;
                curDragLightInRoom = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
                currentObj = hit.transform;
                this.raytag = "QuanJingXiangJi";



                v1 = currentObj.transform.position;
                v2 = currentObj.transform.position + currentObj.TransformDirection(Vector3.right * 10f);
                v3 = currentObj.transform.position + currentObj.TransformDirection(Vector3.forward * 10f);
                l1 = (GlobalObject.camera3D).transform.position;
                l2 = GlobalObject.camera3D.ScreenToWorldPoint(new Vector3(fingerPos.x, fingerPos.y, 100));

                Vector3 intersection = DrawRoomScript.drawRoomScript.shareMathD.getLinePlanePoint(l1, l2, v1, v2, v3);
                mouseOffset = currentObj.transform.position - intersection;

                break;
            }

        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDragQuanJingCameraBegin  end");
    }

    /// <summary>
    /// Keeps a move only when a downward ray from the new position meets a Floor-tagged object;
    /// otherwise it restores the previous position.
    /// </summary>
    public void onDragQuanJingCameraUpdate(int fingerIndex, Vector2 fingerPos, Vector2 delta)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("onDragQuanJingCameraUpdate  start");

        if (currentObj != null && this.raytag == "QuanJingXiangJi")
        {
            l1 = (GlobalObject.camera3D).transform.position;

            l2 = GlobalObject.camera3D.ScreenToWorldPoint(new Vector3(fingerPos.x, fingerPos.y, 100));

            Vector3 intersection = DrawRoomScript.drawRoomScript.shareMathD.getLinePlanePoint(l1, l2, v1, v2, v3);
            Vector3 curObjTarget = intersection + mouseOffset;
            Vector3 lastV3 = new Vector3(currentObj.transform.position.x, currentObj.transform.position.y, currentObj.transform.position.z);
            currentObj.transform.position = curObjTarget;
            //判断是否射中地面
            bool canMoveWall = true;
            RaycastHit[] hits = null;
            hits = Physics.RaycastAll(currentObj.localPosition, Vector3.down, 10000);
            foreach (RaycastHit hit in hits)
            {
                if (hit.transform != null && hit.transform.CompareTag("Floor"))
                {
                    canMoveWall = false;
                }

            }
            if (canMoveWall)
            {
                currentObj.position = lastV3;
            }

        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("onDragQuanJingCameraUpdate  end");
    }
    /// <summary>
    /// Only resets isDrag and orbit; the marker's new position is not written to any record here.
    /// </summary>
    public void onDragQuanJingCameraEnd(int fingerIndex, Vector2 fingerPos)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("onDragQuanJingCameraEnd  start");
        isDrag = false;
        GlobalObject.camera3D.GetComponent<TBOrbit>().enabled = true;
        (GlobalObject.camera3D).gameObject.GetComponent<TBOrbit>().isrotate = true;
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("onDragQuanJingCameraEnd  end");
    }
    #endregion

    #region 门 物体的移动，墙上摆放设置，墙的墙都，房间内部为true ，设置门窗的坐标y移动
    /// <summary>
    /// 设置门 物体的移动，墙上摆放设置，墙的墙都，房间内部为true , 墙、地面突出物的高度(xx)
    /// </summary>
    /// <param name="fi"></param>
    private void setDoorTransform(FurnitureInfo3D fi, bool isDragEndCall)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setDoorTransform  start");

        if (fi == null)
        {
            return;
        }
        if (fi.myProSort == ProduceSortList.defaultMenID
            || fi.myProSort == ProduceSortList.defaultChuangID
            || fi.myProSort == ProduceSortList.defaultLuoDiChuangID
            || fi.myProSort == ProduceSortList.defultYangTai
            || fi.myProSort == ProduceSortList.defaultWallHole)
        {
            // Without _curWall nothing is snapped and no wall mesh is rebuilt.
            if (_curWall != null)
            {
                if (fi.myProSort == ProduceSortList.defaultMenID)
                {
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setDoorTransform  fi.myProSort == ProduceSortList.defaultMenID");
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setDoorTransform  1");
                    currentObj.transform.position = new Vector3(currentObj.transform.position.x, (float)_curMoveDoor.marginFloor / ShareMethods.exceptNum, currentObj.transform.position.z);
                    RoomPointDto wallstar = null;
                    RoomPointDto wallend = null;
                    ShareMethods.GetWallBeginAndEndPoint(_curWall, out wallstar, out wallend);


                    //获取门的对象点
                    Vector2 doorpoint = new Vector2(currentObj.transform.position.x * ShareMethods.exceptNum, currentObj.transform.position.z * ShareMethods.exceptNum);

                    //计算pointx和doorpoint的相对距离
                    double dis = Vector2.Distance(new Vector2((float)wallstar.x, (float)wallstar.y), doorpoint);


                    // dis is the straight-line distance from the wall start to the door, in plan
                    // units (world x and z times exceptNum).
                    float Walllength = _curWall.WallLength();



                    if (isDragEndCall)
                    {
                        // Width is the first realSize field divided by 10 with integer division.
                        // Example: "900" gives 90 and a half width of 45, so on a 300-long wall
                        // the door must lie between 45 and 255 from the start and on the segment.
                        string[] realStr = _curMoveDoor.realSize.Split('_');
                        int doorWidth = 0;
                        float floatwidth = 0;
                        if (int.TryParse(realStr[0], out doorWidth))
                        {
                            doorWidth = doorWidth / 10;
                        }
                        else if (float.TryParse(realStr[0], out floatwidth))
                        {
                            doorWidth = (int)(floatwidth / 10);
                        }
                        // When the wall is not longer than the width, the far-end test drops out
                        // and only the start-distance and on-segment tests apply.
                        if (dis < (doorWidth / 2) || Walllength > doorWidth && dis > Walllength - doorWidth / 2 || !DrawRoomScript.drawRoomScript.shareMathD.CheckPointInSegment(wallstar.MyV2(), wallend.MyV2(), doorpoint))
                        {
                            // After a reset, the plan point and distance are recomputed from the
                            // restored position, so the saved data matches the scene.
                            currentObj.transform.localPosition = doorWinHoleOldV3;
                            doorpoint = new Vector2(currentObj.transform.position.x * ShareMethods.exceptNum, currentObj.transform.position.z * ShareMethods.exceptNum);
                            //计算pointx和doorpoint的相对距离
                            dis = Vector2.Distance(new Vector2((float)wallstar.x, (float)wallstar.y), doorpoint);
                        }
                    }

                    _curMoveDoor.distanceFromStart = dis;
                    // The door's 2D object is found by the part of its name before the first "_";
                    // holes and windows below use the full name.
                    GameObject _d2Obj = ShareMethods.GetWinAndDoor2DGObj(currentObj.name.Split('_')[0]);
                    if (_d2Obj != null)
                    {
                        // At drag end the 2D object is briefly parented to accurateDraw2DParent,
                        // so the plan point is applied in that parent's space, and then put back
                        // under its old parent, which keeps the world position just set. During
                        // updates the point goes straight into the current parent's space.
                        if (isDragEndCall)
                        {
                            //是 移动结束 才计算整体产品X轴方向旋转(原本由于产品拥有一定的长度，造成部分超出墙体部分也可作为计算点，造成角度偏差)
                            Transform curTransform = _d2Obj.transform.parent;
                            _d2Obj.transform.parent = AccurateDrawCreateGObj.current.accurateDraw2DParent.transform;
                            _d2Obj.transform.localPosition = new Vector3(doorpoint.x, doorpoint.y, _d2Obj.transform.localPosition.z);
                            _d2Obj.transform.parent = curTransform;
                        }
                        else
                        {
                            _d2Obj.transform.localPosition = new Vector3(doorpoint.x, doorpoint.y, _d2Obj.transform.localPosition.z);
                        }

                    }
                }
                else if (fi.myProSort == ProduceSortList.defaultWallHole)
                {
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setDoorTransform  fi.myProSort == ProduceSortList.defaultWallHole");
                    // Holes always sit at zeroY, and that value is also written to their
                    // marginFloor.
                    currentObj.transform.position = new Vector3(currentObj.transform.position.x, ShareMethods.zeroY, currentObj.transform.position.z);
                    RoomPointDto wallstar = null;
                    RoomPointDto wallend = null;
                    ShareMethods.GetWallBeginAndEndPoint(_curWall, out wallstar, out wallend);


                    //获取孔洞的对象点
                    Vector2 holepoint = new Vector2(currentObj.transform.position.x * ShareMethods.exceptNum, currentObj.transform.position.z * ShareMethods.exceptNum);

                    //计算pointx和holepoint的相对距离
                    double dis = Vector2.Distance(new Vector2((float)wallstar.x, (float)wallstar.y), holepoint);


                    float Walllength = _curWall.WallLength();



                    if (isDragEndCall)
                    {
                        string[] realStr = _curMoveHole.realSize.Split('_');
                        int holeWidth = 0;
                        float floatwidth = 0;
                        if (int.TryParse(realStr[0], out holeWidth))
                        {
                            holeWidth = holeWidth / 10;
                        }
                        else if (float.TryParse(realStr[0], out floatwidth))
                        {
                            holeWidth = (int)(floatwidth / 10);
                        }
                        if (dis < (holeWidth / 2) || Walllength > holeWidth && dis > Walllength - holeWidth / 2 || !DrawRoomScript.drawRoomScript.shareMathD.CheckPointInSegment(wallstar.MyV2(), wallend.MyV2(), holepoint))
                        {
                            currentObj.transform.localPosition = doorWinHoleOldV3;
                            holepoint = new Vector2(currentObj.transform.position.x * ShareMethods.exceptNum, currentObj.transform.position.z * ShareMethods.exceptNum);
                            //计算pointx和holepoint的相对距离
                            dis = Vector2.Distance(new Vector2((float)wallstar.x, (float)wallstar.y), holepoint);
                        }
                    }

                    _curMoveHole.distanceFromStart = dis;
                    _curMoveHole.marginFloor = ShareMethods.zeroY;
                    GameObject _d2Obj = ShareMethods.GetWinAndDoor2DGObj(currentObj.name);
                    if (_d2Obj != null)
                    {
                        if (isDragEndCall)
                        {
                            Transform curTransform = _d2Obj.transform.parent;
                            _d2Obj.transform.parent = AccurateDrawCreateGObj.current.accurateDraw2DParent.transform;
                            //为了 计算整体产品X轴方向旋转(原本由于产品拥有一定的长度，造成部分超出墙体部分也可作为计算点，造成角度偏差)
                            _d2Obj.transform.localPosition = new Vector3(holepoint.x, holepoint.y, _d2Obj.transform.localPosition.z);
                            _d2Obj.transform.parent = curTransform;
                        }
                        else
                        {
                            _d2Obj.transform.localPosition = new Vector3(holepoint.x, holepoint.y, _d2Obj.transform.localPosition.z);
                        }

                    }
                }
                else
                {
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setDoorTransform  fi.myProSort == else");
                    RoomPointDto wallstar = null;
                    RoomPointDto wallend = null;
                    ShareMethods.GetWallBeginAndEndPoint(_curWall, out wallstar, out wallend);



                    //获取窗的对象点
                    Vector2 winpoint = new Vector2(fi.furniture.transform.position.x * ShareMethods.exceptNum, fi.furniture.transform.position.z * ShareMethods.exceptNum);

                    //计算pointx和doorpoint的相对距离
                    double disX = Vector2.Distance(new Vector2((float)wallstar.x, (float)wallstar.y), winpoint);


                    float Walllength = _curWall.WallLength();

                    if (isDragEndCall)
                    {
                        string[] realStr = _curMoveWin.realSize.Split('_');
                        int winWidth = 0;
                        float floatwidth = 0;
                        if (int.TryParse(realStr[0], out winWidth))
                        {
                            winWidth = winWidth / 10;
                        }
                        else if (float.TryParse(realStr[0], out floatwidth))
                        {
                            winWidth = (int)(floatwidth / 10);
                        }

                        // The third realSize field divided by 1000 is added to y, and positions
                        // where that sum is below 0 are rejected. y above returnRoomHeight for the
                        // clicked room is rejected too.
                        int tmpWallHeight = 0;
                        float tmpFloatHeight = 0;
                        if(realStr.Length == 3 && int.TryParse(realStr[2], out tmpWallHeight))
                        {
                            tmpFloatHeight = (float)tmpWallHeight / 1000;
                        }
                        else if (realStr.Length == 3 && float.TryParse(realStr[2], out tmpFloatHeight))
                        {
                            tmpFloatHeight = tmpFloatHeight / 1000;
                        }
                        RoomDto curRoom = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
                        if (disX < (winWidth / 2) || Walllength > winWidth && disX > Walllength - winWidth / 2 || !DrawRoomScript.drawRoomScript.shareMathD.CheckPointInSegment(wallstar.MyV2(), wallend.MyV2(), winpoint) || currentObj.localPosition.y > ShareMethods.returnRoomHeight(curRoom) || (currentObj.localPosition.y + tmpFloatHeight < 0))
                        {
                            currentObj.transform.localPosition = doorWinHoleOldV3;
                            winpoint = new Vector2(currentObj.transform.position.x * ShareMethods.exceptNum, currentObj.transform.position.z * ShareMethods.exceptNum);
                            //计算pointx和doorpoint的相对距离
                            disX = Vector2.Distance(new Vector2((float)wallstar.x, (float)wallstar.y), winpoint);
                        }
                    }

                    _curMoveWin.distanceFromStart = disX;
                    // LuoDiChuang windows keep the stored floor margin; other windows store their
                    // current height instead.
                    if (fi.myProSort == ProduceSortList.defaultLuoDiChuangID)
                    {
                        currentObj.transform.position = new Vector3(currentObj.transform.position.x, (float)_curMoveWin.marginFloor / ShareMethods.exceptNum, currentObj.transform.position.z);
                    }
                    else
                    {
                        _curMoveWin.marginFloor = fi.furniture.transform.position.y * ShareMethods.exceptNum;
                    }
                    GameObject _d2Obj = ShareMethods.GetWinAndDoor2DGObj(currentObj.name);
                    if (_d2Obj != null)
                    {
                        if (isDragEndCall)
                        {
                            // ProviderVersion 2 handles defultYangTai separately; every other case
                            // places the plan point the same way.
                            if (ShareMethods.currentProgramData.ProviderVersion == 2)
                            {
                                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setDoorTransform  ShareMethods.currentProgramData.ProviderVersion  == 2");
                                float _winLength = 0f;
                                FurnitureInfo3D _furInfo = _d2Obj.GetComponent<FurnitureInfo3D>();
                                RoomWallWindowDto _winDto = ShareMethods.searchWindowFromData(_furInfo.myProGUID);
                                if (_furInfo.myProSort == ProduceSortList.defultYangTai)
                                {
                                    if (_winDto != null)
                                    {
                                        string[] szStr = _winDto.realSize.Split('_');
                                        _winLength = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(szStr[1]);
                                    }
                                    Transform curTransform = _d2Obj.transform.parent;
                                    _d2Obj.transform.parent = AccurateDrawCreateGObj.current.accurateDraw2DParent.transform;
                                    _d2Obj.transform.localPosition = new Vector3(winpoint.x, winpoint.y, _d2Obj.transform.localPosition.z);
                                    _d2Obj.transform.parent = curTransform;
                                    // Example: a second realSize field of "1200" gives 1200 / 10 /
                                    // 2 = 60, added to the 2D object's local y after placement.
                                    float chaValue = _winLength / 10 / 2;
                                    _d2Obj.transform.localPosition = new Vector3(_d2Obj.transform.localPosition.x, _d2Obj.transform.localPosition.y + chaValue, _d2Obj.transform.localPosition.z);

                                }
                                else
                                {
                                    Transform curTransform = _d2Obj.transform.parent;
                                    _d2Obj.transform.parent = AccurateDrawCreateGObj.current.accurateDraw2DParent.transform;
                                    _d2Obj.transform.localPosition = new Vector3(winpoint.x, winpoint.y, _d2Obj.transform.localPosition.z);
                                    _d2Obj.transform.parent = curTransform;
                                }
                            }
                            else
                            {
                                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setDoorTransform  ShareMethods.currentProgramData.ProviderVersion  == 1");
                                Transform curTransform = _d2Obj.transform.parent;
                                _d2Obj.transform.parent = AccurateDrawCreateGObj.current.accurateDraw2DParent.transform;
                                _d2Obj.transform.localPosition = new Vector3(winpoint.x, winpoint.y, _d2Obj.transform.localPosition.z);
                                _d2Obj.transform.parent = curTransform;
                            }
                        }
                        else
                        {
                            _d2Obj.transform.localPosition = new Vector3(winpoint.x, winpoint.y, _d2Obj.transform.localPosition.z);
                        }

                    }
                }


            }
            if (_curWall != null)
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setDoorTransform  _curWall != null");
                // The wall mesh is rebuilt on every call, updates included, so the wall geometry
                // follows the opening during the drag.
                CHouse3D.cHouse3D.CreateWinAndDoorWallMesh(_curWall);
            }
        }
        else if (fi.myProSort == ProduceSortList.defaultZaoXinQiang)
        {
            // ZaoXinQiang products only have their height set to zeroY; no plan data is touched.
            currentObj.transform.position = new Vector3(currentObj.transform.position.x, ShareMethods.zeroY, currentObj.transform.position.z);
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setDoorTransform  end");
    }
    #endregion

    /// <summary>
    /// 判断(门窗/孔洞)是否在墙的壁内
    /// </summary>
    /// <param name="newcurrentObj"></param>
    private bool isInRoomWall(Vector3 newcurrentObj)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("isInRoomWall  start");

        if (currentXNT == null)
        {
            return false;
        }

        FurnitureInfo3D fi = currentXNT.GetComponent<FurnitureInfo3D>();
        // Reads fi without a null test, so currentXNT must carry FurnitureInfo3D.
        if (fi.myType > 0 && _curWall != null)
        {
            RoomPointDto wallstar = null;
            RoomPointDto wallend = null;
            ShareMethods.GetWallBeginAndEndPoint(_curWall, out wallstar, out wallend);
            //根据不同类型计算坐标的偏移量 1/2的size，可以直接取出来
            float width = 0;
            float winHigh = 0;
            float radius = 0;
            string GUID = null;//墙基点的indet

            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("isInRoomWall  fi.myType =" + fi.myType);
            switch (fi.myType)
            {
                case 1:
                    //如果是门的话
                    RoomWallDoorDto doorTemp = ShareMethods.searchDoorFromData(fi.myProGUID);
                    GUID = doorTemp.wallGUID;


                    width = (float)DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(doorTemp.realSize.Split('_')[0]) / 2;
                    radius = (float)DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(doorTemp.realSize.Split('_')[1]);

                    break;
                case 2:
                    //如果是窗户的话
                    RoomWallWindowDto windowTemp = ShareMethods.searchWindowFromData(fi.myProGUID);
                    width = (float)DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(windowTemp.realSize.Split('_')[0]) / 2;
                    winHigh = (float)DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(windowTemp.realSize.Split('_')[2]);
                    GUID = windowTemp.wallGUID;
                    break;
                case 3:
                    //如果是孔洞的话
                    RoomWallHoleDto holeTemp = ShareMethods.searchHoleFromData(fi.myProGUID);
                    width = (float)DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(holeTemp.realSize.Split('_')[0]) / 2;
                    GUID = holeTemp.wallGUID;
                    break;
            }

            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("isInRoomWall  1");
            //3D门窗孔洞在墙体内移动,在上下左右四点判定
            RoomDto cRoomDto = ShareMethods.GetRoomDtoDataByGUID(GUID);

            Vector2 wallStartPoint = new Vector2((float)wallstar.x, (float)wallstar.y);
            Vector2 wallEndPoint = new Vector2((float)wallend.x, (float)wallend.y);
            // xOffSet and zOffSet split the half width, divided by furnitureScale, along the wall
            // direction; the centre is multiplied by exceptNum to match the wall points.
            float sign = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(wallStartPoint, wallEndPoint);
            float xOffSet = width / ShareMethods.furnitureScale * Mathf.Cos(Mathf.Deg2Rad * sign);
            float zOffSet = width / ShareMethods.furnitureScale * Mathf.Sin(Mathf.Deg2Rad * sign);

            Vector2 objCenterPointMargin1 = new Vector2(newcurrentObj.x * ShareMethods.exceptNum + xOffSet, newcurrentObj.z * ShareMethods.exceptNum + zOffSet);//
            Vector2 objCenterPointMargin2 = new Vector2(newcurrentObj.x * ShareMethods.exceptNum - xOffSet, newcurrentObj.z * ShareMethods.exceptNum - zOffSet);//
            // An end lies on the segment when its distances to both wall ends add up to the wall
            // length, within 2. Example with furnitureScale 1: wall (0,0)–(300,0), half width 45,
            // centre x 20. The end at −25 gives 25 + 325 − 300 = 50 > 2, so the opening snaps to
            // 45 from the start.
            if (Mathf.Abs(Vector2.Distance(wallStartPoint, objCenterPointMargin1) + Vector2.Distance(objCenterPointMargin1, wallEndPoint) - Vector2.Distance(wallStartPoint, wallEndPoint)) > 2)
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("isInRoomWall  22");
                Vector2 replaceWallCenterPoint =
                DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPointTo2D(wallStartPoint, wallEndPoint, width / ShareMethods.furnitureScale);
                currentObj.localPosition = new Vector3(replaceWallCenterPoint.x / ShareMethods.exceptNum, currentObj.localPosition.y, replaceWallCenterPoint.y / ShareMethods.exceptNum);
                // In ProviderVersion 2 the snapped object is also pushed back along its local
                // forward by half the radius, divided by exceptNum and the program Scale.
                if (ShareMethods.currentProgramData.ProviderVersion == 2)
                {
                    float chaValue = (radius / ShareMethods.exceptNum / (float)ShareMethods.currentProgramData.Scale) / 2;
                    currentObj.localPosition += currentObj.TransformDirection(Vector3.forward * -chaValue);
                }

                return false;
            }
            if (Mathf.Abs(Vector2.Distance(wallStartPoint, objCenterPointMargin2) + Vector2.Distance(objCenterPointMargin2, wallEndPoint) - Vector2.Distance(wallStartPoint, wallEndPoint)) > 2)
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("isInRoomWall  33");
                Vector2 replaceWallCenterPoint =
                DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPointTo2D(wallStartPoint, wallEndPoint, Vector2.Distance(wallStartPoint, wallEndPoint) - width / ShareMethods.furnitureScale);
                currentObj.localPosition = new Vector3(replaceWallCenterPoint.x / ShareMethods.exceptNum, currentObj.localPosition.y, replaceWallCenterPoint.y / ShareMethods.exceptNum);
                if (ShareMethods.currentProgramData.ProviderVersion == 2)
                {
                    float chaValue = (radius / ShareMethods.exceptNum / (float)ShareMethods.currentProgramData.Scale) / 2;
                    currentObj.localPosition += currentObj.TransformDirection(Vector3.forward * -chaValue);
                }

                return false;
            }
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("isInRoomWall  44");
            //判断窗户的位置
            
            if (fi.myType == 2 && cRoomDto != null)
            {
                // y below 0 is set to 0. A top edge above the room height moves the window down
                // until its top meets that height. Both cases return false, so the caller applies
                // no delta for this target.
                if(newcurrentObj.y < 0)
                {
                    currentObj.position = new Vector3(newcurrentObj.x, 0f, newcurrentObj.z);
                    return false;
                } else if (newcurrentObj.y + winHigh / ShareMethods.exceptNum / ShareMethods.furnitureScale > ShareMethods.returnRoomHeight(cRoomDto))
                {
                    currentObj.position = new Vector3(newcurrentObj.x,ShareMethods.returnRoomHeight(cRoomDto) - winHigh / ShareMethods.exceptNum / ShareMethods.furnitureScale, newcurrentObj.z);
                    return false;
                }
            }
                return true;
        } else if(fi.GetMyProductDto() != null &&  fi.GetMyProductDto().onZhuZiGUID != null && fi.GetMyProductDto().onZhuZiGUID.Length > 5)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("isInRoomWall  55");
            RoomProductDto cProduct = fi.GetMyProductDto();
            float length = float.Parse(cProduct.realSize.Split('_')[0]);
            float height = float.Parse(cProduct.realSize.Split('_')[2]);
            float width = float.Parse(cProduct.realSize.Split('_')[1]);
            
            // The candidate and the face's bottom edge are compared in plan units (world x and z
            // times exceptNum).
            Vector2 bottomA = new Vector2(dragOnZhuZimesh0.x * ShareMethods.exceptNum, dragOnZhuZimesh0.z * ShareMethods.exceptNum);
            Vector2 bottomB = new Vector2(dragOnZhuZimesh3.x * ShareMethods.exceptNum, dragOnZhuZimesh3.z * ShareMethods.exceptNum);
            Vector2 candidate = new Vector2(newcurrentObj.x * ShareMethods.exceptNum, newcurrentObj.z * ShareMethods.exceptNum);

            bool Ret = true;
            Vector2 AimPoint = Vector2.zero;
            int threshold = 100;
            // GetPointIsAdsorbsSegment, with threshold 100, decides through Ret whether the
            // candidate's plan point is accepted against that edge.
            DrawRoomScript.drawRoomScript.shareMathD.GetPointIsAdsorbsSegment(bottomA, bottomB, candidate, threshold, out AimPoint, out Ret);
            Vector3 RetVector3 = Vector3.zero;
            float chaY = height / ShareMethods.exceptNum / (float)ShareMethods.currentProgramData.Scale;
                // Outside the face's height range the candidate is rejected, whatever the edge
                // test said.
                if (newcurrentObj.y < dragOnZhuZiMinY || newcurrentObj.y > dragOnZhuZiMaxY)
                {
                    Ret = false;
                }
                return Ret;
            
        }

        return true;
    }
    /// <summary>
    /// Same end-point test as isInRoomWall for a given half length, with no snapping and no window
    /// checks; it is true only when both ends lie within 2 of the wall segment. It needs _curWall
    /// to be set.
    /// </summary>
    private bool isInRoomWalls(Vector3 newcurrentObj, float length)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("isInRoomWalls  start");

        RoomPointDto wallstar = null;
        RoomPointDto wallend = null;
        ShareMethods.GetWallBeginAndEndPoint(_curWall, out wallstar, out wallend);


        Vector2 wallStartPoint = new Vector2((float)wallstar.x, (float)wallstar.y);
        Vector2 wallEndPoint = new Vector2((float)wallend.x, (float)wallend.y);
        float sign = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(wallStartPoint, wallEndPoint);
        float xOffSet = length / ShareMethods.furnitureScale * Mathf.Cos(Mathf.Deg2Rad * sign);
        float zOffSet = length / ShareMethods.furnitureScale * Mathf.Sin(Mathf.Deg2Rad * sign);

        Vector2 objCenterPointMargin1 = new Vector2(newcurrentObj.x * ShareMethods.exceptNum + xOffSet, newcurrentObj.z * ShareMethods.exceptNum + zOffSet);//
        Vector2 objCenterPointMargin2 = new Vector2(newcurrentObj.x * ShareMethods.exceptNum - xOffSet, newcurrentObj.z * ShareMethods.exceptNum - zOffSet);//
        if (Mathf.Abs(Vector2.Distance(wallStartPoint, objCenterPointMargin1) + Vector2.Distance(objCenterPointMargin1, wallEndPoint) - Vector2.Distance(wallStartPoint, wallEndPoint)) > 2)
        {

            return false;
        }
        if (Mathf.Abs(Vector2.Distance(wallStartPoint, objCenterPointMargin2) + Vector2.Distance(objCenterPointMargin2, wallEndPoint) - Vector2.Distance(wallStartPoint, wallEndPoint)) > 2)
        {

            return false;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("isInRoomWalls  end");
        return true;
    }

    #region 获取xnt及模型对象
    /// <summary>
    /// 获取xnt的辅助obj
    /// </summary>
    /// <param name="go"></param>
    /// <returns></returns>
    public static GameObject getXNT(GameObject go)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("getXNT  start");

        if (go != null && go.name.ToLower().Contains("xnt"))
        {
            MeshRenderer tempMesh = go.GetComponent<MeshRenderer>();
            if (tempMesh == null)
            {
                tempMesh = go.AddComponent<MeshRenderer>();
            }
            tempMesh.enabled = false;
            return go;
        }
        if (go != null)
        {
            for (int i = 0; i < go.transform.childCount; i++)
            {
                // Children are searched in index order, and the first match in any subtree ends
                // the search.
                GameObject result = getXNT(go.transform.GetChild(i).gameObject);
                if (result != null)
                {
                    return result;
                }
            }
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("getXNT  end");

        return null;
    }
    /// <summary>
    /// 获取xnt对象下的模型对象
    /// </summary>
    /// <param name="go"></param>
    /// <returns></returns>
    public static GameObject getFloor(GameObject go)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("getFloor  start");

        if (go != null && go.name.Contains("_Floor"))
        {
            return go;
        }
        if (go != null)
        {
            for (int i = 0; i < go.transform.childCount; i++)
            {
                GameObject result = getFloor(go.transform.GetChild(i).gameObject);
                if (result != null)
                {
                    return result;
                }
            }
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("getFloor  end");
        return null;
    }
    #endregion
    /// <summary>
    /// Static list of objects painted with overColor, shared by all instances; OnDragMoveEnd paints
    /// them white and clears it.
    /// </summary>
    private static List<GameObject> greenColorGObjs = new List<GameObject>();
    /// <summary>
    /// Paints go and all its descendants with c through Renderer.material, which gives each
    /// renderer its own material instance. Each node painted overColor is added once to
    /// greenColorGObjs, so the reset at drag end covers every level.
    /// </summary>
    public static void setObjectColorWithChild(GameObject go, Color c)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setObjectColorWithChild  start");

        if (!greenColorGObjs.Contains(go) && c == overColor)
        {
            greenColorGObjs.Add(go);
        }
        if (go != null && go.GetComponent<Renderer>() != null)
        {
            go.GetComponent<Renderer>().material.color = c;
        }
        for (int i = 0; i < go.transform.childCount; i++)
        {
            setObjectColorWithChild(go.transform.GetChild(i).gameObject, c);
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setObjectColorWithChild  end");
    }

    /// <summary>
    /// Paints only go's own renderer and does not record it, so OnDragMoveEnd never resets it.
    /// </summary>
    public static void setObjectColor(GameObject go, Color c)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setObjectColor  start");

        if (go != null && go.GetComponent<Renderer>() != null)
        {
            go.GetComponent<Renderer>().material.color = c;
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setObjectColor  end");
    }

    /// <summary>
    /// Static switch read by the furniture begin, update and end; the light and QuanJingXiangJi
    /// handlers do not check it.
    /// </summary>
    public static bool isEnabled = true;
}
