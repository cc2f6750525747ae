/*
 * Bridges two endless-mode levels. On entering, it clears old enemies, picks the next level or
 * level group, rotating the play mode when every group is used up, shows a cloud transition and
 * then, through chained coroutines, sets up the new level 0.95 seconds later and returns to InGame
 * 3 seconds after that. Meanwhile OnUpdate lets the player keep moving and shooting while the map
 * and transition background scroll, with no enemy updates. The mode counter is taken from the
 * profile on the first entry only, and kept across later entries.
 */
using Common.FSM;
using UnityEngine;
using System.Collections;
using SkyForce;
using I2.Loc;
using DG.Tweening;
using System.Collections.Generic;

public class MiddleChangeLevelEndlessAction : FSMAction
{
    private GameController gameController;

    /// <summary>
    /// Counts how many times the endless level list has wrapped; it drives which mode is selected
    /// after each wrap.
    /// </summary>
    private int indexResetLevel;

    public MiddleChangeLevelEndlessAction(FSMState owner) : base(owner) { }

    private TypeMode typeMode;

    /// <summary>
    /// Vertical offset added above the top screen edge to place the transition background.
    /// </summary>
    private float offsetY = 50;

    /// <summary>
    /// True from Init until the first OnEnter, so the profile's mode select is read into
    /// indexResetLevel only once.
    /// </summary>
    private bool isStartSetup;

    public void Init(GameController controller)
    {
        gameController = controller;
        indexResetLevel = 0;
        isStartSetup = true;
    }

    public override void OnEnter()
    {
        base.OnEnter();   
        gameController.poolController.DestroyOldEnemy();
        if (isStartSetup)
        {
            isStartSetup = false;
            indexResetLevel = Singleton<GameManager>.Instance.profileUser.GetCurrentModeSelect();
        }
        gameController.mapController.isStopBG = false;
        DebugCustom.LogEditor("Middle Endless");      
        // The level is chosen before the clouds and the setup coroutine start, so InitModeEndless
        // works on the newly chosen level.
        LoadLevelToPlay();
        gameController.mapController.InstanceCloundStart();
        SetupCloundTranfer();
        gameController.StartCoroutine(SetupLevel());
    }

    /// <summary>
    /// Total delay before play resumes is 0.95 plus 3, about 3.95 seconds after entering.
    /// </summary>
    IEnumerator SetupLevel()
    {
        yield return new WaitForSeconds(0.95f);
        gameController.InitModeEndless();
        gameController.StartCoroutine(GoShoot());
    }

    void SetupCloundTranfer()
    {
        Vector3 temp = Singleton<GameManager>.Instance.tranSideTop.position;
        temp.y += offsetY;
        gameController.mapController.moveBgStart.transform.position = temp;
        gameController.mapController.moveBgStart.gameObject.SetActive(true);
    }

    /// <summary>
    /// When no level is left in the current group, it tries the next group; when no group is left
    /// either, it resets to 1, reloads a group and a level, and advances the mode.
    /// </summary>
    void LoadLevelToPlay()
    {
        if (!Singleton<GameManager>.Instance.endlessModeController.GetLevelToLoad())
        {
            if (Singleton<GameManager>.Instance.endlessModeController.GetGroupLevelToLoad())
            {
                Singleton<GameManager>.Instance.endlessModeController.GetLevelToLoad();
            }
            else
            {
                Singleton<GameManager>.Instance.endlessModeController.ResetLevelModeEnless(1);
                Singleton<GameManager>.Instance.endlessModeController.GetGroupLevelToLoad();
                Singleton<GameManager>.Instance.endlessModeController.GetLevelToLoad();
                // Starting from 0, the first wrap sets mode 1, the second sets mode 2, and every
                // later wrap keeps mode 2; the % 3 never changes 1 or 2.
                if (indexResetLevel < 2)
                {
                    indexResetLevel++;
                    Singleton<GameManager>.Instance.profileUser.SetCurrentModeSelect(indexResetLevel % 3);
                }
                else
                {
                    Singleton<GameManager>.Instance.profileUser.SetCurrentModeSelect(2);
                }
                // Persists whichever mode was just set, so the next endless run starts in it.
                Singleton<PlayerDataManager>.Instance.SetModeToPlayEndless(Singleton<GameManager>.Instance.profileUser.GetCurrentModeSelect());
            }
        }
    }


    /// <summary>
    /// Allows movement and firing during the transition but updates neither enemies nor waves.
    /// </summary>
    public override void OnUpdate()
    {
        base.OnUpdate();

        gameController.mapController.UpdateMap();
        gameController.playerInput.CheckUserInput();
        gameController.shipController.Move(gameController.playerInput.direction);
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

        gameController.mapController.moveBgStart.UpdateMove();
    }

    IEnumerator GoShoot()
    {
        yield return new WaitForSeconds(3f);
        gameController.InitPlayerSupport();
        // Reentering InGame runs InGameAction.OnEnter again, which also saves an endless
        // checkpoint.
        gameController.fsmController.ChangeState(GameState.InGame);
    }

    public override void OnExit()
    {
        base.OnExit();
        // Hides the transition background once play resumes.
        gameController.mapController.moveBgStart.gameObject.SetActive(false);
    }
}
