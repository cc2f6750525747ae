/// <summary>
/// Byte PVP states; EXITED is zero, so it is the default value.
/// </summary>
public enum PVPState : byte
{
    EXITED,
    INLOBBY,
    INROOM
}
