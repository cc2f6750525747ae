/// <summary>
/// Byte player states, from CONNECTED at zero to EXITED at five.
/// </summary>
public enum PlayerState : byte
{
    CONNECTED,
    READY,
    PLAYING,
    ENDGAME,
    WANNA_REPLAY,
    EXITED
}
