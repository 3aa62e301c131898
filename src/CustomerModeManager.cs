/*
 * Unity component holding a TeXiaoZhengFangTi, a TeXiaoYuanFangTi and a TeXiaoZhengFangTi_Curved
 * reference.
 */
using UnityEngine;
using UnityEngine.UI;

//自定义
public class CustomerModeManager : MonoBehaviour
{
    public TeXiaoZhengFangTi teXiaoZhengFangTi;
    public TeXiaoYuanFangTi teXiaoYuanFangTi;
    public TeXiaoZhengFangTi_Curved teXiaoZhengFangTi_Curved;
}
