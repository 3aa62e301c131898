/*
 * Drives the look of one left-menu entry. selectState switches which child images show and sets
 * the label text to white or black. Level recolours the entry's own background and picks the
 * sprite for the image field. The children named "Image" and "Image1" are looked up by name on
 * each call, so renaming them in the prefab makes these members throw a null reference.
 */
using UnityEngine;
using UnityEngine.UI;

public class LeftMenuCtor : MonoBehaviour
{
	private bool state;

	private bool level;

	public Sprite spriteYes;

	public Sprite spriteNo;

	public Image topLevelMask;

	public Image twoLevelSelect;

	public Sprite twoDefaultSprite;

	public Sprite twoSelectSprite;

	public Image image;

	public Image noImage;

	public ClientMeunData data;

	public bool selectState
	{
		get
		{
			return this.state;
		}
		set
		{
			if (value)
			{
				base.transform.Find("Image").gameObject.SetActive(false);
				base.GetComponentInChildren<Text>().color = new Color(1f, 1f, 1f, 1f);
				this.image.gameObject.SetActive(true);
				if (this.noImage != null)
				{
					// Image1 is toggled only when noImage is assigned, but Close hides it whether
					// or not noImage is set.
					base.transform.Find("Image1").gameObject.SetActive(true);
				}
			}
			else
			{
				base.transform.Find("Image").gameObject.SetActive(true);
				base.GetComponentInChildren<Text>().color = new Color(0f, 0f, 0f, 1f);
				this.image.gameObject.SetActive(false);
				if (this.noImage != null)
				{
					base.transform.Find("Image1").gameObject.SetActive(false);
				}
			}
			this.state = value;
		}
	}

	public bool Level
	{
		get
		{
			return this.level;
		}
		set
		{
			if (value)
			{
				base.GetComponent<Image>().color = Color.white;
				this.image.sprite = this.twoSelectSprite;
			}
			else
			{
				// The background becomes a light grey of 245/255 on each channel, against plain
				// white for the selected level.
				base.GetComponent<Image>().color = new Color(0.9607843f, 0.9607843f, 0.9607843f, 1f);
				this.image.sprite = this.twoDefaultSprite;
			}
		}
	}

	public void Close()
	{
		base.transform.Find("Image").gameObject.SetActive(false);
		base.transform.Find("Image1").gameObject.SetActive(false);
	}
}
