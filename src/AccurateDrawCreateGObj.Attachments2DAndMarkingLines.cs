/*
 * Builds and removes the 2D plan objects for wall attachments (doors, windows, holes), floor marks
 * and comments. It also draws the two measuring lines from a selected attachment or wall mark to
 * the ends of its wall. Objects are added as NGUI children of accurateDraw2DParent and named after
 * the element's GUID, sometimes with suffixes such as "_3D", "_2DInput" or "_2DBiaoZhuLine", and
 * GameObject.Find later locates them by those names. display2DDoorLine and display2DWallMarkLine
 * convert the tapped object's edge points (curTapObj) into 2D-parent coordinates and pass them to
 * SetDoorMarkingLineUI, which rotates, sizes and labels DoorMarkingLine1 and DoorMarkingLine2. The
 * selection fields curDoubleFaceAttachment, curTapObj and curWallMark are shared by the line
 * methods, and a deletion clears them.
 */
using UnityEngine;
using GaiaDrawingEnginee;
using GaiaDrawingEnginee.ActionResults;
using GaiaDrawingEnginee.Attachment;
using GaiaDrawingEnginee.Serialization;

public partial class AccurateDrawCreateGObj : MonoBehaviour
{
	/// <summary>
	/// Removes the selected attachment from the engine, then from the scene. Doors and holes that
	/// have a face wall are refused. Both a refusal and an engine failure leave every object in
	/// place and only refresh the marking lines.
	/// </summary>
	public void deleteDoubleFaceAttachment(){
        //如果已经生成了房间就不让删除
        if (current.curDoubleFaceAttachment.AttachedWallFaceGUID != null &&
            (current.curDoubleFaceAttachment.Type == AttachmentType.Door ||
                current.curDoubleFaceAttachment.Type == AttachmentType.Hole))
        {
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("已经有房间,不能删除", 0);
            SetDoorMarkingLineDisplay();
            return;
        }

        // The engine call comes first, and its result lists the walls that the deletion removed
        // (deleteWallGUIDs); those walls are destroyed further down.
        var manager = drawingEnginee.DeleteDoubleFaceAttachment(curDoubleFaceAttachment);
        if (!manager.IsSuccess)
        {
            SetDoorMarkingLineDisplay();
            return;
        }

        // The 2D object carries the bare GUID as its name, as create2DDoubleFaceAttachments sets
        // it, so Find locates it; RemoveHasRender and RemoveHasRender3D below receive the same
        // GUID.
        GameObject attachment2DGObj = GameObject.Find(curDoubleFaceAttachment.GUID);
        Object.DestroyImmediate(attachment2DGObj);
        RemoveHasRender(curDoubleFaceAttachment.GUID);

        GameObject attachment3DGObj = GameObject.Find(curDoubleFaceAttachment.GUID + "_3D");
        Object.DestroyImmediate(attachment3DGObj);
        // An L window has three extra 3D parts with _3D1, _3D2 and _3D3 suffixes; every other type
        // has only the _3D object.
        if (current.curDoubleFaceAttachment.Type == AttachmentType.LWin)
        {
            GameObject lWin3DPart1 = GameObject.Find(curDoubleFaceAttachment.GUID + "_3D1");
            Object.DestroyImmediate(lWin3DPart1);

            GameObject lWin3DPart2 = GameObject.Find(curDoubleFaceAttachment.GUID + "_3D2");
            Object.DestroyImmediate(lWin3DPart2);

            GameObject lWin3DPart3 = GameObject.Find(curDoubleFaceAttachment.GUID + "_3D3");
            Object.DestroyImmediate(lWin3DPart3);
        }
        RemoveHasRender3D(curDoubleFaceAttachment.GUID);

        // The selection is cleared only after every GUID-based lookup above, since each of them
        // reads curDoubleFaceAttachment.
        curTapObj = null;
        cur2DDragObj = null;
        curDoubleFaceAttachment = null;

        //处理被删除的墙体
        foreach (string wallstr in manager.deleteWallGUIDs){
            // Each removed wall's 2D object is destroyed and also passed to destoryWallGObj; a
            // GUID with no object found is skipped.
            GameObject wallGObj = AccurateDrawShareMathods.current.get2DWallGObjByName(wallstr);
            if (wallGObj != null){
                Object.DestroyImmediate(wallGObj);
                AccurateDrawShareMathods.current.destoryWallGObj(wallGObj);
            }
        }
        // After the scene is rebuilt with ClearAllAndRenderRoom(true), the marking lines are
        // refreshed with the selection already cleared.
        ClearAllAndRenderRoom(true);
        SetDoorMarkingLineDisplay();
	}

