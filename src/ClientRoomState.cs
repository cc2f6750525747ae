/// <summary>
/// Byte-sized client room states, from INITED at zero to EXITED at five.
/// </summary>
public enum ClientRoomState : byte
{
    INITED,
    CONNECTING,
    CONNECTED,
    PLAYING,
    ENDGAME,
    EXITED,
}
