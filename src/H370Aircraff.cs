/*
 * Drives one player aircraft that fires a single bullet stream and, once its rocket passive is
 * unlocked, a timed volley of paired rockets. InitInfor folds the passive ATK, HP and rocket
 * levels into the inherited stats and binds the bullet controller. After that, each Shoot call
 * runs the base firing and then advances the rocket countdown in ActiveSkill, which starts the
 * RocketStraight coroutine when the countdown is reached. ActiveWing swaps the bullet prefab,
 * speed and fire interval between the normal and pow sets. The countdown and the warning-effect
 * flag are shared by ActiveSkill and RocketStraight, and each of them resets one of the two.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SkyForce;

public class H370Aircraff : ShipController
{
    /// <summary>
    /// Muzzle points for the rocket volley; RocketStraight reads index 0 for the left rocket and
    /// index 1 for the right, so at least two entries are needed.
    /// </summary>
    [SerializeField]
    private Transform[] posShootRocket;
    public GameObject bulletNormal_Prefab;
    public GameObject bulletPow_Prefab;
    private BulletController bulletController;
    /// <summary>
    /// Rocket passive level; while it is zero ActiveSkill never counts down. Set in InitInfor and
    /// overwritten in trial mode.
    /// </summary>
    private int levelPassiveSkillRocketFollow = 0;
    [HeaderAttribute("FX")]
    public GameObject fx_RocketStraight;
    /// <summary>
    /// Set when the warning effect is turned on and cleared when a volley ends, so the effect is
    /// switched on once per cycle rather than on every call.
    /// </summary>
    private bool isActivedFxRocket = false;
    [HeaderAttribute("Normal Config")]
    [SerializeField]
    private float timeShootNormal = 0.1f;
    [SerializeField]
    private float speedBulletNormal = 20.0f;
    [HeaderAttribute("Pow Config")]
    [SerializeField]
    private float timeShootPow = 0.1f;
    [SerializeField]
    private float speedBulletPow = 20.0f;
    [SerializeField]
    private float timeActiveSkillRocketFollow = 10.0f;
    [SerializeField]
    private float speedMoveRocket = 10.0f;
    /// <summary>
    /// Seconds accumulated toward the next volley, summed from Time.deltaTime on each ActiveSkill
    /// call.
    /// </summary>
    private float tmpTimeSkillRealing = 0;
    /// <summary>
    /// Order matters: bulletController must be assigned before SetAoe, because this class's SetAoe
    /// writes into bulletController.bullet. The ship starts on the normal interval and prefab, and
    /// ActiveWing switches them later.
    /// </summary>
    public override void InitInfor()
    {
        base.InitInfor();
        timeShot = timeShootNormal;

        SetSkillPassiveATK();
        SetSkillPassiveHP();
        SetRocketFollowPassive();
        bulletController = (BulletController)shipData.bulletController;
        SetAoe(aoe);
        bulletController.bullet.m_bulletPrefab = bulletNormal_Prefab;
    }
    /// <summary>
    /// Passes the count to the base class and also writes it to the bullet emitter so both hold the
    /// same shot count.
    /// </summary>
    public override void SetAoe(int bulletNum)
    {
        base.SetAoe(bulletNum);
        bulletController.bullet.m_bulletNum = bulletNum;
    }
    /// <summary>
    /// The bonus is indexStart + (level - 1) * indexBonus; for example a start of 50 and a bonus of
    /// 10 at level 3 give 70 added to maxHp. Health is then refilled to the new maximum.
    /// </summary>
    void SetSkillPassiveHP()
    {
        int level = Singleton<PlayerDataManager>.Instance.GetCurrentLevelSkillPassiveShip(id, 2);
        float tmpHp = 0;
        if (level > 0)
        {
            Dictionary<TypeSkillPassive, InfoPassiveSkill> dic = Singleton<GameManager>.Instance.dataLevelPlayer.dictSkillPassiveShip[(TypeAircraft)id];
            tmpHp = dic[TypeSkillPassive.UpgradeHP].indexStart + (level - 1) * dic[TypeSkillPassive.UpgradeHP].indexBonus;
        }
        maxHp += tmpHp;

        currentHp = maxHp;
    }
    /// <summary>
    /// Same linear formula as the HP bonus; the result is added to both Damage and DamageBonus, and
    /// level 0 adds nothing.
    /// </summary>
    void SetSkillPassiveATK()
    {
        int level = Singleton<PlayerDataManager>.Instance.GetCurrentLevelSkillPassiveShip(id, 1);
        float tmp = 0;

        if (level > 0)
        {

            Dictionary<TypeSkillPassive, InfoPassiveSkill> dic = Singleton<GameManager>.Instance.dataLevelPlayer.dictSkillPassiveShip[(TypeAircraft)id];
            tmp = dic[TypeSkillPassive.UpgradeATK].indexStart + (level - 1) * dic[TypeSkillPassive.UpgradeATK].indexBonus;
        }
        Damage += tmp;
        DamageBonus += tmp;
    }
    /// <summary>
    /// Stores the level for later gating and, when it is above zero, sets the inherited
    /// dameSkillPassive from the RocketFollowPlayer entry.
    /// </summary>
    void SetRocketFollowPassive()
    {
        levelPassiveSkillRocketFollow = Singleton<PlayerDataManager>.Instance.GetCurrentLevelSkillPassiveShip(id, 7);
        if (levelPassiveSkillRocketFollow > 0)
        {
            Dictionary<TypeSkillPassive, InfoPassiveSkill> dic = Singleton<GameManager>.Instance.dataLevelPlayer.dictSkillPassiveShip[(TypeAircraft)id];
            dameSkillPassive = dic[TypeSkillPassive.RocketFollowPlayer].indexStart + (levelPassiveSkillRocketFollow - 1) * dic[TypeSkillPassive.RocketFollowPlayer].indexBonus;
        }
    }

    /// <summary>
    /// Resets the countdown whenever the player's ship in GameController has no health, so partial
    /// time does not carry over. With timeActiveSkillRocketFollow at 10, the effect turns on at 9 s
    /// of accumulated time and the volley starts at 10 s, after which the count restarts from zero.
    /// </summary>
    void ActiveSkill()
    {
        if (Singleton<GameController>.Instance.shipController.currentHp <= 0)
        {
            tmpTimeSkillRealing = 0;
            return;
        }
        if (levelPassiveSkillRocketFollow > 0)
        {
            tmpTimeSkillRealing += Time.deltaTime;
            if (tmpTimeSkillRealing >= timeActiveSkillRocketFollow - 1 && !isActivedFxRocket) // bat hieu ung 1s truoc khi bat dau shoot
            {
                fx_RocketStraight.SetActive(true);
                isActivedFxRocket = true;
            }
            if (tmpTimeSkillRealing >= timeActiveSkillRocketFollow)
            {
                StartCoroutine(RocketStraight());
                tmpTimeSkillRealing = 0;
            }
        }
    }

    /// <summary>
    /// Fires up to three left/right pairs 0.2 s apart, stopping early if the player's health
    /// reaches zero, then turns the effect off and clears the flag so the next cycle can show it
    /// again. target stays null here, so each rocket is launched with Vector2.up; the last Init
    /// argument is -1 for the left rocket and 1 for the right.
    /// </summary>
    private IEnumerator RocketStraight()
    {
        int numRocket = 0;

        for (int i = 0; i < 3; i++)
        {
            if (Singleton<GameController>.Instance.shipController.currentHp <= 0)
            {
                break;
            }
            GameObject target = null;
            numRocket = 0;
            RocketStraightPlayer rocket_L = Singleton<GameController>.Instance.poolController.GetPoolRocketStraightPlayer(posShootRocket[numRocket].position, "RocketStraightPlayer_H370");
            rocket_L.Init(speedMoveRocket, (target==null ? Vector2.up : (Vector2)(target.transform.position - posShootRocket[numRocket].position).normalized), -1);

            // numRocket is reset at the start of each pass, so every pair fires from index 0 on the
            // left and index 1 on the right.
            numRocket++;
            RocketStraightPlayer rocket_R = Singleton<GameController>.Instance.poolController.GetPoolRocketStraightPlayer(posShootRocket[numRocket].position, "RocketStraightPlayer_H370");
            rocket_R.Init(speedMoveRocket, (target == null ? Vector2.up : (Vector2)(target.transform.position - posShootRocket[numRocket].position).normalized), 1);

            yield return new WaitForSeconds(0.2f);
        }
        fx_RocketStraight.SetActive(false);
        isActivedFxRocket = false;
    }

    /// <summary>
    /// Pow uses the pow prefab, speed and interval; turning it off restores the normal set of all
    /// three.
    /// </summary>
    public override void ActiveWing(bool isActive)
    {
        if (isActive)
        {
            shipData.animationShipController.PowOn();
            bulletController.bullet.m_bulletSpeed = speedBulletPow;
            bulletController.bullet.m_bulletPrefab = bulletPow_Prefab;
            timeShot = timeShootPow;

        }
        else
        {
            shipData.animationShipController.PowOff();
            bulletController.bullet.m_bulletSpeed = speedBulletNormal;
            bulletController.bullet.m_bulletPrefab = bulletNormal_Prefab;
            timeShot = timeShootNormal;
        }
    }
    /// <summary>
    /// The rocket countdown advances only while Shoot is being called.
    /// </summary>
    public override void Shoot()
    {
        base.Shoot();
        ActiveSkill();
    }
    /// <summary>
    /// Returns the closest enemy that is active, alive, on the EnemySky or EnemyWater layer and on
    /// screen according to Helper.CheckPosInScreen, measuring distance in 2D. The first qualifying
    /// enemy seeds minDistance, and a later one replaces it only when strictly closer, so ties keep
    /// the earlier entry. Returns null for a null or empty list or when nothing qualifies.
    /// </summary>
    GameObject FindEnemyNearest()
    {
        if (Singleton<GameController>.Instance.listEnemy == null || Singleton<GameController>.Instance.listEnemy.Count <= 0)
        {
            return null;
        }
        GameObject target = null;
        int tmp = Singleton<GameController>.Instance.listEnemy.Count;
        float minDistance = 0;
        bool check = true;
        Vector3 position = transform.position;
        for (int k = 0; k < tmp; k++)
        {
            if (Singleton<GameController>.Instance.listEnemy[k].gameObject.activeInHierarchy && !Singleton<GameController>.Instance.listEnemy[k].isDie)
            {
                if (Singleton<GameController>.Instance.listEnemy[k].gameObject.layer == LayerMask.NameToLayer("EnemySky") || Singleton<GameController>.Instance.listEnemy[k].gameObject.layer == LayerMask.NameToLayer("EnemyWater"))
                {
                    if (!Helper.CheckPosInScreen(Singleton<GameController>.Instance.listEnemy[k].gameObject.transform.position))
                    {
                        continue;
                    }
                    if (check == true)
                    {
                        check = false;
                        minDistance = Vector2.Distance(Singleton<GameController>.Instance.listEnemy[k].gameObject.transform.position, position);
                        target = Singleton<GameController>.Instance.listEnemy[k].gameObject;
                    }
                    else
                    {
                        float i = Vector2.Distance(Singleton<GameController>.Instance.listEnemy[k].gameObject.transform.position, position);
                        if (i < minDistance)
                        {
                            minDistance = i;
                            target = Singleton<GameController>.Instance.listEnemy[k].gameObject;
                        }
                    }
                }
            }
        }
        return target;
    }
    /// <summary>
    /// Sets only the rocket level; the rocket damage computed in SetRocketFollowPassive is left as
    /// it was.
    /// </summary>
    public override void SetMaxSkillPassiveModeTrial()
    {
        levelPassiveSkillRocketFollow = Singleton<GameManager>.Instance.dataLevelPlayer.listPlayerData[8].maxLevel;
    }

}
