/// <summary>
/// 作用：房间算法图绘制和墙壁长度显示修改。
/// </summary>
using UnityEngine;
using System.Collections.Generic;
using System;
using GaiaDrawingEnginee;

public partial class DrawRoomScript : MonoBehaviour
{
    public enum WallMarkingLine
    {
        ExteriorWall,
        InteriorWall,
        CenterWall
    }

    /// <summary>
    /// Sets the selected wall to the given length by moving one end point, then shifts the other
    /// points lying beyond the fixed end by the same offset. The wall to edit is weldefenGObj, while
    /// currentWallObj only supplies the wall data and refresh target in the classic branch.
    /// </summary>
    public void SetWallLocation(GameObject currentWallObj, double length)
    {

        // Both branches below act on weldefenGObj, so without a selected wall only a toast is
        // shown and nothing changes.
        if (weldefenGObj == null)
        {
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("请先选择墙壁");
            return;
        }
        ShareMethods.shareMethods.AddLogStrMessage("SetWallLocation start");
        // When ProviderVersion is 2, the work goes to a coroutine and the method returns. The
        // length check below is skipped, and the length is cast to int, so 2999.9 becomes 2999.
        // StartCoroutine runs only up to the coroutine's first yield, so the end log can be
        // written before the wall has finished changing.
        if (ShareMethods.currentProgramData.ProviderVersion == 2)
        {
            ShareMethods.shareMethods.AddLogStrMessage("SetWallLocation 1");
            GaiaWall gaiaWall = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID(weldefenGObj.name);
            // If weldefenGObj's name matches no GaiaWall, the method only logs and returns.
            if (gaiaWall == null)
            {
                ShareMethods.shareMethods.AddLogStrMessage("SetWallLocation 2");
                return;
            }
            StartCoroutine(AccurateDrawShareMathods.current.setTheLengthOfTheWall((int)length, weldefenGObj, true));
            ShareMethods.shareMethods.AddLogStrMessage("SetWallLocation end");
            return;
        }
        // Checked only on the non-version-2 path. Zero or negative lengths stop here with a toast.
        if (length <= 0)
        {
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("墙壁长度不能为0");
            return;
        }


        // With a null currentWallObj nothing is moved, and only the end log is written.
        if (currentWallObj != null)
        {
            ShareMethods.shareMethods.AddLogStrMessage("SetWallLocation 3");
            // The display length is stored only after the geometry checks pass.
            RoomWallDto waDto = ShareMethods.GetWallDataByGUID(currentWallObj.name);
            RoomPointDto rstartDot = null;
            RoomPointDto rendDot = null;
            if (waDto != null)
            {
                ShareMethods.GetWallBeginAndEndPoint(waDto, out rstartDot, out rendDot);
            }
            // Both end points are needed to measure and move the wall, so a wall with a missing
            // point is left unchanged.
            if (rstartDot == null || rendDot == null)
            {
                return;
            }
            Vector2 startV2 = new Vector2((float)rstartDot.x, (float)rstartDot.y);
            Vector2 endV2 = new Vector2((float)rendDot.x, (float)rendDot.y);
            // The requested length is divided by furnitureScale to get drawing units, then
            // subtracted from the current length. For example, if furnitureScale is 10, a 300-unit
            // wall set to 2500 becomes 250 units, so lengthReduction is 50. A positive value means
            // the wall shrinks, and only shrinking runs the collision check below.
            float lengthReduction = Vector2.Distance(startV2, endV2) - (float)length / ShareMethods.furnitureScale;
            // The start stays fixed unless it lies more than 3 units to the right of the end. For
            // example, start x=100 and end x=50 fixes the end. Start x=51 and end x=50 keeps the
            // start fixed, so near-vertical walls keep their start.
            bool isStartFixed = true;
            if (rstartDot.x > rendDot.x && Mathf.Abs((float)(rstartDot.x - rendDot.x)) > 3)
            {
                isStartFixed = false;
            }
            ShareMethods.shareMethods.AddLogStrMessage("SetWallLocation 4");
            Vector2 movePoint = new Vector2();
            Vector2 fixDot = new Vector2();
            float moveX = 0;
            float moveY = 0;
            if (isStartFixed)
            {
                // The new end point is measured from the fixed start along the wall direction. moveX
                // and moveY give the offset the old end travels, and every shifted point moves by
                // that same offset.
                movePoint = shareMathD.GetPointByMarginSegmentBeginPointTo2D(startV2, endV2, (float)length / ShareMethods.furnitureScale);
                moveX = movePoint.x - endV2.x;
                moveY = movePoint.y - endV2.y;
                fixDot = startV2;

            }
            else
            {
                // Mirrors the branch above: the new start is measured from the fixed end toward
                // the old start, and the offset is taken from the old start.
                movePoint = shareMathD.GetPointByMarginSegmentBeginPointTo2D(endV2, startV2, (float)length / ShareMethods.furnitureScale);
                moveX = movePoint.x - startV2.x;
                moveY = movePoint.y - startV2.y;
                fixDot = endV2;
            }
            // For each live wall whose x range strictly contains fixDot.x, the shrink is refused
            // if that wall's x extent is smaller than |moveX|, and the same test runs on y. For
            // example, a wall from x=0 to x=40 with fixDot.x=20 and moveX=-50 has an extent of 40
            // < 50, so the method returns.
            if (lengthReduction > 0)
            {
                ShareMethods.shareMethods.AddLogStrMessage("SetWallLocation 5");
                foreach (var wallAData in ShareMethods.currentProgramData.WallList)
                {
                    if (wallAData == null || wallAData.DeleteStatus == 1)
                    {
                        continue;
                    }
                    RoomPointDto startDot = null;
                    RoomPointDto endDot = null;
                    ShareMethods.GetWallBeginAndEndPoint(wallAData, out startDot, out endDot);
                    if (startDot == null || endDot == null)
                    {
                        continue;
                    }

                    float xSpread = Mathf.Abs((float)(startDot.x - endDot.x));
                    float ySpread = Mathf.Abs((float)(startDot.y - endDot.y));
                    if (xSpread > 1)//重合的线不需要控制判断。有别于MoveTo2D。
                    {
                        bool isOn = false;
                        if ((startDot.x > fixDot.x && fixDot.x > endDot.x) || (startDot.x < fixDot.x && fixDot.x < endDot.x))
                        {
                            isOn = true;
                        }
                        // The method returns here with no change and no message.
                        if (isOn && xSpread < Mathf.Abs(moveX))
                        {
                            return;
                        }
                    }
                    if (ySpread > 1)//重合的线不需要控制判断。有别于MoveTo2D。
                    {
                        bool isOn = false;
                        if ((startDot.y > fixDot.y && fixDot.y > endDot.y) || (startDot.y < fixDot.y && fixDot.y < endDot.y))
                        {
                            isOn = true;
                        }
                        if (isOn && ySpread < Mathf.Abs(moveY))
                        {
                            return;
                        }
                    }
                }
            }
            // One undo step (the drawing before the change), and the drawing's own points move with the plan's: the
            // next drag and the undo make the plan's data again from them.
            CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.drawHouseV2InsertUndoAndRedo(UndoOrRedoType.MovePoint, null, null, DrawHouseV2SenseController.Instance.AthenaJsonStr, null);
            // The display length is stored under weldefenGObj's name as an int, while the geometry
            // above was read from currentWallObj.
            ShareMethods.setWallDisplayLength(weldefenGObj.name, (int)length);
            // Each moved point is updated in three places: the DTO, the AthenaPoint with the same
            // GUID, and the point's GameObject at z = -15.
            if (isStartFixed)
            {
                rendDot.x = movePoint.x;
                rendDot.y = movePoint.y;
                AthenaPoint.getAthenaPointByGUID(rendDot.gUID).SetPointByXY(rendDot.x, rendDot.y);
                GameObject gDto = ShareMethods.GetPointGObj(rendDot);
                if (gDto != null)
                {
                    gDto.transform.localPosition = new Vector3((float)rendDot.x, (float)rendDot.y, -15f);
                }
            }
            else
            {
                rstartDot.x = movePoint.x;
                rstartDot.y = movePoint.y;
                AthenaPoint.getAthenaPointByGUID(rstartDot.gUID).SetPointByXY(rstartDot.x, rstartDot.y);
                GameObject gDto = ShareMethods.GetPointGObj(rstartDot);
                if (gDto != null)
                {
                    gDto.transform.localPosition = new Vector3((float)rstartDot.x, (float)rstartDot.y, -15f);
                }

            }
            //平移所有其他关联点
            if ((rstartDot.y > rendDot.y && isStartFixed) || (rstartDot.y < rendDot.y && !isStartFixed))
            {
                foreach (var pDto in ShareMethods.currentProgramData.PointList)
                {
                    if (pDto == null || pDto.DeleteStatus == 1)
                    {
                        continue;
                    }
                    // The wall's own two points are skipped: the moving end was placed above, and
                    // the fixed end must not move.
                    if (pDto.gUID == rstartDot.gUID || pDto.gUID == rendDot.gUID)
                    {
                        continue;
                    }
                    // A tolerance of 3 units keeps points near the fixed point's line in place.
                    // For example, with fixDot.x=100, a point at x=102 stays and a point at x=110
                    // moves by moveX.
                    if (pDto.x > fixDot.x && Mathf.Abs((float)pDto.x - fixDot.x) > 3)
                    {
                        pDto.x += moveX;
                    }
                    if (pDto.y < fixDot.y && Mathf.Abs((float)pDto.y - fixDot.y) > 3)
                    {
                        pDto.y += moveY;
                    }
                    // Every live point is written back to its AthenaPoint and GameObject,
                    // including points that did not move, so the drawing and the GameObjects match
                    // the DTOs.
                    AthenaPoint.getAthenaPointByGUID(pDto.gUID).SetPointByXY(pDto.x, pDto.y);
                    GameObject gDto = ShareMethods.GetPointGObj(pDto);
                    if (gDto != null)
                    {
                        gDto.transform.localPosition = new Vector3((float)pDto.x, (float)pDto.y, -15f);
                    }
                }
            }
            else
            {
                foreach (var pDto in ShareMethods.currentProgramData.PointList)
                {
                    if (pDto == null || pDto.DeleteStatus == 1)
                    {
                        continue;
                    }
                    if (pDto.gUID == rstartDot.gUID || pDto.gUID == rendDot.gUID)
                    {
                        continue;
                    }
                    if (pDto.x > fixDot.x && Mathf.Abs((float)pDto.x - fixDot.x) > 3)
                    {
                        pDto.x += moveX;
                    }
                    if (pDto.y > fixDot.y && Mathf.Abs((float)pDto.y - fixDot.y) > 3)
                    {
                        pDto.y += moveY;
                    }
                    AthenaPoint.getAthenaPointByGUID(pDto.gUID).SetPointByXY(pDto.x, pDto.y);
                    GameObject gDto = ShareMethods.GetPointGObj(pDto);
                    if (gDto != null)
                    {
                        gDto.transform.localPosition = new Vector3((float)pDto.x, (float)pDto.y, -15f);
                    }
                }
            }
            // After the points change, the selection state is reapplied and all walls are redrawn
            // from WallList.
            ChooseWallSetState(currentWallObj);
            DrawHouseImage.current.ReloadAllWall(true, true, ShareMethods.currentProgramData.WallList);
        }
        
        ShareMethods.shareMethods.AddLogStrMessage("SetWallLocation end");
    }

