/*
 * Confirms deletion of the border line by sending a ChangeType whose methodType is
 * "deleteBoDaXian", serialized to JSON, to the 3D modify entry point, then closes.
 */
using LitJson;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// 删除波打线设置面板
/// </summary>
public class ClickDeleteBDXPanel : UIBase
{
    public Button closeBtn;
    public Button delBtn;

    public override void Init()
    {
        closeBtn.onClick.AddListener(() =>
        {
            Close();
        });

        delBtn.onClick.AddListener(() =>
        {
            string json = JsonMapper.ToJson(new ChangeType()
            {
                methodType = "deleteBoDaXian"
            });

            CUserInterface.userInterface.fnModifyProduce3D(json);
            Close();
        });
    }
}
