/*
 * Unity component holding a curtain GameObject, an original texture and two state flags, with no
 * methods.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;




//新框架
using ZenFulcrum.EmbeddedBrowser;

public class CustomerC0F2uselessCurtainModelManager : MonoBehaviour
{
    public GameObject circle_CurtainGO;
    public bool isCurtainSingle = false;
    public Texture curtainOrgTex;
    public bool ishasmadefinish = false;
}
