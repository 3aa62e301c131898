using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using LitJson;
using UnityEngine.SceneManagement;
public class PanelManger  {
    private static GameObject root;
    private static Canvas canvas;
    public static CanvasScaler scaler;
    public static GameObject GetRoot()
    {
        root = GameObject.Find("MobileCanvas");
        if(root==null)
        {
            return null;
        }
        canvas = root.GetComponent<Canvas>();
        if(canvas==null)
        {
            canvas = root.AddComponent<Canvas>();
        }

        scaler = canvas.GetComponent<CanvasScaler>();
        if(scaler==null)
        {
            scaler = canvas.transform.gameObject.AddComponent<CanvasScaler>();
        }

        scaler.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
        scaler.referenceResolution = new Vector2(1920, 1080);
        return root;
    }

    public static GameObject LoadPanel(string path)
    {
        if (root==null)
        {
            GetRoot();
        }
        GameObject panel = root.transform.Find(path).gameObject;
        panel.SetActive(true);
        RectTransform rec = panel.GetComponent<RectTransform>();
        rec.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 0, 0);
        rec.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, 0, 0);
        rec.anchorMin = Vector2.zero;
        rec.anchorMax = Vector2.one;
        panel.transform.localEulerAngles = Vector3.zero;
        panel.transform.localScale = Vector3.one;
        return panel;
    }

    public static void CombineInfo(int drawWay = 1, string scanJson = null, int mobileIndex = -1,string scanJsonID =null)
    {
        DesignHouseLayoutInfoData data = new DesignHouseLayoutInfoData();

        data.ProvideVersion = drawWay;
        data.ScanningJsonUrl = scanJson;
        data.mobileSelectDrawType = mobileIndex;
        data.ScanningID = scanJsonID;

        string json = JsonMapper.ToJson(data);

        CSencesController.Instance.uiSelectDesignHouseLayoutInfo(json);
    }
    public static string IsClickOnUGUI
    {
        get
        {
            PointerEventData eventDate = new PointerEventData(EventSystem.current);

            Vector2 pos = Vector2.zero;
#if UNITY_IOS || UNITY_ANDROID || UNITY_WP_8_1 || UNITY_BLACKBERRY
            if (Input.touchCount>0)
            {
                var touch = Input.GetTouch(Input.touchCount - 1);
                pos = new Vector2(touch.position.x, touch.position.y);
            }
#else
            pos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
#endif
            eventDate.position = pos;


            List <RaycastResult> results = new List<RaycastResult>();
            EventSystem.current.RaycastAll(eventDate, results);
            if(results.Count>0)
            {
                return results[0].gameObject.name;
            }

            if (EventSystem.current.currentSelectedGameObject != null)
            {
                return EventSystem.current.currentSelectedGameObject.name;
            }

            return null;
        }
    }
}
