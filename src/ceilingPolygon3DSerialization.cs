using System;

/// <summary>
/// Serialized data of a ceiling polygon in 3D (CustomerCeiLingModeManager): the program only holds it in a field and reads none of its members.
/// </summary>
[Serializable]
public class ceilingPolygon3DSerialization
{
}
