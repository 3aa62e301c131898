/*
 * Base Unity component with two float fields and three empty virtual methods, so subclasses can
 * override the point-placement hooks while calls on the base type do nothing.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;




using ZenFulcrum.EmbeddedBrowser;
//新方法添加--家具定制
public class CustomerFurnitureController : MonoBehaviour
{
    public float FurnitureGOhang;
    public float FurnitureGOlie;

    public virtual void SetShangXiaPosition_2F(EndPoint point)
    {

    }

    public virtual void SetAddPointPrefab_1F(float x, float y, int lie, int hang, GameObject Father, ProduceSortList parentlistfurniture, int prefabid, int subid1, int subid2)
    {
    }
    //新方法-机器
    public virtual void GetNewMovePointPrefab(EndPoint point, Hole outHole)
    {

    }

}
