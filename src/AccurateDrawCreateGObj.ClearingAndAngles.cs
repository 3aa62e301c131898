/*
 * Tears down and resets the drawn floor plan, and provides view and geometry helpers for the
 * selected wall or attachment. Clear2DAnd3DAllGObj walks the engine's rooms, walls, marks,
 * comments, attachments and beams. It destroys each related 2D and 3D GameObject, found by GUID
 * plus a suffix, and drops the GUIDs from the render-tracking collections. SetWallPosScreencenter
 * decides whether the selected wall needs to be brought into view, stores a target in
 * SetWallPosV3, sets isSetWallPos and starts BGViewMoveToPoint, which reads those two fields each
 * frame. The remaining methods measure an attachment's distances to its wall ends, test whether
 * two joined walls meet at about a right angle, and mirror an attachment's 2D object.
 */
using UnityEngine;
using System.Collections;
using GaiaDrawingEnginee.Attachment;
using GaiaDrawingEnginee;
using System.Collections.Generic;
using LitJson;

public partial class AccurateDrawCreateGObj : MonoBehaviour 
{
		/// <summary>
		/// 清除所有2D和3D界面GameObject
		/// </summary>
		public IEnumerator Clear2DAnd3DAllGObj()
		{
				if(FreeDrawRoom.current.firstPointGObj != null)
				{
						Destroy(FreeDrawRoom.current.firstPointGObj);
				}
				foreach(var room in drawingEnginee.Result.Rooms)
				{
						// The room's DTO is deleted first; then its floor, ceiling, walls, wall
						// end points and the attachments on each wall are destroyed.
						ShareMethods.shareMethods.deleteRoomDtoByGaiaRoom(room);
						GameObject FloorObj = ShareMethods.GetFloorGObj(room.GUID);
						Destroy(FloorObj);
						GameObject RoomCeilingObj = GameObject.Find(room.GUID + "_3DCeil");
						Destroy(RoomCeilingObj);
						GameObject RoomFloorObj = GameObject.Find(room.GUID + "_3DFloor");
						Destroy(RoomFloorObj);
						var Walls = room.GetWalls();
						foreach(var wall in Walls)
						{
							 RemoveHasRender(wall.GUID);
							 RemoveHasRender3D(wall.GUID);
							 GameObject wallGobj = ShareMethods.GetSubGameObjectBySubName(accurateDraw2DParent, wall.GUID);
							 Destroy(wallGobj);
							 GameObject StartingPointObj = GameObject.Find(wall.StartingPoint.GUID);
							 Destroy(StartingPointObj);
							 GameObject EndingPointObj = GameObject.Find(wall.EndingPoint.GUID);
							 Destroy(EndingPointObj);
							 RemoveHasRender(wall.StartingPoint.GUID);
							 RemoveHasRender(wall.EndingPoint.GUID);
							GameObject RoomWallObj = ShareMethods.GetWall3DGObjByWallGUID(wall.GUID);
							Destroy(RoomWallObj);
							// These use DestroyImmediate, so the later pass over all double-face
							// attachments no longer finds them with GameObject.Find.
							var DoubleFaceAttachments = wall.GetDoubleFaceAttachments();
							if(DoubleFaceAttachments != null && DoubleFaceAttachments.Count > 0)
							{
									foreach(var DoubleFaceAttachment in DoubleFaceAttachments)
									{
										GameObject DoubleFaceAttachmentObj = GameObject.Find(DoubleFaceAttachment.GUID);
										DestroyImmediate(DoubleFaceAttachmentObj);
										RemoveHasRender(DoubleFaceAttachment.GUID);
									}
							}
						}
				}
				// Ends the frame before the next group, so objects passed to Destroy above are
				// gone by the time later GameObject.Find calls run.
				yield return new WaitForEndOfFrame();
				var wallMarks = drawingEnginee.Result.DataContext.GetWallMarks();
				foreach(var wallMark in wallMarks)
				{
					GameObject wallMarkObj = GameObject.Find(wallMark.GUID + "_3DWallMark");
					DestroyImmediate(wallMarkObj);
					GameObject wallMark2DObj = GameObject.Find(wallMark.GUID);
					DestroyImmediate(wallMark2DObj);
					RemoveHasRender(wallMark.GUID);
					RemoveHasRender3D(wallMark.GUID);
				}
				yield return new WaitForEndOfFrame();
				var FloorMark = drawingEnginee.Result.DataContext.GetRoomFloorMarks();
				foreach(var floorMark in FloorMark)
				{
					GameObject floorMarkObj = GameObject.Find(floorMark.GUID + "_3DFloorMark");
					Destroy(floorMarkObj);
					RemoveHasRender3D(floorMark.GUID);
					GameObject floorMark2DObj = GameObject.Find(floorMark.GUID);
					Destroy(floorMark2DObj);
					RemoveHasRender(floorMark.GUID);
				}
				yield return new WaitForEndOfFrame();
				// A comment has three scene objects (input, anchor and marking line), all tracked
				// under the same GUID.
				var comments = drawingEnginee.Result.DataContext.GetComments();
				foreach(var comment in comments)
				{
					GameObject commentObj = GameObject.Find(comment.GUID + "_2DInput");
					Destroy(commentObj);
					RemoveHasRender(comment.GUID);
					GameObject commenAnchortObj = GameObject.Find(comment.GUID + "_2DAnchor");
					Destroy(commenAnchortObj);
					RemoveHasRender(comment.GUID);
					GameObject biaoZhuLineObj = GameObject.Find(comment.GUID + "_2DBiaoZhuLine");
					Destroy(biaoZhuLineObj);
					RemoveHasRender(comment.GUID);
				}
				yield return new WaitForEndOfFrame();
				var doubleFace = drawingEnginee.Result.DataContext.GetDoubleFaceAttachments();
				foreach(var doubleface in doubleFace)
				{
						GameObject doubleFaceObj = GameObject.Find(doubleface.GUID);
						Destroy(doubleFaceObj);
						RemoveHasRender(doubleface.GUID);
						GameObject doubleFaceobj3D = GameObject.Find(doubleface.GUID + "_3D");
						Destroy(doubleFaceobj3D);
						// Door openings carry three extra 3D pieces named with the suffixes "_3D1"
						// to "_3D3", on top of the "_3D" object.
						if(doubleface.Type == AttachmentType.DoorOpening)
						{
								GameObject doubleFaceobj3D1 = GameObject.Find(doubleface.GUID + "_3D1");
								Destroy(doubleFaceobj3D1);
								GameObject doubleFaceobj3D2 = GameObject.Find(doubleface.GUID + "_3D2");
								Destroy(doubleFaceobj3D2);
								GameObject doubleFaceobj3D3 = GameObject.Find(doubleface.GUID + "_3D3");
								Destroy(doubleFaceobj3D3);
						}
						RemoveHasRender3D(doubleface.GUID);
				}
				yield return new WaitForEndOfFrame();
				var beams = drawingEnginee.Result.DataContext.GetBeams();
				foreach(var beam in beams)
				{
						GameObject beam3DObj = GameObject.Find(beam.GUID + "_3DBeam");
						Destroy(beam3DObj);
						RemoveHasRender3D(beam.GUID);
				}
				yield return new WaitForEndOfFrame();
				// Once every data-driven pass is done, the entrance door and closure objects are
				// cleared and the mark and door-line display methods run.
				AccurateDrawRoom.current.clearEntranceDoor();
				clearBiHeGObj();
				my2DfloorMarkWallDisplay();
				my3DfloorMarkWallDisplay();
				SetDoorMarkingLineDisplay();
				// The tracking collections are emptied last, so any later render pass treats every
				// GUID as not yet drawn.
				mHasRenderGUID.Clear();
				mHasRenderGUID_3D.Clear();
		}

