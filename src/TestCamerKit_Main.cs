/*
 * Unity component holding only GameObject references: max and min pairs for three Straight groups,
 * box, radius and circle dimensions, and X and Y offsets. It also holds two scale objects, a
 * rendering object and the main camera. It has no methods, so each field is assigned in the
 * Inspector or by other scripts.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

using System.Drawing.Drawing2D;

using ZenFulcrum.EmbeddedBrowser;
using System.Drawing.Imaging;
public class TestCamerKit_Main : MonoBehaviour
{
    //准备的图片
    public GameObject Straight2timemax, Straight2timemin;
    public GameObject Straight3timemax, Straight3timemin;

    public GameObject Straight1timemax, Straight1timemin;

    //3.1
    public GameObject Boxheight;
    public GameObject Boxlength;
    public GameObject Boxthickness;


    //3.4
    public GameObject Radius1, Radius2, Thickness;

    public GameObject Circleheight, Circleradius, Circlethickness;

    public GameObject Offsetx, Offsety;

    public GameObject Scale;

    public GameObject Scalediameter;


    //模拟渲染替代原视频图片
    public GameObject Rendering;

    //主摄像机
    public GameObject Main_Camera;
}
