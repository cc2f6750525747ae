/// <summary>
/// Plain data holder for one device entry: id, rarity, star, level, a coupon flag with the owned
/// coupon count, and a new-item flag that SetNewDevice overwrites.
/// </summary>
public class BaseInfoDevice
{
    public int id;
    public int rare;
    public int star;
    public int level;
    public bool isCoupon;
    public int countCouponOwned;
    public bool isNew;

    public BaseInfoDevice(int _id, int _rare, int _star, int _level, bool _isCoupon = false, int _coupon = 0, bool _isNew = false)
    {
        id = _id;
        rare = _rare;
        star = _star;
        level = _level;
        isCoupon = _isCoupon;
        countCouponOwned = _coupon;
        isNew = _isNew;
    }

    public void SetNewDevice(bool isNewDevice)
    {
        isNew = isNewDevice;
    }
}
