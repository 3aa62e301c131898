using System;

/// <summary>
/// Serialized data of a room polygon in 3D (CustomerCANUnityLauncherManager, CustomerUnityLauncherManagerNO): the program only holds it in a field and reads none of its members.
/// </summary>
[Serializable]
public class RoomPolygon3DSerialization
{
}
