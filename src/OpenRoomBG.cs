using UnityEngine;

/// <summary>
/// Component of the room background opener (CustomerCANUnityLauncherManager.OpenRoomBG): the program refers to it only as a field that the scene sets, and
/// calls none of its members.
/// </summary>
public class OpenRoomBG : MonoBehaviour
{
}
