/// <summary>
/// Byte-backed, so values must fit 0 to 255; these two are 0 and 1.
/// </summary>
public enum TypeLiveI3 : byte
{
    LiveOnTime,//Search on time
    LiveWhenDie//always search when has die
}
