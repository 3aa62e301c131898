/*
 * Downloads textures by URL with at most five downloads running at once, caching each success by
 * URL and reporting results through a callback. DownloadTextureByURL answers at once from the
 * cache or queues a request record. FixedUpdate moves one record per fixed step from the waiting
 * list into the loading list and starts downloadByURL. When a download succeeds, its callback and
 * those of any waiting records for the same URL receive the cached texture. The record then leaves
 * the loading list to free its slot.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class UnityDownloadTexture : MonoBehaviour
{
	[HideInInspector]
	public static UnityDownloadTexture unityDownloadTexture;
	Dictionary<string, Texture2D> downloadedTexture = new Dictionary<string, Texture2D>();

	/// <summary>
	/// Each record is a dictionary with the keys URLStr, MyCallBack and TextureGObj, as built in
	/// DownloadTextureByURL.
	/// </summary>
	List<Dictionary<string, object>> waitingLoadList = new List<Dictionary<string, object>>();
	List<Dictionary<string, object>> loadingList = new List<Dictionary<string, object>>();
	int maxLoadingNum = 5;

	void Awake()
	{
		unityDownloadTexture = this;
	}

	void Start()
	{
		
	}

	void FixedUpdate()
	{
		if(waitingLoadList.Count > 0 && loadingList.Count < maxLoadingNum)
		{
			try
			{
				Dictionary<string,object> dic = waitingLoadList[0];
				if (dic != null)
				{
					loadingList.Add(dic);
				}
				
				waitingLoadList.RemoveAt(0);
				if (dic != null)
				{
					StartCoroutine(downloadByURL(dic));
				}
					
			}
			catch{
				
			}
		}
	}

	// A callback that throws is logged, so the download still frees its loading slot.
	static void Report (downloadTextureByURLCallback urlCallBack, string url, bool isError, Texture2D texture, GameObject textureGObj)
	{
		try {
			urlCallBack (url, isError, texture, textureGObj);
		} catch (System.Exception e) {
			Debug.LogException (e);
		}
	}

    IEnumerator downloadByURL(Dictionary<string, object> downloadDic)
	{
		string url =downloadDic ["URLStr"] as string;
		downloadTextureByURLCallback urlCallBack =downloadDic ["MyCallBack"] as downloadTextureByURLCallback;
		GameObject textureGObj = downloadDic ["TextureGObj"] as GameObject;
        if (url != null && urlCallBack != null) {
			bool isCallback = false;
			if (downloadedTexture.ContainsKey (url)) {
				isCallback = true;
			} else {
				WWW www = new WWW (url);
				System.DateTime startTime = System.DateTime.Now;
				// The timeout is wall-clock time from DateTime.Now, checked once per frame; after
				// 30 seconds the request is disposed and reported as an error.
				int timeoutMilliseconds = 30000;
				bool hasTimeoutCancellation = false;
				while (!www.isDone) {
					System.TimeSpan ts = System.DateTime.Now - startTime;
					if (ts.TotalMilliseconds >= timeoutMilliseconds) {
						hasTimeoutCancellation = true;
						www.Dispose ();
						break;
					}
					yield return null;
				}
				if (!hasTimeoutCancellation) {
					if (!string.IsNullOrEmpty (www.error)) {
						Report (urlCallBack, url, true, null, textureGObj);
						www.Dispose ();
					} else {
						Texture2D tempTexture2D = www.texture;
						if (!downloadedTexture.ContainsKey (url)) {
							downloadedTexture.Add (url, tempTexture2D);
						}
						isCallback = true;
						www.Dispose ();
					}
				}else {
					Report (urlCallBack, url, true, null, textureGObj);
				}
			}
					

			// Only the success path serves queued records for the same URL; after an error or
			// timeout they stay queued and later make their own attempts. The backward walk keeps
			// RemoveAt from shifting entries not yet checked.
			if (isCallback) {
				Report (urlCallBack, url, false, downloadedTexture [url], textureGObj);
				//待请求的片刻
				for (int index = waitingLoadList.Count - 1; index >= 0; index--) {
					
					Dictionary<string,object> dic = waitingLoadList [index];
					string waitingUrl = dic ["URLStr"] as string;
					downloadTextureByURLCallback waitingCallBack = dic ["MyCallBack"] as downloadTextureByURLCallback;
					GameObject waitingTextureGObj = dic ["TextureGObj"] as GameObject;
					if (waitingUrl == url) {
						Report (waitingCallBack, waitingUrl, false, downloadedTexture [waitingUrl], waitingTextureGObj);
						waitingLoadList.RemoveAt (index);
					}
				}			

			}
        }
		// Runs on each path above, including a missing URL or callback, so the slot is released.
		loadingList.Remove (downloadDic);
	}

    public void clearAllTexture()
    {
        foreach (string key in new List<string>(downloadedTexture.Keys))
        {
            downloadedTexture[key] = null;
        }
        downloadedTexture.Clear();
        // Dropping the cache entries first lets UnloadUnusedAssets release textures that nothing
        // else still references.
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Removes only the cache entry; the texture object itself is not destroyed here.
    /// </summary>
    public void clearTextureByURL(string url)
    {
        if(downloadedTexture.ContainsKey(url))
        {
            downloadedTexture[url] = null;
            downloadedTexture.Remove(url);
                
        }
    }

	public void DownloadTextureByURL(string downloadUrl, GameObject textureGObj,downloadTextureByURLCallback mCallBack){
		Dictionary<string,object> dic = new Dictionary<string, object> ();
		dic.Add ("URLStr",downloadUrl);
		dic.Add ("MyCallBack",mCallBack);
		dic.Add ("TextureGObj",textureGObj);
		if(downloadedTexture.ContainsKey(downloadUrl)){
			// A cache hit calls back directly rather than through Report, so an exception from the
			// callback reaches the caller.
			mCallBack(downloadUrl, false, downloadedTexture[downloadUrl], textureGObj);
		}else{
			waitingLoadList.Add (dic);
		}

	}

    public delegate void downloadTextureByURLCallback(string url, bool isError, Texture2D tex, GameObject textureGObj);
}
