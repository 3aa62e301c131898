using UnityEngine;
using System.Collections;
using DrawRoomLib;
using System.Collections.Generic;
using System;
using System.IO;
using ZXing;
using ZXing.QrCode;

public partial class ShareMethods : MonoBehaviour {

	/// <summary>
	/// 将相对路径转换为unity对应的绝对路径
	/// </summary>
	/// <returns>The panorama choose path.</returns>
	public static string ReturnPanoramaChoosePath(string path,string FangAnID)
	{
		shareMethods.AddDiagnosisLogStrMessage("ReturnPanoramaChoosePath path=" + path);
		// Only the file name of the incoming path survives; the folder part is rebuilt below from
		// the platform and FangAnID.
		string fileName = Path.GetFileName(path);
		// FangAnID "0" means the file sits directly in FangAnBrowse (or the editor's AssetBundles
		// folder); any other value adds a subfolder named after the ID.
		if(FangAnID=="0")
		{
	        if (Application.platform == RuntimePlatform.OSXEditor)
			{
				path = Application.dataPath.Replace ("Assets", "AssetBundles") + "/";
			}
	        else if (Application.platform == RuntimePlatform.WindowsEditor)
	        {
				// Example: dataPath "C:/Proj/Assets" becomes "C:/Proj/", then
				// "C:/Proj/AssetBundles\", and the slash replace gives "C:\Proj\AssetBundles\".
				path = Application.dataPath.Replace ("Assets", string.Empty);
				path = path + "AssetBundles" + "\\";
				path = path.Replace ("/", "\\");
			}
			else if (Application.platform == RuntimePlatform.IPhonePlayer)
			{
				// The iPhone folder is spelled "APP" while desktop players use "App"; on a
				// case-sensitive file system these are different folders.
				path= Application.persistentDataPath + "/APP" + "/FangAnBrowse/";
			}
			else if (Application.platform == RuntimePlatform.Android)
			{
				path=CSencesController.strAndroidPath + "FangAnBrowse/";
			}
			else if (Application.platform == RuntimePlatform.WindowsPlayer||Application.platform==RuntimePlatform.OSXPlayer)
			{
				path= Application.persistentDataPath + "/App" + "/FangAnBrowse/";
			}
		}
		else
		{
			if (Application.platform == RuntimePlatform.OSXEditor)
			{
				path = Application.dataPath.Replace ("Assets", "AssetBundles") + "/" + FangAnID + "/";
			}
			else if (Application.platform == RuntimePlatform.WindowsEditor)
			{
				path = Application.dataPath.Replace ("Assets", string.Empty);
				path = path + "AssetBundles" + "\\" + FangAnID + "\\";
				path = path.Replace ("/", "\\");
			}
			else if (Application.platform == RuntimePlatform.IPhonePlayer)
			{
				path= Application.persistentDataPath + "/APP" + "/FangAnBrowse/" + FangAnID + "/";
			}
			else if (Application.platform == RuntimePlatform.Android)
			{
				path=CSencesController.strAndroidPath + "FangAnBrowse/" + FangAnID + "/";
			}
			else if (Application.platform == RuntimePlatform.WindowsPlayer||Application.platform==RuntimePlatform.OSXPlayer)
			{
				path= Application.persistentDataPath + "/App" + "/FangAnBrowse/" + FangAnID + "/";
			}
		}
            
        if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer ||
        	Application.platform==RuntimePlatform.OSXEditor||Application.platform==RuntimePlatform.OSXPlayer)
        {
            path = path + fileName;
        }
        else
        {
            path = "file://" + path+fileName;
        }
        shareMethods.AddDiagnosisLogStrMessage("ReturnPanoramaChoosePath 22 path=" + path);
        return path;
	}
	/// <summary>
	/// 将相对路径转换为unity对应的绝对路径
	/// </summary>
	/// <returns>The panorama choose path.</returns>
	public static string ReturnAIRoomHouseJsonChoosePath(string path)
	{
		shareMethods.AddDiagnosisLogStrMessage("ReturnAIRoomHouseJsonChoosePath path=" + path);
		// Same rebuild as ReturnPanoramaChoosePath, but into the Others folder and with no ID
		// subfolder.
		string fileName = Path.GetFileName(path);
		if (Application.platform == RuntimePlatform.OSXEditor)
		{
			path = Application.dataPath.Replace("Assets", "AssetBundles") + "/";
		}
		else if (Application.platform == RuntimePlatform.WindowsEditor)
		{
			path = Application.dataPath.Replace("Assets", string.Empty);
			path = path + "AssetBundles" + "\\";
			path = path.Replace("/", "\\");
		}
		else if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			path = Application.persistentDataPath + "/APP" + "/Others/";
		}
		else if (Application.platform == RuntimePlatform.Android)
		{
			path=CSencesController.strAndroidPath + "Others/";
		}
		else if (Application.platform == RuntimePlatform.WindowsPlayer||Application.platform==RuntimePlatform.OSXPlayer)
		{
			path = Application.persistentDataPath + "/App" + "/Others/";
		}
		if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer)
		{
			path = path + fileName;
		}
		else
		{
			path = "file://" + path+fileName;
		}
		shareMethods.AddDiagnosisLogStrMessage("ReturnAIRoomHouseJsonChoosePath 22 path=" + path);
		return path;
	}
	/// <summary>
	/// 创建文件
	/// </summary>
	/// <param name="path">文件全路径.</param>
	/// <param name="info">文件内容.</param>
	/// <param name="length"> bytes长度.</param>
	public static void CreateAssetsFile(string path, byte[] info, int length) {
       //把文件夹路径取出来
		string[] pathStr = path.Split(new char[] { '/' });
        // The folder is found by cutting off the last path segment, so the separator used to split
        // must match the path: backslash in the Windows editor, forward slash elsewhere.
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
           pathStr = path.Split(new char[] { '\\' });
        }
		string pathDir = path.Replace(pathStr[pathStr.Length - 1], String.Empty);
		// The Windows player takes the folder from Path.GetDirectoryName instead, which
		// understands either separator.
		if(Application.platform==RuntimePlatform.WindowsPlayer)
		{
			pathDir=Path.GetDirectoryName(path);
		}
		//判断文件夹是否存在，不存在则创建
		if (!Directory.Exists(pathDir))
			Directory.CreateDirectory(pathDir);
   		//write文件
		FileStream file = new FileStream(path, FileMode.Create);
		// FileMode.Create truncates an existing file, so afterwards it holds exactly the first
		// length bytes of info; a length larger than info.Length makes Write throw.
		file.Write(info, 0, length);
		//清空缓冲流，关闭文件流
		file.Close();
		//关闭流后立即释放流占用的资源
		file.Dispose();
	}
	/// <summary>
	/// 删除文件
	/// </summary>
	/// <param name="path">文件全路径.</param>
	public static void DeleteAssetsFile(string path)
	{
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DeleteAssetsFile path=" + path);
		// A missing file is not an error; the call then does nothing.
		FileInfo f = new FileInfo(path);
		if (f.Exists)
			f.Delete();
	}
    public static void CreateU3dLogFile(string path, string info, int length = 0)
    {
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateU3dLogFile path="+path);
        // A null or empty path writes nothing.
        if (path != null && path.Length > 0)
        {
			
            string[] pathStr = path.Split(new char[] { '/' });
            string pathDir = path.Replace(pathStr[pathStr.Length - 1], String.Empty);
			// Windows takes the folder from Path.GetDirectoryName; elsewhere it is the path with
			// its last slash-separated segment removed.
			if(Application.platform==RuntimePlatform.WindowsEditor||Application.platform==RuntimePlatform.WindowsPlayer)
			{
				pathDir=Path.GetDirectoryName(path);
			}
			else if(Application.platform==RuntimePlatform.OSXEditor ||Application.platform==RuntimePlatform.OSXPlayer)
			{
				path=path.Replace("file://",String.Empty);
			}
			//判断文件夹是否存在，不存在则创建
			if (!Directory.Exists(pathDir))
			{
				Directory.CreateDirectory(pathDir);
			}
			//write文件
			StreamWriter file;
			
			FileInfo fs = new FileInfo(path);
			// CreateText creates the file or truncates an existing one, so each call replaces the
			// whole file with info and a line break rather than appending to it.
			if(!fs.Exists)//文件不存在，创建文件
			{
				file=fs.CreateText();
			}
			else
			{
				file=fs.CreateText();
			}
			file.WriteLine(info);
			//清空缓冲流，关闭文件流
			file.Close();
			//关闭流后立即释放流占用的资源
			file.Dispose();
			info=null;
        }
    }

    /// <summary>
    /// 根据产品材质名显示纹理
    /// </summary>
    /// <returns></returns>
    public IEnumerator SetChildGObjShader(GameObject childobj, List<ProductModelSubGroups> textureList,Products productParms)
    {
		shareMethods.AddDiagnosisLogStrMessage("SetChildGObjShader");
        // Finds the first entry whose Code occurs in the child's name and gives the child a shared
        // material chosen from that entry's ShaderUrl; entries after the first match are never
        // looked at.
        foreach (ProductModelSubGroups _d3ProTex in textureList)
        {
            //判断模型子集代号和order.addAttribute("code", d3ProTex.getCode()); 中的代号相同
            if (childobj != null && childobj.name.Contains(_d3ProTex.Code))
            {
                //shader网络资源
                if (_d3ProTex.ShaderUrl != null && _d3ProTex.ShaderUrl.Length > 5 && _d3ProTex.ShaderUrl.ToLower().Contains(".unity3d"))
                {
                    // Keywords are tested on the lower-cased ShaderUrl in this order and the first
                    // hit wins, so heiseboli, moshaboli and chaseboli must stay above the plain
                    // boli test or they would all get BoLiMat. Example: ".../chaseboli01.unity3d"
                    // gets ChaSeBoLiMat; a URL with no listed keyword gets furnitureDefMat.
                    if (_d3ProTex.ShaderUrl.ToLower().Contains("lvzhi") || _d3ProTex.ShaderUrl.ToLower().Contains("toutie02") || _d3ProTex.ShaderUrl.ToLower().Contains("toutie") || _d3ProTex.ShaderUrl.ToLower().Contains("transparent"))//透铁
                    {
                        setProShader(shareMethods.lvZhiMat, childobj,_d3ProTex.ShaderUrl);
                    }
                    else if (_d3ProTex.ShaderUrl.ToLower().Contains("buxiugang"))
                    {
                        setProShader(shareMethods.buXiuGangMat, childobj,_d3ProTex.ShaderUrl);
                    }
					else if(_d3ProTex.ShaderUrl.ToLower().Contains("heiseboli"))
					{
						setProShader(shareMethods.HeiSeBoLiMat, childobj,_d3ProTex.ShaderUrl);
					}
					else if(_d3ProTex.ShaderUrl.ToLower().Contains("moshaboli"))
					{
						setProShader(shareMethods.MoShaBoLiMat, childobj,_d3ProTex.ShaderUrl);
					}
					else if(_d3ProTex.ShaderUrl.ToLower().Contains("chaseboli"))
					{
						setProShader(shareMethods.ChaSeBoLiMat, childobj,_d3ProTex.ShaderUrl);
					}
					else if(_d3ProTex.ShaderUrl.ToLower().Contains("boli"))
					{
						setProShader(shareMethods.BoLiMat, childobj,_d3ProTex.ShaderUrl);
					}
					else if(_d3ProTex.ShaderUrl.ToLower().Contains("shuangmian"))
					{
						setProShader(shareMethods.ShuangMianMat, childobj,_d3ProTex.ShaderUrl);
					} 
                    else
                    {
						setProShader(shareMethods.furnitureDefMat, childobj,_d3ProTex.ShaderUrl);
                    }
                    // Suspends the coroutine for one frame after a swap in this branch; the
                    // fallback branch below does not yield.
                    yield return 0;
                }
                //shader内部资源
                else if (childobj != null && childobj.GetComponent<Renderer>() != null && childobj.GetComponent<Renderer>().material != null)
                {
                    Texture tex = null;
                    // The old texture is carried over only when the current shader is named
                    // exactly "Diffuse"; a texture under any other shader is dropped along with
                    // its material.
                    if (childobj.GetComponent<Renderer>().material.HasProperty("_MainTex") && childobj.GetComponent<Renderer>().material.shader.name == "Diffuse" && childobj.GetComponent<Renderer>().material.mainTexture != null)
                    {
                        tex = childobj.GetComponent<Renderer>().material.mainTexture;
                    }
                    childobj.GetComponent<Renderer>().material = furnitureDefMat;
                    if (tex != null)
                    {
                        childobj.GetComponent<Renderer>().material.mainTexture = tex;
                    }
                }
                // Only the first matching entry is applied, whichever branch ran.
                break;
            }
        }
    }
    /// <summary>
    /// 设置产品net shader资源
    /// </summary>
    void setProShader( Material mat, GameObject obj, string url)
    {
		shareMethods.AddDiagnosisLogStrMessage("setProShader");
        // Swaps in the given material but keeps the renderer's current main texture, so the
        // product keeps its image under the new shading; objects without a renderer or material
        // are left untouched.
        if (obj != null && obj.GetComponent<Renderer>() != null && obj.GetComponent<Renderer>().material != null)
        {
            Texture tex = null;
            if (obj.GetComponent<Renderer>().material.HasProperty("_MainTex") && obj.GetComponent<Renderer>().material.mainTexture != null)
            {
                tex = obj.GetComponent<Renderer>().material.mainTexture;
            }
            obj.GetComponent<Renderer>().material = mat;
            if (tex != null)
            {
                obj.GetComponent<Renderer>().material.mainTexture = tex;
            }
        }
    }

    /// <summary>
    /// 得到当前HouseXML中的点数
    /// </summary>
    /// <returns></returns>
    static public int getCurrentPointNum()
    {
		shareMethods.AddDiagnosisLogStrMessage("getCurrentPointNum");
        // Counts points whose DeleteStatus is 0; points marked deleted stay in PointList but are
        // not counted.
        int num = 0;
        if (currentProgramData.PointList != null && currentProgramData.PointList.Count > 0)
        {
			
        	
        	for(int i = 0; i < currentProgramData.PointList.Count; i++)
        	{
        		if(currentProgramData.PointList[i].DeleteStatus==0){
        			num++;
        		}
        	}
        }
        return num;
    }
    /// <summary>
    /// 得到当前HouseXML中的产品个数
    /// </summary>
    /// <returns></returns>
    static public int getCurrentProductNum()
    {
		shareMethods.AddDiagnosisLogStrMessage("getCurrentProductNum");
        // Same counting rule as getCurrentPointNum, applied to RoomProductDtoList.
        int num = 0;
        if (currentProgramData.RoomProductDtoList != null && currentProgramData.RoomProductDtoList.Count > 0)
        {
              
        	for(int i = 0; i < currentProgramData.RoomProductDtoList.Count; i++)
        	{
        		if(currentProgramData.RoomProductDtoList[i].DeleteStatus==0){
        			num++;
        		}
        	}
        }
        return num;
    }
    static public bool isShowFamilyNew()
    {
		// True when there is at least one live point, or failing that at least one live product;
		// the product count only runs when no live point exists.
		shareMethods.AddDiagnosisLogStrMessage("isShowFamilyNew");
        //判断当前xml中有没有产品
        if (getCurrentPointNum() > 0)
        {
            return true;
        }
        else if (getCurrentProductNum() > 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 判断家具重叠
    /// </summary>
    /// <param name="fingerPos"></param>
    /// <returns></returns>
    static public GameObject OverlapProductSuperstratum(Vector2 fingerPos)
    {
		shareMethods.AddDiagnosisLogStrMessage("OverlapProductSuperstratum fingerPos = " + fingerPos);
        // The ray starts from camera2D at the screen position and reaches up to 1000 units; every
        // hit is collected, not just the nearest.
        Ray ray = GlobalObject.camera2D.ScreenPointToRay(fingerPos);
        //家具
        RaycastHit[] hits = Physics.RaycastAll(ray, 1000);
        if (hits.Length > 0)
        {
            // While isSetCloudLight is on, picking is off and null is returned even though the ray
            // hit something.
            if (CHouse3D.cHouse3D.isSetCloudLight)
            {
                return null;
            }
			
            List<RaycastHit> multiHits = new List<RaycastHit>();
        	foreach(RaycastHit cr in hits){//选出来放到list里
				multiHits.Add(cr);
			}
			//根据z值大小对射线碰到的物体进行排序
			for(int i=multiHits.Count;i>0;i--){
				for(int m=0;m<i-1;m++){
        			if(multiHits[m].transform!=null){
        				if(multiHits[m+1].transform!=null){
        					if(multiHits[m].transform.localPosition.z>multiHits[m+1].transform.localPosition.z){
        						RaycastHit rh=multiHits[m];
        						multiHits[m]=multiHits[m+1];
        						multiHits[m+1]=rh;
        					}
        				}
        			}
        		}
        	}
			
			shareMethods.AddDiagnosisLogStrMessage("OverlapProductSuperstratum 111");
        	// Walks the sorted hits: a door, window or hole is returned at once, furniture is
        	// returned only if its texture is opaque under the finger, and anything else is passed
        	// over.
        	foreach(RaycastHit crh in multiHits)
        	{
                GameObject go = crh.collider.gameObject;
				if(go==null){
					continue;
				}
                if (go.CompareTag("Furniture"))
                {
                    if (go.GetComponent<UITexture>() != null)
                    {
                        Texture2D tex = (Texture2D)go.GetComponent<UITexture>().mainTexture;

                         // OverlapProductPoint is borrowed as a helper: moved under the
                         // furniture's parent and onto the hit point, its localPosition gives the
                         // finger in that parent's 2D space. Its old parent is restored before
                         // every exit from this branch.
                         GameObject colliderPoint = GameObject.Find("OverlapProductPoint");
                        Transform parentT = colliderPoint.transform.parent;
                        colliderPoint.transform.parent = go.transform.parent;
                        colliderPoint.transform.position = crh.point;

                        List<Vector2> rotaArr = new List<Vector2>();
                        Vector2 fingerPoint = new Vector2(colliderPoint.transform.localPosition.x,colliderPoint.transform.localPosition.y);
                        if (go.GetComponent<FurnitureInfo3D>() != null)
                        {
                            // The footprint rectangle is rebuilt from realSize, a "length_width"
                            // string, scaled down by furnitureScale and turned by 360 minus the z
                            // angle; x and y become the finger's distances from corner 3 along the
                            // edges toward corners 2 and 0.
                            float reAngle = 360 - go.transform.localEulerAngles.z;
							RoomProductDto myFurniture = go.GetComponent<FurnitureInfo3D>().GetMyProductDto();
                            float x = 0;
                            float y = 0;
                            if (myFurniture != null)
                            {
								string[] splitArray = myFurniture.realSize.Split(new char[1] { '_' });
								float length = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(splitArray[0]);
								float width = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(splitArray[1]);

                                rotaArr = DrawRoomScript.drawRoomScript.shareMathD.RotateAngleSolveFourVertex(length / furnitureScale, width / furnitureScale, new Vector2(go.transform.localPosition.x, go.transform.localPosition.y), Mathf.Deg2Rad * reAngle);
                                bool onSegment = false;
                                Vector2 foot = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(rotaArr[3], rotaArr[2], fingerPoint, out onSegment);
                                x = DrawRoomScript.drawRoomScript.shareMathD.DistanceLine(rotaArr[3], foot);
                                foot = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(rotaArr[3], rotaArr[0], fingerPoint, out onSegment);
                                y = DrawRoomScript.drawRoomScript.shareMathD.DistanceLine(rotaArr[3], foot);
                                if (myFurniture != null)
                                {
									// Distances are mapped into texture pixels. Example: length
									// 2000 with furnitureScale 10 gives a 200-unit edge; a
									// distance of 50 on a 512-pixel-wide texture gives x = 50 /
									// 200 * 512 = 128.
									x = x / (length / furnitureScale) * tex.width;
                                    y = y / (width / furnitureScale) * tex.height;
                                }
                            }
                            try
                            {
                                // A negative scale means the furniture is mirrored, so the pixel
                                // coordinate is mirrored across the texture as well.
                                if(go.transform.localScale.x<0){
                                	x = tex.width-x;
                                }
                        		if(go.transform.localScale.y<0){
                        			y = tex.height-y;
                        		}
                        		// The 4-pixel margin keeps the 4 by 4 read below inside the
                        		// texture; a finger point outside it counts as neither hit nor
                        		// transparent.
                        		if((int)Mathf.Abs(x) < tex.width - 4 && (int)Mathf.Abs(y) < tex.height - 4)
                        		{
                        			// Pixels are only read for these formats; any read error, such
                        			// as a texture that is not readable, is caught below and the
                        			// hit is passed over.
                        			if (tex.format == TextureFormat.ARGB32 || tex.format == TextureFormat.RGBA32 || tex.format == TextureFormat.BGRA32 || tex.format == TextureFormat.RGB24 || tex.format == TextureFormat.Alpha8 || tex.format == TextureFormat.DXT1 || tex.format == TextureFormat.DXT5)
                        			{
                        				Color[] colors = tex.GetPixels((int)Mathf.Abs(x), (int)Mathf.Abs(y), 4, 4);
                        				foreach (Color pixelColor in colors)
                        				{
                        					// Any texel in the block with alpha above 0.1 counts
                        					// as a hit on this furniture.
                        					if (pixelColor.a > .1f)
                        					{
                        						colliderPoint.transform.parent = parentT;
                        						return go;
                        					}
                        				}
                        				// A fully transparent block means the finger is on empty
                        				// texture, so the collider is switched off and the object
                        				// is queued in overlapProductList; later raycasts then
                        				// reach whatever lies underneath until
                        				// CancelOverlapProductSuperstratum turns the colliders
                        				// back on.
                        				if(go.GetComponent<BoxCollider>()!=null){
											bool isInLightGroup=false;
											FurnitureInfo3D sP=go.GetComponent<FurnitureInfo3D>();
											if(sP!=null&&sP.myProGUID!=null){
												HouseGroupProduct gp=null;
												HouseGroupProduct gp1=null;
												shareMethods.GetProductInGroupAndLevel1Group(sP.myProGUID,out gp,out gp1);
												// When GetProductInGroupAndLevel1Group reports a
												// non-null second group, the collider stays enabled
												// and the object is not queued.
												if(gp1!=null){
													isInLightGroup=true;
												}
											}
											if(!isInLightGroup){
	                        					go.GetComponent<BoxCollider>().enabled=false;
	                        					overlapProductList.Add(go);
											}
                        				}
                        			}
                        		}
                            }
                            catch (Exception error)
                            {
                            	ShareMethods.shareMethods.AddLogStrMessage("tex.width catch error = "+error.Message);
                            }
                        }
                        colliderPoint.transform.parent = parentT;
                    }
                }
                else if(go.CompareTag("Door")||go.CompareTag("Window")||go.CompareTag("Hole"))
                {
                    return go;
                }
            }
        }
		shareMethods.AddDiagnosisLogStrMessage("OverlapProductSuperstratum end");
        return null;
    }
    /// <summary>
    /// 将之前失效的碰撞还原
    /// </summary>
    static public void CancelOverlapProductSuperstratum()
    {
		shareMethods.AddDiagnosisLogStrMessage("CancelOverlapProductSuperstratum");
        // Re-enables every box collider queued by OverlapProductSuperstratum; destroyed objects
        // compare equal to null and are skipped, and the list is cleared so the next pick starts
        // empty.
        if (overlapProductList.Count > 0)
        {
            foreach (GameObject go in overlapProductList)
            {
                if (go != null && go.GetComponent<BoxCollider>() != null)
                {
                    go.GetComponent<BoxCollider>().enabled = true;
                }
            }
            overlapProductList.Clear();
        }
    }
	/// <summary>
	/// 获取水平反转、垂直反转状态
	/// </summary>
	/// <param name="curFlipStatus">CurFlipStatus.</param>
	/// <param name="pmx">横向翻转状态.</param>
	/// <param name="pmz">纵向翻转状态.</param>
	static public void GetFlipStatus(string curFlipStatus,out int pmx,out int pmz){
		shareMethods.AddDiagnosisLogStrMessage("GetFlipStatus curFlipStatus = "+curFlipStatus);
		// Both values start at 1, so an unknown or null status leaves them there. Only "01" and
		// "10" give pmx = -1; pmz stays 1 for all four listed codes.
		pmx=1;
		pmz=1;
		if(curFlipStatus=="01"){
			pmx=-1;
			pmz=1;
		}else if(curFlipStatus=="00"){
			pmx=1;
			pmz=1;
		}else if(curFlipStatus=="11"){
			pmx=1;
			pmz=1;
		}else if(curFlipStatus=="10"){
			pmx=-1;
			pmz=1;
        	}
	}
	/// <summary>
	/// 从数据集查询门
	/// </summary>
	/// <returns>The door from data.</returns>
	/// <param name="cGUID">C GUID.</param>
	static public RoomWallDoorDto searchDoorFromData(string cGUID){
		shareMethods.AddDiagnosisLogStrMessage("searchDoorFromData");
		RoomWallDoorDto resultRWD=null;
		foreach(RoomWallDto cRW in currentProgramData.WallList){
			if(cRW.DeleteStatus==DeleteMarkEnum.IsMarkDeleted){
				continue;
			}
			if(cRW.WallDoorList!=null&&cRW.WallDoorList.Count>0){
				foreach(RoomWallDoorDto cRD in cRW.WallDoorList){
					if(cRD==null||cRD.DeleteStatus==DeleteMarkEnum.IsMarkDeleted){
						continue;
					}
					// The match is by substring: the door is returned when cGUID contains its
					// gUID, so cGUID may carry extra text around it. The first match in wall order
					// wins; deleted walls and doors are skipped, and null comes back when nothing
					// matches.
					if(cGUID.Contains(cRD.gUID)){
						return cRD;
					}
				}
			}
		}
		return resultRWD;
	}
	/// <summary>
	/// 从数据集查询窗
	/// </summary>
	/// <returns>The window from data.</returns>
	/// <param name="cGUID">C GUID.</param>
	static public RoomWallWindowDto searchWindowFromData(string cGUID){
		// Same search as searchDoorFromData, run over each live wall's WallWindowList.
		shareMethods.AddDiagnosisLogStrMessage("searchWindowFromData");
		RoomWallWindowDto resultRWD=null;
		foreach(RoomWallDto cRW in currentProgramData.WallList){
			if(cRW.DeleteStatus==DeleteMarkEnum.IsMarkDeleted){
				continue;
			}
			if(cRW.WallWindowList!=null&&cRW.WallWindowList.Count>0){
				foreach(RoomWallWindowDto cRW2 in cRW.WallWindowList){
					if(cRW2==null||cRW2.DeleteStatus==DeleteMarkEnum.IsMarkDeleted){
						continue;
					}
					if(cGUID.Contains(cRW2.gUID)){
						return cRW2;
					}
				}
			}
		}
		return resultRWD;
	}
	/// <summary>
	/// 从数据集查询孔
	/// </summary>
	/// <returns>The hole from data.</returns>
	/// <param name="cGUID">C GUID.</param>
	static public RoomWallHoleDto searchHoleFromData(string cGUID){
		// Same search as searchDoorFromData, run over each live wall's WallHoleList.
		shareMethods.AddDiagnosisLogStrMessage("searchHoleFromData");
		RoomWallHoleDto resultRWD=null;
		foreach(RoomWallDto cRW in currentProgramData.WallList){
			if(cRW.DeleteStatus==DeleteMarkEnum.IsMarkDeleted){
				continue;
			}
			if(cRW.WallHoleList!=null&&cRW.WallHoleList.Count>0){
				foreach(RoomWallHoleDto cRW2 in cRW.WallHoleList){
					if(cRW2==null||cRW2.DeleteStatus==DeleteMarkEnum.IsMarkDeleted){
						continue;
					}
					if(cGUID.Contains(cRW2.gUID)){
						return cRW2;
					}
				}
			}
		}
		return resultRWD;
	}

	/// <summary>
	/// Gets the left down and right up point.
	/// </summary>
	/// <param name="points">Points.</param>
	/// <param name="leftDownP">Left down p.</param>
	/// <param name="rightUpP">Right up p.</param>
	static public void getLeftDownAndRightUpPoint(List<Vector2> points,out Vector2 leftDownP,out Vector2 rightUpP)
	{
		shareMethods.AddDiagnosisLogStrMessage("getLeftDownAndRightUpPoint");
		// Corners are chosen by x + y: the largest sum becomes right-up and the smallest becomes
		// left-down. An empty list throws.
		float XY=points[0].x+points[0].y;
		// Here maxXY holds the smallest sum and XY the largest. Example: (0,5), (2,1), (4,4) have
		// sums 5, 3 and 8, so left-down is (2,1) and right-up is (4,4).
		float maxXY=points[0].x+points[0].y;
		leftDownP=points[0];
		rightUpP=points[0];
		for(int i=0;i<points.Count;i++){
			float myXY=points[i].x+points[i].y;
			if(XY<myXY){
				XY=myXY;
				rightUpP=points[i];
			}
			if(maxXY>myXY){
				maxXY=myXY;
				leftDownP=points[i];
			}
		}
	}
    /// <summary>
    /// 获取某个多边形的外框长宽
    /// </summary>
    /// <param name="cRoom"></param>
    /// <param name="Length"></param>
    /// <param name="Width"></param>
    static public void GetRoomMaxLengthAndWidth(RoomDto cRoom, out float Length, out float Width)
    {
        Length = 0;
        Width = 0;
        bool isFirst = true;
        float minx = 0.0f;
        float miny = 0.0f;
        float maxx = 0.0f;
        float maxy = 0.0f;
        // Bounding box of the room's live points, looked up by GUID; deleted or unknown points are
        // skipped and the first live point seeds all four limits. Example: (0,0), (400,0),
        // (400,300) give Length 400 and Width 300; with no live points both stay 0.
        foreach (string p in cRoom.PointGUIDList)
        {
            RoomPointDto rpd = GetPointDataByGUID(p);
            if (rpd == null || rpd.DeleteStatus == DeleteMarkEnum.IsMarkDeleted)
            {
                continue;
            }
			
            if (isFirst)
            {
                isFirst = false;
                minx = (float)rpd.x;
                miny = (float)rpd.y;
                maxx = (float)rpd.x;
                maxy = (float)rpd.y;
            }
            if (minx > (float)rpd.x)
            {
                minx = (float)rpd.x;
            }
            if (miny > (float)rpd.y)
            {
                miny = (float)rpd.y;
            }
            if (maxx < (float)rpd.x)
            {
                maxx = (float)rpd.x;
            }
            if (maxy < (float)rpd.y)
            {
                maxy = (float)rpd.y;
            }
        }
        Length = Mathf.Abs(maxx - minx);
        Width = Mathf.Abs(maxy - miny);
    }
    /// <summary>
    /// 获取书写面积函数(求出房间的中心点)
    /// </summary>
    /// <returns></returns>
    static public Vector2 GetRoomCenter(RoomDto cRoom,out float maxRadius)
    {
		shareMethods.AddDiagnosisLogStrMessage("getLeftDownAndRightUpPoint");
		maxRadius=0;
        // A null room returns the origin with maxRadius 0; a room with no live points also ends at
        // the origin with radius 0.
        if (cRoom == null)
        {
            return Vector2.zero;
        }
        bool isFirst = true;
        float minx = 0.0f;
        float miny = 0.0f;
        float maxx = 0.0f;
        float maxy = 0.0f;
		
		foreach (string p in cRoom.PointGUIDList)
        {
            RoomPointDto rpd = GetPointDataByGUID(p);
            if (rpd == null || rpd.DeleteStatus == DeleteMarkEnum.IsMarkDeleted)
            {
                continue;
            }
			if (isFirst)
            {
                isFirst = false;
                minx = (float)rpd.x;
                miny = (float)rpd.y;
                maxx = (float)rpd.x;
                maxy = (float)rpd.y;
            }
            if (minx > (float)rpd.x)
            {
                minx = (float)rpd.x;
            }
            if (miny > (float)rpd.y)
            {
                miny = (float)rpd.y;
            }
            if (maxx < (float)rpd.x)
            {
                maxx = (float)rpd.x;
            }
            if (maxy < (float)rpd.y)
            {
                maxy = (float)rpd.y;
            }
        }
		// maxRadius is half the larger side of the bounding box. Example: x from 0 to 400 and y
		// from 0 to 300 give centre (200,150) and maxRadius 200.
		maxRadius=Mathf.Abs(maxx-minx)>Mathf.Abs(maxy-miny)?Mathf.Abs(maxx-minx):Mathf.Abs(maxy-miny);
		maxRadius=maxRadius/2;
        float cx = minx + (maxx - minx) / 2;
        float cy = miny + (maxy - miny) / 2;
        return new Vector2(cx, cy);
    }
    
    /// <summary>
	/// Gets the poly focus.
	/// </summary>
	/// <returns>The poly focus.</returns>
	/// <param name="cRoom">C room.</param>
	static public Vector2 GetPolyFocus(RoomDto cRoom){
		GameObject roomCeil3D;
		GameObject roomFloor3D;
		
		// Works from the room's 3D floor mesh rather than its point list, so roomFloor3D must
		// exist for this room.
		GetRoom3DCeilAnd3DFloorByRoomGUID(cRoom.gUID,out roomCeil3D,out roomFloor3D);
		MeshFilter floorMr=roomFloor3D.GetComponent<MeshFilter>();
		Vector3[] verts=floorMr.mesh.vertices;
    	int[] tris=floorMr.mesh.triangles;
    	float polyArea=0;
    	Vector2 retVec;
    	retVec=new Vector2();
    	// Each triangle is moved to world space and the one with the largest area wins; its
    	// centroid's x and z, multiplied by exceptNum, become the result. That centroid lies
    	// inside a floor triangle even for a concave room, where a bounding-box centre may not. A
    	// mesh with no triangles gives (0,0).
    	for (int i=0;i<tris.Length;i+=3){
			Vector3 p1=verts[tris[i+0]];
			Vector3 p2=verts[tris[i+1]];
			Vector3 p3=verts[tris[i+2]];
			
			p1=floorMr.transform.TransformPoint(p1);
			p2=floorMr.transform.TransformPoint(p2);
			p3=floorMr.transform.TransformPoint(p3);
			
    		Dest.Math.Triangle3 t3=new Dest.Math.Triangle3(p1,p2,p3);
    		if(polyArea<t3.CalcArea()){
    			polyArea=t3.CalcArea();
    			retVec=new Vector2((p1.x+p2.x+p3.x)/3*exceptNum,(p1.z+p2.z+p3.z)/3*exceptNum);
    		}
    	}
    	return retVec;
    }
	/// <summary>
	/// 获取点组的中心点
	/// </summary>
	/// <returns>The points center.</returns>
	/// <param name="points">Points.</param>
	static public Vector2 GetPointsCenter(List<Vector2> points){
		shareMethods.AddDiagnosisLogStrMessage("GetPointsCenter");
		bool isFirst=true;
		float minx=0.0f,miny=0.0f,maxx=0.0f,maxy=0.0f;
		// This is the centre of the bounding box, not the mean of the points. Example: (0,0),
		// (10,0), (10,2) give (5,1), while their mean would be about (6.67,0.67). An empty list
		// gives (0,0).
		foreach(Vector2 v2 in points){
			if(isFirst){
				isFirst=false;
				minx=v2.x;
				miny=v2.y;
				maxx=v2.x;
				maxy=v2.y;
			}
			if(minx>v2.x){
				minx=v2.x;
			}
			if(miny>v2.y){
				miny=v2.y;
			}
			if(maxx<v2.x){
				maxx=v2.x;
			}
			if(maxy<v2.y){
				maxy=v2.y;
			}
		}
		float cx = minx + (maxx - minx) / 2;
		float cy = miny + (maxy - miny) / 2;
		return new Vector2(cx, cy);
	}
}
