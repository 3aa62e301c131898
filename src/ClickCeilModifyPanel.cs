/*
 * Popup for a drawn ceiling partition or its edge line: the arrows call
 * CUserInterface.fnFineTuningDrawCeilingPartition with a direction, and delete removes the
 * partition. Open reads methodType from the JSON in JsonValue to choose the title, whether delete
 * is shown, and which arrows are enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;

public class ClickCeilModifyPanel : UIBase
{
    /// <summary>
    /// 关闭按钮
    /// </summary>
    public Button closeBtn;

    public Button upBtn;
    public Button downBtn;
    public Button leftBtn;
    public Button rightBtn;
    public Button delBtn;

    public Text text;

    public override void Init()
    {
        closeBtn.onClick.AddListener(
            () =>
            {
                Close();
            });

        upBtn.onClick.AddListener(
            () =>
            {
                CUserInterface.userInterface.fnFineTuningDrawCeilingPartition("up");
            });

        downBtn.onClick.AddListener(
            () =>
            {
                CUserInterface.userInterface.fnFineTuningDrawCeilingPartition("down");
            });

        leftBtn.onClick.AddListener(
            () =>
            {
                CUserInterface.userInterface.fnFineTuningDrawCeilingPartition("left");
            });

        rightBtn.onClick.AddListener(
           () =>
           {
               CUserInterface.userInterface.fnFineTuningDrawCeilingPartition("right");
           });

        delBtn.onClick.AddListener(
            () =>
            {
                CUserInterface.userInterface.fnDeleteDrawCeilingPartition();
                Close();
            });
    }

    public override void Open(string str)
    {
        base.Open(str);
        IsPopup = true;
        UIBaseManger.AddPop(this);

        // Throws NullReferenceException if methodType is missing from the JSON.
        if (CType.methodType.Equals("floor"))
        {
            delBtn.gameObject.SetActive(true);
            text.text = "吊顶";
            upBtn.interactable = downBtn.interactable = rightBtn.interactable = leftBtn.interactable = true;
        }
        else
        {
            delBtn.gameObject.SetActive(false);
            text.text = "边线";
            // int.Parse throws a FormatException if changeType is not an integer string.
            FineTruState(int.Parse(CType.paramsAry.changeType));
        }
        UIBaseManger.AddPop(this);
    }

    private void FineTruState(int state)
    {
        // State 1 enables only left and right; any other value enables only up and down, e.g. "0"
        // allows vertical nudges only.
        leftBtn.interactable = state == 1 ? true : false;
        rightBtn.interactable = state == 1 ? true : false;
        upBtn.interactable = state == 1 ? false : true;
        downBtn.interactable = state == 1 ? false : true;
    }

    /// <summary>
    /// Parsed anew from JsonValue on each access; Open reads it twice on the edge-line branch.
    /// </summary>
    public ChangeType CType { get { return JsonMapper.ToObject<ChangeType>(JsonValue); } }
}
