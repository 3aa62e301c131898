/*
 * Edits a clicked window, door or wall opening: each action takes a fresh ChangeType from
 * JsonValue, sets methodType and sends it through fnModify2DWall. Save, split and delete close the
 * panel after sending, while the four nudge buttons keep it open for repeated steps. Open reads
 * paramsAry.changeType as a number to decide which nudge directions are allowed.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.Events;
/// <summary>
/// 点击窗户和门以及墙洞的界面
/// </summary>
public class ClickWindowAndDoor : UIBase {
    #region 组件信息

    /// <summary>
    /// 关闭按钮
    /// </summary>
    public Button closeBtn;

    /// <summary>
    /// 保存
    /// </summary>
    public Button saveBtn;

    /// <summary>
    /// 删除
    /// </summary>
    public Button delBtn;

    /// <summary>
    /// 分割
    /// </summary>
    public Button splitBtn;

    /// <summary>
    /// 左移按钮
    /// </summary>
    public Button leftBtn;

    /// <summary>
    /// 右平移按钮
    /// </summary>
    public Button rightBtn;

    /// <summary>
    /// 上平移按钮
    /// </summary>
    public Button topBtn;

    /// <summary>
    /// 下平移按钮
    /// </summary>
    public Button bottomBtn;

    /// <summary>
    /// 长度
    /// </summary>
    public Text text;

    /// <summary>
    /// 长度输入框
    /// </summary>
    public InputField lengthInput;
    #endregion


    public override void Init() {
        IsPopup = true;
        closeBtn.onClick.AddListener(() => {
            Close();
        });

        saveBtn.onClick.AddListener(SaveClick);
        splitBtn.onClick.AddListener(() => {
            CombineMethod("separate_WallAndPoint", CType);
            Close();
        });

        delBtn.onClick.AddListener(() => {
            CombineMethod("delete_WallAndPoint", CType);
            Close();
            });

        leftBtn.onClick.AddListener(() => {
            ChangeType ct = CType;
            // changeType arrives as a number string for Open and is overwritten here with the
            // direction word before sending.
            ct.paramsAry.changeType = "left";
            CombineMethod("finetuning_2DWall", ct);
        });

        rightBtn.onClick.AddListener(() => {
            ChangeType ct = CType;
            ct.paramsAry.changeType = "right";
            CombineMethod("finetuning_2DWall", ct);
        });

        topBtn.onClick.AddListener(() => {
            ChangeType ct = CType;
            ct.paramsAry.changeType = "up";
            CombineMethod("finetuning_2DWall", ct);
        });

        bottomBtn.onClick.AddListener(() => {
            ChangeType ct = CType;
            ct.paramsAry.changeType = "down";
            CombineMethod("finetuning_2DWall", ct);
        });
    }

    /// <summary>
    /// 保存点击
    /// </summary>
    void SaveClick() {
        ChangeType ct = CType;
        // Thickness is set to 50 on every save, whatever the payload held.
        ct.paramsAry.Thickness = 50;
        // Length must lie between 10 and 100000000; if not, nothing is sent and the panel stays
        // open.
        if(ZFTools.JudgeInput(lengthInput, 10, 100000000)) {
            ct.paramsAry.length = double.Parse(lengthInput.text);
            CombineMethod("sure_WallAndPoint", ct);
            Close();
        } else {
            return;
        }
    }

    public override void Open(string str) {
        base.Open(str);
        UIBaseManger.AddPop(this);
        lengthInput.text = CType.paramsAry.length.ToString();
        FineTruState(int.Parse(CType.paramsAry.changeType));
    }

    /// <summary>
    /// State 1 enables left and right and disables up and down; any other value does the reverse,
    /// e.g. 2 allows only up and down.
    /// </summary>
    void FineTruState(int state) { 
        leftBtn.interactable = state == 1 ? true : false;
        rightBtn.interactable = state == 1 ? true : false;
        topBtn.interactable = state == 1 ? false : true;
        bottomBtn.interactable = state == 1 ? false : true;
    }

    void CombineMethod(string str, ChangeType ct) {
        ct.methodType = str;
        CUserInterface.userInterface.fnModify2DWall(LitJson.JsonMapper.ToJson(ct));
    }

    /// <summary>
    /// Parsed again on each read, so the edits one button makes never carry into the next.
    /// </summary>
    ChangeType CType => LitJson.JsonMapper.ToObject<ChangeType>(JsonValue);
}
