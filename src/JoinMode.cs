/// <summary>
/// Byte join modes with explicit values zero to three, Default being zero.
/// </summary>
public enum JoinMode : byte
{
    Default = 0,

    CreateIfNotExists = 1,

    JoinOrRejoin = 2,

    RejoinOnly = 3
}