    public void ShowRulers()
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ShowRulers start");
        
        // Walks walls through each room's WallGUIDList. A wall listed in two rooms is toggled
        // twice, with the same result each time.
        foreach (var roomAData in ShareMethods.currentProgramData.RoomList)
        {
            foreach (var waDto in roomAData.WallGUIDList)
            {
                RoomWallDto rWaDto = ShareMethods.GetWallDataByGUID(waDto);
                if (rWaDto != null)
                {
                    GameObject wallGObj = ShareMethods.GetWallGObj(rWaDto);
                    if (wallGObj != null)
                    {
                        GameObject labGObj = wallGObj.transform.Find("Sprite_B").gameObject;
                        // The "Sprite_B" label is shown when either length or area display is on,
                        // and hidden only when both are off.
                        if ((IsAreaShow == true || IsLengthShow == true))
                        {
                            labGObj.SetActive(true);
                        }
                        else
                        {
                            labGObj.SetActive(false);
                        }
                    }
                }
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ShowRulers end");
    }

    /// <summary>
    /// 组合刷新标注item
    /// </summary>
    public void ReloadWallMarkingLine()
    {

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ReloadWallMarkingLine");
        // Rebuilds the width, text and rotation of each live wall's marking label. Walls with no
        // GameObject or a missing end point are skipped.
        foreach (RoomWallDto waDto in ShareMethods.currentProgramData.WallList)
        {
            if (waDto == null || waDto.DeleteStatus == 1)
            {
                continue;
            }
            GameObject waObj = ShareMethods.GetWallGObj(waDto);
            if (waObj == null)
            {
                continue;
            }
            RoomPointDto startDot = null;
            RoomPointDto endDot = null;
            ShareMethods.GetWallBeginAndEndPoint(waDto, out startDot, out endDot);
            if (startDot == null || endDot == null)
            {
                continue;
            }
            // depLength is in drawing units. It sets the label width directly and, multiplied by
            // furnitureScale, gives the millimetre text.
            double depLength = shareMathD.GetLineDistanceByDoubleNum(startDot.x, startDot.y, endDot.x, endDot.y); //获取标线真实长度
            float ranges = drawRoomScript.shareMathD.anglefromLine(startDot.MyV2(), endDot.MyV2()) + 180;

            // areaPrefix stays empty in this method, so it adds nothing to the label text.
            string areaPrefix = string.Empty;

            #region AreaSizeShow

            //面积显示。需要扣除门洞。
            GameObject markingLineObj = ShareMethods.GetSubGameObjectBySubName(waObj, "Sprite_B");
            UISprite markingLineObjSprite = markingLineObj.transform.GetComponent<UISprite>();
            if (markingLineObjSprite != null)
            {
                // Unity's GetComponentInChildren checks the object itself first, and NGUI's
                // UISprite is a UIWidget, so this width is set on the sprite found above.
                if (markingLineObjSprite.GetComponentInChildren<UIWidget>() != null)
                {
                    markingLineObjSprite.GetComponentInChildren<UIWidget>().width = (int)depLength; //根据当前的数值显示
                }
                var markLineLa = markingLineObjSprite.GetComponentInChildren<UILabel>();
                if (markLineLa != null)
                {

                    //墙壁信息设置
                    if (drawRoomScript.IsAreaShow && drawRoomScript.IsLengthShow)
                    {
                        RoomDto roomD = null;
                        foreach (var item in ShareMethods.currentProgramData.RoomList)
                        {
                            if (item == null || item.DeleteStatus == 1)
                            {
                                continue;
                            }
                            if (item.WallGUIDList != null && item.WallGUIDList.Contains(waDto.gUID))
                            {
                                roomD = item;
                                break;
                            }
                        }
                        float allArea = ShareMethods.GetWinDoorHoleAreaInWall(waDto);
                        // depLength / exceptNum (100) turns drawing units into metres before multiplying by
                        // room height. For example, 300 units is 3 m, and with a 2.8 m height that
                        // gives 8.4 m², minus the openings.
                        float wallArea = (float)(depLength / ShareMethods.exceptNum) * ShareMethods.returnRoomHeight(roomD);
                        // The "F" format prints a fixed number of decimals, two under the
                        // invariant culture, so 8.4 prints as "8.40".
                        string wallAreaText = string.Format("{0:F}", (wallArea - allArea));
                        // Rounded to whole units. For example, if furnitureScale is 10, a 300-unit
                        // wall with 8.40 m² of net area shows "3000mm,8.40m²".
                        markLineLa.text = System.Convert.ToDouble(depLength * ShareMethods.furnitureScale).ToString("0") + "mm," + areaPrefix + wallAreaText + "m²";//墙的长度
                    }
                    else if (!drawRoomScript.IsAreaShow && drawRoomScript.IsLengthShow)
                    {
                        markLineLa.text = System.Convert.ToDouble(depLength * ShareMethods.furnitureScale).ToString("0");//墙的长度
                    }
                    else if (drawRoomScript.IsAreaShow && !drawRoomScript.IsLengthShow)
                    {
                        RoomDto roomD = null;
                        if (waDto.RoomDtoGuid != null)
                        {
                            roomD = ShareMethods.GetRoomDtoDataByGUID(waDto.RoomDtoGuid);
                        }
                        float allArea = ShareMethods.GetWinDoorHoleAreaInWall(waDto);
                        float wallArea = (float)(depLength / ShareMethods.exceptNum) * ShareMethods.returnRoomHeight(roomD);
                        string wallAreaText = string.Format("{0:F}", (wallArea - allArea));
                        markLineLa.text = areaPrefix + wallAreaText + "m²";
                    }
                    // This skips only the rotation. The width and text set above still apply to
                    // this wall.
                    if (ShareMethods.currentProgramData.basicsProviderType == 2)//该数据来源不需要计算位置。
                    {
                        continue;
                    }
                    // Unity keeps the world pose when the parent changes. The rotation is
                    // therefore set relative to GlobalObject.lines, and it keeps its world
                    // orientation after the original parent is restored.
                    Transform originalParent = markingLineObjSprite.transform.parent.transform;
                    markingLineObjSprite.transform.parent = GlobalObject.lines.transform;
                    // Folds the angle into a range of at most 180 so the text is never upside
                    // down. For example, a line angle of 90 gives 270, which becomes 90. An angle
                    // of -90 gives 90, which stays.
                    ranges = ranges % 360;
                    if (ranges > 180)//转度超过180度不方便查看。
                    {
                        ranges = ranges - 180;
                    }
                    markingLineObjSprite.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, ranges));
                    markingLineObjSprite.transform.parent = originalParent;

                    #endregion
                }
            }
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ReloadWallMarkingLine end");
    }

