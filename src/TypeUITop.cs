/// <summary>
/// Resource kinds for the UITop display: COIN 0, DIAMOND 1 and ENERGY 2.
/// </summary>
public enum TypeUITop
{
    COIN,
    DIAMOND,
    ENERGY
}
