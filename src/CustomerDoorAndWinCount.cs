using UnityEngine;

/// <summary>
/// Component of the door and window counter (CustomerCANUnityLauncherManager.customerDoorAndWinCount): the program refers to it only as a field that the scene sets, and
/// calls none of its members.
/// </summary>
public class CustomerDoorAndWinCount : MonoBehaviour
{
}
