/*
 * Unity component storing generic value fields, a wall drawing direction, a first-line flag,
 * active and normal colors and wall start and end objects.
 */
using UnityEngine;
using Dest.Math;

public class CustomerHouseTypeModeManager : MonoBehaviour {
	public Vector2 value1;
	public Vector2 value2;

	public string value3;
	public GameObject Value4;
	public Vector3 value5;

    //2D画墙专用
    public WallDirection direction;
    //自定义属性 
    public bool firstline = false;

    public Color ActiveColor;
    public Color NormalColor;

    public GameObject newWallStartPoint;
    public GameObject newWallEndPoint;

}
