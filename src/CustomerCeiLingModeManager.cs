using UnityEngine;

//自定义
public class CustomerCeiLingModeManager : MonoBehaviour
{
    public GameObject m_GameObject;

    /// <summary>
    /// The field shares its type's name. It is null until assigned, so check it before use.
    /// </summary>
    public ceilingPolygon3DSerialization ceilingPolygon3DSerialization;
}
