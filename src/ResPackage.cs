using UnityEngine;

/// <summary>
/// Component of the resource package (CustomerUnityLauncherManager.resPackage): the program refers to it only as a field that the scene sets, and
/// calls none of its members.
/// </summary>
public class ResPackage : MonoBehaviour
{
}
