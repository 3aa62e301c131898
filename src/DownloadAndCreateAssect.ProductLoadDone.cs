/*
 * Turns one finished download into scene objects. It looks up the room product record by the
 * waiting GUID. If the record is marked deleted, it only discards the loading placeholders;
 * otherwise it builds a 2D top-view sprite and then a 3D model, placing each where its placeholder
 * stood. The 2D step runs first because the 3D step may resize that sprite for bedding and
 * attaches FurnitureInfo3D data to it. The record's coordinate, marginFloor, realSize and link
 * GUIDs are written back as placement is worked out, so later code reads the corrected values.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;



public partial class DownloadAndCreateAssect : MonoBehaviour
{
	/// <summary>
	/// 加载产品Gobj,loadDone
	/// </summary>
	/// 加载完成
	public IEnumerator CreateProductGobj(Products proDto, string waitingGUID)
	{
        // Runs as a coroutine: it yields one frame before placing the 3D model, one per child
        // while tinting beams and columns, and several more before it ends. Callers must start it
        // with StartCoroutine, and shared scene state can change between those frames.
        ShareMethods.shareMethods.AddLogStrMessage("CreateProductGobj begin");
        Dictionary<string, string> waitingLoadCopy = new Dictionary<string, string>(waitingLoadDic);
		// With a null proDto nothing is created, but the method still yields, logs the end and
		// calls CheckZuHeBtnShowOrHidden.
		if (proDto != null)
		{					
			string key = waitingGUID;
            // The waiting GUID is both the record's gUID and the key of every loading-box
            // collection used below. If no record exists, no object is created and no placeholder
            // is passed to Destroy.
            RoomProductDto _roomProDto = ShareMethods.GetProductDataByGUID(waitingGUID);
            if (_roomProDto != null)
            {
                ShareMethods.shareMethods.AddLogStrMessage("CreateProductGobj _roomProDto!=null");
                // The key goes to waitingLoadDic.Destroy and to both loading-box AfterDownload
                // calls before DeleteStatus is checked, so these calls happen for deleted and live
                // products alike.
                waitingLoadDic.Destroy(key); //删除掉资源载，完成

                _2DLoadingBoxDic.AfterDownload(key);
                _3DLoadingBoxDic.AfterDownload(key);

                // The flip status is read once here and later applied to both the 2D sprite and
                // the 3D model through FurnitureMirrorImage.
                string cFilpStatus = _roomProDto.FlipStatus; //当前翻转状态

                GameObject pro = null;
                // A DeleteStatus of 1 only passes the key to Destroy on the three placeholder
                // collections. No sprite or model is built, but the wall-point check after the
                // next yield still runs.
                if (_roomProDto.DeleteStatus == 1)
                {
                    ShareMethods.shareMethods.AddLogStrMessage("CreateProductGobj _roomProDto.DeleteStatus == 1");
                    _2DLoadingBoxDic.Destroy(key);
                    _3DLoadingBoxDic.Destroy(key);
                    loadingBoxs.Destroy(key);
                }
                else
                {
                    /*******************************************************************
				* 2D 块
				********************************************************************/

                    //只有在房间上的家居产品才在2D中显示
                    if (_roomProDto.wallGUID == null || _roomProDto.wallGUID.Length <= 0)
                    {
                        // Only records with no wallGUID reach this point. Wall-mounted products
                        // skip the 2D block, so pro stays null and every later step that needs the
                        // sprite takes its pro == null branch.
                        ShareMethods.shareMethods.AddLogStrMessage("CreateProductGobj create 2D");
                        // For these four sorts pro also stays null. Any bedding resize,
                        // FurnitureInfo3D on the sprite or sprite-based coordinate further down is
                        // then skipped.
                        if (proDto.proSort != ProduceSortList.defaultDiaoDengID && proDto.proSort != ProduceSortList.defaultDiaoDing && proDto.proSort != ProduceSortList.defaultXiDingDengID && proDto.proSort != ProduceSortList.defaultLiang) //吊灯、吊顶、悬浮顶不需要显示2D的  
                        {
                            string modelTwoDImageUrl = string.Empty;
                            // Only the first model's PlanformUrl is used as the texture key; any
                            // further models are ignored for the sprite.
                            if (proDto.ModelList.Count > 0)
                            {
                                modelTwoDImageUrl = proDto.ModelList[0].PlanformUrl;
                            }
                            // The sprite is built only when the texture is already cached.
                            // Otherwise the else branch below swaps the placeholders for a new 2D
                            // loading box, and pro stays null.
                            if (ShareMethods.shareMethods.textureAssetDic.ContainsKey(modelTwoDImageUrl))
                            {
                                ShareMethods.shareMethods.AddLogStrMessage("CreateProductGobj create 2D 1111");
                                // The sprite is named after the record's gUID. The tag "Furniture"
                                // is the same tag the 3D raycasts further down test for.
                                pro = NGUITools.AddChild(DrawRoomScript.drawRoomScript.houseParent, CHouse2D.cHouse2D._2DTopImage);
                                pro.tag = "Furniture";
                                pro.name = _roomProDto.gUID;
                                pro.transform.localScale = new Vector3(1, 1, 1);

                                // If a 2D placeholder exists, the sprite takes its local position
                                // so it appears where the loading box was. Otherwise the position
                                // AddChild gave it is kept.
                                GameObject twoDLoadingGObj = null;
                                if (_2DLoadingBoxDic.ContainsKey(key))
                                {
                                    twoDLoadingGObj = _2DLoadingBoxDic[key];
                                }
                                if (twoDLoadingGObj != null)
                                {
                                    pro.transform.localPosition = twoDLoadingGObj.transform.localPosition;
                                }
                                // This z of -7 for video items is overwritten with -7.5 in the
                                // depth block below whenever the sprite has a UIWidget.
                                if (proDto.proSort == ProduceSortList.defaultShiPinID) //是视频
                                {
                                    pro.transform.localPosition = new Vector3(pro.transform.localPosition.x, pro.transform.localPosition.y, -7f);
                                }
                                if (ShareMethods.shareMethods.textureAssetDic.ContainsKey(modelTwoDImageUrl))
                                {
                                    if (pro != null && pro.GetComponent<UITexture>() != null)
                                    {
                                        pro.GetComponent<UITexture>().mainTexture = ShareMethods.searchDownLoadTexture(modelTwoDImageUrl);
                                    }
                                }
                                ShareMethods.shareMethods.AddLogStrMessage("CreateProductGobj create 2D 3333");


                                //设置Widget的大小，如果房间上的家居有  ，则设置为 _roomproDto上的大小，否则 为远产品的大小
                                int newPix = 0;
                                int newPiy = 0;
                                // realSize is read as "width_length_height" in real units. The
                                // first two parts are divided by furnitureScale and truncated to
                                // int. With realSize "1800_2000_450" and a furnitureScale of 10,
                                // the widget becomes 180 by 200. An empty realSize leaves both
                                // values at 0.
                                if (_roomProDto.realSize != null && _roomProDto.realSize.Length > 0)
                                {
                                    string[] _realSizeArr = _roomProDto.realSize.Split('_');
                                    newPix = (int)(float.Parse(_realSizeArr[0]) / ShareMethods.furnitureScale);
                                    newPiy = (int)(float.Parse(_realSizeArr[1]) / ShareMethods.furnitureScale);
                                }

                                // In NGUI a higher widget depth draws over a lower one. That gives
                                // this stacking order: defaultPinHua at 9, defaultDiTanID at 10,
                                // other sorts at 11, video category 3200 at 12 and other video
                                // items at 13. The z values are set alongside the depth; pinhua
                                // keeps its current z.
                                if (pro.GetComponent<UITexture>() != null && pro.GetComponent<UITexture>().GetComponent<UIWidget>() != null)
                                {
                                    pro.GetComponent<UITexture>().GetComponent<UIWidget>().width = newPix; //如果实际大小为0 ，则为原尺寸 
                                    pro.GetComponent<UITexture>().GetComponent<UIWidget>().height = newPiy;

                                    if (proDto.proSort == ProduceSortList.defaultPinHua)
                                    {
                                        pro.GetComponent<UITexture>().GetComponent<UIWidget>().depth = 9;
                                    }
                                    else if (proDto.proSort == ProduceSortList.defaultDiTanID) //地毯为10
                                    {
                                        pro.GetComponent<UITexture>().GetComponent<UIWidget>().depth = 10;
                                        pro.transform.localPosition = new Vector3(pro.transform.localPosition.x, pro.transform.localPosition.y, -6.5f);
                                    }
                                    else if (proDto.proSort == ProduceSortList.defaultShiPinID)//视频类比较特殊，需要 Z 轴增加
                                    {
                                        if (proDto.CategoryID == 3200)//视频类型的 计算机是需要屏蔽的
                                        {
                                            pro.GetComponent<UITexture>().GetComponent<UIWidget>().depth = 12;
                                            pro.transform.localPosition = new Vector3(pro.transform.localPosition.x, pro.transform.localPosition.y, -7.5f);
                                        }
                                        else
                                        {
                                            pro.GetComponent<UITexture>().GetComponent<UIWidget>().depth = 13;
                                            pro.transform.localPosition = new Vector3(pro.transform.localPosition.x, pro.transform.localPosition.y, -7.5f);
                                        }
                                    }
                                    else
                                    {
                                        pro.GetComponent<UITexture>().GetComponent<UIWidget>().depth = 11;
                                        pro.transform.localPosition = new Vector3(pro.transform.localPosition.x, pro.transform.localPosition.y, -7);// -7;  // 设置Z轴的值
                                    }
                                }

                                // The collider uses the same truncated pixel size as the widget,
                                // so a size of 0 also gives a zero-area collider. The sprite is
                                // rotated about z by the record's angle in degrees.
                                pro.AddComponent<BoxCollider>().size = new Vector3(newPix, newPiy, 1);
                                pro.transform.localRotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, (float)_roomProDto.angle));


                                ShareMethods.shareMethods.AddLogStrMessage("CreateProductGobj create 2D 4444");
                                //镜像相关
                                ChangeProduct.Instance.FurnitureMirrorImage(cFilpStatus, pro, false, false);

                                //如果有群组关系,添加群组关系
                                HouseGroupProduct cHouseGroup = null;
                                HouseGroupProduct cHouseGroupLeve1 = null;
                                // When the product belongs to a group, the group's 2D node is
                                // created on first use. The sprite is reparented under it, and its
                                // position, rotation and scale are reset relative to that node.
                                ShareMethods.shareMethods.GetProductInGroupAndLevel1Group(_roomProDto.gUID, out cHouseGroup, out cHouseGroupLeve1);
                                if (cHouseGroup != null)
                                {
                                    ShareMethods.shareMethods.AddLogStrMessage("CreateProductGobj create 2D 5555");
                                    if (ShareMethods.shareMethods.getGroupNodeObjIn2D(cHouseGroup.GUID) == null)
                                    {
                                        ShareMethods.shareMethods.addGroupParentObjIn2D(cHouseGroup);
                                    }
                                    GameObject groupParentGobj = ShareMethods.shareMethods.getGroupNodeObjIn2D(cHouseGroup.GUID);
                                    if (groupParentGobj != null)
                                    {
                                        pro.transform.parent = groupParentGobj.transform;
                                    }
                                    // The coordinate is "x_y" or "x_y_z". "120_340" becomes (120,
                                    // 340, -6), while "120_340_-7" becomes (120, 340, -7). This
                                    // replaces the per-sort z set above.
                                    string[] coordinate = _roomProDto.coordinate.Split('_');
                                    float _z = -6f; //沙发等用这个高度
                                    if (coordinate.Length == 3)
                                    {
                                        _z = float.Parse(coordinate[2]);
                                    }
                                    pro.transform.localPosition = new Vector3(float.Parse(coordinate[0]), float.Parse(coordinate[1]), _z);
                                    pro.transform.localEulerAngles = new Vector3(0f, 0f, (float)_roomProDto.angle);
                                    pro.transform.localScale = new Vector3(1, 1, 1);
                                    // Mirroring is applied again after the reparent, using
                                    // MirrorOverturn with the record's FlipStatus rather than
                                    // FurnitureMirrorImage.
                                    ChangeProduct.Instance.MirrorOverturn(_roomProDto.FlipStatus, pro, false, false);
                                }

                                //结束(2D)
                            }
                            else
                            {
                                ShareMethods.shareMethods.AddLogStrMessage("CreateProductGobj create 2D 2222");
                                GameObject twoDLoadingGObj = null;
                                if (_2DLoadingBoxDic.ContainsKey(key))
                                {
                                    twoDLoadingGObj = _2DLoadingBoxDic[key];
                                }

                                // The texture is not cached yet, so the old 2D, 3D and list
                                // placeholders are all passed to Destroy. CreateProLoadingBoxIn2D
                                // then builds a fresh 2D loading box for the same record.
                                _2DLoadingBoxDic.Destroy(key);
                                _3DLoadingBoxDic.Destroy(key);
                                loadingBoxs.Destroy(key);

                                CreateProLoadingBoxIn2D(_roomProDto, proDto, true);
                            }
                        }
                    }
                    /*******************************************************************
				* 3D 块
				********************************************************************/
                    //开始 FurnitureInfo3D 啦 ！_3DLoadingBoxDic
                    if (_3DLoadingBoxDic.ContainsKey(key) && _3DLoadingBoxDic[key] != null)
                    {
                        // The 3D step needs a live 3D placeholder for the key, because its
                        // position is what places the model. Without one, no model is built and
                        // ShowModelMeshList is not called.
                        GameObject _3DBox = _3DLoadingBoxDic[key];
                        // Both size strings are split as "width_length_height". The bedding width
                        // and length start as this product's own real size and are replaced only
                        // when a bed is found and the sprite exists.
                        string[] originalSize = _roomProDto.originalSize.Split('_');
                        string[] realSize = _roomProDto.realSize.Split('_');
                        float beddingInBedWidth = float.Parse(realSize[0]); //床垫的宽度和长度
                        float beddingInBedLength = float.Parse(realSize[1]);
                        Vector3 _beddingPos = new Vector3(0, 0, 0); //床垫的坐标
                        bool isBeddingInBed = false;

                        // A video item with marginFloor 0 has its height found by casting a ray
                        // straight down from y 2.7 at the placeholder's x and z. The placeholder's
                        // own collider is disabled first so the ray cannot stop on it.
                        if (proDto.proSort == ProduceSortList.defaultShiPinID && _roomProDto.marginFloor == 0)//视频类需要计算悬浮的高度
                        {
                            ShareMethods.shareMethods.AddLogStrMessage("CreateProductGobj create 3Dshipin");
                            Vector3 _pos = new Vector3(_3DBox.transform.position.x, 2.7f, _3DBox.transform.position.z);
                            if (_3DBox.GetComponent<BoxCollider>() != null)
                            {
                                _3DBox.GetComponent<BoxCollider>().enabled = false;
                            }
                            Ray rayRaycastZ = new Ray(_pos, Vector3.down);
                            RaycastHit hitRaycast;
                            // For category 3175 every hit is examined, not just the first. Each
                            // Furniture hit overwrites marginFloor with that hit's height, and the
                            // loop stops at the first hit whose product is category 1010 or 22400.
                            // Physics.RaycastAll does not sort its hits, so the hit that ends the
                            // loop depends on the order returned.
                            if (proDto.CategoryID == 3175)
                            {
                                RaycastHit[] all_hit = Physics.RaycastAll(_pos, Vector3.down, 10000.0f);
                                if (all_hit.Length > 0)
                                {
                                    for (int i = 0; i < all_hit.Length; i++)
                                    {
                                        if (all_hit[i].transform.CompareTag("Furniture"))
                                        {
                                            // A model named "abc_3D" has its GUID recovered as
                                            // "abc" by splitting on '_'. This matches the name
                                            // given to new models further down.
                                            string proGUID = all_hit[i].transform.parent.parent.name.Split('_')[0];
                                            RoomProductDto _roomproDto = ShareMethods.GetProductDataByGUID(proGUID);
                                            _roomProDto.marginFloor = all_hit[i].point.y * ShareMethods.exceptNum;
                                            if (_roomproDto != null)
                                            {
                                                if (_roomproDto.categoryID == 1010 || _roomproDto.categoryID == 22400)
                                                {
                                                    GameObject pGobj34 = all_hit[i].transform.parent.gameObject;
                                                    for (int k = 0; k < pGobj34.transform.childCount; k++)
                                                    {
                                                        // The bed's child whose name contains "bed_point"
                                                        // (case-insensitive) supplies the world position the
                                                        // model is moved to after the frame yield. That
                                                        // replaces the placeholder's position.
                                                        if (pGobj34.transform.GetChild(k).name.ToLower().Contains("bed_point"))
                                                        {
                                                            _beddingPos = pGobj34.transform.GetChild(k).position;
                                                            isBeddingInBed = true;
                                                            // A BeddingGUID longer than 5 characters counts as
                                                            // an existing link. That bedding's 3D and 2D objects
                                                            // are destroyed and its record is marked deleted. In
                                                            // 2D mode, the newest undo entry also stores a clone
                                                            // of the removed record and the bed link.
                                                            if (_roomproDto.BeddingGUID != null && _roomproDto.BeddingGUID.Length > 5)
                                                            {
                                                                GameObject beddingObjIn3D = ShareMethods.GetProduct3DGObj(_roomproDto.BeddingGUID);
                                                                if (beddingObjIn3D != null)
                                                                {
                                                                    Destroy(beddingObjIn3D);
                                                                }
                                                                GameObject beddingObjIn2D = ShareMethods.GetProductGObj(_roomproDto.BeddingGUID);
                                                                if (beddingObjIn2D != null)
                                                                {
                                                                    Destroy(beddingObjIn2D);
                                                                }

                                                                //已经不再关联的床垫要删除掉，产生相关的undo
                                                                RoomProductDto delBeddingRoomProDto = ShareMethods.GetProductDataByGUID(_roomproDto.BeddingGUID);
                                                                if (delBeddingRoomProDto != null)
                                                                {
                                                                    delBeddingRoomProDto.DeleteStatus = 1;
                                                                    if (!ShareMethods.is3D && CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo._my2DUndoAndRedoList.Count > 0)
                                                                    {
                                                                        CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo._my2DUndoAndRedoList[CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo._my2DUndoAndRedoList.Count - 1].lastBeddingDto = delBeddingRoomProDto.Clone();
                                                                        CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo._my2DUndoAndRedoList[CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo._my2DUndoAndRedoList.Count - 1].productDto.BeddingGUID = _roomproDto.gUID;
                                                                    }
                                                                }
                                                            }
                                                            // The bed and this product now point at each other
                                                            // through BeddingGUID. Any earlier pairing was
                                                            // cleared just above.
                                                            _roomproDto.BeddingGUID = _roomProDto.gUID;
                                                            _roomProDto.BeddingGUID = _roomproDto.gUID;
                                                            //这个时候，pro已经创建了，应该重新设置床垫的大小
                                                            if (pro != null)
                                                            {
                                                                string[] bedRealSizeArr = _roomproDto.realSize.Split('_');
                                                                beddingInBedWidth = float.Parse(bedRealSizeArr[0]);
                                                                beddingInBedLength = float.Parse(bedRealSizeArr[1]);
                                                                _roomProDto.realSize = bedRealSizeArr[0] + "_" + bedRealSizeArr[1] + "_" + realSize[2];//修改床垫的高度 
                                                                int newPibx = (int)(float.Parse(bedRealSizeArr[0]) / ShareMethods.furnitureScale);
                                                                int newPiby = (int)(float.Parse(bedRealSizeArr[1]) / ShareMethods.furnitureScale);
                                                                pro.GetComponent<UITexture>().GetComponent<UIWidget>().width = newPibx; //如果实际大小为0 ，则为原尺寸 
                                                                pro.GetComponent<UITexture>().GetComponent<UIWidget>().height = newPiby;
                                                                pro.GetComponent<BoxCollider>().size = new Vector3(newPibx, newPiby, 1);
                                                            }
                                                            // This break leaves the child scan at the first
                                                            // bed_point. The break after the child loop ends the
                                                            // hit scan once a bed-category product is found,
                                                            // even if it has no bed_point child.
                                                            break;
                                                        }
                                                    }
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Other video categories use only the first hit. The hit counts
                                // only if it is Furniture with a grandparent and its GUID is not a
                                // substring of this record's OnProductsGUID string. A null
                                // OnProductsGUID also rejects it, leaving marginFloor as it was.
                                if (Physics.Raycast(rayRaycastZ, out hitRaycast))
                                {
                                    if (hitRaycast.transform.CompareTag("Furniture") && hitRaycast.transform.parent != null && hitRaycast.transform.parent.parent != null
                                        && _roomProDto.OnProductsGUID != null && !_roomProDto.OnProductsGUID.Contains(hitRaycast.transform.parent.parent.name.Split('_')[0])
                                    )
                                    {
                                        _roomProDto.marginFloor = hitRaycast.point.y * ShareMethods.exceptNum;
                                        _roomProDto.UpProductGUID = hitRaycast.transform.parent.parent.name.Split('_')[0];
                                        RoomProductDto _roomproDto = ShareMethods.GetProductDataByGUID(_roomProDto.UpProductGUID);
                                        if (_roomproDto != null)
                                        {
                                            // The supporting product records this one through
                                            // getOnProductsGUIDStr with true, while this record
                                            // keeps the supporter in UpProductGUID.
                                            _roomproDto.OnProductsGUID = CHouse2D.cHouse2D.getOnProductsGUIDStr(_roomproDto.OnProductsGUID, _roomProDto.gUID, true);
                                        }
                                    }
                                }
                                else
                                {
                                    // A ray that hits nothing puts the video item back on the
                                    // floor at height 0.
                                    _roomProDto.marginFloor = 0;
                                }
                            }
                        }

                        // For hanging-lamp sorts a ray is cast upward from y 0.5. Only a Furniture
                        // hit whose product is category 7333 sets marginFloor; any other hit
                        // leaves the value unchanged.
                        if (proDto.proSort == ProduceSortList.defaultDiaoDengID || proDto.proSort == ProduceSortList.defaultXiDingDengID)
                        {
                            ShareMethods.shareMethods.AddLogStrMessage("CreateProductGobj create 3D DiaoDeng");
                            //向上发射射线，计算吊顶
                            Vector3 _pos = new Vector3(_3DBox.transform.position.x, 0.5f, _3DBox.transform.position.z);

                            RaycastHit[] all_hit = Physics.RaycastAll(_pos, Vector3.up, 10000.0f);
                            if (all_hit.Length > 0)
                            {
                                for (int i = 0; i < all_hit.Length; i++)
                                {
                                    if (all_hit[i].transform.CompareTag("Furniture"))
                                    {
                                        string proGUID = all_hit[i].transform.parent.parent.name.Split('_')[0];
                                        RoomProductDto _roomproDto = ShareMethods.GetProductDataByGUID(proGUID);
                                        if (_roomproDto != null && _roomproDto.categoryID == 7333)
                                        {
                                            _roomProDto.marginFloor = all_hit[i].point.y * ShareMethods.exceptNum;
                                            break;
                                        }
                                    }
                                }
                            }
                        }

                        //判断是否是硬装类的产品，硬装类产品分别处理
                        if (ShareMethods.shareMethods.CheckRoomProductIsPinHua(_roomProDto))
                        {
                            ShareMethods.shareMethods.AddLogStrMessage("CreateProductGobj create isPinhua");
                            // In this branch createPinHuaGobjIn3D builds the 3D object, and the
                            // sprite, if present, gets a FurnitureInfo3D pointing at it. The
                            // loading-box collections are not passed to Destroy here, unlike at
                            // the end of the model branch.
                            GameObject goObj = createPinHuaGobjIn3D(_roomProDto, proDto);
                            if (pro != null)
                            {
                                FurnitureInfo3D furInfo3D = pro.AddComponent<FurnitureInfo3D>();
                                furInfo3D.myType = 0; //房间上的家具设置为0
                                furInfo3D.myProGUID = _roomProDto.gUID;
                                furInfo3D.myProSort = proDto.proSort; //设置当前产品的排序
                                furInfo3D.furniture = goObj;
                                furInfo3D.isNewPinHua = true;
                                furInfo3D.dtoParms = proDto;
                            }
                        }
                        else
                        {
                            ShareMethods.shareMethods.AddLogStrMessage("CreateProductGobj create ! isPinhua");
                            string modelU3DFileUrl = null;
                            if (proDto != null && proDto.ModelList != null && proDto.ModelList.Count > 0)
                            {
                                modelU3DFileUrl = proDto.ModelList[0].U3DFileUrl;
                            }

                            // A model is built only when its asset is already in loaderObjectDic.
                            // Otherwise no model is made, and the 3D placeholder and its
                            // collections are left as they are.
                            if (modelU3DFileUrl != null && ShareMethods.shareMethods.loaderObjectDic.ContainsKey(modelU3DFileUrl))
                            {
                                // Instantiate clones the cached asset, so the dictionary entry
                                // stays available for other products using the same URL.
                                GameObject _3DGObj = Instantiate(ShareMethods.shareMethods.loaderObjectDic[modelU3DFileUrl]) as GameObject;

                                if (_3DGObj != null)
                                {
                                    ShareMethods.ModificationObjCollider(_3DGObj, proDto.isMiniVersion); // 调整模型的比例
                                    #region 初始化信息
                                    // The FurnitureInfo3D is searched for in the clone's children,
                                    // but its furniture field is set to the root clone. The copy
                                    // added to the sprite carries the same root, GUID, sort and
                                    // parent wall, so both views resolve to the same 3D object.
                                    FurnitureInfo3D _furInfo3D = _3DGObj.GetComponentInChildren<FurnitureInfo3D>();
                                    if (_furInfo3D != null)
                                    {
                                        _furInfo3D.myType = 0; //房间上的家具设置为0
                                        _furInfo3D.myProGUID = _roomProDto.gUID; //创建时，存了房间上家居的gUID
                                        _furInfo3D.myProSort = proDto.proSort; //设置当前产品的排序
                                        _furInfo3D.furniture = _3DGObj; //设置 Goj
                                        _furInfo3D.dtoParms = proDto;

                                        if (_roomProDto.wallGUID != null && _roomProDto.wallGUID.Length > 5)
                                        {
                                            RoomWallDto _wallDto = ShareMethods.GetWallDataByGUID(_roomProDto.wallGUID);
                                            if (_wallDto != null)
                                            {
                                                _furInfo3D.parentWall = ShareMethods.GetWallGObj(_wallDto);
                                            }
                                        }
                                        if (pro != null)
                                        {
                                            FurnitureInfo3D _furInfo2D = pro.AddComponent<FurnitureInfo3D>();
                                            _furInfo2D.myType = 0; //房间上的家具设置为0
                                            _furInfo2D.myProGUID = _roomProDto.gUID; //创建时，存了房间上家居的gUID
                                            _furInfo2D.myProSort = proDto.proSort; //设置当前产品的排序
                                            _furInfo2D.furniture = _3DGObj; //设置 Goj
                                            _furInfo2D.dtoParms = proDto;

                                            if (_roomProDto.wallGUID != null && _roomProDto.wallGUID.Length > 5)
                                            {
                                                _furInfo2D.parentWall = _furInfo3D.parentWall;
                                            }
                                            // Called only when a sprite exists, passing the
                                            // current IsLengthShow flag for that sprite.
                                            DrawRoomScript.drawRoomScript.SetSingleFurnitureSize(null, pro, DrawRoomScript.drawRoomScript.IsLengthShow);
                                        }


                                    }

                                    // The "_3D" suffix is what the raycast code splits off to map
                                    // a hit back to its record.
                                    _3DGObj.name = (_roomProDto.gUID + "_3D"); //UpDate

                                    //如果造型墙裂的特殊处理
                                    if (proDto.proSort == ProduceSortList.defaultZaoXinQiang && _roomProDto.originalSize == _roomProDto.realSize)
                                    {
                                        // This runs only when originalSize and realSize are
                                        // identical strings, meaning the product has not been
                                        // resized.
                                        SetMyZaoXingQiangSize(_roomProDto, _3DGObj);
                                    }

                                    #endregion

                                    // In C#, && binds tighter than ||, so this means
                                    // (defaultZaoXinQiang with category 22290) or (defaultDiaoDing
                                    // with category 22300). Those two pairs get their materials
                                    // from createGuiZaoNiZaoXingQiangOrDiaoDing instead of the
                                    // texture paths below.
                                    if (proDto.proSort == ProduceSortList.defaultZaoXinQiang && proDto.CategoryID == 22290 ||
                                        proDto.proSort == ProduceSortList.defaultDiaoDing && proDto.CategoryID == 22300)//处理归纳造型墙的造型墙和装饰吊顶的 材料信息
                                    {
                                        createGuiZaoNiZaoXingQiangOrDiaoDing(proDto, _roomProDto, _3DGObj);
                                    }
                                    else
                                    {
                                        //工厂或者是 上传产品,上传产品 没有贴图的哦
                                        if (proDto.isMiniVersion) //远产品
                                        {
                                            // The mini-version texture is applied right away. The
                                            // other path starts DownLoadTexture as a separate
                                            // coroutine, so those textures can arrive after this
                                            // method has moved on.
                                            CHouse3D_DragObject.current.SetMiniVersion3DProTexture(_3DGObj, proDto);
                                        }
                                        else
                                        {
                                            StartCoroutine(CHouse3D_DragObject.current.DownLoadTexture(_3DGObj, proDto));
                                        }
                                    }

                                    //镜像相关
                                    ChangeProduct.Instance.FurnitureMirrorImage(cFilpStatus, _3DGObj, true, false);

                                    //将3D Gobj 挂到正确的位置
                                    Vector3 _newV3 = new Vector3(_3DBox.transform.localPosition.x, _3DBox.transform.localPosition.y, _3DBox.transform.localPosition.z);

                                    yield return 0;
                                    // For bedding, the model moves to the bed_point world position
                                    // and the record is rebuilt from the model's x and z times
                                    // exceptNum. If exceptNum were 100, a model at (1.2, 0.45,
                                    // 3.0) with no sprite gives coordinate "120_300" and
                                    // marginFloor 45. With a sprite, the coordinate has three
                                    // parts, ending in the sprite's z.
                                    if (isBeddingInBed)
                                    {
                                        _3DGObj.transform.position = _beddingPos;
                                        if (pro != null)
                                        {
                                            pro.transform.localPosition = new Vector3(_3DGObj.transform.localPosition.x * ShareMethods.exceptNum, _3DGObj.transform.localPosition.z * ShareMethods.exceptNum, pro.transform.localPosition.z);
                                            _roomProDto.coordinate = pro.transform.localPosition.x + "_" + pro.transform.localPosition.y + "_" + pro.transform.localPosition.z;
                                        }
                                        else
                                        {
                                            _roomProDto.coordinate = _3DGObj.transform.localPosition.x * ShareMethods.exceptNum + "_" + _3DGObj.transform.localPosition.z * ShareMethods.exceptNum;
                                        }
                                        _roomProDto.marginFloor = ShareMethods.exceptNum * _3DGObj.transform.localPosition.y;
                                    }
                                    else
                                    {
                                        // Otherwise the model takes the placeholder position. Its
                                        // height is then 0.003 for rugs, or marginFloor divided by
                                        // exceptNum for everything else: marginFloor 75 with an
                                        // exceptNum of 100 gives y 0.75.
                                        _3DGObj.transform.localPosition = _newV3;
                                        if (proDto.proSort == ProduceSortList.defaultDiTanID)
                                        {
                                            _3DGObj.transform.localPosition = new Vector3(_3DGObj.transform.localPosition.x, 0.003f, _3DGObj.transform.localPosition.z); //地毯需要使用不同的高度
                                        }
                                        else
                                        {
                                            _3DGObj.transform.localPosition = new Vector3(_3DGObj.transform.localPosition.x, (float)_roomProDto.marginFloor / ShareMethods.exceptNum, _3DGObj.transform.localPosition.z);
                                        }
                                    }
                                    // Setting Transform.parent keeps the world position. The
                                    // position set above while the clone had no parent therefore
                                    // stays in place under furniturePanel.
                                    _3DGObj.transform.parent = GlobalObject.furniturePanel.transform;

                                    //设置针点等相关

                                    Set3DGObjPointAndRotation(proDto, _roomProDto, _3DGObj, false);

                                    // The scale is real size divided by original size on each
                                    // axis, and y stays 1 when the original height is "0".
                                    // Original "1000_2000_500" with real "1500_2000_250" gives
                                    // (1.5, 0.5, 1.0). In the bedding case, x and z use the bed's
                                    // width and length instead.
                                    float scaleX = beddingInBedWidth / float.Parse(originalSize[0]);
                                    float scaleY = 1;
                                    if (originalSize[2] != "0")
                                    {
                                        scaleY = float.Parse(realSize[2]) / float.Parse(originalSize[2]); //高度
                                    }
                                    float scaleZ = beddingInBedLength / float.Parse(originalSize[1]);

                                    // Wall-mounted items whose wallGUID does not contain
                                    // "_3DFloor", and categories 7333 and 22300, are scaled at the
                                    // root. All other items scale only their first child and leave
                                    // the root's scale untouched.
                                    if (_roomProDto.wallGUID != null && _roomProDto.wallGUID.Length > 0 && !_roomProDto.wallGUID.Contains("_3DFloor"))
                                    {
                                        _3DGObj.transform.localScale = new Vector3(scaleX, scaleY, scaleZ);//柜子比较特殊，整个Gobj需要伸缩            
                                    }
                                    else if (_roomProDto.categoryID == 7333 || _roomProDto.categoryID == 22300) //如果是吊顶
                                    {
                                        _3DGObj.transform.localScale = new Vector3(scaleX, scaleY, scaleZ);
                                    }
                                    else
                                    {
                                        _3DGObj.transform.GetChild(0).localScale = new Vector3(scaleX, scaleY, scaleZ);//为自己母模型设置适当比例显示

                                    }
                                    // A rebuild is started when the record's model differs from
                                    // the first model, or its makeup from that model's first
                                    // makeup. ChangeProductModelAndMakeUp runs as its own
                                    // coroutine. int.Parse throws if productPriceID is not an
                                    // integer string.
                                    if (_roomProDto.ModelID != proDto.ModelList[0].ID
                                        || (proDto.ModelList[0].ModelMakeUPList.Count > 0 && _roomProDto.MakeupID != proDto.ModelList[0].ModelMakeUPList[0].ID)
                                        )//如果模型ID不对，材质不一样，需要切换
                                    {
                                        StartCoroutine(ChangeProduct.Instance.ChangeProductModelAndMakeUp(_roomProDto.ModelID, _roomProDto.MakeupID, int.Parse(_roomProDto.productPriceID), _3DGObj));
                                    }

                                    if (proDto.proSort == ProduceSortList.defaultDiaoDing)
                                    {
                                        // Adding 0.1 and taking the value modulo 180 treats child
                                        // angles near 0 or 180 as unrotated. A y of 90 gives 90.1,
                                        // so width and length are swapped in the scale. A y of 180
                                        // gives 0.1 and a y of 359.95 gives 0.05, so neither is
                                        // swapped. Either way the root scale set above is
                                        // replaced.
                                        if (Mathf.Abs((_3DGObj.transform.GetChild(0).localEulerAngles.y + 0.1f) % 180) > 5)//不是0
                                        {
                                            _3DGObj.transform.localScale = new Vector3(float.Parse(realSize[0]) / float.Parse(originalSize[1]), scaleY, float.Parse(realSize[1]) / float.Parse(originalSize[0]));
                                        }
                                        else
                                        {
                                            _3DGObj.transform.localScale = new Vector3(scaleX, scaleY, scaleZ);
                                        }
                                        //满墙还原
                                        if (_roomProDto.originalSize == _roomProDto.realSize)
                                        {
                                            Params par = new Params();
                                            par.isBeFullOf = 1;
                                            CHouse3D.cHouse3D.currentChooseProduct = _3DGObj;
                                            ChangeProduct.Instance.ModificationFurredCeilingWidthAndLength(par, _3DGObj, false);
                                        }
                                        //设置位置
                                        RoomDto _roomDto = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
                                        // With exactly one room, that room is used whatever
                                        // currentClickRoomGUID holds.
                                        if (ShareMethods.currentProgramData.RoomList.Count == 1)
                                        {
                                            _roomDto = ShareMethods.currentProgramData.RoomList[0];
                                        }

                                        CeilingPartitionDto _ceilDto = null;
                                        foreach (CeilingPartitionDto _ceil in _roomDto.CeilingPartitionList)
                                        {
                                            if (_ceil.productGUID == _roomProDto.gUID)
                                            {
                                                // The ceiling is centred on the mean of its
                                                // partition's points, with a point's y used as z.
                                                // Points (0,0), (4,0), (4,2) and (0,2) give (2, 1),
                                                // and with an exceptNum of 100 the coordinate
                                                // becomes "200_100". If no partition's productGUID
                                                // matches, the position is unchanged.
                                                float _x = 0f, _z = 0f;
                                                foreach (CeilingPartitionPointDto _pPO in _ceil.CeilingPartitionPointList)
                                                {
                                                    _x += (float)_pPO.x;
                                                    _z += (float)_pPO.y;
                                                }
                                                _x /= _ceil.CeilingPartitionPointList.Count;
                                                _z /= _ceil.CeilingPartitionPointList.Count;
                                                _3DGObj.transform.localPosition = new Vector3(_x, _3DGObj.transform.localPosition.y, _z);
                                                _roomProDto.coordinate = (_x * ShareMethods.exceptNum) + "_" + (_z * ShareMethods.exceptNum);
                                                break;
                                            }
                                        }
                                    }


                                    if (proDto.proSort == ProduceSortList.defaultShiGaoXian)//视频类，创建一个隔离带，背景为绿色，添加锚点
                                    {
                                        // The floor child is retagged "SGXFloor", given a
                                        // MeshCollider, and made fully transparent.
                                        // Renderer.material gives this renderer its own material
                                        // instance, so other objects sharing the material are
                                        // unaffected.
                                        GameObject goj = CHouse3D_Drag.getFloor(_3DGObj);
                                        goj.tag = "SGXFloor";//视高线忽略视频类
                                        goj.AddComponent<MeshCollider>();
                                        goj.GetComponent<Renderer>().material.mainTexture = null;
                                        goj.GetComponent<Renderer>().material.shader = Shader.Find("Transparent/Diffuse");
                                        goj.GetComponent<Renderer>().material.color = new Color(1f, 1f, 1f, 0f);

                                        // A floor product is applied only when its ProductID is
                                        // non-null, non-empty and not "0".
                                        if (_roomProDto.ProductFloor != null && _roomProDto.ProductFloor.ProductID != null
                                            && _roomProDto.ProductFloor.ProductID != "0" && _roomProDto.ProductFloor.ProductID.Length > 0)
                                        {
                                            Products proDto1 = CSencesController.Instance.fnGetProducts(_roomProDto.ProductFloor.ProductID);

                                            ModificationWallPaperData(proDto1, goj, default(Vector3));
                                        }
                                    }

                                    //如果有群组关系,添加群组关系
                                    HouseGroupProduct cHouseGroup = null;
                                    HouseGroupProduct cHouseGroupLeve1 = null;
                                    // The 3D group node is created on first use. The local scale
                                    // is saved before reparenting and restored after, because the
                                    // parent setter adjusts scale to keep the world size. The
                                    // position is rebuilt from the first two coordinate parts:
                                    // "120_300" with marginFloor 45 and an exceptNum of 100 gives
                                    // (1.2, 0.45, 3.0).
                                    ShareMethods.shareMethods.GetProductInGroupAndLevel1Group(_roomProDto.gUID, out cHouseGroup, out cHouseGroupLeve1);
                                    if (cHouseGroup != null)
                                    {
                                        if (ShareMethods.shareMethods.getGroupNodeObjIn3D(cHouseGroup.GUID) == null)
                                        {
                                            ShareMethods.shareMethods.addGroupParentNodeIn3D(cHouseGroup);
                                        }
                                        GameObject groupParentGobj = ShareMethods.shareMethods.getGroupNodeObjIn3D(cHouseGroup.GUID);
                                        Vector3 oldScale3D = new Vector3(_3DGObj.transform.localScale.x, _3DGObj.transform.localScale.y, _3DGObj.transform.localScale.z);
                                        if (groupParentGobj != null)
                                        {
                                            _3DGObj.transform.parent = groupParentGobj.transform;
                                        }
                                        string[] coordinate = _roomProDto.coordinate.Split('_');
                                        _3DGObj.transform.localPosition = new Vector3(float.Parse(coordinate[0]) / ShareMethods.exceptNum, (float)_roomProDto.marginFloor / ShareMethods.exceptNum, float.Parse(coordinate[1]) / ShareMethods.exceptNum);
                                        _3DGObj.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
                                        _3DGObj.transform.localScale = oldScale3D;
                                        ChangeProduct.Instance.FurnitureMirrorImage(_roomProDto.FlipStatus, _3DGObj, true, false);
                                    }

                                    //结束(3D)
                                    if (proDto.proSort == ProduceSortList.defaultLiang || proDto.proSort == ProduceSortList.defaultZhuZi)//梁等的颜色变灰
                                    {
                                        // Beams and columns are tinted to 240/255 grey on each
                                        // child of the first child, except children whose name
                                        // contains "_xnt". One frame is yielded per child, so a
                                        // model with n children takes n frames here. A column's
                                        // first child is renamed "zhuzi_M".
                                        GameObject subObj = _3DGObj.transform.GetChild(0).gameObject;
                                        if (proDto.proSort == ProduceSortList.defaultZhuZi)
                                        {
                                            subObj.name = "zhuzi_M";
                                        }
                                        Color grayColor = new Color(240f / 255, 240f / 255, 240f / 255);
                                        for (int i = 0; i < subObj.transform.childCount; i++)
                                        {
                                            yield return 0;
                                            GameObject uGobj = subObj.transform.GetChild(i).gameObject;
                                            if (!uGobj.name.ToLower().Contains("_xnt"))
                                            {
                                                uGobj.GetComponent<Renderer>().material.color = grayColor;
                                            }
                                        }
                                    }
                                    // The model's load status is marked complete only in 3D mode.
                                    if (ShareMethods.is3D && proDto != null)
                                    {
                                        CSencesController.Instance.fnSetModelLoadStatus(proDto.ID, SourcesLoadStatus.DownloadComplete); //设置 XML
                                    }
                                    // The placeholders are released only after the model has been
                                    // built, placed and scaled, so any earlier return path leaves
                                    // them in place.
                                    _2DLoadingBoxDic.Destroy(key);
                                    _3DLoadingBoxDic.Destroy(key);
                                    loadingBoxs.Destroy(key);
                                }

                                

                            }
                            // This runs after both the pinhua branch and the model branch, even
                            // when no model was instantiated.
                            CHouse3D.cHouse3D.ShowModelMeshList();

                        }


                    }
                }
                // A frame passes before the wall-point check, and this step is reached for deleted
                // records as well.
                yield return 0;

                if (checkPointWallProList.Contains(_roomProDto.gUID)) //如果是针点的墙上的产品，更新一次位置
                {
                    // The GUID is removed before the check, so each queued product is rechecked
                    // only once. The 3D object is looked up by GUID, and the lookup can return
                    // null when no model was built.
                    checkPointWallProList.Remove(_roomProDto.gUID);

                    GameObject proGObj3D = ShareMethods.GetProduct3DGObj(_roomProDto.gUID); //挂载家居
                    ShareMethods.shareMethods.check3DQiangShiPoint(proGObj3D, _roomProDto);
                }

            }
            yield return 0;
        }
        yield return 0;
        waitingLoadCopy = null;
        ShareMethods.shareMethods.AddLogStrMessage("CreateProductGobj end");
        // Runs on every path, including a null proDto or a missing record.
        ShareMethods.CheckZuHeBtnShowOrHidden();
    }
}
