/*
 * Runs active gameplay while the machine is in the InGame state. OnEnter resets input, enables the
 * shooting effects and the pause and skill buttons, drops the revive shield and restarts the
 * background. Each OnUpdate reads input, moves and fires the ship and its attachments, advances
 * map, waves, enemies, items and the bomb skill, and updates play timers. In endless mode it also
 * saves progress on enter, counts total play time with unscaled time, and saves that total on
 * exit.
 */
using UnityEngine;
using Common.FSM;
using SkyForce;

public class InGameAction : FSMAction
{
	private GameController gameController;
	/// <summary>
	/// Accumulates seconds toward the next one-minute UI refresh; it is never reset on enter, so a
	/// partial minute carries over between visits to this state.
	/// </summary>
	private float _time;
	public InGameAction(FSMState owner) : base(owner) { }

	public void Init(GameController _gameController)
	{
		gameController = _gameController;
	}

	public override void OnEnter()
	{
		if (Singleton<GameManager>.Instance.profileUser.GetCurrentGameModeSelect() == GameMode.Endless)
		{
			// Saves an endless checkpoint every time play resumes, including after pause, revive
			// or a level change.
			Singleton<PlayerDataManager>.Instance.SavePointEndless(false);
		}
		Singleton<GameController>.Instance.isActionIngame = true;
		base.OnEnter();
		gameController.playerInput.Init();
		gameController.uiController.topUIPanel.SetInteractableBtnPause(true);
		gameController.shipController.ActiveFxShoot(true);
		gameController.uiController.topUIPanel.ActiveBtnSkill(true);

		// The shield coroutine runs on the GameController, because this action is not a
		// MonoBehaviour.
		gameController.StartCoroutine(gameController.shipController.DisableShieldRivive());
		gameController.shipController.SetParentAE(false);
		Singleton<GameController>.Instance.mapController.isStopBG = false;
	}

	public override void OnUpdate()
	{
		base.OnUpdate();

		if (gameController.playerSupport != null)
		{
			gameController.playerSupport.UpdateShip();
		}

		// Input must be read before Move so the ship uses this frame's direction.
		gameController.playerInput.CheckUserInput();
		gameController.shipController.Move(gameController.playerInput.direction);
		gameController.shipController.DamagePerSecond();
		gameController.shipController.Shoot();

		if (gameController.shipController.aeLeftController != null)
		{
			gameController.shipController.aeLeftController.Shoot();
		}
		if (gameController.shipController.aeRightController != null)
		{
			gameController.shipController.aeRightController.Shoot();
		}

		if (gameController.shipController.seController != null)
		{
			gameController.shipController.seController.Shoot();
		}
		gameController.mapController.UpdateMap();
		gameController.mapController.UpdateWaves();
		gameController.UpdateEnemy();
		gameController.itemController.UpdateItems();
		// PvP time is recomputed from startTime each frame rather than summed, so it is always
		// elapsed Time.time since the start.
		gameController.data.pvpTimePlay = Time.time - gameController.data.startTime;
		if (gameController.data.isActiveTimePlay)
		{
			gameController.data.timePlay += Time.deltaTime;
			gameController.uiController.uiMissionIngame.ShowMission(TypeUIMission.Complete_Level_In_1_minute, (int)gameController.data.timePlay);
		}

		gameController.skillBomb.UpdateBomb();

		UpdateTotalTimeEndless();
	}

	/// <summary>
	/// Uses unscaledDeltaTime, so both totals keep counting when Time.timeScale is changed; the UI
	/// refreshes once per 60 seconds, and any overshoot such as 60.02 is dropped when _time resets
	/// to 0.
	/// </summary>
	private void UpdateTotalTimeEndless()
	{
		if (Singleton<GameManager>.Instance.profileUser.GetCurrentGameModeSelect() == GameMode.Endless)
		{
			_time += Time.unscaledDeltaTime;
			Singleton<GameManager>.Instance.endlessModeController.timePlayEndless += Time.unscaledDeltaTime;
			if (_time >= 60)
			{
				gameController.uiController.topUIPanel.UpdateUiTotalTime((int)Singleton<GameManager>.Instance.endlessModeController.timePlayEndless);
				_time = 0;
			}
		}
	}

	public override void OnExit()
	{
		base.OnExit();
		gameController.shipController.ActiveFxShoot(false);
		gameController.uiController.topUIPanel.ActiveBtnSkill(false);
		Singleton<GameController>.Instance.isActionIngame = false;

		if (Singleton<GameManager>.Instance.profileUser.GetCurrentGameModeSelect() == GameMode.Endless)
		{
			// The saved total is truncated to whole seconds, for example 125.9 saves 125.
			Singleton<PlayerDataManager>.Instance.SaveTotalTimeEndless((int)Singleton<GameManager>.Instance.endlessModeController.timePlayEndless);
		}
	}

	void CreateWave()
	{

	}
}
