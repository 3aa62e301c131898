/*
 * Routes a tap on the precise-drawing 2D plan by the tag of UICamera.lastHit's collider, and
 * starts a drag on the object that tap selected. The tap handler stores the selection in shared
 * singletons (DrawRoomScript.weldefenGObj, AccurateDrawCreateGObj.current.curTapObj,
 * curDoubleFaceAttachment, curTapMarkingLineData and others). For walls and marking lines it
 * serialises data and hands it to DrawRoomScript or CSencesController. The drag handler reads
 * those fields back, so a tap must come before the drag it enables. For doors, windows and
 * openings the drag start also computes dragDoubleFaceMinV3 and dragDoubleFaceMaxV3, the span the
 * attachment may slide along.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using GaiaDrawingEnginee;
using GaiaDrawingEnginee.Attachment;

public partial class AccurateDrawShareMathods : MonoBehaviour {

    /// <summary>
    /// Dispatches on the collider tag through one if/else chain, so only the first matching tag
    /// runs. Most branches first call clearRoomSelectedStatus and then point
    /// DrawRoomScript.weldefenGObj at the hit object. The marking-line branches and the
    /// MoveAccurate branch skip both, which leaves the earlier selection in place. When the last
    /// raycast hit nothing, the method does nothing.
    /// </summary>
    public void accurateDrawWeldeFenAction(){//精准画图页面的touch函数

        if (UICamera.lastHit.collider != null){

            // Doors, windows, openings and L-shaped windows share this branch. The tag-specific
            // blocks further down add the steps that only doors and openings get.
            if (UICamera.lastHit.collider.CompareTag("2DDefaultDoorTag") ||
                UICamera.lastHit.collider.CompareTag("2DDefaultWinTag") ||
                UICamera.lastHit.collider.CompareTag("2DDefaultYaKouTag") ||
                 UICamera.lastHit.collider.CompareTag("2DDefaultWinLTag"))
            {//2DDefaultDoorTag 门 ，2DDefaultWinTag 窗户，2DDefaultYaKouTag 阳台， 2DDefaultWinLTag L型阳台

                ShareMethods.shareMethods.AddLogStrMessage("accurateDrawWeldeFenAction door win yakou");

                clearRoomSelectedStatus();

                ShareMethods.shareMethods.AddLogStrMessage("accurateDrawWeldeFenAction door win yakou 11");

                // An L-shaped window is selected through the parent of the hit collider, and
                // DoubleFaceAttachmentData is read from that parent. Every other tag here uses the
                // hit object itself. The DrawLineTo2D call below still passes the hit child, not
                // the parent.
                if (UICamera.lastHit.collider.CompareTag("2DDefaultWinLTag"))
                {
                    DrawRoomScript.drawRoomScript.weldefenGObj = UICamera.lastHit.collider.gameObject.transform.parent.gameObject;

                    AccurateDrawCreateGObj.current.curTapObj = UICamera.lastHit.collider.gameObject.transform.parent.gameObject;

                    // GetComponent is used without a null check, so the selected object must carry
                    // DoubleFaceAttachmentData.
                    AccurateDrawCreateGObj.current.curDoubleFaceAttachment = AccurateDrawCreateGObj.current.curTapObj.GetComponent<DoubleFaceAttachmentData>().myDoubleFaceAttachment;

                    AccurateDrawCreateGObj.current.createSanJiaoPrefab(AccurateDrawCreateGObj.current.curDoubleFaceAttachment);

                }else{

                    DrawRoomScript.drawRoomScript.weldefenGObj = UICamera.lastHit.collider.gameObject;

                    AccurateDrawCreateGObj.current.curTapObj = UICamera.lastHit.collider.gameObject;

                    AccurateDrawCreateGObj.current.curDoubleFaceAttachment = AccurateDrawCreateGObj.current.curTapObj.GetComponent<DoubleFaceAttachmentData>().myDoubleFaceAttachment;

                    AccurateDrawCreateGObj.current.createSanJiaoPrefab(AccurateDrawCreateGObj.current.curDoubleFaceAttachment);

                }

                ShareMethods.shareMethods.AddLogStrMessage("accurateDrawWeldeFenAction door win yakou 22");

                // Registers the hit object and DrawLineTo2D's last tap position as the current 2D
                // draw-line object. Floor marks, comments and wall marks make the same call in
                // their branches.
                DrawLineTo2D.current.setCurDrawLine2DObj(UICamera.lastHit.collider.gameObject,
                                                         DrawLineTo2D.current.lastTapPos);

                if (UICamera.lastHit.collider != null){
                    // The entrance door is recognised by object name, not by tag. Tapping it hides
                    // the BeginPoint under AccurateDrawRoom.current.entranceDoor's leftpoint child
                    // and calls createSanJiaoPrefab with null. When the tag is 2DDefaultDoorTag,
                    // the door block below calls createSanJiaoPrefab again with the current
                    // attachment.
                    if(UICamera.lastHit.collider.name == "EntranceDoor")
                    {//出户门
                        GameObject endPonitG = ShareMethods.GetSubGameObjectBySubName(AccurateDrawRoom.current.entranceDoor,"leftpoint");
                        if (endPonitG != null){
                            GameObject _beginPoint = ShareMethods.GetSubGameObjectBySubName(endPonitG,"BeginPoint");
                            if (_beginPoint != null){
                                _beginPoint.SetActive(false);

                                AccurateDrawCreateGObj.current.createSanJiaoPrefab(null);
                            }
                        }
                    }
                }

                ShareMethods.shareMethods.AddLogStrMessage("accurateDrawWeldeFenAction door win yakou 33");
                if (UICamera.lastHit.collider.CompareTag("2DDefaultDoorTag")
                    && AccurateDrawCreateGObj.current.drawingEnginee.Result.DataContext.GetDoubleFaceAttachments() != null
                    && AccurateDrawCreateGObj.current.drawingEnginee.Result.DataContext.GetDoubleFaceAttachments().Count>0)
                {//当前为门，且有正反面门窗
                    // canContinueFindDoor ends true only when the tapped attachment is the first
                    // door in the data context's list. doorNumber counts non-null Door entries,
                    // and once it passes 0 no later GUID match can set the flag. Example with the
                    // list [window, door A, door B]: tapping A breaks out with true. Tapping B
                    // leaves it false, because A has already raised doorNumber to 1 when B is
                    // reached.
                    bool canContinueFindDoor = false;
                    int doorNumber = 0;
                    foreach (DoubleFaceAttachment da in AccurateDrawCreateGObj.current.drawingEnginee.Result.DataContext.GetDoubleFaceAttachments())
                    {
                        if(da != null)
                        {
                            if (da.Type == AttachmentType.Door)
                            {
                                if (doorNumber == 0 &&
                                    AccurateDrawCreateGObj.current.curDoubleFaceAttachment != null &&
                                    da.GUID == AccurateDrawCreateGObj.current.curDoubleFaceAttachment.GUID)
                                {
                                    canContinueFindDoor = true;
                                    break;
                                }   

                                doorNumber++;
                            }
                        }
                    }

                    ShareMethods.shareMethods.AddLogStrMessage("accurateDrawWeldeFenAction door win yakou 44");

                    AccurateDrawCreateGObj.current.createSanJiaoPrefab(AccurateDrawCreateGObj.current.curDoubleFaceAttachment);

                    // Hides this door's own BeginPoint, which is found under its leftpoint child.
                    // Find is dereferenced directly, so the door object must have a child named
                    // leftpoint.
                    GameObject endPonitDoorG = UICamera.lastHit.collider.transform.Find("leftpoint").gameObject;
                    GameObject bpDoor = ShareMethods.GetSubGameObjectBySubName(endPonitDoorG,"BeginPoint");
                    if (bpDoor != null){
                        bpDoor.SetActive(false);
                    }

                    // returnJingZHunDrawSecondDoor works as a one-shot flag. It is cleared before
                    // fnReturnJingZhunDrawSecondDoor is called, so further taps on a door that is
                    // not the first one do nothing more until the flag is true again.
                    if(!canContinueFindDoor && returnJingZHunDrawSecondDoor){
                        returnJingZHunDrawSecondDoor = false;
                        CSencesController.Instance.fnReturnJingZhunDrawSecondDoor();
                    }
                }

                ShareMethods.shareMethods.AddLogStrMessage("accurateDrawWeldeFenAction door win yakou 55");
                // Openings tagged 2DDefaultYaKouTag get the same prefab call and BeginPoint hiding
                // as doors. This happens only when the data context holds at least one attachment.
                if (UICamera.lastHit.collider.CompareTag("2DDefaultYaKouTag")
                    && AccurateDrawCreateGObj.current.drawingEnginee.Result.DataContext.GetDoubleFaceAttachments().Count>0){
                    
                    AccurateDrawCreateGObj.current.createSanJiaoPrefab(AccurateDrawCreateGObj.current.curDoubleFaceAttachment);

                    GameObject endPonitYaKouG = UICamera.lastHit.collider.transform.Find("leftpoint").gameObject;
                    GameObject bpYaKou = ShareMethods.GetSubGameObjectBySubName(endPonitYaKouG,"BeginPoint");
                        if (bpYaKou != null){
                            bpYaKou.SetActive(false);
                        }
                }

                // Runs for every tag in this branch, after the tag-specific blocks have finished.
                AccurateDrawCreateGObj.current.display2DDoorLine();

            }else if (UICamera.lastHit.collider.CompareTag("Wall")){

                ShareMethods.shareMethods.AddLogStrMessage("accurateDrawWeldeFenAction Wall");

                // The selection is cleared and weldefenGObj is set before the checks below. A wall
                // rejected by those checks therefore stays the recorded object, even though
                // nothing else happens.
                clearRoomSelectedStatus();

                DrawRoomScript.drawRoomScript.weldefenGObj = UICamera.lastHit.collider.gameObject;

                ChangeType _change = new ChangeType();

                // Wall collider objects are named by their wall GUID. That name is how the
                // GaiaWall, the 2D wall object and the wall angle are all looked up.
                GaiaWall currentGaiaWall = GetGaiaWallByWallGUID(UICamera.lastHit.collider.name);
                if(currentGaiaWall != null){
                    //如果墙上有门窗，那么不能点击墙体
                    List<DoubleFaceAttachment> lisdf = currentGaiaWall.GetDoubleFaceAttachments();
                    // A tap on a wall stops here in four cases: the wall carries any attachment;
                    // its L-window list is non-null, even if empty; it has a double-column-corner
                    // or CXL column mark; or its width-relation column GUID is longer than 5
                    // characters. Each case returns before the wall is coloured or sent. Other
                    // wall mark types do not block the tap.
                    if(lisdf != null && lisdf.Count > 0){
                        return;
                    }

                    if(currentGaiaWall.GetLWinBDoubleFaceAttachments() != null ){

                        return;
                    }

                    bool isHaveIosMarkLine = false;
                    List<WallMark> lisWm = currentGaiaWall.GetRoomWallMarks();
                    if(lisWm.Count>0){
                        foreach(WallMark wm in lisWm){
                            if(wm.WallMarkType == WallMarkType.WallDoubleColumnCornerMark || wm.WallMarkType == WallMarkType.CXLWallColumn){
                                isHaveIosMarkLine = true;
                                break;
                            }
                        }
                    }

                    // A GUID of 5 characters or fewer counts as unset, both here and in
                    // curDragBeginDoubleFaceAttachment.
                    if(currentGaiaWall.widthRelationWallColumnGUID !=null && currentGaiaWall.widthRelationWallColumnGUID.Length > 5){
                        isHaveIosMarkLine = true;
                    }
                    

                    if(isHaveIosMarkLine){

                        return;
                    }

                    GameObject currentGObj = get2DWallGObjByName(UICamera.lastHit.collider.name);
                    if(currentGObj != null){

                        UILabel iosLabel = currentGObj.GetComponentInChildren<UILabel>();
                        // Arc walls are highlighted through their Renderer's material and straight
                        // walls through UITexture. Each kind must carry the matching component.
                        if (currentGaiaWall.isArcWall)
                        {//弧形墙判断
                            currentGObj.transform.GetComponent<Renderer>().material.color = Color.green;
                        }
                        else{
                            currentGObj.transform.GetComponent<UITexture>().color = Color.green;
                        }

                        _change.methodType = "ClickWall";

                        // Thickness is always sent as 50.0 for a tapped wall and is not read from
                        // the wall.
                        _change.paramsAry.Thickness = 50.0;


                        // Only when a child named Sprite_B is found does this thin the wall
                        // texture to height 8. It then scales the wall's first child UILabel to
                        // twice numScale and moves it to local y -5.
                        GameObject subRoomSubL = currentGObj.transform.Find("Sprite_B").gameObject;

                        if (subRoomSubL != null){
                                                                
                            UILabel subLargeLabelText = subRoomSubL.GetComponentInChildren<UILabel>();

                            currentGObj.GetComponent<UITexture>().GetComponent<UIWidget>().height = 8;

                            if (iosLabel != null){

                                iosLabel.transform.localScale = new Vector3(DrawRoomScript.drawRoomScript.numScale * 2,DrawRoomScript.drawRoomScript.numScale * 2,DrawRoomScript.drawRoomScript.numScale * 2);
                                iosLabel.transform.localPosition = new Vector3(iosLabel.transform.localPosition.x,-5f,0f);
                            }
                        }



                        // A wall whose length has been set sends displayDistance unchanged.
                        // Otherwise the measured distance is multiplied by 10 and rounded up: for
                        // example, 3.42 becomes 34.2 and then 35.
                        if(currentGaiaWall.isSetted){

                            _change.paramsAry.length = currentGaiaWall.displayDistance;
                        }else{

                            _change.paramsAry.length = Mathf.CeilToInt(currentGaiaWall.GetWallRealDistance()*10);
                        }


                        // Taking the absolute value folds negative angles, so -170 is treated as
                        // 170. Angles within 45 degrees of 0 or 180 (such as 10, 170, 200 or 340)
                        // give changeType "0". All others give "1", including 90 and the exact
                        // boundaries 45, 135, 225 and 315.
                        int angle = Mathf.Abs((int)ShareMethods.GetWallAngle(null,UICamera.lastHit.collider.name));
                         
                        //change position
                        if (angle < 45 || (angle <225 && angle> 135) || angle > 315){
                            _change.paramsAry.changeType = "0";

                        }else{
                            _change.paramsAry.changeType = "1";
                        }

                        // Arc walls go through DrawCastingBase.ArcWallDataToIos whatever
                        // isMeasuringDistance holds, and _change is not sent for them. Straight
                        // walls send _change only while no distance measurement is in progress.
                        if (currentGaiaWall.isArcWall)
                        {//弧形墙发iOS
                            DrawCastingBase.drawCastingBase.ArcWallDataToIos(currentGaiaWall);
                        }
                        else
                        {
                            if(!ShareMethods.shareMethods.isMeasuringDistance){

                                DrawRoomScript.drawRoomScript._SendJsonToIOS(_change);
                            }
                        }

                        


                    }

                }

            }else if (UICamera.lastHit.collider.CompareTag("2DFloorMarkTag")){

                ShareMethods.shareMethods.AddLogStrMessage("accurateDrawWeldeFenAction 2DFloorMarkTag");

                clearRoomSelectedStatus();

                DrawRoomScript.drawRoomScript.weldefenGObj = UICamera.lastHit.collider.gameObject;

                DrawLineTo2D.current.setCurDrawLine2DObj(UICamera.lastHit.collider.gameObject,
                                                         DrawLineTo2D.current.lastTapPos);

                AccurateDrawCreateGObj.current.curTapObj = UICamera.lastHit.collider.gameObject;

                // The hit object must carry FloorMarkData. Its mark becomes curfloorMark before
                // the related wall is displayed.
                AccurateDrawCreateGObj.current.curfloorMark = UICamera.lastHit.collider.gameObject.GetComponent<FloorMarkData>().myRoomFloorMark;

                AccurateDrawCreateGObj.current.displayCurFloorMarkRelatedWall();


            }else if (UICamera.lastHit.collider.CompareTag("BeiZhuAnchorTag")||
                      UICamera.lastHit.collider.CompareTag("BeiZhuLabelTag")){//点击备注

                // Comment anchors and labels only clear the selection and set weldefenGObj and the
                // draw-line object. curTapObj is left as it was.
                ShareMethods.shareMethods.AddLogStrMessage("accurateDrawWeldeFenAction BeiZhuAnchorTag");

                clearRoomSelectedStatus();

                DrawRoomScript.drawRoomScript.weldefenGObj = UICamera.lastHit.collider.gameObject;

                DrawLineTo2D.current.setCurDrawLine2DObj(UICamera.lastHit.collider.gameObject,
                                                         DrawLineTo2D.current.lastTapPos);


            }else if (UICamera.lastHit.collider.CompareTag("MarkingLine")){//点击标尺绿色线条
                ShareMethods.shareMethods.AddLogStrMessage("accurateDrawWeldeFenAction MarkingLine");

                // Drops the previous ruler record. A new record is built and stored at the end of
                // this branch.
                AccurateDrawCreateGObj.current.curTapMarkingLineData = null;

                TapMarkLineData _curTapData = new TapMarkLineData();

                _curTapData.curLength = UICamera.lastHit.collider.GetComponent<UITexture>().GetComponent<UIWidget>().width;

                // Green ruler lines come in pairs, 1 with 2 and 3 with 4. The maximum is the
                // tapped line's width plus its partner's, so widths 120 and 80 give a maxNum of
                // 200. If the partner has no UITexture, the maximum is the tapped width alone.
                int maxNum = 0;

                // A name outside MarkingLine1 to MarkingLine4 leaves type at its default, maxNum
                // at 0 and the LineGreen field at its previous object.
                if (UICamera.lastHit.collider.name == "MarkingLine1"){

                    LineGreen = UICamera.lastHit.collider.gameObject;

                    _curTapData.type = 1;//lineGreen

                    if (AccurateDrawCreateGObj.current.MarkingLine2.GetComponent<UITexture>() != null){
                        maxNum = AccurateDrawCreateGObj.current.MarkingLine2.GetComponent<UITexture>().GetComponent<UIWidget>().width + _curTapData.curLength;
                    }else{
                        maxNum = _curTapData.curLength;
                    }


                }else if(UICamera.lastHit.collider.name == "MarkingLine2"){

                    LineGreen = UICamera.lastHit.collider.gameObject;

                    _curTapData.type = 2;

                    if (AccurateDrawCreateGObj.current.MarkingLine1.GetComponent<UITexture>() != null){
                        maxNum = AccurateDrawCreateGObj.current.MarkingLine1.GetComponent<UITexture>().GetComponent<UIWidget>().width + _curTapData.curLength;
                    }else{
                        maxNum = _curTapData.curLength;
                    }

                }else if(UICamera.lastHit.collider.name == "MarkingLine3"){

                    LineGreen = UICamera.lastHit.collider.gameObject;

                    _curTapData.type = 3;

                    if (AccurateDrawCreateGObj.current.MarkingLine4.GetComponent<UITexture>() != null){
                        maxNum = AccurateDrawCreateGObj.current.MarkingLine4.GetComponent<UITexture>().GetComponent<UIWidget>().width + _curTapData.curLength;
                    }else{
                        maxNum = _curTapData.curLength;
                    }

                }else if(UICamera.lastHit.collider.name == "MarkingLine4"){

                    LineGreen = UICamera.lastHit.collider.gameObject;

                    _curTapData.type = 4;

                    if (AccurateDrawCreateGObj.current.MarkingLine3.GetComponent<UITexture>() != null){
                        maxNum = AccurateDrawCreateGObj.current.MarkingLine3.GetComponent<UITexture>().GetComponent<UIWidget>().width + _curTapData.curLength;
                    }else{
                        maxNum = _curTapData.curLength;
                    }
                }

                // Called after the LineGreen field has been set by the name checks above.
                AccurateDrawCreateGObj.current.LineGreen();

                // The marking line's GUID comes from the last tapped object, because this branch
                // does not change weldefenGObj.
                _curTapData.markGUID = DrawRoomScript.drawRoomScript.weldefenGObj.name;
                // changedLength starts equal to curLength. curTapType 1 marks a whole-wall ruler;
                // the attachment rulers below use 2 or 6.
                _curTapData.changedLength = _curTapData.curLength;
                _curTapData.curTapType = 1;//整面墙

                AccurateDrawCreateGObj.current.curTapMarkingLineData = _curTapData;

                TapMarkLineToiOSData toiOSData = new TapMarkLineToiOSData();
                // Widths are scaled by ShareMethods.furnitureScale and truncated by the int cast.
                // For example, curLength 120 and maxNum 200 with a scale of 2.5 send MarginNum
                // 300, MaxNum 500 and MinNum 0.
                toiOSData.MarginNum = (int)(_curTapData.curLength * ShareMethods.furnitureScale);
                toiOSData.MaxNum = (int)(maxNum * ShareMethods.furnitureScale);
                toiOSData.MinNum = 0;

                string tapJsonData = LitJson.JsonMapper.ToJson(toiOSData);
                CSencesController.Instance.fnTapMarginLine(tapJsonData);
            }else if (UICamera.lastHit.collider.CompareTag("2DBeginPoint")){

                ShareMethods.shareMethods.AddLogStrMessage("accurateDrawWeldeFenAction 2DBeginPoint");

                clearRoomSelectedStatus();

                // BeginPoint sits two levels below its attachment (attachment, then leftpoint,
                // then BeginPoint), so the grandparent is the object that drawing starts from. The
                // entrance door is again recognised by name.
                BeginPoint = UICamera.lastHit.collider.gameObject;
                GameObject doubleObj = BeginPoint.transform.parent.parent.gameObject;
                

                if(doubleObj.name == "EntranceDoor")
                {//入户门
                    AccurateDrawRoom.current.beginDrawRoomByEntranceDoor();
                }else{

                    AccurateDrawRoom.current.beginDrawRoomByDoubleFaceAttachment(doubleObj);
                }


            }else if (UICamera.lastHit.collider.CompareTag("DoubleFaceAttachmentMarkingLineTag")){

                ShareMethods.shareMethods.AddLogStrMessage("accurateDrawWeldeFenAction DoubleFaceAttachmentMarkingLineTag");

                AccurateDrawCreateGObj.current.curTapMarkingLineData = null;

                TapMarkLineData _curTapData = new TapMarkLineData();

                // Door rulers are UISprites rather than UITextures. The pairing and maxNum rule
                // are the same as for wall rulers, but there are only two lines here. LineGreen()
                // is called inside each matching branch, so a name that matches neither line skips
                // it.
                _curTapData.curLength = UICamera.lastHit.collider.GetComponent<UISprite>().GetComponent<UIWidget>().width;

                int maxNum = 0;

                if (UICamera.lastHit.collider.name == "DoorMarkingLine1"){
                    _curTapData.type = 1;

                    if ( AccurateDrawCreateGObj.current.DoorMarkingLine2.GetComponent<UISprite>() != null){

                        maxNum = AccurateDrawCreateGObj.current.DoorMarkingLine2.GetComponent<UISprite>().GetComponent<UIWidget>().width + _curTapData.curLength;

                    }else{

                        maxNum = _curTapData.curLength;
                    }

                    LineGreen = UICamera.lastHit.collider.gameObject;
                    AccurateDrawCreateGObj.current.LineGreen();
                }

                else if(UICamera.lastHit.collider.name == "DoorMarkingLine2"){
                    _curTapData.type = 2;

                    if (  AccurateDrawCreateGObj.current.DoorMarkingLine1.GetComponent<UISprite>() != null){

                        maxNum = AccurateDrawCreateGObj.current.DoorMarkingLine1.GetComponent<UISprite>().GetComponent<UIWidget>().width + _curTapData.curLength;

                    }else{

                        maxNum = _curTapData.curLength;
                    }

                    LineGreen = UICamera.lastHit.collider.gameObject;
                    AccurateDrawCreateGObj.current.LineGreen();
                }

                                     

                // markGUID comes from curTapObj, the attachment selected by an earlier tap, so
                // that tap must already have happened. curTapType is 2 when an attachment record
                // is selected and 6 when curDoubleFaceAttachment is null.
                _curTapData.markGUID = AccurateDrawCreateGObj.current.curTapObj.name;
                _curTapData.changedLength = _curTapData.curLength;
                _curTapData.curTapType = AccurateDrawCreateGObj.current.curDoubleFaceAttachment != null ? 2 : 6;

                AccurateDrawCreateGObj.current.curTapMarkingLineData = _curTapData;

                TapMarkLineToiOSData toiOSData = new TapMarkLineToiOSData();
                toiOSData.MarginNum = (int)(_curTapData.curLength * ShareMethods.furnitureScale);
                toiOSData.MaxNum = (int)(maxNum * ShareMethods.furnitureScale);
                toiOSData.MinNum = 0;

                string tapJsonData = LitJson.JsonMapper.ToJson(toiOSData);
                CSencesController.Instance.fnTapMarginLine(tapJsonData);

            }else if(UICamera.lastHit.collider.CompareTag("2DWallMark")){

                ShareMethods.shareMethods.AddLogStrMessage("accurateDrawWeldeFenAction 2DWallMark");

                clearRoomSelectedStatus();

                DrawRoomScript.drawRoomScript.weldefenGObj = UICamera.lastHit.collider.gameObject;

                DrawLineTo2D.current.setCurDrawLine2DObj(UICamera.lastHit.collider.gameObject,
                                                         DrawLineTo2D.current.lastTapPos);

                AccurateDrawCreateGObj.current.curTapObj = UICamera.lastHit.collider.gameObject;

                // The hit object must carry WallMarkData. Column-type marks (double-column corner
                // and CXL column) are selected without calling display2DWallMarkLine; every other
                // mark type shows its 2D line.
                AccurateDrawCreateGObj.current.curWallMark =  UICamera.lastHit.collider.gameObject.transform.GetComponent<WallMarkData>().myWallMark;

                if(AccurateDrawCreateGObj.current.curWallMark.WallMarkType == WallMarkType.WallDoubleColumnCornerMark || AccurateDrawCreateGObj.current.curWallMark.WallMarkType == WallMarkType.CXLWallColumn){


                }else{
                    AccurateDrawCreateGObj.current.display2DWallMarkLine(true);
                }

            } else if (UICamera.lastHit.collider.CompareTag("MoveAccurate")) {

                // An arrow handle becomes both the tap object and the drag object, without
                // clearing the room selection.
                AccurateDrawCreateGObj.current.curTapObj = UICamera.lastHit.collider.transform.gameObject;

                AccurateDrawCreateGObj.current.cur2DDragObj = AccurateDrawCreateGObj.current.curTapObj;

            }else{

                // Any other hit first drops the current mark data and then clears the room
                // selection.
                ShareMethods.shareMethods.AddLogStrMessage("accurateDrawWeldeFenAction else");

                AccurateDrawCreateGObj.current.clearCurMarkData();


                clearRoomSelectedStatus();

            }


        }
    }  

	/// <summary>
	/// A drag starts only on the object the previous tap selected. The hit is matched to curTapObj
	/// by name, not by reference, and walls never start a drag here. _2DDragTag records what is
	/// being dragged: 1 for doors, windows and openings (set in curDragBeginDoubleFaceAttachment),
	/// 2 for floor marks and 3 for comments.
	/// </summary>
	public void accurateDrawOnDragBegin(DragGesture gesture){

        // An arrow handle becomes the tap and drag object straight away, so it passes the name
        // check below even without a prior tap.
        if (UICamera.lastHit.collider != null&& UICamera.lastHit.collider.gameObject.CompareTag("MoveAccurate")) {

            AccurateDrawCreateGObj.current.cur2DDragObj = UICamera.lastHit.collider.gameObject;
            AccurateDrawCreateGObj.current.curTapObj = UICamera.lastHit.collider.gameObject;
        }

        if (UICamera.lastHit.collider != null && AccurateDrawCreateGObj.current.curTapObj!=null) {

            if (UICamera.lastHit.collider.name == AccurateDrawCreateGObj.current.curTapObj.name && !UICamera.lastHit.collider.CompareTag("Wall")) {

                AccurateDrawCreateGObj.current.cur2DDragObj = AccurateDrawCreateGObj.current.curTapObj;

                if (AccurateDrawCreateGObj.current.cur2DDragObj.CompareTag("2DDefaultDoorTag") ||
                    AccurateDrawCreateGObj.current.cur2DDragObj.CompareTag("2DDefaultWinTag") ||
                    AccurateDrawCreateGObj.current.cur2DDragObj.CompareTag("2DDefaultYaKouTag") ||
                     AccurateDrawCreateGObj.current.cur2DDragObj.CompareTag("2DDefaultWinLTag")) {
                    ShareMethods.shareMethods.AddLogStrMessage("accurateDrawOnDragBegin door");
                    curDragBeginDoubleFaceAttachment();

                }else if (AccurateDrawCreateGObj.current.cur2DDragObj.CompareTag("2DFloorMarkTag")) {
                    ShareMethods.shareMethods.AddLogStrMessage("accurateDrawOnDragBegin floormark");
                    // Floor marks and comments set isDragFurniture together with their drag tag.
                    // Attachments set both inside curDragBeginDoubleFaceAttachment.
                    DrawRoomScript.drawRoomScript.isDragFurniture = true;

                    AccurateDrawCreateGObj.current._2DDragTag = 2;


                }else if (AccurateDrawCreateGObj.current.cur2DDragObj.CompareTag("BeiZhuAnchorTag")||
                          AccurateDrawCreateGObj.current.cur2DDragObj.CompareTag("BeiZhuLabelTag")){
                    ShareMethods.shareMethods.AddLogStrMessage("accurateDrawOnDragBegin beizhu");

                    DrawRoomScript.drawRoomScript.isDragFurniture = true;

                    AccurateDrawCreateGObj.current._2DDragTag = 3;

                    // The dragged object must carry CommentData. Its counterpart is found by a
                    // GUID-suffixed name: dragging the anchor finds the _2DInput object, and
                    // dragging the label finds the _2DAnchor object. GameObject.Find returns null
                    // when no active object has that name, and beiZhuOther then holds null.
                    curDragCommentData = AccurateDrawCreateGObj.current.cur2DDragObj.GetComponent<CommentData>().myComment;

                    if(AccurateDrawCreateGObj.current.cur2DDragObj.CompareTag("BeiZhuAnchorTag")){

                        beiZhuOther = GameObject.Find(curDragCommentData.GUID + "_2DInput");
                    }
                    else if(AccurateDrawCreateGObj.current.cur2DDragObj.CompareTag("BeiZhuLabelTag")){

                        beiZhuOther = GameObject.Find(curDragCommentData.GUID + "_2DAnchor");
                    }
                }
            }

            // Tests the tag of cur2DDragObj rather than the hit, so any arrow stored as the drag
            // object qualifies. The name match above is not required for this path.
            if (UICamera.lastHit.collider != null &&
                AccurateDrawCreateGObj.current.curTapObj != null &&
                AccurateDrawCreateGObj.current.cur2DDragObj != null && 
                 AccurateDrawCreateGObj.current.cur2DDragObj.CompareTag("MoveAccurate")) {

                ShareMethods.shareMethods.AddLogStrMessage("accurateDrawOnDragBegin MoveAccurate");
                curDragBeginArrow();

            }
        }


    }

    /// <summary>
    /// Prepares a drag of a door, window or opening. It hides RightSanJiaoPrefab and
    /// LeftSanJiaoPrefab, then either handles the entrance door or computes the slide range from
    /// the attachment's face wall, back wall or both. When both walls exist, the back-wall range is
    /// computed last and overwrites the face-wall values in dragDoubleFaceMinV3 and
    /// dragDoubleFaceMaxV3. An object that is neither the entrance door nor carries
    /// DoubleFaceAttachmentData sets no drag state.
    /// </summary>
    private void curDragBeginDoubleFaceAttachment(){

        ShareMethods.shareMethods.AddLogStrMessage("curDragBeginDoubleFaceAttachment begin");

        AccurateDrawCreateGObj.current.RightSanJiaoPrefab.SetActive(false);
        AccurateDrawCreateGObj.current.LeftSanJiaoPrefab.SetActive(false);


        // The entrance door enters drag mode only when AccurateDrawRoom.current.canMoveDoor is
        // false. When it is true, neither isDragFurniture nor _2DDragTag is set here.
        if(AccurateDrawCreateGObj.current.cur2DDragObj.name == "EntranceDoor"){

            ShareMethods.shareMethods.AddLogStrMessage("curDragBeginDoubleFaceAttachment 11");

            if(!AccurateDrawRoom.current.canMoveDoor){

                DrawRoomScript.drawRoomScript.isDragFurniture = true;

                AccurateDrawCreateGObj.current._2DDragTag = 1;
            }

        }
        else if(AccurateDrawCreateGObj.current.cur2DDragObj.GetComponent<DoubleFaceAttachmentData>() != null){

            ShareMethods.shareMethods.AddLogStrMessage("curDragBeginDoubleFaceAttachment 22");

            GaiaWall _faceWall = null;
            GaiaWall _backWall = null;

            DoubleFaceAttachment _currentAttachment = AccurateDrawCreateGObj.current.cur2DDragObj.GetComponent<DoubleFaceAttachmentData>().myDoubleFaceAttachment;

            // A wall GUID counts as present only when it is non-null and longer than 5 characters.
            // If both are present, both walls are used; otherwise whichever one is present. With
            // neither, no range is computed, but the drag flags at the end are still set.
            if(_currentAttachment.AttachedWallFaceGUID != null && _currentAttachment.AttachedWallFaceGUID.Length > 5 && _currentAttachment.AttachedWallBackGUID != null && _currentAttachment.AttachedWallBackGUID.Length > 5 ){

                _backWall = _currentAttachment.backWall;

                _faceWall = _currentAttachment.faceWall;

            }else if(_currentAttachment.AttachedWallBackGUID != null && _currentAttachment.AttachedWallBackGUID.Length > 5 ){

                _backWall = _currentAttachment.backWall;

            }else if(_currentAttachment.AttachedWallFaceGUID != null && _currentAttachment.AttachedWallFaceGUID.Length > 5){

                _faceWall = _currentAttachment.faceWall;
            }

            ShareMethods.shareMethods.AddLogStrMessage("curDragBeginDoubleFaceAttachment 33");

            
            //计算正面墙的移动范围
            if(_faceWall != null){

                GaiaWall _curWall = _faceWall;

                GaiaWall _lastWall = _curWall.GetLastWall();
                GaiaWall _nextWall = _curWall.GetNextWall();

                ShareMethods.shareMethods.AddLogStrMessage("curDragBeginDoubleFaceAttachment 33 aa");

                // On the face wall the bounds run from EndingPoint (min) to StartingPoint (max),
                // the reverse of the back wall below. When the next wall is collinear, the min
                // end is taken from the next wall's EndingPoint, so the range stretches across the
                // joined segment.
                if(_curWall != null && _curWall.nextWallIsInLine()){// 尾部共线

                    // If the chosen point or neighbour is null, dragDoubleFaceMinV3 keeps its
                    // value from an earlier drag. The same applies to dragDoubleFaceMaxV3 below.
                    if(_nextWall != null && _nextWall.EndingPoint != null){
                    
                        dragDoubleFaceMinV3 = _nextWall.EndingPoint.ToVector3();
                    }

                }else if(_curWall != null && _curWall.EndingPoint != null){

                    dragDoubleFaceMinV3 = _curWall.EndingPoint.ToVector3();
                }

                ShareMethods.shareMethods.AddLogStrMessage("curDragBeginDoubleFaceAttachment 33 bb");

                // When the last wall is collinear, the max end is taken from the last wall's
                // StartingPoint. If both walls are collinear, the range covers three walls.
                if(_curWall != null && _curWall.lastWallIsInLine()){// 头部共线
                    if(_lastWall != null && _lastWall.StartingPoint != null){

                       dragDoubleFaceMaxV3 = _lastWall.StartingPoint.ToVector3();
                    }
                }else if(_curWall != null && _curWall.StartingPoint != null){

                    dragDoubleFaceMaxV3 = _curWall.StartingPoint.ToVector3();
                }

                ShareMethods.shareMethods.AddLogStrMessage("curDragBeginDoubleFaceAttachment 33 cc");

                // Each end is pulled toward the other by half of Specification.Length, so the
                // attachment's centre stays far enough from both ends for its whole length to fit.
                // Ends at 0 and 1000 with length 200 give 100 and 900. The max end moves toward
                // the already-moved min, and MoveTowards never overshoots. So ends at 0 and 150
                // with length 200 give min 100 and max 100, a single point.
                dragDoubleFaceMinV3 = Vector3.MoveTowards(dragDoubleFaceMinV3 ,
                                                          dragDoubleFaceMaxV3,
                                                          (float)(_currentAttachment.Specification.Length / 2));


                dragDoubleFaceMaxV3 = Vector3.MoveTowards(dragDoubleFaceMaxV3 ,
                                                          dragDoubleFaceMinV3,
                                                          (float)(_currentAttachment.Specification.Length / 2));

                dragDoubleFaceMinV3 = new Vector3(dragDoubleFaceMinV3.x,dragDoubleFaceMinV3.z,dragDoubleFaceMinV3.z);

                dragDoubleFaceMaxV3 = new Vector3(dragDoubleFaceMaxV3.x,dragDoubleFaceMaxV3.z,dragDoubleFaceMaxV3.z);

                setCurDragFaceWallRelationWall(_curWall);
            }

            ShareMethods.shareMethods.AddLogStrMessage("curDragBeginDoubleFaceAttachment 44");

            //计算背面墙的移动范围
            if(_backWall != null){

                GaiaWall _curWall = _backWall;


                GaiaWall _lastWallL = _curWall.GetLastWall();
                GaiaWall _nextWallL = _curWall.GetNextWall();

                // The back wall uses the opposite orientation to the face wall. min comes from
                // StartingPoint (the last wall's when collinear at the head), and max comes from
                // EndingPoint (the next wall's when collinear at the tail).
                if(_curWall.lastWallIsInLine()){// 头部共线

                    dragDoubleFaceMinV3 = _lastWallL.StartingPoint.ToVector3();
                }else{

                    dragDoubleFaceMinV3 = _curWall.StartingPoint.ToVector3();
                } 

                if(_curWall.nextWallIsInLine()){// 尾部共线

                    dragDoubleFaceMaxV3 = _nextWallL.EndingPoint.ToVector3();
                }else{

                    dragDoubleFaceMaxV3 = _curWall.EndingPoint.ToVector3();
                }

                // Uses the same half-length shrinking as the face wall. When both walls are set,
                // this result replaces the face-wall range.
                dragDoubleFaceMinV3 = Vector3.MoveTowards(dragDoubleFaceMinV3 ,
                                                          dragDoubleFaceMaxV3,
                                                          (float)(_currentAttachment.Specification.Length / 2));


                dragDoubleFaceMaxV3 = Vector3.MoveTowards(dragDoubleFaceMaxV3 ,
                                                          dragDoubleFaceMinV3,
                                                          (float)(_currentAttachment.Specification.Length / 2));

                dragDoubleFaceMinV3 = new Vector3(dragDoubleFaceMinV3.x,dragDoubleFaceMinV3.z,dragDoubleFaceMinV3.z);

                dragDoubleFaceMaxV3 = new Vector3(dragDoubleFaceMaxV3.x,dragDoubleFaceMaxV3.z,dragDoubleFaceMaxV3.z);

                setCurDragBackWallRelationWall(_curWall);
            }

            // Set for every object carrying DoubleFaceAttachmentData, even when neither wall GUID
            // was usable and no range was computed.
            DrawRoomScript.drawRoomScript.isDragFurniture = true;
            AccurateDrawCreateGObj.current._2DDragTag = 1;

        }
    }


}
