/// <summary>
/// Byte-backed, so values must fit 0 to 255; these are 0, 1 and 2.
/// </summary>
public enum TypeLiveI3 : byte
{
    LiveOnTime,//Search on time
    LiveWhenDie,//always search when has die
    MoveOut
}
