/*
 * Drives the mode for drawing ceiling partitions. A toggle switches drawing on and off in the
 * host. Complete finalizes the partition, and close exits drawing, confirming the loss first when
 * UnityToPC reports tips should be shown. Every way back ends in BackToPanel, which reopens the
 * menu and top windows, closes popup panels and hides this one.
 */
using LitJson;
using UnityEngine.Events;
using UnityEngine.UI;

public class ClickDrawCeilPanel : UIBase
{
    public Button closeBtn;
    public Toggle drawToggle;
    public Button completeBtn;

    private bool drawState;

    public bool DrawState
    {
        get { return drawState; }
        set
        {
            // Returning early on an unchanged value avoids rewriting the toggle from inside its
            // own change listener.
            if (drawState == value)
            {
                return;
            }

            drawToggle.isOn = value;
            drawState = value;
        }
    }
    public override void Init()
    {
        closeBtn.onClick.AddListener(() =>
        {
            // The exit request is sent before the confirmation, so it happens even if the user
            // then cancels the dialog.
            CUserInterface.userInterface.fnExitCeilingDrawRequest();

            if (UnityToPC.unityToPC.IsShowTips)
            {
                UIBaseManger.GetWindow<DrawMessageTipsPanel>().Open("返回之后您本次画的吊顶区域就会删除", CallBack);
            }
            else
            {
				CUserInterface.userInterface.fnExitCeilingPartitionDelete();
				CUserInterface.userInterface.fnCompleteDrawCeilingPartition();

				BackToPanel();
				//正常的返回吊顶模块的面板
            }
        });

		drawToggle.onValueChanged.AddListener((bool n) =>
        {
            DrawState = n;
			// The host receives lowercase "true" or "false".
			CUserInterface.userInterface.fnBeginOrEndDrawCeilingPartition(n.ToString().ToLower());
		});

        completeBtn.onClick.AddListener(() =>
        {
            CUserInterface.userInterface.fnCompleteDrawCeilingPartition();
            BackToPanel();
        });
    }

    /// <summary>
    /// Runs only on a positive answer from the tips dialog, and then repeats the non-tip close
    /// path: delete, complete, return.
    /// </summary>
    private void CallBack(bool state)
    {
        if (state)
        {
            CUserInterface.userInterface.fnExitCeilingPartitionDelete();
            CUserInterface.userInterface.fnCompleteDrawCeilingPartition();
            BackToPanel();
        }
    }

    private void BackToPanel()
    {
        UIBaseManger.GetWindow<MenuListManger>().Open(string.Empty);
        UIBaseManger.GetWindow<TopOpratePanel>().Open(string.Empty);
        UIBaseManger.ClosePopPanel();
        Close();
    }
}
