/*
 * Runs the tank miniboss's first attack stage as five independent frame timers checked in
 * OnUpdate. The small gun and rocket fire every 3 seconds on a percentage roll, the laser has a
 * warning phase, and the side and top guns run only while isGunPhase2 is set. Each check stops
 * while the tank is dead. OnEnter zeroes all timers, enables the collider and calls
 * ActiveGunPhase2(false). The laser aims by sampling the player ship's X into posPlayer, which the
 * later ShootLaze coroutine reads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Common.FSM;
using DG.Tweening;
using UbhUtils;

public class MinibossTankGunAction : FSMAction
{
    private MinibossTank controller;
    /// <summary>
    /// The side is chosen when the laser warning starts, and ShootLaze reads it after the warning
    /// ends.
    /// </summary>
    private PostionPlayer posPlayer;

    private float timeCheckGunSmall = 0;
    private float timeCheckGunSmallShoot = 3.0f;

    private float timeCheckRocket = 0;
    private float timeCheckRocketShoot = 3.0f;

    private float timeCheckLaze = 0;
    private float timeCheckLazeGun = 2.0f;
    /// <summary>
    /// This is the warning length after the 2-second wait, so a laser cycle fires about 3.3 seconds
    /// after its timer starts.
    /// </summary>
    private float timeChecWarning = 1.3f;
    private bool isWarning;

    private float timeCheckGunSide = 0;
    private float timeGunSideShoot = 3.0f;

    private float timeCheckGunTop = 0;
    private float timeGunTopShoot = 5.0f;

    private float offsetX = 1.5f;

    public MinibossTankGunAction(FSMState owner) : base(owner)
    {

    }

    public void Init(MinibossTank boss)
    {
        controller = boss;
    }

    public override void OnEnter()
    {
        base.OnEnter();
        Setup();
        controller.ActiveBoxCollider(true);
        controller.ActiveGunPhase2(false);
    }

    void Setup()
    {
        timeCheckGunSmall = 0;
        timeCheckRocket = 0;
        timeCheckLaze = 0;
        isWarning = false;
        timeCheckGunSide = 0;
        timeCheckGunTop = 0;
    }

    public override void OnUpdate()
    {
        base.OnUpdate();

        CheckGunSmallShoot();
        CheckRocketShoot();
        CheckLazeGun();
        CheckTowGunSideShoot();
        CheckGunTopShoot();
    }

    void CheckGunSmallShoot()
    {
        if (controller.isDie)
            return;
        timeCheckGunSmall += Time.deltaTime;
        if (timeCheckGunSmall < timeCheckGunSmallShoot)
            return;
        timeCheckGunSmall = 0;
        // Random.Range with ints returns 0 to 99. A percentGunShoot of 30 passes on 31 of those
        // values, about 31 percent. The timer resets whether or not the gun fires.
        if (Random.Range(0, 100) <= controller.percentGunShoot)
        {
            controller.animatorCtr.SetTrigger(Helper.gunSmall);
            controller.GunSmallShoot();
        }
    }

    void CheckRocketShoot()
    {
        if (controller.isDie)
            return;
        timeCheckRocket += Time.deltaTime;
        if (timeCheckRocket < timeCheckRocketShoot)
            return;
        timeCheckRocket = 0;
        if (Random.Range(0, 100) <= controller.percentGunShoot)
        {
            controller.animatorCtr.SetTrigger(Helper.rocketLGun);
            controller.StartCoroutine(controller.GunRocketShoot());
        }
    }

    void CheckLazeGun()
    {
        // While the laser is off or the tank is dead, the warning is hidden each frame, but
        // timeCheckLaze and isWarning keep their values.
        if (!controller.isLazeGun || controller.isDie)
        {
            if (controller.warning.activeSelf)
                controller.warning.SetActive(false);
            return;
        }

        timeCheckLaze += Time.deltaTime;
        if (timeCheckLaze <= timeCheckLazeGun)
            return;

        // Runs once per cycle, on the first frame past 2 seconds. It fixes the side and turns the
        // gun; the middle needs no rotation trigger.
        if (!isWarning)
        {
            isWarning = true;
            posPlayer = GetPosPlayer();
            switch (posPlayer)
            {
                case PostionPlayer.MIDDLE:
                    break;
                case PostionPlayer.LEFT:
                    controller.animatorCtr.SetTrigger(Helper.rotateGunL);
                    break;
                case PostionPlayer.RIGHT:
                    controller.animatorCtr.SetTrigger(Helper.rotateGunR);
                    break;

                default:
                    break;
            }
        }

        if (isWarning)
        {
            if (timeCheckLaze <= timeCheckLazeGun + timeChecWarning)
            {
                WaringLaze();
                return;
            }

            // Past 3.3 seconds the warning hides, the cycle resets, and the shot is fired from a
            // coroutine on the tank.
            controller.warning.SetActive(false);
            timeCheckLaze = 0;
            isWarning = false;
            controller.StartCoroutine(ShootLaze());
        }
    }

    void CheckGunTopShoot()
    {
        if (!controller.isGunPhase2 || controller.isDie)
            return;
        timeCheckGunTop += Time.deltaTime;
        if (timeCheckGunTop < timeGunTopShoot)
            return;
        timeCheckGunTop = 0;
        controller.animatorCtr.SetTrigger(Helper.gunTop);
        controller.GunTopShoot();
    }

    void CheckTowGunSideShoot()
    {
        if (!controller.isGunPhase2 || controller.isDie)
            return;
        timeCheckGunSide += Time.deltaTime;
        if (timeCheckGunSide < timeGunSideShoot)
            return;
        timeCheckGunSide = 0;
        controller.animatorCtr.SetTrigger(Helper.bigGun);
        controller.GunSnackShoot();
    }

    IEnumerator ShootLaze()
    {
        switch (posPlayer)
        {
            case PostionPlayer.MIDDLE:
                controller.animatorCtr.SetTrigger(Helper.gunLazeMid);
                break;
            case PostionPlayer.LEFT:
            case PostionPlayer.RIGHT:
                controller.animatorCtr.SetTrigger(Helper.gunLaze);
                break;
            default:
                break;
        }
        // The 0.3-second gap lets the laser animation play. The death check stops the shot if the
        // tank died in between.
        yield return new WaitForSeconds(0.3f);
        if (controller.isDie) yield break;
        controller.GunLazeShoot();

    }

    void WaringLaze()
    {
        if (!controller.warning.activeSelf)
            controller.warning.SetActive(true);
    }

    PostionPlayer GetPosPlayer()
    {
        PostionPlayer pos = PostionPlayer.LEFT;
        // Ship X below -1.5 is LEFT and above 1.5 is RIGHT. Anything from -1.5 to 1.5 inclusive is
        // MIDDLE.
        if(GameController.Instance.shipController.transform.position.x < -offsetX)
        {
            pos = PostionPlayer.LEFT;
        }    
        else if(GameController.Instance.shipController.transform.position.x > offsetX)
        {
            pos = PostionPlayer.RIGHT;
        }    
        else
        {
            pos = PostionPlayer.MIDDLE;
        }    

        return pos;
    }
}
