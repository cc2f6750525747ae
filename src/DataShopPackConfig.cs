/*
 * Asset listing shop packs, each tied to an IdPackIap with discount text, an icon and popup
 * sprite, a purchase limit, and VIP and campaign-level unlock requirements.
 */
using System.Collections.Generic;
using SkyForce;
using UnityEngine;

[CreateAssetMenu(fileName = "Data ShopPack", menuName = "SkyForce/Data ShopPack")]
public class DataShopPackConfig : ScriptableObject
{
    public List<ElementShopPackConfig> listDataShopPack;
}

[System.Serializable]
public class ElementShopPackConfig
{
    public string Name;
    public IdPackIap typePack;
    /// <summary>
    /// New entries start out limited, with a limit of one, until changed in the inspector.
    /// </summary>
    public bool isLimit = true;
    public int numLimit = 1;
    public string contentDiscound;
    public string priceDiscount;
    public Sprite iconPack;
    public Sprite sprPopupPack;
    public TypeVip needVipUnlock;
    public int levelCampaignUnLock;
}
