/*
 * One body segment of the Z1 mini boss, holding its own HP, guns, path movement and death effects.
 * InitPartEnemy links the part to its MiniBossZ1Controller, derives HP from the boss and sets
 * damage on each tail gun's two waves. InitPathOveride gives the part a path-switching spline
 * animator at the boss speed. Each frame, a part with posMirror turns that object along the line
 * between the previous and current tail, and the last tail counts to timeDelayShootLastTail and
 * then fires a volley of homing rockets. HP filters damage per second by source, and Die notifies
 * the boss and removes this part from the boss's lists.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PartMiniBossZ1 : PartEnemy
{
    private MiniBossZ1Controller boss;
    public GameObject posMirror;
    public GameObject tailPer;
    /// <summary>
    /// Position in boss.tails. Update reads tails[index - 1], so a part with posMirror set needs an
    /// index of at least 1.
    /// </summary>
    public int index;
    public MultiBulletController[] gunsTails;
    private SplineAnimatorChangePath splineAnimatorChangePath;
    public bool isHasGunHand;
    public bool isLastTail;
    public Collider2D myCol;

    [Header("====== Last Tail Rocket Folow======")]
    public Transform[] posShootRocket_LastTail;
    private float tmpTimeShootLastTail;
    /// <summary>
    /// Set while a rocket volley runs; it stops the delay timer until ShootRocketFolow clears it.
    /// </summary>
    private bool isShootingLastTail;

    [Space(5)]
    [Header("====== FX CONFIG ======")]
    public GameObject break_FX;
    public GameObject explosionHead_FX;
    public Animator animLastTail;

    public float timeDelayShootLastTail = 3f;
    EventShakingCamera shakingCamera = new EventShakingCamera();

    public void ResetInfo()
    {
        tmpTimeShootLastTail = 0f;
        isShootingLastTail = false;
        isDie = false;
        break_FX.SetActive(false);
        explosionHead_FX.SetActive(false);
    }

    public override void InitInfor(InfoWave infoWave)
    {
        base.InitInfor(infoWave);
        ResetInfo();
    }

    public override void InitPartEnemy(EnemyController enemy)
    {
        gameObject.SetActive(true);
        SetBreakBattle(false);
        battleShipEnemy = enemy;
        // HP is a share of the boss HP: boss HP 1000 with ratioHpGun 0.2 gives 200.
        hp = enemy.hp * ratioHpGun;
        hpMax = hp;
        if (isUseTimeShotParent == false)
        {
            timeShoot = timeShotFixed;
        }
        tmpTimeShot = timeShoot;
        isRotation = true;
        if (bulletController != null)
        {
            bulletController.InitBullet(this);
        }

        // The part needs a MiniBossZ1Controller parent: any other type makes the cast null, and
        // the damage setup below then throws. Each tail gun also needs at least two waves.
        boss = enemy as MiniBossZ1Controller;
        for (int i = 0; i < gunsTails.Length; i++)
        {
            gunsTails[i].InitBullet(this);
            gunsTails[i].listWave[0].SetDamage(boss.damageBulletTankT1);
            gunsTails[i].listWave[1].SetDamage(boss.damageBulletWithTarget);
        }
        g_Hp.SetActive(false);
    }

    public void InitPathOveride(Spline path, WrapMode wrapMode, LevelController paths, MiniBossZ1Controller boss)
    {
        this.boss = boss;

        // The first call adds and stores the component. The last line makes splineAnimator
        // non-null, so later calls reuse the stored component.
        if (splineAnimator == null)
        {
            splineAnimatorChangePath = gameObject.AddComponent<SplineAnimatorChangePath>();
        }
        moveSpeed = boss.moveSpeed;
        splineAnimatorChangePath.speed = moveSpeed;
        splineAnimatorChangePath.splines = paths;
        splineAnimatorChangePath.InitPath(paths.listPath[0].listPos);
        splineAnimatorChangePath.Init(wrapMode, rotationEnemy, true);
        splineAnimator = splineAnimatorChangePath;
    }


    private void Update()
    {
        if (posMirror != null)
        {
            var dte = Vector3.zero;
            // Vector from the previous tail to this one, negated so posMirror faces the previous
            // tail.
            dte = -boss.tails[index - 1].transform.position + boss.tails[index].transform.position;
            SpirteLookAt(-dte.normalized, posMirror);
        }

        Shoot();
        DamagePerSecond();
    }

    public void SpirteLookAt(Vector3 direction, GameObject obj)
    {
        float Cos = direction.x;
        float Sin = direction.y;
        // Angle from +x plus 90 degrees. A straight-down direction gives an atan2 of -90, and
        // adding 90 gives 0, so an unrotated sprite counts as facing down.
        float newAngleZ = Mathf.Atan2(Sin, Cos) * Mathf.Rad2Deg + 90;
        Quaternion newRotation = Quaternion.AngleAxis(newAngleZ, Vector3.forward);
        // Slerp clamps t to 1, so at 60 fps (t about 8) the rotation snaps. It only eases when a
        // frame is shorter than 2 ms.
        obj.transform.rotation = Quaternion.Slerp(obj.transform.rotation, newRotation, Time.deltaTime * 500);
    }


    protected override void Shoot()
    {
        if (isDie)
        {
            return;
        }
        if (!isLastTail)
        {
            return;
        }

        if (!isShootingLastTail)
        {
            tmpTimeShootLastTail += Time.deltaTime;
            if (tmpTimeShootLastTail >= timeDelayShootLastTail)
            {
                // The timer resets, and the flag blocks further counting until the volley ends.
                tmpTimeShootLastTail = 0;
                isShootingLastTail = true;
                StartCoroutine(ShootRocketFolow());
            }

        }
    }

    public void ShootBulletT1()
    {
        if (isDie)
        {
            return;
        }
        for (int i = 0; i < gunsTails.Length; i++)
        {
            gunsTails[i].listWave[0].Shot();
        }
    }
    public IEnumerator ShootBulletBase3()
    {
        for (int i = 0; i < 3; i++)
        {
            // Waits while the game FSM isn't in its in-game state, so no shot fires during other
            // states.
            while (Singleton<GameController>.Instance.fsmController.GameFSM.currentState != Singleton<GameController>.Instance.fsmController.inGameState)
            {
                yield return null;
            }
            Debug.Log("isDie " + isDie);
            if (!isDie)
            {
                gunsTails[0].listWave[1].Shot();
                gunsTails[1].listWave[1].Shot();
            }
            // Three paired shots from the first two tail guns, 0.5 s apart.
            yield return new WaitForSeconds(0.5f);
        }
    }

    public IEnumerator ShootRocketFolow()
    {
        if (isLastTail)
        {
            animLastTail.SetTrigger("Shoot");
            // Six rockets 0.2 s apart, one from each launch point, so posShootRocket_LastTail
            // needs at least six entries.
            for (int i = 0; i < 6; i++)
            {
                while (Singleton<GameController>.Instance.fsmController.GameFSM.currentState != Singleton<GameController>.Instance.fsmController.inGameState)
                {
                    yield return null;
                }
                if (!isDie)
                {
                    var a = i;
                    var b = Singleton<GameController>.Instance.poolController.GetPoolBulletRocketFolow(posShootRocket_LastTail[a].position, "RocketFolow");
                    var dir = Vector3.zero;
                    b.Init(Helper.GetPointDistanceFromObject(0, dir.normalized, posShootRocket_LastTail[a].position), Singleton<GameController>.Instance.shipController.gameObject);
                    b.transform.position = posShootRocket_LastTail[a].position;
                    b.SetUpInforBullet(boss.damageBulletRocketFolowInLastTail, boss.timeFolowTRocketInLastTail, 0);
                }
                yield return new WaitForSeconds(0.2f);
            }
            // If Die stops the coroutine first, the flag stays set, but Shoot already returns once
            // isDie is true.
            isShootingLastTail = false;
        }
    }
     
    public override void HP(float atk, bool _isDamagePerSecond = false, object obj = null)
    {

        if (hp <= 0)
        {
            isDie = true;
            return;
        }
        // Damage over time counts once per source. A source already in listOjbDPS is ignored, and
        // a new one takes the first slot whose isDamagePerSecond flag is false. If every slot is
        // taken, the hit is dropped.
        if (_isDamagePerSecond == true)
        {
            if (obj == null)
            {
                Debug.LogError("Bug DPS roi");
                return;
            }
            for (int i = 0; i < listOjbDPS.Length; i++)
            {
                if (obj.Equals(listOjbDPS[i]))
                {
                    return;
                }
            }
            bool isTakeDamagePerSecond = false;
            for (int i = 0; i < listOjbDPS.Length; i++)
            {
                if (isDamagePerSecond[i] == false)
                {
                    listOjbDPS[i] = obj;
                    isDamagePerSecond[i] = true;
                    isTakeDamagePerSecond = true;
                    break;

                }
            }
            if (!isTakeDamagePerSecond)
            {
                return;
            }
        }
        this.hp -= atk;
        if (!g_Hp.activeSelf)
        {
            g_Hp.SetActive(true);
        }
        // On death, the effects and Die run before isDie is set, and the bar scale drops to 0.
        if (hp <= 0)
        {
            FXExploision();
            this.Die();
            isDie = true;
            SetBreakBattle(true);
            this.scaleHp.x = 0;
            PlaySoundDestroy();
        }
        else
        {
            // A max of 200 with 150 left gives a bar scale of 0.75.
            scaleHp.x = hp / hpMax;
        }
        this.progressHp.localScale = scaleHp;
    }

    protected override void Die()
    {
        base.Die();
        boss.ElementDie();
        GetComponent<Collider2D>().enabled = false;
        col.enabled = false;
        explosionHead_FX.SetActive(true);
        g_Hp.SetActive(false);
        break_FX.SetActive(true);
        EventManager.Instance.Raise(shakingCamera);
        if (!isLastTail)
        {
            // Non-last tails must have a child named "Bullet Eddy Controller"; otherwise Find
            // returns null and this line throws.
            var a = transform.Find("Bullet Eddy Controller").gameObject.GetComponent<BulletController>();
            boss.bulletEddyController.Remove(a);

            if (isHasGunHand)
            {
                boss.partTailsHasGun.Remove(this);
            }
        }
        StopAllCoroutines();
    }

    public void ReActiveExplosionHead_FX()
    {
        // Turning the object off and then on re-runs its enable, so the effect plays again.
        explosionHead_FX.SetActive(false);
        explosionHead_FX.SetActive(true);
    }

    public void SetActiveCol(bool isActive)
    {
        col.enabled = isActive;
        myCol.enabled = isActive;
    }

}
