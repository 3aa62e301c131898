using UnityEngine;

/// <summary>
/// Component of the skirting-board drawing manager (CustomerUnityLauncherManager.c1F2CDrawbaseboardManager): the program refers to it only as a field that the scene sets, and
/// calls none of its members.
/// </summary>
public class C1F2CDrawbaseboardManager : MonoBehaviour
{
}
