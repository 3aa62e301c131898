/*
 * Collects skirting-style trim data from the drawing engine and the Unity scene, and appends it to
 * a CloudRenderResult. SetCloudRenderResultFloorMarkAndWallMarkData filters the engine's floor
 * marks and wall marks and passes each one it keeps to addFloorMarkOrWallMarkToCloudRenderData.
 * That method finds the matching scene object by a GUID-based name and turns its transform and
 * specification into a default-model product. SetCloudRenderResultYaoXianOnColumn walks a
 * product's column yao xian list, finds each line and its wall section under
 * GlobalObject.yaoXianParent, and builds a CloudRenderYaoXianDto from their mesh vertices, texture
 * data and the product's real size. Diagnosis log messages mark the start, end and branches of
 * each step.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using UnityEngine;

public partial class CHouse3D : MonoBehaviour
{
    #region 设置CloudRender的地脚线&墙脚线数据
    /// <summary>
    /// A null _room means marks from every room are taken. Floor marks match on Room.GUID against
    /// _room.gUID, while wall marks match when their wall's GUID is in _room.WallGUIDList.
    /// </summary>
    private void SetCloudRenderResultFloorMarkAndWallMarkData(CloudRenderResult cloudRender, RoomDto _room)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCloudRenderResultFloorMarkAndWallMarkData start");

        #region 设置地脚线
        //获取地脚线实体
        List<GaiaDrawingEnginee.Attachment.RoomFloorMark> floorMarkList =
            AccurateDrawCreateGObj.current.drawingEnginee.Result.DataContext.GetRoomFloorMarks();
        foreach (GaiaDrawingEnginee.Attachment.RoomFloorMark mItem in floorMarkList)
        {
            if (mItem.RoomFloorMarkType != GaiaDrawingEnginee.Attachment.RoomFloorMarkType.地脚线)
            {
                continue;
            }
            if (_room != null && mItem.Room.GUID != _room.gUID)
            {
                continue;
            }
            // A mark whose product record has a productID parsing to non-zero is skipped, so only
            // marks with no record or a "0" productID become default models. productID must be
            // numeric, because int.Parse throws otherwise.
            RoomProductDto proData = ShareMethods.GetProductDataByGUID(mItem.GUID);
            if (proData != null && int.Parse(proData.productID) != 0)
            {
                continue;
            }
            addFloorMarkOrWallMarkToCloudRenderData(mItem, null, cloudRender);
        }
        #endregion

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCloudRenderResultFloorMarkAndWallMarkData 1");

        #region 设置墙脚线
        List<GaiaDrawingEnginee.Attachment.WallMark> wallMarkList =
            AccurateDrawCreateGObj.current.drawingEnginee.Result.DataContext.GetWallMarks();
        foreach (GaiaDrawingEnginee.Attachment.WallMark mItem in wallMarkList)
        {
            if (mItem.WallMarkType != GaiaDrawingEnginee.Attachment.WallMarkType.墙脚线)
            {
                continue;
            }
            if (_room != null && !_room.WallGUIDList.Contains(mItem.Wall.GUID))
            {
                continue;
            }
            RoomProductDto proData = ShareMethods.GetProductDataByGUID(mItem.GUID);
            if (proData != null && int.Parse(proData.productID) != 0)
            {
                continue;
            }
            addFloorMarkOrWallMarkToCloudRenderData(null, mItem, cloudRender);
        }
        #endregion

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCloudRenderResultFloorMarkAndWallMarkData end");
    }

    /// <summary>
    /// Callers pass exactly one mark. If both are given the floor mark wins, and if both are null
    /// nothing is added.
    /// </summary>
    private void addFloorMarkOrWallMarkToCloudRenderData(
       GaiaDrawingEnginee.Attachment.RoomFloorMark _floorMark,
       GaiaDrawingEnginee.Attachment.WallMark _wallMark,
       CloudRenderResult cloudRender)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("addFloorMarkOrWallMarkToCloudRenderData start");

        string findCubeName = null;
        GaiaDrawingEnginee.Specification3 spe = null;
        float defLength = 0;
        float defWidth = 0;
        float defHeight = 0;
        if (_floorMark != null)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("addFloorMarkOrWallMarkToCloudRenderData 1");
            // The suffix selects the scene object built for this mark, so it must match the name
            // used when that object was created.
            findCubeName = (_floorMark.GUID + "_3DFloorMark");
            spe = _floorMark.Specification;
            defLength = AccurateDrawCreateGObj.current.floorMarkDefaultLength;
            defWidth = AccurateDrawCreateGObj.current.floorMarkDefaultWidth;
            defHeight = AccurateDrawCreateGObj.current.floorMarkDefaultHeight;
        }
        else if (_wallMark != null)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("addFloorMarkOrWallMarkToCloudRenderData 2");
            findCubeName = (_wallMark.GUID + "_3DWallMark");
            spe = _wallMark.Specification;
            defLength = AccurateDrawCreateGObj.current.wallMarkDefaultLength;
            defWidth = AccurateDrawCreateGObj.current.wallMarkDefaultWidth;
            defHeight = AccurateDrawCreateGObj.current.wallMarkDefaultHeight;
        }
        else
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("addFloorMarkOrWallMarkToCloudRenderData 3");
            return;
        }

        GameObject findObj = GameObject.Find(findCubeName);
        GameObject parentObj = null;
        if (findObj != null && findObj.transform.parent != null)
        {
            parentObj = findObj.transform.parent.gameObject;
            // The object is detached so that localPosition below is read in world space. Its
            // parent is restored once the product is added or the mark skipped.
            findObj.transform.parent = null;
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("addFloorMarkOrWallMarkToCloudRenderData 4");

        CloudRenderProductDto cloudProduct = new CloudRenderProductDto();
        cloudProduct.isMiniVersion = false;
        cloudProduct.ProductID = 0;
        cloudProduct.isDefModel = 1;
        // Size comes from the mark's specification in both branches, but the product is only added
        // to cloudRender inside the check below.
        cloudProduct.Length = spe.Length;
        cloudProduct.Width = spe.Width;
        cloudProduct.Height = spe.Height;

        // A product is added only when the scene object exists and has a child. Otherwise the mark
        // is skipped silently.
        if (findObj != null && findObj.transform.childCount > 0 && findObj.transform.GetChild(0) != null)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("addFloorMarkOrWallMarkToCloudRenderData 5");

            cloudProduct.Coordinate = new CloudRenderPointDto();
            cloudProduct.Coordinate.X = findObj.transform.localPosition.x;
            cloudProduct.Coordinate.Y = findObj.transform.localPosition.y;
            cloudProduct.Coordinate.Z = findObj.transform.localPosition.z;

            cloudProduct.RotateAngle = new CloudRenderRotateAngle();
            if (_floorMark != null)
            {
                cloudProduct.defModelType = 6;
                cloudProduct.RotateAngle.X = 0;
                // A floor mark's rotation is read from its first child, while a wall mark's is
                // read from the object itself. The angle is negated and shifted by 180: a local y
                // of 90 gives 90, and a local y of 0 gives 180.
                cloudProduct.RotateAngle.Y = -findObj.transform.GetChild(0).localRotation.eulerAngles.y + 180d;
                cloudProduct.RotateAngle.Z = 0;
            }
            else if (_wallMark != null)
            {
                cloudProduct.defModelType = 7;
                cloudProduct.RotateAngle.X = 0;
                cloudProduct.RotateAngle.Y = -findObj.transform.localRotation.eulerAngles.y + 180d;
                cloudProduct.RotateAngle.Z = 0;
            }

            // Each scale compares the specification to the default model size, mapping Length to
            // X, Height to Y and Width to Z. For example, a length of 2400 over a default of 1200
            // gives scaleX 2, which is stored as -2 so the model is mirrored on X.
            float scaleX = spe.Length / defLength;
            float scaleY = spe.Height / defHeight;
            float scaleZ = spe.Width / defWidth;
            cloudProduct.Scale = new CloudRenderScale();
            cloudProduct.Scale.X = -scaleX;
            cloudProduct.Scale.Y = scaleY;
            cloudProduct.Scale.Z = scaleZ;

            // Holds the same values as Scale.
            cloudProduct.standardModelScale = new CloudRenderScale();
            cloudProduct.standardModelScale.X = -scaleX;
            cloudProduct.standardModelScale.Y = scaleY;
            cloudProduct.standardModelScale.Z = scaleZ;

            cloudProduct.u3dIsStandardModel = false;
            cloudProduct.TextureID = 0;
            cloudRender.Products.Add(cloudProduct);
        }

        // parentObj is only set when the object had a parent, so objects that started at the root
        // stay there.
        if (parentObj != null)
        {
            findObj.transform.parent = parentObj.transform;
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("addFloorMarkOrWallMarkToCloudRenderData end");
    }
    #endregion

    #region 设置CloudRender的柱子腰线数据
    /// <summary>
    /// When zhuZiYaoXianList is null the method returns before YaoXiansOnColumn is created.
    /// Otherwise that list is created if needed and appended to, so repeated calls add to what is
    /// already there.
    /// </summary>
    private void SetCloudRenderResultYaoXianOnColumn(CloudRenderResult cloudRender, RoomProductDto _proData)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCloudRenderResultYaoXianOnColumn start");
        if (_proData.zhuZiYaoXianList == null)
        {
            return;
        }

        if (cloudRender.YaoXiansOnColumn == null)
        {
            cloudRender.YaoXiansOnColumn = new List<CloudRenderYaoXianDto>();
        }
        foreach (YaoXianDto yItem in _proData.zhuZiYaoXianList)
        {
            // A DeleteStatus of 1 marks a removed entry, which is left out.
            if (yItem.DeleteStatus == 1)
            {
                continue;
            }
            // Both the line and its wall section are looked up by GUID under the same parent. If
            // either object is missing, the whole entry is skipped.
            GameObject yaoXianObj = ShareMethods.GetSubGameObjectBySubName(GlobalObject.yaoXianParent, yItem.GUID);
            if (yaoXianObj == null)
            {
                continue;
            }
            GameObject wallObj = ShareMethods.GetSubGameObjectBySubName(GlobalObject.yaoXianParent, yItem.WallTex.GUID);
            if (wallObj == null)
            {
                continue;
            }

            CloudRenderYaoXianDto yaoXianDto = new CloudRenderYaoXianDto();
            yaoXianDto.points = GetYaoXianOnColumnPoints(yaoXianObj);
            yaoXianDto.SelfTextureID = CSencesController.Instance.fnGetTextureIDByProductID(yItem.YaoXianTex.ProductID);
            // The stored width is the entry's Width divided first by exceptNum and then by
            // furnitureScale. YaoXianLength is always sent as 0.
            yaoXianDto.YaoXianWidth = (yItem.Width / ShareMethods.exceptNum) / ShareMethods.furnitureScale;
            yaoXianDto.YaoXianLength = 0;

            yaoXianDto.InnerPoints = GetYaoXianOnColumnPoints(wallObj);
            // Inner texture data is filled only for a wall texture ProductID that is present, is
            // not the text "null", and parses to non-zero. In any other case InnerTextureID and
            // the InnerWallTexture fields keep their defaults.
            if (yItem.WallTex.ProductID != null && yItem.WallTex.ProductID != string.Empty
                && yItem.WallTex.ProductID.ToLower() != "null" && yItem.WallTex.ProductID.Length > 0
                && int.Parse(yItem.WallTex.ProductID) != 0)
            {
                yaoXianDto.InnerTextureID = CSencesController.Instance.fnGetTextureIDByProductID(yItem.WallTex.ProductID);

                double InnerWallTexLength = 0.0;
                double InnerWallTexWidth = 0.0;
                double InnerWallTextureUVRotate = 0.0;
                double InnerWallTextureUVX = 0.0;
                double InnerWallTextureUVY = 0.0;
                GetTexDtoData(yItem.WallTex, out InnerWallTexLength, out InnerWallTexWidth,
                    out InnerWallTextureUVRotate, out InnerWallTextureUVX, out InnerWallTextureUVY);
                yaoXianDto.InnerWallTextureLength = InnerWallTexLength;
                yaoXianDto.InnerWallTextureWidth = InnerWallTexWidth;
                yaoXianDto.InnerWallTextureUVRotate = InnerWallTextureUVRotate;
                yaoXianDto.InnerWallTextureUVX = InnerWallTextureUVX;
                yaoXianDto.InnerWallTextureUVY = InnerWallTextureUVY;
            }

            // realSize is read as "length_width" and each part is divided by 1000, so "600_400"
            // gives 0.6 and 0.4. It is split and parsed again for every entry.
            float yl = float.Parse(_proData.realSize.Split('_')[0]);
            float yw = float.Parse(_proData.realSize.Split('_')[1]);
            yaoXianDto.InnerLength = yl / 1000f;
            yaoXianDto.InnerWidth = yw / 1000f;
            // InnerHeight comes from the wall section's mesh, not from the product size.
            yaoXianDto.InnerHeight = GetYaoXianOnColumnFenQuHeight(wallObj);

            cloudRender.YaoXiansOnColumn.Add(yaoXianDto);
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCloudRenderResultYaoXianOnColumn end");
    }

    /// <summary>
    /// Returns every fourth mesh vertex, taking indices 0, 4, 8 and so on, in the mesh's local
    /// coordinates. A mesh with 16 vertices yields 4 points, and an empty mesh yields an empty
    /// list.
    /// </summary>
    private List<CloudRenderPointDto> GetYaoXianOnColumnPoints(GameObject gObj)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("GetYaoXianOnColumnPoints start");

        List<CloudRenderPointDto> result = new List<CloudRenderPointDto>();
        // The MeshFilter and its vertex array are fetched again on each pass, both for the bound
        // and inside the body.
        for (int i = 0; i < gObj.GetComponent<MeshFilter>().mesh.vertices.Length; i++)
        {
            if (i % 4 != 0)
            {
                continue;
            }
            CloudRenderPointDto yaoXianOnColumnPoint = new CloudRenderPointDto();
            UnityEngine.Vector3 vertex = gObj.GetComponent<MeshFilter>().mesh.vertices[i];
            yaoXianOnColumnPoint.X = vertex.x;
            yaoXianOnColumnPoint.Y = vertex.y;
            yaoXianOnColumnPoint.Z = vertex.z;
            result.Add(yaoXianOnColumnPoint);
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("GetYaoXianOnColumnPoints end");

        return result;
    }

    /// <summary>
    /// Returns the distance between mesh vertices 0 and 1 in local coordinates, which is taken as
    /// the section's height. The mesh needs at least two vertices, or the array index throws.
    /// </summary>
    private double GetYaoXianOnColumnFenQuHeight(GameObject gObj)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("GetYaoXianOnColumnFenQuHeight start");

        UnityEngine.Vector3 p1 = gObj.GetComponent<MeshFilter>().mesh.vertices[0];
        UnityEngine.Vector3 p2 = gObj.GetComponent<MeshFilter>().mesh.vertices[1];
        // For example, vertices (0,0,0) and (0,0.1,0) give 0.1.
        double h = UnityEngine.Vector3.Distance(p1, p2);

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("GetYaoXianOnColumnFenQuHeight end");

        return h;
    }
    #endregion
}
