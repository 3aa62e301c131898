/*
 * Edits one selected component from a popup. Open splits JsonValue into an id and a height, fills
 * the label and input, and asks ZFTools whether that id is a favourite. Sure and Delete each pass
 * one string to fnChangeTiJiaoXianAndDingXian and then close: Sure sends the height text after a
 * range check, and Delete sends "Delete". The favourite setter sends requests for the id parsed in
 * Open, so Open must run before the favourite button is clicked.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class HouseClickTiJiaoXian3DPanel : UIBase
{
    public Button closeBtn;
    public Text text;
    public Button sureBtn;
    public InputField heightInput;
    public Button delBtn;
    public Button favroiteBtn;
    //id 当前选择构件id
    private int id;
    public Sprite unFavrioutSprite, favrioutSprite;
    private Image favSprtie = null;
    private bool favrioutSate = false;
    /// <summary>
    /// Finds the favourite button's Image once and caches it, and returns null when there is no
    /// button.
    /// </summary>
    public Image ChangeFavrioutSprite
    {
        get
        {
            if (favroiteBtn == null)
            {
                return null;
            }
            else if (favSprtie == null)
            {
                favSprtie = favroiteBtn.GetComponent<Image>();
            }
            return favSprtie;
        }
    }
    public bool FavrioutState
    {
        get
        {
            return favrioutSate;
        }

        private set
        {
            // An unchanged value sends no request.
            if (value == favrioutSate)
            {
                return;
            }

            // The sprite changes only when the callback reports true, but favrioutSate is assigned
            // right after the request call, not inside the callback.
            ZFTools.SetFavrioutState(id, value, (n) =>
            {
                if (n == true)
                {
                    ChangeFavrioutSprite.sprite = value == true ? favrioutSprite : unFavrioutSprite;
                }
                else
                {
                    return;
                }
            });
            favrioutSate = value;
        }
    }

    public override void Init()
    {
        closeBtn.onClick.AddListener(() =>
        {
            Close();
        });

        delBtn.onClick.AddListener(() =>
        {
            CombineMethod("Delete");
            Close();
        });

        sureBtn.onClick.AddListener(() =>
        {
            ///值域判断
            if (ZFTools.JudgeInput(heightInput, 0, 9999999) == false)
            {
                return;
            }
            CombineMethod(heightInput.text);
            Close();
        });
        favroiteBtn.onClick.AddListener(() =>
        {
            FavrioutState = !FavrioutState;
        });
    }
    public override void Open(string str)
    {
        base.Open(str);
        Initialized();

        ZFTools.GetProductFavrioutState(id.ToString(), (n) =>
        {
            bool isFavorite = false;
            switch (n)
            {
                case ZFTools.FavroutType.isFavorite:
                    isFavorite = true;
                    break;
                case ZFTools.FavroutType.isNotFavorite:
                    isFavorite = false;
                    break;
                // On Error the callback returns before touching the sprite or favrioutSate, so
                // both keep their earlier values.
                case ZFTools.FavroutType.Error:
                    return;
                default:
                    break;
            }
            ChangeFavrioutSprite.sprite = isFavorite == true ? favrioutSprite : unFavrioutSprite;
            favrioutSate = isFavorite;
        });
    }


    private void Initialized()
    {
        IsPopup = true;
        UIBaseManger.AddPop(this);
        // JsonValue holds the id and the height joined by an underscore. For "12_300" the label
        // shows "12", id becomes 12 and the input shows "300".
        string[] strs = JsonValue.Split('_');
        text.text = strs[0];
        id = int.Parse(strs[0]);
        heightInput.text = strs[1];
    }

    void CombineMethod(string method)
    {
        CUserInterface.userInterface.fnChangeTiJiaoXianAndDingXian(method);
    }
}
