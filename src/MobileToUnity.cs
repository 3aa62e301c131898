using UnityEngine;
/// <summary>
/// app调用unity的方法
/// </summary>
public class MobileToUnity
{
    /// <summary>
    /// 画户
    /// </summary>
    public static void DrawHouse()
    {
        // Forwards the fixed command name "DrawHouse" through the shared user interface instance;
        // the receiver matches on this exact string.
        CUserInterface.userInterface.fnCommonFromIOS("DrawHouse");
    }
}
