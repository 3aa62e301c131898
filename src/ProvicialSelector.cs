/*
 * Turns a vertical list of text items into a drag-to-scroll picker that snaps to one item and
 * reports its text. Awake takes the object's first child as a hidden template. Init clones the
 * template as needed, fills the labels and resets to the first item, and SetCurrentPos jumps to a
 * named item. While the pointer is down, Update moves the list by the per-frame mouse delta within
 * limits. Pointer up rounds the position to the nearest item, sets Value and invokes CallBack. All
 * bounds come from the count of active children times itemHeight.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class ProvicialSelector : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {
    public Action<string> CallBack;
    [Header("单个item的高度")]
    public float itemHeight = 30;

    List<string> values = new List<string>();
    #region


    public int Value { get; private set; }

    /// <summary>
    /// Counts only active children, so the hidden template and pooled clones that Init did not fill
    /// are left out of every height and bound.
    /// </summary>
    public int ChildCount {
        get {
            int count = 0;
            if (currentRect != null && currentRect.childCount > 0) {
                for (int i = 0; i < currentRect.childCount; i++) {
                    if (currentRect.GetChild(i).gameObject.activeSelf) {
                        count++;
                    }
                }
            }
            return count;
        }
    }

    float CurrentRectHeight {
        get { return ChildCount * itemHeight; }
    }

    public Vector3 CurrentRectLoacalPos {
        get { return currentRect != null ? currentRect.transform.localPosition : Vector3.zero; }
        private set { if (currentRect != null) currentRect.transform.localPosition = value; }
    }

    /// <summary>
    /// The lowest allowed y is -MinPos (first item) and the highest is MaxPos. Example: 5 active
    /// items at height 30 give MinPos 75 and MaxPos 45, so y runs from -75 to 45 and y = Value * 30
    /// - 75.
    /// </summary>
    float MinPos {
        get { return CurrentRectHeight / 2; }
    }

    float MaxPos {
        get { return MinPos - itemHeight; }
    }

    #endregion
    #region Unity Struct
    void Awake() {
        currentRect = transform.GetComponent<RectTransform>();
        prefab = currentRect.GetChild(0).gameObject;
        prefab.SetActive(false);
    }

    #endregion

    public void Init(List<string> names) {
        Value = 0;
        if (Create(names.Count)) {
            for (int i = 0; i < names.Count; i++) {
                node[i].item.SetActive(true);
                node[i].text.text = names[i];
            }
        }

        currentRect.localPosition = new Vector3(currentRect.localPosition.x, -MinPos, 0);

        if (CallBack != null) {
            CallBack(node[Value].text.text);
        }
    }

    public void SetCurrentPos(string name) {
        if (string.IsNullOrEmpty(name)) { return; }
        // If no label matches, Value keeps its previous index and the list is re-snapped there.
        for (int i = 0; i < node.Count; i++) {
            if (node[i].text.text.Equals(name)) {
                Value = i;
                break;
            }
        }
        CurrentRectLoacalPos = new Vector3(0, Value * itemHeight - MinPos, 0);
        if (CallBack != null) {
            CallBack(node[Value].text.text);
        }
    }


    /// <summary>
    /// Reuses clones from earlier calls and instantiates only the shortfall, then hides every clone
    /// so Init can show exactly count of them; each clone needs a Text component on its root.
    /// </summary>
    bool Create(int count) {
        if (prefab == null) {
            return false;
        }

        if (node == null) {
            node = new List<ItemNode>();
        }

        for (int i = node.Count; i < count; i++) {
            GameObject _item = Instantiate(prefab, currentRect);
            _item.name = i.ToString();
            ItemNode tempNode = new ItemNode();
            tempNode.item = _item;
            tempNode.text = _item.GetComponent<Text>();
            node.Add(tempNode);

        }
        for (int i = 0; i < node.Count; i++) {
            node[i].item.SetActive(false);
        }
        return true;
    }

    public void OnPointerDown(PointerEventData eventData) {
        originsMousePos = Input.mousePosition;
        clickDown = true;
    }

    public void OnPointerUp(PointerEventData eventData) {
        clickDown = false;
        Vector3 rectPos = currentRect.transform.localPosition;
        // Rounds to the nearest slot: with the numbers above, y = -20 gives (-20 + 75) / 30 ≈
        // 1.83, so Value is 2 and the list snaps to y = -15.
        Value = (int)Mathf.Round((rectPos.y + MinPos) / itemHeight);
        CurrentRectLoacalPos = new Vector3(0, Value * itemHeight - MinPos, 0);
        if (CallBack != null) {
            CallBack(node[Value].text.text);
        }
    }

    public string this[int index] {
        get {
            return node[index].text.text;
        }
    }

    bool clickDown = false;
    Vector3 originsMousePos;
    float offset;
    void Update() {
        if (clickDown) {
            Vector3 mousePos = Input.mousePosition;
            offset = mousePos.y - originsMousePos.y;
            originsMousePos = mousePos;
            CurrentRectLoacalPos += new Vector3(0, offset, 0);
            float currentPos = CurrentRectLoacalPos.y;
            // Past either limit the list is pinned to the end it was moving toward, chosen by the
            // sign of this frame's delta.
            if (currentPos > MaxPos || currentPos < -MinPos) {
                currentPos = offset > 0 ? MaxPos : -MinPos;
                CurrentRectLoacalPos = new Vector3(0, currentPos, 0);
            }
        }
    }

    RectTransform currentRect;
    List<ItemNode> node;
    GameObject prefab;

    public class ItemNode {
        public GameObject item;
        public Text text;
    }
}
