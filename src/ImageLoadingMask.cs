/*
 * Loops a frame animation on this object's Image and manages the parent's RawImage: enabling
 * clears the parent's texture, and disabling re-enables the parent RawImage.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 图片加载完成动画
/// </summary>

[RequireComponent(typeof(Image))]
public class ImageLoadingMask : MonoBehaviour
{
    /// <summary>
    /// 动画素材集合
    /// </summary>
    public Sprite[] sprite;
    //序列图特效组件
    Image tipImage;

    int spriteLength;
    //动画播放速度
    public float animSpeed = 10f;
    void Awake()
    {
        Init();
    }

    private void Init()
    {
        tipImage = this.transform.GetComponent<Image>();
        spriteLength = sprite.Length;
        tipImage.sprite = sprite[0];     //默认序列图第一帧
    }

    void FixedUpdate()
    {
        // The frame follows elapsed time. With animSpeed 10 and 4 sprites, a Time.time of 1.25
        // gives 12 % 4, which is frame 0.
        int index = (int)(Time.time * animSpeed) % spriteLength;
        //注意序列图的加载方法：只需不断更改Image组件中的sprite值即可，不能使用精灵的方法！！！
        tipImage.sprite = sprite[index];

    }

    void OnEnable()
    {
        Init();
        this.transform.parent.GetComponent<RawImage>().texture = null;
    }

    void OnDisable()
    {
        this.transform.parent.GetComponent<RawImage>().enabled = true;
    }
}
