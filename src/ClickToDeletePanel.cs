/*
 * Asks the user to confirm or cancel a delete and reports the choice to a caller-supplied
 * callback, true for delete and false for cancel.
 */
using System;
using UnityEngine.Events;
using UnityEngine.UI;
/// <summary>
/// 划词删除之后的回调的界面
/// </summary>
public class ClickToDeletePanel : UIBase {
    public Action<bool> CallBack;
    /// <summary>
    /// 取消按钮
    /// </summary>
    public Button cancleBtn;

    /// <summary>
    /// 删除按钮
    /// </summary>
    public Button delBtn;

    /// <summary>
    /// 文本
    /// </summary>
    public Text text;

    public override void Init() {
        cancleBtn.onClick.AddListener(() => {
            // With no callback set the button does nothing, not even close the panel.
            if(CallBack != null) {
                CallBack(false);
                Close();
            }
        });
        delBtn.onClick.AddListener(() => {
            if(CallBack != null) {
                CallBack(true);
                Close();
            }
        });
    }

    public void Open(Action<bool> callback) {
        base.Open(string.Empty);
        CallBack = callback;
    }

    /// <summary>
    /// 设置展示内容
    /// </summary>
    /// <param name="value"></param>
    public void SetContent(string value, Action<bool> callback) {
        // Unlike Open, this also replaces the message text before the callback is stored.
        base.Open(string.Empty);
        text.text = value;
        CallBack = callback;
    }
}
