/*
 * Unity component with group flag, wall-picture flag and group number.
 */
using UnityEngine;
//自定义
public class CustomerCustomImage : MonoBehaviour
{
    public bool isGroup = false;
    public bool isWallPicture = false;
    public int groupnumber = 0;
}
