/*
 * Builds the 3D scene object for a product once its download finishes, then keeps products
 * attached to a ZhuZi product in step with it. createProductGobjIn3D matches the waiting GUID
 * against waitingLoadDic and a loading box in _3DLoadingBoxDic. It then either creates the "_3D"
 * object or reuses an existing one, scales it from the room product's originalSize and realSize
 * strings, places it under a group node or GlobalObject.furniturePanel, and removes the loading
 * boxes. The remaining methods find products whose onZhuZiGUID equals a ZhuZi's gUID and carry
 * them along when it is scaled, moved, rotated or deleted, writing coordinates back as "x_z"
 * strings multiplied by ShareMethods.exceptNum. They also create and delete the ZhuZi's
 * TiJiaoXian, DingXian and YaoXian objects.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public partial class DownloadAndCreateAssect : MonoBehaviour
{
    /// <summary>
    /// Coroutine. waitingGUID keys waitingLoadDic, and its part before the first '_' is the room
    /// product GUID. Real work happens only when that entry holds proDto.ID and a loading box
    /// exists for the GUID. In every other case the call only logs and runs ShowModelMeshList.
    /// _croomProDto is used only for the PinHua check and the GuiZaoNi sub-texture, and isError
    /// only suppresses the DownloadComplete status report.
    /// </summary>
    public IEnumerator createProductGobjIn3D(Products proDto, RoomProductDto _croomProDto, bool isError, string waitingGUID)
    {
        if (proDto != null)
        {
            ShareMethods.shareMethods.AddLogStrMessage("createProductGobjIn3D begin proDto = " + proDto.ID);            
            ChangeGroupDownloadProIDs(proDto.ID);
        }
        else
        {
            ShareMethods.shareMethods.AddLogStrMessage("createProductGobjIn3D begin proDto = null");
        }
		// The checks below read a snapshot taken at the start of the call, while the entry itself
		// is removed from the shared waitingLoadDic further down.
		Dictionary<string, string> waitingLoadCopy = new Dictionary<string, string>(waitingLoadDic);		
		string key_3D = waitingGUID;
		if(proDto != null && waitingLoadCopy.ContainsKey(key_3D))
		{
            // For example, waitingGUID "abc_1" gives key "abc". A waitingGUID without '_' is used
            // whole as the key.
            string key = key_3D.Split('_')[0];
			// If the stored product ID differs or no loading box exists, the whole body is skipped
			// and the waiting entry stays in waitingLoadDic for a later matching call.
			if(waitingLoadCopy[key_3D] == proDto.ID && _3DLoadingBoxDic.ContainsKey(key))
			{                
                RoomProductDto _roomProDto = ShareMethods.GetProductDataByGUID(key);
                if (_roomProDto != null)
                {                    
                    // The entry is removed before any yield, so a second call with the same
                    // waitingGUID no longer matches.
                    waitingLoadDic.Remove(key_3D);
                    GameObject _3DBox = _3DLoadingBoxDic[key];
                    _3DBox.AfterDownloaded();
                   
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("createProductGobjIn3D = " + key);
                    #region <<注重的地方，之前已经做过的就不会重复做了-----Drag On The Model>>
                    GameObject _3DGObj = null;
                    // An object already named key+"_3D" is reused as is, through the else branch,
                    // so the building steps run only once per product GUID.
                    if (ShareMethods.GetProduct3DGObj(key + "_3D") == null)
                    {
                        // There are three build paths. PinHua products go to createPinHuaGobjIn3D,
                        // the two GuiZaoNi sorts instantiate the GlobalObject.GuiZaoNiSuCai
                        // prefab, and everything else copies a cached model from loaderObjectDic.
                        // If the model URL is not cached, _3DGObj stays null. The group and mirror
                        // steps are then skipped, but the loading boxes are still removed and the
                        // load counter still increases.
                        if (ShareMethods.shareMethods.CheckRoomProductIsPinHua(_croomProDto))
                        {                            
                            _3DGObj = createPinHuaGobjIn3D(_roomProDto, proDto);
                        }
                        else if (proDto.proSort == ProduceSortList.defaultGuiZaoNiSuCai || proDto.proSort == ProduceSortList.defaultGuiZaoNiChanPin)
                        {
                            ShareMethods.shareMethods.AddLogStrMessage("createProductGobjIn3D guizaoni");
                            _3DGObj = GameObject.Instantiate(GlobalObject.GuiZaoNiSuCai);
                            ShareMethods.ModificationObjCollider(_3DGObj, proDto.isMiniVersion);
                            // In this path all setup below runs only when the prefab carries a
                            // FurnitureInfo3D. Its fields link the object back to the product
                            // GUID, sort and DTO.
                            FurnitureInfo3D _furInfo3D = _3DGObj.GetComponentInChildren<FurnitureInfo3D>();
                            if (_furInfo3D != null)
                            {
                                _furInfo3D.myType = 0;
                                _furInfo3D.myProGUID = key;
                                _furInfo3D.myProSort = proDto.proSort;
                                _furInfo3D.furniture = _3DGObj;
                                _furInfo3D.dtoParms = proDto;
                                if (_roomProDto.wallGUID != null && _roomProDto.wallGUID.Length > 5)
                                {
                                    RoomWallDto _wallDto = ShareMethods.GetWallDataByGUID(_roomProDto.wallGUID);
                                    _furInfo3D.parentWall = ShareMethods.GetWallGObj(_wallDto);
                                }


                                // The root, its first child and that child's Furniture_XNT child
                                // all get layer 23 and the "Furniture" tag. The prefab must
                                // contain a Furniture_XNT under its first child, because Find's
                                // result is used without a check.
                                _3DGObj.layer = 23;
                                GameObject subObj = _3DGObj.transform.GetChild(0).gameObject;

                                GameObject xnt = subObj.transform.Find("Furniture_XNT").transform.gameObject;

                                _3DGObj.tag = "Furniture";

                                subObj.layer = 23;
                                subObj.tag = "Furniture";

                                xnt.layer = 23;
                                xnt.tag = "Furniture";
                                // originalSize holds three '_'-separated numbers. Each is divided
                                // by 1000 to give the local scale of Furniture01 and
                                // Furniture_XNT, so "1200_600_2400" gives (1.2, 0.6, 2.4).
                                string[] _originalSize = _roomProDto.originalSize.Split('_');
                                float originalScaleX = float.Parse(_originalSize[0]) / 1000f;
                                float originalScaleY = float.Parse(_originalSize[1]) / 1000f;
                                float originalScaleZ = float.Parse(_originalSize[2]) / 1000f;

                                GameObject fO1 = ShareMethods.GetSubGameObjectBySubName(_3DGObj.transform.GetChild(0).gameObject, "Furniture01");
                                fO1.transform.localScale = new Vector3(originalScaleX, originalScaleY, originalScaleZ);
                                xnt.transform.localScale = new Vector3(originalScaleX, originalScaleY, originalScaleZ);


                                string[] _realSize = _roomProDto.realSize.Split('_');
                                float realSizeL = float.Parse(_realSize[0]);
                                float realSizeW = float.Parse(_realSize[1]);
                                float realSizeH = float.Parse(_realSize[2]);

                                // realSize and originalSize are ordered L_W_H, but Unity's Y is
                                // height. X therefore uses the first values, Y the third and Z the
                                // second. For example, original "1200_600_2400" and real
                                // "1800_600_1200" give a first-child scale of (1.5, 1, 0.5).
                                float scaleX = realSizeL / float.Parse(_originalSize[0]);
                                float scaleY = realSizeH / float.Parse(_originalSize[2]);
                                float scaleZ = realSizeW / float.Parse(_originalSize[1]);
                                _3DGObj.transform.GetChild(0).localScale = new Vector3(scaleX, scaleY, scaleZ);

                                if (_roomProDto.wallGUID != null && _roomProDto.wallGUID.Length > 5)
                                {
                                    RoomWallDto _wallDto = ShareMethods.GetWallDataByGUID(_roomProDto.wallGUID);
                                    if (_wallDto != null)
                                    {
                                        _furInfo3D.parentWall = ShareMethods.GetWallGObj(_wallDto);
                                    }

                                }
                                _3DGObj.name = _roomProDto.gUID + "_3D";
                                // The ChanPin sort renames Furniture01 to "FurnitureDefault" and
                                // builds its mesh from the wall DTO before the sub-texture is
                                // applied.
                                if (proDto.proSort == ProduceSortList.defaultGuiZaoNiChanPin)
                                {
                                    RoomWallDto _wallDto = ShareMethods.GetWallDataByGUID(_roomProDto.wallGUID);
                                    fO1.name = "FurnitureDefault";
                                    ShareMethods.shareMethods.createGuiZaoNiShangPinMesh(_wallDto, _roomProDto, _3DGObj, false);
                                    EditSculptureFurredCeiling.Instance.create3DGObjSubTex(_croomProDto, _3DGObj, true);  
                                }
                                // Mini-version textures are set immediately. Otherwise
                                // DownLoadTexture is started as a separate coroutine and not
                                // awaited, unlike the cached-model path, which yields on it.
                                if (proDto.isMiniVersion)
                                {
                                    CHouse3D_DragObject.current.SetMiniVersion3DProTexture(_3DGObj, proDto);
                                }
                                else
                                {
                                    StartCoroutine(CHouse3D_DragObject.current.DownLoadTexture(_3DGObj, proDto));
                                }
                                // coordinate is "x_z" and height comes from marginFloor, each
                                // divided by exceptNum. With an exceptNum of E, "300_150" and
                                // marginFloor 20 give (300/E, 20/E, 150/E).
                                string[] coordinate = _roomProDto.coordinate.Split('_');
                                Vector3 _newV3 = new Vector3(float.Parse(coordinate[0]) / ShareMethods.exceptNum, (float)_roomProDto.marginFloor / ShareMethods.exceptNum, float.Parse(coordinate[1]) / ShareMethods.exceptNum);
                                // Waits one frame before the position is applied and before the
                                // rotation and parenting that follow.
                                yield return 0;
                                _3DGObj.transform.localPosition = _newV3;
                                // The SuCai sort gets its GuiZaoNiAngel applied as a Z rotation of
                                // the first child, not of the root.
                                if (proDto.proSort == ProduceSortList.defaultGuiZaoNiSuCai)
                                {
                                    double _yAngle = _roomProDto.GuiZaoNiAngel;
                                    _3DGObj.transform.GetChild(0).localEulerAngles = new Vector3(0, 0, (float)_yAngle);
                                }
                                Set3DGObjPointAndRotation(proDto, _roomProDto, _3DGObj, false);

                                _3DGObj.transform.parent = GlobalObject.furniturePanel.transform;

                                ShareMethods.shareMethods.setGuiZaoNiLayerByWallGUID(_roomProDto.wallGUID);

                                // In this path the loading box object is destroyed directly. The
                                // dictionary entries are removed later, as for every path.
                                if (_3DBox != null)
                                {
                                    Destroy(_3DBox);
                                }
                            }
                        }
                        else
                        {
                            // This path requires proDto.ModelList to have at least one entry. The
                            // first model's U3DFileUrl is the key into loaderObjectDic, which
                            // holds the loaded templates that are instantiated as copies.
                            var url = proDto.ModelList[0].U3DFileUrl;
                            if (url != null && url.Length > 0 && ShareMethods.shareMethods.loaderObjectDic.ContainsKey(url))
                            {
                                ShareMethods.shareMethods.AddLogStrMessage("createProductGobjIn3D create _3DGObj");
                                _3DGObj = GameObject.Instantiate(ShareMethods.shareMethods.loaderObjectDic[url]) as GameObject;
                                ShareMethods.ModificationObjCollider(_3DGObj, proDto.isMiniVersion);
                                FurnitureInfo3D _furInfo3D = _3DGObj.GetComponentInChildren<FurnitureInfo3D>();
                                _furInfo3D.myType = 0;
                                _furInfo3D.myProGUID = key;
                                _furInfo3D.myProSort = proDto.proSort;
                                _furInfo3D.furniture = _3DGObj;
                                _furInfo3D.dtoParms = proDto;

                                if (_roomProDto.wallGUID != null && _roomProDto.wallGUID.Length > 5)
                                {
                                    RoomWallDto _wallDto = ShareMethods.GetWallDataByGUID(_roomProDto.wallGUID);
                                    _furInfo3D.parentWall = ShareMethods.GetWallGObj(_wallDto);
                                }
								ShareMethods.shareMethods.AddLogStrMessage("createProductGobjIn3D create _3DGObj2");
                                _3DGObj.name = key + "_3D";
                                // The start position is the loading box's position. Y is then
                                // replaced by a fixed 0.003 for the DiTan sort, or by
                                // marginFloor/exceptNum for all other sorts.
                                _3DGObj.transform.localPosition = _3DBox.transform.localPosition;
                                if(proDto.proSort == ProduceSortList.defaultDiTanID)
                                {
                                      _3DGObj.transform.localPosition = new Vector3(_3DGObj.transform.localPosition.x, 0.003f, _3DGObj.transform.localPosition.z);
                                }
                                else
                                {
                                     _3DGObj.transform.localPosition = new Vector3(_3DGObj.transform.localPosition.x, (float)_roomProDto.marginFloor / ShareMethods.exceptNum, _3DGObj.transform.localPosition.z);

                                }
								ShareMethods.shareMethods.AddLogStrMessage("createProductGobjIn3D create _3DGObj3");
                                _3DGObj.transform.parent = GlobalObject.furniturePanel.transform;

                                // Y and Z fall back to a scale of 1 when the original height or
                                // width string is exactly "0". X divides without that check.
                                string[] originalSize = _roomProDto.originalSize.Split('_');
                                string[] realSize = _roomProDto.realSize.Split('_');
                                float scaleX = float.Parse(realSize[0]) / float.Parse(originalSize[0]);
                                float scaleY = 1;
                                if (originalSize[2] != "0")
                                {
                                    scaleY = float.Parse(realSize[2]) / float.Parse(originalSize[2]);
                                }
                                float scaleZ = 1;
                                if (originalSize[1] != "0")
                                {
                                    scaleZ = float.Parse(realSize[1]) / float.Parse(originalSize[1]);
                                }
                                // Where the scale goes depends on the product. Products on a wall
                                // (a non-empty wallGUID not containing "_3DFloor") scale the root.
                                // Category 7333 resets the root to 1 here and is rescaled after
                                // rotation. All others scale the first child, which keeps the root
                                // scale for grouping.
                                if (_roomProDto.wallGUID != null && _roomProDto.wallGUID.Length > 0 && !_roomProDto.wallGUID.Contains("_3DFloor"))
                                {
                                    _3DGObj.transform.localScale = new Vector3(scaleX, scaleY, scaleZ);

                                }
                                else if (_roomProDto.categoryID == 7333)
                                {
                                    _3DGObj.transform.localScale = new Vector3(1f, 1f, 1f);
                                }
                                else
                                {
                                    _3DGObj.transform.GetChild(0).localScale = new Vector3(scaleX, scaleY, scaleZ);
                                }

								ShareMethods.shareMethods.AddLogStrMessage("createProductGobjIn3D create _3DGObj4");
                                Set3DGObjPointAndRotation(proDto, _roomProDto, _3DGObj, true);
                                // For category 7333 the root scale is recomputed after
                                // Set3DGObjPointAndRotation. It depends on the first child's yaw:
                                // for 0 or 180 degrees, (yaw+0.1)%180 is 0.1, below 5, so L and W
                                // divide by the original L and W. For 90 degrees, 90.1 fails the
                                // test and the original L and W are swapped.
                                if (_roomProDto.categoryID == 7333)
                                {
                                    float _realSizeH = float.Parse(realSize[2]) / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(originalSize[2]);
                                    if (Mathf.Abs((_3DGObj.transform.GetChild(0).localEulerAngles.y + 0.1f) % 180) < 5)
                                    {
                                        _3DGObj.transform.localScale = new Vector3(float.Parse(realSize[0]) / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(originalSize[0]), _realSizeH, float.Parse(realSize[1]) / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(originalSize[1]));
                                    }
                                    else
                                    {
                                        _3DGObj.transform.localScale = new Vector3(float.Parse(realSize[0]) / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(originalSize[1]), _realSizeH, float.Parse(realSize[1]) / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(originalSize[0]));
                                    }
                                }
								ShareMethods.shareMethods.AddLogStrMessage("createProductGobjIn3D create _3DGObj5");
                                // A ZaoXinQiang whose real size still equals its original size is
                                // handed to SetMyZaoXingQiangSize.
                                if (proDto.proSort == ProduceSortList.defaultZaoXinQiang && _roomProDto.originalSize == _roomProDto.realSize)
                                {
                                    SetMyZaoXingQiangSize(_roomProDto, _3DGObj);
                                }
								ShareMethods.shareMethods.AddLogStrMessage("createProductGobjIn3D create _3DGObj6");
                                if (_3DGObj != null)
                                {
                                    // && binds tighter than ||, so this reads as (ZaoXinQiang and
                                    // category 22290) or (DiaoDing and category 22300). These
                                    // products skip the texture, model, status and ShiGaoXian
                                    // steps below.
                                    if (proDto.proSort == ProduceSortList.defaultZaoXinQiang && proDto.CategoryID == 22290 ||
                                        proDto.proSort == ProduceSortList.defaultDiaoDing && proDto.CategoryID == 22300)
                                    {
                                        createGuiZaoNiZaoXingQiangOrDiaoDing(proDto, _roomProDto, _3DGObj);
                                        ShareMethods.shareMethods.AddLogStrMessage("createProductGobjIn3D create _3DGObj7");
                                    }
                                    else
                                    {
                                        if (proDto.isMiniVersion)
                                        {
                                            CHouse3D_DragObject.current.SetMiniVersion3DProTexture(_3DGObj, proDto);
                                        }
                                        else
                                        {
                                            // The texture download is awaited here, so a model or
                                            // makeup change below starts only after it has
                                            // finished.
                                            yield return StartCoroutine(CHouse3D_DragObject.current.DownLoadTexture(_3DGObj, proDto));
                                        }
                                        if (proDto.ModelList != null && proDto.ModelList.Count > 0 && proDto.ModelList[0].ModelMakeUPList != null && proDto.ModelList[0].ModelMakeUPList.Count > 0)
                                        {
                                            // When the room product stores a ModelID or MakeupID
                                            // other than the first model and its first makeup,
                                            // they are switched. productPriceID must parse as an
                                            // int, or int.Parse throws.
                                            if (_roomProDto.ModelID != proDto.ModelList[0].ID || _roomProDto.MakeupID != proDto.ModelList[0].ModelMakeUPList[0].ID)
                                            {
                                                yield return StartCoroutine(ChangeProduct.Instance.ChangeProductModelAndMakeUp(_roomProDto.ModelID, _roomProDto.MakeupID, int.Parse(_roomProDto.productPriceID), _3DGObj));
                                            }

                                        }
										ShareMethods.shareMethods.AddLogStrMessage("createProductGobjIn3D create _3DGObj8");
                                        // DownloadComplete is reported only from this cached-model
                                        // path, only in 3D mode, and only when isError is false.
                                        // The other paths and reused objects never report it.
                                        if (ShareMethods.is3D && proDto != null && !isError)
                                        {
                                            CSencesController.Instance.fnSetModelLoadStatus(proDto.ID, SourcesLoadStatus.DownloadComplete);
                                        }
                                        if (proDto.proSort == ProduceSortList.defaultShiGaoXian)
                                        {
                                            // For ShiGaoXian the floor object becomes a collider
                                            // tagged "SGXFloor" with a fully transparent material.
                                            // A floor texture product is applied only when
                                            // ProductFloor.ProductID is non-empty and not "0".
                                            GameObject _floor = CHouse3D_Drag.getFloor(_3DGObj);

                                            _floor.tag = "SGXFloor";
                                            _floor.AddComponent<MeshCollider>();
                                            _floor.GetComponent<Renderer>().material.mainTexture = null;
                                            _floor.GetComponent<Renderer>().material.shader = Shader.Find("Transparent/Diffuse");
                                            _floor.GetComponent<Renderer>().material.color = new Color(1, 1, 1, 0f);

                                            if (_roomProDto.ProductFloor.ProductID != null && _roomProDto.ProductFloor.ProductID != "0" && _roomProDto.ProductFloor.ProductID.Length > 0)
                                            {
                                                Products _floorProDto = CSencesController.Instance.fnGetProducts(_roomProDto.ProductFloor.ProductID);
                                                ModificationWallPaperData(_floorProDto, _floor, Vector3.zero);
                                            }
                                        }



                                    }
									ShareMethods.shareMethods.AddLogStrMessage("createProductGobjIn3D create _3DGObj9");
                                }
                            }
                        }
                    }
                    else
                    {
                        _3DGObj = ShareMethods.GetProduct3DGObj(key + "_3D");
                    }
                    #endregion
                    if (_3DGObj != null)
                    {
                        #region//加载群组的节点信息
                        HouseGroupProduct _tempGroupProDtoInLoad = null;
                        HouseGroupProduct _tempLevel1GroupProDtoInLoad = null;
                        // Grouped products are reparented under their group node, which is created
                        // first if it is missing. They are then positioned again from the
                        // coordinate relative to that node and given zero rotation before
                        // MirrorOverturn runs.
                        ShareMethods.shareMethods.GetProductInGroupAndLevel1Group(key, out _tempGroupProDtoInLoad, out _tempLevel1GroupProDtoInLoad);
                        if (_tempGroupProDtoInLoad != null)
                        {
                            ShareMethods.shareMethods.AddLogStrMessage("createProductGobjIn3D cHouseGroup");
                            if (ShareMethods.shareMethods.getGroupNodeObjIn3D(_tempGroupProDtoInLoad.GUID) == null)
                            {
                                ShareMethods.shareMethods.addGroupParentNodeIn3D(_tempGroupProDtoInLoad);
                            }
                            RoomProductDto _tRoomProDto3D = ShareMethods.GetProductDataByGUID(key);
                            // Assigning transform.parent keeps the world transform and so changes
                            // localScale. The scale captured before reparenting is put back
                            // afterwards.
                            Vector3 _tLocalScale = _3DGObj.transform.localScale;
                            GameObject _groupParent = ShareMethods.shareMethods.getGroupNodeObjIn3D(_tempGroupProDtoInLoad.GUID);
                            _3DGObj.transform.parent = _groupParent.transform;
                            string[] str = _tRoomProDto3D.coordinate.Split('_');
                            _3DGObj.transform.localPosition = new Vector3(float.Parse(str[0]) / ShareMethods.exceptNum, (float)_tRoomProDto3D.marginFloor / ShareMethods.exceptNum, float.Parse(str[1]) / ShareMethods.exceptNum);
                            _3DGObj.transform.localScale = _tLocalScale;
                            _3DGObj.transform.localEulerAngles = new Vector3(0, 0, 0);
                            ChangeProduct.Instance.MirrorOverturn(_roomProDto.FlipStatus, _3DGObj, true, false);
                        }
                        else
                        {
                            if (proDto.proSort == ProduceSortList.defaultGuiZaoNiSuCai || proDto.proSort == ProduceSortList.defaultGuiZaoNiChanPin)
                            {
                                //做过了就不用计算了
                            }
                            else
                            {
                                // Products that are not grouped and not GuiZaoNi are mirrored from
                                // FlipStatus here.
                                ChangeProduct.Instance.FurnitureMirrorImage(_roomProDto.FlipStatus, _3DGObj, true, false);
                            }

                        }
                        #endregion
                    }
                    #region<<做完这些删除条，并且叠加数量到3dCurrentNumber>>
                    // This cleanup runs for every matched product, even when no object could be
                    // built. The loading box is dropped from both _3DLoadingBoxDic and
                    // loadingBoxs, and the incremented counter is passed to CSencesController.
                    DownloadBoxExtensions.Destroy(_3DLoadingBoxDic, key);
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("createProductGobjIn3D Destroy = " + key);


                    ShareMethods.my3DProductTheCurrentLoad++;
                    CSencesController.Instance.fnreutrnDownLoadNum3D(ShareMethods.my3DProductTheCurrentLoad);
                    DownloadBoxExtensions.Destroy(loadingBoxs, key);
                    #endregion
                    #region//Change the pro'c color
                    // Every child under the first child of a Liang or ZhuZi gets the colour
                    // 240/255 grey, except children whose lowercase name contains "_xnt". Each
                    // coloured child must have a Renderer.
                    if (proDto.proSort == ProduceSortList.defaultLiang || proDto.proSort == ProduceSortList.defaultZhuZi)
                    {
                        if (_3DGObj != null)
                        {
                            GameObject anyProGOJ = _3DGObj.transform.GetChild(0).gameObject;
                            for (int i = 0; i < anyProGOJ.transform.childCount; i++)
                            {
                                GameObject anyMateArgerChild = anyProGOJ.transform.GetChild(i).gameObject;
                                if (!anyMateArgerChild.name.ToLower().Contains("_xnt"))
                                {
                                    anyMateArgerChild.GetComponent<Renderer>().material.color = new Color(240f / 255f, 240f / 255f, 240f / 255f);
                                }
                            }
                        }
                    }
                    #endregion

                    #region//柱子要贴附加件
                    // The ZhuZi's first child is renamed "zhuzi_M" before its TiJiaoXian, DingXian
                    // and YaoXian objects are built on it.
                    if (_3DGObj != null && proDto.proSort == ProduceSortList.defaultZhuZi)
                    {
                        GameObject _subObj = _3DGObj.transform.GetChild(0).gameObject;
                        _subObj.name = "zhuzi_M";
                        CreateTiJiaoXianAndDingXianByRoomProDto(_roomProDto, _subObj);
                        CreateYaoXianGObjToZhuZi(_roomProDto);
                    }
                    // The texture goes on the first child under the first child whose lowercase
                    // name contains "furniture01". If none matches, null is passed on. A Liang
                    // uses ModificationDingQi for a DingQi texture product and
                    // ModificationWallPaperData otherwise, while a ZhuZi always uses
                    // ModificationWallPaperData.
                    if (_roomProDto.liangZhuTexProID != null && _roomProDto.liangZhuTexProID.Length > 0 && _3DGObj != null)
                    {
                        ShareMethods.shareMethods.AddLogStrMessage("createProductGobjIn3D liangzhu");
                        if (proDto.proSort == ProduceSortList.defaultLiang)
                        {
                            Products _texPorduct = CSencesController.Instance.fnGetProducts(_roomProDto.liangZhuTexProID);

                            GameObject _subObj = _3DGObj.transform.GetChild(0).gameObject;
                            GameObject _liangZhuMesh = null;
                            for (int i = 0; i < _subObj.transform.childCount; i++)
                            {
                                GameObject _child = _subObj.transform.GetChild(i).gameObject;
                                if (_child.name.ToLower().Contains("furniture01"))
                                {
                                    _liangZhuMesh = _child;
                                    break;
                                }
                            }
                            if (_texPorduct.proSort == ProduceSortList.defaultDingQi)
                            {
                                ModificationDingQi(_texPorduct, _liangZhuMesh, Vector3.zero);
                            }
                            else
                            {
                                ModificationWallPaperData(_texPorduct, _liangZhuMesh, Vector3.zero);
                            }
                        }
                        else if (proDto.proSort == ProduceSortList.defaultZhuZi)
                        {
                            Products _texPorduct = CSencesController.Instance.fnGetProducts(_roomProDto.liangZhuTexProID);

                            GameObject _subObj = _3DGObj.transform.GetChild(0).gameObject;
                            GameObject _liangZhuMesh = null;
                            for (int i = 0; i < _subObj.transform.childCount; i++)
                            {
                                GameObject _child = _subObj.transform.GetChild(i).gameObject;
                                if (_child.name.ToLower().Contains("furniture01"))
                                {
                                    _liangZhuMesh = _child;
                                    break;
                                }
                            }
                            ModificationWallPaperData(_texPorduct, _liangZhuMesh, Vector3.zero);
                        }
                    }
                    #endregion
                    
                }
			}
		}
		waitingLoadCopy = null;
        // ShowModelMeshList and the end log run on every call, whether or not anything matched.
        CHouse3D.cHouse3D.ShowModelMeshList();
        ShareMethods.shareMethods.AddLogStrMessage("createProductGobjIn3D end");
        yield return 0;
	}

    #region <<柱子并二身一>>
    /// <summary>
    /// 对柱子上的产品碰撞体平移With大小
    /// </summary>
    /// <param name="_product"></param>
    /// <param name="_3dObj"></param>
    public  void MoveProDtoObjWithScaleZhuZi(RoomProductDto _product, GameObject _3dObj, ref List<Vector3> _proScaleVec, ref List<GameObject> _proDtoPart, ref List<GameObject> _proDtoOwn)
    {
        if (_3dObj == null)
            return;
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MoveProDtoObjWithScaleZhuZi");
        foreach (RoomProductDto _proData in ShareMethods.currentProgramData.RoomProductDtoList)
        {
            if (_proData != null && _proData.onZhuZiGUID == _product.gUID)
            {
                GameObject _pg3DObj = ShareMethods.GetProduct3DGObj(_proData.gUID);
                if (_pg3DObj != null && _3dObj.transform.GetChild(0) != null)
                {
                    _proScaleVec.Add(_pg3DObj.transform.localScale);
                    _proDtoPart.Add(_pg3DObj.transform.parent.gameObject);
                    _proDtoOwn.Add(_pg3DObj);
                    _pg3DObj.transform.parent = _3dObj.transform.GetChild(0).gameObject.transform;
                    _proData.RoomDtoGuid = _product.RoomDtoGuid;
                }
            }
        }
    }
    /// <summary>
    /// 还原产品大小
    /// </summary>
    /// <param name="_proScaleVec"></param>
    /// <param name="_proDtoPart"></param>
    /// <param name="_proDtoOwn"></param>
    public  void MoveProDtoObjWithScaleZhuZi(List<Vector3> _proScaleVec, List<GameObject> _proDtoPart, List<GameObject> _proDtoOwn)
    {      
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MoveProDtoObjWithScaleZhuZi");
        if (_proScaleVec != null && _proDtoPart != null && _proDtoOwn != null)
        {
            for (int i = 0; i < _proDtoOwn.Count; i++)
            {
                _proDtoOwn[i].transform.parent = _proDtoPart[i].transform;
                _proDtoOwn[i].transform.localScale = _proScaleVec[i];
                RoomProductDto _proDto = ShareMethods.GetProductDataByGUID(_proDtoOwn[i].name.Split('_')[0]);
                // With local x 1.2, z 0.5 and an exceptNum of E, coordinate becomes "1.2E_0.5E",
                // formatted with ToString.
                _proDto.coordinate = (_proDtoOwn[i].transform.localPosition.x * ShareMethods.exceptNum).ToString() + "_" + (_proDtoOwn[i].transform.localPosition.z * ShareMethods.exceptNum).ToString();
            }
            _proScaleVec.Clear();
            _proDtoPart.Clear();
            _proDtoOwn.Clear();
        }
	}
    #endregion
    #region <<柱子移动>>
    /// <summary>
    /// 对柱子上的产品迁就平移
    /// </summary>
    /// <param name="_product"></param>
    /// <param name="_3dObj"></param>
    /// <param name="_moveOffset"></param>
    public  void MoveProDtoObjOnZhuZi(RoomProductDto _product, GameObject _3dObj, Vector3 _moveOffset)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MoveProDtoObjOnZhuZi");
        foreach (RoomProductDto _proData in ShareMethods.currentProgramData.RoomProductDtoList)
        {
            if (_proData != null && _proData.onZhuZiGUID == _product.gUID)
            {
                GameObject _pg3DObj = ShareMethods.GetProduct3DGObj(_proData.gUID);
                if (_pg3DObj != null)
                {
                    _pg3DObj.transform.position = _pg3DObj.transform.position + _moveOffset;
                    _proData.coordinate = (_pg3DObj.transform.localPosition.x * ShareMethods.exceptNum).ToString() + "_" + (_pg3DObj.transform.localPosition.z * ShareMethods.exceptNum).ToString();
                    _proData.RoomDtoGuid = _product.RoomDtoGuid;
                }
            }
        }
    }
    #endregion
    #region <<柱子角度旋转>>
    /// <summary>
    /// 对柱子上的产品角度旋转
    /// </summary>
    /// <param name="_product"></param>
    /// <param name="_3dObj"></param>
    /// <param name="_rotateOffset"></param>
    public  void MoveProDtoObjWithRotateZhuZi(RoomProductDto _product, GameObject _3dObj, float _rotateOffset)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MoveProDtoObjWithRotateZhuZi");
        foreach (RoomProductDto _proData in ShareMethods.currentProgramData.RoomProductDtoList)
        {
            if (_proData != null && _proData.onZhuZiGUID == _product.gUID)
            {
                GameObject _pg3DObj = ShareMethods.GetProduct3DGObj(_proData.gUID);
                if (_pg3DObj != null)
                {
                    _pg3DObj.transform.RotateAround(_3dObj.transform.position, _3dObj.transform.up, _rotateOffset);
                    _proData.angle = _pg3DObj.transform.eulerAngles.y;
                    _proData.RoomDtoGuid = _product.RoomDtoGuid;
                    _proData.coordinate = (_pg3DObj.transform.localPosition.x * ShareMethods.exceptNum).ToString() + "_" + (_pg3DObj.transform.localPosition.z * ShareMethods.exceptNum).ToString();
                }
            }
        }
    }
    #endregion
    #region//柱子上的两个附加件的操作
    /// <summary>
    /// Each attachment is created only when its ID string parses to a positive int, so "", "0" or
    /// non-numeric IDs create nothing. The objects are named gUID+"_TiJiaoXian" and
    /// gUID+"_DingXian", and their heights come from the DTO.
    /// </summary>
    public  void CreateTiJiaoXianAndDingXianByRoomProDto(RoomProductDto _roomProDto, GameObject subObj)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateTiJiaoXianAndDingXianByRoomProDto");
        int _xianID = 0;
        if (int.TryParse(_roomProDto.zhuZiTiJiaoXianID, out _xianID) && _xianID > 0)
        {
            Products _xianPro = CSencesController.Instance.fnGetProducts(_roomProDto.zhuZiTiJiaoXianID);
            CHouse3D_DragObject.current.CreateTiJiaoXianAndDingXianGObjToZhuZi(_roomProDto, _roomProDto.gUID + "_TiJiaoXian", subObj, _xianPro,   _roomProDto.zhuZiTiJiaoXianHeight, true);
        }
        int _dingXianID = 0;
        if (int.TryParse(_roomProDto.zhuZiDingXianID, out _dingXianID) && _dingXianID > 0)
        {
            Products _xianPro = CSencesController.Instance.fnGetProducts(_roomProDto.zhuZiDingXianID);
            CHouse3D_DragObject.current.CreateTiJiaoXianAndDingXianGObjToZhuZi(_roomProDto, _roomProDto.gUID + "_DingXian", subObj, _xianPro, _roomProDto.zhuZiDingXianHeight, true);
        }
    }
    /// <summary>
    /// 根据房间产品的Dto删除提脚线和顶线
    /// </summary>
    /// <param name="_roomProDto"></param>

    public  void DeleteTiJiaoXianAndDingXianByRoomProDto(RoomProductDto _roomProDto)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DeleteTiJiaoXianAndDingXianByRoomProDto");
        int _xianID = 0;
        if (int.TryParse(_roomProDto.zhuZiTiJiaoXianID, out _xianID) && _xianID > 0)
        {
            for (int i = 0; i < GlobalObject.tijiaoxianParent.transform.childCount; i++)
            {
                if (GlobalObject.tijiaoxianParent.transform.GetChild(i) == null)
                    continue;
                GameObject _destoryObj = GlobalObject.tijiaoxianParent.transform.GetChild(i).gameObject;
                if (_destoryObj != null && _destoryObj.name.ToLower().Contains(_roomProDto.gUID.ToLower()))
                {
                    Destroy(_destoryObj);
                }
            }
        }
        int _dingXianID = 0;
        if (int.TryParse(_roomProDto.zhuZiDingXianID, out _dingXianID) && _dingXianID > 0)
        {
            for (int i = 0; i < GlobalObject.dingxianParent.transform.childCount; i++)
            {
                if (GlobalObject.dingxianParent.transform.GetChild(i) == null)
                    continue;
                GameObject _destoryObj = GlobalObject.dingxianParent.transform.GetChild(i).gameObject;
                if (_destoryObj != null && _destoryObj.name.ToLower().Contains(_roomProDto.gUID.ToLower()))
                {
                    Destroy(_destoryObj);
                }
            }

        }
    }
    /// <summary>
    /// With _delYaoXian given, only that YaoXian and its WallTex object are destroyed, and it is
    /// removed from the list. Otherwise every listed YaoXian is destroyed, and the list is cleared
    /// only when isClearDto is true. CreateYaoXianGObjToZhuZi then always runs on whatever the list
    /// still holds, so isClearDto false rebuilds all of them.
    /// </summary>
    public  void DeleteYaoxianByRoomProDto(RoomProductDto _roomProDto, bool isClearDto, YaoXianDto _delYaoXian)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DeleteYaoxianByRoomProDto");
        if (_delYaoXian != null)
        {
            GameObject _yaoXian = ShareMethods.GetSubGameObjectBySubName(GlobalObject.yaoXianParent, _delYaoXian.GUID);
            if (_yaoXian != null)
            {
                // DestroyImmediate removes the objects at once, so they are already gone when
                // CreateYaoXianGObjToZhuZi runs at the end.
                DestroyImmediate(_yaoXian);
            }
            GameObject _shandiaoWall = ShareMethods.GetSubGameObjectBySubName(GlobalObject.yaoXianParent, _delYaoXian.WallTex.GUID);
            if (_shandiaoWall != null)
            {
                DestroyImmediate(_shandiaoWall);
            }

            _roomProDto.zhuZiYaoXianList.Remove(_delYaoXian);
        }
        else
        {
            foreach (YaoXianDto tem in _roomProDto.zhuZiYaoXianList)
            {
                if (tem != null)
                {
                    GameObject _yaoXian = ShareMethods.GetSubGameObjectBySubName(GlobalObject.yaoXianParent, tem.GUID);
                    if (_yaoXian != null)
                    {
                        DestroyImmediate(_yaoXian);
                    }
                    GameObject _shandiaoWall = ShareMethods.GetSubGameObjectBySubName(GlobalObject.yaoXianParent, tem.WallTex.GUID);
                    if (_shandiaoWall != null)
                    {
                        DestroyImmediate(_shandiaoWall);
                    }


                }
            }
            if (isClearDto)
            {
                _roomProDto.zhuZiYaoXianList.Clear();
            }
        }
        CreateYaoXianGObjToZhuZi(_roomProDto);
    }
    /// <summary>
    /// Acts only on a product of category 22160. Every product attached to it through onZhuZiGUID
    /// is deleted through DeleteFurniture, passing along the undo/redo and 3D flags, while the
    /// ZhuZi itself is not deleted here.
    /// </summary>
    public  void DeleteZhuZiWithProDto(RoomProductDto _proData, bool isInsertUndoAndRedo, bool Is3D)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DeleteZhuZiWithProDto");

        if (_proData != null && _proData.categoryID == 22160)
        {
            foreach (RoomProductDto _anyProData in ShareMethods.currentProgramData.RoomProductDtoList)
            {
                if (_anyProData != null && _anyProData.onZhuZiGUID == _proData.gUID)
                {
                    ChangeProduct.Instance.DeleteFurniture(ShareMethods.GetProduct3DGObj(_anyProData.gUID), isInsertUndoAndRedo, Is3D);
                }
            }

        }
    }
    #endregion
}
