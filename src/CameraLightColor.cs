using UnityEngine;

/// <summary>
/// Component of the camera and light colour holder (CustomerShareGlobalManager.myCameraLight): the program refers to it only as a field that the scene sets, and
/// calls none of its members.
/// </summary>
public class CameraLightColor : MonoBehaviour
{
}
