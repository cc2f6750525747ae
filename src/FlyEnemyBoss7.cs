/*
 * Kamikaze enemy that stays parented and harmless until EventAppear. Then it detaches, locks a
 * straight heading toward the player's current position, becomes hittable and shows a warning
 * effect. Move flies it along that heading and kills it when it nears the player, reaches the
 * locked point or outlives timeLife. Die then detonates, damaging the player and the support ship
 * within rangeExplosion. InitPath and MovePath offer spline movement instead, driven by a float
 * tween that pauses when in-game action stops.
 */
using DG.Tweening;
using UnityEngine;
using System.Collections;

public class FlyEnemyBoss7 : TowerBigBoss7
{
    [Header("Lao tới Player")]
    public float speedMove = 2f;
    public float speedRotation = -1f;
    public float radiusCheckExplosion = 0.2f;
    public float rangeExplosion = 1.5f;
    public float timeLife = 5f;
    protected bool isAppeared;
    EventShakingCamera shakingCamera = new EventShakingCamera();

    [Header("Path Config")]
    SplineAnimatorChangePath splineAnimatorChangePath;
    Tween t;
    int currentIndexPath;
    public LevelController paths;
    Tweener tweener;
    Vector3 directionMove;
    Vector3 posExplo;
    float posXLeftScreen;
    float posXRightScreen;
    public override void Awake()
    {
        posXLeftScreen = Camera.main.ScreenToWorldPoint(new Vector2(0, 0)).x;
        posXRightScreen = Camera.main.ScreenToWorldPoint(new Vector2(Screen.width, 0)).x;
    }

    Transform rememberParent;
    Vector3 rememberLocalPos;

    public override void InitInfor(InfoWave infoWave)
    {
        base.InitInfor(infoWave);
        isAppeared = false;
        tmpTimePerShot = 0f;

        // The parent is captured on the first init and restored on later ones. EventAppear
        // detaches the object, so a reinitialised instance goes back under its original parent at
        // its original local position.
        if (transform.parent != null)
        {
            rememberParent = transform.parent;
            rememberLocalPos = transform.localPosition;
        }
        if (rememberParent != null)
        {
            transform.parent = rememberParent;
            transform.localPosition = rememberLocalPos;
        }
        // The enemy starts unhittable, and HP also ignores damage until EventAppear.
        ActiveBox(false);
        fxWarning.SetActive(false);
    }

    [Header("FX")]
    public GameObject fxWarning;

    public void EventAppear(Vector3 posPlayer)
    {
        transform.parent = null;
        // Heading and target are sampled once from the ship's position, so the enemy flies
        // straight and does not home.
        directionMove = (GameController.Instance.shipController.gameObject.transform.position - transform.position).normalized;
        posExplo = GameController.Instance.shipController.gameObject.transform.position;

        isAppeared = true;
        ActiveBox(true);
        fxWarning.SetActive(true);
    }

    public override void HP(float atk, bool _isDamagePerSecond = false, System.Object obj = null)
    {
        if (!isAppeared)
            return;
        base.HP(atk, _isDamagePerSecond, obj);
    }

    public void InitPath()
    {
        if (this.splineAnimator == null)
        {
            splineAnimatorChangePath = base.gameObject.AddComponent<SplineAnimatorChangePath>();
        }
        splineAnimator = splineAnimatorChangePath;
        MovePath();
    }

