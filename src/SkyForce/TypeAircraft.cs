namespace SkyForce
{
    /// <summary>
    /// Value = ship id (0..8), the index into listPlayerData and the prefs keys. The name count is
    /// the ship count (GameController.SetIdPlayerOwned), and PVPCard shows the name.
    /// </summary>
    public enum TypeAircraft : byte
    {
        LinnetAircraft,
        LarkAircraft,
        SwallowAircraft,
        EagleAircraft,
        PH90,
        HawkT2,
        DarkBatAircraft,
        Tr15,
        H370,
    }

    /// <summary>
    /// Value = AE id, in gift-code order; AE5 and AE6 are the PvP AEs. The last member is the
    /// sentinel the name-count loops stop before.
    /// </summary>
    public enum TypeAE
    {
        SixGun,
        GrenadeLauncher,
        BurstGun,
        LaserRod,
        AE5,
        AE6,
        None,
    }

    /// <summary>
    /// Value = SE id, in gift-code order; SE5 is the PvP SE. The last member is the sentinel.
    /// </summary>
    public enum TypeSE
    {
        Fly,
        Mosquito,
        Bee,
        Butterfly,
        SE5,
        None,
    }

    /// <summary>
    /// Value = satellite id, in gift-code order; VT5 is the PvP satellite. None is -1, the id saved
    /// for no satellite.
    /// </summary>
    public enum TypeSatellite
    {
        LaserIngot,
        DoranShield,
        Flashlight,
        Beetle,
        VT5,
        None = -1,
    }

    public enum TypeSkillSatellite
    {
    }

    /// <summary>
    /// Value = passive skill slot; the names are per ship, so several share a slot.
    /// </summary>
    public enum TypeSkillPassive
    {
        Skill_0 = 0,
        UpgradeAOE = 0,
        UpgradeATK = 1,
        Plus_ATK = 1,
        ATK = 1,
        ATKSkillSkyPhoenix = 1,
        UpgradeHP = 2,
        Plus_AVTIVE_HP = 2,
        HP = 2,
        HPSkillSkyPhoenix = 2,
        Skill_3 = 3,
        RocketPlayer = 3,
        DAME_ROCKET_BOMB = 3,
        FlyingSwordPlayer = 4,
        BLACK_HOLD_FX = 5,
        OneTimeHealsOwnerByAddingHpPerSecond = 6,
        RocketFollowPlayer = 7,
    }

    /// <summary>
    /// Values are the campaign levels whose clearing grants each unlock (GameOverAction.SetRewardPassLevel).
    /// </summary>
    public enum TypeLevelFirstUnlock
    {
        UnlockShip2 = 1,
        UnLockAE = 2,
        UnlockSE = 5,
        UnlockAE2SE2Ship3Satellite1 = 7,
        UnlockAE3SE3Satellite2 = 14,
    }

    /// <summary>
    /// Ship ids unlocked by TypeLevelFirstUnlock.
    /// </summary>
    public enum TypeShip
    {
        UW_01_B2 = 1,
        UW_03_B3 = 2,
        UW_04_B3 = 3,
    }

    /// <summary>
    /// AE ids unlocked by TypeLevelFirstUnlock.
    /// </summary>
    public enum TypeShotItem
    {
        UW_05_B3 = 1,
        StarFish = 2,
    }

    /// <summary>
    /// SE ids unlocked by TypeLevelFirstUnlock.
    /// </summary>
    public enum TypeSlideItem
    {
        HP_02_B3 = 1,
        HP_04_B4 = 2,
    }
}
