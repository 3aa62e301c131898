/*
 * Unity component with one boolean flag and one GameObject reference, and no methods.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

using System.Drawing.Drawing2D;


using ZenFulcrum.EmbeddedBrowser;

using System.Drawing.Imaging;
public class CustomeYaaFurnitrueManager : MonoBehaviour
{
    public bool isYaoBanniqiBeihou = false;
    public GameObject CustomeYaaFurnitrue;
}
