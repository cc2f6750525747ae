namespace SkyForce
{
    /// <summary>
    /// (byte)mode is the best-score key. Campaign is the same mode as Campain.
    /// </summary>
    public enum GameMode
    {
        Campain,
        Campaign = Campain,
        Endless,
        BossMode,
        TryShip,
        EventHalloween,
        PVP_1vs1,
        PVP_1vs3,
        PVP_War,
    }

    /// <summary>
    /// The game FSM's state ids, starting at 1: GameController starts the machine with Start(1)
    /// (PrepareStartGame), and PvpIngameController reads GameOver as 7.
    /// </summary>
    public enum GameState
    {
        PrepareStartGame = 1,
        InGame,
        PauseGame,
        PrepareResumGame,
        PreGameOver,
        PrepareRevive,
        GameOver,
        MiddleChangeLevelModeEndless,
    }

    /// <summary>
    /// Difficulty; a level's mode 0 is Easy.
    /// </summary>
    public enum TypeMode
    {
        Easy,
        Normal,
        Heroeic,
    }

    public enum TypeModeLobby
    {
        None,
        ChooseLevel,
        ChooseMode,
        UpgradeShip,
        PVPLobby,
        PVPWar,
        PVPQuickPlay1vs1,
        PVPQuickPlay1vs3,
    }

    /// <summary>
    /// (int) is the mission index.
    /// </summary>
    public enum TypeMission
    {
        One,
        Two,
        Three,
    }

    public enum TypeMissionMode
    {
    }

    /// <summary>
    /// Saved in prefs "Control"; the default 1 is TOUCH.
    /// </summary>
    public enum TypeControl : byte
    {
        SWIPE,
        TOUCH,
    }

    /// <summary>
    /// Saved in prefs "PositionSkill"; the default 1 is RIGHT.
    /// </summary>
    public enum PositionSkill : byte
    {
        LEFT,
        RIGHT,
    }

    public enum TypeRewardVideoIngame
    {
        None,
        X2_Coin,
        Rivive,
    }

    /// <summary>
    /// (int) is the saved tutorial id.
    /// </summary>
    public enum TypeTutorial
    {
        TutorialCompleteLevl1,
        TutUpgradeAircraft,
        TutCompleteLevl2,
        TutEquipAE,
    }

    public enum TypeMap
    {
        Dragon_Bay,
        Dark_Desert,
        Ruined_City,
        Winter,
        Volcanic_Eruptions,
        Strom_Zone,
        Halloween,
        WildWest,
    }

    public enum TypeMove
    {
        Path,
        Straight,
    }

    public enum TypePath
    {
    }

    public enum TypeSide
    {
        Left,
        Right,
        Bottom,
        Top,
    }

    public enum TypeWaveBullet
    {
    }

    /// <summary>
    /// Value = index into the enemy data list and the enemy pools, in that asset's order.
    /// </summary>
    public enum TypeEnemy : byte
    {
        Miniboss_I3,
        Miniboss_I3_V2,
        I1,
        I1_V2,
        I1_BigBoss3,
        CreepBigBoss5,
        O1,
        B1_Path,
        B1_Straight,
        B2_Miniboss,
        C1_AI,
        C1_Miniboss,
        R1_Path,
        BigBoss1,
        BodyBoss1,
        H1,
        H2_Support,
        E1_Tower,
        EnemyY1,
        EnemyRocketK1,
        SpiderSmall,
        Dust_Storm_Path,
        ElectricHorizontal_Left,
        ElectricHorizontal_Middle,
        ElectricHorizontal_Right,
        ElectricHorizontal_Vertical,
        Electric_L1,
        Electric_M1,
        Electric_R1,
        Electric_V1,
        Wall_Left,
        Wall_Middle,
        Wall_Right,
        EnemySnow_Small_Straight,
        EnemySnow_Small_Left,
        EnemySnow_Small_Right,
        EnemySnow_Normal_Straight,
        EnemySnow_Normal_Left,
        EnemySnow_Normal_Right,
        EnemySnow_Big_Straight,
        EnemySnow_Big_Left,
        EnemySnow_Big_Right,
        BossSpider, // the spider boss (BossSpiderController) of the Halloween event's level
    }

    /// <summary>
    /// Index into the battle-break prefabs and pools.
    /// </summary>
    public enum TypeBattleBreak
    {
        None,
        Battle,
        Tank_T1,
        Battle_MiniBoss,
    }

    /// <summary>
    /// (int) is the boss level key.
    /// </summary>
    public enum TypeBoss
    {
    }

    /// <summary>
    /// Index into the explosion effect prefabs; 7 is the black-hole hit effect
    /// (EnemyController reads fxExploision[7] directly).
    /// </summary>
    public enum TypeEffectExploision
    {
        EffectE_xploision_Enemy_Sky1,
        EffectE_xploision_Enemy_Sky2,
        EffectE_xploision_Enemy_Sky3,
        EffectE_xploision_Enemy_Sky4,
        EffectE_xploision_Enemy_Water2,
        EffectE_xploision_Enemy_Water3,
        EffectE_xploision_Rocket,
        Effect_Exploision_Bullet_BlackHole,
        Effect_Exploision_Bullet,
        Effect_Exploision_Bullet_ShipDarkBat,
    }

    /// <summary>
    /// Index into the item and item-text prefabs and pools (below 8, Shield = 3 as the PvP players
    /// read it); sent over the network as a byte. Gold is never pooled.
    /// </summary>
    public enum TypeItem : byte
    {
        Coin,
        Health,
        Magnet,
        Shield,
        Pow,
        LevelPlus,
        Pumpkin,
        BoxDevice,
        Gold,
    }

    public enum TypeBooster
    {
        Shield,
        Missle,
        Pow,
        Hp,
    }

    /// <summary>
    /// Scene build indexes: 1 is the main menu, 2 the game play scene.
    /// </summary>
    public enum SceneIndex
    {
        MENU = 1,
    }

    public enum SceneGame
    {
        Scene_GamePlay = 2,
    }

    public enum GameScene
    {
        Game = 2,
    }
}
