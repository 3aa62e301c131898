using UnityEngine;

/// <summary>
/// Component of the free-draw backup manager (CustomerCANUnityLauncherManager.freeDrawBeifen_Manager): the program refers to it only as a field that the scene sets, and
/// calls none of its members.
/// </summary>
public class FreeDrawBeifen_Manager : MonoBehaviour
{
}
