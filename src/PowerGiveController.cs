/*
 * Unity component holding one GameObject reference, with no methods.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

//新方法添加POWERGIVE使之存在
public class PowerGiveController : MonoBehaviour
{
    public GameObject bjGameObject;
}
