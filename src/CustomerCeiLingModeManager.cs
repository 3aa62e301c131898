using UnityEngine;

using PathologicalGames;
using LantaviaUnityShare;
using Fendevex.Plugins.Loom.Models;
using Fendevex.Plugins.Loom.Services;
using Fendevex.Plugins.Loom;
using LantaviaUnityShare.Parse.Models;
using LantaviaUnityShare.Parse;
using Parse;
//自定义
public class CustomerCeiLingModeManager : MonoBehaviour
{
    public GameObject m_GameObject;

    /// <summary>
    /// The field shares its type's name. It is null until assigned, so check it before use.
    /// </summary>
    public ceilingPolygon3DSerialization ceilingPolygon3DSerialization;
}
