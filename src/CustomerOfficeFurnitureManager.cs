using UnityEngine;

/// <summary>
/// Component of the office furniture manager (CustomerCANUnityLauncherManager.customerOfficeFurnitureManager): the program refers to it only as a field that the scene sets, and
/// calls none of its members.
/// </summary>
public class CustomerOfficeFurnitureManager : MonoBehaviour
{
}
