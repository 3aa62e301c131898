using UnityEngine;

/// <summary>
/// Component of the data-update manager (CustomerDeleteAllData.c1f1genshuju_Manager): the program refers to it only as a field that the scene sets, and
/// calls none of its members.
/// </summary>
public class C1F1genshuju_Manager : MonoBehaviour
{
}
