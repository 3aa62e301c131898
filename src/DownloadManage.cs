/*
 * Queues and loads the files that products, textures, models, shader materials, panoramas and list
 * thumbnails need, runs a limited number of downloads at once, and reports each finished group
 * through a typed callback. Each public entry method builds one shared status dictionary per
 * request group, mapping URL to 0, 1 or 2 and sometimes holding an "isCallBack" flag, plus one
 * userInfo dictionary per URL, and hands them to addDownloadURL. That method puts the first
 * request for a logical URL on waitingLoadList and parks later requests for the same URL on
 * dontDownloadList. FixedUpdate moves entries into loadingList and starts downloadByURL, which
 * retries and then routes the bytes through myCallBack to disk caching, decryption or decoding,
 * and the ShareMethods caches. checkProductDownloadEnd decides when a group is complete and pushes
 * it onto callbackList, which FixedUpdate drains one entry per tick; when all four lists are
 * empty, FixedUpdate closes whichever bulk loading mode is active.
 */
using UnityEngine;
using System;
using System.Collections;
using System.IO;
using System.Collections.Generic;

/// <summary>
/// Awake publishes this instance through the static downloadManage field, so this component is used
/// as a scene singleton. All queue lists below are plain lists touched from FixedUpdate, from
/// coroutines and from callbacks queued back to the main thread.
/// </summary>
public class DownloadManage : MonoBehaviour
{
	//订阅信息，并在下载完成时把资料发送出去

	[HideInInspector]
	public static DownloadManage	downloadManage;  //创建静态变量

	//是否取消进入3D
	public bool isCancelGo3D = false;

	/// <summary>
	/// The setter resets progress tracking. It replaces the product list, clears loadProduct, and
	/// calls ShowLoadProgress with an empty ID. For an empty list that call returns at once;
	/// otherwise it reports the ratio from the freshly cleared loadProduct.
	/// </summary>
	public List<string> TotalProduct
	{
		get
		{
			return totalProduct;
		}
		set
		{
			this.totalProduct = value;
			this.loadProduct.Clear();
			ShowLoadProgress(string.Empty);
		}
	}
	
	/// <summary>
	/// FIFO of download entries not yet started. Each entry holds URLStr (the address actually
	/// fetched, which is a local file or a remote URL), myCallBack, UserInfo and ErrorNum.
	/// FixedUpdate takes index 0 at most once per tick.
	/// </summary>
	[HideInInspector]
	public List<Dictionary<string, object>> waitingLoadList = new List<Dictionary<string,object>>();
	/// <summary>
	/// Entries whose download coroutine has started. Its Count is compared with maxLoadingNum to
	/// cap concurrency. An entry is removed only when its processing ends, either in the failure
	/// branch of downloadByURL or in the methods that finish caching, so a slot stays taken through
	/// decryption.
	/// </summary>
	[HideInInspector]
	public List<Dictionary<string, object>> loadingList = new List<Dictionary<string, object>>();
	/// <summary>
	/// Requests whose logical URL was already claimed in ShareMethods.downloadedURL by an earlier
	/// request. Nothing downloads for them. FixedUpdate polls the caches every tick to set their
	/// status, and checkProductDownloadEnd removes them once their group is complete.
	/// </summary>
	[HideInInspector]
	public List<Dictionary<string, object>> dontDownloadList = new List<Dictionary<string, object>>();
	/// <summary>
	/// userInfo dictionaries of groups judged complete by checkProductDownloadEnd. FixedUpdate
	/// hands only the first one to callbackFun per tick and then removes it, so callbacks are
	/// spread over successive ticks.
	/// </summary>
	public List<Dictionary<string, object>> callbackList = new List<Dictionary<string, object>>();
	private int maxLoadingNum = 4;//支持的同时下载量（IOS为4，其他平台为5）
	/// <summary>
	/// totalProduct holds the product IDs expected in the current load and loadProduct holds the
	/// distinct IDs already reported. ShowLoadProgress divides the two counts.
	/// </summary>
	public	List<string>	totalProduct;//queue
	public	List<string>	loadProduct = new List<string>();
	
	private bool isCallBacking;

	/// <summary>
	/// Counts the FixedUpdate ticks spent with all queues empty while a texture quality change
	/// still waits on CHouse3D.waitingSetTexGObjs. Once the count passes 50, that list is cleared.
	/// </summary>
	private int downloadEndTimer;
	/// <summary>
	/// The concurrency cap stays at its default of 4 only when ShareMethods.CheckPlatformIsiOS
	/// reports iOS. totalProduct is created here so that the TotalProduct getter and
	/// ShowLoadProgress never see null before the setter is used.
	/// </summary>
	void Awake()
	{ 
		totalProduct = new List<string>();
		downloadManage = this;
		if(!ShareMethods.CheckPlatformIsiOS())
		{
			maxLoadingNum = 5;
		}
	}

	/// <summary>
	/// Runs on every physics step. Per tick it starts at most one waiting download, resolves all
	/// parked requests against the caches, and fires at most one completed callback. The later
	/// blocks each test that all four lists are empty, and then end one loading mode and hide the
	/// loading indicator with "0".
	/// </summary>
	void FixedUpdate()
	{
		if(!isCancelGo3D)
		{
			// A new download starts only when ShareMethods.shareMethods.isWriteTxtEnd is true and
			// fewer than maxLoadingNum downloads are running. For example, with a cap of 5 and
			// five entries in loadingList, waiting entries stay queued until a finished download
			// removes itself.
			if (waitingLoadList.Count > 0 && ShareMethods.shareMethods.isWriteTxtEnd && loadingList.Count < maxLoadingNum)
			{
				try
				{
					// The head entry is removed from waitingLoadList whether or not it is null. A
					// null entry is dropped without being tracked in loadingList, so it cannot
					// block the queue or hold a slot.
					Dictionary<string, object> loadURLDic =  waitingLoadList[0];
					if(loadURLDic != null)
					{
						loadingList.Add(loadURLDic);
					}
					waitingLoadList.RemoveAt(0);

					if(loadURLDic != null)
					{
						StartCoroutine(downloadByURL(loadURLDic));
					}
				}
				catch(System.Exception e)
				{
					ShareMethods.shareMethods.AddLogStrMessage("download catch error = " + e.Message);
				}
			}
			
			if (dontDownloadList.Count > 0)
			{
				// Iterates over a copy, because checkProductDownloadEnd at the bottom of the loop
				// can remove the current entry from dontDownloadList. Removing from the list being
				// enumerated would make foreach throw.
				List<Dictionary<string, object>> snapshot = new List<Dictionary<string,object>>(dontDownloadList);
				foreach(Dictionary<string, object> dontDownloadDic in snapshot)
				{
					Dictionary<string, object> userInfoDic = dontDownloadDic["UserInfo"] as Dictionary<string, object>;
					//产品缓存完成
					string functionType = userInfoDic["FunctionType"] as string;
					
					// Shader requests are keyed by local shader path and resolve against
					// ShareMethods.loadedMaterial. Every other type resolves against
					// loaderObjectDic or textureAssetDic.
					if(functionType == "downloadShaderAsset")
					{
						string urlStr = userInfoDic["UrlStr"] as string;
						
						// Once the download this request waited on has put the material in the
						// cache, the parked request's own URL is marked 1 (loaded) in its group's
						// status dictionary.
						if(ShareMethods.loadedMaterial.ContainsKey(urlStr))
						{
							Dictionary<string, int> downloadStatus = userInfoDic["DownloadStatus"] as Dictionary<string, int>;
							if(downloadStatus.ContainsKey(urlStr))
							{
								downloadStatus[urlStr] = 1;
							}
						}
						else if(waitingLoadList.Count == 0 && loadingList.Count == 0 && !ShareMethods.loadedMaterial.ContainsKey(urlStr))
						{
							// With nothing queued or running and the asset still not cached, the
							// parked request has no download left to wait on. Its URL is therefore
							// marked 2 (failed) so that the group can finish.
							Dictionary<string, int> downloadStatus = userInfoDic["DownloadStatus"] as Dictionary<string, int>;
							if(downloadStatus.ContainsKey(urlStr))
							{	
								downloadStatus[urlStr] = 2;
							}
						}
					}
					else
					{
						string urlStr = userInfoDic["UrlStr"] as string;

						if(ShareMethods.shareMethods.loaderObjectDic.ContainsKey(urlStr) || ShareMethods.shareMethods.textureAssetDic.ContainsKey(urlStr))
						{
							Dictionary<string, int> downloadStatus = userInfoDic["DownloadStatus"] as Dictionary<string, int>;
							if(downloadStatus.ContainsKey(urlStr))
							{
								downloadStatus[urlStr] = 1;
							}
						}
						else if(waitingLoadList.Count == 0 && loadingList.Count == 0 && !ShareMethods.shareMethods.loaderObjectDic.ContainsKey(urlStr) && !ShareMethods.shareMethods.textureAssetDic.ContainsKey(urlStr))
						{
							Dictionary<string, int> downloadStatus = userInfoDic["DownloadStatus"] as Dictionary<string, int>;
							// A file flagged isDisplay false is never cached by
							// decryptedFileByData or by the plain-image path. Its absence from the
							// caches is therefore accepted as 1 instead of 2 once every queue is
							// empty.
							bool isDisplay = true;
							if(userInfoDic.ContainsKey("isDisplay"))
							{
								object isDisplayObj = userInfoDic["isDisplay"];
								isDisplay = bool.Parse(isDisplayObj.ToString());
							}
							
							if(downloadStatus.ContainsKey(urlStr))
							{
								if(isDisplay)
								{
									downloadStatus[urlStr] = 2;
								}
								else
								{
									downloadStatus[urlStr] = 1;
								}
							}
						}
					}
					
					// Re-evaluated for every parked entry on every tick. When the group is
					// complete, the entry removes itself from dontDownloadList, and a matching
					// callback may be queued.
					checkProductDownloadEnd(userInfoDic);
				}
			}
			// callbackFun runs before the entry is removed, so a callback that enqueues new work
			// still sees this entry in callbackList. Remove deletes the first reference-equal
			// entry, which is the one just handled.
			if (callbackList.Count > 0)
			{
				Dictionary<string, object> userInfoDic = callbackList[0];
				callbackFun(userInfoDic);
				callbackList.Remove(userInfoDic);
			}
		}
		
		// Ends a scene load once DrawRoomScript.loadScene is set and all four lists are empty.
		// This block sits outside the isCancelGo3D guard, so a cancelled load also ends here after
		// its queues drain. It resets the load flags, destroys the placeholder boxes, and turns
		// room rendering back on.
		if(DrawRoomScript.drawRoomScript != null && DrawRoomScript.drawRoomScript.loadScene && dontDownloadList.Count == 0 && waitingLoadList.Count == 0 && loadingList.Count == 0 && callbackList.Count == 0)
		{
			if(AIRoomManager.current.beginLoadAIRoom)
			{
				AIRoomManager.current.beginLoadAIRoom = false;
			}
			
			CUserInterface.fnSetLoading("0");
			destroyLoadingBoxGObj();
			DrawRoomScript.drawRoomScript.loadScene = false;
			
			DrawRoomScript.drawRoomScript.beginLoad = false;
			
			DrawRoomScript.drawRoomScript.setDontRenderRoom(false);
			
			// Clearing isCancelGo3D reopens addDownloadURL and the queue processing at the top of
			// FixedUpdate for the next load.
			this.isCancelGo3D = false;
			
			// The house layout status check and the 3D finish notification are sent only in 3D
			// mode. The wall refresh and button status update below run in both modes.
			if (ShareMethods.is3D)
			{
				CSencesController.Instance.CheckHouseLayoutDownloadStatus();
				CSencesController.Instance.fnfinishLoad3D();
			}
			
			if(CHouse3D.cHouse3D.isCloseSetLightGo3D)
			{
				CHouse3D.cHouse3D.isCloseSetLightGo3D = false;
				CSencesController.Instance.fnCloseSetLightEnd ();
			}

			if (DrawRoomScript.drawRoomScript.AppCurrentMode == AppMode.HomeMode)
			{
				CSencesController.Instance.fnEnterHomeEnd();
			}
			
			//每次加载完之后都要刷新墙的高度，强制刷新，更新内存
			CHouse3D.cHouse3D.RefulshWall(false);
			
			ShareMethods.shareMethods.SetBatchChangeTexturesBtnStatus();
		}

		// A batch texture change has no completion callback of its own. It ends on the first tick
		// that finds all four lists empty.
		if(ShareMethods.shareMethods != null && ShareMethods.shareMethods.beginBatchChangeTexture)
		{
			if(dontDownloadList.Count == 0 && waitingLoadList.Count == 0 && loadingList.Count == 0 && callbackList.Count == 0)
			{
				ShareMethods.shareMethods.beginBatchChangeTexture = false;
				CUserInterface.fnSetLoading("0");
			}
		}

		// An AI room load also waits until DownloadAndCreateAssect has no 2D or 3D loading boxes
		// left. While it waits, each tick reports progress as "total_current": with allLoadNum 20
		// and curLoadNum 7, the string is "20_7".
		if (ShareMethods.shareMethods != null && AIRoomManager.current.beginLoadAIRoom)
		{
			if(dontDownloadList.Count == 0 && waitingLoadList.Count == 0 && loadingList.Count == 0 && callbackList.Count == 0
			   && DownloadAndCreateAssect.downloadAndCreateAssect._3DLoadingBoxDic.Count == 0 && DownloadAndCreateAssect.downloadAndCreateAssect._2DLoadingBoxDic.Count == 0)
			{
				AIRoomManager.current.beginLoadAIRoom = false;
				CUserInterface.fnSetLoading("0");

				//ai-room end(ai-room imported completely)
				if(AIRoomManager.current.isAIroomCreate){
                	// Unused products are returned only when the AI room was created here, not on
                	// every AI room load.
                	AIRoomManager.current.returnUnuserdProductsJson();
				}
                //生成3d的已下载的视频
                if(ShareMethods.is3D && ShareMethods.shareMethods.willDownloadedShiPin != null && ShareMethods.shareMethods.willDownloadedShiPin.Count > 0)
                {
                    // Each stored ShiPin entry is applied through setShiPinHeightOrBedding with
                    // its key only after the whole AI room has finished loading.
                    foreach(string key in ShareMethods.shareMethods.willDownloadedShiPin.Keys)
                    {
                        DownloadAndCreateAssect.downloadAndCreateAssect.setShiPinHeightOrBedding(ShareMethods.shareMethods.willDownloadedShiPin[key],key);
                    }
                }

				CSencesController.Instance.fnreturnAiRoomComplete();
				ShareMethods.shareMethods.SetBatchChangeTexturesBtnStatus();
			}
			else
			{
				CSencesController.Instance.fnreturnAiRoomCurLoadingNum(AIRoomManager.current.allLoadNum+"_"+AIRoomManager.current.curLoadNum);
			}
		}

		// SuDa quick-copy loading ends on the first idle tick. It restores the current product
		// selection through the 2D or 3D path, chosen by ShareMethods.is3D.
		if(ShareMethods.shareMethods != null && ShareMethods.shareMethods.isBeginLoadSuDa && dontDownloadList.Count == 0 && waitingLoadList.Count == 0 && loadingList.Count == 0 && callbackList.Count == 0)
		{
			ShareMethods.shareMethods.isBeginLoadSuDa = false;
			CSencesController.Instance.fnQuickCopyShowroomLoadComplete();

			if(!ShareMethods.is3D)
			{
				FastLoadShowRoom.current.CurrentChoose2DProduct();
			}
			else
			{
				FastLoadShowRoom.current.CurrentChoose3DProduct();
			}
			
			CUserInterface.fnSetLoading("0");

			ShareMethods.shareMethods.SetBatchChangeTexturesBtnStatus();
		}

		// The ZuHe creation mode waits on the 3D loading boxes but not on the 2D ones before it
		// clears its flag.
		if(DownloadAndCreateAssect.downloadAndCreateAssect != null && DownloadAndCreateAssect.downloadAndCreateAssect.isCreat3DZuHe && dontDownloadList.Count == 0 && waitingLoadList.Count == 0 && loadingList.Count == 0 && DownloadAndCreateAssect.downloadAndCreateAssect._3DLoadingBoxDic.Count == 0 && callbackList.Count == 0)
		{
			CUserInterface.fnSetLoading("0");
			DownloadAndCreateAssect.downloadAndCreateAssect.isCreat3DZuHe = false;

			ShareMethods.shareMethods.SetBatchChangeTexturesBtnStatus();
		}

		//更改纹理
		if(CHouse3D.cHouse3D != null && CHouse3D.cHouse3D.changeTextureQuality && dontDownloadList.Count == 0 && waitingLoadList.Count == 0 && loadingList.Count == 0 && callbackList.Count == 0)
		{
			// The counter is not reset when the texture list empties on its own, so it carries
			// over into the next quality change.
			downloadEndTimer++;

			// The mode ends as soon as waitingSetTexGObjs is empty. Otherwise, on the tick the
			// counter reaches 51 the list is cleared and the counter set to 0, so the next tick
			// takes the first branch and ends the mode.
			if(CHouse3D.cHouse3D.waitingSetTexGObjs.Count == 0)
			{
				CHouse3D.cHouse3D.changeTextureQuality = false;
				CUserInterface.fnSetLoading("0");
			}
			else if(downloadEndTimer > 50)
			{
				downloadEndTimer = 0;

				CHouse3D.cHouse3D.waitingSetTexGObjs.Clear();
			}
		}
	}
	
