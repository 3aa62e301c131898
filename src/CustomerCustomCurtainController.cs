/*
 * Unity component keeping per-curtain state: two curtain GameObjects, serialized curtain model
 * data that starts null, two flags that default to false and a parent id of 0.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;




//新框架
using ZenFulcrum.EmbeddedBrowser;
/// <summary>
/// 用于定制窗帘【布艺】
/// </summary>

//自定义
public class CustomerCustomCurtainController : MonoBehaviour
{
    //窗帘的用到的网格
    public GameObject circle_CurtainGO_NO;

    //窗帘收缩管理用到的Manager
    public GameObject circle_CurtainGO;

    public bool AlreadyMadCurtains = false;

    public CurtainModelSerialization C0f2uselessCurtainModelSerialization = null;

    public bool NeedInitCurtains = false;

    public int parentId = 0;
}
