/*
 * Two panels are defined here. PictureLibraryPanel parses the panel's JSON into room images and
 * splits them into render items (Type above 0) and picture items. It builds one thumbnail node per
 * item under two parents and keeps URL lists; a node's position in those lists becomes its
 * GameObject name and the index that a click passes to the detail viewer. It also runs a selection
 * mode for deleting items and follows cloud-render progress. PutChairGroupPanel edits the selected
 * product by sending JSON commands whose method name ends in a 3D or 2D suffix.
 */
using Dto;
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Open must run before clicks or deletes, because it fills renderImage and pictureImage, which
/// Create, Refresh and DeleteCallBack all work from.
/// </summary>
public class PictureLibraryPanel:UIBase
{

    /// <summary>
    /// Holds the imageIDs of nodes ticked in selection mode, as reported through
    /// ClickPictureSelectBack; leaving selection mode clears it.
    /// </summary>
    private List<string> deleteGUID = new List<string>();
    /// <summary>
    /// Items whose Type is above 0; refilled from the library on each Open and pruned in place by
    /// DeleteCallBack.
    /// </summary>
    private List<RoomImage> renderImage = new List<RoomImage>();
    /// <summary>
    /// Items whose Type is 0 or below, handled the same way as renderImage.
    /// </summary>
    private List<RoomImage> pictureImage = new List<RoomImage>();
    /// <summary>
    /// Nodes in creation order; Create clears the list before rebuilding, so it only mirrors the
    /// current children of renderParent.
    /// </summary>
    private List<PictureLibraryNode> _renderNode = new List<PictureLibraryNode>();
    private List<PictureLibraryNode> _picNode= new List<PictureLibraryNode>();

    public Button closeBtn;
    public Button editorBtn;
    public Button delBtn;
    public Transform renderParent;
    public Transform pictureParent;
    public GameObject picturePrefab;
    /// <summary>
    /// 正在渲染的物体
    /// </summary>
    private GameObject curRenderGObj;
    /// <summary>
    /// Has a public getter and a private setter.
    /// </summary>
    public string CloudPanorama { get; private set; }

    /// <summary>
    /// Cached small URL of the main photo; emptied in Close so the next Open reads it again.
    /// </summary>
    private string mainImageSmallURL = string.Empty;

    /// <summary>
    /// Distinct image paths of the picture items, in first-seen order; node names are positions in
    /// this list, so it must be cleared whenever nodes are rebuilt.
    /// </summary>
    private List<string> pictureUrl = new List<string>();
    /// <summary>
    /// Same as pictureUrl for render items, except that treeView entries are never added while
    /// nodes are built.
    /// </summary>
    private List<string> renderUrl = new List<string>();

    /// <summary>
    /// 无论是渲染还是图片都是选择模式
    /// </summary>
    private bool editorState;
    /// <summary>
    /// Leaving selection mode also drops every pending selection. Main-image nodes never receive
    /// the selection toggle, so they cannot be ticked for deletion.
    /// </summary>
    public bool EditorState
    {
        get
        {
            return editorState;
        }
        set
        {
            // Returning on an unchanged value skips the relabel, the toggle pass and the clearing
            // of deleteGUID.
            if (editorState == value)
            {
                return;
            }
            this.editorBtn.GetComponentInChildren<Text>().text = value == true ? "取消" : "选择";
            for (int i = 0; i < _renderNode.Count; i++)
            {
                if (!_renderNode[i].isMainImage) {
                    _renderNode[i].SelectImageState(value);
                }
            }
            for (int i = 0; i < _picNode.Count; i++)
            {
                if (!_picNode[i].isMainImage)
                {
                    _picNode[i].SelectImageState(value);
                }
            }
            if (value == false) {
                deleteGUID.Clear();
            }
            delBtn.gameObject.SetActive(value);
            editorState = value;
        }
    }

    /// <summary>
    /// Wires the three buttons and starts with the delete button hidden until selection mode is on.
    /// </summary>
    public override void Init()
    {
        closeBtn.onClick.AddListener(() =>
        {
            Close();
        });
        editorBtn.onClick.AddListener(() =>
        {
            EditorState = !EditorState;
        });
        delBtn.onClick.AddListener(() =>
        {
            // Selected ids are joined with underscores, e.g. ids a and b become "a_b".
            string[] strdel = deleteGUID.ToArray();
            var vasdf = string.Join("_", strdel);
              CUserInterface.userInterface.fnDeleteSolutionTexture(vasdf);

            
            // Must run before the Clear below, because DeleteCallBack reads this same list; the 2
            // is not read by DeleteCallBack.
            DeleteCallBack(deleteGUID,2);
            
            deleteGUID.Clear();
            // The list now differs from... rather, EditorState is true at this point, so setting
            // it to false relabels the button and hides delBtn again.
            EditorState = false;
        });
        delBtn.gameObject.SetActive(false);
    }

