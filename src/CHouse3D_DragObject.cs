/*
 * Places user custom images, TiJiaoXian and DingXian strips and product textures in the 3D scene,
 * and exposes the last awakened instance as the static current. On non-iOS platforms, Update turns
 * middle-button drags into move and release messages keyed by strid. For custom images, the begin
 * handler highlights the surface under the pointer. The up handler stores the hit in point, raytag
 * and parentWallTransFrom, and CreateUserCustomImageData reads them to add a record and start
 * CreateCustomImageTo3D, which builds or re-tiles a mesh and requests the download. Strip builders
 * choose arc or straight geometry, and download callbacks apply textures, colors and tiling.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml.Serialization;
using GaiaDrawingEnginee;
using Newtonsoft.Json;
using UnityEngine;

public class CHouse3D_DragObject : MonoBehaviour
{
    /// <summary>
    /// Color written back to the hit object's material in CreateTiJiaoXianAndDingXian. It stays
    /// white because nothing shown here changes it.
    /// </summary>
    private Color oldColor = Color.white;
    /// <summary>
    /// Hit point of the last valid surface found by fingerUpEventCreateUserCustomImage. It is not
    /// reset between releases, so a release that hits nothing keeps the old value;
    /// CreateUserCustomImageData then returns early because parentWallTransFrom is null.
    /// </summary>
    private Vector3 point = Vector3.zero;
    /// <summary>
    /// Static handle to the instance; Awake overwrites it, so with several instances the last one
    /// to wake wins.
    /// </summary>
    public static CHouse3D_DragObject current = null;
    /// <summary>
    /// Tag of the chosen surface. CreateUserCustomImageData copies it into BelongCategory, and the
    /// later switch statements match that value lowercased.
    /// </summary>
    private string raytag = string.Empty;
    /// <summary>
    /// Transform of the surface chosen on release, or null when the release hit no qualifying
    /// surface; CreateUserCustomImageData treats null as "create nothing".
    /// </summary>
    private Transform parentWallTransFrom;
    /// <summary>
    /// Surface currently highlighted by the custom image handlers. Each handler, and
    /// CreateCustomImageTo3D, first restores it to white, so at most one highlight stays from these
    /// methods.
    /// </summary>
    private GameObject lastover;

    /// <summary>
    /// Fallback product that DownLoadTexture uses when it is called with a null product.
    /// </summary>
    public Products productParms;

    /// <summary>
    /// Current drag identifier read by Update. Null or empty means no drag is active; a
    /// middle-button release sets it to null.
    /// </summary>
    private string strid = string.Empty;

    private int inx;

    /// <summary>
    /// When true, CreateCustomImageTo3D skips the TwoClickCustomImage call it otherwise makes after
    /// an interactive creation.
    /// </summary>
    public static bool isSolution;

    public GameObject gaLoadingBoxWinAndDoor;
    public List<GameObject> gaBoxTempList = new List<GameObject>();
    /// <summary>
    /// Record of the last custom image that CreateCustomImageTo3D got through its download-url
    /// check.
    /// </summary>
    public HouseUsedCustomImage _lastCustomImage = null;
    string strMessage = "58B11D47-834E-45D2-880D-636591C3ED7C_375.500000_404.000000";
    /// <summary>
    /// Publishes this instance through the static current before any Start runs, so other scripts
    /// can reach it early.
    /// </summary>
    private void Awake()
    {
        current = this;
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Mouse-driven dragging is handled only off iOS; on iOS this component does nothing per
        // frame.
        if (ShareMethods.CheckPlatformIsiOS())
        {
            return;
        }

        // All drag handling depends on a non-empty strid, so frames without an active drag cost
        // only this check.
        if (strid != null && strid != string.Empty)
        {
            // While the middle button is held, every frame forwards the pointer: "8888" sends an
            // "x_y" string to the custom image mover, and any other id moves the dragged product
            // through DragProductToU3D with its flag set to true.
            if (Input.GetMouseButton(2))
            {
                if (strid == "8888")
                {
                    //拖动自定义图片
                    CSencesController.Instance.fnsendOnFingerCustomMove3D(string.Format("{0}_{1}", Input.mousePosition.x, Input.mousePosition.y));
                }
                else
                {
                    DragProductToU3D.dragProductToU3D.moveDrag(Input.mousePosition, true);
                }
            }
            // Middle-button release ends the drag. It sends a format that depends on strid and then
            // clears strid so that the following frames do nothing.
            if (Input.GetMouseButtonUp(2))
            {
                if (strid == "qiang")
                {
                    // For "qiang" the release message carries the id, the pointer x and y, and
                    // three fixed 0.2 values joined by underscores, for example
                    // "qiang_100_50_0.2_0.2_0.2" when released at (100, 50).
                    CSencesController.Instance.fnUserReleaseEvent3D(string.Format("{0}_{1}_{2}_{3}_{4}_{5}",
                        strid, Input.mousePosition.x, Input.mousePosition.y, 0.2f, 0.2f, 0.2f));
                }
                else if (strid == "8888")//创建自定义img
                {
                    // The create message is a fixed prefix followed by "_x_y" of the release
                    // position; the prefix is passed through unchanged.
                    CSencesController.Instance.fnsendCreateCustomObject3D("68725884-D5AD-4A22-BA81-A36F113CE834_" + Input.mousePosition.x + "_" + Input.mousePosition.y);
                }
                else
                {
                    // Every other id is released as "id_x_y"; the receiver splits it on
                    // underscores.
                    CSencesController.Instance.fnUserReleaseEvent3D(string.Format("{0}_{1}_{2}",
                        strid, Input.mousePosition.x, Input.mousePosition.y));
                }
                strid = null;
            }
            // The move event for "qiang" is sent every frame while strid stays "qiang", held
            // button or not. Because the release branch runs first and clears strid, the release
            // frame sends no extra move.
            if (strid == "qiang")
            {
                CSencesController.Instance.fnUserMovingEvent3D(string.Format("{0}_{1}", Input.mousePosition.x, Input.mousePosition.y));
            }
        }
    }

    void OnGUI()
    {
    }

    /// <summary>
    /// Hover feedback for placing a custom image. It casts a 100-unit ray through the screen point
    /// and tints the qualifying surface it settles on with CHouse3D_Drag.overColor.
    /// </summary>
    public void fingerBeginEventCreateUserCustomImage(Vector2 pos)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fingerBeginEventCreateUserCustomImage  start");
        // The previous highlight is cleared first so that moving off every surface leaves nothing
        // tinted.
        if (lastover != null)
        {
            CHouse3D_Drag.setObjectColorWithChild(lastover, CHouse3D_Drag.cWhite);
        }

        Ray ray = GlobalObject.camera3D.ScreenPointToRay(pos);
        // RaycastAll returns hits in no guaranteed order, so "which surface wins" depends on array
        // order. Each qualifying hit replaces the previous highlight, and only a zone tag stops
        // the loop early.
        RaycastHit[] hits = Physics.RaycastAll(ray, 100f);
        foreach (RaycastHit hit in hits)
        {
            if (hit.collider.CompareTag("SGXFloor"))
            {
                //防止被绑定过分区的填墙灰框挡住
                continue;
            }
            GameObject meshObj = hit.transform.gameObject;
            // A Wall hit qualifies only if its lowercased name contains "_a" or "_b", which limits
            // it to a side mesh. Objects tagged yaoxianfenqu, boDaXianFenQu, Floor or Celling
            // qualify by tag alone.
            if ((meshObj.CompareTag("Wall") &&
                 (meshObj.name.ToLower().Contains("_a") || meshObj.name.ToLower().Contains("_b")))
                || (meshObj.CompareTag("yaoxianfenqu") || meshObj.CompareTag("boDaXianFenQu") || meshObj.CompareTag("Floor") ||
                    meshObj.CompareTag("Celling")))
            {
                if (lastover != null)
                {
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fingerBeginEventCreateUserCustomImage  11");
                    CHouse3D_Drag.setObjectColorWithChild(lastover, CHouse3D_Drag.cWhite);
                }
                // Only the object itself is tinted, while clearing uses the WithChild variant so
                // any tinted children are reset as well.
                CHouse3D_Drag.setObjectColor(meshObj, CHouse3D_Drag.overColor);
                lastover = meshObj;
                
                // Zone tags end the search, so a zone takes priority over wall or floor hits that
                // come later in the array.
                if (meshObj.CompareTag("boDaXianFenQu")||meshObj.CompareTag("yaoxianfenqu"))
                {
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fingerBeginEventCreateUserCustomImage  22");
                    break;
                }
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fingerBeginEventCreateUserCustomImage  end");
    }

    //创建自定义图片
    public void fingerUpEventCreateUserCustomImage(Vector2 pos, string customID)
    {
        // Release handler for a custom image drag. It finds the surface under the point the same
        // way as the begin handler, stores the hit in fields, and hands off to
        // CreateUserCustomImageData.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fingerUpEventCreateUserCustomImage  start");
        if (lastover != null)
        {
            CHouse3D_Drag.setObjectColorWithChild(lastover, CHouse3D_Drag.cWhite);
        }
        // Camera orbit is switched back on at the release, whether or not a surface is hit.
        ShareMethods.shareMethods.set3DCameraTBOrbitEnabled(true);
        // Clearing the stored surface here keeps a surface from an earlier release from being
        // reused if this ray hits nothing valid.
        parentWallTransFrom = null;
        Ray ray = GlobalObject.camera3D.ScreenPointToRay(pos);
        RaycastHit[] hits = Physics.RaycastAll(ray, 100f);
        foreach (RaycastHit hit in hits)
        {
            if (hit.collider.CompareTag("SGXFloor"))
            {
                //防止被绑定过分区的填墙灰框挡住
                continue;
            }
            GameObject meshObj = hit.transform.gameObject;
            // point is updated only for valid surfaces, so the position used is that of the
            // chosen surface.
            if ((meshObj.CompareTag("Wall") &&
                 (meshObj.name.ToLower().Contains("_a") || meshObj.name.ToLower().Contains("_b"))) || 
                 (meshObj.CompareTag("yaoxianfenqu")||meshObj.CompareTag("boDaXianFenQu")||meshObj.CompareTag("Floor") ||
                  meshObj.CompareTag("Celling")))
            {
                point = hit.point;
                parentWallTransFrom = hit.transform;
                raytag = meshObj.tag;
                // lastover is recorded but not tinted here; the next begin call, or
                // CreateCustomImageTo3D, resets it to white.
                lastover = meshObj;
                
                if (meshObj.CompareTag("boDaXianFenQu")||meshObj.CompareTag("yaoxianfenqu"))
                {
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fingerBeginEventCreateUserCustomImage  11");
                    break;
                }
            }
        }
        // parentWallTransFrom is reset above. If this release hit no valid surface, nothing is
        // created.
        CreateUserCustomImageData(point, customID);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fingerUpEventCreateUserCustomImage  end");
    }
    /// <summary>
    /// 创建用户自定义图片数据并显示
    /// </summary>
    private void CreateUserCustomImageData(Vector3 vec, string customID)
    {
        // Builds a HouseUsedCustomImage from the stored hit and appends it to
        // ShareMethods.currentProgramData before the 3D object exists. The coroutine started at
        // the end creates the mesh.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateUserCustomImageData  start");
        // If the ray did not hit a valid surface during this release, nothing is
        // created.
        if (parentWallTransFrom == null)
        {
            return;
        }
        // The image must be known locally; an unknown customID leaves the program data unchanged.
        UserCustomImage userCustomImg = CSencesController.Instance.fnGetUserCustomImageLocal(customID);
        if (userCustomImg == null)
        {
            return;
        }
        // The record's own gUID is new for each placement, while ImageGUID links it to the
        // reusable source image; width and height start from the image's defaults.
        HouseUsedCustomImage customImg = new HouseUsedCustomImage();
        customImg.ImageGUID = customID;
        customImg.gUID = Guid.NewGuid().ToString();
       
        customImg.Width = userCustomImg.DefaultWidth;
        customImg.Height = userCustomImg.DefaultHeight;

        customImg.BelongCategory = raytag;
        // The coordinate is stored as "x_y_z", for example "1.5_0.8_-2" for a hit at (1.5, 0.8,
        // -2). The mesh builders split it on '_' and float.Parse each part, so both sides use the
        // current culture's number format.
        customImg.coordinate = vec.x + "_" + vec.y + "_" + vec.z;
        customImg.HouseLayoutGUID = ShareMethods.currentProgramData.gUID;
        // For wall sides the hit object is the A or B mesh under the wall object, so the wall's id
        // comes from the parent's name and the side from the mesh name. Every other surface uses
        // its own name for both fields.
        if(customImg.BelongCategory.ToLower()=="wall" && parentWallTransFrom.transform.parent != null)
        {
            customImg.WallGUID=parentWallTransFrom.transform.parent.name;
            customImg.WallMeshName = parentWallTransFrom.name;
        }
        else
        {
            customImg.WallGUID=parentWallTransFrom.name;
            customImg.WallMeshName = parentWallTransFrom.name;
        }
        // Older active images on the same surface are switched off (State = 1) unless they are
        // JuZhong. On walls the side must also match: a tiled image on WallMesh_A of the same wall
        // is disabled, while one on WallMesh_B or any JuZhong image stays.
        foreach(HouseUsedCustomImage cLoopCustomImg in ShareMethods.currentProgramData.HouseUsedCustomImage)
        {
            if(cLoopCustomImg==null || cLoopCustomImg.State==1)
            {
                continue;
            }
            if(cLoopCustomImg.WallGUID== customImg.WallGUID
                && (customImg.BelongCategory.ToLower() != "wall" || cLoopCustomImg.WallMeshName == customImg.WallMeshName)
                && cLoopCustomImg.ShowType != CustomImageType.JuZhong)
            {
                cLoopCustomImg.State=1;
            }
            
        }
        // New placements are always centered (JuZhong). The record is added before the coroutine
        // runs, and false marks it as interactive rather than loaded.
        customImg.ShowType = CustomImageType.JuZhong;
        ShareMethods.currentProgramData.HouseUsedCustomImage.Add(customImg);
        StartCoroutine(CreateCustomImageTo3D(customImg, false));
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateUserCustomImageData  end");
    }
    /// <summary>
    /// 放置自定义图片到3D场景中
    /// </summary>
    /// <returns>创建Product的Coroutine.</returns>
    /// <param name="parms">Coroutin impel parameters.</param>
    public IEnumerator CreateCustomImageTo3D(HouseUsedCustomImage parms, bool isCreateFromSaver)
    {
        // Coroutine that makes a custom image visible. JuZhong records get a separate quad under
        // GlobalObject.furniturePanel; other show types re-tile the surface object itself. In both
        // cases a texture download is then requested for the target object.
        RoomDto currentRoom = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateCustomImageTo3D begin");

        if (lastover != null)
        {
            CHouse3D_Drag.setObjectColorWithChild(lastover, CHouse3D_Drag.cWhite);
        }

        // Records loaded without an id get one here, because the JuZhong object is named and found
        // by gUID.
        if (parms.gUID == null || parms.gUID.Length < 1)
        {
            parms.gUID = Guid.NewGuid().ToString();
        }

        UserCustomImage cUserCustomImage =
            CSencesController.Instance.fnGetUserCustomImageLocal(parms.ImageGUID);

            // The record is marked active again before anything is built, and the one-frame wait
            // lets the scene settle before the surface is looked up.
            parms.State = 0;
            yield return 0;
        
        // Without a local image that has a download url nothing is built, and _lastCustomImage and
        // isPauseUnity are left untouched.
        if (cUserCustomImage != null && cUserCustomImage.DownloadUrl != null &&
            cUserCustomImage.DownloadUrl.Length > 0)
        {
            GameObject _tmpCreateGObj = null;
            // The target surface is resolved from the record. If it is null, neither branch builds
            // geometry and no download is made, but TwoClickCustomImage and _lastCustomImage are
            // still applied below.
            GameObject _surfaceObj = CHouse3D.cHouse3D.GetCustomCurrentWallObj(parms);
            if (parms.ShowType == CustomImageType.JuZhong)
            {
                //做居中效果
                if (_surfaceObj != null)
                {
                    // An existing object with the same gUID is reused, so re-running for a saved
                    // record replaces its mesh instead of duplicating it.
                    _tmpCreateGObj = ShareMethods.GetSubGameObjectBySubName(GlobalObject.furniturePanel, parms.gUID);
                    if (_tmpCreateGObj == null)
                    {
                        _tmpCreateGObj = new GameObject();
                        _tmpCreateGObj.name = parms.gUID;
                        _tmpCreateGObj.transform.parent = GlobalObject.furniturePanel.transform;
                        _tmpCreateGObj.tag = "CustomImage";
                    }
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateCustomImageTo3D JuZhong parms.BelongCategory = " + parms.BelongCategory);
                    // Wall records get a vertical quad on their wall. Floor, bodaxianfenqu and
                    // celling records get a horizontal quad, with isFloor false only for celling.
                    // Floor-like cases then re-tile the quad to the image's size.
                    switch(parms.BelongCategory.ToLower())
                    {
                        case "wall":
                            CreateCustomImageMeshUV_Center(_tmpCreateGObj,
                                ShareMethods.GetWallDataByGUID(parms.WallGUID), parms, parms.Width, parms.Height);
                            break;
                        case "floor":
                            CreateCustomImageMeshUV_FloorCenter(_tmpCreateGObj,
                                parms, parms.Width, parms.Height, true);
                            ShareMethods.Refresh3DFloorMesh(_tmpCreateGObj, parms.Width, parms.Height, false);
                            break;
                        case "celling":
                            CreateCustomImageMeshUV_FloorCenter(_tmpCreateGObj,
                                parms,parms.Width, parms.Height, false);
                            ShareMethods.Refresh3DFloorMesh(_tmpCreateGObj, parms.Width, parms.Height, false);
                            break;
                        case "bodaxianfenqu":
                            CreateCustomImageMeshUV_FloorCenter(_tmpCreateGObj,
                                parms, parms.Width, parms.Height, true);
                            ShareMethods.Refresh3DFloorMesh(_tmpCreateGObj, parms.Width, parms.Height, false);
                            break;
                        case "yaoxianfenqu":
                            // A yaoxianfenqu image is drawn on the wall that owns the zone. The
                            // zone's "a" or "b" side becomes "_A" or "_B", which is what
                            // CreateCustomImageMeshUV_Center checks to choose its triangle
                            // winding.
                            YaoXianDto yaoXianWithCustomImg = _surfaceObj.GetComponent<FurnitureInfo3D>().yaoXianDto;
                            if (yaoXianWithCustomImg.WallMeshName == "a")
                                parms.WallMeshName = "_A";
                            else
                                parms.WallMeshName = "_B";
                            CreateCustomImageMeshUV_Center(_tmpCreateGObj,
                                ShareMethods.GetWallDataByGUID(yaoXianWithCustomImg.WallGUID), parms, parms.Width, parms.Height);
                            break;
                       
                    }
                    // The quad is given the Diffuse shader, and UVRotate stores the material's
                    // horizontal texture scale after the mesh is built.
                    _tmpCreateGObj.GetComponent<Renderer>().material.shader = Shader.Find("Diffuse");
                    parms.UVRotate = _tmpCreateGObj.GetComponent<Renderer>().material.mainTextureScale.x;
                    
                }
            }
            else
            {
                //做平铺或者整铺效果
                if (_surfaceObj != null)
                {
                    // In tiled mode the surface itself is the download target, so the downloaded
                    // image replaces that surface's texture.
                    _tmpCreateGObj = _surfaceObj;

                    MyTextureDto _teture = null;
                    MyTextureDto _yaoxianTexture = null;
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateCustomImageTo3D pingpu zhengpu parms.BelongCategory = " + parms.BelongCategory);
                    #region
                    switch(parms.BelongCategory.ToLower())
                    {
                        case "wall":
                            RoomWallDto _tWall = ShareMethods.GetWallDataByGUID(parms.WallGUID);
                            // The tile height starts at the room height in stored units (height ×
                            // exceptNum × furnitureScale) and is lowered to the lowest active
                            // yaoxian on this side. With an assumed factor of 1000, a 2.8 room and
                            // a yaoxian at 900 give 900, passed on as 0.9.
                            float _zhijinwidthsd = ShareMethods.returnRoomHeight(currentRoom)*ShareMethods.exceptNum*ShareMethods.furnitureScale;
                            string yaoXianMeshName = string.Empty;
                            // The side is read from an uppercase "A" or "B" in WallMeshName. It
                            // selects both that side's texture data and the lowercase letter
                            // matched against each yaoxian's WallMeshName.
                            if (parms.WallMeshName.Contains("A"))
                            {
                                _yaoxianTexture = _tWall.WallMeshATex;
                                yaoXianMeshName = "a";
                            }
                            else if (parms.WallMeshName.Contains("B"))
                            {
                                _yaoxianTexture = _tWall.WallMeshBTex;
                                yaoXianMeshName = "b";
                            }
                            if (_tWall.YaoXianList != null && _tWall.YaoXianList.Count > 0)
                            {
                                foreach (YaoXianDto _e in _tWall.YaoXianList)
                                {
                                    if(_e.DeleteStatus==1)
                                    {
                                        continue;
                                    }
                                    if (_e.WallMeshName.Contains(yaoXianMeshName) &&
                                        _zhijinwidthsd > _e.MarginFloor)
                                    {
                                        _zhijinwidthsd = (float)_e.MarginFloor;
                                    }
                                }
                            }
                            // The wall mesh is re-tiled to the image's width and height over the
                            // visible height computed above, converted back to scene units.
                            ShareMethods.AccordingLengWidthRefreshMesh(_surfaceObj, parms.Width, parms.Height,
                                _zhijinwidthsd/ShareMethods.exceptNum/ShareMethods.furnitureScale);
                            break;
                        case "floor":
                            // Floor objects are named by their room's gUID. FloorTex supplies the
                            // offset, size and angle reapplied below, and both the 3D and the 2D
                            // floor are re-tiled so the two views match.
                            RoomDto _tFloor = ShareMethods.GetRoomDtoDataByGUID(_surfaceObj.name);
                            _teture = _tFloor.FloorTex;
                            _surfaceObj.GetComponent<Renderer>().material = GlobalObject.defWallMat;
                            ShareMethods.Refresh3DFloorMesh(_surfaceObj, parms.Width, parms.Height, false);
                            //刷新2d地面uv
                            GameObject _2dFloorObj = ShareMethods.GetFloorGObj(_tFloor.gUID);
                            ShareMethods.Refresh2DFloorMesh(_2dFloorObj, parms.Width, parms.Height);
                            break;
                        case "celling":
                            // Ceilings carry no texture data here, so after re-tiling no offset,
                            // size or angle is reapplied.
                            _surfaceObj.GetComponent<Renderer>().material = GlobalObject.defWallMat;
                            ShareMethods.Refresh3DFloorMesh(_surfaceObj, parms.Width, parms.Height, false);
                            break;
                        case "bodaxianfenqu":
                            // The zone's own floor texture data comes from its FurnitureInfo3D
                            // component. Its 2D twin is found under GlobalObject.BoDaXianParent_2D
                            // by the record's WallGUID, which for non-wall records is the surface
                            // name.
                            BoDaXianDto _tBoDaXianDto = null;
                            if (_surfaceObj != null)
                            {
                                _tBoDaXianDto = _surfaceObj.GetComponent<FurnitureInfo3D>().boDaXianDto;
                                _teture = _tBoDaXianDto.FloorTex;
                                _surfaceObj.GetComponent<Renderer>().material = GlobalObject.defWallMat;
                                ShareMethods.Refresh3DFloorMesh(_surfaceObj, parms.Width, parms.Height, false);
                            }
                            //刷新2d地面uv
                            GameObject _boDa2DObj = ShareMethods.GetSubGameObjectBySubName (GlobalObject.BoDaXianParent_2D, parms.WallGUID);
                            _boDa2DObj.GetComponent<Renderer> ().material = GlobalObject.defWallMat;
                            ShareMethods.Refresh2DFloorMesh (_boDa2DObj, parms.Width, parms.Height);
                            // The 2D twin gets its own download here, because the download at the
                            // end of the coroutine only targets the 3D surface.
                            DownloadManage.downloadManage.downloadCustomTestureAsset2(cUserCustomImage.DownloadUrl,
                                DownLoadCustomTextureCallBack,
                                _boDa2DObj);
                            break;
                        case "yaoxianfenqu":
                            YaoXianDto _tyaoxian = _surfaceObj.GetComponent<FurnitureInfo3D>().yaoXianDto;
                            // A waist-line zone reaches from its own floor margin up to the room
                            // height. When another active waist line on the same wall is higher,
                            // the span becomes the gap to that line instead. The nearest one
                            // found wins.
                            float _zhijinWidth = ShareMethods.returnRoomHeight(currentRoom)*ShareMethods.exceptNum*ShareMethods.furnitureScale -
                                                 (float)_tyaoxian.MarginFloor;
                            RoomWallDto _tWallYaoXian = ShareMethods.GetWallDataByGUID(_tyaoxian.WallGUID);
                            _yaoxianTexture = _tyaoxian.WallTex;
                            // Worked example with an assumed factor of 1000: room 2.8 gives 2800;
                            // this yaoxian at 900 leaves 1900; another at 1500 gives 600; one at
                            // 2000 gives 1100, which is not below 600, so 600 stays and 0.6 is
                            // passed.
                            foreach (YaoXianDto _e in _tWallYaoXian.YaoXianList)
                            {
                                if(_e.DeleteStatus==1)
                                {
                                    continue;
                                }
                                if (_e.GUID != _tyaoxian.GUID)
                                {
                                    if (_e.MarginFloor > _tyaoxian.MarginFloor &&
                                        _e.MarginFloor - _tyaoxian.MarginFloor < _zhijinWidth)
                                    {
                                        _zhijinWidth = (float)(_e.MarginFloor - _tyaoxian.MarginFloor);
                                    }
                                }
                            }
                            ShareMethods.AccordingLengWidthRefreshMesh(_surfaceObj, parms.Width, parms.Height,
                                _zhijinWidth/ShareMethods.exceptNum/ShareMethods.furnitureScale);
                            break;
                    }
                    #endregion
                    // Exactly one of _teture and _yaoxianTexture is set per case: floor and
                    // bodaxianfenqu use floor texture data, wall and yaoxianfenqu use wall-side
                    // data, and celling uses neither.
                    if (_surfaceObj != null)
                    {
                        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateCustomImageTo3D obj != null");
                        if (_surfaceObj.GetComponent<Renderer>() != null)
                        {
                            parms.UVRotate = _surfaceObj.GetComponent<Renderer>().material.mainTextureScale.x;
                        }
                        // Each call passes one command string: "0_" with the offset, "1_" with the
                        // size, "2_" with the angle. Offset and size are sent only when non-empty;
                        // the angle is always sent.
                        if (_teture != null)
                        {
                            //地面旋转角大小刷新uv

                            if (_teture.TexOffset != null && _teture.TexOffset.Length > 0)
                            {
                                ShareMethods.SetNewFloorUVMeshChange(_surfaceObj, "0_" + _teture.TexOffset);
                            }
                            if (_teture.TexSize != null && _teture.TexSize.Length > 0)
                            {
                                ShareMethods.SetNewFloorUVMeshChange(_surfaceObj, "1_" + _teture.TexSize);
                            }
                            // Angle is reapplied last, after offset and size.
                            ShareMethods.SetNewFloorUVMeshChange(_surfaceObj, "2_" + _teture.TexAngle);
                        }
                        if (_yaoxianTexture != null)
                        {
                            if (_yaoxianTexture.TexOffset != null && _yaoxianTexture.TexOffset.Length > 0)
                            {
                                ShareMethods.SetYaoxianUVMeshChange(_surfaceObj, "0_" + _yaoxianTexture.TexOffset);
                            }
                            if (_yaoxianTexture.TexSize != null && _yaoxianTexture.TexSize.Length > 0)
                            {
                                ShareMethods.SetYaoxianUVMeshChange(_surfaceObj, "1_" + _yaoxianTexture.TexSize);
                            }
                            ShareMethods.SetYaoxianUVMeshChange(_surfaceObj, "2_" + _yaoxianTexture.TexAngle);
                        }
                    }
                }
            }

            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateCustomImageTo3D download begin");
            // _tmpCreateGObj is the new quad in JuZhong mode or the surface in tiled mode.
            // DownLoadCustomTextureCallBack later puts the image on it.
            if (_tmpCreateGObj != null)
            {
                DownloadManage.downloadManage.downloadCustomTestureAsset2(cUserCustomImage.DownloadUrl,
                    DownLoadCustomTextureCallBack,
                    _tmpCreateGObj);
            }
            // The follow-up selection runs only for interactive placements, not when loading saved
            // data or when isSolution is set.
            if (!isSolution && !isCreateFromSaver)
            {
                CHouse3D.cHouse3D.TwoClickCustomImage(parms, 0);
            }
            // Once the image path has run, the shared pause flag is cleared, whether or not
            // geometry was built.
            ShareMethods.shareMethods.isPauseUnity = false;
            _lastCustomImage = parms;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateCustomImageTo3D download end");
    }
    /// <summary>
    /// Overload that narrows double sizes to float for the float version below.
    /// </summary>
    public void CreateCustomImageMeshUV_Center(GameObject meshObj, RoomWallDto _wall, HouseUsedCustomImage userCustomDto, double _width, double _height) { CreateCustomImageMeshUV_Center(meshObj, _wall, userCustomDto, (float)_width, (float)_height); }
    /// <summary>
    /// Builds a vertical quad for a centered image on a wall side. It is centered on the record's
    /// coordinate, oriented along the wall, and set just off the wall so it is not buried in it;
    /// then its UVs are re-tiled and its collider rebuilt.
    /// </summary>
    public void CreateCustomImageMeshUV_Center(GameObject meshObj, RoomWallDto _wall, HouseUsedCustomImage userCustomDto,
        float _width, float _height)
    {
        ShareMethods.shareMethods.AddLogStrMessage("CreateCustomImageMeshUV_Center  start");
        // MeshRenderer is added together with MeshFilter only when the filter is missing, so an
        // object with a filter is assumed to already render.
        if (meshObj.GetComponent<MeshFilter>() == null)
        {
            meshObj.AddComponent<MeshFilter>();
            meshObj.AddComponent<MeshRenderer>();
        }
        List<Vector3> _vertics = new List<Vector3>();
        // Stored width and height are divided by exceptNum and furnitureScale to get scene units.
        float _width_f = _width / ShareMethods.exceptNum/ShareMethods.furnitureScale;
        float _height_f = _height / ShareMethods.exceptNum/ShareMethods.furnitureScale;
        RoomPointDto _roomBeginPoint = null;
        RoomPointDto _roomEndPoint = null;

        // Wall endpoints give the wall's direction. If either endpoint is missing, both stay at
        // zero and the angle is computed from two zero vectors.
        ShareMethods.GetWallBeginAndEndPoint(_wall, out _roomBeginPoint, out _roomEndPoint);
        Vector2 wallPointBegin = Vector2.zero;
        Vector2 wallPointEnd = Vector2.zero;
        if (_roomBeginPoint != null && _roomEndPoint != null)
        {
            wallPointBegin = new Vector2((float)_roomBeginPoint.x, (float)_roomBeginPoint.y) / ShareMethods.exceptNum;
            wallPointEnd = new Vector2((float)_roomEndPoint.x, (float)_roomEndPoint.y) / ShareMethods.exceptNum;
        }
        float angle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(wallPointBegin, wallPointEnd);
        List<Vector3> _vertics_wai = new List<Vector3>();
        string[] _tmpCoordinate = userCustomDto.coordinate.Split('_');
        float _tmpX = float.Parse(_tmpCoordinate[0]);
        float _tmpY = float.Parse(_tmpCoordinate[1]);
        float _tmpZ = float.Parse(_tmpCoordinate[2]);
        // Corners sit around the center in the wall's vertical plane: 0 top +dir, 1 top −dir, 2
        // bottom −dir, 3 bottom +dir (0.017453292 converts degrees to radians). Angle 0, width 2,
        // height 1, center (0,1,0) gives (1,1.5,0), (−1,1.5,0), (−1,0.5,0), (1,0.5,0).
        _vertics_wai.Add(new Vector3(_tmpX+ Mathf.Cos(0.017453292f * angle) * _width_f / 2f, _tmpY+_height_f / 2f,
            _tmpZ + Mathf.Sin(0.017453292f * angle) * _width_f / 2f));
        _vertics_wai.Add(new Vector3(_tmpX - Mathf.Cos(0.017453292f * angle) * _width_f / 2f, _tmpY+_height_f / 2f,
            _tmpZ - Mathf.Sin(0.017453292f * angle) * _width_f / 2f));
        _vertics_wai.Add(new Vector3(_tmpX - Mathf.Cos(0.017453292f * angle) * _width_f / 2f, _tmpY-_height_f / 2f,
            _tmpZ - Mathf.Sin(0.017453292f * angle) * _width_f / 2f));
        _vertics_wai.Add(new Vector3(_tmpX + Mathf.Cos(0.017453292f * angle) * _width_f / 2f, _tmpY-_height_f / 2f,
            _tmpZ + Mathf.Sin(0.017453292f * angle) * _width_f / 2f));

        ShareMethods.shareMethods.AddLogStrMessage("CreateCustomImageMeshUV_Center  vercs = " + _vertics_wai[0] + " vercs[1]" + _vertics_wai[1] +
                                                   " vercs[2]" + _vertics_wai[2] + " vercs[3]" + _vertics_wai[3]);
        //根据墙的长宽得到外扩用的矩形的四个点
        Vector2[] wailaixianweiri_Wai = DrawRoomScript.drawRoomScript.shareMathD.getp(
            new Vector2(_vertics_wai[1].x, _vertics_wai[1].z),
            new Vector2(_vertics_wai[0].x, _vertics_wai[0].z), 0.022f);
        //获得两边的宽度值
        Vector2 f_f_Wai = (wailaixianweiri_Wai[0] + wailaixianweiri_Wai[1]) / 2;
        // getp widens the top edge by 0.022 into two candidate lines. The midpoint of result
        // points 0–1 and of points 3–2 marks each candidate, and the candidate whose midpoint is
        // farther from the wall's center line is used, which places the quad on the visible face.
        Vector2 f_t_Wai = (wailaixianweiri_Wai[3] + wailaixianweiri_Wai[2]) / 2;
        //假如(A_p2 - A_p4).magnitude大于（A_p1 - A_p3).magnitude的话，那么这个墙就是边墙。
        //面对p1 p3的内墙灰显示
        if (DrawRoomScript.drawRoomScript.shareMathD.GetMinDistance(wallPointBegin, wallPointEnd, f_f_Wai) >
            DrawRoomScript.drawRoomScript.shareMathD.GetMinDistance(wallPointBegin, wallPointEnd, f_t_Wai))
        {
            // Top vertices take the top corners' height, so the result holds indices 0 and 1 on
            // the top edge.
            _vertics.Add(new Vector3(wailaixianweiri_Wai[1].x, _vertics_wai[0].y, wailaixianweiri_Wai[1].y));
            _vertics.Add(new Vector3(wailaixianweiri_Wai[0].x, _vertics_wai[0].y, wailaixianweiri_Wai[0].y));
        }
        else
        {
            _vertics.Add(new Vector3(wailaixianweiri_Wai[2].x, _vertics_wai[0].y, wailaixianweiri_Wai[2].y));
            _vertics.Add(new Vector3(wailaixianweiri_Wai[3].x, _vertics_wai[0].y, wailaixianweiri_Wai[3].y));
        }


        //根据墙的长宽得到外扩用的矩形的四个点
        wailaixianweiri_Wai = DrawRoomScript.drawRoomScript.shareMathD.getp(new Vector2(_vertics_wai[3].x, _vertics_wai[3].z),
            new Vector2(_vertics_wai[2].x, _vertics_wai[2].z), 0.022f);
        //获得两边的宽度值
        f_f_Wai = (wailaixianweiri_Wai[0] + wailaixianweiri_Wai[1]) / 2;
        // The bottom edge is widened and tested the same way, independently of the top edge, and
        // gives indices 2 and 3.
        f_t_Wai = (wailaixianweiri_Wai[3] + wailaixianweiri_Wai[2]) / 2;
        //假如(A_p2 - A_p4).magnitude大于（A_p1 - A_p3).magnitude的话，那么这个墙就是边墙。
        if (DrawRoomScript.drawRoomScript.shareMathD.GetMinDistance(wallPointBegin, wallPointEnd, f_f_Wai) >
            DrawRoomScript.drawRoomScript.shareMathD.GetMinDistance(wallPointBegin, wallPointEnd, f_t_Wai))
        {
            _vertics.Add(new Vector3(wailaixianweiri_Wai[1].x, _vertics_wai[2].y, wailaixianweiri_Wai[1].y));
            _vertics.Add(new Vector3(wailaixianweiri_Wai[0].x, _vertics_wai[2].y, wailaixianweiri_Wai[0].y));
        }
        else
        {
            _vertics.Add(new Vector3(wailaixianweiri_Wai[2].x, _vertics_wai[2].y, wailaixianweiri_Wai[2].y));
            _vertics.Add(new Vector3(wailaixianweiri_Wai[3].x, _vertics_wai[2].y, wailaixianweiri_Wai[3].y));
        }


        //用来构成渲染时的最终三角结的点集合
        List<int> meshints = new List<int>();
        // Names containing "_A" get winding 0-1-2 / 0-2-3. Every other name, "_B" included, gets
        // the reversed order, so the quad faces the other side of the wall.
        if(userCustomDto.WallMeshName.Contains("_A"))
        {
            //点的排序，具体的排序将点设置成绕状态 间接形成一个面（A面为顺时针） （B面为逆时针）
            //第一个三角形
            meshints.Add(0);
            meshints.Add(1);
            meshints.Add(2);
            //第二个三角形
            meshints.Add(0);
            meshints.Add(2);
            meshints.Add(3);
        }
        else
        {
            //点的排序，具体的排序将点设置成绕状态 间接形成一个面（A面为顺时针） （B面为逆时针）
            //第一个三角形
            meshints.Add(2);
            meshints.Add(1);
            meshints.Add(0);
            //第二个三角形
            meshints.Add(3);
            meshints.Add(2);
            meshints.Add(0);
        }

        Vector3[] _meshvertics = new Vector3[_vertics.Count];
        Vector2[] _newUvs = new Vector2[_vertics.Count];
        //最终的三角结数据集合
        ShareMethods.shareMethods.AddLogStrMessage("CreateCustomImageMeshUV_Center  1");
        int[] _vertx2 = new int[meshints.Count];
        for (int i = 0; i < _meshvertics.Length; i++)
        {
            _meshvertics[i].x = _vertics[i].x;
            _meshvertics[i].y = _vertics[i].y;
            _meshvertics[i].z = _vertics[i].z;
            // Initial UVs are the vertices' world x and y; AccordingLengWidthRefreshMesh is then
            // called with the image size to re-tile the mesh.
            _newUvs[i] = new Vector2(_vertics[i].x, _vertics[i].y);
        }
        for (int a = 0; a < meshints.Count; a++)
        {
            _vertx2[a] = meshints[a];
        }
        MeshFilter _meshFilter = null;
        _meshFilter = meshObj.GetComponent<MeshFilter>();
        _meshFilter.mesh = ShareMethods.DrawMesh(_meshvertics, _newUvs, _vertx2);
        ShareMethods.shareMethods.AddLogStrMessage("CreateCustomImageMeshUV_Center  2");
        // The re-tile call gets width, height and the height in scene units.
        ShareMethods.AccordingLengWidthRefreshMesh(meshObj, _width, _height,
            _height / ShareMethods.exceptNum/ShareMethods.furnitureScale);
        // Every existing MeshCollider is removed and a new one added, so picking follows the new
        // mesh rather than an old one.
        MeshCollider[] _meshColliders = meshObj.GetComponents<MeshCollider>();
        if (_meshColliders.Length > 0)
        {
            foreach (MeshCollider _collider in _meshColliders)
            {
                Destroy(_collider);
            }
            meshObj.AddComponent<MeshCollider>();
        }
        else
            meshObj.AddComponent<MeshCollider>();
        
        GameObject tmpCurrWallObject = CHouse3D.cHouse3D.GetCustomCurrentWallObj(userCustomDto);
        // The quad's texture scale is copied from the surface the record belongs to, looked up
        // again through GetCustomCurrentWallObj.
        meshObj.GetComponent<Renderer>().material.mainTextureScale=tmpCurrWallObject.GetComponent<Renderer>().material.mainTextureScale;
        ShareMethods.shareMethods.AddLogStrMessage("CreateCustomImageMeshUV_Center  end");
    }


    /// <summary>
    /// Overload that narrows double sizes to float for the float version below.
    /// </summary>
    public void CreateCustomImageMeshUV_FloorCenter(GameObject meshObj, HouseUsedCustomImage userCustomDto, double _width, double _height, bool isFloor) { CreateCustomImageMeshUV_FloorCenter(meshObj, userCustomDto, (float)_width, (float)_height, isFloor); }
    /// <summary>
    /// Builds a horizontal quad for a centered image on a floor, ceiling or floor zone, centered on
    /// the record's x and z. The stored y is ignored; the height comes from isFloor.
    /// </summary>
    public void CreateCustomImageMeshUV_FloorCenter(GameObject meshObj, HouseUsedCustomImage userCustomDto,
        float _width, float _height, bool isFloor)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateCustomImageMeshUV_FloorCenter  start");
        // The room is the one currently clicked, not one looked up from the record, and only its
        // height is used (for ceilings).
        RoomDto _w_roomD = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
        if (meshObj.GetComponent<MeshFilter>() == null)
        {
            meshObj.AddComponent<MeshFilter>();
            meshObj.AddComponent<MeshRenderer>();
        }
        
        // Floors sit 0.011 above zero and ceilings 0.001 below the room height, so the quad does
        // not lie in the same plane as the surface it covers.
        float y = 0.011f;
        if (!isFloor)
        {
            y = ShareMethods.returnRoomHeight(_w_roomD) - 0.001f;
        }

        //外扩vector3点集合
        List<Vector3> _vertics_wai = new List<Vector3>();
        string[] _tmpCoordinate = userCustomDto.coordinate.Split('_');
        float _tmpX = float.Parse(_tmpCoordinate[0]);
        float _tmpZ = float.Parse(_tmpCoordinate[2]);
        // Axis-aligned corners in x and z: 0 (−w,−h), 1 (+w,−h), 2 (+w,+h), 3 (−w,+h). With center
        // x 2, z 3, size 1000×500 and an assumed factor of 1000: (1.5,2.75), (2.5,2.75),
        // (2.5,3.25), (1.5,3.25).
        _vertics_wai.Add(new Vector3(_tmpX - _width / ShareMethods.exceptNum/ShareMethods.furnitureScale/2f, y,
            _tmpZ -_height / ShareMethods.exceptNum/ShareMethods.furnitureScale/2f));
        _vertics_wai.Add(new Vector3(_tmpX + _width / ShareMethods.exceptNum/ShareMethods.furnitureScale/2f, y,
            _tmpZ -_height / ShareMethods.exceptNum/ShareMethods.furnitureScale/2f));
        _vertics_wai.Add(new Vector3(_tmpX + _width / ShareMethods.exceptNum/ShareMethods.furnitureScale/2f, y,
            _tmpZ+_height / ShareMethods.exceptNum/ShareMethods.furnitureScale/2f));
        _vertics_wai.Add(new Vector3(_tmpX - _width / ShareMethods.exceptNum/ShareMethods.furnitureScale/2f, y,
            _tmpZ+_height / ShareMethods.exceptNum/ShareMethods.furnitureScale/2f));
        //用来构成渲染时的最终三角结的点集合
        List<int> meshints = new List<int>();
        // Seen from above, 2-1-0 runs clockwise and so faces up for floors. Ceilings use 0-1-2,
        // which faces down toward a viewer inside the room.
        if (isFloor)
        {
            //点的排序，具体的排序将点设置成绕状态 间接形成一个面（A面为顺时针） （B面为逆时针）
            //第一个三角形
            meshints.Add(2);
            meshints.Add(1);
            meshints.Add(0);
            //第二个三角形
            meshints.Add(3);
            meshints.Add(2);
            meshints.Add(0);
        }
        else
        {
            meshints.Add(0);
            meshints.Add(1);
            meshints.Add(2);
            //第二个三角形
            meshints.Add(0);
            meshints.Add(2);
            meshints.Add(3);
        }
        
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateCustomImageMeshUV_FloorCenter  1");
        Vector3[] _meshvertics = new Vector3[_vertics_wai.Count];
        Vector2[] _newUvs = new Vector2[_vertics_wai.Count];
        //最终的三角结数据集合
        int[] _vertx2 = new int[meshints.Count];
        for (int i = 0; i < _meshvertics.Length; i++)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateCustomImageMeshUV_FloorCenter  meshP[i] = "+_vertics_wai[i]);
            _meshvertics[i].x = _vertics_wai[i].x;
            _meshvertics[i].y = _vertics_wai[i].y;
            _meshvertics[i].z = _vertics_wai[i].z;
            // UVs come from world x and z; callers re-tile afterwards with Refresh3DFloorMesh.
            _newUvs[i] = new Vector2(_vertics_wai[i].x, _vertics_wai[i].z);
        }
        for (int a = 0; a < meshints.Count; a++)
        {
            _vertx2[a] = meshints[a];
        }
        MeshFilter _meshFilter = null;
        _meshFilter = meshObj.GetComponent<MeshFilter>();
        _meshFilter.mesh = ShareMethods.DrawMesh(_meshvertics, _newUvs, _vertx2);
        // Colliders are replaced as in the wall version, so the new collider matches the rebuilt
        // quad.
        MeshCollider[] _meshColliders = meshObj.GetComponents<MeshCollider>();
        if (_meshColliders.Length > 0)
        {
            foreach (MeshCollider _collider in _meshColliders)
            {
                Destroy(_collider);
            }
            meshObj.AddComponent<MeshCollider>();
        }
        else
            meshObj.AddComponent<MeshCollider>();
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateCustomImageMeshUV_FloorCenter  end");
    }
    /// <summary>
    /// Builds a wall-side mesh from four given corners (0,1 top, 2,3 bottom), moved just off the
    /// wall. Every door, window or hole on that side is cut out as a gap, leaving wall pieces above
    /// and below each opening.
    /// </summary>
    public void CreateCustomImageMeshUV(GameObject meshObj, RoomWallDto _wall, RoomWallUserCustomImage userCustomDto,
        Vector3[] vercs, float _width, float _height)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateCustomImageMeshUV  start");
        // The room comes from the wall's RoomDtoGuid and is used for its height in the cut-outs
        // and the final re-tile.
        RoomDto _w_roomD = ShareMethods.GetRoomDtoDataByGUID(_wall.RoomDtoGuid);
        if (meshObj.GetComponent<MeshFilter>() == null)
        {
            meshObj.AddComponent<MeshFilter>();
            meshObj.AddComponent<MeshRenderer>();
        }

        //外扩vector3点集合
        List<Vector3> _vertics_wai = new List<Vector3>();
        // The given corners are only logged; geometry is rebuilt from them below.
        for (int i = 0; i < vercs.Length; i++)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateCustomImageMeshUV  vercs[i] = "+vercs[i]);
        }

        //根据墙的长宽得到外扩用的矩形的四个点
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateCustomImageMeshUV  1");
        // Same side test as CreateCustomImageMeshUV_Center, with a smaller 0.001 widening.
        Vector2[] wailaixianweiri_Wai = DrawRoomScript.drawRoomScript.shareMathD.getp(
            new Vector2(vercs[1].x, vercs[1].z),
            new Vector2(vercs[0].x, vercs[0].z), 0.001f);
        RoomPointDto _roomBeginPoint = null;
        RoomPointDto _roomEndPoint = null;
        ShareMethods.GetWallBeginAndEndPoint(_wall, out _roomBeginPoint, out _roomEndPoint);
        // Both endpoints are used directly here, without the null check done in the centered
        // version.
        Vector2 wallPointBegin = new Vector2((float)_roomBeginPoint.x, (float)_roomBeginPoint.y) / ShareMethods.exceptNum;
        Vector2 wallPointEnd = new Vector2((float)_roomEndPoint.x, (float)_roomEndPoint.y) / ShareMethods.exceptNum;
        //获得两边的宽度值
        Vector2 f_f_Wai = (wailaixianweiri_Wai[0] + wailaixianweiri_Wai[1]) / 2;
        Vector2 f_t_Wai = (wailaixianweiri_Wai[3] + wailaixianweiri_Wai[2]) / 2;
        //假如(A_p2 - A_p4).magnitude大于（A_p1 - A_p3).magnitude的话，那么这个墙就是边墙。
        //面对p1 p3的内墙灰显示
        if (DrawRoomScript.drawRoomScript.shareMathD.GetMinDistance(wallPointBegin, wallPointEnd, f_f_Wai) >
            DrawRoomScript.drawRoomScript.shareMathD.GetMinDistance(wallPointBegin, wallPointEnd, f_t_Wai))
        {
            // Indices 0,1 form the top edge at vercs[0]'s height and 2,3 the bottom edge at
            // vercs[2]'s height. The cut-out code below measures along 0→1 and 3→2.
            _vertics_wai.Add(new Vector3(wailaixianweiri_Wai[1].x, vercs[0].y, wailaixianweiri_Wai[1].y));
            _vertics_wai.Add(new Vector3(wailaixianweiri_Wai[0].x, vercs[0].y, wailaixianweiri_Wai[0].y));
        }
        else
        {
            _vertics_wai.Add(new Vector3(wailaixianweiri_Wai[2].x, vercs[0].y, wailaixianweiri_Wai[2].y));
            _vertics_wai.Add(new Vector3(wailaixianweiri_Wai[3].x, vercs[0].y, wailaixianweiri_Wai[3].y));
        }

        //根据墙的长宽得到外扩用的矩形的四个点
        wailaixianweiri_Wai = DrawRoomScript.drawRoomScript.shareMathD.getp(new Vector2(vercs[3].x, vercs[3].z),
            new Vector2(vercs[2].x, vercs[2].z), 0.001f);
        //获得两边的宽度值
        f_f_Wai = (wailaixianweiri_Wai[0] + wailaixianweiri_Wai[1]) / 2;
        f_t_Wai = (wailaixianweiri_Wai[3] + wailaixianweiri_Wai[2]) / 2;
        //假如(A_p2 - A_p4).magnitude大于（A_p1 - A_p3).magnitude的话，那么这个墙就是边墙。
        if (DrawRoomScript.drawRoomScript.shareMathD.GetMinDistance(wallPointBegin, wallPointEnd, f_f_Wai) >
            DrawRoomScript.drawRoomScript.shareMathD.GetMinDistance(wallPointBegin, wallPointEnd, f_t_Wai))
        {
            _vertics_wai.Add(new Vector3(wailaixianweiri_Wai[1].x, vercs[2].y, wailaixianweiri_Wai[1].y));
            _vertics_wai.Add(new Vector3(wailaixianweiri_Wai[0].x, vercs[2].y, wailaixianweiri_Wai[0].y));
        }
        else
        {
            _vertics_wai.Add(new Vector3(wailaixianweiri_Wai[2].x, vercs[2].y, wailaixianweiri_Wai[2].y));
            _vertics_wai.Add(new Vector3(wailaixianweiri_Wai[3].x, vercs[2].y, wailaixianweiri_Wai[3].y));
        }


        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateCustomImageMeshUV  2");
        //用来构成渲染时的最终三角结的点集合
        List<int> meshints = new List<int>();
        bool IsCreateDoorOrWall = false;
        // Any non-null opening list enters this block, even an empty one. The openings for the
        // side come from GetDoorWinListByWall, with true for "WallMesh_A" and false for
        // "WallMesh_B".
        if (_wall.WallDoorList != null ||
            _wall.WallWindowList != null ||
            _wall.WallHoleList != null)
        {
            List<MyDoorWinInWall> _doorswInwall = null;
            if (userCustomDto.WallMeshName == "WallMesh_A")
            {
                CHouse3D.cHouse3D.GetDoorWinListByWall(_wall, out _doorswInwall, true);
            }
            else if (userCustomDto.WallMeshName == "WallMesh_B")
            {
                CHouse3D.cHouse3D.GetDoorWinListByWall(_wall, out _doorswInwall, false);
            }

            // Cutting applies only when at least one opening exists; otherwise the plain quad at
            // the end is used.
            if (_doorswInwall.Count > 0)
            {
                IsCreateDoorOrWall = true;
            }
            // urbootmdex and _ceilBottomIndex are the top and bottom vertices where the next wall
            // strip starts: the left corners 0 and 3 at first, and after each opening its right
            // edge.
            int urbootmdex = 0;
            int _ceilBottomIndex = 3;
            for (int i = 0; i < _doorswInwall.Count; i++)
            {
                MyDoorWinInWall _tmpWallDW = _doorswInwall[i];
                float doorwide = 0;
                float realDooHigh = 0;
                float wallhigh = 0;
                if (_tmpWallDW._myDoor != null)
                {
                    // realSize is split on '_' with index 0 as width and index 2 as height, both
                    // divided by furnitureScale and exceptNum; marginFloor divided by exceptNum
                    // gives the opening's bottom. "800_120_2000" with an assumed combined factor
                    // of 1000 gives width 0.8 and height 2.0.
                    string[] _tmpD2D = _tmpWallDW._myDoor.realSize.Split('_');
                    doorwide = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(_tmpD2D[0]) /ShareMethods.furnitureScale/
                               ShareMethods.exceptNum;
                    realDooHigh = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(_tmpD2D[2]) /ShareMethods.furnitureScale/
                                  ShareMethods.exceptNum;
                    wallhigh = (float)_tmpWallDW._myDoor.marginFloor / ShareMethods.exceptNum;


                }
                else if (_tmpWallDW._myWin != null)
                {
                    string[] _tmpD2D = _tmpWallDW._myWin.realSize.Split('_');
                    doorwide = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(_tmpD2D[0]) /ShareMethods.furnitureScale/
                               ShareMethods.exceptNum;
                    realDooHigh = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(_tmpD2D[2]) /ShareMethods.furnitureScale/
                                  ShareMethods.exceptNum;
                    wallhigh = (float)_tmpWallDW._myWin.marginFloor / ShareMethods.exceptNum;
                }
                else if (_tmpWallDW._myHole != null)
                {
                    string[] _tmpD2D = _tmpWallDW._myHole.realSize.Split('_');
                    doorwide = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(_tmpD2D[0]) /ShareMethods.furnitureScale/
                               ShareMethods.exceptNum;
                    realDooHigh = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(_tmpD2D[2]) /ShareMethods.furnitureScale/
                                  ShareMethods.exceptNum;
                    wallhigh = (float)_tmpWallDW._myHole.marginFloor / ShareMethods.exceptNum;
                }
                // marginLeft is the opening's center along the wall; half the width either side
                // gives its left and right edges. Center 2.0 and width 0.8 give 1.6 and 2.4.
                float leftFront = (float)_tmpWallDW.marginLeft / ShareMethods.exceptNum - doorwide / 2f;
                float leftBack = (float)_tmpWallDW.marginLeft / ShareMethods.exceptNum + doorwide / 2f;


                // Left-edge points are taken at leftFront along the top edge from vertex 0 and
                // along the bottom edge from vertex 3.
                Vector3 _leftTop =
                    DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPoint(_vertics_wai[0],
                        _vertics_wai[1], leftFront);
                Vector3 _leftBottom =
                    DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPoint(_vertics_wai[3],
                        _vertics_wai[2], leftFront);
                _vertics_wai.Add(_leftTop);
                _vertics_wai.Add(_leftBottom);
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateCustomImageMeshUV  leftTop = " + _leftTop + " leftBottom = " + _leftBottom);
                // Two triangles fill the wall between the previous right edge and this opening's
                // left edge, using the two points just added.
                meshints.Add(urbootmdex);
                meshints.Add(_vertics_wai.Count - 2);
                meshints.Add(_vertics_wai.Count - 1);
                meshints.Add(urbootmdex);
                meshints.Add(_vertics_wai.Count - 1);
                meshints.Add(_ceilBottomIndex);

                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateCustomImageMeshUV  3");
                int _bli = _vertics_wai.Count - 2;
                int _bli_2 = _vertics_wai.Count - 1;
                // A piece above the opening is added only when more than 0.01 of wall remains
                // above its top. Its lower edge sits at the top height minus that remainder: room
                // 2.8 and an opening top at 2.1 put it at 2.1 when the top edge is at 2.8.
                if (ShareMethods.returnRoomHeight(_w_roomD) - (realDooHigh + wallhigh) > 0.01f)
                {
                    float _toph_biggest = _vertics_wai[0].y -
                                          (ShareMethods.returnRoomHeight(_w_roomD) - (realDooHigh + wallhigh));
                    Vector3 _topMesh_TopRight =
                        DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPoint(_vertics_wai[0],
                            _vertics_wai[1], leftBack);
                    Vector3 _topMesh_BottomRight =
                        DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPoint(_vertics_wai[3],
                            _vertics_wai[2], leftBack);
                    _topMesh_BottomRight.y = _toph_biggest;
                    Vector3 _topMesh_BottomLeft =
                        DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPoint(_vertics_wai[0],
                            _vertics_wai[1], leftFront);
                    _topMesh_BottomLeft.y = _toph_biggest;
                    _vertics_wai.Add(_topMesh_TopRight);
                    _vertics_wai.Add(_topMesh_BottomRight);
                    _vertics_wai.Add(_topMesh_BottomLeft);

                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateCustomImageMeshUV  1 topMesh_TopRight = " + _topMesh_TopRight + " topMesh_BottomRight = " + _topMesh_BottomRight + " topMesh_BottomLeft = " + _topMesh_BottomLeft);
                    meshints.Add(_bli);
                    meshints.Add(_vertics_wai.Count - 3);
                    meshints.Add(_vertics_wai.Count - 2);
                    meshints.Add(_bli);
                    meshints.Add(_vertics_wai.Count - 2);
                    meshints.Add(_vertics_wai.Count - 1);
                    urbootmdex = _vertics_wai.Count - 3;
                }
                else
                {
                    // With no wall above, only the top-right point is added so the next strip can
                    // start from it.
                    Vector3 _topMesh_TopRight =
                        DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPoint(_vertics_wai[0],
                            _vertics_wai[1], leftBack);
                    _vertics_wai.Add(_topMesh_TopRight);
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateCustomImageMeshUV 2 topMesh_TopRight = " + _topMesh_TopRight);
                    urbootmdex = _vertics_wai.Count - 1;
                }
                // A piece below the opening is added when its bottom is more than 0.01 above the
                // floor. Its upper edge is placed at the height wallhigh, and its bottom-right
                // corner becomes the next strip's bottom start.
                if (wallhigh > 0.01f)
                {
                    float _downh_biggest = wallhigh;
                    Vector3 _bottomMesh_TopLeft =
                        DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPoint(_vertics_wai[3],
                            _vertics_wai[2], leftFront);
                    _bottomMesh_TopLeft.y = _downh_biggest;
                    Vector3 _bottomMesh_TopRight =
                        DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPoint(_vertics_wai[3],
                            _vertics_wai[2], leftBack);
                    _bottomMesh_TopRight.y = _downh_biggest;
                    Vector3 _bottomMesh_BottomRight =
                        DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPoint(_vertics_wai[3],
                            _vertics_wai[2], leftBack);
                    _vertics_wai.Add(_bottomMesh_TopLeft);
                    _vertics_wai.Add(_bottomMesh_TopRight);
                    _vertics_wai.Add(_bottomMesh_BottomRight);
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateCustomImageMeshUV  3 bottomMesh_TopLeft = " + _bottomMesh_TopLeft + " bottomMesh_TopRight = " + _bottomMesh_TopRight + " bottomMesh_BottomRight = " + _bottomMesh_BottomRight);


                    meshints.Add(_vertics_wai.Count - 3);
                    meshints.Add(_vertics_wai.Count - 2);
                    meshints.Add(_vertics_wai.Count - 1);
                    meshints.Add(_vertics_wai.Count - 3);
                    meshints.Add(_vertics_wai.Count - 1);
                    meshints.Add(_bli_2);
                    _ceilBottomIndex = _vertics_wai.Count - 1;
                }
                else
                {
                    Vector3 _bottomMesh_BottomRight =
                        DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPoint(_vertics_wai[3],
                            _vertics_wai[2], leftBack);
                    _vertics_wai.Add(_bottomMesh_BottomRight);
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateCustomImageMeshUV 4 bottomMesh_BottomRight = " + _bottomMesh_BottomRight);
                    _ceilBottomIndex = _vertics_wai.Count - 1;
                }
                // After the last opening, the strip from its right edge to corners 1 and 2 closes
                // the wall.
                if (i + 1 == _doorswInwall.Count)
                {
                    //第一个三角形
                    meshints.Add(urbootmdex);
                    meshints.Add(1);
                    meshints.Add(2);
                    //第二个三角形
                    meshints.Add(urbootmdex);
                    meshints.Add(2);
                    meshints.Add(_ceilBottomIndex);
                }
            }
        }
        // Without openings, the four corners form one quad.
        if (!IsCreateDoorOrWall)
        {
            //最后的几个点
            //点的排序，具体的排序将点设置成绕状态 间接形成一个面（A面为顺时针） （B面为逆时针）
            //第一个三角形
            meshints.Add(0);
            meshints.Add(1);
            meshints.Add(2);
            //第二个三角形
            meshints.Add(0);
            meshints.Add(2);
            meshints.Add(3);
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateCustomImageMeshUV  4");
        Vector3[] _meshvertics = new Vector3[_vertics_wai.Count];
        Vector2[] _newUvs = new Vector2[_vertics_wai.Count];
        //最终的三角结数据集合
        int[] _vertx2 = new int[meshints.Count];
        for (int i = 0; i < _meshvertics.Length; i++)
        {
            _meshvertics[i].x = _vertics_wai[i].x;
            _meshvertics[i].y = _vertics_wai[i].y;
            _meshvertics[i].z = _vertics_wai[i].z;
            // UVs are world x and y before the re-tile call below.
            _newUvs[i] = new Vector2(_vertics_wai[i].x, _vertics_wai[i].y);
        }
        for (int a = 0; a < meshints.Count; a++)
        {
            _vertx2[a] = meshints[a];
        }

        MeshFilter _meshFilter = null;
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateCustomImageMeshUV  5");
        _meshFilter = meshObj.GetComponent<MeshFilter>();
        _meshFilter.mesh = ShareMethods.DrawMesh(_meshvertics, _newUvs, _vertx2);
        // One collider is replaced here, and the re-tile afterwards uses the room height.
        if (meshObj.GetComponent<MeshCollider>() != null)
        {
            Destroy(meshObj.GetComponent<MeshCollider>());
            meshObj.AddComponent<MeshCollider>();
        }
        else
            meshObj.AddComponent<MeshCollider>();
        ShareMethods.AccordingLengWidthRefreshMesh(meshObj, _width, _height, ShareMethods.returnRoomHeight(_w_roomD));
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateCustomImageMeshUV  end");
    }

    /// <summary>
    /// 找到墙体已经门窗的二级目录obj
    /// </summary>
    /// <param name="wallname"></param>
    /// <param name="wallchildname"></param>
    /// <returns>The wall child object.</returns>
    public GameObject returnWallChildObj(string wallname, string wallchildname)
    {
        // Returns the first direct child named wallchildname exactly, under the first wall object
        // in CHouse3D.all3DWallParent whose name contains wallname; returns null when none
        // matches.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("returnWallChildObj  start");
        foreach (GameObject _wallObj in CHouse3D.all3DWallParent)
        {
            if (_wallObj.name.Contains(wallname))
            {
                for (int i = 0; i < _wallObj.transform.childCount; i++)
                {
                    if (_wallObj.transform.GetChild(i).name == wallchildname)
                    {
                        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DownLoadCustomTextureCallBack return ");
                        return _wallObj.transform.GetChild(i).gameObject;
                    }
                }
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("returnWallChildObj  end");
        return null;
    }

    /// <summary>
    /// Download callback for custom images. It applies the texture, makes the object the current
    /// choice, and copies the texture to the 2D floor when the target is a Floor-tagged surface.
    /// </summary>
    public void DownLoadCustomTextureCallBack(Texture2D tex, GameObject obj)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DownLoadCustomTextureCallBack  start");
        if (tex != null && obj != null)
        {
            obj.GetComponent<Renderer>().material.mainTexture = tex;
            CHouse3D.cHouse3D.currentChooseProduct = obj;
            // Only tiled floor images target the floor itself; centered quads carry the
            // CustomImage tag, so they never reach this branch.
            if (obj.CompareTag("Floor"))
            {
                RoomDto _cFloor = ShareMethods.GetRoomDtoDataByGUID(obj.name);
                if (_cFloor != null)
                {
                    GameObject _2dFloorObj = ShareMethods.GetFloorGObj(_cFloor.gUID);
                    if (_2dFloorObj != null)
                    {ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DownLoadCustomTextureCallBack  _2dFloorObj != null");
                        _2dFloorObj.GetComponent<Renderer>().material = GlobalObject.defWallMat;
                        _2dFloorObj.GetComponent<Renderer>().material.mainTexture = tex; 
                    }
                }
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DownLoadCustomTextureCallBack  end");
    }

    /// <summary>
    /// Coroutine that applies a TiJiaoXian or DingXian product to the wall side under the pointer.
    /// It reuses or creates the strip object, updates the wall data and undo history, and then
    /// downloads the texture onto the strip.
    /// </summary>
    IEnumerator CreateTiJiaoXianAndDingXian(Vector2 pos, Products proLocal)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateTiJiaoXianAndDingXian  start");
        // The first request passes no callback and no target object; the request that applies the
        // texture follows later.
        DownloadManage.downloadManage.downloadTestureAsset2(proLocal.FloorTexturedownloadURL, 0, null,
            0, null, 0, null, null, proLocal);
        Ray ray = GlobalObject.camera3D.ScreenPointToRay(pos);
        bool isAlertDontAdd = true;
        RaycastHit hit;
        // Only the nearest hit is used; the hit's parent is expected to be the wall object, whose
        // name is the wall's gUID.
        if (Physics.Raycast(ray, out hit))
        {
            GameObject floorObj = hit.transform.gameObject;
            floorObj.GetComponent<Renderer>().material.color = oldColor;
            RoomWallDto wall = ShareMethods.GetWallDataByGUID(floorObj.transform.parent.name);

            // TypeManager.checkType decides whether the product fits the hit surface's tag. A
            // mismatch leaves isAlertDontAdd true, which is reported at the end.
            if (TypeManager.checkType(proLocal.proSort, floorObj.tag.ToLower(), string.Empty))
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateTiJiaoXianAndDingXian  proLocal.proSort = " + proLocal.proSort + " floorObj.name = " + floorObj.name);
                isAlertDontAdd = false;
                GameObject _createGObj = null;
                string _name = null;
                // The key is wall gUID plus "_a" or "_b", taken from the hit mesh name and
                // compared case-insensitively as a substring of strip names.
                if (floorObj.name.ToLower().Contains("_a"))
                {
                    _name = wall.gUID + "_a";
                }
                else if (floorObj.name.ToLower().Contains("_b"))
                {
                    _name = wall.gUID + "_b";
                }
                // The first strip whose name contains the key is reused, so each wall side has at
                // most one strip of each kind through this path.
                if (proLocal.proSort == ProduceSortList.defaultTiJiaoXian)
                {
                    for (int i = 0; i < GlobalObject.tijiaoxianParent.transform.childCount; i++)
                    {
                        GameObject tiJiaoXianObj = GlobalObject.tijiaoxianParent.transform.GetChild(i).gameObject;
                        if (tiJiaoXianObj.name.ToLower().Contains(_name.ToLower()))
                        {
                            _createGObj = tiJiaoXianObj;
                            break;
                        }
                    }
                }
                else if (proLocal.proSort == ProduceSortList.defaultDingXian)
                {
                    for (int i = 0; i < GlobalObject.dingxianParent.transform.childCount; i++)
                    {
                        GameObject dingXianObj = GlobalObject.dingxianParent.transform.GetChild(i).gameObject;
                        if (dingXianObj.name.ToLower().Contains(_name.ToLower()))
                        {
                            _createGObj = dingXianObj;
                            break;
                        }
                    }
                }
                if (_createGObj == null)
                {
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateTiJiaoXianAndDingXian  createGObj == null");
                    if (proLocal.proSort == ProduceSortList.defaultTiJiaoXian)
                    {
                        // The room's stored height wins when positive; otherwise 10 is used and
                        // written back. A room with 0 gets 10 and stores it, one with 120 uses
                        // 120.
                        int _jaioxianHeight = 10;
                        RoomDto _roomDto = ShareMethods.GetWallMeshInRoom(wall, floorObj);
                        if (_roomDto.tiJiaoXianHeight > 0)
                        {
                            _jaioxianHeight = _roomDto.tiJiaoXianHeight;
                        }
                        else
                        {
                            _roomDto.tiJiaoXianHeight = _jaioxianHeight;
                        }
                        CreateTiJiaoXianGObj(wall, _name, floorObj, proLocal, _jaioxianHeight, out _createGObj, true);
                    }
                    else if (proLocal.proSort == ProduceSortList.defaultDingXian)
                    {
                        int _jaioxianHeight = 10;
                        RoomDto _roomDto = ShareMethods.GetWallMeshInRoom(wall, floorObj);
                        if (_roomDto.dingXianheight > 0)
                        {
                            _jaioxianHeight = _roomDto.dingXianheight;
                        }
                        else
                        {
                            _roomDto.dingXianheight = _jaioxianHeight;
                        }
                        CreateDingXianGObj(wall, _name, floorObj, proLocal, _jaioxianHeight, out _createGObj, true);
                    }
                }
                else
                {
                    //判断该物体使用的商品和当前啊够用的商品不一致时 将自身的商品ID变化并进行撤销控制
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateTiJiaoXianAndDingXian  4");
                    // For an existing strip only the product changes, and an undo step is recorded
                    // only when the product id actually differs.
                    if (proLocal.proSort == ProduceSortList.defaultTiJiaoXian)
                    {
                        if (floorObj.name.ToLower().Contains("_a"))
                        {
                            if (wall.WallMeshATiJiaoXianID != proLocal.ID)
                            {
                                CHous3D_UndoAndRedo.Instance.fnSertPosAndRotData(
                                    UndoOrRedoType.ChangeMeshATiJiaoXianTexture, wall, null, null, null, null,
                                    null, null, null);
                            }
                            wall.WallMeshATiJiaoXianID = proLocal.ID;
                        }
                        else if (floorObj.name.ToLower().Contains("_b"))
                        {
                            if (wall.WallMeshBTiJiaoXianID != proLocal.ID)
                            {
                                CHous3D_UndoAndRedo.Instance.fnSertPosAndRotData(
                                    UndoOrRedoType.ChangeMeshBTiJiaoXianTexture, wall, null, null, null, null,
                                    null, null, null);
                            }
                            wall.WallMeshBTiJiaoXianID = proLocal.ID;
                        }
                    }
                    else if (proLocal.proSort == ProduceSortList.defaultDingXian)
                    {
                        if (floorObj.name.ToLower().Contains("_a"))
                        {
                            if (wall.WallMeshADingXianID != proLocal.ID)
                            {
                                CHous3D_UndoAndRedo.Instance.fnSertPosAndRotData(
                                    UndoOrRedoType.ChangeMeshADingXianTexture, wall, null, null, null, null,
                                    null, null, null);
                            }
                            wall.WallMeshADingXianID = proLocal.ID;
                        }
                        else if (floorObj.name.ToLower().Contains("_b"))
                        {
                            if (wall.WallMeshBDingXianID != proLocal.ID)
                            {
                                CHous3D_UndoAndRedo.Instance.fnSertPosAndRotData(
                                    UndoOrRedoType.ChangeMeshBDingXianTexture, wall, null, null, null, null,
                                    null, null, null);
                            }
                            wall.WallMeshBDingXianID = proLocal.ID;
                        }
                    }
                }
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateTiJiaoXianAndDingXian  proLocal.FloorTexturedownloadURL = " + proLocal.FloorTexturedownloadURL);
                // The texture lands on the strip through DownLoadWallTextureCallBacks.
                DownloadManage.downloadManage.downloadTestureAsset2(proLocal.FloorTexturedownloadURL, 0, null,
                    0, null, 0, DownLoadWallTextureCallBacks, _createGObj, proLocal);
                yield return 0;
            }
        }
        // Runs whether or not anything was hit, so the caller always learns whether the drop was
        // refused.
        CSencesController.Instance.fnDragProDontAdd(isAlertDontAdd);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateTiJiaoXianAndDingXian  end");
    }

    /// <summary>
    /// Rebuilds TiJiaoXian or DingXian strips around an object with faces Furniture01 to
    /// Furniture04. It removes old strips whose name contains the given name, then creates one
    /// strip per face named name_1 to name_4 and starts a texture download for each.
    /// </summary>
    public void CreateTiJiaoXianAndDingXianGObjToZhuZi(RoomProductDto pro, string name, GameObject parentGObj,
        Products proLocal, int height, bool IsRecord)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateTiJiaoXianAndDingXianGObjToZhuZi begin name = " +
                                                            name);
        // A name containing "_TiJiaoXian" selects TiJiaoXian; any other name is treated as
        // DingXian.
        bool isTiJiaoXian = true;
        if (name.Contains("_TiJiaoXian"))
        {
            isTiJiaoXian = true;
            // Destroy takes effect at the end of the frame, so the children stay in place during
            // this loop and indexing stays valid.
            for (int j = 0; j < GlobalObject.tijiaoxianParent.transform.childCount; j++)
            {
                if (GlobalObject.tijiaoxianParent.transform.GetChild(j) == null)
                {
                    continue;
                }
                GameObject tiJiaoXianObj = GlobalObject.tijiaoxianParent.transform.GetChild(j).gameObject;
                if (tiJiaoXianObj != null && tiJiaoXianObj.name.ToLower().Contains(name.ToLower()))
                {
                    Destroy(tiJiaoXianObj);
                }
            }
        }
        else
        {
            isTiJiaoXian = false;
            for (int j = 0; j < GlobalObject.dingxianParent.transform.childCount; j++)
            {
                if (GlobalObject.dingxianParent.transform.GetChild(j) == null)
                {
                    continue;
                }
                GameObject dingXianObj = GlobalObject.dingxianParent.transform.GetChild(j).gameObject;
                if (dingXianObj != null && dingXianObj.name.ToLower().Contains(name.ToLower()))
                {
                    Destroy(dingXianObj);
                }
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateTiJiaoXianAndDingXianGObjToZhuZi Destroy end");
        for (int i = 0; i < 4; i++)
        {
            GameObject _createMeshGObj = ShareMethods.GetSubGameObjectBySubName(parentGObj, "Furniture0" + (i + 1));
            // Both kinds are instances of the same GlobalObject.tijiaoxian prefab; only tag,
            // parent and which edge is used differ.
            GameObject _lineObj = Instantiate(GlobalObject.tijiaoxian);
            _lineObj.name = name + "_" + (i + 1);
            if (isTiJiaoXian)
            {
                _lineObj.tag = "TiJiaoXian";
                _lineObj.transform.parent = GlobalObject.tijiaoxianParent.transform;
                CreateTiJiaoXianAndDingXianMeshToZhuZi(_lineObj, _createMeshGObj, (height / ShareMethods.exceptNum), true);
            }
            else
            {
                _lineObj.tag = "DingXian";
                _lineObj.transform.parent = GlobalObject.dingxianParent.transform;
                CreateTiJiaoXianAndDingXianMeshToZhuZi(_lineObj, _createMeshGObj, (height / ShareMethods.exceptNum), false);
            }
            StartCoroutine(DownloadAndCreateAssect.downloadAndCreateAssect.DownloadTiJiaoXianAndDingXianTex(
                               proLocal, _lineObj));
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateTiJiaoXianGObj end");
    }

    void CreateTiJiaoXianAndDingXianMeshToZhuZi(GameObject GObj, GameObject zhuZiMeshGObj, float jiaoXianHeight,
        bool isTiJiaoXian)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateTiJiaoXianAndDingXianMeshToZhuZi  start isTiJiaoXian = " + isTiJiaoXian);
        // The face is detached and re-attached at the end; Unity keeps world position when
        // reparenting, so the face does not move.
        GameObject _MeshParentGObj = zhuZiMeshGObj.transform.parent.gameObject;
        zhuZiMeshGObj.transform.parent = null;
        //获得wallGObj的vector
        MeshFilter _wall_MeshA = zhuZiMeshGObj.GetComponent<MeshFilter>();
        Mesh _wallmesh = _wall_MeshA.mesh;
        List<Vector3> _wallverticsLocal = new List<Vector3>();
        // TiJiaoXian uses face vertices 0 and 3 as the lower edge and grows up by the height.
        // DingXian uses vertices 1 and 2 as the upper edge and grows down. Vertex order is
        // start-low, start-high, end-high, end-low.
        if (isTiJiaoXian)
        {
            Vector3 _S_up2d = zhuZiMeshGObj.transform.TransformPoint(_wallmesh.vertices[0]);
            Vector3 _E_down2d = zhuZiMeshGObj.transform.TransformPoint(_wallmesh.vertices[3]);
            _wallverticsLocal.Add(new Vector3(_S_up2d.x, _S_up2d.y, _S_up2d.z));
            _wallverticsLocal.Add(new Vector3(_S_up2d.x, _S_up2d.y + jiaoXianHeight, _S_up2d.z));
            _wallverticsLocal.Add(new Vector3(_E_down2d.x, _E_down2d.y + jiaoXianHeight, _E_down2d.z));
            _wallverticsLocal.Add(new Vector3(_E_down2d.x, _E_down2d.y, _E_down2d.z));
        }
        else
        {
            Vector3 _S_dow2d = zhuZiMeshGObj.transform.TransformPoint(_wallmesh.vertices[1]);
            Vector3 _E_up2d = zhuZiMeshGObj.transform.TransformPoint(_wallmesh.vertices[2]);
            _wallverticsLocal.Add(new Vector3(_S_dow2d.x, _S_dow2d.y - jiaoXianHeight, _S_dow2d.z));
            _wallverticsLocal.Add(new Vector3(_S_dow2d.x, _S_dow2d.y, _S_dow2d.z));
            _wallverticsLocal.Add(new Vector3(_E_up2d.x, _E_up2d.y, _E_up2d.z));
            _wallverticsLocal.Add(new Vector3(_E_up2d.x, _E_up2d.y - jiaoXianHeight, _E_up2d.z));
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateTiJiaoXianAndDingXianMeshToZhuZi  1");
        /// <summary>
        /// 获得踢脚线uv的vector2集合
        /// </summary>
        //用来构成渲染时的最终三角结的点集合
        List<Vector2> meshV2s = new List<Vector2>();
        // UVs map the texture once over the whole strip.
        meshV2s.Add(new Vector2(0, 0));
        meshV2s.Add(new Vector2(0, 1));
        meshV2s.Add(new Vector2(1, 1));
        meshV2s.Add(new Vector2(1, 0));
        List<int> meshints = new List<int>();
        //点的排序，具体的排序将点设置成绕状态 间接形成一个面（A面为顺时针） （B面为逆时针）
        //第一个三角形
        meshints.Add(0);
        meshints.Add(1);
        meshints.Add(2);
        //第二个三角形
        meshints.Add(0);
        meshints.Add(2);
        meshints.Add(3);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateTiJiaoXianAndDingXianMeshToZhuZi  2");

        if (GObj.GetComponent<MeshCollider>() != null)
        {
            Destroy(GObj.GetComponent<MeshCollider>());
        }
        if (GObj.GetComponent<BoxCollider>() != null)
        {
            Destroy(GObj.GetComponent<BoxCollider>());
        }
        GObj.transform.localScale = new Vector3(1, 1, 1);
        // Each face's strip is shifted 0.001 along that face's side (−z, +z, −x, +x for faces 01
        // to 04) so it does not sit exactly in the face's plane.
        if (zhuZiMeshGObj.name == "Furniture01")
        {
            GObj.transform.localPosition = new Vector3(0, 0, -0.001f);
        }
        else if (zhuZiMeshGObj.name == "Furniture02")
        {
            GObj.transform.localPosition = new Vector3(0, 0, 0.001f);
        }
        else if (zhuZiMeshGObj.name == "Furniture03")
        {
            GObj.transform.localPosition = new Vector3(-0.001f, 0, 0);
        }
        else if (zhuZiMeshGObj.name == "Furniture04")
        {
            GObj.transform.localPosition = new Vector3(0.001f, 0, 0);
        }
        MeshFilter _meshFilter = GObj.GetComponent<MeshFilter>();
        // The world-space points are used directly as local vertices of the strip.
        _meshFilter.mesh = ShareMethods.DrawMesh(_wallverticsLocal.ToArray(), meshV2s.ToArray(), meshints.ToArray());

        //给踢角线增加碰撞盒
        GObj.AddComponent<MeshCollider>();
        zhuZiMeshGObj.transform.parent = _MeshParentGObj.transform;
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateTiJiaoXianAndDingXianMeshToZhuZi  end");
    }

    public void CreateTiJiaoXianGObj(RoomWallDto wall, string name, GameObject hitWallMesh, Products proLocal,
        int height, out GameObject GObj, bool IsRecord)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateTiJiaoXianGObj begin name = " + name);
        // New strip under GlobalObject.tijiaoxianParent. A name with "_b" writes side B's product
        // and height, a name with "_a" writes side A's, and an undo entry is recorded only when
        // IsRecord is true.
        GObj = Instantiate(GlobalObject.tijiaoxian);
        GObj.transform.parent = GlobalObject.tijiaoxianParent.transform;
        GObj.tag = "TiJiaoXian";
        // "_b" is tested before "_a". A name containing neither keeps the prefab's clone name and
        // writes no wall data.
        if (name.ToLower().Contains("_b") && wall != null)
        {
            GObj.name = name + "_TiJiaoXian";


            wall.WallMeshBTiJiaoXianID = proLocal.ID;
            wall.WallMeshBTiJiaoXianHeight = height;
            if (IsRecord)
            {
                CHous3D_UndoAndRedo.Instance.fnSertPosAndRotData(UndoOrRedoType.AddMeshBTiJiaoXian, wall, null, null,
                    null, null, null, null, null);
            }
        }
        else if (name.ToLower().Contains("_a") && wall != null)
        {
            GObj.name = name + "_TiJiaoXian";


            wall.WallMeshATiJiaoXianID = proLocal.ID;
            wall.WallMeshATiJiaoXianHeight = height;
            if (IsRecord)
            {
                CHous3D_UndoAndRedo.Instance.fnSertPosAndRotData(UndoOrRedoType.AddMeshATiJiaoXian, wall, null, null,
                    null, null, null, null, null);
            }
        }
        // Height is converted to scene units by dividing by exceptNum before the mesh is built.
        CreateTiJiaoXianAndDingXianMesh(GObj, wall, height / ShareMethods.exceptNum, true, hitWallMesh);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateTiJiaoXianGObj end");
    }

    public void CreateDingXianGObj(RoomWallDto wall, string name, GameObject hitWallMesh, Products proLocal,
        int height, out GameObject GObj, bool IsRecord)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateDingXianGObj  start name = " + name);
        // Same flow as CreateTiJiaoXianGObj but for DingXian, under the DingXian parent with the
        // DingXian tag and fields.
        GObj = Instantiate(GlobalObject.tijiaoxian);
        GObj.transform.parent = GlobalObject.dingxianParent.transform;
        GObj.tag = "DingXian";
        if (name.ToLower().Contains("_b"))
        {
            GObj.name = name + "_DingXian";


            wall.WallMeshBDingXianID = proLocal.ID;
            wall.WallMeshBDingXianHeight = height;
            if (IsRecord)
            {
                CHous3D_UndoAndRedo.Instance.fnSertPosAndRotData(UndoOrRedoType.AddMeshBDingXian, wall, null,
                    null, null, null, null, null, null);
            }
        }
        else if (name.ToLower().Contains("_a"))
        {
            GObj.name = name + "_DingXian";

            wall.WallMeshADingXianID = proLocal.ID;
            wall.WallMeshADingXianHeight = height;
            if (IsRecord)
            {
                CHous3D_UndoAndRedo.Instance.fnSertPosAndRotData(UndoOrRedoType.AddMeshADingXian, wall, null,
                    null, null, null, null, null, null);
            }
        }
        CreateTiJiaoXianAndDingXianMesh(GObj, wall, height / ShareMethods.exceptNum, false, hitWallMesh);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateDingXianGObj  end");
    }

    public void CreateTiJiaoXianAndDingXianMesh(GameObject GObj, RoomWallDto _wall, float jiaoXianHeight, bool isTiJiaoXian,
        GameObject hitWallMesh)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateTiJiaoXianAndDingXianMesh  start");
        // Arc walls registered with AccurateDrawShareMathods are built from points along the arc;
        // every other wall uses the straight builder, which needs the hit wall mesh.
        GaiaWall _gaiaWall = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID(_wall.gUID);
        if (_gaiaWall != null && _gaiaWall.isArcWall)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateTiJiaoXianAndDingXianMesh  _gaiaWall");
            createTiJiaoXianAndDingXianMesh_ArcWall(GObj, _wall, jiaoXianHeight ,isTiJiaoXian, hitWallMesh , _gaiaWall);
        }
        else
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateTiJiaoXianAndDingXianMesh  !!! _gaiaWall");
            createTiJiaoXianAndDingXianMesh_WallCenterDraw(GObj, _wall, jiaoXianHeight, isTiJiaoXian, hitWallMesh);
        }      
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateTiJiaoXianAndDingXianMesh  end");
    }

    /// <summary>
    /// 生成弧形墙的踢脚线或顶线
    /// </summary>
    private void createTiJiaoXianAndDingXianMesh_ArcWall(GameObject GObj, RoomWallDto _wall, float jiaoXianHeight,
        bool isTiJiaoXian,GameObject hitWallMesh, GaiaWall _gaiaWall)
    {
        // Builds an arc strip as a ribbon of quads between consecutive sample points of the arc.
        // TiJiaoXian spans from the floor up to the strip height; DingXian spans from the strip
        // height below the ceiling up to the room height.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("createTiJiaoXianAndDingXianMesh_ArcWall  start");
        // Nothing is built when the wall's GameObject cannot be found.
        GameObject _wallGObj=ShareMethods.GetWallGObj(_wall);
        if(_wallGObj!=null)
        {
            RoomDto _w_roomD = ShareMethods.GetRoomDtoDataByGUID(_wall.RoomDtoGuid);
            // The straight distance between the arc's start and end, floored to an integer, sets
            // the sampling passed to GetTiJiaoXianDingXianWallWithPointList2D.
            int _distance = Mathf.FloorToInt(Vector2.Distance(
                _gaiaWall.StartingPoint.ToVector2(), _gaiaWall.EndingPoint.ToVector2()));

            List<Vector3> _LBrBPoint;
            List<Vector3> _tijiaoxianAndDingxianList =
                DrawCastingBase.drawCastingBase.GetTiJiaoXianDingXianWallWithPointList2D(_distance, _gaiaWall.arcDepth ,out _LBrBPoint,_gaiaWall.arcOrientation);
            // A temporary helper object converts each sample from wall-local space to the space of
            // the wall's parent, and is destroyed afterwards.
            GameObject _tmpPointParentGObj = new GameObject();
            _tmpPointParentGObj.transform.parent = _wallGObj.transform;
            List<Vector3> _PointList = new List<Vector3>();
            for (int i = 0; i < _tijiaoxianAndDingxianList.Count; i++)
            {
                _tmpPointParentGObj.transform.localPosition= _tijiaoxianAndDingxianList[i];
                Vector3 _pos_new = _wallGObj.transform.parent.InverseTransformPoint(_tmpPointParentGObj.transform.position);
               _PointList.Add(_pos_new);
            }
            Destroy(_tmpPointParentGObj);
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("createTiJiaoXianAndDingXianMesh_ArcWall  1");
            List<Vector3> _vercs = new List<Vector3>();
            foreach (Vector3 _point in _PointList)
            {
                Vector3 LB, RB;
                // Each sample's x and y become the vertex's x and z after dividing by exceptNum.
                // The upper vertex is added before the lower one, so vertex 2k is upper and 2k+1
                // is lower.
                if(isTiJiaoXian)
                {
                    LB = new Vector3(_point.x / ShareMethods.exceptNum, 0, _point.y / ShareMethods.exceptNum);
                    RB = new Vector3(_point.x / ShareMethods.exceptNum, jiaoXianHeight, _point.y / ShareMethods.exceptNum);
                }
                else
                {
                    LB = new Vector3(_point.x / ShareMethods.exceptNum, ShareMethods.returnRoomHeight(_w_roomD) - jiaoXianHeight, _point.y / ShareMethods.exceptNum);
                    RB = new Vector3(_point.x / ShareMethods.exceptNum, ShareMethods.returnRoomHeight(_w_roomD), _point.y / ShareMethods.exceptNum);
                }
                _vercs.Add(RB);
                _vercs.Add(LB);
            }
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("createTiJiaoXianAndDingXianMesh_ArcWall  2");
            if (GObj.GetComponent<MeshCollider>() != null)
            {
                Destroy(GObj.GetComponent<MeshCollider>());
            }
            //创建踢脚线
            //uv
            List<Vector2> meshV2s = new List<Vector2>();
            {
                // u advances 0.05 per sample along the ribbon; v is 0 on upper vertices and 1 on
                // lower ones.
                for (int i = 0; i < _PointList.Count; i++)
                {
                    meshV2s.Add(new Vector2(i * 0.05f, 0));
                    meshV2s.Add(new Vector2(i * 0.05f, 1));
                }
            }
            List<int> _tmpTriangles = new List<int>();
            int pointCountPerLoop = 2;
            int pointTimes = 0;
            // Each neighboring sample pair becomes two triangles (p,p+3,p+1) and (p,p+2,p+3).
            // Three samples give six vertices, two quads and twelve indices; one sample gives
            // none.
            for (int times = 0; times < _vercs.Count / 2 - 1; times++)
            {
                _tmpTriangles.Add(pointTimes);
                _tmpTriangles.Add(pointTimes + 3);
                _tmpTriangles.Add(pointTimes + 1);
                _tmpTriangles.Add(pointTimes);
                _tmpTriangles.Add(pointTimes + 2);
                _tmpTriangles.Add(pointTimes + 3);
                pointTimes += pointCountPerLoop;
            }
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("createTiJiaoXianAndDingXianMesh_ArcWall  3");
            if (GObj.GetComponent<MeshCollider>() != null)
            {
                Destroy(GObj.GetComponent<MeshCollider>());
            }
            if (GObj.GetComponent<BoxCollider>() != null)
            {
                Destroy(GObj.GetComponent<BoxCollider>());
            }

            // The strip's local transform is reset, so the vertices computed above are used as
            // given.
            GObj.transform.localScale = new Vector3(1, 1, 1);
            GObj.transform.localPosition = new Vector3(0, 0, 0);


            MeshFilter _meshFilter = GObj.GetComponent<MeshFilter>();
            _meshFilter.mesh = ShareMethods.DrawMesh(_vercs.ToArray(), meshV2s.ToArray(), _tmpTriangles.ToArray());
            GObj.AddComponent<MeshCollider>();
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("createTiJiaoXianAndDingXianMesh_ArcWall  end");
    }

    /// <summary>
    /// Download callback for wall-side textures and TiJiaoXian or DingXian strips. Wall meshes also
    /// get re-tiled up to the lowest yaoxian and record the product on their side; other objects
    /// only receive the texture.
    /// </summary>
    public void DownLoadWallTextureCallBacks(Texture2D texture, GameObject obj, Products proLocal, string downloadURL)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DownLoadWallTextureCallBacks  start");

        // A null target ends the callback at once; a null texture changes nothing.
        if (obj == null)
        {
            return;
        }

        if (texture != null)
        {
            if (obj.CompareTag("Wall"))
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DownLoadWallTextureCallBacks Wall");
                obj.GetComponent<Renderer>().material = GlobalObject.defWallMat;
                obj.GetComponent<Renderer>().material.mainTexture = texture;
                RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(obj.transform.parent.name);
                RoomDto roomDt = ShareMethods.GetRoomDtoDataByGUID(wallDto.RoomDtoGuid);
                float X = 1f;
                float Y = 1f;
                // defaultZhengQiang products skip the scale lookup, so X and Y stay 1.
                if (proLocal.proSort != ProduceSortList.defaultZhengQiang)
                {
                    int realmigthleng =
                        (int) (ShareMethods.returnRoomHeight(roomDt)*ShareMethods.exceptNum*ShareMethods.furnitureScale);
                    DownloadAndCreateAssect.downloadAndCreateAssect.ReturnCurrentWallScale(obj.transform.parent.name,
                        realmigthleng, texture, proLocal.ID, out X, out Y);
                }
                // The tiled height starts at the room height and drops to the lowest active
                // yaoxian on this side. The side comes from the second '_' part of the object name
                // ("WallMesh_A" gives "a"); with an assumed factor of 1000, a yaoxian at 900
                // lowers 2.8 to 0.9.
                float _heightMin = ShareMethods.returnRoomHeight(roomDt);
                foreach (YaoXianDto yD in wallDto.YaoXianList)
                {
                    if(yD.DeleteStatus==1)
                    {
                        continue;
                    }
                    if (obj.name.Split('_')[1].ToLower() == yD.WallMeshName.ToLower() &&
                        yD.MarginFloor/ShareMethods.exceptNum/ShareMethods.furnitureScale < _heightMin)
                    {
                        _heightMin = (float)yD.MarginFloor/ShareMethods.exceptNum/ShareMethods.furnitureScale;
                    }
                }
                if (obj.GetComponent<Renderer>().material.mainTexture != null)
                {
                    ShareMethods.Refresh3DWallMesh(obj, obj.GetComponent<Renderer>().material.mainTexture, _heightMin, false, null);
                }
                // The side's texture id is stored so the wall data remembers which product covers
                // it.
                if (obj.name.Contains("WallMesh_A"))
                {
                    wallDto.WallmeshATextureID = proLocal.ID;
                }
                else if (obj.name.Contains("WallMesh_B"))
                {
                    wallDto.WallmeshBTextureID = proLocal.ID;
                }
            }
            // The texture is assigned here for every object. Walls already received it before
            // the wall mesh refresh above.
            obj.GetComponent<Renderer>().material.mainTexture = texture;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DownLoadWallTextureCallBacks  end");
    }

    /// <summary>
    /// Builds a straight TiJiaoXian or DingXian strip for one wall side. A unit-height quad is
    /// centered on the chosen edge and rotated to the wall; doors, windows and holes that reach
    /// into the strip's height band are cut out.
    /// </summary>
    void createTiJiaoXianAndDingXianMesh_WallCenterDraw(GameObject GObj, RoomWallDto _wall, float jiaoXianHeight,
        bool isTiJiaoXian, GameObject hitWallMesh)
    {
        // Without a hit wall mesh there is no edge to follow, so nothing is built.
        if (hitWallMesh == null)
        {
            return;
        }
        ShareMethods.shareMethods.AddLogStrMessage("createTiJiaoXianAndDingXianMesh_WallCenterDraw  start");

        RoomDto _w_roomD = ShareMethods.GetRoomDtoDataByGUID(_wall.RoomDtoGuid);
        // The rotation is reset and then turned by the negative wall angle; side B adds 180
        // degrees so it faces the opposite way from side A.
        GObj.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
      if (GObj.name.ToLower().Contains("_b"))
        {
            GObj.transform.Rotate(0, -(ShareMethods.GetWallAngle(null, _wall.gUID) + 180), 0);
        }
        else if (GObj.name.ToLower().Contains("_a"))
        {
            GObj.transform.Rotate(0, -ShareMethods.GetWallAngle(null, _wall.gUID), 0);
        }
        ShareMethods.shareMethods.AddLogStrMessage("createTiJiaoXianAndDingXianMesh_WallCenterDraw  1");

        MeshFilter _labelMesh = hitWallMesh.GetComponent<MeshFilter>();
        //根据踢角线还是顶线得到踢角线或顶线的开始点和结束点
		Vector3 vect3_Start;
		Vector3 vect3_End;
        // TiJiaoXian follows the hit mesh's vertices 3 and 2, read as the lower edge.
        if (isTiJiaoXian)
        {
            vect3_Start = _labelMesh.mesh.vertices[3];
            vect3_End = _labelMesh.mesh.vertices[2];
        }
        else
        {
            // DingXian runs under the highest active yaoxian on the same side (MarginFloor above
            // 0) when that yaoxian's 3D object exists, using its vertices 1 and 0. Otherwise it
            // uses the wall mesh's vertices 1 and 0.
            float _heightMin = 0f;
            YaoXianDto _tmpYaoXianDto = null;
            foreach (YaoXianDto yD in _wall.YaoXianList)
            {
                if(yD==null || yD.DeleteStatus==1)
                {
                    continue;
                }
                if (GObj.name.Split('_')[1].ToLower() == yD.WallMeshName.ToLower() &&
                    _heightMin < yD.MarginFloor)
                {
                    _heightMin = (float)yD.MarginFloor;
                    _tmpYaoXianDto = yD;
                }
            }

            if (_tmpYaoXianDto != null)
            {
                GameObject _yaoXianWithMaterialGObj =
                    ShareMethods.GetProduct3DGObj(_tmpYaoXianDto.WallTex.GUID);
                if (_yaoXianWithMaterialGObj != null)
                {
                    vect3_Start = _yaoXianWithMaterialGObj.GetComponent<MeshFilter>().mesh.vertices[1];
                    vect3_End = _yaoXianWithMaterialGObj.GetComponent<MeshFilter>().mesh.vertices[0];
                }
                else
                {
                    vect3_Start = _labelMesh.mesh.vertices[1];
                    vect3_End = _labelMesh.mesh.vertices[0];
                }
            }
            else
            {
                vect3_Start = _labelMesh.mesh.vertices[1];
                vect3_End = _labelMesh.mesh.vertices[0];
            }
        }

        
        ShareMethods.shareMethods.AddLogStrMessage("createTiJiaoXianAndDingXianMesh_WallCenterDraw  2");
        //根据开始点和结束点做一个平行于这两个点的预制体
        Vector3 _midWass = Vector3.MoveTowards(vect3_Start, vect3_End, Vector3.Distance(vect3_Start, vect3_End) / 2);
        // The strip is then pushed 0.007 forward in its own facing so it sits in front of the
        // wall.
        GObj.transform.position = _midWass;
        GObj.transform.position += GObj.transform.TransformDirection(Vector3.forward * (0.007f));
        //根据踢角线还是顶线的不同 将预制体向偏移
        if (isTiJiaoXian)
        {
            // Offsetting by half the height puts the strip's bottom on the edge for TiJiaoXian, or
            // its top on the edge for DingXian.
            GObj.transform.position += GObj.transform.TransformDirection(Vector3.up * (jiaoXianHeight / 2));
        }
        else
        {
            GObj.transform.position += GObj.transform.TransformDirection(Vector3.down * (jiaoXianHeight / 2));
        }
        ShareMethods.shareMethods.AddLogStrMessage("createTiJiaoXianAndDingXianMesh_WallCenterDraw  3");
        float _high = ShareMethods.returnRoomHeight(_w_roomD);
        //踢脚线的三角形索引集合
        List<int> _tmpTriangles = new List<int>();
        //计算得到的踢脚线或顶线的长度
        float _two_w = Vector3.Distance(vect3_Start, vect3_End) + 0.02f;
        //设定预制体的局部大小
        float _gObjScaleX = 1;
        // The strip is 0.02 longer than the edge, so it overhangs by 0.01 at each end.
        float _gObjScaleY = jiaoXianHeight;
        float _gObjScaleZ = -0.01f;

        // Vertices span −0.5 to 0.5 in y, so a y scale equal to the height gives the strip its
        // thickness; the negative z scale mirrors the local depth axis.
        GObj.transform.localScale = new Vector3(_gObjScaleX, _gObjScaleY, _gObjScaleZ);
        ShareMethods.shareMethods.AddLogStrMessage("createTiJiaoXianAndDingXianMesh_WallCenterDraw  4");
        List<Vector3> _tmpVertics = new List<Vector3>();
        //踢脚线的顶点集合
        _tmpVertics.Add(new Vector3(-_two_w / 2f, 0.5f, -0.5f));
        // Local corners: 0 top-left, 1 top-right, 2 bottom-right, 3 bottom-left. Cut-out points
        // are measured along 0→1 and 3→2.
        _tmpVertics.Add(new Vector3(_two_w / 2f, 0.5f, -0.5f));
        _tmpVertics.Add(new Vector3(_two_w / 2f, -0.5f, -0.5f));
        _tmpVertics.Add(new Vector3(-_two_w / 2f, -0.5f, -0.5f));
        ShareMethods.shareMethods.AddLogStrMessage("createTiJiaoXianAndDingXianMesh_WallCenterDraw meshP[0] = " + _tmpVertics[0]
                                                   + " meshP[1] = " + _tmpVertics[1] + " meshP[2] = " + _tmpVertics[2] + " meshP[3] = " + _tmpVertics[3]);

        // Unlike CreateCustomImageMeshUV, an opening list counts here only when it holds at least
        // one item.
        bool IsCreateDoorOrWall = false;
        if ((_wall.WallDoorList != null && _wall.WallDoorList.Count > 0) ||
            (_wall.WallWindowList != null && _wall.WallWindowList.Count > 0) ||
            (_wall.WallHoleList != null && _wall.WallHoleList.Count > 0))
        {
            List<MyDoorWinInWall> _doorswInwall = null;
            //根据A 还是 B面得到门窗数据
            if (GObj.name.ToLower().Contains("_b"))
            {
                // Side "_b" requests the list with true and "_a" with false.
                CHouse3D.cHouse3D.GetDoorWinListByWall(_wall, out _doorswInwall, true);
            }
            else if (GObj.name.ToLower().Contains("_a"))
            {
                CHouse3D.cHouse3D.GetDoorWinListByWall(_wall, out _doorswInwall, false);
            }

            //渲染踢角线或者是顶线的洞
            //首选删除不用循环的数据
            for (int i = _doorswInwall.Count - 1; i >= 0; i--)
            {
                // The loop runs backwards so removing an item does not shift entries still to be
                // visited. In this pass doorwide holds the height (realSize index 2) and
                // realDoorhigh the bottom above the floor.
                MyDoorWinInWall _tmpWallDW = _doorswInwall[i];
                //这两个数据建筑物的底部离地的高度
                //建筑物的高度
                float doorwide = 0;
                float realDoorhigh = 0;
                if (_tmpWallDW._myDoor != null)
                {
                    string[] _tmpD2D = _tmpWallDW._myDoor.realSize.Split('_');
                    doorwide = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(_tmpD2D[2]) /ShareMethods.furnitureScale/
                               ShareMethods.exceptNum;
                    realDoorhigh = (float)_tmpWallDW._myDoor.marginFloor / ShareMethods.exceptNum;
                }
                else if (_tmpWallDW._myWin != null)
                {
                    string[] _tmpD2D = _tmpWallDW._myWin.realSize.Split('_');
                    doorwide = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(_tmpD2D[2]) /ShareMethods.furnitureScale/
                               ShareMethods.exceptNum;
                    realDoorhigh = (float)_tmpWallDW._myWin.marginFloor / ShareMethods.exceptNum;
                }
                else if (_tmpWallDW._myHole != null)
                {
                    string[] _tmpD2D = _tmpWallDW._myHole.realSize.Split('_');
                    doorwide = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(_tmpD2D[2]) /ShareMethods.furnitureScale/
                               ShareMethods.exceptNum;
                    realDoorhigh = (float)_tmpWallDW._myHole.marginFloor / ShareMethods.exceptNum;
                }
                //如果是踢角线且门窗的marginwallfloor 比踢角线的高度高的话 那么就把当前这个数据忽略
                //如果是顶线且门窗的marginwallfloor和门窗高度加起来没有当前顶线的高度高的话 那么就把当前这个数据忽略
                if(isTiJiaoXian && realDoorhigh > jiaoXianHeight)
                {
                    // An opening whose bottom is above the strip height does not cross a
                    // TiJiaoXian. With height 0.1, a window at 0.9 is dropped and a door at 0 is
                    // kept.
                    _doorswInwall.Remove(_tmpWallDW);
                }
                else if(!isTiJiaoXian && (_high - (( realDoorhigh + doorwide ) ) ) > jiaoXianHeight)
                {
                    // For DingXian, an opening is dropped when the gap between its top and the
                    // ceiling exceeds the strip height. Room 2.8, strip 0.1: a top at 2.1 leaves
                    // 0.7 and is dropped; a top at 2.75 leaves 0.05 and is cut.
                    _doorswInwall.Remove(_tmpWallDW);
                }
            }
            // Same index bookkeeping as CreateCustomImageMeshUV, but no piece is added above or
            // below, so the strip is fully open across each remaining opening.
            int urbootmdex = 0;
            int _ceilBottomIndex = 3;
            ShareMethods.shareMethods.AddLogStrMessage("createTiJiaoXianAndDingXianMesh_WallCenterDraw  5");
            for (int i = 0; i < _doorswInwall.Count; i++)
            {
                //建筑物的宽度
                IsCreateDoorOrWall = true;
                MyDoorWinInWall _tmpWallDW = _doorswInwall[i];
                float doorwide = 0;
                if (_tmpWallDW._myDoor != null)
                {
                    string[] _tmpD2D = _tmpWallDW._myDoor.realSize.Split('_');
                    doorwide = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(_tmpD2D[0]) /ShareMethods.furnitureScale/
                               ShareMethods.exceptNum;
                }
                else if (_tmpWallDW._myWin != null)
                {
                    string[] _tmpD2D = _tmpWallDW._myWin.realSize.Split('_');
                    doorwide = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(_tmpD2D[0]) / ShareMethods.furnitureScale / ShareMethods.exceptNum;
                }
                else if (_tmpWallDW._myHole != null)
                {
                    string[] _tmpD2D = _tmpWallDW._myHole.realSize.Split('_');
                    doorwide = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(_tmpD2D[0]) / ShareMethods.furnitureScale / ShareMethods.exceptNum;

                }
                // Edges are measured from the strip's left end and both are shifted by 0.05.
                // Center 1.5 and width 0.8 give 1.15 and 1.95.
                float leftFront = (float)_tmpWallDW.marginLeft / ShareMethods.exceptNum - doorwide / 2f + 0.05f;
				float leftBack = (float)_tmpWallDW.marginLeft / ShareMethods.exceptNum + doorwide / 2f + 0.05f;
                Vector3 _leftTop = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPoint(_tmpVertics[0], _tmpVertics[1], leftFront);
                Vector3 _leftBottom = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPoint(_tmpVertics[3], _tmpVertics[2], leftFront);
                _tmpVertics.Add(_leftTop);
                _tmpVertics.Add(_leftBottom);
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("createTiJiaoXianAndDingXianMesh_WallCenterDraw 1 leftTop = " + _leftTop +
                                                                    " leftBottom = " + _leftBottom);
				// Fills the strip between the previous right edge and this opening's left edge.
				_tmpTriangles.Add (urbootmdex);
				_tmpTriangles.Add (_tmpVertics.Count-2);
				_tmpTriangles.Add (_tmpVertics.Count-1);
				_tmpTriangles.Add (urbootmdex);
				_tmpTriangles.Add (_tmpVertics.Count-1);
				_tmpTriangles.Add (_ceilBottomIndex);

                Vector3 _topMesh_TopRight = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPoint(_tmpVertics[0], _tmpVertics[1], leftBack);
                _tmpVertics.Add(_topMesh_TopRight);
                Vector3 _bottomMesh_BottomRight = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPoint(_tmpVertics[3], _tmpVertics[2], leftBack);
                _tmpVertics.Add(_bottomMesh_BottomRight);
                // The opening's right-edge pair becomes the start of the next strip segment.
                urbootmdex = _tmpVertics.Count - 2;
                _ceilBottomIndex = _tmpVertics.Count - 1;
				ShareMethods.shareMethods.AddDiagnosisLogStrMessage("createTiJiaoXianAndDingXianMesh_WallCenterDraw 1 topMesh_TopRight = " + _topMesh_TopRight +
                                                                    " bottomMesh_BottomRight = " + _bottomMesh_BottomRight);
                if (i + 1 == _doorswInwall.Count)//防止最后一个DOOR或WALL为一个墙的结尾 如果我做了则补上一个矩形 获得右边绑定的点的数据
                {
                    //第一个三角形
                    _tmpTriangles.Add(urbootmdex);
                    _tmpTriangles.Add(1);
                    _tmpTriangles.Add(2);
                    //第二个三角形
                    _tmpTriangles.Add(urbootmdex);
                    _tmpTriangles.Add(2);
                    _tmpTriangles.Add(_ceilBottomIndex);
                }
            }

        }
        ShareMethods.shareMethods.AddLogStrMessage("createTiJiaoXianAndDingXianMesh_WallCenterDraw  6");
        // With nothing left to cut, the whole strip is one quad.
        if(!IsCreateDoorOrWall)
        {
			_tmpTriangles.Add (0);
			_tmpTriangles.Add (1);
			_tmpTriangles.Add (2);
			_tmpTriangles.Add (0);
			_tmpTriangles.Add (2);
			_tmpTriangles.Add (3);
        }

        //存放踢角线使用的顶点数据
        Vector3[] _czvertics = new Vector3[_tmpVertics.Count];
        Vector2[] _newUvs = new Vector2[_czvertics.Length];
        int[] _vertx2 = new int[_tmpTriangles.Count];
        for (int i = 0; i < _czvertics.Length; i++)
        {
            _czvertics[i].x = _tmpVertics[i].x;
            _czvertics[i].y = _tmpVertics[i].y;
            _czvertics[i].z = _tmpVertics[i].z;
            // u follows local x along the strip and v is y + 0.5, so v runs from 0 at the bottom
            // to 1 at the top.
            _newUvs[i] = new Vector2(_tmpVertics[i].x, _tmpVertics[i].y + 0.5f);
        }
        for (int a = 0; a < _tmpTriangles.Count; a++)
        {
			_vertx2 [a] = _tmpTriangles [a];
		}
		ShareMethods.shareMethods.AddLogStrMessage("createTiJiaoXianAndDingXianMesh_WallCenterDraw  7");
        //得到MeshFilter的Component
        MeshFilter _meshFilter = null;
        _meshFilter = GObj.GetComponent<MeshFilter>();

        _meshFilter.mesh = ShareMethods.DrawMesh(_czvertics, _newUvs, _vertx2);
        // The box collider is sized to the strip length, with a fixed 3 in y and 1 in z before the
        // object's scale is applied.
        GObj.GetComponent<BoxCollider>().size = new Vector3(_two_w, 3f, 1);
        // The texture repeats twice along the strip.
        GObj.GetComponent<Renderer>().material.mainTextureScale = new Vector2(2f, 1f);

        // Yaoxian on this wall are refreshed after the strip is built.
        if (_wall.YaoXianList != null && _wall.YaoXianList.Count > 0)
        {
            DownloadAndCreateAssect.downloadAndCreateAssect.RefulshYaoXian(_wall, false);
        }
        ShareMethods.shareMethods.AddLogStrMessage("createTiJiaoXianAndDingXianMesh_WallCenterDraw  end");
    }

    /// <summary>
    /// Applies cached textures and colors to every material of a mini-version product, using its
    /// first model's material and makeup lists, and then applies per-instance material changes
    /// stored for the placed product.
    /// </summary>
    public void SetMiniVersion3DProTexture(GameObject furniture, Products cProduct)
    {
        if (furniture == null || cProduct == null)
        {
            return;
        }
        if (cProduct.ModelList != null && cProduct.ModelList.Count > 0)
        {
            // Every renderer except one named "Furniture_XNT" is processed.
            Renderer[] _rendArr = furniture.GetComponentsInChildren<Renderer>();
            foreach (Renderer _cRGameOpj in _rendArr)
            {
                if (_cRGameOpj.transform != null && _cRGameOpj.transform.name == "Furniture_XNT")
                {
                    continue;
                }
                // Every material is switched to the RotateUVsV2 shader from Resources before any
                // texture is chosen.
                foreach (Material mat in _cRGameOpj.materials)
                {
                    //启用缩放变形的mesh uv
                    mat.shader = Resources.Load("UnityCore/RotateUVsV2") as Shader;
                    // The first space-separated word of the material name is compared with product
                    // material names, so a runtime name with a suffix still matches its base name.
                    string _matName = mat.name.Split(' ')[0];
                    bool _isNorMaterModel = false;
                    // A named material is cleared of its texture and linked through its
                    // ModelTextureID to a makeup entry.
                    foreach (ProductMaterial _proM in cProduct.ModelList[0].ModelMaterialList)
                    {
                        if (_matName == _proM.Name)
                        {
                            mat.mainTexture = null;
                            _isNorMaterModel = true;
                            bool _isSameName = false;
                            foreach (ProductModelTextures _proTex in cProduct.ModelList[0].ModelMakeUPList)
                            {
                                if (_proTex.ID == _proM.ModelTextureID.ToString())
                                {
                                    // Only textures already in textureAssetDic are used, under the
                                    // url for the current quality: ImageU3DUrl for "High",
                                    // smallImageU3DUrl for "Low". No download is started here.
                                    if (ShareMethods.shareMethods.curTextureQuality == "High" && !string.IsNullOrEmpty(_proTex.ImageU3DUrl) 
                                        && ShareMethods.shareMethods.textureAssetDic.ContainsKey(_proTex.ImageU3DUrl))
                                    {
                                        mat.mainTexture = ShareMethods.shareMethods.textureAssetDic [_proTex.ImageU3DUrl];
                                        _isSameName = true;
                                    }
                                    else if (ShareMethods.shareMethods.curTextureQuality == "Low" && !string.IsNullOrEmpty(_proTex.smallImageU3DUrl) 
                                        && ShareMethods.shareMethods.textureAssetDic.ContainsKey(_proTex.smallImageU3DUrl))
                                    {
                                        mat.mainTexture = ShareMethods.shareMethods.textureAssetDic [_proTex.smallImageU3DUrl];
                                        _isSameName = true;
                                    }
                                    if (!_isSameName)
                                    {
                                       
                                        // Without a cached texture the color comes from RGBAColor
                                        // "r,g,b" in 0–255: "255,128,0" gives (1, 0.502, 0). Any
                                        // other count of parts leaves white, and a part that fails
                                        // to parse becomes 0.
                                        if (!string.IsNullOrEmpty(_proM.RGBAColor))
                                        {
                                            float r = 255f;
                                            float b = 255f;
                                            float g = 255f;
                                            string[] arrray = _proM.RGBAColor.Split(',');
                                            if (arrray.Length == 3)
                                            {
                                                float.TryParse(arrray[0], out r);
                                                float.TryParse(arrray[1], out g);
                                                float.TryParse(arrray[2], out b);
                                            }
                                            mat.color = new Color(r / 255, g / 255, b / 255);
                                        }
                                    }
                                    else
                                    {
                                        mat.color = Color.white;
                                    }
                                    break;
                                }
                            }
                            //小版本无贴图的情况下需要增加模型颜色修改
                            if(!_isSameName)
                            {
                                // The color is applied again after the search, which also covers a
                                // material whose ModelTextureID matches no makeup entry.
                                if (!string.IsNullOrEmpty(_proM.RGBAColor))
                                {
                                    float r = 255f;
                                    float b = 255f;
                                    float g = 255f;
                                    string[] arrray = _proM.RGBAColor.Split(',');
                                    if (arrray.Length == 3)
                                    {
                                        float.TryParse(arrray[0], out r);
                                        float.TryParse(arrray[1], out g);
                                        float.TryParse(arrray[2], out b);
                                    }
                                    mat.color = new Color(r / 255, g / 255, b / 255);  
                                }
                            }
                            break;
                        }
                    }
                   
                    // An unnamed material is matched by a makeup entry whose ImageU3DUrl contains
                    // its name. The material then takes the linked product material's name and
                    // color.
                    if (!_isNorMaterModel)
                    {
                        bool _isSameName = false;
                        foreach (ProductModelTextures _proTex in cProduct.ModelList[0].ModelMakeUPList)
                        {
                            if (!string.IsNullOrEmpty(_proTex.ImageU3DUrl) && _proTex.ImageU3DUrl.Contains(_matName))
                            {
                                if (ShareMethods.shareMethods.curTextureQuality == "High" && !string.IsNullOrEmpty(_proTex.ImageU3DUrl) 
                                    && ShareMethods.shareMethods.textureAssetDic.ContainsKey(_proTex.ImageU3DUrl))
                                {
                                    mat.mainTexture = ShareMethods.shareMethods.textureAssetDic [_proTex.ImageU3DUrl];
                                    _isSameName = true;
                                }
                                else if (ShareMethods.shareMethods.curTextureQuality == "Low" && !string.IsNullOrEmpty(_proTex.smallImageU3DUrl) 
                                    && ShareMethods.shareMethods.textureAssetDic.ContainsKey(_proTex.smallImageU3DUrl))
                                {
                                    mat.mainTexture = ShareMethods.shareMethods.textureAssetDic [_proTex.smallImageU3DUrl];
                                    _isSameName = true;
                                }
                                foreach (ProductMaterial _proM in cProduct.ModelList[0].ModelMaterialList)
                                {
                                    if (_proTex.ID == _proM.ModelTextureID.ToString())
                                    {
                                        mat.name = _proM.Name;
                                        //跟新颜色--开始
                                        float r = 255f;
                                        float b = 255f;
                                        float g = 255f;
                                        if (!string.IsNullOrEmpty(_proM.RGBAColor))
                                        {
                                            string[] arrray = _proM.RGBAColor.Split(',');
                                            if (arrray.Length == 3)
                                            {
                                                float.TryParse(arrray[0], out r);
                                                float.TryParse(arrray[1], out g);
                                                float.TryParse(arrray[2], out b);
                                            }
                                            mat.color = new Color(r / 255, g / 255, b / 255);
                                        }
                                        //跟新颜色--结束
                                        break;
                                    }
                                }
                                break;
                            }
                        }
                        // If no cached texture was applied to an unnamed material, its color is
                        // reset to white.
                        if (!_isSameName)
                        {
                            float r = 255f;
                            float b = 255f;
                            float g = 255f;
                            mat.color = new Color(r / 255, g / 255, b / 255);
                        }
                    }
                }
            }

            // Per-instance material changes are looked up by the furniture object's name as the
            // room product gUID.
            RoomProductDto cRpDto = ShareMethods.GetProductDataByGUID(furniture.name);
            if (cRpDto != null)
            {
                MiniModelChangeMaterial _miniModelScript = new MiniModelChangeMaterial();
                _miniModelScript.setMiniModelMatByData(furniture, cRpDto.miniModelChangeMat, cRpDto.productID, true);
            }
        }
    }

    /// <summary>
    /// 下载贴图
    /// </summary>
    /// <param name="furniture">家具对象.</param>
    /// <param name="cProduct">产品数据.</param>
    public IEnumerator DownLoadTexture(GameObject furniture, Products cProduct)
    {
        // Coroutine that textures each renderer child of the furniture's first child. It first
        // waits for SetChildGObjShader, then uses a cached main texture or starts a download
        // handled by DownLoadMainTextureCallBacks.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DownLoadTexture  start");
        Products cProDto = null;
        // A null product falls back to the productParms field.
        if (cProduct != null)
        {
            cProDto = cProduct;
        }
        else
        {
            cProDto = productParms;
        }

        if (furniture.transform.childCount > 0)
        {
            GameObject subObj = furniture.transform.GetChild(0).gameObject;
            if (subObj != null)
            {
                int count = subObj.transform.childCount;
                for (int i = 0; i < count; i++)
                {
                    if (subObj != null && subObj.transform.GetChild(i) != null)
                    {
                        GameObject childobj = subObj.transform.GetChild(i).gameObject;
                        // Children whose name contains "xnt" (any case) or that have no renderer
                        // are skipped.
                        if (!childobj.name.ToLower().Contains("xnt") && childobj.GetComponent<Renderer>() != null)
                        {
                            if (cProDto.ModelList != null && cProDto.ModelList.Count > 0
                                && cProDto.ModelList[0].ModelMakeUPList != null
                                && cProDto.ModelList[0].ModelMakeUPList.Count > 0)
                            {
                                // Children are processed one after another, because each waits for
                                // its shader setup before the next starts.
                                yield return StartCoroutine(
                                    ShareMethods.shareMethods.SetChildGObjShader(childobj,
                                        cProDto.ModelList[0].ModelMakeUPList[0].TextureList,cProDto));
                                if (cProDto.ModelList[0].ModelMakeUPList[0].ImageU3DUrl != null &&
                                    cProDto.ModelList[0].ModelMakeUPList[0].ImageU3DUrl.Length > 0)
                                {
                                    ProductModelTextures moderTex = cProDto.ModelList [0].ModelMakeUPList [0];
                                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DownLoadTexture  moderTex.ImageU3DUrl =" + moderTex.ImageU3DUrl);
                                    // The cached texture for the current quality is applied at
                                    // once through the same callback; a missing cache entry leads
                                    // to a download.
                                    if (ShareMethods.shareMethods.curTextureQuality == "High" && ShareMethods.shareMethods.textureAssetDic.ContainsKey(moderTex.ImageU3DUrl))
                                    {
                                        DownLoadMainTextureCallBacks
                                            (ShareMethods.shareMethods.textureAssetDic [moderTex.ImageU3DUrl],childobj,cProDto,moderTex.ImageU3DUrl);
                                    }
                                    else if (ShareMethods.shareMethods.curTextureQuality == "Low" && !string.IsNullOrEmpty(moderTex.smallImageU3DUrl) && ShareMethods.shareMethods.textureAssetDic.ContainsKey(moderTex.smallImageU3DUrl))
                                    {
                                        DownLoadMainTextureCallBacks(ShareMethods.shareMethods.textureAssetDic [moderTex.smallImageU3DUrl],childobj,cProDto,moderTex.smallImageU3DUrl);
                                    }
                                    else
                                    {
                                        DownloadManage.downloadManage.downloadTestureAsset2(moderTex.ImageU3DUrl, moderTex.ImageU3DFileResourceSize,
                                            moderTex.smallImageU3DUrl, moderTex.smallImageU3DUrlResourceSize, moderTex.NormalU3DUrl, moderTex.NormalU3DFileSizeByte,
                                            DownLoadMainTextureCallBacks, childobj, cProDto);
                                    }

                                    // GuiZaoNi products keep their material color; others are set
                                    // to white below.
                                    if (cProDto.proSort == ProduceSortList.defaultGuiZaoNiChanPin
                                        || cProDto.proSort == ProduceSortList.defaultGuiZaoNiSuCai)
                                    {
                                        continue;
                                    }
                                    // Only opaque colors (alpha at least 1) are reset to white, so
                                    // transparent materials keep their tint.
                                    if (childobj != null && childobj.GetComponent<Renderer>().material.HasProperty("_Color"))
                                    {
                                        if (childobj.GetComponent<Renderer>().material.color.a >= 1)
                                        {
                                            childobj.GetComponent<Renderer>().material.color = Color.white;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DownLoadTexture  end");
    }

    /// <summary>
    ///  下载主贴图回调
    /// </summary>
    public void DownLoadMainTextureCallBacks(Texture2D texture, GameObject obj, Products productParms, string downloadURL)
    {
        // Download callback for furniture textures. It sets the texture and whitens opaque colors.
        // For GuiZaoNi products it rebuilds the material with a bump shader, color and texture
        // tiling taken from the placed product; other products only get the texture.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DownLoadMainTextureCallBacks  start ShareMethods.shareMethods.curTextureQuality  = "+ShareMethods.shareMethods.curTextureQuality);
        if (texture != null && obj != null)
        {
            obj.GetComponent<Renderer>().material.mainTexture = texture;
            if (obj.GetComponent<Renderer>().material.HasProperty("_Color"))
            {
                if (obj.GetComponent<Renderer>().material.color.a >= 1)
                {
                    obj.GetComponent<Renderer>().material.color = Color.white;
                }
            }
            // When the target is "FurnitureDefault", the rest of the work moves to its sibling
            // "Furniture01".
            if (obj.name == "FurnitureDefault")
            {
                obj = ShareMethods.GetSubGameObjectBySubName(
                    obj.transform.parent.gameObject,
                    "Furniture01");
            }
            if (productParms != null)
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DownLoadMainTextureCallBacks  1");
                // The productParms parameter here hides the field of the same name.
                if (productParms.proSort == ProduceSortList.defaultGuiZaoNiChanPin
                    || productParms.proSort == ProduceSortList.defaultGuiZaoNiSuCai)
                {
                    ProductModelTextures moderTex = productParms.ModelList[0].ModelMakeUPList[0];
                    // The new Bumped Diffuse material drops the texture set above; the main and
                    // normal textures then come only from textureAssetDic, so a missing entry
                    // leaves the material without that texture.
                    obj.GetComponent<Renderer>().material = new Material(Shader.Find("Bumped Diffuse"));
                    if (ShareMethods.shareMethods.curTextureQuality == "High" && ShareMethods.shareMethods.textureAssetDic.ContainsKey(moderTex.ImageU3DUrl))
                    {
                        Texture2D tex = ShareMethods.shareMethods.textureAssetDic [moderTex.ImageU3DUrl];
                        obj.GetComponent<Renderer>().material.mainTexture = tex;
                    }
                    else if (ShareMethods.shareMethods.curTextureQuality == "Low" && moderTex.smallImageU3DUrl != null && ShareMethods.shareMethods.textureAssetDic.ContainsKey(moderTex.smallImageU3DUrl))
                    {
                        Texture2D tex= ShareMethods.shareMethods.textureAssetDic [moderTex.smallImageU3DUrl];
                        obj.GetComponent<Renderer>().material.mainTexture = tex;
                    }
                    // The placed product is found by the name of the object's grandparent, and its
                    // color is stored as "r_g_b" in 0–255.
                    RoomProductDto dt =
                        ShareMethods.GetProductDataByGUID(obj.gameObject.transform.parent.gameObject.transform.parent
                            .gameObject.name);

                    if (dt != null && dt.guiZaoNiSuCaiColor != null)
                    {
                        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DownLoadMainTextureCallBacks _roomProDto.guiZaoNiSuCaiColor = "+dt.guiZaoNiSuCaiColor);
                        string[] arrray = dt.guiZaoNiSuCaiColor.Split('_');
                        obj.GetComponent<Renderer>().material.color = new Color(float.Parse(arrray[0]) / 255,
                            float.Parse(arrray[1]) / 255, float.Parse(arrray[2]) / 255);
                    }
                    if (moderTex.NormalU3DUrl != null &&
                        ShareMethods.shareMethods.textureAssetDic.ContainsKey(moderTex.NormalU3DUrl))
                    {
                        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DownLoadMainTextureCallBacks moderTex.NormalU3DUrl  = "+moderTex.NormalU3DUrl);
                        Texture2D normalTex = ShareMethods.shareMethods.textureAssetDic [moderTex.NormalU3DUrl];
                        obj.GetComponent<Renderer>().material.SetTexture("_BumpMap", normalTex);
                    }
                    if (dt != null && dt.realSize != null && dt.originalSize != null)
                    {
                        string[] realsArray = dt.realSize.Split('_');
                        string[] orisArray = dt.originalSize.Split('_');
                        // Tiling is realSize divided by originalSize per axis, and x and z are
                        // used. "2000_100_3000" over "1000_100_1000" gives (2, 3).
                        float x = float.Parse(realsArray[0]) / (float.Parse(orisArray[0]));
                        float y = float.Parse(realsArray[1]) / (float.Parse(orisArray[1]));
                        float z = float.Parse(realsArray[2]) / (float.Parse(orisArray[2]));
                        if (productParms.proSort == ProduceSortList.defaultGuiZaoNiSuCai)
                        {
                            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DownLoadMainTextureCallBacks  2");
                            // display type 0 keeps the size ratio and 1 shows the texture once;
                            // any other value leaves the scale untouched.
                            int displayType = CSencesController.Instance.fnGetGuiZaoNiSuCaiDisplayType(dt.productID);
                            if (displayType == 0)
                            {
                                obj.GetComponent<Renderer>().material.mainTextureScale = new Vector2(x, z);
                                obj.GetComponent<Renderer>().material.SetTextureScale("_BumpMap", new Vector2(x, z));
                            }
                            else if (displayType == 1)
                            {
                                obj.GetComponent<Renderer>().material.mainTextureScale = new Vector2(1f, 1f);
                                obj.GetComponent<Renderer>().material.SetTextureScale("_BumpMap", new Vector2(1f, 1f));
                            }
                        }
                        else
                        {
                            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DownLoadMainTextureCallBacks  3");
                            if (obj.transform.parent != null && obj.transform.parent.parent != null)
                            {
                                string furnitureGUID = obj.transform.parent.parent.name;
                                RoomProductDto roomProDto = ShareMethods.GetProductDataByGUID(furnitureGUID.Split('_')[0]);
                                RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(roomProDto.wallGUID);
                                // When checkGuiZaoNiShangPinPuMan accepts the wall and product, a
                                // wall with any active door, window or hole uses
                                // puManGuiZaoNiScale. Otherwise the scale is the size in
                                // thousandths: "2400_100_2700" gives (2.4, 2.7).
                                if (ShareMethods.shareMethods.checkGuiZaoNiShangPinPuMan(wallDto, roomProDto))
                                {
                                    // Windows are checked only if no door was found, and holes
                                    // only if neither was, because any one is enough.
                                    bool isHaveDoorOrWin = false;
                                    if (wallDto.WallDoorList != null && wallDto.WallDoorList.Count > 0)
                                    {
                                        foreach (RoomWallDoorDto wallDoorDto in wallDto.WallDoorList)
                                        {
                                            if(wallDoorDto==null || wallDoorDto.DeleteStatus==1)
                                            {
                                                continue;
                                            }
                                            isHaveDoorOrWin = true;
                                        }
                                    }
                                    if (wallDto.WallWindowList != null && wallDto.WallWindowList.Count > 0 &&
                                        !isHaveDoorOrWin)
                                    {
                                        foreach (RoomWallWindowDto wallWindowDto in wallDto.WallWindowList)
                                        {
                                            if (wallWindowDto == null || wallWindowDto.DeleteStatus == 1)
                                            {
                                                continue;
                                            }
                                            isHaveDoorOrWin = true;
                                        }
                                    }
                                    if (wallDto.WallHoleList != null && wallDto.WallHoleList.Count > 0 &&
                                        !isHaveDoorOrWin)
                                    {
                                        foreach (RoomWallHoleDto wallHoleDto in wallDto.WallHoleList)
                                        {
                                            if (wallHoleDto == null || wallHoleDto.DeleteStatus == 1)
                                            {
                                                continue;
                                            }
                                            isHaveDoorOrWin = true;
                                        }
                                    }
                                    if (isHaveDoorOrWin)
                                    {
                                        x = ShareMethods.shareMethods.puManGuiZaoNiScale;
                                        z = ShareMethods.shareMethods.puManGuiZaoNiScale;
                                    }
                                    else
                                    {
                                        x = float.Parse(realsArray[0]) / 1000;
                                        z = float.Parse(realsArray[2]) / 1000;
                                    }
                                }
                            }
                            obj.GetComponent<Renderer>().material.mainTextureScale = new Vector2(x, z);
                            obj.GetComponent<Renderer>().material.SetTextureScale("_BumpMap", new Vector2(x, z));
                        }
                    }
                }
                else
                {
                    // Other products just get the texture, and opaque colors are whitened.
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DownLoadMainTextureCallBacks  4");
                    obj.GetComponent<Renderer>().material.mainTexture = texture;
                    if (obj.GetComponent<Renderer>().material.HasProperty("_Color"))
                    {
                        if (obj.GetComponent<Renderer>().material.color.a >= 1)
                        {
                            obj.GetComponent<Renderer>().material.color = Color.white;
                        }
                    }
                }
            }
            else
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DownLoadMainTextureCallBacks  5");
                obj.GetComponent<Renderer>().material.mainTexture = texture;
                if (obj.GetComponent<Renderer>().material.HasProperty("_Color"))
                {
                    if (obj.GetComponent<Renderer>().material.color.a >= 1)
                    {
                        obj.GetComponent<Renderer>().material.color = Color.white;
                    }
                }
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DownLoadMainTextureCallBacks  end");
    }

    /// <summary>
    /// 下载主贴图-编辑模式
    /// </summary>
    /// <param name="furniture">家具对象.</param>
    /// <param name="d3ProDto">产品数据.</param>
    public IEnumerator DownLoadTextureQiangDong(GameObject furniture, Products d3ProDto)
    {
        // Coroutine that requests the first makeup texture for renderer children of the
        // furniture's first child. Mini-version products cover every eligible child; others only
        // children whose name contains "01". It waits one frame after each eligible child,
        // spreading the requests over frames.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DownLoadTextureQiangDong  start");
        if (furniture.transform.childCount > 0)
        {
            for (int i = 0; i < furniture.transform.GetChild(0).childCount; i++)
            {
                GameObject childobj = furniture.transform.GetChild(0).GetChild(i).gameObject;
                if (!childobj.name.ToLower().Contains("xnt") && childobj.GetComponent<Renderer>() != null)
                {
                    if (d3ProDto.isMiniVersion)
                    {
                        if (d3ProDto != null && d3ProDto.ModelList != null && d3ProDto.ModelList.Count > 0 && d3ProDto.ModelList[0].ModelMakeUPList != null &&
                            d3ProDto.ModelList[0].ModelMakeUPList.Count > 0)
                        {
                            ProductModelTextures moderTex = d3ProDto.ModelList[0].ModelMakeUPList[0];
                            DownloadManage.downloadManage.downloadTestureAsset2(moderTex.ImageU3DUrl, moderTex.ImageU3DFileResourceSize, moderTex.smallImageU3DUrl, moderTex.smallImageU3DUrlResourceSize, moderTex.NormalU3DUrl, moderTex.NormalU3DFileSizeByte, DownLoadMainTextureCallBacks, childobj, d3ProDto);
                        }
                    }
                    else
                    {
                        if (childobj.name.Contains("01"))
                        {
                            if (d3ProDto != null && d3ProDto.ModelList != null && d3ProDto.ModelList.Count > 0 && d3ProDto.ModelList[0].ModelMakeUPList != null && d3ProDto.ModelList[0].ModelMakeUPList.Count > 0)
                            {
                                ProductModelTextures moderTex = d3ProDto.ModelList[0].ModelMakeUPList[0];
                                DownloadManage.downloadManage.downloadTestureAsset2(moderTex.ImageU3DUrl, moderTex.ImageU3DFileResourceSize, moderTex.smallImageU3DUrl, moderTex.smallImageU3DUrlResourceSize, moderTex.NormalU3DUrl, moderTex.NormalU3DFileSizeByte, DownLoadMainTextureCallBacks, childobj, d3ProDto);
                            }
                        }
                    }
                    yield return 0;
                }
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DownLoadTextureQiangDong  end");
    }
}
