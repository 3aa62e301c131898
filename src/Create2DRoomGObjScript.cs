/*
 * Rebuilds the 2D plan from the shared ShareMethods.currentProgramData: one method optionally
 * draws the room points and then reloads every wall, and the other places the doors, windows and
 * holes on those walls. The placement method makes two passes over WallList. The first pass only
 * gathers distinct product IDs from non-default items, the wall's DingXian and TiJiaoXian IDs and
 * its YaoXian textures. One batched call then turns those IDs into a product dictionary. The
 * second pass uses that dictionary to create each item once, through Gaia attachment data, scan
 * data or a loading box, and to start image downloads.
 */
using System.Collections.Generic;
using System.Collections.Concurrent;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using GaiaDrawingEnginee;
using UnityEngine.SceneManagement;

public class Create2DRoomGObjScript : MonoBehaviour
{
		/// <summary>
		/// Draws the plan's points only when isCreatePoint is true, then hands the whole WallList
		/// to DrawHouseImage.current.ReloadAllWall in every case.
		/// </summary>
		public static void create2DAllPointAndWall(bool isCreatePoint = false)
		{
				// With the default of false no point objects are made, so a call like
				// create2DAllPointAndWall() only redraws the walls.
				if (isCreatePoint) {
						foreach (RoomPointDto _point in ShareMethods.currentProgramData.PointList) {
								// DeleteStatus 1 marks a deleted point; null and deleted entries
								// get no object.
								if (_point == null || _point.DeleteStatus == 1) {
										continue;
								}
								// The stored x and y are cast to float and z is fixed at 0, so
								// every point sits on the flat 2D plane.
								DrawHouseImage.current.CreatePointGObj(_point, new Vector3((float)_point.x, (float)_point.y, 0f), true);
						}
				}
				// This runs whether or not points were drawn; the two true flags are passed on as
				// they are.
				DrawHouseImage.current.ReloadAllWall(true, true, ShareMethods.currentProgramData.WallList);
		}

