/*
 * Unity component with a load flag, false by default, and a GameObject.
 */
using UnityEngine;
//自定义
public class CustomerList : MonoBehaviour
{
    public bool WhethertoloadGameObject = false;
    public GameObject m_GameObject;
}
