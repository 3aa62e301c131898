/*
 * Landing panel whose two buttons each close it and open either RegisterPanel or LoginPanel
 * through UIManger; both buttons are found by path under the Bttom child.
 */
using UnityEngine;
using UnityEngine.UI;

public class HomePanel : UIView {

	/// <summary>
	/// The register button.
	/// </summary>
	private Button registerBtn;
	/// <summary>
	/// The log in button.
	/// </summary>
	private Button LoginBtn;
	
	
	public override void Init()
	{

		// Transform.Find returns null for a missing path, so GetComponent would throw here.
		registerBtn = transform.Find ("Bttom/RegisterBtn").GetComponent<Button> ();
		registerBtn.onClick.AddListener (() => {
			Close ();
			UIManger.Instance.OpenPanel<RegisterPanel>().Open();
		});

		LoginBtn = transform.Find ("Bttom/LoginBtn").GetComponent<Button> ();
		LoginBtn.onClick.AddListener (() => {
			Close ();
			UIManger.Instance.OpenPanel<LoginPanel>().Open();
		});
	}



}
