using GaiaDrawingEnginee.Attachment;
using UnityEngine;

/// <summary>
/// Attaches a WallMark plan object to its scene object.
/// </summary>
public class WallMarkData : MonoBehaviour
{
    [HideInInspector]
    public WallMark myWallMark;
}