	/// <summary>
	/// Creates a floor mark's 2D object from FloorMark_2DPrefab, named by its GUID, with the sprite
	/// chosen by mark type and sized from its specification. The GUID is first recorded with
	/// SetHasRender if GetHasRender does not report it yet.
	/// </summary>
	public void CreateFloorMarkGobjByFloorMark(RoomFloorMark floorMark)
	{
        if (!GetHasRender(floorMark.GUID))
        {
            SetHasRender(floorMark.GUID);
        }
        GameObject floorMarkGObj = NGUITools.AddChild(accurateDraw2DParent, FloorMark_2DPrefab);
        FloorMarkData data = floorMarkGObj.GetComponent<FloorMarkData>();

		data.myRoomFloorMark = floorMark;

        // The mark's 3D floor position maps onto the plan by using x and z as the plan's x and y.
        floorMarkGObj.transform.localPosition = new Vector3(floorMark.Position.x, floorMark.Position.z, 0);
		floorMarkGObj.name = floorMark.GUID;
        // Any type not listed in the switch keeps this first sprite name, the same one Pillar
        // uses.
        string picName = "柱子";
        switch (floorMark.RoomFloorMarkType){
			case RoomFloorMarkType.Pillar:
                picName = "柱子";
                break;
			case RoomFloorMarkType.Toilet:
				picName = "马桶位";
				break;
			case RoomFloorMarkType.FloorDrain:
				picName = "地漏";
				break;
			case RoomFloorMarkType.WaterSupply:
				picName = "上水";
                break;
			case RoomFloorMarkType.WaterDrain:
				picName = "下水";
                break;
			case RoomFloorMarkType.GasPipe:
				picName = "燃气管";
                break;
		}
        floorMarkGObj.GetComponent<UISprite>().spriteName = picName;
        floorMarkGObj.GetComponent<UISprite>().GetComponent<UIWidget>().width = floorMark.Specification.Length;
        floorMarkGObj.GetComponent<UISprite>().GetComponent<UIWidget>().height = floorMark.Specification.Width;

        // The tap collider is kept at least 40 on each side. For example, a 25 by 60 mark gets a
        // 40 by 60 collider of depth 5, while the BoxSize child below keeps the exact 25 by 60
        // with zero depth.
        var length = floorMark.Specification.Length;
        var heigh = floorMark.Specification.Width;
        if (length < 40)
        {
            length = 40;
        }
        if (heigh < 40)
        {
            heigh = 40;
        }
        floorMarkGObj.GetComponent<BoxCollider>().size = new Vector3(length, heigh, 5);

        GameObject gameObBoxSize = ShareMethods.GetSubGameObjectBySubName(floorMarkGObj, "BoxSize");
        gameObBoxSize.GetComponent<BoxCollider>().size = new Vector3(floorMark.Specification.Length, floorMark.Specification.Width, 0);
    }

