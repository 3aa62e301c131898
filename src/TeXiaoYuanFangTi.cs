using UnityEngine;

/// <summary>
/// Component of the round-box effect (CustomerModeManager.teXiaoYuanFangTi): the program refers to it only as a field that the scene sets, and
/// calls none of its members.
/// </summary>
public class TeXiaoYuanFangTi : MonoBehaviour
{
}
