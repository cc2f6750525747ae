/*
 * Builds and drives the match-level state machine that moves a play session between start, play,
 * pause, resume, pre-game-over, revive, game over and an endless-mode level change. InitFSM
 * creates one FSMState per GameState value, pairs each with its action object, wires the allowed
 * transition ids and finally hands every action the shared GameController. ChangeState then
 * switches the machine to the state object for a requested GameState. InitFSM must run before
 * ChangeState, because ChangeState dereferences GameFSM, which stays null until then.
 */
using UnityEngine;
using Common.FSM;
using SkyForce;

public class FSMController
{
    private FSMState prepareStartGameState;
    private PreStartGameAction preStartGameAction;

    /// <summary>
    /// Left public, unlike most of the other states, so other code can compare against or reference
    /// the play and game-over states directly.
    /// </summary>
    public FSMState inGameState;
    private InGameAction inGameAction;

    private FSMState pauseGameState;
    private PauseGameAction pauseGameAction;

    private FSMState prepareResumeGameState;
    private PrepareResumeGameAction prepareResumeGameAction;

    private FSMState preGameOverState;
    private PreGameOverAction preGameOverAction;

    private FSMState prepareReviveState;
    private PrepareRiviveAction prepareRiviveAction;

    public FSMState gameOverState;
    private GameOverAction gameOverAction;

    private FSMState middleChangLevelEndlessState;
    private MiddleChangeLevelEndlessAction middleChangLevelEndlessAction;

    /// <summary>
    /// Set only by InitFSM; a second InitFSM call replaces the machine and all state and action
    /// objects.
    /// </summary>
    public FSM GameFSM { get; private set; }

    public void InitFSM(GameController gameController)
    {
        // States are keyed by the integer value of the GameState enum, so these casts must match
        // the ids that ChangeState and the actions assume.
        GameFSM = new FSM("game FSM");
        prepareStartGameState = GameFSM.AddState((int)GameState.PrepareStartGame);
        inGameState = GameFSM.AddState((int)GameState.InGame);
        pauseGameState = GameFSM.AddState((int)GameState.PauseGame);
        prepareResumeGameState = GameFSM.AddState((int)GameState.PrepareResumGame);
        preGameOverState = GameFSM.AddState((int)GameState.PreGameOver);
        prepareReviveState = GameFSM.AddState((int)GameState.PrepareRevive);
        gameOverState = GameFSM.AddState((int)GameState.GameOver);

        // The endless level-change state gets no AddTransition entry below; it is reached only
        // through ChangeState.
        middleChangLevelEndlessState = GameFSM.AddState((int)GameState.MiddleChangeLevelModeEndless);

        // Each action is built with its owning state, and then added to that same state, so the
        // pairing appears twice and both halves must stay in step.
        preStartGameAction = new PreStartGameAction(prepareStartGameState);
        inGameAction = new InGameAction(inGameState);
        pauseGameAction = new PauseGameAction(pauseGameState);
        prepareResumeGameAction = new PrepareResumeGameAction(prepareResumeGameState);
        preGameOverAction = new PreGameOverAction(preGameOverState);
        prepareRiviveAction = new PrepareRiviveAction(prepareReviveState);
        gameOverAction = new GameOverAction(gameOverState);
        middleChangLevelEndlessAction = new MiddleChangeLevelEndlessAction(middleChangLevelEndlessState);


        prepareStartGameState.AddAction(preStartGameAction);
        inGameState.AddAction(inGameAction);
        pauseGameState.AddAction(pauseGameAction);
        prepareResumeGameState.AddAction(prepareResumeGameAction);
        preGameOverState.AddAction(preGameOverAction);
        prepareReviveState.AddAction(prepareRiviveAction);
        gameOverState.AddAction(gameOverAction);
        middleChangLevelEndlessState.AddAction(middleChangLevelEndlessAction);


        // Transition ids come from ChangeToGameAction; InGame can leave to Pause, PreGameOver or
        // GameOver, and PreGameOver can go to GameOver, PrepareRevive or back to PrepareStartGame.
        prepareStartGameState.AddTransition((int)ChangeToGameAction.PrepareStartGame2InGame, inGameState);
        inGameState.AddTransition((int)ChangeToGameAction.InGame2PauseGame, pauseGameState);
        pauseGameState.AddTransition((int)ChangeToGameAction.PauseGame2PrepareResumGame, prepareResumeGameState);
        prepareResumeGameState.AddTransition((int)ChangeToGameAction.PrepareResumGame2InGame, inGameState);
        inGameState.AddTransition((int)ChangeToGameAction.InGame2PreGameOver, preGameOverState);
        inGameState.AddTransition((int)ChangeToGameAction.InGame2GameOver, gameOverState);
        preGameOverState.AddTransition((int)ChangeToGameAction.PreGameOver2GameOver, gameOverState);
        preGameOverState.AddTransition((int)ChangeToGameAction.PreGameOver2PrepareRevive, prepareReviveState);
        prepareReviveState.AddTransition((int)ChangeToGameAction.PrepareRevive2InGame, inGameState);
        preGameOverState.AddTransition((int)ChangeToGameAction.PreGameOver2StartGame, prepareStartGameState);

        // Init runs last, after every state, action and transition exists, so an action's Init
        // sees a fully wired machine.
        preStartGameAction.Init(gameController);
        inGameAction.Init(gameController);
        pauseGameAction.Init(gameController);
        prepareResumeGameAction.Init(gameController);
        preGameOverAction.Init(gameController);
        prepareRiviveAction.Init(gameController);
        gameOverAction.Init(gameController);
        middleChangLevelEndlessAction.Init(gameController);

    }

    /// <summary>
    /// Selects the target by state object through ChangeToState, not by firing a transition id, so
    /// any GameState case below can be entered from any current state.
    /// </summary>
    public void ChangeState(GameState newState)
    {
        // The background is stopped on every call, even for a value with no matching case; the
        // InGame, GameOver and endless level-change actions clear this flag again in their
        // OnEnter.
        Singleton<GameController>.Instance.mapController.isStopBG = true;
        // A GameState value with no case leaves the current state unchanged.
        switch (newState)
        {
            case GameState.PrepareStartGame:
                GameFSM.ChangeToState(prepareStartGameState);

                break;
            case GameState.InGame:
                GameFSM.ChangeToState(inGameState);

                break;
            case GameState.PauseGame:
                GameFSM.ChangeToState(pauseGameState);
                break;
            case GameState.PrepareResumGame:
                GameFSM.ChangeToState(prepareResumeGameState);
                break;
            case GameState.PreGameOver:
                GameFSM.ChangeToState(preGameOverState);
                break;
            case GameState.PrepareRevive:
                GameFSM.ChangeToState(prepareReviveState);
                break;
            case GameState.GameOver:
                GameFSM.ChangeToState(gameOverState);
                break;
            case GameState.MiddleChangeLevelModeEndless:
                GameFSM.ChangeToState(middleChangLevelEndlessState);
                break;
        }
    }

}