		/// <summary>
		/// 重置绘制设置，恢复默认状态
		/// </summary>
		public void ResetAccurateSettings()
		{
				FreeDrawRoom.current.haveFirstPoint = false;
				FreeDrawRoom.current.haveSecondPoint = false;
				AccurateDrawRoom.current.helpCurTap = 0;
				AccurateDrawRoom.current.canMoveDoor = false;
				AccurateDrawRoom.current.isFreeDrawHelp = false;
				AccurateDrawRoom.current.isHelp = false;
				var result = drawingEnginee.ClearRecourses();
		}
		
		/// <summary>
		/// 返回墙体左右两侧距离
		/// </summary>
		/// <param name="Leftdistance">Leftdistance.</param>
		/// <param name="Rightdistance">Rightdistance.</param>
		public void Returnleftandrightdistance(out int Leftdistance,out int Rightdistance)
		{
				int leftDistance = 0,rightDistance = 0;
				if(curDoubleFaceAttachment != null && curTapObj != null)
				{
						if(curDoubleFaceAttachment.Type != AttachmentType.DrawingLine && curDoubleFaceAttachment.AttachedWallBackGUID == null)
						{
							Leftdistance = leftDistance;
							Rightdistance = rightDistance;
							return;
						}
						// Drawing lines, bay windows and closing flange walls are measured against
						// the wall they sit on. Every other type goes through the back-wall branch
						// below.
						if(curDoubleFaceAttachment.Type == AttachmentType.DrawingLine || curDoubleFaceAttachment.Type == AttachmentType.BayWindow || curDoubleFaceAttachment.Type == AttachmentType.ClosingFalngWall)
						{
								GameObject curTapRightPointObj = ShareMethods.GetSubGameObjectBySubName(curTapObj,"rightpoint");
								GameObject curTapLeftPointObj = ShareMethods.GetSubGameObjectBySubName(curTapObj,"leftpoint");
							curTapRightPointObj.transform.localPosition = new Vector2(curTapRightPointObj.transform.localPosition.x,curTapRightPointObj.transform.localPosition.y);
							curTapLeftPointObj.transform.localPosition = new Vector2(curTapLeftPointObj.transform.localPosition.x,curTapLeftPointObj.transform.localPosition.y);
								// The end points are converted into accurateDraw2DParent's local
								// space, the same 2D space as the wall's (x, z) coordinates.
								Vector2 lefPointV2 = current.accurateDraw2DParent.transform.InverseTransformPoint(curTapLeftPointObj.transform.position);
							Vector2 rightPointV2 = current.accurateDraw2DParent.transform.InverseTransformPoint(curTapRightPointObj.transform.position);
								var AttachedWall = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID(curDoubleFaceAttachment.AttachedWallFaceGUID);
								if(AttachedWall != null)
								{
										Vector2 AttachedWallStartingPoint = new Vector2(AttachedWall.StartingPoint.ToVector3().x,AttachedWall.StartingPoint.ToVector3().z);
										Vector2 AttachedWallEndingPoint = new Vector2(AttachedWall.EndingPoint.ToVector3().x,AttachedWall.EndingPoint.ToVector3().z);
										// leftDistance runs from the wall start to "rightpoint",
										// and rightDistance from "leftpoint" to the wall end.
										// Example: wall start (0,0) and rightpoint at (120.7,0)
										// gives 120.
										leftDistance = (int)Vector2.Distance(AttachedWallStartingPoint,rightPointV2);
										rightDistance = (int)Vector2.Distance(lefPointV2,AttachedWallEndingPoint);
								}
						}
						else
						{
								GameObject curTapRightPointObj = ShareMethods.GetSubGameObjectBySubName(curTapObj,"rightpoint");
								GameObject curTapLeftPointObj = ShareMethods.GetSubGameObjectBySubName(curTapObj,"leftpoint");
								Vector2 rightPoint = (Vector2)curTapRightPointObj.transform.localPosition;
								Vector2 leftPoint = (Vector2)curTapLeftPointObj.transform.localPosition;
								// Both end points are shifted down by the attachment width to
								// reach the wall's other face. Their world positions are read, and
								// then the saved local positions are restored.
								curTapRightPointObj.transform.localPosition = new Vector2 (curTapRightPointObj.transform.localPosition.x,curTapRightPointObj.transform.localPosition.y - curDoubleFaceAttachment.Specification.Width);
								curTapLeftPointObj.transform.localPosition = new Vector2(curTapLeftPointObj.transform.localPosition.x,curTapLeftPointObj.transform.localPosition.y - curDoubleFaceAttachment.Specification.Width);
								// In this branch the names cross over: lefPointV2 is read from the
								// "rightpoint" child and rightPointV2 from the "leftpoint" child.
								Vector2 lefPointV2 = current.accurateDraw2DParent.transform.InverseTransformPoint(curTapRightPointObj.transform.position);
								Vector2 rightPointV2 = current.accurateDraw2DParent.transform.InverseTransformPoint(curTapLeftPointObj.transform.position);
								curTapRightPointObj.transform.localPosition = rightPoint;
								curTapLeftPointObj.transform.localPosition = leftPoint;
								GaiaWall BackAttachedWall = null;
								// Only a back wall GUID longer than 5 characters is looked up. The
								// distances stay 0 when that wall is not found.
								if(curDoubleFaceAttachment.AttachedWallBackGUID != null && curDoubleFaceAttachment.AttachedWallBackGUID.Length > 5)
								{
										BackAttachedWall = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID(curDoubleFaceAttachment.AttachedWallBackGUID);
										if(BackAttachedWall != null)
										{
												Vector2 BackAttachedWallStartingPoint = new Vector2(BackAttachedWall.StartingPoint.ToVector3().x,BackAttachedWall.StartingPoint.ToVector3().z);
												Vector2 BackAttachedWallEndingPoint = new Vector2(BackAttachedWall.EndingPoint.ToVector3().x,BackAttachedWall.EndingPoint.ToVector3().z);
												leftDistance = (int)Vector2.Distance(BackAttachedWallStartingPoint,rightPointV2);
												rightDistance = (int)Vector2.Distance(lefPointV2,BackAttachedWallEndingPoint);
										}
								}
						}
				}
				Leftdistance = leftDistance;
				Rightdistance = rightDistance;
		}

