using UnityEngine;

/// <summary>
/// Component of the 3D range (CustomerCANUnityLauncherManager.Ranges3D): the program refers to it only as a field that the scene sets, and
/// calls none of its members.
/// </summary>
public class Ranges3D : MonoBehaviour
{
}