	/// <summary>
	/// Counts each product ID at most once and reports the share of finished products as a
	/// whole-number percentage. For example, 2 of 3 products gives 0.6667, then 66.67, formatted by
	/// "{0:F0}" as "67".
	/// </summary>
	private	void	ShowLoadProgress(string productID)
	{
		// An empty product list reports nothing, which also avoids dividing by a zero count.
		if (this.TotalProduct.Count <= 0)
		{
			return;
		}
		
		// IDs that are not part of totalProduct are not counted, but the current percentage is
		// still re-sent to the UI.
		if (this.TotalProduct.Contains(productID))
		{
			if (!this.loadProduct.Contains(productID))
			{
				this.loadProduct.Add(productID);
			}
		}

		float progress = (float)this.loadProduct.Count / (float)this.TotalProduct.Count;
		string progressStr = string.Format("{0:F0}", progress * 100);
		CUserInterface.fnShowProgress(progressStr);
	}
	
	/// <summary>
	/// Dispatches one completed group to the caller's delegate, which is stored under
	/// "DownloadCallBack" and cast by FunctionType, passing the cached asset where the case needs
	/// one. Each case checks the userInfo keys it reads and the cache entry it passes, so a missing
	/// asset skips the delegate instead of passing null.
	/// </summary>
	private void callbackFun(Dictionary<string, object> userInfoDic)
	{
		bool textureReturned = false;//是否有可返回的产品。如果没有可返回的产品，哪怕处理了，后续的刷新按钮，切换纹理品质的操作也不会执行。

		// When loading was cancelled, no delegate is called. The method still reaches the final
		// block, but textureReturned stays false there.
		if (userInfoDic != null && !isCancelGo3D)
		{
			ShareMethods.shareMethods.AddDiagnosisLogStrMessage("callbackFun 1");

			Dictionary<string, int>	dic = userInfoDic["DownloadStatus"] as Dictionary<string, int>;
			string urlStr = userInfoDic["UrlStr"] as string;
			ShareMethods.shareMethods.AddDiagnosisLogStrMessage("callbackFun url = " + urlStr);
			
			//加上判断，看看是否有没载的部分。
			bool	isError = false;
			// isError covers the whole group, not just this URL. Every key except the flag whose
			// status is 2 sets it, unless the request has isDisplay true and the key is its own
			// URL. For example, with files A (this request, displayed) and B both at 2, B sets
			// isError. A status-2 file in a group without an isDisplay key does not set it here.
			foreach(string keyStr in dic.Keys)
			{
				if(keyStr == "isCallBack")
				{
					continue;
				}
					
				if(dic[keyStr] == 2 && userInfoDic.ContainsKey("isDisplay"))
				{
					object isDisplayObj = userInfoDic["isDisplay"];
					bool isDisplay = bool.Parse(isDisplayObj.ToString());

					if(isDisplay && keyStr == urlStr)
					{

					}
					else
					{
						isError = true;
					}
				}
			}
			
			if (userInfoDic.ContainsKey("FunctionType"))
			{
				string	functionType = userInfoDic["FunctionType"] as string;

			ShareMethods.shareMethods.AddDiagnosisLogStrMessage("callbackFun functionType = " + functionType);
				switch (functionType)
				{
				case "downLoadProductDtoAsset":
					// Product callbacks are the only ones that receive isError. They are also the
					// only ones that advance the progress display by room product GUID or by
					// product ID.
					downLoadProductDtoAssetCallback	callback = userInfoDic["DownloadCallBack"] as downLoadProductDtoAssetCallback;
					if (callback != null && userInfoDic.ContainsKey("ProDto")
					    && userInfoDic.ContainsKey("RoomProDto")
					    && userInfoDic.ContainsKey("WaitingGUID"))
					{
				ShareMethods.shareMethods.AddDiagnosisLogStrMessage("downLoadProductDtoAsset end downLoadProductDtoAsset");

						Products	proDto = userInfoDic["ProDto"] as Products;
						RoomProductDto	roomProDto = userInfoDic["RoomProDto"] as RoomProductDto;
						string	waitingGUID = userInfoDic["WaitingGUID"] as string;
						
						callback(proDto, roomProDto, isError, waitingGUID);

						// Each delivered product counts toward the AI room progress that
						// FixedUpdate reports as "total_current".
						if(AIRoomManager.current.beginLoadAIRoom && proDto != null)
						{
							AIRoomManager.current.setDownloadedProNum(proDto.ID);
						}

						textureReturned = true;
						// Progress is keyed by the room product GUID when there is one, otherwise
						// by the product ID. These keys must match the entries put into
						// TotalProduct for the percentage to move.
						if(roomProDto != null)
						{
							ShowLoadProgress(roomProDto.gUID);
						}
						else
						{
							ShowLoadProgress(proDto.ID);
						}
					}
					break;
				case "downloadTestureAsset2":
					DownLoadTextureCallBack	textureCallback = userInfoDic["DownloadCallBack"] as DownLoadTextureCallBack;
					if (textureCallback != null && userInfoDic.ContainsKey("ProDto")
					    && userInfoDic.ContainsKey("TextureGObj")
					    && userInfoDic.ContainsKey("isDisplay"))
					{
				ShareMethods.shareMethods.AddDiagnosisLogStrMessage("downLoadProductDtoAsset end downloadTestureAsset2");

						Products	proDto = userInfoDic["ProDto"] as Products;
						GameObject	obj = userInfoDic["TextureGObj"] as GameObject;

						// The texture is passed only if it reached textureAssetDic and this
						// request is the displayed variant. Progress still advances by the target
						// object's name even when nothing is passed.
						if(ShareMethods.shareMethods.textureAssetDic.ContainsKey(urlStr))
						{
							bool isDisplay = true;
							if(userInfoDic.ContainsKey("isDisplay"))
							{
								object isDisplayObj = userInfoDic["isDisplay"];
								isDisplay = bool.Parse(isDisplayObj.ToString());
							}

							if(isDisplay)
							{
								textureCallback(ShareMethods.shareMethods.textureAssetDic[urlStr], obj, proDto, urlStr);
								textureReturned = true;
							}
						}

						if(obj != null)
						{
							ShowLoadProgress(obj.name);
						}
					}
					break;
				case "downloadLinMoTestureAsset":
					DownLoadTextureCallBack	linMoCallback = userInfoDic["DownloadCallBack"] as DownLoadTextureCallBack;
					if (linMoCallback != null && userInfoDic.ContainsKey("TextureGObj"))
					{
				ShareMethods.shareMethods.AddDiagnosisLogStrMessage("downLoadProductDtoAsset end downloadLinMoTestureAsset");

						GameObject	obj = userInfoDic["TextureGObj"] as GameObject;
						// LinMo textures use the same delegate type as product textures but pass
						// null for the product.
						if(ShareMethods.shareMethods.textureAssetDic.ContainsKey(urlStr))
						{
							linMoCallback(ShareMethods.shareMethods.textureAssetDic[urlStr], obj, null, urlStr);
						}
					}
					break;
				case "downloadModelAssetCallBackTo":
					DownLoadModelCallBackTo	modelCallback = userInfoDic["DownloadCallBack"] as DownLoadModelCallBackTo;
					if (modelCallback != null && userInfoDic.ContainsKey("ProDto")
					    && userInfoDic.ContainsKey("FurData")
					    && userInfoDic.ContainsKey("FurInfo3D")
					    && ShareMethods.shareMethods.loaderObjectDic.ContainsKey(urlStr))
					{
				ShareMethods.shareMethods.AddDiagnosisLogStrMessage("downLoadProductDtoAsset end downloadModelAssetCallBackTo");

						ProductModels	proDto = userInfoDic["ProDto"] as ProductModels;
						FurnitureData	furD = userInfoDic["FurData"] as FurnitureData;
						FurnitureInfo3D furInfo3D = userInfoDic["FurInfo3D"] as FurnitureInfo3D;
						
						// Each delivery instantiates a new copy of the cached main asset. The
						// furniture's 2D location maps x to x and y to z, with height 0, and the
						// copy is named after the furniture GUID with "_3D" appended.
						object obj = ShareMethods.shareMethods.loaderObjectDic[urlStr];
						GameObject	go = Instantiate(obj as GameObject);
						go.transform.position = new Vector3(furD.furLocation.x, 0, furD.furLocation.y);
						go.name = furD.GUID + "_3D";
						
						bool isMiniVersion = false;
						if(furInfo3D != null && furInfo3D.dtoParms != null)
						{
							isMiniVersion = furInfo3D.dtoParms.isMiniVersion;
						}
						ShareMethods.ModificationObjCollider(go, isMiniVersion);

						//回调方法
						modelCallback(proDto, go, furD, furInfo3D, proDto);
						textureReturned = true;
					}
					break;
				case "downloadShaderAsset":
					DownLoadShaderCallBack	shaderCallback = userInfoDic["DownloadCallBack"] as DownLoadShaderCallBack;
					if (shaderCallback != null && userInfoDic.ContainsKey("ShaderGObj"))
					{
				ShareMethods.shareMethods.AddDiagnosisLogStrMessage("downLoadProductDtoAsset end downloadShaderAsset");

						GameObject	obj = userInfoDic["ShaderGObj"] as GameObject;
						// The material comes from the static ShareMethods.loadedMaterial, keyed by
						// the local shader path stored in UrlStr.
						if(ShareMethods.loadedMaterial.ContainsKey(urlStr))
						{
							shaderCallback(ShareMethods.loadedMaterial[urlStr], obj, urlStr);
						}
					}
					break;
				case "downloadPanoramaAsset":
					DownLoadPanoramaCallBack	panoramaCallback = userInfoDic["DownloadCallBack"] as DownLoadPanoramaCallBack;
					
					if (panoramaCallback != null && userInfoDic.ContainsKey("PanoramaGObj"))
					{
				ShareMethods.shareMethods.AddDiagnosisLogStrMessage("downLoadProductDtoAsset end downloadPanoramaAsset");

						GameObject	obj = userInfoDic["PanoramaGObj"] as GameObject;

						// Panoramas are looked up by their remote URL in textureAssetDic, even
						// though the file itself is cached under a FangAnID-specific local path.
						if(ShareMethods.shareMethods.textureAssetDic.ContainsKey(urlStr))
						{
							panoramaCallback(ShareMethods.shareMethods.textureAssetDic[urlStr], obj);
						}

					}
					break;
				case "downloadCustomTestureAsset2":
					DownLoadCustomTextureCallBack	customTextureCallback = userInfoDic["DownloadCallBack"] as DownLoadCustomTextureCallBack;
					if (customTextureCallback != null && userInfoDic.ContainsKey("CustomGObj"))
					{
				ShareMethods.shareMethods.AddDiagnosisLogStrMessage("downLoadProductDtoAsset end downloadCustomTestureAsset2");

						GameObject	obj = userInfoDic["CustomGObj"] as GameObject;

						if(ShareMethods.shareMethods.textureAssetDic.ContainsKey(urlStr))
						{
							customTextureCallback(ShareMethods.shareMethods.textureAssetDic[urlStr], obj);
						}
					}
					break;
				case "DownloadGuiZaoNiSuCai":

					// Only the product, the target object and the sub-texture are passed; no
					// texture is handed over in this case.
					DownloadGuiZaoNiSuCaiCallBack	guiZaoNiSuCaiCallback = userInfoDic["DownloadCallBack"] as DownloadGuiZaoNiSuCaiCallBack;
					if (guiZaoNiSuCaiCallback != null && userInfoDic.ContainsKey("SubTex")
					    && userInfoDic.ContainsKey("SubObj"))
					{
				ShareMethods.shareMethods.AddDiagnosisLogStrMessage("downLoadProductDtoAsset end DownloadGuiZaoNiSuCai");

						GameObject	obj = userInfoDic["SubObj"] as GameObject;
						RoomProductSubTexture subTex = userInfoDic["SubTex"] as RoomProductSubTexture;
						Products proDto = userInfoDic["ProDto"] as Products;

						guiZaoNiSuCaiCallback(proDto, obj, subTex);
					}
					break;
				}
			}
		}
		
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("downLoadProductDtoAsset end");

		// The batch texture button is refreshed here only outside the bulk modes, meaning scene
		// load, AI room, SuDa and ZuHe. Each of those modes refreshes it once from FixedUpdate
		// when its queues drain.
		if(textureReturned && DrawRoomScript.drawRoomScript != null && ShareMethods.shareMethods != null && DownloadAndCreateAssect.downloadAndCreateAssect != null && !DrawRoomScript.drawRoomScript.loadScene && !AIRoomManager.current.beginLoadAIRoom && !ShareMethods.shareMethods.isBeginLoadSuDa && !DownloadAndCreateAssect.downloadAndCreateAssect.isCreat3DZuHe)
		{
			ShareMethods.shareMethods.AddDiagnosisLogStrMessage("downLoadProductDtoAsset SetBatchChangeTexturesBtnStatus ");
			ShareMethods.shareMethods.SetBatchChangeTexturesBtnStatus();
		}
	}

