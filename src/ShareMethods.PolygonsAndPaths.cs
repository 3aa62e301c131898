using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using GaiaDrawingEnginee;
using UnityEngine.Networking;
using System.Security.Cryptography.X509Certificates;	
using System.IO;




public partial class ShareMethods : MonoBehaviour {

	/// <summary>
	/// Moves the given door, window and hole objects under the first 3D wall whose name contains
	/// _wallName. It then re-runs wall snapping on their 2D counterparts. If no wall name matches,
	/// nothing is moved.
	/// </summary>
	public static void EndRefreshDoorAndWinTo3D(string _wallName,List<GameObject> allwallChilds)
	{
		shareMethods.AddLogStrMessage("EndRefreshDoorAndWinTo3D begin!");

		GameObject linkedWall=null;
		for (int i=0;i<CHouse3D.all3DWallParent.Count;i++)
		{
			GameObject temWallObj=CHouse3D.all3DWallParent[i];
			if (temWallObj.name.Contains(_wallName))
			{
				linkedWall=temWallObj;
				break;
			}
		}
		if (linkedWall!=null)
		{
			if (allwallChilds!=null)
			{
				if (allwallChilds.Count>0)
				{
					for (int i=0;i<allwallChilds.Count;i++)
					{
						GameObject tempWin=allwallChilds[i];
						if (tempWin==null)
						{
							continue;
						}
						int deleteTempWin=0;

						RoomWallWindowDto curWin=searchWindowFromData(tempWin.name);
						if (curWin!=null)
						{
							deleteTempWin=curWin.DeleteStatus;
						}
						
						RoomWallDoorDto curDoor=searchDoorFromData(tempWin.name);
						if (curDoor!=null)
						{
							deleteTempWin=curDoor.DeleteStatus;
						}
						
						// Window, door and hole data are checked in that order. A later match
						// overwrites DeleteStatus, so a hole entry decides over a door, and a door
						// over a window.
						RoomWallHoleDto curHole=searchHoleFromData(tempWin.name);
						if (curHole!=null)
						{
							deleteTempWin=curHole.DeleteStatus;
						}
						if (deleteTempWin==1)
						{
							continue;
						}
						
						tempWin.transform.parent=linkedWall.transform;
						GameObject tempOtherObj=GetWinAndDoor2DGObj(tempWin.name);
						if (tempOtherObj!=null)
						{
							FurnitureInfo3D tempInfo3d=tempOtherObj.GetComponent<FurnitureInfo3D>();
							if (tempInfo3d!=null)
							{
								// myType is mapped to the snapping mode: 2 to 1, 1 to 0, 3 to 2.
								// Any other type is reparented but not snapped.
								if (tempInfo3d.myType==2)
								{
									CHouse2D.cHouse2D.CheckDoorOrWinAdsorptionWall(tempOtherObj,1);
								}
								else if (tempInfo3d.myType==1)
								{
									CHouse2D.cHouse2D.CheckDoorOrWinAdsorptionWall(tempOtherObj,0);
								}
								else if (tempInfo3d.myType==3)
								{
									CHouse2D.cHouse2D.CheckDoorOrWinAdsorptionWall(tempOtherObj,2);
								}
							}
						}
					}
				}
			}
		}
		shareMethods.AddLogStrMessage("EndRefreshDoorAndWinTo3D end!");
	}

	/// <summary>
	/// _wall takes priority over GUID. The GUID lookup skips deleted walls. The angle is 0 when
	/// neither gives both endpoints.
	/// </summary>
	public static  float  GetWallAngle(RoomWallDto _wall,string GUID = null)
	{
        shareMethods.AddDiagnosisLogStrMessage("GetWallAngle");

        float _angle = 0;
		RoomPointDto bePointDto=null;
		RoomPointDto enDPointDto=null;

		if (_wall!=null)
		{
			//计算角度
            shareMethods.AddDiagnosisLogStrMessage("GetWallAngle 11");
            ShareMethods.GetWallBeginAndEndPoint(_wall, out bePointDto, out enDPointDto );
		}
		else if (GUID!=null)
		{
            shareMethods.AddDiagnosisLogStrMessage("GetWallAngle 22");
            foreach (RoomWallDto temp in currentProgramData.WallList)
			{
				if (temp.DeleteStatus==1)
				{
					continue;
				}
				if (temp.gUID==GUID)
				{
					ShareMethods.GetWallBeginAndEndPoint(temp,out bePointDto,out enDPointDto );
					break;
				}
			}
		}
		if (bePointDto!=null&&enDPointDto!=null)
		{
            shareMethods.AddDiagnosisLogStrMessage("GetWallAngle 33");

            _angle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(new Vector2((float)bePointDto.x, (float)bePointDto.y), new Vector2((float)enDPointDto.x, (float)enDPointDto.y));
        }
		return _angle;
	}

