/*
 * Chooses and runs one attack each time the boxing mini boss enters this state. OnEnter picks the
 * pattern from the boss's HP. Above 80% of hpMax it uses skill, punch or rocket; above 50% it uses
 * sword once and then skill, punch, rocket or sword; otherwise it uses laser once and then skill,
 * punch, rocket or laser. Each attack sets timeChangeStateMove and schedules its steps with UniRx
 * timers, some also with DOTween moves. OnUpdate counts time, sweeps the boss during the laser and
 * returns to Move once the attack's duration has passed.
 */
using Common.FSM;
using DG.Tweening;
using SkyForce;
using System;
using UniRx;
using UnityEngine;

public class MinibossBoxingAttackAction : FSMAction
{

    /// <summary>
    /// Records which attack is running, so OnExit and the laser sweep know what to stop or move.
    /// The sword attack leaves it at NONE.
    /// </summary>
    private StatusAttack statusAttack = StatusAttack.NONE;
    private MinibossBoxing boss;
    private float tmpTime = 0f;
    private DG.Tweening.Tweener tween;
    /// <summary>
    /// The box that GetPosTarget clamps the ship position into, and that the laser sweep bounces
    /// between.
    /// </summary>
    private float posXMin, posXMax, posYMin, posYMax;
    private bool isMove = false;
    private float hpCheck1, hpCheck2;
    private WaveBulletEnemyBase1 bulletSword;
    private CompositeDisposable attackTimers = new CompositeDisposable();

    private Vector3 tmpPosTarget = Vector3.zero;
    private Vector3 tmpPos = Vector3.zero;
    private Vector3 dir = Vector3.zero;
    private Vector3 ange = Vector3.zero;

    /// <summary>
    /// It is compared against a squared distance, so a punch hits within 2 units of posPunch.
    /// </summary>
    private float distance = 4;
    private float timeChangeStateMove = 2;
    /// <summary>
    /// The horizontal step per OnUpdate call during the laser, in world units per frame.
    /// </summary>
    private float speed = 0.04f;
    /// <summary>
    /// One-shot flags: the first entry in the middle HP band uses the sword, and the first entry in
    /// the low band uses the laser. Nothing here sets them back.
    /// </summary>
    private bool isAttactBySwordFirst = true;
    private bool isAttactBySwordLaserFirst = true;

    /// <summary>
    /// Index into the shuffled orders, shared by all three HP bands. Starting at 4 forces a shuffle
    /// on the first pick in any band.
    /// </summary>
    private int num = 4;
    private int[] array1 = { 0, 1, 2 };
    private int[] array2 = { 0, 1, 2, 3 };


    public MinibossBoxingAttackAction(FSMState owner) : base(owner)
    {
       
    }

    /// <summary>
    /// Permutes array1 in place by swapping slot 0 with a random slot three times, so it stays a
    /// permutation of 0, 1 and 2. A new System.Random is created on each call.
    /// </summary>
    public void RandomArr1()
    {
        int n = 3;
        System.Random rng = new System.Random();
        for (int i = 0; i < n; i++)
        {
            int randomIndex = rng.Next(n);
            int tmp = array1[0];
            array1[0] = array1[randomIndex];
            array1[randomIndex] = tmp;
        }

    }

    /// <summary>
    /// Same swap scheme over the four entries of array2, so between reshuffles each attack appears
    /// once per four picks.
    /// </summary>
    public void RandomArr2()
    {
        int n = 4;
        System.Random rng = new System.Random();
        for (int i = 0; i < n; i++)
        {
            int randomIndex = rng.Next(n);
            int tmp = array2[0];
            array2[0] = array2[randomIndex];
            array2[randomIndex] = tmp;
        }
    }
    public void Init(MinibossBoxing _boss)
    {
        boss = _boss;
        posXMin = GameManager.Instance.tranSideLeft.position.x + 1.6f;
        posXMax = GameManager.Instance.tranSideRight.position.x - 1.6f;

        posYMin = GameManager.Instance.tranSideTop.position.y - 10.5f;
        posYMax = GameManager.Instance.tranSideTop.position.y - 3.2f;
        bulletSword = (WaveBulletEnemyBase1)boss.bulletControllerSword.bullet;
        // With hpMax 1000 the thresholds are 800 and 500. hp 900 uses SetAttack1, hp 800 or 600
        // uses SetAttack2, and hp 500 or less uses SetAttack3.
        hpCheck1 = boss.hpMax * 0.8f;
        hpCheck2 = boss.hpMax * 0.5f;
    }

