/// <summary>
/// Holds one reward from a redeemed code: its type and amount.
/// </summary>
public class GiftItemData {
    public GiftCodeType giftType;
    public int Value;
}
