/*
 * Asks whether to continue an AI room operation. Closing reports "0" to the host; continuing
 * reports "1", closes this panel and opens AiRoomCancelPanel. SetContent opens the panel with its
 * current JsonValue before it sets the message text.
 */
using UnityEngine.UI;

public class ContinueAIRoomPanel : UIBase
{
    public Text text;
    public Button closeBtn;
    public Button continueBtn;
    public override void Init()
    {
        closeBtn.onClick.AddListener(() =>
        {
            CUserInterface.userInterface.fnAiRoomIsContinue("0");
            Close();
        });
        continueBtn.onClick.AddListener(() =>
        {
            CUserInterface.userInterface.fnAiRoomIsContinue("1");
            Close();
            AiRoomCancelPanel.Instance.Open();
        });
    }
    public void SetContent(string str)
    {
        Open(JsonValue);
        text.text = str;
    }
}
