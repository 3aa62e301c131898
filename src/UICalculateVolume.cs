using UnityEngine;

/// <summary>
/// Component of the volume-calculation UI (CustomerUnityLauncherManagerNO, CustomerPlayerprefs, CustomerDeleteAllData): the program refers to it only as a field that the scene sets, and
/// calls none of its members.
/// </summary>
public class UICalculateVolume : MonoBehaviour
{
}
