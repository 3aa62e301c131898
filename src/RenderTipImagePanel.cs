/*
 * A panel holding a sprite set, a speed and an image; Init only caches the sprite count.
 */
using UnityEngine;
using UnityEngine.UI;
public class RenderTipImagePanel : UIBase {
	public float animSpeed=10.0f;
	public Sprite[] sprite;// 图片集
	public Image tipImage;
	private int spriteLength;

	public override void Init(){
		spriteLength = sprite.Length;
	}

	public override void Open (string str)
	{
		base.Open (str);
	}

	public override void Update ()
	{
	}
}
