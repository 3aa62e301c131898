using GaiaDrawingEnginee.Attachment;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Attaches a RoomFloorMark plan object to its scene object.
/// </summary>
public class FloorMarkData : MonoBehaviour
{

    [HideInInspector]
    public RoomFloorMark myRoomFloorMark;
    // Use this for initialization
    void Start()
    {




    }

    // Update is called once per frame
    void Update()
    {

    }
}
