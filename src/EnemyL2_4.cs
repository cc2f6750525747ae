/*
 * Runs a pair of linked part enemies that follow a path while a laser, drawn by lineRenderer,
 * joins them. One part, chosen at random, carries a shield and has its collider off. Each
 * UpdateEnemy redraws the laser, damages the ship if it is near that line, and runs the
 * pause-and-aim cycle. CheckDieAllEnemy counts the parts down. When only the shielded part
 * remains, the laser and shield drop, and that part becomes hittable and starts firing at the
 * ship.
 */
using DG.Tweening;
using Sirenix.OdinInspector;
using UnityEngine;

public class EnemyL2_4 : EnemyMoveFollowPath
{
    [SerializeField]
    private BulletController bullet;

    [SerializeField]
    private System.Collections.Generic.List<PartEnemyL2_1> listPartEnemy;

    protected PartEnemyL2_1 enemyContainShield;

    [SerializeField]
    private ShieldEnemy shieldEnemy;

    [SerializeField]
    private LineRenderer lineRenderer;

    private bool isStartShoot;

    private float timeCheckShoot;

    private bool isMove;

    private float timeActiveMove;

    // Rotation to target.
    private float rotationZ;

    protected int countEnemy;

    // Laze
    private float S, CH;

    private float distaceTowEnemy;

    private Vector3 v3DistanceTowEnemy;

    private float time;

    private bool isHit;

    private float damePersecond;

    public override void InitInfor(InfoWave infoWave)
    {
        base.InitInfor(infoWave);
        // countEnemy is set before Init runs, because SetupEnemy loops over it.
        countEnemy = listPartEnemy.Count;
        for (int i = 0; i < countEnemy; i++)
        {
            listPartEnemy[i].InitInfor(infoWave);
        }
        this.Init();
    }

    private void Init()
    {
        // Damage scales with the player's maximum health. With maxHp 1000, ratioDamEnemyL 0.2 and
        // a path bonus of 0.5, atk is 200 + 100 = 300, and damePersecond becomes 30.
        atk = GameManager.Instance.enemyConfig.ratioDamEnemyL * GameController.Instance.shipController.maxHp;
        if (infoWave != null) atk += (atk * infoWave.pathDamageBonus);

        this.SetupEnemy();
        damePersecond = atk / 10;
        bullet.InitBullet(this, false);
        isStartShoot = false;
        isMove = true;
        timeActiveMove = 0;
        lineRenderer.sortingLayerID = 25145767;
    }

    /// <summary>
    /// Places part 0 offsetX to the left and part 1 offsetX to the right; IsCheckCollisonLaze
    /// relies on part 0 being the left end. Either part gets the shield with equal chance, and the
    /// bullet origin moves onto that part.
    /// </summary>
    protected virtual void SetupEnemy()
    {
        // Set position for Enemy
        Vector3 v3Pos = Vector3.zero;
        v3Pos.x = transform.position.x - GameManager.Instance.enemyConfig.offsetX;
        v3Pos.y = transform.position.y;
        listPartEnemy[0].transform.position = v3Pos;
        v3Pos.x = transform.position.x + GameManager.Instance.enemyConfig.offsetX;
        listPartEnemy[1].transform.position = v3Pos;

        for (int i = 0; i < countEnemy; i++)
        {
            listPartEnemy[i].InitPartEnemy(this);
        }

        lineRenderer.gameObject.SetActive(true);
        lineRenderer.SetPosition(0, listPartEnemy[0].transform.position);
        lineRenderer.SetPosition(1, listPartEnemy[1].transform.position);

        int random = UnityEngine.Random.Range(0, 2);
        if (random == 0)
        {
            shieldEnemy.transform.position = listPartEnemy[0].transform.position;
            enemyContainShield = listPartEnemy[0];
        }
        else
        {
            shieldEnemy.transform.position = listPartEnemy[1].transform.position;
            enemyContainShield = listPartEnemy[1];
        }
        shieldEnemy.gameObject.SetActive(true);
        bullet.transform.localPosition = enemyContainShield.transform.localPosition;
        enemyContainShield.ActiveBoxCollider(false);
    }

    /// <summary>
    /// Called once per lost part. At one part left, the shielded part starts moving, becomes
    /// hittable and Shoot is enabled. At zero, the kill feeds the combo and the whole enemy dies.
    /// Both checks run on the same call, so going from 1 to 0 triggers both.
    /// </summary>
    public virtual void CheckDieAllEnemy()
    {
        countEnemy--;
        if (countEnemy <= 1)
        {
            lineRenderer.gameObject.SetActive(false);
            shieldEnemy.gameObject.SetActive(false);
            enemyContainShield.SetupMove();
            enemyContainShield.ActiveBoxCollider(true);
            isStartShoot = true;
        }
        if (countEnemy <= 0)
        {
            GameController.Instance.comboController.SetCheckCombo(true);
            GameController.Instance.comboController.SetNumberEnemyDie(1);
            Die();
        }
    }

    public override void UpdateEnemy(Vector3 dir)
    {
        base.UpdateEnemy(dir);
        Dampersecond();

        // Update position laze
        lineRenderer.SetPosition(0, listPartEnemy[0].transform.position);
        lineRenderer.SetPosition(1, listPartEnemy[1].transform.position);
        // Check laze
        CheckColliderWithPlayer();
        // Save move
        ActiveMove();
    }

