/*
 * Popup with a single length field: Open shows the integer part of JsonValue, and save sends the
 * field's text to CSencesController.fnSetBoDaXianTypeToU3D only when it parses as a positive int.
 */
using UnityEngine.UI;

public class ClickBoDaXianPointPanel : UIBase
{
    public Button closeBtn;

    public Button saveBtn;

    public InputField lengthInput;

    public override void Init()
    {
        closeBtn.onClick.AddListener(
            () =>
            {
                Close();
            });
        saveBtn.onClick.AddListener(
            () =>
            {
                int length;
                if (int.TryParse(lengthInput.text, out length))
                {
                    if (length > 0)
                    {
                        // The raw text is sent, not the parsed value; "0", negatives and
                        // non-integers like "12.5" keep the popup open.
                        CSencesController.Instance.fnSetBoDaXianTypeToU3D(lengthInput.text);
                        Close();
                    }
                }
            });

    }

    public override void Open(string str)
    {
        base.Open(str);
        IsPopup = true;
        UIBaseManger.AddPop(this);
        // Takes the text before the first dot, e.g. "1250.7" gives "1250"; the F0 format has no
        // effect on a string argument.
        string[] strs = JsonValue.Split('.');
        lengthInput.text = string.Format("{0:F0}", strs[0]);
    }
}
