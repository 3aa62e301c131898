/*
 * Popup for a wall decoration that shows the product id, edits two sizes taken from the stored
 * size string, and nudges, mirrors or deletes the item. Each action is sent as JSON through
 * CUserInterface.userInterface.fnModifyProduce3D. Except for the confirm button, requests are
 * built from an empty ChangeType, so they carry only the action and its argument. Open sets the
 * mirror counter that the mirror button cycles from.
 */
using System;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 房屋点击面板
/// </summary>
public class HouseChickWallDecorMessagePanel : UIBase
{
    public Button closeBtn;
    public Text text;
    public Button sureBtn;
    public Button upBtn;
    public Button downBtn;
    public Button leftBtn;
    public Button rightBtn;
    public InputField lengthInput;
    public InputField widthInput;
    public Button delBtn;
    public Button mirrorBtn;
    public int EnumIndex
    {
        get;
        private set;
    }
    private const string exterion = "_3DWallShi";

    public override void Init()
    {
        closeBtn.onClick.AddListener(() =>
        {
            Close();
        });

        sureBtn.onClick.AddListener(() =>
        {
            if (!ZFTools.JudgeInput(lengthInput, 10, 99999999))
                return;
            if (!ZFTools.JudgeInput(widthInput, 10, 9999999))
                return;

            // realSize is split on underscores. With 1200_30_800 the inputs showed 800 and 1200;
            // the first input is sent as height and the second as length. The middle 30 passes
            // through as width, and margin is marginFloor times 10.
            ChangeType type = new ChangeType();

            type.paramsAry.height = double.Parse(lengthInput.text);
            type.paramsAry.length = double.Parse(widthInput.text);
            type.paramsAry.width = double.Parse(DCPType.realSize.Split('_')[1]);
            type.paramsAry.margin = DCPType.marginFloor * 10;
            type.paramsAry.MirrorValue = DCPType.FlipStatus;

            CombineMethod("sure", type);
            Close();
        });

        upBtn.onClick.AddListener(() =>
        {
            FineTurning("up");
        });

        downBtn.onClick.AddListener(() =>
        {
            FineTurning("down");

        });

        leftBtn.onClick.AddListener(() =>
        {
            FineTurning("left");
        });

        rightBtn.onClick.AddListener(() =>
        {
            FineTurning("right");

        });

        delBtn.onClick.AddListener(() =>
        {
            CombineMethod("delete", new ChangeType());
            Close();
        });

        mirrorBtn.onClick.AddListener(() =>
        {
            // The counter keeps growing, and modulo 4 picks one of the first four MirrorEnum
            // values. The first character of that value's name is dropped to give the direction
            // that is sent.
            EnumIndex++;
            int index = EnumIndex % 4;
            string str = ((MirrorEnum)index).ToString();
            string dir = str.Substring(1, str.Length - 1);
            Mirror(dir);
        });
    }

    void FineTurning(string dir)
    {
        ChangeType ctype = new ChangeType();
        ctype.paramsAry.changeType = dir;
        CombineMethod("finetuning", ctype);
    }

    void Mirror(string value)
    {
        ChangeType ctype = new ChangeType();
        ctype.paramsAry.MirrorValue = value;
        CombineMethod("mirror", ctype);
    }

    void CombineMethod(string method, ChangeType ctype)
    {
        if (method.Equals("sure"))
        {
            // Confirm is named with a different suffix from every other action here.
            ctype.methodType = method + "_3DProductSucai";
        }
        else
            ctype.methodType = string.Format("{0}{1}", method, exterion);
        string jsonStr = JsonMapper.ToJson(ctype);
        CUserInterface.userInterface.fnModifyProduce3D(jsonStr);
    }

    public override void Open(string str)
    {
        base.Open(str);
        Initialized();
    }

    void Initialized()
    {
        IsPopup = true;
        UIBaseManger.AddPop(this);
        text.text = DCPType.productID;
        string[] split = DCPType.realSize.Split('_');
        lengthInput.text = split[2];
        widthInput.text = split[0];
        // The counter starts at the MirrorEnum value whose name is the letter a followed by
        // FlipStatus, so the first click moves one step past the current state.
        EnumIndex = (int)Enum.Parse(typeof(MirrorEnum), "a" + DCPType.FlipStatus);
    }

    RoomProductDto DCPType
    {
        get
        {
            // Parses JsonValue on every read.
            return JsonMapper.ToObject<RoomProductDto>(JsonValue);
        }
    }
}