    public void SetAllFurnitureSize(bool isShow = true)
    {
        // A null or empty product list means no labels to update.
        if (ShareMethods.currentProgramData.RoomProductDtoList == null || ShareMethods.currentProgramData.RoomProductDtoList.Count <= 0)
        {
            return;
        }
        List<RoomProductDto> furpList = ShareMethods.currentProgramData.RoomProductDtoList;
        GameObject go = null;
        for (int i = 0; i < furpList.Count; i++)
        {
            if (furpList[i].DeleteStatus == 1)
            {
                continue;
            }
            // Grouped products are children of their group object under houseAnchor, so the group
            // is found first and the product is searched inside it.
            if (!string.IsNullOrEmpty(furpList[i].GroupGUID))
            {
                GameObject groupObj = ShareMethods.GetSubGameObjectBySubName(GlobalObject.houseAnchor, furpList[i].GroupGUID);
                go = ShareMethods.GetSubGameObjectBySubName(groupObj, furpList[i].gUID);
            }
            else
            {
                go = ShareMethods.GetSubGameObjectBySubName(GlobalObject.houseAnchor, furpList[i].gUID);
            }
            // A product with no GameObject ends the whole loop, so products after it keep their
            // previous label state.
            if (go == null)
            {
                return;
            }
            FurnitureSize(go, isShow);
        }
    }

