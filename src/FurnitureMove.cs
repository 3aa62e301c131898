using UnityEngine;

/// <summary>
/// Component of the furniture being moved (CustomerUnityLauncherManagerNO.currentFurnitureMove): the program refers to it only as a field that the scene sets, and
/// calls none of its members.
/// </summary>
public class FurnitureMove : MonoBehaviour
{
}
