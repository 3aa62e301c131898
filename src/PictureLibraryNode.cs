/*
 * A selectable picture tile. Clicking its main button passes the tile's GameObject to CallBack.
 * Its select button flips State, swaps maskImage between the default and selected sprites, and
 * reports the new State through SelectCallBack.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class PictureLibraryNode : MonoBehaviour
{
    public Action<GameObject> CallBack;
    public Action<GameObject, bool> SelectCallBack;
    public int index; //全景图中的id
    public int type=0;
    public string guid; //用来给创建漫游 获取对应的guid
    public int cloudRenderID; //上传对应的id
    public string roomgGUid;//房间ID
    public string soltionGuid;
    public GameObject mask;
    public Image ImageShow;
    public Image maskImage;
    public Button button;
    public Button selectBtn;
    public Sprite defautSprite;
    public Sprite selectSprite;
    public string imagePath;
    public bool isMainImage = false;
    public GameObject panoalert;
    private bool state = false;
    /// <summary>
    /// The private setter returns early on an unchanged value, so the sprite changes only on a real
    /// flip.
    /// </summary>
    public bool State
    {
        get
        {
            return state;
        }

        private set
        {
            if(state == value)
            {
                return;
            }
            state = value;
            if(value == false)
            {
                maskImage.sprite = defautSprite;
            }
            else
            {
                maskImage.sprite = selectSprite;
            }
        }
    }
    /// <summary>
    /// Always clears the selection, so hiding the mask also deselects. When State is already false,
    /// maskImage keeps its current sprite, as at Start.
    /// </summary>
    public void SelectImageState(bool show)
    {
        mask.gameObject.SetActive(show);
        State= false;
    }
    /// <summary>
    /// The callbacks are read at click time, so ones assigned after Start still take effect.
    /// </summary>
    private void Start()
    {
        button.onClick.AddListener(() => {
            if (CallBack != null)
            {
                CallBack(this.gameObject);
            }
        });
        selectBtn.onClick.AddListener(() => {
            State = !State;
            if(SelectCallBack != null)
            {
                SelectCallBack(this.gameObject, State);
            }
        });
        SelectImageState(false);
    }
}
