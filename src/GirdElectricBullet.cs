/*
 * Moves a grid bullet that eases toward a random point low in the play area, idles timeIdle
 * seconds, plays End for timeEnd seconds, then leaves the boss's list and returns to the pool. The
 * boss drives it through UpdateMove each frame. Touching the player applies a special effect and
 * spawns a web, and stops the bullet if it is still travelling.
 */
using UnityEngine;

public class GirdElectricBullet : MonoBehaviour
{

    [SerializeField]
    private Animator ani;

    [SerializeField]
    private float speed;

    [SerializeField]
    private float timeIdle;

    [SerializeField]
    private float timeAffect = 1;

    /// <summary>
    /// Phase flags: isStarMove for travel, isCheckTimeWait for idle, isCheckMoveOut for the end
    /// phase. The time counter is shared by the idle and end phases and reset at each switch.
    /// </summary>
    private Vector3 target;
    private bool isStarMove;
    private Vector3 v3Distance;
    private bool isMoveFinished;
    private bool isCheckTimeWait;
    private float time;
    private bool isCheckMoveOut;
    [SerializeField]
    private float timeEnd = 1;
    float offset = 1;
    float offsetY = 2;
    private bool isSetupMoveFinished;
    private BossSpiderController spiderController;

    private float atk;

    void Start()
    {
        
    }

    /// <summary>
    /// Must run on every pool use, since it resets all phase flags and the timer.
    /// </summary>
    public void Setup(BossSpiderController _spiderController)
    {
        ani.Play("Start");

        time = 0;

        float x = Random.Range(Singleton<GameManager>.Instance.tranSideLeft.position.x + offset, Singleton<GameManager>.Instance.tranSideRight.position.x - offset);
        // y is drawn between -offsetY and one unit above the bottom marker.
        float y = Random.Range(-offsetY, Singleton<GameManager>.Instance.tranSideBottom.position.y + offset);

        target.x = x;
        target.y = y;

        isStarMove = true;
        isMoveFinished = false;
        isCheckTimeWait = false;
        isCheckMoveOut = false;
        isSetupMoveFinished = false;

        spiderController = _spiderController;

        atk = _spiderController.ratioATKWeb * GameController.Instance.shipController.maxHp / 100;
    }

    /// <summary>
    /// The order is travel, then wait, then exit. The flags let only one of these act per phase.
    /// </summary>
    public void UpdateMove()
    {
        Move();

        CheckTimeWait();

        MoveFinish();
    }

    void Move()
    {
        if (!isStarMove || isMoveFinished)
            return;

        // Lerp by speed times deltaTime closes a fixed fraction of the gap each frame. Arrival
        // counts once the squared distance is below 0.4, about 0.63 units.
        transform.position = Vector3.Lerp(transform.position, target, speed * Time.deltaTime);

        v3Distance = target - transform.position;
        if (v3Distance.sqrMagnitude < 0.4f)
        {
            isStarMove = false;
            isMoveFinished = true;
            isCheckTimeWait = true;

            ani.Play("Idle");
        }
    }

    void CheckTimeWait()
    {
        if (!isCheckTimeWait)
            return;

        time = time + Time.deltaTime;
        if (time > timeIdle)
        {
            time = 0;

            isCheckTimeWait = false;
            isCheckMoveOut = true;

            ani.Play("End");
        }
    }

    void MoveFinish()
    {
        if (!isCheckMoveOut)
            return;

        time = time + Time.deltaTime;
        if (time >= timeEnd)
        {
            time = 0;

            isCheckMoveOut = false;

            // The bullet leaves the boss's list before it is pooled, so the boss no longer drives
            // it.
            spiderController.RemoveGirdBullet(this);

            Singleton<GameController>.Instance.poolController.DestroyGirdElectricBullet(this);
        }
    }

    /// <summary>
    /// Aims 3 units past the side wall on the same side as the current x, keeping the current y. It
    /// runs once per setup.
    /// </summary>
    void SetupTargetMoveFinish()
    {
        if (isSetupMoveFinished)
            return;

        if (transform.position.x > 0)
        {
            target.x = Singleton<GameManager>.Instance.tranSideRight.position.x + 3;
        }
        else
        {
            target.x = Singleton<GameManager>.Instance.tranSideLeft.position.x - 3;
        }

        target.y = transform.position.y;

        isSetupMoveFinished = true;
    }


    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            GameController.Instance.shipController.SetAffectSpecial(timeAffect);

            GameController.Instance.poolController.SpawnWebSpider();

            // A hit while travelling stops the bullet where it is and starts the idle timer.
            // isStarMove stays true, but isMoveFinished blocks Move.
            if (isMoveFinished == false && isCheckTimeWait == false && isCheckMoveOut == false && isStarMove)
            {
                isMoveFinished = true;
                isCheckTimeWait = true;

                ani.Play("Idle");
            }
        }
    }
}