    private void Dampersecond()
    {
        for (int i = 0; i < listPartEnemy.Count; i++)
        {
            listPartEnemy[i].DamagePerSecond();
        }
    }

    /// <summary>
    /// Once the timer passes timeShoot, each frame rolls against shootPercent and, on success,
    /// turns the shielded part toward the ship. The shot itself comes only after timeShoot + 0.8;
    /// the timer then resets and movement pauses until ActiveMove resumes it.
    /// </summary>
    protected override void Shoot()
    {
        if (!isStartShoot) return;
        timeCheckShoot += Time.deltaTime;
        if (timeCheckShoot > timeShoot && UnityEngine.Random.Range(0, 100) <= shootPercent)
        {
            RotationFollowTarget(GameController.Instance.shipController.shipData.transformShip.position, enemyContainShield.rotationEnemy);
            if (timeCheckShoot > (timeShoot + 0.8f))
            {
                timeCheckShoot = 0f;
                bullet.Shoot();
                isMove = false;
            }
        }
    }

    private void ActiveMove()
    {
        // While paused, the part turns back to rotation 0 after 0.5 s, and path movement resumes
        // after 0.8 s.
        if (!isMove)
        {
            timeActiveMove += Time.deltaTime;
            if (timeActiveMove > 0.5f)
            {
                RotationFollowTarget(Vector3.zero, enemyContainShield.rotationEnemy);
            }
            if (timeActiveMove > 0.8f)
            {
                timeActiveMove = 0f;
                isMove = true;
            }
        }
    }

    /// <summary>
    /// S is half the absolute cross product, the area of the triangle formed by the ship and both
    /// parts. 2S divided by the part distance is therefore the ship's perpendicular distance to the
    /// line, and CH is that distance squared, so distanceDamLazeL is compared as a squared
    /// distance. Example: parts at (-2,0) and (2,0) with the ship at (0,1) give a cross product of
    /// 4, S 2, squared length 16 and CH 1.
    /// </summary>
    private void CheckColliderWithPlayer()
    {
        if (!IsCheckCollisonLaze())
        {
            return;
        }

        S = Mathf.Abs((listPartEnemy[0].transform.position.y - listPartEnemy[1].transform.position.y) * (GameController.Instance.shipController.shipData.transformShip.position.x - listPartEnemy[1].transform.position.x) -
            (listPartEnemy[0].transform.position.x - listPartEnemy[1].transform.position.x) * (GameController.Instance.shipController.shipData.transformShip.position.y - listPartEnemy[1].transform.position.y)) / 2;

        v3DistanceTowEnemy = listPartEnemy[0].transform.position - listPartEnemy[1].transform.position;
        distaceTowEnemy = Vector3.SqrMagnitude(v3DistanceTowEnemy);
        CH = (S * S * 4) / distaceTowEnemy;
        
        if (CH < GameManager.Instance.enemyConfig.distanceDamLazeL)
        {
            SetDamPersecond();
        }
        else
        {
            // Outside the band the timer clears and isHit is armed, so the next entry deals the
            // full atk at once.
            time = 0;
            isHit = true;
        }
    }

    /// <summary>
    /// The first frame inside the laser deals atk and disarms isHit. After that, damePersecond is
    /// dealt each time the timer passes timeDamPersecond.
    /// </summary>
    private void SetDamPersecond()
    {
        if (isHit)
        {
            GameController.Instance.shipController.HP(atk);
            isHit = false;
        }
        time += Time.deltaTime;
        if (time > GameManager.Instance.enemyConfig.timeDamPersecond)
        {
            time = 0;
            GameController.Instance.shipController.HP(damePersecond);
        }
    }

    /// <summary>
    /// The x range is strict, and when it fails the caller returns before touching isHit or the
    /// timer.
    /// </summary>
    protected virtual bool IsCheckCollisonLaze()
    {
        if (countEnemy < 2) return false;
        if (GameController.Instance.shipController.shipData.transformShip.position.x <= listPartEnemy[0].transform.position.x
            || GameController.Instance.shipController.shipData.transformShip.position.x >= listPartEnemy[1].transform.position.x)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// While shooting has paused movement, the spline is not advanced, so the enemy holds its
    /// place.
    /// </summary>
    protected override void Move(Vector3 dir)
    {
        if (!isMove)
        {
            return;
        }
        else
        {
            splineAnimator.UpdateSpline();
        }
    }

    /// <summary>
    /// A target of Vector3.zero means reset to rotation 0, not aim at the origin. Otherwise the
    /// angle is measured from this enemy's position plus 90: a target straight below gives -90 + 90
    /// = 0. The turn eases by speedRotateFollowPlayer × deltaTime each frame.
    /// </summary>
    public void RotationFollowTarget(Vector3 target, Transform _transformRotate)
    {
        if (target == Vector3.zero)
        {
            rotationZ = 0;
        }
        else
        {
            rotationZ = (Mathf.Atan2(target.y - transform.position.y, target.x - transform.position.x) * Mathf.Rad2Deg) + 90;
        }
        _transformRotate.rotation = Quaternion.Lerp(_transformRotate.rotation, Quaternion.Euler(0, 0, rotationZ), GameManager.Instance.enemyConfig.speedRotateFollowPlayer * Time.deltaTime);
    }
}