		/// <summary>
		/// json is deserialized as a PopViewRectDto (X, Y, Width, Height), the popup's rectangle.
		/// The wall comes from weldefenGObj's name, or else from the current wall mark. If neither
		/// gives a wall, or its end points are missing, the method does nothing.
		/// </summary>
		public void SetWallPosScreencenter(string json)
		{
			// needSetWallPos is true when the wall's midpoint lies under the popup, or when either
			// end point is off screen.
			bool needSetWallPos = false;//判断是否需要设置墙体位置，如果墙体两端点已经在可见区域则false，否则为true
			RoomWallDto room = ShareMethods.GetWallDataByGUID(DrawRoomScript.drawRoomScript.weldefenGObj.name);
			if(room == null && current.curWallMark != null)
			{
				room = ShareMethods.GetWallDataByGUID(current.curWallMark.Wall.GUID);
			}
			Vector2 CenterV2 = Vector2.zero;
			if(room != null)
			{
			RoomPointDto startPoint = null,endPoint = null;
			ShareMethods.GetWallBeginAndEndPoint(room,out startPoint,out endPoint);
			if(startPoint != null && endPoint != null)
			{
				PopViewRectDto popView = JsonMapper.ToObject<PopViewRectDto>(json);
				Rect PopArea = new Rect(popView.X,popView.Y,popView.Width,popView.Height);
				Vector2 centerV2 = new Vector2(startPoint.x,startPoint.y);
				Vector2 centerV3 = new Vector2(endPoint.x,endPoint.y);
				CenterV2 = DrawRoomScript.drawRoomScript.shareMathD.GetCenterPoint(centerV2,centerV3);
				// A temporary child of accurateDraw2DParent converts the wall-space midpoint into
				// a world position for the camera.
				GameObject tempCenterObj = new GameObject();
				tempCenterObj.name = "temp";
				tempCenterObj.transform.parent = accurateDraw2DParent.transform;
				tempCenterObj.transform.localPosition = CenterV2;
				Vector2 viewportCenterV2 = GlobalObject.camera2D.WorldToScreenPoint(tempCenterObj.transform.position);
				// The screen position is halved and y is flipped against 768, so it can be
				// compared with rectangles whose origin is top-left. Example: screen (1024, 600)
				// becomes (512, 300) and then (512, 468).
				viewportCenterV2 = viewportCenterV2/2;
				viewportCenterV2 = new Vector2(viewportCenterV2.x,768-viewportCenterV2.y);
				if(PopArea.Contains(viewportCenterV2))
				{
						needSetWallPos = true;
				}
				else
				{
						// The end points are tested against a 1024×768 rectangle only when the
						// midpoint is clear of the popup.
						Rect ScreenInfoArea = new Rect(0,0,1024,768);
						tempCenterObj.transform.localPosition = centerV2;
						Vector2 viewportCenterStartPointV2 = GlobalObject.camera2D.WorldToScreenPoint(tempCenterObj.transform.position);
						viewportCenterStartPointV2 = viewportCenterStartPointV2/2;
						viewportCenterStartPointV2 = new Vector2(viewportCenterStartPointV2.x,768-viewportCenterStartPointV2.y);
						if(!ScreenInfoArea.Contains(viewportCenterStartPointV2))
						{
							needSetWallPos = true;
						}
						else
						{
							tempCenterObj.transform.localPosition = centerV3;
							Vector2 viewportCenterEndPointV2 = GlobalObject.camera2D.WorldToScreenPoint(tempCenterObj.transform.position);
							viewportCenterEndPointV2 = viewportCenterEndPointV2/2;
							viewportCenterEndPointV2 = new Vector2(viewportCenterEndPointV2.x,768-viewportCenterEndPointV2.y);
							if(!ScreenInfoArea.Contains(viewportCenterEndPointV2))
							{
								needSetWallPos = true;
							}
						}
				}
				Destroy(tempCenterObj);
			}
			}
			// A ray is cast from the screen centre over at most 100 units. The view is panned
			// using each hit on the object named "BG".
			if(needSetWallPos)
			{
				var width = Screen.width / 2;  
				var height = Screen.height / 2;  
				Vector2 mousePos = new Vector2(width, height);  
				Ray ray = GlobalObject.camera2D.ScreenPointToRay(mousePos);  
				RaycastHit[] hits = Physics.RaycastAll(ray,100);   
				foreach (RaycastHit hit in hits)  
				{   
					if(hit.transform.name == "BG")
					{
						// The point on "BG" under the screen centre, in the 2D camera's local
						// space.
						Vector3 pointVector3 = GlobalObject.camera2D.transform.InverseTransformPoint(hit.point);
						GameObject tempCenterObj = new GameObject();
						tempCenterObj.name = "temp";
						tempCenterObj.transform.parent = accurateDraw2DParent.transform;
						tempCenterObj.transform.localPosition = CenterV2;
						// Reparenting keeps the world position, so after this localPosition holds
						// the wall midpoint in the camera's local space.
						tempCenterObj.transform.parent = GlobalObject.camera2D.transform;
						Vector3 worldPos = tempCenterObj.transform.localPosition;
						Destroy(tempCenterObj);
						// The offset from the screen-centre point to the wall midpoint is
						// subtracted from the anchor's position to get the pan target.
						Vector3 offset = worldPos - pointVector3;
						Vector3 finalyPos = GlobalObject.houseAnchor.transform.localPosition - offset;
						SetWallPosV3 = finalyPos;
						isSetWallPos = true;
						StartCoroutine(current.BGViewMoveToPoint());
					}
				}  
			}
		}

