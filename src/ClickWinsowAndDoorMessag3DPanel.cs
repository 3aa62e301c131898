/*
 * Edits a 3D door or window. Opening the panel parses the selected element's parameters from
 * JsonValue and fills four input fields. Confirming checks those fields against wall length and
 * room height read from the host, then writes them back. Confirm, delete and mirror each send a
 * JSON command through CombineMethod, which adds a fixed suffix to the method name. Open must run
 * before any button is pressed, because Initialized sets ThickValue and EnumIndex.
 */
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class ClickWinsowAndDoorMessag3DPanel : UIBase
{
    public Button closeBtn;
    public Button sureBtn;

    public InputField widthInput;
    public InputField heightIput;
    public InputField disLandInput;
    public InputField thickInput;
    public Button delBtn;
    public Button mirrorBtn;
    /// <summary>
    /// Added to every command name, so "delete" is sent as "delete_3DDoorAndWindow".
    /// </summary>
    const string exterion = "_3DDoorAndWindow";
    /// <summary>
    /// Thickness text as it was when the panel opened; confirming compares against it to tell
    /// whether the user changed the thickness.
    /// </summary>
    string ThickValue;
    public override void Init()
    {
        closeBtn.onClick.AddListener(() =>
        {
            Close();
        });

        sureBtn.onClick.AddListener(() =>
        {
            // CType parses JsonValue again on every read, so it is captured once here and the same
            // object is edited and sent by SureAgain.
            ChangeType ct = CType;

            // TempValue asks the host again on each access and splits on '_'. Index 0 is the wall
            // value, index 1 the room value, and index 2 a type code.
            float hvalue = float.Parse(TempValue[1]);//room
            float wvalue = float.Parse(TempValue[0]);//wall
            // Each field is checked by JudgeInput with the two numbers passed beside it. Any
            // failing check returns before anything is applied.
            if (!ZFTools.JudgeInput(heightIput, 10, hvalue) || !ZFTools.JudgeInput(widthInput, 10, wvalue) || !ZFTools.JudgeInput(disLandInput, 0, CType.paramsAry.RoomHeight)
                || !ZFTools.JudgeInput(thickInput, 20, 2000))
            {
                return;
            }
            // Unless the type code is "3", a changed thickness first shows a confirmation alert
            // with Tip. Only the confirming answer (n true) applies the values.
            if (!TempValue[2].Equals("3"))
            {
                if (!ThickValue.Equals(thickInput.text))
                {
                    GlobalAlterPanel.Instance.Open(Tip, "取消", "确定", (n) =>
                      {
                          if (n)
                          {
                              SureAgain(ct);
                          }
                      });
                }
                else
                {
                    SureAgain(ct);
                }
            }
            else
            {
                SureAgain(ct);
            }

        });
        delBtn.onClick.AddListener(() =>
        {
            CombineMethod("delete", CType);
            Close();
        });
        mirrorBtn.onClick.AddListener(() =>
        {
            // EnumIndex cycles modulo 4 through MirrorEnum. Dropping the first character undoes
            // the "a" prefix that Initialized adds when it parses MirrorValue.
            EnumIndex++;
            int n = EnumIndex % 4;
            string value = ((MirrorEnum)n).ToString();
            string mirrorType = value.Substring(1, value.Length - 1);
            Mirror(mirrorType);
        });
    }

    #region 关闭窗口和门菜单
    /// <summary>
    /// The thickness field is stored in length and the disLandInput field in margin. The panel then
    /// sends "sure" and closes.
    /// </summary>
    private void SureAgain(ChangeType ct)
    {
        ct.paramsAry.height = double.Parse(heightIput.text);
        ct.paramsAry.width = double.Parse(widthInput.text);
        ct.paramsAry.length = double.Parse(thickInput.text);
        ct.paramsAry.margin = double.Parse(disLandInput.text);
        CombineMethod("sure", ct);
        Close();
    }
    #endregion
    #region 打开窗口和门菜单


    public override void Open(string str)
    {
        base.Open(str);
        Initialized();

    }
    private void Initialized()
    {
        // Registered as a popup with UIBaseManger on every open.
        IsPopup = true;
        UIBaseManger.AddPop(this);
        // "F0" shows each value rounded to a whole number.
        heightIput.text = CType.paramsAry.height.ToString("F0");
        widthInput.text = CType.paramsAry.width.ToString("F0");
        disLandInput.text = CType.paramsAry.margin.ToString("F0");
        thickInput.text = CType.paramsAry.length.ToString("F0");
        ThickValue = thickInput.text;
        EnumIndex = (int)System.Enum.Parse(typeof(MirrorEnum), "a" + CType.paramsAry.MirrorValue);
    }
    #endregion
    public int EnumIndex { get; private set; }
    #region 一些方法

    /// <summary>
    /// Sends a new ChangeType that carries only MirrorValue, not the parsed element. The panel
    /// stays open so the user can press mirror again.
    /// </summary>
    private void Mirror(string value)
    {
        ChangeType ct = new ChangeType();
        ct.paramsAry.MirrorValue = value;
        CombineMethod("mirror", ct);
    }
    private void CombineMethod(string method, ChangeType ctype)
    {
        ctype.methodType = string.Format("{0}{1}", method, exterion);
        // The whole ChangeType is serialised with LitJson and passed to the host as a single
        // string.
        string commandJson = JsonMapper.ToJson(ctype);
        CUserInterface.userInterface.fnModifyDoorAndWindow3D(commandJson);
    }
    #endregion
    #region 属性

    ChangeType CType
    {
        get
        {
            return JsonMapper.ToObject<ChangeType>(JsonValue);
        }
    }
    public string[] TempValue { get { return CUserInterface.userInterface.fnGetWallLengthAndRoomHeight("1").Split('_'); } }
    /// <summary>
    /// Type code "1" selects the door wording; every other code selects the window wording.
    /// </summary>
    string Tip { get { return TempValue[2].Equals("1") ? "厚度指门和把手的整体厚度" : "若您选择的窗户有把手，厚度指窗户和把手的整体厚度"; } }

    #endregion
}
