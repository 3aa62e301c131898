/*
 * Unity component storing a bedding material, two integer ids, a width held as the string "1200"
 * and an image GameObject; it has no methods.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;



public class CustomerBedViewController : MonoBehaviour
{
    //新框架
    public Material beddingMats;

    //自定义数据
    public int BedAicachuangId = 0;
    
    //临时ID 用来创建数据
    public int Tem_ProductID = 0;

    //自定义测量时用到的信息
    public string Tem_ProductWidth = "1200";
    //自定义 用到图片加载
    public GameObject BedImageGameobject;
}
