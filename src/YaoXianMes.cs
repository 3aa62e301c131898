using UnityEngine;

/// <summary>
/// Component of the waist-line message (CustomerLayPipeLineYaoxianManager.YaoXianMes): the program refers to it only as a field that the scene sets, and
/// calls none of its members.
/// </summary>
public class YaoXianMes : MonoBehaviour
{
}
