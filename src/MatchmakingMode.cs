/// <summary>
/// Byte matchmaking modes with explicit values zero to two; FillRoom is the default.
/// </summary>
public enum MatchmakingMode : byte
{
    FillRoom = 0,
    
    SerialMatching = 1,
    
    RandomMatching = 2
}
