using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The picture that follows the pointer while a product is dragged from a list into the house.
/// Drops into the house are announced through OnDragEnd with the product ID.
/// </summary>
public class DragImage : MonoBehaviour
{
    public static DragImage Instance { get; private set; }

    public event Action<int> OnDragEnd;

    public Image image;

    void Awake()
    {
        Instance = this;
        image.gameObject.SetActive(false);
    }

    public void Begin(Sprite sprite, Vector2 position)
    {
        image.sprite = sprite;
        image.transform.position = position;
        image.transform.SetAsLastSibling();
        image.gameObject.SetActive(true);
    }

    public void Move(Vector2 position)
    {
        image.transform.position = position;
    }

    /// <summary>
    /// Hides the picture; a drop into the house (dropped) raises OnDragEnd with id.
    /// </summary>
    public void End(int id, bool dropped)
    {
        image.gameObject.SetActive(false);
        if (dropped && OnDragEnd != null)
        {
            OnDragEnd(id);
        }
    }
}
