/// <summary>
/// Result of RoomWallDto.CheckWallInRoom.
/// </summary>
public enum InRoomsList
{
    NotInRoom = 0,
    InRoom = 1
}
