/*
 * Loads room style, room type, light and region data from JSON text assets once, when the
 * singleton is created, and answers lookups between names and codes against those lists. The
 * Instance getter builds a persistent GameObject and adds this component; Awake fills every list
 * and the region dictionary before any lookup runs. The light indexer serves both brightness
 * conversion methods. The component also passes its per-frame Update delta time to callbacks added
 * through AddOnUpdate, and provides a coroutine that downloads an image into a UI Image.
 */
using System.Collections;
using System.Collections.Generic;
using LitJson;
using System;
using System.Linq;
using UnityEngine.UI;
using UnityEngine;

public class RoomStyleAndType : MonoBehaviour
{
    /// <summary>
    /// Set by AddOnUpdate and cleared by RemoveUpdate or OnDestroy, so it reflects the latest add
    /// or remove call rather than how many callbacks are subscribed.
    /// </summary>
    public bool IsRender { get; private set; }
    public Action<float> OnUpdate;
    private static RoomStyleAndType _instance;
    public static RoomStyleAndType Instance
    {
        get
        {
            // On first access, AddComponent on the new active GameObject runs Awake at once, so
            // the lists are loaded before the getter returns; DontDestroyOnLoad then keeps this
            // one instance across scene changes.
            if (_instance == null)
            {
                GameObject Object = new GameObject("Load");
                _instance = Object.AddComponent<RoomStyleAndType>();
                DontDestroyOnLoad(_instance);
            }
            return _instance;
        }
    }
    public List<RoomStyleAndTypeData> RoomStyleList { get; private set; }
    public List<RoomStyleAndTypeData> RoomTypeList { get; private set; }
    public List<LightTypeData> SpotLightList { get; private set; }
    public List<LightTypeData> MianGuagnList { get; private set; }
    public Dictionary<string, Dictionary<string, List<string>>> proviceDic { get; private set; }//地区
    private void Awake()
    {
        RoomStyleList = new List<RoomStyleAndTypeData>();
        RoomTypeList = new List<RoomStyleAndTypeData>();
        SpotLightList = new List<LightTypeData>();
        MianGuagnList = new List<LightTypeData>();
        proviceDic = new Dictionary<string, Dictionary<string, List<string>>>();
        // Each asset must be a TextAsset under a Resources folder at these paths; the empty
        // collections created above are replaced by the parsed lists.
        string jsonTextSyle = (Resources.Load("Share/RoomStyle") as TextAsset).text;
        string jsonTextType = (Resources.Load("Share/RoomTypeAndCode") as TextAsset).text;
        string jsonLight = (Resources.Load("Share/LightJson") as TextAsset).text;
        string jsonAreaJson = (Resources.Load("Share/arejson") as TextAsset).text;
        // Fills proviceDic as province name to (city name to area list); it runs before the room
        // and light JSON is mapped.
        ParseText(jsonAreaJson);//地区解析
        RoomStyle styleData = JsonMapper.ToObject<RoomStyle>(jsonTextSyle);
        RoomStyleList = styleData.RoomStyles;
        RoomType typeData = JsonMapper.ToObject<RoomType>(jsonTextType);
        RoomTypeList = typeData.RoomTypes;
        LightTypeList lightData = JsonMapper.ToObject<LightTypeList>(jsonLight);
        SpotLightList = lightData.SheDengList;
        MianGuagnList = lightData.MianGuangList;
    }
    /// <summary>
    /// /解析json
    /// </summary>
    private void ParseText(string text)
    {
        ProviceList list = UnityEngine.JsonUtility.FromJson<ProviceList>(text);
        for (int i = 0; i < list.inforList.Count; i++)
        {
            Dictionary<string, List<string>> dic = new Dictionary<string, List<string>>();
            foreach (City city in list.inforList[i].city)
            {
                // Dictionary.Add throws on a repeated key, so city names within one province, and
                // province names at the line below, must be unique.
                dic.Add(city.name, city.area);
            }
            proviceDic.Add(list.inforList[i].name, dic);
        }
    }
    /// <summary>
    /// Searches the spot list first and then the area list, returning the first entry whose
    /// LightType matches exactly; a type present in both lists resolves to its spot entry, and an
    /// unknown type gives null.
    /// </summary>
    public LightTypeData this[string lihgtType]
    {
        get
        {
            foreach (LightTypeData light in SpotLightList)
            {
                if (light.LightType.Equals(lihgtType))
                {
                    return light;
                }
            }
            foreach (LightTypeData light in MianGuagnList)
            {
                if (light.LightType.Equals(lihgtType))
                {
                    return light;
                }
            }
            return null;
        }
    }
    public LightTypeData GetSpotData(int index)
    {
        // Any index outside 0..Count-1, including negatives, yields null instead of throwing.
        if (index >= 0 && index < SpotLightList.Count)
        {
            return SpotLightList[index];
        }
        return null;
    }
    public LightTypeData GetAreaData(int index)
    {
        if (index >= 0 && index < MianGuagnList.Count)
        {
            return MianGuagnList[index];
        }
        return null;
    }
    /// <summary>
    /// 灯光亮度转换
    /// </summary>
    public string GetLightTypeBrightName(int brightNumebr, string lightType)
    {
        string brightName = string.Empty;
        // Goes through the indexer; an unknown light type gives the empty string.
        LightTypeData data = Instance[lightType];
        if (data == null)
        {
            return brightName;
        }
        List<LightBrightNess> list = data.Brightness;
        // The loop does not stop at a match, so if two brightness entries share a number the later
        // one's name is returned; no match leaves the empty string.
        foreach (LightBrightNess item in list)
        {
            if (item.Number == brightNumebr)
            {
                brightName = item.Name;
            }
        }
        return brightName;
    }
    /// <summary>
    /// 灯光亮度转换
    /// </summary>
    public int GetLightBrightNumberByName(string brightName, string lightType)
    {
        int brightNumebr = 0;
        // An unknown light type, or a name not found among its Brightness entries, yields 0; as
        // above, the last matching entry wins.
        LightTypeData data = Instance[lightType];
        if (data == null)
        {
            return brightNumebr;
        }
        List<LightBrightNess> list = data.Brightness;
        foreach (LightBrightNess item in list)
        {
            if (item.Name == brightName)
            {
                brightNumebr = item.Number;
            }
        }
        return brightNumebr;
    }
    /// <summary>
    /// 查找服务器返回户型数据,相关的类型ID
    /// </summary>
    public string FindRoomTypeByCode(int code)
    {
        // Negative codes and an empty list both give the empty string, the same result as a code
        // that is not in the list.
        if (RoomTypeList.Count <= 0 || code < 0)
        {
            return string.Empty;
        }
        RoomStyleAndTypeData type = RoomTypeList.Find(n => n.Code.Equals(code));
        return type == null ? string.Empty : type.Name;
    }
    /// <summary>
    /// 查找服务器返回户型数据，相关的风格ID
    /// </summary>
    public string FindRoomStyleByCode(int code)
    {
        if (RoomStyleList.Count <= 0 || code < 0)
        {
            return string.Empty;
        }
        RoomStyleAndTypeData style = RoomStyleList.Find(n => n.Code.Equals(code));
        return style == null ? string.Empty : style.Name;
    }
    /// <summary>
    /// 查找服务器返回户型数据,相关的类型名字
    /// </summary>
    public int FindRTypeCodeByName(string name)
    {
        // Empty names and the literal placeholder name are reported as code 0 without searching,
        // and a missing name also returns 0.
        if (RoomTypeList.Count <= 0 || string.IsNullOrEmpty(name) || name.Equals("未命名"))
        {
            return 0;
        }
        RoomStyleAndTypeData type = RoomTypeList.Find(n => n.Name == name);
        return type == null ? 0 : type.Code;
    }
    /// <summary>
    /// 查找服务器返回户型数据，相关的风格名字
    /// </summary>
    public int FindRStyleCodeByName(string name)
    {
        // Unlike the room type lookup, a failed style lookup returns -1, so callers must check
        // each method's own sentinel value.
        if (RoomStyleList.Count <= 0 || string.IsNullOrEmpty(name))
        {
            return -1;
        }

        RoomStyleAndTypeData style = RoomStyleList.Find(n => n.Name == name);
        return style == null ? -1 : style.Code;
    }
    /// <summary>
    /// 当前作用域对应的全屋的户型类型
    /// </summary>
    public List<string> CurrentRangeType
    {
        get
        {
            // Entries with SolutionRangeType 2 are included for every scope; for example, with a
            // current range of 1, entries of type 1 and type 2 are returned and type 0 is left
            // out.
            int rangeType = PCController.CurrentRangeType;
            // A new list is built on every read, so changes callers make to it do not affect
            // RoomTypeList.
            var result = from m in RoomTypeList where m.SolutionRangeType == 2 || m.SolutionRangeType == rangeType select m.Name;
            return result.ToList();
        }
    }
    /// <summary>
    /// 当前作用域对应的全屋的户风格
    /// </summary>
    public List<string> CurrentRangeStyle
    {
        get
        {
            int rangeType = PCController.CurrentRangeType;
            // Same filter as CurrentRangeType, applied to the style list.
            var result = from m in RoomStyleList where m.SolutionRangeType == 2 || m.SolutionRangeType == rangeType select m.Name;
            return result.ToList();
        }
    }
    private void Update()
    {
        if (OnUpdate != null)
        {
            // Every subscribed callback receives the frame's delta time in seconds, once per frame
            // while this component is enabled.
            OnUpdate(UnityEngine.Time.deltaTime);
        }
    }
    public void AddOnUpdate(Action<float> callback)
    {
        OnUpdate += callback;
        IsRender = true;
    }
    public void RemoveUpdate(Action<float> callback)
    {
        OnUpdate -= callback;
        IsRender = false;
    }
    /// <summary>
    /// A coroutine, so it must be started with StartCoroutine; on a successful download it wraps
    /// the full texture in a sprite pivoted at its centre, and on error it leaves the image
    /// unchanged.
    /// </summary>
    public IEnumerator LoasSprite(string url, UnityEngine.UI.Image image)
    {
        WWW www = new WWW(url);
        yield return www;
        if (www.isDone && string.IsNullOrEmpty(www.error))
        {
            Texture2D texture = www.texture;
            Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
            // The image is checked only after the download, since it may have been destroyed while
            // the request was pending.
            if (image != null)
            {
                image.sprite = sprite;
            }
        }
    }
    private void OnDestroy()
    {
        IsRender = false;
    }
}
