/*
 * Places a product (Products) into a room (RoomDto), with one method per kind of item, and each
 * method branches on ShareMethods.is3D. Positions come from shared class fields such as
 * _createChuang, _createChaJi, createCanZhuoPosDiaodeng and the chuangtouqiang wall GUID.
 * createChuangTouGuiByProducts also writes _createChuangTouGui1/2, which createTaiDengByProducts
 * reads, so it must run first. Many 3D placements map a plan point (x, y) to (x / exceptNum, 0, y
 * / exceptNum) under a floor, ceiling or wall object. Many 2D ones turn a plan-local point into a
 * world point through a temporary child of houseParent. Wall items and the 2D ceiling lamp write
 * data objects directly, and most methods add pros.ID to createProductIDs once.
 */
using UnityEngine;

public partial class IntelligenceIsPut : MonoBehaviour
{
    /// <summary>
    /// Places copies of pros along the chuangtouqiang wall. When createChuangTouGui2 is set, two
    /// positions flank a span of width chuangL; when createChuangTouGui is set, one position lies
    /// chuangL + chuangtouguiL/2 in from an end. Both flags can add placements in the same pass.
    /// The positions are kept in _createChuangTouGui1/_createChuangTouGui2 for
    /// createTaiDengByProducts to reuse. The whole placement repeats once per entry of
    /// pros.ModelList.
    /// </summary>
    void createChuangTouGuiByProducts(Products pros, RoomDto cRoom)
    {
        if (pros.ModelList.Count > 0)
        {
            foreach (ProductModels pm in pros.ModelList)
            {
                // The wall is looked up inside the loop, so each model entry recomputes the same
                // geometry from chuangtouqiang. If either end point comes back null, nothing is
                // placed for that entry.
                RoomWallDto cWall = ShareMethods.GetWallDataByGUID(chuangtouqiang);
                RoomPointDto startPoint = null;
                RoomPointDto endPoint = null;
                ShareMethods.GetWallBeginAndEndPoint(cWall, out startPoint, out endPoint);
                if (startPoint != null && endPoint != null)
                {
                    float dis = 0;
                    Vector2 v1 = new Vector2((float)startPoint.x, (float)startPoint.y);
                    Vector2 v2 = new Vector2((float)endPoint.x, (float)endPoint.y);
                    // This is the full wall length in plan units. Everything below measures along
                    // the segment v1→v2 with Vector2.MoveTowards, which stops at the target rather
                    // than overshooting it.
                    float chuangtouqiangL = Vector2.Distance(v1, v2);
                    if (createChuangTouGui2)
                    {
                        // The yiguiW strip is removed from the usable length before centering.
                        // Example for the rectangular case: wall 400, yiguiW 60, chuangL 180 and
                        // chuangtouguiL 50 give 340, and dis = 170 + 90 + 25 = 285.
                        chuangtouqiangL -= yiguiW;
                        dis = (chuangtouqiangL / 2 + (chuangL / 2 + chuangtouguiL / 2));

                        Vector2 tablePoint = new Vector2(0, 0);
                        if (isRectangle == true)
                        {
                            // isQuQidian picks the end that distances are measured from: false
                            // measures from v2 toward v1, true from v1 toward v2. With the numbers
                            // above and false, the first point lies 285 from v2.
                            if (isQuQidian == false)
                            {
                                tablePoint = Vector2.MoveTowards(v2, v1, dis);                              
                            }
                            else
                            {
                                tablePoint = Vector2.MoveTowards(v1, v2, dis);                               
                            }
                        }
                        else
                        {
                            // For a non-rectangular room, the end this wall shares with the
                            // chuangqiang wall decides which end is measured from and where the
                            // yiguiW margin goes.
                            RoomWallDto chuangqiangcWall = ShareMethods.GetWallDataByGUID(chuangqiang);
                            RoomPointDto chuangqiangstartPoint = null;
                            RoomPointDto chuangqiangendPoint = null;
                            ShareMethods.GetWallBeginAndEndPoint(chuangqiangcWall, out chuangqiangstartPoint, out chuangqiangendPoint);
                            if (chuangqiangstartPoint != null && chuangqiangendPoint != null)
                            {
                                Vector2 chuangqiangv1 = new Vector2((float)chuangqiangstartPoint.x, (float)chuangqiangstartPoint.y);
                                Vector2 chuangqiangv2 = new Vector2((float)chuangqiangendPoint.x, (float)chuangqiangendPoint.y);
                                float chuangqiangL = Vector2.Distance(v1, v2);
                                // Here chuangqiang starts where this wall ends, so the point is
                                // measured from v1 with yiguiW added. With 400/60/180/50, dis =
                                // 170 − 115 = 55 and the point sits 115 from v1. The second pass
                                // below gives 345, which centers the pair on 230 = 60 + 340/2.
                                if (chuangqiangv1 == v2)
                                {
                                    chuangqiangL -= yiguiW;
                                    dis = (chuangqiangL / 2 - (chuangL / 2 + chuangtouguiL / 2));

                                    tablePoint = Vector2.MoveTowards(v1, v2, dis + yiguiW);
                                }
                                else if (chuangqiangv2 == v1)
                                {
                                    // This mirrors the case above: chuangqiang ends where this
                                    // wall starts, so the point is measured from v2 with the same
                                    // offsets.
                                    chuangqiangL -= yiguiW;
                                    dis = (chuangqiangL / 2 - (chuangL / 2 + chuangtouguiL / 2));

                                    tablePoint = Vector2.MoveTowards(v2, v1, dis + yiguiW);
                                }
                                else
                                {

                                    // Neither end is shared, so the point is measured from v2 with
                                    // yiguiW folded into dis. Example: 170 + 60 + 115 = 345 from
                                    // v2. The second pass gives 115, which centers the pair on 230
                                    // from v2.
                                    chuangqiangL -= yiguiW;
                                    dis = chuangqiangL / 2 + yiguiW + chuangL / 2 + chuangtouguiL / 2;

                                    tablePoint = Vector2.MoveTowards(v2, v1, dis);
                                }
                            }
                        }


                        Vector3 chuangtouguiPos = new Vector3(tablePoint.x, tablePoint.y, 0);
                        // A temporary child of houseParent turns the plan-local point into a world
                        // position: set localPosition, read transform.position, then destroy the
                        // helper once it is done.
                        GameObject helper = new GameObject();
                        helper.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
                        helper.transform.localPosition = chuangtouguiPos;
                        Vector3 worldPos = new Vector3(helper.transform.position.x, helper.transform.position.y, helper.transform.position.z);
                        // In 2D the stored value is the world point. The 3D branch overwrites it
                        // with the plan-local point, and createTaiDengAt matches this by
                        // converting only in 3D.
                        _createChuangTouGui1 = worldPos;
                        if (ShareMethods.is3D)
                        {
                            _createChuangTouGui1 = chuangtouguiPos;
                            GameObject _3DFloorObj = GameObject.Find(cRoom.gUID + "_3DFloor");
                            Vector3 _3DFloorPos = Vector3.zero;
                            // RetumPos gets the plan point, chuangtouguiL × 10 and the wall GUID.
                            // Its output x and y are divided by exceptNum and become the 3D x and
                            // z, at height 0 under the floor object.
                            RetumPos(chuangtouguiPos, chuangtouguiL * 10, chuangtouqiang, out _3DFloorPos);
                            Vector3 pushPos = new Vector3(_3DFloorPos.x / ShareMethods.exceptNum, 0, _3DFloorPos.y / ShareMethods.exceptNum);
                            DownloadAndCreateAssect.downloadAndCreateAssect.CreateDragProduct(pros, true, _3DFloorObj, pushPos);
                        }
                        else
                        {
                            GameObject _2DFloorObj = GameObject.Find(cRoom.gUID + "_myFloor");
                            DownloadAndCreateAssect.downloadAndCreateAssect.CreateDragProduct(pros, false, _2DFloorObj, worldPos);
                        }
                        // The product ID is recorded only once, even though two or more copies are
                        // placed.
                        if (!createProductIDs.Contains(pros.ID))
                        {
                            createProductIDs.Add(pros.ID); //记录放到自己房间中的产品ID
                        }
                        Destroy(helper);
                        // For the second position, the offset is subtracted from the same center
                        // instead of added. It starts from chuangtouqiangL after the yiguiW
                        // reduction above, so 340, 180 and 50 give 170 − 115 = 55. The pair then
                        // sits 230 apart, exactly chuangL + chuangtouguiL.
                        dis = (chuangtouqiangL / 2 - (chuangL / 2 + chuangtouguiL / 2));
                        if (isRectangle == true)
                        {
                            if (isQuQidian == false)
                            {
                                tablePoint = Vector2.MoveTowards(v2, v1, dis);
                            }
                            else
                            {
                                tablePoint = Vector2.MoveTowards(v1, v2, dis);
                            }
                        }
                        else
                        {
                            // These are the same wall cases as the first pass, with the sign of
                            // the chuangL/chuangtouguiL offset swapped so the second point lands
                            // on the other side of the span's center.
                            RoomWallDto chuangqiangcWall = ShareMethods.GetWallDataByGUID(chuangqiang);
                            RoomPointDto chuangqiangstartPoint = null;
                            RoomPointDto chuangqiangendPoint = null;
                            ShareMethods.GetWallBeginAndEndPoint(chuangqiangcWall, out chuangqiangstartPoint, out chuangqiangendPoint);
                            if (chuangqiangstartPoint != null && chuangqiangendPoint != null)
                            {
                                Vector2 chuangqiangv1 = new Vector2((float)chuangqiangstartPoint.x, (float)chuangqiangstartPoint.y);
                                Vector2 chuangqiangv2 = new Vector2((float)chuangqiangendPoint.x, (float)chuangqiangendPoint.y);
                                float chuangqiangL = Vector2.Distance(v1, v2);
                                if (chuangqiangv1 == v2)
                                {
                                    chuangqiangL -= yiguiW;
                                    dis = (chuangqiangL / 2 + chuangL / 2 + chuangtouguiL / 2);

                                    tablePoint = Vector2.MoveTowards(v1, v2, dis + yiguiW);
                                }
                                else if (chuangqiangv2 == v1)
                                {
                                    chuangqiangL -= yiguiW;
                                    dis = (chuangqiangL / 2 + chuangL / 2 + chuangtouguiL / 2);

                                    tablePoint = Vector2.MoveTowards(v2, v1, dis + yiguiW);
                                }
                                else
                                {
                                    chuangqiangL -= yiguiW;
                                    dis = (chuangqiangL / 2 + yiguiW - (chuangL / 2 + chuangtouguiL / 2));

                                    tablePoint = Vector2.MoveTowards(v2, v1, dis);
                                }
                            }
                        }
                        Vector3 chuangtouguiPos2 = new Vector3(tablePoint.x, tablePoint.y, 0);

                        GameObject secondHelper = new GameObject();
                        secondHelper.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
                        secondHelper.transform.localPosition = chuangtouguiPos2;
                        Vector3 secondWorldPos = new Vector3(secondHelper.transform.position.x, secondHelper.transform.position.y, secondHelper.transform.position.z);
                        // The second stored position follows the same rule as
                        // _createChuangTouGui1: a world point in 2D, a plan-local point in 3D.
                        _createChuangTouGui2 = secondWorldPos;
                        if (ShareMethods.is3D)
                        {
                            _createChuangTouGui2 = chuangtouguiPos2;
                            GameObject _3DFloorObj = GameObject.Find(cRoom.gUID + "_3DFloor");
                            Vector3 _3DFloorPos = Vector3.zero;
                            RetumPos(chuangtouguiPos2, chuangtouguiL * 10, chuangtouqiang, out _3DFloorPos);
                            Vector3 pushPos = new Vector3(_3DFloorPos.x / ShareMethods.exceptNum, 0, _3DFloorPos.y / ShareMethods.exceptNum);
                            DownloadAndCreateAssect.downloadAndCreateAssect.CreateDragProduct(pros, true, _3DFloorObj, pushPos);
                        }
                        else
                        {
                            GameObject _2DFloorObj = GameObject.Find(cRoom.gUID + "_myFloor");
                            DownloadAndCreateAssect.downloadAndCreateAssect.CreateDragProduct(pros, false, _2DFloorObj, secondWorldPos);
                        }
                        if (!createProductIDs.Contains(pros.ID))
                        {
                            createProductIDs.Add(pros.ID); //记录放到自己房间中的产品ID
                        }
                        Destroy(secondHelper);
                    }
                    if (createChuangTouGui)
                    {
                        chuangtouqiangL -= yiguiW;
                        // A single placement sits at dis = chuangL + chuangtouguiL/2 from the
                        // chosen end; for example 180 + 25 = 205 from v2 when isQuQidian is false.
                        // Unlike the paired case there is no rectangle or chuangqiang check, and
                        // only isQuQidian picks the end.
                        dis = (chuangL + chuangtouguiL / 2);

                        Vector2 tablePoint = new Vector2(0, 0);
                        if (isQuQidian == false)
                        {
                            tablePoint = Vector2.MoveTowards(v2, v1, dis);
                        }
                        else
                        {
                            tablePoint = Vector2.MoveTowards(v1, v2, dis);
                        }
                        Vector3 chuangtouguiPos = new Vector3(tablePoint.x, tablePoint.y, 0);
                        GameObject helper = new GameObject();
                        helper.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
                        helper.transform.localPosition = chuangtouguiPos;
                        Vector3 worldPos = new Vector3(helper.transform.position.x, helper.transform.position.y, helper.transform.position.z);
                        // When both flags are set, this replaces the _createChuangTouGui1 value
                        // written by the paired case.
                        _createChuangTouGui1 = worldPos;
                        if (ShareMethods.is3D)
                        {
                            _createChuangTouGui1 = chuangtouguiPos;
                            GameObject _3DFloorObj = GameObject.Find(cRoom.gUID + "_3DFloor");
                            Vector3 _3DFloorPos = Vector3.zero;
                            RetumPos(chuangtouguiPos, chuangtouguiL * 10, chuangtouqiang, out _3DFloorPos);
                            Vector3 pushPos = new Vector3(_3DFloorPos.x / ShareMethods.exceptNum, 0, _3DFloorPos.y / ShareMethods.exceptNum);
                            DownloadAndCreateAssect.downloadAndCreateAssect.CreateDragProduct(pros, true, _3DFloorObj, pushPos);
                        }
                        else
                        {
                            GameObject _2DFloorObj = GameObject.Find(cRoom.gUID + "_myFloor");
                            DownloadAndCreateAssect.downloadAndCreateAssect.CreateDragProduct(pros, false, _2DFloorObj, worldPos);
                        }
                        if (!createProductIDs.Contains(pros.ID))
                        {
                            createProductIDs.Add(pros.ID); //记录放到自己房间中的产品ID
                        }
                        Destroy(helper);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Places pros once per ModelList entry at the origin of the room's floor object: _3DFloor in
    /// 3D, _myFloor in 2D. The zero vector is passed unchanged in both modes.
    /// </summary>
    void createDiZahuanByProducts(Products pros, RoomDto cRoom)
    {
        if (pros.ModelList.Count > 0)
        {
            foreach (ProductModels pm in pros.ModelList)
            {
                Vector3 pushPos = new Vector3(0, 0, 0);
                if (ShareMethods.is3D)
                {
                    GameObject _3DFloorObj = GameObject.Find(cRoom.gUID + "_3DFloor");
                    DownloadAndCreateAssect.downloadAndCreateAssect.CreateDragProduct(pros, true, _3DFloorObj, pushPos);
                }
                else
                {
                    GameObject _2DFloorObj = GameObject.Find(cRoom.gUID + "_myFloor");
                    DownloadAndCreateAssect.downloadAndCreateAssect.CreateDragProduct(pros, false, _2DFloorObj, pushPos);
                }
                if (!createProductIDs.Contains(pros.ID))
                {
                    createProductIDs.Add(pros.ID); //记录放到自己房间中的产品ID
                }
            }
        }
    }

    /// <summary>
    /// Places pros only when createBianZhuo is set and the room type code is one of those listed.
    /// Other codes place nothing and leave createProductIDs unchanged. Unlike the other floor
    /// placements, it places once rather than once per ModelList entry.
    /// </summary>
    void createDiTanByProducts(Products pros, RoomDto cRoom)
    {
        if (createBianZhuo == false)
        {
            return;
        }
        if (pros.ModelList.Count > 0)
        {
            if (cRoom.romeTypeCode == "100")
            {
                if (ShareMethods.is3D)
                {
                    GameObject _3DFloorObj = GameObject.Find(cRoom.gUID + "_3DFloor");
                    Vector3 pushPos = Vector3.zero;
                    // For code "100" the position comes from _createChuang. RetumPos receives
                    // chuangW × 20 here, and the result is scaled into 3D x and z as elsewhere.
                    RetumPos(_createChuang, chuangW * 20, chuangtouqiang, out pushPos);
                    pushPos = new Vector3(pushPos.x / ShareMethods.exceptNum, 0, pushPos.y / ShareMethods.exceptNum);
                    DownloadAndCreateAssect.downloadAndCreateAssect.CreateDragProduct(pros, true, _3DFloorObj, pushPos);
                }
                else
                {
                    // In 2D, _createChuang is passed directly, with no helper conversion.
                    Vector3 pushPos = new Vector3(_createChuang.x, _createChuang.y, _createChuang.z);
                    GameObject _2DFloorObj = GameObject.Find(cRoom.gUID + "_myFloor");
                    DownloadAndCreateAssect.downloadAndCreateAssect.CreateDragProduct(pros, false, _2DFloorObj, pushPos);
                }
                if (!createProductIDs.Contains(pros.ID))
                {
                    createProductIDs.Add(pros.ID); //记录放到自己房间中的产品ID
                }
            }
            else if (cRoom.romeTypeCode == "101" ||
                cRoom.romeTypeCode == "110")
            {
                if (ShareMethods.is3D)
                {
                    GameObject _3DFloorObj = GameObject.Find(cRoom.gUID + "_3DFloor");
                    // In 3D, _createChaJi is passed unscaled, with no RetumPos call and no
                    // division by exceptNum.
                    Vector3 pushPos = new Vector3(_createChaJi.x, _createChaJi.y, _createChaJi.z);
                    DownloadAndCreateAssect.downloadAndCreateAssect.CreateDragProduct(pros, true, _3DFloorObj, pushPos);
                }
                else
                {
                    Vector3 pushPos = new Vector3(_createChaJi.x, _createChaJi.y, _createChaJi.z);
                    // In 2D, _createChaJi is treated as plan-local and converted to a world point
                    // through a child of houseParent.
                    GameObject helper = new GameObject();
                    helper.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
                    helper.transform.localPosition = pushPos;
                    Vector3 worldPos = new Vector3(helper.transform.position.x, helper.transform.position.y, helper.transform.position.z);
                    GameObject _2DFloorObj = GameObject.Find(cRoom.gUID + "_myFloor");
                    DownloadAndCreateAssect.downloadAndCreateAssect.CreateDragProduct(pros, false, _2DFloorObj, worldPos);
                }
                if (!createProductIDs.Contains(pros.ID))
                {
                    createProductIDs.Add(pros.ID); //记录放到自己房间中的产品ID
                }
            }
        }
    }

    /// <summary>
    /// Places one lamp at each position stored by createChuangTouGuiByProducts, so that method must
    /// already have run for this room. The positions are read from
    /// _createChuangTouGui1/_createChuangTouGui2 as that method left them. The placement repeats
    /// once per ModelList entry.
    /// </summary>
    private void createTaiDengByProducts(Products pros, RoomDto cRoom)
    {
        if (pros.ModelList.Count > 0)
        {
            foreach (ProductModels pm in pros.ModelList)
            {
                // The _myFloor object is the parent for the 2D placements, and _3DFloor for the
                // 3D placements.
                GameObject _2DFloorObj = GameObject.Find(cRoom.gUID + "_myFloor");
                GameObject _3DFloorObj = GameObject.Find(cRoom.gUID + "_3DFloor");
                if (createChuangTouGui2)
                {
                    createTaiDengAt(pros, _createChuangTouGui1, _2DFloorObj, _3DFloorObj);
                    createTaiDengAt(pros, _createChuangTouGui2, _2DFloorObj, _3DFloorObj);
                }
                // If both flags are set, the first table gets an extra lamp from this block.
                if (createChuangTouGui)
                {
                    createTaiDengAt(pros, _createChuangTouGui1, _2DFloorObj, _3DFloorObj);
                }
                if (!createProductIDs.Contains(pros.ID))
                {
                    createProductIDs.Add(pros.ID); //记录放到自己房间中的产品ID
                }
            }
        }
    }
    /// <summary>
    /// A table lamp at a bedside table's stored plan position: on the room's 3D floor in 3D, on its
    /// 2D floor otherwise.
    /// </summary>
    private void createTaiDengAt(Products pros, Vector3 tablePos, GameObject _2DFloorObj, GameObject _3DFloorObj)
    {
        if (ShareMethods.is3D)
        {
            Vector3 _3DFloorPos = Vector3.zero;
            // Retum3DTaiDengPos converts the plan-local position that is stored in 3D mode. Its x
            // and y, divided by exceptNum, become the 3D x and z.
            Retum3DTaiDengPos(tablePos, out _3DFloorPos); //转换成3D
            DownloadAndCreateAssect.downloadAndCreateAssect.CreateDragProduct(pros, true, _3DFloorObj, new Vector3(_3DFloorPos.x / ShareMethods.exceptNum, 0, _3DFloorPos.y / ShareMethods.exceptNum));
        }
        else
        {
            // In 2D the stored value is already a world point, so it is passed as is.
            DownloadAndCreateAssect.downloadAndCreateAssect.CreateDragProduct(pros, false, _2DFloorObj, tablePos);
        }
    }
    /// <summary>
    /// Places pros at _createChuang once per ModelList entry; an empty list places nothing, even
    /// without a Count check. In 3D, RetumPos receives chuangW × 10, half the size given for the
    /// floor item in createDiTanByProducts.
    /// </summary>
    private void createChangPinByProducts(Products pros, RoomDto cRoom)
    {
        foreach (ProductModels pm in pros.ModelList)
        {
            if (ShareMethods.is3D)
            {
                GameObject _3DFloorObj = GameObject.Find(cRoom.gUID + "_3DFloor");
                Vector3 pushPos = new Vector3(_createChuang.x, _createChuang.y, _createChuang.z);
                Vector3 _3DFloorPos = Vector3.zero;
                RetumPos(pushPos, chuangW * 10, chuangtouqiang, out _3DFloorPos); //转换成3D
                pushPos = new Vector3(_3DFloorPos.x / ShareMethods.exceptNum, 0, _3DFloorPos.y / ShareMethods.exceptNum);
                DownloadAndCreateAssect.downloadAndCreateAssect.CreateDragProduct(pros, true, _3DFloorObj, pushPos);
            }
            else
            {
                GameObject _2DFloorObj = GameObject.Find(cRoom.gUID + "_myFloor");
                Vector3 pushPos = new Vector3(_createChuang.x, _createChuang.y, _createChuang.z);
                DownloadAndCreateAssect.downloadAndCreateAssect.CreateDragProduct(pros, false, _2DFloorObj, pushPos);
            }
            if (!createProductIDs.Contains(pros.ID))
            {
                createProductIDs.Add(pros.ID); //记录放到自己房间中的产品ID
            }
        }
    }


    /// <summary>
    /// Places pros at _createChuang on the room's 2D floor object once per ModelList entry. There
    /// is no is3D branch here, so the 2D call is made in either mode.
    /// </summary>
    private void createChuangTouQiangByProducts(Products pros, RoomDto cRoom)
    {
        if (pros.ModelList.Count > 0)
        {
            foreach (ProductModels pm in pros.ModelList)
            {
                Vector3 pushPos = new Vector3(_createChuang.x, _createChuang.y, _createChuang.z);
                GameObject _2DFloorObj = GameObject.Find(cRoom.gUID + "_myFloor");
                DownloadAndCreateAssect.downloadAndCreateAssect.CreateDragProduct(pros, false, _2DFloorObj, pushPos);
                if (!createProductIDs.Contains(pros.ID))
                {
                    createProductIDs.Add(pros.ID); //记录放到自己房间中的产品ID
                }
            }
        }
    }
    /// <summary>
    /// Applies pros to every wall of the room. In 3D it drags the product onto each wall's
    /// WallMesh_A child at the zero position; in 2D it rewrites the texture data of each wall face
    /// that belongs to this room. Only the 2D branch records the product ID.
    /// </summary>
    private void createWallByProducts(Products pros, RoomDto cRoom)
    {
        if (cRoom != null)
        {
            foreach (string wallGUID in cRoom.WallGUIDList)
            {
                RoomWallDto cWall = ShareMethods.GetWallDataByGUID(wallGUID); //找对应的墙数据
                GameObject WallGameObject = ShareMethods.getWallObjectByGUID(wallGUID); //找对应的墙物体

                RoomDto lrRoom = null;
                RoomDto fbRoom = null;
                // lrRoom and fbRoom are the rooms on the wall's two faces; the code below writes
                // face A for lrRoom and face B for fbRoom.
                ShareMethods.Get2DWallMeshInRoom(cWall, out lrRoom, out fbRoom); //得到二维状态朝向的房间

                ///3D
                if (ShareMethods.is3D)
                {
                    Vector3 ttsss = Vector3.zero;
                    GameObject wallmeshAobj = ShareMethods.GetSubGameObjectBySubName(WallGameObject, "WallMesh_A");
                    DownloadAndCreateAssect.downloadAndCreateAssect.CreateDragProduct(pros, true, wallmeshAobj, ttsss); //拖动物体
                }
                else
                {
                    // A face is changed only when its room is this room and that room's GUID is
                    // longer than five characters. A wall whose two faces both lie in this room
                    // gets both faces changed.
                    if (lrRoom != null && lrRoom.gUID.Length > 5 && lrRoom.gUID == cRoom.gUID)
                    {
                        MyTextureDto cmytext = new MyTextureDto();
                        Vector3 ttsss = Vector3.zero;
                        cmytext.AroundCornerURL = pros.FloorTexturedownloadURL;
                        cmytext.ParentGUID = wallGUID;
                        cmytext.ProductID = pros.ID;
                        // The face is flagged as textured and its colour fields are cleared.
                        // TexColor is cleared on the previous texture object, which the new
                        // MyTextureDto then replaces.
                        cWall.isTextureA = 1;
                        cWall.WallmeshAcolor = string.Empty;
                        cWall.WallMeshATex.TexColor = string.Empty;
                        cWall.WallMeshATex = cmytext;
                        cWall.WallmeshATextureID = pros.ID;
                    }
                    if (fbRoom != null && fbRoom.gUID.Length > 5 && fbRoom.gUID == cRoom.gUID)
                    {
                        MyTextureDto cmytext = new MyTextureDto();
                        Vector3 ttsss = Vector3.zero;
                        cmytext.AroundCornerURL = pros.FloorTexturedownloadURL;
                        cmytext.ParentGUID = wallGUID;
                        cmytext.ProductID = pros.ID;
                        cWall.isTextureB = 1;
                        cWall.WallmeshBcolor = string.Empty;
                        cWall.WallMeshBTex.TexColor = string.Empty;
                        cWall.WallMeshBTex = cmytext;
                        cWall.WallmeshBTextureID = pros.ID;
                    }

                    if (!createProductIDs.Contains(pros.ID))
                    {
                        createProductIDs.Add(pros.ID); //记录放到自己房间中的产品ID
                    }
                }
            }
        }
    }

    /// <summary>
    /// Gives every wall of the room pros: in 3D as a product on WallMesh_A, in 2D as an ID and
    /// height on each face that belongs to the room.
    /// </summary>
    private void createTiJiaoXianProducts(Products pros, RoomDto cRoom)
    {
        // The height defaults to 10 when the room has none (zero or negative), and the default is
        // written back to the room so later calls reuse it. Example: tiJiaoXianHeight 0 becomes 10
        // in both places, while 12 stays 12.
        int createtiJiaoXianHeight = 10;
        if (cRoom.tiJiaoXianHeight > 0)
        {
            createtiJiaoXianHeight = cRoom.tiJiaoXianHeight;
        }
        else
        {
            cRoom.tiJiaoXianHeight = createtiJiaoXianHeight;
        }
        foreach (string wallGUID in cRoom.WallGUIDList)
        {
            RoomWallDto cWall = ShareMethods.GetWallDataByGUID(wallGUID);
            ///3D
            if (ShareMethods.is3D)
            {
                GameObject WallGameObject = ShareMethods.getWallObjectByGUID(wallGUID);
                GameObject wallmeshAobj = ShareMethods.GetSubGameObjectBySubName(WallGameObject, "WallMesh_A");
                Vector3 ttsss = Vector3.zero;
                DownloadAndCreateAssect.downloadAndCreateAssect.CreateDragProduct(pros,true,wallmeshAobj, ttsss);
            }
            else
            {
                // In 2D, skirting goes on the face of each wall that looks into this room, as the
                // wallpaper does.
                RoomDto lrRoom = null;
                RoomDto fbRoom = null;
                ShareMethods.Get2DWallMeshInRoom(cWall, out lrRoom, out fbRoom);
                // Unlike createWallByProducts, there is no GUID length check here.
                if (lrRoom != null && lrRoom.gUID == cRoom.gUID)
                {
                    cWall.WallMeshATiJiaoXianID = pros.ID;
                    cWall.WallMeshATiJiaoXianHeight = createtiJiaoXianHeight;
                }
                if (fbRoom != null && fbRoom.gUID == cRoom.gUID)
                {
                    cWall.WallMeshBTiJiaoXianID = pros.ID;
                    cWall.WallMeshBTiJiaoXianHeight = createtiJiaoXianHeight;
                }
            }
            if (!createProductIDs.Contains(pros.ID))
            {
                createProductIDs.Add(pros.ID); //记录放到自己房间中的产品ID
            }
        }
    }

    /// <summary>
    /// Finds a position for pros from the room type code. It then places pros under the room's
    /// _3DCeil object in 3D, or adds a RoomProductDto straight to the program data in 2D. Codes not
    /// listed leave the position at zero.
    /// </summary>
    private void createDiaoDengByProducts(Products pros, RoomDto cRoom)
    {
        Vector3 diaodengPos = Vector3.zero;
        if (cRoom.romeTypeCode == "100")
        {
            if (ShareMethods.is3D)
            {
                GameObject _3DFloorObj = GameObject.Find(cRoom.gUID + "_3DFloor");
                Vector3 offsetPoint = Vector3.zero;
                // As with the floor item, RetumPos gets chuangW × 20. Its result is used as the
                // plan position and scaled further down.
                RetumPos(_createChuang, chuangW * 20, chuangtouqiang, out offsetPoint);
                diaodengPos = offsetPoint;
            }
            else
            {
                // In 2D the point starts at _createChuang and is pushed away from the
                // chuangtouqiang wall in that wall's Sprite_B frame.
                diaodengPos = _createChuang;
                GameObject helper = new GameObject();
                RoomWallDto cWall = ShareMethods.GetWallDataByGUID(chuangtouqiang);
                GameObject diWall = ShareMethods.GetWallGObj(cWall);
                GameObject wallSpriteB = diWall.transform.Find("Sprite_B").gameObject;
                helper.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
                helper.transform.localPosition = diaodengPos;
                // Setting Transform.parent keeps the world position, so localPosition now
                // expresses the same point in Sprite_B's frame. The y offset below therefore runs
                // along that frame's y axis.
                helper.transform.parent = wallSpriteB.transform;
                // The offset is chuangW + 5 + chuangtouzaoxingqiangW; for example 200 + 5 + 10 =
                // 215 units toward −y.
                helper.transform.localPosition = new Vector2(helper.transform.localPosition.x, helper.transform.localPosition.y - chuangW - 5 - chuangtouzaoxingqiangW);
                // This converts the point back into houseParent space, the plan space used by the
                // other positions.
                Vector3 frontPos = DrawRoomScript.drawRoomScript.houseParent.transform.InverseTransformPoint(helper.transform.position); //把世界坐标转成局部坐标
                Vector3 lampPos = frontPos;
                // When this check on weldeFenRoomDto's walls returns true, the point is rebuilt
                // with the opposite offset (+215 in the example) and used instead.
                if (ShareMethods.TriangleInPolygonOuter(weldeFenRoomDto.WallGUIDList, frontPos))
                {
                    GameObject otherSideHelper = new GameObject();
                    // This is the same Sprite_B of the same wall found again, so only the sign of
                    // the offset differs.
                    GameObject otherSideWallSpriteB = diWall.transform.Find("Sprite_B").gameObject;
                    otherSideHelper.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
                    otherSideHelper.transform.localPosition = diaodengPos;
                    otherSideHelper.transform.parent = otherSideWallSpriteB.transform;
                    otherSideHelper.transform.localPosition = new Vector2(otherSideHelper.transform.localPosition.x, otherSideHelper.transform.localPosition.y + chuangW + 5 + chuangtouzaoxingqiangW);
                    Vector3 otherSidePos = DrawRoomScript.drawRoomScript.houseParent.transform.InverseTransformPoint(otherSideHelper.transform.position); //把世界坐标转成局部坐标
                    lampPos = otherSidePos;
                    Destroy(otherSideHelper);
                }
                diaodengPos = lampPos;
                Destroy(helper);
            }
        }
        else if (cRoom.romeTypeCode == "110" ||
            cRoom.romeTypeCode == "103")
        {
            if (ShareMethods.is3D)
            {
                // In 3D, createCanZhuoPosDiaodeng is used as is and only scaled by exceptNum
                // below.
                diaodengPos = createCanZhuoPosDiaodeng;
            }
            else
            {
                diaodengPos = createCanZhuoPosDiaodeng;
                // In 2D the cantingbeijingqiang wall is used, with an offset of canzhuoL/2 + 5.
                // For example, canzhuoL 140 gives 75, tried on the −y side first, then on +y if
                // the polygon check returns true.
                RoomWallDto cWall = ShareMethods.GetWallDataByGUID(cantingbeijingqiang);
                GameObject diWall = ShareMethods.GetWallGObj(cWall);
                GameObject helper = new GameObject();
                GameObject wallSpriteB = diWall.transform.Find("Sprite_B").gameObject;
                helper.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
                helper.transform.localPosition = diaodengPos;
                helper.transform.parent = wallSpriteB.transform;
                helper.transform.localPosition = new Vector2(helper.transform.localPosition.x, helper.transform.localPosition.y - canzhuoL / 2 - 5);
                Vector3 frontPos = DrawRoomScript.drawRoomScript.houseParent.transform.InverseTransformPoint(helper.transform.position); //把世界坐标转成局部坐标
                Vector3 lampPos = frontPos;
                if (ShareMethods.TriangleInPolygonOuter(weldeFenRoomDto.WallGUIDList, frontPos))
                {
                    GameObject otherSideHelper = new GameObject();
                    GameObject otherSideWallSpriteB = diWall.transform.Find("Sprite_B").gameObject;
                    otherSideHelper.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
                    otherSideHelper.transform.localPosition = diaodengPos;
                    otherSideHelper.transform.parent = otherSideWallSpriteB.transform;
                    otherSideHelper.transform.localPosition = new Vector2(otherSideHelper.transform.localPosition.x, otherSideHelper.transform.localPosition.y + canzhuoL / 2 + 5);
                    Vector3 otherSidePos = DrawRoomScript.drawRoomScript.houseParent.transform.InverseTransformPoint(otherSideHelper.transform.position); //把世界坐标转成局部坐标
                    lampPos = otherSidePos;
                    Destroy(otherSideHelper);
                }
                diaodengPos = lampPos;
                Destroy(helper);
            }
        }

        ///3D
        if (ShareMethods.is3D)
        {
            // The room's ceiling object is the parent. The position's x and y become the 3D x and
            // z, at height 0 relative to that object.
            GameObject _2DFloorObj = GameObject.Find(cRoom.gUID + "_3DCeil");
            Vector3 pushPos = new Vector3(diaodengPos.x / ShareMethods.exceptNum, 0, diaodengPos.y / ShareMethods.exceptNum);
            DownloadAndCreateAssect.downloadAndCreateAssect.CreateDragProduct(pros, true, _2DFloorObj, pushPos);
        }
        else
        {
            /////2D
            RoomProductDto cPro = new RoomProductDto();
            // In 2D the lamp is not dragged in. A RoomProductDto is built with a fresh GUID and
            // registered in currentProgramData and in the room's product GUID list.
            cPro.isMiniVersion = pros.isMiniVersion;
            cPro.gUID = System.Guid.NewGuid().ToString();
            cPro.productID = pros.ID;
            cPro.isUserCreate = pros.CanUseIn3D;
            cPro.productPriceID = pros.DefaultPriceID + string.Empty;
            cPro.categoryID = pros.CategoryID;
            cPro.price = pros.DefaultFinallyPrice; ;
            cPro.RoomDtoGuid = cRoom.gUID;
            if (pros.proSort == ProduceSortList.defaultShiPinID)
            {
                ShareMethods.shareMethods._2DModifyPro.Add(cPro.gUID);
            }
            // The height comes from houseHeight multiplied by exceptNum, the same factor that 3D
            // positions are divided by.
            cPro.marginFloor = ShareMethods.currentProgramData.houseHeight * ShareMethods.exceptNum;
            // The coordinate is stored as "x_y"; for example, (120.5, -30) gives "120.5_-30".
            cPro.coordinate = diaodengPos.x + "_" + diaodengPos.y;
            cPro.DeleteStatus = 0;
            cPro.FlipStatus = "00";
            /////实际尺寸
            if (pros.ModelList != null && pros.ModelList.Count > 0)
            {
                // Sizes come from the first model only, joined with underscores in the order of
                // the length, weight and height fields.
                cPro.realSize = pros.ModelList[0].ProductLength + "_" + pros.ModelList[0].ProductWeight + "_" + pros.ModelList[0].ProductHeight;
                cPro.originalSize = pros.ModelList[0].Length + "_" + pros.ModelList[0].Weight + "_" + pros.ModelList[0].Height;
                if (pros.ModelList[0].ID != null)
                {
                    cPro.ModelID = pros.ModelList[0].ID.ToString();
                }
                if (pros.ModelList[0].ModelMakeUPList[0].ID != null)
                {
                    cPro.MakeupID = pros.ModelList[0].ModelMakeUPList[0].ID.ToString();
                }
            }
            cPro.RoomDtoGuid = cRoom.gUID;
            // The product goes into the program-wide list first, and the loop below links its GUID
            // to the matching room.
            ShareMethods.currentProgramData.RoomProductDtoList.Add(cPro);
            foreach (RoomDto crd in ShareMethods.currentProgramData.RoomList)
            {
                // Only the non-deleted room with cRoom's GUID gets the product, and a GUID already
                // in its list is not added twice.
                if (crd != null && crd.DeleteStatus == 0 && !crd.RoomProductDtoGUIDList.Contains(cPro.gUID) && crd.gUID == cRoom.gUID)
                {
                    crd.RoomProductDtoGUIDList.Add(cPro.gUID); //为每个房间加产品
                }
            }
        }
        // The ID is recorded for every room type, including codes that left the position at zero.
        if (!createProductIDs.Contains(pros.ID))
        {
            createProductIDs.Add(pros.ID); //记录放到自己房间中的产品ID
        }
    }
}
