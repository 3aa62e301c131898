using UnityEngine;

/// <summary>
/// Component of the light manager (CustomerCANUnityLauncherManager.LigthManager): the program refers to it only as a field that the scene sets, and
/// calls none of its members.
/// </summary>
public class LigthManager : MonoBehaviour
{
}
