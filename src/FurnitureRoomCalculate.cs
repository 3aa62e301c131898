using UnityEngine;

/// <summary>
/// Component of the furniture/room calculation (CustomerUnityLauncherManager.furnitureRoomCalculate): the program refers to it only as a field that the scene sets, and
/// calls none of its members.
/// </summary>
public class FurnitureRoomCalculate : MonoBehaviour
{
}
