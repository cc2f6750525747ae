/// <summary>
/// State ids of the BigBoss1 and BigBoss2 machines (passed to AddState uncast).
/// </summary>
public enum FSMStateID
{
    BigBoss1StartMove,
    BigBoss1SpawnEnemy,
    BigBoss1MoveAI,
    BigBoss1Finish,
    Boss2StartMove,
    Boss2Move,
    BigBoss2Attack,
}

public enum FSMTransitionID
{
    BigBoss1CanSpawnEnemy,
    BigBoss1CanMoveAI,
    BigBoss1CanMoveFinish,
}

/// <summary>
/// Move is the id BigBoss4Controller starts its machine on: the Appear state.
/// </summary>
public enum BigBossStateCommon
{
    Move = (int)SkyForce.BigBoss4State.Appear,
}

/// <summary>
/// Idle is the id BossSpiderController starts its machine on once the entrance delay is over: the
/// Move_Start state, whose action turns the colliders on when it exits.
/// </summary>
public enum TypeState
{
    Idle = (int)TypeAttackSpider.Move_Start,
}
