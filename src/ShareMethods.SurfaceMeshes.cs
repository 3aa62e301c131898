/*
 * Adjusts how textures map onto floor, wall and wall-product meshes, and records each adjustment
 * on the scene's data objects. The two floor methods take an underscore-separated command whose
 * first field selects translate ("0"), scale ("1") or rotate ("2"). Each writes the resulting
 * offset, size or angle into a MyTextureDto, held either on the room (objects tagged "Floor") or
 * on the boDaXianDto of the object's FurnitureInfo3D. The wall refresh methods work out a tile
 * size, in part through getTextureWidthAndHeightToMillimeter, project vertices to 2D, move the
 * minimum to zero, normalize by the maximum, multiply by surface size over tile size, and rebuild
 * the mesh with DrawMesh. Other helpers filter the shared currentProgramData wall and product
 * lists, and test a category ID against a fixed set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class ShareMethods : MonoBehaviour
{

    // UV贴图变化
    public static void SetFloorUVMeshChange(GameObject currentObj, string cValue)
    {
        // cValue has the form "mode_a_b"; for example "0_0.1_-0.2" shifts every UV by (0.1, -0.2).
        // The number fields go through float.Parse, so a missing field raises an index exception
        // and non-numeric text raises a FormatException.
        shareMethods.AddDiagnosisLogStrMessage("SetFloorUVMeshChange cValue = " + cValue);

        string[] valueArr = cValue.Split('_');
        // Reading MeshFilter.mesh gives this object its own mesh instance in Unity, so the UV
        // edits below do not touch other objects that share the source mesh.
        Mesh m = currentObj.GetComponent<MeshFilter>().mesh;
        //中间用旋转  上下左右用平移  边框用缩放
        if (currentObj.tag.CompareTo("Floor") == 0)
        {
            // For floors only, when the room's floorTextureID is longer than one character and its
            // product's proSort is defaultDiBanID, the method returns before any change or any
            // stored value.
            RoomDto currentRoomDto = GetRoomDtoDataByGUID(currentObj.name);
            if (currentRoomDto.floorTextureID != null && currentRoomDto.floorTextureID.Length > 1)
            {
                Products hasPro = CSencesController.Instance.fnGetProducts(currentRoomDto.floorTextureID);
                if (hasPro.proSort == ProduceSortList.defaultDiBanID)
                {
                    return;
                }
            }
        }
        // Translation adds to the mesh's current UVs rather than to a stored base, so repeated
        // calls accumulate on the mesh, just as TexOffset accumulates below.
        if (valueArr[0] == "0")
        {
            //平移

            shareMethods.AddDiagnosisLogStrMessage("SetFloorUVMeshChange 111");

            float changex = float.Parse(valueArr[1]);
            float changey = float.Parse(valueArr[2]);

            Vector2[] uvs2 = new Vector2[m.uv.Length];
            for (int i = 0; i < m.uv.Length; i++)
            {
                uvs2[i] = new Vector2(m.uv[i].x + changex, m.uv[i].y + changey);
            }
            // The mesh is rebuilt through DrawMesh from the unchanged vertices and triangles plus
            // the shifted UVs.
            currentObj.GetComponent<MeshFilter>().mesh = DrawMesh(m.vertices, uvs2, m.triangles);


            // Offsets default to zero, so the first translation stores its own delta as the total.
            float oldOffsetx = 0;
            float oldOffsety = 0;

            // 保存地板平移
            if (currentObj.CompareTag("Floor"))
            {
                RoomDto currentRoomDto = GetRoomDtoDataByGUID(currentObj.name);
                if (currentRoomDto.FloorTex == null)
                {
                    currentRoomDto.FloorTex = new MyTextureDto();
                }
                if (currentRoomDto.FloorTex.TexOffset != null && currentRoomDto.FloorTex.TexOffset.Length > 0)
                {
                    // TexOffset is stored as "x_y". For example, a stored "0.1_0.2" combined with
                    // a change of (0.05, -0.1) becomes "0.15_0.1".
                    string[] nums = currentRoomDto.FloorTex.TexOffset.Split('_');
                    oldOffsetx = float.Parse(nums[0]);
                    oldOffsety = float.Parse(nums[1]);
                }
                currentRoomDto.FloorTex.TexOffset = (changex + oldOffsetx) + "_" + (changey + oldOffsety);
            }
            else
            {
                ////造型线
                FurnitureInfo3D tempFurnitureInfo3D = currentObj.GetComponent<FurnitureInfo3D>();
                // Any object not tagged Floor is read as carrying a FurnitureInfo3D with a
                // boDaXianDto. Its FloorTex receives the same accumulated offset that a room
                // would.
                BoDaXianDto tempBoDaxianDto = tempFurnitureInfo3D.boDaXianDto;
                if (tempBoDaxianDto.FloorTex == null)
                {
                    tempBoDaxianDto.FloorTex = new MyTextureDto();
                }
                if (tempBoDaxianDto.FloorTex.TexOffset != null && tempBoDaxianDto.FloorTex.TexOffset.Length > 0)
                {
                    string[] nums = tempBoDaxianDto.FloorTex.TexOffset.Split('_');
                    oldOffsetx = float.Parse(nums[0]);
                    oldOffsety = float.Parse(nums[1]);
                }
                tempBoDaxianDto.FloorTex.TexOffset = (changex + oldOffsetx) + "_" + (changey + oldOffsety);
            }

        }
        else if (valueArr[0] == "1")
        {
            //缩放
            shareMethods.AddDiagnosisLogStrMessage("SetFloorUVMeshChange 222");

            // Scaling changes only the material's mainTextureScale, setting it to 150 divided by
            // the requested size. A width of 300 gives a tiling of 0.5, and a width of 75 gives 2.
            // The mesh UVs are left as they are.
            float changeWidth = float.Parse(valueArr[1]);
            float changeHeight = float.Parse(valueArr[2]);
            currentObj.GetComponent<Renderer>().material.mainTextureScale = new Vector2(150 / changeWidth, 150 / changeHeight);
            // 保存地板缩放
            if (currentObj.CompareTag("Floor"))
            {
                RoomDto currentRoomDto = GetRoomDtoDataByGUID(currentObj.name);
                if (currentRoomDto.FloorTex == null)
                {
                    currentRoomDto.FloorTex = new MyTextureDto();
                }
                // TexSize keeps the sizes truncated to int, so 299.7 is stored as "299", while the
                // tiling above used the unrounded value.
                currentRoomDto.FloorTex.TexSize = (int)changeWidth + "_" + (int)changeHeight;


            }
            else
            {
                ////造型线
                FurnitureInfo3D tempFurnitureInfo3D = currentObj.GetComponent<FurnitureInfo3D>();
                BoDaXianDto tempBoDaxianDto = tempFurnitureInfo3D.boDaXianDto;
                if (tempBoDaxianDto.FloorTex == null)
                {
                    tempBoDaxianDto.FloorTex = new MyTextureDto();
                }
                tempBoDaxianDto.FloorTex.TexSize = (int)changeWidth + "_" + (int)changeHeight;

            }


        }
        else if (valueArr[0] == "2")
        {
            //旋转
            shareMethods.AddDiagnosisLogStrMessage("SetFloorUVMeshChange 333");

            Material mat = currentObj.GetComponent<Renderer>().material;
            // The value arrives in degrees. For example, 90 is passed to the shader as π/2 (about
            // 1.5708), while TexAngle keeps 90.
            float num = float.Parse(valueArr[1]);
            // The angle goes to the shader's "_RotationSpeed" in radians, as in
            // SetNewFloorUVMeshChange.
            mat.SetFloat("_RotationSpeed", num / 180f * Mathf.PI);
            // 保存地板旋转
            if (currentObj.CompareTag("Floor"))
            {
                RoomDto currentRoomDto = GetRoomDtoDataByGUID(currentObj.name);
                if (currentRoomDto.FloorTex == null)
                {
                    currentRoomDto.FloorTex = new MyTextureDto();
                }
                currentRoomDto.FloorTex.TexAngle = num;
            }
            else
            {
                ////造型线
                FurnitureInfo3D tempFurnitureInfo3D = currentObj.GetComponent<FurnitureInfo3D>();
                BoDaXianDto tempBoDaxianDto = tempFurnitureInfo3D.boDaXianDto;
                if (tempBoDaxianDto.FloorTex == null)
                {
                    tempBoDaxianDto.FloorTex = new MyTextureDto();
                }
                tempBoDaxianDto.FloorTex.TexAngle = num;
            }

        }
    }

    // 新的地板UV变化
    public static void SetNewFloorUVMeshChange(GameObject currentObj, string cValue)
    {
        // Uses the same "mode_a_b" command as SetFloorUVMeshChange and the same translation.
        // Scaling regenerates UVs through Refresh3DFloorMesh instead of setting material tiling,
        // and rotation installs the RotateUVs shader. There is no early return for defaultDiBanID
        // floors; only a null object returns early.
        shareMethods.AddDiagnosisLogStrMessage("SetNewFloorUVMeshChange cValue = " + cValue);

        if (currentObj == null)
        {
            return;
        }
        MeshFilter tempMF = currentObj.GetComponent<MeshFilter>();
        Mesh m = tempMF.mesh;
        string[] valueArr = cValue.Split('_');
        //中间用旋转  上下左右用平移  边框用缩放
        if (valueArr[0] == "0")
        {
            //平移
            shareMethods.AddDiagnosisLogStrMessage("SetNewFloorUVMeshChange 11");

            // The offset is added to the current UVs and to the stored TexOffset, exactly as in
            // SetFloorUVMeshChange.
            float changex = float.Parse(valueArr[1]);
            float changey = float.Parse(valueArr[2]);

            Vector2[] uvs2 = new Vector2[m.uv.Length];
            for (int i = 0; i < m.uv.Length; i++)
            {
                uvs2[i] = new Vector2(m.uv[i].x + changex, m.uv[i].y + changey);
            }
            currentObj.GetComponent<MeshFilter>().mesh = DrawMesh(m.vertices, uvs2, m.triangles);


            float oldOffsetx = 0;
            float oldOffsety = 0;

            // 保存地板平移
            if (currentObj.CompareTag("Floor"))
            {
                RoomDto currentRoomDto = GetRoomDtoDataByGUID(currentObj.name);
                if (currentRoomDto.FloorTex == null)
                {
                    currentRoomDto.FloorTex = new MyTextureDto();
                }
                if (currentRoomDto.FloorTex.TexOffset != null && currentRoomDto.FloorTex.TexOffset.Length > 0)
                {
                    string[] nums = currentRoomDto.FloorTex.TexOffset.Split('_');
                    oldOffsetx = float.Parse(nums[0]);
                    oldOffsety = float.Parse(nums[1]);
                }
                currentRoomDto.FloorTex.TexOffset = (changex + oldOffsetx) + "_" + (changey + oldOffsety);
            }
            else
            {
                FurnitureInfo3D tempFurnitureInfo3D = currentObj.GetComponent<FurnitureInfo3D>();
                BoDaXianDto tempBoDaxianDto = tempFurnitureInfo3D.boDaXianDto;
                if (tempBoDaxianDto.FloorTex == null)
                {
                    tempBoDaxianDto.FloorTex = new MyTextureDto();
                }
                if (tempBoDaxianDto.FloorTex.TexOffset != null && tempBoDaxianDto.FloorTex.TexOffset.Length > 0)
                {
                    string[] nums = tempBoDaxianDto.FloorTex.TexOffset.Split('_');
                    oldOffsetx = float.Parse(nums[0]);
                    oldOffsety = float.Parse(nums[1]);
                }
                tempBoDaxianDto.FloorTex.TexOffset = (changex + oldOffsetx) + "_" + (changey + oldOffsety);
            }
        }
        else if (valueArr[0] == "1")
        {
            shareMethods.AddDiagnosisLogStrMessage("SetNewFloorUVMeshChange 22");

            //缩放
            float changeWidth = float.Parse(valueArr[1]);
            // Width and height are the tile size, stored truncated to int as TexSize before any
            // mesh refresh.
            float changeHeight = float.Parse(valueArr[2]);
            // 保存地板缩放
            if (currentObj.CompareTag("Floor"))
            {
                RoomDto currentRoomDto = GetRoomDtoDataByGUID(currentObj.name);
                if (currentRoomDto.FloorTex == null)
                {
                    currentRoomDto.FloorTex = new MyTextureDto();
                }
                currentRoomDto.FloorTex.TexSize = (int)changeWidth + "_" + (int)changeHeight;
                // An empty floorTextureID, or the value "0", is treated as no texture, and the 2D
                // refresh is skipped.
                if (currentRoomDto.floorTextureID != null && currentRoomDto.floorTextureID.Length > 0 && currentRoomDto.floorTextureID != "0")
                {

                    Products hasPro = CSencesController.Instance.fnGetProducts(currentRoomDto.floorTextureID);
                    // The 2D floor mesh is refreshed only when all of these hold: the product's
                    // proSort is defaultDiZhuanID, the numeric texture ID is above newDizhuanID,
                    // TexSize is set, and GetFloorGObj finds an object. int.Parse requires
                    // floorTextureID to be numeric at this point.
                    if (hasPro.proSort == ProduceSortList.defaultDiZhuanID && int.Parse(currentRoomDto.floorTextureID) > newDizhuanID && currentRoomDto.FloorTex.TexSize != null && currentRoomDto.FloorTex.TexSize.Length > 0 && GetFloorGObj(currentRoomDto.gUID) != null)
                    {
                        Refresh2DFloorMesh(GetFloorGObj(currentRoomDto.gUID), changeWidth, changeHeight);

                    }
                }

            }
            else
            {
                ////造型线
                FurnitureInfo3D tempFurnitureInfo3D = currentObj.GetComponent<FurnitureInfo3D>();
                BoDaXianDto tempBoDaxianDto = tempFurnitureInfo3D.boDaXianDto;
                if (tempBoDaxianDto.FloorTex == null)
                {
                    tempBoDaxianDto.FloorTex = new MyTextureDto();
                }
                tempBoDaxianDto.FloorTex.TexSize = (int)changeWidth + "_" + (int)changeHeight;
            }


            // Runs for floors and for other objects alike, after the size has been stored, and
            // passes along the isNewAndProgram flag.
            Refresh3DFloorMesh(currentObj, changeWidth, changeHeight, DownloadAndCreateAssect.downloadAndCreateAssect.isNewAndProgram);
        }
        else if (valueArr[0] == "2")
        {
            shareMethods.AddDiagnosisLogStrMessage("SetNewFloorUVMeshChange 333");

            //旋转
            float angle = float.Parse(valueArr[1]) / 180f * Mathf.PI;//弧度制
            // The material's shader is replaced with RotateUVs so that _RotationSpeed has a
            // property to act on.
            currentObj.GetComponent<Renderer>().material.shader = Resources.Load("UnityCore/RotateUVs") as Shader;
            currentObj.GetComponent<Renderer>().material.SetFloat("_RotationSpeed", angle);
            // 保存地板旋转
            if (currentObj.tag == "Floor")
            {
                RoomDto currentRoomDto = GetRoomDtoDataByGUID(currentObj.name);
                if (currentRoomDto.FloorTex == null)
                {
                    currentRoomDto.FloorTex = new MyTextureDto();
                }
                // TexAngle is stored in degrees, read again from cValue, not as the radian value
                // given to the shader.
                currentRoomDto.FloorTex.TexAngle = float.Parse(valueArr[1]);
                GameObject tempFloorObj = GetFloorGObj(currentRoomDto.gUID);
                // The same shader and angle are copied onto the floor object returned by
                // GetFloorGObj, so both of the room's floor objects show the same rotation.
                tempFloorObj.GetComponent<Renderer>().material.shader = Resources.Load("UnityCore/RotateUVs") as Shader;
                tempFloorObj.GetComponent<Renderer>().material.SetFloat("_RotationSpeed", angle);
            }
            else
            {
                ////造型线
                FurnitureInfo3D tempFurnitureInfo3D = currentObj.GetComponent<FurnitureInfo3D>();
                BoDaXianDto tempBoDaxianDto = tempFurnitureInfo3D.boDaXianDto;
                if (tempBoDaxianDto.FloorTex == null)
                {
                    tempBoDaxianDto.FloorTex = new MyTextureDto();
                }
                tempBoDaxianDto.FloorTex.TexAngle = float.Parse(valueArr[1]);
            }
        }


    }

    /*
     *获得与房间有关联的所有墙（从最外围墙一直找）
     */
    public List<RoomWallDto> getAllPeripheralWall()
    {
        // Walls are collected in WallList order. Null entries, deleted entries, and walls whose
        // CheckWallInRoom is not InRoom are skipped. If nothing matches, a new empty list is
        // returned.
        List<RoomWallDto> tempWallList = new List<RoomWallDto>();


        foreach (RoomWallDto tempWallDto in currentProgramData.WallList)
        {
            if (tempWallDto == null || tempWallDto.DeleteStatus == (int)DeleteStatusList.Deleted)
                continue;
            if (tempWallDto.CheckWallInRoom() == (int)InRoomsList.InRoom)
                tempWallList.Add(tempWallDto);
        }
        return tempWallList;
    }

    /*
 *获得当前墙所在房间的所有墙（从房间去找）
 */
    public List<RoomWallDto> getCurrentRoomAllWallData(RoomDto cRoom)
    {

        shareMethods.AddDiagnosisLogStrMessage("getCurrentRoomAllWallData");

        // A null room gives an empty list. A wall matches when its gUID is in the room's
        // WallGUIDList. The result follows WallList order, not WallGUIDList order, and repeated
        // GUIDs in WallGUIDList do not add a wall twice.
        List<RoomWallDto> tempWallList = new List<RoomWallDto>();
        if (null == cRoom)
        {
            return tempWallList;
        }
        for (int i = 0; i < currentProgramData.WallList.Count; i++)
        {

            if (currentProgramData.WallList[i] == null || currentProgramData.WallList[i].DeleteStatus == (int)DeleteStatusList.Deleted)
                continue;


            if (cRoom.WallGUIDList != null && cRoom.WallGUIDList.Count > 0 && currentProgramData.WallList != null && currentProgramData.WallList.Count > 0 && currentProgramData.WallList[i] != null && currentProgramData.WallList[i].gUID != null && cRoom.WallGUIDList.Contains(currentProgramData.WallList[i].gUID))//判断wallList是否包含着我们传入的GUID
                tempWallList.Add(currentProgramData.WallList[i]);

        }
        return tempWallList;
    }

    /**
     * 判断墙上的家具能不能创建在3D中
     * */
    public bool isOnlyCreateIn3D(int categoryID)
    {

        shareMethods.AddDiagnosisLogStrMessage("isOnlyCreateIn3D categoryID = " + categoryID);

        // Returns true when the ID equals one of the literal values listed here, or when its
        // decimal string is found in wallCategorys; otherwise returns false.
        if (categoryID != 7333 &&
            categoryID != 7344 &&
            categoryID != 7010 &&
            categoryID != 7100 &&
            categoryID != 7110 &&
            categoryID != 7115 &&
            categoryID != 7120 &&
            categoryID != 7125 &&
            categoryID != 7130 &&
            categoryID != 7131 &&
            categoryID != 7050 &&
            categoryID != 3305 &&
            categoryID != 10110 &&
            categoryID != 3315 &&
            categoryID != 7045 &&
            categoryID != 7352 &&
            categoryID != 7030 &&
            categoryID != 7396 &&
            categoryID != 10130 &&
            categoryID != 22390 &&
            categoryID != 22290 &&
            categoryID != 22260 &&
            categoryID != 22300 &&
            categoryID != 7395 &&
            categoryID != 10010 &&
            categoryID != 22130 &&
            !DrawRoomScript.drawRoomScript.wallCategorys.Contains(categoryID.ToString()))
        {
            return false;
        }
        return true;

    }


    /**
     * 像素到mm转换
     * */
    public void getTextureWidthAndHeightToMillimeter(Texture2D _tex, int imgW, int imgH, int wallHeight, out int widthMM, out int heightMM)
    {
        shareMethods.AddDiagnosisLogStrMessage("getTextureWidthAndHeightToMillimeter");

        // 700 by 700 is the result when neither a usable explicit size nor a texture is available.
        // An explicit size wins only when both values are non-zero; if either is zero, the
        // texture's pixel size is used.
        widthMM = 700;
        heightMM = 700;
        if (imgW != 0 && imgH != 0)
        {
            int _imgW = imgW;
            int _imgH = imgH;

            // A 256 by 1024 image is special-cased: it gets a width of 700 and the caller's
            // wallHeight as its height, so it stretches over the full wall.
            if (_imgW == 256 && _imgH == 1024)
            {
                widthMM = 700;
                heightMM = wallHeight;
            }
            else
            {
                // The conversion is linear, with 256 pixels giving 700. For example, 512 gives
                // 1400, and 300 gives 820.3125, truncated to 820.
                widthMM = (int)(_imgW / 256f * 0.7f * 1000f);
                heightMM = (int)(_imgH / 256f * 0.7f * 1000f);
            }
        }
        else if (_tex != null)
        {

            int _imgW = _tex.width;
            int _imgH = _tex.height;

            if (_imgW == 256 && _imgH == 1024)
            {
                widthMM = 700;
                heightMM = wallHeight;
            }
            else
            {
                widthMM = (int)(_imgW / 256f * 0.7f * 1000f);
                heightMM = (int)(_imgH / 256f * 0.7f * 1000f);
            }
        }
    }

    /**
     * 像素到mm转换
     * */
    public void getFloorTextureWidthAndHeightToMillimeter(Texture2D _tex, float width, float height, out int widthMM, out int heightMM)
    {
        shareMethods.AddDiagnosisLogStrMessage("getFloorTextureWidthAndHeightToMillimeter");

        // A texture's pixel size takes priority over width and height, and there is no 256 by 1024
        // special case. For example, a width of 128 gives 350, and a width of 0 gives 0.
        widthMM = 700;
        heightMM = 700;
        if (_tex != null)
        {

            int _imgW = _tex.width;
            int _imgH = _tex.height;

            widthMM = (int)(_imgW / 256f * 0.7f * 1000f);
            heightMM = (int)(_imgH / 256f * 0.7f * 1000f);
        }
        else
        {
            widthMM = (int)(width / 256f * 0.7f * 1000f);
            heightMM = (int)(height / 256f * 0.7f * 1000f);
        }
    }


    /**
     * 获得当前墙上的所有产品
     * */
    public static List<RoomProductDto> getRoomProductsByCurrentWall(RoomWallDto cWall)
    {
        shareMethods.AddDiagnosisLogStrMessage("getRoomProductsByCurrentWall");

        // Keeps only products whose DeleteStatus equals UnDeleted, so any other status is
        // excluded, not just Deleted. Matching is by wallGUID against cWall.gUID, in list order.
        List<RoomProductDto> tempRProductList = new List<RoomProductDto>();
        if (currentProgramData.RoomProductDtoList != null && currentProgramData.RoomProductDtoList.Count > 0)
        {
            for (int i = 0; i < currentProgramData.RoomProductDtoList.Count; i++)
            {

                if (currentProgramData.RoomProductDtoList[i].DeleteStatus == (int)DeleteStatusList.UnDeleted && currentProgramData.RoomProductDtoList[i].wallGUID != null && currentProgramData.RoomProductDtoList[i].wallGUID == cWall.gUID)
                {
                    tempRProductList.Add(currentProgramData.RoomProductDtoList[i]);
                }
            }
        }
        return tempRProductList;
    }

    /*
     *  当产品库里的贴图更换完成后，刷新墙面网格的UV
     *  传入墙面物体、产品贴图及墙高
    */
    public static void Refresh3DWallMesh(GameObject meshGObj, Texture texture, float houseHeight, bool isOld, Products proLocal)
    {
        shareMethods.AddDiagnosisLogStrMessage("Refresh3DWallMesh");

        // The tile size comes from the texture or from the product's stored dimensions. Room
        // height, taken from currentClickRoomGUID and scaled by exceptNum and furnitureScale, is
        // passed as the height for the 256 by 1024 case.
        RoomDto tempRoom = GetRoomDtoDataByGUID(currentClickRoomGUID);
        int imgW, imgH;
        if (proLocal == null)
        {
            shareMethods.getTextureWidthAndHeightToMillimeter((Texture2D)texture, 0, 0, (int)(returnRoomHeight(tempRoom) * exceptNum * furnitureScale), out imgW, out imgH);
        }
        else
        {
            double tempW, tempH;
            // The product's stored dimensions are truncated to int. When both are non-zero they
            // override the texture's pixel size.
            CSencesController.Instance.fnGetTextureWidthHeight(proLocal.ID, out tempW, out tempH);
            shareMethods.getTextureWidthAndHeightToMillimeter((Texture2D)texture, (int)tempW, (int)tempH, (int)(returnRoomHeight(tempRoom) * exceptNum * furnitureScale), out imgW, out imgH);
        }


        RoomWallDto tempWall = null;
        // For an object tagged yaoxianfenqu, the wall is found through its yaoXianDto. Unless
        // isOld is set, TexSize is stored, and a defaultQiangZhuanID product forces 600 by 300.
        if (meshGObj.CompareTag("yaoxianfenqu"))
        {
            shareMethods.AddDiagnosisLogStrMessage("Refresh3DWallMesh 11");

            YaoXianDto tempYaoXianDto = meshGObj.GetComponent<FurnitureInfo3D>().yaoXianDto;
            tempWall = GetWallDataByGUID(tempYaoXianDto.WallGUID);
            if (!isOld)
            {
                if (proLocal != null && proLocal.proSort == ProduceSortList.defaultQiangZhuanID)
                {
                    imgW = 600;
                    imgH = 300;
                }

                tempYaoXianDto.WallTex.TexSize = imgW + "_" + imgH;
            }

        }
        else if (meshGObj.CompareTag("Wall"))
        {
            shareMethods.AddDiagnosisLogStrMessage("Refresh3DWallMesh 22");

            // A wall face's parent is named by the wall GUID. The child name picks face A or B,
            // and A is checked first, so a name containing both letters is treated as A.
            tempWall = GetWallDataByGUID(meshGObj.transform.parent.name);

            if (meshGObj.name.Contains("A"))
            {
                //有产品 保持产品的贴图比例
                if (tempWall.WallMeshATex.ProductID != null && tempWall.WallMeshATex.ProductID != string.Empty)
                {
                    if (proLocal == null)
                    {
                        proLocal = CSencesController.Instance.fnGetProducts(tempWall.WallMeshATex.ProductID);
                    }

                    // The product is fetched by the face's ProductID only when none was passed in.
                    // A defaultQiangZhuanID product forces a 600 by 300 tile, which also drives
                    // the UV scaling below.
                    if (proLocal.proSort == ProduceSortList.defaultQiangZhuanID)
                    {
                        imgW = 600;
                        imgH = 300;
                    }
                }
                // With isOld set, the stored TexSize is kept, but imgW and imgH still size the
                // UVs.
                if (!isOld)
                {
                    tempWall.WallMeshATex.TexSize = imgW + "_" + imgH;
                }
                // Links the texture record to its wall, gives it a GUID only the first time, and
                // copies WallmeshATextureID into ProductID when it is set.
                tempWall.WallMeshATex.ParentGUID = tempWall.gUID;
                if (tempWall.WallMeshATex.GUID == null || tempWall.WallMeshATex.GUID == string.Empty)
                {
                    tempWall.WallMeshATex.GUID = Guid.NewGuid().ToString();
                }
                if (tempWall.WallmeshATextureID != null && tempWall.WallmeshATextureID != string.Empty)
                {
                    tempWall.WallMeshATex.ProductID = tempWall.WallmeshATextureID;
                }

            }
            else if (meshGObj.name.Contains("B"))
            {
                if (tempWall.WallMeshBTex.ProductID != null && tempWall.WallMeshBTex.ProductID != string.Empty)
                {
                    if (proLocal == null)
                    {
                        proLocal = CSencesController.Instance.fnGetProducts(tempWall.WallMeshBTex.ProductID);
                    }

                    if (proLocal.proSort == ProduceSortList.defaultQiangZhuanID)
                    {
                        imgW = 600;
                        imgH = 300;
                    }
                }
                if (!isOld)
                {
                    tempWall.WallMeshBTex.TexSize = imgW + "_" + imgH;
                }
                // Face B gets the same bookkeeping as face A, using WallmeshBTextureID.
                tempWall.WallMeshBTex.ParentGUID = tempWall.gUID;
                if (tempWall.WallMeshBTex.GUID == null || tempWall.WallMeshBTex.GUID == string.Empty)
                {
                    tempWall.WallMeshBTex.GUID = Guid.NewGuid().ToString();
                }
                if (tempWall.WallmeshBTextureID != null && tempWall.WallmeshBTextureID != string.Empty)
                {
                    tempWall.WallMeshBTex.ProductID = tempWall.WallmeshBTextureID;
                }

            }
        }

        shareMethods.AddDiagnosisLogStrMessage("Refresh3DWallMesh 33");


        MeshFilter mf = meshGObj.GetComponent<MeshFilter>();
        //顶点
        Vector3[] vs = mf.mesh.vertices;
        //uv坐标
        Vector2[] uvs = new Vector2[mf.mesh.vertices.Length];
        // Heights are dropped so the horizontal extent comes from the distance between the XZ
        // corners of the bounding box. This matches the wall's length for a straight wall.
        Vector3 tempMin = mf.mesh.bounds.min;
        Vector3 tempMax = mf.mesh.bounds.max;
        //忽略高度
        tempMin = new Vector3(tempMin.x, 0, tempMin.z);
        tempMax = new Vector3(tempMax.x, 0, tempMax.z);


        float Awidth = 0; float Aheight = 0;

        //墙面宽度和高度 

        Awidth = Vector3.Distance(tempMin, tempMax) * exceptNum * furnitureScale;
        // The vertical extent comes from the houseHeight argument, not from the mesh's own height.
        Aheight = houseHeight * exceptNum * furnitureScale;



        // These give the number of tile repeats. For example, an Awidth of 3500 with imgW of 700
        // makes width 5, so the texture repeats five times along the wall.
        float width = Awidth / imgW;
        float height = Aheight / imgH;
        for (int i = 0; i < vs.Length; i++)
        {
            // U is each vertex's horizontal distance from the bounds minimum, and V is its raw y.
            uvs[i] = new Vector2(Vector3.Distance(tempMin, new Vector3(vs[i].x, 0, vs[i].z)), vs[i].y);
        }


        // The UVs are first moved so their smallest u and v become zero, then divided by their
        // largest values so they lie in 0 to 1.
        float xMin = uvs[0].x; float yMin = uvs[0].y;
        float xMax = uvs[0].x; float yMax = uvs[0].y;
        //坐标处理
        for (int i = 0; i < uvs.Length; i++)
        {
            if (uvs[i].x < xMin)
                xMin = uvs[i].x;
            if (uvs[i].y < yMin)
                yMin = uvs[i].y;
        }
        for (int i = 0; i < uvs.Length; i++)
        {
            uvs[i] = new Vector2(uvs[i].x - xMin, uvs[i].y - yMin);
        }
        xMax = uvs[0].x; yMax = uvs[0].y;
        for (int i = 0; i < uvs.Length; i++)
        {
            if (uvs[i].x > xMax)
                xMax = uvs[i].x;
            if (uvs[i].y > yMax)
                yMax = uvs[i].y;
        }
        //重新赋值
        for (int i = 0; i < uvs.Length; i++)
        {
            // Each normalized coordinate is multiplied by the repeat count. For example, a vertex
            // halfway along a wall with width 5 gets u = 2.5.
            uvs[i] = new Vector2(uvs[i].x / xMax * width, uvs[i].y / yMax * height);
        }
        //网格重新赋值
        mf.mesh = DrawMesh(mf.mesh.vertices, uvs, mf.mesh.triangles);

        shareMethods.AddDiagnosisLogStrMessage("Refresh3DWallMesh end");

    }

    public static void Refresh3DWallMeshBaseLWSGX(GameObject meshGObj, float width, float height)
    {
        shareMethods.AddDiagnosisLogStrMessage("Refresh3DWallMeshBaseLWSGX");

        // The product is the object's grandparent, found by name. When realSize and originalSize
        // differ, the scale factors come from fields 0 and 2. For example, "1200_50_600" against
        // "600_50_300" gives xScale 2 and yScale 2.
        RoomProductDto tempRoomProductDto = GetProductDataByGUID(meshGObj.transform.parent.parent.name);
        string[] realSize = tempRoomProductDto.realSize.Split('_');
        string[] originalSize = tempRoomProductDto.originalSize.Split('_');
        float xScale = 1;
        float yScale = 1;
        if (tempRoomProductDto.realSize != tempRoomProductDto.originalSize)
        {

            xScale = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(realSize[0]) / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(originalSize[0]);
            yScale = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(realSize[2]) / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(originalSize[2]);
        }
        MeshFilter mf = meshGObj.GetComponent<MeshFilter>();

        float Awidth = 0; float Aheight = 0;


        // The extent is the largest pairwise difference in x and in z over all vertex pairs. This
        // costs n² comparisons and logs every vertex.
        foreach (Vector3 p1 in mf.mesh.vertices)
        {
            shareMethods.AddDiagnosisLogStrMessage("Refresh3DWallMeshBaseLWSGX v =" + p1);
            foreach (Vector3 p2 in mf.mesh.vertices)
            {
                if (Mathf.Abs(p1.x - p2.x) > Awidth)
                {
                    Awidth = Mathf.Abs(p1.x - p2.x);
                }
                if (Mathf.Abs(p1.z - p2.z) > Aheight)
                {
                    Aheight = Mathf.Abs(p1.z - p2.z);
                }
            }

        }

        Awidth = Awidth * exceptNum * furnitureScale * xScale;
        Aheight = Aheight * exceptNum * furnitureScale * yScale;

        //顶点
        Vector3[] vs = mf.mesh.vertices;
        //uv坐标
        Vector2[] uvs = new Vector2[mf.mesh.vertices.Length];



        // The width and height arguments are the tile size, so these give repeat counts before the
        // same normalize-and-scale steps used in Refresh3DWallMesh.
        float tempW = Awidth / width;
        float tempH = Aheight / height;
        for (int i = 0; i < vs.Length; i++)
        {
            // This mesh is projected onto its local XZ plane, unlike Refresh3DWallMesh, which uses
            // horizontal distance and y.
            uvs[i] = new Vector2(vs[i].x, vs[i].z);
        }


        float xMin = uvs[0].x; float yMin = uvs[0].y;
        float xMax = uvs[0].x; float yMax = uvs[0].y;
        //坐标处理
        for (int i = 0; i < uvs.Length; i++)
        {
            if (uvs[i].x < xMin)
                xMin = uvs[i].x;
            if (uvs[i].y < yMin)
                yMin = uvs[i].y;
        }
        for (int i = 0; i < uvs.Length; i++)
        {
            uvs[i] = new Vector2(uvs[i].x - xMin, uvs[i].y - yMin);
        }
        xMax = uvs[0].x; yMax = uvs[0].y;
        for (int i = 0; i < uvs.Length; i++)
        {
            if (uvs[i].x > xMax)
                xMax = uvs[i].x;
            if (uvs[i].y > yMax)
                yMax = uvs[i].y;
        }
        //重新赋值
        for (int i = 0; i < uvs.Length; i++)
        {
            uvs[i] = new Vector2(uvs[i].x / xMax * tempW, uvs[i].y / yMax * tempH);
        }

        //网格重新赋值
        mf.mesh = DrawMesh(mf.mesh.vertices, uvs, mf.mesh.triangles);
    }
    /***墙面上产品刷新**/
    public static void Refresh3DWallMeshSGX(GameObject meshGObj, Texture texture, Products proLocal, Products previousWallProDto)
    {
        shareMethods.AddDiagnosisLogStrMessage("Refresh3DWallMeshSGX");
        // The tile size comes from the texture or from the product's stored dimensions, in the
        // same way as in Refresh3DWallMesh.
        RoomDto tempRoom = GetRoomDtoDataByGUID(currentClickRoomGUID);
        int imgW, imgH;
        if (proLocal == null)
        {
            shareMethods.getTextureWidthAndHeightToMillimeter((Texture2D)texture, 0, 0, (int)(returnRoomHeight(tempRoom) * exceptNum * furnitureScale), out imgW, out imgH);
        }
        else
        {
            double texW, texH;
            CSencesController.Instance.fnGetTextureWidthHeight(proLocal.ID, out texW, out texH);
            shareMethods.getTextureWidthAndHeightToMillimeter((Texture2D)texture, (int)texW, (int)texH, (int)(returnRoomHeight(tempRoom) * exceptNum * furnitureScale), out imgW, out imgH);
        }
        RoomProductDto tempRoomProductDto = GetProductDataByGUID(meshGObj.transform.parent.parent.name);
        // The computed size is stored only when the product has no TexSize yet. The overrides
        // below apply only when isNewAndProgram is false.
        if (tempRoomProductDto.ProductFloor.TexSize == null || tempRoomProductDto.ProductFloor.TexSize.Length < 1)
        {
            tempRoomProductDto.ProductFloor.TexSize = imgW + "_" + imgH;
        }
        // 第一次加载方案时，墙上有两个不同产品 用上面的尺寸得话后一个产品刷新会导致尺寸不对
        if (proLocal != null && proLocal.proSort == ProduceSortList.defaultQiangZhuanID && !DownloadAndCreateAssect.downloadAndCreateAssect.isNewAndProgram && previousWallProDto == null)
        {
            tempRoomProductDto.ProductFloor.TexSize = "600" + "_" + "300";
        }
        if (proLocal != null && proLocal.proSort == ProduceSortList.defaultQiangZhuanID && !DownloadAndCreateAssect.downloadAndCreateAssect.isNewAndProgram && previousWallProDto != null && previousWallProDto.proSort == ProduceSortList.defaultQiangZhiID)
        {
            tempRoomProductDto.ProductFloor.TexSize = "600" + "_" + "300";
        }
        if (proLocal != null && proLocal.proSort == ProduceSortList.defaultQiangZhiID && !DownloadAndCreateAssect.downloadAndCreateAssect.isNewAndProgram && previousWallProDto == null)
        {
            tempRoomProductDto.ProductFloor.TexSize = imgW + "_" + imgH;
        }
        if (proLocal != null && proLocal.proSort == ProduceSortList.defaultQiangZhiID && !DownloadAndCreateAssect.downloadAndCreateAssect.isNewAndProgram && previousWallProDto != null && previousWallProDto.proSort == ProduceSortList.defaultQiangZhuanID)
        {
            tempRoomProductDto.ProductFloor.TexSize = imgW + "_" + imgH;
        }
        if (proLocal != null && proLocal.proSort == ProduceSortList.defaultQiangZhiID && !DownloadAndCreateAssect.downloadAndCreateAssect.isNewAndProgram && previousWallProDto != null && previousWallProDto.proSort == ProduceSortList.defaultQiangZhiID)
        {
            tempRoomProductDto.ProductFloor.TexSize = imgW + "_" + imgH;
        }

        MeshFilter mf = meshGObj.GetComponent<MeshFilter>();

        float Awidth = 0; float Aheight = 0;


        // The extent is measured as in Refresh3DWallMeshBaseLWSGX, but with no realSize scaling.
        foreach (Vector3 p1 in mf.mesh.vertices)
        {
            shareMethods.AddDiagnosisLogStrMessage("Refresh3DWallMeshSGX v = " + p1);
            foreach (Vector3 p2 in mf.mesh.vertices)
            {
                if (Mathf.Abs(p1.x - p2.x) > Awidth)
                {
                    Awidth = Mathf.Abs(p1.x - p2.x);
                }
                if (Mathf.Abs(p1.z - p2.z) > Aheight)
                {
                    Aheight = Mathf.Abs(p1.z - p2.z);
                }
            }

        }

        Awidth = Awidth * exceptNum * furnitureScale;
        Aheight = Aheight * exceptNum * furnitureScale;

        //顶点
        Vector3[] vs = mf.mesh.vertices;
        //uv坐标
        Vector2[] uvs = new Vector2[mf.mesh.vertices.Length];



        // The repeat counts use imgW and imgH directly, so the 600 by 300 written into TexSize
        // above changes only the stored value, not these UVs.
        float tempW = Awidth / imgW;
        float tempH = Aheight / imgH;
        for (int i = 0; i < vs.Length; i++)
        {
            uvs[i] = new Vector2(vs[i].x, vs[i].z);
        }


        float xMin = uvs[0].x; float yMin = uvs[0].y;
        float xMax = uvs[0].x; float yMax = uvs[0].y;
        //坐标处理
        for (int i = 0; i < uvs.Length; i++)
        {
            if (uvs[i].x < xMin)
                xMin = uvs[i].x;
            if (uvs[i].y < yMin)
                yMin = uvs[i].y;
        }
        for (int i = 0; i < uvs.Length; i++)
        {
            uvs[i] = new Vector2(uvs[i].x - xMin, uvs[i].y - yMin);
        }
        xMax = uvs[0].x; yMax = uvs[0].y;
        for (int i = 0; i < uvs.Length; i++)
        {
            if (uvs[i].x > xMax)
                xMax = uvs[i].x;
            if (uvs[i].y > yMax)
                yMax = uvs[i].y;
        }
        //重新赋值
        for (int i = 0; i < uvs.Length; i++)
        {
            uvs[i] = new Vector2(uvs[i].x / xMax * tempW, uvs[i].y / yMax * tempH);
        }
        //网格重新赋值
        mf.mesh = DrawMesh(mf.mesh.vertices, uvs, mf.mesh.triangles);
    }

}
