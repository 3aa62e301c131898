/*
 * Applies a user's custom image to a wall side, room floor or ceiling, or a bodaxianfenqu or
 * yaoxianfenqu zone, and handles the callbacks that attach downloaded models and textures to
 * furniture. ModificationCustomImageData finds the target surface through GetCustomCurrentWallObj.
 * It then either centres the image on its own object or spreads the texture over the whole
 * surface, writes the size string into the room, wall or zone record, and marks other images on
 * that surface as State 1. DownLoadModelCallBackTo scales and rotates a loaded model, links its
 * model and makeup records to the product, and starts DownLoadTexture. DownLoadTexture requests
 * each child renderer's textures, with DownLoadMainTextureCallBacks as the callback that picks the
 * cached high or low texture and the normal map. DownLoadMainTextureCallBack fills the plan-view
 * image.
 */
using UnityEngine;
using System.Collections;
using LantaviaHouseData;
using System.Collections.Generic;

public partial class CHouse3D : MonoBehaviour
{
    //modify user custom image 
    public void ModificationCustomImageData(Params paramsArr, GameObject currentChooseCustomObj)
    {
        // Resizes and reapplies a custom image using paramsArr. When isJuZhong is 1, the image
        // object keeps its own mesh and only its UVs and size are rebuilt. Otherwise the surface
        // under it takes the texture, its mesh is refreshed to the new size, other images on that
        // surface are retired, and the image object is destroyed.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationCustomImageData start");
        HouseUsedCustomImage image = null;
        if (currentChooseCustomObj != null)
        {
            // The chosen object's name is used as the image GUID, so the image record is looked up
            // by that name.
            image = ShareMethods.GetUserCustomImageDataByGUID(currentChooseCustomObj.name);
        }
        else
        {
            image = CHouse3D_DragObject.current._lastCustomImage;
        }

        // Nothing changes unless both an image record and a chosen object exist, so a null
        // currentChooseCustomObj always ends the call here.
        if (image == null || currentChooseCustomObj == null)
        {
            return;
        }
        // The surface the image is drawn on is resolved from BelongCategory and WallGUID; without
        // it there is nothing to resize or retexture.
        GameObject parentObj = GetCustomCurrentWallObj(image);
        if (parentObj == null)
        {
            return;
        }
        // The requested size is stored first. In the whole-cover branch, the category code may
        // overwrite it with the surface's own size when isZhengPu is 1.
        image.Width = paramsArr.width;
        image.Height = paramsArr.height;

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationCustomImageData 1");
        //true 居中 false 整铺
        if (paramsArr.isJuZhong == 1)
        {
            // BelongCategory is lower-cased before matching, so a case only matches when its
            // constant is a lower-case string.
            switch (image.BelongCategory.ToLower())
            {
                case LantaviaHouseData.Enum.BelongCategoryCustom.wall:
                    CHouse3D_DragObject.current.CreateCustomImageMeshUV_Center(currentChooseCustomObj, ShareMethods.GetWallDataByGUID(image.WallGUID), image, image.Width, image.Height);//居中
                    break;
                case LantaviaHouseData.Enum.BelongCategoryCustom.floor:
                    // The floor and bodaxianfenqu cases pass true and the ceiling case passes
                    // false to the floor-centre UV builder. All three then refresh the image
                    // object's own mesh at the new width and height.
                    CHouse3D_DragObject.current.CreateCustomImageMeshUV_FloorCenter(currentChooseCustomObj, image, image.Width, image.Height, true);//居中地面
                    ShareMethods.Refresh3DFloorMesh(currentChooseCustomObj, image.Width, image.Height, false);
                    break;
                case LantaviaHouseData.Enum.BelongCategoryCustom.celling:
                    CHouse3D_DragObject.current.CreateCustomImageMeshUV_FloorCenter(currentChooseCustomObj, image, image.Width, image.Height, false);//居中顶部
                    ShareMethods.Refresh3DFloorMesh(currentChooseCustomObj, image.Width, image.Height, false);
                    break;
                case LantaviaHouseData.Enum.BelongCategoryCustom.bodaxianfenqu:
                    CHouse3D_DragObject.current.CreateCustomImageMeshUV_FloorCenter(currentChooseCustomObj, image, image.Width, image.Height, true);//居中地面
                    ShareMethods.Refresh3DFloorMesh(currentChooseCustomObj, image.Width, image.Height, false);
                    break;
                case LantaviaHouseData.Enum.BelongCategoryCustom.yaoxianfenqu:
                    // A yaoxianfenqu zone carries its data on FurnitureInfo3D. Without that
                    // component the method returns here, before ShowType and UVRotate are updated.
                    if (parentObj.GetComponent<FurnitureInfo3D>() == null)
                    {
                        return;
                    }
                    YaoXianDto yaoXian = parentObj.GetComponent<FurnitureInfo3D>().yaoXianDto;
                    // Zone side "a" maps to image mesh name "_A" and any other value maps to "_B".
                    // The centred UVs are then built against the zone's wall looked up from
                    // yaoXian.WallGUID, not image.WallGUID.
                    if (yaoXian.WallMeshName == "a")
                    {
                        image.WallMeshName = "_A";
                    }
                    else
                    {
                        image.WallMeshName = "_B";
                    }
                    CHouse3D_DragObject.current.CreateCustomImageMeshUV_Center(currentChooseCustomObj, ShareMethods.GetWallDataByGUID(yaoXian.WallGUID), image, image.Width, image.Height);//居中
                    break;
                default:
                    break;
            }
            // UVRotate is filled from the x component of the image object's mainTextureScale after
            // the UV rebuild.
            image.ShowType = CustomImageType.JuZhong;
            image.UVRotate = currentChooseCustomObj.GetComponent<Renderer>().material.mainTextureScale.x;
        }
        else
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationCustomImageData 2");
            // Bounds used by the floor, ceiling and bodaxianfenqu branches; each branch seeds them
            // from the first vertex.
            float maxx = 0;
            float maxz = 0;
            float minx = 0;
            float minz = 0;
            switch (image.BelongCategory.ToLower())
            {
                case LantaviaHouseData.Enum.BelongCategoryCustom.wall:
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationCustomImageData 3");
                    // The usable wall height in image units starts as the room height times
                    // exceptNum and furnitureScale. It is then lowered to the MarginFloor of the
                    // lowest live yaoxian strip on the same side.
                    RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(image.WallGUID);
                    RoomDto roomDto = ShareMethods.GetRoomDtoDataByGUID(wallDto.RoomDtoGuid);
                    float height = ShareMethods.returnRoomHeight(roomDto) * ShareMethods.exceptNum * ShareMethods.furnitureScale;
                    string wallName = string.Empty;
                    // The image side "_A" or "_B" becomes the lower-case side name that strips
                    // use. If neither letter appears, wallName stays empty, and Contains("") is
                    // true for every strip, so every strip then counts.
                    if (image.WallMeshName.Contains("A"))
                    {
                        wallName = "a";
                    }
                    else if (image.WallMeshName.Contains("B"))
                    {
                        wallName = "b";
                    }
                    // Example: the room height gives 2800, and two live strips on side a have
                    // MarginFloor 900 and 1200; height ends at 900. Strips with DeleteStatus 1 are
                    // skipped.
                    if (wallDto.YaoXianList != null && wallDto.YaoXianList.Count > 0)
                    {
                        foreach (YaoXianDto wallYaoXian in wallDto.YaoXianList)
                        {
                            if (wallYaoXian.DeleteStatus == 1)
                            {
                                continue;
                            }
                            if (wallYaoXian.WallMeshName.Contains(wallName) && height > wallYaoXian.MarginFloor)
                            {
                                height = (float)wallYaoXian.MarginFloor;
                            }
                        }
                    }
                    // Width is the diagonal of the mesh bounds in the x-z plane, scaled to image
                    // units. For a flat side whose footprint is a straight line, that diagonal is
                    // the side's length, and y never enters it.
                    if (paramsArr.isZhengPu == 1)//如果是整铺分割 则按墙面的宽高赋值
                    {
                        image.Width = Vector2.Distance(new Vector2(parentObj.GetComponent<MeshFilter>().mesh.bounds.min.x, parentObj.GetComponent<MeshFilter>().mesh.bounds.min.z), new Vector2(parentObj.GetComponent<MeshFilter>().mesh.bounds.max.x, parentObj.GetComponent<MeshFilter>().mesh.bounds.max.z)) * ShareMethods.exceptNum * ShareMethods.furnitureScale;
                        image.Height = height;
                    }
                    // TexSize is integer width and height joined by an underscore, truncated
                    // rather than rounded. For example, 3000.7 by 900.2 is stored as "3000_900".
                    if (image.WallMeshName.Contains("A"))
                    {
                        wallDto.WallMeshATex.TexSize = ((int)image.Width).ToString() + "_" + ((int)image.Height).ToString();
                    }
                    else if (image.WallMeshName.Contains("B"))
                    {
                        wallDto.WallMeshBTex.TexSize = ((int)image.Width).ToString() + "_" + ((int)image.Height).ToString();
                    }
                    //重置宽高
                    ShareMethods.AccordingLengWidthRefreshMesh(parentObj, image.Width, image.Height, height / ShareMethods.exceptNum / ShareMethods.furnitureScale);
                    break;
                case LantaviaHouseData.Enum.BelongCategoryCustom.floor:
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationCustomImageData 4");
                    // The extremes are seeded from vertex 0, so an empty vertex array throws an
                    // index exception here. In the loop, maxx keeps the smallest x and minx the
                    // largest, while minz and maxz hold their named values. So minx - maxx below
                    // is the positive x extent.
                    maxx = parentObj.GetComponent<MeshFilter>().mesh.vertices[0].x;
                    minx = parentObj.GetComponent<MeshFilter>().mesh.vertices[0].x;
                    minz = parentObj.GetComponent<MeshFilter>().mesh.vertices[0].z;
                    maxz = parentObj.GetComponent<MeshFilter>().mesh.vertices[0].z;
                    for (int i = 0; i < parentObj.GetComponent<MeshFilter>().mesh.vertices.Length; i++)
                    {
                        if (maxx > parentObj.GetComponent<MeshFilter>().mesh.vertices[i].x)
                        {
                            maxx = parentObj.GetComponent<MeshFilter>().mesh.vertices[i].x;
                        }
                        if (minx < parentObj.GetComponent<MeshFilter>().mesh.vertices[i].x)
                        {
                            minx = parentObj.GetComponent<MeshFilter>().mesh.vertices[i].x;
                        }
                        if (minz > parentObj.GetComponent<MeshFilter>().mesh.vertices[i].z)
                        {
                            minz = parentObj.GetComponent<MeshFilter>().mesh.vertices[i].z;
                        }
                        if (maxz < parentObj.GetComponent<MeshFilter>().mesh.vertices[i].z)
                        {
                            maxz = parentObj.GetComponent<MeshFilter>().mesh.vertices[i].z;
                        }
                    }
                    if (paramsArr.isZhengPu == 1)//如果是整铺分割 则按墙面的宽高赋值
                    {
                        // Example: vertices spanning x from -1.5 to 2.5 and z from 0 to 3 give
                        // Width = 4 and Height = 3, each times exceptNum and furnitureScale.
                        image.Width = (minx - maxx) * ShareMethods.exceptNum * ShareMethods.furnitureScale;
                        image.Height = (maxz - minz) * ShareMethods.exceptNum * ShareMethods.furnitureScale;
                    }

                    // A floor object is named by its room GUID, so the room is found from
                    // parentObj.name. ProductID is reset to "0", and the default material replaces
                    // the old one before the chosen texture is copied onto it further down.
                    RoomDto roomDto1 = ShareMethods.GetRoomDtoDataByGUID(parentObj.name);
                    roomDto1.FloorTex.TexSize = ((int)image.Width).ToString() + "_" + ((int)image.Height).ToString();
                    roomDto1.FloorTex.ProductID = "0";
                    parentObj.GetComponent<Renderer>().material = GlobalObject.defWallMat;
                    ShareMethods.Refresh3DFloorMesh(parentObj, image.Width, image.Height, false);
                    // The room's 2D plan floor is resized to the same tile size, so the plan and
                    // 3D views match.
                    GameObject floor_2d = ShareMethods.GetFloorGObj(roomDto1.gUID);
                    ShareMethods.Refresh2DFloorMesh(floor_2d, image.Width, image.Height);

                    break;
                case LantaviaHouseData.Enum.BelongCategoryCustom.celling:
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationCustomImageData 5");
                    maxx = parentObj.GetComponent<MeshFilter>().mesh.vertices[0].x;
                    minx = parentObj.GetComponent<MeshFilter>().mesh.vertices[0].x;
                    minz = parentObj.GetComponent<MeshFilter>().mesh.vertices[0].z;
                    maxz = parentObj.GetComponent<MeshFilter>().mesh.vertices[0].z;
                    for (int i = 0; i < parentObj.GetComponent<MeshFilter>().mesh.vertices.Length; i++)
                    {
                        if (maxx > parentObj.GetComponent<MeshFilter>().mesh.vertices[i].x)
                        {
                            maxx = parentObj.GetComponent<MeshFilter>().mesh.vertices[i].x;
                        }
                        if (minx < parentObj.GetComponent<MeshFilter>().mesh.vertices[i].x)
                        {
                            minx = parentObj.GetComponent<MeshFilter>().mesh.vertices[i].x;
                        }
                        if (minz > parentObj.GetComponent<MeshFilter>().mesh.vertices[i].z)
                        {
                            minz = parentObj.GetComponent<MeshFilter>().mesh.vertices[i].z;
                        }
                        if (maxz < parentObj.GetComponent<MeshFilter>().mesh.vertices[i].z)
                        {
                            maxz = parentObj.GetComponent<MeshFilter>().mesh.vertices[i].z;
                        }
                    }
                    if (paramsArr.isZhengPu == 1)//如果是整铺分割 则按墙面的宽高赋值
                    {
                        image.Width = (minx - maxx) * ShareMethods.exceptNum * ShareMethods.furnitureScale;
                        image.Height = (maxz - minz) * ShareMethods.exceptNum * ShareMethods.furnitureScale;
                    }
                    // Same steps as the floor case, but only the 3D ceiling is refreshed; no 2D
                    // object is touched.
                    RoomDto roomDto2 = ShareMethods.GetRoomDtoDataByGUID(parentObj.name);
                    roomDto2.CeilingTex.ProductID = "0";
                    roomDto2.CeilingTex.TexSize = ((int)image.Width).ToString() + "_" + ((int)image.Height).ToString();
                    parentObj.GetComponent<Renderer>().material = GlobalObject.defWallMat;
                    ShareMethods.Refresh3DFloorMesh(parentObj, image.Width, image.Height, false);
                    break;
                case LantaviaHouseData.Enum.BelongCategoryCustom.bodaxianfenqu:
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationCustomImageData 6");
                    maxx = parentObj.GetComponent<MeshFilter>().mesh.vertices[0].x;
                    minx = parentObj.GetComponent<MeshFilter>().mesh.vertices[0].x;
                    minz = parentObj.GetComponent<MeshFilter>().mesh.vertices[0].z;
                    maxz = parentObj.GetComponent<MeshFilter>().mesh.vertices[0].z;
                    for (int i = 0; i < parentObj.GetComponent<MeshFilter>().mesh.vertices.Length; i++)
                    {
                        if (maxx > parentObj.GetComponent<MeshFilter>().mesh.vertices[i].x)
                        {
                            maxx = parentObj.GetComponent<MeshFilter>().mesh.vertices[i].x;
                        }
                        if (minx < parentObj.GetComponent<MeshFilter>().mesh.vertices[i].x)
                        {
                            minx = parentObj.GetComponent<MeshFilter>().mesh.vertices[i].x;
                        }
                        if (minz > parentObj.GetComponent<MeshFilter>().mesh.vertices[i].z)
                        {
                            minz = parentObj.GetComponent<MeshFilter>().mesh.vertices[i].z;
                        }
                        if (maxz < parentObj.GetComponent<MeshFilter>().mesh.vertices[i].z)
                        {
                            maxz = parentObj.GetComponent<MeshFilter>().mesh.vertices[i].z;
                        }
                    }
                    if (paramsArr.isZhengPu == 1)//如果是整铺分割 则按墙面的宽高赋值
                    {
                        image.Width = (minx - maxx) * ShareMethods.exceptNum * ShareMethods.furnitureScale;
                        image.Height = (maxz - minz) * ShareMethods.exceptNum * ShareMethods.furnitureScale;
                    }
                    // This check runs after the size is computed. A missing FurnitureInfo3D
                    // therefore returns with image.Width and Height already changed but no mesh,
                    // record or ShowType updated.
                    if (parentObj.GetComponent<FurnitureInfo3D>() == null)
                    {
                        return;
                    }
                    BoDaXianDto boDao = parentObj.GetComponent<FurnitureInfo3D>().boDaXianDto;
                    boDao.FloorTex.TexSize = ((int)image.Width).ToString() + "_" + ((int)image.Height).ToString();
                    parentObj.GetComponent<Renderer>().material = GlobalObject.defWallMat;
                    ShareMethods.Refresh3DFloorMesh(parentObj, image.Width, image.Height, false);
                    // The zone's 2D copy is found under BoDaXianParent_2D by the zone GUID and
                    // gets the same material and size.
                    GameObject boDao_2d = ShareMethods.GetSubGameObjectBySubName(GlobalObject.BoDaXianParent_2D, boDao.GUID);
                    boDao_2d.GetComponent<Renderer>().material = GlobalObject.defWallMat;
                    ShareMethods.Refresh2DFloorMesh(boDao_2d, image.Width, image.Height);
                    break;
                case LantaviaHouseData.Enum.BelongCategoryCustom.yaoxianfenqu:
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationCustomImageData 7");
                    if (parentObj.GetComponent<FurnitureInfo3D>() == null)
                    {
                        return;
                    }
                    YaoXianDto yaoXian = parentObj.GetComponent<FurnitureInfo3D>().yaoXianDto;
                    // areaHeight starts as the room height in image units minus the strip's
                    // MarginFloor, which is the space from this strip up to the ceiling.
                    RoomDto roomDtos = ShareMethods.GetRoomDtoDataByGUID(yaoXian.RoomGUID);
                    float areaHeight = ShareMethods.returnRoomHeight(roomDtos) * ShareMethods.exceptNum * ShareMethods.furnitureScale - (float)yaoXian.MarginFloor;
                    RoomWallDto wallDtos = ShareMethods.GetWallDataByGUID(yaoXian.WallGUID);
                    foreach (YaoXianDto yaoXIan in wallDtos.YaoXianList)
                    {
                        if (yaoXIan.DeleteStatus == 1)
                        {
                            continue;
                        }
                        // Strips on the same side are matched case-insensitively. The strip itself
                        // is excluded by GUID. Only a smaller gap replaces the current one, so the
                        // nearest higher strip sets the height.
                        if (yaoXian.WallMeshName.ToLower() == yaoXIan.WallMeshName.ToLower() && yaoXIan.GUID != yaoXian.GUID && yaoXIan.MarginFloor > yaoXian.MarginFloor && yaoXIan.MarginFloor - yaoXian.MarginFloor < areaHeight)
                        {
                            // Example: a strip at 900 in a room giving 2800 starts with 1900. A
                            // live same-side strip at 1500 cuts it to 600, and a later one at 2000
                            // (gap 1100) does not replace 600.
                            areaHeight = (float)(yaoXIan.MarginFloor - yaoXian.MarginFloor);
                        }
                    }
                    if (paramsArr.isZhengPu == 1)//如果是整铺分割 则按墙面的宽高赋值
                    {
                        image.Width = Vector2.Distance(new Vector2(parentObj.GetComponent<MeshFilter>().mesh.bounds.min.x, parentObj.GetComponent<MeshFilter>().mesh.bounds.min.z), new Vector2(parentObj.GetComponent<MeshFilter>().mesh.bounds.max.x, parentObj.GetComponent<MeshFilter>().mesh.bounds.max.z)) * ShareMethods.exceptNum * ShareMethods.furnitureScale;
                        image.Height = areaHeight;
                    }
                    // Only the zone's own WallTex size is written here; the wall's A and B TexSize
                    // values are left as they are.
                    yaoXian.WallTex.TexSize = ((int)image.Width).ToString() + "_" + ((int)image.Height).ToString();
                    //重置宽高
                    ShareMethods.AccordingLengWidthRefreshMesh(parentObj, image.Width, image.Height, areaHeight / ShareMethods.exceptNum / ShareMethods.furnitureScale);
                    break;
                default:
                    break;
            }
            // In this branch the surface carries the texture, so UVRotate is read from the
            // surface's material rather than from the image object.
            image.UVRotate = parentObj.GetComponent<Renderer>().material.mainTextureScale.x;
            // Retires other whole-cover images on the same surface. For walls, an image must share
            // both WallGUID and side name. For other categories, a shared WallGUID is enough.
            // Centred images, already retired ones and this image itself are skipped, so centred
            // overlays survive a whole-surface change.
            if (image.BelongCategory.ToLower() == LantaviaHouseData.Enum.BelongCategoryCustom.wall.ToLower())
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationCustomImageData 8");
                foreach (HouseUsedCustomImage data in ShareMethods.currentProgramData.HouseUsedCustomImage)
                {
                    if (data.State == 1)
                    {
                        continue;
                    }
                    if (data.ShowType == CustomImageType.JuZhong)
                    {
                        continue;
                    }

                    if (data.gUID == image.gUID)
                    {
                        continue;
                    }
                    if (data.WallGUID == image.WallGUID && data.WallMeshName == image.WallMeshName)
                    {
                        data.State = 1;
                    }
                }
            }
            else
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationCustomImageData 9");
                foreach (HouseUsedCustomImage data in ShareMethods.currentProgramData.HouseUsedCustomImage)
                {
                    if (data.State == 1)
                    {
                        continue;
                    }
                    if (data.ShowType == CustomImageType.JuZhong)
                    {
                        continue;
                    }
                    if (data.gUID == image.gUID)
                    {
                        continue;
                    }
                    if (data.WallGUID == image.WallGUID)
                    {
                        data.State = 1;
                    }
                }
            }

            // isJuZhong is already known not to be 1 here, so the texture move and Destroy run
            // only when it is exactly 0; any other value leaves the image object in place.
            if (paramsArr.isJuZhong == 0 && currentChooseCustomObj != null)
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationCustomImageData 11");
                // The chosen texture moves onto the surface itself and the temporary image object
                // is destroyed. Anything that still needs currentChooseCustomObj must run before
                // the Destroy below.
                parentObj.GetComponent<Renderer>().material.mainTexture = currentChooseCustomObj.GetComponent<Renderer>().material.mainTexture;
                // A floor image also repaints the room's 2D floor, looked up by room GUID and
                // skipped when that object is absent.
                if (image.BelongCategory.ToLower() == LantaviaHouseData.Enum.BelongCategoryCustom.floor)
                {
                    RoomDto roomDto = ShareMethods.GetRoomDtoDataByGUID(parentObj.name);
                    GameObject floor_2D = ShareMethods.GetFloorGObj(roomDto.gUID);
                    if (floor_2D != null)
                    {
                        floor_2D.GetComponent<Renderer>().material = GlobalObject.defWallMat;
                        floor_2D.GetComponent<Renderer>().material.mainTexture = currentChooseCustomObj.GetComponent<Renderer>().material.mainTexture;
                    }
                }
                else if (image.BelongCategory.ToLower() == LantaviaHouseData.Enum.BelongCategoryCustom.bodaxianfenqu)
                {
                    // For bodaxianfenqu, the image's WallGUID is the zone GUID, so the zone's 2D
                    // copy is found by it under BoDaXianParent_2D.
                    GameObject boDao_2d = ShareMethods.GetSubGameObjectBySubName(GlobalObject.BoDaXianParent_2D, image.WallGUID);
                    boDao_2d.GetComponent<Renderer>().material = GlobalObject.defWallMat;
                    boDao_2d.GetComponent<Renderer>().material = GlobalObject.defWallMat;
                    boDao_2d.GetComponent<Renderer>().material.mainTexture = currentChooseCustomObj.GetComponent<Renderer>().material.mainTexture;
                }
                Object.Destroy(currentChooseCustomObj);
            }

            // isPingPu is checked before isZhengPu. When neither is 1, ShowType keeps whatever
            // value it had before.
            if (paramsArr.isPingPu == 1)
            {
                image.ShowType = CustomImageType.PingPu;
            }
            else if (paramsArr.isZhengPu == 1)
            {
                image.ShowType = CustomImageType.ZhengPu;
            }

        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationCustomImageData end");
    }



    /// <summary>
    /// Maps an image to the scene object it is drawn on. A wall side comes from the drag helper by
    /// WallGUID and side name. A room's 3D floor or ceiling comes from WallGUID used as a room
    /// GUID. A zone object is the child named by WallGUID under boDaXianParent or yaoXianParent.
    /// Returns null for a null image or an unmatched category.
    /// </summary>
    public GameObject GetCustomCurrentWallObj(HouseUsedCustomImage parms)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("GetCustomCurrentWallObj start");
        GameObject targetObj = null;

        GameObject floormeshs;
        GameObject ceilingMeshs;
        if (parms == null)
        {
            return targetObj;
        }
        switch (parms.BelongCategory.ToLower())
        {
            case LantaviaHouseData.Enum.BelongCategoryCustom.wall:
                targetObj = CHouse3D_DragObject.current.returnWallChildObj(parms.WallGUID, parms.WallMeshName);

                break;
            case LantaviaHouseData.Enum.BelongCategoryCustom.floor:
                // One lookup yields both the ceiling and the floor of the room, and only the one
                // for this category is kept.
                ShareMethods.GetRoom3DCeilAnd3DFloorByRoomGUID(parms.WallGUID, out ceilingMeshs, out floormeshs);
                targetObj = floormeshs;
                break;
            case LantaviaHouseData.Enum.BelongCategoryCustom.celling:
                ShareMethods.GetRoom3DCeilAnd3DFloorByRoomGUID(parms.WallGUID, out ceilingMeshs, out floormeshs);
                targetObj = ceilingMeshs;
                break;
            case LantaviaHouseData.Enum.BelongCategoryCustom.bodaxianfenqu:
                targetObj = ShareMethods.GetSubGameObjectBySubName(GlobalObject.boDaXianParent, parms.WallGUID);
                break;
            case LantaviaHouseData.Enum.BelongCategoryCustom.yaoxianfenqu:
                targetObj = ShareMethods.GetSubGameObjectBySubName(GlobalObject.yaoXianParent, parms.WallGUID);
                break;
            default:
                break;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("GetCustomCurrentWallObj end");
        return targetObj;
    }

    /// <summary>
    /// 下载贴图
    /// </summary>
    public IEnumerator DownLoadTexture(GameObject furniture, ProductModelTextures textureData, Products dtoParms)
    {
        // Visits the renderers directly under the furniture's first child, skipping names
        // containing "bed_point" or "xnt". For each one, the coroutine waits for
        // SetChildGObjShader to finish before it issues that child's texture download, so the
        // shader setup always comes before the request.
        ShareMethods.shareMethods.AddLogStrMessage("DownLoadTexture start");
        // Only direct children of child 0 are visited; renderers nested deeper are not reached by
        // this loop.
        if (furniture != null && furniture.transform != null && furniture.transform.childCount > 0 && textureData != null && dtoParms != null)
        {
            GameObject subObj = furniture.transform.GetChild(0).gameObject;
            if (subObj != null && subObj.transform.childCount > 0)
            {
                for (int i = 0; i < subObj.transform.childCount; i++)
                {
                    GameObject childobj = subObj.transform.GetChild(i).gameObject;
                    if (childobj != null && !childobj.name.ToLower().Contains("bed_point") && !childobj.name.ToLower().Contains("xnt") && childobj.GetComponent<Renderer>() != null)
                    {
                        yield return StartCoroutine(ShareMethods.shareMethods.SetChildGObjShader(childobj, textureData.TextureList, dtoParms));

                        if (textureData.ImageU3DUrl != null && textureData.ImageU3DUrl.Length > 0)
                        {
                            // The loop does not wait for this download.
                            // DownLoadMainTextureCallBacks receives the child and dtoParms, and
                            // later finds the texture record by URL and applies the result.
                            DownloadManage.downloadManage.downloadTestureAsset2(textureData.ImageU3DUrl, textureData.ImageU3DFileResourceSize, textureData.smallImageU3DUrl, textureData.smallImageU3DUrlResourceSize, textureData.NormalU3DUrl, textureData.NormalU3DFileSizeByte, DownLoadMainTextureCallBacks, childobj, dtoParms);

                            // For the two default GuiZaoNi sorts the white colour reset is
                            // skipped, so they keep the colour the shader step left.
                            if (dtoParms.proSort == ProduceSortList.defaultGuiZaoNiSuCai || dtoParms.proSort == ProduceSortList.defaultGuiZaoNiChanPin)
                            {
                                continue;
                            }
                            if (childobj != null && childobj.GetComponent<Renderer>() != null && childobj.GetComponent<Renderer>().material.HasProperty("_Color"))
                            {
                                // Only opaque colours (alpha at least 1) are reset to white, so
                                // translucent materials keep their tint and transparency.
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
        ShareMethods.shareMethods.AddLogStrMessage("DownLoadTexture end");
    }


    public void DownLoadMainTextureCallBack(Texture2D texture, GameObject obj, Products proLocal, string downloadURL)
    {
        // Plan-view callback: puts the downloaded texture on the object's UITexture, and does
        // nothing if the texture, the object or the component is missing.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DownLoadMainTextureCallBack start");
        if (texture != null && obj != null && obj.GetComponent<UITexture>() != null)
        {
            obj.GetComponent<UITexture>().mainTexture = texture;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DownLoadMainTextureCallBack end  ");
    }

    /// <summary>
    /// Finishes a loaded model. It copies FurnitureInfo3D fields onto the child returned by
    /// CHouse3D_Drag.getXNT, records original and real sizes, and scales, rotates and mirrors child
    /// 0. It then resizes the plan image, links the makeup texture record into the product's model
    /// list and starts DownLoadTexture. currentChooseProduct is set to obj before the later early
    /// returns, so it changes even when the method stops partway.
    /// </summary>
    public void DownLoadModelCallBackTo(ProductModels proDtoModel, GameObject obj, FurnitureData furD, FurnitureInfo3D furData, ProductModels modelData)
    {
        if (modelData == null || obj == null || furData == null)
        {
            return;
        }
        ShareMethods.shareMethods.AddLogStrMessage("DownLoadModelCallBackTo start  ");

        currentChooseProduct = obj;
        obj.transform.parent = GlobalObject.furniturePanel.transform;

        //修改模型
        RoomProductDto proDto1 = furData.GetMyProductDto();
        if (proDto1 == null)
        {
            return;
        }
        GameObject ScalePanel = obj;
        GameObject ChildPanel = CHouse3D_Drag.getXNT(ScalePanel);

        if (ScalePanel == null || ChildPanel == null)
        {
            return;
        }
        if (ChildPanel.GetComponent<FurnitureInfo3D>() == null)
        {
            ChildPanel.AddComponent<FurnitureInfo3D>();
        }
        ShareMethods.shareMethods.AddLogStrMessage("DownLoadModelCallBackTo 1  ");
        FurnitureInfo3D furinfo3d = ChildPanel.GetComponent<FurnitureInfo3D>();
        if (furinfo3d == null)
        {
            return;
        }
        furinfo3d.parentWall = furData.parentWall;
        furinfo3d.dtoParms = furData.dtoParms;
        furinfo3d.myType = furData.myType;
        furinfo3d.myProGUID = furData.myProGUID;
        furinfo3d.myProSort = furData.myProSort;
        furinfo3d.parentWall = furData.parentWall;
        furinfo3d.isNewPinHua = furData.isNewPinHua;
        furinfo3d.yaoXianDto = furData.yaoXianDto;
        furinfo3d.boDaXianDto = furData.boDaXianDto;
        proDto1.originalSize = modelData.Length + "_" + modelData.Weight + "_" + modelData.Height;
        proDto1.realSize = modelData.ProductLength + "_" + modelData.ProductWeight + "_" + modelData.ProductHeight;

        // Scale per axis is real size over model size, with Length mapped to x, Height to y and
        // Weight to z. Example: ProductLength 1800 over Length 2000 gives an x scale of 0.9. A
        // zero model dimension gives infinity or NaN from the float division.
        float xScale = (float)modelData.ProductLength / (float)modelData.Length;
        float yScale = (float)modelData.ProductHeight / (float)modelData.Height;
        float zScale = (float)modelData.ProductWeight / (float)modelData.Weight;
        currentChooseProduct.transform.GetChild(0).localScale = new Vector3(xScale, yScale, zScale);

        ShareMethods.shareMethods.AddLogStrMessage("DownLoadModelCallBackTo 2  ");


        // Category 7333 uses the stored angle directly as the y rotation. Every other category
        // uses 180 minus the angle, so an angle of 30 becomes 150. The x and z rotations are kept.
        if (proDto1.categoryID == 7333)
        {
            currentChooseProduct.transform.GetChild(0).rotation = Quaternion.Euler(currentChooseProduct.transform.GetChild(0).rotation.eulerAngles.x, proDto1.angle, currentChooseProduct.transform.GetChild(0).rotation.eulerAngles.z);
        }
        else
        {
            currentChooseProduct.transform.GetChild(0).rotation = Quaternion.Euler(currentChooseProduct.transform.GetChild(0).rotation.eulerAngles.x, -proDto1.angle + 180, currentChooseProduct.transform.GetChild(0).rotation.eulerAngles.z);

        }

        ChangeProduct.Instance.FurnitureMirrorImage(proDto1.FlipStatus, currentChooseProduct, true, false);
        ShareMethods.shareMethods.AddLogStrMessage("DownLoadModelCallBackTo 3  ");
        //图片
        GameObject imgObj = ShareMethods.GetProductGObj(proDto1.gUID);
        // The plan image size is the model Length and Weight divided by furnitureScale, truncated
        // to int. The widget and its box collider are both set to that size.
        int Width = (int)(modelData.Length / ShareMethods.furnitureScale);
        int Height = (int)(modelData.Weight / ShareMethods.furnitureScale);
        if (imgObj != null)
        {
            DownloadManage.downloadManage.downloadTestureAsset2(modelData.PlanformUrl, 0, null, 0, null, 0, cHouse3D.DownLoadMainTextureCallBack, imgObj, furinfo3d.dtoParms);

            imgObj.GetComponent<UITexture>().GetComponent<UIWidget>().width = Width;
            imgObj.GetComponent<UITexture>().GetComponent<UIWidget>().height = Height;
            imgObj.GetComponent<BoxCollider>().size = new Vector3(Width, Height, 1);
        }


        // The makeup texture record is fetched by MakeupID and linked into the matching model's
        // ModelMakeUPList below. DownLoadMainTextureCallBacks later searches exactly these lists
        // by URL, so a record left unlinked is never applied.
        ProductModelTextures textureData = CSencesController.Instance.fnGetProductModelTextures(proDto1.MakeupID);

        if (currentChooseProduct != null)
        {
            if (furData.dtoParms.ModelList != null && furData.dtoParms.ModelList.Count > 0)
            {
                // Contains checks guard against adding the same model or texture record twice.
                // Only models whose ID equals the record's ModelID receive it.
                if (!furData.dtoParms.ModelList.Contains(modelData))
                {
                    furData.dtoParms.ModelList.Add(modelData);
                }
                foreach (ProductModels model in furData.dtoParms.ModelList)
                {
                    if (model != null && model.ID == textureData.ModelID)
                    {
                        if (model.ModelMakeUPList != null)
                        {
                            if (!model.ModelMakeUPList.Contains(textureData))
                            {
                                model.ModelMakeUPList.Add(textureData);
                            }
                        }
                        else
                        {
                            model.ModelMakeUPList = new List<ProductModelTextures>();
                            model.ModelMakeUPList.Add(textureData);
                        }
                    }
                }
            }
            else
            {
                // With no model list, the new model becomes the only entry and gets a fresh makeup
                // list holding just this texture record.
                furData.dtoParms.ModelList = new List<ProductModels>();
                furData.dtoParms.ModelList.Add(modelData);
                modelData.ModelMakeUPList = new List<ProductModelTextures>();
                modelData.ModelMakeUPList.Add(textureData);
            }
            // The texture coroutine is started without waiting, so this method returns before any
            // texture arrives.
            StartCoroutine(cHouse3D.DownLoadTexture(currentChooseProduct, textureData, furData.dtoParms));
        }

        ShareMethods.shareMethods.AddLogStrMessage("DownLoadModelCallBackTo end  ");
    }

    public void DownLoadMainTextureCallBacks(Texture2D texture, GameObject obj, Products proLocal, string downloadURL)
    {
        // Callback for each child renderer's download. It finds the texture record whose main,
        // small or normal URL equals downloadURL, then applies cached textures from
        // textureAssetDic, chosen by curTextureQuality, rather than the texture argument itself.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DownLoadMainTextureCallBacks start  ");
        if (texture != null && obj != null)
        {
            // When changeTextureQuality is on, the object is taken out of waitingSetTexGObjs once
            // its texture has arrived.
            if (changeTextureQuality && waitingSetTexGObjs.Contains(obj))
            {
                waitingSetTexGObjs.Remove(obj);
            }
            ProductModelTextures textureData = null;
            // The inner break leaves only the current makeup list; later models are still scanned,
            // so the last match across all models is the one used.
            foreach (ProductModels model in proLocal.ModelList)
            {
                if (model != null && model.ModelMakeUPList != null)
                {
                    foreach (ProductModelTextures texData in model.ModelMakeUPList)
                    {
                        if (texData != null)
                        {
                            if (texData.ImageU3DUrl == downloadURL || texData.smallImageU3DUrl == downloadURL || texData.NormalU3DUrl == downloadURL)
                            {
                                textureData = texData;
                                break;
                            }
                        }
                    }
                }
            }
            if (textureData != null)
            {
                string imageU3DUrl = textureData.ImageU3DUrl;
                string smallIU3Drl = textureData.smallImageU3DUrl;
                string normalU3DUrl = textureData.NormalU3DUrl;

                // Quality "High" uses the large image and "Low" uses the small one. Any other
                // value, or a missing cache entry, leaves mainTexture unchanged.
                if (ShareMethods.shareMethods.curTextureQuality == "High" && imageU3DUrl != null && ShareMethods.shareMethods.textureAssetDic.ContainsKey(imageU3DUrl))
                {
                    Texture2D texture2D = ShareMethods.shareMethods.textureAssetDic[imageU3DUrl];
                    obj.GetComponent<Renderer>().material.mainTexture = texture2D;
                }
                else if (ShareMethods.shareMethods.curTextureQuality == "Low" && smallIU3Drl != null && ShareMethods.shareMethods.textureAssetDic.ContainsKey(smallIU3Drl))
                {
                    Texture2D texture2D = ShareMethods.shareMethods.textureAssetDic[smallIU3Drl];
                    obj.GetComponent<Renderer>().material.mainTexture = texture2D;
                }


                // The product record is named by obj's grandparent, which matches the furniture,
                // child 0, renderer nesting that DownLoadTexture walks.
                RoomProductDto proDto = ShareMethods.GetProductDataByGUID(obj.transform.parent.gameObject.transform.parent.gameObject.name);
                if (proDto != null && proDto.guiZaoNiSuCaiColor != null)
                {
                    // guiZaoNiSuCaiColor is an "r_g_b" string with 0 to 255 parts; for example,
                    // "255_128_0" becomes (1, 0.502, 0). Fewer than three parts, or parts that are
                    // not numbers, throw.
                    string[] colorbuff = proDto.guiZaoNiSuCaiColor.Split('_');
                    obj.GetComponent<Renderer>().material.color = new Color(float.Parse(colorbuff[0]) / 255f, float.Parse(colorbuff[1]) / 255f, float.Parse(colorbuff[2]) / 255f);
                }

                //更换凹凸贴图
                obj.GetComponent<Renderer>().material.SetTexture("_BumpMap", null);
                // The bump map is cleared first, so an earlier normal map does not stay on the
                // material when this record's normal texture is not cached.
                if (normalU3DUrl != null && ShareMethods.shareMethods.textureAssetDic.ContainsKey(normalU3DUrl))
                {
                    Texture2D normalTexture = ShareMethods.shareMethods.textureAssetDic[normalU3DUrl];
                    obj.GetComponent<Renderer>().material.SetTexture("_BumpMap", normalTexture);
                }

                //判断是否下载完成该物体
                if (ShareMethods.is3D && proLocal != null)
                {
                    // In 3D mode the product's model is marked DownloadComplete on each callback
                    // that finds its texture record, not only on the last child's.
                    CSencesController.Instance.fnSetModelLoadStatus(proLocal.ID, SourcesLoadStatus.DownloadComplete);
                }
            }
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DownLoadMainTextureCallBacks end  ");
    }
}