		/// <summary>
		/// Runs until the anchor equals SetWallPosV3 under Vector3's approximate ==, or until
		/// isSetWallPos is cleared.
		/// </summary>
		public IEnumerator BGViewMoveToPoint()
		{
				while(GlobalObject.houseAnchor.transform.localPosition != SetWallPosV3 && isSetWallPos)
				{
						// MoveTowards limits a step to 2000*deltaTime, and Lerp at 0.7 keeps 70%
						// of that step. At 60 fps that is about 33.3×0.7 ≈ 23.3 units per frame.
						// Within one step of the target, each frame closes 70% of the remaining
						// gap.
						Vector3 pos = Vector3.Lerp(GlobalObject.houseAnchor.transform.localPosition,Vector3.MoveTowards(GlobalObject.houseAnchor.transform.localPosition,SetWallPosV3,2000 * Time.deltaTime),0.7F);
						GlobalObject.houseAnchor.transform.localPosition = pos;
						// Waits one frame before the next step.
						yield return 0;
				}
		}

		/// <summary>
		/// Chooses the three points of a corner from the wall end nearest createV2, using the
		/// wall's (x, z) coordinates. Neighbouring walls in every room are matched by exact
		/// end-point equality.
		/// </summary>
		public void JudgeWhetherItIsRightAngle(GaiaWall wall,Vector2 createV2)
		{
				float StartingPointV2Distance = Vector2.Distance(createV2,new Vector2(wall.StartingPoint.ToVector3().x,wall.StartingPoint.ToVector3().z));
				float EndingPointV2Distance = Vector2.Distance(createV2,new Vector2(wall.EndingPoint.ToVector3().x,wall.EndingPoint.ToVector3().z));
				Vector2 BeginPoint = new Vector2();
				Vector2 CenterPoint = new Vector2();
				Vector2 EndPoint = new Vector2();
				//如果墙体终点距离最近
				if(StartingPointV2Distance > EndingPointV2Distance)
				{
						BeginPoint = new Vector2(wall.EndingPoint.ToVector3().x,wall.EndingPoint.ToVector3().z);
						CenterPoint = new Vector2(wall.StartingPoint.ToVector3().x,wall.StartingPoint.ToVector3().z);
						foreach(var room in drawingEnginee.Result.Rooms)
						{
								var Walls = room.GetWalls();
								foreach(var thisWall in Walls)
								{
										if(thisWall.StartingPoint.ToVector3() == wall.EndingPoint.ToVector3())
										{
												EndPoint = new Vector2(thisWall.EndingPoint.ToVector3().x,thisWall.EndingPoint.ToVector3().z);
										}
								}
						}
				}
				else//如果墙体起点距离最近
				{
						BeginPoint = new Vector2(wall.StartingPoint.ToVector3().x,wall.StartingPoint.ToVector3().z);
						EndPoint = new Vector2(wall.EndingPoint.ToVector3().x,wall.EndingPoint.ToVector3().z);
						foreach(var room in drawingEnginee.Result.Rooms)
						{
								var Walls = room.GetWalls();
								foreach(var thisWall in Walls)
								{
										if(thisWall.EndingPoint.ToVector3() == wall.StartingPoint.ToVector3())
										{
												CenterPoint = new Vector2(thisWall.StartingPoint.ToVector3().x,thisWall.StartingPoint.ToVector3().z);
										}
								}
						}
				}
		}

