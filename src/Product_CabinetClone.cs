/*
 * Unity component holding minimum and maximum X scale values, both 1.
 */
using UnityEngine;
using LitJson;


//OBJMESH格式的柜体替换/衣柜层板动态调整
public class Product_CabinetClone : MonoBehaviour
{
    //凸凹的属性
    public float GameObjectScaleXbiliMin = 1.0f;
    public float GameObjectScaleXbiliMax = 1.0f;
}
