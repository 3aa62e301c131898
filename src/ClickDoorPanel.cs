/*
 * Edits a door or window placed in the 2D plan. Open fills the size, floor-distance and thickness
 * fields from the JSON payload and records the mirror state and starting thickness. Sure, delete
 * and mirror each rebuild a ChangeType and send it to the 2D modify call with a "_2DDoorAndWindow"
 * suffix. Sure checks the inputs against limits from fnGetWallLengthAndRoomHeight("1"). It may
 * also ask for confirmation before saving a changed thickness.
 */
using UnityEngine.UI;
using UnityEngine.Events;
using LitJson;
using UnityEngine;

/// <summary>
/// 添加门窗的设置面板
/// </summary>
public class ClickDoorPanel : UIBase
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
    /// Position in the mirror cycle; Open seeds it from the payload's MirrorValue and each mirror
    /// click advances it by one.
    /// </summary>
    public int EnumIndex { get; private set; }
    private ChangeType CType
    {
        get
        {
            // The stored JsonValue is deserialized again on every access, so each read yields a
            // fresh ChangeType; edits must be made on a local copy and passed on.
            return JsonMapper.ToObject<ChangeType>(JsonValue);
        }
    }

    const string exterion = "_2DDoorAndWindow";

    public string[] TempValue
    {
        get
        {
            // The host call is made on every access and its result is split on '_'. Element 0 caps
            // the width, element 1 caps the height, and element 2 is compared with "1" and "3" to
            // choose the thickness prompt.
            return CUserInterface.userInterface.fnGetWallLengthAndRoomHeight("1").Split('_');
        }
    }

    private string Tip {
        get
        {
            // When element 2 is "1" the prompt explains door-plus-handle thickness; any other
            // value gets the window-plus-handle text.
            return TempValue[2].Equals("1") ? "厚度指门和把手的整体厚度" : "若您选择的窗户有把手，厚度指窗户和把手的整体厚度";
        }
    }

	/// <summary>
	/// 初始值
	/// </summary>
	private string ThickValue;
    /// <summary>
    /// 左右翻转
    /// </summary>
    /// <param name="value"></param>
    private void Mirror(string value)
    {
        ChangeType ctype = CType;

        ctype.paramsAry.MirrorValue = value;

        // Produces methodType "mirror_2DDoorAndWindow".
        CombineMethod("mirror", ctype);
    }

    public override void Init()
    {
        IsPopup = true;   
        closeBtn.onClick.AddListener(() =>
        {
            Close();
        });

        sureBtn.onClick.AddListener(() =>
        {
            // This one instance is handed on to SureAgain, possibly through the dialog callback,
            // so the edited values travel with it.
            ChangeType ctype = CType;
            double tempDis = CType.paramsAry.RoomHeight - CType.paramsAry.height;

            if(tempDis <= 0)
            {
                tempDis = 0;
            }

            float tempWidth = float.Parse(TempValue[0]), tempHeight = float.Parse(TempValue[1]);

            // Height and width are bounded by 10 and the host's caps, floor distance by 0 and
            // 9999999, thickness by 20 and 2000; the first failing check stops the save.
            if (!ZFTools.JudgeInput(heightIput, 10,tempHeight)
                || !ZFTools.JudgeInput(widthInput, 10,tempWidth)
                || !ZFTools.JudgeInput(disLandInput, 0, 9999999)
                || !ZFTools.JudgeInput(thickInput, 20, 2000))
            {
                return;
            }


            // Unless element 2 is "3", a thickness that differs from the opening value must be
            // confirmed in the alert. Only a true answer saves; otherwise the save goes straight
            // through.
            if (!TempValue[2].Equals("3"))
            {
				if (!ThickValue.Equals(thickInput.text))
				{
					GlobalAlterPanel.Instance.Open(Tip,"取消","确定",(bool n)=> {
						if(n)
						{
							SureAgain(ctype);
						}
					});
				}
				else
				{
					SureAgain(ctype);
				}
			}
            else
			{
				SureAgain(ctype);
			}
        });

        delBtn.onClick.AddListener(() =>
        {
            CombineMethod("delete",CType);
            Close();
        });

        mirrorBtn.onClick.AddListener(() =>
        {
            EnumIndex++;

            // Wraps the counter into 0–3, so clicks cycle the mirror states. For example, an index
            // of 3 becomes 4 and then 0.
            int tempIndex = EnumIndex % 4;

            string enumName = ((MirrorEnum)tempIndex).ToString();

            // Drops the first character of the enum name; this reverses the "a" prefix that Open
            // adds before Enum.Parse.
            string resultStr = enumName.Substring(1,enumName.Length-1);

            Mirror(resultStr);
        });
    }

    private void SureAgain(ChangeType ctype)
	{
		ctype.paramsAry.height = double.Parse(heightIput.text);
		ctype.paramsAry.width = double.Parse(widthInput.text);
		// The thickness input is written to the length field.
		ctype.paramsAry.length = double.Parse(thickInput.text);
		ctype.paramsAry.margin = double.Parse(disLandInput.text);
		CombineMethod("sure", ctype);
		Close();
	}

    public override void Open(string str)
    {
        base.Open(str);
        UIBaseManger.AddPop(this);

        // MirrorValue is prefixed with "a" to match the enum member names.
        EnumIndex = (int)System.Enum.Parse(typeof(MirrorEnum), "a" + CType.paramsAry.MirrorValue);

        // "F0" rounds to whole numbers, so 899.6 is shown as "900".
        widthInput.text = CType.paramsAry.width.ToString("F0");
        heightIput.text = CType.paramsAry.height.ToString("F0");
        disLandInput.text = CType.paramsAry.margin.ToString("F0");
        thickInput.text = CType.paramsAry.length.ToString("F0");

        ThickValue = thickInput.text;
	}

    private void CombineMethod(string method,ChangeType ctype)
    {
        // Joins the verb and suffix, for example "delete" becomes "delete_2DDoorAndWindow".
        ctype.methodType = string.Format("{0}{1}", method, exterion);

        CUserInterface.userInterface.fnModifyProduce2D(JsonMapper.ToJson(ctype));
	}
}
