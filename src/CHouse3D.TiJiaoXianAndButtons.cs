/*
 * Changes the height of, or deletes, the currently selected tijiaoxian or dingxian strip, and
 * builds the JSON payloads that open double-click panels for products, ceiling lights, custom
 * images and ceilings. The selected strip is shared through curTiJiaoXianAndDingXian, whose name
 * is parsed as "GUID_face_type" to decide whether it belongs to a wall face or to a product. For
 * wall faces, an optional undo record is written before the data changes, and a height change is
 * then copied to the matching face of other walls in the same room. The double-click methods fill
 * a ChangeType, serialize it with LitJson and pass the string to a CSencesController entry point.
 * The last methods toggle 3D camera orbiting and remove the chosen custom image object.
 */
using UnityEngine;
using Newtonsoft.Json;
using System;
using LitJson;
using Mono.Data.Sqlite;
using System.Linq;

/// <summary>
/// 3D的相关操作
/// </summary>
public partial class CHouse3D : MonoBehaviour {

    #region 提交线顶线相关

    /// <summary>
    /// 点击提交线或顶线下面的输入框返回值（修改高度）
    /// </summary>
    /// <param name="height"></param>
    public void ChangeTiJiaoXianAndDingXianHeight(int height, bool IsRecord)
    {

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ChangeTiJiaoXianAndDingXianHeight start ");

        if (curTiJiaoXianAndDingXian != null)
        {
            // The name must split on '_' into at least three parts, or indexing throws. For
            // example "guid_a_tijiaoxian" yields the GUID, face "a" and type "tijiaoxian".
            string roomWallMGUID = curTiJiaoXianAndDingXian.name.Split('_')[0];//墙体GUID
            string AorB = curTiJiaoXianAndDingXian.name.Split('_')[1];//墙体上哪一面
            string typeString = curTiJiaoXianAndDingXian.name.Split('_')[2];//提交线或顶线
            RoomWallDto roomWallM = ShareMethods.GetWallDataByGUID(roomWallMGUID);//墙体
            // A GUID with no matching wall is treated as a product GUID, so the same strip naming
            // serves both walls and products.
            if (roomWallM == null)
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ChangeTiJiaoXianAndDingXianHeight 1 ");

                RoomProductDto roomProduct = ShareMethods.GetProductDataByGUID(roomWallMGUID);
                if (roomProduct != null)
                {
                    // The product branch tests the whole lower-cased name with Contains rather
                    // than comparing typeString, and it checks tijiaoxian first.
                    if (curTiJiaoXianAndDingXian.name.ToLower().Contains("tijiaoxian"))
                    {//提交线
                        roomProduct.zhuZiTiJiaoXianHeight = height;
                    }
                    else if (curTiJiaoXianAndDingXian.name.ToLower().Contains("dingxian"))
                    {//顶线
                        roomProduct.zhuZiDingXianHeight = height;
                    }
                    // Instead of moving or scaling the selected object, the product's strips are
                    // rebuilt from the updated DTO, using the first child of the product's 3D
                    // object.
                    GameObject product3DGObj = ShareMethods.GetProduct3DGObj(roomWallMGUID);
                    if (product3DGObj != null)
                    {
                        DownloadAndCreateAssect.downloadAndCreateAssect.CreateTiJiaoXianAndDingXianByRoomProDto(roomProduct, product3DGObj.transform.GetChild(0).gameObject);
                    }
                }
            }
            else
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ChangeTiJiaoXianAndDingXianHeight 2 ");

                GameObject roomWallMObj = ShareMethods.getWallObjectByGUID(roomWallMGUID);//墙体GameObject
                GameObject meshABObj = ShareMethods.GetSubGameObjectBySubName(roomWallMObj, "wallmesh_" + AorB);//mesh Object
                // This early return also skips the reset at the end, so curTiJiaoXianAndDingXian
                // stays selected.
                if (roomWallMObj == null || meshABObj == null)
                {//错误
                    return;
                }

                //修改前的提交线或顶线的高度
                float fixedHeight = 0f;
                //修改后的提交线或顶线的提交结果
                float newDi_or_topXLineScale = (float)height / ShareMethods.exceptNum;

                //响应的是提交线或是顶线
                if (typeString.ToLower() == "tijiaoxian")
                {
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ChangeTiJiaoXianAndDingXianHeight 3 ");
                    if (AorB.ToLower() == "a")
                    {//A面

                        if (IsRecord)
                        {//是否执行撤销记录
                            // The undo record is taken before the height field is overwritten, so
                            // it can capture the old value.
                            CHous3D_UndoAndRedo.Instance.fnSertPosAndRotData(UndoOrRedoType.ChangeMeshATiJiaoXianHeight, roomWallM, null, null, null, null, null, null, null);
                        }

                        // The difference must be computed before the field is overwritten. With an
                        // old height of 100 and a new height of 150, fixedHeight is 50 / exceptNum
                        // in scene units.
                        fixedHeight = (float)(height - roomWallM.WallMeshATiJiaoXianHeight) / ShareMethods.exceptNum;
                        roomWallM.WallMeshATiJiaoXianHeight = height;
                    }
                    else
                    {//B面
                        //是否执行撤销记录
                        if (IsRecord)
                        {
                            CHous3D_UndoAndRedo.Instance.fnSertPosAndRotData(UndoOrRedoType.ChangeMeshBTiJiaoXianHeight, roomWallM, null, null, null, null, null, null, null);
                        }

                        fixedHeight = (float)(height - roomWallM.WallMeshBTiJiaoXianHeight) / ShareMethods.exceptNum;
                        roomWallM.WallMeshBTiJiaoXianHeight = height;
                    }

                    // Scaling happens about the pivot, so moving up by half the growth keeps the
                    // lower edge in place when the mesh is centred on its pivot. With fixedHeight
                    // 0.05 the strip moves up 0.025 along its own up axis.
                    curTiJiaoXianAndDingXian.transform.position += curTiJiaoXianAndDingXian.transform.TransformDirection(Vector3.up * (fixedHeight / 2.0f));

                }

                else if (typeString.ToLower() == "dingxian")
                {
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ChangeTiJiaoXianAndDingXianHeight 4 ");
                    if (AorB.ToLower() == "a")
                    {
                        //是否执行撤销记录
                        if (IsRecord)
                        {
                            CHous3D_UndoAndRedo.Instance.fnSertPosAndRotData(UndoOrRedoType.ChangeMeshADingXianHeight, roomWallM, null, null, null, null, null, null, null);
                        }

                        fixedHeight = (float)(height - roomWallM.WallMeshADingXianHeight) / ShareMethods.exceptNum;
                        roomWallM.WallMeshADingXianHeight = height;
                    }
                    else
                    {
                        //是否执行撤销记录
                        if (IsRecord)
                        {
                            CHous3D_UndoAndRedo.Instance.fnSertPosAndRotData(UndoOrRedoType.ChangeMeshBDingXianHeight, roomWallM, null, null, null, null, null, null, null);
                        }

                        fixedHeight = (float)(height - roomWallM.WallMeshBDingXianHeight) / ShareMethods.exceptNum;
                        roomWallM.WallMeshBDingXianHeight = height;
                    }

                    // dingxian strips move down by half the change instead, which keeps their
                    // upper edge in place under the same pivot condition.
                    curTiJiaoXianAndDingXian.transform.position += curTiJiaoXianAndDingXian.transform.TransformDirection(Vector3.down * (fixedHeight / 2.0f));
                }

                // The y scale is set to the absolute new height in scene units, not multiplied by
                // the old scale, so repeated calls with the same height leave the scale unchanged.
                curTiJiaoXianAndDingXian.transform.localScale = new Vector3(curTiJiaoXianAndDingXian.transform.localScale.x, newDi_or_topXLineScale, curTiJiaoXianAndDingXian.transform.localScale.z);

                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ChangeTiJiaoXianAndDingXianHeight 5 ");
                // Looks up the room that the edited face bounds. If none is found, the selected
                // strip has already moved and scaled, but neither the room nor the other walls
                // change, and the selection is not cleared.
                RoomDto RoomFloorDto = ShareMethods.GetWallMeshInRoom(roomWallM, meshABObj);
                if (RoomFloorDto == null)
                {
                    return;
                }

                //响应的是提交线或是顶线
                if (typeString.ToLower() == "tijiaoxian")
                {//修改该地板的呢提交线的高度
                    // The room keeps its own copy of the height, next to the per-face fields on
                    // each wall.
                    RoomFloorDto.tiJiaoXianHeight = height;
                }
                else if (typeString.ToLower() == "dingxian")
                {//修改该地板的呢顶线的高度

                    RoomFloorDto.dingXianheight = height;
                }

                // Only walls listed in this room are visited. The selected wall is skipped by a
                // case-insensitive GUID comparison, because its strip and data were already
                // updated above.
                foreach (string wallItemGuid in RoomFloorDto.WallGUIDList)
                {//查询和该墙体是同一空间的墙体进行高度更改

                    if (wallItemGuid.ToLower() == roomWallMGUID.ToLower())
                    {
                        continue;
                    }

                    RoomWallDto RoomWallItem = ShareMethods.GetWallDataByGUID(wallItemGuid);
                    GameObject ItemRoomWallObj = ShareMethods.getWallObjectByGUID(wallItemGuid);
                    GameObject Itemmesh_a = ShareMethods.GetSubGameObjectBySubName(ItemRoomWallObj, "wallmesh_a");
                    GameObject Itemmesh_b = ShareMethods.GetSubGameObjectBySubName(ItemRoomWallObj, "wallmesh_b");

                    bool isEqual_a = false;
                    bool isEqual_b = false;

                    // Each other wall's two faces are checked separately, because only the face
                    // that bounds this same room should follow the change.
                    RoomDto roomMeshItem_a = ShareMethods.GetWallMeshInRoom(RoomWallItem, Itemmesh_a);
                    if (roomMeshItem_a != null && roomMeshItem_a.gUID == RoomFloorDto.gUID)
                    {
                        isEqual_a = true;
                    }
                    RoomDto roomMeshItem_b = ShareMethods.GetWallMeshInRoom(RoomWallItem, Itemmesh_b);
                    if (roomMeshItem_b != null && roomMeshItem_b.gUID == RoomFloorDto.gUID)
                    {
                        isEqual_b = true;
                    }

                    if (typeString.ToLower() == "tijiaoxian")
                    {
                        // Face a is tested first. If both faces of a wall bound this room, only
                        // face a is updated.
                        if (isEqual_a)
                        {
                            // The strip is found by a child name built from the wall GUID, face
                            // letter and the selected strip's typeString, in that string's
                            // original casing.
                            GameObject mesh_a_TiJiaoXianObj = ShareMethods.GetSubGameObjectBySubName(GlobalObject.tijiaoxianParent, wallItemGuid + "_a_" + typeString);
                            if (mesh_a_TiJiaoXianObj != null)
                            {
                                mesh_a_TiJiaoXianObj.transform.localScale = new Vector3(mesh_a_TiJiaoXianObj.transform.localScale.x, newDi_or_topXLineScale, mesh_a_TiJiaoXianObj.transform.localScale.z);
                                RoomWallItem.WallMeshATiJiaoXianHeight = height;
                                // This shift reuses fixedHeight from the selected face, while the
                                // scale is set to the absolute new height.
                                mesh_a_TiJiaoXianObj.transform.position += mesh_a_TiJiaoXianObj.transform.TransformDirection(Vector3.up * (fixedHeight / 2.0f));
                            }
                        }
                        else if (isEqual_b)
                        {
                            GameObject mesh_b_TiJiaoXianObj = ShareMethods.GetSubGameObjectBySubName(GlobalObject.tijiaoxianParent, wallItemGuid + "_b_" + typeString);
                            if (mesh_b_TiJiaoXianObj != null)
                            {
                                mesh_b_TiJiaoXianObj.transform.localScale = new Vector3(mesh_b_TiJiaoXianObj.transform.localScale.x, newDi_or_topXLineScale, mesh_b_TiJiaoXianObj.transform.localScale.z);
                                RoomWallItem.WallMeshBTiJiaoXianHeight = height;
                                mesh_b_TiJiaoXianObj.transform.position += mesh_b_TiJiaoXianObj.transform.TransformDirection(Vector3.up * (fixedHeight / 2.0f));
                            }
                        }
                    }
                    else if (typeString.ToLower() == "dingxian")
                    {
                        if (isEqual_a)
                        {
                            GameObject mesh_a_DingXianObj = ShareMethods.GetSubGameObjectBySubName(GlobalObject.dingxianParent, wallItemGuid + "_a_" + typeString);
                            if (mesh_a_DingXianObj != null)
                            {
                                mesh_a_DingXianObj.transform.localScale = new Vector3(mesh_a_DingXianObj.transform.localScale.x, newDi_or_topXLineScale, mesh_a_DingXianObj.transform.localScale.z);
                                RoomWallItem.WallMeshADingXianHeight = height;
                                mesh_a_DingXianObj.transform.position += mesh_a_DingXianObj.transform.TransformDirection(Vector3.down * (fixedHeight / 2.0f));
                            }
                        }
                        else if (isEqual_b)
                        {
                            GameObject mesh_b_DingXianObj = ShareMethods.GetSubGameObjectBySubName(GlobalObject.dingxianParent, wallItemGuid + "_b_" + typeString);
                            // This check uses Unity's implicit bool conversion on the GameObject
                            // rather than a null comparison.
                            if (mesh_b_DingXianObj)
                            {
                                mesh_b_DingXianObj.transform.localScale = new Vector3(mesh_b_DingXianObj.transform.localScale.x, newDi_or_topXLineScale, mesh_b_DingXianObj.transform.localScale.z);
                                RoomWallItem.WallMeshBDingXianHeight = height;
                                mesh_b_DingXianObj.transform.position += mesh_b_DingXianObj.transform.TransformDirection(Vector3.down * (fixedHeight / 2.0f));
                            }
                        }
                    }
                }
            }
            // The selection is cleared once the edit is done, so a later input call does not act
            // on the same strip again.
            curTiJiaoXianAndDingXian = null;
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ChangeTiJiaoXianAndDingXianHeight end ");
    }

    /// <summary>
    /// 点击删除提交线或顶线
    /// </summary>
    public void DeleteTiJiaoXianAndDingXian(bool IsRecord)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DeleteTiJiaoXianAndDingXian start ");

        if (curTiJiaoXianAndDingXian != null)
        {

            string roomWallMGUID = curTiJiaoXianAndDingXian.name.Split('_')[0];//墙体GUID
            string AorB = curTiJiaoXianAndDingXian.name.Split('_')[1];//墙体上哪一面
            string typeString = curTiJiaoXianAndDingXian.name.Split('_')[2];//提交线或顶线

            RoomWallDto roomWallM = ShareMethods.GetWallDataByGUID(roomWallMGUID);//墙体
            if (roomWallM == null)
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DeleteTiJiaoXianAndDingXian 1 ");
                RoomProductDto roomProduct = ShareMethods.GetProductDataByGUID(roomWallMGUID);
                if (roomProduct != null)
                {

                    if (curTiJiaoXianAndDingXian.name.ToLower().Contains("tijiaoxian"))
                    {//提交线
                        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DeleteTiJiaoXianAndDingXian 2 ");
                        // The product's ID is cleared to null and its height to 0, whereas the
                        // wall branch below sets IDs to string.Empty and keeps the height fields.
                        roomProduct.zhuZiTiJiaoXianID = null;
                        roomProduct.zhuZiTiJiaoXianHeight = 0;

                        // GameObject.Destroy is deferred until the end of the frame, so childCount
                        // and the child indexes stay stable while the loop runs.
                        for (int i = 0; i < GlobalObject.tijiaoxianParent.transform.childCount; i++)
                        {
                            if (GlobalObject.tijiaoxianParent.transform.GetChild(i) == null)
                            {
                                continue;
                            }
                            GameObject Item = GlobalObject.tijiaoxianParent.transform.GetChild(i).gameObject;
                            // The match is a case-insensitive substring test on the product GUID,
                            // so every strip whose name contains that GUID is removed.
                            if (Item != null && Item.name.ToLower().Contains(roomProduct.gUID.ToLower()))
                            {
                                GameObject.Destroy(Item);
                            }
                        }
                    }
                    else if (curTiJiaoXianAndDingXian.name.ToLower().Contains("dingxian"))
                    {//顶线
                        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DeleteTiJiaoXianAndDingXian 3 ");

                        roomProduct.zhuZiDingXianID = null;
                        roomProduct.zhuZiDingXianHeight = 0;

                        for (int i = 0; i < GlobalObject.dingxianParent.transform.childCount; i++)
                        {
                            if (GlobalObject.dingxianParent.transform.GetChild(i) == null)
                            {
                                continue;
                            }
                            GameObject Item = GlobalObject.dingxianParent.transform.GetChild(i).gameObject;
                            if (Item != null && Item.name.ToLower().Contains(roomProduct.gUID.ToLower()))
                            {
                                GameObject.Destroy(Item);
                            }
                        }
                    }
                }
            }
            else
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DeleteTiJiaoXianAndDingXian 4 ");
                if (typeString.ToLower() == "tijiaoxian")
                {//删除提交线

                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DeleteTiJiaoXianAndDingXian 5 ");
                    if (AorB.ToLower() == "a")
                    {
                        //是否执行撤销记录
                        if (IsRecord)
                        {
                            // The undo record is written before the ID is cleared, so it can
                            // capture the strip that existed.
                            CHous3D_UndoAndRedo.Instance.fnSertPosAndRotData(UndoOrRedoType.DeleteMeshATiJiaoXian, roomWallM, null, null, null, null, null, null, null);
                        }
                        roomWallM.WallMeshATiJiaoXianID = string.Empty;
                    }
                    else
                    {
                        //是否执行撤销记录
                        if (IsRecord)
                        {
                            CHous3D_UndoAndRedo.Instance.fnSertPosAndRotData(UndoOrRedoType.DeleteMeshBTiJiaoXian, roomWallM, null, null, null, null, null, null, null);
                        }
                        roomWallM.WallMeshBTiJiaoXianID = string.Empty;
                    }
                }
                else if (typeString.ToLower() == "dingxian")
                {//删除顶线
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DeleteTiJiaoXianAndDingXian 6 ");

                    if (AorB.ToLower() == "a")
                    {
                        //是否执行撤销记录
                        if (IsRecord)
                        {
                            CHous3D_UndoAndRedo.Instance.fnSertPosAndRotData(UndoOrRedoType.DeleteMeshADingXian, roomWallM, null, null, null, null, null, null, null);
                        }
                        roomWallM.WallMeshADingXianID = string.Empty;
                    }
                    else
                    {
                        //是否执行撤销记录
                        if (IsRecord)
                        {
                            CHous3D_UndoAndRedo.Instance.fnSertPosAndRotData(UndoOrRedoType.DeleteMeshBDingXian, roomWallM, null, null, null, null, null, null, null);
                        }
                        roomWallM.WallMeshBDingXianID = string.Empty;
                    }
                }
                // The texture is detached from the renderer's material before the object is
                // destroyed. This also runs when typeString matched neither type and no data was
                // changed.
                curTiJiaoXianAndDingXian.GetComponent<Renderer>().material.mainTexture = null;
                GameObject.Destroy(curTiJiaoXianAndDingXian);//删除该提交线或顶线

            }
            // The selection is cleared in both branches, including when no wall or product matched
            // the GUID.
            curTiJiaoXianAndDingXian = null;
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DeleteTiJiaoXianAndDingXian end ");
    }

    #endregion


    #region 3D的双击按钮的位置

    /// <summary>
    /// 房间家具产品的双击UI显示
    /// </summary>
    /// <param name="product">家具数据</param>
    public void TwoClickJiaYing(RoomProductDto product)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("TwoClickJiaYing start ");

        // The close request with argument "3" is skipped while cloud rendering is active or while
        // a ceiling partition is being drawn.
        if (!cloudRenderStatus && !DrawCeilingPartition.current.isDrawCeilingState)
        {
            CSencesController.Instance.fnTwoClickCloseIOSUI("3");
        }

        //拼接方法值
        ChangeType changeValue = new ChangeType();
        // methodType is sent as an empty string. The receiving side gets only the parameter block.
        changeValue.methodType = string.Empty;
        changeValue.paramsAry.productID = product.productID;
        changeValue.paramsAry.rangeValue = product.lightRange;
        changeValue.paramsAry.intensityValue = product.lightness;

        string jsonvalue = LitJson.JsonMapper.ToJson(changeValue);

        CSencesController.Instance.fnUserChickEventShadow3D(jsonvalue);

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("TwoClickJiaYing end  stringvalues =" + jsonvalue);
    }

    /// <summary>
    /// 吸顶灯
    /// </summary>
    /// <param name="product">家具数据</param>
    public void TwoClickXiDingDeng(RoomProductDto product)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("TwoClickXiDingDeng start ");

        // The UI close request is only made on iPad, MacOS and Windows. On other device types the
        // payload is still sent.
        if (ShareMethods.curDeviceType == MyDeviceType.iPad || ShareMethods.curDeviceType == MyDeviceType.MacOS || ShareMethods.curDeviceType == MyDeviceType.Windows)
        {
            if (!cloudRenderStatus && !DrawCeilingPartition.current.isDrawCeilingState)
            {
                CSencesController.Instance.fnTwoClickCloseIOSUI("3");
            }
        }

        //尺寸的转换
        ChangeType changeValue = new ChangeType();
        changeValue.methodType = string.Empty;
        changeValue.paramsAry.productID = product.productID;
        changeValue.paramsAry.rangeValue = product.lightRange;
        changeValue.paramsAry.intensityValue = product.lightness;

        string[] sizeArray = product.realSize.Split('_');
        changeValue.paramsAry.length = System.Convert.ToDouble(sizeArray[0]);
        changeValue.paramsAry.width = System.Convert.ToDouble(sizeArray[1]);
        changeValue.paramsAry.height = System.Convert.ToDouble(sizeArray[2]);
        // marginFloor is multiplied by 10 before sending, so a marginFloor of 2.5 is sent as 25.
        changeValue.paramsAry.margin = product.marginFloor * 10d;

        string jsonvalue = LitJson.JsonMapper.ToJson(changeValue);

        CSencesController.Instance.fnUserChickEventCeilingLight3D(jsonvalue);

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("TwoClickXiDingDeng end  stringvalues =" + jsonvalue);
    }

    /// <summary>
    /// 双击自定义图片
    /// </summary>
    public void TwoClickCustomImage(HouseUsedCustomImage parms, int index)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("TwoClickCustomImage start");

        if (parms != null)
        {
            if (!cloudRenderStatus && !DrawCeilingPartition.current.isDrawCeilingState)
            {
                CSencesController.Instance.fnTwoClickCloseIOSUI("3");
            }

            ChangeType changeValue = new ChangeType();

            changeValue.paramsAry.width = parms.Width;
            changeValue.paramsAry.height = parms.Height;
            // The three mode flags are reset to 0 first, so at most one is 1. A ShowType that
            // matches none of the three modes leaves all of them 0.
            changeValue.paramsAry.isPingPu = 0;
            changeValue.paramsAry.isZhengPu = 0;
            changeValue.paramsAry.isJuZhong = 0;

            if (parms.ShowType == CustomImageType.PingPu)
            {
                changeValue.paramsAry.isPingPu = 1;
            }
            else if (parms.ShowType == CustomImageType.ZhengPu)
            {
                changeValue.paramsAry.isZhengPu = 1;
            }
            else if (parms.ShowType == CustomImageType.JuZhong)
            {
                changeValue.paramsAry.isJuZhong = 1;
            }

            //把索引名字传过去
            changeValue.paramsAry.Customindex = index;

            string jsonvalue = LitJson.JsonMapper.ToJson(changeValue);

            CSencesController.Instance.fnUserChickEventCustomImage3D(jsonvalue);

            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("TwoClickCustomImage end  jsonvalue =" + jsonvalue);
        }
    }

    /// <summary>
    /// 双击吊顶
    /// </summary>
    /// <param name="product">家具数据</param>
    public void TwoClickDiaoDing(RoomProductDto product)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("TwoClickDiaoDing start");

        if (ShareMethods.curDeviceType == MyDeviceType.iPad || ShareMethods.curDeviceType == MyDeviceType.MacOS || ShareMethods.curDeviceType == MyDeviceType.Windows)
        {
            if (!cloudRenderStatus && !DrawCeilingPartition.current.isDrawCeilingState)
            {
                CSencesController.Instance.fnTwoClickCloseIOSUI("3");
            }
        }

        //拼接方法值
        ChangeType changeValue = new ChangeType();
        changeValue.methodType = string.Empty;
        string[] sizeArray = product.realSize.Split('_');
        changeValue.paramsAry.length = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(sizeArray[0]);
        changeValue.paramsAry.width = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(sizeArray[1]);
        changeValue.paramsAry.height = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(sizeArray[2]);
        changeValue.paramsAry.margin = product.marginFloor * 10d;
        changeValue.paramsAry.productID = product.productID;
        // Only these two category IDs are marked editable. Every other category is sent with
        // isCanEdit false.
        if (product.categoryID == 22300 || product.categoryID == 22290)
        {
            changeValue.paramsAry.isCanEdit = true;
        }
        else
        {
            changeValue.paramsAry.isCanEdit = false;
        }

        string jsonvalue = LitJson.JsonMapper.ToJson(changeValue);

        CSencesController.Instance.fnUserChickEventFurredCeiling3D(jsonvalue);

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("TwoClickDiaoDing end  stringvalues =" + jsonvalue);
    }

    /// <summary>
    /// 注销相机拖拽效果
    /// </summary>
    public void CancelDragEnabled_True()
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CancelDragEnabled_True");

        ShareMethods.shareMethods.set3DCameraTBOrbitEnabled(true);
    }

    /// <summary>
    /// Turns camera orbiting off, and logs, only on iPad, MacOS and Windows. On other devices the
    /// call does nothing, so orbiting keeps its current state.
    /// </summary>
    public void CancelDragEnabled_False()
    {
        if (ShareMethods.curDeviceType == MyDeviceType.iPad || ShareMethods.curDeviceType == MyDeviceType.MacOS || ShareMethods.curDeviceType == MyDeviceType.Windows)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CancelDragEnabled_False");

            ShareMethods.shareMethods.set3DCameraTBOrbitEnabled(false);
        }
    }

    /// <summary>
    /// Marks the custom image record matching the chosen object's name with State 1, then destroys
    /// that object. Nothing happens when no product is chosen.
    /// </summary>
    public void DeleteCustomImageTransitionData()
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DeleteCustomImageTransitionData");

        if (currentChooseProduct != null)
        {
            // The lookup result is used without a null check, so a chosen object whose name
            // matches no custom image record throws on the next line.
            HouseUsedCustomImage transition_CustomImage = ShareMethods.GetUserCustomImageDataByGUID(currentChooseProduct.name);
            transition_CustomImage.State = 1;
            // currentChooseProduct is not reset here. Destroy takes effect at the end of the
            // frame, after which Unity compares the reference as equal to null.
            Destroy(currentChooseProduct);
        }
    }
    
    #endregion
}
