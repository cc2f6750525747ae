/*
 * Plays the intro before a round. OnEnter resets game info and the map, shows the starting
 * background, hides the skill button, doubles the ship's scale and starts two timed coroutines.
 * OnUpdate eases the ship toward its start point and scrolls the map and start background each
 * frame. At 1.1 seconds the ship shrinks to normal size over one second and starts its shooting
 * animation. At 3 seconds the boss warning is checked, support ships are set up and the state
 * moves to InGame, and this state's exit hides the start background.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Common.FSM;
using DG.Tweening;
using SkyForce;

public class PreStartGameAction : FSMAction
{
    private GameController gameController;
    private Vector3 positionShipStart;

    public PreStartGameAction(FSMState owner) : base(owner)
    {

    }

    public void Init(GameController _gameController)
    {
        gameController = _gameController;
    }

    public override void OnEnter()
    {
        base.OnEnter();
        gameController.InitInfo(false);
        SetupPosStartShip();
        gameController.shipController.SetScaleShip(new Vector3(2f, 2f, 1f));
        gameController.StartCoroutine(GoShoot());
        gameController.StartCoroutine(SetAniPrepareShoot());

        gameController.uiController.topUIPanel.SetAlphaPanelBG(0);
        gameController.mapController.InitData();
        gameController.mapController.moveBgStart.gameObject.SetActive(true);
        gameController.uiController.topUIPanel.ActiveBtnSkill(false);
        GameController.Instance.mapController.isStopBG = false;

        if (GameManager.Instance.profileUser.GetCurrentGameModeSelect() == GameMode.Endless)
        {
            // Endless shows the total time already played, cast down to whole seconds.
            gameController.uiController.topUIPanel.UpdateUiTotalTime((int)GameManager.Instance.endlessModeController.timePlayEndless);
        }
    }

    public override void OnUpdate()
    {
        base.OnUpdate();
        gameController.shipController.PrepareStartGame(positionShipStart, 0.05f);
        gameController.mapController.UpdateMap();
        gameController.mapController.moveBgStart.UpdateMove();
    }

    public override void OnExit()
    {
        base.OnExit();
        gameController.mapController.moveBgStart.gameObject.SetActive(false);
    }

    void SetupPosStartShip()
    {
        // The start point sits 2 units above the bottom edge, at z 0.
        positionShipStart = GameManager.Instance.tranSideBottom.position;
        positionShipStart.y += 2;
        positionShipStart.z = 0;
    }

    IEnumerator GoShoot()
    {
        yield return new WaitForSeconds(3);
        gameController.CheckWarningBoss();
        gameController.InitPlayerSupport();
        gameController.fsmController.ChangeState(GameState.InGame);
    }

    IEnumerator SetAniPrepareShoot()
    {
        yield return new WaitForSeconds(1.1f);
        gameController.shipController.transform.DOScale(Vector3.one, 1);
        gameController.shipController.shipData.SetAnimationStartShoot();
    }
}
