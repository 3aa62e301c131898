/*
 * Unity component that gathers editor state: an editor type code, boolean mode flags, counters, a
 * room polygon data slot and links to other manager components. All of it is public, and no
 * methods are declared, so values come from the Inspector or from other scripts.
 */
using UnityEngine;
using ZenFulcrum.EmbeddedBrowser;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
public class CustomerCANUnityLauncherManager : MonoBehaviour
{
    public int editorType = 0;
    public bool deletezuokemachuang = false;
    public bool Zuokemachuangnum = false;//确保沙发床
    public bool noluohua2 = false;
    public bool Sureteamwork = false;
    public bool isChubu = false;
    public bool is3Dzaring = false;
    public bool is3Discut = false;
    public bool is3Dwallscut = false;
    public GameObject isgameobit;
    public GameObject value1, value2, value3;
    public int ismypeopleid = 0;
    public int doorAndwindowNums = 0;
    /// <summary>
    /// Starts null and holds no room data until something assigns it.
    /// </summary>
    public RoomPolygon3DSerialization furniturePolygonRoomData = null;
    public int floornumber = 0;
    public UIHomeDesignAIManager uIHomeDesignAIManager;
    public FreeDrawBeifen_Manager freeDrawBeifen_Manager;
    public OpenRoomBG OpenRoomBG;
    public CustomerOfficeFurnitureManager customerOfficeFurnitureManager;
    public Ranges3D Ranges3D;
    public LigthManager LigthManager;
    public CustomerDoorAndWinCount customerDoorAndWinCount;
}
