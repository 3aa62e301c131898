using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// A product entry of a list that can be dragged into the house: the drag goes to the 2D or 3D
/// placing (CUserInterface.fnDragProduce*), and a drop outside the UI places the product and
/// raises OnDragEnd with its ID.
/// </summary>
public class DragProductItem : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public int ID;
    /// <summary>
    /// Whether the product's picture follows the pointer while dragging.
    /// </summary>
    public bool canShow;

    public event Action<int> OnDragEnd;

    bool dragging;

    public void OnBeginDrag(PointerEventData eventData)
    {
        dragging = true;
        if (ShareMethods.is3D)
            CUserInterface.userInterface.fnDragProduce3DStart(ID.ToString());
        else
            CUserInterface.userInterface.fnDragProduce2DStart(ID.ToString());
        if (canShow && DragImage.Instance != null)
        {
            Transform pic = transform.Find("Image");
            DragImage.Instance.Begin((pic != null ? pic.GetComponent<Image>() : GetComponent<Image>()).sprite, eventData.position);
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (!dragging) return;
        string pos = string.Format("{0}_{1}", eventData.position.x, eventData.position.y);
        if (ShareMethods.is3D)
            CUserInterface.userInterface.fnMoveingProduce3D(pos);
        else
            CUserInterface.userInterface.fnMoveingProduce2D(ID + "_" + pos);
        if (canShow && DragImage.Instance != null) DragImage.Instance.Move(eventData.position);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (!dragging) return;
        dragging = false;
        var hits = ZFTools.GetRaycastHitCout(eventData);
        bool dropped = hits.Count == 0;
        if (canShow && DragImage.Instance != null) DragImage.Instance.End(ID, dropped);
        if (!dropped)
        {
            // A drop on the UI places nothing; the camera orbit that the drag turned off comes back.
            ShareMethods.shareMethods.set3DCameraTBOrbitEnabled(true);
            return;
        }
        string msg = string.Format("{0}_{1}_{2}", ID, eventData.position.x, eventData.position.y);
        if (ShareMethods.is3D)
            CUserInterface.userInterface.fnDragProduce3DEnd(msg);
        else
            CUserInterface.userInterface.fnDragProduce2DEnd(msg);
        // A refused drop (_UserDragProDontAddLocal true) gives the views back, as the shell's fnOpenUnityFinger does.
        if (UnityToPC.unityToPC.m_SpriteState)
            CUserInterface.userInterface.fnOpenUnityFinger(string.Empty);
        if (OnDragEnd != null) OnDragEnd(ID);
    }
}
