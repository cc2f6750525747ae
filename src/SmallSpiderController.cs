/*
 * Drives a small spider through three phases. First it dashes to a given point on a tween, then it
 * chases and turns toward the player's ship for a set time, then it explodes once, hurting nearby
 * ships, and dies. Setup must be called before Init, because Init uses speedMove for the dash
 * length and timeFollow for the chase length. InitInfor sets damage as a percentage of the ship's
 * max HP.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

public class SmallSpiderController : EnemyMoveStraight
{
    public enum StateMove
    {
        MoveForward,
        MoveFolow,
        Explosion
    }

    /// <summary>
    /// Move does nothing in MoveForward; during that phase the tween started in Init moves the
    /// spider.
    /// </summary>
    public StateMove stateMove;

    [SerializeField] Animator animator;
    [SerializeField] float speedMove;

    Vector3 target;
    float timeFollow;
    Vector3 directionMove;

    [SerializeField] private float percentAtk;

    private bool isExplosion;
    [SerializeField] private float speedRotate = 3;
    public override void InitInfor(InfoWave infoWave)
    {
        base.InitInfor(infoWave);
        rotationEnemy.eulerAngles = Vector3.zero;
        isExplosion = false;

        //Damage Follow Path
        atk = percentAtk * Singleton<GameController>.Instance.shipController.maxHp / 100; //tinh theo phan tram
        if (infoWave != null)
        {
            atk = atk + atk * infoWave.pathDamageBonus;
        }
    }
    public override void UpdateEnemy(Vector3 dir)
    {
        base.UpdateEnemy(dir);
    }
    protected override void Move(Vector3 dir)
    {
        switch (stateMove)
        {
            case StateMove.MoveFolow:
                directionMove = (Singleton<GameController>.Instance.shipController.gameObject.transform.position - transform.position).normalized;
                transform.Translate(directionMove * speedMove * Time.deltaTime);
                RotationFollowTarget(Singleton<GameController>.Instance.shipController.transform.position);
                break;
            case StateMove.Explosion:
                // Move keeps being called while the state is Explosion, so this flag makes the
                // blast happen only once; InitInfor resets it.
                if (isExplosion)
                {
                    return;
                }
                Explosion();
                isExplosion = true;
                break;
        }
    }

    private void Explosion()
    {
        //Effect
        FXExploision();
        EventManager.Instance.Raise(new EventShakingCamera());

        //Damage Player
        float tmpDistance = Vector3.Distance(transform.position, Singleton<GameController>.Instance.shipController.shipData.transformShip.position);
        if (tmpDistance <= Singleton<GameManager>.Instance.enemyConfig.radiusCollisionEnemyL)
        {
            Singleton<GameController>.Instance.shipController.HP(atk, false, null);
        }
        if (Singleton<GameController>.Instance.playerSupport != null)
        {
            float tmpDistancePlane = Vector3.Distance(transform.position, Singleton<GameController>.Instance.playerSupport.transform.position);
            if (tmpDistancePlane <= Singleton<GameManager>.Instance.enemyConfig.radiusCollisionEnemyL)
            {
                Singleton<GameController>.Instance.playerSupport.HP(Singleton<GameManager>.Instance.enemyConfig.dmgSupportPlayer, false, null);
            }
        }

        Die();
       
    }

    public void Init(Vector2 desinationMoveForward)
    {
        stateMove = StateMove.MoveForward;
        // The dash runs at half of speedMove, so 6 units at speedMove 4 takes 6 / 2 = 3 seconds.
        float time = Vector2.Distance(transform.position, desinationMoveForward) / (speedMove * 0.5f);

        transform.DOMove(desinationMoveForward, time).OnUpdate(() =>
        {
            // Sets z back to 0 on every tween step so the spider stays on the 2D plane.
            transform.position = new Vector3(transform.position.x, transform.position.y, 0);

        }).OnComplete(() =>
        {
            transform.DOKill();

            //Switch to Folow
            stateMove = StateMove.MoveFolow;

            // The chase timer starts only when the dash ends, so the explosion comes timeFollow
            // seconds after the spider reaches its destination.
            Helper.StartActionNotUseCorutines(() =>
            {
                //switch to explosion
                stateMove = StateMove.Explosion;
            }, timeFollow);

        });
    }
    public void Setup(float _timeFollow, float _speedMove)
    {
        timeFollow = _timeFollow;
        speedMove = _speedMove;
    }

    public void RotationFollowTarget(Vector3 target)
    {
        float angle;
        // A zero target gives angle 0. Otherwise 90 degrees is added to the atan2 heading, so a
        // target straight to the right gives 90. The Lerp by speedRotate * deltaTime turns the
        // spider gradually.
        if (target == Vector3.zero)
        {
            angle = 0;
        }
        else
        {
            angle = Mathf.Atan2(target.y - transform.position.y, target.x - transform.position.x) * Mathf.Rad2Deg + 90f;
        }

        rotationEnemy.rotation = Quaternion.Lerp(rotationEnemy.rotation, Quaternion.Euler(0, 0, angle), speedRotate * Time.deltaTime);
    }
    public override void FXExploision()
    {
        Singleton<GameController>.Instance.poolController.SpawnFXExloision(this.transform.position, SkyForce.TypeEffectExploision.EffectE_xploision_Enemy_Sky3);
    }
}
