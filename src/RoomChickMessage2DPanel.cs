/*
 * Popup for editing or deleting a 2D room whose data arrives as JSON in JsonValue. Open parses it
 * to show the room name, style and height. Sure checks the height, writes codes from the dropdown
 * captions and the height back, and sends "sure_ChangeRoom". A confirmed delete sends
 * "delete_Room". Both go through CombineMethod to fnModify2DWall.
 */
using UnityEngine;
using UnityEngine.UI;

public class RoomChickMessage2DPanel :UIBase {
	[SerializeField]
	public Button closeBtn;
	[SerializeField]
	public Button sureBtn;
	[SerializeField]
	public Dropdown functionDrop;
	[SerializeField]
	public Dropdown styleDrop;
	[SerializeField]
	public InputField heigtInput;
	[SerializeField]
	public Button delBtn;
	public override void Init(){
		IsPopup = true;
		closeBtn.onClick.AddListener (()=>{Close();});
		sureBtn.onClick.AddListener (SureClick);
		delBtn.onClick.AddListener (()=>{
			// The confirmation panel calls IsClickBack with the user's answer; only true sends the
			// delete and closes.
			UIBaseManger.GetWindow<ClickToDeletePanel>().SetContent("删除房间",IsClickBack);
		});
		functionDrop.ClearOptions ();
		styleDrop.ClearOptions ();
		functionDrop.AddOptions (RoomStyleAndType.Instance.CurrentRangeType);
		styleDrop.AddOptions (RoomStyleAndType.Instance.CurrentRangeStyle);
	}
	private void IsClickBack(bool state)
	{
		if (state) {
			CombineMethod ("delete_Room",CType);
			Close();
		}
		else {
			return;
		}
	}
	public override void Open (string str)
	{
		base.Open (str);
		// The caption is set before the search, so a style with no matching option still shows its
		// stored name, while a match selects that option.
		styleDrop.captionText.text = RoomStyleAndType.Instance.FindRoomStyleByCode (CType.paramsAry.roomStyleID);
		string cur = RoomStyleAndType.Instance.FindRoomStyleByCode (CType.paramsAry.roomStyleID);
		for (int i = 0; i <RoomStyleAndType.Instance.CurrentRangeStyle.Count; i++) {
			if (RoomStyleAndType.Instance.CurrentRangeStyle [i].Equals (cur)) {
				styleDrop.value = i;
				break;
			}
		}

		functionDrop.captionText.text = CType.paramsAry.RoomName;
		if (CType.paramsAry.RoomName == null) {
			functionDrop.captionText.text = "未命名";
		}
		for (int i = 0; i <RoomStyleAndType.Instance.CurrentRangeType.Count; i++) {
			if (RoomStyleAndType.Instance.CurrentRangeType [i].Equals (CType.paramsAry.RoomName)) {
				functionDrop.value = i;
				break;
			}
		}
		// F0 rounds to whole units, for example 2800.6 shows as "2801".
		heigtInput.text = CType.paramsAry.RoomHeight.ToString ("F0");
	}
	private void SureClick()
	{
		// If ZFTools.JudgeInput rejects the height against the bounds 10 and 100000000, nothing is
		// sent and the panel stays open.
		if (!ZFTools.JudgeInput (heigtInput, 10, 100000000)) {
			return;
		}
		ChangeType ct = CType;
		ct.paramsAry.RoomName = functionDrop.captionText.text;
		// Codes are looked up from the caption texts, so they follow what is displayed rather than
		// the dropdown index.
		ct.paramsAry.roomStyleID = RoomStyleAndType.Instance.FindRStyleCodeByName (styleDrop.captionText.text);
		ct.paramsAry.romeTypeCode = RoomStyleAndType.Instance.FindRTypeCodeByName (functionDrop.captionText.text);
		ct.paramsAry.height = double.Parse(heigtInput.text);
		CombineMethod ("sure_ChangeRoom",ct);
		Close ();
	}
	private void CombineMethod(string methodType,ChangeType ct)
	{
		ct.methodType = methodType;
		string json = LitJson.JsonMapper.ToJson (ct);
        CUserInterface.userInterface.fnModify2DWall(json);
	}
	/// <summary>
	/// Parses JsonValue on every read, so each access yields a separate object. Edits must be made
	/// on one held copy, as SureClick does with ct.
	/// </summary>
	private ChangeType CType
	{
		get{
			return LitJson.JsonMapper.ToObject<ChangeType> (JsonValue);
		}
	}
}
