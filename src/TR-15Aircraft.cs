/*
 * LaserTR15 draws a vertical beam and damages the first enemy it hits. TR15Aircraff is a ship
 * whose aoe value selects bullets, twin lasers or both. The laser's FixedUpdate raycasts upward,
 * shortens the beam to the hit point and deals 1000 damage at most once per 0.1 seconds, while
 * Update redraws the line. The ship adds passive attack, hp and healing bonuses in InitInfor.
 * Shoot fires in the chosen mode and then advances a healing cycle that waits 10 seconds, heals
 * for 5 seconds and repeats.
 */
using DG.Tweening;
using SkyForce;
using System.Collections.Generic;
using UnityEngine;
public class LaserTR15 : MonoBehaviour
{
    public LineRenderer line;
    public Transform tran_Start;
    public Transform tran_End;
    private ShipController ship;

    private float tmpTime;
    private bool isCheckHit;
    private IHealth health;


    private Vector3 posTarget = Vector3.zero;
    private float disMax = 14f;
    private float timeHit = 0.1f;
    public void Start()
    {
        // Beam end height in world units when nothing is hit.
        posTarget.y = 8f;
    }
    public void SetLine()
    {
        // The end tracks the start horizontally, so the beam stays vertical.
        posTarget.x = tran_Start.position.x;
        line.SetPosition(0, tran_Start.position);
        line.SetPosition(1, posTarget);

        tran_End.position = posTarget;
    }

    public void Update()
    {
        SetLine();
    }
    private void FixedUpdate()
    {


        // Casts 12.8 units upward against the DPS_Enemy layer only.
        var hit = Physics2D.Raycast(tran_Start.position, Vector2.up, 12.8f, 1 << LayerMask.NameToLayer("DPS_Enemy"));
        if (hit.collider != null)
        {
            // The beam ends at the hit: a distance of 3 from a start at y 1 puts the end at y 4.
            posTarget.y = hit.distance + tran_Start.position.y;

            if (!isCheckHit)
            {
                // Expects the collider to sit two levels below the object that carries IHealth.
                health = hit.collider.transform.parent.parent.GetComponent<IHealth>();
                if (health != null)
                {
                    health.HP(1000);
                    // isCheckHit blocks more damage until CheckHit clears it 0.1 seconds later, so
                    // a target under the beam takes about ten hits per second.
                    isCheckHit = true;
                }
            }

        }
        else
        {
            posTarget.y = 8f;
        }

        CheckHit();
    }
    private void CheckHit()
    {
        if (isCheckHit)
        {
            tmpTime += Time.deltaTime;
            if (tmpTime >= timeHit)
            {
                tmpTime = 0;
                isCheckHit = false;
            }
        }
    }
}

public class TR15Aircraff : ShipController
{
        [SerializeField] private GameObject recoveryhp_Fx;
        [SerializeField] private F3DBeam laser1, laser2;
    private bool isPow;
    private BulletController bulletController;
    /// <summary>
    /// Copy of aoe that Shoot switches on: 1 fires bullets only, 2 lasers only, and any other value
    /// both.
    /// </summary>
    private int bulletnum;
    private float ratioHealing;
    private float tmpTimeSkillRealing;
    private float tmpTimeBonusHp;
    private bool isActiveSkillRealing;
    private int levelPassiveSkillHealing;
    private float timeHoldBonusHp = 5f;
    private float timeActiveSkill = 10f;
    private float atkBonus;

    public override void InitInfor()
    {
        base.InitInfor();
        
        timeShot = 0.15f;
        // The attack bonus is added after base.InitInfor so it stacks on device and satellite
        // bonuses.
        SetSkillPassiveATK();
        SetSkillPassiveHP();
        SetSkillPassiveHealing();
        bulletController = (BulletController)shipData.bulletController;
        bulletnum = aoe;
    }

    private void SetSkillPassiveHP()
    {
        int levelPassiveSkill = PlayerDataManager.Instance.GetCurrentLevelSkillPassiveShip(id, 2);
        float hpBonus = 0;
        if (levelPassiveSkill > 0)
        {
            Dictionary<TypeSkillPassive, InfoPassiveSkill> dict = GameManager.Instance.dataLevelPlayer.dictSkillPassiveShip[(TypeAircraft)id];
            hpBonus = dict[TypeSkillPassive.Plus_AVTIVE_HP].indexStart + (levelPassiveSkill - 1) * dict[TypeSkillPassive.Plus_AVTIVE_HP].indexBonus;
        }
        maxHp += hpBonus;
        currentHp = maxHp;
    }

