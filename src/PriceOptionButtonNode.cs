using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One choice of a product's price options (a title, or a picture with a title). Clicking it
/// passes its GameObject to CallBack; SelectState marks it chosen. The node is added to the
/// option prefab by code, so it finds its parts under itself: the Button, the Text, the picture
/// "Image" and the chosen mark "Select".
/// </summary>
public class PriceOptionButtonNode : MonoBehaviour
{
    public ServiceResponseProductPriceOptionDetailData priceOptionDetailData;

    public Action<GameObject> CallBack;

    bool selectState;

    void Awake()
    {
        GetComponent<Button>().onClick.AddListener(() =>
        {
            if (CallBack != null) CallBack(gameObject);
        });
    }

    public bool SelectState
    {
        get { return selectState; }
        set
        {
            selectState = value;
            Transform mark = transform.Find("Select");
            if (mark != null) mark.gameObject.SetActive(value);
            else GetComponent<Button>().targetGraphic.color = value ? Color.green : Color.white;
        }
    }

    public string ContextTitle
    {
        get { return GetComponentInChildren<Text>().text; }
        set { GetComponentInChildren<Text>().text = value; }
    }

    public Image ContentImage
    {
        get
        {
            Transform pic = transform.Find("Image");
            return pic != null ? pic.GetComponent<Image>() : GetComponent<Image>();
        }
    }
}
