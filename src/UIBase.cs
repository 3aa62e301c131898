/*
 * Base for managed windows. Open hides the wall-size labels, shows the window and stores its
 * argument in JsonValue. Close restores the labels, re-enables dragging and closes the spacing
 * lines when in 3D, and hides the window. A window with IsPopup set closes itself on a click
 * outside any UI element.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UIBase : MonoBehaviour {
    public bool IsPopup { get; set; }
    public string JsonValue { get; set; }
    protected virtual void Start()
    {
    }

    public virtual void Init() { }

    public virtual void Open(string str) {

        DrawLineTo2D.current.showWallSize = false;
        DrawWallSizeInfo.showWallSize = false;
        this.gameObject.SetActive(true);
        JsonValue = str;
    }
    public virtual void Close() {
        DrawLineTo2D.current.showWallSize = true;
        DrawWallSizeInfo.showWallSize = true;
        if (ShareMethods.is3D)
        {
            CUserInterface.userInterface.fnCancelDragEnabled_True();
            CUserInterface.userInterface.fnCloseBianJuLine();
        }
        this.gameObject.SetActive(false);
    }
    public virtual void Update()
    {
        if (IsPopup && Input.GetMouseButtonDown(0) && this.gameObject.activeSelf)
        {
            var screenWidth = Screen.currentResolution.width;
            var screenHeight = Screen.currentResolution.height;
            // Screen.currentResolution is the display mode, not the window size; on a
            // taller-than-wide display, popups never auto-close.
            if (screenHeight > screenWidth)
            {
                return;
            }
            // A click that lands on no UI object closes the popup.
            if (!EventSystem.current.IsPointerOverGameObject())
            {
                Close();
            }
           
        }
   }
}
