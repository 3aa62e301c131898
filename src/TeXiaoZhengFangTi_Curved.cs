using UnityEngine;

/// <summary>
/// Component of the curved cube effect (CustomerModeManager.teXiaoZhengFangTi_Curved): the program refers to it only as a field that the scene sets, and
/// calls none of its members.
/// </summary>
public class TeXiaoZhengFangTi_Curved : MonoBehaviour
{
}
