/*
 * Unity component holding a wall GameObject and a brokenWall reference.
 */
using UnityEngine;

using Dest.Math;

//第二界面-画平行L镜像角度的墙体
public class CustomerDrawParallelLMirrorManager : MonoBehaviour
{
    public GameObject unitWall;
    public brokenWall brokenWall;
}
