/*
 * Asset listing coin shop products; each entry gives a name, product and icon type, currency and
 * price, a quantity, and the VIP tier and campaign level that unlock it.
 */
using System.Collections.Generic;
using SkyForce;
using UnityEngine;

[CreateAssetMenu(fileName = "Data ShopCoin", menuName = "SkyForce/Data ShopCoin")]
public class DataShopCoinConfig : ScriptableObject
{
    public List<ElementShopCoinConfig> listDataShopCoin;
}

[System.Serializable]
public class ElementShopCoinConfig
{
    public string Name;
    public TypeProductShop type;
    public TypeIconProductShop typeIcon;
    public TypeMoney typeMoney;
    public int price;
    public int quantity;
    public TypeVip needVipUnlock;
    public int levelCampaignUnLock;
}