		/// <summary>
		/// Creates the 2D objects for every live door, window and hole, and requests button images
		/// for each product found on a wall, using one product lookup shared by all walls.
		/// </summary>
		public static void create2DAllDoorWinHole()
		{
				// 管理所有产品id
				List<string> _allQuestDoorWinHoleResult = new List<string>();
				// Holds the distinct product IDs to fetch; each Contains check before Add keeps an
				// ID that appears on several walls to a single entry.
				List<string> _allDoorWinHoleID = new List<string>();
				// First pass: collects IDs only and creates nothing, so the product lookup below
				// can be made once for all walls.
				for (int nI = 0; nI < ShareMethods.currentProgramData.WallList.Count; nI++) {
						RoomWallDto _wall = ShareMethods.currentProgramData.WallList[nI];
						if (_wall.IsNullOrDeleted())
								continue;
						// 门
						if (_wall.WallDoorList != null && _wall.WallDoorList.Count > 0) {
								for (int nI2 = 0; nI2 < _wall.WallDoorList.Count; nI2++) {
										if (_wall.WallDoorList[nI2] == null || _wall.WallDoorList[nI2].DeleteStatus == 1)
												continue;
										// Gaia default doors and doors with an empty doorProductID
										// add no ID. The second pass handles defaults without a
										// product, and a door with an empty ID and no product
										// simply gets nothing drawn.
										if (!_wall.WallDoorList[nI2].isGaiaDefault && !string.IsNullOrEmpty(_wall.WallDoorList[nI2].doorProductID)) {
												if (!_allDoorWinHoleID.Contains(_wall.WallDoorList[nI2].doorProductID)) {
														_allDoorWinHoleID.Add(_wall.WallDoorList[nI2].doorProductID);
												}
										}
								}
						}
						// 窗
						if (_wall.WallWindowList != null && _wall.WallWindowList.Count > 0) {
								for (int nI2 = 0; nI2 < _wall.WallWindowList.Count; nI2++) {
										if (_wall.WallWindowList[nI2] == null || _wall.WallWindowList[nI2].DeleteStatus == 1)
												continue;
										// Windows carry their product in the field named
										// doorProductID as well.
										if (!_wall.WallWindowList[nI2].isGaiaDefault && !string.IsNullOrEmpty(_wall.WallWindowList[nI2].doorProductID)) {
												if (!_allDoorWinHoleID.Contains(_wall.WallWindowList[nI2].doorProductID)) {
														_allDoorWinHoleID.Add(_wall.WallWindowList[nI2].doorProductID);
												}
										}
								}
						}
						if (_wall.WallHoleList != null && _wall.WallHoleList.Count > 0) {
								for (int nI2 = 0; nI2 < _wall.WallHoleList.Count; nI2++) {
										if (_wall.WallHoleList[nI2] == null || _wall.WallHoleList[nI2].DeleteStatus == 1)
												continue;
										if (!_wall.WallHoleList[nI2].isGaiaDefault && !string.IsNullOrEmpty(_wall.WallHoleList[nI2].doorProductID)) {
												if (!_allDoorWinHoleID.Contains(_wall.WallHoleList[nI2].doorProductID)) {
														_allDoorWinHoleID.Add(_wall.WallHoleList[nI2].doorProductID);
												}
										}
								}
						}
						// Any non-empty DingXian or TiJiaoXian ID is collected, even when the wall
						// has no doors, windows or holes.
						if (_wall.WallMeshADingXianID != null && _wall.WallMeshADingXianID.Length > 0 && !string.IsNullOrEmpty(_wall.WallMeshADingXianID)) {
								if (!_allDoorWinHoleID.Contains(_wall.WallMeshADingXianID)) {
										_allDoorWinHoleID.Add(_wall.WallMeshADingXianID);
								}
						}
						if (_wall.WallMeshBDingXianID != null && _wall.WallMeshBDingXianID.Length > 0 && !string.IsNullOrEmpty(_wall.WallMeshBDingXianID)) {
								if (!_allDoorWinHoleID.Contains(_wall.WallMeshBDingXianID)) {
										_allDoorWinHoleID.Add(_wall.WallMeshBDingXianID);
								}
						}
						if (_wall.WallMeshATiJiaoXianID != null && _wall.WallMeshATiJiaoXianID.Length > 0 && !string.IsNullOrEmpty(_wall.WallMeshATiJiaoXianID)) {
								if (!_allDoorWinHoleID.Contains(_wall.WallMeshATiJiaoXianID)) {
										_allDoorWinHoleID.Add(_wall.WallMeshATiJiaoXianID);
								}
						}
						if (_wall.WallMeshBTiJiaoXianID != null && _wall.WallMeshBTiJiaoXianID.Length > 0 && !string.IsNullOrEmpty(_wall.WallMeshBTiJiaoXianID)) {
								if (!_allDoorWinHoleID.Contains(_wall.WallMeshBTiJiaoXianID)) {
										_allDoorWinHoleID.Add(_wall.WallMeshBTiJiaoXianID);
								}
						}
						// Each live YaoXian entry can add two IDs, from YaoXianTex and WallTex.
						// Both objects must be set, because only the entry itself is checked for
						// null.
						if (_wall.YaoXianList != null && _wall.YaoXianList.Count > 0) {
								for (int nI2 = 0; nI2 < _wall.YaoXianList.Count; nI2++) {
										if (_wall.YaoXianList[nI2] == null || _wall.YaoXianList[nI2].DeleteStatus == 1) {
												continue;
										}
										if (!string.IsNullOrEmpty(_wall.YaoXianList[nI2].YaoXianTex.ProductID)) {
												if (!_allDoorWinHoleID.Contains(_wall.YaoXianList[nI2].YaoXianTex.ProductID)) {
														_allDoorWinHoleID.Add(_wall.YaoXianList[nI2].YaoXianTex.ProductID);
												}
										}
										if (!string.IsNullOrEmpty(_wall.YaoXianList[nI2].WallTex.ProductID)) {
												if (!_allDoorWinHoleID.Contains(_wall.YaoXianList[nI2].WallTex.ProductID)) {
														_allDoorWinHoleID.Add(_wall.YaoXianList[nI2].WallTex.ProductID);
												}
										}
								}
						}
				}
				// The single batched lookup. Items are later read through
				// ProductsDicExtensions.GetProductDto, and a null result there means the item is
				// skipped.
				Dictionary<string, Products> _productsDic = CSencesController.Instance.fnGetProductsByIDs(_allDoorWinHoleID);
				for (int nI = 0; nI < ShareMethods.currentProgramData.WallList.Count; nI++) {
						RoomWallDto _wall = ShareMethods.currentProgramData.WallList[nI];
						if (_wall.IsNullOrDeleted())
								continue;
						// May be null. It is still passed to create2DDoubleFaceAttachments for
						// Gaia default doors, windows and holes.
						var _gaiaWall = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID(_wall.gUID);
						// Gaia attachments are built straight from the Gaia wall only when
						// ProviderType is 1, the Gaia wall has attachments, and all three lists
						// exist but are empty. For example, a wall with two attachments and three
						// empty lists qualifies, but a null WallDoorList does not.
						if (_gaiaWall != null && _gaiaWall.GetDoubleFaceAttachments().Count > 0 && ShareMethods.currentProgramData.ProviderType == 1 && _wall.WallDoorList != null && _wall.WallDoorList.Count == 0 && _wall.WallWindowList != null && _wall.WallWindowList.Count == 0 && _wall.WallHoleList != null && _wall.WallHoleList.Count == 0) {
								AccurateDrawShareMathods.current.CreateRoomWallDoorWinHoleByGaiaData(_gaiaWall);
						}
						if (_wall.WallDoorList != null && _wall.WallDoorList.Count > 0) {
								for (int nI2 = 0; nI2 < _wall.WallDoorList.Count; nI2++) {
										// As in the first pass, a null entry is skipped here. The
										// gUID check means an item shared by two walls is placed
										// only once.
										if (_wall.WallDoorList[nI2] == null || _wall.WallDoorList[nI2].DeleteStatus == 1 || _allQuestDoorWinHoleResult.Contains(_wall.WallDoorList[nI2].gUID))
												continue;
										// The gUID is recorded before any creation, so a later
										// wall sharing this door skips it even if nothing below
										// gets drawn (for example when the product is not found).
										_allQuestDoorWinHoleResult.Add(_wall.WallDoorList[nI2].gUID);
										if (_wall.WallDoorList[nI2].isGaiaDefault) {
												// With basicsProviderType 2, a Gaia default door is
												// drawn from its double-face attachment found by
												// gUID. Otherwise it is placed from scan data with
												// both offset vectors at zero.
												if (ShareMethods.currentProgramData.basicsProviderType == 2) {
														ShareMethods.shareMethods.AddLogStrMessage("CurrentProgramDataJsonToObject //设置门1 _wall" + _wall.gUID);
														var gea_door = AccurateDrawShareMathods.current.GetDoubleFaceAttachmentByGUID(_wall.WallDoorList[nI2].gUID);
														AccurateDrawCreateGObj.current.create2DDoubleFaceAttachments(gea_door, _gaiaWall);
												} else {
														//下载模型，计算摆放位置
														DownloadAndCreateAssect.downloadAndCreateAssect.createDoorWin2DGObjByScaningData(_wall, _wall.WallDoorList[nI2], null, null, new Vector2(0, 0), new Vector2(0, 0));
												}
										} else {
												ShareMethods.shareMethods.AddLogStrMessage("CurrentProgramDataJsonToObject //设置门2 _wall" + _wall.gUID);
												// A door whose product is missing from the
												// dictionary gets no loading box and no image, but
												// its gUID stays recorded.
												Products pd = ProductsDicExtensions.GetProductDto(_productsDic, _wall.WallDoorList[nI2].doorProductID);
												if (pd != null) {
														// isMiniVersion is copied from the product onto the
														// door before the loading box is created from it.
														_wall.WallDoorList[nI2].isMiniVersion = pd.isMiniVersion;
														DownloadManage.downloadManage.downloadButtonImageUrl(pd.ButtonImageUrl, pd);
														DownloadAndCreateAssect.downloadAndCreateAssect.CreateDoorWinLoadingBoxIn2D(_wall.WallDoorList[nI2], null, null, pd);
												}
												//创建loadingbox
										}
								}
						}
						// Windows follow the door logic and share the same gUID record, so one
						// gUID is placed only once across all three kinds.
						if (_wall.WallWindowList != null && _wall.WallWindowList.Count > 0) {
								for (int nI2 = 0; nI2 < _wall.WallWindowList.Count; nI2++) {
										if (_wall.WallWindowList[nI2] == null || _wall.WallWindowList[nI2].DeleteStatus == 1 || _allQuestDoorWinHoleResult.Contains(_wall.WallWindowList[nI2].gUID))
												continue;
										_allQuestDoorWinHoleResult.Add(_wall.WallWindowList[nI2].gUID);

										if (_wall.WallWindowList[nI2].isGaiaDefault) {
												if (ShareMethods.currentProgramData.basicsProviderType == 2) {
														ShareMethods.shareMethods.AddLogStrMessage("CurrentProgramDataJsonToObject //设置窗1 _wall" + _wall.gUID);
														var gea_window = AccurateDrawShareMathods.current.GetDoubleFaceAttachmentByGUID(_wall.WallWindowList[nI2].gUID);
														AccurateDrawCreateGObj.current.create2DDoubleFaceAttachments(gea_window, _gaiaWall);
												} else {
														//下载模型，计算摆放位置
														DownloadAndCreateAssect.downloadAndCreateAssect.createDoorWin2DGObjByScaningData(_wall, null, _wall.WallWindowList[nI2], null, new Vector2(0, 0), new Vector2(0, 0));
												}
										} else {
												ShareMethods.shareMethods.AddLogStrMessage("CurrentProgramDataJsonToObject //设置窗2 _wall" + _wall.gUID);
												Products pd = ProductsDicExtensions.GetProductDto(_productsDic, _wall.WallWindowList[nI2].doorProductID);
												if (pd != null) {
														_wall.WallWindowList[nI2].isMiniVersion = pd.isMiniVersion;
														DownloadManage.downloadManage.downloadButtonImageUrl(pd.ButtonImageUrl, pd);
														// The argument slot picks the kind: door first,
														// window second, hole third, with the other two
														// null.
														DownloadAndCreateAssect.downloadAndCreateAssect.CreateDoorWinLoadingBoxIn2D(null, _wall.WallWindowList[nI2], null, pd);
												}
												//创建loadingbox
										}
								}
						}
						if (_wall.WallHoleList != null && _wall.WallHoleList.Count > 0) {
								for (int nI2 = 0; nI2 < _wall.WallHoleList.Count; nI2++) {
										if (_wall.WallHoleList[nI2] == null || _wall.WallHoleList[nI2].DeleteStatus == 1 || _allQuestDoorWinHoleResult.Contains(_wall.WallHoleList[nI2].gUID))
												continue;
										_allQuestDoorWinHoleResult.Add(_wall.WallHoleList[nI2].gUID);
										// Gaia default holes always take the attachment path;
										// unlike doors and windows, there is no basicsProviderType
										// check and no scan-data branch.
										if (_wall.WallHoleList[nI2].isGaiaDefault) {
												ShareMethods.shareMethods.AddLogStrMessage("CurrentProgramDataJsonToObject //设置墙洞1 _wall" + _wall.gUID);
												var gea_hole = AccurateDrawShareMathods.current.GetDoubleFaceAttachmentByGUID(_wall.WallHoleList[nI2].gUID);
												AccurateDrawCreateGObj.current.create2DDoubleFaceAttachments(gea_hole, _gaiaWall);
										} else {
												ShareMethods.shareMethods.AddLogStrMessage("CurrentProgramDataJsonToObject //设置墙洞2 _wall" + _wall.gUID);
												Products pd = ProductsDicExtensions.GetProductDto(_productsDic, _wall.WallHoleList[nI2].doorProductID);
												if (pd != null) {
														_wall.WallHoleList[nI2].isMiniVersion = pd.isMiniVersion;
														DownloadManage.downloadManage.downloadButtonImageUrl(pd.ButtonImageUrl, pd);
														DownloadAndCreateAssect.downloadAndCreateAssect.CreateDoorWinLoadingBoxIn2D(null, null, _wall.WallHoleList[nI2], pd);
												}
												//创建loadingbox
										}
								}
						}
						// For the four line IDs only the product's button image is downloaded; no
						// object is created here.
						if (_wall.WallMeshADingXianID != null && _wall.WallMeshADingXianID.Length > 0) {
								Products pd = ProductsDicExtensions.GetProductDto(_productsDic, _wall.WallMeshADingXianID);
								if (pd != null) {
										DownloadManage.downloadManage.downloadButtonImageUrl(pd.ButtonImageUrl, pd);
								}
						}
						if (_wall.WallMeshBDingXianID != null && _wall.WallMeshBDingXianID.Length > 0) {
								Products pd = ProductsDicExtensions.GetProductDto(_productsDic, _wall.WallMeshBDingXianID);
								if (pd != null) {
										DownloadManage.downloadManage.downloadButtonImageUrl(pd.ButtonImageUrl, pd);
								}
						}
						if (_wall.WallMeshATiJiaoXianID != null && _wall.WallMeshATiJiaoXianID.Length > 0) {
								Products pd = ProductsDicExtensions.GetProductDto(_productsDic, _wall.WallMeshATiJiaoXianID);
								if (pd != null) {
										DownloadManage.downloadManage.downloadButtonImageUrl(pd.ButtonImageUrl, pd);
								}
						}
						if (_wall.WallMeshBTiJiaoXianID != null && _wall.WallMeshBTiJiaoXianID.Length > 0) {
								Products pd = ProductsDicExtensions.GetProductDto(_productsDic, _wall.WallMeshBTiJiaoXianID);
								if (pd != null) {
										DownloadManage.downloadManage.downloadButtonImageUrl(pd.ButtonImageUrl, pd);
								}
						}
						// YaoXian textures also only trigger image downloads. There is no gUID
						// record here, so a product used on several walls is requested once per
						// use.
						if (_wall.YaoXianList != null && _wall.YaoXianList.Count > 0) {
								for (int nI2 = 0; nI2 < _wall.YaoXianList.Count; nI2++) {
										if (_wall.YaoXianList[nI2] == null || _wall.YaoXianList[nI2].DeleteStatus == 1) {
												continue;
										}
										// Each texture is looked up separately, and a null product
										// skips only that download, so the WallTex lookup still
										// runs.
										Products pd = ProductsDicExtensions.GetProductDto(_productsDic, _wall.YaoXianList[nI2].YaoXianTex.ProductID);
										if (pd != null) {
												DownloadManage.downloadManage.downloadButtonImageUrl(pd.ButtonImageUrl, pd);
										}
										pd = ProductsDicExtensions.GetProductDto(_productsDic, _wall.YaoXianList[nI2].WallTex.ProductID);
										if (pd != null) {
												DownloadManage.downloadManage.downloadButtonImageUrl(pd.ButtonImageUrl, pd);
										}
								}
						}
				}
		}
}
