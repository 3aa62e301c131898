/*
 * Shows a message popup; SetContent opens it with its current JsonValue and sets the text, and the
 * confirm button closes it.
 */
using UnityEngine;
using UnityEngine.UI;

public class AiRoomTipsPanel : UIBase
{

    public Button sureBtn;

    public Text text;
    

    public override void Init()
    {
        sureBtn.onClick.AddListener(delegate
        {
            Close();
        });
    }

    public void SetContent(string msg)
    {
        base.Open(JsonValue);
        text.text = msg;
    }



}
