using UnityEngine;

/// <summary>
/// Component of the room-change UI (CustomerUnityLauncherManager.uIChangeRoom): the program refers to it only as a field that the scene sets, and
/// calls none of its members.
/// </summary>
public class UIChangeRoom : MonoBehaviour
{
}
