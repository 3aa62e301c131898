/*
 * Lets the user drag a prebuilt AI sample room onto a floor of the current house plan, then
 * rebuilds that room from the sample's layout JSON. DragAIRoomUpdate runs during the drag: it
 * raycasts from the reported screen point, highlights the room under it and keeps the hit floor in
 * dragHitFloor. DragAIRoomEnd checks the drop and then either starts CreateAIRoom or sends a code
 * to CSencesController, so that the host can ask the user and answer through AiRoomIsContinue.
 * CreateAIRoom reads the JSON from a local cache or downloads it, saves the whole plan as JSON in
 * oldHouseJson, rewrites the target room, runs a builder and then loads the room's 2D items and,
 * in 3D, its models, walls, doors and windows. CancelMatch rebuilds the plan from that saved JSON,
 * so it depends on CreateAIRoom having run first; the addRoomDto, dbAIRoomData and allProducts
 * fields carry state between these calls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using System.Linq;
/// <summary>
/// Scene component reached through the static current field; Awake assigns it, so when several
/// instances exist, the last one to wake is the one used.
/// </summary>
public class AIRoomManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so other scripts can call DragAIRoomUpdate, DragAIRoomEnd or
    /// setDownloadedProNum only after this object has woken.
    /// </summary>
    public static AIRoomManager current;

    [HideInInspector]
    public bool beginLoadAIRoom = false;

    [HideInInspector]
    public bool isAIroomCreate = true;

    [HideInInspector]
    public int allLoadNum = 0;   //所有应加载的样板间中产品的数量
    [HideInInspector]
    public int curLoadNum = 0; //当前已经加载了多少

    /// <summary>
    /// The room in the live plan that the sample replaces, found from currentClickRoomGUID;
    /// CancelMatch looks it up again after the plan object is swapped.
    /// </summary>
    RoomDto addRoomDto;
    /// <summary>
    /// The parsed layout of the sample house, set only after a successful download in CreateAIRoom.
    /// </summary>
    HouseLayoutSolutionDto AIHouseDto;
    /// <summary>
    /// The plan serialized before CreateAIRoom changes anything; CancelMatch deserializes it to put
    /// the plan back.
    /// </summary>
    string oldHouseJson;
    /// <summary>
    /// The sample's record from CSencesController, holding its JSON URL, room type, style, product
    /// IDs and image paths.
    /// </summary>
    MyDBAIRoomData dbAIRoomData;
    /// <summary>
    /// Filled by GetAllProductDtos; the load methods search it to resolve each RoomProductDto's
    /// productID into a Products entry.
    /// </summary>
    List<Products> allProducts;
    /// <summary>
    /// Filled by GetNoCreateProductIDs with every ID from the sample's ProductIDs list that is
    /// missing from createProductIDs.
    /// </summary>
    List<string> NocreateProductIDs = new List<string>();
    /// <summary>
    /// Handed to the builder factory and then compared with the sample's ProductIDs when the
    /// unused-product report is built.
    /// </summary>
    List<string> createProductIDs = new List<string>();

    /// <summary>
    /// The floor hit at the latest drag point; a null value when the drag ends means the drop
    /// missed every floor.
    /// </summary>
    GameObject dragHitFloor;

    void Awake()
    {
        current = this;
    }

    void Start()
    {

    }

    void SetAIHouseDataByAIHouseJsonURL()
    {
        
    }

    /// <summary>
    /// The argument is "x_y" screen coordinates: for example "120.5_300" becomes (120.5, 300). The
    /// method first removes the previous highlight and then raycasts to find and highlight the room
    /// under the point.
    /// </summary>
    public void DragAIRoomUpdate(string jsonvalue)
    {
        //首先恢复上次选中楼层的颜色
        string[] chooseXY = jsonvalue.Split('_');
        // Split on underscore, so the first two parts are x and y; each is converted through
        // shareMathD.StringToFloat.
        Vector2 worldPos = new Vector2(DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(chooseXY[0]), DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(chooseXY[1]));
        // On iOS the point is first converted into Unity's screen space with IosPositionToU3D
        // before any raycast.
        if (ShareMethods.CheckPlatformIsiOS())
        {
            worldPos = ShareMethods.IosPositionToU3D(worldPos);
        }
        // The old highlight is cleared before the new raycast, so no more than one floor or room
        // stays highlighted while dragging.
        if (dragHitFloor != null)
        {
            if (ShareMethods.is3D)
            {
                // In 3D the highlight is a tint on the floor object and its children, so tinting
                // them white removes it.
                CHouse3D_Drag.setObjectColorWithChild(dragHitFloor, Color.white);
            }
            else
            {
                // In 2D the highlight lives on the walls of the currentClickRoomGUID room, so each
                // wall goes back to the default wall color.
                RoomDto ChooseRoomDto = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
                if (ChooseRoomDto != null)
                {
                    //改变房间墙壁颜色
                    foreach (string mWallGUID in ChooseRoomDto.WallGUIDList)
                    {
                        RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(mWallGUID);
                        if (wallDto != null)
                        {
                            GameObject TempWallGameObj = ShareMethods.GetWallGObj(wallDto);
                            if (TempWallGameObj != null)
                            {
                                // With ProviderVersion 2 the walls are drawn with a UITexture;
                                // with any other version the color is set on the Renderer's
                                // material.
                                if (ShareMethods.currentProgramData.ProviderVersion == 2)
                                {
                                    TempWallGameObj.GetComponent<UITexture>().color = DrawRoomScript.drawRoomScript.defaultWallColor;
                                }
                                else
                                {
                                    TempWallGameObj.GetComponent<Renderer>().material.color = DrawRoomScript.drawRoomScript.defaultWallColor;
                                }
                            }
                        }
                    }
                }
            }
            // Cleared even when no room was found, so a drag that leaves every floor ends with
            // nothing selected.
            dragHitFloor = null;
        }
        if (!ShareMethods.is3D)
        {
            // The 2D camera turns the screen point into a ray; RaycastAll collects every collider
            // up to 100 units along it.
            Ray ray = GlobalObject.camera2D.ScreenPointToRay(new Vector3(worldPos.x, worldPos.y, 0));  //射线
            RaycastHit[] hits = Physics.RaycastAll(ray, 100.0f);
            foreach (RaycastHit hit in hits)
            {
                // Floors in 2D are named by their room GUID, so the collider's name is used
                // directly as the room key.
                if (hit.collider.CompareTag("Floor"))
                {
                    // Stored before the room lookup; if the lookup fails the loop goes on, and a
                    // later Floor hit can replace this one.
                    dragHitFloor = hit.collider.gameObject;
                    RoomDto currentRoom = ShareMethods.GetRoomDtoDataByGUID(hit.collider.name);
                    if (currentRoom != null)
                    {
                        //改变选中房间和墙壁颜色
                        if (ShareMethods.currentClickRoomGUID != null && currentRoom.gUID != ShareMethods.currentClickRoomGUID)
                        {
                            //其次判断是否有之前选中的房间，如果有改变该房间和楼层颜色
                            RoomDto ChooseRoomDto = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
                            // When the pointer has moved onto a different room than the selected
                            // one, the walls of the previously selected room are reset to the
                            // default color.
                            if (ChooseRoomDto != null)
                            {
                                //改变房间墙壁颜色
                                foreach (string mWallGUID in ChooseRoomDto.WallGUIDList)
                                {
                                    RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(mWallGUID);
                                    if (wallDto != null)
                                    {
                                        GameObject TempWallGameObj = ShareMethods.GetWallGObj(wallDto);
                                        if (TempWallGameObj != null)
                                        {
                                            if (ShareMethods.currentProgramData.ProviderVersion == 2)
                                            {
                                                TempWallGameObj.GetComponent<UITexture>().color = DrawRoomScript.drawRoomScript.defaultWallColor;
                                            }
                                            else
                                            {
                                                TempWallGameObj.GetComponent<Renderer>().material.color = DrawRoomScript.drawRoomScript.defaultWallColor;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // Updating the shared selection here is what lets DragAIRoomEnd find the
                        // target room through currentClickRoomGUID.
                        ShareMethods.currentClickRoomGUID = currentRoom.gUID;
                        GameObject TempFloorGObj = ShareMethods.GetFloorGObj(currentRoom.gUID);
                        // CreateAIRoom later reads currentChooseRoom to rename the NameLabel child
                        // on this floor object.
                        DrawRoomScript.drawRoomScript.currentChooseRoom = TempFloorGObj;
                        //改变当前房间墙壁颜色
                        foreach (string mWallGUID in currentRoom.WallGUIDList)
                        {
                            RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(mWallGUID);
                            if (wallDto != null)
                            {
                                GameObject TempWallGameObj = ShareMethods.GetWallGObj(wallDto);
                                if (TempWallGameObj != null)
                                {
                                    if (ShareMethods.currentProgramData.ProviderVersion == 2)
                                    {
                                        // Green marks the walls of the room the sample would
                                        // replace.
                                        TempWallGameObj.GetComponent<UITexture>().color = Color.green;
                                    }
                                    else
                                    {
                                        TempWallGameObj.GetComponent<Renderer>().material.color = Color.green;
                                    }
                                }
                            }
                        }
                        // Only the first Floor hit that resolves to a room is used, even if the
                        // ray passes through several floors.
                        break;
                    }
                }
            }
        }
        else
        {
            // worldPos is used as the screen point; the implicit Vector2 to Vector3 conversion
            // sets z to 0.
            Ray ray = GlobalObject.camera3D.ScreenPointToRay(worldPos);  //射线
            RaycastHit[] rayhits = Physics.RaycastAll(ray, 100.0f);
            if (rayhits.Length > 0)
            {
                foreach (RaycastHit hit in rayhits)
                {
                    GameObject go = hit.transform.gameObject;
                    string tagName = go.tag.ToLower();
                    // In 3D the tag is compared in lower case, and the first floor hit is kept,
                    // tinted with the hover color, and its room (the floor is named GUID_3DFloor)
                    // becomes the chosen room, as in 2D.
                    if (tagName == "floor")
                    {   //如果射到“地板”，保存撞击的地板。
                        dragHitFloor = go;
                        ShareMethods.currentClickRoomGUID = go.name.Replace("_3DFloor", "");
                        CHouse3D_Drag.setObjectColorWithChild(go, CHouse3D_Drag.overColor);
                        break;
                    }
                }
            }
        }

    }

    /// <summary>
    /// Checks run in a fixed order: no floor gives code "2", a missing JSON URL gives "3", a
    /// missing room or sample shows a toast, a room with no door or no window gives "0", and a
    /// product or room-type conflict gives one of the continue codes. Only a room with no products
    /// and the same type goes straight to CreateAIRoom.
    /// </summary>
    public void DragAIRoomEnd(string AIRoomGUID)
    {
        // Turns on recording of 2D undo state before the room is changed.
        CHouse2D_UndoAndRedo.isRecordHave2D = true;
        // Both lists are cleared on every drop, so a later returnUnuserdProductsJson reports only
        // on this drop.
        NocreateProductIDs.Clear();
        createProductIDs.Clear();
        // A drop that hit no floor only reports code "2" and hides the loading indicator.
        if (dragHitFloor == null)
        {
            CSencesController.Instance.fnIsApplyNoopsuchePut("2");
            CUserInterface.fnSetLoading("0");
            return;
        }
        if (ShareMethods.is3D)
        {
            CHouse3D_Drag.setObjectColorWithChild(dragHitFloor, Color.white);
        }
        // Cleared before validation, so each new drag starts with no floor remembered, whatever
        // the checks below decide.
        dragHitFloor = null;
        CUserInterface.fnSetLoading("1");
        ShareMethods.shareMethods.AddLogStrMessage("DragAIRoomEnd = " + AIRoomGUID);
        // The target room is whatever DragAIRoomUpdate last stored in currentClickRoomGUID.
        addRoomDto = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
        dbAIRoomData = CSencesController.Instance.fnGetAIRoomData(AIRoomGUID);
        // A URL shorter than five characters is treated as absent. This check runs before the null
        // check below, so a null dbAIRoomData falls through to the toast.
        if (dbAIRoomData != null && (dbAIRoomData.AIHouseJsonURL == null || dbAIRoomData.AIHouseJsonURL.Length < 5))
        {
            CSencesController.Instance.fnIsApplyNoopsuchePut("3");
            CUserInterface.fnSetLoading("0");
            return;
        }
        if (addRoomDto == null || dbAIRoomData == null)
        {
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("人工智能样板间未找到，请重新尝试", 0);
            CUserInterface.fnSetLoading("0");
            return;
        }
        // True only when the room's walls hold at least one live door and one live window or wall
        // opening.
        bool tmpIsCanAIRoomCreate = checkAddRoomHaveDoorWinCanCreateAIRoom();  //确定该样板间中门窗是否存在，
        if (!tmpIsCanAIRoomCreate)
        {
            CSencesController.Instance.fnIsApplyNoopsuchePut("0");
            CUserInterface.fnSetLoading("0");
            return;
        }
        bool tmpIsHaveProduct = checkAddRoomHaveProduct();  //确定该样板间中需要替换的房间是否存在产品
        // RoomType is compared as a string with romeTypeCode. With products present and the same
        // type the code is "1"; with no products and a different type it is "2"; with products and
        // a different type it is "3".
        if (tmpIsHaveProduct && dbAIRoomData.RoomType.ToString() == addRoomDto.romeTypeCode)
        {
            CSencesController.Instance.AiRoomHaveDataIsContinue3DTOIOS("1");
            CUserInterface.fnSetLoading("0");
            return;
        }
        if (!tmpIsHaveProduct && dbAIRoomData.RoomType.ToString() != addRoomDto.romeTypeCode)
        {
            CSencesController.Instance.AiRoomHaveDataIsContinue3DTOIOS("2");
            CUserInterface.fnSetLoading("0");
            return;
        }
        if (tmpIsHaveProduct && dbAIRoomData.RoomType.ToString() != addRoomDto.romeTypeCode)
        {
            CSencesController.Instance.AiRoomHaveDataIsContinue3DTOIOS("3");
            CUserInterface.fnSetLoading("0");
            return;
        }

//添加替换AI样板间的功能
        StartCoroutine(CreateAIRoom());
    }

    /// <summary>
    /// The host's answer to a continue code: "1" starts CreateAIRoom with the room and sample kept
    /// in the fields by DragAIRoomEnd, and any other value just hides the loading indicator.
    /// </summary>
    public void AiRoomIsContinue(string num)
    {
        if (num == "1")
        {
            CUserInterface.fnSetLoading("1");
            StartCoroutine(CreateAIRoom());
        }
        else
        {
            CUserInterface.fnSetLoading("0");
        }
    }

    /// <summary>
    /// Walks the room's live walls looking for a door and for a window or opening. If no window or
    /// opening turns up, a non-default door whose product has CategoryID 10000 also counts. For
    /// example, a room whose only opening is such a door passes.
    /// </summary>
    private bool checkAddRoomHaveDoorWinCanCreateAIRoom()
    {
        bool lReturn = false;
        bool tmpHaveDoor = false;
        bool tmpHaveWin = false;

        List<string> tmpAllDoorProductIDs = new List<string>();

        foreach (string mWallGUID in addRoomDto.WallGUIDList)
        {
            RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(mWallGUID);
            // Missing or deleted walls (DeleteStatus 1) are skipped entirely.
            if (wallDto == null || wallDto.DeleteStatus == 1)
            {
                continue;
            }
            else
            {
                // Once a door is found, the door lists of later walls are skipped. The door IDs
                // collected for the fallback therefore come only from the first wall that has a
                // live door, though all live doors on that wall are collected.
                if (wallDto.WallDoorList != null && wallDto.WallDoorList.Count > 0 && !tmpHaveDoor)
                {
                    foreach (RoomWallDoorDto mWallDoorDto in wallDto.WallDoorList)
                    {
                        if (mWallDoorDto == null || mWallDoorDto.DeleteStatus == 1)
                        {
                            continue;
                        }
                        tmpHaveDoor = true;
                        // Doors flagged isGaiaDefault mark a door as present but are left out of
                        // the product lookup.
                        if (!mWallDoorDto.isGaiaDefault)
                        {
                            tmpAllDoorProductIDs.Add(mWallDoorDto.doorProductID);
                        }
                    }
                }
                if (wallDto.WallWindowList != null && wallDto.WallWindowList.Count > 0)
                {
                    foreach (RoomWallWindowDto mWallWindowList in wallDto.WallWindowList)
                    {
                        if (mWallWindowList == null || mWallWindowList.DeleteStatus == 1)
                        {
                            continue;
                        }
                        tmpHaveWin = true;
                        break;
                    }
                }
                // Wall openings (holes) are checked only while no window has been found yet.
                if (!tmpHaveWin && wallDto.WallHoleList != null && wallDto.WallHoleList.Count > 0)
                {
                    foreach (RoomWallHoleDto mWallHoleList in wallDto.WallHoleList)
                    {
                        if (mWallHoleList == null || mWallHoleList.DeleteStatus == 1)
                        {
                            continue;
                        }
                        tmpHaveWin = true;
                        break;
                    }
                }
                // The walk over walls stops as soon as both a door and a window or opening have
                // been found.
                if (tmpHaveDoor && tmpHaveWin)
                {
                    break;
                }
            }
        }
        // Fallback check: the collected door products are fetched, and one with CategoryID 10000
        // satisfies the window requirement.
        if (!tmpHaveWin && tmpAllDoorProductIDs.Count > 0)
        {
            List<Products> allProducts = CSencesController.Instance.fnGetProductsByProductIDs(tmpAllDoorProductIDs);
            foreach (Products tmpProduct in allProducts)
            {
                if (tmpProduct == null)
                {
                    continue;
                }
                if (tmpProduct.CategoryID == 10000)
                {
                    tmpHaveWin = true;
                    break;
                }
            }
        }
        if (tmpHaveDoor && tmpHaveWin)
        {
            lReturn = true;
        }
        return lReturn;
    }

    /// <summary>
    /// True if any live product's RoomDtoGuid contains the target room's GUID; this is a substring
    /// test, not an equality test.
    /// </summary>
    private bool checkAddRoomHaveProduct()
    {
        bool lReturn = false;
        foreach (RoomProductDto mTemp in ShareMethods.currentProgramData.RoomProductDtoList)
        {
            if (mTemp != null && addRoomDto != null && mTemp.DeleteStatus == 0 && !string.IsNullOrEmpty(mTemp.RoomDtoGuid) && (mTemp.RoomDtoGuid.Contains(addRoomDto.gUID)))
            {
                lReturn = true;
                break;
            }
        }
        return lReturn;
    }

    /// <summary>
    /// Coroutine that gets the sample's layout JSON, saves the current plan, rewrites the room's
    /// properties, runs the builder and then starts loading the room's content. A download failure
    /// leaves the plan untouched.
    /// </summary>
    IEnumerator CreateAIRoom()
    {
        CUserInterface.fnSetLoading("1");
        string localURL = ShareMethods.ReturnAIRoomHouseJsonChoosePath(dbAIRoomData.AIHouseJsonURL);
        ShareMethods.shareMethods.AddLogStrMessage("CreateAIRoom localURL = " + localURL);
        string downloadURL = null;
        System.IO.FileInfo mtempFileInfo = new System.IO.FileInfo(localURL.Replace("file://", string.Empty));
        bool isCreatLoacl = false;
        isAIroomCreate = true;
        // A cached file is read through its file URL; otherwise the remote URL is used and
        // isCreatLoacl marks the result to be saved.
        if (mtempFileInfo.Exists)
        {
            downloadURL = localURL;
        } else {
            isCreatLoacl = true;
            downloadURL = dbAIRoomData.AIHouseJsonURL;
        }
        ShareMethods.shareMethods.AddLogStrMessage("CreateAIRoom downloadURL = " + downloadURL);
        // The coroutine pauses at the yield until the request finishes.
        WWW _www = new WWW(downloadURL);
        yield return _www;

        // On any error both branches end with fnreturnAiRoomComplete; only success goes on to
        // change the plan.
        if (string.IsNullOrEmpty(_www.error) && _www.isDone)
        {
            //保存文件
            if (isCreatLoacl)
            {
                // Saves the downloaded bytes to the cache path, so later drops of the same sample
                // read the local file.
                ShareMethods.CreateAssetsFile(localURL.Replace("file://", string.Empty), _www.bytes, _www.bytes.Length);
            }
            var tmpJson = _www.text;
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateAIRoom aiHouseJson = " + tmpJson);
            AIHouseDto = JsonMapper.ToObject<HouseLayoutSolutionDto>(tmpJson);
            //保存当前户型数据用来撤销操作
            CUserInterface.fnSetLoading("1");
            ShareMethods.shareMethods.AddLogStrMessage("CreateAIRoom 11");
            // The snapshot must be taken before addRoomDto is changed below, because CancelMatch
            // restores the plan from exactly this JSON.
            oldHouseJson = JsonMapper.ToJson(ShareMethods.currentProgramData);
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateAIRoom 22");
            //更新房间属性
            addRoomDto.romeTypeCode = dbAIRoomData.RoomType.ToString();
            addRoomDto.roomStyleID = dbAIRoomData.StyleID;
            string tmproomproperties = null;
            ShareMethods.shareMethods.Returnroomproperties(dbAIRoomData.RoomType, out tmproomproperties);
            addRoomDto.name = tmproomproperties;
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateAIRoom 33");
            // The floor's NameLabel is renamed only when the chosen floor object has that child
            // and the child has a UILabel.
            if (DrawRoomScript.drawRoomScript.currentChooseRoom != null && DrawRoomScript.drawRoomScript.currentChooseRoom.transform.Find("NameLabel") != null)
            {
                GameObject NameLabelObj = DrawRoomScript.drawRoomScript.currentChooseRoom.transform.Find("NameLabel").gameObject;
                if (NameLabelObj.GetComponent<UILabel>() != null)
                {
                    NameLabelObj.GetComponent<UILabel>().text = tmproomproperties;
                }
            }
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateAIRoom 44");
            // The area rulers are redrawn only while they are shown.
            if (DrawRoomScript.drawRoomScript.IsAreaShow)
            {
                DrawRoomScript.drawRoomScript.ShowAreaRulers();
            }
            // Marks the room as built from this sample.
            addRoomDto.AIRoomID = dbAIRoomData.GUID;
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateAIRoom 55");
            // allProducts must be filled before the builder factory call, which receives it, and
            // before the load methods, which search it.
            GetAllProductDtos();
            FastLoadShowRoom.current.ClearChooseRoomAllProduct(addRoomDto);
            // The factory gets the sample layout, the sample GUID, the target room, the product
            // list and createProductIDs. A null builder means this room type is not supported, and
            // the user gets a toast.
            AIRoomBuilderBase tmpBuilder = AiRoomBuliderFactory.getBuilder(AIHouseDto, dbAIRoomData.GUID, addRoomDto, allProducts, createProductIDs);
            if (tmpBuilder != null)
            {
                allLoadNum = allProducts.Count;
                curLoadNum = 0;
                // Builder errors are logged and swallowed, so createRoomGobj still runs even if
                // the build stopped partway.
                try
                {
                    tmpBuilder.Builder();
                }
                catch (Exception e)
                {
                    Debug.Log(" e = " + e.Message);
                    ShareMethods.shareMethods.AddLogStrMessage("My3DDragSetDoorWinDisplayStatus catch error = " + e.Message);
                }
                try
                {
                    createRoomGobj(addRoomDto);
                }
                catch (Exception e)
                {
                    Debug.Log(" e = " + e.Message);
                    ShareMethods.shareMethods.AddLogStrMessage("createRoomGobj addRoomDto error = " + e.Message);
                }
            }
            else
            {
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS("该类型的智能房间稍后开放,敬请期待!.", 0);
                CSencesController.Instance.fnreturnAiRoomComplete();
            }

        }
        else
        {
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("智能房间下载失败,请检查您的网络.", 0);
            CSencesController.Instance.fnreturnAiRoomComplete();
        }
        
        ShareMethods.shareMethods.AddLogStrMessage("loadProduct end");
    }

    /// <summary>
    /// Each entry in allProducts whose ID matches raises the count, so an ID listed twice counts
    /// twice. The guard stops it at allLoadNum - 1: with allLoadNum 5, the count stops at 4.
    /// </summary>
    public void setDownloadedProNum(string proID)
    {
        foreach (Products mTemp in allProducts)
        {
            if (mTemp != null && mTemp.ID == proID && curLoadNum <= allLoadNum - 2)
            {
                curLoadNum++;
            }
        }
    }

    /// <summary>
    /// Builds the union of the sample's comma-separated ProductIDs and the Products list of the
    /// room in AIHouseDto whose GUID equals the sample GUID. For example, "a,b" and "b,c" give a,
    /// b, c. Duplicates already inside ProductIDs are kept.
    /// </summary>
    void GetAllProductDtos()
    {
        string[] allProductsArr = dbAIRoomData.ProductIDs.Split(',');
        List<string> allProductIDs = new List<string>(allProductsArr);
        foreach (RoomDto mRoom in AIHouseDto.RoomList)
        {
            if (mRoom == null || mRoom.DeleteStatus == 1)
            {
                continue;
            }
            else {
                // Only the first live room with the sample's GUID and a Products list is merged;
                // the break then ends the search.
                if (mRoom.gUID == dbAIRoomData.GUID && mRoom.Products != null)
                {
                    string[] tmps = mRoom.Products.Split(',');
                    foreach (string mtmp in tmps)
                    {
                        if (!allProductIDs.Contains(mtmp))
                        {
                            allProductIDs.Add(mtmp);
                        }
                    }
                    break;
                }
            }
        }
        // All collected IDs are resolved into Products in one call.
        allProducts = CSencesController.Instance.fnGetProductsByProductIDs(allProductIDs);
    }

    /// <summary>
    /// Sends the host a JSON report with the house GUID, the sample, the product IDs split into
    /// loaded and not loaded, the room type and style, and the sample's image URLs.
    /// </summary>
    public void returnUnuserdProductsJson()
    {
        GetNoCreateProductIDs();
        returnUnuserdProducts tmpJson = new returnUnuserdProducts
        {
            HouseGUID = ShareMethods.currentProgramData.gUID,
            AIRoomID = dbAIRoomData.GUID,
            NoLoad = NocreateProductIDs,
            Load = createProductIDs,
            RoomType = addRoomDto.romeTypeCode,
            StyleID = addRoomDto.roomStyleID,
            downLoadUrl = dbAIRoomData.ImageFilePath,
            SmallImageUrl = dbAIRoomData.SmallImageFilePath,
        };
        string ReturnAIRoomToIOS = JsonMapper.ToJson(tmpJson);
        CSencesController.Instance.fnShowNoopsuchePutUnAddProductID(ReturnAIRoomToIOS);
    }

    /// <summary>
    /// Appends without clearing, so calling it twice for one drop lists every missing ID twice;
    /// only DragAIRoomEnd clears the list.
    /// </summary>
    void GetNoCreateProductIDs()
    {
        string[] allProductsArr = dbAIRoomData.ProductIDs.Split(',');
        foreach (string mTmp in allProductsArr)
        {
            if (!createProductIDs.Contains(mTmp))
            {
                NocreateProductIDs.Add(mTmp);
            }
        }
    }

    //清楚之前房间中的产品数据并且生成新的AI产品数据入口(准备废弃)
    void createRoomGobj(RoomDto room)
    {
        // In 3D both loads run. StartCoroutine runs Load3DRoom up to its first yield before
        // Load2DRoom starts.
        beginLoadAIRoom = true;
        if (room != null)
        {
            if (ShareMethods.is3D)
            {
                StartCoroutine(Load3DRoom(room));
                Load2DRoom(room);
            }
            else
            {
                Load2DRoom(room);
            }
        }
    }

    /// <summary>
    /// Works in two passes over the plan's products. The first pass collects the GUIDs to show into
    /// TotalProduct for download tracking; the second downloads thumbnails and creates the 2D
    /// loading boxes.
    /// </summary>
    void Load2DRoom(RoomDto room)
    {
        ShareMethods.shareMethods.AddLogStrMessage("Load2DRoom start");
        StartCoroutine(DrawRoomScript.drawRoomScript.SetAll2DFloorTexture());
        if (ShareMethods.currentProgramData.RoomProductDtoList.Count > 0)
        {
            List<string> guids = new List<string>();
            //计算总产品数量
            foreach (RoomProductDto _roomProduct in ShareMethods.currentProgramData.RoomProductDtoList)
            {
                if (_roomProduct == null || _roomProduct.DeleteStatus == 1)
                {
                    continue;
                }

                // The test here is that the room GUID contains the product's RoomDtoGuid, the
                // reverse direction of the check in checkAddRoomHaveProduct.
                if (!room.gUID.Contains(_roomProduct.RoomDtoGuid))
                {
                    continue;
                }

                Products tmpPr = null;
                foreach (Products pr in allProducts)
                {
                    if (pr.ID == _roomProduct.productID)
                    {
                        tmpPr = pr;
                        break;
                    }
                }

                // Counts only products found in allProducts that are not 3D-only, have a productID
                // and have a GUID not yet listed.
                if (tmpPr != null && !ShareMethods.shareMethods.isOnlyCreateIn3D(_roomProduct.categoryID) && !string.IsNullOrEmpty(_roomProduct.productID) && !guids.Contains(_roomProduct.gUID))
                {
                    guids.Add(_roomProduct.gUID);
                }
            }
            DownloadManage.downloadManage.TotalProduct = guids;
            foreach (RoomProductDto _roomProduct in ShareMethods.currentProgramData.RoomProductDtoList)
            {
                if (_roomProduct == null || _roomProduct.DeleteStatus == 1)
                {
                    continue;
                }

                if (!room.gUID.Contains(_roomProduct.RoomDtoGuid))
                {
                    continue;
                }

                Products _product = null;
                foreach (Products pr in allProducts)
                {
                    if (pr.ID == _roomProduct.productID)
                    {
                        _product = pr;
                        break;
                    }
                }

                // The thumbnail is requested for every matched product, including 3D-only ones,
                // but 2D boxes are created only for the others.
                if (_product != null)
                {
                    ShareMethods.shareMethods.AddLogStrMessage("Load2DRoom cD3Dto = " + _product.ID);
                    //下载产品的缩略图
                    DownloadManage.downloadManage.downloadButtonImageUrl(_product.ButtonImageUrl, _product);
                    //2D中并且不是模拟算法搞出来的产品
                    if (!ShareMethods.shareMethods.isOnlyCreateIn3D(_roomProduct.categoryID))
                    {
                        ShareMethods.shareMethods.AddLogStrMessage("Load2DRoom _product.categoryID = " + _roomProduct.categoryID);
                        DownloadAndCreateAssect.downloadAndCreateAssect.CreateProLoadingBoxIn2D(_roomProduct, _product, false);
                    }
                }
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("Load2DRoom end");
    }

    /// <summary>
    /// Runs in stages: group levels are set, existing 3D objects are reused or loading boxes
    /// created, wall then ceiling and floor textures are applied, doors, windows, openings and
    /// images are created per wall, and finally the room's edge lines are drawn.
    /// </summary>
    public IEnumerator Load3DRoom(RoomDto currentRoom)
    {
        ShareMethods.shareMethods.AddLogStrMessage("Load3DRoom start");

        // The group level setup is awaited before any product is placed.
        yield return StartCoroutine(DrawRoomScript.drawRoomScript.setGroupLevel3D(false));
        ShareMethods.shareMethods.AddLogStrMessage("Load3DRoom setGroupLevel3D end");

        //3D产品数据下载
        List<string> guids = new List<string>();
        foreach (RoomProductDto _roomProduct in ShareMethods.currentProgramData.RoomProductDtoList)
        {
            if (_roomProduct == null || _roomProduct.DeleteStatus == 1)
            {
                continue;
            }

            // Here the product's RoomDtoGuid must contain the room GUID, the same direction as
            // checkAddRoomHaveProduct.
            if (_roomProduct.RoomDtoGuid != null && _roomProduct.RoomDtoGuid.Contains(currentRoom.gUID))
            {
                //检测缓存情况，如果已经加载过该产品了，则，忽略从新加载
                if (ShareMethods.GetProduct3DGObj(_roomProduct.gUID) == null && !ShareMethods.shareMethods.isOnlyCreateIn3D(_roomProduct.categoryID) && !string.IsNullOrEmpty(_roomProduct.productID) && !guids.Contains(_roomProduct.productID))
                {
                    guids.Add(_roomProduct.gUID);
                }
            }
        }

        DownloadManage.downloadManage.TotalProduct = guids;
        foreach (RoomProductDto _roomProduct in ShareMethods.currentProgramData.RoomProductDtoList)
        {
            if (_roomProduct == null || _roomProduct.DeleteStatus == 1)
            {
                continue;
            }

            if (_roomProduct.RoomDtoGuid != null && _roomProduct.RoomDtoGuid.Contains(currentRoom.gUID))
            {
                //检测缓存情况，如果已经加载过该产品了，则，忽略从新加载
                if (ShareMethods.GetProduct3DGObj(_roomProduct.gUID) != null)
                {
                    GameObject _tempGameObjDownloaded = ShareMethods.GetProduct3DGObj(_roomProduct.gUID);
                    HouseGroupProduct _proGroup = null;
                    HouseGroupProduct _level1Group = null;
                    ShareMethods.shareMethods.GetProductInGroupAndLevel1Group(_roomProduct.gUID, out _proGroup, out _level1Group);
                    if (_proGroup != null)
                    {
                        if (ShareMethods.shareMethods.getGroupNodeObjIn3D(_proGroup.GUID) == null)
                        {
                            ShareMethods.shareMethods.addGroupParentNodeIn3D(_proGroup);
                        }
                        if (_tempGameObjDownloaded != null)
                        {
                            GameObject _tempGroupGameObj = ShareMethods.shareMethods.getGroupNodeObjIn3D(_proGroup.GUID);
                            _tempGameObjDownloaded.transform.parent = _tempGroupGameObj.transform;

                            // The coordinate is "x_z": for example "1200_800" gives localPosition
                            // (1200, marginFloor, 800), each part divided by
                            // ShareMethods.exceptNum.
                            string[] tempcoordinatearr = _roomProduct.coordinate.Split('_');
                            _tempGameObjDownloaded.transform.localPosition = new Vector3((float.Parse(tempcoordinatearr[0])) / ShareMethods.exceptNum, (float)_roomProduct.marginFloor / ShareMethods.exceptNum, (float.Parse(tempcoordinatearr[1])) / ShareMethods.exceptNum);
                        }
                    }
                }
                else
                {
                    Products _product = null;
                    foreach (Products pr in allProducts)
                    {
                        if (pr.ID == _roomProduct.productID)
                        {
                            _product = pr;
                            break;
                        }
                    }
                    if (_product == null)
                    {
                        continue;
                    }
                    // If the room product uses a different model than the catalog's first model,
                    // that model is swapped for the fetched one with just its makeup. If only the
                    // makeup differs and MakeupID is not "0", only the makeup list is replaced.
                    if (_product.ModelList.Count > 0)
                    {
                        if (_product.ModelList[0].ID != _roomProduct.ModelID)
                        {
                            ProductModels model = CSencesController.Instance.fnGetProductModels(_roomProduct.ModelID);
                            model.ModelMakeUPList = new List<ProductModelTextures>();
                            model.ModelMakeUPList.Add(CSencesController.Instance.fnGetProductModelTextures(_roomProduct.MakeupID));
                            _product.ModelList[0] = model;
                        }
                        else if (_product.ModelList[0].ModelMakeUPList.Count > 0 && _product.ModelList[0].ModelMakeUPList[0].ID != _roomProduct.MakeupID && int.Parse(_roomProduct.MakeupID) != 0)
                        {
                            _product.ModelList[0].ModelMakeUPList.Clear();
                            _product.ModelList[0].ModelMakeUPList.Add(CSencesController.Instance.fnGetProductModelTextures(_roomProduct.MakeupID));
                        }
                    }

                    // The loading box is created with the product after any model or makeup change
                    // above.
                    DownloadAndCreateAssect.downloadAndCreateAssect.CreateProLoadingBoxIn3D(_roomProduct, _product);
                }
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("Load3DRoom product end");

        //墙体设置
        //墙体设置
        List<RoomWallDto> setTexWall = new List<RoomWallDto>();
        // Only live walls are textured. The wall textures are awaited, then the ceiling and floor
        // textures, one after the other.
        foreach (string mWallGUID in currentRoom.WallGUIDList)
        {
            RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(mWallGUID);
            if (wallDto != null && wallDto.DeleteStatus == 0)
            {
                setTexWall.Add(wallDto);
            }
        }
        yield return StartCoroutine(DrawRoomScript.drawRoomScript.SetAllWallTexture(setTexWall));
        yield return StartCoroutine(DrawRoomScript.drawRoomScript.SetAllCeilAndFloorTexture());
        ShareMethods.shareMethods.AddLogStrMessage("Load3DRoom wall end");

        //门窗加载
        List<RoomWallDto> cAllWalls = ShareMethods.shareMethods.getCurrentRoomAllWallData(currentRoom);
        if (cAllWalls != null)
        {
            // For each wall, the door, window and opening coroutines are started without waiting,
            // while custom images on that wall are awaited one by one.
            for (int i = 0; i < cAllWalls.Count; i++)
            {
                if (cAllWalls[i].WallDoorList != null && cAllWalls[i].WallDoorList.Count > 0)
                {
                    for (int j = 0; j < cAllWalls[i].WallDoorList.Count; j++)
                    {
                        RoomWallDoorDto doorData = cAllWalls[i].WallDoorList[j];

                        if (doorData.DeleteStatus == 1)
                        {
                            continue;
                        }
                        Products tmpProduct = CSencesController.Instance.fnGetProducts(doorData.doorProductID);
                        if (tmpProduct != null)
                        {
                            StartCoroutine(DownloadAndCreateAssect.downloadAndCreateAssect.CreateDoorWinBoxIn3D(doorData, null, tmpProduct));
                        }
                    }
                }
                if (cAllWalls[i].WallWindowList != null && cAllWalls[i].WallWindowList.Count > 0)
                {
                    for (int j = 0; j < cAllWalls[i].WallWindowList.Count; j++)
                    {
                        RoomWallWindowDto winData = cAllWalls[i].WallWindowList[j];
                        if (winData.DeleteStatus == 1)
                        {
                            continue;
                        }
                        // Window products are read from the window's doorProductID field.
                        Products tmpProduct = CSencesController.Instance.fnGetProducts(winData.doorProductID);
                        if (tmpProduct != null)
                        {
                            StartCoroutine(DownloadAndCreateAssect.downloadAndCreateAssect.CreateDoorWinBoxIn3D(null, winData, tmpProduct));
                        }
                    }
                }
                if (cAllWalls[i].WallHoleList != null && cAllWalls[i].WallHoleList.Count > 0)
                {
                    for (int j = 0; j < cAllWalls[i].WallHoleList.Count; j++)
                    {
                        RoomWallHoleDto holeData = cAllWalls[i].WallHoleList[j];
                        if (holeData.DeleteStatus == 1)
                        {
                            continue;
                        }

                        Products tmpProduct = CSencesController.Instance.fnGetProducts(holeData.doorProductID);
                        if (tmpProduct != null)
                        {
                            StartCoroutine(DownloadAndCreateAssect.downloadAndCreateAssect.CreateHoleLoadingBoxIn3D(holeData, tmpProduct));
                        }
                    }
                }
                // This pass places images whose WallGUID equals this wall's GUID and whose own
                // GUID is longer than five characters; State 1 images are skipped.
                foreach (HouseUsedCustomImage parms in ShareMethods.currentProgramData.HouseUsedCustomImage)
                {
                    if (parms.State == 1)
                    {
                        continue;
                    }
                    if ((parms.WallGUID == cAllWalls[i].gUID) && parms.gUID != null && parms.gUID.Length > 5)
                    {
                        yield return StartCoroutine(CHouse3D_DragObject.current.CreateCustomImageTo3D(parms, true));
                    }
                }
                GameObject wallParent = ShareMethods.GetWall3DGObj(cAllWalls[i]);
                if (wallParent != null)
                {
                    // The wall-edge lines are created only when the wall's 3D object exists.
                    CHouse3D.cHouse3D.CreateTiJiaoXianAndDingXianByData(cAllWalls[i], wallParent);
                }
                DownloadAndCreateAssect.downloadAndCreateAssect.RefulshYaoXian(cAllWalls[i], true);
            }
        }

        ShareMethods.shareMethods.AddLogStrMessage("Load3DRoom door win end");
        //加载贴图
        foreach (HouseUsedCustomImage parms in ShareMethods.currentProgramData.HouseUsedCustomImage)
        {
            if (parms.State == 1)
            {
                continue;
            }
            if (parms.WallGUID.Contains(currentRoom.gUID))
            {
                yield return StartCoroutine(CHouse3D_DragObject.current.CreateCustomImageTo3D(parms, true));
            }
        }
        DrawRoomScript.drawRoomScript.createCurrentRoomBoDaXian(currentRoom, true);
        ShareMethods.shareMethods.AddLogStrMessage("Load3DRoom end");
    }

    /// <summary>
    /// Order matters. Products are cleared and the download queue and coroutines stopped before the
    /// plan is swapped back, so no load still running writes into the restored plan. The room is
    /// then looked up again and its old products recreated.
    /// </summary>
    public void CancelMatch()  //取消匹配
    {
        ShareMethods.shareMethods.AddLogStrMessage("CancelMatch 111");
        isAIroomCreate = false;
        CSencesController.Instance.fnreturnAiRoomComplete();
        FastLoadShowRoom.current.ClearChooseRoomAllProduct(addRoomDto);
        DownloadManage.downloadManage.clearSceneDeleteWaitingLoad();
        ShareMethods.shareMethods.AddLogStrMessage("CancelMatch 222");
        // Stops only coroutines started on this component, including CreateAIRoom and Load3DRoom.
        StopAllCoroutines();
        ShareMethods.shareMethods.cancelURL();
        ShareMethods.shareMethods.AddLogStrMessage("CancelMatch 333");
        ShareMethods.currentProgramData = null;  //回错被重建的方案
        // Rebuilds the plan from oldHouseJson, the snapshot CreateAIRoom took before changing
        // anything.
        ShareMethods.currentProgramData = JsonMapper.ToObject<HouseLayoutSolutionDto>(oldHouseJson);
        ShareMethods.shareMethods.AddLogStrMessage("CancelMatch 444");
        // The old addRoomDto belonged to the discarded plan object, so the room is looked up again
        // in the restored one.
        addRoomDto = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID); ;
        ShareMethods.shareMethods.AddLogStrMessage("CancelMatch 555");
        RestoreRoomClearFrontProduct(addRoomDto);  //恢复被清掉的产品
        ShareMethods.shareMethods.AddLogStrMessage("CancelMatch end");
    }

    /// <summary>
    /// Recreates the 2D boxes for the products of the room held in addRoomDto and ties each one
    /// back to its room. It also removes the RoomOcclusionCulling child under the house anchor.
    /// </summary>
    public void RestoreRoomClearFrontProduct(RoomDto room)
    {
        StartCoroutine(DrawRoomScript.drawRoomScript.SetAll2DFloorTexture());
        if (ShareMethods.currentProgramData.RoomProductDtoList.Count > 0)
        {
            foreach (RoomProductDto _roomProduct in ShareMethods.currentProgramData.RoomProductDtoList)
            {
                // The room filter reads addRoomDto.gUID and uses the same direction of containment
                // as Load2DRoom.
                if (!addRoomDto.gUID.Contains(_roomProduct.RoomDtoGuid))
                {
                    continue;
                }

                if (_roomProduct.DeleteStatus == 1)
                {
                    continue;
                }
                // A wallGUID longer than five characters that contains "Floor" or "Ceil" is
                // cleared to an empty string before the item is recreated.
                if (_roomProduct.wallGUID != null && _roomProduct.wallGUID.Length > 5)
                {
                    if (_roomProduct.wallGUID.Contains("Floor")
                    || _roomProduct.wallGUID.Contains("Ceil"))
                    {
                        _roomProduct.wallGUID = string.Empty;
                    }

                }
                GameObject tempGameObj = ShareMethods.GetProductGObj(_roomProduct.gUID);
                //将产品添加到相应的2D房间和3D房间中去
                //2D恢复
                Products _product = CSencesController.Instance.fnGetProducts(_roomProduct.productID);
                //下载产品的缩略图
                DownloadManage.downloadManage.downloadButtonImageUrl(_product.ButtonImageUrl, _product);
                // 3D-only categories get a thumbnail but no 2D box.
                if (!ShareMethods.shareMethods.isOnlyCreateIn3D(_roomProduct.categoryID))
                {
                    DownloadAndCreateAssect.downloadAndCreateAssect.CreateProLoadingBoxIn2D(_roomProduct, _product, false);
                }

                // A product with a room GUID that resolves to a room is reattached to that room in
                // the 2D view.
                if (_roomProduct.RoomDtoGuid != null && _roomProduct.RoomDtoGuid != string.Empty)
                {
                    RoomDto _temproom = ShareMethods.GetRoomDtoDataByGUID(_roomProduct.RoomDtoGuid);
                    if (_temproom != null)
                    {
                        CHouse2D.cHouse2D.SetProductInRoomByGUID(_roomProduct.gUID, _temproom.gUID);
                    }
                }
            }
        }
        // The RoomOcclusionCulling child of houseAnchor is destroyed if present.
        GameObject tempOccul = ShareMethods.GetSubGameObjectBySubName(GlobalObject.houseAnchor, "RoomOcclusionCulling");
        if (tempOccul != null) Destroy(tempOccul);
    }
}
