/*
 * Creates and edits decals, which are flat textured quads, and places or sizes models hung on
 * walls or columns, keeping each 3D object in step with its 2D plan counterpart and its
 * RoomProductDto record. createPinHuaGobjIn3D builds or reuses the 3D decal, and RefreshPinHuaMesh
 * rebuilds its quad. The setPinHua* setters change one property on both views and write the result
 * back into the DTO's underscore-joined strings (realSize, coordinate) or its fields. Texture
 * changes are asynchronous: a download is started and one of the two callbacks applies the texture
 * when it arrives. Set3DGObjPointAndRotation and SetMyZaoXingQiangSize align a wall or column
 * model to its wall's line and clamp its size to the wall and room.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public partial class DownloadAndCreateAssect : MonoBehaviour {
    //生成贴花加物件对应的3D模型-重新创建
    public GameObject createPinHuaGobjIn3D(RoomProductDto _roomProDto,Products proDto)
    {
        ShareMethods.shareMethods.AddLogStrMessage("createPinHuaGobjIn3D begin");
        // realSize holds width_height_… and is divided by furnitureScale here; the mesh code below
        // divides again by exceptNum and halves the result to get half-extents.
        float shadowWidth = (float.Parse(_roomProDto.realSize.Split('_')[0]) / ShareMethods.furnitureScale);
        float shadowHeight =(float.Parse(_roomProDto.realSize.Split('_')[1]) / ShareMethods.furnitureScale);
        GameObject furniture3D = null;
        // coordinate holds the 2D plan x_y. The plan y becomes 3D Z, so "300_-150" gives posX =
        // 300/exceptNum and posZ = -150/exceptNum.
        float posX = float.Parse(_roomProDto.coordinate.Split('_')[0]) / ShareMethods.exceptNum;
        float posZ = float.Parse(_roomProDto.coordinate.Split('_')[1]) / ShareMethods.exceptNum;
        if (ShareMethods.GetProduct3DGObj(_roomProDto.gUID) != null)
        {
            ShareMethods.shareMethods.AddLogStrMessage("createPinHuaGobjIn3D have 3DGobj");
            furniture3D = ShareMethods.GetProduct3DGObj(_roomProDto.gUID);
        }
        else
        {
            ShareMethods.shareMethods.AddLogStrMessage("createPinHuaGobjIn3D new 3DGobj");
            // A new decal is cloned from the shared template object. Everything after this line
            // runs only once per GUID, when the 3D object is first created.
            furniture3D = GameObject.Instantiate(GlobalObject.tijiaoxian);

            furniture3D.transform.localPosition = new Vector3(0, 0, 0);
            FurnitureInfo3D fInfo = furniture3D.AddComponent<FurnitureInfo3D>();
            string flipStatus = _roomProDto.FlipStatus;
            fInfo.myType = 0;
            fInfo.myProGUID = _roomProDto.gUID;
            fInfo.myProSort = proDto.proSort;
            fInfo.furniture = furniture3D;
            fInfo.dtoParms = proDto;
            fInfo.isNewPinHua = true;
            // Registering the FurnitureInfo3D in CHouse3D.FurnitureInfoList is what makes the
            // object known as a furniture item; isNewPinHua marks it as a decal of this kind.
            CHouse3D.FurnitureInfoList.Add(fInfo);
            // The object is named after the product GUID plus "_3D". The texture callbacks later
            // pass this name to the GUID lookups.
            furniture3D.name = _roomProDto.gUID + "_3D";
            furniture3D.tag = "Furniture";
            furniture3D.transform.localScale = new Vector3(1, 1, 1);
            ChangeProduct.Instance.FurnitureMirrorImage(flipStatus, furniture3D, true, false);
            furniture3D.transform.parent = GlobalObject.furniturePanel.transform;
            // Any existing collider is removed and replaced by a MeshCollider, so hit tests follow
            // the decal quad and not a box.
            if (furniture3D.GetComponent<BoxCollider>() != null)
            {
                GameObject.Destroy(furniture3D.GetComponent<BoxCollider>());
            }
            if (furniture3D.GetComponent<MeshCollider>() != null)
            {
                GameObject.Destroy(furniture3D.GetComponent<MeshCollider>());
            }
            furniture3D.AddComponent<MeshCollider>();
            //设置贴花的图片
            DownloadManage.downloadManage.downloadTestureAsset2(_roomProDto.ProductDtoTextureURL, 0,null,0,null,0,createPinHuaTextureCallBack, furniture3D,proDto);
            RoomDto roomDto = ShareMethods.GetRoomDtoDataByGUID(_roomProDto.RoomDtoGuid);
            //创建房间的勾边层 当前房间的框边层
            RefulshBoDaXianLayer(roomDto);
            ShareMethods.shareMethods.AddLogStrMessage("createPinHuaGobjIn3D new 3DGobj end");
            if (ShareMethods.is3D)
            {
                if (proDto != null)
                {
                    CSencesController.Instance.fnSetModelLoadStatus(proDto.ID, SourcesLoadStatus.DownloadComplete);
                }
            }
        }

        // getPointsByLengthAndWidth receives the centre (0,0) and the two half-extents.
        // RefreshPinHuaMesh needs at least three of the resulting points to build the quad.
        List<Vector2> cornerPoints = DrawRoomScript.drawRoomScript.shareMathD.getPointsByLengthAndWidth(new Vector2(0, 0),shadowWidth / ShareMethods.exceptNum / 2, shadowHeight / ShareMethods.exceptNum / 2);
        // The mesh is rebuilt before the transform is set, because the vertices are local to the
        // object.
        RefreshPinHuaMesh(furniture3D, cornerPoints, _roomProDto);
        furniture3D.transform.localPosition = new Vector3(posX, 0, posZ);
        // The 3D yaw is the negated plan angle. setPinHuaAngle uses the same sign convention.
        furniture3D.transform.localEulerAngles = new Vector3(0, -(float)_roomProDto.angle , 0);
       
        ShareMethods.shareMethods.AddLogStrMessage("createPinHuaGobjIn3D end");
        return furniture3D;
    }
    //生成贴花纹理回调
    public void createPinHuaTextureCallBack(Texture2D tex, GameObject obj, Products proLocal,string downloadURL)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("createPinHuaTextureCallBack");
        if (obj != null)
        {
            obj.GetComponent<Renderer>().material.mainTexture = tex;
        }
        RoomProductDto cProductDto = ShareMethods.GetProductDataByGUID(obj.name);
        if (cProductDto != null)
        {
            GameObject cSelectedObj = ShareMethods.GetProductGObj(cProductDto.gUID);
            if (cSelectedObj != null && cSelectedObj.GetComponent<UITexture>()!=null)
            {
                cSelectedObj.GetComponent<UITexture>().mainTexture = tex;
            }
        }
    }
    //设置贴花大小
    public void setPinHuaSize(GameObject cObj, float width, float height)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setPinHuaSize");
        RoomProductDto cProductDto = ShareMethods.GetProductDataByGUID(cObj.name);
        GameObject cObj_3D = null;
        GameObject cObj_2D = null;
        if (ShareMethods.is3D)
        {
            cObj_3D = cObj.gameObject;
            cObj_2D = ShareMethods.GetProductGObj(cProductDto.gUID);
        }
        else
        {
            cObj_2D = cObj.gameObject;
            cObj_3D = ShareMethods.GetProduct3DGObj(cProductDto.gUID);
        }

        float newWidth=width;
        float newHeight=height;
        // The third field is written as 0. Other readers of realSize in this file only parse the
        // first two fields for decals.
        cProductDto.realSize = newWidth + "_" + newHeight+"_0";
        if (cObj_3D != null)
        {
            float cPosX = float.Parse(cProductDto.coordinate.Split('_')[0])/ShareMethods.exceptNum;
            float cPosZ = float.Parse(cProductDto.coordinate.Split('_')[1]) / ShareMethods.exceptNum;
            // This is the same half-extent formula as createPinHuaGobjIn3D: size / furnitureScale
            // / exceptNum / 2. For example, a width of 2000 gives half-width
            // 1000/(furnitureScale·exceptNum).
            List<Vector2> cornerPoints = DrawRoomScript.drawRoomScript.shareMathD.getPointsByLengthAndWidth(new Vector2(0, 0), newWidth / ShareMethods.exceptNum / ShareMethods.furnitureScale / 2, newHeight / ShareMethods.exceptNum / ShareMethods.furnitureScale / 2);
            // RefreshPinHuaMesh also reparses realSize to set the texture tiling, which is why
            // realSize is written before this call.
            RefreshPinHuaMesh(cObj_3D, cornerPoints, cProductDto);
        }
        if (cObj_2D != null)
        {
            // The widget size is truncated to int while the collider keeps the float. If
            // newWidth/furnitureScale is 61.7, the widget is 61 wide and the collider 61.7.
            cObj_2D.GetComponent<UITexture>().GetComponent<UIWidget>().width = (int)(newWidth / ShareMethods.furnitureScale);
            cObj_2D.GetComponent<UITexture>().GetComponent<UIWidget>().height = (int)(newHeight / ShareMethods.furnitureScale);
            cObj_2D.GetComponent<BoxCollider>().size = new Vector3(newWidth/ShareMethods.furnitureScale, newHeight / ShareMethods.furnitureScale, 1);
        }
    }
    //设置贴花位置
    public void setPinHuaPos(GameObject cObj, float moveX,float moveY)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setPinHuaPos");
        RoomProductDto cProductDto = ShareMethods.GetProductDataByGUID(cObj.name);
        GameObject cObj_3D = null;
        GameObject cObj_2D = null;
        if (ShareMethods.is3D)
        {
            cObj_3D = cObj.gameObject;
            cObj_2D = ShareMethods.GetProductGObj(cProductDto.gUID);
        }
        else
        {
            cObj_2D = cObj.gameObject;
            cObj_3D = ShareMethods.GetProduct3DGObj(cProductDto.gUID);
        }
        // posX and posY stay 0 unless a 2D object exists, so the 3D position is only meaningful
        // when the 2D counterpart was found.
        float posX = 0;
        float posY = 0;
      
        if (cObj_2D != null)
        {
            // Example: 2D at (100,50) with move (10,-5) becomes (110,45,-6). The 3D object goes to
            // (110/exceptNum, 0, 45/exceptNum), and coordinate becomes "110_45".
            posX = cObj_2D.transform.localPosition.x + moveX;
            posY = cObj_2D.transform.localPosition.y + moveY;
            // Z is pinned to -6 for the 2D decal on every move.
            cObj_2D.transform.localPosition = new Vector3(posX, posY, -6);
        }
        if (cObj_3D != null)
        {
            cObj_3D.transform.localPosition = new Vector3(posX/ShareMethods.exceptNum, 0, posY/ShareMethods.exceptNum);
        }
        // coordinate is written from the 2D transform after the move, in the same "x_y" format
        // that createPinHuaGobjIn3D parses.
        cProductDto.coordinate = cObj_2D.transform.localPosition.x + "_" + cObj_2D.transform.localPosition.y;
    }
    //设置贴花方向
    public void setPinHuaAngle(GameObject cObj, float angle)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setPinHuaAngle");
        RoomProductDto cProductDto = ShareMethods.GetProductDataByGUID(cObj.name);
        GameObject cObj_3D = null;
        GameObject cObj_2D = null;
        if (ShareMethods.is3D)
        {
            cObj_3D = cObj.gameObject;
            cObj_2D = ShareMethods.GetProductGObj(cProductDto.gUID);
        }
        else
        {
            cObj_2D = cObj.gameObject;
            cObj_3D = ShareMethods.GetProduct3DGObj(cProductDto.gUID);
        }

        if (cObj_3D != null)
        {
            cObj_3D.transform.localEulerAngles = new Vector3(0, -angle, 0);
        }

        if (cObj_2D != null)
        {

            cObj_2D.transform.localEulerAngles = new Vector3(0, 0, angle);
        }
        cProductDto.angle = angle;
    }
    //设置贴花纹理
    public void setPinHuaTexture(GameObject cObj, string cGuid,string cID)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setPinHuaTexture");
        RoomProductDto cProductDto = ShareMethods.GetProductDataByGUID(cObj.name);
        Products proLocal = CSencesController.Instance.fnGetProducts(cProductDto.productID);
        ProductPriceOptionDetails ProductD3Model = null;
        GameObject cObj_3D = null;
        GameObject cObj_2D = null;
        if (ShareMethods.is3D)
        {
            cObj_3D = cObj.gameObject;
            cObj_2D = ShareMethods.GetProductGObj(cProductDto.gUID);
        }
        else
        {
            cObj_2D = cObj.gameObject;
            cObj_3D = ShareMethods.GetProduct3DGObj(cProductDto.gUID);
        }
        if (cGuid != "0")
        {
            ProductD3Model = CSencesController.Instance.fnGetD3ProductPriceOptionDetail(null, cGuid);
        }
        else if (cID != "0")
        {
            ProductD3Model = CSencesController.Instance.fnGetD3ProductPriceOptionDetail(cID, null);
        }
        // If neither identifier resolves to an option, nothing changes: the DTO keeps its old
        // texture URL and no download starts.
        if (ProductD3Model != null)
        {
            cProductDto.ProductDtoTextureURL = ProductD3Model.ImageU3DUrl;
            cProductDto.PriceOptionalDetailGUID = cGuid;
            cProductDto.PriceOptionDetailID = cID;
            // The download targets the 3D object when it exists, otherwise the 2D one.
            // setPinHuaTextureCallBack then finds the other view from the object's name.
            if (cObj_3D != null)
            {
                DownloadManage.downloadManage.downloadTestureAsset2(ProductD3Model.ImageU3DUrl, 0, null, 0, null, 0, setPinHuaTextureCallBack, cObj_3D, proLocal);
            }else if(cObj_2D!=null)
            {
                DownloadManage.downloadManage.downloadTestureAsset2(ProductD3Model.ImageU3DUrl, 0, null, 0, null, 0, setPinHuaTextureCallBack, cObj_2D, proLocal);
            }
        }
    }
    /// <summary>
    /// Applies a downloaded texture to both views. The object passed in decides which lookup finds
    /// its counterpart.
    /// </summary>
    public void setPinHuaTextureCallBack(Texture2D tex, GameObject obj, Products proLocal, string downloadURL)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setPinHuaTextureCallBack");
        GameObject cObj_3D = null;
        GameObject cObj_2D = null;
        if (ShareMethods.is3D || obj.GetComponent<UITexture>() == null)
        {
            // Which object is 3D or 2D depends on the current view mode, as in the setters above.
            // An object without a UITexture is always taken as the 3D one.
            cObj_3D = obj.gameObject;
            cObj_2D = ShareMethods.GetProductGObj(obj.name);
        }
        else
        {
            cObj_2D = obj.gameObject;
            cObj_3D = ShareMethods.GetProduct3DGObj(obj.name);
        }
        if (cObj_3D != null)
        {
            // The 3D renderer is set through obj, which in this branch is the same object as
            // cObj_3D.
            obj.GetComponent<Renderer>().material.mainTexture = tex;
        }
        if (cObj_2D != null)
        {
            cObj_2D.GetComponent<UITexture>().mainTexture = tex;
        }
    }

    //创建或者修改贴花Mesh
    public void RefreshPinHuaMesh(GameObject fenquObj, List<Vector2> cornerPoints, RoomProductDto cProductDto)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("RefreshPinHuaMesh");
        // Fewer than three points cannot form a triangle, so the existing mesh is left unchanged.
        if (cornerPoints.Count < 3)
        {
            return;
        }
        //已经分配后不在修改
        if (fenquObj.transform.childCount > 0)
        {
            return;
        }
        MeshFilter mf = (MeshFilter)fenquObj.GetComponent(typeof(MeshFilter));
        Mesh mesh = mf.mesh;
        // Triangles are cleared before vertices so the old indices never refer past a shorter
        // vertex array while the new data is assigned.
        mesh.triangles = new int[0];
        mesh.vertices = new Vector3[0];
        Vector2[] cornerPointsArray = new Vector2[cornerPoints.Count];
        for (int i = 0; i < cornerPoints.Count; i++)
        {
            Vector2 cPoint = cornerPoints[i];
            cornerPointsArray[i] = new Vector2(cPoint.x, cPoint.y);
        }
        // The index list comes from TriangulatePolygon over the plan-space points. Vertex order
        // below matches the point order, so those indices stay valid.
        int[] trianglesArray = DrawRoomScript.drawRoomScript.shareMathD.TriangulatePolygon(cornerPointsArray);
        //贴花的顶点设置的有一点抬升
        Vector3[] verticesArray = new Vector3[cornerPointsArray.Length];
        for (int i = 0; i < cornerPointsArray.Length; i++)
        {
            Vector2 cPointOne = cornerPointsArray[i];
            // Every vertex sits 0.002 above the object's origin plus marginFloor divided by
            // exceptNum twice. With marginFloor 0, the quad floats 0.002 above its base.
            verticesArray[i] = new Vector3(cPointOne.x, 0.002f + (float)cProductDto.marginFloor / ShareMethods.exceptNum / ShareMethods.exceptNum, cPointOne.y);
        }
        mesh.vertices = verticesArray;
        mesh.triangles = trianglesArray;
        float minX = cornerPoints[0].x;
        float minY = cornerPoints[0].y;
        float maxX = cornerPoints[0].x;
        float maxY = cornerPoints[0].y;
        foreach (Vector2 cVector in cornerPoints)
        {
            if (cVector.x < minX)
            {
                minX = cVector.x;
            }
            if (cVector.y > minY)
            {
                minY = cVector.y;
            }
            if (cVector.x > maxX)
            {
                maxX = cVector.x;
            }
            if (cVector.y < maxY)
            {
                maxY = cVector.y;
            }
        }
        Vector2[] uvs = new Vector2[verticesArray.Length];
        for (int i = 0; i < verticesArray.Length; i++)
        {
            // The UVs are the vertex X and Z in local units, so texture coordinates scale with the
            // decal's physical size rather than running from 0 to 1.
            uvs[i] = new Vector2(verticesArray[i].x, verticesArray[i].z);
        }
        float newminX = uvs[0].x;
        float newminZ = uvs[0].y;
        float newmaxX = uvs[0].x;
        float newmaxZ = uvs[0].y;
        //找到UV坐标的最左下角的点
        for (int i = 0; i < uvs.Length; i++)
        {
            if (uvs[i].x < newminX)
            {
                newminX = uvs[i].x;
            }
            if (uvs[i].y < newminZ)
            {
                newminZ = uvs[i].y;
            }
        }
        //让UV坐标的左下角是（0，0）
        for (int i = 0; i < uvs.Length; i++)
        {
            // Example: corners at x ±0.5 and z ±0.25 give UVs from (0,0) to (1,0.5) after this
            // shift.
            uvs[i] = new Vector2(uvs[i].x - newminX, uvs[i].y - newminZ);
        }
        mesh.uv = uvs;
       //UV处理完成才能重新计算形状
        mesh.RecalculateBounds();
        mesh.RecalculateNormals();
        //重新计算MeshCollider的size
        if (fenquObj.GetComponent<MeshCollider>() != null)
        {
            // Replacing an existing MeshCollider makes the new one take the freshly built mesh.
            // Objects without a MeshCollider are not given one here.
            GameObject.Destroy(fenquObj.GetComponent<MeshCollider>());
            fenquObj.AddComponent<MeshCollider>();
        }
        float width = float.Parse(cProductDto.realSize.Split('_')[0]);
        float height = float.Parse(cProductDto.realSize.Split('_')[1]);
        // The tiling is 1000 divided by each realSize dimension. A realSize of "2000_1000_0" gives
        // a scale of (0.5, 1). A zero width or height would divide by zero.
        fenquObj.GetComponent<Renderer>().material.mainTextureScale = new Vector2(1000f / width, 1000f / height);
    }

    //设置模型的位置和 在墙上模型的旋转方向
    public  void Set3DGObjPointAndRotation(Products proDto, RoomProductDto _roomProDto, GameObject _3DGObj,bool isCreateFromData)
    {

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Set3DGObjPointAndRotation start");
        if (_roomProDto.wallGUID != null && _roomProDto.wallGUID.Length>5)
        {
            RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(_roomProDto.wallGUID);
            RoomDto cRoomDto = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
            // If the stored wall no longer exists, the walls of the currently clicked room are
            // searched instead. The nearest wall whose perpendicular foot from the object lies on
            // the segment is adopted, and wallGUID is rewritten to it.
            if (wallDto == null && cRoomDto != null)
            {
                //如果墙体不存在，而有房间
                //寻找boDaXian 房间中最近的墙
                float distance = 100000;
                foreach (string wallGUIDOne in cRoomDto.WallGUIDList)
                {
                    RoomWallDto wallDtoOne = ShareMethods.GetWallDataByGUID(wallGUIDOne);

                    RoomPointDto pointA = null;
                    RoomPointDto pointB = null;
                    ShareMethods.GetWallBeginAndEndPoint(wallDtoOne, out pointA, out pointB);
                    // The object's local X/Z is scaled back by exceptNum into plan units so it can
                    // be compared with the wall points.
                    Vector2 pos2D = new Vector2(_3DGObj.transform.localPosition.x * ShareMethods.exceptNum, _3DGObj.transform.localPosition.z * ShareMethods.exceptNum);
                    if (pointA != null)
                    {
                        bool ispointOnLine = false;
                        Vector2 goalPos = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(new Vector2((float)pointA.x, (float)pointA.y), new Vector2((float)pointB.x, (float)pointB.y), pos2D, out ispointOnLine);
                        if (ispointOnLine)
                        {
                            float distanceGoal = Vector2.Distance(pos2D, goalPos);
                            if (distanceGoal < distance)
                            {
                                distance = distanceGoal;
                                wallDto = wallDtoOne;
                                _roomProDto.wallGUID = wallDtoOne.gUID;
                            }
                        }
                    }
                }
            }


            RoomPointDto pointA_inWall = null;
            RoomPointDto pointB_inWall = null;
            if (wallDto != null)
            {
                ShareMethods.GetWallBeginAndEndPoint(wallDto, out pointA_inWall, out pointB_inWall);
                Vector2 pos2D_2 = new Vector2(_3DGObj.transform.localPosition.x * ShareMethods.exceptNum, _3DGObj.transform.localPosition.z * ShareMethods.exceptNum);
                if (pointA_inWall != null)
                {
                    // marginLeft is the straight plan distance from the wall's start point to the
                    // object, not the distance along the wall.
                    _roomProDto.marginLeft = Vector2.Distance(new Vector2((float)pointA_inWall.x, (float)pointA_inWall.y), pos2D_2);
                }
            }                        
			ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Set3DGObjPointAndRotation 1 ");
            float offsetWall = 0;
            // offsetWall is a forward shift along the model's local Z, applied after the rotation,
            // that depends on the product sort. It stays 0 for sorts not listed.
            switch (proDto.proSort)
            {
                case ProduceSortList.defaultZaoXinQiang:
                    break;
                case ProduceSortList.default3DWallParentID:
                case ProduceSortList.defaultShiGaoXian:
                    offsetWall = 0;
                    break;
                case ProduceSortList.defaultChuangLianID:
                    // Curtains shift forward by half the model's Weight, divided by exceptNum and
                    // 10. When not restored from saved data, they are also hung so that their top
                    // meets the room height, and that height is stored in marginFloor.
                    offsetWall = (float)proDto.ModelList[0].Weight / ShareMethods.exceptNum / 10f / 2f;
                    if (!isCreateFromData)
                    {
                        // The height comes from cRoomDto, the currently clicked room, not the
                        // wall's room.
                        float posYChuangLian = (float)(ShareMethods.returnRoomHeight(cRoomDto) - proDto.ModelList[0].Height / ShareMethods.exceptNum / 10);
                        _3DGObj.transform.localPosition = new Vector3(_3DGObj.transform.localPosition.x, posYChuangLian, _3DGObj.transform.localPosition.z);
                        _roomProDto.marginFloor = posYChuangLian * ShareMethods.exceptNum;
                    }
                    break;
                case ProduceSortList.defaultJiaYing:
                    offsetWall = 0.01f;
                    break;
                case ProduceSortList.defultYangTai:
                    offsetWall = 0.01f;
                    break;
                case ProduceSortList.defaultMenID:
                case ProduceSortList.defaultChuangID:
                case ProduceSortList.defaultLuoDiChuangID:
                    //窗户的Z偏移量
                    offsetWall = -(float)proDto.ModelList[0].Weight / ShareMethods.exceptNum / ShareMethods.furnitureScale / 2f;
                    break;
                default:
                    break;
            }
            // The wall is looked up again because the search above may have replaced wallGUID.
            // Without a wall, the method returns with no rotation set.
            RoomWallDto wallDto_2= ShareMethods.GetWallDataByGUID(_roomProDto.wallGUID);
            GameObject goalObj_2 = ShareMethods.getWallObjectByGUID(_roomProDto.wallGUID);
            if (wallDto_2 == null)
            {
                return;
            }
            GameObject cSubObj_2 = ShareMethods.GetSubGameObjectBySubName(goalObj_2, "wallmesh_a");
            RoomDto cRoomDto_2 = ShareMethods.GetWallMeshInRoom(wallDto_2, cSubObj_2);
			ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Set3DGObjPointAndRotation 2 ");
            bool isRefulshA = false;
            // Contains is a substring test on currentClickRoomGUID. It decides whether the wall's
            // "a" side belongs to the clicked room.
            if (cRoomDto_2 != null && ShareMethods.currentClickRoomGUID.Contains(cRoomDto_2.gUID))
            {
                isRefulshA = true;
            }
            RoomPointDto pointAInWall_2=null;
            RoomPointDto pointBInWall_2=null;
            ShareMethods.GetWallBeginAndEndPoint(wallDto_2, out pointAInWall_2, out pointBInWall_2);
            if (pointAInWall_2 != null && pointBInWall_2 != null)
            {
                Vector2 pointA_3=new Vector2((float)pointAInWall_2.x, (float)pointAInWall_2.y);
                Vector2 pointB_3 = new Vector2((float)pointBInWall_2.x, (float)pointBInWall_2.y);
                if (!isRefulshA)
                {
                    // The wall direction comes from anglefromLine and is negated for Unity's Y
                    // rotation. ProviderVersion 1 turns the model round by 180° on this branch,
                    // but the stored angle never includes that 180.
                    float angleToInTheWall_2 = -DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(pointA_3, pointB_3);
                    if (ShareMethods.currentProgramData.ProviderVersion == 1)
                    {
                        _3DGObj.transform.localEulerAngles = new Vector3(0, angleToInTheWall_2 + 180, 0);
                    }
                    else
                    {
                        _3DGObj.transform.localEulerAngles = new Vector3(0, angleToInTheWall_2, 0);
                    }
                    // Both translations are in local space after the rotation, so "forward" is
                    // measured from the wall. The extra 0.001 keeps the model's surface just off
                    // the wall.
                    _3DGObj.transform.Translate(Vector3.forward * offsetWall);
                    //微微往墙外偏
                    _3DGObj.transform.Translate(Vector3.forward * 0.001f);
                    _roomProDto.angle = angleToInTheWall_2;
                }
                else
                {
                    float angleToInTheWall_2 = -DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(pointA_3, pointB_3);
                    _3DGObj.transform.localEulerAngles = new Vector3(0,angleToInTheWall_2, 0);
                    //设置模型的位置
                    _3DGObj.transform.Translate(Vector3.forward * offsetWall);
                    //微微往墙外偏
                    _3DGObj.transform.Translate(Vector3.forward * 0.001f);
                    _roomProDto.angle = angleToInTheWall_2;
                }
            }
			ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Set3DGObjPointAndRotation 3 ");
        }
        else
        {
			ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Set3DGObjPointAndRotation 4 ");
            if (_roomProDto.onZhuZiGUID != null && _roomProDto.onZhuZiGUID.Length > 5)
            {
                // On a column, the stored angle is used as the Y rotation directly, keeping the
                // current X and Z.
                _3DGObj.transform.rotation = Quaternion.Euler(_3DGObj.transform.rotation.eulerAngles.x, (float)_roomProDto.angle, _3DGObj.transform.rotation.eulerAngles.z);
                //设置模型的位置
                if (proDto.proSort == ProduceSortList.defaultZaoXinQiang)
                {
                    float offsetWall = (float)proDto.ModelList[0].Weight / ShareMethods.exceptNum / 10f / 2f;
                    _3DGObj.transform.Translate(Vector3.forward * offsetWall);
                }
            }
            else
            {
                // Free-standing models rotate their first child, not the root. Category 7333 uses
                // the stored angle as it is; every other category uses 180 − angle.
                if (_roomProDto.categoryID == 7333)
                {
                    _3DGObj.transform.GetChild(0).rotation = Quaternion.Euler(_3DGObj.transform.GetChild(0).rotation.eulerAngles.x, (float)_roomProDto.angle, _3DGObj.transform.GetChild(0).rotation.eulerAngles.z);
                }
                else
                {
                    //此时的角度应该是已经反向了的
                    _3DGObj.transform.GetChild(0).rotation = Quaternion.Euler(_3DGObj.transform.GetChild(0).rotation.eulerAngles.x, -(float)_roomProDto.angle+180, _3DGObj.transform.GetChild(0).rotation.eulerAngles.z);
                }
            }

        }
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Set3DGObjPointAndRotation end ");
    }
    //设置灶心墙的大小
    public  void SetMyZaoXingQiangSize(RoomProductDto _roomProDto, GameObject _3DGObj)
    {
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetMyZaoXingQiangSize start ");
        if (_3DGObj == null || _roomProDto == null)
        {
            return;
        }
        RoomWallDto wallDto_2 = ShareMethods.GetWallDataByGUID(_roomProDto.wallGUID);
        if (wallDto_2 == null)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetMyZaoXingQiangSize end ");
            return;
        }    
        // The room used for the height cap is the wall's own room, not the product's room.
        RoomDto cRoomDto_5 = ShareMethods.GetRoomDtoDataByGUID(wallDto_2.RoomDtoGuid);
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetMyZaoXingQiangSize 2 ");
        GameObject goalObj = ShareMethods.getWallObjectByGUID(_roomProDto.wallGUID);
        GameObject cSubObj_A = ShareMethods.GetSubGameObjectBySubName(goalObj, "wallmesh_a");
        GameObject cSubObj_B = ShareMethods.GetSubGameObjectBySubName(goalObj, "wallmesh_b");
        RoomDto cRoomDto_2 = ShareMethods.GetWallMeshInRoom(wallDto_2, cSubObj_A);
        RoomDto cRoomDto_3 = ShareMethods.GetWallMeshInRoom(wallDto_2, cSubObj_B);
        RoomPointDto pointAInWall_1 = null;
        RoomPointDto pointBInWall_1 = null;
        ShareMethods.GetWallBeginAndEndPoint(wallDto_2, out pointAInWall_1, out pointBInWall_1);
        if (pointAInWall_1 == null || pointBInWall_1 == null)
        {
            return;
        }
        float wallLength = Vector2.Distance(new Vector2((float)pointAInWall_1.x, (float)pointAInWall_1.y), new Vector2((float)pointBInWall_1.x, (float)pointBInWall_1.y));
        // Both size strings are width_height_length. Parsing needs three fields in each.
        string[] originalSize = _roomProDto.originalSize.Split('_');
        string[] realSize = _roomProDto.realSize.Split('_');
        float newWidth = float.Parse(realSize[0]);
        float newHeight = float.Parse(realSize[1]);
        float newLength = float.Parse(realSize[2]);
        GameObject cGObj_1 = null;
        // The side mesh whose room matches the product's room is chosen; in every other case side
        // "b" is used.
        if (cRoomDto_2 != null && cRoomDto_2.gUID == _roomProDto.RoomDtoGuid)
        {
            cGObj_1 = cSubObj_A;
        }
        else
        {
            cGObj_1 = cSubObj_B;
        }
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetMyZaoXingQiangSize 3 ");
        //如果墙的长度小于整理的尺寸 那么久只有墙的长度那么长
        if (wallLength * ShareMethods.furnitureScale < float.Parse(realSize[0]) && cGObj_1 != null)
        {
            //新的宽度变成墙的长度
            newWidth = wallLength * ShareMethods.furnitureScale;
            MeshFilter mf_1 = cGObj_1.GetComponent<MeshFilter>();
            if (mf_1 != null)
            {
                Vector3 pos0 = mf_1.mesh.vertices[3];
                Vector3 pos1 = mf_1.mesh.vertices[2];
                Vector3 goalPos = Vector3.MoveTowards(pos0, pos1, Vector3.Distance(pos0, pos1) / 2);
                _3DGObj.transform.position = goalPos;
                // After recentring, the model moves forward by half the height field (in scene
                // units) plus 0.01, so it sits in front of the wall face.
                _3DGObj.transform.position += _3DGObj.transform.TransformDirection(Vector3.forward * ((float)newHeight / ShareMethods.exceptNum / ShareMethods.furnitureScale / 2 + 0.01f));
            }
        }
        //如果灶振墙的高度超过了天花板那么就变成和天花板一样的
        if (ShareMethods.returnRoomHeight(cRoomDto_5) * ShareMethods.exceptNum * ShareMethods.furnitureScale < newLength)
        {
            newLength = ShareMethods.returnRoomHeight(cRoomDto_5) * ShareMethods.exceptNum * ShareMethods.furnitureScale;
        }
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetMyZaoXingQiangSize 4 ");
        //设置灶振墙的大小
        float scaleX = newWidth / float.Parse(originalSize[0]);
        float scaleY = newLength / float.Parse(originalSize[2]);
        float scaleZ = newHeight / float.Parse(originalSize[1]);
        _3DGObj.transform.localScale = new Vector3(scaleX, scaleY, scaleZ);
        //新大小下新的位置移动
        Products proLocal = CSencesController.Instance.fnGetProducts(_roomProDto.productID);
        float offsetWall = 0;
        if (proLocal != null)
        {
            offsetWall = (float)proLocal.ModelList[0].Weight / ShareMethods.exceptNum / 10f / 2f;
        }
        _3DGObj.transform.Translate(Vector3.back * offsetWall);
        //尺寸发生变化吧
        _roomProDto.realSize = newWidth + "_" + newHeight + "_" + newLength;
        _3DGObj.transform.Translate(Vector3.forward * offsetWall);
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetMyZaoXingQiangSize end ");
    }
}