    private void SetSkillPassiveATK()
    {
        int levelPassiveSkill = PlayerDataManager.Instance.GetCurrentLevelSkillPassiveShip(id, 1);
        if (levelPassiveSkill > 0)
        {
            Dictionary<TypeSkillPassive, InfoPassiveSkill> dict = GameManager.Instance.dataLevelPlayer.dictSkillPassiveShip[(TypeAircraft)id];
            atkBonus = dict[TypeSkillPassive.Plus_ATK].indexStart + (levelPassiveSkill - 1) * dict[TypeSkillPassive.Plus_ATK].indexBonus;
        }
        Damage += atkBonus;
        DamageBonus += atkBonus;
    }
    private void SetSkillPassiveHealing()
    {
        levelPassiveSkillHealing = PlayerDataManager.Instance.GetCurrentLevelSkillPassiveShip(id, 6);
        if (levelPassiveSkillHealing > 0)
        {
            Dictionary<TypeSkillPassive, InfoPassiveSkill> dict = GameManager.Instance.dataLevelPlayer.dictSkillPassiveShip[(TypeAircraft)id];
            ratioHealing = dict[TypeSkillPassive.OneTimeHealsOwnerByAddingHpPerSecond].indexStart + (levelPassiveSkillHealing - 1) * dict[TypeSkillPassive.OneTimeHealsOwnerByAddingHpPerSecond].indexBonus;
            // Converts the table value, a percent spread over the 5-second window, into a
            // per-second fraction: 25 gives 25 / 500 = 0.05, or 5 percent of maxHp per second.
            ratioHealing = ratioHealing / (timeHoldBonusHp * 100);
        }
    }
    private void ActiveSkill()
    {
        // Level 0 means the passive is not owned, so no timer runs.
        if (levelPassiveSkillHealing == 0) return;
        // One timer serves both phases, counting the 10-second wait and then the 5-second heal,
        // and it resets at each switch.
        tmpTimeSkillRealing += Time.deltaTime;
        if (isActiveSkillRealing)
        {
            tmpTimeBonusHp += Time.deltaTime;
            if (tmpTimeBonusHp >= 1f)
            {
                // Heals once per second and only while alive, capped at maxHp.
                if (currentHp > 0)
                {
                    float hpBonus = currentHp + maxHp * ratioHealing;
                    if (hpBonus > maxHp)
                    {
                        currentHp = maxHp;
                    }
                    else
                        currentHp = hpBonus;
                    UpdateUIHp();
                }
                tmpTimeBonusHp = 0;
            }
            if (tmpTimeSkillRealing > timeHoldBonusHp)
            {
                isActiveSkillRealing = false;
                recoveryhp_Fx.SetActive(false);
                tmpTimeSkillRealing = 0;
            }
        }
        else
        {
            if (tmpTimeSkillRealing > timeActiveSkill)
            {
                isActiveSkillRealing = true;
                recoveryhp_Fx.SetActive(true);
                tmpTimeSkillRealing = 0;
            }
        }
    }
    public override  void ActiveWing(bool isActive)
    {
        if(isActive)
        {
            shipData.animationShipController.PowOn();
            laser1.SetPow(true);
            laser2.SetPow(true);
            // Power mode halves the fire interval and doubles bullet speed; the off branch undoes
            // both, so calls must alternate between on and off.
            timeShot = timeShot / 2;
            bulletController.bullet.m_bulletSpeed *= 2;
        }
        else
        {
            laser1.SetPow(false);
            laser2.SetPow(false);
            timeShot = timeShot * 2;
            bulletController.bullet.m_bulletSpeed /= 2;
            shipData.animationShipController.PowOff();
        }
    }
    public override void Shoot()
    {
        switch (bulletnum)
        {
            case 1:
                base.Shoot();
                // Mode 1 never calls UpdateLaser, so the lasers are switched off here.
                laser1.SetActive(false);
                laser2.SetActive(false);
                break;
            case 2:
                UpdateLaser();
                break;
            default:
                base.Shoot();
                UpdateLaser();
                break;
        }
        // Runs in every fire mode, so the healing cycle advances whenever Shoot is called.
        ActiveSkill();

       

    }
    private void UpdateLaser()
    {
        laser1.SetActive(true);
        laser2.SetActive(true);
        laser1.UpdateLaser();
        laser2.UpdateLaser();
    }
    public override void MoveFinished()
    {
        base.MoveFinished();
        // Lasers are switched off for the end-of-level fly-out, and in Die on death.
        laser1.SetActive(false);
        laser2.SetActive(false);
    }
    public override void Die()
    {
        base.Die();
        laser1.SetActive(false);
        laser2.SetActive(false);
    }
    public override void SetAoe(int bulletNum)
    {
        bulletnum = bulletNum;
    }

    public override void SetMaxSkillPassiveModeTrial()
    {
        base.SetMaxSkillPassiveModeTrial();
        // Removes the bonus added in InitInfor before adding the trial one, so the two never
        // stack.
        Damage -= atkBonus;
        DamageBonus -= atkBonus;
        Dictionary<TypeSkillPassive, InfoPassiveSkill> dict = GameManager.Instance.dataLevelPlayer.dictSkillPassiveShip[(TypeAircraft)id];

        // Trial uses half the ship's max level as the passive level, rounded down by integer
        // division: maxLevel 9 gives 4.
        int levelPassiveSkill = GameManager.Instance.dataLevelPlayer.listPlayerData[id].maxLevel / 2;
        if (levelPassiveSkill > 0)
        {
            atkBonus = dict[TypeSkillPassive.Plus_ATK].indexStart + (levelPassiveSkill - 1) * dict[TypeSkillPassive.Plus_ATK].indexBonus;
        }
        Damage += atkBonus;
        DamageBonus += atkBonus;

        // Healing uses the same trial level and recomputes ratioHealing as SetSkillPassiveHealing
        // does.
        levelPassiveSkillHealing = levelPassiveSkill;
        if (levelPassiveSkillHealing > 0)
        {
            ratioHealing = dict[TypeSkillPassive.OneTimeHealsOwnerByAddingHpPerSecond].indexStart + (levelPassiveSkillHealing - 1) * dict[TypeSkillPassive.OneTimeHealsOwnerByAddingHpPerSecond].indexBonus;
            ratioHealing = ratioHealing / (timeHoldBonusHp * 100);
        }
    }

}
