/// <summary>
/// Item title identifiers numbered implicitly from BOMB = 0. The inline group comments do not
/// affect numbering, so every value follows declaration order alone, ending at Scarlet = 50.
/// </summary>
public enum TypeTitleInfo
{
    /*Material*/BOMB,
                SHIELD,
                GAS,
                NUT,
                GEAR,
                COIN,
                DIAMOND,
                CHEST_RARE,
                CHEST_EPIC,
    /*Endless*/PVP_COIN,
    /* Booster*/BOOSTER_HP,
    BOOSTER_POW,
    /*Equipment*/
    //Gun
    DEVICE_GUN_0,
    DEVICE_GUN_1,
    DEVICE_GUN_2,
    //Wing
    DEVICE_WING_0,
    DEVICE_WING_1,
    DEVICE_WING_2,
    //Armor
    DEVICE_ARMOR_0,
    DEVICE_ARMOR_1,
    DEVICE_ARMOR_2,
    HACK_T2,
    /*blue*/ DARK_BAT,
    /// <summary>
    /// The tier-3 devices take 23 to 25, after DARK_BAT, rather than sitting beside tiers 0 to 2.
    /// </summary>
    DEVICE_GUN_3,
    DEVICE_WING_3,
    DEVICE_ARMOR_3,

    /// <summary>
    /// Several members on one line still count up one at a time, so Frag_Iron_Gun_2 is 26.
    /// </summary>
    Frag_Iron_Gun_2, Frag_Platium_Gun_2, Frag_Steel_Gun_2,
    Frag_Blue_Iron_Wing_2, Frag_Blue_Platium_Wing_2, Frag_Blue_Steel_Wing_2,
    Frag_Blue_Iron_Armor_2, Frag_Blue_Platium_Armor_2, Frag_Blue_Steel_Armor_2,
    Frag_Linnet, Frag_Lark, Frag_Eagle,

    Yellow_Light_Gun, Yellow_Dark_Gun,
    Yellow_Light_Wing, Yellow_Dark_Wing,
    Yellow_Light_Armor, Yellow_Dark_Armor,
    Lark, Eagle,
    Swallow,Hawk,Dark_Bat,Blue_Tern,
    Scarlet
}
