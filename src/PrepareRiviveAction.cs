/*
 * Brings the player's ship back after a death and counts down before play resumes. OnEnter
 * restores health, starts a countdown over a dark background and turns on the revive shield.
 * OnUpdate eases the ship toward a point 2 units above the bottom edge. The coroutine waits 1.7
 * seconds, starts the shooting animation, waits 1.3 more and switches to InGame.
 */
using System.Collections;
using UnityEngine;
using Common.FSM;
using DG.Tweening;
using SkyForce;

public class PrepareRiviveAction : FSMAction
{
    private GameController gameController;
    private Vector3 positionShipStart;
    /// <summary>
    /// Set to true once in Init, so only the first callback revive builds a fresh player; later
    /// revives keep the current ship.
    /// </summary>
    private bool isResetNewShip;

    public PrepareRiviveAction(FSMState owner) : base(owner)
    {

    }

    public void Init(GameController _gameController)
    {
        gameController = _gameController;
        isResetNewShip = true;
    }

    public override void OnEnter()
    {
        base.OnEnter();
        SetPositionStartShip();

        if (gameController.isCallback)
        {
            if (isResetNewShip)
            {
                isResetNewShip = false;
                // A fresh player is built, the game is reset, and HP is reported as 1.
                gameController.InitPlayer(true);
                gameController.Reset();
                EventManager.Instance.Raise(new EventUpdateHp(1));
            }
            else
            {
                // The restored HP is the diamond or video backup percentage from the UI data,
                // depending on how the revive was paid.
                float hp = gameController.isReviveByDiamond ? GameManager.Instance.dataUI.percentBackupDiamon : GameManager.Instance.dataUI.percentBackupVideo;
                gameController.shipController.Reset(hp);
                EventManager.Instance.Raise(new EventUpdateHp(hp));
            }
        }
        else
        {
            float hp = gameController.isReviveByDiamond ? GameManager.Instance.dataUI.percentBackupDiamon : GameManager.Instance.dataUI.percentBackupVideo;
            gameController.shipController.Reset(hp);
            EventManager.Instance.Raise(new EventUpdateHp(hp));
        }

        gameController.StartCoroutine(PrepareStartGame());

        gameController.StartCoroutine(gameController.uiController.topUIPanel.SetUICountDown(4));
        gameController.uiController.topUIPanel.SetAlphaPanelBG(1);
        gameController.shipController.shipData.SetShieldWhenRivive(true);
        gameController.shipController.shipData.ActiveShieldRivive(true);
    }

    public override void OnUpdate()
    {
        base.OnUpdate();
        gameController.shipController.PrepareStartGame(positionShipStart, 0.05f);
    }

    IEnumerator PrepareStartGame()
    {
        // The two waits add up to 3 seconds, while the countdown started in OnEnter begins at 4.
        yield return gameController.StartCoroutine(Helper.WaitForRealSeconds(1.7f));
        gameController.shipController.shipData.SetAnimationStartShoot();
        yield return gameController.StartCoroutine(Helper.WaitForRealSeconds(1.3f));
        gameController.fsmController.ChangeState(GameState.InGame);
        gameController.uiController.topUIPanel.SetAlphaPanelBG(0);
    }

    void SetPositionStartShip()
    {
        positionShipStart = GameManager.Instance.tranSideBottom.position;
        positionShipStart.y += 2;
        positionShipStart.z = 0;
    }
}