    private void GetPosTarget()
    {
        // Copies the ship's x and y and clamps each into the box; z stays 0. For example, a ship
        // far below posYMin yields posYMin.
        tmpPosTarget.x = GameController.Instance.shipController.shipData.transformShip.position.x;
        tmpPosTarget.y = GameController.Instance.shipController.shipData.transformShip.position.y;
        tmpPosTarget.x = tmpPosTarget.x < posXMax ? tmpPosTarget.x : posXMax;
        tmpPosTarget.x = tmpPosTarget.x > posXMin ? tmpPosTarget.x : posXMin;
        tmpPosTarget.y = tmpPosTarget.y < posYMax ? tmpPosTarget.y : posYMax;
        tmpPosTarget.y = tmpPosTarget.y > posYMin ? tmpPosTarget.y : posYMin;
    }

    public override void OnEnter()
    {
        base.OnEnter();
        isMove = false;
        statusAttack = StatusAttack.NONE;
        tmpTime = 0f;

        if (boss.hp > hpCheck1)
        {
            SetAttack1();
        }
        else if (boss.hp > hpCheck2)
        {
            SetAttack2();
        }
        else
        {
            SetAttack3();
        }

    }

    private void SetAttack1()
    {

        int a = 0;
        // Reshuffles after three picks, so between reshuffles each of the three attacks is used
        // once.
        if (num >= 3)
        {
            RandomArr1();
            num = 0;
        }

        a = array1[num];
        num++;
        switch (a)
        {
            case 0:
                AttackBySkill();
                break;
            case 1:
                AttackByPunch();
                break;
            case 2:
                AttackByRocket();
                break;
        }

    }

    private void SetAttack2()
    {
        if (isAttactBySwordFirst)
        {
            isAttactBySwordFirst = false;
            AttackBySword();
            return;
        }
        int a = 0;
        // num carries over from SetAttack1 and can be 3 here, in which case array2[3] is used once
        // before the first reshuffle.
        if (num >= 4)
        {
            RandomArr2();
            num = 0;
        }

        a = array2[num];
        num++;
        switch (a)
        {
            case 0:
                AttackBySkill();
                break;
            case 1:
                AttackByPunch();
                break;
            case 2:
                AttackByRocket();
                break;
            case 3:
                AttackBySword();
                break;
        }
    }

    private void SetAttack3()
    {
        if (isAttactBySwordLaserFirst)
        {
            isAttactBySwordLaserFirst = false;
            AttackByLaser();
            return;
        }
        int a = 0;
        if (num >= 4)
        {
            RandomArr2();
            num = 0;
        }

        a = array2[num];
        num++;
        switch (a)
        {
            case 0:
                AttackBySkill();
                break;
            case 1:
                AttackByPunch();
                break;
            case 2:
                AttackByRocket();
                break;
            case 3:
                AttackByLaser();
                break;
        }
    }

    public void AttackBySkill()
    {
        // Timeline from entry: ball damage starts at 0.5 s, the boss slides to the ship's x at 1.6
        // s over 0.5 s, damage stops at 3 s, and the state ends after 4 s.
        statusAttack = StatusAttack.SKILL_BALL;
        timeChangeStateMove = 4;
        boss.animationController.AnimAttackBySkill();
        // These timers are disposed when the state exits.
        Observable.Timer(TimeSpan.FromSeconds(0.5f)).Subscribe(i =>
        {
            boss.ball.SetStartDPS();
        }).AddTo(attackTimers);

        Observable.Timer(TimeSpan.FromSeconds(1.6f)).Subscribe(i =>
        {
            boss.transform.DOMoveX(GameController.Instance.shipController.transform.position.x, 0.5f).SetAutoKill();
        }).AddTo(attackTimers);

        Observable.Timer(TimeSpan.FromSeconds(3f)).Subscribe(i =>
        {
            boss.ball.SetStopDPS();
        }).AddTo(attackTimers);
    }

