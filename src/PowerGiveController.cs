using UnityEngine;
using LantaviaUnityShare;
using UnityEngine.SceneManagement;
using LantaviaUnityShare.Parse;
using LantaviaUnityShare.Parse.Models;
using Fendevex.Plugins.Loom.Models;
using Fendevex.Plugins.Loom.Services;
using Fendevex.Plugins.Loom;
using Parse;

//新方法添加POWERGIVE使之存在
public class PowerGiveController : MonoBehaviour
{
    /// <summary>
    /// Null until assigned in the Inspector or by code.
    /// </summary>
    public GameObject bjGameObject;
}