    public void SetSingleFurnitureSize(string name, GameObject gObj, bool isShow = true)
    {
        GameObject go = null;
        // A passed GameObject takes priority. name is used to look up the product only when gObj
        // is null.
        if (gObj != null)
        {
            go = gObj;
            name = gObj.name;
        }
        else
        {
            RoomProductDto furp = ShareMethods.GetProductDataByGUID(name);
            if (furp == null)
            {
                return;
            }
            // Uses the same group-then-product lookup as SetAllFurnitureSize.
            if (!string.IsNullOrEmpty(furp.GroupGUID))
            {
                GameObject groupObj = ShareMethods.GetSubGameObjectBySubName(GlobalObject.houseAnchor, furp.GroupGUID);
                go = ShareMethods.GetSubGameObjectBySubName(groupObj, furp.gUID);
            }
            else
            {
                go = ShareMethods.GetSubGameObjectBySubName(GlobalObject.houseAnchor, furp.gUID);
            }
        }
        if (go == null)
        {
            return;
        }
        FurnitureSize(go, isShow);
    }

    /// <summary>
    /// Fills in the size labels of one furniture object that has a FurnitureInfo3D component.
    /// </summary>
    private void FurnitureSize(GameObject furnitureObj, bool isShow = true)
    {
        FurnitureInfo3D info = null;
        info = furnitureObj.GetComponent<FurnitureInfo3D>();
        if (info != null)
        {
            UITexture furnitureTexture = furnitureObj.GetComponent<UITexture>();
            UILabel leftLa = furnitureObj.transform.Find("leftLabel").GetComponent<UILabel>();
            UILabel bottomLa = furnitureObj.transform.Find("bottomLabel").GetComponent<UILabel>();
            // Without a UITexture the size is zero and the texts and positions below are skipped,
            // so the labels keep their old text.
            Vector2 size = furnitureTexture != null ? furnitureTexture.localSize : Vector2.zero;

            if (furnitureTexture != null)
            {
                // The left label shows height and the bottom label shows width, both scaled by
                // furnitureScale. Each label sits 10 units outside its edge. For example, an 80x60
                // texture puts the left label at x=-50 and the bottom label at y=-40.
                leftLa.text = string.Format("{0}", size.y * ShareMethods.furnitureScale);
                bottomLa.text = string.Format("{0}", size.x * ShareMethods.furnitureScale);
                leftLa.transform.localPosition = new Vector3(-size.x / 2 - 10, 0, 0);
                bottomLa.transform.localPosition = new Vector3(0, -size.y / 2 - 10, 0);
            }
            bool is2DFurniture = Is2DFurniture(info.myProSort);
            // Labels are visible only for sorts accepted by Is2DFurniture and only while isShow is
            // true.
            leftLa.gameObject.SetActive(is2DFurniture && isShow);
            bottomLa.gameObject.SetActive(is2DFurniture && isShow);
        }
    }

