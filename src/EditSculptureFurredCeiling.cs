/*
 * Drives an isolated edit mode for one placed 3D product, in which the user picks single
 * sub-meshes and adds, retextures, moves, resizes, reprices or deletes extra material layers on
 * them. The editCurClick entry points set a mode flag and call openEditView. That method saves the
 * product's transform, the orbit camera and clones of the product's RoomProductSubTexture records,
 * then moves the product to a distant spot and adds a collider to each sub-mesh. Selection by
 * raycast or by GUID sets curEditSubTex, which the move, size, price, delete and full-pattern
 * handlers act on. Downloads finish in callbacks that write textures into the material slot whose
 * index equals a record's myLayer. saveCurClickEdit keeps the live records and only restores the
 * view, while closeCurClickEdit first rebuilds records and materials from the snapshot;
 * create3DGObjSubTex and the drop handlers build layers from the same shared record list.
 */
using UnityEngine;
using System.Collections.Generic;
using HighlightingSystem;
using System.Collections;

/**
 * 编辑造型吊顶
 */
public class EditSculptureFurredCeiling : MonoBehaviour
{
	//当前类实体
	public static EditSculptureFurredCeiling Instance = null;
    /// <summary>
    /// Orbit values read from the camera's TBOrbit by openEditView before it sets distance 4 and a
    /// fixed yaw; closeEditView writes all three back, so the user's framing returns after editing.
    /// </summary>
    private float oldIdealYaw, oldIdealPitch, oldIdealDistance;
    /// <summary>
    /// Product local position saved before openEditView moves it near (10000, 10000, 10000);
    /// closeEditView copies it back onto curEditGObj.
    /// </summary>
    private Vector3 originalEditLocalV3 = Vector3.zero;
    /// <summary>
    /// Euler angles of the product's local rotation, saved before openEditView zeroes the rotation
    /// and restored through Quaternion.Euler on close.
    /// </summary>
    private Vector3 originalEditRotateV3 = Vector3.zero;
    /// <summary>
    /// Holds the local position of _3DTarget, not of the camera itself, saved on open and restored
    /// on close so the orbit pivot goes back into the scene.
    /// </summary>
    private Vector3 original3DCameraLocalV3 = Vector3.zero;
    /// <summary>
    /// Product being edited, set by openEditView once a product is chosen. closeEditView does not
    /// clear it, which lets the delayed doubleClickCurGObj coroutine still reach the product after
    /// the view has closed; most edit handlers test it for null before use.
    /// </summary>
    private GameObject curEditGObj;
    [HideInInspector]
    public Color defGuiZaoNiColor = new Color(140f / 255f, 140f / 255f, 140f / 255f);
    /// <summary>
    /// Values returned by Clone for the edited product's records, appended by openEditView.
    /// openEditView never clears the list, so each open has to end in saveCurClickEdit or
    /// resetCurClickGobjSubTex, which both empty it; otherwise a later cancel would replay records
    /// from two sessions.
    /// </summary>
    private List<RoomProductSubTexture> oldSubTexs = new List<RoomProductSubTexture>();
    /// <summary>
    /// Record the edit handlers act on, chosen by the editChoice methods. Null means nothing is
    /// selected, except in product mode, where changeGuiZaoNiPrice treats null as the product
    /// itself.
    /// </summary>
    private RoomProductSubTexture curEditSubTex = null;
    /// <summary>
    /// Mode flag set only by the editCurClick entry points and cleared in closeEditView. It picks
    /// the Soft Edge Unlit shader for new layers instead of Bumped Diffuse, puts _3DTarget at y
    /// 10000 instead of 10001, skips base-layer recolouring on cancel and changes how drops and
    /// price changes are routed.
    /// </summary>
    private bool isEditGuiZaoNiShangPin = false;
    /// <summary>
    /// Set by editCurClickMiniModelMaterial and cleared in closeEditView; while it is set,
    /// openEditView uses yaw 0 instead of 180 and attaches a HighlightingRenderer to the camera.
    /// </summary>
    public bool isEditMiniModelMaterial = false;
    /// <summary>
    /// True from a successful openEditView until closeEditView;
    /// DownLoadShangPinPriceTextureCallBacks drops any texture that arrives while it is false.
    /// </summary>
    private bool isEditView = false;

	void Start ()
	{
        // Instance stays null until this runs, so scripts that read
        // EditSculptureFurredCeiling.Instance before this component's Start get null.
        fnInitSence();
    }

	void fnInitSence ()
	{
		// A second component of this type would overwrite the static reference when its own Start
		// runs.
		Instance = this;
	}

	void Update ()
	{
	}

    //单击家具调整材质
    public void weldeFenFurniture()
    {
        // Picks whatever the pointer is over in the 3D view; the ray starts at the current mouse
        // position projected through camera3D.
        Ray ray = GlobalObject.camera3D.ScreenPointToRay(Input.mousePosition);
        // The default mask is every layer except productMorenceZhuoMianGaiWu: for a layer index n,
        // ~(1 << n) has all 32 bits set except bit n. In ceiling-drawing state the mask flips to
        // that single layer.
        LayerMask layer = ~(1 << (int)DrawCeilingPartition.LayerList.productMorenceZhuoMianGaiWu);
        if (DrawCeilingPartition.current.isDrawCeilingState)
            layer = 1 << (int)DrawCeilingPartition.LayerList.productMorenceZhuoMianGaiWu;
        RaycastHit hit;
        // Only hits within 10000 units count; with no hit the method ends without doing anything.
        if (Physics.Raycast(ray, out hit, 10000, layer))
        {         
            //设置权限
            if (hit.transform.gameObject.layer == (int)CHouse3D.currSceneLayer.productWallZhuiJiaXian)
                return;

            if (hit.collider.tag == "Furniture")
            {                
               
            }
        }
    }
    