    /// <summary>
    /// url is the address actually fetched, while userInfo's UrlStr is the logical key used for
    /// caches and status. The first request for a logical key claims it in
    /// ShareMethods.downloadedURL and is queued. Later ones are parked on dontDownloadList when
    /// isAddDontDownload is true and dropped otherwise, as for list thumbnails. While loading is
    /// cancelled, nothing is queued at all.
    /// </summary>
    public void addDownloadURL(string url, Dictionary<string, object> userInfoDic, 
                               downloadByURLCallBack myCallBack,bool isAddDontDownload)
	{
		ShareMethods.shareMethods.AddLogStrMessage("addDownloadURL start");
		if(!isCancelGo3D)
		{
			string urlStr = userInfoDic["UrlStr"] as string;

			if (!ShareMethods.downloadedURL.Contains(urlStr))
			{
				ShareMethods.downloadedURL.Add(urlStr);
				
				Dictionary<string, object>	downloadURLInfoDic = new Dictionary<string, object>();
				downloadURLInfoDic.Add("URLStr", url);
				downloadURLInfoDic.Add("myCallBack", myCallBack);
				downloadURLInfoDic.Add("UserInfo", userInfoDic);
				downloadURLInfoDic.Add("ErrorNum", "0");
				
				waitingLoadList.Add(downloadURLInfoDic);
			}
			else
			{
				if(isAddDontDownload)
				{
					// A parked entry has no ErrorNum. It is only resolved by FixedUpdate polling
					// the caches and by the failure handling of the download it shares.
					Dictionary<string, object>	downloadURLInfoDic = new Dictionary<string, object>();
					downloadURLInfoDic.Add("URLStr", url);
					downloadURLInfoDic.Add("myCallBack", myCallBack);
					downloadURLInfoDic.Add("UserInfo", userInfoDic);
					
					dontDownloadList.Add(downloadURLInfoDic);
				}
			}
		}
		
		ShareMethods.shareMethods.AddLogStrMessage("addDownloadURL end");
	}
	
    /// <summary>
    /// Shared mutable result for the download coroutines, because iterator methods cannot use out
    /// parameters. _download writes Status, ErrorMessage and the WWW into it, and the retry loop
    /// and downloadByURL read them back.
    /// </summary>
    private class DownloadResult
    {
        public DownloadStatus Status
        {
            get;
            set;
        }
        public string ErrorMessage
        {
            get;
            set;
        }
        public WWW WWW
        {
            get;
            set;
        }
    }
	
	//根据URL 下载assetBundle
	private IEnumerator _download(string url, int timeoutSeconds, int resourceSize, DownloadResult downloadResult)
	{
		// Polls once per frame until the WWW is done, measuring elapsed wall-clock time with
		// DateTime.Now. For example, with a timeout of 60 s, a request still running 60000 ms
		// after it started is disposed and marked Cancelled.
		WWW www = new WWW (url);
		
		var startTime = DateTime.Now;
		var timeoutMilliseconds = timeoutSeconds * 1000;
		
        bool hasTimeoutCancellation = false;
        
        while (!www.isDone)
        {
            var ts = DateTime.Now - startTime;
            if (ts.TotalMilliseconds >= timeoutMilliseconds)
            {
                downloadResult.Status = DownloadStatus.Cancelled;
                downloadResult.ErrorMessage = "Access URL timeout."+"URL="+url
					+",TimeOut:"+ timeoutSeconds.ToString()+"Seconds";
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage(
					"DownloadManage.cs _download Download timeout from url "
					+ url
					+ " resourceSize " +  resourceSize.ToString()
					+ " timeoutSeconds: " + timeoutSeconds.ToString());
                
                hasTimeoutCancellation = true;
                www.Dispose();
                break;
            }
            yield return null;
        }
        
        // A transport error wins over a size check. A response whose byte count differs from a
        // known, non-zero size is RecourseSizeNOTMatch; for example, 1000000 bytes against an
        // expected 1048576. A size of 0 means unknown and skips the check.
        if (!hasTimeoutCancellation)
        {
            if (!string.IsNullOrEmpty(www.error))
            {
                downloadResult.Status = DownloadStatus.Error;
                downloadResult.ErrorMessage = "Access URL error."+"URL="+url
					+",Error:"+www.error;
            }
            else if (www.bytes.Length != resourceSize && resourceSize != 0)
            {
                downloadResult.Status = DownloadStatus.RecourseSizeNOTMatch;
            }//判断文件大小是否一致
            else
            {
                downloadResult.Status = DownloadStatus.Successed;
                
            }
			// The WWW is stored for failed responses too, so the retry loop or the caller can
			// dispose it or read its data.
			downloadResult.WWW = www;
        }
        //可以判断是否下载成功，判断 downloadResult.Status
	}
	
	//按重试次数下载，成功即停止
	private IEnumerator _downloadWithTryCount(string url, int tryCount, int timeoutSeconds, int resourceSize, DownloadResult downloadResult)
	{
		// Runs _download as a nested coroutine up to tryCount times and stops at the first
		// success. A failed attempt's WWW is disposed only when another attempt follows. With
		// tryCount 3, attempts 1 and 2 are disposed on failure, and attempt 3's WWW is left in the
		// result.
		for (int i = 0; i < tryCount; i++)
		{
			yield return _download(url, timeoutSeconds, resourceSize, downloadResult);
			if (downloadResult.Status != DownloadStatus.Successed)
			{
				if (i < (tryCount - 1))
				{
					if (downloadResult.WWW != null)
					{
						downloadResult.WWW.Dispose();
					}
				}
			}
			else
			{
				break;
			}
		}
	}

    private enum DownloadStatus
    {
        Cancelled,
        Error,
        RecourseSizeNOTMatch, Successed
    }

	//根据下载源的大小计算超时秒数
	private int GetTimeoutSeconds(int resourceByteSize)
	{
		// A size of 0 (unknown) gives the 60 s floor.
		if (resourceByteSize == 0)
		{
			return 60;
		}
		
		// The timeout is 10.24 seconds per megabyte, truncated and clamped to 60–180 s. For 10 MB
		// (10485760 bytes), fileM is 10 and the timeout is 102 s. For 2 MB the 20 s result rises
		// to 60, and for 20 MB the 204 s result drops to 180.
		decimal a = new decimal(1024 * 0.010f);
		decimal fileByteSize = resourceByteSize;
		decimal fileM = fileByteSize / 1024 / 1024;
		int timeout = (int)(a * fileM);
		if (timeout < 60)
		{
			timeout = 60;
		}
		if(timeout>180)
		{
			timeout = 180;
		}
		return timeout;
	}
	
	//根据url和自定义回调 下载源文件
	private IEnumerator downloadByURL(Dictionary<string, object> downloadDic)
	{
		// Takes a queued entry, reads its expected size from userInfo's ResourceSize string, and
		// downloads with three tries and a size-based timeout. On success it hands the WWW to
		// myCallBack; on failure it marks the request and any parked duplicates as failed and
		// frees the loading slot.
		ShareMethods.shareMethods.AddLogStrMessage("downloadByURL start");
		string url = downloadDic["URLStr"] as string;
		downloadByURLCallBack urlCallBack = downloadDic["myCallBack"] as downloadByURLCallBack;
		Dictionary<string, object>	userInfoDic = downloadDic["UserInfo"] as Dictionary<string, object>;
		object resourceSizeStr = userInfoDic["ResourceSize"];
		int resourceSize = int.Parse(resourceSizeStr.ToString());

		// An entry without an address or route callback just gives up its loading slot without
		// touching any status.
		if (url != null && urlCallBack != null)
		{
			DownloadResult downloadResult = new DownloadResult();
			int tryCount = 3;
			int timeoutSeconds = GetTimeoutSeconds(resourceSize);
			yield return _downloadWithTryCount(url, tryCount, timeoutSeconds, resourceSize, downloadResult);
			switch (downloadResult.Status)
			{
            case DownloadStatus.Cancelled:
            case DownloadStatus.Error:
            case DownloadStatus.RecourseSizeNOTMatch:
				ShareMethods.shareMethods.AddLogStrMessage(downloadResult.ErrorMessage);
				//产品缓存出错
				{
					string downloadURL = downloadDic["URLStr"] as string;
					// On failure the logical URL is marked 2, and the group is re-evaluated after
					// the end of the frame. The logical URL's claim in downloadedURL is then
					// released, so a later request for it is queued again instead of being parked.
					if(userInfoDic.ContainsKey("DownloadStatus"))
					{
						Dictionary<string, int>	dontDownloadStatus = userInfoDic["DownloadStatus"] as Dictionary<string, int>;
						string logicalURL = userInfoDic["UrlStr"] as string;
						if(dontDownloadStatus.ContainsKey(logicalURL))
						{
							dontDownloadStatus[logicalURL] = 2;
						}

						yield return new WaitForEndOfFrame();
						checkProductDownloadEnd(userInfoDic);
						
						ShareMethods.downloadedURL.Remove(logicalURL);
					}
					
					//遍历dontDownloadList中的文件，也把该url做下载异常处理
					List <Dictionary<string, object>> snapshot = new List<Dictionary<string, object>>(dontDownloadList);
					foreach(Dictionary<string, object> dontDownload in snapshot)
					{
						string dontDownloadurl = dontDownload["URLStr"] as string;
						Dictionary<string, object>	dontDownloadUserInfoDic = dontDownload["UserInfo"] as Dictionary<string, object>;
						if(dontDownloadUserInfoDic.ContainsKey("DownloadStatus"))
						{
							Dictionary<string, int>	dontDownloadStatus = dontDownloadUserInfoDic["DownloadStatus"] as Dictionary<string, int>;
							string dontDownloadLogicalURL = dontDownloadUserInfoDic["UrlStr"] as string;
							if(dontDownloadurl == url && dontDownloadStatus.ContainsKey(dontDownloadLogicalURL))
							{
								dontDownloadStatus[dontDownloadLogicalURL] = 2;
							}
							
							yield return new WaitForEndOfFrame();
							ShareMethods.downloadedURL.Remove(url);
							checkProductDownloadEnd(dontDownloadUserInfoDic);
						}
					}
				}
				// Only the failure path frees the slot here. On success the slot stays taken until
				// caching and decryption finish.
				loadingList.Remove(downloadDic);

				// fnGetMemoryToIOS is called after every finished download, whether it succeeded
				// or failed.
				CUserInterface.fnGetMemoryToIOS();
				break;
            case DownloadStatus.Successed:
				ShareMethods.shareMethods.AddLogStrMessage("downloadByURL DownloadStatus.Successed url = " + url);
				{
					myCallBack(downloadResult.WWW, userInfoDic, downloadDic);
				}


				CUserInterface.fnGetMemoryToIOS();
				
				break;
			}
		}
		else
		{
			loadingList.Remove(downloadDic);
		}
		
		ShareMethods.shareMethods.AddLogStrMessage("downloadByURL end");
	}
	
	private	void	myCallBack(WWW _www, 
	                         Dictionary<string, object> userInfoDic,
	                         Dictionary<string, object> downloadDic)
	{
		// Routes by FunctionType. Shader files are handled synchronously, list thumbnails are
		// saved by a coroutine, and every other type goes through the caching and decryption path.
		ShareMethods.shareMethods.AddLogStrMessage("myCallBack start");
		string functionType = userInfoDic["FunctionType"] as string;
		
		if(functionType == "downloadShaderAsset")
		{
			shaderDownloadEndCreateAssetBundleAsync(_www, userInfoDic, downloadDic);
		}
		else if(functionType == "downloadButtonImageUrl")
		{
			StartCoroutine(downLoadThreeDListImageEndSaveFile(_www, userInfoDic, downloadDic));
		}
		else
		{
			downLoadEndCreateAssetBundleAsync(_www, userInfoDic, downloadDic);
		}
		ShareMethods.shareMethods.AddLogStrMessage("myCallBack end");
	}
	
