using UnityEngine;

/// <summary>
/// Component of the wall manager (CustomerUnityLauncherManagerNO.c11F1CWallManager): the program refers to it only as a field that the scene sets, and
/// calls none of its members.
/// </summary>
public class C11F1CWallManager : MonoBehaviour
{
}
