using UnityEngine;

/// <summary>
/// Component of the draft-data reader (CustomerUnityLauncherManager.customerDraftDataGet): the program refers to it only as a field that the scene sets, and
/// calls none of its members.
/// </summary>
public class CustomerDraftDataGet : MonoBehaviour
{
}
