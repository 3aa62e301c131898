using UnityEngine;

/// <summary>
/// Component of the cube effect (CustomerModeManager.teXiaoZhengFangTi): the program refers to it only as a field that the scene sets, and
/// calls none of its members.
/// </summary>
public class TeXiaoZhengFangTi : MonoBehaviour
{
}
