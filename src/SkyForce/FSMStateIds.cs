namespace SkyForce
{
    /// <summary>
    /// Move1 is the id InitInfor starts the machine on: the start-move state.
    /// </summary>
    public enum BigBoss1State
    {
        StartMove,
        SpawnEnemy,
        MoveAI,
        Finish,
        Move1 = (int)FSMStateID.BigBoss1StartMove,
    }

    public enum BigBoss2State
    {
        StartMove,
        Move,
        Attack,
    }

    public enum BigBoss4State
    {
        Appear,
        Attack,
    }

    /// <summary>
    /// Idle (MiniBossC1Controller) and Move1 (EnemyC1Controller, whose FSM uses MiniBossState ids)
    /// are the ids the machines start on: the start-move state of each.
    /// </summary>
    public enum MiniBossC1State
    {
        StartMove,
        SpawnEnemy,
        Move,
        Shoot,
        MoveDie,
        Move1 = (int)MiniBossState.StartMove,
        Idle = StartMove,
    }

    public enum MiniBossC1Transition
    {
        Shoot,
        MoveState,
        SpawnEnemy,
        MoveDie,
    }

    public enum MiniBossState
    {
        StartMove,
        SpawnEnemy,
        Move,
        MoveFinish,
    }

    public enum EnemyTransition
    {
        MiniBoss_FinishMove,
        MiniBoss_Continue_Move,
        MiniBoss_Stop_Move,
        MiniBoss_Move_Finish,
    }

    /// <summary>
    /// StartMove 0, Move 1, Attack 2: the start action switches with GameFSM.Start(1).
    /// </summary>
    public enum MinibossBoxingState
    {
        StartMove,
        Move,
        Attack,
    }

    public enum MinibossCircleDieState
    {
        StartMove,
        Idle,
        MoveAttack,
        MoveToPlayer,
        SpawnBomb,
        Shoot,
    }

    /// <summary>
    /// Values as noted beside the AddState calls in fsmInvisibleController.
    /// </summary>
    public enum MinibossInvisibleState
    {
        StartMove = 0,
        MoveAttack = 1,
        SqawnEnemy = 2,
        Idle = 3,
    }

    public enum MinibossT2State
    {
        Move_Start,
        Move,
        Body_Attack,
        Canon_Attack,
        Gun_Attack,
        Fire_Attack,
    }

    /// <summary>
    /// 0, 1 and 2, the raw ids FsmMinibossTank adds its states under.
    /// </summary>
    public enum MinibossTankStage
    {
        Start_Move,
        Attack_Stage_1,
        Attack_Stage_2,
    }

    /// <summary>
    /// 0, 1 and 2, the raw ids FSMMiniBossHelicopter adds its states under.
    /// </summary>
    public enum FSMMiniBossHelicopterState
    {
        PrepareMove,
        Move,
        Attack,
    }

    public enum ChangeToGameAction
    {
        PrepareStartGame2InGame,
        InGame2PauseGame,
        PauseGame2PrepareResumGame,
        PrepareResumGame2InGame,
        InGame2PreGameOver,
        InGame2GameOver,
        PreGameOver2GameOver,
        PreGameOver2PrepareRevive,
        PrepareRevive2InGame,
        PreGameOver2StartGame,
    }
}