    //双击或者长按编辑评估方案模型
    public void onDoubleTapAndLongpressFurniture()
    {
        // Clearing the selection first means that, when no record matches the hit, later move,
        // size and delete calls do nothing until something is chosen again.
        curEditSubTex = null;
        Ray ray = GlobalObject.camera3D.ScreenPointToRay(Input.mousePosition);
        // Same mask rule as the single-click handler: everything but productMorenceZhuoMianGaiWu,
        // or only that layer while a ceiling is being drawn.
        LayerMask layer = ~(1 << (int)DrawCeilingPartition.LayerList.productMorenceZhuoMianGaiWu);
        if (DrawCeilingPartition.current.isDrawCeilingState)
            layer = 1 << (int)DrawCeilingPartition.LayerList.productMorenceZhuoMianGaiWu;
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit, 10000, layer))
        {
            //设置权限
            if (hit.transform.gameObject.layer == (int)CHouse3D.currSceneLayer.productWallZhuiJiaXian)
                return;
            // Only colliders tagged Furniture are handled. In edit view these include the
            // MeshColliders openEditView added to the furniture sub-meshes, so hit.collider.name
            // is the sub-mesh name compared with subName below.
            if (hit.collider.tag == "Furniture")
            {
                List<ClickSubTexture> clickSubTexList = new List<ClickSubTexture>();
                // In product mode the product itself is offered first. Its GUID is the part of
                // curEditGObj's name before the first underscore, e.g. the name "abc_3" gives
                // "abc", and that GUID is looked up to get the productID. curEditGObj must already
                // have been set by openEditView.
                if (isEditGuiZaoNiShangPin == true)
                {
                    ClickSubTexture clickSubTex = new ClickSubTexture();
                    clickSubTex.gUID = curEditGObj.name.Split('_')[0];
                    RoomProductDto roomPro = ShareMethods.GetProductDataByGUID(curEditGObj.name.Split('_')[0]);
                    clickSubTex.productID = roomPro.productID;
                    clickSubTexList.Add(clickSubTex);
                }
                // Collects every record on the hit sub-mesh of the edited product. Deleted
                // records, names containing "_xnt" and records that still have a loading box under
                // their own gUID or under roomProductGUID_subName are left out, so layers whose
                // download has not finished cannot be picked.
                foreach (RoomProductSubTexture subTex in ShareMethods.currentProgramData.roomProSubTexs)
                {
                    if (subTex == null || subTex.DeleteStatus == 1)
                        continue;
                    if (subTex.subName.ToLower().Contains("_xnt"))
                        continue;
                    if (DownloadAndCreateAssect.downloadAndCreateAssect._3DLoadingBoxDic.ContainsKey(subTex.gUID))
                        continue;
                    if (DownloadAndCreateAssect.downloadAndCreateAssect._3DLoadingBoxDic.ContainsKey(subTex.roomProductGUID + "_" + subTex.subName))
                        continue;
                    // The product match uses Contains on the object name, so a record belongs to
                    // curEditGObj whenever its roomProductGUID appears anywhere in that name.
                    if (curEditGObj.name.Contains(subTex.roomProductGUID) && hit.collider.name == subTex.subName)  //GUID
                    {
                        ClickSubTexture clickSubTex = new ClickSubTexture();
                        clickSubTex.gUID = subTex.gUID;
                        clickSubTex.productID = subTex.productID;
                        clickSubTexList.Add(clickSubTex);
                        // Outside iOS each matching record is also selected at once as a material
                        // layer, whatever its category; with several matches, the last one in list
                        // order ends up in curEditSubTex.
                        if (!ShareMethods.CheckPlatformIsiOS())
                        {
                            editChoiceGuiZaoNiSuCai(subTex);
                        }
                    }
                }
                // The candidates go to the controller as a JSON array of gUID and productID pairs
                // built by LitJson; with no candidates nothing is sent.
                if (clickSubTexList.Count > 0)
                {
                    string strMessage = LitJson.JsonMapper.ToJson(clickSubTexList);
                    CSencesController.Instance.fnEditSculptureClick(strMessage);
                }
            }
        }
    }
   
    //获取现在是否是编辑器视图
    public bool GetCurIsEditView()
    {
        return isEditView;
    }

    //进入编辑视图
    private void openEditView(bool isDiaoDing)
    {
        // Without a chosen product nothing happens: isEditView stays false and curEditGObj keeps
        // its previous value, even though the caller has already set the mode flags.
        if (CHouse3D.cHouse3D.currentChooseProduct == null)
            return;
        isEditView = true;
        ShareMethods.shareMethods.set3DCameraTBOrbitEnabled(true);

        // All restore values are captured before anything below moves the product or changes the
        // camera; reversing this order would make closeEditView restore the edit-spot values
        // instead of the scene values.
        originalEditLocalV3 = new Vector3(CHouse3D.cHouse3D.currentChooseProduct.transform.localPosition.x, CHouse3D.cHouse3D.currentChooseProduct.transform.localPosition.y, CHouse3D.cHouse3D.currentChooseProduct.transform.localPosition.z);
        original3DCameraLocalV3 = new Vector3(CHouse3D.cHouse3D._3DTarget.transform.localPosition.x, CHouse3D.cHouse3D._3DTarget.transform.localPosition.y, CHouse3D.cHouse3D._3DTarget.transform.localPosition.z);
        oldIdealYaw = CHouse3D.cHouse3D._3DCamera.GetComponent<TBOrbit>().idealYaw;
        oldIdealPitch = CHouse3D.cHouse3D._3DCamera.GetComponent<TBOrbit>().idealPitch;
        oldIdealDistance = CHouse3D.cHouse3D._3DCamera.GetComponent<TBOrbit>().idealDistance;
        originalEditRotateV3 = new Vector3(CHouse3D.cHouse3D.currentChooseProduct.transform.localRotation.eulerAngles.x, CHouse3D.cHouse3D.currentChooseProduct.transform.localRotation.eulerAngles.y, CHouse3D.cHouse3D.currentChooseProduct.transform.localRotation.eulerAngles.z);

        // Rotation is zeroed so the model faces a known direction for the fixed yaw set further
        // down.
        CHouse3D.cHouse3D.currentChooseProduct.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));

        // The ceiling entry point leaves product mode off, so the product goes to y 10002 with
        // _3DTarget at 10001, one unit below it. minPitch -80 widens the pitch range, and
        // closeEditView sets it back to 0.
        if (isDiaoDing)
        {
            CHouse3D.cHouse3D.currentChooseProduct.transform.localPosition = new Vector3(10000, 10002, 10000);
            CHouse3D.cHouse3D._3DCamera.GetComponent<TBOrbit>().minPitch = -80f;
        }
        else
        {
            CHouse3D.cHouse3D.currentChooseProduct.transform.localPosition = new Vector3(10000, 10000, 10000);
        }
        // Target height decides where the camera orbits: 10000 in product mode, level with a
        // non-ceiling product, and 10001 in the other modes.
        if (isEditGuiZaoNiShangPin)
            CHouse3D.cHouse3D._3DTarget.transform.localPosition = new Vector3(10000, 10000, 10000);
        else
            CHouse3D.cHouse3D._3DTarget.transform.localPosition = new Vector3(10000, 10001, 10000);

        // The highlighter is added only if the camera has none, and it is given fixed preset
        // values. In every other mode any existing one is removed with DestroyObject, Unity's
        // older name for Destroy.
        if (isEditMiniModelMaterial)
        {
            HighlightingRenderer highlight = CHouse3D.cHouse3D._3DCamera.GetComponent<HighlightingRenderer>();
            if (highlight == null)
                highlight = CHouse3D.cHouse3D._3DCamera.AddComponent<HighlightingRenderer>();
            highlight.SetPresetSettings(1, 2, 1f, 0f, 1f);
        }
        else
        {
            HighlightingRenderer highlight = CHouse3D.cHouse3D._3DCamera.GetComponent<HighlightingRenderer>();
            if (highlight != null)
            {
                DestroyObject(highlight);
            }
        }


        // Set only after the null check above, so a failed open leaves the previous product as the
        // edit target.
        curEditGObj = CHouse3D.cHouse3D.currentChooseProduct;
        // Distance 4 frames the isolated model; yaw 0 is used for mini-model material editing and
        // 180 for the other modes.
        CHouse3D.cHouse3D._3DCamera.GetComponent<TBOrbit>().idealDistance = 4;
        CHouse3D.cHouse3D._3DCamera.GetComponent<TBOrbit>().idealYaw = isEditMiniModelMaterial ? 0 : 180f;

        // Collider setup for picking under the product's first child. The "furniture_xnt" mesh has
        // its MeshCollider disabled. Every other child whose lower-cased name contains
        // "furniture", except "furnituredefault", gets a MeshCollider so
        // onDoubleTapAndLongpressFurniture can hit single sub-meshes. closeEditView undoes both
        // steps with the same name tests.
        if (CHouse3D.cHouse3D.currentChooseProduct.transform.childCount > 0)
        {
            GameObject childOne = CHouse3D.cHouse3D.currentChooseProduct.transform.GetChild(0).gameObject;
            if (childOne.transform.childCount > 0)
            {
                for (int i = 0; i < childOne.transform.childCount; i++)
                {
                    GameObject childChild = childOne.transform.GetChild(i).gameObject;
                    
                    if (childChild.name.ToLower() == "furniture_xnt")
                        childChild.transform.GetComponent<MeshCollider>().enabled = false;
                    else if (childChild.name.ToLower() != "furnituredefault" && childChild.name.ToLower().Contains("furniture"))
                    {
                        childChild.AddComponent<MeshCollider>();
                    }
                }
            }
        }

        // Snapshot for cancel: every non-null record of this product without "_xnt" in its subName
        // is cloned, deleted ones included. resetCurClickGobjSubTex later appends the whole
        // snapshot back but rebuilds materials only for live records.
        foreach (RoomProductSubTexture _3dTex in ShareMethods.currentProgramData.roomProSubTexs)
        {
            if (_3dTex == null)
                continue;
            //这里要过滤
            if (_3dTex.subName.ToLower().Contains("_xnt"))
                continue;
            if (curEditGObj.name.Contains(_3dTex.roomProductGUID))
            {
               
                RoomProductSubTexture oldSubTex = _3dTex.Clone();
                oldSubTexs.Add(oldSubTex);
            }
        }
    }

    //关闭编辑视图
    private void closeEditView()
    {
        ShareMethods.shareMethods.AddLogStrMessage("closeEditView 1");
        // Reset to 0 unconditionally, which undoes the -80 set in ceiling mode; whatever minPitch
        // was before the session is not kept.
        CHouse3D.cHouse3D._3DCamera.GetComponent<TBOrbit>().minPitch = 0;
        ShareMethods.shareMethods.set3DCameraTBOrbitEnabled(true);
        // The product transform is restored from the values captured in openEditView; this is
        // skipped when no product was ever edited.
        if (curEditGObj != null)
        {
            curEditGObj.transform.localPosition = new Vector3(originalEditLocalV3.x, originalEditLocalV3.y, originalEditLocalV3.z);
            curEditGObj.transform.localRotation = Quaternion.Euler(new Vector3(originalEditRotateV3.x, originalEditRotateV3.y, originalEditRotateV3.z));
        }
        // The orbit pivot and the TBOrbit ideal values go back to the captured ones before
        // RefulshWall(false) is called.
        CHouse3D.cHouse3D._3DTarget.transform.localPosition = new Vector3(original3DCameraLocalV3.x, original3DCameraLocalV3.y, original3DCameraLocalV3.z);
        CHouse3D.cHouse3D._3DCamera.GetComponent<TBOrbit>().idealYaw = oldIdealYaw;
        CHouse3D.cHouse3D._3DCamera.GetComponent<TBOrbit>().idealPitch = oldIdealPitch;
        CHouse3D.cHouse3D._3DCamera.GetComponent<TBOrbit>().idealDistance = oldIdealDistance;
        CHouse3D.cHouse3D.RefulshWall(false);

        ShareMethods.shareMethods.AddLogStrMessage("closeEditView 2");
        // Reverses openEditView's collider changes: the "furniture_xnt" collider is enabled again
        // and MeshColliders on the other furniture sub-meshes are destroyed, which Unity carries
        // out at the end of the frame.
        if (curEditGObj != null && curEditGObj.transform.childCount > 0)
        {
            GameObject childOne = curEditGObj.transform.GetChild(0).gameObject;
            if (childOne.transform.childCount > 0)
            {
                for (int i = 0; i < childOne.transform.childCount; i++)
                {
                    GameObject childChild = childOne.transform.GetChild(i).gameObject;
                    if (childChild.name.ToLower() == "furniture_xnt")
                        childChild.transform.GetComponent<MeshCollider>().enabled = true;
                    else if (childChild.name.ToLower() != "furnituredefault" && childChild.name.ToLower().Contains("furniture") && childChild.GetComponent<MeshCollider>() != null)
                    {
                        MeshCollider curCollider = childChild.GetComponent<MeshCollider>();
                        Destroy(curCollider);
                    }
                }
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("closeEditView 3");
        // Mode flags are cleared here, after closeCurClickEdit has already run
        // resetCurClickGobjSubTex, which still needs isEditGuiZaoNiShangPin for its shader choice.
        isEditView = false;
        isEditMiniModelMaterial = false;
        isEditGuiZaoNiShangPin = false;
        // curEditGObj is left set, which the coroutine needs when it reads it 0.2 seconds later.
        StartCoroutine(doubleClickCurGObj());
        ShareMethods.shareMethods.AddLogStrMessage("closeEditView 4");
    }

    IEnumerator doubleClickCurGObj()
    {
        // Scaled-time wait; with a time scale of 0 the step below does not run until time moves
        // again.
        yield return new WaitForSeconds(0.2f);
        if(curEditGObj!=null)
        {
            // Re-resolves the product object by name and hands its "_xnt" object, found by
            // CHouse3D_Drag.getXNT, to myTapTwoAction.
            GameObject oldFurnitureGobj = ShareMethods.GetProduct3DGObj(curEditGObj.name);
            GameObject xntGobj = CHouse3D_Drag.getXNT(oldFurnitureGobj);
            CHouse3D.cHouse3D.myTapTwoAction(xntGobj);//关闭小模式
        }
    }
    //点击编辑造型吊顶
    public void editCurClickSculpture()
    {
        // Sculpture editing: product mode off and isDiaoDing false, so the product sits at y 10000
        // with the pivot one unit above it.
        isEditGuiZaoNiShangPin = false;
        openEditView(false);
    }
    //点击编辑吊顶
    public void editCurClickFurredCeiling()
    {
        // Ceiling editing is the only entry point that passes true, which raises the product to y
        // 10002 and widens minPitch.
        isEditGuiZaoNiShangPin = false;
        openEditView(true);
    }
    //点击编辑造型商品
    public void editCurClickGuiZaoNiShangPin()
    {
        // Product mode on: drops then accept only defaultGuiZaoNiSuCai items, new layers use the
        // Soft Edge Unlit shader and a cancel leaves base-layer colours alone.
        isEditGuiZaoNiShangPin = true;
        openEditView(false);
    }

    //点击编辑小模型材质
    public void editCurClickMiniModelMaterial()
    {
        // Only the mini-model flag is set; isEditGuiZaoNiShangPin keeps its current value, which
        // closeEditView leaves false after every session.
        isEditMiniModelMaterial = true;
        openEditView(false);
    }

    //点击保存当前编辑
    public void saveCurClickEdit()
    {
        // Keeping edits means dropping the snapshot: the live records already hold every change,
        // and closeEditView only restores the view, colliders and flags.
        oldSubTexs.Clear();
        closeEditView();
    }

    //点击关闭当前编辑
    public void closeCurClickEdit()
    {
        // Order matters: loading boxes go first, the snapshot is restored while curEditGObj and
        // the mode flags still belong to this session, and only then does closeEditView clear the
        // flags.
        clearCurLoadingBox();
        resetCurClickGobjSubTex();
        closeEditView();
    }
    //清除编辑的loadingbox
    private void clearCurLoadingBox()
    {
        // Walks every record in the program, not only the edited product's, and passes both key
        // forms to _3DLoadingBoxDic.Destroy: gUID as registered by CreateGuiZaoNiSuCai and
        // roomProductGUID_subName as registered by CreateGuiZaoNiShangPinAndCaiZhi.
        foreach (RoomProductSubTexture subTex in ShareMethods.currentProgramData.roomProSubTexs)
        {
            if (subTex == null)
                continue;
            if (subTex.subName.ToLower().Contains("_xnt"))
                continue;
            DownloadAndCreateAssect.downloadAndCreateAssect._3DLoadingBoxDic.Destroy(subTex.gUID);
            DownloadAndCreateAssect.downloadAndCreateAssect._3DLoadingBoxDic.Destroy(subTex.roomProductGUID + "_" + subTex.subName);
        }
    }

    //增加3D造型商品里面的造型吊顶贴图  isGuiZaoNiShangPin：true 造型商品的造型吊顶    false 贴片上面的造型吊顶
    public void create3DGObjSubTex(RoomProductDto _croomProDto, GameObject _3DGObj, bool isGuiZaoNiShangPin)
    {
        // Sub-meshes are looked up under the product's first child, so _3DGObj must have at least
        // one child.
        GameObject childOne = _3DGObj.transform.GetChild(0).gameObject;
        // Maps each sub-mesh name to the highest myLayer among the live records of this product.
        // Example: records on one sub-mesh with layers 0, 2 and 1 leave 2, and a sub-mesh with
        // only a base record maps to 0.
        Dictionary<string, int> matsDic = new Dictionary<string, int>();
        foreach (RoomProductSubTexture subTex in ShareMethods.currentProgramData.roomProSubTexs)
        {
            if (subTex == null || subTex.DeleteStatus != 0)
                continue;
            if (subTex.roomProductGUID == _croomProDto.gUID && !subTex.subName.ToLower().Contains("_xnt"))
            {
                // Remove followed by Add replaces the stored value with the larger layer; an equal
                // or smaller layer leaves it unchanged.
                if (matsDic.ContainsKey(subTex.subName))
                {
                    if (matsDic[subTex.subName] < subTex.myLayer)
                    {
                        matsDic.Remove(subTex.subName);
                        matsDic.Add(subTex.subName, subTex.myLayer);
                    }
                }
                else
                {
                    matsDic.Add(subTex.subName, subTex.myLayer);
                }
            }
        }

        // Appends one fresh material per overlay layer. Example: a renderer holding 1 material
        // with a highest layer of 2 ends with 3, so indexes 0, 1 and 2 line up with myLayer.
        // Sub-meshes whose highest layer is 0 or less are skipped.
        foreach (string strName in matsDic.Keys)
        {
            int mat = matsDic[strName];
            if (mat <= 0)
                continue;
            GameObject subGo = ShareMethods.GetSubGameObjectBySubName(childOne, strName);
            // Renderer.materials hands back an array, so the list is built from it, extended and
            // assigned back in one step.
            List<Material> tempMats = new List<Material>(subGo.GetComponent<MeshRenderer>().materials);
            for (int i = 0; i < mat; i++)
            {
                // The isGuiZaoNiShangPin parameter, not the edit-mode flag, picks the shader here:
                // Soft Edge Unlit when it is true, Bumped Diffuse otherwise.
                if (isGuiZaoNiShangPin)
                {
                    Material M = new Material(Shader.Find("Legacy Shaders/Transparent/Cutout/Soft Edge Unlit"));
                    tempMats.Add(M);
                }
                else
                {
                    Material M = new Material(Shader.Find("Legacy Shaders/Transparent/Cutout/Bumped Diffuse"));
                    tempMats.Add(M);
                }
            }
            subGo.GetComponent<MeshRenderer>().materials = tempMats.ToArray();
        }

        // The second pass starts one download per live record; results arrive asynchronously in
        // the callbacks, which write into the slots created above.
        foreach (RoomProductSubTexture subTex in ShareMethods.currentProgramData.roomProSubTexs)
        {
            if (subTex == null || subTex.DeleteStatus != 0)
                continue;

            if (subTex.roomProductGUID == _croomProDto.gUID && !subTex.subName.ToLower().Contains("_xnt"))
            {
                GameObject subGo = ShareMethods.GetSubGameObjectBySubName(childOne, subTex.subName);
                ProductModelTextures productModelTextures = CSencesController.Instance.fnGetProductModelTextures(subTex.MakeupID);
                Products proDto = CSencesController.Instance.fnGetProducts(subTex.productID);
                // Putting the record's makeup at index 0 of the first model's ModelMakeUPList
                // makes it the entry DownLoadGuiZaoNiShangPinAndCaiZhiCallBacks reads as
                // ModelList[0].ModelMakeUPList[0]. Every processed record inserts again, so the
                // list grows by one per record.
                proDto.ModelList[0].ModelMakeUPList.Insert(0, productModelTextures);
                // Base layers download the makeup's texture set, normal map included, and are
                // finished by DownLoadGuiZaoNiShangPinAndCaiZhiCallBacks; overlay layers go
                // through DownloadGuiZaoNiSuCai instead.
                if (subTex.myLayer == 0)
                {                    
                    DownloadManage.downloadManage.downloadTestureAsset2(productModelTextures.ImageU3DUrl, productModelTextures.ImageU3DFileResourceSize, productModelTextures.smallImageU3DUrl, productModelTextures.smallImageU3DUrlResourceSize, 
                        productModelTextures.NormalU3DUrl, productModelTextures.NormalU3DFileSizeByte, new DownloadManage.DownLoadTextureCallBack(DownLoadGuiZaoNiShangPinAndCaiZhiCallBacks), subGo, proDto);
                }
                else
                {
                    // A ChangeColorGUID longer than 5 characters counts as set: its changed
                    // texture URL replaces GuiZaoNiTuAnImageURL and the change-image callback
                    // applies it. Null or shorter values download with a null URL into
                    // myDownloadGuiZaoNiSuCaiCallBack.
                    if (subTex.ChangeColorGUID != null&& subTex.ChangeColorGUID.Length > 5)
                    {                      
                        TextureChangeColorData textureChange = CSencesController.Instance.fnGetTextureChangeColorData(subTex.ChangeColorGUID);
                        subTex.GuiZaoNiTuAnImageURL = textureChange.TextureChangedUrl;
                        DownloadManage.downloadManage.DownloadGuiZaoNiSuCai(proDto, subTex.GuiZaoNiTuAnImageURL, new DownloadManage.DownloadGuiZaoNiSuCaiCallBack(myDownloadGuiZaoNiSuCaiChangeImageCallBack), subGo, subTex, true);
                    }
                    else
                    {
                        DownloadManage.downloadManage.DownloadGuiZaoNiSuCai(proDto, null, new DownloadManage.DownloadGuiZaoNiSuCaiCallBack(myDownloadGuiZaoNiSuCaiCallBack), subGo, subTex, false);
                    }
                }
            }
        }

    }
    //还原当前编辑的gobj和贴图
    private void resetCurClickGobjSubTex()
    {
        ShareMethods.shareMethods.AddLogStrMessage("resetCurClickGobjSubTex");
        // Runs backwards so RemoveAt does not shift entries still to be visited. Example: with
        // matches at 1 and 2 in [A, B, C], removing index 2 and then 1 leaves [A]. Every record of
        // this product goes, including layers added during the session.
        for (int i = ShareMethods.currentProgramData.roomProSubTexs.Count - 1; i >= 0; i--)
        {
            RoomProductSubTexture subTex = ShareMethods.currentProgramData.roomProSubTexs[i];
            if (subTex == null)
                continue;
            if (subTex.subName.ToLower().Contains("_xnt"))
                continue;
            if (curEditGObj.name.Contains(subTex.roomProductGUID))
            {
                ShareMethods.currentProgramData.roomProSubTexs.RemoveAt(i);
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("resetCurClickGobjSubTex 11");
        // Base-layer restore for each sub-mesh except those named with "_xnt" or
        // "furnituredefault": any overlay materials are cut so only materials[0] remains.
        GameObject childOne = curEditGObj.transform.GetChild(0).gameObject;
        //贴图的为0层基础层的默认恢复           
        for (int i=0;i< childOne.transform.childCount;i++)
        {
            GameObject childChild = childOne.transform.GetChild(i).gameObject;
            if (childChild.name.ToLower().Contains("_xnt") || childChild.name.ToLower().Contains("furnituredefault"))
                continue;
            if (childChild.GetComponent<MeshRenderer>().materials.Length > 1)
            {
                List<Material> matWapperList = new List<Material>();
                matWapperList.Add(childChild.GetComponent<MeshRenderer>().materials[0]);

                childChild.GetComponent<MeshRenderer>().materials = matWapperList.ToArray();
            }

            // Product mode keeps the base texture and colour. Other modes clear the texture and
            // set white for names containing furniture01 and defGuiZaoNiColor for the rest, the
            // same reset deleteGuiZaoNi uses.
            if (isEditGuiZaoNiShangPin == true)
            {
                continue;
            }
            else
            {
                if (childChild.name.ToLower().Contains("furniture01"))
                {
                    childChild.GetComponent<MeshRenderer>().materials[0].mainTexture = null;
                    childChild.GetComponent<MeshRenderer>().materials[0].color = Color.white;
                }
                else
                {
                    childChild.GetComponent<MeshRenderer>().materials[0].mainTexture = null;
                    childChild.GetComponent<MeshRenderer>().materials[0].color = defGuiZaoNiColor;
                }
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("resetCurClickGobjSubTex 22");
        // With an empty snapshot the product is left with bare base layers and no records;
        // otherwise records and materials are rebuilt from the snapshot.
        if (oldSubTexs.Count > 0)
        {
            ShareMethods.shareMethods.AddLogStrMessage("resetCurClickGobjSubTex 33");
            Dictionary<string, int> matsDic = new Dictionary<string, int>();
            // Same highest-layer map as in create3DGObjSubTex, built only from live snapshot
            // records, but every snapshot record, deleted ones too, is appended back to the
            // program list.
            foreach (RoomProductSubTexture subTex in oldSubTexs)
            {
                if (subTex.DeleteStatus == 0)
                {
                    if (matsDic.ContainsKey(subTex.subName))
                    {
                        if (matsDic[subTex.subName] < subTex.myLayer)
                        {
                            matsDic.Remove(subTex.subName);
                            matsDic.Add(subTex.subName, subTex.myLayer);
                        }
                    }
                    else
                    {
                        matsDic.Add(subTex.subName, subTex.myLayer);
                    }
                }

                ShareMethods.currentProgramData.roomProSubTexs.Add(subTex);
            }
            ShareMethods.shareMethods.AddLogStrMessage("resetCurClickGobjSubTex 44");
            //添加新材质
            foreach (string strName in matsDic.Keys)
            {
                int mat = matsDic[strName];
                if (mat <= 0)
                    continue;
                ShareMethods.shareMethods.AddLogStrMessage("resetCurClickGobjSubTex 44 111");
                GameObject subGo = ShareMethods.GetSubGameObjectBySubName(childOne, strName);
                if(subGo!=null && subGo.GetComponent<MeshRenderer>()!=null)
                {
                    List<Material> tempMats = new List<Material>(subGo.GetComponent<MeshRenderer>().materials);
                    ShareMethods.shareMethods.AddLogStrMessage("resetCurClickGobjSubTex 44 222");
                    for (int i = 0; i < mat; i++)
                    {
                        if (isEditGuiZaoNiShangPin)
                        {
                            Material M = new Material(Shader.Find("Legacy Shaders/Transparent/Cutout/Soft Edge Unlit"));
                            tempMats.Add(M);
                        }
                        else
                        {
                            Material M = new Material(Shader.Find("Legacy Shaders/Transparent/Cutout/Bumped Diffuse"));
                            tempMats.Add(M);
                        }
                    }
                    ShareMethods.shareMethods.AddLogStrMessage("resetCurClickGobjSubTex 44 333");
                    subGo.GetComponent<MeshRenderer>().materials = tempMats.ToArray();
                }
            }
            ShareMethods.shareMethods.AddLogStrMessage("resetCurClickGobjSubTex 55");
            // Textures come only from textureAssetDic and nothing is downloaded here, so a layer
            // whose texture is not cached keeps a blank material.
            foreach (RoomProductSubTexture subTex in oldSubTexs)
            {
                if (subTex == null || subTex.DeleteStatus != 0)
                    continue;
                GameObject subGo = ShareMethods.GetSubGameObjectBySubName(childOne, subTex.subName);
                if (subGo == null)
                    continue;
                ProductModelTextures productModelTextures = CSencesController.Instance.fnGetProductModelTextures(subTex.MakeupID);
                // Indexing by myLayer relies on the slot counts just rebuilt: a sub-mesh whose
                // highest layer is 2 now has materials 0 to 2.
                Material myMat = subGo.GetComponent<MeshRenderer>().materials[subTex.myLayer];
                // Base layers take the makeup's ImageU3DUrl texture and a white colour.
                if (subTex.myLayer == 0)
                {
                    if (productModelTextures.ImageU3DUrl != null && ShareMethods.shareMethods.textureAssetDic.ContainsKey(productModelTextures.ImageU3DUrl))
                    {
                        Texture2D txt = ShareMethods.shareMethods.textureAssetDic[productModelTextures.ImageU3DUrl];
                        myMat.mainTexture = txt;
                        myMat.color = Color.white;
                        if (productModelTextures.NormalU3DUrl != null && ShareMethods.shareMethods.textureAssetDic.ContainsKey(productModelTextures.NormalU3DUrl))
                        {
                            Texture2D textNormal = ShareMethods.shareMethods.textureAssetDic[productModelTextures.NormalU3DUrl];
                        }
                    }
                }
                else
                {
                    // Overlay layers take the record's own image, with Repeat wrap when isPuMan is
                    // set and Clamp otherwise, followed by the saved offset and tiling.
                    if (subTex.GuiZaoNiTuAnImageURL != null && ShareMethods.shareMethods.textureAssetDic.ContainsKey(subTex.GuiZaoNiTuAnImageURL))
                    {
                        Texture2D txt = ShareMethods.shareMethods.textureAssetDic[subTex.GuiZaoNiTuAnImageURL];
                        myMat.mainTexture = txt;
                        myMat.color = Color.white;
                        if(subTex.isPuMan)
                            myMat.mainTexture.wrapMode = TextureWrapMode.Repeat;
                        else
                            myMat.mainTexture.wrapMode = TextureWrapMode.Clamp;
                        if (productModelTextures.NormalU3DUrl != null && ShareMethods.shareMethods.textureAssetDic.ContainsKey(productModelTextures.NormalU3DUrl))
                        {
                            Texture2D textNormal = ShareMethods.shareMethods.textureAssetDic[productModelTextures.NormalU3DUrl];
                        }
                        myMat.mainTextureOffset = new Vector2((float)subTex.TexOffsetX, (float)subTex.TexOffsetY);
                        myMat.mainTextureScale = new Vector2((float)subTex.TexTilingX, (float)subTex.TexTilingY);
                    }
                }
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("resetCurClickGobjSubTex 66");
        // The snapshot is emptied here and in saveCurClickEdit, so a later openEditView starts
        // from a fresh list.
        oldSubTexs.Clear();
    }
    //移动造型材质
    public void moveGuiZaoNiSuCai(ChangeType changetype)
    {
        // Needs both a selection and an edited product; the offset changes only if the sub-mesh
        // has a material at index myLayer.
        if ((curEditSubTex != null && curEditGObj != null))
        {
            GameObject childOne = curEditGObj.transform.GetChild(0).gameObject;
            GameObject subGo = ShareMethods.GetSubGameObjectBySubName(childOne, curEditSubTex.subName);
            if (subGo.GetComponent<MeshRenderer>().materials.Length > curEditSubTex.myLayer)
            {
                float offsetX = subGo.GetComponent<MeshRenderer>().materials[curEditSubTex.myLayer].mainTextureOffset.x;
                float offsetY = subGo.GetComponent<MeshRenderer>().materials[curEditSubTex.myLayer].mainTextureOffset.y;

                // Each call shifts the texture offset by 0.02: up lowers Y, down raises Y, left
                // raises X, right lowers X. Example: offset (0.10, 0.00) with "left" becomes
                // (0.12, 0.00). Any other string leaves the values as they were read.
                if (changetype.paramsAry.changeType == "up")
                {
                    offsetY -= 0.02f;
                }
                else if (changetype.paramsAry.changeType == "down")
                {
                    offsetY += 0.02f;
                }
                else if (changetype.paramsAry.changeType == "left")
                {
                    offsetX += 0.02f;
                }
                else if (changetype.paramsAry.changeType == "right")
                {
                    offsetX -= 0.02f;
                }
                subGo.GetComponent<MeshRenderer>().materials[curEditSubTex.myLayer].mainTextureOffset = new Vector2(offsetX, offsetY);
                // Writing the offset into the record keeps it for reloads and for the change-image
                // callback, which reapplies TexOffsetX and TexOffsetY.
                curEditSubTex.TexOffsetX = offsetX;
                curEditSubTex.TexOffsetY = offsetY;
            }
        }
    }
    //保存当前编辑的造型屏风
    public void textureEditEnd(string strMessage)
    {
        if ((curEditSubTex != null && curEditGObj != null))
        {
            // The message is stored as the ChangeColorGUID, and the changed texture URL found for
            // it becomes the layer image. The download then applies it through the change-image
            // callback with the flag true, as create3DGObjSubTex does for records with a
            // ChangeColorGUID.
            curEditSubTex.ChangeColorGUID = strMessage;
            TextureChangeColorData textureChange = CSencesController.Instance.fnGetTextureChangeColorData(curEditSubTex.ChangeColorGUID);
            curEditSubTex.GuiZaoNiTuAnImageURL = textureChange.TextureChangedUrl;             
            GameObject childOne = curEditGObj.transform.GetChild(0).gameObject;
            GameObject subGo = ShareMethods.GetSubGameObjectBySubName(childOne, curEditSubTex.subName);
            Products proDto = CSencesController.Instance.fnGetProducts(curEditSubTex.productID);
            DownloadManage.downloadManage.DownloadGuiZaoNiSuCai(proDto, curEditSubTex.GuiZaoNiTuAnImageURL, new DownloadManage.DownloadGuiZaoNiSuCaiCallBack(myDownloadGuiZaoNiSuCaiChangeImageCallBack), subGo, curEditSubTex, true);
        }
    }
    //关闭造型材质编辑
    public void textureEditClose()
    {
    }
    //修改造型材质大小
    public void changeGuiZaoNiSuCaiSize(ChangeType changetype)
    {
        if ((curEditSubTex != null && curEditGObj != null))
        {
            // Sizes are cast to int, which drops fractions, and stored as realSize
            // "length_width_0".
            int length = (int)changetype.paramsAry.length;
            int width = (int)changetype.paramsAry.width;
            curEditSubTex.realSize = length + "_" + width + "_0";
            string[] originalSize = curEditSubTex.originalSize.Split('_');
            // Tiling is originalSize divided by the new size. Example: originalSize "1000_1000_0"
            // with length 500 and width 2000 gives tiling (2, 0.5): the image repeats twice along
            // one axis and half of it spans the other. A length or width of 0 gives an infinite
            // tiling. With fewer than two parts, only realSize changes.
            if (originalSize.Length >= 2)
            {
                float vx = float.Parse(originalSize[0]) / length;
                float vy = float.Parse(originalSize[1]) / width;
                curEditSubTex.TexTilingX = vx;
                curEditSubTex.TexTilingY = vy;

                if (curEditGObj.transform.childCount > 0)
                {
                    GameObject childOne = curEditGObj.transform.GetChild(0).gameObject;
                    if (childOne != null)
                    {
                        GameObject childChild = ShareMethods.GetSubGameObjectBySubName(childOne, curEditSubTex.subName);
                        if (childChild != null)
                        {
                            // Only the material at myLayer is rescaled; the record keeps the
                            // tiling so callbacks and reloads apply it again.
                            Material gaMat = childChild.GetComponent<MeshRenderer>().materials[curEditSubTex.myLayer];
                            gaMat.mainTextureScale = new Vector2((float)curEditSubTex.TexTilingX, (float)curEditSubTex.TexTilingY);
                        }
                    }
                }
            }
        }
    }

    //保存当前编辑的商品造型（造型商品 造型吊顶）
    public void editChoiceProduct(string strMessage)
    {
        bool isDaFault = true;
        // In product mode, a message equal to the product GUID (the name part before the first
        // underscore) selects the product itself. curEditSubTex becomes null, which
        // changeGuiZaoNiPrice reads as the product, and the product's IDs go to the controller.
        if (isEditGuiZaoNiShangPin==true && strMessage == curEditGObj.name.Split('_')[0])
        {
            isDaFault = false;
            curEditSubTex = null;
            RoomProductDto roomPro = ShareMethods.GetProductDataByGUID(curEditGObj.name.Split('_')[0]);
            // int.Parse throws a FormatException when productPriceID, MakeupID or ModelID is not a
            // plain integer string, and then no JSON is sent.
            string strMessages = LitJson.JsonMapper.ToJson(new ChangeType
            {
                methodType = string.Empty,
                paramsAry =
                {
                    productID = roomPro.productID,
                    PriceID = int.Parse(roomPro.productPriceID),
                    isCanEdit = false,
                    MakeupID =int.Parse( roomPro.MakeupID),
                     ModelID =int.Parse( roomPro.ModelID)
                }
            });
            CSencesController.Instance.fnUserChickEventGuiZaoNiShangPin3D(strMessages);
        }
        if(isDaFault)
        {
            // Otherwise the first live, non-"_xnt" record whose gUID equals the message is
            // dispatched by category. The break ends the search at that first match even when its
            // category is none of the three, and then the selection stays unchanged.
            foreach (RoomProductSubTexture subTex in ShareMethods.currentProgramData.roomProSubTexs)
            {
                if (subTex == null || subTex.DeleteStatus == 1)
                    continue;
                if (subTex.subName.ToLower().Contains("_xnt"))
                    continue;
                if (strMessage == subTex.gUID)
                {
                    if (subTex.categoryID == (int)ProductCategoryList.guiZaoNiShangPin)
                    {
                        editChoiceGuiZaoNiShangPin(subTex);
                    }
                    else if (subTex.categoryID == (int)ProductCategoryList.guiZaoNiSuCai)
                    {
                        editChoiceGuiZaoNiSuCai(subTex);
                    }
                    else if (subTex.categoryID == (int)ProductCategoryList.guiZaoNiCaiZhi)
                    {
                        editChoiceGuiZaoNiCaiZhi(subTex);
                    }
                    break;
                }
            }
        }
      
    }
    //选择编辑造型商品
    private void editChoiceGuiZaoNiShangPin(RoomProductSubTexture subTex)
    {
        // Selects the record and sends its product, price, makeup and model IDs with isCanEdit
        // false to the controller.
        curEditSubTex = subTex;
        string strMessage = LitJson.JsonMapper.ToJson(new ChangeType {
            methodType = string.Empty,
            paramsAry =
            {
                productID=subTex.productID,
                PriceID=int.Parse(subTex.productPriceID),
                isCanEdit=false,
                MakeupID=int.Parse(subTex.MakeupID),
                ModelID=int.Parse(subTex.ModelID)
            }
        });
        CSencesController.Instance.fnUserChickEventGuiZaoNiShangPin3D(strMessage);
    }
    //选编辑造型素材
    private void editChoiceGuiZaoNiSuCai(RoomProductSubTexture subTex)
    {       
        // The selection is stored before the message is built, so it stays in place even if
        // parsing below throws.
        curEditSubTex = subTex;
        ChangeType paraType = new ChangeType();
        paraType.methodType = string.Empty;
        // realSize must have at least two underscore-separated parts. Length and width are parsed
        // with StringToFloat and height is always sent as 0; the solution, room and target product
        // GUIDs travel with the IDs.
        string[] realSize = subTex.realSize.Split('_');
        paraType.paramsAry.length = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(realSize[0]);
        paraType.paramsAry.width = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(realSize[1]);
        paraType.paramsAry.height = 0;
        paraType.paramsAry.productID = subTex.productID;
        paraType.paramsAry.PriceID = int.Parse(subTex.productPriceID);
        paraType.paramsAry.MakeupID = int.Parse(subTex.MakeupID);
        paraType.paramsAry.ModelID = int.Parse(subTex.ModelID);
        paraType.paramsAry.GuiZaoNiTuAnImageURL = subTex.GuiZaoNiTuAnImageURL;
        paraType.paramsAry.SolutionGUID = ShareMethods.currentProgramData.gUID;
        paraType.paramsAry.RoomGUID = ShareMethods.currentClickRoomGUID;
        paraType.paramsAry.TargetGUID = subTex.roomProductGUID;
        string strMessage = LitJson.JsonMapper.ToJson(paraType);
        CSencesController.Instance.fnUserChickEventGuiZaoNiSuCai3D(strMessage);
    }
    //选编辑造型材质
    private void editChoiceGuiZaoNiCaiZhi(RoomProductSubTexture subTex)
    {        
        // Same pattern as editChoiceGuiZaoNiShangPin, but the message goes to
        // fnUserChickEventGuiZaoNiCaiZhi3D.
        curEditSubTex = subTex;
        string strMessage = LitJson.JsonMapper.ToJson(new ChangeType
        {
            methodType = string.Empty,
            paramsAry =
            {
                productID = subTex.productID,
                PriceID = int.Parse(subTex.productPriceID),
                isCanEdit = false,
                MakeupID =int.Parse( subTex.MakeupID),
                ModelID = int.Parse(subTex.ModelID)
            }
        });
        CSencesController.Instance.fnUserChickEventGuiZaoNiCaiZhi3D(strMessage);
    }

    //改变造型材质
    public void changeGuiZaoNiPrice(ChangeType changetype)
    {
        // Routes a price choice by mode and selection. In product mode, no selection means the
        // product itself, a guiZaoNiSuCai selection changes that layer and any other selection is
        // ignored. In other modes nothing happens without a selection; guiZaoNiShangPin and
        // guiZaoNiSuCai selections are routed and other categories fall through.
        if (isEditGuiZaoNiShangPin==true)
        {
            if (curEditSubTex == null)    //选中的是商品自身
            {
                changeGuiZaoNiShangPinPrice(changetype);
            }
            else if (curEditSubTex != null && curEditSubTex.categoryID == (int)ProductCategoryList.guiZaoNiSuCai)
            {
                changeGuiZaoNiSuCaiPrice(changetype);
            }
        }
        else
        {
            if (curEditSubTex != null)
            {
                if (curEditSubTex.categoryID == (int)ProductCategoryList.guiZaoNiShangPin)
                {
                    changeGuiZaoNiShangPinPrice(changetype);
                }
                else if (curEditSubTex.categoryID == (int)ProductCategoryList.guiZaoNiSuCai)
                {
                    changeGuiZaoNiSuCaiPrice(changetype);
                }
            }
        }

    }

    //改变造型素材价格  
    private void changeGuiZaoNiSuCaiPrice(ChangeType changetype)
    {
        // string.Concat turns the numeric MakeupID into its decimal text, e.g. 42 gives "42", for
        // comparison with the stored string. When they match nothing changes, even if the PriceID
        // differs.
        string makeUpID = string.Concat(changetype.paramsAry.MakeupID);
        if (curEditSubTex.MakeupID != makeUpID)
        {
            //贴图改变            
            curEditSubTex.MakeupID = makeUpID;
            curEditSubTex.productPriceID = string.Concat(changetype.paramsAry.PriceID);

            // Redownloads the layer through myDownloadGuiZaoNiSuCaiCallBack with a null URL. This
            // is skipped when the sub-mesh cannot be found, though the record already holds the
            // new IDs.
            GameObject childOne = curEditGObj.transform.GetChild(0).gameObject;
            GameObject subGo = ShareMethods.GetSubGameObjectBySubName(childOne, curEditSubTex.subName);
            Products proDto = CSencesController.Instance.fnGetProducts(curEditSubTex.productID);
            if (subGo != null)
            {
                DownloadManage.downloadManage.DownloadGuiZaoNiSuCai(proDto, null, new DownloadManage.DownloadGuiZaoNiSuCaiCallBack(myDownloadGuiZaoNiSuCaiCallBack), subGo, curEditSubTex, false);
            }
        }
    }

    //改变造型商品价格
    private void changeGuiZaoNiShangPinPrice(ChangeType changetype)
    {
        string makeUpID = string.Concat(changetype.paramsAry.MakeupID);
        // In product mode the product's own RoomProductDto is updated without checking whether the
        // makeup changed, and the new texture goes to the sub-mesh named "Furniture01".
        if (isEditGuiZaoNiShangPin==true)
        {
            RoomProductDto roomPro = ShareMethods.GetProductDataByGUID(curEditGObj.name.Split('_')[0]);
            Products proLocal = CSencesController.Instance.fnGetProducts(roomPro.productID);
            roomPro.MakeupID = makeUpID;
            roomPro.productPriceID = string.Concat(changetype.paramsAry.PriceID);
         
            ProductModelTextures productModelTextures = CSencesController.Instance.fnGetProductModelTextures(roomPro.MakeupID);           
            GameObject childOne = curEditGObj.transform.GetChild(0).gameObject;
            GameObject childChild = ShareMethods.GetSubGameObjectBySubName(childOne, "Furniture01");
            if (childChild != null)
            {               
                // No normal-map URL is passed (null, size 0); the callback only replaces the main
                // texture of the base material.
                DownloadManage.downloadManage.downloadTestureAsset2(productModelTextures.ImageU3DUrl, productModelTextures.ImageU3DFileResourceSize, productModelTextures.smallImageU3DUrl, productModelTextures.smallImageU3DUrlResourceSize,
                    null, 0, new DownloadManage.DownLoadTextureCallBack(DownLoadShangPinPriceTextureCallBacks), childChild, proLocal);
            }
        }
        else
        {
            // Outside product mode, only a changed makeup updates the selected record and reloads
            // the base texture of its sub-mesh.
            if (curEditSubTex.MakeupID != makeUpID)
            {
                Products proLocal = CSencesController.Instance.fnGetProducts(curEditSubTex.productID);
                curEditSubTex.MakeupID = makeUpID;
                curEditSubTex.productPriceID = string.Concat(changetype.paramsAry.PriceID);

                ProductModelTextures productModelTextures = CSencesController.Instance.fnGetProductModelTextures(curEditSubTex.MakeupID);
                GameObject childOne = curEditGObj.transform.GetChild(0).gameObject;
                GameObject childChild = ShareMethods.GetSubGameObjectBySubName(childOne, curEditSubTex.subName);

                if (childChild != null)
                {
                    DownloadManage.downloadManage.downloadTestureAsset2(productModelTextures.ImageU3DUrl, productModelTextures.ImageU3DFileResourceSize, productModelTextures.smallImageU3DUrl, productModelTextures.smallImageU3DUrlResourceSize,
                        null, 0, new DownloadManage.DownLoadTextureCallBack(DownLoadShangPinPriceTextureCallBacks), childChild, proLocal);
                }
            }
        }
    }
    //修改商品材质回调
    public void DownLoadShangPinPriceTextureCallBacks(Texture2D texture, GameObject obj, Products proLocal, string downloadURL)
    {
        // A download that finishes after the edit view has closed is dropped, so late results do
        // not retexture a session that was cancelled. Only materials[0] is changed.
        if (isEditView==false)
            return;
        obj.GetComponent<MeshRenderer>().materials[0].mainTexture = texture;
    }

    //删除造型屏风
    public void deleteGuiZaoNi()
    {
        ShareMethods.shareMethods.AddLogStrMessage("deleteGuiZaoNi 11");
        if ((curEditSubTex != null && curEditGObj != null))
        {
            // The record is marked deleted rather than removed, and this happens before the loop
            // below, so the deleted record itself is skipped there and not renumbered.
            curEditSubTex.DeleteStatus = 1;
            GameObject childOne = curEditGObj.transform.GetChild(0).gameObject;
            GameObject subGo = ShareMethods.GetSubGameObjectBySubName(childOne, curEditSubTex.subName);
            //判断如果是基础贴图的话，改成系统恢复的样子。                        
            ShareMethods.shareMethods.AddLogStrMessage("deleteGuiZaoNi 22");
            // A base layer is not taken off the renderer; it is reset as a cancel does: texture
            // cleared, white for furniture01 names and defGuiZaoNiColor for the others.
            if (curEditSubTex.myLayer == 0)
            {
                ShareMethods.shareMethods.AddLogStrMessage("deleteGuiZaoNi 33");
                if (subGo.name.ToLower().Contains("furniture01"))
                {
                    subGo.GetComponent<MeshRenderer>().materials[0].mainTexture = null;
                    subGo.GetComponent<MeshRenderer>().materials[0].color = Color.white;
                }
                else
                {
                    subGo.GetComponent<MeshRenderer>().materials[0].mainTexture = null;
                    subGo.GetComponent<MeshRenderer>().materials[0].color = defGuiZaoNiColor;
                }
            }
            else
            {
                ShareMethods.shareMethods.AddLogStrMessage("deleteGuiZaoNi 44");
                // Overlay layers lose their material slot, and layers above it on the same
                // sub-mesh of the same product move down by one so myLayer keeps matching the
                // material index. Example: with layers 1, 2 and 3, deleting 2 leaves materials
                // [base, layer 1, layer 3] and the old layer 3 record becomes 2.
                List<Material> tempMats = new List<Material>(subGo.GetComponent<MeshRenderer>().materials);
                if (tempMats.Count > curEditSubTex.myLayer)
                {
                    tempMats.RemoveAt(curEditSubTex.myLayer);                    
                }
                subGo.GetComponent<MeshRenderer>().materials = tempMats.ToArray();
                foreach (RoomProductSubTexture subTex in ShareMethods.currentProgramData.roomProSubTexs)
                {
                    if (subTex == null || subTex.DeleteStatus == 1)
                        continue;
                    if (subTex.subName.ToLower().Contains("_xnt"))
                        continue;

                    if (subTex.subName == curEditSubTex.subName && subTex.roomProductGUID == curEditSubTex.roomProductGUID && subTex.myLayer > curEditSubTex.myLayer)
                    {
                        subTex.myLayer -= 1;
                    }
                }
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("deleteGuiZaoNi 55");
    }

    //造型图案全屏
    public void guiZaoNiTuAnFull()
    {
        if ((curEditSubTex != null && curEditGObj != null))
        {
            // Full-cover pattern: isPuMan true makes the change-image callback use Repeat wrap,
            // and the layer image switches to the makeup's ImageTextureUrl before the download and
            // the controller notice.
            curEditSubTex.isPuMan = true;
            ProductModelTextures productModelTextures = CSencesController.Instance.fnGetProductModelTextures(curEditSubTex.MakeupID);
            curEditSubTex.GuiZaoNiTuAnImageURL = productModelTextures.ImageTextureUrl;            
            GameObject childOne = curEditGObj.transform.GetChild(0).gameObject;
            GameObject subGo = ShareMethods.GetSubGameObjectBySubName(childOne, curEditSubTex.subName);
            Products proDto = CSencesController.Instance.fnGetProducts(curEditSubTex.productID);
            DownloadManage.downloadManage.DownloadGuiZaoNiSuCai(proDto, curEditSubTex.GuiZaoNiTuAnImageURL, new DownloadManage.DownloadGuiZaoNiSuCaiCallBack(myDownloadGuiZaoNiSuCaiChangeImageCallBack), subGo, curEditSubTex, false);
            CSencesController.Instance.fnGuiZaoNiTuAnFullEnd(productModelTextures.ImageTextureUrl);
        }
    }

    //保存贴图转换后的回调
    private void myDownloadGuiZaoNiSuCaiChangeImageCallBack(Products proDto, GameObject obj ,RoomProductSubTexture subTex)
    {        
        if (subTex != null)
        {
            // Records no longer in the program list, such as those removed by a cancel, are
            // ignored, so late downloads cannot write into rebuilt materials.
            if (!ShareMethods.currentProgramData.roomProSubTexs.Contains(subTex))
            {
                ShareMethods.shareMethods.AddLogStrMessage("myDownloadGuiZaoNiSuCaiChangeImageCallBack return");
                return;
            }
            // Applies only the cached texture for GuiZaoNiTuAnImageURL, and only when a material
            // exists at myLayer. The wrap mode is set on the texture and again through the
            // material: Clamp normally, Repeat when isPuMan is set.
            if (obj != null && subTex.GuiZaoNiTuAnImageURL != null && ShareMethods.shareMethods.textureAssetDic.ContainsKey(subTex.GuiZaoNiTuAnImageURL))
            {
                ShareMethods.shareMethods.AddLogStrMessage("myDownloadGuiZaoNiSuCaiChangeImageCallBack 11");
                Texture2D txt = ShareMethods.shareMethods.textureAssetDic[subTex.GuiZaoNiTuAnImageURL];
                if (obj.GetComponent<MeshRenderer>().materials.Length > subTex.myLayer)
                {
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("myDownloadGuiZaoNiSuCaiChangeImageCallBack+" + obj.name);
                    Material myMat = obj.GetComponent<MeshRenderer>().materials[subTex.myLayer];
                    if (txt != null)
                    {
                        if (!subTex.isPuMan)
                        {
                            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("myDownloadGuiZaoNiSuCaiChangeImageCallBack+subTex.isPuMan1");
                            txt.wrapMode = TextureWrapMode.Clamp;
                            myMat.mainTexture = txt;
                            myMat.mainTexture.wrapMode = TextureWrapMode.Clamp;
                        }
                        else
                        {
                            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("myDownloadGuiZaoNiSuCaiChangeImageCallBack+subTex.isPuMan2");
                            txt.wrapMode = TextureWrapMode.Repeat;
                            myMat.mainTexture = txt;
                            myMat.mainTexture.wrapMode = TextureWrapMode.Repeat;                            
                        }
                    }
                    // Offset and tiling from the record are applied even when the cached texture
                    // is null.
                    myMat.mainTextureOffset = new Vector2((float)subTex.TexOffsetX, (float)subTex.TexOffsetY);
                    myMat.mainTextureScale = new Vector2((float)subTex.TexTilingX, (float)subTex.TexTilingY);
                    
                    
                }
            }  
        }
        ShareMethods.shareMethods.AddLogStrMessage("myDownloadGuiZaoNiSuCaiChangeImageCallBack 222");
    }

    //【----广播调用----】Hit拖到家具附近快速增加造型屏风
    public void CreateGuiZaoNiSuCai(Products proDto, GameObject curHitObj, Vector3 curHitPoint)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateGuiZaoNiSuCai");
        // Drop validation. In product mode the drop needs a hit and an item whose proSort is
        // defaultGuiZaoNiSuCai; in other modes it also must not land on a furniture01 sub-mesh.
        // fnDragProDontAdd(true) rejects the drop and false accepts it.
        if (isEditGuiZaoNiShangPin == true)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateGuiZaoNiSuCai/isEditGuiZaoNiShangPin1");
            if (curHitObj == null || proDto.proSort != ProduceSortList.defaultGuiZaoNiSuCai)
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateGuiZaoNiSuCai/fnDragProDontAdd 1 True");
                CSencesController.Instance.fnDragProDontAdd(true);
                return;
            }
            else
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateGuiZaoNiSuCai/fnDragProDontAdd 2 false");
                CSencesController.Instance.fnDragProDontAdd(false);
            }
        }
        else
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateGuiZaoNiSuCai/isEditGuiZaoNiShangPin2 ");
            if (curHitObj == null || proDto.proSort != ProduceSortList.defaultGuiZaoNiSuCai || curHitObj.name.ToLower().Contains("furniture01"))
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateGuiZaoNiSuCai/fnDragProDontAdd 3 True");
                CSencesController.Instance.fnDragProDontAdd(true);
                return;
            }
            else
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateGuiZaoNiSuCai/fnDragProDontAdd 4 false");
                CSencesController.Instance.fnDragProDontAdd(false);
            }
        }

        // The hit object is a sub-mesh whose grandparent is the product root, the same root, first
        // child, sub-mesh layout used elsewhere; the root name's part before the first underscore
        // is the product GUID.
        GameObject goHitTotal = curHitObj.transform.parent.parent.gameObject;
        FurnitureInfo3D furniture3D = goHitTotal.GetComponentInChildren<FurnitureInfo3D>();
        

        // The new layer index is one more than the number of live overlay records already on this
        // sub-mesh. Example: two live overlays give 3. Base records (myLayer 0) do not count.
        int myLayer = 1;
        foreach (RoomProductSubTexture subTex in ShareMethods.currentProgramData.roomProSubTexs)
        {
            if (subTex == null || subTex.DeleteStatus == 1)
                continue;

            if (subTex.subName.ToLower().Contains("_xnt"))
                continue;

            if (goHitTotal.name.Contains(subTex.roomProductGUID) && curHitObj.name == subTex.subName && subTex.myLayer != 0)//GUID
            {              
                myLayer += 1;
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateGuiZaoNiSuCai2 ");
        //计算当前反射层级 
        RoomProductSubTexture roomProSubTex = new RoomProductSubTexture();
        // Defaults for a fresh record: a new random gUID, live status, identity tiling, zero
        // offset, and ModelID and MakeupID "0" until a matching makeup is found.
        roomProSubTex.gUID = System.Guid.NewGuid().ToString();
        roomProSubTex.DeleteStatus = 0;
        roomProSubTex.subName = curHitObj.name;
        roomProSubTex.roomProductGUID = goHitTotal.name.Split('_')[0];
        roomProSubTex.roomGUID = ShareMethods.currentClickRoomGUID;
        roomProSubTex.myLayer = myLayer;
        roomProSubTex.productID = proDto.ID;
        roomProSubTex.categoryID = proDto.CategoryID;
        roomProSubTex.productPriceID = string.Concat(proDto.DefaultPriceID);
        roomProSubTex.price = proDto.DefaultFinallyPrice;
        roomProSubTex.originalSize = string.Empty;
        roomProSubTex.ModelID = "0";
        roomProSubTex.MakeupID = "0";
        roomProSubTex.TexTilingX = 1;
        roomProSubTex.TexTilingY = 1;
        roomProSubTex.TexOffsetX = 0;
        roomProSubTex.TexOffsetY = 0;
        bool isCanOffset = true;
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateGuiZaoNiSuCai3 ");
        // Size choice in product mode: a hit mesh with more than 4 vertices gets 1000 by 1000. A
        // mesh with at most 4 vertices takes parts 0 and 2 of the product's realSize and turns off
        // the aspect adjustment below. Parts that cannot be parsed leave 0.
        if (isEditGuiZaoNiShangPin == true)//添加的造型在造型商品上
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateGuiZaoNiSuCai/isEditGuiZaoNiShangPin");
            RoomProductDto roomPro = ShareMethods.GetProductDataByGUID(curEditGObj.name.Split('_')[0]);
            int widthV = 0;
            int heightV = 0;
            string[] rs = roomPro.realSize.Split('_');
            int.TryParse(rs[0], out widthV);
            int.TryParse(rs[2], out heightV);
            if (curHitObj.GetComponent<MeshFilter>().mesh.vertices.Length > 4)
            {
                roomProSubTex.realSize = "1000_1000_0";
                roomProSubTex.originalSize = "1000_1000_0";
            }
            else
            {
                isCanOffset = false;
                roomProSubTex.realSize = widthV + "_" + heightV + "_0";
                roomProSubTex.originalSize = widthV + "_" + heightV + "_0";
            }
        }
        else//添加的造型在自身或者其他造型上
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateGuiZaoNiSuCai/isEditGuiZaoNiShangPin");
            roomProSubTex.realSize = "1000_1000_0";
            roomProSubTex.originalSize = "1000_1000_0";
        }
        // Tiling is originalSize over realSize per axis. Both strings are equal at this point, so
        // it is 1, unless the sizes are 0, where 0 / 0 gives NaN.
        float vx = float.Parse(roomProSubTex.originalSize.Split('_')[0]) / float.Parse(roomProSubTex.realSize.Split('_')[0]);
        float vy = float.Parse(roomProSubTex.originalSize.Split('_')[1]) / float.Parse(roomProSubTex.realSize.Split('_')[1]);
        roomProSubTex.TexTilingX = vx;
        roomProSubTex.TexTilingY = vy;
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateGuiZaoNiSuCai4 ");
        roomProSubTex.isPuMan = false;
        //预设值
        ProductModelTextures productModelTextures = null;
        // A makeup is chosen only when the first model has no positive Length, Weight or Height.
        // It is the first entry whose ImageTextureUrl contains "ping", ignoring case, and its
        // WrapperUrl becomes the layer image.
        if (proDto.ModelList.Count > 0)
        {
            ProductModels modelLocal = proDto.ModelList[0];
            if (modelLocal.Length <= 0 && modelLocal.Weight <= 0 && modelLocal.Height <= 0)
            {
                foreach (ProductModelTextures _modelLoc in modelLocal.ModelMakeUPList)
                {
                    if (_modelLoc.ImageTextureUrl.ToLower().Contains("ping"))
                    {
                        productModelTextures = _modelLoc;
                        if (modelLocal.ID != null)
                        {
                            roomProSubTex.ModelID = modelLocal.ID.ToString();
                        }
                        if (productModelTextures.ID != null)
                        {
                            roomProSubTex.MakeupID = productModelTextures.ID.ToString();
                        }
                        roomProSubTex.GuiZaoNiTuAnImageURL = _modelLoc.WrapperUrl;
                        // The aspect adjustment stretches the longer side from 1000. Example: a
                        // makeup 2000 wide and 1000 high gives rit 2, realSize "2000_1000_0" and
                        // tiling (0.5, 1), so the image keeps its proportions. originalSize stays
                        // "1000_1000_0", the base for later changeGuiZaoNiSuCaiSize calls.
                        if (isCanOffset)
                        {                                                 

                            //这里处理长宽的整体比例
                            float rLength = 1000;
                            float rWidth = 1000;
                            //长宽比
                            if (productModelTextures.Width > productModelTextures.Height)
                            {
                                double rit = productModelTextures.Width / productModelTextures.Height;
                                rLength = rLength * (float)rit;
                            }
                            else
                            {
                                double rit = productModelTextures.Height / productModelTextures.Width;
                                rWidth = rWidth * (float)rit;
                            }

                            roomProSubTex.realSize = rLength + "_" + rWidth + "_0";
                            vx = 1000f / (float)rLength;
                            vy = 1000f / (float)rWidth;
                            roomProSubTex.TexTilingX = vx;
                            roomProSubTex.TexTilingY = vy;
                        }
                        break;
                    }
                }
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateGuiZaoNiSuCai5 ");
        // Nothing is added without a matching makeup, even though the drop was already accepted
        // above. Otherwise a flattened loading box (z scale 0.01) is placed at the hit point under
        // the record's gUID, the record is appended, and the download completes in
        // myDownloadGuiZaoNiSuCaiCallBack.
        if (productModelTextures != null)
        {
            GameObject loadingBox = GameObject.Instantiate(CHouse3D_DragObject.current.gaLoadingBoxWinAndDoor, curHitPoint, CHouse3D_DragObject.current.gaLoadingBoxWinAndDoor.transform.rotation);
            loadingBox.transform.localScale = new Vector3(1, 1, 0.01f);
            loadingBox.transform.localEulerAngles = new Vector3(0, 0, 0);
            if (!DownloadAndCreateAssect.downloadAndCreateAssect._3DLoadingBoxDic.ContainsKey(roomProSubTex.gUID))
                DownloadAndCreateAssect.downloadAndCreateAssect._3DLoadingBoxDic.Add(roomProSubTex.gUID, loadingBox);
            ShareMethods.currentProgramData.roomProSubTexs.Add(roomProSubTex);
            DownloadManage.downloadManage.DownloadGuiZaoNiSuCai(proDto, null, new DownloadManage.DownloadGuiZaoNiSuCaiCallBack(myDownloadGuiZaoNiSuCaiCallBack), curHitObj, roomProSubTex, false);
        }          
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateGuiZaoNiSuCai end ");
    }

    private void myDownloadGuiZaoNiSuCaiCallBack(Products proDto, GameObject obj, RoomProductSubTexture subTex)
    {
        ShareMethods.shareMethods.AddLogStrMessage("myDownloadGuiZaoNiSuCaiCallBack 111 ");
        if (subTex != null)
        {
            // The loading box under the gUID is handled first, so it is cleared even when the
            // checks below stop the callback.
            DownloadAndCreateAssect.downloadAndCreateAssect._3DLoadingBoxDic.Destroy(subTex.gUID);
        }
        if (obj == null || subTex == null || proDto == null)
            return;
        // A record removed in the meantime, for example by a cancel, is not applied.
        if (ShareMethods.currentProgramData.roomProSubTexs.Contains(subTex) == false)
            return;
        ShareMethods.shareMethods.AddLogStrMessage("myDownloadGuiZaoNiSuCaiCallBack 222 ");
        //产品增加材质
        if (obj.GetComponent<MeshRenderer>().materials.Length <= subTex.myLayer)
        {
            // When the slot for myLayer is missing, exactly one material is appended, which fills
            // it only when myLayer equals the current count. Example: 2 materials and myLayer 2
            // end with 3; myLayer 4 would still have no slot, and the guarded writes below would
            // be skipped.
            List<Material> tempMats = new List<Material>(obj.GetComponent<MeshRenderer>().materials);
            if (isEditGuiZaoNiShangPin)
            {
                Material M = new Material(Shader.Find("Legacy Shaders/Transparent/Cutout/Soft Edge Unlit"));                                      
                tempMats.Add(M);
            }
            else
            {
                Material M = new Material(Shader.Find("Legacy Shaders/Transparent/Cutout/Bumped Diffuse"));
                tempMats.Add(M);
            }
            obj.GetComponent<MeshRenderer>().materials = tempMats.ToArray();
        }
        ShareMethods.shareMethods.AddLogStrMessage("myDownloadGuiZaoNiSuCaiCallBack 333 ");
        //在这里拿材质赋予
        foreach (ProductModels modelLocal in proDto.ModelList)
        {
            // Only the model whose ID matches the record's ModelID is used. For each of its
            // makeups with "ping" in ImageTextureUrl, the cached GuiZaoNiTuAnImageURL texture goes
            // to myLayer. The High and Low branches read the same key; any other quality value
            // skips the texture but still applies offset and tiling.
            if (modelLocal.ID == subTex.ModelID)
            {
                foreach (ProductModelTextures _modelLoc in modelLocal.ModelMakeUPList)
                {
                    if (_modelLoc.ImageTextureUrl.ToLower().Contains("ping") && obj.GetComponent<MeshRenderer>().materials.Length > subTex.myLayer)
                    {
                        if (ShareMethods.shareMethods.curTextureQuality == "High" 
                            && ShareMethods.shareMethods.textureAssetDic.ContainsKey(subTex.GuiZaoNiTuAnImageURL))
                        {
                            ShareMethods.shareMethods.AddLogStrMessage("myDownloadGuiZaoNiSuCaiCallBack high ");                                                              
                            if (subTex.isPuMan)
                            {
                                Texture2D txt = ShareMethods.shareMethods.textureAssetDic[subTex.GuiZaoNiTuAnImageURL];
                                txt.wrapMode = TextureWrapMode.Repeat;
                                obj.GetComponent<MeshRenderer>().materials[subTex.myLayer].mainTexture = txt;
                                obj.GetComponent<MeshRenderer>().materials[subTex.myLayer].mainTexture.wrapMode = TextureWrapMode.Repeat;
                            }
                            else
                            {
                                Texture2D txt = ShareMethods.shareMethods.textureAssetDic[subTex.GuiZaoNiTuAnImageURL];
                                txt.wrapMode = TextureWrapMode.Clamp;
                                obj.GetComponent<MeshRenderer>().materials[subTex.myLayer].mainTexture = txt;
                                obj.GetComponent<MeshRenderer>().materials[subTex.myLayer].mainTexture.wrapMode = TextureWrapMode.Clamp;
                            }
                        }
                        else if(ShareMethods.shareMethods.curTextureQuality == "Low"
                            && ShareMethods.shareMethods.textureAssetDic.ContainsKey(subTex.GuiZaoNiTuAnImageURL))
                        {
                            ShareMethods.shareMethods.AddLogStrMessage("myDownloadGuiZaoNiSuCaiCallBack Low ");
                            if (subTex.isPuMan)
                            {
                                Texture2D txt = ShareMethods.shareMethods.textureAssetDic[subTex.GuiZaoNiTuAnImageURL];
                                txt.wrapMode = TextureWrapMode.Repeat;
                                obj.GetComponent<MeshRenderer>().materials[subTex.myLayer].mainTexture = txt;
                                obj.GetComponent<MeshRenderer>().materials[subTex.myLayer].mainTexture.wrapMode = TextureWrapMode.Repeat;
                            }
                            else
                            {
                                Texture2D txt = ShareMethods.shareMethods.textureAssetDic[subTex.GuiZaoNiTuAnImageURL];
                                txt.wrapMode = TextureWrapMode.Clamp;
                                obj.GetComponent<MeshRenderer>().materials[subTex.myLayer].mainTexture = txt;
                                obj.GetComponent<MeshRenderer>().materials[subTex.myLayer].mainTexture.wrapMode = TextureWrapMode.Clamp;
                            }
                        }
                        ShareMethods.shareMethods.AddLogStrMessage("myDownloadGuiZaoNiSuCaiCallBack Offset Scale");
                        obj.GetComponent<MeshRenderer>().materials[subTex.myLayer].mainTextureOffset = new Vector2((float)subTex.TexOffsetX, (float)subTex.TexOffsetY);
                        obj.GetComponent<MeshRenderer>().materials[subTex.myLayer].mainTextureScale = new Vector2((float)subTex.TexTilingX, (float)subTex.TexTilingY);
                    }
                    // The makeup whose ID matches MakeupID supplies a cached normal map for
                    // _BumpMap, only outside product mode, where layers use the Bumped Diffuse
                    // shader.
                    if (_modelLoc.ID == subTex.MakeupID)
                    {
                        if (_modelLoc.NormalU3DUrl != null && ShareMethods.shareMethods.textureAssetDic.ContainsKey(_modelLoc.NormalU3DUrl))
                        {
                            if (!isEditGuiZaoNiShangPin)
                            {
                                if (obj.GetComponent<MeshRenderer>().materials.Length > subTex.myLayer)
                                {
                                    ShareMethods.shareMethods.AddLogStrMessage("myDownloadGuiZaoNiSuCaiCallBack NormalU3DUrl");
                                    Texture2D textNormal = ShareMethods.shareMethods.textureAssetDic[_modelLoc.NormalU3DUrl];
                                    obj.GetComponent<MeshRenderer>().materials[subTex.myLayer].SetTexture("_BumpMap", textNormal);
                                }
                            }
                        }
                    }                    
                }
            }

        }

        ShareMethods.shareMethods.AddLogStrMessage("myDownloadGuiZaoNiSuCaiCallBack 444 ");
        // Marks the product's model as loaded in the controller once the layer has been handled.
        if (proDto != null)
        {
            CSencesController.Instance.fnSetModelLoadStatus(proDto.ID, SourcesLoadStatus.DownloadComplete);
        }
    }

    //【----加载脚本调用----】
    //增加造型商品的造型屏风子贴图数据
    public void CreateGuiZaoNiShangPinSubTex(Products proDto, RoomProductDto roomPro)
    {
        RoomProductSubTexture roomProSubTex_furniture = new RoomProductSubTexture();
        roomProSubTex_furniture.gUID = System.Guid.NewGuid().ToString();
        roomProSubTex_furniture.DeleteStatus = 0;
        roomProSubTex_furniture.subName = "Furniture01";
        roomProSubTex_furniture.roomProductGUID = roomPro.gUID;
        roomProSubTex_furniture.myLayer = 0;
        roomProSubTex_furniture.productID = proDto.ID;
        roomProSubTex_furniture.categoryID = proDto.CategoryID;
        roomProSubTex_furniture.productPriceID = string.Concat(proDto.DefaultPriceID );
        roomProSubTex_furniture.price = proDto.DefaultFinallyPrice;
        roomProSubTex_furniture.originalSize = string.Empty;
        roomProSubTex_furniture.ModelID = "0";
        roomProSubTex_furniture.MakeupID = "0";
        roomProSubTex_furniture.TexTilingX = 1;
        roomProSubTex_furniture.TexTilingY = 1;
        roomProSubTex_furniture.TexOffsetX = 0;
        roomProSubTex_furniture.TexOffsetY = 0;
        //预设值
        ProductModelTextures productModelTextures = null;
        if (proDto.ModelList.Count > 0)
        {
            ProductModels modelLocal = proDto.ModelList[0];
            // A preset is taken only when the first model has no positive Length, Weight or Height
            // and its first makeup has an ID. realSize and originalSize then become
            // "width_height", with two parts.
            if (modelLocal.Length <= 0 && modelLocal.Weight <= 0 && modelLocal.Height <= 0 && modelLocal.ModelMakeUPList[0].ID != null)
            {
                ProductModelTextures _modelLoc = modelLocal.ModelMakeUPList[0];
                productModelTextures = _modelLoc;
                roomProSubTex_furniture.realSize = productModelTextures.Width + "_" + productModelTextures.Height;
                roomProSubTex_furniture.originalSize = productModelTextures.Width + "_" + productModelTextures.Height;
                if (modelLocal.ID != null)
                {
                    roomProSubTex_furniture.ModelID = modelLocal.ID.ToString();
                }
                if (productModelTextures.ID != null)
                {
                    roomProSubTex_furniture.MakeupID = productModelTextures.ID.ToString();
                }
            }
        }
    }

    //【----加载脚本调用----】
    //其他造型商品使用的贴图
    public void CreateGuiZaoNiShangPinAndCaiZhi(Products proDto, GameObject curHitObj, Vector3 curHitPoint)
    {
        // Nothing of these kinds can be dropped while a product is open in product mode; the drop
        // is rejected at once.
        if (isEditGuiZaoNiShangPin == true)
        {
            CSencesController.Instance.fnDragProDontAdd(true);
            return;
        }
        // Accepted sorts are defaultGuiZaoNiChanPin, defaultGuiZaoNiCaiZhi and
        // default3DWallParentID; any other sort, or a drop with no hit, is rejected.
        if (curHitObj == null || (proDto.proSort != ProduceSortList.defaultGuiZaoNiChanPin
            && proDto.proSort != ProduceSortList.defaultGuiZaoNiCaiZhi 
            && proDto.proSort != ProduceSortList.default3DWallParentID))
        {
            CSencesController.Instance.fnDragProDontAdd(true);
            return;
        }
        else
        {
            CSencesController.Instance.fnDragProDontAdd(false);
        }

        GameObject goHitTotal = curHitObj.transform.parent.parent.gameObject;
        FurnitureInfo3D furniture3D = goHitTotal.GetComponentInChildren<FurnitureInfo3D>();
        RoomProductSubTexture baseSubTex = null;
        foreach (RoomProductSubTexture subTex in ShareMethods.currentProgramData.roomProSubTexs)
        {
            // Looks up an existing base-layer record for the hit sub-mesh so that it is reused
            // rather than duplicated. Null entries in the list are skipped, as in the other loops.
            if (subTex == null)
                continue;
            if (goHitTotal.name.Contains(subTex.roomProductGUID) && subTex.subName == curHitObj.name && subTex.myLayer == 0 && !subTex.subName.ToLower().Contains("_xnt"))//GUID
            {
                baseSubTex = subTex;
                break;
            }
        }
        // isAdd records whether a new record was made, so an existing base record is updated in
        // place and not appended again.
        bool isAdd = false;
        if (baseSubTex == null)
        {
            isAdd = true;
            baseSubTex = new RoomProductSubTexture();
            baseSubTex.gUID = System.Guid.NewGuid().ToString();
        }      
        // All fields are overwritten, even on a reused record, so the dropped product replaces
        // whatever base material the sub-mesh had.
        baseSubTex.DeleteStatus = 0;
        baseSubTex.subName = curHitObj.name;
        baseSubTex.roomProductGUID = goHitTotal.name.Split('_')[0];
        baseSubTex.roomGUID = ShareMethods.currentClickRoomGUID;
        baseSubTex.myLayer = 0;
        baseSubTex.productID = proDto.ID;
        baseSubTex.categoryID = proDto.CategoryID;
        baseSubTex.productPriceID = string.Concat(proDto.DefaultPriceID );
        baseSubTex.price = proDto.DefaultFinallyPrice;
        baseSubTex.originalSize = string.Empty;
        baseSubTex.ModelID = "0";
        baseSubTex.MakeupID = "0";
        baseSubTex.TexTilingX = 1;
        baseSubTex.TexTilingY = 1;
        baseSubTex.TexOffsetX = 0;
        baseSubTex.TexOffsetY = 0;
        //预设值
        ProductModelTextures productModelTextures = null;
        if (proDto.ModelList.Count > 0)
        {
            ProductModels modelLocal = proDto.ModelList[0];
            // Same preset rule as CreateGuiZaoNiShangPinSubTex: the first makeup of the first
            // model, used only when that model has no positive dimensions.
            if (modelLocal.Length <= 0 && modelLocal.Weight <= 0 && modelLocal.Height <= 0 && modelLocal.ModelMakeUPList[0].ID != null)
            {
                ProductModelTextures _modelLoc = modelLocal.ModelMakeUPList[0];
                productModelTextures = _modelLoc;
                baseSubTex.realSize = productModelTextures.Width + "_" + productModelTextures.Height;
                baseSubTex.originalSize = productModelTextures.Width + "_" + productModelTextures.Height;
                if (modelLocal.ID != null)
                {
                    baseSubTex.ModelID = modelLocal.ID.ToString();
                }
                if (productModelTextures.ID != null)
                {
                    baseSubTex.MakeupID = productModelTextures.ID.ToString();
                }
            }
        }
        // Without a preset makeup nothing is stored or downloaded. Otherwise the loading box is
        // keyed by roomProductGUID_subName, the key DownLoadGuiZaoNiShangPinAndCaiZhiCallBacks
        // rebuilds from the object's names, and a key already present is not replaced.
        if (productModelTextures != null)
        {
            if (isAdd)
            {
                ShareMethods.currentProgramData.roomProSubTexs.Add(baseSubTex);
            }
            GameObject loadingBox = GameObject.Instantiate(CHouse3D_DragObject.current.gaLoadingBoxWinAndDoor, curHitPoint, CHouse3D_DragObject.current.gaLoadingBoxWinAndDoor.transform.rotation);
            loadingBox.transform.localScale = new Vector3(1, 1, 0.01f);
            loadingBox.transform.localEulerAngles = new Vector3(0, 0, 0);
            if (!DownloadAndCreateAssect.downloadAndCreateAssect._3DLoadingBoxDic.ContainsKey(baseSubTex.roomProductGUID + "_" + baseSubTex.subName))
                DownloadAndCreateAssect.downloadAndCreateAssect._3DLoadingBoxDic.Add(baseSubTex.roomProductGUID + "_" + baseSubTex.subName, loadingBox);
            DownloadManage.downloadManage.downloadTestureAsset2(productModelTextures.ImageU3DUrl, productModelTextures.ImageU3DFileResourceSize, productModelTextures.smallImageU3DUrl, productModelTextures.smallImageU3DUrlResourceSize,
                productModelTextures.NormalU3DUrl, productModelTextures.NormalU3DFileSizeByte, new DownloadManage.DownLoadTextureCallBack(DownLoadGuiZaoNiShangPinAndCaiZhiCallBacks), curHitObj, proDto);
        }

    }

    //【----脚本加载调用，广播调用【监听到点击商品列表的时候】也会调用----】
    //反射材质相关贴图
    public void DownLoadGuiZaoNiShangPinAndCaiZhiCallBacks(Texture2D texture, GameObject obj, Products productParms, string downloadURL)
    {                 
        if (obj != null)
        {
            // Rebuilds the loading-box key from the grandparent's name before the first underscore
            // and the sub-mesh name. It is passed to Destroy before the texture is checked, so a
            // failed download still clears its box.
            string productGUID = obj.transform.parent.parent.name.Split('_')[0];
            DownloadAndCreateAssect.downloadAndCreateAssect._3DLoadingBoxDic.Destroy(productGUID + "_" + obj.name);
        }  
        if (texture != null)
        {
            if (productParms != null)
            {
                CSencesController.Instance.fnSetModelLoadStatus(productParms.ID, SourcesLoadStatus.DownloadComplete);
            }
            if (obj != null)
            {
                // A hit on FurnitureDefault is redirected to its sibling Furniture01 before
                // records are matched.
                if (obj.name == "FurnitureDefault")
                    obj = ShareMethods.GetSubGameObjectBySubName(obj.transform.parent.gameObject, "Furniture01");
                //如果商品取消加材质也会被引用
                bool isContain = false;
                // isContain is true when any live, non-"_xnt" record has this productID and this
                // sub-mesh name. The match is by product ID, so a record on another placed copy of
                // the same product also counts. With no such record the texture is not applied.
                foreach (RoomProductSubTexture subTex in ShareMethods.currentProgramData.roomProSubTexs)
                {
                    if (subTex == null )
                        continue;
                    if (subTex.subName.ToLower().Contains("_xnt"))
                        continue;
                    if (subTex.productID == productParms.ID && obj.name == subTex.subName && subTex.DeleteStatus == 0)
                    {
                        isContain = true;
                    }
                }
                if (isContain == true)
                {
                    if (productParms != null)
                    {                        
                        if (productParms.proSort == ProduceSortList.defaultGuiZaoNiChanPin || productParms.proSort == ProduceSortList.defaultGuiZaoNiCaiZhi)
                        {
                            // Products and materials ignore the passed texture and read the cache
                            // by quality: ImageU3DUrl for High, smallImageU3DUrl for Low. The
                            // makeup used is ModelList[0].ModelMakeUPList[0], the entry
                            // create3DGObjSubTex puts first. Renderer.material refers to the first
                            // material instance, so only slot 0 changes.
                            ProductModelTextures productModelTextures = productParms.ModelList[0].ModelMakeUPList[0];                            
                            bool isHaveTexture = false;
                            if (ShareMethods.shareMethods.curTextureQuality == "High" && ShareMethods.shareMethods.textureAssetDic.ContainsKey(productModelTextures.ImageU3DUrl))
                            {
                                Texture2D txt = ShareMethods.shareMethods.textureAssetDic[productModelTextures.ImageU3DUrl];
                                obj.GetComponent<MeshRenderer>().material.mainTexture = txt;
                                isHaveTexture = true;
                            }
                            else if (ShareMethods.shareMethods.curTextureQuality == "Low" && ShareMethods.shareMethods.textureAssetDic.ContainsKey(productModelTextures.smallImageU3DUrl))
                            {
                                Texture2D txt = ShareMethods.shareMethods.textureAssetDic[productModelTextures.smallImageU3DUrl];
                                obj.GetComponent<MeshRenderer>().material.mainTexture = txt;
                                isHaveTexture = true;
                            }

                            RoomProductDto roomPro = ShareMethods.GetProductDataByGUID(obj.transform.parent.gameObject.transform.parent.gameObject.name);
                            if(roomPro != null)
                            {
                                if(roomPro.guiZaoNiSuCaiColor !=null)
                                {
                                    // guiZaoNiSuCaiColor is read as "r_g_b" with values from 0 to
                                    // 255, e.g. "255_128_0" gives (1, about 0.502, 0). Here the
                                    // product is looked up by the grandparent's full name, not by
                                    // the part before an underscore.
                                    string[] rgba = roomPro.guiZaoNiSuCaiColor.Split('_');
                                    obj.GetComponent<MeshRenderer>().material.color = new Color(float.Parse(rgba[0]) / 255f, float.Parse(rgba[1]) / 255f, float.Parse(rgba[2]) / 255f);
                                }
                            }      
                            
                            if (productModelTextures.NormalU3DUrl != null && ShareMethods.shareMethods.textureAssetDic.ContainsKey(productModelTextures.NormalU3DUrl))
                            {
                                Texture2D textNormal = ShareMethods.shareMethods.textureAssetDic[productModelTextures.NormalU3DUrl];
                                if (obj.GetComponent<MeshRenderer>().material.HasProperty("_BumpMap"))
                                {
                                    obj.GetComponent<MeshRenderer>().material.SetTexture("_BumpMap", textNormal);
                                }
                            }
                            // Tiling is realSize over originalSize per axis, using the first and
                            // third parts, so both strings need three parts. Example: realSize
                            // "2000_10_1000" and originalSize "1000_10_500" give (2, 2).
                            if (roomPro != null && roomPro.realSize != null && roomPro.originalSize != null)
                            {

                                string[] realSize = roomPro.realSize.Split('_');
                                string[] originalSize = roomPro.originalSize.Split('_');
                                float vx = float.Parse(realSize[0])  / float.Parse(originalSize[0]);
                                float vy = float.Parse(realSize[1]) / float.Parse(originalSize[1]);
                                float vz = float.Parse(realSize[2]) / float.Parse(originalSize[2]);
                                if (productParms.proSort == ProduceSortList.defaultGuiZaoNiSuCai)
                                {
                                    //拿到平铺还是自适应的参数，计算原值
                                    int guiZaoNiSuCaiDisplayType = CSencesController.Instance.fnGetGuiZaoNiSuCaiDisplayType(roomPro.productID);
                                    if (guiZaoNiSuCaiDisplayType == 0)//平铺
                                    {
                                        obj.GetComponent<MeshRenderer>().material.mainTextureScale = new Vector2(vx, vz);
                                    }
                                    else if (guiZaoNiSuCaiDisplayType == 1)//自适应
                                    {
                                        obj.GetComponent<MeshRenderer>().material.mainTextureScale = new Vector2(1f, 1f);
                                    }

                                }
                                else
                                {
                                    obj.GetComponent<MeshRenderer>().material.mainTextureScale = new Vector2(vx, vz);
                                }
                            }

                            // An opaque colour is replaced with white when a cached texture was
                            // applied, so the tint set above survives only when no texture was
                            // found or its alpha is below 1.
                            if (obj.GetComponent<MeshRenderer>().material.HasProperty("_Color"))
                            {
                                if (obj.GetComponent<MeshRenderer>().material.color.a >= 1 && isHaveTexture)
                                {
                                    obj.GetComponent<MeshRenderer>().material.color = Color.white;
                                }
                            }
                        }
                    }
                    else
                    {
                        // Any other product puts the downloaded texture straight onto its first
                        // material and turns it white when the colour is opaque.
                        obj.GetComponent<MeshRenderer>().material.mainTexture = texture;
                        if (obj.GetComponent<MeshRenderer>().material.HasProperty("_Color"))
                        {
                            if (obj.GetComponent<MeshRenderer>().material.color.a >= 1)
                            {
                                obj.GetComponent<MeshRenderer>().material.color = Color.white;
                            }
                        }
                    }
                }
            }
        }
    }

}
