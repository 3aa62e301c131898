/*
 * Unity component holding a single GameObject reference and nothing else.
 */
using UnityEngine;
//自定义
public class CustomerPlane : MonoBehaviour
{
    public GameObject NameGameObject;
}
