/*
 * Unity component holding a GameObject, a UIGarage_3D reference and three private status fields.
 */
using UnityEngine;

public class ABManager : MonoBehaviour
{
    public GameObject m_GameObject;
    int m_AssetStatus = 0;
    float m_Progress = 0.0f;
    string assetName;
    /// <summary>
    /// 同步车库UI
    /// </summary>
    public UIGarage_3D m_3DG;
    
}
