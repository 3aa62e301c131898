using UnityEngine;

/// <summary>
/// Component of the waist line (CustomerLayPipeLineYaoxianManager.YaoXian): the program refers to it only as a field that the scene sets, and
/// calls none of its members.
/// </summary>
public class YaoXian : MonoBehaviour
{
}
