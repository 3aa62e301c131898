/*
 * Shows several furniture entries from JsonValue as clickable tiles and reports the one that is
 * chosen. Init hides the parent's first child and keeps it as a template. Open clears old tiles,
 * clones one tile per entry, fills in the id and name, and starts a thumbnail download for each. A
 * click maps the tile back to its entry through the index stored in its name, passes that entry's
 * RoomProGUID on and closes the panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using LitJson;

public class MultipleFurniturePanel : UIBase
{
    public Transform parent;
    GameObject prefab;
    Button closeBtn;
    public override void Init()
    {
        IsPopup = true;
        prefab = parent.GetChild(0).gameObject;
        closeBtn = transform.Find("Top/CloseBtn").GetComponent<Button>();
        closeBtn.onClick.AddListener(() =>
        {
            Close();
        });
        prefab.SetActive(false);
    }

    /// <summary>
    /// Deserializes JsonValue on every read, so each use inside Open's loop parses the whole list
    /// again. Returns null when JsonValue is empty.
    /// </summary>
    public List<DoubleClickRoomProData> DoubleProData
    {
        get
        {
            if (string.IsNullOrEmpty(JsonValue))
            {
                return null;
            }
            return JsonMapper.ToObject<List<DoubleClickRoomProData>>(JsonValue);
        }
    }

    public override void Open(string str)
    {
        base.Open(str);
        // Stops downloads still running from an earlier open before their tiles are destroyed.
        StopAllCoroutines();
        DestroyParentChild();
        if (DoubleProData.Count <= 0)
        {
            return;
        }
        GameObject go = null;
        for (int i = 0; i < DoubleProData.Count; i++)
        {
            go = Instantiate(prefab);
            go.SetActive(true);
            go.name = i.ToString();
            go.transform.SetParent(parent, true);
            go.transform.localScale = Vector3.one;
            go.transform.Find("BottomBg/idTxt").GetComponent<Text>().text = DoubleProData[i].proData.ID;
            go.transform.Find("BottomBg/nameTxt").GetComponent<Text>().text = DoubleProData[i].proData.Name;
            StartCoroutine(LoadSprite(DoubleProData[i].proData.SmallImageURL, go.transform.Find("Content").GetComponent<Image>()));
            // go is declared outside the loop, so the lambda captures this per-iteration copy.
            // Capturing go itself would make every tile report the last one.
            GameObject clickGo = go;
            go.GetComponent<Button>().onClick.AddListener(() => { ClickGame(clickGo); });
        }
    }

    private void ClickGame(GameObject go)
    {
        int id = int.Parse(go.name);
        CUserInterface.userInterface.fnSelectDoubleClickFurGUIDToU3D(DoubleProData[id].RoomProGUID);
        Close();
    }


    IEnumerator LoadSprite(string url, Image image)
    {
        WWW www = new WWW(url);
        yield return www;
        // After a failed download the tile keeps the template's sprite. On success the whole
        // texture becomes a sprite with a centred pivot.
        if(www.isDone && string.IsNullOrEmpty(www.error))
        {
            Texture2D texture = www.texture;
            Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
            image.sprite = sprite;
        }
    }


    public override void Close()
    {
        base.Close();
        StopAllCoroutines();
        DestroyParentChild();
    }

    void DestroyParentChild()
    {
        int childCount = parent.childCount;
        // Walks backwards and stops at index 1, so the template at index 0 survives and each
        // removal leaves the indices still to visit unchanged.
        for (int i = childCount - 1; i >= 1; i--)
        {
            DestroyObject(parent.GetChild(i).gameObject);
        }
    }
}

public class Productlibary
{
    public int id;
    public System.DateTime CreateTime;
    public int Deleted;
    public string FileName;
    public string FileType;
    public string FileURL;
    public string ID;
    public System.DateTime ModifyTime;
    public string Name;
    public double OrigeinalLength;
    public double OriginalHeight;
    public double OriginalWidth;
    public string PdfURL;
    public int ProductFileID;
    public string ProductType;
    public int ProductUse;
    public string SmallImageURL;
    public int userid;
    public double XScale;
    public double YScale;
    public double ZScale;
}
