/*
 * Collects customer and address details for saving a house layout solution and lets the user pick
 * its main photo. Open parses the solution dto from its argument. It restores the last chosen
 * client from JSON kept by ZFTools, or starts a new one with a fresh GUID, and shows one pooled
 * thumbnail per solution texture. Clicking a thumbnail records its guid in recorGUID. Saving
 * copies the inputs into clientData, persists it, marks the main photo in both dto and
 * ShareMethods.currentProgramData, and passes dto and clientData to saveHouseLayoutSolution.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SaveClientSolutionPanel : UIBase
{
    public Button cancleBtn;
    public Button saveBtn;
    public Button oldClientsBtn;
    public Button expandBtn;
    public InputField titleInput;
    public InputField contactName;
    public InputField telephoneInput;
    public InputField effectInput;
    public int houseType;

    public Dropdown houseStyle;
    public Dropdown houseBuild ;
    public InputField villageName;
    public Dropdown province;
    public Dropdown city;
    public Dropdown country;
    public GameObject scrollView;
    public Transform imageParent;
    public GameObject imagePrefab;
    public Transform togglesParent;
    /// <summary>
    /// Toggles under togglesParent, inactive ones included. Open hides the one whose index equals
    /// PCController.CurrentRangeType and shows the rest.
    /// </summary>
    Toggle[] toggles;
    public GameObject hidePanel;
    Vector3 originalPos;
    Vector2 originalSize;

    ClientsResponseData clientData { get; set; }
    HouseLayoutSolutionDto dto { get; set; }

    /// <summary>
    /// Guid of the thumbnail clicked since the last Open. Empty means the dto's own main-photo
    /// flags are kept, and Close clears it.
    /// </summary>
    string recorGUID = string.Empty;
    List<string> _styleList = new List<string>() { "现代", "欧式", "中式", "美式", "日式", "地中海", "田园", "新古典", "东南亚", "北欧", "新中式","乡村", "工业", "混搭", "后现代", };
    List<string> _houseBuild = new List<string>() { "一居", "二居", "三居", "四居", "五居", "六居" };
    //弹窗Item
    List<MainImageNode> _imagePool ;

    bool _sizeState;
    public bool SizeState
    {
        get
        {
            return _sizeState;
        }
        private set
        {

            // Returning on an unchanged value means Open's reset to false does no layout work when
            // the panel was not expanded.
            if (_sizeState == value)
            {
                return;
            }
            if (value)
            {
                // Expanded means a height of 815 and a position 238 units below originalPos, with
                // the width unchanged; the hidden panel becomes visible.
                scrollView.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(originalSize.x, 815);
                scrollView.transform.localPosition = new Vector3(originalPos.x, originalPos.y - 238, 0);
                BtnName.text = "收起 -";
            }
            else
            {
                scrollView.transform.GetComponent<RectTransform>().sizeDelta = originalSize;
                scrollView.transform.localPosition = originalPos;
                BtnName.text = "更多 +";
            }
            hidePanel.SetActive(value);
            _sizeState = value;
        }
    }

    Text btnName;
    /// <summary>
    /// Found on first use among expandBtn's children and cached.
    /// </summary>
    public Text BtnName
    {
        get
        {
            if (btnName == null)
            {
                btnName = expandBtn.GetComponentInChildren<Text>();
            }
            return btnName;
        }
    }
    public override void Init()
    {
        cancleBtn.onClick.AddListener(() =>
        {
            // Leaving after a design or new-build click with Noraml save status clears both flags
            // and loads the personal scene. The panel closes in every case.
            if (PCController.isDesignBtnClick || PCController.isNewBuildBtnClick)
            {
                if (PCController.saveStatus == (int)SaveType.Noraml)
                {
                    PCController.isNewBuildBtnClick = false;
                    PCController.isDesignBtnClick = false;
                    SceneManager.LoadScene("Scene_Personal");
                }
            }
            Close();
        });
        // Init fills the dropdowns with the first province and its first city; a province change
        // rebuilds the city and county lists, and a city change rebuilds the county list.
        RefreshProvinceAndCity();
        province.onValueChanged.AddListener((int index) =>
        {
            RefreshCity();
        });
        city.onValueChanged.AddListener((int index) =>
        {
            RefreshCountry();
        });
        oldClientsBtn.onClick.AddListener(() =>
        {
            UIBaseManger.GetWindow<SelectCutomerPanel>().OpenPanel(CallBack);
        });

        saveBtn.onClick.AddListener(SaveClickHandle);
        expandBtn.onClick.AddListener(() =>
        {
            SizeState = !SizeState;
        });
        // Captured once, while collapsed, as the base that SizeState restores and offsets from.
        originalPos = scrollView.transform.localPosition;
        originalSize = scrollView.transform.GetComponent<RectTransform>().sizeDelta;
        hidePanel.SetActive(false);
        houseStyle.ClearOptions();
        houseStyle.AddOptions(RoomStyleAndType.Instance.CurrentRangeStyle);
        houseBuild.ClearOptions();
        houseBuild.AddOptions(_houseBuild);

        // The true argument includes inactive toggles, so the array keeps every toggle even after
        // Open has hidden one.
        toggles = togglesParent.GetComponentsInChildren<Toggle>(true);

        // Pre-builds five hidden thumbnails so the pool exists before the first Open.
        CreateImage( 5);
    }
    /// <summary>
    /// Receives the client picked in SelectCutomerPanel, persists it and fills the title, contact
    /// and phone inputs.
    /// </summary>
    void CallBack(ClientsResponseData data)
    {
        clientData = data;
        saveCurClientDataJson();
        SetCustomerInfo(data.Name, data.ContactName, data.PhoneNumber);
    }
    /// <summary>
    /// The stored JSON is what Open reads back, so the last client stays selected across opens.
    /// </summary>
    void saveCurClientDataJson()
    {
        string json = JsonMapper.ToJson(clientData);
        ZFTools.SetCurSelectClientDataJsonStr(json);
    }
    void SetCustomerInfo(string nameStr, string contactNameStr, string phoneNumberStr)
    {
        titleInput.text = nameStr;
        contactName.text = contactNameStr;
        telephoneInput.text = phoneNumberStr;
    }
    /// <summary>
    /// str 为保存framework传过来的参数
    /// </summary>
    /// <param name="str"></param>
    public override void Open(string str)
    {
        base.Open(str);
        SizeState = false;
        // The argument must be HouseLayoutSolutionDto JSON. The parsed dto is the object that
        // SaveClickHandle edits and sends.
        dto =LitJson.JsonMapper.ToObject<HouseLayoutSolutionDto>(str);
        for (int i = 0; i < toggles.Length; i++)
        {
            if (i!=PCController.CurrentRangeType)
            {
                toggles[i].gameObject.SetActive(true);
            }
            else
            {
                toggles[i].gameObject.SetActive(false);
            }
        }
        if (string.IsNullOrEmpty(dto.name))
        {
            // The default name appends a timestamp of two-digit year, month, day, hour and minute.
            effectInput.text = "效果图" + DateTime.Now.ToString("yyMMddHHmm");
        }
        else
            effectInput.text = dto.name;
        if (dto.houseSolutionArea != null)
        {
            villageName.text = dto.houseSolutionArea.CommunityName;
            province.captionText.text = dto.houseSolutionArea.Province;
            city.captionText.text = dto.houseSolutionArea.City;
            country.captionText.text = dto.houseSolutionArea.County;
            houseBuild.captionText.text = dto.houseSolutionArea.HouseType;
        }

        string recordClientDataJson = ZFTools.GetCurSelectClientDataJsonStr();
        // With no stored client, the inputs keep their current text and a new client with a new
        // GUID is used.
        if (!string.IsNullOrEmpty(recordClientDataJson))
        {
            clientData = JsonMapper.ToObject<ClientsResponseData>(recordClientDataJson);
            SetCustomerInfo(clientData.Name, clientData.ContactName, clientData.PhoneNumber);

        }
        else
        {
            clientData = new ClientsResponseData();
            clientData.GUID = Guid.NewGuid().ToString();
        }


        // For example, a pool of 5 with 7 textures adds items "5" and "6" and shows all seven.
        // With 3 textures, items 0 to 2 show and items 3 and 4 stay hidden.
        if (CreateImage( dto.solutionTextures.Count))
        {
            for (int i = 0; i < dto.solutionTextures.Count; i++)
            {
                _imagePool[i].item.SetActive(true);
                // The mask marks the texture flagged as main photo.
                if (dto.solutionTextures[i].isMainPhoto)
                {
                    _imagePool[i].mask.SetActive(true);
                }
                else
                {
                    _imagePool[i].mask.SetActive(false);
                }
                _imagePool[i].guid = dto.solutionTextures[i].gUID;
                StartCoroutine(LoadSprite(dto.solutionTextures[i].SmallImageUrl, _imagePool[i].image));
                // Assigning onClick replaces any handler set on an earlier Open instead of adding
                // another.
                EventTriggerListener.Get(_imagePool[i].item).onClick = ClickCallBack;
            }
        }
    }
    /// <summary>
    /// The item's name is its pool index, so "1" selects _imagePool[1]. Every node with the same
    /// guid shows its mask, and all others hide it.
    /// </summary>
    void ClickCallBack(GameObject go)
    {
        int number;
        if (int.TryParse(go.name, out number))
        {
            recorGUID = _imagePool[number].guid;
            foreach (MainImageNode node in _imagePool)
            {
                if (node.guid == recorGUID)
                {
                    node.mask.SetActive(true);
                }
                else
                {
                    node.mask.SetActive(false);
                }
            }
        }
    }
    /// <summary>
    /// Downloads the image and wraps the whole texture in a sprite with a centred pivot. On error
    /// the image keeps its previous sprite, which for a reused item can be an earlier photo.
    /// </summary>
    IEnumerator LoadSprite(string url, Image image)
    {
        WWW www = new WWW(url);
        yield return www;
        if (www.isDone && string.IsNullOrEmpty(www.error))
        {
            Texture2D texture = www.texture;
            Sprite sp = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
            image.sprite = sp;
        }
    }
    void SaveClickHandle()
    {
        // The design flag is cleared before validation, so it stays cleared even when the title is
        // empty.
        PCController.isDesignBtnClick = false;
        if (!string.IsNullOrEmpty(titleInput.text))
        {

            SetCurClientData();

            dto.name = effectInput.text;
            //取消原来的
            if (!string.IsNullOrEmpty(recorGUID))
            {
                // For example, textures with guids A, B and C with B clicked give B true and A and
                // C false. Both lists are indexed by i, so currentProgramData.solutionTextures
                // must hold at least as many entries, in the same order.
                for (int i = 0; i < dto.solutionTextures.Count; i++)
                {
                    if (dto.solutionTextures[i].gUID == recorGUID)
                    {
                        dto.solutionTextures[i].isMainPhoto = true;
                        ShareMethods.currentProgramData.solutionTextures[i].isMainPhoto = true;
                    }
                    else
                    {
                        dto.solutionTextures[i].isMainPhoto = false;
                        ShareMethods.currentProgramData.solutionTextures[i].isMainPhoto = false;
                    }
                }
            }
            // The loading panel opens before the save request is issued.
            LoadingPanel.loadingPanel.openLoading();
            ShareMethods.currentProgramData.name = dto.name;
            PCController.effectName = dto.name;
            PCController.pcController.saveHouseLayoutSolution(dto, clientData);
        }
        else
        {
            PCController.pcController.showAlertMessage("请输入客户称谓", 3f);
        }
    }
    /// <summary>
    /// Copies the inputs and address captions into clientData and persists it as JSON, so the next
    /// Open prefills this client.
    /// </summary>
    void SetCurClientData()
    {
        clientData.Name = titleInput.text;
        clientData.ContactName = contactName.text;
        clientData.PhoneNumber = telephoneInput.text;
        // Category, CreatedOn and UpdatedOn are filled only when empty.
        if (string.IsNullOrEmpty(clientData.Category))
        {
            clientData.Category = "潜在客户";
        }
        if (string.IsNullOrEmpty(clientData.CreatedOn))
        {
            clientData.CreatedOn = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        }
        if (string.IsNullOrEmpty(clientData.UpdatedOn))
        {
            clientData.UpdatedOn = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        }
        // House type and address fields take the dropdowns' displayed text, not their indices.
        clientData.HouseType = houseBuild.captionText.text;
        clientData.HouseAddress = villageName.text;
        // The reminder time is reset to now and its content cleared on each save.
        clientData.ReminderTime = ZFTools.GetNowTime();
        clientData.ReminderContent = string.Empty;
        clientData.Provience = province.captionText.text;
        clientData.City = city.captionText.text;
        clientData.Country = country.captionText.text;

        clientData.ContactName = contactName.text;
        saveCurClientDataJson();
    }
    public override void Close()
    {
        base.Close();
        recorGUID = string.Empty;
    }

    /// <summary>
    /// Grows the pool to at least count items, never shrinks it, and hides every item. It returns
    /// false only when there is no prefab, in which case Open shows nothing.
    /// </summary>
    private bool CreateImage(int count)
    {
        if (imagePrefab == null)
        {
            return false;
        }
        if (_imagePool == null)
        {
            _imagePool = new List<MainImageNode>();
        }
        for (int i = _imagePool.Count; i < count; i++)
        {
            GameObject item = GameObject.Instantiate(imagePrefab);
            // The name is the pool index that ClickCallBack parses.
            item.name = i.ToString();
            item.transform.localEulerAngles = Vector3.zero;
            item.transform.localScale = Vector3.one;
            // Passing false keeps the local rotation and scale just set instead of converting them
            // from world values.
            item.transform.SetParent(imageParent, false);
            MainImageNode node = new MainImageNode();
            node.item = item;
            node.image = item.GetComponent<Image>();
            // The prefab needs a child named "Image", whose object serves as the selection mask.
            node.mask = item.transform.Find("Image").transform.gameObject;
            _imagePool.Add(node);
        }
        for (int i = 0; i < _imagePool.Count; i++)
        {
            _imagePool[i].item.SetActive(false);
        }
        return true;
    }
    void RefreshProvinceAndCity()
    {


        Dictionary<string, Dictionary<string, List<string>>> data = RoomStyleAndType.Instance.proviceDic;
        //刷新省份
        province.ClearOptions();
        List<string> provinceNames = new List<string>();
        // Province options follow the dictionary's key order.
        foreach (string value in data.Keys)
        {
            provinceNames.Add(value);
        }
        province.AddOptions(provinceNames);

        RefreshCity();
    }
    //刷新城市
    private void RefreshCity()
    {
        Dictionary<string, Dictionary<string, List<string>>> data = RoomStyleAndType.Instance.proviceDic;
        city.ClearOptions();
        List<string> cityNames = new List<string>();
        // Cities are looked up by the province caption text, so the caption must be a dictionary
        // key or the indexer throws KeyNotFoundException.
        foreach (KeyValuePair<string, List<string>> valuePair in data[province.captionText.text])
        {
            cityNames.Add(valuePair.Key);
        }
        city.AddOptions(cityNames);
        RefreshCountry();
    }
    private void RefreshCountry()
    {
        Dictionary<string, Dictionary<string, List<string>>> data = RoomStyleAndType.Instance.proviceDic;
        // Open may caption a saved province that is not the chosen one whose cities are listed.
        province.RefreshShownValue();
        //刷新区县
        country.ClearOptions();
        // Counties are the list stored under the province and city captions, and both must be
        // keys.
        country.AddOptions(data[province.captionText.text][city.captionText.text]);
    }
    /// <summary>
    /// Pooled thumbnail: its object, the guid of the texture it shows, the image that receives the
    /// sprite and the mask marking the main photo.
    /// </summary>
    public class MainImageNode
    {
        public GameObject item;
        public string guid;
        public Image image;
        public GameObject mask;
    }
}
