/*
 * Shows a message with two, one or no buttons and reports the click as a bool through one
 * callback, then closes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System;



public class PersonAlertPanel : UIView
{
	public Text text;
	
	public Button cancleBtn;
	public Button sureBtn;
	public Button sureBtn2;
	
	/// <summary>
	/// Set by alertMessage; while it is null, clicks do nothing and the panel stays open.
	/// </summary>
	public Action<bool> CallBack;
	
	
	public override void Init() {
		this.cancleBtn.onClick.AddListener(delegate() {
			
			if(CallBack!=null)
			{
				CallBack(false);
				Close();
			}
			
			
		});
		
		this.sureBtn.onClick.AddListener(delegate() {
			
			if(CallBack!=null)
			{
				CallBack(true);
				Close();
			}
			
		});
		
		// Lone-button variant, which answers true like sureBtn.
		this.sureBtn2.onClick.AddListener(delegate() {
			
		    if(CallBack!=null)
		    {
		        CallBack(true);
		        Close();
		    }
		    
		});
		
		
	}
	
	public void alertMessage(string titleValue,string cancleBtnTitle,string sureBtnTitle,Action<bool> callback) {
		
		Open ();
		// A non-empty cancel title picks two buttons (for example cancel "No", sure "Yes");
		// otherwise a sure title alone shows only sureBtn2.
		if(!string.IsNullOrEmpty(cancleBtnTitle))
		{
		    this.cancleBtn.GetComponentInChildren<Text>().text = cancleBtnTitle;
		    this.sureBtn.GetComponentInChildren<Text>().text = sureBtnTitle;
		    
		    this.cancleBtn.gameObject.SetActive(true);
		    this.sureBtn.gameObject.SetActive(true);
		    this.sureBtn2.gameObject.SetActive(false);
		}else if(!string.IsNullOrEmpty(sureBtnTitle)){
		  
		    this.sureBtn2.GetComponentInChildren<Text>().text = sureBtnTitle;
		    this.cancleBtn.gameObject.SetActive(false);
		    this.sureBtn.gameObject.SetActive(false);
		    this.sureBtn2.gameObject.SetActive(true);
		}else{
		    this.cancleBtn.gameObject.SetActive(false);
		    this.sureBtn.gameObject.SetActive(false);
		    this.sureBtn2.gameObject.SetActive(false);
		}
		this.text.text = titleValue;
		// Replaces any earlier callback, so only the latest caller gets the answer.
		CallBack = callback;
		
	}
	
}