    public void AttackByPunch()
    {
        // Two punches. The left punch fires at once, with a hit check at 0.5 s while the boss
        // moves over 0.8 s to the clamped ship position. The right punch comes at 1.3 s with a new
        // target and a hit check at 1.8 s, and the state ends after 3 s.
        statusAttack = StatusAttack.PUNCH;
        timeChangeStateMove = 3;
        if (boss.particalPunch.gameObject.activeInHierarchy)
        {
            boss.particalPunch.Stop();
        }
        boss.sp1.SetMoveToBody();
        boss.sp2.SetMoveToBody();
        boss.animationController.AnimPunchLeft();

        Observable.Timer(TimeSpan.FromSeconds(0.5f)).Subscribe(i =>
        {
            CheckBoxAttackByPunch();
        }).AddTo(attackTimers);

        GetPosTarget();
        boss.transform.DOMove(tmpPosTarget, 0.8f).SetAutoKill();
        Observable.Timer(TimeSpan.FromSeconds(1.3f)).Subscribe(i =>
        {
            if (boss.particalPunch.gameObject.activeInHierarchy)
            {
                boss.particalPunch.Stop();
            }
            boss.animationController.AnimPunchRight();
            GetPosTarget();
            boss.transform.DOMove(tmpPosTarget, 0.8f).SetAutoKill();

            // Added to attackTimers from inside the outer timer, so OnExit cancels it too once it
            // has been added.
            Observable.Timer(TimeSpan.FromSeconds(0.5f)).Subscribe(j =>
            {
                CheckBoxAttackByPunch();
            }).AddTo(attackTimers);
        }).AddTo(attackTimers);

    }
    public void AttackBySword()
    {
        // The boss first moves to (0, 3, 0) in 0.5 s. Everything else is scheduled from that
        // move's completion, so the timers below count from about 0.5 s after entry.
        timeChangeStateMove = 6;
        boss.transform.DOMove(Vector3.up * 3, 0.5f).OnComplete(() =>
        {
            GetPosTarget();
            // The first swing comes when this 0.5 s tracking move ends. The four timers add swings
            // 1, 1.5, 2 and 2.5 s after arrival, each retargeting x and swinging at once, for five
            // swings within the 6 s state.
            boss.transform.DOMoveX(tmpPosTarget.x, 0.5f).OnComplete(CompleteAttackBySword);
            Observable.Timer(TimeSpan.FromSeconds(1)).Subscribe(i =>
            {
                GetPosTarget();
                boss.transform.DOMoveX(tmpPosTarget.x, 0.5f);
                CompleteAttackBySword();
            }).AddTo(attackTimers);

            Observable.Timer(TimeSpan.FromSeconds(1.5f)).Subscribe(i =>
            {
                GetPosTarget();
                boss.transform.DOMoveX(tmpPosTarget.x, 0.5f);
                CompleteAttackBySword();
            }).AddTo(attackTimers);

            Observable.Timer(TimeSpan.FromSeconds(2)).Subscribe(i =>
            {
                GetPosTarget();
                boss.transform.DOMoveX(tmpPosTarget.x, 0.5f);
                CompleteAttackBySword();
            }).AddTo(attackTimers);

            Observable.Timer(TimeSpan.FromSeconds(2.5f)).Subscribe(i =>
            {
                GetPosTarget();
                boss.transform.DOMoveX(tmpPosTarget.x, 0.5f);
                CompleteAttackBySword();
            }).AddTo(attackTimers);
        });

    }
    private void GetAngle()
    {
        float dx = GameController.Instance.shipController.transform.position.x - boss.transform.position.x;
        float dy = GameController.Instance.shipController.transform.position.y - boss.transform.position.y;
        ange.z = 180 - Mathf.Atan2(dx, dy) * Mathf.Rad2Deg;
    }

    /// <summary>
    /// Plays the swing animation and fires the sword bullets 0.5 s later.
    /// </summary>
    private void CompleteAttackBySword()
    {
        boss.animationController.AnimSwordAttack();
        Observable.Timer(TimeSpan.FromSeconds(0.5f)).Subscribe(i =>
        {
            boss.bulletControllerSword.Shoot();
        }).AddTo(attackTimers);
    }

    private void EndAttackBySword()
    {
        boss.animationController.AnimArm();
    }

