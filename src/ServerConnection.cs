/// <summary>
/// Three server kinds: MasterServer is zero, GameServer one, NameServer two.
/// </summary>
public enum ServerConnection
{
    MasterServer,
    GameServer,
    NameServer
}
