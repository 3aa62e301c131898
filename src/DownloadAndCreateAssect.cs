/*
 * Places lights and drag-dropped favorites groups into the current house plan and keeps the
 * bookkeeping that links placeholder boxes to pending group downloads. A group drop first creates
 * a 2D placeholder box, plus a 3D one in the 3D view, and records the box name against the group
 * GUID in waitingLoadDic. When the group data is available, groupDownloadCreateGobj or
 * groupDownloadCreateQuickObj looks up the waiting boxes, reads the drop point from them and calls
 * CreateFavoritesGroup. CreateFavoritesGroup re-issues GUIDs, adds the group and its products to
 * the current program data and assigns them to a room. It also records the group's product IDs,
 * which ChangeGroupDownloadProIDs removes one by one until the group counts as downloaded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.Xml.Serialization;
using ICSharpCode.SharpZipLib.Zip;
using LitJson;

public partial class DownloadAndCreateAssect : MonoBehaviour
{  

    [HideInInspector]
    public string       currentChooseBox;// 记录当前选择的box的名称.
    private GameObject  _localPointHelper;
    private Products     previousWallProDto;
    /// <summary>
    /// Singleton reference assigned in Awake; other scripts reach this component through it.
    /// </summary>
    public static DownloadAndCreateAssect downloadAndCreateAssect;
    [HideInInspector]
    public Dictionary<string,string> waitingLoadDic = new Dictionary<string, string>();  // 后台存储的 需要创建的商品GameObject 的字典.
    /// <summary>
    /// Keyed by the 2D placeholder box name.
    /// </summary>
    public Dictionary<string,GameObject> _2DLoadingBoxDic = new Dictionary<string, GameObject>();   // 显示的2D box 占位物.
    /// <summary>
    /// Also keyed by the 2D box name, not by the 3D object's own "_3D" name, so one key finds both
    /// boxes of a drop.
    /// </summary>
    public Dictionary<string,GameObject> _3DLoadingBoxDic = new Dictionary<string, GameObject>();   // 显示的3D box 占位物.
    private Dictionary<string, RoomWallDoorDto> _doorDtoDic = new Dictionary<string, RoomWallDoorDto>();  // 记录后台门dto的字典.
    private Dictionary<string, RoomWallWindowDto> _winDtoDic = new Dictionary<string, RoomWallWindowDto>();  // 记录后台窗户dto的字典.
    private Dictionary<string, RoomWallHoleDto> _holeDtoDic = new Dictionary<string, RoomWallHoleDto>();  // 记录后台门垭dto的字典.
    private Dictionary<string, RoomProductDto> _proDtoDic = new Dictionary<string, RoomProductDto>(); // 记录后台普通商品dto的字典.
    /// <summary>
    /// Group GUID to product IDs still to download; filled by CreateFavoritesGroup and drained by
    /// ChangeGroupDownloadProIDs, which reports the group once its list is empty.
    /// </summary>
    private Dictionary<string, List<string>> groupDownloadProIDs = new Dictionary<string, List<string>>();// 记录组合套餐中普通商品ID的字典.
    // 壁纸后台下载的区域信息.
    public Dictionary<string,List<GameObject>> downLoadWallTextureGObjs = new Dictionary<string, List<GameObject>>();  //  记录壁纸画的区域dto的字典.
    /// <summary>
    /// In the shown code, filled with the group GUID as key and "zuhe" as value while a group box
    /// is pending.
    /// </summary>
    public Dictionary<string,string> loadingBoxs = new Dictionary<string,string>();  // 记录下载中的Box的字典.
    private float doorWinBoxFixNum = 10.0f;   // 门窗和垭口的补充box大小接近9.4的数值，挡住商品的两条黑边.
    private bool isOne = true;// 是否只遍历一次

    //----------记录电线
    public List<YaoXianDto> allYaoXianDtoList = new List<YaoXianDto>();
    public List<string> checkPointWallProList = new List<string>();
    //----------end

    [HideInInspector]
    public List<RoomProductDto> allWallGuiZaoNiChanPin = new List<RoomProductDto>();

    /// <summary>
    /// Set to true when a 3D group placeholder is created.
    /// </summary>
    [HideInInspector]
    public bool isCreat3DZuHe;
    private bool isCreateAllWall;

    [HideInInspector]
    public bool isNewAndProgram;

    /// <summary>
    /// Registers the singleton and creates an empty helper GameObject before any other method can
    /// run.
    /// </summary>
    void Awake()
    {
        downloadAndCreateAssect = this;

        _localPointHelper = new GameObject();
    }

    public Products boDaXianProductDto;

    // 创建灯光.
    public void CreateLightByLightDto(AddLightDto addLightDto,LightDto createLightDto)
    {
        // Lights are added to the room the user last clicked; nothing is created when that room
        // cannot be found.
        RoomDto rDto = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
        if (rDto == null)
        {
            return;
        }
        if (rDto.addLightList == null)
        {
            rDto.addLightList = new List<LightDto>();
        }

        ShareMethods.shareMethods.AddLogStrMessage("CreateLightByLightDto 1");

        // 射灯找门窗挂靠.
        if (addLightDto != null && addLightDto.LightType == "204")
        {
            // pos is "x_y" in screen coordinates; on iOS it is first converted by to3DPoint before
            // the ray is cast.
            string[] posArr = addLightDto.pos.Split('_');
            Vector2 pos = new Vector2();
            pos.x = float.Parse(posArr[0]);
            pos.y = float.Parse(posArr[1]);
            if (ShareMethods.CheckPlatformIsiOS())
            {
                pos = ShareMethods.to3DPoint(pos);
            }
            Ray ray = GlobalObject.camera3D.ScreenPointToRay(pos);
            RaycastHit[] cast = Physics.RaycastAll(ray, 100f);
            bool isLigHitDW = false;
            GameObject dWobj = null;
            if (cast.Length > 0)
            {
                foreach (RaycastHit hit in cast)
                {
                    // Only the first Furniture-tagged hit whose FurnitureInfo3D has myType greater
                    // than zero counts; in this method myType 1, 2 and 3 select door, window and
                    // hole data.
                    if (hit.collider.CompareTag("Furniture"))
                    {
                        FurnitureInfo3D f3D = hit.transform.gameObject.GetComponent<FurnitureInfo3D>();
                        if (f3D != null && f3D.myType > 0)
                        {
                            isLigHitDW = true;
                            dWobj = hit.transform.gameObject;
                            break;
                        }
                    }
                }
            }
            if (!isLigHitDW)
            {
                ShareMethods.shareMethods.AddLogStrMessage("CreateLightByLightDto 2");
                CSencesController.Instance.fnAlertMessage("请添加到门窗上.");
                return;
            }
            else if(isLigHitDW && dWobj != null && dWobj.transform.parent != null && dWobj.transform.parent.parent != null)
            {
                ShareMethods.shareMethods.AddLogStrMessage("CreateLightByLightDto 3");
                // The light is placed relative to the hit object's grandparent, which holds the
                // opening's placement.
                GameObject shedengOBJ = dWobj.transform.parent.parent.gameObject;
                GameObject shedengParent = null;
                if (shedengOBJ != null && shedengOBJ.transform.parent != null)
                {
                    shedengParent = shedengOBJ.transform.parent.gameObject;
                    // Detaching makes localPosition and localRotation equal the world values while
                    // they are read; the parent is restored at the end of this block.
                    shedengOBJ.transform.parent = null;
                }
                ShareMethods.shareMethods.AddLogStrMessage("CreateLightByLightDto 4");
                if (shedengOBJ != null)
                {
                    FurnitureInfo3D f3D = dWobj.transform.gameObject.GetComponent<FurnitureInfo3D>();
                    string[] realSize = null;
                    string fGUID = null;
                    if (f3D != null && f3D.myType == 1 && f3D.GetMyDoorDto() != null)
                    {
                        // realSize is split on '_' and parts 0 and 2 are used as width and height;
                        // the same three-way choice gives the opening GUID the light is linked to.
                        realSize = f3D.GetMyDoorDto().realSize.Split('_');
                        fGUID = f3D.GetMyDoorDto().gUID;
                    }
                    else if (f3D != null && f3D.myType == 2 && f3D.GetMyWinDto() != null)
                    {
                        realSize = f3D.GetMyWinDto().realSize.Split('_');
                        fGUID = f3D.GetMyWinDto().gUID;
                    }
                    else if (f3D != null && f3D.myType == 3 && f3D.GetMyHoleDto() != null)
                    {
                        realSize = f3D.GetMyHoleDto().realSize.Split('_');
                        fGUID = f3D.GetMyHoleDto().gUID;
                    }
                    if (realSize != null)
                    {
                        float w = float.Parse(realSize[0]);
                        float h = float.Parse(realSize[2]);
                        LightDto shedengData = ShareMethods.createDefaultWindowLight();
                        shedengData.productGUID = fGUID;
                        // Faces the light back into the room: an opening rotated 90 degrees gives
                        // an angle of 270.
                        shedengData.angle = shedengOBJ.transform.localRotation.eulerAngles.y + 180;
                        shedengData.size = w + "_" + h;
                        // Positions are stored in plan units, the Unity values multiplied by
                        // exceptNum; the second branch divides them back.
                        shedengData.coordinate = shedengOBJ.transform.localPosition.x * ShareMethods.exceptNum + "_" + shedengOBJ.transform.localPosition.z * ShareMethods.exceptNum;
                        // Height above floor is the opening's base height plus half its height, so
                        // the light sits at the opening's vertical centre; e.g. a base of 0 and h
                        // 2000 give 1000.
                        shedengData.marginFloor = shedengOBJ.transform.localPosition.y * ShareMethods.exceptNum * ShareMethods.currentProgramData.Scale + h / 2;
                        rDto.addLightList.Add(shedengData);
                        // The recursive call passes only the new dto, so it takes the second
                        // branch with isCreat false and builds the object from the values set here
                        // without overwriting them.
                        CreateLightByLightDto(null, shedengData);
                    }
                    if (shedengParent != null)
                    {
                        shedengOBJ.transform.parent = shedengParent.transform;
                    }
                }
            }
        }
        else
        {
            ShareMethods.shareMethods.AddLogStrMessage("CreateLightByLightDto 5");
            bool isCreat = false;
            LightDto lDto = null;
            // A new light comes from addLightDto alone and gets a fresh GUID; an existing light
            // (e.g. when rebuilding) comes from createLightDto alone and keeps its stored values.
            if (addLightDto != null && createLightDto == null)
            {
                isCreat = true;
                lDto = new LightDto();
                lDto.GUID = Guid.NewGuid().ToString();
                lDto.lightType = addLightDto.LightType;
                lDto.brightness = addLightDto.brightness;
                lDto.color = addLightDto.color;
                lDto.angle = 0;
                rDto.addLightList.Add(lDto);
            }
            else if (addLightDto == null && createLightDto != null)
            {
                lDto = createLightDto;
            }
            ShareMethods.shareMethods.AddLogStrMessage("CreateLightByLightDto 6");
            GameObject curBuleCube = null;
            // Ceiling height in the same units as marginFloor, used for the panel light defaults
            // below.
            float hFloat = (float)ShareMethods.currentProgramData.houseHeight * ShareMethods.exceptNum * ShareMethods.furnitureScale;
            // Each type picks its prefab; default height and size are written only for new lights,
            // so stored lights keep their saved values.
            switch (lDto.lightType)
            {
                // 射灯.
                case "101":
                    curBuleCube = Instantiate(GlobalObject.sheDeng1);
                    if (isCreat)
                    {
                        // Spot types 101 to 107 all start at 2600 above the floor with size
                        // "500_500".
                        lDto.marginFloor = 2600f;
                        lDto.size = "500_500";
                    }
                    break;
                // 矩形射灯.
                case "102":
                    curBuleCube = Instantiate(GlobalObject.sheDeng2);
                    if (isCreat)
                    {
                        lDto.marginFloor = 2600f;
                        lDto.size = "500_500";
                    }
                    break;
                // 圆形射灯.
                case "103":
                    curBuleCube = Instantiate(GlobalObject.sheDeng3);
                    if (isCreat)
                    {
                        lDto.marginFloor = 2600f;
                        lDto.size = "500_500";
                    }
                    break;
                // 水滴射灯.
                case "104":
                    curBuleCube = Instantiate(GlobalObject.sheDeng4);
                    if (isCreat)
                    {
                        lDto.marginFloor = 2600f;
                        lDto.size = "500_500";
                    }
                    break;
                // 轨道射灯.
                case "105":
                    curBuleCube = Instantiate(GlobalObject.sheDeng5);
                    if (isCreat)
                    {
                        lDto.marginFloor = 2600f;
                        lDto.size = "500_500";
                    }
                    break;
                // 三头射灯.
                case "106":
                    curBuleCube = Instantiate(GlobalObject.sheDeng6);
                    if (isCreat)
                    {
                        lDto.marginFloor = 2600f;
                        lDto.size = "500_500";
                    }
                    break;
                // 双头射灯.
                case "107":
                    curBuleCube = Instantiate(GlobalObject.sheDeng7);
                    if (isCreat)
                    {
                        lDto.marginFloor = 2600f;
                        lDto.size = "500_500";
                    }
                    break;
                // 方形面光.
                case "201":
                    curBuleCube = Instantiate(GlobalObject.mianGuang);
                    if (isCreat)
                    {
                        // Flat panel sits 10 below the ceiling; with an hFloat of 2800 that is
                        // 2790.
                        lDto.marginFloor = hFloat - 10f;
                        lDto.size = "1000_1000";
                    }
                    break;
                // 墙面面光.
                case "202":
                    curBuleCube = Instantiate(GlobalObject.mianGuang);
                    if (isCreat)
                    {
                        // Wall panel sits 510 below the ceiling and is tilted 90 degrees about X
                        // to stand upright; with an hFloat of 2800 that is 2290.
                        lDto.marginFloor = hFloat - 500f - 10;
                        lDto.size = "1000_1000";
                        lDto.angleX = 90f;
                    }
                    break;
                // 椭圆面光.
                case "203":
                    curBuleCube = Instantiate(GlobalObject.qiuGuang);
                    if (isCreat)
                    {
                        // With an hFloat of 2800 this gives 1790, i.e. 1010 below the ceiling.
                        lDto.marginFloor = hFloat - 1010f;
                        lDto.size = "1000_1000";
                    }
                    break;
            }
            // The GameObject name is the light GUID, the link between scene object and LightDto.
            curBuleCube.name = lDto.GUID;
            curBuleCube.transform.localScale = new Vector3(1f, 1f, 1f);
            curBuleCube.tag = "MyLightTag";
            ShareMethods.shareMethods.AddLogStrMessage("CreateLightByLightDto 7");
            if (isCreat)
            {
                // A new light is placed where the screen point's ray meets an object tagged
                // LightRange, with its height zeroed before the plan coordinate is stored.
                string[] posArr = addLightDto.pos.Split('_');
                Vector2 pos = new Vector2();
                pos.x = float.Parse(posArr[0]);
                pos.y = float.Parse(posArr[1]);
                if (ShareMethods.CheckPlatformIsiOS())
                {
                    pos = ShareMethods.to3DPoint(pos);
                }
                Ray ray = GlobalObject.camera3D.ScreenPointToRay(pos);
                RaycastHit[] cast = Physics.RaycastAll(ray, 100f);
                bool isLigHitFloor = false;
                if (cast.Length > 0)
                {
                    foreach (RaycastHit hit in cast)
                    {
                        if (hit.collider.CompareTag("LightRange"))
                        {
                            isLigHitFloor = true;
                            curBuleCube.transform.position = hit.point;
                            // The object is still unparented here, so local and world position are
                            // the same; y is cleared because height comes from marginFloor later.
                            curBuleCube.transform.localPosition = new Vector3(curBuleCube.transform.localPosition.x, 0f, curBuleCube.transform.localPosition.z);
                            lDto.coordinate = curBuleCube.transform.localPosition.x * ShareMethods.exceptNum + "_" + curBuleCube.transform.localPosition.z * ShareMethods.exceptNum;
                            break;
                        }
                    }
                }
                if (!isLigHitFloor)
                {
                    // If the ray misses, the light falls back to the LightRange object's own local
                    // position.
                    lDto.coordinate = GlobalObject.lightRange.transform.localPosition.x * ShareMethods.exceptNum + "_" + GlobalObject.lightRange.transform.localPosition.z * ShareMethods.exceptNum;
                }
            }
            ShareMethods.shareMethods.AddLogStrMessage("CreateLightByLightDto 8");
            // Panel sizes are stored like "1000_1000" and divided by 1000 into the child's scale;
            // "2000_500" gives an X scale of 2 and a Z scale of 0.5.
            if (lDto.lightType == "201" || lDto.lightType == "202" || lDto.lightType == "203")
            {
                string[] sizearray = lDto.size.Split('_');
                float sinw = float.Parse(sizearray[0]) / 1000f;
                float sinh = float.Parse(sizearray[1]) / 1000f;
                curBuleCube.transform.GetChild(0).localScale = new Vector3(sinw, 1f, sinh);
            }
            string[] coodinate = lDto.coordinate.Split('_');
            // marginFloor is converted back to Unity units by dividing by exceptNum and
            // furnitureScale, the reverse of the hFloat calculation above.
            float y = (float)lDto.marginFloor / ShareMethods.exceptNum / ShareMethods.furnitureScale;
            // The position is set while the light has no parent; the parent assignment that
            // follows keeps this world pose rather than reinterpreting it as local.
            curBuleCube.transform.localPosition = new Vector3(float.Parse(coodinate[0]) / ShareMethods.exceptNum, y, float.Parse(coodinate[1]) / ShareMethods.exceptNum);
            curBuleCube.transform.parent = GlobalObject.lightsParent.transform;
            // Rotation goes on the first child, not the root, so the root keeps only the position.
            curBuleCube.transform.GetChild(0).localRotation = Quaternion.Euler(new Vector3((float)lDto.angleX, (float)lDto.angle, (float)lDto.angleZ));
        }
        ShareMethods.shareMethods.AddLogStrMessage("CreateLightByLightDto 9");
    }

    // 组合套餐请求服务端脱机获得的普通商品ID集合.
    public void ChangeGroupDownloadProIDs(string proID)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateLightByLightDto start id=" + proID);
        // Iterates a copy of the dictionary so keys can be removed from groupDownloadProIDs inside
        // the loop; the copy shares the same List objects, so Remove on proIDS changes the stored
        // list too.
        Dictionary<string, List<string>> newDic = new Dictionary<string, List<string>>(groupDownloadProIDs);
        foreach (string dKey in newDic.Keys)
        {
            List<string> proIDS = newDic[dKey];
            // A product ID is removed from every group waiting on it, not just the first.
            if (proIDS.Contains(proID))
            {
                proIDS.Remove(proID);
                groupDownloadProIDs.Remove(dKey);
                // When a group's last product arrives the controller is told the group is
                // downloaded and the key stays removed; otherwise the key is put back with the
                // shortened list.
                if (proIDS.Count == 0)
                {
                    CSencesController.Instance.fnGroupDownloadedUpdateByGroupGUID(dKey);
                }
                else
                {
                    if (!groupDownloadProIDs.ContainsKey(dKey))
                        groupDownloadProIDs.Add(dKey, proIDS);
                }
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateLightByLightDto end");
    }

    /// <summary>
    /// A drop with no hit object is refused and reported to the controller; otherwise a placeholder
    /// box is created in the view matching is3D.
    /// </summary>
    public void CreateDragZuHe(string zuheGUID, bool is3D, GameObject curHitObj, Vector3 curHitPoint)
    {
        ShareMethods.shareMethods.AddLogStrMessage("CreateDragZuHe zuheGUID = " + zuheGUID + " curHitObj = " + curHitObj);
        if (curHitObj == null)
        {
            CSencesController.Instance.fnDragProDontAdd(true);
            return;
        }
        CSencesController.Instance.fnDragProDontAdd(false);
        if (is3D)
        {
            CreateZuHeLoadingBoxIn3D(zuheGUID, curHitPoint);
        }
        else
        {
            CreateZuHeLoadingBoxIn2D(zuheGUID, curHitPoint);
        }
    }

    /// <summary>
    /// Creates the plan-view placeholder for a dropped group and registers it so the group can be
    /// built at its spot once data is available.
    /// </summary>
    private void CreateZuHeLoadingBoxIn2D(string zuheGUID, Vector3 curHitPoint)
    {
        ShareMethods.shareMethods.AddLogStrMessage("CreateZuHeLoadingBoxIn2D zuheGUID = " + zuheGUID);
        GameObject go2DBox = null;
        Vector3 eular = Vector3.zero;
        go2DBox = NGUITools.AddChild(DrawRoomScript.drawRoomScript.houseParent, CHouse2D.cHouse2D.ga2DBox);
        go2DBox.transform.GetChild(0).gameObject.layer = 20;
        go2DBox.transform.position = curHitPoint;
        // Fixes the box's depth at -6 in the plan while keeping the hit point's plan x and y.
        go2DBox.transform.localPosition = new Vector3(go2DBox.transform.localPosition.x, go2DBox.transform.localPosition.y, -6f);
        go2DBox.transform.eulerAngles = new Vector3(-90f, -90f, -90f);
        go2DBox.transform.localScale = new Vector3(100f, 5f, 100f);
        // A fresh GUID name per drop lets the same group be dropped several times, each with its
        // own waiting entry.
        go2DBox.name = Guid.NewGuid().ToString();
        if (!_2DLoadingBoxDic.ContainsKey(go2DBox.name))
        {
            _2DLoadingBoxDic.Add(go2DBox.name, go2DBox);
        }
        if (!waitingLoadDic.ContainsKey(go2DBox.name))
        {
            waitingLoadDic.Add(go2DBox.name, zuheGUID);
        }
        BoxCollider boxCollider = go2DBox.AddComponent<BoxCollider>();
        boxCollider.size = new Vector3(1f, 1f, 1f);
        if (!loadingBoxs.ContainsKey(zuheGUID))
        {
            loadingBoxs.Add(zuheGUID, "zuhe");
        }
        ShareMethods.shareMethods.AddLogStrMessage("CreateZuHeLoadingBoxIn2D end");
        // In the editor and the Windows player the group is built at once; on other platforms the
        // box stays in waitingLoadDic until groupDownloadCreateGobj or groupDownloadCreateQuickObj
        // consumes it.
        if (Application.platform ==  RuntimePlatform.WindowsEditor||Application.platform ==  RuntimePlatform.OSXEditor ||Application.platform ==  RuntimePlatform.WindowsPlayer) {
            groupDownloadCreateGobj(zuheGUID);
        }
    }

    /// <summary>
    /// Creates a matching 2D and 3D placeholder pair for a group dropped in the 3D view and shows
    /// the loading indicator.
    /// </summary>
    private void CreateZuHeLoadingBoxIn3D(string zuheGUID, Vector3 curHitPoint)
    {
        CUserInterface.fnSetLoading("1");
        isCreat3DZuHe = true;
        ShareMethods.shareMethods.AddLogStrMessage("CreateZuHeLoadingBoxIn3D zuheGUID = " + zuheGUID);
        GameObject go2DBox = null;
        GameObject go3DBox = null;
        Vector3 eular = Vector3.zero;
        go2DBox = NGUITools.AddChild(DrawRoomScript.drawRoomScript.houseParent, CHouse2D.cHouse2D.ga2DBox);
        go2DBox.transform.GetChild(0).gameObject.layer = 20;
        // The 3D hit point is turned into plan coordinates: world x and z are scaled by exceptNum
        // and become the 2D box's x and y.
        go2DBox.transform.localPosition = new Vector3(curHitPoint.x * ShareMethods.exceptNum, curHitPoint.z * ShareMethods.exceptNum, -6f);
        go2DBox.transform.eulerAngles = new Vector3(-90f, -90f, -90f);
        go2DBox.transform.localScale = new Vector3(100f, 5f, 100f);
        go2DBox.name = Guid.NewGuid().ToString();
        // The 3D box is cloned from the 2D box, so it starts with the same components and
        // rotation, and is then rescaled for the 3D scene.
        go3DBox = Instantiate(go2DBox, curHitPoint, go2DBox.transform.rotation);
        go3DBox.transform.localScale = new Vector3(1f, 1f, 1f);
        //---------------旋转至竖直方向
        Vector3 go2DEular = go2DBox.transform.localEulerAngles;
        // Turns the box by the negated angle of the wall named by the 2D box's parent, then forces
        // X to -90 so it stands upright.
        go3DBox.transform.Rotate(go2DEular.x, -ShareMethods.GetWallAngle(null, go2DBox.transform.parent.name), go2DEular.z);//----旋转至竖直方向
        //---------------end
        go3DBox.transform.localEulerAngles = new Vector3(-90f, go3DBox.transform.localEulerAngles.y, go3DBox.transform.localEulerAngles.z);// 至竖直拖拽方向的平面.
        go3DBox.name = go2DBox.name + "_3D";
        if (!_2DLoadingBoxDic.ContainsKey(go2DBox.name))
        {
            _2DLoadingBoxDic.Add(go2DBox.name, go2DBox);
        }
        if (!_3DLoadingBoxDic.ContainsKey(go2DBox.name))
        {
            _3DLoadingBoxDic.Add(go2DBox.name, go3DBox);
        }
        // Only the 2D box name is registered, so the 2D and 3D boxes of one drop share one waiting
        // entry.
        if (!waitingLoadDic.ContainsKey(go2DBox.name))
        {
            waitingLoadDic.Add(go2DBox.name, zuheGUID);
        }
        BoxCollider boxCollider = go2DBox.AddComponent<BoxCollider>();
        boxCollider.size = new Vector3(1f, 1f, 1f);
        BoxCollider boxCollider3D = go3DBox.AddComponent<BoxCollider>();
        boxCollider3D.size = new Vector3(1f, 1f, 1f);
        if (!loadingBoxs.ContainsKey(zuheGUID))
        {
            loadingBoxs.Add(zuheGUID, "zuhe");
        }
        ShareMethods.shareMethods.AddLogStrMessage("CreateZuHeLoadingBoxIn3D end");
        if (Application.platform ==  RuntimePlatform.WindowsEditor||Application.platform ==  RuntimePlatform.OSXEditor ||Application.platform ==  RuntimePlatform.WindowsPlayer) {
            groupDownloadCreateGobj(zuheGUID);
        }
    }

    /// <summary>
    /// Builds a favorites group at every placeholder box waiting for zuheGUID, or drops the
    /// placeholders when the group has no data.
    /// </summary>
    public void groupDownloadCreateGobj(string zuheGUID)
    {
        FavoritesGroup fgData = CSencesController.Instance.fnFavoritesGroupData(zuheGUID);
        ShareMethods.shareMethods.AddLogStrMessage("groupDownloadCreateGobj begin zuheGUID = " + zuheGUID);
        // Empty or missing group data cancels the drop: one waiting box for this group is removed
        // and its pending record cleared.
        if (fgData == null || (fgData.groupList.Count == 0 && fgData.groupProList.Count == 0))
        {
            ShareMethods.shareMethods.AddLogStrMessage("_favoritesGroupData.groupList = 0 _favoritesGroupData.groupProList = 0");
            if (waitingLoadDic.ContainsValue(zuheGUID))
            {
                foreach (string dKey in waitingLoadDic.Keys)
                {
                    if (waitingLoadDic[dKey] == zuheGUID)
                    {
                        waitingLoadDic.Remove(dKey);
                        _2DLoadingBoxDic.Destroy(dKey);
                        _3DLoadingBoxDic.Destroy(dKey);
                        // Leaving the loop right after Remove is required, because continuing to
                        // enumerate waitingLoadDic after changing it would throw.
                        break;
                    }
                }
            }
            if (loadingBoxs.ContainsKey(zuheGUID))
            {
                loadingBoxs.Remove(zuheGUID);
            }
            return;
        }

        // A copy is iterated so waitingLoadDic can lose entries inside the loop; every box waiting
        // for this group is handled.
        Dictionary<string, string> newDic = new Dictionary<string, string>(waitingLoadDic);
        foreach (string dKey in newDic.Keys)
        {
            if (newDic[dKey] == zuheGUID)
            {
                waitingLoadDic.Remove(dKey);
                GameObject go2D = null;
                GameObject go2D3 = null;
                if (_2DLoadingBoxDic.ContainsKey(dKey))
                {
                    go2D = _2DLoadingBoxDic[dKey];
                    _2DLoadingBoxDic.AfterDownload(dKey);
                }
                if (_3DLoadingBoxDic.ContainsKey(dKey))
                {
                    go2D3 = _3DLoadingBoxDic[dKey];
                    _3DLoadingBoxDic.AfterDownload(dKey);
                }
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("groupDownloadCreateGobj key = " + dKey);
                // The drop point is taken in plan coordinates: from the 2D box directly, or from
                // the 3D box's x and z scaled by exceptNum when only that exists.
                Vector2 newPoint = Vector2.zero;
                if (go2D != null)
                {
                    newPoint = new Vector2(go2D.transform.localPosition.x, go2D.transform.localPosition.y);
                }
                else if (go2D3 != null)
                {
                    newPoint = new Vector2(go2D3.transform.localPosition.x * ShareMethods.exceptNum, go2D3.transform.localPosition.z * ShareMethods.exceptNum);
                }
                // The group is built in 3D only when the drop had a 3D box, i.e. it came from
                // CreateZuHeLoadingBoxIn3D.
                if (go2D3 != null)
                {
                    CreateFavoritesGroup(fgData, newPoint, true, zuheGUID);
                }
                else
                {
                    CreateFavoritesGroup(fgData, newPoint, false, zuheGUID);
                }
                _2DLoadingBoxDic.Destroy(dKey);
                _3DLoadingBoxDic.Destroy(dKey);
                loadingBoxs.Destroy(dKey);
            }
        }
    }

    // 快速加载序列化商品的处理方法.
    public void groupDownloadCreateQuickObj(string jsonvalue)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("groupDownloadCreateQuickObj start json =" + jsonvalue);
        // Same flow as groupDownloadCreateGobj, but the group arrives as JSON and waiting boxes
        // are matched against the GUID of its first Level 1 entry, the group root.
        FavoritesGroup fgData = JsonMapper.ToObject<FavoritesGroup>(jsonvalue);
        HouseGroupProduct newHgp = null;
        foreach (HouseGroupProduct hgp in fgData.groupList)
        {
            if (hgp.Level == 1)
            {
                newHgp = hgp;
                break;
            }
        }
        Dictionary<string, string> newDic = new Dictionary<string, string>(waitingLoadDic);
        foreach (string dKey in newDic.Keys)
        {
            if (newDic[dKey] == newHgp.GUID)
            {
                waitingLoadDic.Remove(dKey);
                GameObject go2D = null;
                GameObject go2D3 = null;
                if (_2DLoadingBoxDic.ContainsKey(dKey))
                {
                    go2D = _2DLoadingBoxDic[dKey];
                    // Calls AfterDownloaded on the box objects themselves, where
                    // groupDownloadCreateGobj calls AfterDownload on the dictionaries.
                    go2D.AfterDownloaded();
                }
                if (_3DLoadingBoxDic.ContainsKey(dKey))
                {
                    go2D3 = _3DLoadingBoxDic[dKey];
                    go2D3.AfterDownloaded();
                }
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("groupDownloadCreateQuickObj key = " + dKey);
                Vector2 newPoint = Vector2.zero;
                if (go2D != null)
                {
                    newPoint = new Vector2(go2D.transform.localPosition.x, go2D.transform.localPosition.y);
                }
                else if (go2D3 != null)
                {
                    newPoint = new Vector2(go2D3.transform.localPosition.x * ShareMethods.exceptNum, go2D3.transform.localPosition.z * ShareMethods.exceptNum);
                }
                if (go2D3 != null)
                {
                    CreateFavoritesGroup(fgData, newPoint, true, newHgp.GUID);
                }
                else
                {
                    CreateFavoritesGroup(fgData, newPoint, false, newHgp.GUID);
                }
                _2DLoadingBoxDic.Destroy(dKey);
                _3DLoadingBoxDic.Destroy(dKey);
                loadingBoxs.Destroy(dKey);
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("groupDownloadCreateQuickObj end");
    }

    /// <summary>
    /// Copies a favorites group into the current program at addPoint: GUIDs are renewed, entries
    /// are added to the program lists, the root object is created and everything is tied to the
    /// room under it.
    /// </summary>
    public void CreateFavoritesGroup(FavoritesGroup _favoritesGroupData, Vector2 addPoint, bool is3D,string zuheGUID)
    {
        ShareMethods.shareMethods.AddLogStrMessage("CreateFavoritesGroup begin addPoint = " + addPoint);
        //-------------------------------改HouseGroupProduct GUID
        Dictionary<string, string> proGroupGUIDDic = new Dictionary<string, string>();  //  记录proGroup新的GUID和proGroupGUID组装的字典.
        List<string> waitingDownProIDS = new List<string>();  // 普通商品ID集合.
        // Each entry gets a new GUID, and every other entry's ParentGUID and key are rewritten
        // from the old GUID to the new one, so the tree stays linked and a repeated drop never
        // reuses GUIDs.
        foreach (HouseGroupProduct hgPRO in _favoritesGroupData.groupList)
        {
            string hgProOGUID = hgPRO.GUID;
            hgPRO.GUID = Guid.NewGuid().ToString();
            foreach (HouseGroupProduct hgProTemp in _favoritesGroupData.groupList)
            {
                // Only the entry just renamed carries the new GUID, so this skips the entry
                // itself.
                if (hgProTemp.GUID == hgPRO.GUID) continue;
                if (hgProTemp.ParentGUID == hgProOGUID)
                {
                    hgProTemp.ParentGUID = hgPRO.GUID;
                }
                hgProTemp.key = hgProTemp.key.Replace(hgProOGUID, hgPRO.GUID);
            }
            //-------------------------------改/关联RoomProduct GUID 使用groupGUID关联RoomProduct Level分类赋值
            // HouseGroupProduct中的Products -> GUID字段和GroupGUID字段与roomProDto相关.
            foreach (RoomProductDto roomProductDto in _favoritesGroupData.groupProList)
            {
                // Collects each distinct product ID of the group; Contains keeps the list free of
                // duplicates even though this inner loop runs once per group entry.
                if (!waitingDownProIDS.Contains(roomProductDto.productID))
                {
                    waitingDownProIDS.Add(roomProductDto.productID);
                }
                
                // Products belonging to this entry get new GUIDs and the entry's new GUID, and
                // their GUIDs are joined with commas into the entry's Products; e.g. two products
                // give "g1,g2".
                if (roomProductDto.GroupGUID == hgProOGUID)
                {
                    roomProductDto.gUID = Guid.NewGuid().ToString();
                    roomProductDto.GroupGUID = hgPRO.GUID;
                    if (proGroupGUIDDic.ContainsKey(hgPRO.GUID))
                    {
                        string sProGUID = proGroupGUIDDic[hgPRO.GUID];
                        if (!sProGUID.Contains(roomProductDto.gUID))
                        {
                            sProGUID = sProGUID + "," + roomProductDto.gUID;
                            proGroupGUIDDic.Remove(hgPRO.GUID);
                            if (!proGroupGUIDDic.ContainsKey(hgPRO.GUID))
                            {
                                proGroupGUIDDic.Add(hgPRO.GUID, sProGUID);
                            }
                        }
                    }
                    else if (!proGroupGUIDDic.ContainsKey(hgPRO.GUID))
                    {
                        proGroupGUIDDic.Add(hgPRO.GUID, roomProductDto.gUID);
                    }
                }
            }
            if (proGroupGUIDDic.ContainsKey(hgPRO.GUID))
            {
                hgPRO.Products = proGroupGUIDDic[hgPRO.GUID];
            }
        }
        //-------------------------------结构变更: 给zuheGUID的value重新赋值
        if (waitingDownProIDS.Count > 0 && !groupDownloadProIDs.ContainsKey(zuheGUID))
        {
            if (!groupDownloadProIDs.ContainsKey(zuheGUID))
                groupDownloadProIDs.Add(zuheGUID, waitingDownProIDS);
        }
        //-------------------------------
        proGroupGUIDDic = null;
        //-------------------------------add RoomProduct
        List<RoomProductDto> roomProductDtoList = new List<RoomProductDto>();
        // Product and group data are rewritten first and only then cloned, so the clones added to
        // the program lists carry the new GUIDs.
        foreach (RoomProductDto roomProductDto in _favoritesGroupData.groupProList)
        {
            RoomProductDto newRoomProDto = roomProductDto.Clone();
            roomProductDtoList.Add(newRoomProDto);
            ShareMethods.currentProgramData.RoomProductDtoList.Add(newRoomProDto);
        }
        //-------------------------------
        List<HouseGroupProduct> houseGroupProductList = new List<HouseGroupProduct>();
        HouseGroupProduct baseHouseGroupProduct = null;
        foreach (HouseGroupProduct hgp in _favoritesGroupData.groupList)
        {
            HouseGroupProduct newHouseGroupProduct = hgp.Clone();
            newHouseGroupProduct.FavoriteGroupGUID = zuheGUID;
            houseGroupProductList.Add(newHouseGroupProduct);
            ShareMethods.currentProgramData.groupProductList.Add(newHouseGroupProduct);
            //-------------------------------add HouseLayoutGUID
            newHouseGroupProduct.HouseLayoutGUID = ShareMethods.currentProgramData.gUID;
            //-------------------------------add Coordinate Angle FlipStatus
            if (hgp.Level == 1)
            {
                newHouseGroupProduct.coordinate = addPoint.x + "_" + addPoint.y;
                newHouseGroupProduct.angel = 0;
                newHouseGroupProduct.FlipStatus = "00";
                baseHouseGroupProduct = newHouseGroupProduct;
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("CreateFavoritesGroup end");
        // 创建组合中的物体
        GameObject gobj = null;
        Vector2 wallPoint = new Vector2();
        if (is3D)
        {
            // In 3D the plan point is the created object's x and z scaled by exceptNum; in 2D its
            // local x and y are already plan coordinates.
            gobj = ShareMethods.shareMethods.create3DGroupByData(baseHouseGroupProduct);
            wallPoint = new Vector2(gobj.transform.localPosition.x * ShareMethods.exceptNum, gobj.transform.localPosition.z * ShareMethods.exceptNum);
        }
        else
        {
            gobj = ShareMethods.shareMethods.create2DGroupByData(baseHouseGroupProduct);
            // In 2D the plan's y coordinate is read from localPosition.y.
            wallPoint = new Vector2(gobj.transform.localPosition.x, gobj.transform.localPosition.y);
        }
        RoomDto matchRDto = null;
        //-------------------------------所有的Products的RoomDtoGuid赋值
        foreach (RoomDto rDto in ShareMethods.currentProgramData.RoomList)
        {
            if (rDto.DeleteStatus == 1) continue;
            Vector2 newVector = new Vector2(wallPoint.x, wallPoint.y);
            if (!ShareMethods.TriangleInPolygonOuterOther(rDto.WallGUIDList, newVector))
            {
                matchRDto = rDto;
                break;
            }
        }
        // If no room matches, the cloned products and groups are left without a room GUID.
        if (matchRDto != null)
        {
            if (matchRDto.RoomProductDtoGUIDList == null)
            {
                matchRDto.RoomProductDtoGUIDList = new List<string>();
            }
            foreach (RoomProductDto roomProductDto in roomProductDtoList)
            {
                roomProductDto.RoomDtoGuid = matchRDto.gUID;
                // Product GUIDs are added to the room's list only once.
                if (!matchRDto.RoomProductDtoGUIDList.Contains(roomProductDto.gUID))
                {
                    matchRDto.RoomProductDtoGUIDList.Add(roomProductDto.gUID);
                }
            }
            foreach (HouseGroupProduct houseGroupProduct in houseGroupProductList)
            {
                houseGroupProduct.RoomDtoGUID = matchRDto.gUID;
            }
        }
        // Runs last, after the program lists and room links have been updated.
        ShareMethods.CheckZuHeBtnShowOrHidden();
    }

}
