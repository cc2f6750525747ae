/// <summary>
/// Byte lobby kinds with values zero, two and three, skipping one.
/// </summary>
public enum LobbyType : byte
{
    Default = 0,
    SqlLobby = 2,
    AsyncRandomLobby = 3,
}
