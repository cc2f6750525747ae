/*
 * Builds and drives the BigBoss1 state machine. InitFSM creates four states (start move, spawn
 * enemy, move AI, finish), attaches one action to each, registers transitions and gives every
 * action the boss. ChangeState maps the BigBoss1State enum to the matching FSMState and calls
 * ChangeToState with it. InitFSM must run before ChangeState, because GameFSM and the state fields
 * are null until then.
 */
using UnityEngine;
using Common.FSM;
public class FSMBigBoss1Controller
{
    public FSM GameFSM { get; private set; } // class qu?n lý fsm

    //State
    FSMState startMoveState;
    FSMState spawnEnemyState;
    FSMState moveAIState;
    FSMState moveFinishState;

    //Action
    private BigBossStartAction startMoveAction;
    private BigBossSpawnEnemyAction spawnEnemyAction;
    private BigBossMoveAIaction moveAIAction;
    private BigBossFinishAction moveFinishAction;

    //khoi tao
    public void InitFSM(BigBoss1Controller bigboss1)
    {
        GameFSM = new FSM("game FSM BigBoss1");

        //add State vao fsm
        startMoveState = GameFSM.AddState(FSMStateID.BigBoss1StartMove);
        spawnEnemyState = GameFSM.AddState(FSMStateID.BigBoss1SpawnEnemy);
        moveAIState = GameFSM.AddState(FSMStateID.BigBoss1MoveAI);
        moveFinishState = GameFSM.AddState(FSMStateID.BigBoss1Finish);

        //C?p nh?t Action cho state
        startMoveAction = new BigBossStartAction(startMoveState);
        spawnEnemyAction = new BigBossSpawnEnemyAction(spawnEnemyState);
        moveAIAction = new BigBossMoveAIaction(moveAIState);
        moveFinishAction = new BigBossFinishAction(moveFinishState);

        //add action vao state
        startMoveState.AddAction(startMoveAction);
        spawnEnemyState.AddAction(spawnEnemyAction);
        moveAIState.AddAction(moveAIAction);
        moveFinishState.AddAction(moveFinishAction);

        //Câp nh?t transition cho state
        startMoveState.AddTransition(FSMTransitionID.BigBoss1CanSpawnEnemy, spawnEnemyState);
        // Registered transitions: start move leads to spawn, spawn and move AI lead to each other,
        // and both can reach finish.
        spawnEnemyState.AddTransition(FSMTransitionID.BigBoss1CanMoveAI, moveAIState);
        moveAIState.AddTransition(FSMTransitionID.BigBoss1CanSpawnEnemy, spawnEnemyState);
        spawnEnemyState.AddTransition(FSMTransitionID.BigBoss1CanMoveFinish, moveFinishState);
        moveAIState.AddTransition(FSMTransitionID.BigBoss1CanMoveFinish, moveFinishState);

        //Chuy?n b?ng than b?ng ko bi m?t fps, do ra chay vao cac action update lien tuc
        startMoveAction.Init(bigboss1);
        // Init runs after every state and action exists, and all four actions share the one boss
        // reference.
        spawnEnemyAction.Init(bigboss1);
        moveAIAction.Init(bigboss1);
        moveFinishAction.Init(bigboss1);
    }

    public void ChangeState(SkyForce.BigBoss1State newState)
    {
        // An enum value without a case leaves the current state unchanged.
        switch (newState)
        {
            case SkyForce.BigBoss1State.StartMove:
                GameFSM.ChangeToState(startMoveState);
                break;
            case SkyForce.BigBoss1State.SpawnEnemy:
                GameFSM.ChangeToState(spawnEnemyState);
                break;
            case SkyForce.BigBoss1State.MoveAI:
                GameFSM.ChangeToState(moveAIState);
                break;
            case SkyForce.BigBoss1State.Finish:
                GameFSM.ChangeToState(moveFinishState);
                break;
        }
    }
}
