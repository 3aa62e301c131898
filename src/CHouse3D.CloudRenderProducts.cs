/*
 * Builds the cloud render product entries for one room and appends them to cloudRender.Products.
 * It first takes the room's outline, from the GaiaRoom when one exists and otherwise from the
 * room's point records, and widens it with KuozhanDuoBianXing into a 2D test area. It then picks
 * products from the program data. Products whose model has zero Length, Weight and Height take the
 * flat-panel path, which reads four mesh vertices into pinHuaPoints. All other products take the
 * template path, which either hands beams and columns to the Liang/Zhu helpers or builds one
 * furniture entry with placement, scale and texture data. Each product's GameObject is detached
 * from its parent while its transform is read and reattached afterwards, so its local transform
 * values equal its world values.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using GaiaDrawingEnginee;

public partial class CHouse3D : MonoBehaviour
{
    /// <summary>
    /// Fills the given request for the given room and returns nothing. Products are read from
    /// ShareMethods.currentProgramData, not from the room alone, so a product missing from the
    /// room's GUID list can still be added through the outline test.
    /// </summary>
    private void SetCloudRenderResultProductData(CloudRenderResult cloudRender, RoomDto _room)
    {
        // The numbered diagnosis messages repeat: "1", "2" and "3" each appear twice in this
        // method. A log line therefore does not by itself identify the step that wrote it.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCloudRenderResultProductData start");

        // CadDrawHelp is created here only to widen the outline, and no other member of it is used
        // in this method.
        CadDrawHelp _cadDrawHelp = new CadDrawHelp(null, 5);

        List<Vector3> _cadPointList = new List<Vector3>();
        // Points from the GaiaRoom are preferred; the DTO point list is used only when no GaiaRoom
        // matches the room's GUID.
        GaiaRoom _gaiaRoom = AccurateDrawShareMathods.current.GetGaiaRoomByRoomGUID(_room.gUID);
        List<Vector3> _expandedPoints = new List<Vector3>();
        if (_gaiaRoom != null)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCloudRenderResultProductData 1");

            List<GaiaPoint> _points = _gaiaRoom.GetPoints();
            foreach (GaiaPoint gaiaPoint in _points)
            {
                _cadPointList.Add(gaiaPoint.ToVector3());
            }
        }
        else
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCloudRenderResultProductData 2");
            foreach (string pointData in _room.PointGUIDList)
            {
                RoomPointDto _pData = ShareMethods.GetPointDataByGUID(pointData);
                // Missing points and points with DeleteStatus 1 are skipped. Each DTO's x and y
                // become the Vector3's x and z with height 0, the same ground plane used by the
                // product coordinates below.
                if (_pData == null || _pData.DeleteStatus == 1) { continue; }
                _cadPointList.Add(new Vector3((float)_pData.x, 0, (float)_pData.y));
            }
        }

        // This runs even when _cadPointList is empty. The result is checked for null and for zero
        // count before any outline test, so with no outline only products listed on the room are
        // taken.
        _expandedPoints = _cadDrawHelp.KuozhanDuoBianXing(_cadPointList);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCloudRenderResultProductData 3");
        List<Vector2> _expandedPoints2D = new List<Vector2>();
        if (_expandedPoints != null && _expandedPoints.Count > 0)
        {
            foreach (Vector3 v3 in _expandedPoints)
            {
                // Only x and z are kept, so the widened outline becomes a 2D polygon in the same
                // x/z plane as the product coordinates parsed below.
                _expandedPoints2D.Add(new Vector2(v3.x, v3.z));
            }
        }

        // Each product record is handled once, and records that are null or have DeleteStatus 1
        // are skipped before any scene lookup.
        foreach (RoomProductDto rProData in ShareMethods.currentProgramData.RoomProductDtoList)
        {
            if (rProData == null || rProData.DeleteStatus == 1) { continue; }
            RoomProductDto _pData = null;
            // A product listed in the room's RoomProductDtoGUIDList is taken without a geometry
            // test; the outline test is only the fallback for other products.
            if (_room.RoomProductDtoGUIDList.Contains(rProData.gUID))
            {
                //存在于房间内
                _pData = rProData;
            }
            else if (_expandedPoints2D != null && _expandedPoints2D.Count > 0)
            {
                // coordinate is read as underscore-separated values with x first and z second, so
                // "1.5_2.25_0" gives p_x 1.5 and p_z 2.25. It needs at least two parts, and
                // float.Parse uses the current culture.
                float p_x = float.Parse(rProData.coordinate.Split('_')[0]);
                float p_z = float.Parse(rProData.coordinate.Split('_')[1]);
                // The product is taken only when TriangleInPolygonOuterOther returns false for its
                // point against the widened outline.
                bool _isInUnion = DrawRoomScript.drawRoomScript.shareMathD.TriangleInPolygonOuterOther(_expandedPoints2D, new Vector2(p_x, p_z));
                if (!_isInUnion)
                {
                    _pData = rProData;
                }
            }
            // _pData is null when the product is neither listed on the room nor taken by the
            // outline test, and such products are skipped.
            if (_pData == null) { continue; }
            string _thisProductGUID = _pData.gUID;
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCloudRenderResultProductData 1 id =" + _pData.id);

            // proModule may be null for an unknown ModelID. A null result sends the product to the
            // template path below, where standardModelScale is then left at its newly constructed
            // values.
            ProductModels proModule = CSencesController.Instance.fnGetProductModels(_pData.ModelID);

            // A found model with zero Length, Weight and Height selects the flat-panel path. Any
            // positive dimension, or a null model, selects the template path in the else branch.
            if (proModule != null && proModule.Length <= 0.0&& proModule.Weight <= 0.0&& proModule.Height <= 0.0)
            {
                ShareMethods.shareMethods.AddLogStrMessage("create pinhua  1 _pData = " + rProData.productID);
                // Category 7390 is skipped on this path before any GameObject is touched, so no
                // parent needs restoring.
                if (_pData.categoryID == 7390) { continue; }
                GameObject _product3DGObj = ShareMethods.GetProduct3DGObj(_thisProductGUID);
                GameObject _product3DGObjParent = null;
                // The object is detached so that the localPosition and localRotation read below
                // equal its world values. Every exit from this branch after this point must put
                // the parent back, as the wall check below does before its continue.
                if (_product3DGObj != null && _product3DGObj.transform.parent != null)
                {
                    _product3DGObjParent = _product3DGObj.transform.parent.gameObject;
                    _product3DGObj.transform.parent = null;
                }
                CloudRenderProductDto _c_rp = new CloudRenderProductDto();

                _c_rp.isMiniVersion = _pData.isMiniVersion;
                _c_rp.gUID = _thisProductGUID;
                _c_rp.GuiZaoNiCenterPos = new CloudRenderPointDto();
                _c_rp.GuiZaoNiSuCaiMovePos = new CloudRenderPointDto();

                // ProductID stays at its default when productID is null or empty; otherwise the
                // string must parse as a long.
                if (_pData.productID != null && _pData.productID != string.Empty && _pData.productID.Length > 0)
                {
                    _c_rp.ProductID = long.Parse(_pData.productID);
                }
                _c_rp.Length = 0;
                _c_rp.Width = 0;
                _c_rp.Height = 0;
                // originalSize is read as Length_Width_Height, so "1000_500_800" gives 1000, 500
                // and 800. An empty part leaves that value 0, and the string needs at least three
                // parts because index 2 is read.
                if (_pData.originalSize != null)
                {
                    if (_pData.originalSize.Split('_')[0] != null && _pData.originalSize.Split('_')[0].Length > 0)
                    {
                        _c_rp.Length = double.Parse(_pData.originalSize.Split('_')[0]);
                    }
                    if (_pData.originalSize.Split('_')[1] != null && _pData.originalSize.Split('_')[1].Length > 0)
                    {
                        _c_rp.Width = double.Parse(_pData.originalSize.Split('_')[1]);
                    }
                    if (_pData.originalSize.Split('_')[2] != null && _pData.originalSize.Split('_')[2].Length > 0)
                    {
                        _c_rp.Height = double.Parse(_pData.originalSize.Split('_')[2]);
                    }
                }
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCloudRenderResultProductData 2");
                // _camd decides whether this entry is sent. It becomes true only when four mesh
                // vertices were copied into pinHuaPoints.
                bool _camd = false;
                // With no scene object nothing is added for this product, because _camd stays
                // false and the Add at the end of this block is never reached.
                if (_product3DGObj != null)
                {
                    ShareMethods.shareMethods.AddLogStrMessage("create pinhua  22");
                    bool _isGuiZaoNi = false;
                    // FurnitureInfo3D is searched in children, so the sort can come from a nested
                    // model. A missing component leaves _isGuiZaoNi false, and the generic mesh
                    // path below runs.
                    FurnitureInfo3D _fInfo = _product3DGObj.GetComponentInChildren<FurnitureInfo3D>();
                    if (_fInfo != null)
                    {
                        if (_fInfo.myProSort == ProduceSortList.defaultGuiZaoNiSuCai || _fInfo.myProSort == ProduceSortList.defaultGuiZaoNiChanPin)
                        {
                            ShareMethods.shareMethods.AddLogStrMessage("create pinhua  333");
                            // A GuiZaoNi entry needs its host wall. Without a wallGUID or a
                            // matching wall record, the object is reattached and the product is
                            // dropped.
                            RoomWallDto rwData = ShareMethods.GetWallDataByGUID(_pData.wallGUID);
                            if (_pData.wallGUID == null || rwData == null)
                            {
                                if (_product3DGObjParent != null) { _product3DGObj.transform.parent = _product3DGObjParent.transform; }
                                continue;
                            }
                            ShareMethods.shareMethods.AddLogStrMessage("create pinhua  444");
                            // The wall record and the product are passed to
                            // checkGuiZaoNiShangPinPuMan, and its result is stored as
                            // isBooleanDoorWin. The wall GUID itself is sent as
                            // GuiZaoNiInWallName.
                            _c_rp.isBooleanDoorWin = ShareMethods.shareMethods.checkGuiZaoNiShangPinPuMan(rwData, _pData);
                            _c_rp.GuiZaoNiInWallName = _pData.wallGUID;
                            GameObject _sGObj = null;
                            // The mesh is taken from a sub-object under the first child:
                            // "FurnitureDefault" for the ChanPin sort and "Furniture01" for the
                            // SuCai sort.
                            if (_fInfo.myProSort == ProduceSortList.defaultGuiZaoNiChanPin)
                            {
                                _sGObj = ShareMethods.GetSubGameObjectBySubName(_product3DGObj.transform.GetChild(0).gameObject, "FurnitureDefault");
                            }
                            else
                            {
                                _sGObj = ShareMethods.GetSubGameObjectBySubName(_product3DGObj.transform.GetChild(0).gameObject, "Furniture01");
                            }
                            // Only the first four vertices are read, and only when the mesh has at
                            // least four. With fewer, pinHuaPoints stays null and this entry is
                            // not sent.
                            MeshFilter _mf = _sGObj.GetComponent<MeshFilter>();
                            if (_mf.mesh.vertices.Length >= 4)
                            {
                                _c_rp.pinHuaPoints = new List<CloudRenderPointDto>();
                                for (int j = 0; j < 4; j++)
                                {
                                    var _point = _mf.mesh.vertices[j];
                                    CloudRenderPointDto _crp = new CloudRenderPointDto();
                                    // Each vertex goes from the sub-object's local space to world
                                    // space and then into the local space of
                                    // GlobalObject.furniturePanel, so the sent points are relative
                                    // to that panel rather than to the product.
                                    var _point2 = _sGObj.transform.TransformPoint(_point);
                                    var _point3 = GlobalObject.furniturePanel.transform.InverseTransformPoint(_point2);
                                    _crp.X = _point3.x;
                                    _crp.Y = _point3.y;
                                    _crp.Z = _point3.z;
                                    // Vertex 2 is inserted at index 1, giving the order v0, v2,
                                    // v1, v3. After j=1 the list is [v0, v1], j=2 makes it [v0,
                                    // v2, v1], and j=3 appends v3. Points 0 and 1 used below are
                                    // therefore vertices 0 and 2.
                                    if (j == 2) //帮优先级
                                    {
                                        _c_rp.pinHuaPoints.Insert(1, _crp);
                                    }
                                    else
                                    {
                                        _c_rp.pinHuaPoints.Add(_crp);
                                    }

                                }
                                ShareMethods.shareMethods.AddLogStrMessage("create pinhua  555");
                                Vector3 v31 = new Vector3((float)_c_rp.pinHuaPoints[0].X, (float)_c_rp.pinHuaPoints[0].Y, (float)_c_rp.pinHuaPoints[0].Z);
                                Vector3 v32 = new Vector3((float)_c_rp.pinHuaPoints[1].X, (float)_c_rp.pinHuaPoints[1].Y, (float)_c_rp.pinHuaPoints[1].Z);
                                // The centre is computed by getCenterPointOnLine from the first
                                // two stored points (vertices 0 and 2) and becomes
                                // GuiZaoNiCenterPos.
                                Vector3 _pinHuaCentre = DrawRoomScript.drawRoomScript.shareMathD.getCenterPointOnLine(v31, v32);
                                _c_rp.GuiZaoNiCenterPos.X = _pinHuaCentre.x;
                                _c_rp.GuiZaoNiCenterPos.Y = _pinHuaCentre.y;
                                _c_rp.GuiZaoNiCenterPos.Z = _pinHuaCentre.z;
                                // A Vector3 built from (X, Z) is converted implicitly to Vector2,
                                // which keeps its x and y. _p1 and _p2 are therefore the points' X
                                // and Z in the ground plane.
                                Vector2 _p1 = new Vector3((float)_c_rp.pinHuaPoints[0].X, (float)_c_rp.pinHuaPoints[0].Z);
                                Vector2 _p2 = new Vector3((float)_c_rp.pinHuaPoints[1].X, (float)_c_rp.pinHuaPoints[1].Z);
                                // getp is called with 0.4 and its first four results are paired.
                                // The centre of results 0 and 1 is the first probe, and the centre
                                // of results 2 and 3 is the second.
                                Vector2[] _pt = DrawRoomScript.drawRoomScript.shareMathD.getp(_p1, _p2, 0.4f);
                                Vector2 _firstProbe = DrawRoomScript.drawRoomScript.shareMathD.GetCenterPoint(_pt[0], _pt[1]);
                                Vector2 _secondProbe = DrawRoomScript.drawRoomScript.shareMathD.GetCenterPoint(_pt[2], _pt[3]);
                                // Probes are scaled by ShareMethods.exceptNum before being tested
                                // against the room's walls. The first probe for which
                                // TriangleInPolygonOuter returns false picks the move direction;
                                // if both return true, GuiZaoNiSuCaiMovePos stays as constructed.
                                if (!ShareMethods.TriangleInPolygonOuter(_room.WallGUIDList, _firstProbe * ShareMethods.exceptNum))
                                {
                                    // The centre moves at most 0.002 units toward the probe at the
                                    // centre's own height, so only X and Z change.
                                    Vector3 _movePos = Vector3.MoveTowards(_pinHuaCentre, new Vector3(_firstProbe.x, _pinHuaCentre.y, _firstProbe.y), 0.002f);
                                    _c_rp.GuiZaoNiSuCaiMovePos.X = _movePos.x;
                                    _c_rp.GuiZaoNiSuCaiMovePos.Y = _movePos.y;
                                    _c_rp.GuiZaoNiSuCaiMovePos.Z = _movePos.z;
                                }
                                else if (!ShareMethods.TriangleInPolygonOuter(_room.WallGUIDList, _secondProbe * ShareMethods.exceptNum))
                                {
                                    // This applies the same offset toward the second probe and is
                                    // reached only when the first probe test returns true.
                                    Vector3 _movePos = Vector3.MoveTowards(_pinHuaCentre, new Vector3(_secondProbe.x, _pinHuaCentre.y, _secondProbe.y), 0.002f);
                                    _c_rp.GuiZaoNiSuCaiMovePos.X = _movePos.x;
                                    _c_rp.GuiZaoNiSuCaiMovePos.Y = _movePos.y;
                                    _c_rp.GuiZaoNiSuCaiMovePos.Z = _movePos.z;
                                }
                            }

                            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCloudRenderResultProductData 3");

                            // Colour, relief type and UV type are set only for the SuCai sort; the
                            // ChanPin sort leaves them at their defaults.
                            if (_fInfo.myProSort == ProduceSortList.defaultGuiZaoNiSuCai)
                            {
                                _c_rp.GuiZaoNiSuCaiColor = _pData.guiZaoNiSuCaiColor;
                                // The option text found for MakeupID selects the type: text
                                // containing 平 gives 0, 凹 gives 1 and 凸 gives 2, while null or any
                                // other text gives 0. The checks run in that order, so text
                                // containing more than one of them takes the first match.
                                string _gzns_tt = CSencesController.Instance.fnGetD3ProductPriceOptionDetailByTextureID(_pData.MakeupID);
                                if (_gzns_tt == null)
                                {
                                    _c_rp.GuiZaoNiSuCaiType = 0;
                                }
                                else if (_gzns_tt.Contains("平"))
                                {
                                    _c_rp.GuiZaoNiSuCaiType = 0;
                                }
                                else if (_gzns_tt.Contains("凹"))
                                {
                                    _c_rp.GuiZaoNiSuCaiType = 1;
                                }
                                else if (_gzns_tt.Contains("凸"))
                                {
                                    _c_rp.GuiZaoNiSuCaiType = 2;
                                }
                                else
                                {
                                    _c_rp.GuiZaoNiSuCaiType = 0;
                                }
                                // The UV type comes from a lookup by productID, not by MakeupID.
                                _c_rp.GuiZaoNiSuCaiUVType = CSencesController.Instance.fnGetGuiZaoNiSuCaiDisplayType(_pData.productID);
                            }

                            // realSize replaces the Length, Width and Height read from
                            // originalSize above. It is split the same way and must have three
                            // parts; for example, "1200_600_800" replaces Length 1000 with 1200.
                            if (_pData.realSize.Split('_')[0] != null && _pData.realSize.Split('_')[0].Length > 0)
                            {
                                _c_rp.Length = double.Parse(_pData.realSize.Split('_')[0]);
                            }
                            if (_pData.realSize.Split('_')[1] != null && _pData.realSize.Split('_')[1].Length > 0)
                            {
                                _c_rp.Width = double.Parse(_pData.realSize.Split('_')[1]);
                            }
                            if (_pData.realSize.Split('_')[2] != null && _pData.realSize.Split('_')[2].Length > 0)
                            {
                                _c_rp.Height = double.Parse(_pData.realSize.Split('_')[2]);
                            }

                            // originalSize is also kept as the GuiZaoNiDef sizes, so the receiver
                            // gets both the real size and the original size.
                            if (_pData.originalSize != null)
                            {
                                if (_pData.originalSize.Split('_')[0] != null && _pData.originalSize.Split('_')[0].Length > 0)
                                {
                                    _c_rp.GuiZaoNiDefLength = double.Parse(_pData.originalSize.Split('_')[0]);
                                }
                                if (_pData.originalSize.Split('_')[1] != null && _pData.originalSize.Split('_')[1].Length > 0)
                                {
                                    _c_rp.GuiZaoNiDefWidth = double.Parse(_pData.originalSize.Split('_')[1]);
                                }
                                if (_pData.originalSize.Split('_')[2] != null && _pData.originalSize.Split('_')[2].Length > 0)
                                {
                                    _c_rp.GuiZaoNiDefHeight = double.Parse(_pData.originalSize.Split('_')[2]);
                                }
                            }
                            if (_c_rp.pinHuaPoints != null && _c_rp.pinHuaPoints.Count > 0)
                            {
                                ShareMethods.shareMethods.AddLogStrMessage("create pinhua  666");
                                _camd = true;
                            }
                            // MakeupID must parse as a long on this path. There is no fallback to
                            // the product's texture as on the generic path.
                            _c_rp.TextureID = long.Parse(_pData.MakeupID);

                            _isGuiZaoNi = true;
                        }
                    }
                    // Products that are not GuiZaoNi use the root object's own MeshFilter. Its
                    // first four vertices are copied in mesh-local space and stored order, without
                    // the transform and reordering used above.
                    if (!_isGuiZaoNi)
                    {
                        MeshFilter _ms = _product3DGObj.GetComponent<MeshFilter>();
                        if (_ms.mesh.vertices.Length >= 4)
                        {
                            _c_rp.pinHuaPoints = new List<CloudRenderPointDto>();
                            for (int j = 0; j < 4; j++)
                            {
                                var _point = _ms.mesh.vertices[j];
                                CloudRenderPointDto _crp = new CloudRenderPointDto();
                                _crp.X = _point.x;
                                _crp.Y = _point.y;
                                _crp.Z = _point.z;
                                _c_rp.pinHuaPoints.Add(_crp);
                            }
                        }
                        if (_c_rp.pinHuaPoints != null && _c_rp.pinHuaPoints.Count > 0)
                        {
                            _camd = true;
                        }
                        // Coordinate and RotateAngle come from local values while the object is
                        // detached, so they are its world position and its world rotation in Euler
                        // degrees.
                        _c_rp.Coordinate = new CloudRenderPointDto();
                        _c_rp.Coordinate.X = _product3DGObj.transform.localPosition.x;
                        _c_rp.Coordinate.Y = _product3DGObj.transform.localPosition.y;
                        _c_rp.Coordinate.Z = _product3DGObj.transform.localPosition.z;

                        _c_rp.RotateAngle = new CloudRenderRotateAngle();
                        _c_rp.RotateAngle.X = _product3DGObj.transform.localRotation.eulerAngles.x;
                        _c_rp.RotateAngle.Y = _product3DGObj.transform.localRotation.eulerAngles.y;
                        _c_rp.RotateAngle.Z = _product3DGObj.transform.localRotation.eulerAngles.z;

                        // Scale is sent as 1 on every axis on this path, while size is carried by
                        // Length, Width and Height.
                        _c_rp.Scale = new CloudRenderScale();
                        _c_rp.Scale.X = 1.0;
                        _c_rp.Scale.Y = 1.0;
                        _c_rp.Scale.Z = 1.0;

                        // TextureID here always comes from the product ID lookup, never from
                        // MakeupID.
                        _c_rp.TextureID = CSencesController.Instance.fnGetTextureIDByProductID(_pData.productID);
                    }
                    // Entries without pinHuaPoints are built but not added.
                    if (_camd)
                    {
                        cloudRender.Products.Add(_c_rp);
                    }

                    // The parent is restored whether or not an entry was added, so the object is
                    // back in place before the next product is processed.
                    if (_product3DGObjParent != null)
                    {
                        _product3DGObj.transform.parent = _product3DGObjParent.transform;
                    }

                }
            }
            else
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCloudRenderResultProductData 4 ");

                // The lookup happens before detaching, so a product without a scene object is
                // skipped with nothing to restore.
                GameObject _templateProductGObj = ShareMethods.GetProduct3DGObj(_thisProductGUID);
                if (_templateProductGObj == null) { continue; }

                GameObject _templateProductGObjParent = null;
                if (_templateProductGObj != null && _templateProductGObj.transform.parent != null)
                {
                    _templateProductGObjParent = _templateProductGObj.transform.parent.gameObject;
                    _templateProductGObj.transform.parent = null;
                }

                // Furniture is the default type. It changes only when a child of the first child
                // has "_xnt" in its lowercase name and that child's FurnitureInfo3D sort is
                // defaultLiang or defaultZhuZi.
                CloudRenderProType _proType = CloudRenderProType.Furniture;
                //当模型不为空, 且模型下面有子模型
                if (_templateProductGObj != null && _templateProductGObj.transform.childCount > 0 && _templateProductGObj.transform.GetChild(0) != null)
                {
                    GameObject _subObj = _templateProductGObj.transform.GetChild(0).gameObject;
                    GameObject _subTarObj = null;
                    if (_subObj != null)
                    {
                        // Children are scanned in order and the first match wins.
                        for (int i = 0; i < _subObj.transform.childCount; i++)
                        {
                            if (_subObj.transform.GetChild(i).name.ToLower().Contains("_xnt"))
                            {
                                _subTarObj = _subObj.transform.GetChild(i).gameObject;
                                break;
                            }
                        }
                        if (_subTarObj != null)
                        {
                            FurnitureInfo3D _fInfo = _subTarObj.GetComponent<FurnitureInfo3D>();
                            if (_fInfo.myProSort == ProduceSortList.defaultLiang)
                            {
                                _proType = CloudRenderProType.Liang;
                            }
                            else if (_fInfo.myProSort == ProduceSortList.defaultZhuZi)
                            {
                                _proType = CloudRenderProType.ZhuZi;
                            }
                        }
                    }
                }

                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCloudRenderResultProductData 5 ");

                //==========计算条件1：如果产品的类型是柱子或者梁

                if (_proType == CloudRenderProType.Liang || _proType == CloudRenderProType.ZhuZi)
                {
                    //当模型不为空, 且模型下面有子模型
                    if (
                         _templateProductGObj != null && _templateProductGObj.transform.childCount > 0 &&
                         _templateProductGObj.transform.GetChild(0) != null
                       )
                    {
                        //==========获取梁柱的替换材质


                        long ttID = 0;
                        // ttID stays 0 when liangZhuTexProID is null or empty; otherwise it is the
                        // texture ID found for that product ID.
                        if (_pData.liangZhuTexProID != null && _pData.liangZhuTexProID.Length > 0)
                        {
                            ttID = CSencesController.Instance.fnGetTextureIDByProductID(_pData.liangZhuTexProID + string.Empty);
                        }

                        //==========替换基础材质
                        GameObject _subObj = _templateProductGObj.transform.GetChild(0).gameObject;
                        // Sub-objects furniture01 to furniture06 are looked up by name under the
                        // first child. Each one found is passed on with the same ttID, so a beam
                        // or column can add up to six surface entries, and missing names are
                        // skipped.
                        GameObject _subTarObj1 = ShareMethods.GetSubGameObjectBySubName(_subObj, "furniture01");
                        if (_subTarObj1 != null)
                        {
                            SetCloudRenderResultLiangOrZhuMianData(cloudRender, _pData, _subObj, _subTarObj1, _proType, ttID);
                        }

                        GameObject _subTarObj2 = ShareMethods.GetSubGameObjectBySubName(_subObj, "furniture02");
                        if (_subTarObj2 != null)
                        {
                            SetCloudRenderResultLiangOrZhuMianData(cloudRender, _pData, _subObj, _subTarObj2, _proType, ttID);
                        }


                        GameObject _subTarObj3 = ShareMethods.GetSubGameObjectBySubName(_subObj, "furniture03");
                        if (_subTarObj3 != null)
                        {
                            SetCloudRenderResultLiangOrZhuMianData(cloudRender, _pData, _subObj, _subTarObj3, _proType, ttID);
                        }

                        GameObject _subTarObj4 = ShareMethods.GetSubGameObjectBySubName(_subObj, "furniture04");
                        if (_subTarObj4 != null)
                        {
                            SetCloudRenderResultLiangOrZhuMianData(cloudRender, _pData, _subObj, _subTarObj4, _proType, ttID);
                        }

                        GameObject _subTarObj5 = ShareMethods.GetSubGameObjectBySubName(_subObj, "furniture05");
                        if (_subTarObj5 != null)
                        {
                            SetCloudRenderResultLiangOrZhuMianData(cloudRender, _pData, _subObj, _subTarObj5, _proType, ttID);
                        }

                        GameObject _subTarObj6 = ShareMethods.GetSubGameObjectBySubName(_subObj, "furniture06");
                        if (_subTarObj6 != null)
                        {
                            SetCloudRenderResultLiangOrZhuMianData(cloudRender, _pData, _subObj, _subTarObj6, _proType, ttID);
                        }

                        // After the surfaces, two more helper calls add this product's line items.
                        // This path never builds a CloudRenderProductDto of its own, so nothing is
                        // added at the end for it.
                        SetCloudRenderResultTiJiaoXianAndDingXianByRoomProduct(cloudRender, _pData, _subObj);
                        //这里也要添加上柱子上的摇线, 不过这个和替换材质是公用的, 所以要分开加
                        SetCloudRenderResultYaoXianOnColumn(cloudRender, _pData);
                    }
                }
                else
                {
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCloudRenderResultProductData 6 ");

                    // Everything from here on fills _c_rp, which is sent only if _cam becomes true
                    // and ModelID is set.
                    CloudRenderProductDto _c_rp = new CloudRenderProductDto();
                    _c_rp.isMiniVersion = _pData.isMiniVersion;

                    if (_pData.miniModelChangeMat != null && _pData.miniModelChangeMat.Count > 0)
                    {
                        if (_c_rp.miniModelChangeMat == null)
                        {
                            _c_rp.miniModelChangeMat = new List<CloudRenderMiniModelChangeMat>();
                        }
                        foreach (RoomProductMiniModelChangeMat item in _pData.miniModelChangeMat)
                        {
                            // Material overrides with an empty sub-model material name or a
                            // matLibraryID of 0 are skipped. The others are copied field by field,
                            // with size, default size, rotation and offset renamed to the cloud
                            // field names.
                            if (string.IsNullOrEmpty(item.subModelMatName) || item.matLibraryID == 0)
                                continue;
                            CloudRenderMiniModelChangeMat _changeMat = new CloudRenderMiniModelChangeMat();
                            _changeMat.subModelMatName = item.subModelMatName;
                            _changeMat.matLibraryID = item.matLibraryID;
                            _changeMat.Width = item.sizeWidth;
                            _changeMat.Height = item.sizeHeight;
                            _changeMat.defWidth = item.deffaultSizeWidth;
                            _changeMat.defHeight = item.deffaultSizeHeight;
                            _changeMat.TextureUVRotate = item.TexAngle;
                            _changeMat.TextureUVXOffset = item.texOffsetX;
                            _changeMat.TextureUVYOffset = item.texOffsetY;
                            _c_rp.miniModelChangeMat.Add(_changeMat);
                        }
                    }

                    _c_rp.gUID = _thisProductGUID;

                    //如果这个矮柜是一户一, 则添加子模型名字列表
                    if (_pData.categoryID == 22290 || _pData.categoryID == 22300)
                    {
                        // For categories 22290 and 22300, the names of the first child's children
                        // are sent as one comma-separated string, leaving out any name containing
                        // "xnt" in lowercase. For example, children "Door", "Body_XNT" and "Top"
                        // give "Door,Top".
                        List<string> _subNames = new List<string>();
                        GameObject _subObj = _templateProductGObj.transform.GetChild(0).gameObject;
                        for (int i = 0; i < _subObj.transform.childCount; i++)
                        {
                            GameObject _tempSubObj = _subObj.transform.GetChild(i).gameObject;
                            if (!_tempSubObj.name.ToLower().Contains("xnt"))
                            {
                                _subNames.Add(_tempSubObj.name);
                            }
                        }
                        _c_rp.allSubNames = string.Join(",", _subNames.ToArray());
                    }

                    // ProductID and originalSize follow the same rules as on the flat-panel path,
                    // and Length, Width and Height stay 0 when originalSize is null.
                    if (_pData.productID != null && _pData.productID != string.Empty && _pData.productID.Length > 0)
                    {
                        _c_rp.ProductID = long.Parse(_pData.productID);
                    }

                    _c_rp.Length = 0;
                    _c_rp.Width = 0;
                    _c_rp.Height = 0;
                    if (_pData.originalSize != null)
                    {
                        if (_pData.originalSize.Split('_')[0] != null && _pData.originalSize.Split('_')[0].Length > 0)
                        {
                            _c_rp.Length = double.Parse(_pData.originalSize.Split('_')[0]);
                        }
                        if (_pData.originalSize.Split('_')[1] != null && _pData.originalSize.Split('_')[1].Length > 0)
                        {
                            _c_rp.Width = double.Parse(_pData.originalSize.Split('_')[1]);
                        }
                        if (_pData.originalSize.Split('_')[2] != null && _pData.originalSize.Split('_')[2].Length > 0)
                        {
                            _c_rp.Height = double.Parse(_pData.originalSize.Split('_')[2]);
                        }
                    }

                    bool _cam = false;
                    if (_templateProductGObj != null && _templateProductGObj.transform.childCount > 0 && _templateProductGObj.transform.GetChild(0) != null && _pData.originalSize != null && _pData.realSize != null)
                    {
                        // Only products with a child model and both size strings get placement
                        // data, and only these are sent (see _cam below).
                        _cam = true;
                        // Coordinate is the detached root's local position, which equals its world
                        // position.
                        _c_rp.Coordinate = new CloudRenderPointDto();
                        _c_rp.Coordinate.X = _templateProductGObj.transform.localPosition.x;
                        _c_rp.Coordinate.Y = _templateProductGObj.transform.localPosition.y;
                        _c_rp.Coordinate.Z = _templateProductGObj.transform.localPosition.z;

                        // Scale starts empty and is filled by one of the three cases below.
                        _c_rp.Scale = new CloudRenderScale();

                        _c_rp.RotateAngle = new CloudRenderRotateAngle();
                        _c_rp.RotateAngle.X = 0;
                        _c_rp.RotateAngle.Z = 0;

                        string[] os = _pData.originalSize.Split('_');
                        string[] rs = _pData.realSize.Split('_');
                        // Scale factors are real size over original size per axis: index 0 gives
                        // X, index 1 gives Z and index 2 gives Y. For example, real "1200_600_900"
                        // over original "1000_500_800" gives X 1.2, Z 1.2 and Y 1.125.
                        float standardSizeX = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(rs[0]) / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(os[0]);
                        float standardSizeY = 1.0f;
                        // Y falls back to 1 when either height part parses to 0.
                        if (DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(rs[2]) != 0.0f && DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(os[2]) != 0.0f)
                        {
                            standardSizeY = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(rs[2]) / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(os[2]);
                        }
                        float standardSizeZ = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(rs[1]) / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(os[1]);
                        // A negative local scale on the first child makes the factor for that axis
                        // negative too; for example, a child scale x of -1 turns 1.2 into -1.2.
                        if (_templateProductGObj.transform.GetChild(0).localScale.x < 0)
                        {
                            standardSizeX = -standardSizeX;
                        }
                        if (_templateProductGObj.transform.GetChild(0).localScale.y < 0)
                        {
                            standardSizeY = -standardSizeY;
                        }
                        if (_templateProductGObj.transform.GetChild(0).localScale.z < 0)
                        {
                            standardSizeZ = -standardSizeZ;
                        }

                        //如果是壁纸,置顶, 类别是花瓶的
                        if ((_pData.wallGUID != null && _pData.wallGUID.Length > 0 && !_pData.wallGUID.Contains("_3DFloor"))
                            //这个壁纸柜!!
                            || (_pData.onZhuZiGUID != null && _pData.onZhuZiGUID.Length > 5))
                        {
                            // Products with a wallGUID that does not contain "_3DFloor", and
                            // products with an onZhuZiGUID longer than 5 characters, use the size
                            // ratios with X negated. Their Y rotation is -(root y + 180), so a
                            // root y of 90 gives -270.
                            _c_rp.Scale.X = -standardSizeX;
                            _c_rp.Scale.Y = standardSizeY;
                            _c_rp.Scale.Z = standardSizeZ;
                            _c_rp.RotateAngle.Y = -(_templateProductGObj.transform.localRotation.eulerAngles.y + 180);
                        }
                        else if (_pData.categoryID == 7333)
                        {
                            // Category 7333 sends the detached root's own scale with X negated
                            // instead of size ratios, plus the first child's y rotation plus 180;
                            // a child y of 30 gives 210.
                            _c_rp.Scale.X = -_templateProductGObj.transform.localScale.x;
                            _c_rp.Scale.Y = _templateProductGObj.transform.localScale.y;
                            _c_rp.Scale.Z = _templateProductGObj.transform.localScale.z;
                            _c_rp.RotateAngle.Y = _templateProductGObj.transform.GetChild(0).localRotation.eulerAngles.y + 180;
                        }
                        else
                        {
                            // Other products are split by group membership. When
                            // GetProductInGroupAndLevel1Group reports a level-1 parent group, the
                            // first child's own transform is read; otherwise the size ratios are
                            // used.
                            HouseGroupProduct _hgp = null, _hgpParent = null;
                            ShareMethods.shareMethods.GetProductInGroupAndLevel1Group(_pData.gUID, out _hgp, out _hgpParent);
                            if (_hgpParent != null)
                            {
                                GameObject _subGObj = _templateProductGObj.transform.GetChild(0).transform.gameObject;
                                float ry = _subGObj.transform.localRotation.eulerAngles.y;
                                // The first child's local scale and y rotation are saved first,
                                // because detaching it below changes its local values and they are
                                // restored from these copies.
                                Vector3 _v1 = new Vector3(_templateProductGObj.transform.GetChild(0).transform.localScale.x
                                    , _templateProductGObj.transform.GetChild(0).transform.localScale.y
                                    , _templateProductGObj.transform.GetChild(0).transform.localScale.z);
                                // With the child detached, its localScale is its world scale,
                                // including any scaling from its former parents; X is negated as
                                // in the other cases.
                                _subGObj.transform.parent = null;
                                _c_rp.Scale.X = -_subGObj.transform.localScale.x;
                                _c_rp.Scale.Y = _subGObj.transform.localScale.y;
                                _c_rp.Scale.Z = _subGObj.transform.localScale.z;
                                _c_rp.standardModelScale = new CloudRenderScale();
                                // standardModelScale converts the sent scale to the standard
                                // model's size. For example, Scale.X = -2, Length 1000 and
                                // ProductLength 500 give -4. This is skipped when proModule is null.
                                if (proModule != null)
                                {
                                _c_rp.standardModelScale.X = ((double)_c_rp.Scale.X) * proModule.Length / proModule.ProductLength;
                                _c_rp.standardModelScale.Y = ((double)_c_rp.Scale.Y) * proModule.Height / proModule.ProductHeight;
                                _c_rp.standardModelScale.Z = ((double)_c_rp.Scale.Z) * proModule.Weight / proModule.ProductWeight;
                                // u3dIsStandardModel is true when the model's U3DFileUrl contains
                                // "productcategorystandardmodels" in any letter case, and the URL
                                // must be non-null here.
                                if (proModule.U3DFileUrl.ToLower().Contains("productcategorystandardmodels"))
                                {
                                    _c_rp.u3dIsStandardModel = true;
                                }
                                else { _c_rp.u3dIsStandardModel = false; }
                                }
                                // Rotation is the detached child's world y, negated, plus 180; for
                                // example, 30 gives 150.
                                _c_rp.RotateAngle.Y = -_subGObj.transform.localRotation.eulerAngles.y + 180;

                                // The child goes back under the root with its local rotation set
                                // to y only, so any x or z rotation it had is not kept, and its
                                // saved local scale is reapplied.
                                _subGObj.transform.parent = _templateProductGObj.transform;
                                _subGObj.transform.localRotation = Quaternion.Euler(new Vector3(0, ry, 0));
                                _subGObj.transform.localScale = _v1;
                            }
                            else
                            {
                                // Products not in a group use the size ratios with X negated, and
                                // their standard scale uses the same formula as the grouped case.
                                _c_rp.Scale.X = -standardSizeX;
                                _c_rp.Scale.Y = standardSizeY;
                                _c_rp.Scale.Z = standardSizeZ;

                                _c_rp.standardModelScale = new CloudRenderScale();
                                if (proModule != null)
                                {
                                _c_rp.standardModelScale.X = ((double)_c_rp.Scale.X) * proModule.Length / proModule.ProductLength;
                                _c_rp.standardModelScale.Y = ((double)_c_rp.Scale.Y) * proModule.Height / proModule.ProductHeight;
                                _c_rp.standardModelScale.Z = ((double)_c_rp.Scale.Z) * proModule.Weight / proModule.ProductWeight;
                                if (proModule.U3DFileUrl.ToLower().Contains("productcategorystandardmodels"))
                                {
                                    _c_rp.u3dIsStandardModel = true;
                                }
                                else { _c_rp.u3dIsStandardModel = false; }
                                }
                                // Rotation is the first child's local y, negated, plus 180; for
                                // example, 90 gives 90.
                                _c_rp.RotateAngle.Y = -_templateProductGObj.transform.GetChild(0).localRotation.eulerAngles.y + 180;
                            }
                        }

                        // Z rotation is set to 0 after whichever case above ran.
                        _c_rp.RotateAngle.Z = 0;


                    }


                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCloudRenderResultProductData 7 ");

                    // A non-empty MakeupID must parse as a long. When MakeupID is empty or parses
                    // to 0, the texture found for productID is used instead.
                    if (_pData.MakeupID != null && _pData.MakeupID != null && _pData.MakeupID.Length > 0)
                    {
                        _c_rp.TextureID = long.Parse(_pData.MakeupID);
                    }

                    if (_c_rp.TextureID == 0)
                    {
                        _c_rp.TextureID = CSencesController.Instance.fnGetTextureIDByProductID(_pData.productID);
                    }

                    //假如是时高线!!
                    if (_pData.categoryID == 10130 && _pData.ProductFloor.ProductID != null && _pData.ProductFloor.ProductID != "0" && _pData.ProductFloor.ProductID.Length > 0)
                    {
                        // For category 10130 with a floor ProductID that is not null, empty or
                        // "0", a ShiGaoXianRegion is filled from the floor's texture data, with
                        // its inner texture found by that ProductID.
                        if (_c_rp.ShiGaoXianRegion == null)
                        {
                            _c_rp.ShiGaoXianRegion = new CloudRenderProductFloorDto();
                        }
                        _c_rp.ShiGaoXianRegion.InnerProductTextureID = CSencesController.Instance.fnGetTextureIDByProductID(_pData.ProductFloor.ProductID);
                        double ff_l = 0, ff_w = 0, ff_r = 0, ff_x = 0, ff_y = 0;
                        // TexSize gives length and width only when it has exactly two parts and no
                        // "Infinity"; for example, "600_300" gives 600 and 300, and anything else
                        // leaves both 0. TexOffset below follows the same rule for the UV offsets.
                        if (_pData.ProductFloor.TexSize != null && _pData.ProductFloor.TexSize.Split('_').Length == 2 && !(_pData.ProductFloor.TexSize.Contains("Infinity")))
                        {
                            ff_l = double.Parse(_pData.ProductFloor.TexSize.Split('_')[0]);
                            ff_w = double.Parse(_pData.ProductFloor.TexSize.Split('_')[1]);
                        }
                        // TexAngle is copied as the UV rotation, and 0 leaves it 0.
                        if (_pData.ProductFloor.TexAngle != 0)
                        {
                            ff_r = _pData.ProductFloor.TexAngle;
                        }
                        if (_pData.ProductFloor.TexOffset != null && _pData.ProductFloor.TexOffset.Split('_').Length == 2 && !(_pData.ProductFloor.TexOffset.Contains("Infinity")))
                        {
                            ff_x = double.Parse(_pData.ProductFloor.TexOffset.Split('_')[0]);
                            ff_y = double.Parse(_pData.ProductFloor.TexOffset.Split('_')[1]);
                        }
                        _c_rp.ShiGaoXianRegion.Length = ff_l;
                        _c_rp.ShiGaoXianRegion.Width = ff_w;
                        _c_rp.ShiGaoXianRegion.UVRotate = ff_r;
                        _c_rp.ShiGaoXianRegion.TextureUVX = ff_x;
                        _c_rp.ShiGaoXianRegion.TextureUVY = ff_y;
                    }

                    // The entry is sent only when ModelID is set and placement data was filled;
                    // otherwise the work above for this product is discarded.
                    if (_pData.ModelID != null && _cam)
                    {
                        cloudRender.Products.Add(_c_rp);
                    }
                }

                // The parent is restored on both the beam/column path and the furniture path,
                // whichever ran.
                if (_templateProductGObjParent != null)
                {
                    _templateProductGObj.transform.parent = _templateProductGObjParent.transform;
                }

            }


        }

        // Reached once after all product records are processed; cloudRender then holds every entry
        // added here and by the helper calls.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCloudRenderResultProductData end");
    }
}
