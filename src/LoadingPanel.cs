/*
 * Shows one persistent loading overlay with an animated tip image, an optional progress slider and
 * two kinds of cancel button. The first instance to wake becomes the static loadingPanel and wires
 * the 3D cancel button once; any later copy destroys itself. The plain openLoading overloads show
 * cancel3dBtn only when ZFTools.IsCurrentScene(1) holds and ShowCancle or BackTo2D is set. The
 * overload with a callback shows CancelButton, asks for confirmation, then lets the callback
 * refuse. closeLoading hides the panels, resets the slider and clears both flags.
 */
using Assets.Script.PCScript.Ace;
using System;
using UnityEngine;
using UnityEngine.UI;

public class LoadingPanel : MonoBehaviour
{
	/// <summary>
	/// The cancel callback returns this: a true Result lets the overlay close, and false keeps it
	/// open and shows CanotCancellReason as a toast.
	/// </summary>
	public class CancelResult
	{
		public bool Result
		{
			get;
			set;
		}

		public string CanotCancellReason
		{
			get;
			set;
		}
	}

	[HideInInspector]
	public static LoadingPanel loadingPanel;

	public Text titleMsg;

	public Text cancelButtonText;

	public Button cancel3dBtn;

	public float animSpeed = 10f;

	public Slider slider;

	private Button mCancelButton;

	private GameObject mLodingPangelGameObject;

	public Sprite[] sprite;

	public Image tipImage;

	private int spriteLength;

	public bool ShowCancle
	{
		get;
		set;
	}

	public bool BackTo2D
	{
		get;
		set;
	}

	private void OnEnable()
	{
		// CheckInit does nothing more for the registered instance, and every re-enable also
		// empties the slider.
		this.CheckInit();
		this.slider.value = 0f;
	}

	private void Awake()
	{
		this.CheckInit();
	}

	private void CheckInit()
	{
		if (LoadingPanel.loadingPanel == null)
		{
			LoadingPanel.loadingPanel = this;
			this.Init();
		}
		else if (LoadingPanel.loadingPanel != this)
		{
			Debug.LogWarning("There is already an instance of FingerGestures created (" + LoadingPanel.loadingPanel.name + "). Destroying new one.");
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}

	private void Init()
	{
		this.mLodingPangelGameObject = base.transform.GetChild(0).gameObject;
		this.mCancelButton = base.transform.Find("CancelButton").gameObject.GetComponent<Button>();
		// Cached for the modulo in FixedUpdate, so the sprite array must not be empty.
		this.spriteLength = this.sprite.Length;
		this.slider.gameObject.SetActive(false);
		this.cancel3dBtn.onClick.AddListener(delegate
		{
			// Both flags may be set at once, in which case the cancel request and the return
			// dialog both run.
			if (this.ShowCancle)
			{
				CUserInterface.userInterface.fncancelReturn2DEmpty3DResource();
				this.titleMsg.text = "正在取消,请稍后";
			}
			if (this.BackTo2D)
			{
				GlobalAlterPanel.Instance.Open("是否退回到我的界面", "取消", "确定", new Action<bool>(this.CallBack));
			}
		});
	}

	private void CallBack(bool state)
	{
		if (state)
		{
			PCController.saveStatus = (int)SaveType.FastSave;
			PCController.backExitDesign = true;
			CUserInterface.userInterface.fnClearCurrentProgramData("QuitUnity");
		}
	}

	private void Start()
	{
		this.InitControlsStatus();
		// Start runs after Awake, so the panel references used by InitControlsStatus are already
		// set. The object is then kept across scene loads.
		UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
	}

	private void InitControlsStatus()
	{
		this.mLodingPangelGameObject.SetActive(false);
		this.mCancelButton.gameObject.SetActive(false);
		this.mCancelButton.onClick.RemoveAllListeners();
		this.cancel3dBtn.gameObject.SetActive(false);
	}

	public void openLoading(string loadingText, string cancelButtonText, string confirmCancelText, Func<LoadingPanel.CancelResult> cancelCallback = null)
	{
		this.titleMsg.text = loadingText;
		this.cancelButtonText.text = cancelButtonText;
		this.mCancelButton.interactable = true;
		this.mLodingPangelGameObject.SetActive(true);
		this.mCancelButton.gameObject.SetActive(true);
		// Old listeners are removed first so that repeated opens do not stack several cancel
		// handlers on the button.
		this.mCancelButton.onClick.RemoveAllListeners();
		this.mCancelButton.onClick.AddListener(delegate
		{
			if (this.Confirm(confirmCancelText, "取消确认"))
			{
				// The suffix and the disabled button mark a cancel in progress; both are restored
				// below if the callback refuses.
				this.cancelButtonText.text = cancelButtonText + "...";
				this.mCancelButton.interactable = false;
				if (cancelCallback == null)
				{
					this.closeLoading();
				}
				else
				{
					LoadingPanel.CancelResult cancelResult = cancelCallback();
					if (cancelResult.Result)
					{
						this.closeLoading();
					}
					else
					{
						this.mCancelButton.interactable = true;
						this.cancelButtonText.text = cancelButtonText;
						this.ShortToast(cancelResult.CanotCancellReason);
					}
				}
			}
		});
	}

	public void openLoading()
	{
		string text = "正在保存,请稍后";
		this.openLoading(text);
	}

	public void openLoading(string msg)
	{
		this.mLodingPangelGameObject.SetActive(true);
		this.mCancelButton.gameObject.SetActive(false);
		if (ZFTools.IsCurrentScene(1) && (this.ShowCancle || this.BackTo2D))
		{
			this.cancel3dBtn.gameObject.SetActive(true);
			this.cancel3dBtn.GetComponentInChildren<Text>().text = "取消";
		}
		// While ShowCancle is set, the caller's message is replaced by the fixed enter-3D text.
		this.titleMsg.text = ((!this.ShowCancle) ? msg : "正在进入3d...");
	}

	public void ShowProgress(string value)
	{
		this.slider.gameObject.SetActive(true);
		// The value is an integer percentage; "45" gives 0.45. Text that is not an integer makes
		// int.Parse throw.
		this.slider.value = (float)int.Parse(value) / 100f;
	}

	public void closeLoading()
	{
		this.mLodingPangelGameObject.SetActive(false);
		this.mCancelButton.gameObject.SetActive(false);
		this.mCancelButton.onClick.RemoveAllListeners();
		// The flags are cleared only when the 3D button was actually showing.
		if (this.cancel3dBtn.gameObject.activeSelf && (this.ShowCancle || this.BackTo2D))
		{
			this.cancel3dBtn.gameObject.SetActive(false);
			this.ShowCancle = false;
			this.BackTo2D = false;
		}
		this.slider.value = 0f;
		this.slider.gameObject.SetActive(false);
	}

	private void FixedUpdate()
	{
		if (this.mLodingPangelGameObject.activeSelf)
		{
			// The frame index comes from elapsed time rather than from a call count, e.g.
			// Time.time 2.35 at speed 10 gives 23, and with 8 sprites 23 % 8 = 7.
			int num = (int)(Time.time * this.animSpeed) % this.spriteLength;
			this.tipImage.sprite = this.sprite[num];
		}
	}
}
