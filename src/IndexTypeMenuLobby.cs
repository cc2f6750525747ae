/// <summary>
/// Lobby menu indices: QUEST is zero, MAIN one, SHOP two.
/// </summary>
public enum IndexTypeMenuLobby
{
    QUEST,
    MAIN,
    SHOP,
}
