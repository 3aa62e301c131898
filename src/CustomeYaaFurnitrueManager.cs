using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using LantaviaUnityShare;

using System.Drawing.Drawing2D;

using Fendevex.Plugins.Loom.Models;
using Fendevex.Plugins.Loom.Services;
using Fendevex.Plugins.Loom;
using LantaviaUnityShare.Parse.Models;
using LantaviaUnityShare.Parse;

using PathologicalGames;
using Parse;
using ZenFulcrum.EmbeddedBrowser;
using ZenFulcrum.EmbeddedBrowser.OffScreen;
using LantaviaUnityShare.Models;

using System.Drawing.Imaging;
public class CustomeYaaFurnitrueManager : MonoBehaviour
{
    public bool isYaoBanniqiBeihou = false;
    /// <summary>
    /// A member may not share its enclosing class's name. This one is legal because it lacks the
    /// Manager suffix.
    /// </summary>
    public GameObject CustomeYaaFurnitrue;
}