    /// <summary>
    /// Searches only when nothing is cached. The loop has no break, so if several textures are
    /// flagged as main photo, the last one wins.
    /// </summary>
    private void SetMainImage() {
        if (string.IsNullOrEmpty(mainImageSmallURL))
        {
            for (int i = 0; i < ShareMethods.currentProgramData.solutionTextures.Count; i++)
            {
                if (ShareMethods.currentProgramData.solutionTextures[i].isMainPhoto)
                {
                    mainImageSmallURL = ShareMethods.currentProgramData.solutionTextures[i].SmallImageUrl;
                }
            }
        }      
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="str"></param>
    public override void Open(string str)
    {
        // Orbit rotation of the 3D camera is switched off while the panel is open, and Close
        // switches it back on.
        base.Open(str);
        if (GlobalObject.camera3D != null && ShareMethods.is3D)
        {
            GlobalObject.camera3D.gameObject.GetComponent<TBOrbit>().isrotate = false;
        }
        if (renderParent.childCount>0)
        {                                 
            // Children are destroyed from the last index down, so removing one never shifts the
            // indices still to be visited.
            for (int i = renderParent.childCount-1; i >=0; i--)
            {
                GameObject.DestroyImmediate(renderParent.GetChild(i).gameObject);
            }
        }
        if (pictureParent.childCount > 0)
        {
            for (int i = pictureParent.childCount - 1; i >= 0; i--)
            {
                GameObject.DestroyImmediate(pictureParent.GetChild(i).gameObject);
            }
        }
        renderImage.Clear();
        pictureImage.Clear();

        pictureUrl.Clear();
        renderUrl.Clear();

        // Each access to RLibray parses JsonValue again, so every pass of this loop works on a
        // freshly parsed library.
        for (int i = 0; i < RLibray.RoomImages.Count; i++)
        {
            if (RLibray.RoomImages[i].Type > 0)
            {
                renderImage.Add(RLibray.RoomImages[i]);
            }
            else
            {
                pictureImage.Add(RLibray.RoomImages[i]);
            }  
        }   
        CreatePicture();
    }

    /// <summary>
    /// SetMainImage has to run first, because Create compares every thumbnail URL with
    /// mainImageSmallURL.
    /// </summary>
    private void CreatePicture() {
        SetMainImage();
        Create(pictureImage,pictureParent,_picNode,0);
        Create(renderImage, renderParent,_renderNode,1);
    }
    /// <summary>
    /// type 0 builds picture nodes and any value above 0 builds render nodes; the type picks the
    /// URL list that names nodes and the branch used later on click.
    /// </summary>
    private void Create(List<RoomImage> list, Transform parent, List<PictureLibraryNode> nodes,int type)
    {
        nodes.Clear();
        int index = 0;
        for (int i = 0; i < list.Count; i++)
        {
           // Node names are what the click handler parses back into the index handed to the detail
           // viewer. Non-treeView items are named by the position of their path in
           // renderUrl/pictureUrl, which also skip treeView entries.
           var pictureItem = GameObject.Instantiate(picturePrefab); 
            //临时解决方式透视图 点击 render front 透视图全点出来了
            if (list[i].Type != (int)ProgramType.treeView)
            {
                // A path seen for the first time has IndexOf -1, so it is named urls.Count, the
                // slot it takes when appended further down. For example, with pictureUrl empty,
                // path A becomes "0" and B becomes "1", and a repeat of A is named "0" again.
                var urls = type > 0 ? renderUrl : pictureUrl;
                index = urls.IndexOf(list[i].imagepath);
                pictureItem.name = (index >= 0 ? index : urls.Count).ToString();
            }
            else
            {
                // treeView names are the item index followed by "110", e.g. item 3 becomes "3110";
                // this still parses as an int on click, but the treeView click branch never uses
                // it.
                pictureItem.name = i.ToString()+"110";
            }

            pictureItem.transform.SetParent(parent);
            pictureItem.transform.localEulerAngles = Vector3.zero;
            pictureItem.transform.localScale = Vector3.one;
            PictureLibraryNode node = pictureItem.GetComponent<PictureLibraryNode>();

            if (node == null)
            {
                node = pictureItem.AddComponent<PictureLibraryNode>();
            }
            // The node gets its own copy of the item's ids, path and type, so click and progress
            // handlers can work from the node alone.
            node.cloudRenderID = list[i].CloudRenderID;
            node.index = i;
            node.guid = list[i].imageID;
            node.soltionGuid = list[i].HouseGUID;
            node.roomgGUid = list[i].RoomGUID;
            node.type = list[i].Type;
            node.imagePath = list[i].imagepath;

            // Removing before adding keeps ClickPictureBacak subscribed once per node.
            node.CallBack -= ClickPictureBacak;
            node.CallBack += ClickPictureBacak;
            node.GetComponentInChildren<Text>().text = string.Empty;

            // Thumbnails load asynchronously; the main image also gets a child overlay of the
            // border sprite, sized 196x147 like the thumbnail, with raycasts off so clicks still
            // reach the node.
            if (list[i].SmallImageUrl != null) {
                StartCoroutine(LoadSprite(list[i].SmallImageUrl,node.ImageShow));
                if (list[i].SmallImageUrl == mainImageSmallURL)
                {
                    GameObject go = new GameObject();
                    Image goImg = go.AddComponent<Image>();                                      
                    string path = "PC/2D/BordCover";
                    Sprite bordSprite = (Sprite)Resources.Load(path, typeof(Sprite));
                    go.GetComponent<Image>().raycastTarget = false;
                    goImg.sprite = bordSprite;
                    go.GetComponent<RectTransform>().sizeDelta = new Vector2(196, 147);                    
                    go.transform.SetParent(pictureItem.transform);
                    go.transform.localPosition = Vector3.zero;
                    node.isMainImage = true;
                }
                else
                {
                    node.isMainImage = false;
                }                
            }

            // Appending comes after the name was computed above, so a new path's name equals its
            // index here.
            if (!string.IsNullOrEmpty(list[i].imagepath) && type > 0)
            {
                if (list[i].Type != (int)ProgramType.treeView && !renderUrl.Contains(list[i].imagepath))
                {
                    renderUrl.Add(list[i].imagepath);
                }               
            }
            else if(!string.IsNullOrEmpty(list[i].imagepath) && type == 0 && !pictureUrl.Contains(list[i].imagepath)){
                pictureUrl.Add(list[i].imagepath);
            }
            
            node.SelectCallBack += ClickPictureSelectBack;                      
            // The same first child Text is used as the progress label; it is shown only for items
            // with a cloud render id whose progress is under 100, e.g. progress 40 shows "40%".
            var progressText = pictureItem.GetComponentInChildren<Text>();
           
            progressText.fontSize = 25;
            progressText.gameObject.SetActive(false);
            if (list[i].CloudRenderID > 0
                && list[i].CloudRenderProgress < 100)
            {
                progressText.gameObject.SetActive(true);
                progressText.text = list[i].CloudRenderProgress + "%";
                curRenderGObj=pictureItem;
            }
            // A finished render shows the panorama badge for treeView and whole-house items,
            // relabelled for the latter, and hides it for every other type.
            if (list[i].CloudRenderProgress == 100)
            {
                if (node.type==(int)ProgramType.treeView)
                {
                    node.panoalert.SetActive(true);
                }
                else if (node.type == (int)ProgramType.fullViewRabmle)
                {
                    node.panoalert.SetActive(true);
                    node.panoalert.transform.Find("Image/Text").gameObject.GetComponent<Text>().text ="查看全屋漫游";
                }
                else
                {
                    node.panoalert.SetActive(false);
                }
            }
            nodes.Add(node);          
        }
    }

    /// <summary>
    /// 设置渲染进度
    /// 渲染状态:0排队中,1已进入渲染,2渲染完成,3渲染异常,4渲染取消
    /// </summary>
    /// <param name="status">渲染状态</param>
    /// <param name="setData">传回来的数据</param>
    public void setCurRenderProgress(int status, SetRenderProgressData setData)
    {
        // Only the node stored in curRenderGObj is updated. If several nodes were still rendering
        // during Create, it is the last one created.
        if (curRenderGObj != null)
        {
            var progressText = curRenderGObj.GetComponentInChildren<Text>();

            progressText.fontSize = 25;
            if (status == 0)
            {
                progressText.text = "排队1人,请稍等";
            }
            else
            {
                progressText.text = setData.RenderProgress + "%";
            }
           
            // At 100 the label and mask are hidden. The finished URLs are copied into the matching
            // renderImage entry, and the node with the same cloudRenderID gets the new path, ids
            // and thumbnail.
            if (setData.RenderProgress >= 100)
            {
                GameObject mask = ShareMethods.GetSubGameObjectBySubName(progressText.gameObject, "mask");
                if (mask != null)
                {
                    mask.SetActive(false);
                }
                progressText.gameObject.SetActive(false);

                int renderType = 0;
                string roomImageId = string.Empty;
                string roomImgId = string.Empty;
                string solutionImgId = string.Empty;
                // Any later entry with the same RenderID overwrites the ids taken from an earlier
                // one.
                foreach (var render in renderImage)
                {
                    if (render.CloudRenderID == setData.RenderID)
                    {
                        render.CloudRenderProgress = 100;
                        render.imagepath = setData.ImageURL;
                        render.SmallImageUrl = setData.SmallImageURL;
                        renderType = render.Type;
                        roomImageId = render.imageID;
                        roomImgId = render.RoomGUID;
                        solutionImgId = render.HouseGUID;
                    }
                }
                foreach (var picNode in _renderNode)
                {
                    if (picNode.cloudRenderID == setData.RenderID)
                    {
                        picNode.imagePath = setData.ImageURL;
                        picNode.guid = roomImageId;
                        picNode.roomgGUid = roomImgId;
                        picNode.soltionGuid = solutionImgId;
                        StartCoroutine(LoadSprite(setData.SmallImageURL, picNode.ImageShow));
                        //这里查看是否有3为图片
                        if ((int)ProgramType.treeView != renderType)
                        {
                            // The new path is appended and the node is named after its slot, so a
                            // click opens it in the detail viewer; e.g. with 2 URLs present the
                            // node becomes "2".
                            renderUrl.Add(setData.ImageURL);
                            picNode.gameObject.name = (renderUrl.Count - 1).ToString();
                        }                        
                    }
                }
            }
        }
    }

    /// <summary>
    /// List.Find returns the first render item with this imageID, or null when none matches.
    /// </summary>
    private RoomImage FindIndex(string imageID) {
        return renderImage.Find(n => imageID == n.imageID);
    }

    /// <summary>
    /// Rebuilds the nodes from the current renderImage and pictureImage without reading the library
    /// again, so removals made by DeleteCallBack show up. The URL lists are cleared first because
    /// Create renames nodes by position in them.
    /// </summary>
    public void Refresh()
    {
        pictureUrl.Clear();
        renderUrl.Clear();
        if (renderParent.childCount > 0)
        {
            for (int i = renderParent.childCount - 1; i >= 0; i--)
            {
                GameObject.DestroyImmediate(renderParent.GetChild(i).gameObject);
            }
        }
        if (pictureParent.childCount > 0)
        {
            for (int i = pictureParent.childCount - 1; i >= 0; i--)
            {
                GameObject.DestroyImmediate(pictureParent.GetChild(i).gameObject);
            }
        }        
        CreatePicture();
    }
       
    /// <summary>
    /// 删除的时候回调
    /// </summary>
    /// <param name="guid"></param>
    /// <param name="type"></param>
    public void DeleteCallBack(List<string> guid, int type) {

        if (guid.Count <= 0) { return; }
        for (int i = 0; i < renderImage.Count; i++)
        {
            for (int j = 0; j < guid.Count; j++)
            {
                if (renderImage[i].imageID.Equals(guid[j]))
                {
                    // Deleting a render that has not finished asks StartRenderPanel to close the
                    // render.
                    if (renderImage[i].CloudRenderProgress < 100)
                    {
                         UIBaseManger.GetWindow<StartRenderPanel>().CloseRender();                       
                    }
                    // After Remove, i-- keeps the loop on the element that moved into this slot,
                    // and the break stops comparing the removed item. E.g. with [A,B,C] and id B,
                    // B goes, i drops to 0, and the next pass checks C at index 1.
                    renderImage.Remove(renderImage[i]);
                    i--;
                    break;
                }
            }
        }
        for (int i = 0; i < pictureImage.Count; i++)
        {
            for (int j = 0; j < guid.Count; j++)
            {
                if (pictureImage[i].imageID.Equals(guid[j]))
                {                    
                    pictureImage.Remove(pictureImage[i]);
                    i--;
                    break;
                }
            }
        }

        Refresh();
    }
    /// <summary>
    /// The node name becomes the index into renderUrl or pictureUrl. A node whose thumbnail has not
    /// loaded, or failed to load, returns without doing anything.
    /// </summary>
    private void ClickPictureBacak(GameObject go) {
        int index = int.Parse(go.name);
        PictureLibraryNode node = go.GetComponent<PictureLibraryNode>();

        if (node.ImageShow.sprite == null)
            return;
        if (node != null)
        {
            if (node.type == (int)ProgramType.treeView)
            {              
                RenderHousePanoramaRequestData renderData = new RenderHousePanoramaRequestData()
                {
                    RoomGUID = string.Empty,
                    SolutionGUID = string.Empty,
                    ImageGUID = node.guid,
                    ImageURL = node.imagePath
                };
                // The loading panel is closed both in the request callback and in the else branch,
                // so it never stays open on either path.
                ZFTools.OpenLoadingPanel("正在生成链接,请稍后...");
                if (renderData != null && !string.IsNullOrEmpty(node.imagePath))
                {
                    PCController.pcController.personRenderHousePanorama(renderData, (succeeded, data) => {
                        ZFTools.CloseLoadingPanel();
                        if (succeeded && data.IsOperationSuccess)
                        {
                            // On success the returned link feeds the QR code and is opened in the
                            // browser; on failure a tip shows the error message.
                            QrCodeManger.Instance.InitializeQC(data.Result);
                            OpenWebUrl(data.Result);
                         }
                        else
                        {
                            ZFTools.AlertTips("生成失败" + data.ErrorMessage, 1f);
                        }                        
                    });
                }
                else
                {
                    ZFTools.CloseLoadingPanel();
                }
                
            }
            else if (node.type == (int)ProgramType.fullViewRabmle && !string.IsNullOrEmpty(node.imagePath))

            {

                // Whole-house tours use the stored path directly as the link, with the QR download
                // button hidden.
                QrCodeManger.Instance.InitializeQC(node.imagePath);
                QrCodeManger.Instance.downLoadBtn.gameObject.SetActive(false);
                OpenWebUrl(node.imagePath);

            }
            else
            {
                // Every other type opens the detail viewer with the node list, the matching URL
                // list, the clicked index, the URL count and DeleteCallBack.
                if (node.type > 0)
                {
                    UIBaseManger.GetWindow<PictureDetailPanel>().SetTextureNew(_renderNode,
                        true,
                        renderUrl,
                        index,
                        renderUrl.Count,
                        DeleteCallBack);

                }
                else
                {
                    UIBaseManger.GetWindow<PictureDetailPanel>().SetTextureNew(_picNode,false,
                        pictureUrl,
                        index,
                        pictureUrl.Count, DeleteCallBack);
                }
              
            }
        }
    }

    /// <summary>
    /// Only absolute http or https URLs reach Process.Start; any other string, e.g. a relative
    /// path, is ignored without a message.
    /// </summary>
    private static void OpenWebUrl(string url)
    {
        Uri uri;
        if (Uri.TryCreate(url, UriKind.Absolute, out uri)
            && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
        {
            System.Diagnostics.Process.Start(uri.AbsoluteUri);
        }
    }

    /// <summary>
    /// Filters _renderNode down to the nodes whose type differs from the given one; ref makes the
    /// caller's variable point to the new list.
    /// </summary>
    private void RemoveType(int type,ref List<PictureLibraryNode> nodes)
    {
        var query = _renderNode.Where(m => m.type != type);
        nodes = query.ToList();
    }

    /// <summary>
    /// Ticking adds the node's guid and unticking removes its first occurrence.
    /// </summary>
    private void ClickPictureSelectBack(GameObject go,bool state) {
        PictureLibraryNode node = go.GetComponent<PictureLibraryNode>();
        if (node != null)
        {
            if (state)
            {
                //删除图片
                deleteGUID.Add(node.guid);
            }
            else
            {
                deleteGUID.Remove(node.guid);
            }
        }
    }
    
    /// <summary>
    /// 异步加载Sprite
    /// </summary>
    /// <param name="url"></param>
    /// <param name="image"></param>
    /// <returns></returns>
    IEnumerator LoadSprite(string url, Image image) {

        // The coroutine waits until the download ends. On success it builds a sprite covering the
        // whole texture with a centred pivot and sizes the image to 196x147.
        WWW www = new WWW(url);
        yield return www;

        if (www.isDone && string.IsNullOrEmpty(www.error))
        {
            Texture2D texture = www.texture;
            Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
            if (image != null)
            {
                RectTransform rect = image.transform as RectTransform;

                rect.sizeDelta = new Vector2(196, 147);

                if (string.IsNullOrEmpty(url))
                {
                    image.sprite = null;
                }
                else
                {
                    image.sprite = sprite;
                }
            }
        }
        else if (image != null) {
            image.sprite = null;
        }    
    }

    /// <summary>
    /// 
    /// </summary>
    public override void Close()
    {
        EditorState = false;
        base.Close();
        mainImageSmallURL = string.Empty;
        if (renderUrl.Count>0)
        {
            renderUrl.Clear();
        }
        if (pictureUrl.Count > 0)
        {
            pictureUrl.Clear();
        }
        if (GlobalObject.camera3D != null && ShareMethods.is3D)
        {
            GlobalObject.camera3D.gameObject.GetComponent<TBOrbit>().isrotate = true;
        }
        this.StopAllCoroutines();
    }

    /// <summary>
    /// Deserializes JsonValue on every get, so each access returns a new object.
    /// </summary>
    public RoomImageLibrary RLibray {
        get {
            return JsonMapper.ToObject<RoomImageLibrary>(JsonValue);
        }        
    }
}


/// <summary>
/// Handles the selected product: moves, rotation, mirroring, copying, deleting and favouriting.
/// Each edit goes out through CombineMethod.
/// </summary>
public class PutChairGroupPanel : UIBase
{
    public Button closeBtn;
    public Text titleText;
    //选择
    public Toggle rotationTog;
    public Slider arroundSlider;
    public Button copyBtn;
    public Button favroiteBtn;
    public Button delBtn;
    public Button mirrorBtn;
    public Button upBtn;
    public Button downBtn;
    public Button leftBtn;
    public Button rightBtn;
    public GameObject rotatePanel;
    public GameObject finePanel;

    /// <summary>
    /// Suffixes added to command names, e.g. "copy" becomes "copy_3DProduct" in 3D.
    /// </summary>
    const string exterion = "_3DProduct";
    const string exterion2d = "_2DProduct";

    /// <summary>
    /// Mirror counter, seeded in Initialized from the product's FlipStatus. Each mirror click adds
    /// one and picks the MirrorEnum member whose value is EnumIndex % 4.
    /// </summary>
    public int EnumIndex { get; private set; }
    public bool Is3D { get; set; }

    public Sprite unFavrioutSprite;
    public Sprite favrioutSprite;

    private Image favSprtie;
    /// <summary>
    /// Lazily caches the favourite button's Image; returns null when the button is unassigned.
    /// </summary>
    public Image ChangeFavrioutSprite{get {
            if (favroiteBtn == null)
            {
                return null;
            }
            if (favSprtie == null)
            {
                favSprtie = favroiteBtn.GetComponent<Image>();
            }
            return favSprtie;
        } } 

    bool favrioutSate;
    /// <summary>
    /// A change sends the favourite request with the product ID parsed as an int. The field updates
    /// at once, but the sprite changes only if the request succeeds.
    /// </summary>
    public bool FavrioutState {
        get {
            return favrioutSate;
        }
        private set {
            if (value == favrioutSate)
            {
                return;
            }
            ZFTools.SetFavrioutState(int.Parse(DCPType.RoomProduct.productID), value,(succeeded)=> {
                if (succeeded)
                {
                    ChangeFavrioutSprite.sprite= value ==true?favrioutSprite:unFavrioutSprite;
                }
                else
                {
                    return;
                }            
            });
            favrioutSate = value;      
        } 
    }

    /// <summary>
    /// The slider sends every new value as a string. Delete closes the panel after sending its
    /// command, and the toggle acts only when switched on.
    /// </summary>
    public override void Init()
    {
        closeBtn.onClick.AddListener(() =>
        {
            Close();
        });
        upBtn.onClick.AddListener(()=> {
            FineTurning("up");
        });
        downBtn.onClick.AddListener(() => {
            FineTurning("down");
        });
        leftBtn.onClick.AddListener(() => {
            FineTurning("left");
        });
        rightBtn.onClick.AddListener(() => {
            FineTurning("right");
        });
        arroundSlider.onValueChanged.AddListener((value) =>
        {
            double aroundRadian = arroundSlider.value;
            CUserInterface.userInterface.fnChangeAroundRadian(aroundRadian.ToString());
        });
        delBtn.onClick.AddListener(() => {
            CombineMethod("delete", new ChangeType());
            Close();
        });
        copyBtn.onClick.AddListener(() => {
            CombineMethod("copy", new ChangeType());
        });
        mirrorBtn.onClick.AddListener(()=> {
            EnumIndex++;
            var mirrorType = EnumIndex % 4;
            var typeStr = ((MirrorEnum)mirrorType).ToString();
            // The first character of the member name is dropped; for a member named "a2", Mirror
            // would receive "2".
            var resultStr = typeStr.Substring(1, typeStr.Length-1);
            Mirror(resultStr);
        });
        rotationTog.onValueChanged.AddListener((isOn) => {
            if (isOn) {
                CUserInterface.userInterface.fnGetCurrentAroundData(string.Empty);
                rotatePanel.SetActive(true);
                finePanel.SetActive(false);
                rotationTog.isOn = true;
            }
        
        });
       //初始化
        rotatePanel.SetActive(true);
        finePanel.SetActive(false);
    } 

    /// <summary>
    /// The direction word goes into paramsAry.changeType of a "finetuning" command.
    /// </summary>
    private void FineTurning(string dir) {
        var data = new ChangeType();
        data.paramsAry.changeType = dir;
        CombineMethod("finetuning",data);
    }
    private void Mirror(string value) {
        var data = new ChangeType();
        data.paramsAry.MirrorValue= value;
        CombineMethod("mirror", data);    
    }
    /// <summary>
    /// Code 0 means favourite and 1 means not, and both set the field directly so no request is
    /// sent back. Code 2 leaves everything unchanged, and any other code is treated as not
    /// favourite.
    /// </summary>
    public override void Open(string str)
    {
        base.Open(str);
        Initialized();
        ZFTools.GetProductFavrioutState(DCPType.RoomProduct.productID, (int code)=> {
            bool state=false;
            switch (code)
            {
                case 0:
                    state = true;
                    break;
                case 1:
                    state = false;
                    break;
                case 2:
                    return;
                   
            }
            ChangeFavrioutSprite.sprite= state ==true?favrioutSprite:unFavrioutSprite;
            favrioutSate = state;
        });

        // Invoking with true runs the toggle handler as if it were switched on, so every Open
        // starts on the rotation panel and asks for the current rotation data.
        rotationTog.onValueChanged.Invoke(true);
       
     }

    /// <summary>
    /// Registers the panel as a popup and loads the title and slider from the product data. A
    /// changed slider value fires onValueChanged, which sends the radian out again.
    /// </summary>
    private void Initialized() {
        IsPopup = true;
        UIBaseManger.AddPop(this);

        // Enum.Parse looks up the member named "a" plus FlipStatus and throws if no such member
        // exists.
        EnumIndex = (int)Enum.Parse(typeof(MirrorEnum), "a" + DCPType.RoomProduct.FlipStatus);
        var product = CSencesController.Instance.fnGetProducts(DCPType.RoomProduct.productID);
        titleText.text = product.Name;
        arroundSlider.value = (float)DCPType.AroundRadian;
    }

    /// <summary>
    /// The method name gets the suffix for the current mode, e.g. "mirror" in 2D becomes
    /// "mirror_2DProduct". The serialized command goes to the 3D or 2D entry point.
    /// </summary>
    private void CombineMethod(string method, ChangeType ctype)
    {
        ctype.methodType = string.Format("{0}{1}", method, Is3D ? exterion : exterion2d);
        var json = JsonMapper.ToJson(ctype);

        if (Is3D)
        {
            CUserInterface.userInterface.fnModifyProduce3D(json);
        }
        else
        {
            CUserInterface.userInterface.fnModifyProduce2D(json);
        }
    }
    /// <summary>
    /// Parses JsonValue on every access, so each read of DCPType.RoomProduct works on a freshly
    /// parsed object.
    /// </summary>
    private DoubleClickProduct DCPType {
        get {
            return JsonMapper.ToObject<DoubleClickProduct>(JsonValue);
        }        
    }
}