	/// <summary>
	/// 创建各个物体
	/// </summary>
	/// <param name="affactedComment">Affacted comment.</param>
	public void create2DComment(Comment affactedComment){
        // Marks the comment as rendered, then builds three objects named from its GUID: the label
        // (_2DInput), the anchor (_2DAnchor) and the leader line (_2DBiaoZhuLine) joining them.
        var drawingElement = affactedComment as DrawingElement;
        drawingElement.HasRender = true;
        GameObject commentGObj = NGUITools.AddChild(accurateDraw2DParent, BeiZhuLabelPrefab);
        CommentData data = commentGObj.GetComponent<CommentData>();
		commentGObj.name = drawingElement.GUID + "_2DInput";
		// The label sits 100 units right of and above ContentPosition, and the line's end below
		// uses the same offset so that it meets the label.
		commentGObj.transform.localPosition = new Vector3(affactedComment.ContentPosition.x + 100, affactedComment.ContentPosition.y + 100);
		commentGObj.GetComponent<UILabel>().text = affactedComment.Content;

		data.myComment = affactedComment;
		//最简单的解决方法就是让
		//这个标注的大小，和UILable的大小做一个相仿式的设置
		float height = commentGObj.GetComponent<UILabel>().GetComponent<UIWidget>().height;
        // The collider width is fixed at 200, while its height follows the label widget.
        commentGObj.GetComponent<BoxCollider>().size = new Vector3(200, height, 0);


		GameObject createbjAnchor = NGUITools.AddChild(accurateDraw2DParent, BeiZhuAnchorPrefab);

		createbjAnchor.name = drawingElement.GUID + "_2DAnchor";
		createbjAnchor.transform.localPosition = new Vector3(affactedComment.AnchorPosition.x, affactedComment.AnchorPosition.y, 0);
		createbjAnchor.GetComponent<CommentData>().myComment = affactedComment;

		GameObject createLine = NGUITools.AddChild(accurateDraw2DParent, BeiZhuLinePrefab);
		createLine.name = drawingElement.GUID + "_2DBiaoZhuLine";
		createLine.transform.localPosition = new Vector3(affactedComment.AnchorPosition.x, affactedComment.AnchorPosition.y, 0);
		Vector2 startV2 = new Vector2(affactedComment.AnchorPosition.x, affactedComment.AnchorPosition.y);
		Vector2 endV2 = new Vector2(affactedComment.ContentPosition.x + 100, affactedComment.ContentPosition.y + 100);
		var eulerAngZ = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(startV2, endV2);

		createLine.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, eulerAngZ + 180));
		createLine.GetComponent<UITexture>().GetComponent<UIWidget>().width = (int)Vector2.Distance(startV2, endV2);


	}

	/// <summary>
	/// Re-aims the leader line of the comment being dragged, found by the _2DBiaoZhuLine name that
	/// create2DComment gave it. Unlike create2DComment, it reads x and z of the given points and
	/// adds no 100 offset to the content point.
	/// </summary>
	public void refreshCurDragBeiZhuLine(Vector3 contentPointion, Vector3 anchorPointion){
		
		GameObject createLine = GameObject.Find(AccurateDrawShareMathods.current.curDragCommentData.GUID + "_2DBiaoZhuLine");
		createLine.transform.localPosition = new Vector3(anchorPointion.x, anchorPointion.z, 0);
		Vector2 startV2 = new Vector2(anchorPointion.x, anchorPointion.z);
		Vector2 endV2 = new Vector2(contentPointion.x, contentPointion.z);
		var eulerAngZ = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(startV2, endV2);

		createLine.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, eulerAngZ + 180));
		createLine.GetComponent<UITexture>().GetComponent<UIWidget>().width = (int)Vector2.Distance(startV2, endV2);
	}

	/// <summary>
	/// 创建各个物体
	/// </summary>
	/// <param name="attachment">Attachment.</param>
	/// <param name="wall">Wall.</param>
    public void create2DDoubleFaceAttachments(GaiaDrawingEnginee.Attachment.DoubleFaceAttachment attachment, GaiaDrawingEnginee.GaiaWall wall)
    {
        // Returns when the attachment or wall is null. If the type is not in the switch, attachmentGObj stays
        // null.
        if (attachment == null || wall == null) return;
        // The prefab is picked by attachment type. The object is named by the attachment's GUID
        // and linked to the attachment through DoubleFaceAttachmentData.
        GameObject attachmentGObj = null;
		switch (attachment.Type){
		case AttachmentType.Door:
				attachmentGObj = NGUITools.AddChild(accurateDraw2DParent, AccurateDrawDoorPrefab);
				break;
		case AttachmentType.PingKaiWin:
			attachmentGObj = NGUITools.AddChild(accurateDraw2DParent, AccurateDrawWinPingKaiPrefab);
			break;
		case AttachmentType.PiaoChuangWin:
			attachmentGObj = NGUITools.AddChild(accurateDraw2DParent, AccurateDrawWinPiaoChuangPrefab);
			break;
		case AttachmentType.LuoDiWin:
			attachmentGObj = NGUITools.AddChild(accurateDraw2DParent, AccurateDrawWinLuoDiPrefab);
			break;
		case AttachmentType.Hole:
			attachmentGObj = NGUITools.AddChild(accurateDraw2DParent, AccurateDrawHolePrefab);
			break;
		case AttachmentType.LWin:
			attachmentGObj = NGUITools.AddChild(accurateDraw2DParent, AccurateDrawWinLPrefab);
			break;
		}
        
        DoubleFaceAttachmentData data = attachmentGObj.GetComponent<DoubleFaceAttachmentData>();
        data.myDoubleFaceAttachment = attachment;
        //Position of this obj
		attachmentGObj.name = attachment.GUID;
		float offsetDistenceOfAttachmentStartPointToWallStartingPoint = 0f;
        bool useTheFaceWall = true;

		// The wall passed in decides the side. On the back wall, the back-line offset is used and
		// the angle runs from the wall's end to its start; on the face wall, the face offset is
		// used. A wall matching neither GUID leaves the offset at 0 and uses the face-side angle.
		if (wall.GUID == attachment.AttachedWallBackGUID){
			useTheFaceWall = false;
			offsetDistenceOfAttachmentStartPointToWallStartingPoint = attachment.OffsetOfBackWallLineStartingPoint;
		} else if (wall.GUID == attachment.AttachedWallFaceGUID){
			useTheFaceWall = true;
			offsetDistenceOfAttachmentStartPointToWallStartingPoint = attachment.OffsetOfFaceWallLineStartingPoint;
		}

		// MoveTowards walks from the wall's start toward its end by the offset and stops at the
		// end. For example, a wall from (0,0,0) to (300,0,0) with offset 120 puts the object at
		// plan (120, 0, -5).
		Vector3 pointNear = Vector3.MoveTowards( wall.StartingPoint.ToVector3(), wall.EndingPoint.ToVector3(), offsetDistenceOfAttachmentStartPointToWallStartingPoint);
		attachmentGObj.transform.localPosition = new Vector3(pointNear.x, pointNear.z, -5);

        Vector2 wallStartV2 = new Vector2(wall.StartingPoint.ToVector3().x, wall.StartingPoint.ToVector3().z);
        Vector2 wallEndV2 = new Vector2(wall.EndingPoint.ToVector3().x, wall.EndingPoint.ToVector3().z);
        float eulerAngZ = 0;
		if (useTheFaceWall) {
			eulerAngZ = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(wallStartV2, wallEndV2);
		} else {
			eulerAngZ = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(wallEndV2, wallStartV2);
		}

		//是L型窗
		if (attachment.Type == AttachmentType.LWin) {
			//先让他到垃圾墙的位置上.
			GaiaPoint gp = wall.EndingPoint;
			// An L window is moved to the wall's ending point, replacing the offset position
			// above. It is turned to the wall that GetEndPointWall returns for that point, plus
			// 180, and tempEditLWin then shapes it from both of its specifications.
			attachmentGObj.transform.localPosition = new Vector3(gp.ToVector2().x, gp.ToVector2().y, -5);

			//再设置角度.
			Vector2 L_V2 = new Vector2(gp.GetEndPointWall().StartingPoint.ToVector3().x, gp.GetEndPointWall().StartingPoint.ToVector3().z);
			Vector2 L_V3 = new Vector2(gp.GetEndPointWall().EndingPoint.ToVector3().x, gp.GetEndPointWall().EndingPoint.ToVector3().z);
			var L_EulerAngZ = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(L_V2, L_V3);
			attachmentGObj.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, L_EulerAngZ + 180));

			AccurateDrawShareMathods.current.tempEditLWin(attachmentGObj, attachment.Specification, attachment.LWinBSpecification);

		} else {//不是L型窗
			
			// Other types take the wall angle without the 180 turn, are resized from Length, Width
			// and Height, and are then mirrored for the side they sit on.
			attachmentGObj.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, eulerAngZ));

			changeEntranceDoorSize(attachmentGObj, attachment.Specification.Length, attachment.Specification.Width, attachment.Specification.Height);
			MirrorDoubleFaceAttachment (attachment.mirrorX, attachment.mirrorZ, attachmentGObj, attachment.Specification, useTheFaceWall);

			// When a shift applies, ClosingFalngPoint is set to local y = +Width and its position
			// is read in 2D-parent space; the point is then set to -Width and the whole object
			// moves to the read position. The read must happen while the point is at +Width.
			// Non-entrance objects shift when mirrored on the face wall or unmirrored on the back
			// wall; entrances shift whenever mirrorZ is set.
			if (!attachment.IsEntrance) {
				if (attachment.mirrorZ && useTheFaceWall) {
					GameObject gameOClosingFalngPoint = ShareMethods.GetSubGameObjectBySubName (attachmentGObj, "ClosingFalngPoint");
					gameOClosingFalngPoint.transform.localPosition = new Vector3 (gameOClosingFalngPoint.transform.localPosition.x, attachment.Specification.Width, gameOClosingFalngPoint.transform.localPosition.z);
					Vector2 closingPositionReal = (Vector2)accurateDraw2DParent.transform.InverseTransformPoint (gameOClosingFalngPoint.transform.position);
					gameOClosingFalngPoint.transform.localPosition = new Vector3 (gameOClosingFalngPoint.transform.localPosition.x, -attachment.Specification.Width, gameOClosingFalngPoint.transform.localPosition.z);
					attachmentGObj.transform.localPosition = new Vector3 (closingPositionReal.x, closingPositionReal.y, -5);
				}else if(!attachment.mirrorZ && !useTheFaceWall){
					GameObject gameOClosingFalngPoint = ShareMethods.GetSubGameObjectBySubName (attachmentGObj, "ClosingFalngPoint");
					gameOClosingFalngPoint.transform.localPosition = new Vector3 (gameOClosingFalngPoint.transform.localPosition.x, attachment.Specification.Width, gameOClosingFalngPoint.transform.localPosition.z);
					Vector2 closingPositionReal = (Vector2)accurateDraw2DParent.transform.InverseTransformPoint (gameOClosingFalngPoint.transform.position);
					gameOClosingFalngPoint.transform.localPosition = new Vector3 (gameOClosingFalngPoint.transform.localPosition.x, -attachment.Specification.Width, gameOClosingFalngPoint.transform.localPosition.z);
					attachmentGObj.transform.localPosition = new Vector3 (closingPositionReal.x, closingPositionReal.y, -5);
				}
			} else {
				if (attachment.mirrorZ) {
					GameObject gameOClosingFalngPoint = ShareMethods.GetSubGameObjectBySubName (attachmentGObj, "ClosingFalngPoint");
					gameOClosingFalngPoint.transform.localPosition = new Vector3 (gameOClosingFalngPoint.transform.localPosition.x, attachment.Specification.Width, gameOClosingFalngPoint.transform.localPosition.z);
					Vector2 closingPositionReal = (Vector2)accurateDraw2DParent.transform.InverseTransformPoint (gameOClosingFalngPoint.transform.position);
					gameOClosingFalngPoint.transform.localPosition = new Vector3 (gameOClosingFalngPoint.transform.localPosition.x, -attachment.Specification.Width, gameOClosingFalngPoint.transform.localPosition.z);
					attachmentGObj.transform.localPosition = new Vector3 (closingPositionReal.x, closingPositionReal.y, -5);
				}
			}

			//是入户门的话
			if (attachment.Type == AttachmentType.Door)
			{
				// The RuHuMen child is shown only for entrance doors and hidden for other doors;
				// if the prefab lacks that child, nothing changes.
				GameObject  ruHuDoor = ShareMethods.GetSubGameObjectBySubName(attachmentGObj, "RuHuMen");
				if (ruHuDoor != null)
				{
					if (attachment.IsEntrance)
					{
						ruHuDoor.SetActive(true);
					}
					else
					{
						ruHuDoor.SetActive(false);
					}
				}
			}

			//这个是else里面的
			//处理是不是套外跟套内的barrier 20180207
			if ((attachment.AttachedWallFaceGUID != null && attachment.AttachedWallFaceGUID.Length > 5) || 
				(ShareMethods.currentProgramData.ProviderType == 1))
			{
				// When the face wall GUID is longer than 5 characters, or ProviderType is 1, the
				// BeginPoint child under leftpoint is hidden; a missing child of either name is
				// skipped.
				GameObject  leftpoint = ShareMethods.GetSubGameObjectBySubName(attachmentGObj, "leftpoint");
				if (leftpoint != null)
				{
					GameObject  barrier = ShareMethods.GetSubGameObjectBySubName(leftpoint, "BeginPoint");
					if (barrier != null)
					{
						barrier.SetActive(false);
					}
				}
			}
		}
    }


	/// <summary>
	/// Whether the attachment's lines to its wall's ends are drawn, measured and moved on its face wall (the windows), not
	/// on its back wall.
	/// </summary>
	public static bool MeasuredOnFaceWall(DoubleFaceAttachment attachment)
	{
		return attachment.Type == AttachmentType.PingKaiWin || attachment.Type == AttachmentType.LuoDiWin || attachment.Type == AttachmentType.PiaoChuangWin;
	}

	/// <summary>
	/// Draws both marking lines for the selected attachment; with no selection, nothing is reset or
	/// drawn.
	/// </summary>
	public void display2DDoorLine()
	{
		if(curDoubleFaceAttachment == null)
		{
			return;
		}

		SetDoorMarkingLineDisplay();

        // Attachments that are not windows need a back wall to measure against. Without one,
        // only the reset done by SetDoorMarkingLineDisplay remains.
        if (!MeasuredOnFaceWall(curDoubleFaceAttachment) && curDoubleFaceAttachment.AttachedWallBackGUID == null)
        {
            return;
        }
        // These are the same three window types that MeasuredOnFaceWall accepts; their lines are
        // measured against the face wall's ends.
        if (curDoubleFaceAttachment.Type == AttachmentType.PingKaiWin 
            || curDoubleFaceAttachment.Type == AttachmentType.LuoDiWin
            || curDoubleFaceAttachment.Type == AttachmentType.PiaoChuangWin)
        {
            GameObject leftpoint = ShareMethods.GetSubGameObjectBySubName(curTapObj, "rightpoint");
            GameObject rightpoint = ShareMethods.GetSubGameObjectBySubName(curTapObj, "leftpoint");

            leftpoint.transform.localPosition = new Vector2(leftpoint.transform.localPosition.x, leftpoint.transform.localPosition.y);
            rightpoint.transform.localPosition = new Vector2(rightpoint.transform.localPosition.x, rightpoint.transform.localPosition.y);

            Vector2 pointRight = (Vector2)accurateDraw2DParent.transform.InverseTransformPoint(rightpoint.transform.position);
            Vector2 pointLeft = (Vector2)accurateDraw2DParent.transform.InverseTransformPoint(leftpoint.transform.position);

            GaiaDrawingEnginee.GaiaWall wallAttachedFace = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID(curDoubleFaceAttachment.AttachedWallFaceGUID);

            Vector2 faceStartV2 = new Vector2(wallAttachedFace.StartingPoint.ToVector3().x, wallAttachedFace.StartingPoint.ToVector3().z);
            Vector2 faceEndV2 = new Vector2(wallAttachedFace.EndingPoint.ToVector3().x, wallAttachedFace.EndingPoint.ToVector3().z);

            SetDoorMarkingLineUI(DoorMarkingLine1, faceStartV2, pointLeft, 1, curTapObj.name, true);
            SetDoorMarkingLineUI(DoorMarkingLine2, pointRight, faceEndV2, 2, curTapObj.name, true);
        }
        else
        {
            GameObject leftpoint = ShareMethods.GetSubGameObjectBySubName(curTapObj, "rightpoint");
            GameObject rightpoint = ShareMethods.GetSubGameObjectBySubName(curTapObj, "leftpoint");

            // For doors and holes, both edge points are moved down by the attachment's width in
            // local y, read in 2D-parent space, and then put back. The lines therefore measure
            // from points one width below the children, while the children end where they started.
            Vector2 oldLeftPosition = leftpoint.transform.localPosition;
            Vector2 oldRightPosition = rightpoint.transform.localPosition;

            float attachmentWidth = curDoubleFaceAttachment.Specification.Width;
            leftpoint.transform.localPosition = new Vector2(leftpoint.transform.localPosition.x, leftpoint.transform.localPosition.y - attachmentWidth);
            rightpoint.transform.localPosition = new Vector2(rightpoint.transform.localPosition.x, rightpoint.transform.localPosition.y - attachmentWidth);

            Vector2 pointLeft = (Vector2)accurateDraw2DParent.transform.InverseTransformPoint(leftpoint.transform.position);
            Vector2 pointRight = (Vector2)accurateDraw2DParent.transform.InverseTransformPoint(rightpoint.transform.position);

            leftpoint.transform.localPosition = oldLeftPosition;
            rightpoint.transform.localPosition = oldRightPosition;

            // Lines are drawn only for a back wall GUID longer than 5 characters. They pair the
            // points the other way round from the window branch: back start to the leftpoint
            // child, and rightpoint child to back end.
            if (curDoubleFaceAttachment.AttachedWallBackGUID != null && curDoubleFaceAttachment.AttachedWallBackGUID.Length > 5)
            {
                GaiaDrawingEnginee.GaiaWall wallAttachedBack = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID(curDoubleFaceAttachment.AttachedWallBackGUID);

                Vector2 backStartV2 = new Vector2(wallAttachedBack.StartingPoint.ToVector3().x, wallAttachedBack.StartingPoint.ToVector3().z);
                Vector2 backEndV2 = new Vector2(wallAttachedBack.EndingPoint.ToVector3().x, wallAttachedBack.EndingPoint.ToVector3().z);

                SetDoorMarkingLineUI(DoorMarkingLine1, backStartV2, pointRight, 1, curTapObj.name, true);
                SetDoorMarkingLineUI(DoorMarkingLine2, pointLeft, backEndV2, 2, curTapObj.name, true);
            }
        }
    }

    //显示curWallMark墙标记的2条线
    public void display2DWallMarkLine(bool display)
    {
        // Wall marks use the children named rightpointS and leftpointS. Nothing happens without
        // both a wall mark and a tapped object, or if either child is missing.
        if (curWallMark != null && curTapObj != null)
        {

            GameObject leftpoint = ShareMethods.GetSubGameObjectBySubName(curTapObj, "rightpointS");
            GameObject rightpoint = ShareMethods.GetSubGameObjectBySubName(curTapObj, "leftpointS");
            if (leftpoint != null && rightpoint != null)
            {
                leftpoint.transform.localPosition = new Vector2(leftpoint.transform.localPosition.x, leftpoint.transform.localPosition.y);
                rightpoint.transform.localPosition = new Vector2(rightpoint.transform.localPosition.x, rightpoint.transform.localPosition.y);

                Vector2 pointRight = (Vector2)accurateDraw2DParent.transform.InverseTransformPoint(rightpoint.transform.position);
                Vector2 pointLeft = (Vector2)accurateDraw2DParent.transform.InverseTransformPoint(leftpoint.transform.position);

                GaiaDrawingEnginee.GaiaWall wallMarkObj = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID(curWallMark.Wall.GUID);

                Vector2 faceStartV2 = new Vector2(wallMarkObj.StartingPoint.ToVector3().x, wallMarkObj.StartingPoint.ToVector3().z);
                Vector2 faceEndV2 = new Vector2(wallMarkObj.EndingPoint.ToVector3().x, wallMarkObj.EndingPoint.ToVector3().z);

                // Both lines run from the mark toward its wall: the leftpointS child to the wall
                // start, and the rightpointS child to the wall end.
                SetDoorMarkingLineUI(DoorMarkingLine1, pointRight, faceStartV2, 1, curTapObj.name, display);
                SetDoorMarkingLineUI(DoorMarkingLine2, pointLeft, faceEndV2, 2, curTapObj.name, display);
            }
        }
    }

    /// <summary>
    /// Places, turns, sizes and labels one marking line. num 1 or 2 chooses which length lookup and
    /// label position apply, and name is the tapped object's name, used to look up shown lengths
    /// with the _wall1 and _wall2 suffixes.
    /// </summary>
    private void SetDoorMarkingLineUI(GameObject markingLin, Vector2 startV2, Vector2 Endv2, int num, string name, bool display){
		if (markingLin == null) {
			return;
		}

		ShareMethods.shareMethods.AddLogStrMessage ("SetDoorMarkingLineUI 111");
        // The line is shown and moved to its start before the curTapObj check. With no tapped
        // object, it therefore stays visible at the new start with its previous angle and width.
        markingLin.SetActive(true);
        markingLin.transform.localPosition = startV2;

        float lineAngle = 0;
		if (curTapObj == null) {
			return;
		}
		ShareMethods.shareMethods.AddLogStrMessage ("SetDoorMarkingLineUI 222");
        GameObject leftpoint = ShareMethods.GetSubGameObjectBySubName(curTapObj, "rightpoint");
        GameObject rightpoint = ShareMethods.GetSubGameObjectBySubName(curTapObj, "leftpoint");

		if (leftpoint == null || rightpoint == null) {
			return;
		}

        leftpoint.transform.localPosition = new Vector2(leftpoint.transform.localPosition.x, leftpoint.transform.localPosition.y);
        rightpoint.transform.localPosition = new Vector2(rightpoint.transform.localPosition.x, rightpoint.transform.localPosition.y);

        Vector2 pointRight = (Vector2)accurateDraw2DParent.transform.InverseTransformPoint(leftpoint.transform.position);
        Vector2 pointLeft = (Vector2)accurateDraw2DParent.transform.InverseTransformPoint(rightpoint.transform.position);

		ShareMethods.shareMethods.AddLogStrMessage ("SetDoorMarkingLineUI 333");
		if (num == 1){
            // Line 1 turns from its start toward its end (a door's from the wall's start, a wall mark's
            // from the mark); line 2 from the tapped object toward the wall's end.
            lineAngle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(startV2, Endv2);
        }else{
            lineAngle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(pointRight, Endv2);
        }


        // Lines of 15 units or less are hidden and left unsized, so a 12-unit gap shows no line.
        var lineLength = Vector2.Distance(startV2, Endv2);
        if (lineLength <= 15)
        {
            markingLin.SetActive(false);
            return;
        }

        var newStart = new Vector2(startV2.x * 10, startV2.y * 10);
        var newEnd = new Vector2(Endv2.x * 10, Endv2.y * 10);
        float scaledLineLength = Vector2.Distance(newStart, newEnd);

        // The sprite's child widget gets the line length, truncated to int, as its width.
        markingLin.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, lineAngle + 180));
		if(	markingLin.GetComponent<UISprite>().GetComponentInChildren<UIWidget>() != null){
			markingLin.GetComponent<UISprite>().GetComponentInChildren<UIWidget>().width = (int)lineLength;
		}


		ShareMethods.shareMethods.AddLogStrMessage ("SetDoorMarkingLineUI 444");
		int showLength = 0;

		if (num == 1){
			//取整数为了界面显示有整数
			showLength = ShareMethods.getSetDoorMarkingLine(name + "_wall1");
			if (showLength < 1){
				markingLin.SetActive (false);
			}
		}
		else{
			DoubleFaceAttachment attachment = current.curDoubleFaceAttachment;

			GaiaWall attachedWall = null;
			var windowWidth = 0;
			if (attachment != null){
                if (MeasuredOnFaceWall(curDoubleFaceAttachment)) {
                    attachedWall = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID(curDoubleFaceAttachment.AttachedWallFaceGUID);
                }
                else
                {
                    attachedWall = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID(curDoubleFaceAttachment.AttachedWallBackGUID);
                }
                windowWidth = attachment.Specification.Length;
			}
			else
			{
				attachedWall = curWallMark.Wall;
				windowWidth = curWallMark.Specification.Length;
			}

			var length2 = 0;
			//有显示的长度，在projectview里面 有显示的长度，就直接用了
			//2018 06 26 为了两墙一线的
			if (ShareMethods.currentProgramData.displayWallLengthDic != null &&
				ShareMethods.currentProgramData.displayWallLengthDic.ContainsKey(name + "_wall2"))
			{
				// A length stored under name + _wall2 in displayWallLengthDic is shown as it is.
				length2 = ShareMethods.getSetDoorMarkingLine(name + "_wall2");
				showLength = length2;
			}
			else
			{
				//没传的话，就只能老算法
				if (attachedWall != null) {
					// Without a stored entry, the value is still read through
					// getSetDoorMarkingLine when the wall is found; if the wall is not found, the
					// label shows 0.
					var wallLength = ShareMethods.getWallDisplayLengt (attachedWall.GUID);
					length2 = (wallLength - length2 - windowWidth * 10);
					//取整数为了界面显示有整数
					length2 = ShareMethods.getSetDoorMarkingLine (name + "_wall2");
					showLength = length2;
				}
			}
		}
		ShareMethods.shareMethods.AddLogStrMessage ("SetDoorMarkingLineUI 555");
        //取子UILable
        UILabel evaluate = markingLin.GetComponentInChildren<UILabel>();
        if (evaluate != null)
        {
            evaluate.text = showLength.ToString();
            if (num == 1){
                evaluate.transform.localPosition = new Vector3(lineLength / 2, -30, 0);
                evaluate.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 180));
            }else{
                evaluate.transform.localPosition = new Vector3(lineLength / 2, 30, 0);
            }
        }

        if (markingLin.GetComponent<BoxCollider>() != null)
        {
            // The collider covers the whole line length, is 60 high, and is centred on the
            // midpoint raised by 10.
            markingLin.GetComponent<BoxCollider>().size = new Vector3((int)lineLength, 60, 0);
            markingLin.GetComponent<BoxCollider>().center = new Vector3(lineLength / 2, 10, 0);//UI
        }
		ShareMethods.shareMethods.AddLogStrMessage ("SetDoorMarkingLineUI end");
    }
}
