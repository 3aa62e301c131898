/*
 * Lets a customer pick an identity from a list of scene objects whose names are parsed as
 * integers, then sends that value to the server. OnClickGame highlights the clicked item and
 * stores its value in index. The confirm button stays disabled until a pick is made. On success it
 * stores the identity in ZFTools and opens PersonHomePanel. Open resets the selection, the button
 * and loginValue.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
public class CustomerIdentityPanel : UIView {
	/// <summary>
	/// 确定按钮
	/// </summary>
	public Button completeBtn;

	public Sprite selectSprite;
	public Sprite unSelectSprite;
	/// <summary>
	/// 身份选择
	/// </summary>
	public List<GameObject> initGame = new List<GameObject> ();

	GameObject tips;

	public class IdentityNode
	{
		public GameObject item;
		public Image mask;
		/// <summary>
		/// Parses the item's GameObject name, so a non-numeric name throws FormatException.
		/// </summary>
		public int Index
		{
			get { return int.Parse(item.name); }
		}
	}
	List<IdentityNode> node = new List<IdentityNode> ();
	int index = 0;

	/// <summary>
	/// 得到登陆状态，进行系统选择
	/// </summary>
	int loginValue = 0;


	public override void Init()
	{
		tips = transform.Find ("tip").gameObject;
		tips.SetActive (false);
		completeBtn.onClick.AddListener (() => {
			PCController.pcController.personIdentityType(index,(bool n, defaultAddData data)=>{
				if(n && data.IsOperationSuccess)
				{
					Close();

					ZFTools.SetCutomerIdentity(index);
					
					CustomerIdentity identity = (CustomerIdentity)index;
					
					UIManger.Instance.OpenPanel<PersonHomePanel>().Open();
					// A loginValue of 4 skips SetCivleOrOffice; otherwise Office passes 1 and any
					// other identity passes 0.
					if(loginValue != 4)
						UIManger.Instance.OpenPanel<PersonHomePanel>().SetCivleOrOffice(identity == CustomerIdentity.Office ? 1 : 0);
				}else
				{
					PCController.pcController.showAlertMessage(data.ErrorMessage,3);
					return;	
				}
			});
		});


		for(int i=0;i<initGame.Count;i++)
		{
			IdentityNode identityNode = new IdentityNode();
			Image image = initGame[i].transform.Find("Mask").GetComponent<Image>();
			image.sprite = unSelectSprite;
			identityNode.item = initGame[i];
			identityNode.mask = image;
			node.Add(identityNode);
			EventTriggerListener.Get(initGame[i]).onClick += OnClickGame;
		}

	}
	/// <summary>
	/// 设置登陆状态的传值
	/// </summary>
	/// <param name="loginValue">Login value.</param>
	public void SetLogingState(int loginValue)
	{
		this.loginValue = loginValue;
	}

	void OnClickGame(GameObject go)
	{
		int identityValus = int.Parse (go.name);
		// The value 10 shows the tip object; any other value hides it.
		if (identityValus == 10) {
			tips.gameObject.SetActive(true);
		}else
			tips.SetActive(false);
		foreach(IdentityNode identityNode in node)
		{
			if(identityNode.Index == identityValus)
			{
				// Clicking the current choice again keeps it selected, and every other mask goes
				// back to unselected.
				if(index != identityValus)
				{
					identityNode.mask.sprite = selectSprite;
					completeBtn.interactable = true;
					index = identityValus;
				}
			}else
			{
				identityNode.mask.sprite = unSelectSprite;
			}
		}
	}


	/// <summary>
	/// Open this instance.
	/// </summary>
	public override void Open()
	{
		base.Open ();
		index = 0;
		loginValue = 0;
		for(int i=0; i<node.Count;i++)
		{
			node[i].mask.sprite = unSelectSprite;
		}
		completeBtn.interactable = false;
	}
}
