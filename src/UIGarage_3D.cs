using UnityEngine;

/// <summary>
/// Component of the 3D garage UI (ABManager.m_3DG): the program refers to it only as a field that the scene sets, and
/// calls none of its members.
/// </summary>
public class UIGarage_3D : MonoBehaviour
{
}
