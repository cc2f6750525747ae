/*
 * A part mounted on a larger enemy, with its own HP taken from the parent, its own timed shooting,
 * and aim that turns toward the player's ship. InitPartEnemy must run before use: it activates the
 * part, stores the parent and sizes its HP. HP subtracts damage and scales the health bar. At
 * zero, HP marks the part dead, shows the broken image, tells the parent through UpdateListGun,
 * and hides the object. The parent drives the part through UpdateEnemy, which aims and shoots
 * while the shooting check passes.
 */
using DarkTonic.MasterAudio;
using UnityEngine;
using SkyForce;

public class PartEnemy : EnemyController
{
    public TypeWaveBullet waveBulletType;
    public BaseBulletController bulletController;
    public Transform transformEnemy;
    public float ratioHpGun;
    public float ratioSubHp;
    [SerializeField] private GameObject imgBreak;
    protected EnemyController battleShipEnemy;
    [SerializeField] protected Collider2D box;

    protected float tmpTimeShot = 0;
    protected bool isRotation;
    [SerializeField] protected Animator animatorGun;
    public float timeShotFixed;
    private float xTarget, yTarget, angle;

    public bool isDisableWhenDie = false;
    public bool isUseTimeShotParent = true;
    public override void InitInfor(InfoWave infoWave)
    {
        base.InitInfor(infoWave);
    }


    public virtual void InitPartEnemy(EnemyController enemy)
    {
        gameObject.SetActive(true);
        SetBreakBattle(false);

        this.battleShipEnemy = enemy;
        // Uses the parent's current hp, so the parent must be initialized first. For example, a
        // parent hp of 2000 and a ratioHpGun of 0.1 give 200.
        hp = enemy.hp * ratioHpGun;
        // A ratioSubHp of 0 falls back to ratioHpGun, which GetSubHp then multiplies by the
        // parent's hpMax.
        if(ratioSubHp == 0)
        {
            ratioSubHp = ratioHpGun;
        }
        hpMax = hp;
        // When isUseTimeShotParent is true, the timeShoot this part already has is kept.
        if(!isUseTimeShotParent)
            timeShoot = timeShotFixed;

        // Starting the timer at timeShoot lets the first Shoot call pass the timer check at once.
        tmpTimeShot = timeShoot;
        isRotation = true;
        if (bulletController != null)
        {
            bulletController.InitBullet(this, false);
        }
    }
    
    public float GetSubHp()
    {
        return battleShipEnemy.hpMax * ratioSubHp;
    }

    public override void FXExploision()
    {
        Singleton<GameController>.Instance.poolController.SpawnFXExloision(transform.position, SkyForce.TypeEffectExploision.EffectE_xploision_Enemy_Water2);
    }

    public override void HP(float atk, bool _isDamagePerSecond = false, object obj = null)
    {
        // A part at or below zero HP ignores further hits.
        if (hp <= 0)
            return;

        // A damage-over-time source is recorded only once; a repeat source returns before it deals
        // damage. If every slot is taken, it deals no damage.
        if (_isDamagePerSecond)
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
                if (!isDamagePerSecond[i])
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

        hp -= atk;
        if (!g_Hp.activeSelf)
            g_Hp.SetActive(true);
        // Die sets isDie before the parent is told through UpdateListGun.
        if (hp <= 0)
        {
            FXExploision();
            Die();
            isDie = true;
            SetBreakBattle(true);
            battleShipEnemy.UpdateListGun(this);
            scaleHp.x = 0;
            PlaySoundDestroy();
            if (g_Hp.activeSelf)
                g_Hp.SetActive(false);
            gameObject.SetActive(false);
        }
        else
        {
            // For example, hp 15 of 200 gives 0.075, which is raised to 0.1 so a thin bar stays
            // visible.
            scaleHp.x = (hp / hpMax);
            if (scaleHp.x < 0.1f && scaleHp.x > 0)
                scaleHp.x = 0.1f;
        }
        progressHp.localScale = scaleHp;
    }

    public override void UpdateEnemy(Vector3 dir)
    {
        // Inactive parts are skipped, so a destroyed part neither aims nor fires.
        if (isCheckEnemyShoot() && gameObject.activeInHierarchy)
        {
            RotationToShip();
            Shoot();
        }
    }

    protected override void Die()
    {
        isDie = true;
    }

    /// <summary>
    /// Left empty, so the part moves only with its parent's transform.
    /// </summary>
    protected override void Move(Vector3 dir)
    {
    }

    protected override void Shoot()
    {
        tmpTimeShot += Time.deltaTime;
        if (tmpTimeShot > timeShoot)
        { 
            tmpTimeShot = 0;
            if (Random.Range(0, 100) < shootPercent)
            {
                if (animatorGun != null)
                {
                    animatorGun.SetTrigger(Helper.gun);
                }
                bulletController.Shoot();
            }
        }
    }

    public virtual void RotationToShip()
    {
        if (isRotation)
        {
            xTarget = Singleton<GameController>.Instance.shipController.transform.position.x - transform.position.x;
            yTarget = Singleton<GameController>.Instance.shipController.transform.position.y - transform.position.y;
            // Adding 90 to the angle points the part's local down axis at the ship. For example, a
            // ship directly below gives atan2 of -90, so the angle is 0 and no turn is needed.
            angle = Mathf.Atan2(yTarget, xTarget) * Mathf.Rad2Deg + 90;
            Quaternion aux = Quaternion.AngleAxis(angle, Vector3.forward);
            // Slerp at 5 times deltaTime eases the turn instead of snapping to the target.
            transformEnemy.rotation = Quaternion.Slerp(transformEnemy.rotation, aux, Time.deltaTime * 5f);
        }
    }

    protected void SetBreakBattle(bool isBreak)
    {
        if (imgBreak != null)
        {
            imgBreak.SetActive(isBreak);
        }
    }

    /// <summary>
    /// Each collider is switched only if it is assigned.
    /// </summary>
    public void ActiveBoxCollider(bool isActive)
    {
        if(box != null)
        {
            box.enabled = isActive;
        }
        if(col != null)
        {
            col.enabled = isActive;
        }
    }
}
