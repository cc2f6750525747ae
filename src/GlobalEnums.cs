/// <summary>
/// Rarity 0..6; the name count bounds the rarity loops. Iron, Platinum and Steel are also the
/// device type ids of those fragment devices.
/// </summary>
public enum TypeRare
{
    Green,
    Blue,
    Purple,
    Yellow,
    Iron,
    Platinum,
    Steel,
}

/// <summary>
/// Value = device set id = device type id (EquippedBest.IsEnoughDeviceInSet); the name count is
/// the number of sets, one per TypeGunDevices type.
/// </summary>
public enum TypeSetDevices
{
    SET_TYPE_1,
    SET_TYPE_2,
    SET_TYPE_3,
    SET_TYPE_4,
    SET_TYPE_5,
    SET_TYPE_6,
    SET_TYPE_7,
    SET_TYPE_8,
    SET_TYPE_9,
}

public enum TypeFruit
{
}

/// <summary>
/// Scene build indexes: 0 is the boot scene (LoadingStartScreen), 2 GamePlay, and LoadingStart the loading scene
/// between two scenes (LoadingScreen), which loads the scene that GameManager.GetCurrentScene names.
/// </summary>
public enum TypeScene
{
    MainMenu = 1,
    LoadingStart = 3,
}

/// <summary>
/// Reward kinds of the watch-video counters (PlayerDataManager.GetNumberWatchVideo takes an int), numbered as
/// NotResourcesPanel's: energy 1, gear 2, nut 3, gas 4.
/// </summary>
public static class SpinType
{
    public const int gas = 4;
    public const int nut = 3;
    public const int engineer = 2;
}
