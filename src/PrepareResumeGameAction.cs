/*
 * Counts the player back in after a pause. It shows a countdown over a dark background and plays
 * the ship's attack animation. After three seconds, timed with Helper.WaitForRealSeconds, it
 * switches to InGame. OnExit sets the time scale to 1 and restores the pause button.
 */
using System.Collections;
using Common.FSM;
using SkyForce;

public class PrepareResumeGameAction : FSMAction
{
    private GameController gameController;

    public PrepareResumeGameAction(FSMState owner) : base(owner)
    {

    }

    public void Init(GameController _gameController)
    {
        gameController = _gameController;
    }

    public override void OnEnter()
    {
        base.OnEnter();
        gameController.StartCoroutine(PrepareStartGame());
        // The countdown starts at 4, while the state change waits 3.
        gameController.StartCoroutine(gameController.uiController.topUIPanel.SetUICountDown(4));
        gameController.uiController.topUIPanel.SetAlphaPanelBG(1);
        gameController.shipController.shipData.animationShipController.Attack();
    }

    public override void OnUpdate()
    {
        base.OnUpdate();
    }

    public override void OnExit()
    {
        base.OnExit();
        Helper.SetTimeScale(1);
        gameController.uiController.topUIPanel.ActiveBtnPause(true);
    }

    IEnumerator PrepareStartGame()
    {
        yield return gameController.StartCoroutine(Helper.WaitForRealSeconds(3));
        gameController.fsmController.ChangeState(GameState.InGame);
        gameController.uiController.topUIPanel.SetAlphaPanelBG(0);
    }

}