		/// <summary>
		/// LastWall is the neighbour found by end-point matching. Because later matches overwrite
		/// earlier ones, it is the last match across all rooms. If there is no match, LastWall
		/// stays null and the missing point stays (0,0).
		/// </summary>
		public void JudgeWhetherTheTwoWallsAreRightAngles(GaiaWall wall,Vector2 createV2,out GaiaWall LastWall,out bool RightAngles)
		{
				LastWall = null;
				float StartingPointV2Distance = Vector2.Distance(createV2,new Vector2(wall.StartingPoint.ToVector3().x,wall.StartingPoint.ToVector3().z));
				float EndingPointV2Distance = Vector2.Distance(createV2,new Vector2(wall.EndingPoint.ToVector3().x,wall.EndingPoint.ToVector3().z));
				Vector2 BeginPoint = new Vector2();
				Vector2 CenterPoint = new Vector2();
				Vector2 EndPoint = new Vector2();
				//如果墙体终点距离最近
				if(StartingPointV2Distance > EndingPointV2Distance)
				{
						BeginPoint = new Vector2(wall.EndingPoint.ToVector3().x,wall.EndingPoint.ToVector3().z);
						CenterPoint = new Vector2(wall.StartingPoint.ToVector3().x,wall.StartingPoint.ToVector3().z);
						
						foreach(var room in drawingEnginee.Result.Rooms)
						{
								var Walls = room.GetWalls();
								foreach(var thisWall in Walls)
								{
										if(thisWall.StartingPoint.ToVector3() == wall.EndingPoint.ToVector3())
										{
												EndPoint = new Vector2(thisWall.EndingPoint.ToVector3().x,thisWall.EndingPoint.ToVector3().z);
												LastWall = thisWall;
										}
								}
						}

				}
				else//如果墙体起点距离最近
				{
						BeginPoint = new Vector2(wall.StartingPoint.ToVector3().x,wall.StartingPoint.ToVector3().z);
						EndPoint = new Vector2(wall.EndingPoint.ToVector3().x,wall.EndingPoint.ToVector3().z);
						foreach(var room in drawingEnginee.Result.Rooms)
						{
								var Walls = room.GetWalls();
								foreach(var thisWall in Walls)
								{
										if(thisWall.EndingPoint.ToVector3() == wall.StartingPoint.ToVector3())
										{
												CenterPoint = new Vector2(thisWall.StartingPoint.ToVector3().x,thisWall.StartingPoint.ToVector3().z);
												LastWall = thisWall;
										}
								}
						}
				}
				float Angle = DrawRoomScript.drawRoomScript.shareMathD.Angle(BeginPoint,CenterPoint,EndPoint);
				// Bounds are exclusive: a result of exactly 89 or 91 gives false.
				if(Angle < 91 &&  Angle > 89)
				{
						RightAngles = true;
				}
				else
				{
						RightAngles = false;
				}
		}