	/// <summary>
	/// A group is complete when no tracked file that counts for display still has status 0. Files
	/// marked false in AllFileDisplayStatus are not waited for. For example, with "High" quality
	/// the large texture counts and the small one does not, so the group ends when the large one
	/// reaches 1 or 2, even if the small one is still 0.
	/// </summary>
	private void checkProductDownloadEnd(Dictionary<string, object> userInfoDic)
	{
		if(userInfoDic != null)
		{
			Dictionary<string, int>	dic = userInfoDic["DownloadStatus"] as Dictionary<string, int>;
			
			bool	isEnd = true;
			bool	isError = false;
			bool	isCancel = false;
			string urlStr = userInfoDic["UrlStr"] as string;
			foreach(string keyStr in dic.Keys)
			{
				if(keyStr == "isCallBack")
				{
					continue;
				}
					
				if(dic[keyStr] == 0)
				{
					bool isShowStatus = true;
					if(userInfoDic.ContainsKey("AllFileDisplayStatus"))
					{
						Dictionary<string, bool> AllFileDisplayStatus = userInfoDic["AllFileDisplayStatus"] as Dictionary<string, bool>;
						if(AllFileDisplayStatus.ContainsKey(keyStr))
						{
							isShowStatus = AllFileDisplayStatus[keyStr];
						}
					}
					
					if(isShowStatus)
					{
						isEnd = false;
					}
				}

				// Only status 2 feeds isError, which blocks most callbacks below. With an
				// isDisplay key, failure of this request's own displayed URL is an error and other
				// failed files only set isCancel. Without the key, any failed file is an error.
				if(dic[keyStr] == 2)
				{
					if(userInfoDic.ContainsKey("isDisplay"))
					{
						object isDisplayObj = userInfoDic["isDisplay"];
						bool isDisplay = bool.Parse(isDisplayObj.ToString());
						
						if(isDisplay && keyStr == urlStr)
						{
							isError = true;
						}
						else
						{
							isCancel = true;
						}
					}
					else
					{
						isError = true;
					}
				}
			}
			
			// Once the group is complete, the parked entry sharing this exact userInfo object,
			// compared by reference, leaves dontDownloadList. This is what ends FixedUpdate's
			// polling of it.
			if(isEnd)
			{
				if(dontDownloadList.Count > 0)
				{
					List <Dictionary<string, object>> snapshot = new List<Dictionary<string, object>>(dontDownloadList);
					foreach(Dictionary<string, object> dontDownload in snapshot)
					{
						Dictionary<string, object>	dontDownloadUserInfoDic = dontDownload["UserInfo"] as Dictionary<string, object>;
						if(dontDownloadUserInfoDic == userInfoDic)
						{
							dontDownloadList.Remove(dontDownload);
							break;
						}
					}
				}
			}

			// The isCallBack flag makes multi-file groups fire once. The first call that finds the
			// shared dictionary complete sets the flag to 0 and continues, and later calls for
			// sibling files see 0 and stop here. Groups built without the flag rely on the
			// per-case checks below to choose which userInfo is queued.
			if(dic.ContainsKey("isCallBack"))
			{
				if(dic["isCallBack"] == 1 && isEnd)
				{
					dic["isCallBack"] = 0;
				}
				else
				{
					isEnd = false;
				}
			}


			//这里在处理的时候把全部文件都加载完成才返回产品的大概情况。
			
			if(isEnd && userInfoDic.ContainsKey("FunctionType"))
			{
				ShareMethods.shareMethods.AddLogStrMessage("downLoadProductDtoAsset end");
				string	functionType = userInfoDic["FunctionType"] as string;
				switch (functionType)
				{
				// Product groups are queued even when a file failed, because callbackFun
				// recomputes isError and passes it to the caller.
				case "downLoadProductDtoAsset":
					downLoadProductDtoAssetCallback	callback = userInfoDic["DownloadCallBack"] as downLoadProductDtoAssetCallback;
					
					if (callback != null && userInfoDic.ContainsKey("ProDto")
						&& userInfoDic.ContainsKey("RoomProDto")
						&& userInfoDic.ContainsKey("WaitingGUID") )
					{
						Products	proDto = userInfoDic["ProDto"] as Products;
						RoomProductDto	roomProDto = userInfoDic["RoomProDto"] as RoomProductDto;
						string	waitingGUID = userInfoDic["WaitingGUID"] as string;
						callbackList.Add(userInfoDic);//放到回调列表中
					}
					break;
				// Only the userInfo of the cached, displayed variant is queued. For example, with
				// "Low" quality the small texture's request has isDisplay true and is queued,
				// while the large one's is not, since it is neither displayed nor cached.
				case "downloadTestureAsset2":
				case "downloadLinMoTestureAsset":
					DownLoadTextureCallBack	textureCallback = userInfoDic["DownloadCallBack"] as DownLoadTextureCallBack;
					if (textureCallback != null && !isError && userInfoDic.ContainsKey("ProDto")
						&& userInfoDic.ContainsKey("TextureGObj") )
					{
						Products	proDto = userInfoDic["ProDto"] as Products;
						GameObject	obj = userInfoDic["TextureGObj"] as GameObject;

						if(ShareMethods.shareMethods.textureAssetDic.ContainsKey(urlStr))
						{
							bool isDisplay = true;
							if(userInfoDic.ContainsKey("isDisplay"))
							{
								object isDisplayObj = userInfoDic["isDisplay"];
								isDisplay = bool.Parse(isDisplayObj.ToString());
							}

							if(isDisplay)
							{
								callbackList.Add(userInfoDic);
							}
						}
					}
					break;
				// Model groups are queued whether or not the load succeeded. callbackFun then
				// requires the object in loaderObjectDic before it instantiates anything.
				case "downloadModelAssetCallBackTo":
					DownLoadModelCallBackTo	modelCallback = userInfoDic["DownloadCallBack"] as DownLoadModelCallBackTo;
					if (modelCallback != null && userInfoDic.ContainsKey("ProDto")
						&& userInfoDic.ContainsKey("FurData")
						&& userInfoDic.ContainsKey("FurInfo3D"))
					{
						callbackList.Add(userInfoDic);
					}
					break;
				case "downloadShaderAsset":
					DownLoadShaderCallBack	shaderCallback = userInfoDic["DownloadCallBack"] as DownLoadShaderCallBack;
					if (shaderCallback != null && userInfoDic.ContainsKey("ShaderGObj"))
					{
						GameObject	obj = userInfoDic["ShaderGObj"] as GameObject;
						if(ShareMethods.loadedMaterial.ContainsKey(urlStr))
						{
							callbackList.Add(userInfoDic);
						}
					}
					break;
				case "downloadPanoramaAsset":
					DownLoadPanoramaCallBack	panoramaCallback = userInfoDic["DownloadCallBack"] as DownLoadPanoramaCallBack;

					if (panoramaCallback != null && !isError && userInfoDic.ContainsKey("PanoramaGObj"))
					{
						GameObject	obj = userInfoDic["PanoramaGObj"] as GameObject;
						
						if(ShareMethods.shareMethods.textureAssetDic.ContainsKey(urlStr))
						{
							//每个产品的全景图不同
							callbackList.Add(userInfoDic);
						}
						
					}
					break;
				case "downloadCustomTestureAsset2":
					DownLoadCustomTextureCallBack	customTextureCallback = userInfoDic["DownloadCallBack"] as DownLoadCustomTextureCallBack;
					if (customTextureCallback != null && !isError && userInfoDic.ContainsKey("CustomGObj"))
					{
						GameObject	obj = userInfoDic["CustomGObj"] as GameObject;
						if(ShareMethods.shareMethods.textureAssetDic.ContainsKey(urlStr))
						{
							callbackList.Add(userInfoDic);
						}
					}
					break;
				case "DownloadGuiZaoNiSuCai":
					DownloadGuiZaoNiSuCaiCallBack	guiZaoNiSuCaiCallback = userInfoDic["DownloadCallBack"] as DownloadGuiZaoNiSuCaiCallBack;
					if (guiZaoNiSuCaiCallback != null && !isError && userInfoDic.ContainsKey("SubTex")
					    && userInfoDic.ContainsKey("SubObj"))
					{
						// The Contains check stops the same userInfo object from being queued
						// twice while it is still waiting in callbackList.
						if(!callbackList.Contains(userInfoDic))
						{
							callbackList.Add(userInfoDic);
						}
					}
					break;

				}
			}
		}
	}
	
	private IEnumerator downLoadThreeDListImageEndSaveFile(WWW _www, Dictionary<string, object> userInfoDic,
	                                                       Dictionary<string, object> downloadDic)
	{
		ShareMethods.shareMethods.AddLogStrMessage("downLoadThreeDListImageEndSaveFile");
		string url = userInfoDic["UrlStr"] as string;
		Products proDto = userInfoDic["ProDto"] as Products;
		string	localURL = ShareMethods.ReturnChoosePath(url, proDto.ID);
		
		string downloadURLStr = _www.url;
		FileInfo t = new FileInfo(localURL.Replace("file://", string.Empty));
		if (string.IsNullOrEmpty(_www.error) & _www.isDone)
		{
			if(!t.Exists)
			{
				ShareMethods.CreateAssetsFile(localURL.Replace("file://", string.Empty), _www.bytes, _www.bytes.Length);
			}
		}
		_www.Dispose();
		yield return 0;

		loadingList.Remove(downloadDic);
		
		ShareMethods.shareMethods.AddLogStrMessage("downLoadThreeDListImageEndSaveFile end");
	}
	
	/// <summary>
	/// The shader's UrlStr is already the local shader path, so the bytes are written straight to
	/// it. The file is written when the size is known and matches and no file exists, or when the
	/// size matches but the existing file's length differs. It is also written when the size is
	/// unknown and no file exists. For example, expected 5000, received 5000 and local 4000 means a
	/// rewrite, while received 4990 means no write.
	/// </summary>
	private void shaderDownloadEndCreateAssetBundleAsync(WWW _www, Dictionary<string, object> userInfoDic,
	                                                     Dictionary<string, object> downloadDic)
	{
		Byte[] encryptedData = null;
		Dictionary<string, int>	dic = userInfoDic["DownloadStatus"] as Dictionary<string, int>;
		string urlStr = userInfoDic["UrlStr"] as string;
		object resourceSizeStr = userInfoDic["ResourceSize"];
		int resourceSize = int.Parse(resourceSizeStr.ToString());
		bool isError = true;
		long localFileSize = 0;

		if (string.IsNullOrEmpty(_www.error) && _www.isDone)
		{
			isError = false;
			
			FileInfo t = new FileInfo(urlStr.Replace("file://", string.Empty));
			if(t.Exists)
			{
				localFileSize = t.Length;
			}
			encryptedData = _www.bytes;
			
			if(resourceSize > 0 && resourceSize == encryptedData.Length && !t.Exists)
			{
				ShareMethods.CreateAssetsFile(urlStr.Replace("file://", string.Empty), encryptedData, encryptedData.Length);
			}
			else if (resourceSize > 0 && resourceSize == encryptedData.Length && t.Length != resourceSize)
			{
				ShareMethods.CreateAssetsFile(urlStr.Replace("file://", string.Empty), encryptedData, encryptedData.Length);
			}
			else if(resourceSize <= 0 && !t.Exists)
			{
				ShareMethods.CreateAssetsFile(urlStr.Replace("file://", string.Empty), encryptedData, encryptedData.Length);
			}

			ShareMethods.shareMethods.AddLogStrMessage("shader _www.url = " + urlStr + " _www.bytes ="
			                                           + encryptedData.Length + " resourceSize = " + resourceSize
			                                           +" localFileSize = " + localFileSize);
            if (encryptedData != null)
            {
				// The decrypted bytes only have to be non-null. decryptedShaderFileByData then
				// assigns one of the shared materials by URL, and a null result takes the error
				// path, which deletes the local file.
				byte[] decryptedData = AESEncryption.AESDecrypt(encryptedData, DrawRoomScript.drawRoomScript.shareMathD.key_3D);

				if(decryptedData != null)
				{
					ShareMethods.shareMethods.AddLogStrMessage("shaderDownloadEndCreateAssetBundleAsync Loom.QueueOnMainThread start");

						decryptedShaderFileByData(_www, encryptedData, decryptedData, userInfoDic, downloadDic, t);
					ShareMethods.shareMethods.AddLogStrMessage("shaderDownloadEndCreateAssetBundleAsync Loom.QueueOnMainThread end");
				}
				else
				{
					isError = true;
				}
			}
			else
			{
				isError = true;
			}
			
		}
		else
		{
			isError = true;
		}
		
		// On failure the URL is marked 2 in this group and in every parked request tracking it,
		// any cached material for it is dropped, and the local file is deleted before the group is
		// re-evaluated.
		if(isError)
		{
			ShareMethods.shareMethods.AddLogStrMessage("shaderDownloadEndCreateAssetBundle error");
			if(dic.ContainsKey(urlStr))
			{
				dic[urlStr] = 2;
			}

			setDontDownloadStatusError(urlStr);
			
			//下载后删除文件
			if(ShareMethods.loadedMaterial.ContainsKey(urlStr))
			{
				ShareMethods.loadedMaterial.Remove(  urlStr );
			}
			
			ShareMethods.DeleteAssetsFile(urlStr.Replace("file://", string.Empty));
			
			checkProductDownloadEnd(userInfoDic);
		}

		//无论是否出现异常，都需要把资料从下载队列移出
		loadingList.Remove(downloadDic);
	}
	
	/// <summary>
	/// Chooses a ready-made material from ShareMethods by case-insensitive substrings of the path,
	/// taking the first match in this order: "lvzhi"/"toutie02"/"toutie", then "buxiugang", then
	/// "boli", and otherwise the default furniture material. For example, a path containing
	/// "BuXiuGang" maps to buXiuGangMat. A URL that is already cached keeps its existing material.
	/// </summary>
	private void decryptedShaderFileByData(WWW _www, Byte[] encryptedData, byte[] decryptedData, Dictionary<string, object> userInfoDic, 
	    Dictionary<string, object> downloadDic, FileInfo t)
	{
		string urlStr = userInfoDic["UrlStr"] as string;
		Dictionary<string, int>	dic = userInfoDic["DownloadStatus"] as Dictionary<string, int>;

		if(!ShareMethods.loadedMaterial.ContainsKey(urlStr))
		{
			ShareMethods.shareMethods.AddLogStrMessage("decryptedShaderFileByData url " + urlStr);
			if(urlStr.ToLower().Contains("lvzhi") || urlStr.ToLower().Contains("toutie02") || urlStr.ToLower().Contains("toutie"))
			{
				ShareMethods.loadedMaterial.Add(urlStr, ShareMethods.shareMethods.lvZhiMat);
			}
			else if(urlStr.ToLower().Contains("buxiugang"))
			{
				ShareMethods.loadedMaterial.Add(urlStr, ShareMethods.shareMethods.buXiuGangMat);
			}
			else if(urlStr.ToLower().Contains("boli"))
			{
				ShareMethods.loadedMaterial.Add(urlStr, ShareMethods.shareMethods.BoLiMat);
			}
			else
			{
				ShareMethods.loadedMaterial.Add(urlStr, ShareMethods.shareMethods.furnitureDefMat);
			}
		}

		if(dic.ContainsKey(urlStr))
		{
			dic[urlStr] = 1;
		}

		// Nulling the parameters only clears this method's local references to the byte arrays.
		encryptedData = null;
		decryptedData = null;

		//End at this frame
		_www.Dispose();

		ShareMethods.shareMethods.AddLogStrMessage("decryptedShaderFileByData end");

		checkProductDownloadEnd(userInfoDic);
	}

