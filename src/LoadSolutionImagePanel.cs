/*
 * Full-size viewer for a rendered image. The ViewFullImage overloads either show a given texture
 * or download one from a URL behind a loading mask, and keep the texture for saving. Download
 * works only on Windows, through SelectPicturePanel. Share builds a QR code from imageURL, which
 * only the six-argument overload sets. Close stops downloads and clears the texture, URL and
 * render type.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class LoadSolutionImagePanel : UIView
{
	//关闭按钮
	public Button clostBtn;
	//下载按钮
	public Button downLoadBtn;

	//分享按钮
	public Button shareBtn;

	public RawImage image;

	public GameObject mask;

	Texture2D loadTexture;

	public string imageURL;

	int renderType = -1;
	
	public override void Init()
	{
		clostBtn.onClick.AddListener (() => {
			Close();
		});
		
		downLoadBtn.onClick.AddListener (() => {
			if(Application.platform == RuntimePlatform.WindowsEditor ||  Application.platform == RuntimePlatform.WindowsPlayer)
			{
				SelectPicturePanel.Instance.SaveProject(loadTexture);
			}else {
				AlertGlobalTipPanel.Instance.ShowTipsMessgae("改功能暂时不能使用",5);
			}
		});
		
		shareBtn.onClick.AddListener (() => {
			// renderType stays -1 until the six-argument overload sets it, so sharing does nothing
			// after the other overloads.
			if(renderType <= -1)
				return;
			if(!string.IsNullOrEmpty(imageURL))
			{
				QrCodeManger.Instance.InitializeQC(imageURL);
			}
		});
		mask.SetActive (false);
	}

	
	public void ViewFullImage(Texture2D smallTexture)
	{
		image.texture = smallTexture;
		loadTexture = smallTexture;
	}

	public void ViewFullImage(string imageUrl,string roomGuid,string solutionGuid,string imageGuid,int renderType, Texture2D smallTexture = null)
	{
		//加载中
		mask.SetActive (true);

		// A supplied small texture is used and no download starts; otherwise a download runs only
		// on an active panel, because StartCoroutine cannot run on an inactive object.
		if(smallTexture != null)
		{
			image.texture = smallTexture;
			loadTexture = smallTexture;
			mask.SetActive (false);
		}else if(!string.IsNullOrEmpty (imageUrl) && gameObject.activeSelf)
			StartCoroutine (GetRenderImage (imageUrl));

		imageURL = imageUrl;
		this.renderType = renderType;
	}
	/// <summary>
	/// 快速查看图片
	/// </summary>
	/// <param name="bigUrl">Big URL.</param>
	/// <param name="smallTexture">Small texture.</param>
	public void ViewFullImage(string bigUrl, Texture2D smallTexture)
	{
		//加载中
		mask.SetActive (true);
		// The mask stays shown when the URL is empty or the panel is inactive.
		if(!string.IsNullOrEmpty (bigUrl) && gameObject.activeSelf)
			StartCoroutine (GetRenderImage (bigUrl));
	}
	IEnumerator GetRenderImage(string str)
	{
		WWW www = new WWW (str);
		yield return www;
		// On error the mask stays shown and the image keeps its previous texture.
		if (string.IsNullOrEmpty (www.error) && www.isDone) {
			Texture2D tex = www.texture;
			image.texture = tex;
			loadTexture = tex;
			mask.SetActive (false);
		}
	}

	
	public override void Open ()
	{
		base.Open();
	}
	
	public override void Close ()
	{
		base.Close();
		StopAllCoroutines ();
		loadTexture = null;
		image.texture = null;
		imageURL = null;
		renderType = -1;
		mask.SetActive (false);
	}
}
