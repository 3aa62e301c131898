/*
 * Attaches skirting (TiJiaoXian) and top (DingXian) line products to whatever a drop hit, then
 * fetches their textures. When the hit mesh belongs to a "zhuzi_M" product, the product ID and
 * height go on that pillar's RoomProductDto. Otherwise they go on one side (A or B) of a
 * RoomWallDto, any earlier line object for that side is destroyed, and CHouse3D_DragObject builds
 * the new object. The texture step groups waiting objects by address in downLoadWallTextureGObjs,
 * so one fetch serves them all in DownLoadWallTextureCallBacks. Rounding helpers and a hit-angle
 * finder sit alongside.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class DownloadAndCreateAssect : MonoBehaviour {
	//1.创建离最近得x向Mesh的第一个踢脚线和顶线数据
	private void CreateTiJiaoXianAndDingXianAllOrSingle(Products proDto, bool is3D, GameObject curHitObj, Vector3 curHitPoint){
		// A pillar hit takes the pillar path. Otherwise every object in lastoverList gets its own
		// line. With an empty list the single hit object is used, even when it is null; the callee
		// rejects that case.
		ShareMethods.shareMethods.AddLogStrMessage("CreateTiJiaoXianAndDingXianAllOrSingle count = " + DragProductToU3D.dragProductToU3D.lastoverList.Count);
		if (curHitObj != null && curHitObj.transform.parent != null && curHitObj.transform.parent.name.Contains("zhuzi_M")) {
			CreateTiJiaoXianAndDingXianDataToZhuZi (proDto, is3D, curHitObj, curHitPoint);
		}else if (DragProductToU3D.dragProductToU3D.lastoverList.Count > 0) {
			foreach (var hitObj in DragProductToU3D.dragProductToU3D.lastoverList) {
				CreateTiJiaoXianAndDingXianData(proDto, is3D, hitObj, curHitPoint);
			}
		} else {
			CreateTiJiaoXianAndDingXianData(proDto, is3D, curHitObj, curHitPoint);
		}
	}
	//1.创建离最近得x向Mesh的第一个踢脚线和顶线数据
	private void CreateTiJiaoXianAndDingXianDataToZhuZi(Products proDto, bool is3D, GameObject curHitObj, Vector3 curHitPoint){
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("CreateTiJiaoXianAndDingXianDataToZhuZi");
		if (curHitObj == null || curHitObj.transform.parent == null) {
			CSencesController.Instance.fnDragProDontAdd(true);
			return;
		}
		CSencesController.Instance.fnDragProDontAdd(false);
		// The pillar's GUID is read from the grandparent of the hit mesh, not from its direct
		// parent.
		RoomProductDto hitProDto = ShareMethods.GetProductDataByGUID(curHitObj.transform.parent.parent.name);
		if (hitProDto == null || proDto == null) {
			return;
		}
		//创建踢脚线，顶线
		int curHeight = 10;
		// The object name is the pillar GUID plus a kind suffix, so each pillar has one name per
		// line kind.
		string randomGUID = hitProDto.gUID;
		if (proDto.proSort == ProduceSortList.defaultTiJiaoXian) {
			if (hitProDto.zhuZiTiJiaoXianHeight > 0) {
				curHeight = hitProDto.zhuZiTiJiaoXianHeight;
			}
			hitProDto.zhuZiTiJiaoXianID = proDto.ID;
			hitProDto.zhuZiTiJiaoXianHeight = curHeight;
			CHouse3D_DragObject.current.CreateTiJiaoXianAndDingXianGObjToZhuZi (hitProDto, (randomGUID + "_TiJiaoXian"), curHitObj.transform.parent.gameObject, proDto, curHeight, true);
		} else if (proDto.proSort == ProduceSortList.defaultDingXian) {
			if (hitProDto.zhuZiDingXianHeight > 0) {
				curHeight = hitProDto.zhuZiDingXianHeight;
			}
			hitProDto.zhuZiDingXianID = proDto.ID;
			hitProDto.zhuZiDingXianHeight = curHeight;
			CHouse3D_DragObject.current.CreateTiJiaoXianAndDingXianGObjToZhuZi (hitProDto, (randomGUID + "_DingXian"), curHitObj.transform.parent.gameObject, proDto, curHeight, true);
		}
	}
	//1.创建离最近得x向Mesh的第一个踢脚线和顶线数据
	private void CreateTiJiaoXianAndDingXianData(Products proDto, bool is3D, GameObject curHitObj, Vector3 curHitPoint){
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("CreateTiJiaoXianAndDingXianData start");
		if (curHitObj == null || curHitObj.transform.parent == null) {
			CSencesController.Instance.fnDragProDontAdd(true);
			return;
		}
		CSencesController.Instance.fnDragProDontAdd(false);
		// The wall is found by the hit mesh parent's name, and the room by that wall together with
		// the hit mesh.
		RoomWallDto hitRoomWall = ShareMethods.GetWallDataByGUID(curHitObj.transform.parent.name);
		if (hitRoomWall == null || proDto == null) {
			return;
		}
		RoomDto hitRoom = ShareMethods.GetWallMeshInRoom (hitRoomWall, curHitObj);
		if (hitRoom == null) {
			return;
		}
		GameObject randomGameObj = null;
		//删除之前踢脚线和顶线
		string checkChildName = null;
		//根据点击的是A面还是B面来创建
		if (curHitObj.name.ToLower().Contains("_a")) {
			checkChildName = hitRoomWall.gUID + "_a";
		} else if (curHitObj.name.ToLower().Contains("_b")) {
			checkChildName = hitRoomWall.gUID + "_b";
		}
		if (proDto.proSort == ProduceSortList.defaultTiJiaoXian) {
			ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("CreateTiJiaoXianAndDingXianData 1");
			// Only the first child whose lowercase name contains the key is destroyed, then the
			// loop stops. Unity's Destroy takes effect after the current frame's update, so the
			// old object still exists while the new one is built.
			for (int i = 0; i < GlobalObject.tijiaoxianParent.transform.childCount; i++) {
				if (GlobalObject.tijiaoxianParent.transform.GetChild (i) == null) {
					continue;
				}
				GameObject subDelectGameObj = GlobalObject.tijiaoxianParent.transform.GetChild (i).gameObject;
				if ((subDelectGameObj != null) && subDelectGameObj.name.ToLower ().Contains (checkChildName.ToLower ())) {
					GameObject.Destroy (subDelectGameObj);
					break;
				}
			}
		} else if (proDto.proSort == ProduceSortList.defaultDingXian) {
			ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("CreateTiJiaoXianAndDingXianData 2");
			for (int i = 0; i < GlobalObject.dingxianParent.transform.childCount; i++) {
				if (GlobalObject.dingxianParent.transform.GetChild (i) == null) {
					continue;
				}
				GameObject subDelectGameObj = GlobalObject.dingxianParent.transform.GetChild (i).gameObject;
				if ((subDelectGameObj != null) && subDelectGameObj.name.ToLower ().Contains (checkChildName.ToLower ())) {
					GameObject.Destroy (subDelectGameObj);
					break;
				}
			}
		}
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("CreateTiJiaoXianAndDingXianData 3");

		//创建顶线，踢脚线
		bool isTijiaoxian = true;
		if (proDto.proSort == ProduceSortList.defaultTiJiaoXian) {
			isTijiaoxian = true;
			// The height comes from the room rather than the wall. A room value of 0 is replaced
			// by 10 and stored on the room, so every wall of that room gets the same height
			// afterwards.
			int curHeight = 10;
			if (hitRoom.tiJiaoXianHeight > 0) {
				curHeight = hitRoom.tiJiaoXianHeight;
			} else {
				hitRoom.tiJiaoXianHeight = curHeight;
			}
			// The wall side keeps its own copy of the product ID and height, using the same
			// "_a"/"_b" choice as the name key.
			if (curHitObj.name.ToLower().Contains("_a")) {
				hitRoomWall.WallMeshATiJiaoXianID = proDto.ID;
				hitRoomWall.WallMeshATiJiaoXianHeight = curHeight;
			} else if (curHitObj.name.ToLower().Contains("_b")) {
				hitRoomWall.WallMeshBTiJiaoXianID = proDto.ID;
				hitRoomWall.WallMeshBTiJiaoXianHeight = curHeight;
			}
			// The created object comes back through the out parameter and is handed to the texture
			// coroutine below.
			CHouse3D_DragObject.current.CreateTiJiaoXianGObj(hitRoomWall, (checkChildName), curHitObj, proDto, curHeight, out randomGameObj, true);
		} else if (proDto.proSort == ProduceSortList.defaultDingXian) {
			isTijiaoxian = false;
			int curHeight = 10;
			if (hitRoom.dingXianheight > 0) {
				curHeight = hitRoom.dingXianheight;
			} else {
				hitRoom.dingXianheight = curHeight;
			}
			if (curHitObj.name.ToLower().Contains("_a")) {
				hitRoomWall.WallMeshADingXianID = proDto.ID;
				hitRoomWall.WallMeshADingXianHeight = curHeight;
			} else if (curHitObj.name.ToLower().Contains("_b")) {
				hitRoomWall.WallMeshBDingXianID = proDto.ID;
				hitRoomWall.WallMeshBDingXianHeight = curHeight;
			}
			CHouse3D_DragObject.current.CreateDingXianGObj(hitRoomWall, (checkChildName), curHitObj, proDto, curHeight, out randomGameObj, true);
		}
		// StartCoroutine runs the coroutine's body up to its first yield at once, so the download
		// is registered before this method returns.
		StartCoroutine(DownloadTiJiaoXianAndDingXianTex(proDto, randomGameObj));
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("CreateTiJiaoXianAndDingXianData end");
	}

	//2.下载踢脚线，顶线等贴图
	public IEnumerator DownloadTiJiaoXianAndDingXianTex(Products proDto, GameObject _createGObj){
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("DownloadTiJiaoXianAndDingXianTex start");
		// Texture addresses of five characters or fewer are ignored, and no texture is requested
		// for them.
		if (proDto.FloorTexturedownloadURL != null) {
			if (proDto.FloorTexturedownloadURL.Length > 5) {
				// A list already keyed by this address means a download was started before, so
				// only one request is pending per address. If the texture is already cached it is
				// applied at once; otherwise the object waits for the pending callback.
				if (downLoadWallTextureGObjs.ContainsKey (proDto.FloorTexturedownloadURL)) {
					addDownloadWallTextureGobj(proDto.FloorTexturedownloadURL, _createGObj);
					if (ShareMethods.shareMethods.textureAssetDic.ContainsKey (proDto.FloorTexturedownloadURL)) {
						DownLoadWallTextureCallBacks (ShareMethods.shareMethods.textureAssetDic [proDto.FloorTexturedownloadURL], _createGObj, proDto, proDto.FloorTexturedownloadURL);
					}
				} else {
					// The object is registered under the address before the request starts, so the
					// callback finds it in the list.
					addDownloadWallTextureGobj(proDto.FloorTexturedownloadURL, _createGObj);
					// DownLoadWallTextureCallBacks is passed as the completion callback together
					// with the object and product.
					DownloadManage.downloadManage.downloadTestureAsset2 (proDto.FloorTexturedownloadURL, 0, null, 0, null, 0, DownLoadWallTextureCallBacks, _createGObj, proDto);
				}
			}
		}
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("DownloadTiJiaoXianAndDingXianTex end");
		yield return 0;
	}
	/// <summary>
	/// Keeps one list of waiting objects per address; the same object can be added more than once.
	/// </summary>
	private void addDownloadWallTextureGobj(string downloadURL, GameObject gObj) {
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("addDownloadWallTextureGobj start");
		if (downLoadWallTextureGObjs.ContainsKey (downloadURL)) {
			List<GameObject> gObjs = downLoadWallTextureGObjs [downloadURL];
			gObjs.Add (gObj);
		} else {
			List<GameObject> gObjs = new List<GameObject> ();
			gObjs.Add (gObj);
			downLoadWallTextureGObjs.Add (downloadURL, gObjs);
		}
	}
	//下载踢脚线，顶线等贴图回调
	public void DownLoadWallTextureCallBacks(Texture2D texture, GameObject obj, Products proLocal, string downloadURL){
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("DownLoadWallTextureCallBacks start");
		// Only addresses that still have a waiting list are processed; anything else is a no-op
		// apart from logging.
		if (downloadURL != null && downLoadWallTextureGObjs.ContainsKey (downloadURL)) {
			List<GameObject> gObjs = downLoadWallTextureGObjs [downloadURL];
			if (gObjs != null) {
				// The loop iterates a copy because it removes each object from the original list
				// inside the loop.
				List<GameObject> gObjsTemp = new List<GameObject> (gObjs);
				foreach (var gObj in gObjsTemp) {
					if (gObj == null) {
						continue;
					}
					if (texture != null) {
						if ((gObj.GetComponent<Renderer> () != null) && (gObj.GetComponent<Renderer> ().material != null)) {
							gObj.GetComponent<Renderer> ().material.mainTexture = texture;
						}
						// In 3D mode, every object that receives a texture reports the product as
						// fully downloaded.
						if (ShareMethods.is3D && proLocal != null) {
							CSencesController.Instance.fnSetModelLoadStatus (proLocal.ID, SourcesLoadStatus.DownloadComplete);
						}
					}
					if (proLocal != null) {
						if (proLocal.proSort == ProduceSortList.defaultYaoXian && (texture != null)) {
							int imgWidth = texture.width;
							int imgHeight = texture.height;
							double modelWidth = -10;
							double modelHeight = -10;
							CSencesController.Instance.fnGetTextureWidthHeight (proLocal.ID, out modelWidth, out modelHeight);
							// The tiling ratio is the image's aspect divided by the model's
							// aspect. For example, a 1024×256 image (ratio 4) on a 200×100 model
							// (ratio 2) gives 2, so the texture repeats twice across the width.
							float modelScale = ((float)imgWidth / (float)imgHeight / ((float)modelWidth / (float)modelHeight));
							if ((gObj.GetComponent<Renderer> () != null) && (gObj.GetComponent<Renderer> ().material != null)) {
								gObj.GetComponent<Renderer> ().material.shader = Shader.Find ("Diffuse");
								gObj.GetComponent<Renderer> ().material.mainTextureScale = new Vector2 (modelScale, 1);
							}
						}
					}
					// Each processed object leaves the list. With a non-null texture the key stays
					// with an empty list, so later requests for that address take the cached
					// branch at 151.
					gObjs.Remove (gObj);
				}
			}
			if (texture == null) {
				// After a failed download the key is dropped, so the next request for that address
				// starts a new fetch.
				downLoadWallTextureGObjs.Remove (downloadURL);
			}
			// defaultBoDaXian products are marked complete once per callback, whether or not a
			// texture arrived.
			if (proLocal != null && proLocal.proSort == ProduceSortList.defaultBoDaXian && ShareMethods.is3D) {
				CSencesController.Instance.fnSetModelLoadStatus (proLocal.ID, SourcesLoadStatus.DownloadComplete);
			}
		}
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("DownLoadWallTextureCallBacks end");
	}

	//保留小数点后两位
	public static Vector3 AccurateDecimalSecond(Vector3 _vec){
		// Each component is rounded in double precision with System.Math.Round's default midpoint
		// rule (to even), then cast back to float. For example, 2.5678 becomes 2.57.
		return new Vector3 ((float)System.Math.Round (_vec.x, 2), (float)System.Math.Round (_vec.y, 2), (float)System.Math.Round (_vec.z, 2));
	}

	//保留小数点后两位
	public static Vector2 AccurateDecimalSecond(Vector2 _vec){
		return new Vector2 ((float)System.Math.Round (_vec.x, 2), (float)System.Math.Round (_vec.y, 2));
	}

	public static float AccurateDecimalSecond(float _vec){
		return (float)System.Math.Round (_vec, 2);
	}

	//计算点击对象的角度
	private float GetHitMeshAngel(GameObject _meshObj, Vector3 _hitPos, RoomProductDto _roomPro){
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("GetHitMeshAngel start");
		float _angel = 0f;
		GameObject _meshRoot = _meshObj.transform.parent.gameObject;
		Vector2 _hitPos2 = new Vector2 (_hitPos.x, _hitPos.z);
		for (int i = 0; i < 4; i++) {
			GameObject _g3 = ShareMethods.GetSubGameObjectBySubName (_meshRoot, "Furniture0" + (i + 1));
			if (_g3 != null) {
				// Setting parent to null and then back moves the child to the end of its parent's
				// child order.
				_g3.transform.parent = null;
				var cubeMeshAtemp = _g3.GetComponent<MeshFilter> ();
				var CubeMeshA11 = cubeMeshAtemp.mesh;
				var _offsetA = _g3.transform.TransformPoint (CubeMeshA11.vertices [0]);
				var _offsetB = _g3.transform.TransformPoint (CubeMeshA11.vertices [3]);
				_g3.transform.parent = _meshRoot.transform;
				Vector2 _offsetA2 = new Vector2 (_offsetA.x, _offsetA.z);
				Vector2 _offsetB2 = new Vector2 (_offsetB.x, _offsetB.z);
				// The segment ends and the hit point are all multiplied by 1000 before the
				// containment test.
				bool _isIn = DrawRoomScript.drawRoomScript.shareMathD.CheckPointInSegment (_offsetA2 * 1000, _offsetB2 * 1000, _hitPos2 * 1000);
				if (_isIn) {
					var _angelAB = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine (_offsetA2, _offsetB2);
					_angel = -_angelAB;
					_roomPro.onZhuZiMeshName = _g3.name;
					break;
				}
			}
		}
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("GetHitMeshAngel end");
		return _angel;
	}
}
