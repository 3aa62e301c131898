/*
 * Unity component holding three GameObject references, and no methods.
 */
using UnityEngine;



//自定义模块的监听器
public class CustomerListener : MonoBehaviour
{
    public GameObject C3F0JiaJuCeliang_WallSprite;
    public GameObject C11F1IntoForShape;
    public GameObject C3F0JiaJuCeliang_LineSprite;
}
