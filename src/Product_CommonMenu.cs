/*
 * Unity component holding editable content for seven text blocks, each a string paired with a font
 * size that defaults to 50. It also has a boolean flag, and no methods that apply any of these
 * values.
 */
using UnityEngine;


public class Product_CommonMenu : MonoBehaviour
{
    //自定义1-文字内容
    public string text1Content = @"这是信息板块1的1";
    //自定义2-文字字体大小
    public int text1FontSize = 50;
    //自定义3-文字内容
    public string text2Content = @"这是信息板块1的2";
    //自定义4-文字字体大小
    public int text2FontSize = 50;
    //自定义5-文字内容
    public string text3Content = @"这是信息板块222";
    //自定义6-文字字体大小
    public int text3FontSize = 50;
    //自定义7-文字内容
    public string text4Content = @"这是信息板块333";
    //自定义8-文字字体大小
    public int text4FontSize = 50;
    //自定义9-文字内容
    public string text5Content = @"这是信息板块4";
    //自定义10-文字字体大小
    public int text5FontSize = 50;
    //自定义11-文字内容
    public string text6Content = @"这是信息板块5";
    //自定义12-文字字体大小
    public int text6FontSize = 50;
    //自定义13-文字内容
    public string text7Content = @"这是信息板块6";
    //自定义14-文字字体大小
    public int text7FontSize = 50;

    //判定消息候位--新增》
    public bool isNeedGetMessage = false;
}