	/// <summary>
	/// Resolves where this file is cached locally from its FunctionType. It then hands the rest of
	/// the work to Loom.RunAsync: writing the file, decrypting or decoding it, and passing the
	/// result back through Loom.QueueOnMainThread for the work that uses Unity objects. The status
	/// update and the loading slot release happen later, in decryptedFileByData or
	/// downLoadEndCreateAssetBundleIsError.
	/// </summary>
	private void downLoadEndCreateAssetBundleAsync(WWW _www, Dictionary<string, object> userInfoDic, Dictionary<string, object> downloadDic)
	{
        string localURL;
		ShareMethods.shareMethods.AddLogStrMessage ("downLoadEndCreateAssetBundleAsync start");

		string	UrlType = userInfoDic ["UrlType"] as string;
		string urlStr = userInfoDic ["UrlStr"] as string;
		object resourceSizeStr = userInfoDic ["ResourceSize"];
		int resourceSize = int.Parse (resourceSizeStr.ToString ());
		Products	proLocal = null;
		ProductModels	modelLocal = null;

		Dictionary<string, int>	downloadStatus = userInfoDic ["DownloadStatus"] as Dictionary<string, int>;
		string downloadURLStr = _www.url;
		string functionType = userInfoDic ["FunctionType"] as string;

		//是否展示，展示后直接缓存后的结果
		bool	isDisplay = true;

		//根据不同的functionType 获取本地的URL
		if(functionType != null)
		{
			// The local path must match the one the entry method used for its existence check.
			// Otherwise the size comparison and the saved copy point at different files.
			switch(functionType)
			{
			case "downLoadProductDtoAsset":
			case "downloadTestureAsset2":
				{
					proLocal = userInfoDic ["ProDto"] as Products;
					if (proLocal == null)
					{
						localURL = ShareMethods.ReturnChoosePath (urlStr, string.Empty);
					}
					else
					{
						localURL = ShareMethods.ReturnChoosePath (urlStr, proLocal.ID);
					}
					
					// Product and GuiZaoNiSuCai requests always carry isDisplay. For the other
					// types the default true is kept.
					object isDisplayObj = userInfoDic["isDisplay"];
					isDisplay = bool.Parse(isDisplayObj.ToString());
				}
				break;
			case "DownloadGuiZaoNiSuCai":
				{
					proLocal = userInfoDic ["ProDto"] as Products;
					localURL = userInfoDic ["localURLStr"] as string;
					
					object isDisplayObj = userInfoDic["isDisplay"];
					isDisplay = bool.Parse(isDisplayObj.ToString());
				}
				break;
			case "downloadLinMoTestureAsset":
				localURL = urlStr;
				break;
			case "downloadModelAssetCallBackTo":
				modelLocal = userInfoDic ["ProDto"] as ProductModels;
				localURL = ShareMethods.ReturnChoosePath (urlStr, modelLocal.ID);
				break;
			case "downloadPanoramaAsset":
				{
					// Panoramas are cached per FangAnID through ReturnPanoramaChoosePath instead
					// of per product ID.
					string fangAnID = userInfoDic["FangAnID"] as string;
					localURL = ShareMethods.ReturnPanoramaChoosePath(urlStr, fangAnID);
				}
				break;
			case "downloadCustomTestureAsset2":
				{
					localURL = ShareMethods.ReturnChoosePath(urlStr, string.Empty);
					// Custom textures reuse the furniture path layout but live under
					// "/CustomerImages/".
					localURL = localURL.Replace("/Furnitures/", "/CustomerImages/");
				}
				break;
			default:
				localURL = string.Empty;
				break;
			}
		}
		else
		{
			localURL = string.Empty;
		}
		
		FileInfo t = new FileInfo (localURL.Replace ("file://", string.Empty));
		long localFileSize = 0;
		
		bool isError = true;
		//error为空，并且WWW已完成
		if (string.IsNullOrEmpty (_www.error) && _www.isDone)
		{
			ShareMethods.shareMethods.AddLogStrMessage("downLoadEndCreateAssetBundleAsync _www.isDone 下载完成");
			if (t.Exists)
			{
				localFileSize = t.Length;
			}
			
			Byte[] encryptedData = _www.bytes;

			string originalLocalURL = null;
			// When the current project's original layout maps to a house layout ID different from
			// this FangAnID, the panorama is also saved under that original layout's path. For
			// example, with an original ID of 12 and FangAnID "15", a second copy goes to the path
			// for "12". A FangAnID that does not parse counts as 0 and so also differs.
			if(functionType == "downloadPanoramaAsset")
			{
				if(ShareMethods.currentProgramData.originalGUID != null && ShareMethods.currentProgramData.originalGUID != string.Empty
				   && ShareMethods.currentProgramData.originalGUID.Length > 0)
				{
					int	mainHouseTypeID = CSencesController.Instance.GetHouseLayoutIDByGUID(ShareMethods.currentProgramData.originalGUID);
					string	fangAnID = userInfoDic["FangAnID"] as string;
					
					int fangAnIDInt = 0;
					int.TryParse(fangAnID, out fangAnIDInt);
					
					if(mainHouseTypeID != 0 && mainHouseTypeID != fangAnIDInt)
					{
						originalLocalURL = ShareMethods.ReturnPanoramaChoosePath(urlStr, string.Empty + mainHouseTypeID);
					}
				}
			}
			
			//异步将文件写到本地路径上
			Loom.RunAsync(() =>
		    {
				// Same write rules as the shader path: a matching known size with a missing or
				// differently sized file, or an unknown size with no file, causes a write.
				if (resourceSize > 0 && resourceSize == encryptedData.Length && !t.Exists)
				{
					ShareMethods.CreateAssetsFile(localURL.Replace("file://", string.Empty), encryptedData, encryptedData.Length);
				}
				else if (resourceSize > 0 && resourceSize == encryptedData.Length && t.Length != resourceSize)
				{
					ShareMethods.CreateAssetsFile(localURL.Replace("file://", string.Empty), encryptedData, encryptedData.Length);
				}
				else if (resourceSize <= 0 && !t.Exists)
				{
					ShareMethods.CreateAssetsFile(localURL.Replace("file://", string.Empty), encryptedData, encryptedData.Length);
				}
				
				ShareMethods.shareMethods.AddLogStrMessage(
					"downLoadEndCreateAssetBundleAsync Loom.RunAsync UrlType = " + UrlType);
				
				//全景图需要把原始的下载缓存
				if(functionType == "downloadPanoramaAsset" && !string.IsNullOrEmpty(originalLocalURL))
				{
					FileInfo originalFile = new FileInfo (originalLocalURL.Replace ("file://", string.Empty));
					if (!originalFile.Exists)
					{
						ShareMethods.CreateAssetsFile(originalLocalURL.Replace("file://", string.Empty), encryptedData, encryptedData.Length);
					}
				}
				
				isError = false;
				// Callers set UrlType "1" for model bundles (the U3D file) and "2" for textures. A
				// "1" file is always decrypted and then loaded as an asset bundle by
				// decryptedFileByData.
				if (UrlType == "1")
				{
					AssetBundle assetbundles = null;//这里标示3D描述资源文件
		
					AssetBundleCreateRequest request = null;
					
					// Decryption runs inside the RunAsync lambda. Only a successful result starts
					// the loading coroutine; a null result queues the error handling, which marks
					// 2 and deletes the local copy.
					Byte[] decryptedData = AESEncryption.AESDecrypt(encryptedData, DrawRoomScript.drawRoomScript.shareMathD.key_3D);
					
					if(decryptedData != null)
					{
						ShareMethods.shareMethods.AddLogStrMessage("downLoadEndCreateAssetBundleAsync Loom.QueueOnMainThread start");
						//这里是主线程调用的
						Loom.QueueOnMainThread(() =>
						{
							StartCoroutine(decryptedFileByData(_www, UrlType, isDisplay, encryptedData, decryptedData, userInfoDic, downloadDic, localURL, downloadURLStr, t));	
						});
						ShareMethods.shareMethods.AddLogStrMessage("downLoadEndCreateAssetBundleAsync Loom.QueueOnMainThread end");
					}
					else
					{
						isError = true;
						encryptedData = null;
						decryptedData = null;
						Loom.QueueOnMainThread(() =>
						{
							downLoadEndCreateAssetBundleIsError(userInfoDic, downloadDic, true, localURL, downloadURLStr, t);
						});
					}
				}
				else if (UrlType == "2")
				{
					// A texture URL containing an image extension is not decrypted. _www.texture
					// decodes it on the main thread. Any other UrlType "2" file is treated as an
					// encrypted asset bundle.
					if(urlStr.ToLower().Contains(".jpg") || urlStr.ToLower().Contains(".png")
					   || urlStr.ToLower().Contains(".jpeg") || urlStr.ToLower().Contains(".bmp")
					   || urlStr.ToLower().Contains(".tif"))
					{
						ShareMethods.shareMethods.AddLogStrMessage("downLoadEndCreateAssetBundleAsync Loom.QueueOnMainThread start");
						Loom.QueueOnMainThread(()=>
						{
							if(isDisplay)
							{
								Texture2D tex = _www.texture;//实例化图片
								
								// GuiZaoNiSuCai images other than wrappers are shrunk to 512×512
								// when the sub-texture is isPuMan or the URL contains "_ping". The
								// scaled copy is what gets cached.
								if(functionType == "DownloadGuiZaoNiSuCai" && !_www.url.ToLower().Contains("_wrapper") && userInfoDic.ContainsKey("SubTex"))
								{
									RoomProductSubTexture subTex = userInfoDic["SubTex"] as RoomProductSubTexture;
									if(subTex.isPuMan || _www.url.ToLower().Contains("_ping"))
									{
										tex = this.scaleTexture(tex, 512, 512); 
									}
								}

								if(!ShareMethods.shareMethods.textureAssetDic.ContainsKey(urlStr))
								{
									ShareMethods.shareMethods.textureAssetDic.Add(urlStr, tex);
								}
							}
							else
							{
								// A texture that is not displayed is neither cached nor kept
								// claimed, so a later request for it, for example after a quality
								// switch, downloads it again.
								ShareMethods.downloadedURL.Remove(urlStr);
							}

							if(downloadStatus.ContainsKey(urlStr))
							{
								downloadStatus[urlStr] = 1;
							}

							// The captured isError is false on this path, so this call only
							// re-evaluates the group and frees the loading slot.
							downLoadEndCreateAssetBundleIsError(userInfoDic, downloadDic, isError, 
							                                    localURL, downloadURLStr, t);
							//End at this frame
							_www.Dispose();
						});
						ShareMethods.shareMethods.AddLogStrMessage("downLoadEndCreateAssetBundleAsync Loom.QueueOnMainThread end");
					}
					else
					{
						// Non-image textures take the same decrypt-then-coroutine route as models,
						// and decryptedFileByData handles them in its UrlType "2" branch.
						ShareMethods.shareMethods.AddLogStrMessage("downLoadEndCreateAssetBundleAsync Loom.QueueOnMainThread start UrlType no 1 or 2 " + UrlType);
						
						Byte[] decryptedData = AESEncryption.AESDecrypt(encryptedData, DrawRoomScript.drawRoomScript.shareMathD.key_3D);
						if(decryptedData != null)
						{
							//这里是主线程调用的
							Loom.QueueOnMainThread(() =>
							{
								StartCoroutine(decryptedFileByData(_www, UrlType, isDisplay, encryptedData, decryptedData, userInfoDic, downloadDic, localURL, downloadURLStr, t));	
							});
						}
						else
						{
							isError = true;
							encryptedData = null;
							decryptedData = null;
							Loom.QueueOnMainThread(() =>
							{
								downLoadEndCreateAssetBundleIsError(userInfoDic, downloadDic, true, localURL, downloadURLStr, t);

								//End at this frame
								_www.Dispose();
							});
						}
						ShareMethods.shareMethods.AddLogStrMessage("downLoadEndCreateAssetBundleAsync Loom.QueueOnMainThread end UrlType no 1 or 2 " + UrlType);
					}
				}
			}
			);
			
		}
		else if (!string.IsNullOrEmpty (_www.error))
		{
			// A transport error reported only at this stage goes straight to the shared error
			// handling, which marks 2, deletes the local copy and frees the slot.
			isError = true;
			
			downLoadEndCreateAssetBundleIsError(userInfoDic, downloadDic, isError, localURL, downloadURLStr, t);
			//End at this frame
			_www.Dispose();
			
		}
		ShareMethods.shareMethods.AddLogStrMessage("downLoadEndCreateAssetBundleAsync end");
	}

	/// <summary>
	/// Marks url as failed in every parked request whose status dictionary tracks it. Every parked
	/// request is then re-evaluated, including those that do not track url, which can complete and
	/// unpark groups that were only waiting on other files.
	/// </summary>
	private void setDontDownloadStatusError(string url)
	{
		List <Dictionary<string, object>> dontDownloadTemp = new List<Dictionary<string, object>>(dontDownloadList);
		foreach(Dictionary<string, object> dontDownload in dontDownloadTemp)
		{
			Dictionary<string, object>	dontDownloadUserInfoDic = dontDownload["UserInfo"] as Dictionary<string, object>;
			Dictionary<string, int>	dontDownloadStatus = dontDownloadUserInfoDic["DownloadStatus"] as Dictionary<string, int>;
			if(dontDownloadStatus.ContainsKey(url))
			{
				dontDownloadStatus[url] = 2;
			}
			checkProductDownloadEnd(dontDownloadUserInfoDic);
		}
	}

	/// <summary>
	/// Resamples source into a new width×height texture without mipmaps by bilinear sampling.
	/// xRatio reduces to 1/width, so output pixel i samples u = (i % width)/width and v = floor(i /
	/// width)/height. For example, with width 512, pixel 513 samples (1/512, 1/512).
	/// </summary>
	Texture2D scaleTexture(Texture2D source, int width, int height)
	{
		Texture2D output = new Texture2D(width, height, source.format, false);
		Color[] pix = output.GetPixels(0);
		
		float xRatio = (1.0f / (float)source.width) * ((float)source.width / width);
		float yRatio = (1.0f / (float)source.height) * ((float)source.height / height);
		for (int i = 0; i < pix.Length; i += 1)
		{
			pix[i] = source.GetPixelBilinear(xRatio * ((float)i % width), yRatio * Mathf.Floor((float)i / width));
		}
		output.SetPixels(pix, 0);
		output.Apply();
		
		return output;
	}
	
	/// <summary>
	/// Main-thread coroutine that turns decrypted bytes into cached assets. UrlType "1" stores the
	/// bundle's main asset in loaderObjectDic, and a displayed UrlType "2" stores it as a Texture2D
	/// in textureAssetDic. Unload(false) releases the bundle but keeps the loaded asset alive in
	/// the cache. Status 1 is set whether or not the bundle produced an asset, so consumers check
	/// the caches themselves.
	/// </summary>
	private IEnumerator decryptedFileByData(WWW _www, string UrlType, bool isDisplay, Byte[] encryptedData, byte[] decryptedData, 
	                                        Dictionary<string, object> userInfoDic, Dictionary<string, object> downloadDic,
	    									string localURL, string downloadURLStr, FileInfo t)
	{
		ShareMethods.shareMethods.AddLogStrMessage("decryptedFileByData start " + UrlType);

		string urlStr = userInfoDic["UrlStr"] as string;
		Dictionary<string, int>	downloadStatus = userInfoDic["DownloadStatus"] as Dictionary<string, int>;

		//从内存载入3D属性 onlu for unity3d
		if (UrlType == "1")
		{
			//重复载入要剔除
			if(!ShareMethods.shareMethods.loaderObjectDic.ContainsKey(urlStr))
			{
				// Skipping URLs that are already cached avoids loading the same bundle twice when
				// two requests finish for one URL.
				ShareMethods.shareMethods.AddLogStrMessage("UrlType 1 decryptedFileByData yield return request before url " + urlStr);
				AssetBundleCreateRequest request = AssetBundle.LoadFromMemoryAsync(decryptedData);

				yield return request;
				ShareMethods.shareMethods.AddLogStrMessage("UrlType 1 decryptedFileByData yield return request after " + urlStr);

				AssetBundle assetbundles = request.assetBundle;
				if (assetbundles != null)
				{
					ShareMethods.shareMethods.loaderObjectDic.Add(urlStr, assetbundles.mainAsset);
					assetbundles.Unload(false);
				}
				assetbundles = null;
				request = null;
			}
			else
			{
				ShareMethods.shareMethods.AddLogStrMessage("UrlType 1 decryptedFileByData ! contains url " + urlStr);
			}

			if(downloadStatus.ContainsKey(urlStr))
			{
				downloadStatus[urlStr] = 1;
			}
		}
		else if (UrlType == "2")//texture
		{
			if(isDisplay)
			{
				//重复载入要剔除
				if(!ShareMethods.shareMethods.textureAssetDic.ContainsKey(urlStr))
				{
					ShareMethods.shareMethods.AddLogStrMessage("UrlType 2 decryptedFileByData 2 yield return request before url " + urlStr);
					AssetBundleCreateRequest request = AssetBundle.LoadFromMemoryAsync(decryptedData);
					yield return request;
					ShareMethods.shareMethods.AddLogStrMessage("UrlType 2 decryptedFileByData 2 yield return request after url " + urlStr);
					
					AssetBundle assetbundles = request.assetBundle;
					if (assetbundles != null && assetbundles.mainAsset != null)
					{
						ShareMethods.shareMethods.AddLogStrMessage("texture assetbundles != null");
						// The cast assumes a texture bundle's main asset is a Texture2D.
						Texture2D texture = (Texture2D)assetbundles.mainAsset;

						ShareMethods.shareMethods.textureAssetDic.Add(urlStr, texture);
						
						assetbundles.Unload(false);
						assetbundles = null;
						ShareMethods.shareMethods.AddLogStrMessage("texture assetbundles != null end");
					}
					request = null;
				}
				else
				{
					ShareMethods.shareMethods.AddLogStrMessage("UrlType 2 decryptedFileByData ! contains url " + urlStr);
				}
			}
			else
			{
				// Non-displayed texture bundles are not loaded at all. Their claim is released so
				// that a later request can fetch them again.
				ShareMethods.downloadedURL.Remove(urlStr);
			}

			if(downloadStatus.ContainsKey(urlStr))
			{
				downloadStatus[urlStr] = 1;
			}
		}

		//end here
		encryptedData = null;
		decryptedData = null;
		
		// Waiting until the end of the frame spaces the slot release and the group re-evaluation
		// one frame after the asset is cached.
		yield return new WaitForEndOfFrame();
		downLoadEndCreateAssetBundleIsError(userInfoDic, downloadDic, false, localURL, downloadURLStr, t);
		//End at this frame
		_www.Dispose();
		
		ShareMethods.shareMethods.AddLogStrMessage("decryptedFileByData end");
	}
	
