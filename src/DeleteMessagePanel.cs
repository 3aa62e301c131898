/*
 * Delete confirmation whose action depends on a key held in JsonValue. "2dWall" and "2dRoom" send
 * 2D delete commands to the host as JSON, "zuhe" confirms splitting a group, and any other key
 * only closes the panel.
 */
using LitJson;
using UnityEngine.UI;

public class DeleteMessagePanel : UIBase
{
    public Button closeBtn;
    public Button delBtn;
    public Text text;
    public override void Init()
    {
        closeBtn.onClick.AddListener(() =>
        {
            Close();
        });
        delBtn.onClick.AddListener(() =>
        {
            // An unrecognised key falls through to default, so pressing delete just closes the
            // panel.
            switch (JsonValue)
            {
                case "2dWall":
                    Combine2DMethod("delete_WallAndPoint");
                    break;
                case "2dRoom":
                    Combine2DMethod("delete_Room");
                    break;
                case "zuhe":
                    CSencesController.Instance.ConfirmSplitGroupToU3d();
                    break;
                default:
                    break;
            }
            Close();
        });
    }

    /// <summary>
    /// The key must be stored before Open, because the delete handler switches on JsonValue.
    /// </summary>
    public void OpenSetContent(string str, string value)
    {
        JsonValue = value;
        Open(JsonValue);
        text.text = str;
    }

    #region 合并创建方法

    /// <summary>
    /// Only methodType is set. The rest of ChangeType is serialised at its defaults and passed to
    /// fnModify2DWall.
    /// </summary>
    private void Combine2DMethod(string str)
    {
        string value = JsonMapper.ToJson(new ChangeType { methodType = str });
        CUserInterface.userInterface.fnModify2DWall(value);
    }

    #endregion
}
