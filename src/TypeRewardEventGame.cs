/// <summary>
/// Event reward kinds, where Punking is 0 and Coin is 1.
/// </summary>
public enum TypeRewardEventGame
{
    Punking,
    Coin
}
