/*
 * Pages through a list of image URLs, either renders or scheme pictures, one at a time.
 * SetTextureNew opens the panel and takes the caller's nodes and URLs. It then adds each new URL
 * to a texture cache as null, starts a download per URL and jumps to the requested page. The
 * PageIndex setter does all the display work: clamping, arrow visibility, the page label, and
 * showing either the cached texture or a loading mask. A delete removes the current entry
 * everywhere and records its GUID, which Close reports.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PictureDetailPanel : UIBase
{
    ///回调 删除后的GUID列表  是否是效果图 1：效果图 0：方案图
    public Action<List<string>, int> DeleteCallBack;
    /// <summary>
    /// GUIDs deleted since the panel opened. They are passed to DeleteCallBack on Close and then
    /// cleared.
    /// </summary>
    private List<string> deleGUID = new List<string>();
    public Button closeBtn, delBtn, loadBtn, shareBtn;
    public RawImage raw;

    public Button leftBtn, rightBtn;

    public Text showCount;
    ///当前页数
    private int TempIndex;

    public GameObject mask;
    /// <summary>
    /// Page count. SetTextureNew sets it from its argument rather than from the list length, and
    /// each delete lowers it by one.
    /// </summary>
    private int count;

    /// <summary>
    /// The texture on the current page, which the download button saves. Close clears it.
    /// </summary>
    Texture2D tempTexture;

    /// <summary>
    /// 当前的页数
    /// </summary>
    private int pageIndex;
    /// <summary>
    /// 图片集合
    /// </summary>
    Dictionary<string, Texture2D> picTextureDic = new Dictionary<string, Texture2D>();
    /// <summary>
    /// 渲染集合
    /// </summary>
    Dictionary<string, Texture2D> renderTextureDic = new Dictionary<string, Texture2D>();

    /// <summary>
    /// URLs in page order: entry i of picList or renderList is page i and lines up with the node at
    /// the same index.
    /// </summary>
    private List<string> picList = new List<string>();
    private List<string> renderList = new List<string>();

    /// <summary>
    /// 图片或者效果图的结点数据集合
    /// </summary>
    List<PictureLibraryNode> _renderNode { get; set; }
    List<PictureLibraryNode> _picNode { get; set; }

    /// <summary>
    /// True for renders and false for pictures. It decides which list, cache and node list every
    /// member uses.
    /// </summary>
    public bool IsRenderOrPicture { get; private set; }

    public int PageIndex
    {
        get
        {
            return pageIndex;
        }

        set
        {
            raw.texture = null;
            // Clamps into range first. With count 3, a value of 5 becomes 2, and later the right
            // arrow hides because 3 < 3 is false.
            if (value <= 0)
            {
                value = 0;
            }
            // Clamps to the last page, or to 0 when the list is empty.
            if (value >= count)
            {
                value = count > 0 ? count - 1 : 0;
            }
            leftBtn.gameObject.SetActive(value > 0);
            rightBtn.gameObject.SetActive((value + 1) < count);
            if (count <= 0)
            {
                mask.SetActive(false);
                showCount.text = string.Format("{0}/{1}页", 0, count);
                pageIndex = 0;
                TempIndex = 0;
                return;
            }


            if (IsRenderOrPicture == true)
            {
                raw.GetComponent<RectTransform>().localScale = new UnityEngine.Vector3(0.7f, 1, 1);
                if (renderTextureDic.ContainsKey(renderList[value]))
                {
                    // A null cache entry means the download is pending or failed, so the mask is
                    // shown instead of an image.
                    if (renderTextureDic[renderList[value]] == null)
                    {
                        raw.texture = null;
                        mask.SetActive(true);
                    }
                    else
                    {
                        mask.SetActive(false);
                        raw.texture = renderTextureDic[renderList[value]];
                        tempTexture = renderTextureDic[renderList[value]];
                    }
                }
            }
            else
            {
                if (picTextureDic.ContainsKey(picList[value]))
                {
                    if (picTextureDic[picList[value]] == null)
                    {
                        raw.texture = null;
                        mask.SetActive(true);
                    }
                    else
                    {
                        mask.SetActive(false);
                        raw.texture = picTextureDic[picList[value]];
                        tempTexture = picTextureDic[picList[value]];
                        double ratio = (float)(tempTexture.height) / tempTexture.width;
                        float ratioWidth = ((float)Screen.width) / tempTexture.width;
                        float ratioHeight = ((float)Screen.height) / tempTexture.height;
                        // A 4:3 picture, for example 800 wide and 600 high, gives a ratio of 0.75
                        // and is narrowed to 0.7 horizontally, as renders always are. Any other
                        // shape gets 0.9.
                        if (Math.Abs(ratio - 0.75) <= 0.01f)
                        {
                            raw.GetComponent<RectTransform>().localScale = new UnityEngine.Vector3(0.7f, 1, 1);
                        }
                        else
                        {
                            raw.GetComponent<RectTransform>().localScale = new UnityEngine.Vector3(0.9f, 1, 1);
                        }
                    }
                }
            }
            showCount.text = string.Format("{0}/{1}页", value + 1, count);
            pageIndex = value;
            TempIndex = pageIndex;
        }
    }

    public override void Init()
    {
        _renderNode = new List<PictureLibraryNode>();
        _picNode = new List<PictureLibraryNode>();
        mask.SetActive(false);
        closeBtn.onClick.AddListener(() =>
        {
            Close();
        });
        delBtn.onClick.AddListener(() =>
        {
            // Deletion waits for the confirm dialog, which calls ClickBack with the answer.
            UIBaseManger.GetWindow<ClickToDeletePanel>().SetContent("确认删除照片", ClickBack);
        });

        loadBtn.onClick.AddListener(() =>
        {
            // Saving to disk runs only on Windows. Other platforms get a three-second message
            // instead.
            if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer)
            {
                SelectPicturePanel.Instance.SaveProject(tempTexture);
            }
            else
            {
                PCController.pcController.showAlertMessage("该功能暂时不能使用", 3f);
            }

        });
        shareBtn.onClick.AddListener(() =>
        {
            string textureUrl = string.Empty;
            if (IsRenderOrPicture == true)
            {
                //效果图
                textureUrl = renderList[PageIndex];
            }
            else
            {
                //图片
                textureUrl = picList[PageIndex];
            }
            if (!string.IsNullOrEmpty(textureUrl))
            {
                QrCodeManger.Instance.InitializeQC(textureUrl);
            }
        });

        leftBtn.onClick.AddListener(() =>
        {
            PageIndex--;
        });

        rightBtn.onClick.AddListener(() =>
        {
            PageIndex++;
        });
    }

    public override void Close()
    {
        base.Close();
        tempTexture = null;
        // The callback runs before deleGUID is cleared below, so it must use or copy the list
        // before it returns.
        if (DeleteCallBack != null)
        {
            DeleteCallBack(deleGUID, IsRenderOrPicture == true ? 1 : 0);
        }
        deleGUID.Clear();
        DrawLineTo2D.current.showWallSize = false;
        DrawWallSizeInfo.showWallSize = false;
        // The caches are not emptied here, so textures already loaded are reused when the same URL
        // is shown again.
        StopAllCoroutines();
    }

    void ClickBack(bool state)
    {
        // Nothing happens when the dialog was cancelled or when there are no pages.
        if (state == true && count > 0)
        {
            //效果图 或者是 方案图
            if (IsRenderOrPicture == true)
            {
                CUserInterface.userInterface.fnDeleteSolutionTexture(_renderNode[PageIndex].guid);
                deleGUID.Add(_renderNode[PageIndex].guid);
                // The node is removed first; the URL entry is removed after its texture.
                _renderNode.RemoveAt(PageIndex);

                if (renderTextureDic.ContainsKey(renderList[PageIndex]))
                {
                    renderTextureDic.Remove(renderList[PageIndex]);
                }
                renderList.RemoveAt(PageIndex);
            }
            else
            {
                CUserInterface.userInterface.fnDeleteSolutionTexture(_picNode[PageIndex].guid);
                deleGUID.Add(_picNode[PageIndex].guid);
                _picNode.RemoveAt(PageIndex);

                if (picTextureDic.ContainsKey(picList[PageIndex]))
                {
                    picTextureDic.Remove(picList[PageIndex]);
                }
                picList.RemoveAt(PageIndex);
            }

            // Steps back one page after the delete. Deleting index 2 when count is 3 leaves count
            // 2 and shows index 1. Deleting index 0 gives -1, which the setter clamps to 0,
            // showing the item that moved to the front.
            count--;
            PageIndex--;
        }
    }

    public void SetTextureNew(List<PictureLibraryNode> node, bool state, List<string> list, int index, int count, Action<List<string>, int> callback)
    {
        // base.Open gets the JsonValue it already holds, because the data arrives through the
        // parameters instead.
        base.Open(JsonValue);
        IsRenderOrPicture = state;

        if (state == true)
        {
            // The caller's lists are kept by reference, so deletions here also change the lists
            // the caller passed in.
            _renderNode = node;
            renderList = list;
            for (int i = 0; i < renderList.Count; i++)
            {
                // Existing keys are left alone, so a texture loaded on an earlier open is kept.
                // New URLs start as null, which the setter shows as the mask.
                if (!renderTextureDic.ContainsKey(renderList[i]))
                {
                    renderTextureDic.Add(renderList[i], null);
                }
            }

            for (int i = 0; i < renderList.Count; i++)
            {
                // Unity cannot start a coroutine on an inactive object, so downloads start only
                // while the object is active.
                if (gameObject.activeSelf == true)
                {
                    StartCoroutine(LoadRenderTexture(renderList[i]));
                }
            }
        }
        else
        {
            picList = list;
            _picNode = node;
            for (int i = 0; i < picList.Count; i++)
            {
                if (!picTextureDic.ContainsKey(picList[i]))
                {
                    picTextureDic.Add(picList[i], null);
                }
            }
            for (int i = 0; i < picList.Count; i++)
            {
                if (gameObject.activeSelf == true)
                {
                    StartCoroutine(LoadPictureTexture(picList[i]));
                }
            }
        }
        // count must be set before PageIndex so the requested index is clamped against the new
        // count. The parameter shadows the field, hence this.count.
        this.count = count;
        PageIndex = index;
        DeleteCallBack = callback;
    }

    IEnumerator LoadPictureTexture(string url)
    {
        WWW www = new WWW(url);
        yield return www;
        // Only the first successful download for a URL is stored. A failed one leaves the entry
        // null, so the mask stays.
        if (string.IsNullOrEmpty(www.error) && www.isDone == true)
        {
            var texture = www.texture;
            if (picTextureDic.ContainsKey(url))
            {
                if (picTextureDic[url] == null)
                {
                    picTextureDic[url] = texture;
                }
            }
            // Reassigning PageIndex reruns the setter, so a texture arriving for the current page
            // replaces the mask without a click.
            if (PageIndex < picList.Count && picTextureDic[picList[PageIndex]] != null)
            {
                if (TempIndex == PageIndex)
                {
                    PageIndex = TempIndex;
                }
            }
        }
    }

    IEnumerator LoadRenderTexture(string url)
    {
        WWW www = new WWW(url.ToString());
        yield return www;
        if (string.IsNullOrEmpty(www.error) && www.isDone == true)
        {
            var texture = www.texture;
            if (renderTextureDic.ContainsKey(url))
            {
                if (renderTextureDic[url] == null)
                {
                    renderTextureDic[url] = texture;
                }
            }
            if (PageIndex < renderList.Count && renderTextureDic[renderList[PageIndex]] != null)
            {
                if (TempIndex == PageIndex)
                {
                    PageIndex = TempIndex;
                }
            }
        }
    }
}
