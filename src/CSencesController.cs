/*
 * Bridges the host app's UI and the Unity scene. Public methods take string messages, usually
 * underscore- or comma-separated fields or JSON read with LitJson. Each one either forwards the
 * message to the 2D plan script, the 3D house, the drag helper and other scene singletons, or
 * sends events back out through CUserInterface. Awake stores this component in the static
 * Instance, finds the 2D and 3D scene components and works out the local database connection
 * string; each database helper then opens that database, makes one CDataBaseLocal call and closes
 * it. Many handlers share ShareMethods.currentProgramData, above all its solutionTextures list of
 * rendered images, which is read, appended to, patched and pruned in place. Handlers that act on
 * "the selected product" take the 3D or the 2D selection according to ShareMethods.is3D.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Linq;
using LitJson;
using GaiaDrawingEnginee;

/// <summary>
/// Apart from Awake, nothing here runs by itself: every public method waits for the host or another
/// script to call it. Most finish within the call; the exceptions start coroutines on this
/// component, which then carry on over later frames.
/// </summary>
public class CSencesController : MonoBehaviour
{
    /// <summary>
    /// Ends rectangle room drawing first and then free house drawing. Each of the two calls is
    /// skipped quietly when the DrawRoomScript component was not found at start-up.
    /// </summary>
    public void fnBackOnFullScreen()
    {
        fnEndDrawRoom();
        fnEndDrawHouse();
    }
    /// <summary>
    /// Assigned in fnInitSence during Awake, so if several instances exist the last one to wake
    /// wins. fnAddEffectPictureLibrary and fnGetPanoramasToU3d send their follow-up messages
    /// through this handle rather than through this.
    /// </summary>
    public static CSencesController Instance;
    
    //Unity Object
    private GameObject ga2dObject;
    /// <summary>
    /// Null when the "HouseAnchor" object or its DrawRoomScript is missing. The drawing wrappers
    /// test it first, but many later handlers call it directly and need the 2D anchor to be
    /// present.
    /// </summary>
    private DrawRoomScript Draw2D;
    private GameObject ga3dObject;
    /// <summary>
    /// Component on the "CHouse3D" object. fnReturn3Dto2D tests it; the tile and BoDaXian handlers
    /// use it without a test, so they need the 3D house to exist.
    /// </summary>
    private CHouse3D Draw3D;

    //database
    private static string strDataLocalCurrenPath = String.Empty;
    /// <summary>
    /// A single database object created at start-up and reused by every query helper. Each helper
    /// opens it just before its query and closes it right after, so no connection stays open
    /// between host messages.
    /// </summary>
    private CDataBaseLocal database;

    //DragProject
    ProduceSortList pSort2D = ProduceSortList.defaultCommon;

    //Andriod
    public static string strAndroidPath
    {
        // Holds the folder of the file path given to fnStartInitDataBase. It stays unset until
        // that method runs on a non-mobile platform.
        get;
        set;
    }

    /// <summary>
    /// iOS
    /// </summary>
    private CHouse2D cHouse2D;
    /// <summary>
    /// Set or cleared by fnSetLock3D from host messages, and cleared whenever fnReturn3Dto2D takes
    /// the view back to 2D.
    /// </summary>
    public bool IsLock3D = false;
    /// <summary>
    /// 2D&3D的锁定按钮，默认false
    /// </summary>
    public bool IsLock2Dand3D = false;
    /// <summary>
    /// One-shot flag. The first fnStartInitDataBase call loads the wall category list and clears
    /// this flag, so later path changes do not reload the list.
    /// </summary>
    private bool setStartWallCategorys = true;

    /// <summary>
    /// The set-up runs in Awake so that Instance, the scene components and the database path are
    /// ready before other scripts' Start methods call in.
    /// </summary>
    void Awake()
    {
        fnInitSence();
    }




    //初始化界面函数
    void fnInitSence()
    {
        // Instance is set before any lookup, so other scripts reach this component even when some
        // scene objects are missing.
        Instance = this;
        ga2dObject = GameObject.Find("HouseAnchor");
        ga3dObject = GameObject.Find("CHouse3D");
        // Looks up the same anchor again, this time for its CHouse2D. This lookup needs
        // "HouseAnchor" to be in the scene; the group split and furniture align handlers use the
        // CHouse2D found here.
        cHouse2D = GameObject.Find("HouseAnchor").GetComponent<CHouse2D>();
        if (ga2dObject)
        {
            // Components are only fetched when their object exists. Otherwise Draw2D or Draw3D
            // stays null, and the guarded wrappers below become no-ops.
            Draw2D = ga2dObject.GetComponent<DrawRoomScript>();
        }
        if (ga3dObject)
        {
            Draw3D = ga3dObject.GetComponent<CHouse3D>();
        }
        // The database object is created here once and shared by all query helpers for the life of
        // the component.
        database = new CDataBaseLocal();
        //本地数据库路径初始化
        if (!ShareMethods.CheckPlatformIsiOS())
        {
            if (Application.platform == RuntimePlatform.OSXEditor)
            {
                // dataPath ends in the "Assets" folder, and removing that name leaves the project
                // folder. A dataPath of C:/Proj/Assets therefore yields
                // URI=file:C:/Proj/AssetBundles/app.sqlite3.
                strDataLocalCurrenPath = "URI=file:" + Application.dataPath.Replace("Assets", string.Empty) + "AssetBundles/app.sqlite3";
            }
            else
            {
                strDataLocalCurrenPath = "URI=file:" + Application.dataPath.Replace("Assets", string.Empty) + "AssetBundles\\app.sqlite3";
            }
        }

        if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor)
        {
            strDataLocalCurrenPath = "URI=file:" + Application.dataPath.Replace("Assets", string.Empty) + "AssetBundles/app.sqlite3";
        }

        // Standalone desktop builds read the database from the StreamingAssets folder instead of
        // the project's AssetBundles folder, since a built player has no project folder next to
        // it.
        if(Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.OSXPlayer){
            strDataLocalCurrenPath = "URI=file:" + Application.streamingAssetsPath + "/app.sqlite3";
        }
        // Runs after the path is set. AdaptiveUI returns at once on iOS and Android and shifts the
        // layout on the other platforms.
        AdaptiveUI();

    }

    /// <summary>
    /// Android
    /// </summary>
    /// <param name="strPath"></param>
    public void fnStartInitDataBase(string strPath)
    {
        // The connection string is the same on both branches. Callers pass a full file path rather
        // than a folder, because the file name is stripped to get the folder.
        if(!ShareMethods.isIOSandAndroid())
        {
            strDataLocalCurrenPath = "URI=file:" + strPath;
            // strAndroidPath is the same path with the "calvovik.db" file name removed, leaving its
            // folder. It is only set on the non-iOS/Android branch.
            strAndroidPath = strPath.Replace("calvovik.db", string.Empty);
        }else{
            strDataLocalCurrenPath = "URI=file:" + strPath;
        }
        // Wall categories load only on the first call. They are written straight into
        // DrawRoomScript's shared wallCategorys list through the out parameter, so a
        // DrawRoomScript instance must already exist when the host first calls this.
        if (setStartWallCategorys)
        {
            setStartWallCategorys = false;
            fnWallCategorys(out DrawRoomScript.drawRoomScript.wallCategorys);
        }
    }

    /// <summary>
    /// iOS 开始户型绘制 图片
    /// </summary>
    public void fnStartDrawHouse()
    {
        
        if (!Draw2D)
        {
            return;
        }
        Draw2D.BeginDrawRoom();
    }

    /// <summary>
    /// iOS 结束户型绘制 图片
    /// </summary>
    public void fnEndDrawHouse()
    {
        
        if (!Draw2D)
        {
            return;
        }
        Draw2D.EndDrawRoom();
        
    }
    
    /// <summary>
    /// iOS开始房间矩形绘制
    /// </summary>
    public void fnStartDrawRoom()
    {
        if (!Draw2D)
        {
            return;
        }
        Draw2D.BeginRectDrawRoom();
        
        
    }
    /// <summary>
    /// iOS结束房间矩形绘制
    /// </summary>
    public void fnEndDrawRoom()
    {
        if (!Draw2D)
        {
            return;
        }
        Draw2D.EndRectDrawRoom();
    }
    
    /// <summary>
    /// 3d回到2d场景
    /// </summary>
    public void fnReturn3Dto2D()
    {
        // Only the 3D component is checked. The 2D script is reached through its static handle and
        // must exist too.
        if (!Draw3D)
        {
            return;
        }
        // Order matters: the 2D script switches back first, then the orbit camera's panning is
        // reset, then the 3D house is told to go back to 2D, and finally the 3D lock is released.
        DrawRoomScript.drawRoomScript.From3DHomeTo2D();
        fnSetResetPanning();
        Draw3D.Back2D(true);
        IsLock3D = false;
    }
    /// <summary>
    /// do nothing在android实现方法为从2d进入3D
    /// </summary>
    public void fnGo3DToU3D()
    {
        // Unlike the 3D-to-2D switch, this has no component check and relies on DrawRoomScript's
        // static handle being set.
        DrawRoomScript.drawRoomScript.Goto3DClickDown();
    }

    public void fnWallsMidline()
    {
        if (!Draw2D)
        {
            return;
        }

    }
    /// <summary>
    /// 显示家具尺寸
    /// </summary>
    public void fnShowFurnitureSize()
    {
        if (!Draw2D)
        {
            return;
        }
        Draw2D.ShowLengthRulers();
    }

    /// <summary>
    /// 隐藏家具尺寸
    /// </summary>
    public void fnHideFurnitureSize()
    {
        if (!Draw2D)
        {
            return;
        }
        Draw2D.HideLengthRulers();
    }


    /// <summary>
    /// Shows the same length rulers as fnShowFurnitureSize. fnHideRulers likewise matches
    /// fnHideFurnitureSize; both pairs exist so host menus can use either name.
    /// </summary>
    public void fnWallsWithin()
    {
        if (!Draw2D)
        {
            return;
        }
        Draw2D.ShowLengthRulers();
    }

    public void fnHideRulers()
    {
        if (!Draw2D)
        {
            return;
        }
        Draw2D.HideLengthRulers();
    }

    /// <summary>
    ///  用户从三级菜单拿出家具的事件
    /// </summary>
    /// <param name="strID"></param>
    public void fnUserDragEvent2D(string strID)
    {
        // Reads the sort record for the menu id and hands it to the drag helper to start a 2D
        // drag. The record is also kept in pSort2D until the next 2D drag replaces it.
        database.OpenDB(strDataLocalCurrenPath);
        pSort2D = database.fnGetProductSort(strID);
        database.CloseDB();
        DragProductToU3D.dragProductToU3D.beginDrag(pSort2D);
    }

    /// <summary>
    ///  用户从三级菜单拿出家具过程中的移动事件
    /// </summary>
    public void fnUserMovingEvent2D(string strID)
    {
        // Expects "<id>_<x>_<y>", and the id part is not read here. "123_40.5_88" moves the
        // dragged item to (40.5, 88); the false flag marks a 2D drag, while the 3D handlers pass
        // true.
        string[] ss = strID.Split(new char[] { '_' });
        Vector2 vPosition = new Vector2();
        vPosition.x = float.Parse(ss[1]);
        vPosition.y = float.Parse(ss[2]);
        DragProductToU3D.dragProductToU3D.moveDrag(vPosition, false);
    }


    /// <summary>
    ///  当用户从菜单里拿出一个家具准备放入3D场景,用户放开手指的事件
    /// </summary>
    public void fnUserReleaseEvent2D(string strID)
    {
        string[] ss = strID.Split(new char[] { '_' });
        Vector2 vPosition = new Vector2();
        vPosition.x = float.Parse(ss[1]);
        vPosition.y = float.Parse(ss[2]);
        // The product record is read for every id before the id length is checked below.
        database.OpenDB(strDataLocalCurrenPath);
        Products pro = new Products();
        pro = database.fnGetReleaseData(ss[0]);
        database.CloseDB();

        // Ids longer than ten characters are passed as strings to the group drop. Shorter ids pass
        // the product record read above. "12345_100_200" has a five-character id, so it takes
        // endDrag at (100, 200).
        if (ss[0].Length > 10)
        {
            DragProductToU3D.dragProductToU3D.endDragZuHe(ss[0], vPosition, false);
        }
        else
        {
            DragProductToU3D.dragProductToU3D.endDrag(pro, vPosition, false);
        }

    }
    /// <summary>
    /// 应用于左侧菜单根据条件查询查询符合条件的Category ID ,返回以“，”隔开的字符串
    /// </summary>
    /// <returns></returns>
    public List<string> fnGetCategoryIDsByProperties(string properties)
    {
        database.OpenDB(strDataLocalCurrenPath);
        List<string> strProsortList = database.fnGetProductSortOnProperties(properties);
        database.CloseDB();
        return strProsortList;
    }

    /// <summary>
    /// 通过产品ID 获取相应的贴图位置
    /// </summary>
    /// <param name="proID"></param>
    /// <returns></returns>
    public string fnGetD3ProductTexDownloadURLByProID(long proID)
    {
        database.OpenDB(strDataLocalCurrenPath);
        string texDownloadName = database.fnGetD3ProductTexDownloadNameByProID(proID);
        database.CloseDB();
        return texDownloadName;
    }

    /// <summary>
    /// 贴图价格获取
    /// </summary>
    /// <param name="proID"></param>
    /// <returns></returns>
    public ProductPriceOptionDetails fnGetD3ProductPriceOptionDetail(string dID,string dGUID)
    {
        database.OpenDB(strDataLocalCurrenPath);
        // Either the id or the GUID may identify the option; the database call receives both and
        // decides which one to use.
        ProductPriceOptionDetails Detail = database.fnGetD3ProductPriceOptionDetailByIDOrGUID(dID,dGUID);
        database.CloseDB();
        return Detail;
    }

    /// <summary>
    /// 删除户型截图
    /// </summary>
    /// <param name="guid"></param>
    public void fnDeleteHouseImage(List<string> guids)
    {
        database.OpenDB(strDataLocalCurrenPath);
        // Deletes the image rows for every listed GUID within one open session.
        database.fnDeleteHouseImageData(guids);
        database.CloseDB();
    }

    /// <summary>
    /// 根据Products ID 获取 Products
    /// </summary>
    /// <param name="strID"></param>
    /// <returns></returns>
    public Products fnGetProducts(string proID)
    {
        database.OpenDB(strDataLocalCurrenPath);
        Products pro = new Products();
        pro = database.fnGetReleaseData(proID);
        database.CloseDB();
        return pro;
    }

    /// <summary>
    /// 批量获取产品
    /// </summary>
    /// <param name="proIDs"></param>
    /// <returns></returns>
    public Dictionary<string, Products> fnGetProductsByIDs(List<string> proIDs)
    {
        database.OpenDB(strDataLocalCurrenPath);
        Dictionary<string, Products> pros = database.fnGetReleaseDataByIDs(proIDs);
        database.CloseDB();
        return pros;
    }
    /// <summary>
    /// 通过DataBase给入GUID，返回品牌是否显示
    /// </summary>
    /// <param name="guid"></param>
    /// <returns></returns>
    public bool fnCheckHouseNeedFixGUID(string guid)
    {
        database.OpenDB(strDataLocalCurrenPath);
        bool needFix = database.fnCheckHouseNeedFixGUIDByGUID(guid);
        database.CloseDB();
        return needFix;
    }

    /// <summary>
    /// 根据ProductID获取贴图的TextureID
    /// </summary>
    /// <param name="proID"></param>
    /// <returns></returns>
    public long fnGetTextureIDByProductID(string proID)
    {
        database.OpenDB(strDataLocalCurrenPath);
        long strID = database.getTextureIDByProductID(proID);
        database.CloseDB();
        return strID;
    }

    /// <summary>
    /// Opens the database once for the whole batch instead of once per id.
    /// </summary>
    public Dictionary<string, ProduceSortList> fnGetProductSort(List<string> allproids)
    {
        database.OpenDB(strDataLocalCurrenPath);
        Dictionary<string, ProduceSortList> dictProduceSortList = new Dictionary<string, ProduceSortList>();
        foreach (string proid in allproids)
        {
            ProduceSortList list = database.fnGetProductSort(proid);

            // A repeated id is still queried, but only its first result is stored, so ["a", "b",
            // "a"] yields a dictionary with two entries.
            if (!dictProduceSortList.ContainsKey(proid))
            {
                dictProduceSortList.Add(proid, list);
            }
        }
        database.CloseDB();
        return dictProduceSortList;
    }

    public void fnGroupDownloadedUpdateByGroupGUID(string groupGUID)
    {
        database.OpenDB(strDataLocalCurrenPath);
        database.fnGroupDownloadedUpdateDB(groupGUID);
        database.CloseDB();
    }

    /// <summary>
    /// 根据产品ID 获取相关的尺寸等信息
    /// </summary>
    public RelationProduct fnGetRelationProduct(string proID)
    {
        database.OpenDB(strDataLocalCurrenPath);
        RelationProduct relPro = null;
        relPro = database.fnGetRelationProduct(proID);
        database.CloseDB();
        return relPro;
    }

    /******3D******/
    /// <summary>
    /// 用户拿出单品在3D中放开
    /// </summary>
    public void fnUserReleaseEvent3D(string strID)
    {
        // The message is "<id>_<x>_<y>". For the three keyword ids it carries three more fields,
        // which are joined back into the material name: "qiang_10_20_a_b_c" drops a material with
        // sort defaultQiangZhiID named "a_b_c" at (10, 20).
        string[] ss = strID.Split(new char[] { '_' });
        Vector2 vPosition = new Vector2();
        vPosition.x = float.Parse(ss[1]);
        vPosition.y = float.Parse(ss[2]);
        Products proMaterial = new Products();
        // Keyword drops build a material record locally, with ID "0" and IsMaterial set, and never
        // touch the database. Any other id is read from the database instead.
        if (ss[0] == "qiang")
        {
            proMaterial.ID = "0";
            proMaterial.IsMaterial = true;
            proMaterial.Name = ss[3] + "_" + ss[4] + "_" + ss[5];
            proMaterial.proSort = ProduceSortList.defaultQiangZhiID;
        }
        else if (ss[0] == "ding")
        {
            proMaterial.ID = "0";
            proMaterial.IsMaterial = true;
            proMaterial.Name = ss[3] + "_" + ss[4] + "_" + ss[5];
            proMaterial.proSort = ProduceSortList.defaultTianHuaBanID;
        }
        //腰线
        else if (ss[0] == "yaoxian")
        {
            proMaterial.ID = "0";
            proMaterial.IsMaterial = true;
            proMaterial.Name = ss[3] + "_" + ss[4] + "_" + ss[5];
            proMaterial.proSort = ProduceSortList.defaultYaoXian;
        }
        else
        {
            database.OpenDB(strDataLocalCurrenPath);
            proMaterial = database.fnGetReleaseData(ss[0]);
            database.CloseDB();
        }

        // The keywords are at most seven characters long, so material drops always reach endDrag.
        // Only product ids longer than ten characters take the group path. The true flag marks a
        // 3D drop.
        if (ss[0].Length > 10)
        {
            DragProductToU3D.dragProductToU3D.endDragZuHe(ss[0], vPosition, true);
        }
        else
        {
            DragProductToU3D.dragProductToU3D.endDrag(proMaterial, vPosition, true);
        }
    }
    /// <summary>
    ///  用户从三级菜单拿出家具的事件
    /// </summary>
    /// <param name="strID"></param>
    public void fnUserDragEvent3D(string strID)
    {
        // Starts from the defaultQiangZhiID sort so the variable is always set. The database is
        // opened only for ids that are not one of the three keywords.
        ProduceSortList proSort = ProduceSortList.defaultQiangZhiID;
        if (strID == "qiang")
        {
            proSort = ProduceSortList.defaultQiangZhiID;
        }
        else if (strID == "ding")
        {
            proSort = ProduceSortList.defaultTianHuaBanID;
        }
        else if (strID == "yaoxian")
        {
            proSort = ProduceSortList.defaultYaoXian;
        }
        else
        {
            database.OpenDB(strDataLocalCurrenPath);
            proSort = database.fnGetProductSort(strID);
            database.CloseDB();
        }
        DragProductToU3D.dragProductToU3D.beginDrag(proSort);
    }

    /// <summary>
    ///  用户从工具条拖拽据拖拽中
    /// </summary>
    public void fnsendOnFingerCustomMove3D(string strID)
    {
        // Unlike the product drags, this message carries only "<x>_<y>" with no leading id, so the
        // fields are read from index 0.
        string[] ss = strID.Split(new char[] { '_' });
        Vector2 vPosition = new Vector2();
        vPosition.x = float.Parse(ss[0]);
        vPosition.y = float.Parse(ss[1]);
        // On iOS, IosPositionToU3D converts the host's screen coordinates before the drag object
        // sees them. Other platforms pass the numbers through unchanged.
        if (ShareMethods.CheckPlatformIsiOS())
        {
            vPosition = ShareMethods.IosPositionToU3D(vPosition);
        }
        CHouse3D_DragObject.current.fingerBeginEventCreateUserCustomImage(vPosition);
    }

    /// <summary>
    ///  用户从工具条放开据拖动
    /// </summary>
    public void fnsendCreateCustomObject3D(string strID)
    {
        // Message is "<id>_<x>_<y>". After the platform conversion, the id goes to the drag object
        // as the second argument, following the position.
        string[] ss = strID.Split(new char[] { '_' });
        Vector2 vPosition = new Vector2();
        vPosition.x = float.Parse(ss[1]);
        vPosition.y = float.Parse(ss[2]);
        if (ShareMethods.CheckPlatformIsiOS())
        {
            vPosition = ShareMethods.IosPositionToU3D(vPosition);
        }
        CHouse3D_DragObject.current.fingerUpEventCreateUserCustomImage(vPosition, ss[0]);
    }

    /// <summary>
    ///  用户从工具条放开据拖动
    /// </summary>
    public void fnsendClickCustomObject3D(string jsonvalue)
    {
        CHouse3D.cHouse3D.ModificationCustomImageTransitionData(jsonvalue);
    }

    /// <summary>
    ///  删除
    /// </summary>
    public void fnsendDeleteCustomObject3D()
    {
        CHouse3D.cHouse3D.DeleteCustomImageTransitionData();
    }

    /// <summary>
    /// These four toggles decide whether user input drives the scene. The 3D pair calls CHouse3D,
    /// while the 2D pair sets IsUserCntrol on the drawing script directly.
    /// </summary>
    public void fnCancelDragEnabled_True3D()
    {
        CHouse3D.cHouse3D.CancelDragEnabled_True();
    }

    public void fnCancelDragEnabled_False3D()
    {
        CHouse3D.cHouse3D.CancelDragEnabled_False();
    }
    public void fnCancelDragEnabled_True2D()
    {
        DrawRoomScript.drawRoomScript.IsUserCntrol = true;
    }

    public void fnCancelDragEnabled_False2D()
    {
        DrawRoomScript.drawRoomScript.IsUserCntrol = false;
    }

    /// <summary>
    /// Calls Draw2D without the null test the drawing wrappers use, so the 2D anchor must exist;
    /// fnShowHideFloor2D has the same need.
    /// </summary>
    public void fnSetHouseOwnerRequestIDToU3D(string jsonvalue)
    {
        Draw2D.SetHouseOwnerRequestID(jsonvalue);
    }

    public void fnShowHideInterWall3D(string state)
    {
        CHouse3D.cHouse3D.ShowHideInterWall(state);
    }
    
    public void fnShowHideFloor2D(string state)
    {
        Draw2D.ShowHideFacsimileImage(state);
    }

    public void fnCloudRenderJSON()
    {
        CHouse3D.cHouse3D.CreateCloudRenderResult();
    }

    public void fnSetCloudRender(string state)
    {
        CHouse3D.cHouse3D.SetCurCloudRenderStatus(state);
    }

    public void fnSetCurCloudPanorama(string state)
    {
        CHouse3D.cHouse3D.SetCurCloudPanorama(state);
    }

    public void fnAutoCurCloudPanorama()
    {
        // The panorama is chosen first, and the cloud render result is created only after that.
        CHouse3D.cHouse3D.AutoSetCurCloudPanorama();
        fnCloudRenderJSON();
    }

    public void fnDisplayRenderImgOrPanoramaClearAll3D()
    {
        ShareMethods.shareMethods.displayRenderImgOrPanoramaClearAll3D();
    }

    public void fnCloseRenderImgOrPanoramaDisplay3D()
    {
        ShareMethods.shareMethods.closeRenderImgOrPanoramaDisplay3D();
    }

    public void fnCheckCloudPanorama(string info)
    {
        CHouse3D.cHouse3D.checkCloudPanorama(info);
    }

    public void fnCloudRenderProgress(string state)
    {
        // Messages of five characters or fewer are ignored, which also covers null and empty
        // input. Anything longer must be JSON that maps onto SetRenderProgressData.
        if (state == null || state == String.Empty || state.Length <= 5)
        {
            return;
        }
        SetRenderProgressData returnProgress = LitJson.JsonMapper.ToObject<SetRenderProgressData>(state);
        // Only the first image whose CloudRenderID matches is updated, and the loop stops there.
        // An id with no match changes nothing.
        foreach (D3ProductScreenshotRelationshipDto screenshotRelationship in ShareMethods.currentProgramData.solutionTextures)
        {
            if (screenshotRelationship.CloudRenderID == returnProgress.RenderID)
            {
                screenshotRelationship.CloudRenderProgress = returnProgress.RenderProgress;
                // At 100 or more the render counts as finished. Its image and thumbnail addresses
                // replace the stored ones, and both undo/redo record flags are raised. At 60 only
                // the progress value changes.
                if (returnProgress.RenderProgress >= 100)
                {
                    //渲染完成替换下载地址
                    screenshotRelationship.downLoadUrl = returnProgress.ImageURL;
                    screenshotRelationship.SmallImageUrl = returnProgress.SmallImageURL;
                    screenshotRelationship.downLoadAllUrl = returnProgress.ImageURL;

                    CHouse2D_UndoAndRedo.isRecordHave2D = true;
                    CHous3D_UndoAndRedo.isRecordHave3D = true;
                }
                break;
            }
        }
    }

    public void fnSetCloudPerspective(string cValue)
    {
        CHouse3D.cHouse3D.SetCurCloudPerspective(cValue);
    }

    /// <summary>
    /// 用户操作设置腰线类型
    /// </summary>
    public void SetYaoXianTypeToU3D(string cValue)
    {
        // Message is "<width>_<marginFloor>_<apply>". "12_30_1" sets width 12 and floor margin 30
        // on every entry that shares the selected item's group. Any other third field, or a
        // selected item with no group, changes only the selected item.
        string[] ss = cValue.Split(new char[] { '_' });
        // Needs a current 3D selection that carries FurnitureInfo3D with a YaoXianDto; the whole
        // method works on that entry.
        YaoXianDto yaoXian = CHouse3D.cHouse3D.currentChooseProduct.GetComponent<FurnitureInfo3D>().yaoXianDto;
        if (ss[2] == "1")//应用到组
        {
            if (yaoXian.MyGroupGUID != null && yaoXian.MyGroupGUID.Length > 0)
            {
                // Group members are found by matching MyGroupGUID across the full list. Each match
                // is refreshed on its own, including the selected entry when the list holds it.
                foreach (YaoXianDto yaoXianDtoNew in DownloadAndCreateAssect.downloadAndCreateAssect.allYaoXianDtoList)
                {
                    if (yaoXianDtoNew.MyGroupGUID == yaoXian.MyGroupGUID)
                    {
                        yaoXianDtoNew.Width = float.Parse(ss[0]);
                        yaoXianDtoNew.MarginFloor = float.Parse(ss[1]);
                        DownloadAndCreateAssect.downloadAndCreateAssect.RefulshYaoXian(yaoXianDtoNew, false);
                    }
                }
            }
            else
            {
                yaoXian.Width = float.Parse(ss[0]);
                yaoXian.MarginFloor = float.Parse(ss[1]);
                DownloadAndCreateAssect.downloadAndCreateAssect.RefulshYaoXian(yaoXian, false);
            }
        }
        else
        {
            yaoXian.Width = float.Parse(ss[0]);
            yaoXian.MarginFloor = float.Parse(ss[1]);
            DownloadAndCreateAssect.downloadAndCreateAssect.RefulshYaoXian(yaoXian, false);
        }
    }

    /// <summary>
    /// 提示用户开始绘制波打线
    /// </summary>
    public void CreateBoDaXianByStrToU3D(string cValue)
    {
        // Only the exact value "Hand" starts manual BoDaXian drawing, by setting the flag and
        // opening the draw state. Other values do nothing.
        if (cValue == "Hand")
        {
            CHouse3D.cHouse3D.isBeginDrawBoDaXian = true;
            CHouse3D.cHouse3D.setBoDaXianOpenDrawState(true);
        }
    }

    /// <summary>
    /// ios根据立面图的json文件构建波打线
    /// </summary>
    /// <param name="cValue"></param>
    public void AutoCreateBoDaXianToU3D(string cValue)
    {
        DownloadAndCreateAssect.downloadAndCreateAssect.autoCreateBoDaXianData(cValue);
    }

    /// <summary>
    /// 设置波打线控制点长度
    /// </summary>
    /// <param name="cValue"></param>
    public void fnSetBoDaXianTypeToU3D(string cValue)
    {
        // The host sends a plain number; float.Parse throws on anything else.
        Draw3D.SetCurrentBoDaXianLength(float.Parse(cValue));
    }

    /// <summary>
    ///  ios改变地转 圈数
    /// </summary>
    /// <param name="cValue"></param>
    public void CiZhuanGuiGeToU3D(string cValue)
    {

        // The selected object's tag picks one of three cases. For "Floor", the room is looked up
        // by the object name, and the tile count is applied only when that room has a floor
        // texture id.
        if (Draw3D.currentChooseProduct != null && Draw3D.currentChooseProduct.tag == "Floor")
        {

            RoomDto room = ShareMethods.GetRoomDtoDataByGUID(Draw3D.currentChooseProduct.name);
            if (room.floorTextureID != null && room.floorTextureID.Length > 0)
            {
                ShareMethods.SetNewFloorUVMeshChange(Draw3D.currentChooseProduct, cValue); //地砖个数
            }
        }
        else if (Draw3D.currentChooseProduct != null && Draw3D.currentChooseProduct.tag == "boDaXianFenQu")
        {
            BoDaXianDto doDaXian = Draw3D.currentChooseProduct.GetComponent<FurnitureInfo3D>().boDaXianDto;
            // For the "boDaXianFenQu" tag, the texture's product id picks the routine: ids above
            // ShareMethods.newDizhuanID take the newer UV routine, others the older one. int.Parse
            // throws if the product id is not numeric.
            if (doDaXian.FloorTex != null && doDaXian.FloorTex.ProductID != null)
            {
                if (int.Parse(doDaXian.FloorTex.ProductID) > ShareMethods.newDizhuanID)
                {
                    ShareMethods.SetNewFloorUVMeshChange(Draw3D.currentChooseProduct, cValue); //地砖个数
                }
                else
                {
                    ShareMethods.SetFloorUVMeshChange(Draw3D.currentChooseProduct, cValue);
                }
            }
        }
        else if (Draw3D.currentChooseProduct != null)
        {
            // Any other selected object gets the yaoxian UV routine. A value containing "1_" gets
            // a third field appended, so "1_4" becomes "1_4_0" while "2_4" is passed unchanged.
            if (cValue.Contains("1_"))
            {
                cValue = cValue + "_0";
            }
            ShareMethods.SetYaoxianUVMeshChange(Draw3D.currentChooseProduct, cValue);
        }
    }

    public void MiniModelMaterialChange(string value)
    {
    }

    public void PinHuaGuiGeTo3D(string cValue)
    {
        // Works on the 3D selection in 3D mode and on the 2D selection otherwise. With no
        // selection the whole message is ignored.
        GameObject chosenProduct = null;
        if (ShareMethods.is3D)
        {
            chosenProduct = CHouse3D.cHouse3D.currentChooseProduct;
        }
        else
        {
            chosenProduct = DrawRoomScript.drawRoomScript.currentChooseProduct;
        }

        if (chosenProduct != null)
        {
            // The first field is an operation code: 0 nudges, 1 resizes, 2 rotates, 3 swaps
            // texture, 4 copies, 5 mirrors and 6 deletes. Any other code does nothing.
            string[] jsonarr = cValue.Split(new char[] { '_' });

            float changeX = 0;
            float changeZ = 0;
            // A nudge moves one unit along X or Z: "0_up" gives (0, +1) and "0_left" gives (-1,
            // 0). An unknown direction still calls setPinHuaPos, with both changes zero.
            if (jsonarr[0] == "0")
            {
                string dir = jsonarr[1];
                if (dir == "up")
                {
                    changeZ = 1;
                }
                else if (dir == "down")
                {
                    changeZ = -1;
                }
                else if (dir == "left")
                {
                    changeX = -1;
                }
                else if (dir == "right")
                {
                    changeX = 1;
                }

                DownloadAndCreateAssect.downloadAndCreateAssect.setPinHuaPos(chosenProduct, changeX, changeZ);

            }
            else if (jsonarr[0] == "1")
            {
                // "1_120_80" resizes to width 120 and height 80; both fields must parse as floats.
                float width = float.Parse(jsonarr[1]);
                float height = float.Parse(jsonarr[2]);

                DownloadAndCreateAssect.downloadAndCreateAssect.setPinHuaSize(chosenProduct, width, height);

            }
            else if (jsonarr[0] == "2")
            {
                float angle = float.Parse(jsonarr[1]);

                DownloadAndCreateAssect.downloadAndCreateAssect.setPinHuaAngle(chosenProduct, angle);

            }
            else if (jsonarr[0] == "3")
            {
                string textureId = jsonarr[1];
                string state = jsonarr[2];

                DownloadAndCreateAssect.downloadAndCreateAssect.setPinHuaTexture(chosenProduct, textureId, state);

            }
            else if (jsonarr[0] == "4")
            {
                // The copy runs as a coroutine on this component, so it can finish over later
                // frames after this method returns.
                StartCoroutine(ChangeProduct.Instance.FurnitureCopyTo(chosenProduct, ShareMethods.is3D));
            }
            else if (jsonarr[0] == "5")
            {
                string dir = jsonarr[1];
                ChangeProduct.Instance.FurnitureMirrorImage(dir, chosenProduct, ShareMethods.is3D, true);
            }
            else if (jsonarr[0] == "6")
            {
                ChangeProduct.Instance.DeleteFurniture(chosenProduct, true, ShareMethods.is3D);
            }
        }
    }
    /// <summary>
    /// ios修改材质质量
    /// </summary>
    /// <param name="str"></param>
    public void fnSetTextureQualityToU3D(string str)
    {
        // Message is "<quality>_<source>". When the quality equals the current one, the method
        // returns before the source field is read.
        string[] ss = str.Split(new char[] { '_' });
        if (ShareMethods.shareMethods.curTextureQuality == ss[0])
        {
            return;
        }
        else
        {
            ShareMethods.shareMethods.curTextureQuality = ss[0];

            // Only "iOSSet" refreshes the scene's textures. "U3DGet" and any other source just
            // store the new quality for later loads.
            if (ss[1] == "iOSSet")
            {
                CHouse3D.cHouse3D.refreshTextureByCurTextureQuality();
            }
            else if (ss[1] == "U3DGet")
            {
            }
        }
    }

    /// <summary>
    /// ios刷新贴图材质质量
    /// </summary>
    /// <param name="str"></param>
    public void fnBaseCompileModelSetList(string str)
    {
        CHouse3D.cHouse3D.GetModelMeshCountList(str);
    }
    public void fnClickHomePageLevel()
    {
        CUserInterface.fnModifyRecordMessage(ShareMethods.IsHaveModifyRecord());
    }

    public void fnPrintInventoryData()
    {
        CUserInterface.fnPrintInventoryDataToIos(CHouse3D.cHouse3D.RequestPrintInventoryData());
    }

    public void fnBuyProductsData()
    {
        CUserInterface.fnBuyProductsDataToiOS(CHouse3D.cHouse3D.RequestBuyProductsData());
    }

    public void fnUserMovingEvent3D(string strID)
    {
        // Works like the 2D move, except the message holds only "<x>_<y>" and the true flag marks
        // a 3D drag.
        string[] ss = strID.Split(new char[] { '_' });
        Vector2 vPosition = new Vector2();
        vPosition.x = float.Parse(ss[0]);
        vPosition.y = float.Parse(ss[1]);
        DragProductToU3D.dragProductToU3D.moveDrag(vPosition, true);
    }

    public void fnUserModifyProduce3D(string strMessage)
    {
        // Parameter changes and door/window changes go to separate 3D handlers.
        // fnDeleteProductFromCClientToU3D and the mirror handler build messages for both.
        CHouse3D.cHouse3D.Modification3DHouseParams(strMessage);
    }

    public void fnUserModifyWinAndDoor3D(string strMessage)
    {
        CHouse3D.cHouse3D.Modification3DHouseWinDoor(strMessage);
    }

    public void fnModifySaveDataBaseTo(string strMessage)
    {
        bool isAllRoomClosed = AccurateDrawShareMathods.current.AllRoomIsClosed();
        SaveDataBaseDto saveModel = SaveDataBaseDto.toObject(strMessage);
        // Any DisplayType other than 0 is stored as 1. The save then runs as a coroutine on the 2D
        // script, with false as its argument.
        if(saveModel.DisplayType == 0){
            ShareMethods.currentProgramData.DisplayType = 0;
        }
        else{
            ShareMethods.currentProgramData.DisplayType = 1;
        }
        ShareMethods.currentProgramData.IsShowSaveSucMsg = saveModel.IsShowSaveSucMsg;

        StartCoroutine(Draw2D.SaveProgramDataToJson(false));
    }

    /// <summary>
    /// 生成户型图的接口，返回json
    /// </summary> 
    /// <param name="strMessage">户型的文件地址</param>
    public void facsimileImageFilePathTo2D(string strMessage)
    {
        // The version switch is made before the load coroutine starts, so the facsimile path is
        // handled under version 1.
        Draw2D.changeVersionTo1();
        StartCoroutine(Draw2D.facsimileImageFilePath2(strMessage, true, false));
    }

    /// <summary>
    /// 图片真实比例
    /// </summary>
    /// <param name="strMessage">1_5_1 比例大小_类型</param>
    public void fnFacsimileRealScaleTo2D(string strMessage)
    {
        Draw2D.facsimileChooseProportion(strMessage,0f,true);
    }

    public void facsimileScanningEnd(string strMessage)
    {

        DrawRoomScript.drawRoomScript.ReadOpenCVJson(strMessage);
    }
    public void closeFacsimileScanningStatus(string strMessage)
    {
        DrawRoomScript.drawRoomScript.isBeginFacsimileScanning = false;
        // Leaving scanning always puts the minimap back at the fixed height 325.3217 while keeping
        // its x and z. Value "2" also calls clearOpenCVData; "1" and other values do nothing
        // further.
        GlobalObject.littleMapTextureObj.transform.localPosition = new Vector3(GlobalObject.littleMapTextureObj.transform.localPosition.x
                                                                               , 325.3217f, GlobalObject.littleMapTextureObj.transform.localPosition.z);
        if (strMessage == "1")
        {
            //撤销战后只刷新小地图
        }
        else if (strMessage == "2")//退出户型扫描
        {
            DrawRoomScript.drawRoomScript.clearOpenCVData();

        }
    }


    /// <summary>
    /// 矩形绘制长宽
    /// </summary>
    /// <param name="jsonstr"></param>
    public void fnUserDrawRectRoom_End(string jsonstr)
    {
        Draw2D.SetRoomLocation(jsonstr);
    }

    /// <summary>
    /// Unity修改提交线和顶线
    /// </summary>
    /// <param name="jsonstr"></param>
    public void fnChangeTiJiaoXianAndDingXianHeight(string jsonstr)
    {
        // Integer division by 10: "125" becomes 12 and "7" becomes 0. A string that is not an
        // integer makes int.Parse throw.
        CHouse3D.cHouse3D.ChangeTiJiaoXianAndDingXianHeight(int.Parse(jsonstr) / 10, true);
    }

    /// <summary>
    /// Unity删除提交线和顶线
    /// </summary>
    public void fnDeleteTiJiaoXianAndDingXian()
    {
        CHouse3D.cHouse3D.DeleteTiJiaoXianAndDingXian(true);
    }

    /// <summary>
    /// 操作撤销和恢复
    /// </summary>
    public void fnUndoOrRedoOperation(UndoOrRedoStatus status)
    {
        // The 2D and 3D views keep separate undo/redo objects, each reached through its own
        // singleton. The status selects undo or redo.
        CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.UndoOrRedoOperation(status);
    }

    /// <summary>
    /// 操作撤销和恢复3D
    /// </summary>
    public void fnUndoOrRedoOperation3D(UndoOrRedoStatus status)
    {
        CHous3D_UndoAndRedo.Instance.UndoOrRedoOperation(status);
    }

    /// <summary>
    /// 3D返回iOS当前户型是否有墙
    /// </summary>
    /// <returns></returns>
    public void fnGoto3DIsHaveWall3D()
    {
        // Reports "1" to the host when the current house has a wall and "0" otherwise.
        string returnOfiOS = "0";
        if (ShareMethods.CurrentHouseIsHaveWall())
        {
            returnOfiOS = "1";
        }
        CUserInterface.fnReturnCurrentHouseIsHaveWall(returnOfiOS);
    }
    /// <summary>
    /// 2D封装：显示房间大小和面积
    /// </summary>
    public void fnShowHideAreaLabel3D(string jsonvalue)
    {
        // Only "show" and "hide" act; any other value leaves the area labels as they are.
        if (jsonvalue == "show")
        {
            Draw2D.ShowAreaRulers();
        }
        else if (jsonvalue == "hide")
        {
            Draw2D.HideAreaRulers();
        }
    }

    /// <summary>
    /// 2D封装：更改户型名称或地址
    /// </summary>
    public void fnChangeNameAndAddress3D(string jsonvalue)
    {
        Draw2D.ChangeNameAndAddress(jsonvalue);
    }


    /// <summary>
    ///  IOS接口，收藏产品组
    /// </summary>
    public void fnFavoriteGroupToU3D()
    {
        // Passes the name of the selected object, taken from the 3D or the 2D selection by mode.
        // Nothing is sent when that selection is empty.
        if (ShareMethods.is3D)
        {
            if (CHouse3D.cHouse3D.currentChooseProduct != null)
            {
                Draw2D.TapFavoritesGroupData(CHouse3D.cHouse3D.currentChooseProduct.name);
            }
        }
        else
        {
            if (Draw2D.currentChooseProduct != null)
            {
                Draw2D.TapFavoritesGroupData(Draw2D.currentChooseProduct.name);
            }
        }
    }

    /// <summary>
    /// 获得临近数据
    /// </summary>
    public void fnGetCurrentAroundDataToU3D()
    {
        Draw2D.TapCurrentAroundData();
    }

    /// <summary>
    /// 取消产品组 并变为其他颜色
    /// </summary>
    /// <param name="jsonvalue"></param>
    public void fnFavoriteGroupEndToU3D(string jsonvalue)
    {
        // The JSON is parsed before any selection check. The two blocks below differ only in which
        // selection supplies the product name.
        HouseGroupProduct group = JsonMapper.ToObject<HouseGroupProduct>(jsonvalue);
        HouseGroupProduct groupProductInGroup = null;
        HouseGroupProduct topLevelGroup = null;
        
        // In 3D mode with no 3D selection, the condition fails and control falls through to the 2D
        // selection branch.
        if (ShareMethods.is3D && CHouse3D.cHouse3D.currentChooseProduct != null)
        {
            ShareMethods.shareMethods.GetProductInGroupAndLevel1Group(CHouse3D.cHouse3D.currentChooseProduct.name, out groupProductInGroup, out topLevelGroup);
            if (topLevelGroup != null)
            {
                // A non-empty favourite GUID in the message is set on the top-level group only.
                // Without one, the top-level group's current GUID is cleared from every group in
                // the program that shares it.
                if (jsonvalue != null && jsonvalue != String.Empty && group != null && group.FavoriteGroupGUID != String.Empty)
                {
                    topLevelGroup.FavoriteGroupGUID = group.FavoriteGroupGUID;
                }
                else
                {
                    // The GUID is read before the loop clears it, because topLevelGroup itself is in
                    // the list and would lose it first.
                    string guid = topLevelGroup.FavoriteGroupGUID;
                    for (int i = 0; i < ShareMethods.currentProgramData.groupProductList.Count; i++)
                    {
                        HouseGroupProduct childGroup = ShareMethods.currentProgramData.groupProductList[i];
                        if (childGroup.FavoriteGroupGUID == guid)
                        {
                            childGroup.FavoriteGroupGUID = null;
                        }
                    }
                }
            }
        }
        else if (Draw2D.currentChooseProduct != null)
        {
            // Same lookup as the 3D branch, keyed by the 2D selection's name; a product outside
            // any group leaves topLevelGroup null and nothing changes.
            ShareMethods.shareMethods.GetProductInGroupAndLevel1Group(Draw2D.currentChooseProduct.name, out groupProductInGroup, out topLevelGroup);
            if (topLevelGroup != null)
            {
                if (jsonvalue != null && jsonvalue != String.Empty && group != null && group.FavoriteGroupGUID != String.Empty)
                {
                    topLevelGroup.FavoriteGroupGUID = group.FavoriteGroupGUID;
                }
                else
                {
                    string guid = topLevelGroup.FavoriteGroupGUID;
                    for (int i = 0; i < ShareMethods.currentProgramData.groupProductList.Count; i++)
                    {
                        HouseGroupProduct childGroup = ShareMethods.currentProgramData.groupProductList[i];
                        if (childGroup.FavoriteGroupGUID == guid)
                        {
                            childGroup.FavoriteGroupGUID = null;
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// iOS 临近数据，用于生成临近
    /// </summary>
    /// <param name="jsonvalue"></param>
    public IEnumerator fnCreateAroundToU3d(string jsonvalue)
    {
        // AroundType is a comma list of integer types, and each type produces one surround pass.
        // "1,3" runs two passes in turn, each awaited before the next. Convert.ToInt32 throws on
        // an entry that is not numeric.
        ShareMethods.shareMethods.AddLogStrMessage("fnCreateAroundToU3d jsonvalue = " + jsonvalue);
        Debug.Log("fnCreateAroundToU3d 1");
        HouseProAround houseAround = JsonMapper.ToObject<HouseProAround>(jsonvalue);
        string[] size = houseAround.AroundType.Split(',');
        string mainProName = null;
        // In 3D the main product key is the selected object's name up to its first underscore; in
        // 2D the whole name is used. Without a selection no passes run.
        if (ShareMethods.is3D && CHouse3D.cHouse3D.currentChooseProduct != null && !string.IsNullOrEmpty(CHouse3D.cHouse3D.currentChooseProduct.name))
        {
            string[] nameArr = CHouse3D.cHouse3D.currentChooseProduct.name.Split(new char[] { '_' });
            if (nameArr.Length > 0)
            {
                mainProName = nameArr[0];
            }
        }
        else if (DrawRoomScript.drawRoomScript.currentChooseProduct != null)
        {
            mainProName = DrawRoomScript.drawRoomScript.currentChooseProduct.name;
        }

        ShareMethods.shareMethods.AddLogStrMessage("fnCreateAroundToU3d 2");
        if (mainProName != null)
        {
            for (int pp = 0; pp < size.Length; pp++)
            {
                int type = Convert.ToInt32(size[pp]);
                // Both spacing values are divided by ShareMethods.furnitureScale and truncated to
                // int before the surround is built.
                yield return StartCoroutine(Draw2D.CreateSurroundDeskChair(mainProName, houseAround.AroundProID, houseAround.AroundProNum,
                    (int)(houseAround.AroundProSpace / ShareMethods.furnitureScale), (int)(houseAround.MainProSpace / ShareMethods.furnitureScale), type));
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("fnCreateAroundToU3d 3");
    }
    /// <summary>
    /// iOS 临近数据，用于生成临近
    /// </summary>
    /// <param name="jsonvalue"></param>
    public void fnChangeAroundRadianToU3d(string jsonvalue)
    {
        if (ShareMethods.is3D)
        {
            // Same naming rule as fnCreateAroundToU3d: 3D uses the name before the first
            // underscore. The value must parse as a double, and a selection must exist in the
            // current mode.
            ChangeProduct.Instance.ChangeSurroundDeskChairRadian(Draw3D.currentChooseProduct.name.Split(new char[] { '_' })[0], (float)(Convert.ToDouble(jsonvalue)));
        }
        else
        {
            ChangeProduct.Instance.ChangeSurroundDeskChairRadian(Draw2D.currentChooseProduct.name, (float)(Convert.ToDouble(jsonvalue)));
        }
    }

    /// <summary>
    /// From here on, most handlers named after a host event forward their message unchanged to the
    /// matching CUserInterface call. The comments cover only those that do more.
    /// </summary>
    public void fnDrawDrawWallComplete(string jsonvalue)
    {
        CUserInterface.fnDrawDrawWallComplete2DtoIOS(jsonvalue);
    }

    public void fnDrawFacsimileComplete(string jsonvalue)
    {
        CUserInterface.fnDrawFacsimileComplete2DtoIOS(jsonvalue);
    }

    public void fnFacsimileRealScaleEnd(string jsonvalue)
    {
        CUserInterface.fnFacsimileRealScaleEndIOS(jsonvalue);
    }

    public void fnLoadFacsimileImageEnd()
    {
        CUserInterface.fnLoadFacsimileImageEndIOS();
    }

    public void fnUserChickEvent2D(string strJSON)
    {
        CUserInterface.fnUserChickEvent2DtoIOS(strJSON);
    }

    public void fnDoubleClickPros(string strJSON)
    {
        CUserInterface.fnDoubleClickProsToIOS(strJSON);
    }


    public void uiSelectDesignHouseLayoutInfo(string strJSON)
    {
        CUserInterface.DesignHouseLayoutInfoToPlantform(strJSON);
    }
    public void fnUserChickEventSaveProgramData(string strJSON)
    {
        CUserInterface.fnUserHouseSaveToDataBasetoIOS(strJSON);
    }

    public void fnEnterDecoSaveProgramData(string strJSON)
    {
        CUserInterface.fnEnterDecoSaveProgramDatatoIOS(strJSON);
    }

    public void fnUserChickEvent3D(string strJSON)
    {
        CUserInterface.fnUserChickEvent3DtoIOS(strJSON);
    }

    public void fnUserClickPinHuaEvent3D(string strJson)
    {
        CUserInterface.fnUserClickEventPinHua3DtoIOS(strJson);
    }
    /// <summary>
    /// The 2D PinHua click goes to the same host call as the 3D one, so the host cannot tell the
    /// two apart.
    /// </summary>
    public void fnUserClickPinHuaEvent2D(string strJson)
    {
      
        CUserInterface.fnUserClickEventPinHua3DtoIOS(strJson);
    }
    public void fnUserChickEventSucai3D(string strJSON)
    {
        CUserInterface.fnUserChickEventSucaiToIOS(strJSON);
    }
    public void fnUserChickTiJiaoXianAndDingXian(string strJSON)
    {
        CUserInterface.fnUserChickTiJiaoXianAndDingXian3DtoIOS(strJSON);
    }
    public void fnUserChickEventHole3D(string strJSON)
    {
        CUserInterface.fnUserChickEventHole3DtoIOS(strJSON);
    }

    public void fnUserChickEventFurredCeiling3D(string strJSON)
    {
        CUserInterface.fnUserChickEventFurredCeiling3DtoIOS(strJSON);
    }
    public void fnUserChickEventCeilingLight3D(string strJSON)
    {
        CUserInterface.fnUserChickEventCeilingLight3DtoIOS(strJSON);
    }

    public void fnUserChickEventSculpture3D(string strJSON)
    {
        CUserInterface.fnUserChickEventSculpture3DtoIOS(strJSON);
    }
    public void fnUserChickEventShadow3D(string strJSON)
    {
        CUserInterface.fnUserChickEventShadow3DtoIOS(strJSON);
    }

    public void fnUserChickEventYaoXian3D(string strJson)
    {
        CUserInterface.fnUserChickEventYaoXian3DtoIOS(strJson);
    }
    public void fnUserChickEventWallDecor3D(string strJSON)
    {
        CUserInterface.fnUserChickEventWallDecor3DtoIOS(strJSON);
    }

    public void fnUserChickEventCustomImage3D(string strJSON)
    {
        CUserInterface.fnUserChickEventCustomImage3DtoIOS(strJSON);
    }

    public void fnUserClickMapGoto2D()
    {
        CUserInterface.fnUserClickMapGoto2D();
    }

    public void fnUserClickMapGoto3D()
    {
        CUserInterface.fnUserClickMapGoto3D();
    }

    public void ListeningLogMessage(string strJSON)
    {
        CUserInterface.fnListeningLogMessage(strJSON);
    }

    public void fnClearCurrentProgramDataTo3D(string strMessage)
    {
        // Only the exact text "QuitUnity" passes true; any other message clears the program data
        // with false.
        if(strMessage == "QuitUnity"){
            StartCoroutine(CHouse3D.cHouse3D.ClearCurrentProgramData(true));
        }
        else{
            StartCoroutine(CHouse3D.cHouse3D.ClearCurrentProgramData(false));
        }
    }

    public void fnUserDrawRectRoomEnd(string jsonvalue)
    {
        CUserInterface.fnUserDrawRectRoomEndToIOS(jsonvalue);
    }

    public void fnUserDrawPoint()
    {
        CUserInterface.fnUserDrawPointAddedNewRoom();
    }

    public void fnUserHouseNull()
    {
        CUserInterface.fnUserHouseNullToIOS();
    }
    /// <summary>
    /// 产生效果图
    /// </summary>
    public void fnProCaptureEffectPictureTo3D()
    {
        StartCoroutine(CHouse3D.cHouse3D.CutImage(false));
    }

    /// <summary>
    /// 效果图库
    /// </summary>
    public void fnEffectPictureLibraryTo3D(string json)
    {
        // Builds the library listing from every stored render record, in list order, and then
        // sends it to the host as JSON.
        RoomImageLibrary rImageList = new RoomImageLibrary();
        rImageList.MainImageFullName = ShareMethods.currentProgramData.MainImageFullName;
        rImageList.ListType = json;
        foreach (D3ProductScreenshotRelationshipDto screenshotRelationship in ShareMethods.currentProgramData.solutionTextures)
        {
            RoomImage roomImage = new RoomImage();
            // The full download address is preferred. Records without one fall back to
            // downLoadUrl, which may be empty.
            if (screenshotRelationship.downLoadAllUrl != null && screenshotRelationship.downLoadAllUrl.Length > 0)
            {
                roomImage.imagepath = screenshotRelationship.downLoadAllUrl;
            }
            else
            {
                roomImage.imagepath = screenshotRelationship.downLoadUrl;
            }
            roomImage.SmallImageUrl = screenshotRelationship.SmallImageUrl;
            roomImage.imageID = screenshotRelationship.gUID;
            roomImage.Type = screenshotRelationship.Type;
            roomImage.CloudRenderID = screenshotRelationship.CloudRenderID;
            roomImage.CloudRenderProgress = screenshotRelationship.CloudRenderProgress;  
            roomImage.CloudRenderImageSize = screenshotRelationship.CloudRenderImageSize; 
            roomImage.RoomGUID = screenshotRelationship.RoomGUID;
            roomImage.HouseGUID = ShareMethods.currentProgramData.gUID;
            roomImage.CreatTime = screenshotRelationship.CreatTime;
            // The room type id comes from the first room whose GUID matches. It stays 0 when no
            // room matches or the type code is not a number, because TryParse writes 0 on failure.
            int curRoomTypeID = 0;
            foreach (RoomDto rDto in ShareMethods.currentProgramData.RoomList)
            {
                if (rDto != null && screenshotRelationship.RoomGUID == rDto.gUID)
                {
                    int.TryParse(rDto.romeTypeCode, out curRoomTypeID);
                    break;
                }
            }
            roomImage.RoomTypeId = curRoomTypeID;
            rImageList.RoomImages.Add(roomImage);
        }
        string returnJson = LitJson.JsonMapper.ToJson(rImageList);
        CUserInterface.fnOpenEffectPictureLibraryToIos(returnJson);
        Debug.Log("fnEffectPictureLibraryTo3D returnjson: " + returnJson);
    }
    /// <summary>
    /// 添加效果图库
    /// </summary>
    public void fnAddEffectPictureLibrary(string jsonvalue)
    {
        // Creates a new record from the JSON and stamps it with today's date, the current house
        // and the last clicked room. It then appends the record, notifies the host and saves the
        // layout data.
        AddScreenshotRelationship fetchAddScreenshotRelationship = LitJson.JsonMapper.ToObject<AddScreenshotRelationship>(jsonvalue);
        D3ProductScreenshotRelationshipDto screenshotRelationship = new D3ProductScreenshotRelationshipDto();
        screenshotRelationship.gUID = fetchAddScreenshotRelationship.gUID;
        // The date is year-month-day without zero padding, so single-digit months and days keep
        // one digit.
        screenshotRelationship.CreatTime = DateTime.Now.Year + "-" + DateTime.Now.Month + "-" + DateTime.Now.Day;
        // Address fields start as empty strings rather than null, and only non-empty values from
        // the message replace them.
        screenshotRelationship.downLoadUrl = string.Empty;
        screenshotRelationship.downLoadAllUrl = string.Empty;
        screenshotRelationship.SmallImageUrl = string.Empty;
        if (!String.IsNullOrEmpty(fetchAddScreenshotRelationship.downLoadUrl))
        {
            screenshotRelationship.downLoadUrl = fetchAddScreenshotRelationship.downLoadUrl;
        }
        if (!String.IsNullOrEmpty(fetchAddScreenshotRelationship.SmallImageUrl))
        {
            screenshotRelationship.SmallImageUrl = fetchAddScreenshotRelationship.SmallImageUrl;
        }        
        screenshotRelationship.statusUpload = 0;
        screenshotRelationship.houseGUID = ShareMethods.currentProgramData.gUID;
        screenshotRelationship.Type = fetchAddScreenshotRelationship.Type;
        screenshotRelationship.CloudRenderID = fetchAddScreenshotRelationship.CloudRenderID;
        screenshotRelationship.CloudRenderProgress = fetchAddScreenshotRelationship.CloudRenderProgress;
        screenshotRelationship.CloudRenderImageSize = fetchAddScreenshotRelationship.CloudRenderImageSize;
        screenshotRelationship.RoomGUID = ShareMethods.currentClickRoomGUID;
        ShareMethods.currentProgramData.solutionTextures.Add(screenshotRelationship);
        // Type 5 records are marked complete after being added. The list holds the same object, so
        // the stored record sees the change, and the JSON built below includes it.
        if (fetchAddScreenshotRelationship.Type == 5)
        {
            screenshotRelationship.CloudRenderProgress = 100;
        }        
        string retunjson = LitJson.JsonMapper.ToJson(screenshotRelationship);
        Instance.fnCreateEffectPictureEndAddDBSendMessage(retunjson);
        // An item was just added, so the count is at least one here and the render list button is
        // shown.
        if (ShareMethods.currentProgramData.solutionTextures != null && ShareMethods.currentProgramData.solutionTextures.Count > 0)
        {
            Instance.fnSetRenderListButtonStatusToiOS("display");
        }
        else
        {
            Instance.fnSetRenderListButtonStatusToiOS("hide");
        }
        ShareMethods.shareMethods.writeCurHouseLayoutData();
    }

    /// <summary>
    /// 添加户型图片
    /// </summary>
    public void fnAddHouseLayoutImageToU3D(string json)
    {
        // Updates the record with the same image id, or adds a new one when none matches. Either
        // way the layout data is written afterwards.
        RoomImage fetchRoomImage = LitJson.JsonMapper.ToObject<RoomImage>(json);
        bool isNewRoomImage = true;
        foreach (D3ProductScreenshotRelationshipDto screenshotRelationship in ShareMethods.currentProgramData.solutionTextures)
        {
            if(screenshotRelationship.gUID == fetchRoomImage.imageID)
            {
                isNewRoomImage = false;
                // downLoadUrl keeps only the last path segment, so "a/b/c.jpg" gives "c.jpg",
                // while downLoadAllUrl keeps the whole path.
                string[] nameAry = fetchRoomImage.imagepath.Split('/');
                screenshotRelationship.downLoadUrl = nameAry[nameAry.Length - 1];
                screenshotRelationship.SmallImageUrl = fetchRoomImage.SmallImageUrl;
                screenshotRelationship.downLoadAllUrl = fetchRoomImage.imagepath;
                break;
            }
        }
        if(isNewRoomImage)
        {
            D3ProductScreenshotRelationshipDto screenshotRelationship = new D3ProductScreenshotRelationshipDto();
            screenshotRelationship.gUID = fetchRoomImage.imageID;
            string[] nameAry = fetchRoomImage.imagepath.Split('/');
            screenshotRelationship.downLoadUrl = nameAry[nameAry.Length - 1];
            screenshotRelationship.SmallImageUrl = fetchRoomImage.SmallImageUrl;
            screenshotRelationship.downLoadAllUrl = fetchRoomImage.imagepath;
            screenshotRelationship.statusUpload = 0;
            screenshotRelationship.houseGUID = fetchRoomImage.HouseGUID;
            screenshotRelationship.Type = fetchRoomImage.Type;
            screenshotRelationship.CloudRenderID = fetchRoomImage.CloudRenderID;
            screenshotRelationship.CloudRenderProgress = fetchRoomImage.CloudRenderProgress;
            screenshotRelationship.CloudRenderImageSize = fetchRoomImage.CloudRenderImageSize;
            screenshotRelationship.RoomGUID = fetchRoomImage.RoomGUID;
            ShareMethods.currentProgramData.solutionTextures.Add(screenshotRelationship);
        }
        ShareMethods.shareMethods.writeCurHouseLayoutData();
    }

    /// <summary>
    /// 删除效果库
    /// </summary>
    public void fnDelEffectPictureLibrary(string jsonvalue)
    {
        AddScreenshotRelationship fetchAddScreenshotRelationship = LitJson.JsonMapper.ToObject<AddScreenshotRelationship>(jsonvalue);
        foreach (D3ProductScreenshotRelationshipDto screenshotRelationship in ShareMethods.currentProgramData.solutionTextures)
        {
            // Only the first record with the id is removed. The break is required, because
            // changing a list inside foreach makes the enumerator throw on its next step.
            if (screenshotRelationship.gUID == fetchAddScreenshotRelationship.gUID)
            {
                ShareMethods.currentProgramData.solutionTextures.Remove(screenshotRelationship);
                break;
            }
        }

    }


    /// <summary>
    /// 设置全景房间类型
    /// </summary>
    public void fnSetPanoramRoomTypeToU3D(string jsonvalue)
    {
        // Updates the first room with the given GUID. Its type code becomes the id as text, and
        // the floor's "NameLabel" shows the properties string built for that id. An unknown GUID
        // changes nothing.
        PanoRoomType panoType = LitJson.JsonMapper.ToObject<PanoRoomType>(jsonvalue);
        for (int i = 0; i < ShareMethods.currentProgramData.RoomList.Count; i++)
        {
            if (ShareMethods.currentProgramData.RoomList[i] != null && panoType.RoomGUID == ShareMethods.currentProgramData.RoomList[i].gUID)
            {
                string returnRoomPropertiesString = string.Empty;

                ShareMethods.shareMethods.Returnroomproperties(panoType.RoomTypeId, out returnRoomPropertiesString);
                ShareMethods.currentProgramData.RoomList[i].romeTypeCode = panoType.RoomTypeId + string.Empty;

                Debug.Log("ShareMethods.currentProgramData.RoomList[i].romeTypeCode = " + ShareMethods.currentProgramData.RoomList[i].romeTypeCode);
                GameObject floorObj = ShareMethods.GetFloorGObj(ShareMethods.currentProgramData.RoomList[i].gUID);
                if (floorObj != null)
                {
                    Transform roomNameTran = floorObj.transform.Find("NameLabel");
                    if (roomNameTran != null && roomNameTran.GetComponent<UILabel>() != null)
                    {
                        UILabel roomNameLabel = roomNameTran.GetComponent<UILabel>();
                        roomNameLabel.text = returnRoomPropertiesString;
                    }
                }
                break;
            }
        }
    }

    public void fnUserChickWindowEvent2D(string strJSON)
    {
        CUserInterface.fnUserChickWindowEvent2DtoIOS(strJSON);
    }

    public void fnUserChickRoomEvent2D(string strJSON)
    {
        CUserInterface.fnUserChickRoomEvent2DtoIOS(strJSON);
    }

    public void fnUserChickWindowEvent3D(string strJSON)
    {
        CUserInterface.fnUserChickWindowEvent3DtoIOS(strJSON);
    }

    public void fnTwoClickCloseIOSUI(string typename)
    {
        CUserInterface.fnTwoClickCloseToIOSUI(typename);
        CHouse3D.cHouse3D.CancelDragEnabled_True();

    }

    public void fnStartOrEndRotateProductIn2D(bool isStart)
    {
        Draw2D.isStartOrEndRotateProduct(isStart);
    }

    public void fnUserModifyProduce2D(string strMessage)
    {
        // Products, walls and doors/windows all go through the same 2D parameter handler, which
        // reads the change type from the message itself.
        Draw2D.Modification2DHouseParams(strMessage);
    }

    public void fnUserModify2dWall(string strMessage)
    {
        Draw2D.Modification2DHouseParams(strMessage);
    }

    public void fnDeleteSolutionTexture3D(string jsonvalue)
    {
        // GUIDs arrive joined by underscores. For each one, the first matching record is removed,
        // with the same break as in fnDelEffectPictureLibrary.
        string[] guidAry = jsonvalue.Split(new char[] { '_' });
        foreach (string guidString in guidAry)
        {
            foreach (D3ProductScreenshotRelationshipDto screenshotRelationship in ShareMethods.currentProgramData.solutionTextures)
            {
                if (guidString == screenshotRelationship.gUID)
                {
                    ShareMethods.currentProgramData.solutionTextures.Remove(screenshotRelationship);
                    break;
                }
            }
        }
    }

    public void fnUserModifyDoorAndWindow2D(string strMessage)
    {
        Draw2D.Modification2DHouseParams(strMessage);
    }

    public void EnterSolutionDetails(string strJSON)
    {
        ShareMethods.shareMethods.AddLogStrMessage("EnterSolutionDetails ");
        Draw2D.setHouseJsonToU3D(strJSON, true);
    }

    public void fnSaveAsNewHouseToU3D()
    {
        StartCoroutine(DrawRoomScript.drawRoomScript.saveAsNewHouse());
    }

    public void fnDrawSingleWallDataTo2D(string strJSON)
    {
        Draw2D.SetWallLengthseThinknessAngle(strJSON);
    }

    /// <summary>
    /// 快速替换的滑动
    /// </summary>
    public void fnQuickCopyShowroomDragUpDateToU3D(string jsonvalue)
    {
        // Message is "<x>_<y>". Each part goes through the 2D script's StringToFloat and, on iOS,
        // the pair is mapped into Unity coordinates.
        string[] posArr = jsonvalue.Split(new char[] { '_' });
        Vector2 toutchPosition = new Vector2(DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(posArr[0]), DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(posArr[1]));
        if (ShareMethods.CheckPlatformIsiOS())
        {
            toutchPosition = ShareMethods.IosPositionToU3D(toutchPosition);
        }
        DragProductToU3D.dragProductToU3D.QuickCopyShowroomDragUpDate(toutchPosition);
    }
    /// <summary>
    /// 快速替换的滑动结束
    /// </summary>
    public void fnQuickCopyShowroomDragEndToU3D(string jsonvalue)
    {
        string[] posArr = jsonvalue.Split(new char[] { '_' });
        Vector2 toutchPosition = new Vector2(DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(posArr[0]), DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(posArr[1]));
        if (ShareMethods.CheckPlatformIsiOS())
        {
            toutchPosition = ShareMethods.IosPositionToU3D(toutchPosition);
        }
        DragProductToU3D.dragProductToU3D.QuickCopyShowroomDragEnd(toutchPosition);
    }
    /// <summary>
    /// 处理快速替换样板间的数据
    /// </summary>
    public void fnLoadQuickCopyToU3D(string jsonvalue)
    {
        FastLoadShowRoom.current.LoadQuickCopy(jsonvalue);
    }
    /// <summary>
    /// 替换完成的通知
    /// </summary>
    public void fnQuickCopyShowroomChangeCompleteToU3D()
    {
        FastLoadShowRoom.current.QuickCopyShowroomChangeComplete();
    }
    /// <summary>
    /// 根据单一组合的信息生成单一组合
    /// </summary>
    /// <param name="jsonvalue">组合ID，组合GUID，中心点坐标x，中心点坐标y，角度(单一组合所在产品的角度），1_产品ID_GUID_产品类型（单一产品根部节点）|2_产品ID_GUID_产品类型__角度_相对位置X_相对位置Z（子节点）</param>
    public void fnSendSingleZuHeToU3D(string jsonvalue)
    {
        FastLoadShowRoom.current.CreateUseSingleGroup(jsonvalue);
    }

    public void fnSaveProgramDataSuccessTo2D()
    {
        Draw2D.SaveProgramDataSuccess();
    }

    public void fnChangeMainPhoto(string jsonvalue)
    {
        // An empty value leaves everything unchanged. Otherwise every non-null record loses the
        // main flag, and the first one whose full address matches the value, ignoring case, gets
        // it.
        if(!string.IsNullOrEmpty(jsonvalue)){
            ShareMethods.currentProgramData.MainImageFullName = jsonvalue;
            bool isFirstIsnull = true;
            foreach(D3ProductScreenshotRelationshipDto result in ShareMethods.currentProgramData.solutionTextures){
                if (result == null)
                {
                    continue;
                }
                result.isMainPhoto = false;
                if (isFirstIsnull)
                {
                    // Records with a null or empty full URL, such as those created by
                    // fnAddEffectPictureLibrary, are skipped.
                    if (!string.IsNullOrEmpty(result.downLoadAllUrl) &&
                        (result.downLoadAllUrl.ToLower() == jsonvalue.ToLower() ||
                        result.downLoadAllUrl.ToLower().Contains(jsonvalue.ToLower()) ||
                        jsonvalue.ToLower().Contains(result.downLoadAllUrl.ToLower())))
                    {
                        // Equality or containment in either direction counts, so "Pic.JPG" matches
                        // a stored "dir/pic.jpg". After the first match, later records are only
                        // cleared.
                        result.isMainPhoto = true;
                        isFirstIsnull = false;
                    }
                }
            }
        }
    }

    public void fnSelectDoubleClickFurGUID(string jsonvalue)
    {
        // Finds the product object by GUID and passes it to doubleTapFurniture with false, giving
        // the same selection a double tap in 2D gives.
        GameObject doubleTapObj = ShareMethods.GetProductGObj(jsonvalue);
        //选中线框
        DrawRoomScript.drawRoomScript.doubleTapFurniture(doubleTapObj,false);
    }

    public int GetHouseLayoutIDByGUID(string guid)
    {
        database.OpenDB(strDataLocalCurrenPath);
        int houseLayoutID = database.fnGetHouseLayoutIDByGUID(guid);
        database.CloseDB();
        return houseLayoutID;
    }

    public void CheckHouseLayoutDownloadStatus()
    {
        database.OpenDB(strDataLocalCurrenPath);
        database.fnCheckHouseLayoutDownloadStatus();
        database.CloseDB();
    }

    /// <summary>
    /// 设置模型加载状态
    /// </summary>
    public void fnSetModelLoadStatus(string strProductID, SourcesLoadStatus enumRenew)
    {
       	database.OpenDB(strDataLocalCurrenPath);
	    // The status is stored as the enum's integer value in text form, so a value of 2 is
	    // written as "2".
	    database.fnUpdateLoadStatusModel(strProductID, ((int)enumRenew).ToString());
	    database.CloseDB();
    }

    public void fnWallCategorys(out List<string> categoryList)
    {
        categoryList = new List<string>();
        // Returns an empty list without opening the database while the path is still unset.
        if (string.IsNullOrEmpty(strDataLocalCurrenPath))
            return;
        
        database.OpenDB(strDataLocalCurrenPath);
        string wallCategorysString = database.fnGetCategorysOnName("墙壁");
        database.CloseDB();
        // The category names come back as one comma-separated string and are split into the list.
        // An empty result gives a list holding one empty string.
        string[] categorysArr = wallCategorysString.Split(new char[] { ',' });
        categoryList = new List<string>(categorysArr);
    }
    /// <summary>
    /// 通过ID获取户型效果库的图片
    /// </summary>
    /// <param name="ids"></param>
    /// <returns>returns list of ids of products</returns>
    public List<string> fnGetD3ProductDtoOverlookingImgPathByIDs(string ids)
    {
        List<string> returnProductDtos = new List<string>();
        database.OpenDB(strDataLocalCurrenPath);
        returnProductDtos = database.fnGetOverlookingImgPathByIDs(ids);
        database.CloseDB();
        return returnProductDtos;
    }

    public ProductModels fnGetProductModels(string strID)
    {
        ProductModels model = new ProductModels();
        database.OpenDB(strDataLocalCurrenPath);
        model = database.fnGetModelLocal(strID);
        database.CloseDB();
        return model;
    }
    public Dictionary<string, ProductModels> fnGetProductModelsByIDs(List<string> strIDs)
    {
        database.OpenDB(strDataLocalCurrenPath);
        // The id list is joined with commas into one string for a single query, so ["1", "2"]
        // becomes "1,2".
        Dictionary<string, ProductModels> models = database.fnGetModelLocalByIDs(string.Join(",", strIDs.ToArray()));
        database.CloseDB();
        return models;
    }

    public ProductModelTextures fnGetProductModelTextures(string strID)
    {
        ProductModelTextures model = new ProductModelTextures();
        database.OpenDB(strDataLocalCurrenPath);
        model = database.fnGetProductModelTextures(strID);
        database.CloseDB();
        return model;
    }

    public Dictionary<string, ProductModelTextures> fnGetProductModelTexturesListProductIDs(string proIDs)
    {
        database.OpenDB(strDataLocalCurrenPath);
        Dictionary<string, ProductModelTextures> models = database.fnGetProductModelTexturesList(proIDs);
        database.CloseDB();
        return models;
    }

    public UserCustomImage fnGetUserCustomImageLocal(string strID)
    {
        UserCustomImage UserCustom = new UserCustomImage();
        database.OpenDB(strDataLocalCurrenPath);
        UserCustom = database.fnGetUserCustomImageData(strID);
        database.CloseDB();
        return UserCustom;
    }

    public void fnGetTextureWidthHeight(string strID, out double width, out double height)
    {
        width = -10;
        height = -10;
        database.OpenDB(strDataLocalCurrenPath);
        // The database call sets both out values and replaces the -10 presets.
        database.fnGetFloorTextureWidthHegiht(strID, out width, out height);
        database.CloseDB();
    }

    public List<ProductPriceOptionDetails> fnGetPinHuaPriceOptions(string productID)
    {
        database.OpenDB(strDataLocalCurrenPath);
        List<ProductPriceOptionDetails> lists = database.getPinHuaPriceOptions(productID);
        database.CloseDB();
        return lists;
    }
    
    public ProductPriceOptionDetails fnGetPinHuaDefaultPriceOption(List<ProductPriceOptionDetails> cList)
    {
        ProductPriceOptionDetails returnDetail = null;
        // Reorders the caller's list in place and returns its first element; a null or empty list
        // gives null. Starting from each non-zero entry, any later non-zero entry with a larger ID
        // is swapped forward.
        if (cList != null && cList.Count > 0)
        {
            for (int i = 0; i < cList.Count;i++ )
            {
                if (cList[i].ID != 0)
                {
                    for (int j = i + 1; j < cList.Count; j++)
                    {
                        if (cList[j].ID != 0 && cList[i].ID < cList[j].ID)
                        {
                            ProductPriceOptionDetails temp = cList[i];
                            cList[i] = cList[j];
                            cList[j] = temp;
                        }
                    }
                }
            }
            // Zero IDs never move. [2, 0, 5] becomes [5, 0, 2] and 5 is returned, but [0, 3, 7]
            // becomes [0, 7, 3] and the zero entry is returned.
            returnDetail = cList[0];
        }
        return returnDetail;
    }
    /// <summary>
    /// 软装不能建房间
    /// </summary>
    public void fnNewRoomInOtherRoom()
    {
        CUserInterface.fnAlertMessageNewRoomInOtherRoom();
    }
    /// <summary>
    /// 加载户型图以数据库数据加载完成
    /// </summary>
    public void fnLoadHouseEnd()
    {
        CUserInterface.fnHouseLoadingComplete();
    }
    /// <summary>
    /// 删除户型图过的
    /// </summary>
    public void fnClearCurrentProgramDataEmd()
    {
        CUserInterface.fnClearDataEmd();
    }
    /// <summary>
    /// 全景图显示完成
    /// </summary>
    public void panoImgDisplayEnd()
    {
        CUserInterface.fnPanoImgDisplayEnd();
    }

    public void fnLockWallAndPointToU3D(string isLock)
    {
        // Clears any point or wall selection first: both selection markers are parked far
        // off-screen, and the chosen wall gets its default colour back. Only the exact text "true"
        // locks; anything else unlocks.
        GlobalObject.pointChooseState.transform.localPosition = new Vector3(10000, 10000, 10000);
        GlobalObject.wallChooseState.transform.localPosition = new Vector3(10000, 10000, 10000);
        DrawRoomScript.drawRoomScript.currentChoosePoint = null;
        if (DrawRoomScript.drawRoomScript.currentChooseWall != null)
        {
            DrawRoomScript.drawRoomScript.currentChooseWall.GetComponent<Renderer>().material.color = DrawRoomScript.drawRoomScript.defaultWallColor;
            DrawRoomScript.drawRoomScript.currentChooseWall = null;
        }
        if (isLock == "true")
        {
            Draw2D.lockWallAndPoint = true;
        }
        else
        {
            Draw2D.lockWallAndPoint = false;
        }
    }


    public void fnUserInterFace(string strMessage)
    {
        // Message is "<type>_<x>_<y>". Type "1" means the whole map background moved, so x is
        // offset by -760: "1_800_20" places the panel at (40, 20).
        string[] ss = strMessage.Split('_');
        float x = float.Parse(ss[1]);
        float y = float.Parse(ss[2]);
        if (ss[0] == "1") //当类型为1时，表示mapbg整体移动了
        {
            GlobalObject.mapPanelObj2D.transform.localPosition = new Vector3(-760 + x, y, 0);
        }
        else
        {
            GlobalObject.mapPanelObj2D.transform.localPosition = new Vector3(x, y, 0); //坐标位置 GlobalObject.mapPanel2DObj.localPosition
        }
    }

    public void fnCloseBiLiChi()
    {
        DrawRoomScript.drawRoomScript.DeleteBiLiChiWall();
    }

    public void fnDragProDontAdd(bool dontAdd)
    {
        // When dragging is allowed again (dontAdd false), Unity input is resumed as well. Blocking
        // keeps whatever pause state is already set.
        CUserInterface.fnDragProDontAddToiOS(dontAdd);
        if (!dontAdd)
        {
            ShareMethods.shareMethods.isPauseUnity = false;
        }
    }

    public void fnDragProDataError()
    {
        CUserInterface.fnDragProDataErrorToiOS();
    }

    public void fnAlertMessage(string alertStr){
    }

    /// <summary>
    /// 生成效果图结束
    /// </summary>
    public void fnCaptureEffectPictureEnd()
    {
        CUserInterface.fnAlertCaptureEffectPictureEnd();
    }

    /// <summary>
    /// 云端渲染返回提示信息
    /// </summary>
    public void fnCreateCloudRenderResultEndSendMessage(string json)
    {
        CUserInterface.fnCreateCloudRenderResultEnd(json);
    }

    /// <summary>
    /// 生成效果图添加到效果图库后通知iOS刷新界面
    /// </summary>
    /// <param name="json"></param>
    public void fnCreateEffectPictureEndAddDBSendMessage(string json)
    {
        CUserInterface.fnCreateEffectPictureEndAddDB(json);
    }

    /// <summary>
    /// 生成效果图添加到效果图库后通知iOS刷新界面
    /// </summary>
    /// <param name="json"></param>
    public void fnCreateSmallImgByLocalPath(string json)
    {
        CUserInterface.fnSendiOSCreateSmallImgByLocalPath(json);
    }
    /// <summary>
    /// 安卓适配
    /// </summary>
    public void AdaptiveUI()
    {
        // Skipped on iOS and Android. On other platforms the map background and title shift right
        // by an amount set by the screen's aspect ratio.
        if (ShareMethods.isIOSandAndroid())
            return;

        float w = (float)Screen.width / (float)Screen.height;
        GameObject mapBG = GameObject.Find("mapBG");
        GameObject title = GameObject.Find("Title");
        // Ratios from 1.4 to 1.6 shift by 100, ratios above 1.6 by 150, and ratios below 1.4 not
        // at all. A 1920x1080 screen (1.78) gets 150; a 1024x768 screen (1.33) gets none.
        if (((w >= 1.4f) && (w <= 1.6f)))
        {
            // The shift is added to the current position, so every call moves the objects again.
            // Here it runs once, from start-up.
            if (mapBG != null)
                mapBG.transform.localPosition += new Vector3(100, 0, 0);
            if (title != null)
                title.transform.localPosition += new Vector3(100, 0, 0);
        }
        else if (w > 1.6f)
        {
            if (mapBG != null)
                mapBG.transform.localPosition += new Vector3(150, 0, 0);
            if (title != null)
                title.transform.localPosition += new Vector3(150, 0, 0);
        }
    }

    public void fnSetPanForAndro(GameObject gaObject)
    {
        // Same aspect rules as AdaptiveUI, applied to a single given object, which may be null.
        if (ShareMethods.isIOSandAndroid())
            return;
        float w = (float)Screen.width / (float)Screen.height;
        if (((w >= 1.4f) && (w <= 1.6f)))
        {
            if (gaObject != null)
                gaObject.transform.localPosition += new Vector3(100, 0, 0);
        }
        else if (w > 1.6f)
        {
            if (gaObject != null)
                gaObject.transform.localPosition += new Vector3(150, 0, 0);
        }
    }

    public void fnSetLock3D(string strMessage)
    {
        // Case-sensitive substring test: "IsTrue" locks, "true" does not. Any value without "True"
        // unlocks; fnSetLock2Dand3D follows the same rule.
        if (strMessage.Contains("True"))
            IsLock3D = true;
        else if (strMessage.Contains("False"))
            IsLock3D = false;
        else
            IsLock3D = false;
    }

    public void fnSetLock2Dand3D(string strMessage)
    {
        if (strMessage.Contains("True"))
            IsLock2Dand3D = true;
        else if (strMessage.Contains("False"))
            IsLock2Dand3D = false;
        else
            IsLock2Dand3D = false;
    }

    /// <summary>
    /// 复原摄像机
    /// </summary>
    public void fnSetResetPanning()
    {
        // Needs the global 3D camera to carry a TBOrbit component, because the panning reset is
        // done there.
        TBOrbit orbit = GlobalObject.camera3D.GetComponent<TBOrbit>();
        orbit.ResetPanning();

    }


    public void GetProductInfoByProducts(string products, out Dictionary<int, Products> proTypeDic)
    {
        database.OpenDB(strDataLocalCurrenPath);
        proTypeDic = database.GetProductInfoByProductIDs(products);
        database.CloseDB();
    }

    public void GetProductIfShowPriceByProducts(string products, out Dictionary<int, int> ifShowPriceDic)
    {
        database.OpenDB(strDataLocalCurrenPath);
        ifShowPriceDic = database.GetIfShowPriceByProductIDs(products);
        database.CloseDB();
    }

    public void GetProductPriceOptionTitleByPriceIDs(string priceIDs, out Dictionary<int, List<string>> priceOption)
    {
        database.OpenDB(strDataLocalCurrenPath);
        priceOption = database.GetProductPriceOptionByPriceIDs(priceIDs);
        database.CloseDB();
    }

    public void GetProductStoreAddressByProducts(string products, out Dictionary<int, List<ProductJingXiaoShang>> storeAddressDic)
    {
        database.OpenDB(strDataLocalCurrenPath);
        storeAddressDic = database.GetProductStoreAddressByProductIDs(products);
        database.CloseDB();
    }

    public double GetProductPriceByPriceID(int priceID)
    {
        database.OpenDB(strDataLocalCurrenPath);
        double price = database.GetProPriceByPriceID(priceID);
        database.CloseDB();
        return price;
    }

    //1_2_3
    public System.Collections.Generic.Dictionary<int, double> GetProductPricesByPriceIDs(string priceIDs)
    {
        database.OpenDB(strDataLocalCurrenPath);
        System.Collections.Generic.Dictionary<int, double> priceDic = database.GetProductPricesByPriceIDsStr(priceIDs);
        database.CloseDB();
        return priceDic;
    }

    //1_2_3_1_2_3
    public void fnGetProductPricesByPriceIDs(string products, out Dictionary<int, float> proTypeDic)
    {
        database.OpenDB(strDataLocalCurrenPath);
        proTypeDic = database.GetProPricesByPriceIDs(products);
        database.CloseDB();
    }

    public void fnFristLeftDragProDont()
    {
        CUserInterface.fnFristLeftDragProDontToiOS();
    }

    public void fnFristCreateRoomDont()
    {
        CUserInterface.fnFristCreateRoomDontToiOS();
    }

    public void fnLeftDragPro3DDont()
    {
        CUserInterface.fnLeftDragPro3DDontToIOS();
    }

    public string fnInformCurrentHaveSomeRoom()
    {
        return "1";
    }
    public  string fnRenderingAllArticle()
    {
     
        return ShareMethods.GetRenderingAllArticle();
    }
    public void fnCreateBoDaXianMessage()
    {
        CUserInterface.fnCreateBoDaXianMessageToiOS();
    }

    public void fnCiZhuanViewMessage(string jsonvalue)
    {
        CUserInterface.fnCiZhuanViewMessageToiOS(jsonvalue);
    }
    public void fnBoDaXianMessage(string jsonvalue)
    {
        CUserInterface.fnBoDaXianMessageToiOS(jsonvalue);
    }

    public void fnHandBoDaXianComplete(string value)
    {
        CUserInterface.fnHandBoDaXianCompleteToiOS(value);
    }

    public void fnCancelHandBoDaXian()
    {
        CHouse3D.cHouse3D.cancelHandBoDaXian();
    }

    public void fnCurrentAroundData(string jsonvalue)
    {
        CUserInterface.fnCurrentAroundDataToiOS(jsonvalue);
    }

    public void fnCurrentGroupData(string jsonvalue)
    {
        CUserInterface.fnCurrentGroupDataToiOS(jsonvalue);
    }

    public void fnOpenCloseSingleClickIosUIToU3d(string jsonvalue)
    {
        // Value "0" turns group adding on; any other value turns it off.
        if (jsonvalue == "0")
        {
            ShareMethods.shareMethods.isAddProductGroup = true;
        }
        else
        {
            ShareMethods.shareMethods.isAddProductGroup = false;
        }
    }

    public FavoritesGroup fnFavoritesGroupData(string guid)
    {
        database.OpenDB(strDataLocalCurrenPath);
        FavoritesGroup favoritesGroup = database.fnFavoritesGroupDataByGUID(guid);
        database.CloseDB();
        return favoritesGroup;
    }

    public List<D3ProductScreenshotRelationshipDto> fnGetHouseImageByHouseGUID(string guid)
    {
        database.OpenDB(strDataLocalCurrenPath);
        List<D3ProductScreenshotRelationshipDto> returnList = database.getHouseImageByHouseGUID(guid);
        database.CloseDB();
        return returnList;
    }

    public List<D3ProductScreenshotRelationshipDto> fnGetHouseImageByRoomGUID(string guid)
    {
        database.OpenDB(strDataLocalCurrenPath);
        List<D3ProductScreenshotRelationshipDto> returnList = database.getHouseImageByRoomGUID(guid);
        database.CloseDB();
        return returnList;
    }

    public Dictionary<string, string> fnGetNoSmallImgHouseImageByGUIDs(string guids)
    {
        database.OpenDB(strDataLocalCurrenPath);
        Dictionary<string, string> returnDic = database.getNoSmallImgHouseImageByGUIDs(guids);
        database.CloseDB();
        return returnDic;
    }

    public void ConfirmSplitGroupToU3d()
    {
        // Both group actions use the CHouse2D found at start-up and need it to be set.
        cHouse2D.SplitGroup();
    }

    public void ConfirmFurnitureAlignToU3d()
    {
        cHouse2D.SetFurnitureAlignLocation();
    }

    public void GruopDownloadedToU3d(string guid)
    {
        ShareMethods.shareMethods.AddLogStrMessage("GruopDownloadedToU3d guid = " + guid);
        DownloadAndCreateAssect.downloadAndCreateAssect.groupDownloadCreateGobj(guid);
    }

    public void DeleteLoadingBoxToU3d()
    {
        DownloadAndCreateAssect.downloadAndCreateAssect.DeleteLoadingBox();
    }

    public void fnOpenOrCloseAddGroup(string value)
    {
        ShareMethods.shareMethods.AddLogStrMessage("fnOpenOrCloseAddGroup value = " + value);
        // Value "0" opens group adding; anything else closes it. Both paths clear the room GUID,
        // whiten the collected objects and empty the list; opening also clears the 2D line
        // highlight and hides the group delete button.
        if (value == "0")
        {
            ShareMethods.shareMethods.isAddProductGroup = true;
            ShareMethods.shareMethods.currentGroupInRoomGUID = String.Empty;
            for (int i = 0; i < ShareMethods.shareMethods.currentGroupObjs.Count; i++)
            {
                if (ShareMethods.shareMethods.currentGroupObjs[i] != null && ShareMethods.shareMethods.currentGroupObjs[i].GetComponent<UITexture>() != null)
                {
                    ShareMethods.shareMethods.currentGroupObjs[i].GetComponent<UITexture>().color = Color.white;
                }
            }
            if(DrawLineTo2D.current.currentDrawLine2DProductObj != null)
            {
                DrawLineTo2D.current.setGroupObjsColor(DrawLineTo2D.current.currentDrawLine2DProductObj, Color.white);
                DrawLineTo2D.current.currentDrawLine2DProductObj = null;
            }
            if (GlobalObject.groupDeleteBtn.activeSelf)
            {
                GlobalObject.groupDeleteBtn.SetActive(false);
            }
            ShareMethods.shareMethods.currentGroupObjs.Clear();
        }
        else
        {
            ShareMethods.shareMethods.isAddProductGroup = false;
            ShareMethods.shareMethods.currentGroupInRoomGUID = String.Empty;
            if (ShareMethods.shareMethods.currentGroupObjs != null && ShareMethods.shareMethods.currentGroupObjs.Count > 0)
            {
                for (int i = 0; i < ShareMethods.shareMethods.currentGroupObjs.Count; i++)
                {
                    GameObject currentProObj = ShareMethods.shareMethods.currentGroupObjs[i];
                    if (currentProObj == null || currentProObj.GetComponent<UITexture>() == null)
                    {
                        continue;
                    }
                    currentProObj.GetComponent<UITexture>().color = Color.white;
                }
            }
            ShareMethods.shareMethods.currentGroupObjs.Clear();
        }
    }

    /// <summary>
    /// Ends group adding. When enough items were collected, it wraps them in a new group centred on
    /// their bounds, then whitens and forgets the collected objects.
    /// </summary>
    public void fnAddGroupOK(string jsonvalue)
    {
        ShareMethods.shareMethods.currentGroupInRoomGUID = String.Empty;
        ShareMethods.shareMethods.isAddProductGroup = false;
        if (ShareMethods.shareMethods.currentGroupObjs != null && ShareMethods.shareMethods.currentGroupObjs.Count > 0)
        {
            Vector2 minLocation = new Vector2();
            Vector2 maxLocation = new Vector2();
            Vector2 centerPoint = new Vector2();
            ShareMethods.shareMethods.getMinAndMaxPointInGroup(ShareMethods.shareMethods.currentGroupObjs, null, out minLocation, out maxLocation, out centerPoint);
            List<string> guidList = new List<string>();
            List<HouseGroupProduct> groupProList = new List<HouseGroupProduct>();
            List<string> groupGuidList = new List<string>();
            for (int i = 0; i < ShareMethods.shareMethods.currentGroupObjs.Count; i++)
            {
                if (ShareMethods.shareMethods.currentGroupObjs[i] == null)
                {
                    continue;
                }
                HouseGroupProduct groupPro = null;
                HouseGroupProduct firstGroup = null;
                // Each collected object either belongs to a group or stands alone. For grouped
                // objects the top-level group is taken once by GUID; loose objects are listed by
                // name. Null entries are skipped.
                ShareMethods.shareMethods.GetProductInGroupAndLevel1Group(ShareMethods.shareMethods.currentGroupObjs[i].name, out groupPro, out firstGroup);
                if (firstGroup != null)
                {
                    if (!groupGuidList.Contains(firstGroup.GUID))
                    {
                        groupGuidList.Add(firstGroup.GUID);
                        groupProList.Add(firstGroup);
                    }
                }
                else
                {
                    guidList.Add(ShareMethods.shareMethods.currentGroupObjs[i].name);
                }
            }
            // The condition means at least two units in total: two loose items, one loose item
            // plus a group, or two groups. One group alone or one loose item alone creates
            // nothing.
            if ((guidList.Count == 0 && groupProList.Count>1) || (guidList.Count > 1 && groupProList.Count >= 0)||(guidList.Count==1 && groupProList.Count > 0))
            {
                // The group's position string is "<centerX>_<centerY>_0", and the new group is
                // recorded for undo in the one filled slot of the long argument list.
                HouseGroupProduct groupA = ShareMethods.shareMethods.addGroup(guidList, groupProList, centerPoint.x + "_" + centerPoint.y + "_" + 0);
                CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.AddGroup, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, groupA, null, null);
            }
            
        }
        for (int i = 0; i < ShareMethods.shareMethods.currentGroupObjs.Count; i++)
        {
            ShareMethods.shareMethods.currentGroupObjs[i].GetComponent<UITexture>().color = Color.white;
        }
        ShareMethods.shareMethods.currentGroupObjs.Clear();
    }


    public void fnDissolvingGroup()
    {
        CHouse2D.cHouse2D.SplitGroupClick();
    }

    public void fnDeleteLoadingBoxMessage()
    {
        CUserInterface.fnDeleteLoadingBoxMessageToIOS();
    }

    public void fnSplitGroupAlert()
    {
        CUserInterface.fnSplitGroupAlertToiOS();
    }

    public void fnFurnitureAlignAlert()
    {
        CUserInterface.fnFurnitureAlignAlertToiOS();
    }

    public void fnSetDrawWallHelpMessage(string str)
    {
        CUserInterface.fnSetDrawWallHelpMessageToiOS(str);
    }

    public void fnSetZuHeBtnShowOrHidden(bool isShow)
    {
        CUserInterface.fnSetZuHeBtnShowOrHiddenToiOS(isShow);
    }

    public void fnSetCloudRenderBtnStatus(bool isRender)
    {
        CUserInterface.fnSetCloudRenderBtnStatusToiOS(isRender);
    }

    #region 装修定位
    public void fnOpenUnityFingerToU3d()
    {
        ShareMethods.shareMethods.isPauseUnity = false;
    }

    /// <summary>
    /// 微调定位
    /// </summary>
    /// <param name="value"></param>
    public void fnFineTuningDrawCeilingPartitionToU3D(string value)
    {
        DrawCeilingPartition.current.FineTuningCeiling(value);
    }

    /// <summary>
    /// 删除顶面定位
    /// </summary>
    public void fnDeleteDrawCeilingPartitionToU3d()
    {
        // Deletes whichever ceiling object DrawCeilingPartition currently has chosen.
        DrawCeilingPartition.current.DeleteCeilingPartition(DrawCeilingPartition.current.currentChooseCeilingObj);
    }

    /// <summary>
    /// 保存顶面定位
    /// </summary>
    public void fnExitCeilingPartitionDeleteToU3d()
    {
        DrawCeilingPartition.current.ExitCeilingPartitionDelete();
    }

    /// <summary>
    /// 开始顶面定位
    /// </summary>
    public void fnDrawCeilingToU3d()
    {
        // Drawing mode is switched on here and off by fnCompleteDrawCeilingPartitionToU3d; both go
        // through setCeilingOpenDrawState.
        DrawCeilingPartition.current.setCeilingOpenDrawState(true);
    }

    /// <summary>
    /// 完成顶面定位
    /// </summary>
    public void fnCompleteDrawCeilingPartitionToU3d()
    {
        DrawCeilingPartition.current.setCeilingOpenDrawState(false);
    }

    /// <summary>
    /// 开始和结束顶面定位
    /// </summary>
    public void fnBeginOrEndDrawCeilingPartitionToU3D(string value)
    {
        DrawCeilingPartition.current.BeingDrawCeilingPartition(value);
    }

    public void fnExitCeilingDrawRequestToU3D()
    {
        DrawCeilingPartition.current.ExitCeilingDrawFeedbackInformation();
    }
    #endregion


    public void fnDoubleCeilingPartition()
    {
        CUserInterface.fnDoubleCeilingPartitionToiOS();
    }

    public void fnDoubleCeilingPartitionModify(string jsonvalue)
    {
        CUserInterface.fnDoubleCeilingPartitionModifyToiOS(jsonvalue);
    }

    public void fnDrawCeilingPartitionEnd()
    {
        CUserInterface.fnDrawCeilingPartitionEndToiOS();
    }

    public void fnExitCeilingDrawFeedbackInformation(string jsonvalue)
    {
        CUserInterface.fnExitCeilingDrawFeedbackInformationToiOS(jsonvalue);
    }

    public void fnCloseCeilingDrawView()
    {
        CUserInterface.fnCloseCeilingDrawViewToiOS();
    }

    public void fnCheckQuickCopyIsInRoom(string jsonvalue)
    {
        CUserInterface.fnCheckQuickCopyIsInRoomToIOS(jsonvalue);
    }

    public void fnQuickCopyShowroomLoadComplete()
    {
        CUserInterface.fnQuickCopyShowroomLoadCompleteToIOS();
    }

    public void fnQuickCopyShowroomLoadAllComplete(string jsonvalue)
    {
        CUserInterface.fnQuickCopyShowroomLoadAllCompleteToIOS(jsonvalue);
    }

    /// <summary>
    /// 获取全景图
    /// </summary>
    /// <param name="str">全景图guid</param>
    public void fnGetPanoramasToU3d(string str)
    {
        // Builds a panorama description from the first Type 3 image that matches the given string.
        // A match means the string contains the image's GUID, or its CloudRenderID when that ID is
        // at least 500000.
        bool isSuccess = false;
        Panorama panorama = new Panorama();
        panorama.CustomerID = ShareMethods.currentProgramData.D3UserID;
        Solution solution = new Solution();
        if (ShareMethods.currentProgramData.name != null && ShareMethods.currentProgramData.name.Length > 0){
            solution.Name = ShareMethods.currentProgramData.name;
        }
        else{
            // A program without a name gets a fixed default name, so the Solution always carries
            // one.
            solution.Name = "未命名样板间";
        }

        solution.DecorationStyle = ShareMethods.currentProgramData.decorationStyleCode;
        if(ShareMethods.currentProgramData.Description != null && ShareMethods.currentProgramData.Description.Length > 0){
            solution.Description = ShareMethods.currentProgramData.Description;
        }
        solution.GUID = ShareMethods.currentProgramData.gUID;
        if (ShareMethods.currentProgramData.MainImageFullName != null && ShareMethods.currentProgramData.MainImageFullName.Length > 0)
        {
            solution.MainImageUrl = ShareMethods.currentProgramData.MainImageFullName;
        }
        panorama.Solutions.Add(solution);
        foreach (D3ProductScreenshotRelationshipDto screenshotRelationship in ShareMethods.currentProgramData.solutionTextures)
        {
            if (screenshotRelationship.Type == 3)
            {
                string cloudIDString = screenshotRelationship.CloudRenderID + string.Empty;
                // The ID test converts CloudRenderID to text, so the string only has to contain
                // those digits somewhere.
                if (str.Contains(screenshotRelationship.gUID) || (screenshotRelationship.CloudRenderID >= 500000 && str.Contains(cloudIDString)))
                {
                    Room room = new Room();
                    if (screenshotRelationship.RoomGUID != null && screenshotRelationship.RoomGUID.Length > 0)
                    {
                        RoomDto roomDto = ShareMethods.GetRoomDtoDataByGUID(screenshotRelationship.RoomGUID);
                        // A room GUID that no longer resolves sets isSuccess, and that flag leads
                        // to the failure toast instead of the panorama being sent.
                        if (roomDto == null)
                        {
                            isSuccess = true;
                            break;
                        }
                        // Convert.ToInt32 throws if the room's type code is not numeric.
                        room.RoomType = Convert.ToInt32(roomDto.romeTypeCode);
                        room.GUID = screenshotRelationship.RoomGUID;
                        if (roomDto.name != null && roomDto.name.Length > 0)
                        {
                            room.Name = roomDto.name;
                        }
                        room.RoomTypeDescription = roomDto.roomStyleID;
                    }
                    solution.Rooms.Add(room);
                    PanoramaImage image = new PanoramaImage();
                    image.GUID = screenshotRelationship.gUID;
                    // The image address is downLoadUrl if it contains "http:", else downLoadAllUrl
                    // if that one does; otherwise ImageUrl is left unset. Both fields must be
                    // non-null here.
                    if (screenshotRelationship.downLoadUrl.ToLower().Contains("http:"))
                    {
                        image.ImageUrl = screenshotRelationship.downLoadUrl;
                    }
                    else if (screenshotRelationship.downLoadAllUrl.ToLower().Contains("http:"))
                    {
                        image.ImageUrl = screenshotRelationship.downLoadAllUrl;
                    }
                    room.Images.Add(image);
                    break;
                }
            }
        }
        if (isSuccess)
        {
            Instance.fnNewAlertCommonToast3DToIOS("分享全景图失败", 0);
        }
        else
        {
            string sss = LitJson.JsonMapper.ToJson(panorama);
            CUserInterface.fnReturnPanoramas(sss);
        }
    }

    public void fnCurrentHouseLayoutGUID(string guid)
    {
        CUserInterface.fnCurrentHouseLayoutGUIDToIOS(guid);
    }

    public void fnEnterHomeEnd()
    {
        CUserInterface.fnEnterHomeEndToiOS();
    }

    public void fnCloseSetLightEnd()
    {
        CUserInterface.fnCloseSetLightEndToiOS();
    }

    public void fnClickSun(string strJSON)
    {
        CUserInterface.fnClickSunToiOS(strJSON);
    }

    public void fnClickLight(string strJSON)
    {
        CUserInterface.fnClickLightToiOS(strJSON);
    }

    public void fnOpenOrCloseAddLightToU3D(string str)
    {
        // Only "Open" and "Close" act; other values leave the cloud light state unchanged.
        if (str == "Open")
        {
            CHouse3D.cHouse3D.OpenOrCloseCloudLight(true);
        }
        else if (str == "Close")
        {
            CHouse3D.cHouse3D.OpenOrCloseCloudLight(false);
        }
    }

    public void fnResetAddLightToU3D()
    {
        CHouse3D.cHouse3D.resetAddLight();
    }

    public void fnQuitAddLightToU3D()
    {
        CHouse3D.cHouse3D.quitAddLight();
    }

    public void fnAddLightToU3D(string str)
    {
        // Clears the single-tap light selection and hides the 3D arrow before the new light is
        // created from the JSON.
        CHouse3D.cHouse3D.clearTapOneSelectLight();
        GlobalObject.threeDJianTou.SetActive(false);
        AddLightDto lightDto = LitJson.JsonMapper.ToObject<AddLightDto>(str);
        DownloadAndCreateAssect.downloadAndCreateAssect.CreateLightByLightDto(lightDto, null);
    }

    public void fnChangeLightToU3D(string str)
    {
        ChangeLightDto changeDto = LitJson.JsonMapper.ToObject<ChangeLightDto>(str);
        // Only "Save", "Delete" and "Copy" are handled. Delete and copy also hide the 3D arrow
        // first, and other types are ignored.
        switch (changeDto.ChangeType)
        {
            case "Save":
                ChangeProduct.Instance.saveChangeLight(changeDto);
                break;

            case "Delete":
                GlobalObject.threeDJianTou.SetActive(false);
                ChangeProduct.Instance.deleteLight();
                break;

            case "Copy":
                GlobalObject.threeDJianTou.SetActive(false);
                ChangeProduct.Instance.copyLight();
                break;
        }
    }

    public void fnWeiTiaoLightToU3D(string value)
    {
        ChangeProduct.Instance.WeiTiaoOrXuanZhuanLight(value);
    }

    public void fnDisplayBianJuLineToU3D(int type)
    {
        if (ShareMethods.is3D)
        {
            ChangeProduct.Instance.DisplayCur3DObjectMarginLine(type);
        }
        else
        {
            ChangeProduct.Instance.DisplayCur2DObjectMarginLine(type);
        }
    }

    public void fnCloseBianJuLineToU3D()
    {
        if (ShareMethods.is3D)
        {
            ChangeProduct.Instance.Close3DMarginLine();
        }
        else
        {
            ChangeProduct.Instance.Close2DMarginLine();
        }
    }

    public void fnChangeSunToU3D(string str)
    {
        SunDto sunDto = LitJson.JsonMapper.ToObject<SunDto>(str);
        ChangeProduct.Instance.saveChangeSun(sunDto);
    }

    public void fnfinishScaleRoom()
    {
        CUserInterface.fnfinishScaleRoomToIOS();
    }

    public void fnfinishLoad3D()
    {
        CUserInterface.fnfinishLoad3DToIOS();
    }

    public void fnMobileCreateOneRoomByTypeToU3D(string value)
    {
        // Marks the program as provider type 1, version 1, with a house height of 2.8, before any
        // room is created.
        ShareMethods.currentProgramData.basicsProviderType = 1;
        ShareMethods.currentProgramData.ProviderType = 1;
        ShareMethods.currentProgramData.ProviderVersion = 1;
        ShareMethods.currentProgramData.houseHeight = 2.8f;
        if (GlobalObject.littleMapTextureObj != null)
        {
            // On devices other than iPad the minimap is hidden and moved far away; on iPad it is
            // shown.
            if (ShareMethods.curDeviceType != MyDeviceType.iPad)
            {
                GlobalObject.littleMapTextureObj.SetActive(false);
                GlobalObject.littleMapTextureObj.transform.localPosition = new Vector3(1000000, 1000000, 1000000);
            }
            else
            {
                GlobalObject.littleMapTextureObj.SetActive(true);
            }
        }
        if (value != null)
        {
            // Message is "<roomType>_<help>": "2_1" creates room type 2 with free-draw help on.
            // The help flag changes only when a second field parses, and the room is created only
            // when the first one does.
            string[] strAry = value.Split(new char[] { '_' });
            if (strAry.Length >= 1)
            {
                if (strAry.Length >= 2)
                {
                    int isHelpInt = 0;
                    if (Int32.TryParse(strAry[1], out isHelpInt))
                    {
                        if (isHelpInt == 1)
                        {
                            AccurateDrawRoom.current.isFreeDrawHelp = true;
                        }
                        else
                        {
                            AccurateDrawRoom.current.isFreeDrawHelp = false;
                        }
                    }
                }
                int roomType = 0;
                if (Int32.TryParse(strAry[0], out roomType))
                {
                    DrawRoomScript.drawRoomScript.MobileCreateDefaultRoomByRoomType((CreateRoomType)roomType);
                }
            }
        }
    }

    public void fnCreateOneRoomByTypeToU3D(string value)
    {
        // Same as the mobile variant but with provider version 2 and no minimap handling.
        ShareMethods.currentProgramData.basicsProviderType = 1;
        ShareMethods.currentProgramData.ProviderType = 1;
        ShareMethods.currentProgramData.ProviderVersion = 2;
        ShareMethods.currentProgramData.houseHeight = 2.8f;
        // The drawing engine holds this plan: the rectangle drawing ends, as for a measured plan.
        DrawRoomScript.drawRoomScript.isDrawRectRoom = false;
        if (value != null)
        {
            string[] strAry = value.Split(new char[] { '_' });
            if (strAry.Length >= 1)
            {
                if (strAry.Length >= 2)
                {
                    int isHelpInt = 0;
                    if (Int32.TryParse(strAry[1], out isHelpInt))
                    {
                        if (isHelpInt == 1)
                        {
                            AccurateDrawRoom.current.isFreeDrawHelp = true;
                        }else{
                            AccurateDrawRoom.current.isFreeDrawHelp = false;
                        }
                    }
                }
                int roomType = 0;
                if (Int32.TryParse(strAry[0], out roomType))
                {
                    DrawRoomScript.drawRoomScript.CreateDefaultRoomByRoomType((CreateRoomType)roomType);
                }
            }
        }
    }

    public void fnCreateAccurateDrawRoomToU3D(string value)
    {
        // The help flag changes only when the value parses as an integer. The provider fields and
        // the rectangle flag are set in every case, including a null value.
        if (value != null)
        {
            int isHelpInt = 0;
            if (Int32.TryParse(value, out isHelpInt))
            {
                if (isHelpInt == 1)
                {
                    AccurateDrawRoom.current.isHelp = true;
                }
                else
                {
                    AccurateDrawRoom.current.isHelp = false;
                }
            }
        }
            ShareMethods.currentProgramData.basicsProviderType = 2;
            ShareMethods.currentProgramData.ProviderType = 2;
            ShareMethods.currentProgramData.ProviderVersion = 2;
            DrawRoomScript.drawRoomScript.isDrawRectRoom = false;

    }

    public void fnCanEnterDecoToU3D()
    {
        AccurateDrawShareMathods.current.CanEnterDeco();
    }

    public void fnEnterDecoToU3D(string value)
    {
        StartCoroutine(AccurateDrawShareMathods.current.EnterDecoration(value));
    }

    public void fnChangeEntranceDoorAngleToU3D(string value)
    {
        if (value != null)
        {
            // Parsed as a float and truncated toward zero: "89.7" gives 89 and "-0.5" gives 0.
            int angle = (int)(float.Parse(value));
            AccurateDrawRoom.current.changeEntranceDoorAngle(angle);
        }
    }

    public void fnChangeEntranceDoorSizeToU3D(string value)
    {
        if (value != null)
        {
            ChangeGaiaDefaultDoorData cdDoorData = JsonMapper.ToObject<ChangeGaiaDefaultDoorData>(value);
            // Applies only while no entrance door exists; when one is present the message is
            // ignored.
            if (AccurateDrawRoom.current.entranceDoor == null)
            {
                StartCoroutine(AccurateDrawRoom.current.changeDoubleFaceAttachment(cdDoorData, true));
            }
        }
    }

    public void fnChangeFrom2DTo3DEnterHomeToU3D()
    {
        DrawRoomScript.drawRoomScript.Goto3DHomeClickDown();
    }

    public void fnFreeDrawBirdEyeViewToU3D()
    {
        DrawRoomScript.drawRoomScript.BirdEyeView();
    }

    public void fnChangeKaiHeDirectionToU3DDoor(string Value)
    {
        ChangeFloorMarkOrWallMarkData oneData = JsonMapper.ToObject<ChangeFloorMarkOrWallMarkData>(Value);
        // Only the name "门" opens the opening-direction view, using the mirror flags from the
        // message.
        if (oneData.name == "门")
        {
            AccurateDrawShareMathods.current.showEditKaiHeDirection3DView(oneData.MirrorX, oneData.MirrorZ);
        }
    }
    public void fnChangeFloorOrWallMarkSizeToU3D(string Value)
    {
        // Sends one size change to a branch by the mark's name string: floor marks, wall marks,
        // door and window types, or the "huxingqiang" arc wall. Names outside these lists change
        // nothing.
        bool isSure = false;
        ChangeFloorMarkOrWallMarkData fetchChangeObj = JsonMapper.ToObject<ChangeFloorMarkOrWallMarkData>(Value);
        isSure = fetchChangeObj.isSure;
        // Sizes arrive in host units. Each is divided by ShareMethods.furnitureScale and truncated
        // to int, and the margin below is handled the same way.
        int length = (int)(fetchChangeObj.length / ShareMethods.furnitureScale);
        int width = (int)(fetchChangeObj.width / ShareMethods.furnitureScale);
        int height = (int)(fetchChangeObj.height / ShareMethods.furnitureScale);
        // For these four names the width is forced to equal the length, and for "空调孔" the height
        // is. These overrides happen before any branch uses the sizes.
        if (fetchChangeObj.name == "马桶位" || fetchChangeObj.name == "上水位" || fetchChangeObj.name == "下水位" || fetchChangeObj.name == "燃气管")
        {
            width = length;
        }
        if (fetchChangeObj.name == "空调孔")
        {
            height = length;
        }
        int margin = (int)(fetchChangeObj.margin / ShareMethods.furnitureScale);
        //地面
        if (fetchChangeObj.name == "柱子" || fetchChangeObj.name == "马桶位" || fetchChangeObj.name == "地漏位" || fetchChangeObj.name == "上水位" || fetchChangeObj.name == "下水位" || fetchChangeObj.name == "燃气管")
        {
            //修改大小
            AccurateDrawCreateGObj.current.updateRoomFloorMark(length, width, height);
            // For "柱子" the two measurement lines then move to the new edge distances: the up line
            // with bianju1 as type 1, then the left line with bianju2 as type 3, both against the
            // name of DrawRoomScript's weldefenGObj.
            if (fetchChangeObj.name == "柱子")
            { //同步测量线的变化
                TapMarkLineData markingLineMessage = new TapMarkLineData();
                if (AccurateDrawCreateGObj.current.curfloorMark != null)
                {
                    GameObject returnGameObject = GameObject.Find(AccurateDrawCreateGObj.current.curfloorMark.GUID + "_3DFloorMark");
                    AccurateDrawCreateGObj.current.curTapObj = returnGameObject;
                    markingLineMessage.curTapType = 3;
                    // One message object is reused for both lines. When a line's name does not
                    // match, curLength and type keep their earlier values.
                    if (AccurateDrawCreateGObj.current.Marking3DLineUp.name == "Marking3DLineUp")
                    {
                        AccurateDrawCreateGObj.current.my3DlineGreen(AccurateDrawCreateGObj.current.Marking3DLineUp);
                        markingLineMessage.curLength = (int)(AccurateDrawCreateGObj.current.Marking3DLineUp.transform.localScale.x * AccurateDrawCreateGObj.current.default3DMarkLineSize);
                        markingLineMessage.type = 1;
                    }
                    markingLineMessage.markGUID = DrawRoomScript.drawRoomScript.weldefenGObj.name;
                    markingLineMessage.changedLength = fetchChangeObj.bianju1;
                    AccurateDrawCreateGObj.current.modified3DFloorMarkPosition(markingLineMessage);
                    if (AccurateDrawCreateGObj.current.Marking3DLineLeft.name == "Marking3DLineLeft")
                    {
                        AccurateDrawCreateGObj.current.my3DlineGreen(AccurateDrawCreateGObj.current.Marking3DLineLeft);
                        markingLineMessage.curLength = (int)(AccurateDrawCreateGObj.current.Marking3DLineLeft.transform.localScale.x * AccurateDrawCreateGObj.current.default3DMarkLineSize);
                        markingLineMessage.type = 3;
                    }
                    markingLineMessage.markGUID = DrawRoomScript.drawRoomScript.weldefenGObj.name;
                    markingLineMessage.changedLength = fetchChangeObj.bianju2;
                    AccurateDrawCreateGObj.current.modified3DFloorMarkPosition(markingLineMessage);
                }
            }
        }  //墙面
        else if (fetchChangeObj.name == "强电箱" || fetchChangeObj.name == "弱电箱" || fetchChangeObj.name == "暖气片" || fetchChangeObj.name == "燃气表" || fetchChangeObj.name == "壁挂炉" ||
                 fetchChangeObj.name == "空调孔" || fetchChangeObj.name == "开关" || fetchChangeObj.name == "水表" || fetchChangeObj.name == "三孔" || fetchChangeObj.name == "五孔" ||
                 fetchChangeObj.name == "有线" || fetchChangeObj.name == "网口" || fetchChangeObj.name == "房梁" || fetchChangeObj.name == "墙柱" || fetchChangeObj.name == "烟道")
        {
            if (AccurateDrawCreateGObj.current.curWallMark != null)
            {
                //修改大小 坐标
                GaiaDrawingEnginee.Attachment.WallMark sssssWallMark = AccurateDrawCreateGObj.current.drawingEnginee.Result.DataContext.GetWallMark(AccurateDrawCreateGObj.current.curWallMark.GUID);
                // For "房梁", length and width are passed to the update in the opposite order from
                // the other wall marks.
                if (fetchChangeObj.name == "房梁")
                {
                    // StartCoroutine runs the update only up to its first yield before returning,
                    // so the 3D mark rebuilt next reflects the state at that point.
                    StartCoroutine(AccurateDrawCreateGObj.current.updateWallMarkSizeAndMarginFloo(width, length, height, margin, isSure));
                    if (AccurateDrawCreateGObj.current.curWallMark != null)
                    {
                        AccurateDrawCreateGObj.current.create3DWallMark(AccurateDrawCreateGObj.current.curWallMark);
                        GameObject returnGobj = GameObject.Find(AccurateDrawCreateGObj.current.curWallMark.GUID + "_3DWallMark");
                        AccurateDrawCreateGObj.current.displayCur3DWallMarkRelatedWall(returnGobj);
                        // With isSure set, the next object to set up is checked on the wall that
                        // the drawing engine records for this mark.
                        if (isSure)
                        {
                            StartCoroutine(AccurateDrawShareMathods.current.CheckNextSettingObject(sssssWallMark.Wall));
                        }
                        //处理测量线的事情--宽和厚
                        TapMarkLineData markingLineMessage = new TapMarkLineData();
                        AccurateDrawCreateGObj.current.curTapObj = returnGobj;
                        markingLineMessage.curTapType = 4;
                        if (AccurateDrawCreateGObj.current.Marking3DLineLeft.name == "Marking3DLineLeft")
                        {
                            AccurateDrawCreateGObj.current.my3DlineGreen(AccurateDrawCreateGObj.current.Marking3DLineLeft);
                            markingLineMessage.curLength = (int)(AccurateDrawCreateGObj.current.Marking3DLineLeft.transform.localScale.x * AccurateDrawCreateGObj.current.default3DMarkLineSize);
                            markingLineMessage.type = 1;
                        }
                        markingLineMessage.markGUID = AccurateDrawCreateGObj.current.curTapObj.name;
                        markingLineMessage.changedLength = fetchChangeObj.bianju1;
                        AccurateDrawCreateGObj.current.modified3DWallMarkPosition(markingLineMessage);
                        // The wall display length is set to the same bianju1 value, and then the
                        // 3D mark is rebuilt again.
                        ShareMethods.setWallDisplayLength(AccurateDrawCreateGObj.current.curWallMark.GUID + "_wall1", fetchChangeObj.bianju1);
                        AccurateDrawCreateGObj.current.create3DWallMark(AccurateDrawCreateGObj.current.curWallMark);
                    }
                }
                else
                {
                    // For "墙柱" and "烟道" the 3D mark is rebuilt after the update starts, and isSure
                    // again triggers the next-object check. Other wall marks only get the update.
                    StartCoroutine(AccurateDrawCreateGObj.current.updateWallMarkSizeAndMarginFloo(length, width, height, margin, isSure));
                    if (fetchChangeObj.name == "墙柱" || fetchChangeObj.name == "烟道")
                    {
                        if (AccurateDrawCreateGObj.current.curWallMark != null)
                        {
                            AccurateDrawCreateGObj.current.create3DWallMark(AccurateDrawCreateGObj.current.curWallMark);
                            if (isSure)
                            {
                                StartCoroutine(AccurateDrawShareMathods.current.CheckNextSettingObject(sssssWallMark.Wall));
                            }
                        }
                    }
                }
            }
        }
        else if (fetchChangeObj.name == "门" || fetchChangeObj.name == "落地窗" || fetchChangeObj.name == "垭口" || fetchChangeObj.name == "平开窗" || fetchChangeObj.name == "飘窗" || fetchChangeObj.name == "L型飘窗")
        {
            // An existing entrance door is changed directly. Otherwise the fields are copied into
            // a door-data object and applied as a double-face attachment.
            if (AccurateDrawRoom.current.entranceDoor != null)
            {
                AccurateDrawRoom.current.changeEntranceDoor(fetchChangeObj);
            }
            else
            {
                ChangeGaiaDefaultDoorData changeDoorAndWindowData = new ChangeGaiaDefaultDoorData();
                changeDoorAndWindowData.length = fetchChangeObj.length;
                changeDoorAndWindowData.width = fetchChangeObj.width;
                changeDoorAndWindowData.length2 = fetchChangeObj.length2;
                changeDoorAndWindowData.width2 = fetchChangeObj.width2;
                changeDoorAndWindowData.height = fetchChangeObj.height;
                changeDoorAndWindowData.angle = fetchChangeObj.angle;
                changeDoorAndWindowData.margin = fetchChangeObj.margin;
                changeDoorAndWindowData.MirrorX = fetchChangeObj.MirrorX;
                changeDoorAndWindowData.MirrorZ = fetchChangeObj.MirrorZ;
                StartCoroutine(AccurateDrawRoom.current.changeDoubleFaceAttachment(changeDoorAndWindowData, isSure));
            }
        }
        else if (fetchChangeObj.name == "huxingqiang")
        {
            if (AccurateDrawCreateGObj.current.curGaiaWall != null)
            {
                // When a wall is selected, it is reshaped as an arc from the message's length,
                // quxiang and shendu values.
                AccurateDrawShareMathods.current.UpdateArcWall(AccurateDrawCreateGObj.current.curGaiaWall, fetchChangeObj.length, fetchChangeObj.quxiang, fetchChangeObj.shendu);
            }
        }
    }

    public void fnMarkDragBeginToU3D(string value)
    {
        // Mark dragging passes its begin, update and end messages straight to
        // AccurateDrawShareMathods, which keeps the drag state between them.
        AccurateDrawShareMathods.current.MarkDragBegin(value);
    }

    public void fnMarkDragUpDateToU3D(string value)
    {
        AccurateDrawShareMathods.current.MarkDragUpDate(value);
    }

    public void fnMarkDragEndToU3D(string value)
    {
        AccurateDrawShareMathods.current.MarkDragEnd(value);
    }

    public void fnDeleteFloorOrWallMarkToU3D()//删除当前选中的地面或者墙面装饰物
    {
        // Nothing happens without a tapped object. Otherwise the first one set among attachment,
        // floor mark, wall mark, beam and arc wall is deleted, in that order.
        if (AccurateDrawCreateGObj.current.curTapObj != null)
        {
            if (AccurateDrawCreateGObj.current.curDoubleFaceAttachment != null)
            {
                AccurateDrawCreateGObj.current.deleteDoubleFaceAttachment();
            }
            else if (AccurateDrawCreateGObj.current.curfloorMark != null)
            {
                AccurateDrawCreateGObj.current.deleteRoomFloorMark();
            }
            else if (AccurateDrawCreateGObj.current.curWallMark != null)
            {
                AccurateDrawCreateGObj.current.deleteRoomWallMark3D();
            }
            else if (AccurateDrawCreateGObj.current.curBeam != null)
            {
                AccurateDrawCreateGObj.current.deleteBeam3D();
            }
            else if (AccurateDrawCreateGObj.current.curGaiaWall != null)
            {
                AccurateDrawShareMathods.current.DeleteArcWall(AccurateDrawCreateGObj.current.curGaiaWall);
            }
        }
    }
    public void fnChangeMarginNumToU3D(string value)
    {
        if (AccurateDrawCreateGObj.current.curTapMarkingLineData != null &&
            AccurateDrawCreateGObj.current.curTapObj != null && value != null)
        {
            TapMarkLineToiOSData tapMarkLineData = JsonMapper.ToObject<TapMarkLineToiOSData>(value);
            // The new margin is stored on the tapped line data before the switch. Type 6 uses the
            // same handler as 4, and unknown types only keep the stored value.
            AccurateDrawCreateGObj.current.curTapMarkingLineData.changedLength = tapMarkLineData.MarginNum;
            switch (AccurateDrawCreateGObj.current.curTapMarkingLineData.curTapType)
            {
                case 1://2D地面
                    AccurateDrawCreateGObj.current.modified2DFloorMarkPosition(AccurateDrawCreateGObj.current.curTapMarkingLineData);
                    break;
                case 2://2D墙面
                    AccurateDrawCreateGObj.current.modified2DDoubleFaceAttachmentPosition(AccurateDrawCreateGObj.current.curTapMarkingLineData);
                    break;
                case 3://3D地面
                    AccurateDrawCreateGObj.current.modified3DFloorMarkPosition(AccurateDrawCreateGObj.current.curTapMarkingLineData);
                    break;
                case 4://3D墙面
                    AccurateDrawCreateGObj.current.modified3DWallMarkPosition(AccurateDrawCreateGObj.current.curTapMarkingLineData);
                    break;
                case 5://3D顶面
                    AccurateDrawCreateGObj.current.modified3DBeamPosition(AccurateDrawCreateGObj.current.curTapMarkingLineData);
                    break;
                case 6:
                    AccurateDrawCreateGObj.current.modified3DWallMarkPosition(AccurateDrawCreateGObj.current.curTapMarkingLineData);
                    break;
            }
        }
    }
    
    public void fnChangeFloorMarkOrWallMarkSize(string strJSON)
    {
        CUserInterface.fnChangeFloorMarkOrWallMarkSizetoIOS(strJSON);
    }
    public void fnUndoOrRedoDisplayStatus(string strJson)//反馈撤销和恢复状态
    {
        CUserInterface.fnUndoOrRedoDisplayStatustoIOS(strJson);
    }
    public void fnShowEnterDecoAlert()
    {
        CUserInterface.fnShowEnterDecoAlertToIOS();
    }

    public void fnTapMarginLine(string strJSON)
    {
        CUserInterface.fnTapMarginLinetoIOS(strJSON);
    }

    public void fnHelpType(string strJSON)
    {
        // Help type "3" switches the accurate-draw help off before the type is forwarded;
        // fnFreeDrawHelpType does the same for free-draw help.
        if (strJSON == "3")
        {
            AccurateDrawRoom.current.isHelp = false;
        }
        CUserInterface.fnHelpTypetoIOS(strJSON);
    }
    
    public void fnFreeDrawHelpType(string strJSON)
    {
        if (strJSON == "3")
        {
            AccurateDrawRoom.current.isFreeDrawHelp = false;
        }
        CUserInterface.fnFreeDrawHelpType(strJSON);
    }


    public void fnReturnJingZhunDrawSecondDoorPoint()
    {
        CUserInterface.fnReturnJingZhunDrawSecondDoorPointToiOS();
    }

    public void fnReturnJingZhunDrawSecondDoor()
    {
        CUserInterface.fnReturnJingZhunDrawSecondDoorToiOS();
    }

    public void fnDragMarkDontAdd(bool dontAdd)
    {
        CUserInterface.fnDragMarkDontAddToiOS(dontAdd);
        // As with products, allowing the drag also resumes Unity input.
        if (!dontAdd)
        {
            ShareMethods.shareMethods.isPauseUnity = false;
        }
    }
    //删除家具  ios
    public void fnDeleteProductFromCClientToU3D()
    {
        // In 3D the selection must be tagged "Furniture", and its FurnitureInfo3D may sit on a
        // child. myType 0 is deleted as a product, or through the ZaoxingQiang command when its
        // sort is defaultZaoXinQiang. Types 1 to 3 go through the door and window handler; other
        // types are ignored.
        if (ShareMethods.is3D)
        {
            if (CHouse3D.cHouse3D.currentChooseProduct != null &&
                CHouse3D.cHouse3D.currentChooseProduct.transform.CompareTag("Furniture"))
            {
                ChangeType changeOne = new ChangeType();
                FurnitureInfo3D infoScript3D = CHouse3D.cHouse3D.currentChooseProduct.GetComponentInChildren<FurnitureInfo3D>();
                if (infoScript3D.myType == 0)
                {
                    if (infoScript3D.myProSort == ProduceSortList.defaultZaoXinQiang)
                    {
                        changeOne.methodType = "delete_3DZaoxingQiang";
                        string changedString = LitJson.JsonMapper.ToJson(changeOne);
                        CHouse3D.cHouse3D.Modification3DHouseParams(changedString);
                    }
                    else
                    {
                        changeOne.methodType = "delete_3DProduct";
                        string changedString = LitJson.JsonMapper.ToJson(changeOne);
                        CHouse3D.cHouse3D.Modification3DHouseParams(changedString);
                    }
                }
                else if (infoScript3D.myType == 1 || infoScript3D.myType == 2 || infoScript3D.myType == 3)
                {
                    changeOne.methodType = "delete_3DDoorAndWindow";
                    string changedString = LitJson.JsonMapper.ToJson(changeOne);
                    CHouse3D.cHouse3D.Modification3DHouseWinDoor(changedString);
                }
            }
        }
        else
        {
            // In 2D the component must be on the selected object itself, and both commands go
            // through the single 2D parameter handler.
            if (DrawRoomScript.drawRoomScript.currentChooseProduct != null)
            {
                ChangeType changeOne = new ChangeType();
                FurnitureInfo3D infoScript3D = DrawRoomScript.drawRoomScript.currentChooseProduct.GetComponent<FurnitureInfo3D>();
                if (infoScript3D.myType == 0)
                {
                    changeOne.methodType = "delete_2DProduct";
                    string changedString = LitJson.JsonMapper.ToJson(changeOne);
                    Draw2D.Modification2DHouseParams(changedString);
                }
                else if (infoScript3D.myType == 1 || infoScript3D.myType == 2 || infoScript3D.myType == 3)
                {
                    changeOne.methodType = "delete_2DDoorAndWindow";
                    string changedString = LitJson.JsonMapper.ToJson(changeOne);
                    Draw2D.Modification2DHouseParams(changedString);
                }
            }
        }
    }

    //镜像家具
    public void fnMirrorProductFromCClientToU3D(string cValue)
    {
        // The value must parse as an integer, but the original text is what gets sent as
        // MirrorValue. The type rules match the delete handler above.
        int mirrorValueVerify = 0;
        bool canGetMirrorValue = Int32.TryParse(cValue, out mirrorValueVerify);
        if (canGetMirrorValue)
        {
            if (ShareMethods.is3D)
            {
                if (CHouse3D.cHouse3D.currentChooseProduct != null &&
                    CHouse3D.cHouse3D.currentChooseProduct.transform.CompareTag("Furniture"))
                {
                    ChangeType changeOne = new ChangeType();
                    FurnitureInfo3D infoScript3D = CHouse3D.cHouse3D.currentChooseProduct.GetComponentInChildren<FurnitureInfo3D>();
                    if (infoScript3D.myType == 0)
                    {
                        changeOne.methodType = "mirror_3DProduct";
                        changeOne.paramsAry = new Params();
                        changeOne.paramsAry.MirrorValue = cValue;
                        string changedString = LitJson.JsonMapper.ToJson(changeOne);
                        CHouse3D.cHouse3D.Modification3DHouseParams(changedString);
                    }
                    else if (infoScript3D.myType == 1 || infoScript3D.myType == 2 || infoScript3D.myType == 3)
                    {
                        changeOne.methodType = "mirror_3DDoorAndWindow";
                        changeOne.paramsAry = new Params();
                        changeOne.paramsAry.MirrorValue = cValue;
                        string changedString = LitJson.JsonMapper.ToJson(changeOne);
                        CHouse3D.cHouse3D.Modification3DHouseWinDoor(changedString);
                    }
                }
            }
            else
            {
                if (DrawRoomScript.drawRoomScript.currentChooseProduct != null)
                {
                    ChangeType changeOne = new ChangeType();
                    FurnitureInfo3D infoScript3D = DrawRoomScript.drawRoomScript.currentChooseProduct.GetComponent<FurnitureInfo3D>();
                    if (infoScript3D.myType == 0)
                    {
                        changeOne.methodType = "mirror_2DProduct";
                        changeOne.paramsAry = new Params();
                        changeOne.paramsAry.MirrorValue = cValue;
                        string changedString = LitJson.JsonMapper.ToJson(changeOne);
                        Draw2D.Modification2DHouseParams(changedString);
                    }
                    else if (infoScript3D.myType == 1 || infoScript3D.myType == 2 || infoScript3D.myType == 3)
                    {
                        changeOne.methodType = "mirror_2DDoorAndWindow";
                        changeOne.paramsAry = new Params();
                        changeOne.paramsAry.MirrorValue = cValue;
                        string changedString = LitJson.JsonMapper.ToJson(changeOne);
                        Draw2D.Modification2DHouseParams(changedString);
                    }
                }
            }
        }
    }

    //旋转家具
    public void fnRotationProductFromCClientToU3D(string cValue)
    {
        // Any value that parses as a double is sent as the angle to the handler for the current
        // mode. No selection check is made here.
        double angleValueVerify = 0;
        bool canGetAngleValue = Double.TryParse(cValue, out angleValueVerify);
        if (canGetAngleValue)
        {
            if (ShareMethods.is3D)
            {
                ChangeType changeOne = new ChangeType();
                changeOne.methodType = "rotation_3DProduct";
                changeOne.paramsAry = new Params();
                changeOne.paramsAry.angle = angleValueVerify;
                string changedString = LitJson.JsonMapper.ToJson(changeOne);
                CHouse3D.cHouse3D.Modification3DHouseParams(changedString);
            }
            else
            {
                ChangeType changeOne = new ChangeType();
                changeOne.methodType = "rotation_2DProduct";
                changeOne.paramsAry = new Params();
                changeOne.paramsAry.angle = angleValueVerify;
                string changedString = LitJson.JsonMapper.ToJson(changeOne);
                Draw2D.Modification2DHouseParams(changedString);
            }
        }
    }

    public void fnreutrnDownLoadNum2D(int num)
    {
        // Replies with "<amount>_<num>", the stored 2D product count first, so amount 12 and num 3
        // give "12_3"; the 3D variant below uses the 3D count.
        string returnStr = ShareMethods.my2DProductAmount + "_" + num;
        CUserInterface.fnreturnDownloadNum2DToiOS(returnStr);
    }
    public void fnreutrnDownLoadNum3D(int num)
    {
        string returnStr = ShareMethods.my3DProductAmount + "_" + num;
        CUserInterface.fnreturnDownloadNum3DToiOS(returnStr);
    }
    public void fncancelReturn2DEmpty3DResourceToU3D()
    {
        ShareMethods.shareMethods.cancelReturn2DEmpty3DResource();
    }

    public void fnreturnCancleSingleRoom(string num)
    {
        string returnStr = num;
        CUserInterface.fnreturnCancleSingleRoomToiOS(returnStr);
    }

    public void fnCancelSuDaToU3D()
    {
        FastLoadShowRoom.current.CancelSuDa();
    }

    public void fnCanceEmptyReturn2DSuccess(string strJSON)
    {
        CUserInterface.fnCanceEmptyReturn2DSuccesstoIOS(strJSON);
    }

    public void fnQuickCopyCancleComplete()
    {
        CUserInterface.fnQuickCopyCancleCompleteToIos();
    }

    public void fnNoopsychePutToU3D(string num)
    {
        string[] ss = num.Split('_');
        List<string> list = new List<string>();
        foreach (string res in ss)
        {
            list.Add(res);
        }
    }

    public void fnAIRoomDragUpdateIOSTOU3D(string jsonvalue)
    {
        AIRoomManager.current.DragAIRoomUpdate(jsonvalue);
    }
    public void fnAIRoomDragEndIOSTOU3D(string AIRoomID)
    {
        AIRoomManager.current.DragAIRoomEnd(AIRoomID);
    }
    public void fnIsApplyNoopsuchePut(string num)
    {
        CUserInterface.fnIsApplyNoopsuchePut3DtoIOS(num);
    }



    /// <summary>
    /// 获取需要批量下载的产品
    /// </summary>
    /// <param name="json"></param>
    public void fnShowNoopsuchePutUnAddProductID(string json)
    {
        CUserInterface._returnUnuserdProducts3DTOIOS(json);
    }
    
    public void fnReturnIszhinengbaifangToU3D()
    {
    }
    public List<Products> fnGetProductsByProductIDs(List<string> productIDs)
    {
        database.OpenDB(strDataLocalCurrenPath);
        List<Products> pros = new List<Products>();
        pros = database.fnGetProductReleaseDataByProductIDs(productIDs);
        database.CloseDB();
        return pros;
    }

    public void fnPaiZhaoTo3D()
    {

    }


    public void fnRenturnHardOutfitDataTo3D()
    {
    }



    public void fnCloseDoorWinHoleEditViewTo3D()
    {
        AccurateDrawShareMathods.current.closeEditDoorWinHole3DView();
    }
    public void fnCurChangeDoorWinHoleSizeTypeTo3D(string json)
    {
        AccurateDrawShareMathods.current.setCurChangeDoorWinHoleSizeLine(json);
    }

    //imageData 3D --- IOS
    public void fnExportCadGetHouseDataTO3D()
    {
        AccurateDrawShareMathods.current.ReturnfnExportCadGetHouseData();
    }
    public void fnModifyRoomPropertiesTO3D(string json)
    {
        AccurateDrawCreateGObj.current.ModifyRoomProperties(json);
    }
    public void fnSendPopViewRectTO3D(string json)
    {
        AccurateDrawCreateGObj.current.SetWallPosScreencenter(json);
    }

    public void returnExportCadHouseData(string json)
    {
        CUserInterface._returnExportCadHouseData3DToIOS(json);
    }

    /// <summary>
    /// adding areaBianYuanRoomName
    /// </summary>
    /// <param name="json"></param>
    public void curIsSettingRoomAllWalls(string json)
    {
        CUserInterface._curIsSettingRoomAllWalls3DToIOS(json);
    }

    public void fnDeleteQiangBiaoAlertView(string jso)
    {
        CUserInterface._ShowDeleteZhuangXiuDingWeiAlertView3DToIOS(jso);
    }

    public void fnreturnJingZhunClickRoomByValueto(string jso)
    {
        CUserInterface.fnreturnJingZhunClickRoomByValuetoIOS(jso);
    }
    //跳过指引
    public void fnSkipHelpToU3d()
    {
        AccurateDrawRoom.current.isHelp = false;
        AccurateDrawRoom.current.isFreeDrawHelp = false;
    }

    public void fnLongpressDeleteWall3DtoIOS()
    {
        CUserInterface.fnLongpressDeleteWalltoIOS();
    }

    public void fnLongpressDeleteRoom3DtoIOS()
    {
        CUserInterface.fnLongpressDeleteRoomtoIOS();
    }

    public void fnJingZhunRuHuMenToast3DtoIOS(PromptData PromptData)
    {
        // Null prompts are dropped; otherwise the prompt goes to the host as JSON.
        if (PromptData != null)
        {
            string strJSON = LitJson.JsonMapper.ToJson(PromptData);
            CUserInterface.fnJingZhunRuHuMenToastToIOS(strJSON);
        }
    }

    public void fnJingZhunQiangBiaoDiBiaoToast3DToIOS(PromptData PromptData)
    {
        if (PromptData != null)
        {
            string strJSON = LitJson.JsonMapper.ToJson(PromptData);
            CUserInterface.fnJingZhunQiangBiaoDiBiaoToastToIOS(strJSON);
        }
    }

    /// <summary>
    /// Status values of fnNewAlertCommonToast3DToIOS.
    /// </summary>
    public static class CommonToast
    {
        public const int Normal = 0;
    }

    public void fnNewAlertCommonToast3DToIOS(string Message, int Status = 0)
    {
        PromptData newPrompt = new PromptData();
        newPrompt.message = Message;
        newPrompt.status = Status;
        // The arrow direction is fixed to "none". The message and status come from the caller,
        // with status defaulting to 0 as in CommonToast.Normal.
        newPrompt.arrowDirection = "none";
        if (newPrompt != null)
        {
            string strJSON = LitJson.JsonMapper.ToJson(newPrompt);
            CUserInterface.fnNewAlertCommonToasttoIOS(strJSON);
        }
    }

    public MyDBAIRoomData fnGetAIRoomData(string guid)
    {
        database.OpenDB(strDataLocalCurrenPath);
        MyDBAIRoomData aiRoom = new MyDBAIRoomData();
        aiRoom = database.fnGetAIRoomDataByGUID(guid);//根据iOSOROOM数据库里的GUID取得AIRoom的数据
        database.CloseDB();
        return aiRoom;
    }

    public void AiRoomHaveDataIsContinue3DTOIOS(string num)
    {
        CUserInterface._returniOSAiRoomHaveDataIsContinue3DTOIOS(num);
    }


    public void fnreturnAiRoomComplete()
    {
        CUserInterface.fnreturnAiRoomCompleteToiOS();
    }

    public void fnreturnAiRoomCurLoadingNum(string str)
    {
        CUserInterface.fnreturnAiRoomCurLoadingNumToiOS(str);
    }

    public void fnAiRoomIsContinueIOSTOU3D(string num)
    {
        AIRoomManager.current.AiRoomIsContinue(num);
    }

    public void returnRoomStyleAndTypeID3DTOIOS(string json)
    {
        CUserInterface._returnRoomStyleAndTypeID3DTOIOS(json);
    }



    public void fnGetShareAIRoomDataIOSTOU3D()
    {
    }




    public void fnCreateBiaoChi3D()
    {
        ShareMethods.shareMethods.isMeasuringDistance = true;
        // Measuring turns on the shared flag, shows the ruler object and refreshes the 2D distance
        // display. Cancelling clears the first two.
        DrawRoomScript.drawRoomScript.biaoChi.SetActive(true);
        DrawLineTo2D.current.openCeJuRefresh();
    }

    public void fnCancelDisplayBiaoChiTOU3D()
    {
        ShareMethods.shareMethods.isMeasuringDistance = false;
        DrawRoomScript.drawRoomScript.biaoChi.SetActive(false);
    }

    /// <summary>
    /// 获取清单数据
    /// </summary>
    public void fnGetPrintDataTOU3D()
    {
        // Turns the host's loading indicator on before the print-data coroutine starts.
        // fnreturnPrintDataTo3DToIOS turns it off before passing the data on.
        CUserInterface.fnSetLoading("1");
        StartCoroutine(CHouse3D.cHouse3D.returnPrintData());
    }

    public void fnreturnPrintDataTo3DToIOS(string json)
    {
        CUserInterface.fnSetLoading("0");
        CUserInterface.fnreturnPrintDataToiOSToIOS(json);
    }

    public void fnUserChickEventGuiZaoNiShangPin3D(string strJSON)
    {
        CUserInterface.fnUserChickEventGuiZaoNiShangPin3DtoIOS(strJSON);
    }

    public void fnUserChickEventGuiZaoNiCaiZhi3D(string strJSON)
    {
        CUserInterface.fnUserChickEventGuiZaoNiCaiZhi3DToiOS(strJSON);

    }
    public void fnReturnGuiZaoNiWH(string strJSON)
    {
        CUserInterface.fnReturnGuiZaoNiWH3DtoIOS(strJSON);
    }

    public void fnEditSculptureClick(string strJSON)
    {
        CUserInterface.fnEditSculptureClickToiOS(strJSON);
    }

    public void fnGuiZaoNiTuAnFullEnd(string strJSON)
    {
        CUserInterface.fnGuiZaoNiTuAnFullEndToiOS(strJSON);
    }

    public void fnUserChickEventGuiZaoNiSuCai3D(string strJSON)
    {
        CUserInterface.fnUserChickEventGuiZaoNiSuCai3DtoIOS(strJSON);

    }

    public TextureChangeColorData fnGetTextureChangeColorData(string guid)
    {
        TextureChangeColorData textureColors = new TextureChangeColorData();
        database.OpenDB(strDataLocalCurrenPath);
        textureColors = database.fnGetTextureChangeColorDataByGUID(guid);
        database.CloseDB();
        return textureColors;
    }

    public int fnGetGuiZaoNiSuCaiDisplayType(string proID)
    {
        database.OpenDB(strDataLocalCurrenPath);
        int type = 0;
        type = database.fnGetGuiZaoNiSuCaiDisplayTypeByProID(proID);
        database.CloseDB();
        return type;
    }
    public string fnGetD3ProductPriceOptionDetailByTextureID(string textureID)
    {
        database.OpenDB(strDataLocalCurrenPath);
        string optionTitle = database.fnGetD3ProductPriceOptionDetailByTextureID(textureID);
        database.CloseDB();
        return optionTitle;
    }

    public void fnSetGuiZaoNiFullToU3D()
    {
        ChangeProduct.Instance.BespreadGuiZaoNi();
    }

    public void fnDeleteGuiZaoNiToU3D()
    {
        // Inside the edit view the edit helper deletes the item. Otherwise the selected 3D object
        // is deleted as furniture.
        if (EditSculptureFurredCeiling.Instance.GetCurIsEditView())
        {
            EditSculptureFurredCeiling.Instance.deleteGuiZaoNi();
        }
        else
        {
            ChangeProduct.Instance.DeleteFurniture(CHouse3D.cHouse3D.currentChooseProduct, true, true);
        }
    }

    public void _ChangeGuiZaoNiColorToU3D(string strMessage)
    {
        ChangeProduct.Instance.setGuiZaoNiColorSuCai(strMessage);
    }

    public void fnDeleteGuiZaoNiCaiZhiToU3D()
    {
        EditSculptureFurredCeiling.Instance.deleteGuiZaoNi();
    }

    public void fnRotationGuiZaoNiTuAnToU3D(string strMessage)
    {
        // double.Parse throws on input that is not numeric.
        double rotationValue = double.Parse(strMessage);
        ChangeProduct.Instance.RotateGuiZaoNi(rotationValue);
    }

    public void fnEditSculptureToU3D()
    {
        EditSculptureFurredCeiling.Instance.editCurClickSculpture();
    }

    public void fnEditFurredCeilingToU3D()
    {
        EditSculptureFurredCeiling.Instance.editCurClickFurredCeiling();
    }

    public void fnEditGuiZaoNiShangPinToU3D()
    {
        EditSculptureFurredCeiling.Instance.editCurClickGuiZaoNiShangPin();
    }

    public void fnEditMiniModelMaterailToU3D()
    {
        // The material list is built from the current 3D selection. iPad and Windows open the
        // desktop panel, while Android and iPhone open the mobile panel with the loading indicator
        // on. The edit state is entered on every device type.
        List<MiniModelMaterialData> miniDatas = ShareMethods.shareMethods.miniModelChangMaterial.openMiniModelChangeMat(CHouse3D.cHouse3D.currentChooseProduct);
        if (ShareMethods.curDeviceType == MyDeviceType.iPad || ShareMethods.curDeviceType == MyDeviceType.Windows)
        {
            MiniModelMaterialPanel miniPanel = HouseUIManger.Instance.MiniMatPanel;
            miniPanel.Open(miniDatas);
        }

        if (ShareMethods.curDeviceType == MyDeviceType.Android || ShareMethods.curDeviceType == MyDeviceType.iPhone)
        {
            CUserInterface.fnSetLoading("1");
            MobileMiniPanel.Instance.Open(miniDatas);
        }
        EditSculptureFurredCeiling.Instance.editCurClickMiniModelMaterial();
    }

    /// <summary>
    /// 3到2墙框随动换墙生成
    /// </summary>
    /// <returns>The wall length and room hegiht.</returns>
    /// <param name="type">Type.</param>
    public string GetWallLengthAndRoomHegiht(string type)
    {
        //返回当前选中物体的墙高和墙宽
        //返回enum for type当前给到true,墙宽 墙高长度为墙高,其他为墙宽
        float wallLength = 0;
        // These defaults apply when no wall is found: length 0 and height 2.8.
        float height = 2.8f;
        RoomWallDto wall = null;
        string holeType = string.Empty;
        // The product GUID comes from the 3D selection in 3D mode and from the 2D line object
        // otherwise, and that object must exist.
        string proGUID = ShareMethods.is3D ? CHouse3D.cHouse3D.currentChooseProduct.name : DrawLineTo2D.current.currentDrawLine2DProductObj.name;
        if (type.Equals("1"))
        {
            // For type "1" the GUID is tried as a door, a window and a hole, in that order. A
            // later match replaces the earlier wall and sets holeType to "1", "2" or "3".
            RoomWallDoorDto door = ShareMethods.searchDoorFromData(proGUID);
            RoomWallWindowDto window = ShareMethods.searchWindowFromData(proGUID);
            RoomWallHoleDto hole = ShareMethods.searchHoleFromData(proGUID);
            if (door != null)
            {
                wall = ShareMethods.GetWallDataByGUID(door.wallGUID);
                holeType = "1";
            }
            if (window != null)
            {
                wall = ShareMethods.GetWallDataByGUID(window.wallGUID);
                holeType = "2";
            }
            if (hole != null)
            {
                wall = ShareMethods.GetWallDataByGUID(hole.wallGUID);
                holeType = "3";
            }
        }
        else
        {
            // Any other type treats the selection as a product and uses its wall, so the product
            // record must exist.
            RoomProductDto product = ShareMethods.GetProductDataByGUID(proGUID);
            wall = ShareMethods.GetWallDataByGUID(product.wallGUID);
        }
        if(wall != null)
        {
            RoomDto room = ShareMethods.GetRoomDtoDataByGUID(wall.RoomDtoGuid);
            height = ShareMethods.returnRoomHeight(room);
            wallLength = wall.WallLength();
        }
        // Length is scaled by 10 and height by 1000. A door on a wall of length 360 with height
        // 2.8 gives "3600_2800_1"; no wall gives "0_2800_" plus whatever holeType was set.
        return string.Format("{0}_{1}_{2}", wallLength * 10, height * 1000, holeType);
    }

    public void fnSaveEditToU3D()
    {
        EditSculptureFurredCeiling.Instance.saveCurClickEdit();
    }

    public void fnCloseEditToU3D()
    {
        EditSculptureFurredCeiling.Instance.closeCurClickEdit();
    }

    public void fnTextureEditEndToU3D(string strMessage)
    {
        EditSculptureFurredCeiling.Instance.textureEditEnd(strMessage);
    }

    public void fnTextureEditCloseToU3D()
    {
        EditSculptureFurredCeiling.Instance.textureEditClose();
    }

    public void fnEditChoiceProduct(string strMessage)
    {
        EditSculptureFurredCeiling.Instance.editChoiceProduct(strMessage);
    }

    public void fnGuiZaoNiTuAnFullToU3D()
    {
        EditSculptureFurredCeiling.Instance.guiZaoNiTuAnFull();
    }
    public void fnClickToModifyTheProductSizeToU3D(string strMessage)
    {
        ChangeType changeOne = new ChangeType();
        // The parsed JSON replaces the freshly made object, and only its paramsAry is passed on.
        changeOne = JsonMapper.ToObject<ChangeType>(strMessage);
        ChangeProduct.Instance.ClickToModifyTheProductSize(changeOne.paramsAry);
    }


    public List<ProductPriceOptionDetails> fnGetD3ProductPriceOptionDetailByProductIDs(string proIDs)
    {
        database.OpenDB(strDataLocalCurrenPath);
        List<ProductPriceOptionDetails> lists = database.fnGetD3ProductPriceOptionDetailByProductIDs(proIDs);
        database.CloseDB();
        return lists;
    }

    public List<ProductPriceDto> fnGetProductPriceAndDetails(string proIDs)
    {
        database.OpenDB(strDataLocalCurrenPath);
        List<ProductPriceDto> lists = database.fnGetProductPriceAndDetailsByProductIDs(proIDs);
        database.CloseDB();
        return lists;
    }

    /// <summary>
    /// 获取当前产品价格库列表
    /// </summary>
    public void fnGetproductTitleListIosTu3D()
    {
        ShareMethods.shareMethods.getproductPriceID();
    }

    public void fnReturnBatchChangeReturnTextures(string strMessage)
    {
        CUserInterface.fnBatchChangeReturnTexturesTOios(strMessage);
    }

    public void fnSetBatchChangeTexturesBtnStatus(string strMessage)
    {
        CUserInterface.fnSetBatchChangeTexturesBtnStatusToiOS(strMessage);
    }
    
    public void fnSetRenderListButtonStatusToiOS(string strMessage)
    {
        CUserInterface.fn_SetRenderListButtonStatusToiOS(strMessage);
    }

    public void fnBatchChangeTextureTo3D(string name)
    {
        ShareMethods.shareMethods.BatchChangeTexture(name);
    }


    public void fnCancelMatchWithU3D()
    {
    }

    public void fnReturnHouselayoutGetDetailedListToU3D()
    {
        StartCoroutine(ShareMethods.shareMethods.ReturnHouselayoutGetDetailed());
    }

    public void fnGetShopsDataFromU3D(string strJSON)
    {
        ShareMethods.shareMethods.AddLogStrMessage("fnGetShopsDataFromU3D");
        CUserInterface.fnGetShopsDataFromU3DtoIOS(strJSON);
    }

    public void fnWriteLogInfo(List<LogInfoObject> logInfoList)
    {
        // An empty list skips the database entirely.
        if (logInfoList.Count > 0)
        {
            database.OpenDB(strDataLocalCurrenPath);
            database.fnWriteLogInfoToSql(logInfoList);
            database.CloseDB();
        }
    }

    public void fnSendMeasureMentData(string json)
    {
        CUserInterface.fnMeasureMentData(json);
    }

    public void fnGetMeasureMentData(string json)
    {
        DrawLineTo2D.current.SetProductMeasureMent(json);
    }

    public HouseSolutionArea fnGetHouseSolution(string solutionGuid)
    {
        database.OpenDB(strDataLocalCurrenPath);
        HouseSolutionArea returnArea = database.fnReadLocationBySolutionGUID(solutionGuid);
        database.CloseDB();
        return returnArea;
    }

    public void fnChangeHouseSolutionArea(string strJson)
    {
        // A null or empty string keeps the current area; otherwise the parsed area replaces it.
        if (!string.IsNullOrEmpty(strJson))
        {
            HouseSolutionArea returnHouseArea = JsonMapper.ToObject<HouseSolutionArea>(strJson);
            ShareMethods.currentProgramData.houseSolutionArea = returnHouseArea;
        }
    }

    /// <summary>
    /// 材料库安卓端保存数据
    /// categorys -> save 
    /// </summary>
    /// <param name="categorys"></param>
    public void insertMaterialCategoriesData(List<MaterialCategoriesData> categorys)
    {
        // Nothing is written for a null or empty list; insertMaterialLibraryData below follows the
        // same rule.
        if (categorys != null && categorys.Count > 0)
        {
            database.OpenDB(strDataLocalCurrenPath);
            database.insertMaterialCategoriesData(categorys);
            database.CloseDB();
        }
    }

    /// <summary>
    /// 材料库安卓获取材料分类 layer2
    /// </summary>
    /// <returns></returns>
    public List<MaterialCategoriesData> getMaterialCategoriesData()
    {
        List<MaterialCategoriesData> result = new List<MaterialCategoriesData>();
        database.OpenDB(strDataLocalCurrenPath);
        result = database.getMaterialCategoriesData();
        database.CloseDB();
        return result;
    }

    /// <summary>
    /// 材料库安卓端，保存缩略图数据
    /// </summary>
    public void insertMaterialLibraryData(List<MaterialLibraryData> materialLibraryData,int categoryID,bool isClear)
    {
        if(materialLibraryData!=null && materialLibraryData.Count>0){
            database.OpenDB(strDataLocalCurrenPath);
            database.insertMaterialLibraryData(materialLibraryData, categoryID, isClear);
            database.CloseDB();
        }
    }

    /// <summary>
    /// 材料库安卓端，根据分类ID及页码取数据
    /// </summary>
    public List<MaterialLibraryData> getMaterialLibraryData(int categoryID, int pageNum, int pageSize)
    {
        List<MaterialLibraryData> result = new List<MaterialLibraryData>();
        database.OpenDB(strDataLocalCurrenPath);
        // Paging values go to the database unchanged.
        result = database.getMaterialLibraryData(categoryID, pageNum, pageSize);
        database.CloseDB();
        return result;
    }

    public void getCustomerIDAndCompanyID(out int customerID, out int companyID)
    {
        // Both ids start at 0 before the database call fills them.
        customerID = 0;
        companyID = 0;
        database.OpenDB(strDataLocalCurrenPath);
        database.getCustomerIDAndCompanyIDFromDB(out customerID, out companyID);
        database.CloseDB();
    }
}
