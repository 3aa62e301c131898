/*
 * Static entry points that switch the 2D drawing view on or off and forward product-move and
 * position-recording calls to the shared CHouse2D.cHouse2D instance. Both toggle methods set the
 * same three components, and each recording wrapper clears its matching dictionary on a stop call.
 */
using System.Windows.Forms;
using UnityEngine;

public class CHouse2D_API : MonoBehaviour
{
   
    /// <summary>
    /// 启动2D画图
    /// </summary>
    public static void open2DScript()
    { 
        GlobalObject.camera2D.GetComponent<UICamera>().enabled = true;
        DrawRoomScript.drawRoomScript.enabled = true;
        GlobalObject.camera2D.GetComponent<DrawLineTo2D>().enabled = true;
    }
    /// <summary>
    /// 关闭2D图
    /// </summary>
    public static void close2DScript()
    {
      
        GlobalObject.camera2D.GetComponent<UICamera>().enabled = false;
        DrawRoomScript.drawRoomScript.enabled = false;
        GlobalObject.camera2D.GetComponent<DrawLineTo2D>().enabled = false;
    }
 
    //结束移动
    public static void MoveProductEnd(GameObject currentObj)
    { 
        // Passes true as the second argument on every call made through here.
        CHouse2D.cHouse2D.MoveProductEnd(currentObj,true);
    }
  
    //记录对象相对于房间的位置
    public static void RecordOnProductsRelativePos(GameObject cObj, bool isRecord, bool isRotate)
    {
        CHouse2D.cHouse2D.recordOnProductsRelativePos(cObj, isRecord, isRotate);
        // Clearing comes after the forwarded call, so CHouse2D still gets the stop request
        // (isRecord false) before the stored positions are dropped.
        if (!isRecord)
        {
            CHouse2D.cHouse2D.onProductsRelativePosDic.Clear();
        }
 
    }
    public static void recordOnProductsRelativePosInDrag2D(RoomProductDto cObj, bool isRecord, bool isRotate)
    {
        CHouse2D.cHouse2D.recordOnProductsRelativePosInDrag2D(cObj, isRecord, isRotate);
        if (!isRecord)
        {
            CHouse2D.cHouse2D.onProductsRelativePosInDrag2DDic.Clear();
        }

    }
}