	/// <summary>
	/// Common finish step for every non-shader load. On error it marks the URL 2, releases its
	/// claim, and deletes the cached file, using the local path when the file existed and otherwise
	/// a path made from the fetched address. It also propagates the failure to parked requests. In
	/// both outcomes it re-evaluates the group and frees the loading slot.
	/// </summary>
	private void downLoadEndCreateAssetBundleIsError(Dictionary<string, object> userInfoDic, 
	                                                 Dictionary<string, object> downloadDic, bool isError, 
	                                                 string localURL, string downloadURLStr, FileInfo t)
	{
		Dictionary<string, int>	downloadStatus = userInfoDic["DownloadStatus"] as Dictionary<string, int>;
		string urlStr = userInfoDic["UrlStr"] as string;
		
		if (isError)
		{
			ShareMethods.shareMethods.AddLogStrMessage("downLoadEndCreateAssetBundle error");
			if(downloadStatus.ContainsKey(urlStr))
			{
				downloadStatus[urlStr] = 2;
			}
			
			ShareMethods.downloadedURL.Remove(urlStr);

			string wwwLoaderURL = null;

			if(t.Exists)
			{
				//如果本地下载文件存在的情况下
				wwwLoaderURL = localURL;
				ShareMethods.shareMethods.AddLogStrMessage("downloadProOverlookingImg t.Exists wwwLoaderURL = " + wwwLoaderURL);
			}
			else
			{
				wwwLoaderURL = downloadURLStr;
				ShareMethods.shareMethods.AddLogStrMessage("downloadProOverlookingImg !!! t.Exists wwwLoaderURL = " + wwwLoaderURL);

			}
			ShareMethods.DeleteAssetsFile(wwwLoaderURL.Replace("file://", string.Empty));
			
			setDontDownloadStatusError(urlStr);
		}

		checkProductDownloadEnd(userInfoDic);

		//无论是否出现异常，都需要把资料从下载队列移出，queue
		loadingList.Remove(downloadDic);
	}
	
	/// <summary>
	/// Loads all files of one product in a single group: the selected model's (countindex) plan
	/// image, U3D bundle and makeup textures, the floor texture, and the room's PinHua texture.
	/// They share one status dictionary that carries the isCallBack flag. If every file is already
	/// cached, the delegate is called at once, synchronously, with isError false.
	/// </summary>
	public void	downLoadProductDtoAsset(Products proDto, int countindex,
	                                    downLoadProductDtoAssetCallback mCallBack,
	                                    RoomProductDto roomProDto, string waitingGUID)
	{
		ShareMethods.shareMethods.checkProFileURLInUsedPro(proDto, countindex);

		Dictionary<string, bool>	allFileDisplayStatus = new Dictionary<string, bool>();
		Dictionary<string, int>	downloadStatus = new Dictionary<string, int>();
		List<string>	urlList = new List<string>();
		string normalU3DUrl = string.Empty;//模型的一个贴图资料
		List<string>	keepVersionsUrl = new List<string>();
		Dictionary<string, int>	resourceSizeDic = new Dictionary<string, int>();

		bool	is3D = false;
		if (proDto.ModelList != null
		    && proDto.ModelList.Count > 0
		    )
		{
			is3D = true;

			//这里需要做换贴图预览图处理
			if (proDto.ModelList[countindex].PlanformUrl != null
			    && proDto.ModelList[countindex].PlanformUrl != string.Empty
			    && proDto.ModelList[countindex].PlanformUrl.Length > 5)
			{
				if (!urlList.Contains(proDto.ModelList[countindex].PlanformUrl))
				{
					urlList.Add(proDto.ModelList[countindex].PlanformUrl);
					resourceSizeDic.Add(proDto.ModelList[countindex].PlanformUrl, 0);
				}

				keepVersionsUrl.Add(proDto.ModelList[countindex].PlanformUrl);
			}

			if (proDto.ModelList[countindex].U3DFileUrl != null
			    && proDto.ModelList[countindex].U3DFileUrl != string.Empty
			    && proDto.ModelList[countindex].U3DFileUrl.Length > 5)
			{
				if (!urlList.Contains(proDto.ModelList[countindex].U3DFileUrl))
				{
					urlList.Add(proDto.ModelList[countindex].U3DFileUrl);
					resourceSizeDic.Add(proDto.ModelList[countindex].U3DFileUrl, proDto.ModelList[countindex].U3DFileResourceSize);
				}

				normalU3DUrl = proDto.ModelList[countindex].U3DFileUrl;
				if (proDto.ModelList[countindex].ModelMakeUPList != null
				    && proDto.ModelList[countindex].ModelMakeUPList.Count > 0)
				{
					foreach (ProductModelTextures tex in proDto.ModelList[countindex].ModelMakeUPList)
					{
						// Both the large and the small variant of each makeup texture are fetched,
						// and AllFileDisplayStatus decides which one the group waits for. "High"
						// waits for the large image and "Low" for the small one. When both URLs
						// are equal, that single file counts. With any other quality value, no
						// flags are set and both count.
						keepVersionsUrl.Add(tex.ImageU3DUrl);
                            

						if (!keepVersionsUrl.Contains(tex.smallImageU3DUrl))
						{
							keepVersionsUrl.Add(tex.smallImageU3DUrl);
						}

						if (!urlList.Contains(tex.ImageU3DUrl))
						{
							urlList.Add(tex.ImageU3DUrl);
							resourceSizeDic.Add(tex.ImageU3DUrl, tex.ImageU3DFileResourceSize);
						}

						if (!urlList.Contains(tex.smallImageU3DUrl))
						{
							urlList.Add(tex.smallImageU3DUrl);
							resourceSizeDic.Add(tex.smallImageU3DUrl, tex.smallImageU3DUrlResourceSize);
						}

						if (tex.ImageU3DUrl == tex.smallImageU3DUrl)
						{
							allFileDisplayStatus.Add(tex.ImageU3DUrl, true);
						}
						else if (ShareMethods.shareMethods.curTextureQuality == "High")
						{
							allFileDisplayStatus.Add(tex.ImageU3DUrl, true);
							allFileDisplayStatus.Add(tex.smallImageU3DUrl, false);
						}
						else if (ShareMethods.shareMethods.curTextureQuality == "Low")
						{
							allFileDisplayStatus.Add(tex.ImageU3DUrl, false);
							allFileDisplayStatus.Add(tex.smallImageU3DUrl, true);
						}
					}
				}
			}
		}
		if(proDto.FloorTexturedownloadURL != null 
		   && proDto.FloorTexturedownloadURL.Length > 5)
		{
			if (!urlList.Contains(proDto.FloorTexturedownloadURL))
			{
				urlList.Add(proDto.FloorTexturedownloadURL);
				resourceSizeDic.Add(proDto.FloorTexturedownloadURL, proDto.FloorTextureResourceSize);
			}

			keepVersionsUrl.Add(proDto.FloorTexturedownloadURL);
		}

		if (roomProDto != null && ShareMethods.shareMethods.CheckRoomProductIsPinHua(roomProDto))
		{
			if (!urlList.Contains(roomProDto.ProductDtoTextureURL))
			{
				urlList.Add(roomProDto.ProductDtoTextureURL);
				resourceSizeDic.Add(roomProDto.ProductDtoTextureURL, 0);
			}

			keepVersionsUrl.Add(roomProDto.ProductDtoTextureURL);
		}
		
		//首先检查需要下载的内容，只有在有需要下载的时候，才对下载内容进行处理，从而得到下载状态的字典。
		//在下载状态不等于0(未下载)的时，就回去判断是否所有的下载工作已经结束。
		//如果已经结束就回调。

		bool	needToDown = false;//检查是否需要下载
		Dictionary<string, int>	dic = new Dictionary<string, int>();
		dic.Add("isCallBack", 1);//添加的后续处理

		// The U3D URL gets type "1" (asset bundle model); other URLs collected into
		// keepVersionsUrl get type "2" (texture). Each URL is typed only once.
		Dictionary<string, string> versionType = new Dictionary<string, string>();
		foreach (string url in urlList)
		{
			if (url != null && url.Length > 0)
			{
                //如果已经在内存列表
				if (ShareMethods.shareMethods.loaderObjectDic.ContainsKey(url)
				    || ShareMethods.shareMethods.textureAssetDic.ContainsKey(url))
				{
					// Files already in memory start at 1, so only missing files keep the group
					// open.
					if(!dic.ContainsKey(url))
					{
						dic.Add(url, 1);
					}
				}
				else
				{
					needToDown = true;
					if(!dic.ContainsKey(url))
					{
						dic.Add(url, 0);//未下载
					}
				}
                
				if (normalU3DUrl != string.Empty && url == normalU3DUrl)//高模
				{
					if(!versionType.ContainsKey(url))
					{
						versionType.Add(url, "1");
					}
				}
				else if (keepVersionsUrl != null 
				         && keepVersionsUrl.Count > 0
				         && keepVersionsUrl.Contains(url))//贴图
				{
					if(!versionType.ContainsKey(url))
					{
						versionType.Add(url, "2");
					}
				}
			}
		}
        
        //产品文件有未下载的情况下
		if (needToDown)
		{
            //查看文件是否在本地有下载
			foreach (string url in urlList)
			{
				// Uses the local copy when it exists and either its length matches the known size
				// or the size is unknown; otherwise the remote URL. For example, expected 2000
				// bytes with a 1500-byte local file means the remote URL is fetched.
				if (url != null && url.Length > 0)
				{
					string	localURL = ShareMethods.ReturnChoosePath(url, proDto.ID);
					
					FileInfo t = new FileInfo(localURL.Replace("file://", string.Empty));
					
                    string	wwwLoaderURL = null;
					
					long localFileSize = 0;
					if (t.Exists)
					{
						localFileSize = t.Length;
						if (resourceSizeDic[url] > 0 && localFileSize != resourceSizeDic[url])
						{
							wwwLoaderURL = url;
						}
						else
						{
							//本机是否存在
							wwwLoaderURL = localURL;
						}
					}
					else
					{
						wwwLoaderURL = url;
					}
					
					// Each file gets its own userInfo, but all of them share dic and
					// allFileDisplayStatus, which is how completion is judged for the whole
					// product. Cached files are submitted too, and ShareMethods.downloadedURL
					// decides whether each one is queued or parked.
					Dictionary<string, object>	userInfoDic = new Dictionary<string, object>();
					userInfoDic.Add("UrlType", versionType[url]);
					userInfoDic.Add("DownloadStatus", dic);
					userInfoDic.Add("AllFileDisplayStatus", allFileDisplayStatus);
					
					userInfoDic.Add("DownloadCallBack", mCallBack);
					userInfoDic.Add("UrlStr", url);
					userInfoDic.Add("ProDto", proDto);
					userInfoDic.Add("RoomProDto", roomProDto);
					userInfoDic.Add("WaitingGUID", waitingGUID);
					userInfoDic.Add("FunctionType", "downLoadProductDtoAsset");
					userInfoDic.Add("ResourceSize", resourceSizeDic[url].ToString());
					if (allFileDisplayStatus.ContainsKey(url))
					{
						userInfoDic.Add("isDisplay", allFileDisplayStatus[url]);
					}
					else
					{
						userInfoDic.Add("isDisplay", true);
					}

					ShareMethods.shareMethods.AddLogStrMessage("proDto = " + proDto.ID 
					                                           + " downLoadProductDtoAsset wwwLoaderURL= " + wwwLoaderURL
					                                           + " localResourceSize = " + localFileSize
					                                           + " resourceSize = " + resourceSizeDic[url]);
					addDownloadURL(wwwLoaderURL, userInfoDic, new downloadByURLCallBack(myCallBack), true);
				}
			}
		}
		else
		{
			// Nothing is missing, so no group is built and the product delegate runs before this
			// method returns.
			mCallBack(proDto, roomProDto, false, waitingGUID);
		}
	}
	