    public void AttackByRocket()
    {
        // Rockets fire at 0.5 s and at 2 s, the hand retracts at 2.5 s, and the state ends after 4
        // s.
        timeChangeStateMove = 4;
        boss.animationController.AnimHandIn();
        statusAttack = StatusAttack.ROCKET;
        Observable.Timer(TimeSpan.FromSeconds(0.5f)).Subscribe(i =>
        {
            boss.bulletController.Shoot();
        }).AddTo(attackTimers);
        Observable.Timer(TimeSpan.FromSeconds(2f)).Subscribe(i =>
        {
            boss.bulletController.Shoot();
        }).AddTo(attackTimers);
        Observable.Timer(TimeSpan.FromSeconds(2.5f)).Subscribe(i =>
        {
            boss.animationController.AnimHandOut();
        }).AddTo(attackTimers);
    }
    public void AttackByLaser()
    {
        statusAttack = StatusAttack.LASER;
        // Chooses the first sweep direction at random; the integer Range(0, 2) returns 0 or 1.
        if (UnityEngine.Random.Range(0, 2) == 0)
        {
            dir.x = speed;
        }
        else
        {
            dir.x = -speed;
        }
        timeChangeStateMove = 6;
        boss.animationController.AnimAttackByLaser();
        // The lasers and the sweep run from 0.9 s to 5 s and the state ends at 6 s. OnExit also
        // stops them if the state ends sooner.
        Observable.Timer(TimeSpan.FromSeconds(0.9f)).Subscribe(i =>
        {
            isMove = true;
            boss.lase1.SetStartDPS();
            boss.lase2.SetStartDPS();
        }).AddTo(attackTimers);

        Observable.Timer(TimeSpan.FromSeconds(5f)).Subscribe(i =>
        {
            boss.animationController.AnimArm();
            isMove = false;
            boss.lase1.SetStopDPS();
            boss.lase2.SetStopDPS();
        }).AddTo(attackTimers);
    }

    private void CheckBoxAttackByPunch()
    {
        // Offset from the punch point to the ship. Only x and y are set, so z stays 0.
        tmpPos.x = GameController.Instance.shipController.shipData.transformShip.position.x - boss.posPunch.position.x;
        tmpPos.y = GameController.Instance.shipController.shipData.transformShip.position.y - boss.posPunch.position.y;

        // The shake and the particle effect happen on every check, hit or miss.
        EventManager.Instance.Raise(new EventShakingCamera());
        if (boss.particalPunch.gameObject.activeInHierarchy)
        {
            boss.particalPunch.Play();
        }
        else
        {
            boss.particalPunch.gameObject.SetActive(true);
        }

        // For example, an offset of (1.2, 1.5) has a squared length of 3.69, which is at most 4,
        // so it hits. The call passes 5% of maxHp, which is 10 for a maxHp of 200.
        if (tmpPos.sqrMagnitude <= distance)
        {
            GameController.Instance.shipController.HP(0.05f * GameController.Instance.shipController.maxHp);
        }
    }

    public override void OnExit()
    {
        base.OnExit();
        // Clear disposes the timers and empties the collection, so the same CompositeDisposable
        // can be reused on the next entry.
        attackTimers.Clear();
        if (statusAttack == StatusAttack.SKILL_BALL)
        {
            boss.ball.SetStopDPS();
        }
        if (statusAttack == StatusAttack.LASER)
        {
            isMove = false;
            boss.lase1.SetStopDPS();
            boss.lase2.SetStopDPS();
        }
    }

    public override void OnUpdate()
    {
        base.OnUpdate();
        MoveBossAttackLaser();
        tmpTime += Time.deltaTime;
        // The chosen attack set timeChangeStateMove: 4 for skill and rocket, 3 for punch, and 6
        // for sword and laser.
        if (tmpTime > timeChangeStateMove)
        {
            boss.fsm.ChangeState(MinibossBoxingState.Move);
        }

    }
    private void MoveBossAttackLaser()
    {
        if (statusAttack == StatusAttack.LASER && isMove == true)
        {
            // dir only has an x component, so the sweep is purely horizontal.
            boss.transform.position += dir;
            CheckDir();
        }
    }

    private void CheckDir()
    {
        // Reverses on overshoot: with posXMax at 3, a boss at x 3.02 gets dir.x = -0.04 and steps
        // back.
        if (boss.transform.position.x > posXMax)
        {
            dir.x = -speed;
        }
        else if (boss.transform.position.x < posXMin)
        {
            dir.x = speed;
        }
    }

    public enum StatusAttack
    {
        NONE = 0,
        LASER = 1,
        SKILL_BALL = 2,
        PUNCH = 3,
        ROCKET = 4
    }
}