		//镜像双面附件
		public void MirrorDoubleFaceAttachment(bool mirrorX,bool mirrorZ,GameObject attachmentGobj,Specification3 specification,bool isFace)
		{
				if(attachmentGobj == null || specification == null)
						return;
				int XNum = 1;
				if(mirrorX)
				{
						XNum = -1;
				}
				int ZNum = 1;
				if(mirrorZ)
				{
						ZNum = -1;
				}
				attachmentGobj.transform.localScale = new Vector3(XNum,ZNum,1);
				GameObject RightPointGObj = ShareMethods.GetSubGameObjectBySubName(attachmentGobj,"rightpoint");
				GameObject LeftPointGObj = ShareMethods.GetSubGameObjectBySubName(attachmentGobj,"leftpoint");
				GameObject ClosingFalngPointGObj = ShareMethods.GetSubGameObjectBySubName(attachmentGobj,"ClosingFalngPoint");
				// Z-mirroring puts both points at y = -Width. Example: Length 90 and Width 24
				// gives rightpoint (45,-24,0) and leftpoint (-45,-24,0). "ClosingFalngPoint" goes
				// to the origin.
				if(!mirrorX && mirrorZ)
				{
						if(RightPointGObj != null)
						{
								RightPointGObj.transform.localPosition = new Vector3(specification.Length/2,-specification.Width,0);
						}
						if(LeftPointGObj != null)
						{
								LeftPointGObj.transform.localPosition = new Vector3(-specification.Length/2,-specification.Width,0);
						}
						if(ClosingFalngPointGObj != null)
						{
								ClosingFalngPointGObj.transform.localPosition = new Vector3(0,0,0);
						}
				}
				else if(mirrorX && mirrorZ)
				{
						if(RightPointGObj != null)
						{
								RightPointGObj.transform.localPosition = new Vector3(-specification.Length/2,-specification.Width,0);
						}
						if(LeftPointGObj != null)
						{
								LeftPointGObj.transform.localPosition = new Vector3(specification.Length/2,-specification.Width,0);
						}
						if(ClosingFalngPointGObj != null)
						{
								ClosingFalngPointGObj.transform.localPosition = new Vector3(0,0,0);
						}
				}
				else if(mirrorX && !mirrorZ)
				{
						if(RightPointGObj != null)
						{
								RightPointGObj.transform.localPosition = new Vector3(-specification.Length/2,RightPointGObj.transform.localPosition.y,0);
						}
						if(LeftPointGObj != null)
						{
								LeftPointGObj.transform.localPosition = new Vector3(specification.Length/2,LeftPointGObj.transform.localPosition.y,0);
						}
				}
		}
}
