using System;

/// <summary>
/// Serialized data of a curtain model (CustomerCustomCurtainController): the program only holds it in a field and reads none of its members.
/// </summary>
[Serializable]
public class CurtainModelSerialization
{
}
