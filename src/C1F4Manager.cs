using UnityEngine;

using LantaviaUnityShare;
using Newtonsoft.Json;
using LantaviaUnityShare.Parse.Models;
using Fendevex.Plugins.Loom.Models;
using Fendevex.Plugins.Loom.Services;
using Fendevex.Plugins.Loom;
using LantaviaUnityShare.Parse;
using Parse;
/// <summary>
/// Empty component with no state or behaviour of its own; it only marks the GameObject it sits on.
/// </summary>
public class C1F4Manager : MonoBehaviour
{
}
