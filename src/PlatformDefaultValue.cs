using UnityEngine;

//平台初始化设置值

public class PlatformDefaultValue : MonoBehaviour
{

    //WebGL 端 绘制的界面上的 墙体距离下的标签高度
    [HideInInspector]
    public static int wallLabelHeight = 22;



    //WebGL 端 墙体距离下的标签 字体颜色
    [HideInInspector]
    public static Color wallLabelFontColor = Color.black;

    //WebGL 端 墙体距离下的标签 字体大小
    [HideInInspector]
    public static int wallLabelFontSize = 15;


    //再墙体上选中时 距离标签的字体颜色
    [HideInInspector]
    public static Color wallLabelSelectedFontColor = new Color(106 / 255.0f, 198 / 255.0f, 26 / 255.0f);

    //WebGL 端 墙体距离下的标签 字体颜色
    [HideInInspector]
    public static Color wallLabelDefaultFontColor = Color.black;

    //再墙体上选中时 距离标签的字体大小
    [HideInInspector]
    public static int wallLabelSelectedFontSize = 16;




    //WebGL 端 墙体上的控制点 大小
    [HideInInspector]
    public static int pointSize = 22;

    //WebGL 端 墙体上的控制点 大小
    [HideInInspector]
    public static int pointBoxSize = 22;

    //在墙体上选中时 墙体上的控制点 大小
    [HideInInspector]
    public static int pointSelectedSize = 44;

    //在墙体上选中时 墙体上的控制点 大小
    [HideInInspector]
    public static int pointSelectedBoxSize = 44;


    //在墙体上选中时 删除墙体图片 大小
    [HideInInspector]
    public static int closeBtnWidth = 62;

    //在墙体上选中时 删除墙体图片 大小
    [HideInInspector]
    public static int closeBtnHeight = 37;

    //在墙体上选中时 删除墙体图片 大小
    [HideInInspector]
    public static int closeBtnBoxWidth = 62;

    //在墙体上选中时 删除墙体图片 大小
    [HideInInspector]
    public static int closeBtnBoxHeight = 37;


    /// <summary>
    /// Not read by the code shown here.
    /// </summary>
    [HideInInspector]
    public static int wallSelectAlertAlphaNum = 100;




    void Start()
    {
    }

}