	public static bool WhetherTheEnclosedArea(RoomPointDto beginPoint,RoomPointDto nextPoint)
	{
        shareMethods.AddDiagnosisLogStrMessage("WhetherTheEnclosedArea");

        List<RoomWallDto> beWalls = null;

		List<RoomWallDto> enDWalls = null;

		ShareMethods.GetWallsByPoint(nextPoint,out beWalls,out enDWalls);
        if (beWalls.Count == 1)
        {
            RoomPointDto beConPointDto = null;

            RoomPointDto enDConPointDto = null;

            ShareMethods.GetWallBeginAndEndPoint(beWalls[0], out beConPointDto, out enDConPointDto);

            WhetherTheEnclosedArea(beginPoint, enDConPointDto);
            if (beginPoint.gUID == nextPoint.gUID)
            {
                return false;
            }
        }
        else if (beWalls.Count > 1)
        {
            return true;
        }
        shareMethods.AddDiagnosisLogStrMessage("WhetherTheEnclosedArea 11");
        if (enDWalls.Count == 1)
        {
            RoomPointDto beConPointDto = null;

            RoomPointDto enDConPointDto = null;

            ShareMethods.GetWallBeginAndEndPoint(enDWalls[0], out beConPointDto, out enDConPointDto);

            WhetherTheEnclosedArea(beginPoint, beConPointDto);
            if (beginPoint.gUID == nextPoint.gUID)
            {
                return false;
            }
        }
        else if (enDWalls.Count > 1)
        {
            return true;
        }
        shareMethods.AddDiagnosisLogStrMessage("WhetherTheEnclosedArea 22");

        return true;
    }

