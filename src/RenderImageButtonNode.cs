using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// List item that reports its index to its owner: the main button calls CallBack(index), and the
/// check button flips State and calls SelectCallBack(index, State). Start wires both and hides the
/// check image, so selection shows only after SelectImageState(true).
/// </summary>
public class RenderImageButtonNode : MonoBehaviour
{
    /// <summary>
    /// Both callbacks are optional; null callbacks are skipped, so an unassigned owner makes clicks
    /// harmless.
    /// </summary>
    public Action<int> CallBack;

    public Action<int, bool> SelectCallBack;
    /// <summary>
    /// Identifier passed back in every callback; the owner must set it, as nothing here assigns it.
    /// </summary>
    public int index;

    public GameObject item;

    public Image ImageShow;

    public Button button;

    public Button selectBtn;

    public Image selectImage;

    public Text timerText;

    public Text nameText;

    public Sprite defautSprite;            //默认状态图片

    public Sprite selectSprite;            //选择状态图片

    public GameObject panoalert;           //用户信息弹窗

    private bool state;
    /// <summary>
    /// Writable only inside the class, via the check button. The setter returns early when the
    /// value is unchanged; otherwise it swaps selectImage to selectSprite when true and
    /// defautSprite when false.
    /// </summary>
    public bool State
    {
        get { return state; }
        private set
        {
            if (state == value)
            {
                return;
            }
            state = value;
            if (!value)
            {
                selectImage.sprite = defautSprite;
            }
            else
            {
                selectImage.sprite = selectSprite;
            }
        }
    }
    /// <summary>
    /// 修改check选择框的Active状态
    /// </summary>
    /// <param name="flag"></param>
    public void SelectImageState(bool show)
    {
        // Only shows or hides the check image; it does not change State, so a hidden item can
        // still hold true.
        selectImage.gameObject.SetActive(show);
    }

    void Start()
    {
        // item is overwritten with this node's own GameObject at Start, replacing any value
        // assigned in the Inspector.
        item = transform.gameObject;
        button.onClick.AddListener(() =>
        {
            if (CallBack != null)
            {
                CallBack.Invoke(index);
            }
        });
        selectBtn.onClick.AddListener(() =>
        {
            State = !State;
            if (SelectCallBack != null)
            {
                SelectCallBack.Invoke(index, State);
            }
        });
        SelectImageState(false);
    }
}
