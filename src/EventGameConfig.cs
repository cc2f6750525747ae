/*
 * Holds event settings as an editable asset: each EventGameData links an event type to its
 * rewards, exchange offers, conversion rates and banner sprites. An ExchangeRewardData pairs one
 * ItemExchange result with RequireExchange costs counted in TypeRewardEventGame units, while
 * ExchangeRate turns TypeItemResultExchange items into those units. Deriving from Odin's
 * SerializedScriptableObject lets Odin serialize these plain classes, which carry no Serializable
 * attribute.
 */
using System.Collections.Generic;
using Sirenix.OdinInspector;
using SkyForce;
using UnityEngine;

[CreateAssetMenu(fileName = "EventGameConfig", menuName = "SkyForce/Event Game Config")]
public class EventGameConfig : SerializedScriptableObject
{
    [Header("Danh sách các Event có trong game")]
    public List<EventGameData> lstEventInGame;
}

public class EventGameData
{
    [Header("Kiểu của event")]
    public TypeEventGame typeEvent;

    [Header("Các phần thưởng nhận được sau khi đánh event")]
    public List<RewardEventGame> rewards;

    [Header("Các gợi ý đổi thưởng")]
    public List<ExchangeRewardData> exChanges;

    [Header("Tỷ giá chuyển đổi item lấy vật phẩm Event")]
    public List<ExchangeRate> exchangeRate;

    [Header("Banner Event")]
    public Sprite bannerEvent;

    [Header("Banner Event Disable")]
    public Sprite bannerEventDisable;

    [Header("Icon vật phẩm kiếm được")]
    public Sprite iconItemReward;
}

public class RewardEventGame
{
    public TypeRewardEventGame typeReward;
    public int numReward;
}

public class RequireExchange
{
    public TypeRewardEventGame typeRequire;
    public int numRequire;
}

public class ItemExchange
{
    public string name;
    public TypeItemResultExchange typeItemsExchange;
    public int numReturn;
    public bool isFragShip;
}

public class ExchangeRewardData
{
    [Header("Item đổi được")]
    public ItemExchange itemsExchange;

    [Header("Danh sách các yêu cầu")]
    public List<RequireExchange> requires;

    [Header("Số lượng lần đổi tối đa")]
    public int maxTurnExchange;
}

public class ExchangeRate
{
    [Header("Vật đem đi đổi")]
    public TypeItemResultExchange objsChange;
    [Header("Vật nhận được")]
    public TypeRewardEventGame objsResult;
    /// <summary>
    /// Both rates default to 1, giving a one-for-one conversion unless the asset sets other values.
    /// </summary>
    public int rateObjsChange = 1;
    public int rateobjsResult = 1;
}
