/*
 * Extension method that sets a Button's Image sprite to the sprite of that name loaded from
 * Resources.
 */
using UnityEngine;
using UnityEngine.UI;

public static class TopButton
{
    public static void setImg(this Button button, string imagePath)
    {
        button.GetComponent<Image>().sprite = LoadSprite(imagePath);
    }

    static private Sprite LoadSprite(string name)
    {
        return Resources.Load<Sprite>(name);
    }
}
