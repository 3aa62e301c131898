using UnityEngine;
using UnityEngine.EventSystems;
using Fendevex.Plugins.Loom.Models;
using Fendevex.Plugins.Loom.Services;
using Fendevex.Plugins.Loom;
using LantaviaUnityShare.Parse.Models;
using LantaviaUnityShare;

using LantaviaUnityShare.Parse;
//自定义
public class Product_AnimationPlayController : MonoBehaviour
{
    //窗帘播放专用
    public bool AnimationWillPlay = false;
    /// <summary>
    /// Separate from AnimationWillPlay. Both start false and are set independently.
    /// </summary>
    public bool AnimationWillPlayOpen = false;
}
