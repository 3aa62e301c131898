/*
 * Holds the manual BoDaXian step with a close button that asks for confirmation and passes
 * CallBack as the answer handler.
 */
using LitJson;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// 渲染界面的波打线选择
/// </summary>
public class ClickShowBoDaXianPanel : UIBase {
    /// <summary>
    /// 关闭按钮
    /// </summary>
    public Button closeBtn;

    public override void Init() {
        closeBtn.onClick.AddListener(() => {
            UIBaseManger.GetWindow<DrawMessageTipsPanel>().Open("返回之后您未完成的波打线就会删除",CallBack);
        });
    }

    /// <summary>
    /// 手动波打线的回调
    /// </summary>
    /// <param name="state"></param>
    void CallBack(bool state) {
        // Only a confirmed answer cancels the manual BoDaXian, reopens the menu list and top bar
        // and closes; a refusal leaves everything as it is.
        if(state) {
            CSencesController.Instance.fnCancelHandBoDaXian();
            UIBaseManger.GetWindow<MenuListManger>().Open(string.Empty);
            UIBaseManger.GetWindow<TopOpratePanel>().Open(string.Empty);
            Close();
        }
    }
}
