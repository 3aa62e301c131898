using UnityEngine;


//自定义类变量
public class CustomerShareGlobalManager : MonoBehaviour
{
    //获取相机和光源数据Json字符串
    public string ApiObjectKey;
    //API String.Json
    public CameraLightColor myCameraLight;

    /// <summary>
    /// Field names use non-ASCII identifiers, which C# allows. Reference them with the exact same
    /// characters.
    /// </summary>
    public GameObject 镜头, 灯光;

    //获取3D效果图渲染图
    public GameObject RenderingObject;

    //在LantaviaManager 中 实例化主人公物体
    public GameObject placePoint;
    /// <summary>
    /// Null until assigned. placePoint above is also null by default.
    /// </summary>
    public GameObject HeroPeople;

    //保存ShareGlobalManager的code值 为Push或者Pull
    public string value;

    //自定义云渲染元素
    public string YunRenderingWaterImageUrl = null;

    //自定义3D界面的墙高度
    public float heightMessage;
}
