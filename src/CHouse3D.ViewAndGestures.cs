/*
 * Handles switching from the 3D house view back to 2D, routes JSON edit commands to the
 * door/window, product, light and ceiling editors, and runs the 3D touch gestures. Back2D reverses
 * the 3D state: it swaps scripts, cameras and gesture recognizers and clears both undo histories.
 * Update polls reloadCloudRenderCameraStatus each frame while cloudRenderStatus is set, to toggle
 * the cloud render button from where the camera stands. The gesture handlers share the flags
 * isPinch and isDoubleDrag. A pinch blocks one-finger drags and most two-finger drags until it
 * ends, and an active two-finger drag blocks one-finger drags. MyDragBegin must seed
 * mouseLastPoint before MyDragMove uses it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;


public partial class CHouse3D : MonoBehaviour
{
    /// <summary>
    /// Leaves 3D editing. When isClearCurClickRoom is true, the selected room, its GUID and the
    /// chosen floor are cleared. When it is false, the current room stays selected and is
    /// re-rendered in 2D. Either way the 3D touch recognizers end up disabled, the 2D ones enabled,
    /// and the 3D camera is deactivated.
    /// </summary>
    public void Back2D(bool isClearCurClickRoom)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Back2D  start");

        // Both 3D product counters go back to zero before the view changes.
        ShareMethods.my3DProductAmount = 0;
        ShareMethods.my3DProductTheCurrentLoad = 0;

        // Both flags are false, so the JSON sent to CSencesController reports that neither undo
        // nor redo is available in the 2D view.
        UndoRedoDisplayStatusData undoRedoDisplayStatusData = new UndoRedoDisplayStatusData()
        {
            canUndo = false,
            canRedo = false
        };
        string strTemPutAway = LitJson.JsonMapper.ToJson(undoRedoDisplayStatusData);
        CSencesController.Instance.fnUndoOrRedoDisplayStatus(strTemPutAway);

        // A currentXNT left over from 3D is cleared only when one is set.
        if (DrawWallSizeInfo.current.currentXNT != null)
        {
            DrawWallSizeInfo.current.setCurrentXNTNull();
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Back2D  1");

        // Clears the current mark data first, then refreshes the 3D floor mark display from that
        // cleared state.
        AccurateDrawCreateGObj.current.clearCurMarkData();
        AccurateDrawCreateGObj.current.my3DfloorMarkWallDisplay();

        if (isClearCurClickRoom)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Back2D  2");
            //清除选中的房间
            DrawRoomScript.drawRoomScript.UnselectedRoom();
            ShareMethods.currentClickRoomGUID = string.Empty;
            DrawRoomScript.drawRoomScript.currentChooseFloor = null;
        }
        else
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Back2D  3");
            // Looks up the room DTO by the stored GUID and hands it to setRender2DRoom with false,
            // so the same room stays shown in 2D.
            RoomDto currentRoomDto = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
            ShareMethods.shareMethods.setRender2DRoom(currentRoomDto, false);

        }

        //标注点的删除按钮展示状态
        DrawLineTo2D.current.isGroupAndShowDeleteBtn = true;
        //关闭3d脚本开启2d脚本
        ShareMethods.close3DScript();
        // Closes the 3D scripts before opening the 2D ones, so the two sets are not both active.
        CHouse2D_API.open2DScript();

        //设置摄像机状态
        GlobalObject.camera2D.targetTexture = null;
        GlobalObject.camera2D.GetComponent<Camera>().enabled = true;
        GlobalObject.cameraRoam.SetActive(false);
        ShareMethods.is3D = false;
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Back2D  4");
        // The 2D map panel is optional, so it is only shown when the reference exists.
        if (GlobalObject.mapPanelObj2D != null)
        {
            GlobalObject.mapPanelObj2D.SetActive(true);
        }

        //显示标注
        DrawRoomScript.drawRoomScript.ReloadWallMarkingLine();
        // Wall marking lines are reloaded for 2D, and beginLoad is cleared afterwards.
        DrawRoomScript.drawRoomScript.beginLoad = false;

        CancelDragEnabled_True();

        // 销毁只有2D记录的对象
        CHous3D_UndoAndRedo.Instance.fnDestroyListAll();

        // Orbit control is disabled and isrotate is set to false, so the 3D camera stops reacting
        // before it is deactivated.
        ShareMethods.shareMethods.set3DCameraTBOrbitEnabled(false);
        GlobalObject.camera3D.gameObject.GetComponent<TBOrbit>().isrotate = false;
        CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.ClearUndoAndRedo();

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Back2D  5");

        //打开2D的触控脚本
        DragRecognizer[] drags = GlobalObject.houseAnchor.GetComponents<DragRecognizer>();
        foreach (DragRecognizer d in drags)
        {
            d.enabled = true;
        }
        TapRecognizer[] taps = GlobalObject.houseAnchor.GetComponents<TapRecognizer>();
        foreach (TapRecognizer d in taps)
        {
            d.enabled = true;
        }
        LongPressRecognizer[] longPressRecognizer = GlobalObject.houseAnchor.GetComponents<LongPressRecognizer>();
        foreach (LongPressRecognizer d in longPressRecognizer)
        {
            d.enabled = true;
        }
        GlobalObject.houseAnchor.GetComponent<PinchRecognizer>().enabled = true;

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Back2D  6");

        //关闭3D的触控屏
        GameObject cHouse3DGObj = GameObject.Find("CHouse3D");
        TapRecognizer[] cHouse3DTaps = cHouse3DGObj.GetComponents<TapRecognizer>();
        foreach (TapRecognizer d in cHouse3DTaps)
        {
            d.enabled = false;
        }
        DragRecognizer[] cHouse3DDrags = cHouse3DGObj.GetComponents<DragRecognizer>();
        foreach (DragRecognizer d in cHouse3DDrags)
        {
            d.enabled = false;
        }
        LongPressRecognizer[] cHouse3DLongPresses = cHouse3DGObj.GetComponents<LongPressRecognizer>();
        foreach (LongPressRecognizer d in cHouse3DLongPresses)
        {
            d.enabled = false;
        }
        PinchRecognizer[] pinchRecognizers = cHouse3DGObj.GetComponents<PinchRecognizer>();
        foreach (PinchRecognizer m in pinchRecognizers)
        {
            m.enabled = false;
        }

        // Each entry in _3DUsedPro has its usedNum reset to 0, so the per-product usage counts
        // start fresh.
        foreach (UsedProDto use in ShareMethods.shareMethods._3DUsedPro.Values)
        {
            use.usedNum = 0;
        }
        //关闭3dCamara
        GlobalObject.camera3D.gameObject.SetActive(false);

        // Once the view state has changed, the ZuHe button visibility and the batch texture button
        // status are recomputed.
        ShareMethods.CheckZuHeBtnShowOrHidden();

        ShareMethods.shareMethods.SetBatchChangeTexturesBtnStatus();

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Back2D  end");
    }

	/// <summary>
	/// Parses a JSON command and dispatches on its methodType to the door/window handler
	/// cChangeDoorWin, passing the selected object's name. Nothing runs without a selection, and
	/// that includes ChangeLightValue, because the guard comes first. A methodType that matches no
	/// case is logged and ignored.
	/// </summary>
	public void Modification3DHouseWinDoor(string jsonvalue)
    {
        if (currentChooseProduct == null)
        {
            return;
        }

        ShareMethods.shareMethods.AddLogStrMessage("Modification3DHouseWinDoor  start + json =" + jsonvalue);

        // The payload looks like {"methodType":"mirror_3DDoorAndWindow","paramsAry":{...}}.
        // paramsAry carries the fields each case reads, such as MirrorValue or LightValue.
        ChangeType changes = LitJson.JsonMapper.ToObject<ChangeType>(jsonvalue);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Modification3DHouseWinDoor json=" + jsonvalue);
        switch (changes.methodType)
        {
            case "copy_3DDoorAndWindow":
                break;
            case "mirror_3DDoorAndWindow":
                cChangeDoorWin.mirror_DoorAndWindow(changes.paramsAry.MirrorValue, currentChooseProduct.name, false, false);
                break;
            case "delete_3DDoorAndWindow":
            // Deleting a wall hole takes the same path as deleting a door or window, with the flag
            // set to true.
            case "delete_3DWallHole":
                cChangeDoorWin.delete_DoorAndWindow(currentChooseProduct.name, true);
                break;
            case "sure_3DDoorAndWindow":
                cChangeDoorWin.sure_doorAndWindow(changes.paramsAry, currentChooseProduct.name);
                break;
            // Confirming a wall hole reuses the door/window confirm handler with the same
            // parameters.
            case "sure_3DWallHole":
                cChangeDoorWin.sure_doorAndWindow(changes.paramsAry, currentChooseProduct.name);
                break;
            case "ChangeLightValue":
                //环境灯光强度设置
                ChangeNvironmentLight((float)changes.paramsAry.LightValue);
                break;
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Modification3DHouseWinDoor  end ");
    }

    /// <summary>
    /// 编辑家具，点单，石膏线，扥队线
    /// </summary>
    /// <param name="jsonvalue"></param>
    public void Modification3DHouseParams(string jsonvalue)
    {
        // Dispatches product, ceiling, wall decoration and light edits. Most go to ChangeProduct
        // with the selected object, and some go to EditSculptureFurredCeiling when its edit view
        // is open. Unlike the door/window method, there is no null check on the selection up
        // front; only the delete cases test it.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Modification3DHouseParams  start + json =" + jsonvalue);
        ChangeType changes = new ChangeType();
        // The empty ChangeType created above is immediately replaced by the parsed one.
        changes = LitJson.JsonMapper.ToObject<ChangeType>(jsonvalue);
        switch (changes.methodType)
        {
            case "rotation_3DProduct":
                ChangeProduct.Instance.fnRotateProduct(currentChooseProduct, changes.paramsAry.angle, true, true);
                break;
            case "finetuning_3DProduct":
                ChangeProduct.Instance.FurnitureFineTuning(changes.paramsAry.changeType, currentChooseProduct, true);
                break;
            case "delete_3DProduct":
            case "delete_3DZaoxingding":
            case "delete_3DWallShi":
            case "delete_3DZaoxingQiang":
            case "delete_3DLight_DJ":
            case "delete_3DLight_JY":
                // Six delete commands share one routing by the selected object's tag.
                // boDaXianFenQu and yaoxianfenqu have their own delete handlers. Wall, Floor and
                // SGXFloor remove textures rather than objects. Any other tag, or a null
                // selection, falls through to DeleteFurniture.
                if (currentChooseProduct != null && currentChooseProduct.CompareTag("boDaXianFenQu"))
                {
                    ChangeProduct.Instance.modifyDeleteBoDaXian(changes.paramsAry, currentChooseProduct);
                }
                else if (currentChooseProduct != null && currentChooseProduct.CompareTag("yaoxianfenqu"))
                {
                    ChangeProduct.Instance.ModifyDeleteYaoXian(changes.paramsAry, currentChooseProduct);
                }
                else if (currentChooseProduct != null && currentChooseProduct.CompareTag("Wall"))
                {
                    ChangeProduct.Instance.DeleteWallPaperTexture(currentChooseProduct);
                }
                else if (currentChooseProduct != null && currentChooseProduct.CompareTag("Floor"))
                {
                    ChangeProduct.Instance.DeleteFloorTexture(currentChooseProduct);
                }
                else if (currentChooseProduct != null && currentChooseProduct.CompareTag("SGXFloor"))
                {
                    ChangeProduct.Instance.DeleteSGXFenQuTexture(currentChooseProduct);
                }
                else
                {
                    ChangeProduct.Instance.DeleteFurniture(currentChooseProduct, true, true);
                }
                break;
            case "copy_3DProduct":
                // FurnitureCopyTo is a coroutine, so the copy runs across frames and this method
                // returns before it finishes.
                StartCoroutine(ChangeProduct.Instance.FurnitureCopyTo(currentChooseProduct, true));
                break;
            case "mirror_3DProduct":
                ChangeProduct.Instance.FurnitureMirrorImage(changes.paramsAry.MirrorValue, currentChooseProduct, true, true);
                break;
            case "sure_3DZaoxingding":
            case "Full_3DZaoxingding":
                ChangeProduct.Instance.ModificationFurredCeilingWidthAndLength(changes.paramsAry, currentChooseProduct, true);
                break;
            case "Angle_3DZaoxingding":
                ChangeProduct.Instance.ModificationFurredCeilingAngle(changes.paramsAry, currentChooseProduct);
                break;
            case "finetuning_3DZaoXingDing":
                ChangeProduct.Instance.ThreeDZaoXingDingFineTuning(changes.paramsAry.changeType, currentChooseProduct);
                break;
            case "mirror_3DWallShi":
                // Wall decorations are mirrored with the same furniture mirror call and the same
                // flags as products.
                ChangeProduct.Instance.FurnitureMirrorImage(changes.paramsAry.MirrorValue, currentChooseProduct, true, true);
                break;
            case "finetuning_3DWallShi":
                //家具微调
                if (EditSculptureFurredCeiling.Instance.GetCurIsEditView())
                {
                    EditSculptureFurredCeiling.Instance.moveGuiZaoNiSuCai(changes);
                }
                else
                {
                    ChangeProduct.Instance.FurnitureFineTuning(changes.paramsAry.changeType, currentChooseProduct, true);
                }
                break;
            case "change_RangeLight_JY":
                //射灯范围调整
                ChangeProduct.Instance.ChangeShadowLightRange((float)changes.paramsAry.rangeValue, currentChooseProduct);
                break;
            case "change_IintensityLight_JY":
                //射灯强度调整
                ChangeProduct.Instance.ChangeShadowLightBright((float)changes.paramsAry.intensityValue, currentChooseProduct);
                break;
            case "change_RangeLight_DJ":
                //顶灯范围调整
                ChangeProduct.Instance.ChangeCeilingLightRange((float)changes.paramsAry.rangeValue, currentChooseProduct);
                break;
            case "change_IintensityLight_DJ":
                //顶灯强度调整
                ChangeProduct.Instance.ChangeCeilingLightBright((float)changes.paramsAry.intensityValue, currentChooseProduct);
                break;
            case "sure_ChangeLightScale":
                //顶灯范围的修改
                ChangeProduct.Instance.ChangeCeilingLightScale(changes.paramsAry, currentChooseProduct);
                break;
            case "finetuning_Light":
                //灯光微调
                ChangeProduct.Instance.ChangCeilingLightFineTuning(changes.paramsAry.changeType, currentChooseProduct);
                break;
            case "LengLight_DJ":
            case "NuanLight_DJ":
            case "ZiranLight_DJ":
                //顶灯类型的修改
                ChangeProduct.Instance.ChangeCeilingLightType(changes.methodType, currentChooseProduct);
                break;
            case "LengLight_JY":
            case "NuanLight_JY":
            case "ZiranLight_JY":
                //射灯类型的修改
                ChangeProduct.Instance.ChangeShadowLightType(changes.methodType, currentChooseProduct);
                break;
            case "sure_3DZaoxingqiang":
                //石膏线和梯度线宽度和长度的修改
                ChangeProduct.Instance.ModificationSculptureWidthAndLength(changes.paramsAry, currentChooseProduct);
                break;
            case "sure_3DProductSucai":
                //石膏线和梯度线宽度和高的修改
                ChangeProduct.Instance.ModificationSucaiScale(changes.paramsAry, currentChooseProduct, false);
                break;
            case "modifyYaoXian":
                ChangeProduct.Instance.ModifyYaoXian(changes.paramsAry, currentChooseProduct);
                break;
            case "deleteBoDaXian":
                ChangeProduct.Instance.modifyDeleteBoDaXian(changes.paramsAry, currentChooseProduct);
                break;
            case "deleteYaoXian":
                ChangeProduct.Instance.ModifyDeleteYaoXian(changes.paramsAry, currentChooseProduct);
                break;
            case "sure_GuiZaoNi":
                if (EditSculptureFurredCeiling.Instance.GetCurIsEditView())
                {
                    //加的吊线
                    EditSculptureFurredCeiling.Instance.changeGuiZaoNiSuCaiSize(changes);
                }
                else
                {
                    //反造电视机
                    ChangeProduct.Instance.ModificationGuiZaoNiScale(changes.paramsAry, currentChooseProduct);
                }
                break;
            case "ChangeModel_3DProduct":
                if (EditSculptureFurredCeiling.Instance.GetCurIsEditView())
                {
                    //加的吊线
                    EditSculptureFurredCeiling.Instance.changeGuiZaoNiPrice(changes);
                }
                else
                {
                    //替换模型
                    StartCoroutine(ChangeProduct.Instance.ChangeProductModelAndMakeUp(changes.paramsAry.ModelID.ToString(), changes.paramsAry.MakeupID.ToString(), changes.paramsAry.PriceID, currentChooseProduct));
                }
                break;
            case "rotation_GuiZaoNi":
                //反造电视机旋转
                ChangeProduct.Instance.RotateGuiZaoNi(changes.paramsAry.angle);
                break;
            // Both spellings of the method name are accepted and reach the same handler.
            case "full_3DZaoXingQiang":
            case "full_3DZaoxingQiang":
                ChangeProduct.Instance.chongMan3DZaoXingQiang(currentChooseProduct);
                break;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Modification3DHouseParams  end ");
    }

    /// <summary>
    /// 处理2D传过来的图片过度表格
    /// </summary>
    /// <param name="jsonvalue"></param>
    public void ModificationCustomImageTransitionData(string jsonvalue)
    {
        // Parses the JSON and passes only its paramsAry, together with the selected object, to
        // ModificationCustomImageData.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationCustomImageTransitionData  start ");

        ChangeType changes = new ChangeType();
        changes = LitJson.JsonMapper.ToObject<ChangeType>(jsonvalue);
        ModificationCustomImageData(changes.paramsAry, currentChooseProduct);

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationCustomImageTransitionData  end ");
    }
    /// <summary>
    /// Polls each frame only while cloudRenderStatus is true, so the check costs nothing when the
    /// flag is off.
    /// </summary>
    private void Update()
    {
        if (cloudRenderStatus)
        {
            reloadCloudRenderCameraStatus();
        }
    }

    /// <summary>
    /// Sets the cloud render button status. With isSetCloudLight the button is always enabled.
    /// Otherwise the camera counts as outside the room when it is above the room height or when no
    /// floor of the current room lies below it. Inside the room the button is enabled. Outside, a
    /// forward ray looks for the nearest wall, ceiling or wall-mounted furniture and disables the
    /// button when that hit is farther than the near clip plane.
    /// </summary>
    private void reloadCloudRenderCameraStatus()
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("reloadCloudRenderCameraStatus  start ");
        if (isSetCloudLight)
        {
            CSencesController.Instance.fnSetCloudRenderBtnStatus(true);
        }
        else
        {
            RoomDto currentRoomDto = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
            bool isRoomUnderCamera = false;

            // The camera's local height is compared with the room height; a camera above the
            // ceiling is treated as outside the room.
            if (_3DCamera.transform.localPosition.y > ShareMethods.returnRoomHeight(currentRoomDto))
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("reloadCloudRenderCameraStatus  1 ");
                isRoomUnderCamera = true;
            }
            else
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("reloadCloudRenderCameraStatus  2 ");
                // Casts down 10000 units from the camera's local position and collects all hits,
                // not only the first.
                RaycastHit[] hits = Physics.RaycastAll(_3DCamera.transform.localPosition, Vector3.down, 10000);
                if (hits.Length > 0)
                {
                    bool isFindRoomDetails = false;
                    foreach (RaycastHit hit in hits)
                    {
                        // A hit counts as this room's floor only when its name contains both
                        // "_3DFloor" and the current room GUID. A floor of another room below the
                        // camera does not count.
                        if (hit.transform.name.Contains("_3DFloor") && hit.transform.name.Contains(ShareMethods.currentClickRoomGUID))
                        {
                            isFindRoomDetails = true;
                            break;
                        }
                    }
                    if (isFindRoomDetails == false)
                    {
                        isRoomUnderCamera = true;
                    }
                }
                else
                {
                    // When the downward ray hits nothing at all, the camera is also treated as
                    // outside the room.
                    isRoomUnderCamera = true;
                }
            }

            if (isRoomUnderCamera)
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("reloadCloudRenderCameraStatus  3 ");
                //该区域内高度位置为空，无房间，探针
                Vector3 forward = _3DCamera.transform.TransformDirection(Vector3.forward) * 50;
                Debug.DrawRay(_3DCamera.transform.localPosition, forward, Color.green);
                RaycastHit[] landHit = Physics.RaycastAll(_3DCamera.transform.localPosition, forward);
                if (landHit.Length > 0)
                {
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("reloadCloudRenderCameraStatus  4 ");
                    Camera camera = _3DCamera.GetComponent<Camera>();
                    // nearDistance stays 0 when no hit qualifies, and 0 is not greater than the
                    // near clip plane, so the button is then enabled. If no forward hit exists at
                    // all, the status is left unchanged this frame.
                    float nearDistance = 0;
                    bool isFirstInit = true;
                    foreach (RaycastHit hit in landHit)
                    {
                        if (hit.transform.CompareTag("Wall") || hit.transform.CompareTag("Celling"))
                        {
                            if (isFirstInit)
                            {
                                isFirstInit = false;
                                nearDistance = Vector3.Distance(hit.point, _3DCamera.transform.position);
                            }
                            else if (Vector3.Distance(hit.point, _3DCamera.transform.position) < nearDistance)
                            {
                                nearDistance = Vector3.Distance(hit.point, _3DCamera.transform.position);
                            }
                        }
                        else if (hit.transform.CompareTag("Furniture") && hit.transform.parent != null && hit.transform.parent.parent != null && hit.transform.parent.parent.parent != null && hit.transform.parent.parent.parent.CompareTag("WallParent"))
                        {
                            if (isFirstInit)
                            {
                                isFirstInit = false;
                                nearDistance = Vector3.Distance(hit.point, _3DCamera.transform.position);
                            }
                            else if (Vector3.Distance(hit.point, _3DCamera.transform.position) < nearDistance)
                            {
                                nearDistance = Vector3.Distance(hit.point, _3DCamera.transform.position);
                            }
                        }
                    }
                    // Example: a wall 3.2 away and a ceiling 1.5 away give nearDistance 1.5; with
                    // nearClipPlane 0.3, 1.5 > 0.3 and the button is disabled. A hit 0.1 away
                    // would enable it.
                    if (nearDistance > camera.nearClipPlane)
                    {
                        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("reloadCloudRenderCameraStatus  5 ");
                        CSencesController.Instance.fnSetCloudRenderBtnStatus(false);
                    }
                    else
                    {
                        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("reloadCloudRenderCameraStatus  6 ");
                        CSencesController.Instance.fnSetCloudRenderBtnStatus(true);
                    }
                }
            }
            else
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("reloadCloudRenderCameraStatus  7 ");
                CSencesController.Instance.fnSetCloudRenderBtnStatus(true);
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("reloadCloudRenderCameraStatus  end ");
    }

    /// <summary>
    /// Two-finger drag pans the 3D camera, and only while DrawCeilingPartition is in its
    /// ceiling-drawing state. Gestures younger than 0.05 s are ignored, as are drags in HomeMode,
    /// while wall marks are edited, or during fast loading.
    /// </summary>
    private void OnDoubleDrag(DragGesture gesture)
    {
        if (gesture.ElapsedTime < 0.05f)
        {
            return;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDoubleDrag  start ");
        if (DrawRoomScript.drawRoomScript.AppCurrentMode == AppMode.HomeMode)
        {
            //展示模式下不允许拖动灯光位置
            return;
        }

        if (AccurateDrawShareMathods.current.showEditWallMark3D)
        {
            //编辑墙面标注的时候，不能拖动墙面位置
            return;
        }
        if (FastLoadShowRoom.current.isFastLoad)
        {
            return;
        }
        // During a pinch only the Ended phase gets through, so isDoubleDrag can still be reset
        // when the gesture finishes.
        if (isPinch && gesture.Phase != ContinuousGesturePhase.Ended)
        {
            return;
        }
        if (DrawCeilingPartition.current.isDrawCeilingState)
        {
            // Started only logs. The first Updated phase seeds the start point through MyDragBegin
            // without moving the camera, and later updates pan.
            if (gesture.Phase == ContinuousGesturePhase.Started)
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDoubleDrag  1 ");
            }
            else if (gesture.Phase == ContinuousGesturePhase.Updated)
            {
                if (isDoubleDrag)
                {
                    //开始拖拽
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDoubleDrag  2 ");
                    MyDragMove(2, gesture.Position, gesture.DeltaMove);
                }
                else
                {
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDoubleDrag  3 ");
                    isDoubleDrag = true;
                    MyDragBegin(2, gesture.Position);
                }
            }
            else if (gesture.Phase == ContinuousGesturePhase.Ended)
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDoubleDrag  4 ");
                // Clearing isDoubleDrag also lets one-finger OnDrag run again.
                isDoubleDrag = false;
                //结束拖拽
            }
        }
    }



    /// <summary>
    /// 拖拽开始
    /// </summary>
    /// <param name="fingerIndex"></param>
    /// <param name="fingerPos"></param>
    private void MyDragBegin(int fingerIndex, Vector2 fingerPos)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MyDragBegin  start ");
        // Only finger index 2 seeds mouseLastPoint; any other index leaves the previous value
        // unchanged.
        if (fingerIndex == 2)
        {
            // Screen x maps to world x and screen y to world z, with height 0, all divided by
            // exceptNum. With exceptNum 100, a finger at (500,300) gives (5,0,3).
            mouseLastPoint = new Vector3(fingerPos.x, 0, fingerPos.y) / ShareMethods.exceptNum;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MyDragBegin  end ");
    }

    /// <summary>
    /// 拖拽进行时
    /// </summary>
    /// <param name="fingerIndex"></param>
    /// <param name="fingerPos"></param>
    /// <param name="delta"></param>
    private void MyDragMove(int fingerIndex, Vector2 fingerPos, Vector2 delta)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MyDragMove  start ");

        // The step comes from the difference between the new and the stored finger positions in
        // the same scaled space. From (5,0,3) to (5.2,0,3.1) the camera moves by (-0.2,0,-0.1),
        // opposite to the finger, so the scene appears to follow it.
        Vector3 temPos = new Vector3(fingerPos.x, 0, fingerPos.y) / ShareMethods.exceptNum;
        Vector3 currentPos = temPos - mouseLastPoint;
        _3DCamera.transform.localPosition -= currentPos;
        // Storing the new point makes each update move only by the distance since the last one,
        // not since the start.
        mouseLastPoint = new Vector3(fingerPos.x, 0, fingerPos.y) / ShareMethods.exceptNum;
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MyDragMove  end ");
    }


    /// <summary>
    /// 触控缩放，3D放大缩小
    /// </summary>
    /// <param name="gesture"></param>
    private void OnPinch(PinchGesture gesture)
    {
        // A pinch over UI is ignored except for its Ended phase, so isPinch is still cleared when
        // the fingers lift over a panel.
        if (EventSystem.current.IsPointerOverGameObject() && gesture.Phase != ContinuousGesturePhase.Ended)
        {
            return;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MyDragMove  start ");
        if (AccurateDrawShareMathods.current.showEditWallMark3D)
        {
            return;
        }
        if (FastLoadShowRoom.current.isFastLoad)
        {
            return;
        }

        if (gesture.Phase == ContinuousGesturePhase.Started)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MyDragMove  1 ");
            // Started records the current orthographic size, but MyOnPinchMove reloads
            // curScaleSize from TBOrbit.IdealDistance on every update.
            curScaleSize = _3DCamera.GetComponent<Camera>().orthographicSize;
            // While isPinch is true, OnDrag does nothing and OnDoubleDrag only handles Ended.
            isPinch = true;
        }
        else if (gesture.Phase == ContinuousGesturePhase.Updated)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MyDragMove  2 ");
            MyOnPinchMove(gesture);
        }
        else if (gesture.Phase == ContinuousGesturePhase.Ended)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MyDragMove  3 ");
            isPinch = false;
            // Ended clears isPinch and tells CSencesController that scaling has finished.
            CSencesController.Instance.fnfinishScaleRoom();
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MyDragMove  end ");
    }

    /// <summary>
    /// 两指张开合上实现相机放大缩小
    /// </summary>
    /// <param name="gesture"></param>
    private void MyOnPinchMove(PinchGesture gesture)
    {
        // Each update moves the size by a fixed scaleChangeNum from the orbit's IdealDistance,
        // whatever the size of gesture.Delta. The result is clamped to camera3DminScaleSize and
        // camera3DmaxScaleSize.
        curScaleSize = GlobalObject.camera3D.gameObject.GetComponent<TBOrbit>().IdealDistance;
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MyOnPinchMove  start ");
        // Example: IdealDistance 8 and scaleChangeNum 0.5 with fingers closing (Delta < 0) gives
        // 8.5. At 9.8 with a maximum of 10, it clamps to 10. A Delta of exactly 0 takes the
        // zoom-in branch.
        if (gesture.Delta < 0)
        {
            //缩小
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MyOnPinchMove  1 ");
            if (curScaleSize + scaleChangeNum >= camera3DmaxScaleSize)
            {
                //到最大了
                curScaleSize = camera3DmaxScaleSize;
            }
            else
            {
                curScaleSize += scaleChangeNum;
            }
        }
        else
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MyOnPinchMove  2 ");
            //放大
            if (curScaleSize - scaleChangeNum <= camera3DminScaleSize)
            {
                //到最小了
                curScaleSize = camera3DminScaleSize;
            }
            else
            {
                curScaleSize -= scaleChangeNum;
            }
        }
        // The new size is written only to orthographicSize; TBOrbit.IdealDistance is not updated
        // here.
        _3DCamera.GetComponent<Camera>().orthographicSize = curScaleSize;
        // The scale panel shows 20 minus the size on a 1 to 20 range, so a size of 8 appears as 12
        // and zooming in raises the shown value.
        UIBaseManger.GetWindow<SetCameraScalePanel>().SetInitValue(20f - curScaleSize, 1f, 20f);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MyOnPinchMove  end ");
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MyOnPinchMove  end ");
    }

    /// <summary>
    /// 改变灯光位置
    /// </summary>
    /// <param name="gesture"></param>
    private void OnDrag(DragGesture gesture)
    {
        // One-finger drag. Over UI it is ignored in every phase. Otherwise each phase checks the
        // same modes in order: cloud light placement, isSetQuanJingCamera placement, 3D marks when
        // ProviderType is 2, and finally object dragging with wall size info and ceiling partition
        // drawing.
        if (EventSystem.current.IsPointerOverGameObject())
        {
            return;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDrag  start ");
        // In HomeMode nothing is dragged, but the walls are still refreshed with true before
        // returning.
        if (DrawRoomScript.drawRoomScript.AppCurrentMode == AppMode.HomeMode)
        {
            //展示模式下不允许拖动灯光位置
            RefulshWall(true);
            return;
        }

        if (AccurateDrawShareMathods.current.showEditWallMark3D)
        {
            //编辑墙面标注的时候，不能拖动墙面位置
            return;
        }
        if (AccurateDrawShareMathods.current.showEditDoorWinHole3D)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDrag  1 ");
            return;
        }

        if (ShareMethods.shareMethods.isPauseUnity)
        {
            return;
        }

        // An active two-finger drag or pinch owns the touch, so one-finger handling stops here.
        if (isDoubleDrag)
        {
            return;
        }
        if (isPinch)
        {
            return;
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDrag  2 ");
        if (gesture.Phase == ContinuousGesturePhase.Started)
        {
            // The wall refresh state is prepared at drag start, before any mode-specific begin
            // call.
            RefulshWallDragStart();
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDrag  3 ");
            if (isSetCloudLight)
            {
                CHouse3D_Drag.current.OnDragMyLightBegin(1, gesture.Position);
            }
            else if (isSetQuanJingCamera)
            {
                CHouse3D_Drag.current.OnDragQuanJingCameraBegin(1, gesture.Position);
            }
            else if (ShareMethods.currentProgramData.ProviderType == 2)
            {
                AccurateDrawShareMathods.current.OnDrag3DMarkBegin(gesture.Position);
            }
            else
            {
                // The default start hit-tests the touch point once and gives the same hit object
                // to both CHouse3D_Drag and DrawWallSizeInfo, so their begin calls see the same
                // target.
                GameObject hitGObj = null;
                Vector3 pos = Vector3.zero;
                WeldeFen3DSelectGameObject.Get3DHitGameObject(gesture.Position, out hitGObj, out pos);
                CHouse3D_Drag.current.OnDragMoveBegin(1, gesture.Position, hitGObj);

                DrawWallSizeInfo.current.OnDragMoveBegin(1, gesture.Position, hitGObj);

                // Ceiling creation begins, updates and ends only while isBeginDrawCeiling is true,
                // alongside the normal drag calls.
                if (DrawCeilingPartition.current.isBeginDrawCeiling)
                {
                    DrawCeilingPartition.current.CreateCeilingBegin();
                }
            }
        }
        else if (gesture.Phase == ContinuousGesturePhase.Updated)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDrag  4 ");
            if (isSetCloudLight)
            {
                //灯光的刷新，要刷新墙体问题
                RefulshWall(true);
                CHouse3D_Drag.current.onDragMyLightUpdate(1, gesture.Position, gesture.DeltaMove);
            }
            else if (isSetQuanJingCamera)
            {
                //home模式下只能摆放全景锚点
                //灯光的刷新，要刷新墙体问题
                RefulshWall(true);
                CHouse3D_Drag.current.onDragQuanJingCameraUpdate(1, gesture.Position, gesture.DeltaMove);
            }
            else if (ShareMethods.currentProgramData.ProviderType == 2)
            {
                //2d模式下
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDrag  5 ");
                AccurateDrawShareMathods.current.My3DDragSetDoorWinDisplayStatus();
                AccurateDrawShareMathods.current.onDrag3DMarkUpadte(gesture.Position);
            }
            else if (DrawCeilingPartition.current.isDrawCeilingState)
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDrag  6 ");
                CHouse3D_Drag.current.OnDragMoveUpDate(1, gesture.Position, gesture.DeltaMove);
                DrawWallSizeInfo.current.OnDragMoveUpDate(1, gesture.Position, gesture.DeltaMove);

                if (DrawCeilingPartition.current.isBeginDrawCeiling)
                {
                    DrawCeilingPartition.current.CreateCeilingUpDate();
                }
            }
            else
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDrag  7 ");
                //拖动模型暂时屏蔽，要显示墙面标注的时候也需要进行墙面的拖动刷新
                if (DrawWallSizeInfo.showWallSize == false || DrawWallSizeInfo.showObjectBounds == false)
                {
                    //灯光的刷新，要刷新墙体问题
                    RefulshWall(true);
                }


                CHouse3D_Drag.current.OnDragMoveUpDate(1, gesture.Position, gesture.DeltaMove);
                DrawWallSizeInfo.current.OnDragMoveUpDate(1, gesture.Position, gesture.DeltaMove);
            }
        }
        else if (gesture.Phase == ContinuousGesturePhase.Ended)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDrag  8 ");
            if (isSetCloudLight)
            {
                CHouse3D_Drag.current.onDragMyLightEnd(1, gesture.Position);
            }
            else if (isSetQuanJingCamera)
            {
                //home模式下只能摆放全景锚点
                CHouse3D_Drag.current.onDragQuanJingCameraEnd(1, gesture.Position);
            }
            else if (ShareMethods.currentProgramData.ProviderType == 2)
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDrag  9 ");
                AccurateDrawShareMathods.current.onDrag3DMarkEnd(gesture.Position);
            }
            else
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDrag  10 ");
                CHouse3D_Drag.current.OnDragMoveEnd(1, gesture.Position);
                DrawWallSizeInfo.current.OnDragMoveEnd();

                if (DrawCeilingPartition.current.isBeginDrawCeiling)
                {
                    DrawCeilingPartition.current.CreateCeilingEnd();
                }

                //拖动模型暂时屏蔽，要显示墙面标注的时候也需要进行墙面的拖动刷新
                if (DrawWallSizeInfo.showWallSize == false || DrawWallSizeInfo.showObjectBounds == false)
                {
                    //灯光的刷新，要刷新墙体问题
                    RefulshWall(false);
                    StartCoroutine(dragEndRefulshWall());
                }
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDrag  end ");
    }

    /// <summary>
    /// WaitForSeconds uses scaled time, so the second refresh waits 0.2 s of game time and would
    /// not resume while Time.timeScale is 0.
    /// </summary>
    IEnumerator dragEndRefulshWall()
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("dragEndRefulshWall ");
        yield return new WaitForSeconds(0.2f);
        RefulshWall(false);
    }
}
