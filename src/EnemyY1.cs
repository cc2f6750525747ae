/*
 * Drifts down with the map scroll and acts as a proximity mine that takes no damage. When a Player
 * or PlayerSupport collider enters its trigger, it stops drifting, plays a warning and chases the
 * player ship. After timeDelayExloision seconds it explodes, hurting the ship and the support
 * craft if either is within radiusDamage, and then removes itself. Each InitInfor re-arms the
 * trigger for one detection.
 */
using DG.Tweening;
using UnityEngine;

public class EnemyY1 : EnemyMoveStraight
{
    [SerializeField] protected float radiusCheckCollisionPlayer = 10f;

    [SerializeField] protected float radiusDamage = 10f;

    [SerializeField] protected float speedRushPlayer = 10f;

    [SerializeField] protected float timeDelayExloision = 1f;

    bool isRushToPlayer;

    Vector3 rememberCenterPos;

    bool isCheckPlayer;

    private EventShakingCamera shakingCamera = new EventShakingCamera();

    Animator animator;
    
    private int layerPlayer, layerPlayerSupport;
    
    public GameObject radiusCheckObj;

    /// <summary>
    /// Looks up the layer indices once, so each trigger test compares plain ints.
    /// </summary>
    private void Start()
    {
        animator = this.GetComponent<Animator>();
        layerPlayer = LayerMask.NameToLayer("Player");
        layerPlayerSupport = LayerMask.NameToLayer("PlayerSupport");
    }


    public override void InitInfor(InfoWave infoWave)
    {
        base.InitInfor(infoWave);

        // Moves at the map's scroll speed, so until it detects the player it keeps its place on
        // the scrolling background.
        moveSpeed = Singleton<GameController>.Instance.mapController.moveSpeed;

        isRushToPlayer = false;
        
        // Re-arms detection; OnTriggerEnter2D clears this on the first player contact, so a reused
        // instance can fire once per spawn.
        isCheckPlayer = true;

        radiusCheckObj.SetActive(true);
    }

    public override void UpdateEnemy(Vector3 dir)
    {
        Move(dir);
        Shoot();
        
        // Removed once it falls 2 units below the bottom marker, which covers an enemy that never
        // met the player.
        if (transform.position.y < Singleton<GameManager>.Instance.tranSideBottom.position.y - 2f)
        {
            Singleton<GameController>.Instance.RemoveEnemy(this);
        }
    }

    protected override void Shoot()
    {
        if (isDie) return;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // isCheckPlayer goes false on the first detection, so later contacts during the warning
        // and rush are ignored.
        if (!isCheckPlayer) return;

        if (!isRushToPlayer)
        {
            if (collision.gameObject.layer == layerPlayer || collision.gameObject.layer == layerPlayerSupport)
            {
                isRushToPlayer = true;
                isCheckPlayer = false;

                // Marks where the chase began; Move measures the rush distance from this point.
                rememberCenterPos = transform.position;
                animator.SetTrigger("Warning");
                // The explosion comes on a timer, not on contact, so the player has
                // timeDelayExloision seconds to get clear of radiusDamage.
                Helper.StartActionNotUseCorutines(() =>
                {
                    Exloision();
                }, timeDelayExloision);
            }
        }
    }

    protected override void Move(Vector3 dir)
    {
        if (isRushToPlayer)
        {
            // Chases only while it is less than radiusCheckCollisionPlayer from the detection
            // point; with the default 10, it stops chasing after drifting 10 units away and goes
            // back to the base straight move.
            if (Vector2.Distance(transform.position, rememberCenterPos) < radiusCheckCollisionPlayer)
            {
                transform.position = Vector3.MoveTowards(transform.position, Singleton<GameController>.Instance.shipController.gameObject.transform.position, speedRushPlayer* Time.deltaTime);
            }
            else
            {
                isRushToPlayer = false;
            }
        }
        else
        {
            base.Move(dir);
        }
    }

    /// <summary>
    /// Left empty, so player fire never damages or kills this enemy; it ends only by exploding or
    /// scrolling off.
    /// </summary>
    public override void HP(float atk, bool _isDamagePerSecond = false, object obj = null)
    {

    }

    protected void Exloision()
    {
        isRushToPlayer = false;
        radiusCheckObj.SetActive(false);
        Singleton<GameController>.Instance.poolController.SpawnFXExloision(transform.position, SkyForce.TypeEffectExploision.EffectE_xploision_Enemy_Sky3);

        // Each target is checked separately by 2D distance; the ship takes this enemy's atk, while
        // the support takes the shared config value.
        float dis1 = Vector2.Distance(transform.position, Singleton<GameController>.Instance.shipController.gameObject.transform.position);
        if (dis1 <= radiusDamage)
        {
            Singleton<GameController>.Instance.shipController.HP(atk);
        }

        if (Singleton<GameController>.Instance.playerSupport != null)
        {
            float dis2 = Vector2.Distance(transform.position, Singleton<GameController>.Instance.playerSupport.gameObject.transform.position);
            if (dis2 <= radiusDamage)
            {
                Singleton<GameController>.Instance.playerSupport.HP(Singleton<GameManager>.Instance.enemyConfig.dmgSupportPlayer);
            }
        }

        Die();

        EventManager.Instance.Raise(shakingCamera);
    }


    /// <summary>
    /// Skips the base death handling and only flags, plays the sound and removes, so this path runs
    /// no score or coin code.
    /// </summary>
    protected override void Die()
    {
        isDie = true;
        PlaySoundDestroy();
        Singleton<GameController>.Instance.RemoveEnemy(this);
    }

}
