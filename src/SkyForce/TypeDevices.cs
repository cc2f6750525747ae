namespace SkyForce
{
    /// <summary>
    /// Gun 0, Wing 1, Armor 2: equip cell i belongs to catalog i % 3.
    /// </summary>
    public enum CatalogDevices
    {
        Gun,
        Wing,
        Armor,
    }

    /// <summary>
    /// Value = device type id; the name count is the device type count of all three catalogs.
    /// Types 4 (Iron) and up have fragments.
    /// </summary>
    public enum TypeGunDevices
    {
        GUN_TYPE_1,
        GUN_TYPE_2,
        GUN_TYPE_3,
        GUN_TYPE_4,
        GUN_TYPE_5,
        GUN_TYPE_6,
        GUN_TYPE_7,
        GUN_TYPE_8,
        GUN_TYPE_9,
    }

    public enum TypeWingDevices
    {
        WING_TYPE_1,
        WING_TYPE_2,
        WING_TYPE_3,
        WING_TYPE_4,
        WING_TYPE_5,
        WING_TYPE_6,
        WING_TYPE_7,
        WING_TYPE_8,
        WING_TYPE_9,
    }

    public enum TypeArmorDevices
    {
        ARMOR_TYPE_1,
        ARMOR_TYPE_2,
        ARMOR_TYPE_3,
        ARMOR_TYPE_4,
        ARMOR_TYPE_5,
        ARMOR_TYPE_6,
        ARMOR_TYPE_7,
        ARMOR_TYPE_8,
        ARMOR_TYPE_9,
    }

    /// <summary>
    /// Device type ids of the fragment devices; Blue_Iron..Blue_Steel equal TypeRare.Iron..Steel.
    /// </summary>
    public enum RankDevice
    {
        Blue_Iron = (int)TypeRare.Iron,
        Blue_Platium,
        Blue_Steel,
        Light,
        Dark,
    }

    /// <summary>
    /// Equip cells 0..5; cell i holds catalog i % 3.
    /// </summary>
    public enum TypeCellEquipDevice
    {
        Cell_Gun_1,
        Cell_Wing_1,
        Cell_Armor_1,
        Cell_Gun_2,
        Cell_Wing_2,
        Cell_Armor_2,
    }
}
