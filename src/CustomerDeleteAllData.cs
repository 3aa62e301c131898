/*
 * Unity component holding references to room, volume and data managers plus two deletion flags,
 * both false by default.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class CustomerDeleteAllData : MonoBehaviour
{
    public GameObject m_GameObject;
    public UIMoveRooms uIMoveRoomsManager;
    public bool isDeleteRoomDesign = false;
    public bool isDeleteRoomStyle = false;
    public UICalculateVolume uICalculateVolume;
    public C1F1genshuju_Manager c1f1genshuju_Manager;
}
