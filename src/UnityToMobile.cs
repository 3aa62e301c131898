using UnityEngine;

/// <summary>
/// unity向app发信号
/// </summary>
public class UnityToMobile
{
    /// <summary>
    /// 墙体绘制完成之后调用
    /// </summary>
    /// <param name="str"></param>
    public static void _UserDrawPointAddedNewRoom(string str)
    {
        // Logs only; nothing is sent to the app yet.
        Debug.Log("画完了");
    }

}
