/// <summary>
/// Bit flags: Game is bit value one, Actor is two, and GameAndActor combines them as three.
/// </summary>
[System.Flags]
public enum PropertyTypeFlag : byte
{
    None = 0,
    Game = 1,
    Actor = 2,
    GameAndActor = Game | Actor,
}
