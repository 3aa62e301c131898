/*
 * Edits the length and angle of a single extended wall end: Open shows the values from CType
 * rounded to whole numbers, and confirm sends them back through fnModifyDrawWallEdit with
 * methodType cleared.
 */
using UnityEngine.UI;
/// <summary>
/// 延伸墙体单独点击
/// </summary>
public class ClickSingleWallEndPanel : UIBase {
    public Button closeBtn;
    public Button sureBtn;

    public InputField lengthInput;
    public InputField angleInput;



    public override void Init() {
        IsPopup = true;
        closeBtn.onClick.AddListener(() => {
            Close();
        });

        sureBtn.onClick.AddListener(() => {
            ChangeType cType = CType;
            // Both fields must pass JudgeInput with a lower bound of 0; if either fails, nothing
            // is sent and the panel stays open.
            if(ZFTools.JudgeInput(lengthInput, 0) && ZFTools.JudgeInput(angleInput, 0)) {
                cType.paramsAry.length = double.Parse(lengthInput.text);
                cType.paramsAry.angle = double.Parse(angleInput.text);
                cType.methodType = string.Empty;
                CUserInterface.userInterface.fnModifyDrawWallEdit(LitJson.JsonMapper.ToJson(cType));
                Close();
            } else {
                return;
            }

        });
    }

    public override void Open(string str) {
        base.Open(str);
        IsPopup = true;
        UIBaseManger.AddPop(this);
        lengthInput.text = CType.paramsAry.length.ToString("F0");
        angleInput.text = CType.paramsAry.angle.ToString("F0");
    }

    /// <summary>
    /// A new object is parsed on each read, so cType in the confirm handler can be edited freely
    /// before it is sent.
    /// </summary>
    public ChangeType CType => LitJson.JsonMapper.ToObject<ChangeType>(JsonValue);

}
