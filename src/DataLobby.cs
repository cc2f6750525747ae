/*
 * Holds the sprites and config objects assigned in the inspector for the lobby screens: shop,
 * daily bonus, online rewards, boss modes and the AE, SE, satellite and aircraft panels. Other
 * components read it through UIMainMenuController.dataLobby.
 */
using UnityEngine;
using System.Collections.Generic;
using Sirenix.Serialization;
using SkyForce;
using DG.Tweening;
using Newtonsoft.Json;
using Sirenix.OdinInspector;
using UnityEngine.SocialPlatforms;
using PlayFab;
using PlayFab.ClientModels;

public class DataLobby : MonoBehaviour {
    //Shop
    public List<Sprite>listBGProduct;
    public List<Sprite> listIconShop;

    public List<Sprite> listIconSkinShipInShop;
    public List<Sprite> listSpriteDailyBonus;
    public List<Sprite> listSpriteGiftQuest;

    public GiftDatabase giftDatabase;

    //pvp Data Shop
    public DataShopCoinConfig dataShopPvP;
    public DataShopCoinConfig dataShopWarZone;

    public RewardStarConfig rewardStarConfig;

    public DailyBonusDataConfig dataDailyBonusData;
    public DailyBonusDataConfig dataDailyBonusData2;

    public List<Sprite> listSprModeBossEnable;
    public List<Sprite> listSprModeBossDisable;

    public List<Sprite> listSpriteItemEnableOnlineReward;
    public List<Sprite> listSpriteItemDisableOnlineReward;

    public Sprite sprBgClaim;
    public Sprite sprBgClaimed;

    public List<int> listTimeRewarded;

    /// <summary>
    /// The Element classes pick their enabled and disabled sprites from these configs, indexed by
    /// item id.
    /// </summary>
    public DataUIDeviceConfig dataUIDevice;
    public DataCombineConfig dataCombine;
    public DataUIAELobbyConfig dataUIAELobby;
    public DataUISELobbyConfig dataUISELobby;
    public DataUISatelliteLobbyConfig dataUISatelliteLobbyConfig;
    public DataUIAircraftLobbyConfig dataUIAircraftLobbyConfig;

    public List<Sprite> listSprBgShopIAP;
    public List<Sprite> listSprTitleShopIAP;

    public Sprite[] listIconSpecialEvoleShip;
}
