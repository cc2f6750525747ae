/// <summary>
/// Game event identifiers, with None at zero as the default; the remaining members name path,
/// wheel, boss, tower and web occurrences, numbered in declaration order.
/// </summary>
public enum EventID
{
    None,
    SplineAnimatorChangePath_PauseMove,
    SplineAnimatorChangePath_ResumeMove,
    LuckyWheelSpining,
    LuckyWheelStopSpin,
    BigBoss5CommandAttack,
    ElectricPartC3_InPosition,
    GunNearBigBoss6_InPosition,
    EndPlayEvent,
    BossSpriderAppearDone,
    StackCleared,
    EnemyBigBoss7Die,
    BigBoss7Die,
    TowerLaserBigDie,
    TowerLaserSmallDie,
    ActiveWeb,
}
