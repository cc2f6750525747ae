/*
 * Pauses play when its state is entered, choosing the setup by the current game mode. Most modes
 * show the pause panel, hide the pause button and set the time scale to 0. Endless first passes
 * score, coins, bombs and shields to the endless mode controller. PVP modes go to OnEnterPVP,
 * which has an empty body, so time keeps running there.
 */
using UnityEngine;
using Common.FSM;
using SkyForce;

public class PauseGameAction: FSMAction
{
	private GameController gameController;

    public PauseGameAction(FSMState owner) : base(owner)
    {

    }

    public void Init(GameController _gameController)
	{
		gameController = _gameController;
	}

	public override void OnEnter ()
	{
		base.OnEnter ();
        switch (GameManager.Instance.profileUser.GetCurrentGameModeSelect())
        {
            case GameMode.Campain:
                Setup();
                break;

            case GameMode.PVP_1vs1:
            case GameMode.PVP_1vs3:
            case GameMode.PVP_War:
                OnEnterPVP();
                break;

            case GameMode.Endless:
                SetupEndless();
                break;

            case GameMode.TryShip:
                Setup();
                break;

            case GameMode.BossMode:
                Setup();
                break;

            default:
                Setup();
                break;
        }
    }

    void Setup()
    {
        // PrepareResumeGameAction's OnExit sets the time scale back to 1 and shows the pause
        // button hidden here again.
        gameController.uiController.ShowPauseGamePanel(true);
        gameController.uiController.topUIPanel.ActiveBtnPause(false);
        Helper.SetTimeScale(0);
    }

    void SetupEndless()
    {
        GameManager.Instance.endlessModeController.SetModeEndlessWhenPause(gameController.data.score.Value,
                                                                           gameController.data.coin,
                                                                           gameController.data.numBomb,
                                                                           gameController.data.numShield);
        Setup();
    }

    public void OnEnterPVP()
    {

    }

    public override void OnUpdate ()
	{
		base.OnUpdate ();
	}

	public override void OnExit ()
	{
		base.OnExit ();
	}
}
