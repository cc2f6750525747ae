/*
 * Runs an enemy that flies in, roams one side of the screen, shoots, and then leaves. Move steps a
 * four-state machine, Start, Appear, MoveRandom, MoveOut, once per frame. Start moves the enemy
 * down until it is three units above the top. Appear puts it at a side spawn point and picks a
 * random target. MoveRandom keeps picking new targets until timeLife seconds have passed after the
 * first arrival. MoveOut weaves upward until it is above the screen, then removes itself. Shooting
 * begins only after the first target is reached.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnemyR2 : EnemyMoveStraight
{
    public Animator animator;
    Vector3 halfCenter;
    Vector3 topPosition;
    Vector3 posSpawnleft;
    Vector3 posSpawnRight;
    public float timeLife = 10;
    public float timeDelayShoot = 2;
    State state;
    public GameObject body;
    Vector3 randomPositionMove;
    float timerState;
    bool isStartTimeLife;
    [Header("Shoot config")]
    float timerShoot;
    public BulletController bulletController;
    public float damagebullet = 10;
    Vector3 posMoveOut;
    public TypeSide side;

    void Start()
    {
        // All screen-to-world points are worked out once in Start from Camera.main. topPosition is
        // the world position of the screen's top-right corner, so only its y is used as the top
        // edge.
        halfCenter = Camera.main.ScreenToWorldPoint(new Vector2((Screen.width / 2), (3 * Screen.height / 4)));
        topPosition = Camera.main.ScreenToWorldPoint(new Vector2(Screen.width, Screen.height));
        posSpawnleft = Camera.main.ScreenToWorldPoint(new Vector2(0 - 3, 0));
        posSpawnRight = Camera.main.ScreenToWorldPoint(new Vector2(Screen.width + 3, 0));

    }

    public override void InitInfor(InfoWave infoWave)
    {
        base.InitInfor(infoWave);
        state = State.Start;
        timerState = 0;
        isStartTimeLife =false;
        timerShoot = 0;
        bulletController.InitBullet(this);
        bulletController.bullet.SetDamage(damagebullet);
    }
    protected virtual Vector2 GetPositionRandom()
    {
        float x= 0, y = 0;
        if (side == TypeSide.Left)
        {
            // Left-side enemies pick x between 15% and 45% of the screen width, and right-side
            // ones between 55% and 85%, so the two sides never overlap. For both, y falls between
            // 50% and 90% of the screen height.
            x = UnityEngine.Random.Range(Camera.main.ScreenToWorldPoint(new Vector2(0.15f * Screen.width, 0)).x, Camera.main.ScreenToWorldPoint(new Vector2(0.45f * Screen.width, 0)).x);
        }
        else
        {
            x = UnityEngine.Random.Range(Camera.main.ScreenToWorldPoint(new Vector2(0.55f * Screen.width, 0)).x, Camera.main.ScreenToWorldPoint(new Vector2(0.85f * Screen.width, 0)).x);
        }

        y = UnityEngine.Random.Range(Camera.main.ScreenToWorldPoint(new Vector2(0, 0.5f * Screen.height)).y, Camera.main.ScreenToWorldPoint(new Vector2(0, 0.9f * Screen.height)).y);
        return new Vector2(x, y);
    }

    protected override void Move(Vector3 dir)
    {
        switch (state)
        {
            case State.Start:
                StartState();
                break;
            case State.Appear:
                AppearState();
                break;
            case State.MoveRandom:
                MoveRandomState();
                break;
            case State.MoveOut:
                MoveFlyOut();
                break;
        }
    }

    protected override void Shoot() 
    {
        // Fires only in MoveRandom or MoveOut, and only after the first random target has been
        // reached. Then it fires once every timeDelayShoot seconds, for example every 2.
        if (state !=State.Start && state !=State.Appear && isStartTimeLife)
        {
            timerShoot += Time.deltaTime;
            if (timerShoot >= timeDelayShoot)
            {
                bulletController.Shoot();
                animator.SetTrigger("Attack");
                timerShoot = 0;
            }
        }
    }

    protected void StartState()
    {
        transform.Translate(Vector2.down * moveSpeed * Time.deltaTime);
        // Leaves Start once the enemy is no higher than three units above the top edge. Appear
        // then runs for a single frame.
        if (transform.position.y <=topPosition.y +3)
        {
            state = State.Appear;
        }
    }

    protected void AppearState()
    {
        if (side == TypeSide.Left)
        {
            transform.position = posSpawnleft;
        }
        else
        {
            transform.position = posSpawnRight;
        }
        body.SetActive(true);
        randomPositionMove = GetPositionRandom();
        state = State.MoveRandom;
    }
    protected void MoveRandomState()
    {
        // timerState counts only after isStartTimeLife turns on at the first arrival. Travel to
        // the first target therefore doesn't count toward timeLife. After that the lifetime runs
        // across every later target.
        if (timerState >= timeLife)
        {
            state = State.MoveOut;
            timerState = 0;
            posMoveOut = transform.position;
            return;
        }
        transform.position = Vector3.MoveTowards(transform.position, randomPositionMove, moveSpeed * Time.deltaTime);
        if (isStartTimeLife)
        {
            timerState += Time.deltaTime;
        }
        if (Vector2.Distance(transform.position, randomPositionMove) <= 0.2f)
        {
            randomPositionMove = GetPositionRandom();
            isStartTimeLife = true;
        }
    }

    public void MoveFlyOut()
    {
        // The anchor posMoveOut rises at twice moveSpeed, and the enemy sways sideways by sin(2t +
        // 3π). At t = 0 that is sin(3π) = 0, so there is no jump when the state begins. At t ≈
        // 0.785 s it reaches −1 unit along transform.right.
        transform.position = posMoveOut + transform.right * Mathf.Sin(2*timerState +Mathf.PI*3);
        posMoveOut += 2* transform.up * Time.deltaTime * moveSpeed;
        timerState += Time.deltaTime;
        if (transform.position.y> topPosition.y + 3)
        {
            isDie = true;
            // The kill-all mission display is refreshed only for enemies that weren't spawned by
            // another enemy.
            if (!isSpawnByEnemy)
            {
                Singleton<GameController>.Instance.uiController.uiMissionIngame.ShowMission(TypeUIMission.Kill_All_Enemy, Singleton<GameController>.Instance.data.numEnemyDie);
            }
            Singleton<GameController>.Instance.RemoveEnemy(this, true);
            gameObject.SetActive(false);
        }
    }

    public enum State
    {
        Start,
        Appear,
        MoveRandom,
        MoveOut,
    }

    public enum TypeSide
    {
        Left,
        Right
    }
}
