/// <summary>
/// Internal list of four ways to enter a room, numbered zero to three.
/// </summary>
internal enum JoinType
{
    CreateRoom,
    JoinRoom,
    JoinRandomRoom,
    JoinOrCreateRoom
}
