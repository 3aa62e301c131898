using UnityEngine;

/// <summary>
/// Component of the save starter (CustomerUnityLauncherManager.customerC1f2BeginSaveDate): the program refers to it only as a field that the scene sets, and
/// calls none of its members.
/// </summary>
public class CustomerC1f2BeginSaveDate : MonoBehaviour
{
}
