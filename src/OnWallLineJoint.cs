/*
 * Holds the four dimension lines around an item (up, down, left, right) and decides which to show
 * from the direction each line runs. onWall switches the test between two planes. On the wall
 * plane, up and down compare y. On the floor plane, they compare z, and left and right compare x.
 * Each InBounds method writes its answer into the line's isShow as well as returning it.
 */
using UnityEngine;
public class OnWallLineJoint
{
    
    public bool onWall;
    public LineJoint up;
    public LineJoint down;
    public LineJoint left;
    public LineJoint right;
    public Bounds bounds;
    public OnWallLineJoint()
    {
        up = new LineJoint();
        down = new LineJoint();
        left = new LineJoint();
        right = new LineJoint();
    }

    public bool upInBounds()
    {
        // Example on the floor: begin.z 0 and end.z 2 give true. Equal values give false, so a
        // zero-length line is hidden.
        bool show = onWall ? (up.begin.y < up.end.y) : (up.begin.z < up.end.z);
        up.isShow = show;
        return show;
    }

    public bool downInBounds()
    {
        bool show = onWall ? (down.begin.y > down.end.y) : (down.begin.z > down.end.z);
        down.isShow = show;
        return show;
    }

    public bool leftInBounds()
    {
        // On a wall the left and right lines are shown whatever their coordinates.
        bool show = false;
        if (onWall)
        {
            show = true;
        }
        else
        {
            show = left.begin.x > left.end.x;
        }
        left.isShow = show;
        return show;
    }

    public bool rightInBounds()
    {
        bool show = false;
        if (onWall)
        {
            show = true;
        }
        else
        {
            show = right.begin.x < right.end.x;
        }
        right.isShow = show;
        return show;
    }
}
public class LineJoint
{
    public bool showLabel;
    /// <summary>
    /// A line starts visible until an InBounds check sets it otherwise.
    /// </summary>
    public bool isShow = true;
    public Vector3 begin;
    public Vector3 end;

    #region 构造方法
    public LineJoint()
    {
        begin = Vector3.zero;
        end = Vector3.zero;
    }

    public LineJoint(Vector3 b, Vector3 e)
    {
        begin = b;
        end = e;
        showLabel = false;
    }

    public LineJoint(Vector3 b, Vector3 e, bool showlabel)
    {
        begin = b;
        end = e;
        showLabel = showlabel;
    }
    #endregion


    #region 属性
    public Vector3 center
    {
        get
        {
            // Midpoint written as half the difference plus end. Example: begin (4,0,0) and end
            // (2,0,0) give (3,0,0).
            float x = (begin.x - end.x) / 2 + end.x;
            float y = (begin.y - end.y) / 2 + end.y;
            float z = (begin.z - end.z) / 2 + end.z;
            return new Vector3(x, y, z);
        }
    }

    public float length
    {
        get
        {
            return Vector3.Distance(begin, end);
        }
    }
    #endregion

    #region 方法
    public void setValue(Vector3 b, Vector3 e, bool showlabel)
    {
        begin = b;
        end = e;
        showLabel = showlabel;
    }

    /// <summary>
    /// Vector3 is a value type, so the coordinates are copied and later changes to line do not
    /// affect this object. isShow keeps its own value.
    /// </summary>
    public void setValue(LineJoint line)
    {
        begin = line.begin;
        end = line.end;
        showLabel = line.showLabel;
    }
    #endregion
}
