/// <summary>
/// Gift states INFO, CLAIM and CLAIMED, valued zero to two in that order.
/// </summary>
public enum StateGift
{
    INFO,
    CLAIM,
    CLAIMED
}
