/*
 * Turns a pagination button into a click target. A numbered page asks PageContentManger to
 * highlight it, while the "..." entry shows its mask and opens JumpPanel at the mouse. JumpPanel's
 * callback then either hides the mask again or jumps to the chosen page.
 */
using UnityEngine;
using UnityEngine.UI;
using System;


public class UIPage : MonoBehaviour
{
    private Image image;
    private Text text;

    /// <summary>
    /// Finds the Image on the child named "Mask" on first use and caches it.
    /// </summary>
    public Image GetImage
    {
        get
        {
            if (image == null)
            {
                image = transform.Find("Mask").GetComponent<Image>();
            }
            return image;
        }


        private set { image = value; }
    }
    public Text GetText
    {
        get
        {
            if (text == null)
            {
                text = transform.Find("Text").GetComponent<Text>();
            }
            return text;
        }

        set
        {
            text = value;
        }
    }
    UIPage currentGame;
    void Start()
    {
        EventTriggerListener.Get(this.gameObject).onClick = ClickBack;
    }


    /// <summary>
    /// Reads the label from the second child, so child order matters here, while GetText finds the
    /// "Text" child by name.
    /// </summary>
    void ClickBack(GameObject go)
    {
        string number = transform.GetChild(1).GetComponent<Text>().text;
        UIPage uiStyle = PageContentManger.Instance.FindUIPageWithText(number);
        currentGame= uiStyle;
        if (number.Equals("..."))
        {
            GetImage.gameObject.SetActive(true);
            UIManger.Instance.OpenPanel<JumpPanel>().SetPosition(Input.mousePosition);
            UIManger.Instance.OpenPanel<JumpPanel>().Open(callback, PageContentManger.Instance.maxPageIndex);
            return;
        }
        if (uiStyle)
        {
            PageContentManger.Instance.ActivatUIPageImage(gameObject);
        }
    }
    /// <summary>
    /// Handles the JumpPanel result: an index of zero or less counts as cancel and hides the mask
    /// on the page found for "...", and a positive index goes to UpdateJumpNumber as text.
    /// </summary>
    void callback(int index)
    {
        if (index <= 0)
        {
            currentGame.GetImage.gameObject.SetActive(false);
        }
        else
        {
            PageContentManger.Instance.UpdateJumpNumber(index.ToString());
        }
    }
}
