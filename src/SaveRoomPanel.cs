/*
 * Saves a room from two dropdowns. It reuses the room in JsonValue or starts a new one, sets the
 * name, style code, type code and a fixed height of 2800, and sends it as "sure_ChangeRoom"
 * through fnModifyProduce2D. It then asks TopOpratePanel to redraw.
 */
using UnityEngine;
using UnityEngine.UI;

public class SaveRoomPanel : UIBase
{
    public Button saveBtn ;
    public Dropdown fuctionDrop ;
    public Dropdown styleDrop ;
    public override void Init()
    {
        saveBtn.onClick.AddListener(Save);
        fuctionDrop.ClearOptions();
        styleDrop.ClearOptions();
        fuctionDrop.AddOptions(RoomStyleAndType.Instance.CurrentRangeType);
        styleDrop.AddOptions(RoomStyleAndType.Instance.CurrentRangeStyle);
    }
    void Save()
    {
        Close();
        ChangeType ct;
        // An empty JsonValue means no room was passed, so a default ChangeType is filled instead.
        if (string.IsNullOrEmpty(JsonValue))
        {
            ct = new ChangeType();
        }
        else {
            ct = CType;
        }
        ct.paramsAry.RoomName = fuctionDrop.captionText.text;
        ct.paramsAry.roomStyleID = RoomStyleAndType.Instance.FindRStyleCodeByName(styleDrop.captionText.text);
        ct.paramsAry.romeTypeCode =  RoomStyleAndType.Instance.FindRTypeCodeByName(fuctionDrop.captionText.text);
        ct.paramsAry.height = 2800;
        ct.methodType = "sure_ChangeRoom";
        string json = LitJson.JsonMapper.ToJson(ct);
        CUserInterface.userInterface.fnModifyProduce2D(json);
        
        UIBaseManger.GetWindow<TopOpratePanel>().DrawSpriteChange();
    }
    /// <summary>
    /// Each read parses JsonValue again and returns a new object.
    /// </summary>
    public ChangeType CType
    {
        get
        {
            return LitJson.JsonMapper.ToObject<ChangeType>(JsonValue);
        }
    }
}
