using UnityEngine;

/// <summary>
/// Component of the broken (L-mirrored) wall (CustomerDrawParallelLMirrorManager.brokenWall): the program refers to it only as a field that the scene sets, and
/// calls none of its members.
/// </summary>
public class brokenWall : MonoBehaviour
{
}
