/*
 * Defines the shared behaviour of a standard enemy. InitInfor loads its stats from the enemy table
 * by type and resets its per-spawn state. UpdateEnemy moves the enemy, lets it shoot only while it
 * is inside the screen bounds, and removes it once it falls below the bottom edge. Damage arrives
 * through the 2D trigger callbacks and CollisionBomb and is applied in HP, which updates the
 * health bar, checks item drops and calls Die when health reaches zero. Repeating damage sources
 * are limited by four shared slots: HP fills them and DamagePerSecond frees them after a short
 * time.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;
using SkyForce;

public class EnemyController : BaseEnemy, IHealth
{
    #region Public Properties
    /// <summary>
    /// Wave settings passed to InitInfor. They supply shootPercent and the damage bonus, and may be
    /// null.
    /// </summary>
    public InfoWave infoWave { get; set; }
    /// <summary>
    /// When true, DropItem walks listItemDrop by health thresholds instead of rolling for coins on
    /// death. InitInfor resets it to false, so it has to be set after InitInfor.
    /// </summary>
    public bool isDropItem { get; set; }
    /// <summary>
    /// Drop entries are checked in order, and DropItem stops at the first threshold not yet
    /// reached. The entries therefore have to run from the highest hpPercent to the lowest.
    /// </summary>
    public List<ItemDrop> listItemDrop { get; set; }

    /// <summary>
    /// When true, Die skips the kill-all-enemies mission counter. InitInfor clears it.
    /// </summary>
    public bool isSpawnByEnemy { get; set; }
    #endregion

    #region Public Components
    [FormerlySerializedAs("col")]
    public Collider2D col;
    public GameObject g_Hp;
    public Transform progressHp;
    public TypeEnemy typeEnemy;
    public SplineAnimator splineAnimator;
    #endregion

    #region Private, Protected, Const definitions

    /// <summary>
    /// Number of coins spawned when the coin roll in SpawnCoin succeeds.
    /// </summary>
    [SerializeField]
    private int numberCoinSpawn = 1;
    /// <summary>
    /// Số lượng hp
    /// </summary>
    protected Vector3 scaleHp;
    /// <summary>
    /// Chance out of 100 that a due shot is fired. InitInfor copies it from the wave; when the wave
    /// is null, it keeps its previous value.
    /// </summary>
    protected float shootPercent;
    /// <summary>
    /// Index of the next listItemDrop entry whose threshold DropItem has not yet passed.
    /// </summary>
    protected int indexItemDrop;
    private float offset = 0;
    /// <summary>
    /// check take damage when have skill passive or skill dps
    /// </summary>
    protected const int numDPS = 4;
    /// <summary>
    /// Slot table for repeating damage, with all three arrays indexed by the same slot number.
    /// listOjbDPS holds the source object, isDamagePerSecond marks the slot busy, and
    /// tmpTimeDamagePerSecond counts how long it has been busy.
    /// </summary>
    protected object[] listOjbDPS = new object[numDPS];
    protected bool[] isDamagePerSecond = new bool[numDPS];
    private float[] tmpTimeDamagePerSecond = new float[numDPS];

    /// <summary>
    /// When isTakeDamageDelay is set, HP ignores every hit for timeDelayTakeDamage seconds after
    /// one lands. isHasTakeDamage marks that window.
    /// </summary>
    [Header("======= Take Damage Delay =========")]
    [SerializeField]
    protected bool isTakeDamageDelay;
    [SerializeField]
    protected float timeDelayTakeDamage = 0.5f;
    protected bool isHasTakeDamage;
    #endregion

    #region Rotation
    [Space(20)]
    public Transform rotationEnemy;
    #endregion

    /// <summary>
    /// Row from the shared enemy table, selected by typeEnemy. InitInfor copies its values into the
    /// stat fields.
    /// </summary>
    protected EnemyData enemyData;

    #region VFX
    /// <summary>
    /// Effect attached to this enemy the first time a DPS source hits it in OnTriggerStay2D, then
    /// reused.
    /// </summary>
    private FX fxBulletBlackHole;
    #endregion
    /// <summary>
    /// Resets health, death flags, the health bar and drop state, then copies stats from the table.
    /// Attack is a percentage of the player ship's maxHp plus the wave bonus: atk 10 with maxHp 500
    /// gives 50, and pathDamageBonus 0.2 raises it to 60.
    /// </summary>
    public override void InitInfor(InfoWave infoWave)
    {
        hpValue = 0;
        isSpawnByEnemy = false;
        isDie = false;
        this.infoWave = infoWave;

        scaleHp = Vector3.one;
        // The health bar starts full and hidden; HP shows it on the first hit.
        if (progressHp != null && g_Hp != null)
        {
            progressHp.localScale = scaleHp;
            if (g_Hp.activeSelf)
            {
                g_Hp.SetActive(false);
            }
        }

        enemyData = Singleton<GameManager>.Instance.listDataEnemys.enemyData[(byte)typeEnemy];

        hp = enemyData.hp;
        hpMax = hp;
        atk = enemyData.atk * Singleton<GameController>.Instance.shipController.maxHp / 100.0f;
        moveSpeed = enemyData.moveSpeed;
        timeShoot = enemyData.timeShoot;
        bulletSpeed = enemyData.bulletSpeed;

        score = enemyData.score;
        coin = enemyData.coin;

        isDropItem = false;
        indexItemDrop = 0;

        // Fresh slot arrays forget any damage sources recorded before this spawn.
        if (col != null)
        {
            col.enabled = true;
            listOjbDPS = new object[4];
            isDamagePerSecond = new bool[4];
        }

        if (infoWave != null)
        {
            shootPercent = infoWave.shootPercent;
            atk += atk * infoWave.pathDamageBonus;
        }
        // Clears any damage-delay window left over from a previous life.
        isHasTakeDamage = false;
    }

    protected override void Move(Vector3 dir)
    {
    }

    protected override void Shoot()
    {
    }

    public virtual void PoolBullet() { }

    /// <summary>
    /// Awards score and coin and plays the destroy sound. It then updates the kill mission, unless
    /// the enemy was spawned by another enemy, and hands the enemy to RemoveEnemy. HP calls it once
    /// health reaches zero, after the explosion effect.
    /// </summary>
    protected override void Die()
    {
        isDie = true;

        //add score
        Singleton<GameController>.Instance.uiController.topUIPanel.ShowScore(score);

        //add coin
        Singleton<GameController>.Instance.AddCoin(coin);

        PlaySoundDestroy();

        if (!isSpawnByEnemy)
        {
            //xét điều kiện mission all enemy
            Singleton<GameController>.Instance.data.numEnemyDie++;
            Singleton<GameController>.Instance.uiController.uiMissionIngame.ShowMission(TypeUIMission.Kill_All_Enemy, Singleton<GameController>.Instance.data.numEnemyDie);
        }
        Singleton<GameController>.Instance.RemoveEnemy(this, true);
    }

    protected virtual void PlaySoundDestroy()
    {
        Singleton<SoundManager>.Instance.PlayFxSound("boom");
    }

    /// <summary>
    /// Applies one hit of atk, and does nothing once health is zero or while in-game action is off.
    /// A repeating source must pass obj. A source that already holds a slot deals nothing until
    /// DamagePerSecond frees that slot, so a trigger that stays overlapped hurts once per slot
    /// lifetime rather than on every physics step.
    /// </summary>
    public virtual void HP(float atk, bool _isDamagePerSecond = false, object obj = null)
    {
        if (hp <= 0 || !Singleton<GameController>.Instance.isActionIngame)
        {
            return;
        }

        bool isTakeDamagePerSecond = false;
        if (_isDamagePerSecond)
        {
            if (obj == null)
            {
                return;
            }
            //check xem kẻ địch đã nhận DPS hay chưa
            for (int i = 0; i < listOjbDPS.Length; i++)
            {
                if (obj.Equals(listOjbDPS[i]))
                {
                    return;
                }
            }
            // When all four slots are taken, the new source is not recorded and deals no damage.
            for (int i = 0; i < listOjbDPS.Length; i++)
            {
                // The first free slot takes the new source.
                if (!isDamagePerSecond[i])
                {
                    //gán kiểu dữ liệu mà kẻ địch được nhận dame per second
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

        // The slot is taken before this check, so a DPS hit blocked by the delay still occupies
        // its slot until the slot expires.
        if (isTakeDamageDelay && isHasTakeDamage)
        {
            return;
        }
        hp -= atk;

        if (isTakeDamageDelay)
        {
            isHasTakeDamage = true;
            // The callback clears the flag after timeDelayTakeDamage seconds, so the enemy can be
            // hit again.
            Helper.StartActionNotUseCorutines(delegate {
                isHasTakeDamage = false;
            }, timeDelayTakeDamage);
        }

        if (g_Hp != null && !g_Hp.activeSelf)
        {
            g_Hp.SetActive(true);
        }
        // On a killing blow the order is explosion and camera shake, combo count, hidden bar, then
        // Die.
        if (hp <= 0)
        {
            FXExploision();
            SetShakingCamera();
            scaleHp.x = 0;

            Singleton<GameController>.Instance.comboController.SetCheckCombo(true);
            Singleton<GameController>.Instance.comboController.SetNumberEnemyDie(1);

            if (g_Hp != null && g_Hp.activeSelf)
            {
                g_Hp.SetActive(false);
            }
            Die();
        }
        else
        {
            // Bar width is the fraction of health left: hp 30 of hpMax 200 gives 0.15.
            scaleHp.x = this.hp / this.hpMax;
        }

        if (progressHp != null)
        {
            // Keeps a sliver visible while the enemy is alive: hp 2 of 200 gives 0.01, which is
            // raised to 0.02. A dead enemy stays at 0.
            if (scaleHp.x < 0.02f && scaleHp.x > 0)
            {
                scaleHp.x = 0.02f;
            }
            progressHp.localScale = scaleHp;
        }

        // Also runs after Die on a killing blow, which is when the coin roll happens.
        DropItem();
    }

    /// <summary>
    /// Frees each busy slot once its timer passes 0.1 seconds, so the same source can damage again.
    /// The timer only advances when this method is called. Called once per frame at 0.03 seconds
    /// per frame, a slot frees on the fourth call (0.12). The timers do not advance while the enemy
    /// is dead.
    /// </summary>
    public virtual void DamagePerSecond()
    {
        for (int i = 0; i < isDamagePerSecond.Length; i++)
        {
            if (isDamagePerSecond[i] && !isDie)
            {
                tmpTimeDamagePerSecond[i] += Time.deltaTime;

                if (tmpTimeDamagePerSecond[i] > 0.1f)
                {
                    isDamagePerSecond[i] = false;
                    listOjbDPS[i] = null;
                    tmpTimeDamagePerSecond[i] = 0;
                }
            }
        }
    }

    /// <summary>
    /// Only the listed types raise the camera shake event; other types die without shaking.
    /// </summary>
    private void SetShakingCamera()
    {
        switch (typeEnemy)
        {
            case TypeEnemy.B1_Path:
            case TypeEnemy.B1_Straight:
            case TypeEnemy.B2_Miniboss:
            case TypeEnemy.C1_AI:
            case TypeEnemy.C1_Miniboss:
            case TypeEnemy.R1_Path:
            case TypeEnemy.BigBoss1:

                EventManager.Instance.Raise(new EventShakingCamera());
                break;
        }
    }

    public virtual void FXExploision()
    {
        Singleton<GameController>.Instance.poolController.SpawnFXExloision(transform.position, TypeEffectExploision.EffectE_xploision_Enemy_Sky2);
    }

    /// <summary>
    /// Maps the tag of the entering collider to a damage value. Bomb damage is a flat amount plus a
    /// share of this enemy's hpMax: atkBomb 100 and ratioDameHp 0.1 with hpMax 500 deal 150.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.CompareTag("Bomb"))
        {
            HP(Singleton<GameManager>.Instance.dataPlayer.atkBomb + Singleton<GameManager>.Instance.dataPlayer.ratioDameHp * hpMax);
        }

        /// take damage = bullet
        if (collision.CompareTag("PlayerBullet"))
        {
            HP(Singleton<GameController>.Instance.shipController.Damage);
            return;
        }

        if (collision.CompareTag("SEBullet"))
        {
            HP(Singleton<GameController>.Instance.shipController.seController.Damage);
            return;
        }
        if (collision.CompareTag("AELeftBullet"))
        {
            HP(Singleton<GameController>.Instance.shipController.aeLeftController.Damage);
            return;
        }
        if (collision.CompareTag("AERightBullet"))
        {
            HP(Singleton<GameController>.Instance.shipController.aeRightController.Damage);
            return;
        }

        // Ramming hurts both sides: the ship takes this enemy's atk, and the enemy takes the
        // ship's Damage.
        if (collision.CompareTag("Player"))
        {
            Singleton<GameController>.Instance.shipController.HP(atk);
            HP(Singleton<GameController>.Instance.shipController.Damage);
            return;
        }

        // Touching the support unit damages only the support, not this enemy.
        if (collision.CompareTag("PlayerSupport"))
        {
            Singleton<GameController>.Instance.playerSupport.HP(atk);
            return;
        }

        if (collision.CompareTag("SkillPassivePlayer")) // va chạm với player
        {
            HP(Singleton<GameController>.Instance.shipController.dameSkillPassive);
            return;
        }

    }

    /// <summary>
    /// Runs while a collider stays inside the trigger. Each DPS source passes its collider as obj,
    /// so the slot table in HP limits how often its damage lands.
    /// </summary>
    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.CompareTag("PlayerBulletDPS"))
        {
            HP(Singleton<GameController>.Instance.shipController.Damage, true, collision);
            if (Singleton<GameController>.Instance.shipController.id == 7) // id là nhân vật thứ 7. id bắt đầu từ 0
            {
                // Created once as a child at the enemy's centre, and reactivated on later hits if
                // it was hidden.
                if(fxBulletBlackHole == null)
                {
                    fxBulletBlackHole = Instantiate(Singleton<GameController>.Instance.data.fxExploision[7], transform);
                    fxBulletBlackHole.transform.localPosition = Vector3.zero;
                }
                if (!fxBulletBlackHole.gameObject.activeInHierarchy)
                {
                    fxBulletBlackHole.gameObject.SetActive(true);
                }
                return;
            }
        }

        if (collision.CompareTag("SkillPassive_DPS"))
        {
            HP(Singleton<GameController>.Instance.shipController.dameSkillPassive, true, collision);
            if (fxBulletBlackHole == null)
            {
                // The prefab used depends on the ship's idSkin.
                if (Singleton<GameController>.Instance.shipController.idSkin == 0)
                {
                    fxBulletBlackHole = Instantiate(Singleton<GameController>.Instance.data.fxExploision[7], transform);
                }
                else
                {
                    fxBulletBlackHole = Instantiate(Singleton<GameController>.Instance.data.fxExploision[11], transform);
                }
                fxBulletBlackHole.transform.localPosition = Vector3.zero;
            }
            if (!fxBulletBlackHole.gameObject.activeInHierarchy)
            {
                fxBulletBlackHole.gameObject.SetActive(true);
            }

            return;
        }

        if (collision.CompareTag("SkillSatellite_DPS"))
        {
            HP(Singleton<GameController>.Instance.shipController.satelliteController.Damage, true, collision);
            return;
        }

        if (collision.CompareTag("SkillSE_DPS"))
        {
            HP(Singleton<GameController>.Instance.shipController.seController.Damage, true, collision);
            return;
        }
    }
    /// <summary>
    /// Per-frame step: move, shoot only while on screen, and remove the enemy once it is more than
    /// 2 units below the bottom edge.
    /// </summary>
    public override void UpdateEnemy(Vector3 dir)
    {
        Move(dir);
        if (isCheckEnemyShoot())
        {
            Shoot();
        }

        if (transform.position.y < Singleton<GameManager>.Instance.tranSideBottom.position.y - 2f)
        {
            Singleton<GameController>.Instance.RemoveEnemy(this, true);
        }
    }

    /// <summary>
    /// With isDropItem set, spawns in order each listed item whose hpPercent threshold health has
    /// reached, stopping at the first unmet one. With hpMax 1000 and entries at 75 and 50, hp 700
    /// drops the first item and stops. A later hp of 400 drops the second, and the finished list
    /// clears isDropItem and the index. Without drops, a death triggers the coin roll.
    /// </summary>
    protected virtual void DropItem()
    {
        if (isDropItem)
        {
            for (int i = indexItemDrop; i < listItemDrop.Count; i++)
            {
                if ((hp <= (listItemDrop[i].hpPercent * hpMax) / 100))
                {
                    if (CheckDropItem(listItemDrop[i].itemType))
                    {
                        Singleton<GameController>.Instance.itemController.SpawnItem(listItemDrop[i].itemType, transform.position);
                    }
                    // The index advances even when CheckDropItem refuses the item, so a refused
                    // entry is skipped, not retried.
                    indexItemDrop++;
                }
                else
                {
                    break;
                }
            }
            if (indexItemDrop >= listItemDrop.Count)
            {
                isDropItem = false;
                indexItemDrop = 0;
            }
        }
        else if (hp <= 0)
        {
            SpawnCoin();
        }
    }

    /// <summary>
    /// Random.Range with ints excludes the upper bound and gives 0 or 1. Coins therefore spawn half
    /// the time, numberCoinSpawn of them.
    /// </summary>
    private void SpawnCoin()
    {
        int dropCoin = UnityEngine.Random.Range(0, 2);

        if (dropCoin == 0)
        {
            for (int i = 0; i < numberCoinSpawn; i++)
            {
                Singleton<GameController>.Instance.itemController.SpawnItem(TypeItem.Coin, transform.position);
            }
        }
    }

    public virtual void UpdateListGun(PartEnemy gun)
    {

    }

    /// <summary>
    /// True only inside the screen edges. The bottom edge is raised by 1 unit, so enemies close to
    /// the bottom stop firing.
    /// </summary>
    public bool isCheckEnemyShoot()
    {
        if (transform.position.y < Singleton<GameManager>.Instance.tranSideBottom.position.y + 1)
        {
            return false;
        }
        if (transform.position.y > Singleton<GameManager>.Instance.tranSideTop.position.y)
        {
            return false;
        }
        if (transform.position.x < Singleton<GameManager>.Instance.tranSideLeft.position.x)
        {
            return false;
        }
        if (transform.position.x > Singleton<GameManager>.Instance.tranSideRight.position.x)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Items from H2_Support always drop. In Normal and Heroeic modes, items on that mode's ignored
    /// list are refused; every other mode allows all items.
    /// </summary>
    private bool CheckDropItem(TypeItem typeItem)
    {
        if (typeEnemy == TypeEnemy.H2_Support)
        {
            return true;
        }
        switch (Singleton<GameController>.Instance.mode)
        {
            case TypeMode.Normal:
                for (int i = 0; i < Singleton<GameManager>.Instance.dataPlayer.ItemIgnoredModeNormal.Length; i++)
                {
                    if (typeItem == Singleton<GameManager>.Instance.dataPlayer.ItemIgnoredModeNormal[i])
                    {
                        return false;
                    }
                }
                return true;
            case TypeMode.Heroeic:
                for (int i = 0; i < Singleton<GameManager>.Instance.dataPlayer.ItemIgnoredModeHeroic.Length; i++)
                {
                    if (typeItem == Singleton<GameManager>.Instance.dataPlayer.ItemIgnoredModeHeroic[i])
                    {
                        return false;
                    }
                }
                return true;
            default:
                return true;
        }
    }

    /// <summary>
    /// Scales health by the factor configured for Easy, Normal or Heroeic. Any other mode returns
    /// 0, not the input.
    /// </summary>
    protected float HpBonusByMode(float _hp)
    {
        switch (Singleton<GameController>.Instance.mode)
        {
            case TypeMode.Easy:
                return _hp * ServerConfigManager.Instance.Config.genaralConfig.hp2;

            case TypeMode.Normal:
                return _hp * ServerConfigManager.Instance.Config.genaralConfig.hp3;

            case TypeMode.Heroeic:
                return _hp * ServerConfigManager.Instance.Config.genaralConfig.hp4;
            default:
                return 0;
        }
    }

    /// <summary>
    /// Flat shoot-chance bonus for Normal or Heroeic, and 0 in every other mode.
    /// </summary>
    protected float ShotPercentBonusByMode()
    {
        switch (Singleton<GameController>.Instance.mode)
        {
            case TypeMode.Normal:
                return Singleton<GameManager>.Instance.dataPlayer.shootPercentBonusModeNormal;
            case TypeMode.Heroeic:
                return Singleton<GameManager>.Instance.dataPlayer.shootPercentBonusModeHeroic;
            default:
                return 0;
        }
    }

    /// <summary>
    /// Bullet speed times the mode factor for Normal or Heroeic. Any other mode returns 0.
    /// </summary>
    protected float BulletSpeedBonusByMode(float _bulletSpeed)
    {
        switch (Singleton<GameController>.Instance.mode)
        {
            case TypeMode.Normal:
                return _bulletSpeed * Singleton<GameManager>.Instance.dataPlayer.bulletSpeedBonusModeNormal;
            case TypeMode.Heroeic:
                return _bulletSpeed * Singleton<GameManager>.Instance.dataPlayer.bulletSpeedBonusModeHeroic;
            default:
                return 0;
        }
    }

    /// <summary>
    /// Enemies still above the top screen edge take no bomb damage.
    /// </summary>
    public virtual void CollisionBomb(float atk)
    {
        if(transform.position.y > Singleton<GameManager>.Instance.tranSideTop.position.y)
        {
            return;
        }

        HP(atk);
    }
}