	//DownloadGuiZaoNiSuCai
	public	void	DownloadGuiZaoNiSuCai(Products proDto, string changeImageURL, DownloadGuiZaoNiSuCaiCallBack mCallBack,
	                                      GameObject obj, RoomProductSubTexture subTex, bool isChangedTex)
	{
		// Collects every makeup texture of every model, meaning normal map, image, small image,
		// wrapper and small wrapper, plus the changeImageURL, into one group of type "2" textures.
		// The first quality flag set for a URL is kept. changeImageURL is always displayed, so the
		// group always waits for it.
		Dictionary<string, bool>	allFileDisplayStatus = new Dictionary<string, bool>();
		Dictionary<string, int>	downloadStatus = new Dictionary<string, int>();
		List<string>	urlList = new List<string>();
		
		List<string>	normalU3DUrl = new List<string>();
		Dictionary<string, int>	resourceSizeDic = new Dictionary<string, int>();


		if (proDto != null && proDto.ModelList != null
		    && proDto.ModelList.Count > 0
		    )
		{
			foreach(ProductModels model in proDto.ModelList)
			{
						if (model.ModelMakeUPList != null
						    && model.ModelMakeUPList.Count > 0)
						{
							foreach (ProductModelTextures tex in model.ModelMakeUPList)
							{
								if (tex.NormalU3DUrl != null && tex.NormalU3DUrl.Length > 5 && !urlList.Contains(tex.NormalU3DUrl))
								{
									urlList.Add(tex.NormalU3DUrl);
									resourceSizeDic.Add(tex.NormalU3DUrl, tex.NormalU3DFileSizeByte);
								}

								if (!urlList.Contains(tex.ImageTextureUrl))
								{
									urlList.Add(tex.ImageTextureUrl);
									resourceSizeDic.Add(tex.ImageTextureUrl, tex.ImageTextureFileSizeByte);
								}
								if (!urlList.Contains(tex.SmallImageTextureUrl))
								{
									urlList.Add(tex.SmallImageTextureUrl);
									resourceSizeDic.Add(tex.SmallImageTextureUrl, tex.SmallImageTextureFileSizeByte);
								}
								if (!urlList.Contains(tex.WrapperUrl))
								{
									urlList.Add(tex.WrapperUrl);
									resourceSizeDic.Add(tex.WrapperUrl, tex.WrapperFileSizeByte);
								}
								if (!urlList.Contains(tex.SmallWrapperUrl))
								{
									urlList.Add(tex.SmallWrapperUrl);
									resourceSizeDic.Add(tex.SmallWrapperUrl, tex.SmallWrapperFileSizeByte);
								}
								
								if(ShareMethods.shareMethods.curTextureQuality == "High")
								{
									if(!allFileDisplayStatus.ContainsKey(tex.ImageTextureUrl))
									{
										allFileDisplayStatus.Add(tex.ImageTextureUrl, true);
									}
									if(!allFileDisplayStatus.ContainsKey(tex.SmallImageTextureUrl))
									{
										allFileDisplayStatus.Add(tex.SmallImageTextureUrl, false);
									}
									
									if(!allFileDisplayStatus.ContainsKey(tex.WrapperUrl))
									{
										allFileDisplayStatus.Add(tex.WrapperUrl, true);
									}
									if(!allFileDisplayStatus.ContainsKey(tex.SmallWrapperUrl))
									{
										allFileDisplayStatus.Add(tex.SmallWrapperUrl, false);
									}
								}
								else if(ShareMethods.shareMethods.curTextureQuality == "Low")
								{
									if(!allFileDisplayStatus.ContainsKey(tex.ImageTextureUrl))
									{
										allFileDisplayStatus.Add(tex.ImageTextureUrl, false);
									}
									if(!allFileDisplayStatus.ContainsKey(tex.SmallImageTextureUrl))
									{
										allFileDisplayStatus.Add(tex.SmallImageTextureUrl, true);
									}
									
									if(!allFileDisplayStatus.ContainsKey(tex.WrapperUrl))
									{
										allFileDisplayStatus.Add(tex.WrapperUrl, false);
									}
									if(!allFileDisplayStatus.ContainsKey(tex.SmallWrapperUrl))
									{
										allFileDisplayStatus.Add(tex.SmallWrapperUrl, true);
									}
								}
							}
						}

			}
		}
		
		if (changeImageURL != null && !urlList.Contains(changeImageURL))
		{
			urlList.Add(changeImageURL);
			resourceSizeDic.Add(changeImageURL, 0);
		}
		
		if (changeImageURL != null && !allFileDisplayStatus.ContainsKey(changeImageURL))
		{
			allFileDisplayStatus.Add(changeImageURL, true);
		}
		
		bool	needToDown = false;
		Dictionary<string, int>	dic = new Dictionary<string, int>();
		dic.Add("isCallBack", 1);

		Dictionary<string, string> versionType = new Dictionary<string, string>();
		foreach (string url in urlList)
		{
			if (url != null && url.Length > 0)
			{
				if (ShareMethods.shareMethods.loaderObjectDic.ContainsKey(url)
				    || ShareMethods.shareMethods.textureAssetDic.ContainsKey(url))
				{
					if(!dic.ContainsKey(url))
					{
						dic.Add(url, 1);
					}
				}
				else
				{
					needToDown = true;
					if(!dic.ContainsKey(url))
					{
						dic.Add(url, 0);
					}
				}
				
				if (!versionType.ContainsKey(url))
				{
					versionType.Add(url, "2");
				}
			}
		}
		
		if (needToDown)
		{
			foreach (string url in urlList)
			{
				if (url != null && url.Length > 0)
				{
					string	localURL;
					// A changed texture is stored under an "Others" folder instead of the product
					// folder. In the macOS editor the path is rewritten at "AssetBundles/" instead
					// of "/APP/Furnitures/".
					if(isChangedTex && url == changeImageURL)
					{
						localURL = ShareMethods.ReturnChoosePath(url, null);

						if(Application.platform == RuntimePlatform.OSXEditor)
						{
							localURL = localURL.Replace("AssetBundles/", "AssetBundles/Others/");
						}
						else
						{
							localURL = localURL.Replace("/APP/Furnitures/", "/APP/Others/");
						}
					}
					else
					{
						localURL = ShareMethods.ReturnChoosePath(url, proDto.ID);
					}
					
					FileInfo t = new FileInfo(localURL.Replace("file://", string.Empty));
					
					string	wwwLoaderURL = null;
					
					long localFileSize = 0;
					if (t.Exists)
					{
						localFileSize = t.Length;
						if (resourceSizeDic[url] > 0 && localFileSize != resourceSizeDic[url])
						{
							if(url.Contains("var/mobile"))
							{
								wwwLoaderURL = "file://" + url;
							}
							else
							{
								wwwLoaderURL = url;
							}
						}
						else
						{
							//本机是否存在
							wwwLoaderURL = localURL;
						}
					}
					else
					{
						if(url.Contains("var/mobile"))
						{
							wwwLoaderURL = "file://" + url;
						}
						else
						{
							wwwLoaderURL = url;
						}
					}
					
					
					
					Dictionary<string, object>	userInfoDic = new Dictionary<string, object>();
					userInfoDic.Add("UrlType", versionType[url]);
					userInfoDic.Add("DownloadStatus", dic);
					userInfoDic.Add("AllFileDisplayStatus", allFileDisplayStatus);
					
					userInfoDic.Add("DownloadCallBack", mCallBack);
					userInfoDic.Add("UrlStr", url);
					userInfoDic.Add("localURLStr", localURL);
					userInfoDic.Add("ProDto", proDto);
					userInfoDic.Add("SubTex", subTex);
					userInfoDic.Add("SubObj", obj);
					userInfoDic.Add("FunctionType", "DownloadGuiZaoNiSuCai");
					userInfoDic.Add("ResourceSize", resourceSizeDic[url].ToString());
					
					if (allFileDisplayStatus.ContainsKey(url) )
					{
						userInfoDic.Add("isDisplay", allFileDisplayStatus[url]);
					}
					else
					{
						userInfoDic.Add("isDisplay", true);
					}
					
					addDownloadURL(wwwLoaderURL, userInfoDic, new downloadByURLCallBack(myCallBack), true);

				}
			}
		}
		else
		{
			// When everything is already cached, the delegate gets only the product, object and
			// sub-texture, and no textures are queued.
			mCallBack(proDto, obj, subTex);
		}
	}

	
	//loadThreeDListResourceTexture
	public	void	downloadTestureAsset2(
	    string url, int resourceSize, 
	    string smallUrl, int smallUrlResourceSize,     
		string NormalU3DUrl, int NormalU3DFileSizeByte,
	    DownLoadTextureCallBack mCallBack, GameObject obj, Products proLocal)
	{
		// Loads one texture with an optional small variant and an optional normal map as a group
		// without the isCallBack flag. Only url and smallUrl get display flags. The normal map
		// defaults to isDisplay true in checkProductDownloadEnd, so the group also waits for it.
		if (url == null || url.Length<=5)
		{
			return;
		}
		ShareMethods.shareMethods.AddLogStrMessage("downloadTestureAsset2 = " + url);
		
		List<string>	urlList = new List<string>();
		urlList.Add(url);
		
		if (smallUrl != null && smallUrl != url)
		{
			urlList.Add(smallUrl);
		}
		
		if (NormalU3DUrl != null && NormalU3DUrl.Length > 5)
		{
			urlList.Add(NormalU3DUrl);
		}
		
		// Registers the product's files as in use, and records its floor texture URL in the
		// used-product entry, which may be null when the product is not in _3DUsedPro.
		if( proLocal != null && !string.IsNullOrEmpty(proLocal.ID))
		{
			ShareMethods.shareMethods.checkProFileURLInUsedPro(proLocal, 0);

			UsedProDto	useProD = null;

			if (ShareMethods.shareMethods._3DUsedPro.ContainsKey(proLocal.ID))
			{
				useProD = ShareMethods.shareMethods._3DUsedPro[proLocal.ID];

			}

			//老代码的兼容处理
			if (proLocal.FloorTexturedownloadURL != null 
			    && proLocal.FloorTexturedownloadURL.Length > 5)
			{
				ShareMethods.shareMethods.addFileURLToUsedProDto(useProD, proLocal.FloorTexturedownloadURL);
			}
		}
		
		bool	needToDown = false;
		Dictionary<string, int>	dic = new Dictionary<string, int>();
		
		Dictionary<string, string> versionType = new Dictionary<string, string>();
		Dictionary<string, bool>	allFileDisplayStatus = new Dictionary<string, bool>();
		Dictionary<string, int>	resourceSizeDic = new Dictionary<string, int>();

		// Each URL starts at 1 if it is already in either cache and at 0 otherwise. Any 0 sets
		// needToDown, and then all URLs in the list are submitted, not only the missing ones.
		if (ShareMethods.shareMethods.loaderObjectDic.ContainsKey(url)
		    || ShareMethods.shareMethods.textureAssetDic.ContainsKey(url))
		{
			dic.Add(url, 1);
		}
		else
		{
			needToDown = true;
			dic.Add(url, 0);
		}
		resourceSizeDic.Add(url, resourceSize);
		
		if (NormalU3DUrl != null && NormalU3DUrl.Length > 5)
		{
			if (ShareMethods.shareMethods.loaderObjectDic.ContainsKey(NormalU3DUrl)
			    || ShareMethods.shareMethods.textureAssetDic.ContainsKey(NormalU3DUrl))
			{
				dic.Add(NormalU3DUrl, 1);
			}
			else
			{
				needToDown = true;
				dic.Add(NormalU3DUrl, 0);
			}
			
			resourceSizeDic.Add(NormalU3DUrl, NormalU3DFileSizeByte);
			
			versionType.Add(NormalU3DUrl, "2");
		}
		
		versionType.Add(url, "2");
		
		if (smallUrl != null)
		{
			//换贴图的也是需要下两张图片
			if (smallUrl != url)
			{
				if (ShareMethods.shareMethods.loaderObjectDic.ContainsKey(smallUrl)
				    || ShareMethods.shareMethods.textureAssetDic.ContainsKey(smallUrl))
				{
					dic.Add(smallUrl, 1);
				}
				else
				{
					needToDown = true;
					dic.Add(smallUrl, 0);
				}
				versionType.Add(smallUrl, "2");
				resourceSizeDic.Add(smallUrl, smallUrlResourceSize);
				
				// With distinct variants, "High" displays the large one and "Low" the small one.
				// Any other quality value leaves both flags unset, so both default to displayed.
				if(ShareMethods.shareMethods.curTextureQuality == "High")
				{
					allFileDisplayStatus.Add(url, true);
					allFileDisplayStatus.Add(smallUrl, false);
				}
				else if(ShareMethods.shareMethods.curTextureQuality == "Low")
				{
					allFileDisplayStatus.Add(url, false);
					allFileDisplayStatus.Add(smallUrl, true);
				}
				
				
			}
			else
			{
				allFileDisplayStatus.Add(url, true);
			}
		}
		else
		{
			allFileDisplayStatus.Add(url, true);
		}

		if (needToDown)
		{
			foreach (string urlStr in urlList)
			{
				string	localURL = string.Empty;
				if( proLocal == null)
				{
					localURL = ShareMethods.ReturnChoosePath(urlStr, string.Empty);
				}
				else
				{
					localURL = ShareMethods.ReturnChoosePath(urlStr, proLocal.ID);
				}
				
				if(urlStr.ToLower().Contains(".unity3d"))
				{
					ShareMethods.shareMethods.AddLogStrMessage("downloadTestureAsset2 resourceSize = " + resourceSizeDic[urlStr]); 
				}
				
				FileInfo t = new FileInfo(localURL.Replace("file://", string.Empty));
				string wwwLoaderURL = null;
				
				if (t.Exists)
				{
					if(resourceSizeDic[urlStr] > 0 && t.Length != resourceSizeDic[urlStr])
					{
						if(urlStr.ToLower().Contains(".unity3d"))
						{
							ShareMethods.shareMethods.AddLogStrMessage("downloadTestureAsset2 error size t.Length = " + t.Length);
						}

						wwwLoaderURL = urlStr;
					}
					else
					{
						wwwLoaderURL = localURL;
					}
				}
				else if(urlStr.Contains("var/mobile"))
				{
					wwwLoaderURL = "file://" + urlStr;
				}
				else
				{
					wwwLoaderURL = urlStr;
				}
				

				
				Dictionary<string, object>	userInfoDic = new Dictionary<string, object>();
				userInfoDic.Add("UrlType", versionType[urlStr]);
				userInfoDic.Add("DownloadStatus", dic);
				userInfoDic.Add("AllFileDisplayStatus", allFileDisplayStatus);
				
				userInfoDic.Add("DownloadCallBack", mCallBack);
				userInfoDic.Add("UrlStr", urlStr);
				userInfoDic.Add("ProDto", proLocal);
				userInfoDic.Add("TextureGObj", obj);
				userInfoDic.Add("FunctionType", "downloadTestureAsset2");
				userInfoDic.Add("ResourceSize", resourceSizeDic[urlStr].ToString());

				if (allFileDisplayStatus.ContainsKey(urlStr) == true)
				{
					userInfoDic.Add("isDisplay", allFileDisplayStatus[urlStr]);
				}
				else
				{
					userInfoDic.Add("isDisplay", true);
				}
				
				addDownloadURL(wwwLoaderURL, userInfoDic, new downloadByURLCallBack(myCallBack), true);
			}
		}
		else
		{
			// Nothing needed downloading, so the cached texture is passed immediately and
			// synchronously.
			if(mCallBack != null)
			{
				mCallBack(ShareMethods.shareMethods.textureAssetDic[url], obj, proLocal, url);
			}
		}
	}

	//加载模型的时候用到了
	public void	downloadModelAssetCallBackTo(ProductModels proDto, DownLoadModelCallBackTo mCallBack,
	                                         FurnitureData furData, FurnitureInfo3D furInfo3D)
	{
		// Loads one model bundle under type "1". Its local copy is looked up under
		// furInfo3D.dtoParms.ID instead of the model's own ID.
		string url = proDto.U3DFileUrl;
		if (url == null || url.Length<=5)
		{
			return;
		}
		ShareMethods.shareMethods.AddLogStrMessage("downloadModelAssetCallBackTo = " + url);
		
		bool	needToDown = false;
		Dictionary<string, int>	dic = new Dictionary<string, int>();
		Dictionary<string, string> versionType = new Dictionary<string, string>();

		if (ShareMethods.shareMethods.loaderObjectDic.ContainsKey(url)
		    || ShareMethods.shareMethods.textureAssetDic.ContainsKey(url))
		{
			dic.Add(url, 1);
		}
		else
		{
			needToDown = true;
			dic.Add(url, 0);
		}
		
		versionType.Add(url, "1");
		
		if (needToDown)
		{
			string	localURL = ShareMethods.ReturnChoosePath(proDto.U3DFileUrl, furInfo3D.dtoParms.ID);
			

			string	wwwLoaderURL = string.Empty;
			
			FileInfo t = new FileInfo(localURL.Replace("file://", string.Empty));
			if(t.Exists)
			{
				if (proDto.U3DFileResourceSize > 0 && t.Length != proDto.U3DFileResourceSize)
				{
					wwwLoaderURL = url;
				}
				else
				{
					wwwLoaderURL = localURL;
				}
			}
			else
			{
				wwwLoaderURL = url;
			}
			
			
			Dictionary<string, object>	userInfoDic = new Dictionary<string, object>();
			userInfoDic.Add("UrlType", versionType[url]);
			userInfoDic.Add("DownloadStatus", dic);
			
			userInfoDic.Add("DownloadCallBack", mCallBack);
			userInfoDic.Add("UrlStr", url);
			userInfoDic.Add("ProDto", proDto);
			userInfoDic.Add("FurData", furData);
			userInfoDic.Add("FurInfo3D", furInfo3D);
			userInfoDic.Add("FunctionType", "downloadModelAssetCallBackTo");
			userInfoDic.Add("ResourceSize", proDto.U3DFileResourceSize.ToString());
			
			addDownloadURL(wwwLoaderURL, userInfoDic, new downloadByURLCallBack(myCallBack), true);
		}
		else
		{
			//没有进下载块的话，从内存中把资料读取出来
			object obj = ShareMethods.shareMethods.loaderObjectDic[url];
			
			GameObject	go = Instantiate(obj as GameObject);
			go.transform.position = new Vector3(furData.furLocation.x, 0, furData.furLocation.y);
			go.name = furData.GUID + "_3D";
			
			bool isMiniVersion = false;
			if(furInfo3D != null && furInfo3D.dtoParms != null)
			{
				isMiniVersion = furInfo3D.dtoParms.isMiniVersion;
			}
			ShareMethods.ModificationObjCollider(go, isMiniVersion);

			if(mCallBack != null)
			{
				mCallBack(proDto, go, furData, furInfo3D, proDto);
			}
		}
	}
	
