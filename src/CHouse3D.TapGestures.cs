/*
 * Handles single taps, double taps and long presses in the 3D view. WeldeFen runs a chain of
 * early-exit guards, then either picks a light during cloud light setup or hit-tests the scene and
 * hands the hit object, by tag, to selection routines on DrawWallSizeInfo. Double taps and long
 * presses share onDoubleTapAndLongPressActive, which opens the chosen product or light. On devices
 * other than iPad, macOS and Windows, a single tap also runs that shared path, because OnDoubleTap
 * ignores those devices. State that links the handlers includes curIsLongPress, which OnLongPress
 * sets and the next WeldeFen consumes, and the shared arrow marker GlobalObject.threeDJianTou with
 * curTapOneSelectLight.
 */
using UnityEngine;
using LitJson;
using GaiaDrawingEnginee.Attachment;

public partial class CHouse3D : MonoBehaviour
{
    /// <summary>
    /// Undoes a single-tap light selection: the arrow marker is hidden, the light reference is
    /// dropped, and DrawWallSizeInfo is told the light choice ended. myTapTwoLightAction calls it
    /// on phone-class devices when a tap hits no light.
    /// </summary>
    public void clearTapOneSelectLight()
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("clearTapOneSelectLight ");
        GlobalObject.threeDJianTou.SetActive(false);
        curTapOneSelectLight = null;
        DrawWallSizeInfo.current.WeldeFenChooseLightEnd();
    }

    /// <summary>
    /// Single-tap light picking used while isSetCloudLight is on. It selects the first MyLightTag
    /// hit, but RaycastAll returns hits in no set order, so overlapping light colliders may resolve
    /// either way.
    /// </summary>
    void weldeFenLight()
    {
        // A tap on UI must not also select a light behind it in the scene.
        if (UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject())
        {
            return;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("weldeFenLight start ");

        Ray ray = GlobalObject.camera3D.ScreenPointToRay(Input.mousePosition);
        RaycastHit[] hits;
        // 10000 is the ray length, so lights farther than that from the camera cannot be picked.
        hits = Physics.RaycastAll(ray, 10000);

        foreach (RaycastHit hit in hits)
        { 
            if (hit.transform.CompareTag("MyLightTag"))
            {
                // The tagged collider sits on a child object, and the parent is the light itself;
                // myTapTwoLightAction also uses the parent.
                curTapOneSelectLight = hit.transform.parent.gameObject;
                // This method never shows the arrow. It only moves an arrow already shown by
                // myTapTwoLightAction, so the marker follows the new light and stays hidden if it
                // was hidden.
                if (GlobalObject.threeDJianTou.activeSelf == true)
                {
                    GlobalObject.threeDJianTou.transform.localPosition = curTapOneSelectLight.transform.localPosition;
                }
                DrawWallSizeInfo.current.WeldeFenChooseLight();
                // Only the first tagged hit counts. If no hit is tagged, curTapOneSelectLight
                // keeps its old value and WeldeFenChooseLight is not called.
                break;
            }
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("weldeFenLight end ");
    }

    /// <summary>
    /// Single-tap handler. The order matters: cheap view and UI guards come first, then tap side
    /// effects such as mini-material deselect and margin-line close, then gesture, pause and
    /// long-press guards. After that come the light/cloud branch, the lock check, the UI close, and
    /// finally hit dispatch by provider type and tag.
    /// </summary>
    void WeldeFen(TapGesture gesture)
    {
        if (DrawRoomScript.drawRoomScript.AppCurrentMode == AppMode.HomeMode) {
            return;
        }

        if (quanJingObj.activeSelf == true)
        {
            return;
        }

        if (UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject())
        {
            return;
        }

        // A LoadingBOX whose first child is named Cube is cleared before every tap. A tap that
        // hits such a box further down sets it again, so the reference only survives while the box
        // keeps being tapped.
        if (DrawWallSizeInfo.current.LoadingBOX != null)
        {
            if (DrawWallSizeInfo.current.LoadingBOX.GetComponent<BoxCollider>() != null)
            { 
                if (DrawWallSizeInfo.current.LoadingBOX.transform.GetChild(0).name == "Cube")
                {
                    DrawWallSizeInfo.current.LoadingBOX = null;
                }
            }
        }

        // While the mini-model material is being edited, a tap that was flagged as landing on UGUI
        // stops here. Any other tap clears the material selection, through MiniMatPanel on iPad
        // and Windows and through MobileMiniPanel on every other device.
        if (EditSculptureFurredCeiling.Instance.isEditMiniModelMaterial)
        {
            if(!string.IsNullOrEmpty(PanelManger.IsClickOnUGUI))
            {
                return;
            }

            //只有3D的调用，为了解决点击了部分2D的UGUI的按钮，UGUI会在这里丢失（因为UGUI按钮按下有一个延迟）。
            if (ShareMethods.curDeviceType == MyDeviceType.iPad ||
                         ShareMethods.curDeviceType == MyDeviceType.Windows)
            {
                if (HouseUIManger.Instance != null
                    && HouseUIManger.Instance.MiniMatPanel != null
                    && HouseUIManger.Instance.MiniMatPanel.gameObject.activeSelf == true
                    )
                {
                    HouseUIManger.Instance.MiniMatPanel.unSelect();
                }
            }
            else
            {
                if(MobileMiniPanel.Instance != null
                    && MobileMiniPanel.Instance.gameObject.activeSelf == true
                    )
                {
                    MobileMiniPanel.Instance.unSelect();
                }
            }
        }

        // This runs before the prohibit, pause and long-press guards, so margin lines close even
        // for taps that those guards then drop.
        ChangeProduct.Instance.Close3DMarginLine();

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("WeldeFen start ");

        if (WallCenterLineDrawScript.current.isProhibitGesture())
        {
            return;
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("WeldeFen 2 ");

        if (ShareMethods.shareMethods.isPauseUnity)
        {
            return;
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("WeldeFen 3 ");

        // OnLongPress sets this flag, so the first tap that reaches this point afterwards is
        // swallowed and resets it. A tap that returns at an earlier guard leaves the flag set for
        // the next tap.
        if (curIsLongPress)
        {
            curIsLongPress = false;
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("WeldeFen 4 ");
            return;
        }

        //是否为云渲染
        if (isSetCloudLight)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("WeldeFen 5 ");
            // During light setup a tap selects a light. Phone-class devices also open it at once
            // through myTapTwoLightAction. iPad, macOS and Windows wait for OnDoubleTap instead.
            weldeFenLight();
            if (ShareMethods.curDeviceType != MyDeviceType.iPad && ShareMethods.curDeviceType != MyDeviceType.MacOS && ShareMethods.curDeviceType != MyDeviceType.Windows)
            {
                myTapTwoLightAction();
            }
        }
        else
        {
            // This branch only runs outside light setup. It closes UI with code "3" only when
            // cloud rendering is on and the device is not iPad, macOS or Windows.
            if (cloudRenderStatus)
            {
                //这里不要怀疑，是给ios用的
                if (ShareMethods.curDeviceType != MyDeviceType.iPad && ShareMethods.curDeviceType != MyDeviceType.MacOS && ShareMethods.curDeviceType != MyDeviceType.Windows)
                {
                    CSencesController.Instance.fnTwoClickCloseIOSUI("3");
                }                
            }  
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("chouse 3d WeldeFen begin");

        // With 3D locked, the tap does no hit-testing. It only closes UI with code "3", and only
        // when neither cloud rendering nor panorama camera setup is active.
        if (CSencesController.Instance.IsLock3D)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("WeldeFen 6 ");
            if (cloudRenderStatus == false && isSetQuanJingCamera == false)
            {
                CSencesController.Instance.fnTwoClickCloseIOSUI("3");
            }
            return;
        }

        if (cloudRenderStatus == true && curIsLongPress == true)
        {
            //不做任何操作
        }
        else
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("WeldeFen 7 ");
            // The UI close is skipped while drawing mouldings, drawing ceiling partitions, fast
            // loading or editing mini-model material. Code "2" replaces "3" while the 3D
            // door/window hole editor or wall mark editor is shown.
            if (isBeginDrawBoDaXian == false && DrawCeilingPartition.current.isDrawCeilingState == false && FastLoadShowRoom.current.isFastLoad == false
                && EditSculptureFurredCeiling.Instance.isEditMiniModelMaterial == false )
            {
                if (AccurateDrawShareMathods.current.showEditDoorWinHole3D == true || AccurateDrawShareMathods.current.showEditWallMark3D == true)
                {
                    CSencesController.Instance.fnTwoClickCloseIOSUI("2");
                }
                else
                {
                    CSencesController.Instance.fnTwoClickCloseIOSUI("3");
                }
            }  
        }

        // A tap while drawing a ceiling partition closes that drawing view, then carries on to
        // normal hit-testing.
        if (DrawCeilingPartition.current.isDrawCeilingState)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("WeldeFen 8 ");
            CSencesController.Instance.fnCloseCeilingDrawView();
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("WeldeFen 9 ");

        //当点击的物体不为空时,关闭碰撞
        if (DrawWallSizeInfo.current.currentXNT != null)
        {
            if (DrawWallSizeInfo.current.currentXNT.GetComponent<BoxCollider>() != null)
            {
                // Only furniture-tagged objects that have a BoxCollider lose the collider here.
                // Other tags keep theirs.
                if (DrawWallSizeInfo.current.currentXNT.transform.CompareTag("Furniture"))
                { 
                    DrawWallSizeInfo.current.currentXNT.GetComponent<BoxCollider>().enabled = false;
                }
            }
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("WeldeFen 10 ");
        if (EditSculptureFurredCeiling.Instance.GetCurIsEditView() == true)
        {
            //这里是编辑假顶界面的点击处理
            EditSculptureFurredCeiling.Instance.weldeFenFurniture();
            // Returning here skips the closing "WeldeFen end" log, so diagnostics for edit-view
            // taps stop at step 10.
            return;
        }
        else
        { 
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("WeldeFen 11 ");
            // With ProviderType 2, hit handling is delegated entirely to WeldeFen3D with the
            // gesture position. Any other value hit-tests here with Input.mousePosition.
            if (ShareMethods.currentProgramData.ProviderType == 2)
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("WeldeFen 12 ");
                AccurateDrawShareMathods.current.WeldeFen3D(gesture.Position);
            }
            else
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("WeldeFen 13 ");
                GameObject hitObject = null;
                Vector3 hitPoint = Vector3.zero;
                // hitPoint is only read when drawing mouldings below. A null hitObject means empty
                // space was tapped, and the final else ends the selection.
                WeldeFen3DSelectGameObject.Get3DHitGameObject(Input.mousePosition, out hitObject, out hitPoint);

                if (hitObject != null)
                {
                    // Objects on layer 15 skip both tag dispatch and moulding drawing. They still
                    // reach the phone-class toggle check further down.
                    if (hitObject.layer != 15)
                    {
                        if (hitObject.CompareTag("Furniture"))
                        {
                            // Furniture whose FurnitureInfo3D GUID resolves to a room floor mark
                            // or a beam is not selected here. Furniture without a FurnitureInfo3D
                            // keeps isTestEnabled true and is selected.
                            bool isTestEnabled = true;
                            FurnitureInfo3D curFurnitureInfo = hitObject.GetComponent<FurnitureInfo3D>();
                            if (curFurnitureInfo != null)
                            {
                                RoomFloorMark curFloorMarkData = AccurateDrawShareMathods.current.GetRoomFloorMarkByGUID(curFurnitureInfo.myProGUID);
                                Beam curBeamData = AccurateDrawShareMathods.current.GetBeamDataByGUID(curFurnitureInfo.myProGUID);
                                if (curFloorMarkData != null)
                                {
                                    isTestEnabled = false;
                                }
                                else if (curBeamData != null)
                                {
                                    isTestEnabled = false;
                                }
                            }

                            if (isTestEnabled == true)
                            {
                                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("chouse 3d WeldeFen begin Furniture");
                                // Mode 1 marks a single-tap selection; the double-tap path calls
                                // the same method with mode 2 and no object.
                                DrawWallSizeInfo.current.weldeFenChooseBegin(1, gesture.Position, hitObject);
                            }
                            
                        }
                        else if (hitObject.CompareTag("CeilingPartition") || hitObject.CompareTag("CeilingPartitionFloor"))
                        {
                            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("WeldeFen 14 ");
                            // Ceiling partitions and partition floors share one handler with mode
                            // 1.
                            DrawWallSizeInfo.current.WeldeFenChooseCeilingPartition(1, hitObject, true);
                        }
                        else if (hitObject.CompareTag("boDaXian"))
                        {
                            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("chouse 3d WeldeFen begin bodaxian");
                            DrawWallSizeInfo.current.WeldeFenChooseBoDaXian(1, hitObject);
                        }
                        else
                        {
                            // Only when basicsProviderType and ProviderType are both 1 are default
                            // door, window and YaKou tagged objects selected like furniture.
                            // Otherwise those tags fall through to the Cube check, which is the
                            // same in both branches.
                            if (ShareMethods.currentProgramData.basicsProviderType == 1 && ShareMethods.currentProgramData.ProviderType == 1)
                            {
                                if (hitObject.CompareTag("3DDefaultYaKouTag") || hitObject.CompareTag("3DDefaultWinTag") || hitObject.CompareTag("3DDefaultDoorTag"))
                                {
                                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("chouse 3d WeldeFen begin Furniture");
                                    DrawWallSizeInfo.current.weldeFenChooseBegin(1, gesture.Position, hitObject);
                                }
                                else
                                {
                                    if (hitObject.transform.childCount >= 1)
                                    {
                                        // An object whose first child is named Cube is handled as
                                        // a loading box. Its name is recorded as currentChooseBox,
                                        // the loading-box message is cleared, and LoadingBOX
                                        // points at it; the check at the top of this method clears
                                        // it on the next tap. Any other object ends the selection.
                                        if (hitObject.transform.GetChild(0).name == "Cube")
                                        {
                                            DownloadAndCreateAssect.downloadAndCreateAssect.currentChooseBox = hitObject.name;

                                            CSencesController.Instance.fnDeleteLoadingBoxMessage();
                                            DrawWallSizeInfo.current.LoadingBOX = hitObject;
                                        }
                                        else
                                        {
                                            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("chouse 3d WeldeFen begin other");
                                            DrawWallSizeInfo.current.WeldeFenChooseEnd();
                                        }
                                    }
                                    else {
                                        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("chouse 3d WeldeFen begin other");
                                        DrawWallSizeInfo.current.WeldeFenChooseEnd();
                                    }
                                }
                            }
                            else
                            {
                                if (hitObject.transform.childCount >= 1)
                                {
                                    if (hitObject.transform.GetChild(0).name == "Cube")
                                    {
                                        DownloadAndCreateAssect.downloadAndCreateAssect.currentChooseBox = hitObject.name;

                                        CSencesController.Instance.fnDeleteLoadingBoxMessage();
                                        DrawWallSizeInfo.current.LoadingBOX = hitObject;
                                    }
                                    else
                                    {
                                        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("chouse 3d WeldeFen begin other");
                                        DrawWallSizeInfo.current.WeldeFenChooseEnd();
                                    }
                                }
                                else
                                {
                                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("chouse 3d WeldeFen begin other");
                                    DrawWallSizeInfo.current.WeldeFenChooseEnd();
                                }
                            }
                        }

                        //绘制伯打线

                        if (isBeginDrawBoDaXian == true)
                        {
                            // This runs after the tag dispatch above, so a moulding hit while
                            // drawing has already gone through WeldeFenChooseBoDaXian. A floor hit
                            // uses the floor object's name as the room GUID for the new moulding.
                            if (hitObject.CompareTag("Floor"))
                            {
                                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("chouse 3d WeldeFen begin isBeginDrawBoDaXian Floor");
                                CSencesController.Instance.fnHandBoDaXianComplete("0");

                                ShareMethods.currentClickRoomGUID = hitObject.name;
                                // hitPoint is in world units, and * exceptNum converts it into the units
                                // the moulding data uses: a hit at x = 1.25 is stored as 125.
                                CreateBoDaXianDto(hitPoint * ShareMethods.exceptNum, true);
                            }
                            else if (hitObject.CompareTag("boDaXian")
                                || hitObject.CompareTag("boDaXianFenQu"))
                            {
                                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("chouse 3d WeldeFen begin isBeginDrawBoDaXian bodaxian");
                                CSencesController.Instance.fnHandBoDaXianComplete("0");
                                // For a hit on an existing moulding or moulding zone, the room is
                                // found from the moulding DTO held in the hit object's
                                // FurnitureInfo3D.
                                ShareMethods.currentClickRoomGUID = ShareMethods.shareMethods.getBoDaXianInRoomByBoDaXianGUID(hitObject.GetComponent<FurnitureInfo3D>().boDaXianDto.GUID);
                                CreateBoDaXianDto(hitPoint * ShareMethods.exceptNum, true);
                            }
                        }
                    }

                    //点击两次家具
                    if (ShareMethods.curDeviceType != MyDeviceType.iPad && ShareMethods.curDeviceType != MyDeviceType.MacOS && ShareMethods.curDeviceType != MyDeviceType.Windows)
                    {
                        // This is a phone-class toggle. Tapping the chosen product again, its
                        // child, or its grandchild ends the selection and clears
                        // currentChooseProduct. Any other hit goes on to the double-tap handling,
                        // so one tap both selects and opens.
                        if (currentChooseProduct != null && currentChooseProduct == hitObject)
                        {
                            DrawWallSizeInfo.current.WeldeFenChooseEnd();
                            currentChooseProduct = null;
                        }
                        else if (currentChooseProduct != null && hitObject.transform.parent != null && currentChooseProduct == hitObject.transform.parent.gameObject)
                        {
                            DrawWallSizeInfo.current.WeldeFenChooseEnd();
                            currentChooseProduct = null;
                        }
                        //兼容洗手盆上有花瓶的情况
                        else if (currentChooseProduct != null && hitObject.transform.parent != null && hitObject.transform.parent.parent != null && currentChooseProduct == hitObject.transform.parent.parent.gameObject)
                        {
                            DrawWallSizeInfo.current.WeldeFenChooseEnd();
                            currentChooseProduct = null;
                        }
                        else
                        {
                            mobilePhoneTapAction(gesture);
                        }
                    }
                }
                else
                {
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("chouse 3d WeldeFen begin WeldeFenChooseEnd");
                    // Tapping empty space ends any current selection.
                    DrawWallSizeInfo.current.WeldeFenChooseEnd();
                }
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("chouse 3d WeldeFen end");
    }

    /// <summary>
    /// Phone-class devices get no OnDoubleTap handling, so a single tap is forwarded to the shared
    /// handler as a non-long-press.
    /// </summary>
    void mobilePhoneTapAction(TapGesture gesture)
    {
        onDoubleTapAndLongPressActive(gesture.Position, false);
    }

    /// <summary>
    /// UI presses return before curIsLongPress is set. Any other long press sets the flag before
    /// the shared handler runs, so the next tap reaching WeldeFen's long-press check is swallowed
    /// even if the handler returns early.
    /// </summary>
    void OnLongPress(LongPressGesture gesture)
    {
        if (UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject())
        {
            return;
        }
        curIsLongPress = true;
        onDoubleTapAndLongPressActive(gesture.Position, true);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnLongPress end ");
    }

    /// <summary>
    /// Double taps only act on iPad, macOS and Windows. Other devices reach the same handler from a
    /// single tap through mobilePhoneTapAction.
    /// </summary>
    void OnDoubleTap(TapGesture gesture)
    {
        if (UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject())
        {
            return;
        }
        if (ShareMethods.curDeviceType != MyDeviceType.iPad && ShareMethods.curDeviceType != MyDeviceType.MacOS && ShareMethods.curDeviceType != MyDeviceType.Windows)
        {
            return;
        }

        onDoubleTapAndLongPressActive(gesture.Position, false);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDoubleTap end ");
    }

    /// <summary>
    /// Shared by double tap and long press. After the guards, the light action runs during light
    /// setup without returning. A lock on 3D or on 2D and 3D stops further handling. Otherwise the
    /// edit view handles the gesture, or selection begins in mode 2 and the product action runs,
    /// unless light setup or panorama camera setup is active.
    /// </summary>
    void onDoubleTapAndLongPressActive(Vector2 gesturePosition, bool isLongPress)
    {
        if (DrawRoomScript.drawRoomScript.AppCurrentMode == AppMode.HomeMode) {
            return;
        }
        if (quanJingObj.activeSelf == true)
        {
            return;
        }

        if (UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject())
        {
            return;
        }
        if (DrawRoomScript.drawRoomScript.AppCurrentMode == AppMode.HomeMode)
        {
            return;
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDoubleTap 1 ");
        // An open wall-mark editor blocks double tap and long press entirely, while WeldeFen only
        // changes the UI close code in that case.
        if (AccurateDrawShareMathods.current.showEditWallMark3D == true)
        {
            return;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDoubleTap 2 ");
        if (WallCenterLineDrawScript.current.isProhibitGesture())
        {
            return;
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDoubleTap 4 ");
        if (FastLoadShowRoom.current.isFastLoad)
        {
            return;
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDoubleTap 5 ");
        if (ShareMethods.shareMethods.isPauseUnity == true)
        {
            return;
        }
        // In light setup the light action runs and handling continues, so weldeFenChooseBegin(2)
        // still runs. The check before the product action keeps it from running as well.
        if (isSetCloudLight)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDoubleTap 6 ");
            myTapTwoLightAction();
        }

        if (CSencesController.Instance.IsLock3D || CSencesController.Instance.IsLock2Dand3D)
        {
            return;
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("chouse 3d OnDoubleTap");

        //这里是编辑假顶和踢脚线
        if (EditSculptureFurredCeiling.Instance.GetCurIsEditView() == true)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDoubleTap 7 ");
            EditSculptureFurredCeiling.Instance.onDoubleTapAndLongpressFurniture();
        }
        else
        {
            DrawWallSizeInfo.current.weldeFenChooseBegin(2, gesturePosition, null);

            if (isSetCloudLight == false && isSetQuanJingCamera == false)
            {
                // ProviderType 2 hands the gesture position to OnDoubleTap3D. Other provider types
                // call myTapTwoAction with no argument.
                if (ShareMethods.currentProgramData.ProviderType == 2)
                {
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDoubleTap 8 ");
                    AccurateDrawShareMathods.current.OnDoubleTap3D(gesturePosition);
                }
                else
                {
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDoubleTap 9 ");
                    myTapTwoAction(null);
                }
            }
        }
    }

    /// <summary>
    /// Opens the tapped light. The first MyLightTag collider is used. One named taiyang is sent as
    /// the room's sunDto through fnClickSun. Any other light gets the arrow marker and a
    /// DoubleTapLightDto with room height and floor extents, sent through fnClickLight. If no light
    /// is hit, phone-class devices clear the light selection and close UI.
    /// </summary>
    void myTapTwoLightAction()
    {
        if (UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject())
        {
            return;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("myTapTwoLightAction start ");

        Ray ray = GlobalObject.camera3D.ScreenPointToRay(Input.mousePosition);
        RaycastHit[] hits;
        hits = Physics.RaycastAll(ray, 10000);
        string clickLightString = null;
        bool isSunLight = false;
        bool isSecondLight = false;
        foreach (RaycastHit hit in hits)
        {
            if (hit.collider != null)
            {
                if (hit.collider.CompareTag("MyLightTag"))
                {
                    // The room comes from currentClickRoomGUID, the last clicked room, not from
                    // the light that was hit.
                    RoomDto curRoom = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
                    if (hit.collider.name == "taiyang")
                    {
                        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("myTapTwoLightAction 1 ");
                        ShareMethods.curClickLight = hit.collider.transform.parent.gameObject;

                        // A waiJing of 0 is replaced before serializing. It becomes 5 when
                        // UserCompanyRange is non-empty and equals the literal shown, and 1
                        // otherwise. The value is written into curRoom.sunDto itself.
                        if (curRoom.sunDto.waiJing == 0)
                        {
                            if (!string.IsNullOrEmpty(DrawRoomScript.drawRoomScript.UserCompanyRange) && DrawRoomScript.drawRoomScript.UserCompanyRange == "办公")
                            {
                                curRoom.sunDto.waiJing = 5;
                            }
                            else {
                                curRoom.sunDto.waiJing = 1;
                            }
                        }
                        clickLightString = JsonMapper.ToJson(curRoom.sunDto);
                        isSunLight = true;
                    }
                    else
                    {
                        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("myTapTwoLightAction 2 ");
                        GlobalObject.threeDJianTou.SetActive(true);
                        GlobalObject.threeDJianTou.transform.localPosition = hit.collider.transform.parent.transform.localPosition;

                        DoubleTapLightDto mySendLightDto = new DoubleTapLightDto();
                        ShareMethods.curClickLight = hit.collider.transform.parent.gameObject;
                        mySendLightDto.clickLight = ShareMethods.getLightByName(curRoom, hit.transform.parent.name);
                        // Height is scaled by both exceptNum and furnitureScale. The length and
                        // width below are scaled by furnitureScale only, because the room points
                        // are used as stored.
                        mySendLightDto.roomHeight = ShareMethods.returnRoomHeight(curRoom)*ShareMethods.exceptNum*ShareMethods.furnitureScale;

                        //开始计算房间的长宽
                        bool isBegin1 = true;
                        // The bounding box is seeded from the first point, and each point then
                        // widens it. Points (0,0), (400,0), (400,300) and (0,300) give length 400
                        // and width 300, each times furnitureScale. An empty PointGUIDList leaves
                        // both at 0.
                        float roomMinX1 = 0, roomMinY1 = 0, roomMaxX1 = 0, roomMaxY1 = 0;

                        foreach (string pointGUID in curRoom.PointGUIDList)
                        {
                            RoomPointDto curPoint = ShareMethods.GetPointDataByGUID(pointGUID);
                            if (isBegin1)
                            {
                                isBegin1 = false;
                                roomMinX1 = (float)curPoint.x;
                                roomMinY1 = (float)curPoint.y;
                                roomMaxX1 = (float)curPoint.x;
                                roomMaxY1 = (float)curPoint.y;
                            }

                            if (roomMinX1 > (float)curPoint.x)
                            {
                                roomMinX1 = (float)curPoint.x;
                            }
                            if (roomMinY1 > (float)curPoint.y)
                            {
                                roomMinY1 = (float)curPoint.y;
                            }

                            if (roomMaxX1 < (float)curPoint.x)
                            {
                                roomMaxX1 = (float)curPoint.x;
                            }
                            if (roomMaxY1 < (float)curPoint.y)
                            {
                                roomMaxY1 = (float)curPoint.y;
                            }
                        }

                        mySendLightDto.roomLength = Mathf.Abs(roomMaxX1 - roomMinX1) * ShareMethods.furnitureScale;
                        mySendLightDto.roomWidth = Mathf.Abs(roomMaxY1 - roomMinY1) * ShareMethods.furnitureScale;

                        clickLightString = JsonMapper.ToJson(mySendLightDto);
                        isSecondLight = true;
                    }
                    // Only the first tagged hit is handled, and RaycastAll gives no order among
                    // overlapping lights.
                    break;
                }
            }
        }
        //此时云渲染此时选中灯光
        if (isSunLight == true)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("myTapTwoLightAction 4 ");
            // isSunLight and isSecondLight are never both set, because the loop stops at the first
            // light; the sun is checked first only by position.
            CSencesController.Instance.fnClickSun(clickLightString);
        }
        else if (isSecondLight == true)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("myTapTwoLightAction 4 ");
            CSencesController.Instance.fnClickLight(clickLightString);
        }
        else
        {
            // On iPad, macOS and Windows, a tap that misses every light keeps the current light
            // selection and open UI.
            if (ShareMethods.curDeviceType != MyDeviceType.iPad && ShareMethods.curDeviceType != MyDeviceType.MacOS && ShareMethods.curDeviceType != MyDeviceType.Windows)
            {
                clearTapOneSelectLight();
                CSencesController.Instance.fnTwoClickCloseIOSUI("3");
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("myTapTwoLightAction end ");
    }
}
