using UnityEngine;

/// <summary>
/// Component of the room-moving UI (CustomerUnityLauncherManager, CustomerUnityLauncherManagerNO, CustomerDeleteAllData): the program refers to it only as a field that the scene sets, and
/// calls none of its members.
/// </summary>
public class UIMoveRooms : MonoBehaviour
{
}
