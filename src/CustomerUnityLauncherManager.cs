/*
 * Unity component collecting references to a GameObject, a Selectable and several manager
 * components. The three room-related links start null, and nothing here assigns them.
 */
using UnityEngine;
using UnityEngine.UI;

using ZenFulcrum.EmbeddedBrowser;

//2D设计界面的Manager
public class CustomerUnityLauncherManager : MonoBehaviour
{
    public GameObject loom;
    public Selectable selectable;

    public UIMoveRooms changeRoomManager = null;
    public FurnitureRoomCalculate furnitureRoomCalculate = null;
    public UIChangeRoom uIChangeRoom = null;

    public C1F2CDrawbaseboardManager c1F2CDrawbaseboardManager;
    public ResPackage resPackage;

    public CustomerDraftDataGet customerDraftDataGet;

    public CustomerC1f2BeginSaveDate customerC1f2BeginSaveDate;
}