	/// <summary>
	/// When points is non-empty, only points are compared and walls are ignored. It is true only
	/// when every entry matched a live room point and the counts match the room's GUID list length.
	/// A deleted entry in points is skipped but still counted in points.Count. So any deleted entry
	/// makes the result false.
	/// </summary>
	public static bool WhetherTheCurrentRoom(List<RoomPointDto> points,List<RoomWallDto> walls,RoomDto room)
    {
        shareMethods.AddDiagnosisLogStrMessage("WhetherTheCurrentRoom");
        if (points != null && points.Count > 0)
		{
            int isRoom = 0;
            foreach (RoomPointDto item in points)
            {
                if (item.DeleteStatus == 1)
                {
                    continue;
                }
                foreach (string roomItem in room.PointGUIDList)
                {
                    RoomPointDto tempPoint = GetPointDataByGUID(roomItem);
                    if (tempPoint == null || tempPoint.DeleteStatus == 1)
                    {
                        continue;
                    }
                    if (item.gUID == tempPoint.gUID)
                    {
                        isRoom++;
                    }
                }
            }
            if (isRoom == points.Count && points.Count == room.PointGUIDList.Count)
            {
                return true;
            }
            else
            {
                return false;
            }

        }
        shareMethods.AddDiagnosisLogStrMessage("WhetherTheCurrentRoom 11");

        if ((object)walls != null && walls.Count > 0)
        {
            int isRoom = 0;
            foreach (RoomWallDto item in walls)
            {
                if (item.DeleteStatus == 1)
                {
                    continue;
                }

                foreach (string roomItem in room.WallGUIDList)
                {
                    RoomWallDto tempWall = ShareMethods.GetWallDataByGUID(roomItem);
                    if (tempWall.DeleteStatus == 1)
                    {
                        continue;
                    }
                    if (item.gUID == tempWall.gUID)
                    {
                        isRoom++;
                    }
                }
            }
            if (isRoom == walls.Count&&walls.Count==room.WallGUIDList.Count)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        return false;
	}

	/// <summary>
	/// Centres the house anchor on the bounding box of the live points and scales it to fit. A null
	/// list falls back to every point in the program data. With no live points, the anchor is left
	/// untouched.
	/// </summary>
	public static void Goto3DSetHouseCenterPoint(List<RoomPointDto> pointList)
	{
		shareMethods.AddLogStrMessage("Goto3DSetHouseCenterPoint");
		// -1.111111e6f marks a bound not yet set. A real coordinate equal to this value would be
		// treated as unset.
		float minX=-1.111111e6f;
		float maxX=-1.111111e6f;
		float minz=-1.111111e6f;
		float maxz=-1.111111e6f;
		if (pointList==null)
		{
			pointList = currentProgramData.PointList;
		}
		bool exhitPoint=false;
		foreach (RoomPointDto point in pointList)
		{
			if (point.DeleteStatus==1)
			{
				continue;
			}
			exhitPoint=true;
			if (minX==-1.111111e6f||minX>point.x)
			{
				minX=(float)point.x;
			}
			if (maxX==-1.111111e6f||maxX<point.x)
			{
				maxX=(float)point.x;
			}
			if (minz==-1.111111e6f||minz>point.y)
			{
				minz=(float)point.y;
			}
			
			if (maxz==-1.111111e6f||maxz<point.y)
			{
				maxz=(float)point.y;
			}
		}
		shareMethods.AddLogStrMessage("Goto3DSetHouseCenterPoint 11");
		if (exhitPoint==true)
		{
			float houseScale=1;
			Vector2 v1=new Vector2(minX,minz);
			Vector2 v2=new Vector2(maxX,maxz);
			// The diagonal of the bounding box sets the scale. On mobile it is fitted to 700
			// units, elsewhere to the screen height. For a box from (0,0) to (3000,4000) on
			// mobile: diagonal 5000, scale 700/5000 = 0.14. A zero diagonal from a single point
			// keeps scale 1.
			float temDis=Vector2.Distance(v1,v2);
			
			if (temDis==0)
			{
				houseScale=1;
			}
			else
			{
				if (Application.platform==RuntimePlatform.IPhonePlayer||Application.platform==RuntimePlatform.Android)
				{
					houseScale = 700f / temDis;
				}
				else
				{
				 	houseScale = Screen.height / temDis;
				}

			}
			// The anchor moves opposite to the scaled box centre, while its own z is kept. With
			// the numbers above, the box centre (1500,2000) gives a position of (-210,-280).
			Vector3 v3=new Vector3(-(minX + maxX) / 2 * houseScale,-(minz + maxz) / 2 * houseScale, GlobalObject.houseAnchor.transform.localPosition.z);;
			
			GlobalObject.houseAnchor.transform.localPosition=v3;
			GlobalObject.houseAnchor.transform.localScale=new Vector3(houseScale,houseScale,houseScale);
            DrawRoomScript.drawRoomScript.curScaleSize=houseScale;
		}
	}

	/// <summary>
	/// Keeps GUID order and drops unknown or deleted points, so the result can be shorter than the
	/// input.
	/// </summary>
	public static List<Vector2> ReturnRoomPointDto(List<string> pointGUIDs)
	{
        shareMethods.AddDiagnosisLogStrMessage("ReturnRoomPointDto");

        List<Vector2> temPoints = new List<Vector2>();
		foreach (string pointGUID in pointGUIDs)
		{
			RoomPointDto point=GetPointDataByGUID(pointGUID);
			if (point==null||point.DeleteStatus==1)
			{
				continue;
			}
            temPoints.Add(new Vector2((float)point.x, (float)point.y));
        }
		return temPoints;
	}
	
	public static bool TriangleInPolygonOuter(List<string> wallList,Vector2 p1)
    {
        return TriangleInPolygonOuterOther(wallList, p1);
	}

    /// <summary>
    /// Returns true when cPoint is outside the closed polygon. The last point links back to the
    /// first. An IsPointInLine result of 0 counts a crossing. A result of 2 forces the count to 1,
    /// so a point on an edge reads as inside. An empty list gives count 0, which reads as outside.
    /// </summary>
    public static bool isInPolygonOuterByVecs(List<Vector2> points, Vector2 cPoint)
    {
        shareMethods.AddDiagnosisLogStrMessage("isInPolygonOuterByVecs");

        int listCount = 0;
        for (int i = 0; i < points.Count; i++)
        {
            Vector2 A = points[i];
            Vector2 B;
            B = new Vector2();

            if (i == points.Count - 1)
            {
                B = points[0];
            }
            else
            {
                B = points[i + 1];
            }
            if (DrawRoomScript.drawRoomScript.shareMathD.IsPointInLine(cPoint.x, cPoint.y, A.x, A.y, B.x, B.y) == 0)
            {
                listCount++;
            }
            else if (DrawRoomScript.drawRoomScript.shareMathD.IsPointInLine(cPoint.x, cPoint.y, A.x, A.y, B.x, B.y) == 2)
            {
                listCount = 1;
                break;
            }
        }
        shareMethods.AddDiagnosisLogStrMessage("isInPolygonOuterByVecs 11");

        // Even crossing count means outside. For example, two crossings return true and one
        // returns false.
        if (listCount % 2 == 0)
        {
            //polygon外部
            return true;
        }
        else
        {
            listCount = 0;
            //polygon内部
            return false;
        }
    }

    /// <summary>
    /// Returns false (inside) when either the x-ray test or the y-ray test reports inside. A point
    /// therefore counts as outside only when both agree it is outside.
    /// </summary>
    public static bool TriangleInPolygonOuterOther(List<string> wallList, Vector2 p1)
    {
        shareMethods.AddDiagnosisLogStrMessage("TriangleInPolygonOuterOther p1 = " + p1);

        shareMethods.AddDiagnosisLogStrMessage("TriangleInPolygonOuterOther 11");

        if (GuidelinesRay_X(wallList, p1) == true || GuidelinesRay_Y(wallList, p1) == true)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Each live wall adds its begin point, then its end point, then the interior samples of an arc
    /// wall. The result is one flat list in wall-list order, which goes to the shareMathD test.
    /// </summary>
    public static bool TriangleInPolygonOuterOtherV2(List<string> wallList, Vector2 p1)
    {
        shareMethods.AddDiagnosisLogStrMessage("TriangleInPolygonOuterOther p1 = " + p1);

        List<Vector2> points = new List<Vector2>();

           foreach (string pointGUID in wallList)
            {
                RoomWallDto wallPoint = GetWallDataByGUID(pointGUID);
                if (wallPoint == null)
                {
                    continue;
                }
                if (wallPoint.DeleteStatus == 1)
                {
                    continue;
                }

                RoomPointDto point = null;

                RoomPointDto nextPoint = null;

                ShareMethods.GetWallBeginAndEndPoint(wallPoint, out point, out nextPoint);
                if (point != null && nextPoint != null)
                {
                    Vector2 tempPoint = new Vector2((float)point.x, (float)point.y);
                    Vector2 tempNextPoint = new Vector2((float)nextPoint.x, (float)nextPoint.y);
                    points.Add(tempPoint);
                    points.Add(tempNextPoint);
                    GaiaWall tempGaiaWall = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID(wallPoint.gUID);
                    if (tempGaiaWall != null)
                    {
                        if (tempGaiaWall.isArcWall == true)
                        {
                            if (tempGaiaWall.unityArcPoints != null)
                            {
                                if (tempGaiaWall.unityArcPoints.Count > 0)
                                {
                                    // k runs from 1 to Count-2, so the first and last arc samples
                                    // are not added; the wall endpoints were already added just
                                    // above.
                                    for (int k = 1; k < tempGaiaWall.unityArcPoints.Count - 1; k++)
                                    {
                                        Vector3 arcPoint = tempGaiaWall.unityArcPoints[k];
                                        Vector2 v2PathPoint = Vector2.zero;
                                        v2PathPoint.x = arcPoint.x;
                                        v2PathPoint.y = arcPoint.y;
                                        points.Add(v2PathPoint);
                                    }
                                }
                            }
                        }
                    }
                }
            }
       

        return DrawRoomScript.drawRoomScript.shareMathD.TriangleInPolygonOuterOther(points, p1);
    }

    public static bool TriangleInPolygonOuterOther_lantavia(List<string> wallList, Vector2 p1)
    {
        shareMethods.AddDiagnosisLogStrMessage("TriangleInPolygonOuterOther p1 = " + p1);
        List<Vector2> points = new List<Vector2>();
        foreach (string pointGUID in wallList)
        {
            RoomWallDto wallPoint = GetWallDataByGUID(pointGUID);
            if (wallPoint == null)
            {
                continue;
            }
            if (wallPoint.DeleteStatus == 1)
            {
                continue;
            }

            RoomPointDto point = null;

            RoomPointDto nextPoint = null;

            ShareMethods.GetWallBeginAndEndPoint(wallPoint, out point, out nextPoint);
            if (point != null && nextPoint != null)
            {
                Vector2 tempPoint = new Vector2((float)point.x, (float)point.y);
                Vector2 tempNextPoint = new Vector2((float)nextPoint.x, (float)nextPoint.y);
                points.Add(tempPoint);
                points.Add(tempNextPoint);
                GaiaWall tempGaiaWall = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID(wallPoint.gUID);
                if (tempGaiaWall != null)
                {
                    if (tempGaiaWall.isArcWall == true)
                    {
                        if (tempGaiaWall.unityArcPoints != null)
                        {
                            if (tempGaiaWall.unityArcPoints.Count > 0)
                            {
                                for (int k = 1; k < tempGaiaWall.unityArcPoints.Count - 1; k++)
                                {
                                    Vector3 arcPoint = tempGaiaWall.unityArcPoints[k];
                                    Vector2 v2PathPoint = Vector2.zero;
                                    v2PathPoint.x = arcPoint.x;
                                    v2PathPoint.y = arcPoint.y;
                                    points.Add(v2PathPoint);
                                }
                            }
                        }
                    }
                }
            }
        }
       
        if (GuidelinesRay_X(wallList, p1) == true || GuidelinesRay_Y(wallList, p1) == true)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Ray-casting parity test over the walls in the GUID list, with a ray from pt toward +x.
    /// Returns true for inside or within 1 unit of an edge. Deleted walls, unknown GUIDs and walls
    /// without both endpoints are skipped.
    /// </summary>
    private static bool GuidelinesRay_Y(List<string> polygon, Vector2 pt)
    {
        shareMethods.AddDiagnosisLogStrMessage("GuidelinesRay_Y");

        bool inside = false;
        bool go = true;
        int loopCount = 0;
        // Each pass restarts the parity from false. A pass ends early with go set when pt was
        // nudged off a vertex. At most about 1000 passes run, so repeated nudging cannot loop
        // forever.
        while (go)
        {
            go = false;
            inside = false;
            foreach (string temGUID in polygon)
            {
                RoomWallDto tempWall = GetWallDataByGUID(temGUID);
                if (tempWall == null)
                {
                    continue;
                }
                if (tempWall.DeleteStatus == 1)
                {
                    continue;
                }
                RoomPointDto point = null;
                RoomPointDto nextPoint = null;
                ShareMethods.GetWallBeginAndEndPoint(tempWall, out point, out nextPoint);
                if (point != null && nextPoint != null)
                {
                    if ((point.y < pt.y && pt.y < nextPoint.y) || (nextPoint.y < pt.y && pt.y < point.y))
                    {
                        if (pt.x <= point.x || pt.x <= nextPoint.x)
                        {
                            // This is the x where the edge crosses the horizontal line through pt.
                            // For an edge from (0,0) to (10,20) and pt.y = 5, t = 5*10/20 + 0 =
                            // 2.5.
                            float t = (float)((pt.y - point.y) * (nextPoint.x - point.x) / (nextPoint.y - point.y) + point.x);
                            if (pt.x < t)
                            {
                                inside = !inside;
                            }
                            else if (Mathf.Abs(pt.x - t) < 1)
                            {
                                inside = true;
                                break;
                            }
                        }
                    }
                    else if (Mathf.Abs(pt.y - (float)point.y) < 1 || Mathf.Abs(pt.y - (float)nextPoint.y) < 1)
                    {
                        if (pt.x < point.x)
                        {
                            if (point.y > nextPoint.y)
                            {
                                pt.y--;
                            }
                            else
                            {
                                pt.y++;
                            }
                            go = true;
                            break;
                        }
                    }
                    else if (Mathf.Abs((float)point.y - (float)nextPoint.y) < 1 && Mathf.Abs(pt.y - (float)point.y) < 1)
                    {
                        if ((point.x < pt.x && pt.x < nextPoint.x) || (nextPoint.x < pt.x && pt.x < point.x))
                        {
                            inside = true;
                            break;
                        }
                    }
                }
            }
            loopCount++;
            if (loopCount > 1000)
            {
                break;
            }
        }
        return inside;
    }

    /// <summary>
    /// Same test as GuidelinesRay_Y with the axes swapped: the ray goes from pt toward +y, and a
    /// vertex hit moves pt.x by one unit.
    /// </summary>
    private static bool GuidelinesRay_X(List<string> polygon, Vector2 pt)
    {
        shareMethods.AddDiagnosisLogStrMessage("GuidelinesRay_X");

        bool inside = false;
        bool go = true;
        int loopCount = 0;
        while (go)
        {
            go = false;
            inside = false;
            foreach (string temGUID in polygon)
            {
                RoomWallDto tempWall = GetWallDataByGUID(temGUID);
                if (tempWall == null)
                {
                    continue;
                }
                if (tempWall.DeleteStatus == 1)
                {
                    continue;
                }
                RoomPointDto point = null;
                RoomPointDto nextPoint = null;
                ShareMethods.GetWallBeginAndEndPoint(tempWall, out point, out nextPoint);
                if (point != null && nextPoint != null)
                {
                    if ((point.x < pt.x && pt.x < nextPoint.x) || (nextPoint.x < pt.x && pt.x < point.x))
                    {
                        if (pt.y <= point.y || pt.y <= nextPoint.y)
                        {
                            float t = (float)((pt.x - point.x) * (nextPoint.y - point.y) / (nextPoint.x - point.x) + point.y);
                            if (pt.y < t)
                            {
                                inside = !inside;
                            }
                            else if (Mathf.Abs(pt.y - t) < 1)
                            {
                                inside = true;
                                break;
                            }
                        }
                    }
                    else if (Mathf.Abs(pt.x - (float)point.x) < 1 || Mathf.Abs(pt.x - (float)nextPoint.x) < 1)
                    {
                        if (pt.y < point.y)
                        {
                            if (point.x > nextPoint.x)
                            {
                                pt.x--;
                            }
                            else
                            {
                                pt.x++;
                            }
                            go = true;
                            break;
                        }
                    }
                    else if (Mathf.Abs((float)point.x - (float)nextPoint.x) < 1 && Mathf.Abs(pt.x - (float)point.x) < 1)
                    {
                        if ((point.y < pt.y && pt.y < nextPoint.y) || (nextPoint.y < pt.y && pt.y < point.y))
                        {
                            inside = true;
                            break;
                        }
                    }
                }
            }
            loopCount++;
            if (loopCount > 1000)
            {
                break;
            }
        }
        return inside;
    }

    /// <summary>
    /// Sums width times height over live doors, holes and windows. Each realSize must hold at least
    /// three '_'-separated numbers, and fields 0 and 2 are used. float.Parse throws on non-numeric
    /// text and follows the current culture.
    /// </summary>
    public static float GetWinDoorHoleAreaInWall(RoomWallDto _wall)
	{
        shareMethods.AddDiagnosisLogStrMessage("GetWinDoorHoleAreaInWall");

        float temValue=0;
		for (int winIndex=0;winIndex<_wall.WallDoorList.Count;winIndex++)
		{
			if (_wall.WallDoorList[winIndex]==null||_wall.WallDoorList[winIndex].DeleteStatus==1)
			{
				continue;
			}

			string[] temSiezes=_wall.WallDoorList[winIndex].realSize.Split('_');


			// Both fields are divided by 1000 before multiplying. For example, "900_240_2100" adds
			// 0.9 * 2.1 = 1.89.
			temValue+=float.Parse(temSiezes[0])/1000*float.Parse(temSiezes[2])/1000;
		}

        shareMethods.AddDiagnosisLogStrMessage("GetWinDoorHoleAreaInWall 1");

        for (int winIndex=0;winIndex<_wall.WallHoleList.Count;winIndex++)
		{
			if (_wall.WallHoleList[winIndex]==null||_wall.WallHoleList[winIndex].DeleteStatus==1)
			{
				continue;
			}
			
			string[] temSiezes=_wall.WallHoleList[winIndex].realSize.Split('_');
			temValue+=float.Parse(temSiezes[0])/1000*float.Parse(temSiezes[2])/1000;
		}

        shareMethods.AddDiagnosisLogStrMessage("GetWinDoorHoleAreaInWall 2");
        for (int winIndex=0;winIndex<_wall.WallWindowList.Count;winIndex++)
		{
			if (_wall.WallWindowList[winIndex]==null||_wall.WallWindowList[winIndex].DeleteStatus==1)
			{
				continue;
			}
			string[] temSiezes=_wall.WallWindowList[winIndex].realSize.Split('_');
			temValue+=float.Parse(temSiezes[0])/1000*float.Parse(temSiezes[2])/1000;
		}



		return temValue;
	}

	//知道某墙体是哪个点做为facepoint，找另一点
	public static void GetWallAndFindAnotherPoint(RoomWallDto wall,RoomPointDto point,out RoomPointDto otherPoint)
	{
        shareMethods.AddDiagnosisLogStrMessage("GetWallAndFindAnotherPoint");
        otherPoint = null;

		string temAnotherPointGUID=null;
		foreach (RoomWallDto itemWall in currentProgramData.WallList)
		{
			if (itemWall.DeleteStatus==1)
			{
				continue;
			}
			
			if (wall.gUID==itemWall.gUID)
			{
				if (itemWall.BeginPointGUID==point.gUID)
				{
					temAnotherPointGUID=itemWall.EndPointGUID;
					break;
				}
				else if (itemWall.EndPointGUID==point.gUID)
				{
					
					temAnotherPointGUID=itemWall.BeginPointGUID;
					break;
				}
			}
		}

        shareMethods.AddDiagnosisLogStrMessage("GetWallAndFindAnotherPoint 1");
        if (temAnotherPointGUID!=null)
		{
			otherPoint = GetPointDataByGUID(temAnotherPointGUID);
		}
	}
	
	#region 碰撞刷新
	
	/// <summary>
	/// Overlap test on localPosition x/y against half the summed BoxCollider sizes. Rotation and
	/// scale are not applied. The comparisons are strict: centres 100 apart with sizes 120 and 80
	/// (half-sum 100) do not intersect.
	/// </summary>
	static public  bool isTwoFunitureIntersect(GameObject fur1,GameObject fur2)
    {
        shareMethods.AddDiagnosisLogStrMessage("isTwoFunitureIntersect");
        bool intersect = false;//相交
        float ltemX = Mathf.Abs(fur1.transform.localPosition.x - fur2.transform.localPosition.x);
        float ltemZ = Mathf.Abs(fur1.transform.localPosition.y - fur2.transform.localPosition.y);
        float halfX = fur1.GetComponent<BoxCollider>().size.x / 2 + fur2.GetComponent<BoxCollider>().size.x / 2;
        float halfZ = fur1.GetComponent<BoxCollider>().size.y / 2 + fur2.GetComponent<BoxCollider>().size.y / 2;

        if ((ltemZ < halfZ) && (ltemX < halfX))
        {
            intersect = true;
        }
        else
        {
            intersect = false;
        }
        return (intersect);
    }


    /// <summary>
    /// Children whose names contain "XNT" become hidden, raycastable furniture. Their renderer is
    /// off, their BoxCollider is kept disabled, and a MeshCollider and a FurnitureInfo3D are added.
    /// Other children lose their BoxCollider, and in the mini version they go to layer 23.
    /// </summary>
    public static void ModificationObjCollider(GameObject productObj,bool isMiniVersion)
    {
        shareMethods.AddDiagnosisLogStrMessage("ModificationObjCollider");
        if (productObj != null)
        {
            if (productObj.name == "guizaoni")
            {
                // A "guizaoni" object is replaced by its "Furniture_XNT" child, which it must
                // have. The loop below then works on that child's hierarchy.
                productObj = productObj.transform.Find("Furniture_XNT").transform.gameObject;
                if (!productObj.name.Contains("XNT") && isMiniVersion == true)
                {
                    productObj.layer = 23;
                }
                if (productObj.GetComponent<BoxCollider>() != null && !productObj.name.Contains("XNT"))
                {
                    UnityEngine.Object.Destroy(productObj.GetComponent<BoxCollider>());
                }
                else if (productObj.name.Contains("XNT"))
                {
                    if (productObj.GetComponent<MeshRenderer>() != null)
                    {
                        productObj.GetComponent<MeshRenderer>().enabled = false;
                    }
                    if (productObj.GetComponent<BoxCollider>() == null)
                    {

                        productObj.AddComponent<BoxCollider>();
                    }
                    productObj.GetComponent<BoxCollider>().enabled = false;
                    if (productObj.GetComponent<MeshCollider>() == null)
                    {
                        productObj.AddComponent<MeshCollider>();
                    }


                    if (productObj.GetComponent<MeshCollider>() == null)
                    {
                        productObj.AddComponent<MeshCollider>();
                    }

                    FurnitureInfo3D tempInfo = productObj.AddComponent<FurnitureInfo3D>();
                    string curName = productObj.name;
                    if (productObj.name.Contains("_"))
                    {
                       


                        // The product GUID is the name text before the first '_', or the whole
                        // name when there is none.
                        curName = productObj.name.Split('_')[0];

                    }
                    tempInfo.myProGUID = curName;

                    // For this case the furniture root is the grandparent of Furniture_XNT.
                    tempInfo.furniture = productObj.transform.parent.gameObject.transform.parent.gameObject;
                    CHouse3D.FurnitureInfoList.Add(tempInfo);
                }
            }
            shareMethods.AddDiagnosisLogStrMessage("ModificationObjCollider 1");
            if (productObj.transform.childCount > 0)
            {
                // Only the children of the first child are visited. Deeper levels and other
                // children keep their colliders.
                for (int i = 0; i < productObj.transform.GetChild(0).childCount; i++)
                {
                    GameObject child = productObj.transform.GetChild(0).GetChild(i).gameObject;
                    if (!child.name.Contains("XNT") && isMiniVersion == true)
                    {
                        child.layer = 23;
                    }
                    if (child.GetComponent<BoxCollider>() != null && !child.name.Contains("XNT"))
                    {
                        UnityEngine.Object.Destroy(child.GetComponent<BoxCollider>());
                    }
                    else if (child.name.Contains("XNT"))
                    {
                        if (child.GetComponent<MeshRenderer>() != null)
                        {
                            child.GetComponent<MeshRenderer>().enabled = false;
                        }
                        if (child.GetComponent<BoxCollider>() == null)
                        {

                            child.AddComponent<BoxCollider>();
                        }
                        child.GetComponent<BoxCollider>().enabled = false;

                        if (child.GetComponent<MeshCollider>() == null)
                        {
                            child.AddComponent<MeshCollider>();
                        }
                        child.tag = "Furniture";

                        FurnitureInfo3D tempInfo = child.AddComponent<FurnitureInfo3D>();
                        string curName = productObj.name;
                        if (productObj.name.Contains("_"))
                        {
                            curName = productObj.name.Split('_')[0];
                        }

                        tempInfo.myProGUID = curName;

                        tempInfo.furniture = productObj;
                        CHouse3D.FurnitureInfoList.Add(tempInfo);
                    }

                }
            }
        }
    }

    #endregion
	
	#region 搜索
	
	/// <summary>
	/// A cache hit returns the shared cached texture. A miss returns a new empty texture that is
	/// not added to the cache.
	/// </summary>
	public static Texture2D searchDownLoadTexture(string url)
	{
        shareMethods.AddDiagnosisLogStrMessage("searchDownLoadTexture");

        Texture2D temTexture = new Texture2D(0, 0, TextureFormat.ARGB32, false);
		if (shareMethods.textureAssetDic.ContainsKey(url))
		{
			temTexture=shareMethods.textureAssetDic[url];
		}
		return temTexture;
    }


    #endregion
	
	#region  其它
	
	/// <summary>
	/// Keeps only the file name of path and places it in the platform's local shader folder. The
	/// prefix rule at the end matches ReturnChoosePath.
	/// </summary>
	public static string ReturnChooseShaderPath(string path)
	{
		shareMethods.AddDiagnosisLogStrMessage("ReturnChooseShaderPath path="+path);
		//路径相关处理
		string fileNameStr = Path.GetFileName(path);

		if (Application.platform == RuntimePlatform.OSXEditor)
		{
			path = Application.dataPath.Replace("Assets", "AssetBundles") + "/";
		}
		else if (Application.platform == RuntimePlatform.WindowsEditor)
        {
			path = Application.dataPath.Replace("Assets", string.Empty) + "AssetBundles\\";
			path = path.Replace("/", "\\");
        }
		else if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			path = Application.persistentDataPath + "/APP/Furnitures/Shader/" ;
		}
		else if (Application.platform == RuntimePlatform.Android)
		{
			path = CSencesController.strAndroidPath + "Shader/" ;
		}
		else if (Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.WindowsPlayer)
		{
			path = Application.persistentDataPath + "/App/Shader/" ;
		}
		if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer)
		{
			path = path + fileNameStr;
		}
		else
		{
			path = "file://" + path + fileNameStr;
		}
		shareMethods.AddDiagnosisLogStrMessage("ReturnChooseShaderPath 222 path="+path);
		return path;
	}

	
	//选着相应的地址
	public static string ReturnChoosePath(string path,string productID)
	{

		shareMethods.AddDiagnosisLogStrMessage("ReturnChoosePath path="+path);
		//路径相关处理
		string fileNameStr = Path.GetFileName(path);

		// The literal string "null" is treated like a missing product ID, so no extra folder level
		// is added.
		if (productID != null && productID != string.Empty && productID.Length > 0 && productID!="null")
		{
			productID=productID+"/";
		}
		else
		{
			productID=string.Empty;
		}

		if (Application.platform == RuntimePlatform.OSXEditor)
		{
			if (path.ToLower().Contains("productcategorystandardmodels"))
			{
				string hostAndPath = path.Replace("http://", string.Empty);
				
				string[] pathParts = hostAndPath.Split('/');
				if (pathParts.Length >= 3 && pathParts[1].ToLower() == "productcategorystandardmodels")
				{
					path = Application.dataPath.Replace("Assets", "AssetBundles") + "/CategoryModel/" + pathParts[2]+"/";
				}
				else
				{
					path = Application.dataPath.Replace("Assets", "AssetBundles") + "/" + productID ;
				}
			}
			else
			{
				path = Application.dataPath.Replace("Assets", "AssetBundles") + "/" + productID ;
			}
		}
		
		else if (Application.platform == RuntimePlatform.WindowsEditor)
        {
			// The Windows editor always uses the product folder, even for category model URLs.
			path = Application.dataPath.Replace("Assets", string.Empty) + "AssetBundles\\" + productID;
			path = path.Replace("/", "\\");
        }
		
		
		else if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			if (path.ToLower().Contains("productcategorystandardmodels"))
			{
				
				string hostAndPath = path.Replace("http://", string.Empty);
				
				string[] pathParts = hostAndPath.Split('/');
				if (pathParts.Length >= 3 && pathParts[1].ToLower() == "productcategorystandardmodels")
				{
					path = Application.persistentDataPath + "/APP/CategoryModel/" + pathParts[2]+"/" ;
				}
				else
				{
					path = Application.persistentDataPath + "/APP/Furnitures/" + productID ;
				}
			}
			else
			{
				path = Application.persistentDataPath + "/APP/Furnitures/" + productID ;
			}
		}
		else if (Application.platform == RuntimePlatform.Android)
		{
			
			if (path.ToLower().Contains("productcategorystandardmodels"))
			{
				
				string hostAndPath = path.Replace("http://", string.Empty);
				
				string[] pathParts = hostAndPath.Split('/');
				if (pathParts.Length >= 3 && pathParts[1].ToLower() == "productcategorystandardmodels")
				{
					path = CSencesController.strAndroidPath + "CategoryModel/" + pathParts[2]+"/" ;
				}
				else
				{
					path = CSencesController.strAndroidPath + "Furnitures/" + productID ;
				}
			}
			else
			{
				path = CSencesController.strAndroidPath + "Furnitures/" + productID ;
			}
		}
		
		else if (Application.platform == RuntimePlatform.OSXPlayer||Application.platform == RuntimePlatform.WindowsPlayer)
		{
			path = Application.persistentDataPath + "/App/Furnitures/" + productID ;
		}
		
		if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer)
		{
			path = path + fileNameStr;
		}
		else
		{
			path = "file://" + path + fileNameStr;
		}

		shareMethods.AddDiagnosisLogStrMessage("ReturnChoosePath 22 path="+path);
		
		return path;
	}
	
	#endregion
}