    void MovePath()
    {
        // Writes the current position into the path list's first point, so the spline starts where
        // the enemy is. This changes the list held by paths.
        paths.listPath[currentIndexPath].listPos[0] = transform.position;
        Spline spline = splineAnimatorChangePath.InitPath(paths.listPath[currentIndexPath].listPos);
        // Duration equals spline length divided by moveSpeed: a 10-unit spline at speed 2 takes 5
        // s.
        float time = spline.Length / moveSpeed;
        t = transform.DOPath(paths.listPath[currentIndexPath].listPos.ToArray(), time, PathType.CatmullRom, PathMode.TopDown2D);
        // The DOPath tween is paused and force-initialised only so PathGetPoint can sample it. The
        // float tween below moves the enemy.
        t.Pause();
        t.ForceInit();
        tweener = DOVirtual.Float(0f, 1f, time, f =>
        {
            // When in-game action stops, the float tween pauses, and ResumeMove plays it again
            // once the FSM is back in the in-game state.
            if (!GameController.Instance.isActionIngame)
            {
                StartCoroutine(ResumeMove());
                tweener.Pause();
            }

            var posNext = t.PathGetPoint(f);

            if (GameController.Instance.isActionIngame)
            {
                // The +90 offset turns the object so its local down axis points at the next point.
                // Moving right gives 90°, which maps local down to +x.
                float angle = Mathf.Atan2(posNext.y - transform.position.y, posNext.x - transform.position.x) * Mathf.Rad2Deg + 90f;
                rotationEnemy.rotation = Quaternion.Euler(0, 0, angle);
                this.transform.position = posNext;
            }
        }).OnComplete(() =>
        {

        });
    }

    public IEnumerator ResumeMove()
    {
        yield return new WaitUntil(() =>
        {
            return GameController.Instance.fsmController.GameFSM.currentState == GameController.Instance.fsmController.inGameState;
        });

        tweener.Play();
    }

    protected override void Move(Vector3 dir)
    {
        if (!isAppeared)
            return;
        if (!IsDoorAttack())
            return;
        if (isDie)
            return;

        // Three detonation triggers are checked in order: within 0.75 of the ship, within 0.3 of
        // the locked point, or age past timeLife. Each one deals maxHP to itself through HP, the
        // same path as hits.
        if (Vector2.Distance(GameController.Instance.shipController.gameObject.transform.position, this.transform.position) <= 0.75f)
        {
            HP(maxHP);
            return;
        }
        if (Vector2.Distance(posExplo, this.transform.position) <= 0.3f)
        {
            HP(maxHP);
            return;
        }
        // tmpTimePerShot serves here as the age timer for timeLife, not as a fire timer.
        tmpTimePerShot += Time.deltaTime;
        if (tmpTimePerShot >= timeLife)
        {
            HP(maxHP);
            return;
        }
        transform.Translate(directionMove * speedMove * Time.deltaTime);
        transformEnemy.transform.Rotate(new Vector3(0f, 0f, 1f) * speedRotation);
    }

    protected void Exloision()
    {
        if (!gameObject.activeInHierarchy)
            return;

        GameController.Instance.poolController.SpawnFXExloision(transform.position, SkyForce.TypeEffectExploision.EffectE_xploision_Enemy_Sky3);
        float mag = Vector2.Distance(transform.position, GameController.Instance.shipController.gameObject.transform.position);
        // The ship takes this enemy's atk, which the base InitInfor sets from damage. The support
        // ship takes the enemy config's fixed value.
        if (mag <= rangeExplosion)
        {
            GameController.Instance.shipController.HP(atk);
        }

        if (GameController.Instance.playerSupport != null)
        {
            float magPlayerSupport = Vector2.Distance(transform.position, GameController.Instance.playerSupport.gameObject.transform.position);
            if (magPlayerSupport <= rangeExplosion)
            {
                GameController.Instance.playerSupport.HP(GameManager.Instance.enemyConfig.dmgSupportPlayer);
            }
        }
        EventManager.Instance.Raise(shakingCamera);
    }

    /// <summary>
    /// Never shoots; its only attack is the explosion.
    /// </summary>
    protected override void Shoot()
    {
    }

    protected override void Die()
    {
        // The explosion must come before deactivation, because Exloision returns early once the
        // object is inactive.
        Exloision(); 
        gameObject.SetActive(false);
        GameController.Instance.RemoveEnemy(this, false);
        base.Die();
    }
}