	/// <summary>
	/// The cache key, the status key and the local file are all the local shader path derived from
	/// curl. The remote curl is fetched only when that file is missing or its length differs from a
	/// known resourceSize.
	/// </summary>
	public	void	downloadShaderAsset(string curl, DownLoadShaderCallBack mCallBack,
	                                    GameObject obj, Products proLocal, int resourceSize)
	{
		//把地址转化为本地文件系统下的shader路径再操作
		string	url = ShareMethods.ReturnChooseShaderPath(curl);
		ShareMethods.shareMethods.AddLogStrMessage("downloadShaderAsset = " + url);
		bool	needToDown = false;
		Dictionary<string, int>	dic = new Dictionary<string, int>();
		
		if (ShareMethods.loadedMaterial.ContainsKey(url) == true)
		{
			dic.Add(url, 1);
		}
		else
		{
			needToDown = true;
			dic.Add(url, 0);
		}

		if (needToDown)
		{
			ShareMethods.shareMethods.AddLogStrMessage("downloadShaderAsset isDownload");
			
			string	wwwLoaderURL = string.Empty;

			FileInfo t = new FileInfo(url.Replace("file://", string.Empty));
			if(t.Exists)
			{
				if (resourceSize > 0 && t.Length != resourceSize)
				{
					wwwLoaderURL = curl;
				}
				else
				{
					wwwLoaderURL = url;
				}
			}
			else
			{
				wwwLoaderURL = curl;
			}
			
			Dictionary<string, object>	userInfoDic = new Dictionary<string, object>();
			userInfoDic.Add("DownloadStatus", dic);
			
			userInfoDic.Add("DownloadCallBack", mCallBack);
			userInfoDic.Add("UrlStr", url);
			userInfoDic.Add("ProDto", proLocal);
			userInfoDic.Add("ShaderGObj", obj);
			userInfoDic.Add("FunctionType", "downloadShaderAsset");
			userInfoDic.Add("ResourceSize", resourceSize.ToString());
			
			addDownloadURL(wwwLoaderURL, userInfoDic, new downloadByURLCallBack(myCallBack), true);
		}
		else
		{
			ShareMethods.shareMethods.AddLogStrMessage("downloadShaderAsset ! isDownload");
			mCallBack(ShareMethods.loadedMaterial[url], obj, url);
		}
	}
	
	//downloadPanoramaAsset
	//进入场景环绕的相关方法
	public	void	downloadPanoramaAsset(string url, DownLoadPanoramaCallBack mCallBack, GameObject obj, string FangAnID)
	{
		// Panoramas are always submitted, with status 0 and no memory-cache check. They carry
		// ResourceSize "0", so neither the local nor the download size check applies. A local copy
		// under FangAnID is preferred when it exists.
		ShareMethods.shareMethods.AddLogStrMessage("downloadPanoramaAsset = " + url);
		bool	needToDown = false;
		Dictionary<string, int>	dic = new Dictionary<string, int>();
		Dictionary<string, string> versionType = new Dictionary<string, string>();

		dic.Add(url, 0);

		versionType.Add(url, "2");
		
		string	localURL = ShareMethods.ReturnPanoramaChoosePath(url, FangAnID);
		string	wwwLoaderURL = string.Empty;

		FileInfo t = new FileInfo(localURL.Replace("file://", string.Empty));
		if(t.Exists)
		{
			wwwLoaderURL = localURL;
		}
		else
		{
			wwwLoaderURL = url;
		}

		Dictionary<string, object>	userInfoDic = new Dictionary<string, object>();
		userInfoDic.Add("UrlType", versionType[url]);
		userInfoDic.Add("DownloadStatus", dic);
		
		userInfoDic.Add("DownloadCallBack", mCallBack);
		userInfoDic.Add("UrlStr", url);
		userInfoDic.Add("FangAnID", FangAnID);
		userInfoDic.Add("PanoramaGObj", obj);
		userInfoDic.Add("FunctionType", "downloadPanoramaAsset");
		userInfoDic.Add("ResourceSize", "0");
		
		addDownloadURL(wwwLoaderURL, userInfoDic, new downloadByURLCallBack(myCallBack), true);
	}


	//自定义贴图保存
	public	void	downloadCustomTestureAsset2(string url, DownLoadCustomTextureCallBack mCallBack, GameObject obj)
	{
		// Custom textures are cached under "/CustomerImages/". A URL that does not start with
		// "http" and has no local copy is still pointed at the local path.
		ShareMethods.shareMethods.AddLogStrMessage("downloadCustomTestureAsset2 = " + url);
		if (url == null)
		{
			return;
		}
		bool	needToDown = false;
		Dictionary<string, int>	dic = new Dictionary<string, int>();
		
		Dictionary<string, string> versionType = new Dictionary<string, string>();
		if (ShareMethods.shareMethods.textureAssetDic.ContainsKey(url))
		{
			dic.Add(url, 1);
		}
		else
		{
			needToDown = true;
			dic.Add(url, 0);
		}
		
		versionType.Add(url, "2");
		
		if (needToDown)
		{
			string	localURL = ShareMethods.ReturnChoosePath(url, string.Empty);
			localURL = localURL.Replace("/Furnitures/", "/CustomerImages/");
			string	wwwLoaderURL = string.Empty;

			FileInfo t = new FileInfo(localURL.Replace("file://", string.Empty));
			if(t.Exists)
			{
				wwwLoaderURL = localURL;
			}
			else if(url.ToLower().StartsWith("http"))
			{
				wwwLoaderURL = url;
			}
			else
			{
				wwwLoaderURL = localURL;
			}
			
			Dictionary<string, object>	userInfoDic = new Dictionary<string, object>();
			userInfoDic.Add("UrlType", versionType[url]);
			userInfoDic.Add("DownloadStatus", dic);
			userInfoDic.Add("DownloadCallBack", mCallBack);
			userInfoDic.Add("UrlStr", url);
			userInfoDic.Add("CustomGObj", obj);
			userInfoDic.Add("FunctionType", "downloadCustomTestureAsset2");
			userInfoDic.Add("ResourceSize", "0");
			
			addDownloadURL(wwwLoaderURL, userInfoDic, new downloadByURLCallBack(myCallBack), true);
		}
		else
		{
			mCallBack(ShareMethods.shareMethods.textureAssetDic[url], obj);
		}
	}


	/// <summary>
	/// LinMo textures are fetched from url directly without any local file lookup, with
	/// ResourceSize "0" and a null product.
	/// </summary>
	public	void	downloadLinMoTestureAsset(string url, DownLoadTextureCallBack mCallBack, GameObject obj)
	{
		if (url == null || url.Length<=5)
		{
			return;
		}
		ShareMethods.shareMethods.AddLogStrMessage("downloadLinMoTestureAsset = " + url);
		bool	needToDown = false;
		Dictionary<string, int>	dic = new Dictionary<string, int>();
		
		if (ShareMethods.shareMethods.loaderObjectDic.ContainsKey(url) == true
		    || ShareMethods.shareMethods.textureAssetDic.ContainsKey(url) == true)
		{
			dic.Add(url, 1);
		}
		else
		{
			needToDown = true;
			dic.Add(url, 0);
		}
		
		Dictionary<string, string> versionType = new Dictionary<string, string>();
		versionType.Add(url, "2");

		if (needToDown)
		{
			Dictionary<string, object>	userInfoDic = new Dictionary<string, object>();
			userInfoDic.Add("UrlType", versionType[url]);
			userInfoDic.Add("DownloadStatus", dic);
			
			userInfoDic.Add("DownloadCallBack", mCallBack);
			userInfoDic.Add("UrlStr", url);
			userInfoDic.Add("ProDto", null);
			userInfoDic.Add("TextureGObj", obj);
			userInfoDic.Add("FunctionType", "downloadLinMoTestureAsset");
			userInfoDic.Add("ResourceSize", "0");
			
			addDownloadURL(url, userInfoDic, new downloadByURLCallBack(myCallBack), true);
		}
		else
		{
			if(mCallBack != null)
			{
				mCallBack(ShareMethods.shareMethods.textureAssetDic[url], obj, null, url);
			}
		}
	}
	
	//产品列表缓存资讯
	public	void	downloadButtonImageUrl(string urlStr, Products proLocal)//将商品以图片形式下载，就是每页商品的缩略图
	{
		// Saves the product's list thumbnail only when no local file exists. It passes
		// isAddDontDownload false, so a repeat request for a URL already claimed is dropped
		// instead of parked. The request carries no status dictionary, so no callback follows.
		if (urlStr == null || urlStr.Length <= 5)
		{
			return;
		}

		if(proLocal == null)
		{
			return;
		}

		string	localURL = ShareMethods.ReturnChoosePath(urlStr, proLocal.ID);
		FileInfo t = new FileInfo(localURL.Replace("file://", string.Empty));
		if(!t.Exists)
		{
			ShareMethods.shareMethods.AddLogStrMessage("downloadButtonImageUrl = " + urlStr + " proLocal = " + proLocal.ID);

			Dictionary<string, object>	userInfoDic = new Dictionary<string, object>();
			userInfoDic.Add("UrlStr", urlStr);
			userInfoDic.Add("ProDto", proLocal);

			userInfoDic.Add("FunctionType", "downloadButtonImageUrl");
			userInfoDic.Add("ResourceSize", "0");
			
			addDownloadURL(urlStr, userInfoDic, new downloadByURLCallBack(myCallBack), false);
		}
	}
	
	/// <summary>
	/// Empties only the waiting and parked queues. Downloads already in loadingList, and callbacks
	/// already in callbackList, still finish and are delivered.
	/// </summary>
	public void clearSceneDeleteWaitingLoad()
	{
		ShareMethods.shareMethods.AddLogStrMessage("clearSceneDeleteWaitingLoad begin");
		waitingLoadList.Clear();
		dontDownloadList.Clear();
		destroyLoadingBoxGObj();
		ShareMethods.shareMethods.AddLogStrMessage("clearSceneDeleteWaitingLoad end");
	}

	/// <summary>
	/// Destroys every placeholder box in DownloadAndCreateAssect's 2D and 3D dictionaries. Each
	/// dictionary is cleared after its loop, since clearing during enumeration would throw.
	/// </summary>
	void destroyLoadingBoxGObj()
	{
		ShareMethods.shareMethods.AddLogStrMessage("clearSceneDeleteWaitingLoad _2DLoadingBoxDic");
		if(DownloadAndCreateAssect.downloadAndCreateAssect._2DLoadingBoxDic != null
		   && DownloadAndCreateAssect.downloadAndCreateAssect._2DLoadingBoxDic.Keys.Count > 0)
		{
			foreach(string guid in DownloadAndCreateAssect.downloadAndCreateAssect._2DLoadingBoxDic.Keys)
			{
				GameObject sunYuanBoxObj = DownloadAndCreateAssect.downloadAndCreateAssect._2DLoadingBoxDic[guid];
				if(sunYuanBoxObj != null)
				{
					Destroy(sunYuanBoxObj);
				}
			}
			DownloadAndCreateAssect.downloadAndCreateAssect._2DLoadingBoxDic.Clear();
		}

		ShareMethods.shareMethods.AddLogStrMessage("clearSceneDeleteWaitingLoad _3DLoadingBoxDic");
		if(DownloadAndCreateAssect.downloadAndCreateAssect._3DLoadingBoxDic != null
		   && DownloadAndCreateAssect.downloadAndCreateAssect._3DLoadingBoxDic.Keys.Count > 0)
		{
			foreach(string guid in DownloadAndCreateAssect.downloadAndCreateAssect._3DLoadingBoxDic.Keys)
			{
				GameObject sunYuanBoxObj = DownloadAndCreateAssect.downloadAndCreateAssect._3DLoadingBoxDic[guid];
				if(sunYuanBoxObj != null)
				{
					Destroy(sunYuanBoxObj);
				}
			}
			DownloadAndCreateAssect.downloadAndCreateAssect._3DLoadingBoxDic.Clear();
		}
		ShareMethods.shareMethods.AddLogStrMessage("destroyLoadingBoxGObj end");
	}

	/// <summary>
	/// isError is true when any file of the product's group ended with status 2, apart from the
	/// request's own displayed URL; callbackFun computes it when it dispatches.
	/// </summary>
	public	delegate	void	downLoadProductDtoAssetCallback(Products proDto, RoomProductDto roomProDto, bool isError, string waitingGUID);
    /// <summary>
    /// Route signature for addDownloadURL. Every entry method passes myCallBack, which
    /// downloadByURL calls with the finished WWW, the request's userInfo and its queue entry, so it
    /// can later free the loading slot.
    /// </summary>
    public  delegate    void    downloadByURLCallBack(WWW www, Dictionary<string, object> userInfoDic, 
                                                      Dictionary<string, object> downloadDic);
	public	delegate	void	DownLoadTextureCallBack(Texture2D tex, GameObject obj, Products proLocal, string downloadURL);
	
	public	delegate	void	DownLoadModelCallBackTo(ProductModels proDto, GameObject obj, FurnitureData furD, FurnitureInfo3D furInfo3D, ProductModels modelData);
	
	public	delegate	void	DownLoadShaderCallBack(Material mat, GameObject obj, string downloadUrl);
	
	//缓存panaroma
	public	delegate	void	DownLoadPanoramaCallBack(Texture2D tex, GameObject obj);

	public	delegate	void	DownLoadCustomTextureCallBack(Texture2D tex, GameObject obj);

	public delegate void DownloadGuiZaoNiSuCaiCallBack(Products proDto, GameObject obj, RoomProductSubTexture subTex);
}
