/*
 * Page-jump dialog. Open sets the page limit and the callback; the jump button passes the typed
 * page number and the close button passes -1.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class JumpPanel : UIView
{
	public Action<int> callback;
	
	public Button closeBtn;
	public InputField mInput;
	public Button jumpBtn;
	public Transform mTrans;

	private int maxCount = 0;
	
	public override void Init()
	{
		closeBtn.onClick.AddListener(() =>
		{
			Close();
			if (callback != null)
			{
				callback(-1);
			}
		});

		jumpBtn.onClick.AddListener(() =>
		{
			Close();
			// An empty input closes the dialog without calling back.
			if (string.IsNullOrEmpty(mInput.text)) return;
			if (callback != null)
			{
				callback(int.Parse(mInput.text));
			}
		});

		//组织输入特殊字符
		mInput.onValueChanged.AddListener ((n) => {
			// Clears the input after any change that is not a whole number from 1 to maxCount;
			// e.g. with maxCount 12, typing 13 shows a tip and clears it.
			int index = 0;
			if(int.TryParse(n,out index))
			{
				if(index > maxCount)
				{
					AlertGlobalTipPanel.Instance.ShowTipsMessgae("输入的页码超出范围",5);
					mInput.text = string.Empty;
				}
				if(index <= 0)
				{
					mInput.text = string.Empty;
				}
			}else
			{
				mInput.text = string.Empty;
			}
		});

	}

	public void Open(Action<int> callback,int maxCount)
	{
		base.Open ();
		mInput.text = string.Empty;
		this.maxCount = maxCount;
		this.callback = callback;
	}

	public void SetPosition(Vector3 pos)
	{
		mTrans.position = new Vector3(pos.x,pos.y,0);
	}
}