    private bool Is2DFurniture(ProduceSortList sort)
    {
        bool is2DFurniture = false;
        // Returns true only for these six sorts. Every other sort gets no visible size labels.
        if (sort == ProduceSortList.defaultCommon || sort == ProduceSortList.defaultZhuZi || sort == ProduceSortList.defaultChuangID || sort == ProduceSortList.defaultHuanRaoZhuo || sort == ProduceSortList.defaultHuanRaoYi || sort == ProduceSortList.defaultChaJi)
        {
            is2DFurniture = true;
        }
        return is2DFurniture;
    }

    /// <summary>
    /// Draws two ruler segments, bp to ep1 and ep1 to ep. A segment longer than 5 units reuses the
    /// object named by its stored GUID or creates one from the prefab and writes the new GUID back
    /// into BiaoChiDto. A segment of 5 units or less has its object destroyed.
    /// </summary>
    public void createBiaoChiObj(BiaoChi BiaoChiDto, Vector2 bp, Vector2 ep1, Vector2 ep)
    {
        //1号
        double w1 = Vector2.Distance(ep1, bp);
        if (w1 > 5)
        {
            float r1 = drawRoomScript.shareMathD.anglefromLine(bp, ep1);
            if (BiaoChiDto.BiaoChiGUID1 != null)
            {
                _newBiaoChi = ShareMethods.GetSubGameObjectBySubName(biaoChi, BiaoChiDto.BiaoChiGUID1);
            }
            if (_newBiaoChi == null)
            {
                _newBiaoChi = NGUITools.AddChild(biaoChi, biaoChiPrefab);
                _newBiaoChi.name = Guid.NewGuid().ToString();
                BiaoChiDto.BiaoChiGUID1 = _newBiaoChi.name;
            }
            _newBiaoChi.transform.localPosition = new Vector3(bp.x, bp.y, 0);
            UIButtonMessage bottonMessageTest = _newBiaoChi.GetComponent<UIButtonMessage>();
            bottonMessageTest.target = houseParent.gameObject;
            _newBiaoChi.GetComponent<UIWidget>().width = (int)w1;
            // Rotation is the line angle plus 180. The collider is sized to the length with its
            // center at half that length, so it runs from the pivot at the segment start along the
            // segment.
            _newBiaoChi.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, r1 + 180));
            _newBiaoChi.GetComponent<UIWidget>().depth = 12;
            BoxCollider bc1 = _newBiaoChi.GetComponent<BoxCollider>();
            bc1.size = new Vector3((float)w1, bc1.size.y, bc1.size.z);
            bc1.center = new Vector3((float)w1 / 2, bc1.center.y, bc1.center.z);
            UILabel depthLa1 = _newBiaoChi.GetComponentInChildren<UILabel>();
            // The label shows the length times furnitureScale, rounded, and sits at the segment
            // midpoint 10 units above the line.
            depthLa1.text = System.Convert.ToDouble(w1 * ShareMethods.furnitureScale).ToString("0");
            depthLa1.transform.localPosition = new Vector3((float)w1 / 2, 10, 0);
        }
        else
        {
            if (BiaoChiDto.BiaoChiGUID1 != null)
            {
                _newBiaoChi = ShareMethods.GetSubGameObjectBySubName(biaoChi, BiaoChiDto.BiaoChiGUID1);
                // Unity's Destroy takes effect at the end of the frame. BiaoChiGUID1 is not
                // cleared here.
                UnityEngine.Object.Destroy(_newBiaoChi);
            }
        }

        //2号
        double w3 = Vector2.Distance(ep1, ep);
        if (w3 > 5)
        {
            float r2 = drawRoomScript.shareMathD.anglefromLine(ep1, ep);
            if (BiaoChiDto.BiaoChiGUID2 != null)
            {
                _newBiaoChi1 = ShareMethods.GetSubGameObjectBySubName(biaoChi, BiaoChiDto.BiaoChiGUID2);
            }
            if (_newBiaoChi1 == null)
            {
                _newBiaoChi1 = NGUITools.AddChild(biaoChi, biaoChiPrefab);
                _newBiaoChi1.name = Guid.NewGuid().ToString();
                BiaoChiDto.BiaoChiGUID2 = _newBiaoChi1.name;
            }
            _newBiaoChi1.transform.localPosition = new Vector3(ep1.x, ep1.y, 0);
            UIButtonMessage bottonMessageTest1 = _newBiaoChi1.GetComponent<UIButtonMessage>();
            bottonMessageTest1.target = houseParent.gameObject;
            _newBiaoChi1.GetComponent<UIWidget>().width = (int)w3;
            _newBiaoChi1.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, r2 + 180));
            _newBiaoChi1.GetComponent<UIWidget>().depth = 12;
            BoxCollider bc2 = _newBiaoChi1.GetComponent<BoxCollider>();
            bc2.size = new Vector3((float)w3, bc2.size.y, bc2.size.z);
            bc2.center = new Vector3((float)w3 / 2, bc2.center.y, bc2.center.z);
            UILabel depthLa2 = _newBiaoChi1.GetComponentInChildren<UILabel>();
            depthLa2.text = System.Convert.ToDouble(w3 * ShareMethods.furnitureScale).ToString("0");
            depthLa2.transform.localPosition = new Vector3((float)w3 / 2, 10, 0);
        }
        else
        {
            if (BiaoChiDto.BiaoChiGUID2 != null)
            {
                _newBiaoChi1 = ShareMethods.GetSubGameObjectBySubName(biaoChi, BiaoChiDto.BiaoChiGUID2);
                UnityEngine.Object.Destroy(_newBiaoChi1);
            }
        }


        // Without this reset, a later call whose DTO has no stored GUID would skip the lookup and
        // reuse the ruler object left from the previous call instead of creating a new one.
        _newBiaoChi = null;
        _newBiaoChi1 = null;

        // The DTO is registered once, so repeated calls with the same BiaoChiDto do not add it
        // twice.
        if (!DrawLineTo2D.current.preceptBiaoChiDto.Contains(BiaoChiDto))
        {
            DrawLineTo2D.current.preceptBiaoChiDto.Add(BiaoChiDto);
        }
    }


    public void ShowLengthRulers()
    {
        // The furniture labels are updated first. The flag must be set before ShowRulers and
        // ReloadWallMarkingLine, because both read IsLengthShow to decide visibility and text.
        SetAllFurnitureSize();
        IsLengthShow = true;
        ShowRulers();
        ReloadWallMarkingLine();
    }

    public void HideLengthRulers()
    {
        // Hides the furniture size labels and clears the flag before refreshing, so wall labels
        // drop their length text or hide entirely when area display is also off.
        SetAllFurnitureSize(false);
        IsLengthShow = false;
        ShowRulers();
        ReloadWallMarkingLine();
    }

    public void ShowAreaRulers()
    {
        // The area switches do not touch furniture labels. They only set IsAreaShow before the
        // same two refresh calls.
        IsAreaShow = true;
        ShowRulers();
        ReloadWallMarkingLine();
    }

    public void HideAreaRulers()
    {
        IsAreaShow = false;
        ShowRulers();
        ReloadWallMarkingLine();
    }
}
