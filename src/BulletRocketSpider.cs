/*
 * Moves a boss rocket through three phases. Init tweens it with DOTween to a forward point, then
 * it homes on the player ship for timeMoveFollow seconds, then it flies straight along its last
 * heading. Update moves it only while the game FSM is in its in-game state. On any trigger it may
 * damage the ship or support, may explode, and always goes back to the pool.
 */
using DG.Tweening;
using UnityEngine;

public class BulletRocketSpider : EnemyBullet
{
    /// <summary>
    /// MoveForward has no case in Update because the DOMove tween moves the rocket in that phase.
    /// </summary>
    public enum StateMove
    {
        MoveForward,
        MoveFolow,
        MoveOutScreen
    }

    public StateMove stateMove;

    float timeMoveFollow;
    Vector3 directionMove;

    [SerializeField]
    private Transform transAnimation;

    /// <summary>
    /// Default speed. SetupInfoBullet replaces it unless it is given 0.
    /// </summary>
    private float speedMove = 0.5f;
    [SerializeField]
    private GameObject objTrail;
    private float speedRotate = 50;

    public void Update()
    {
        if (GameController.Instance.fsmController.GameFSM.currentState != GameController.Instance.fsmController.inGameState)
            return;

        switch (stateMove)
        {
            case StateMove.MoveFolow:

                // The heading is recomputed every frame so the rocket steers. It is also kept so
                // that MoveOutScreen carries on along the last heading.
                directionMove = (GameController.Instance.shipController.gameObject.transform.position - transform.position).normalized;

                transform.Translate(directionMove * speedMove * Time.deltaTime);

                RotationFollowTarget(GameController.Instance.shipController.transform.position);

                break;
            case StateMove.MoveOutScreen:

                // Falls back to straight down if no heading was ever set.
                if (directionMove == Vector3.zero)
                    directionMove = Vector3.down;

                transform.Translate(directionMove * speedMove * Time.deltaTime);

                break;
        }
    }

    public void Init(Vector2 desinationMoveForward)
    {
        stateMove = StateMove.MoveForward;

        // Travel time uses half of speedMove. Example: distance 3 and speedMove 4 give 3 / 2 = 1.5
        // seconds.
        float timeToDestiantion = Vector2.Distance(transform.position, desinationMoveForward) / (speedMove * 0.5f);

        objTrail.SetActive(false);

        //Force z = 0 for movetowards not working
        transform.DOMove(desinationMoveForward, timeToDestiantion).OnUpdate(() =>
        {
            transform.position = new Vector3(transform.position.x, transform.position.y, 0);
        }).OnComplete(() =>
        {
            // When the tween ends, the rocket switches to homing, shows its trail, and schedules
            // the straight exit after timeMoveFollow.
            transform.DOKill();

            stateMove = StateMove.MoveFolow;

            objTrail.SetActive(true);

            Helper.StartActionNotUseCorutines(delegate () {

                stateMove = StateMove.MoveOutScreen;

            }, timeMoveFollow);

        });
    }

    /// <summary>
    /// Must run before Init(Vector2), which reads speedMove. The sprite rotation is reset because
    /// rockets are pooled.
    /// </summary>
    public void SetupInfoBullet(float ratioDamg, float _timeMoveFollow, float _speedMove = 0)
    {
        timeMoveFollow = _timeMoveFollow;
        speedMove = _speedMove == 0 ? speedMove : _speedMove;

        transAnimation.eulerAngles = Vector3.zero;
    }

    /// <summary>
    /// Rotates only transAnimation. With speedRotate 50 and a 0.016 s frame, the lerp fraction is
    /// 0.8, so the sprite turns almost at once.
    /// </summary>
    public void RotationFollowTarget(Vector3 target)
    {
        float rotateZ;

        if (target == Vector3.zero)
        {
            rotateZ = 0;
        }
        else
        {
            rotateZ = Mathf.Atan2(target.y - transform.position.y, target.x - transform.position.x) * Mathf.Rad2Deg + 90f;
        }

        transAnimation.rotation = Quaternion.Lerp(transAnimation.rotation, Quaternion.Euler(0, 0, rotateZ), speedRotate * Time.deltaTime);
    }

    public override void OnTriggerEnter2D(Collider2D other)
    {
        // Damage applies only to enemy bullets. The Player tag takes priority over PlayerSupport.
        if (isEnemyBullet)
        {
            if (other.CompareTag("Player"))
            {
                GameController.Instance.shipController.HP(atk);
            }
            else if (other.CompareTag("PlayerSupport"))
            {
                GameController.Instance.playerSupport.HP(atk);
            }
        }

        // The explosion is skipped for DestroyArena hits and when the rocket sits exactly at the
        // origin.
        if (!other.CompareTag("DestroyArena"))
        {
            if (transform.position != Vector3.zero)
            {
                posExploision.x = transformBullet.position.x;
                posExploision.y = transformBullet.position.y;
                posExploision.z = transformBullet.position.z;

                ShowExploision();
            }
        }

        GameController.Instance.poolController.DestroyBulletRocketSpider(this);
    }

}
