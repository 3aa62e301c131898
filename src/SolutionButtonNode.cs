/*
 * Holds one list entry with a main button and a toggled selection button, both reporting this
 * entry's index. Clicking the main button calls CallBack with the index. Clicking the selection
 * button flips State, which swaps the selection sprite, then calls SelectCallBack with the index
 * and the new state.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SolutionButtonNode : MonoBehaviour
{
    public Action<int> CallBack;
    public Action<int,bool> SelectCallBack;//选择

    public int index;
    public GameObject item;
    public  Image  ImageShow;
    public Button button;
    public Button selectBtn;
    public Image selectImage;
    public Text timerText;
    public Text nameText;
    public Text rangeText;

    public Sprite defautSprite;
    public Sprite selectSprite;

    /// <summary>
    /// The setter returns early when the value does not change, so the sprite changes only on a
    /// real toggle.
    /// </summary>
    public bool State{ 
        get{ return state; }
        private set{ 
            if (state == value) {
                return;
            }
            state = value;
            if (!value) {
                selectImage.sprite = defautSprite;
            } else {
                selectImage.sprite = selectSprite;
            }
        }
    }

    //设置选择按钮状态
    public void SelectImageState (bool show)
    {
        selectImage.gameObject.SetActive (show);
        State = false;
    }

    bool state = false;

   
    void Start ()
    {
        item = transform.gameObject;
        button.onClick.AddListener (() => {
            if (CallBack != null) {
                CallBack (index);
            }
        });

        selectBtn.onClick.AddListener (() => {
            State = !State;
            if(SelectCallBack != null){
                SelectCallBack (index, State);
            }
        });

        // Entries start with the selection image hidden and unselected.
        SelectImageState (false);
    }

}
