/// <summary>
/// Byte receiver groups: Others is zero and the default, All is one, MasterClient is two.
/// </summary>
public enum ReceiverGroup : byte
{
    Others = 0,
    All = 1,
    MasterClient = 2
}
