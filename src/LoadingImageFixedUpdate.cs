/*
 * Swaps the tip image's sprite by elapsed time at ten per second: at Time.time 2.35 with 8
 * sprites, the index is 23 % 8 = 7.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadingImageFixedUpdate : MonoBehaviour
{
    int spriteLength;
    private float animSpeed = 10;
    public Sprite[] sprite;

    public Image tipImage;

	void FixedUpdate ()
    {
        if(this.gameObject.activeSelf)
        {
            if (sprite.Length > 0)
            {
                int index = (int)(Time.time * animSpeed) % sprite.Length;
                tipImage.sprite = sprite[index];
            }
        }		
	}
}
