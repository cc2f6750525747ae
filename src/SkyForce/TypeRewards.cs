namespace SkyForce
{
    public enum TypeMoney
    {
        Coin,
        Diamond,
        Gold = Coin, // the PvP code's name for a coin stake (PVPControler stakes Coin, PvpIngameController checks Gold)
        Pvp_Coin = 3,
        War_Medals,
    }

    /// <summary>
    /// Index into the gift sprites, as the first commit's numbers pin it: Epic 7 and Rare 8 (PreStartGamePanel),
    /// the ship fragments 34-36, and the devices from Device_Armor_0 up to the device fragments (ElementRewardDevice).
    /// </summary>
    public enum TypeGift
    {
        Bomb,
        Shield,
        Gas,
        Nut,
        MaterialGear,
        Coin,
        Diamond,
        Epic,
        Rare,
        PvPCoin,
        PvP_War,
        BoxDevice,
        Device_Armor_0,
        Device_Armor_1,
        Device_Armor_2,
        Device_Gun_0,
        Device_Gun_1,
        Device_Gun_2,
        Device_Wing_0,
        Device_Wing_1,
        Device_Wing_2,
        HackT2,
        Device_Armor_3,
        Device_Gun_3,
        Device_Wing_3,
        Frag_Iron_Gun_2,
        Frag_Platium_Gun_2,
        Frag_Steel_Gun_2,
        Frag_Blue_Iron_Wing_2,
        Frag_Blue_Platium_Wing_2,
        Frag_Blue_Steel_Wing_2,
        Frag_Blue_Iron_Armor_2,
        Frag_Blue_Platium_Armor_2,
        Frag_Blue_Steel_Armor_2,
        Frag_Linnet,
        Frag_Lark,
        Frag_Eagle,
        DarkBat,
    }

    /// <summary>
    /// Index into the quest gift sprites.
    /// </summary>
    public enum TypeGiftQuest
    {
        COIN,
        DIAMON1,
        DIAMON2,
        DIAMON3,
        ENERGY,
        MATERIAL_GEAR,
        NUT,
        GAS,
    }

    public enum TypeGiftVip
    {
        None,
        Rare_Chests,
        Epic_Chests,
        Linnet_Cards,
        Lark_Cards,
        Swallow_Cards,
        Eagle_cards,
    }

    /// <summary>
    /// Saved in prefs "TypeVip" (default 0). VIP_n is tier n; the VipN names count from 0, so
    /// Vip1 is tier 2 (the first with a gift), Vip3 tier 4 (the free video quest, also VIP4) and
    /// Vip7 tier 8, the top.
    /// </summary>
    public enum TypeVip
    {
        NoneVip,
        VIP_1,
        VIP_2,
        VIP_3,
        VIP_4,
        VIP_5,
        VIP_6,
        VIP_7,
        VIP_8,
        Vip1 = VIP_2,
        Vip3 = VIP_4,
        VIP4 = VIP_4,
        Vip7 = VIP_8,
    }

    /// <summary>
    /// (int) is the Video quest progress a VIP gets.
    /// </summary>
    public enum TypeVideo
    {
        VIP = 1,
    }

    /// <summary>
    /// (byte) is the prefs key suffix and the index into the daily quest config.
    /// </summary>
    public enum TypeDailyQuest : byte
    {
        Upgrade,
        HomeComing,
        Video,
        Destination,
        Overcome,
        Acceleration,
        Launch,
        Finish,
    }

    /// <summary>
    /// (byte) is the prefs key suffix and the cloud type.
    /// </summary>
    public enum TypeProgressQuest : byte
    {
        HeroNo1,
        AssistantNo1,
        SupporterNo1,
        RickPeople,
        SuperStar1,
        SuperStar2,
        SuperStar3,
        SuperStar4,
        BigBoss1,
        BigBoss2,
        BigBoss3,
        BigBoss4,
    }

    public enum TypeTargerQuest
    {
        WatchVideo,
        ChooseMap,
        UpdateAircraif,
    }

    /// <summary>
    /// Index into the daily bonus sprites.
    /// </summary>
    public enum TypeDailyBonus
    {
        AE4,
        BOMB,
        COIN,
        DIAMON,
        GAS,
        MATERIAL_GEAR,
        NUT,
        SE4,
        SHEILD,
        SL4,
    }

    /// <summary>
    /// Index into the online reward timers and packs.
    /// </summary>
    public enum TypeItemOnlineReward : byte
    {
        Nut,
        Gas,
        Gear,
        Coin,
        Diamond,
    }

    /// <summary>
    /// Index into the exchange icons; the names are part of saved prefs keys.
    /// </summary>
    public enum TypeItemResultExchange
    {
        Frag_Ship_LinnetAircraft,
        Frag_Ship_LarkAircraft,
        Frag_Ship_SwallowAircraft,
        Frag_Ship_EagleAircraft,
        Frag_Ship_HawkT2,
        Frag_Ship_DarkBatAircraft,
        Frag_Ship_TR15,
        coin,
        Gear,
        Nut,
        GasTank,
    }

    /// <summary>
    /// Index into the moving-item pools and prefabs.
    /// </summary>
    public enum TypeMoveItem
    {
        Coin,
        Diamond,
        Gas,
        Gear,
        Nut,
        Enegry,
        Bomb,
        Shield,
        Punkin,
        PvPCoin,
        PvPWarMedail,
        SpecialCoin,
        SpecialDiamod,
        SpecialPvPMedal,
        LinnetAircraft,
        LarkAircraft,
        SwallowAircraft,
        EagleAircraft,
        DarkBatAircraft,
        TR15Aircraft,
        HawkT2,
    }

    /// <summary>
    /// Index into the not-enough-resource titles.
    /// </summary>
    public enum TypeNotEnough
    {
        None,
        Coin,
        Diamond,
        Gas,
        Gear,
        Nut,
        Energy,
        PvPCoin,
        War_Medail,
        TurnPlayEvent,
    }

    public enum TypeNotEnoughPopup
    {
        Coin,
        Gas,
        Gear,
        Nut,
    }

    public enum TypeRewardSpin
    {
        Bomb,
        Coin,
        Diamond,
        Gas,
        MaterialGear,
        Nut,
        Shield,
        Enegri,
        PvPCoin,
        SpecialCoin,
        SpecialDiamod,
        SpecialPvPMedal,
        HawkT2,
        EagleAircraft,
        LarkAircraft,
        LinnetAircraft,
        PH90,
        SwallowAircraft,
    }

    public enum TypeRewardIapPack
    {
        Coin,
        Diamond,
        Energy,
        Gear,
        Nut,
        Gas,
        Bomb,
        Defence,
        Vip_Point,
        Epic_Chest,
        Aircraft_2,
        Aircraft_3,
        Aircraft_4,
        H370_Aircraff,
        DarkBat,
        BlueTurn,
        PH90,
        AE_3,
        SE_2,
        SE_3,
        Satellite_1,
        Satellite_3,
        Satellte_4,
        Frag_DarkBat_Aircraff,
        Frag_Tr15_Aircraff,
        Frag_H370_Aircraff,
        Frag_PH90,
        Skin_Linnet,
        Skin_Darkbat,
        Skin_Lark,
        Skin_Swallow,
        Linnet_Evole1,
        Linnet_Evole2,
        Linnet_Evole3,
        Lark_Evole1,
        Lark_Evole2,
        Lark_Evole3,
        Swallow_Evole1,
        Swallow_Evole2,
        Swallow_Evole3,
        Eagle_Evole1,
        Eagle_Evole2,
        Eagle_Evole3,
        DarkBat_Evole1,
        DarkBat_Evole2,
        DarkBat_Evole3,
        BlueTern_Evole1,
        BlueTern_Evole2,
        BlueTern_Evole3,
        Scarlet_Evole1,
        Scarlet_Evole2,
        Scarlet_Evole3,
        Phoenix_Evole1,
        Phoenix_Evole2,
        Phoenix_Evole3,
    }

    /// <summary>
    /// Shop product kinds. The War_coin and Ingots members bound the two contiguous ranges
    /// PopUpShop tests.
    /// </summary>
    public enum TypeProductShop
    {
        Linnet,
        Lark,
        Swallow,
        Eagle,
        HawkT2,
        DarkBat,
        PH90,
        H370,
        TR15,
        SEPvP1,
        AEPvP1,
        AEPvP2,
        SatellitePvP1,
        Gear,
        Nut,
        Gas,
        Shield,
        Coin,
        Energy,
        Bomb,
        Blue_Iron_Gun_2,
        Blue_Platium_Gun_2,
        Blue_Steel_Gun_2,
        Blue_Iron_Wing_2,
        Blue_Platium_Wing_2,
        Blue_Steel_Wing_2,
        Blue_Iron_Armor_2,
        Blue_Platium_Armor_2,
        Blue_Steel_Armor_2,
        Light_Gun,
        Light_Wing,
        Light_Armor,
        Dark_Gun,
        Dark_Wing,
        Dark_Armor,
        War_coin_index_20k,
        War_coin_index_2000k,
        Ingots_70k,
        Ingots_3000k,
    }

    public enum TypeIconProductShop
    {
    }

    /// <summary>
    /// Index into the sale panels.
    /// </summary>
    public enum TypeSaleTop
    {
        FirstPurchase,
        DailyPurchase,
    }

    /// <summary>
    /// Index into the shop package backgrounds and titles.
    /// </summary>
    public enum Bg_Package
    {
        Limit,
        Normal,
        X,
    }

    /// <summary>
    /// Value = index in the store product list (EPackType numbers the same list), as
    /// IapController.CheckPackageNonConsumable pins it. The names are part of saved prefs keys.
    /// </summary>
    public enum IdPackIap
    {
        Remove_Ads,
        One,
        Heap,
        Pack,
        Cloth_Sack,
        Iron_Case,
        GoldenChest,
        Starter_Pack,
        Fantastic3,
        X_File,
        Golden_Pack,
        Premium_Pack,
        Supply_pack,
        Permanent_Pack,
        DarkBat_Pack,
        Ocean_Pack,
        Big_Coin_Pack,
        Super_Coin_Pack,
        Materials_Pack,
        BigSale,
        BigSaleShip,
        Scarlet_Pack,
        Rocket_Pack,
        DarkPack,
        BlueturnPack,
        PhoenixPack,
        Flaming_Pack,
        Skin_Ship_Linnet,
        Skin_Ship_Lark,
        Skin_Ship_Swallow,
        Beginner_Pack,
        Linnet_Evole1,
        Linnet_Evole2,
        Linnet_Evole3,
        Skin_Ship_DarkBat,
        Lark_Evole1,
        Lark_Evole2,
        Lark_Evole3,
    }

    public enum PVPMode
    {
        Mode1vs1,
        Mode1vs3,
    }

    /// <summary>
    /// Ranks 0..14 in five tiers of three (rank % 3: 0 = III, 1 = II, 2 = I); None (-1) is below
    /// all. G3 is gold III, the threshold between the pLessTG3 and pGreTEG3 point tables, which
    /// Star and Sapphire_1 also select.
    /// </summary>
    public enum PVPRank
    {
        None = -1,
        Bronze_3 = 0,
        G3 = 6,
        Star = G3,
        Sapphire_1 = G3,
        Diamond_1 = 14,
    }
}
