/*
 * Lets the user drag an AI room entry out of a UI list as a 100x100 copy of its child "Image"
 * sprite that follows the pointer. In 3D mode the TBOrbit camera rotation is switched off during
 * the drag, and each drag event reports the mouse position to CUserInterface. On release the room
 * is looked up by guid, its product IDs are requested through PCController, and ProductCallBack
 * stores the products and tells CUserInterface the drag ended. Icons and drag planes are kept per
 * pointerId, so each pointer has its own icon.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DragAIRoomImage : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public string guid;
    Dictionary<int, GameObject> m_DraggingIcons = new Dictionary<int, GameObject>();
    Dictionary<int, RectTransform> m_DraggingPlanes = new Dictionary<int, RectTransform>();

    /// <summary>
    /// True aligns the icon to whatever RectTransform the pointer is over; false keeps it on the
    /// canvas plane.
    /// </summary>
    public bool dragOnSurfaces = true;

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (ShareMethods.is3D)
        {
            GlobalObject.camera3D.gameObject.GetComponent<TBOrbit>().isrotate = false;
        }
        var canvas = FindInParents<Canvas>(gameObject);
        if (canvas == null)
        {
            return;
        }

        m_DraggingIcons[eventData.pointerId] = new GameObject("icon");

        m_DraggingIcons[eventData.pointerId].transform.SetParent(canvas.transform, false);
        m_DraggingIcons[eventData.pointerId].transform.SetAsLastSibling();

        var image = m_DraggingIcons[eventData.pointerId].AddComponent<Image>();
        image.sprite = transform.Find("Image").GetComponent<Image>().sprite;

        var group = m_DraggingIcons[eventData.pointerId].AddComponent<CanvasGroup>();
        image.GetComponent<RectTransform>().sizeDelta = new Vector2(100, 100);
        // The icon's plane starts as this object or the canvas; SetDraggedPosition may switch it
        // to the hovered element.
        group.blocksRaycasts = true;
        if (dragOnSurfaces)
            m_DraggingPlanes[eventData.pointerId] = transform as RectTransform;
        else
            m_DraggingPlanes[eventData.pointerId] = canvas.transform as RectTransform;

        SetDraggedPosition(eventData);
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (m_DraggingIcons[eventData.pointerId] != null)
            SetDraggedPosition(eventData);
        // Reports Input.mousePosition as "x_y", for example "512.5_300".
        string content = string.Format("{0}_{1}", Input.mousePosition.x, Input.mousePosition.y);
        CUserInterface.userInterface.fnAIRoomDragUpDate(content);
    }
    public void OnEndDrag(PointerEventData eventData)
    {
        if (m_DraggingIcons[eventData.pointerId] != null)
            Destroy(m_DraggingIcons[eventData.pointerId]);
        if (ShareMethods.is3D)
        {
            GlobalObject.camera3D.gameObject.GetComponent<TBOrbit>().isrotate = true;
        }
        if (eventData.pointerEnter != null)
        {
            var list = new List<RaycastResult>();
            EventSystem.current.RaycastAll(eventData, list);
            // When the pointer is over UI and the raycast returns more than one hit, the drop ends
            // here and no room is loaded.
            if (list.Count>1) return;     
        }
        // The cancel panel opens before products are requested and is closed again on each error
        // path.
        AiRoomCancelPanel.Instance.Open();
        m_DraggingIcons[eventData.pointerId] = null;
        if (!string.IsNullOrEmpty(guid))
        {
            MyDBAIRoomData airoomData = CSencesController.Instance.fnGetAIRoomData(guid);
            // ProductIDs is comma-separated; empty entries are dropped, so "a,,b," yields [a, b],
            // and an empty list shows a toast instead of a request.
            string[] splitIDs = airoomData.ProductIDs.Split(',');
            List<string> productIDs = new List<string>();
            productIDs.AddRange(splitIDs);
            productIDs.RemoveAll(c => string.IsNullOrEmpty(c));
            if (productIDs.Count > 0)
            {
                PCController.pcController.GetProductDetailController(productIDs, ProductCallBack);
            }
            else
            {
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS("当前智能房间不可用",0);
                AiRoomCancelPanel.Instance.Close();
            }
        }
    }

    /// <summary>
    /// Needs both state and IsOperationSuccess; with zero records or a failed insert nothing
    /// further happens, while a failed request shows the server's ErrorMessage and closes the
    /// cancel panel.
    /// </summary>
    private void ProductCallBack(bool state, GetProductDetailsResponseData data)
    {
        if (state && data.IsOperationSuccess)
        {
            if (data.Result.RecordCount>0)
            {
                if (PCDatabase.pcDatabase.insertProductByServiceResponseDatas(data.Result.Products, false))
                {
                    CUserInterface.userInterface.fnAIRoomDragEnd(guid);
                }
            }          
        }
        else
        {
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS(data.ErrorMessage,0);
            AiRoomCancelPanel.Instance.Close();
        }
    }
 
    /// <summary>
    /// Converts the pointer's screen position to a world point on the current plane and copies its
    /// rotation; if the conversion fails the icon stays where it was.
    /// </summary>
    void SetDraggedPosition(PointerEventData data)
    {
        if (dragOnSurfaces && data.pointerEnter != null && data.pointerEnter.transform as RectTransform != null)
            m_DraggingPlanes[data.pointerId] = data.pointerEnter.transform as RectTransform;
        var rt = m_DraggingIcons[data.pointerId].GetComponent<RectTransform>();
        Vector3 globalMousePos;
        if (RectTransformUtility.ScreenPointToWorldPointInRectangle(m_DraggingPlanes[data.pointerId], data.position, data.pressEventCamera, out globalMousePos))
        {
            rt.position = globalMousePos;
            rt.rotation = m_DraggingPlanes[data.pointerId].rotation;
        }
    }

    /// <summary>
    /// Checks go itself, then walks up its parents, returning the first T found or null.
    /// </summary>
    static public T FindInParents<T>(GameObject go) where T : Component
    {
        if (go == null) return null;
        var comp = go.GetComponent<T>();
        if (comp != null)
            return comp;
        Transform t = go.transform.parent;
        while (t != null && comp == null)
        {
            comp = t.gameObject.GetComponent<T>();
            t = t.parent;
        }
        return comp;
    }
}
