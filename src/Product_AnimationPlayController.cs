/*
 * Unity component with two animation flags, both false by default.
 */
using UnityEngine;
using UnityEngine.EventSystems;

//自定义
public class Product_AnimationPlayController : MonoBehaviour
{
    //窗帘播放专用
    public bool AnimationWillPlay = false;
    public bool AnimationWillPlayOpen = false;
}
