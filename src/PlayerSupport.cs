/*
 * A companion ship that roams around and homes in on the player ship, and ends the game when its
 * hits run out. UpdateShip runs Move with the current heading and then DamagePerSecond. Move
 * advances along posTarget and asks CheckChangeDirection whether to pick a new heading, which
 * GetTarget then computes. The collider acts as a rate gate: HP disables it on each hit, and
 * DamagePerSecond re-enables it after 0.1 seconds.
 */
using DG.Tweening;
using SkyForce;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class PlayerSupport : BaseShip, IHealth
{
    public float hp;
    public float hpMax;

    public Collider2D col;

    private Vector3 scaleHp = Vector3.one;

    public GameObject gHp;

    public Transform transformHp;

    private float tmpTime;

    private Vector3 posTarget = Vector3.zero;

    private float timeMove = 2f;

    private float speedMove = 1;

    private Vector3 velocity;

    private bool isGotoPlayer;

    private bool isGotoPlayerX;

    private Vector3 tmpPos = Vector3.zero;

    private float tmpTimeDamagePerSecond;

    /// <summary>
    /// Resets the bar to full width and hides it until the first hit shows it.
    /// </summary>
    public void Init()
    {
        if (gHp != null && transformHp != null)
        {
            transformHp.localScale = scaleHp;
            if (gHp.activeSelf)
            {
                gHp.SetActive(false);
            }
        }
    }

    public override void ActiveFxShoot(bool isActive)
    {
        
    }

    public override void SoundShoot()
    {
    }

    public void HP(float atk, bool isDamagePerSecond = false, object obj = null)
    {
        if (!GameController.Instance.isActionIngame)
        {
            return;
        }
        // Closed before the zero check, so every hit received in play starts a 0.1-second window
        // with no further triggers in either direction.
        col.enabled = false;
        if (hp <= 0)
        {
            return;
        }
        if (gHp != null && !gHp.activeSelf)
        {
            gHp.SetActive(true);
        }
        // Each hit removes one point regardless of atk, so with hpMax 5 the bar drops to 0.8 after
        // the first hit.
        hp--;
        GameController.Instance.ActiveHitDamage();
        if (hp <= 0)
        {
            GameController.Instance.isVictory = false;
            GameController.Instance.poolController.SpawnFXExloision(transform.position, TypeEffectExploision.EffectE_xploision_Enemy_Sky2);
            GameController.Instance.fsmController.ChangeState(GameState.GameOver);
            col.enabled = false;
            gameObject.SetActive(false);

        }
        else
        {
            // The scale is not updated on the killing hit, because the object is disabled just
            // above.
            scaleHp.x = hp / hpMax;
        }
        if (transformHp != null)
        {
            transformHp.localScale = scaleHp;
        }
    }

    public override void Move(Vector3 direction)
    {
        tmpTime += Time.deltaTime;
        // A heading lasts at most timeMove seconds; when it expires or CheckChangeDirection
        // reports a change, the timer restarts and a new heading is chosen.
        if (tmpTime < timeMove)
        {
            transform.position += direction * Time.deltaTime * speedMove;
            if (CheckChangeDirection())
            {
                tmpTime = 0;
                GetTarget();
            }
        }
        else
        {
            tmpTime = 0;
            GetTarget();
        }
    }
    public void UpdateShip()
    {
        Move(posTarget);
        DamagePerSecond();

    }

    public override void Shoot()
    {
        
    }

    private void GetTarget()
    {
        if (isGotoPlayer)
        {
            // Homing heading: a unit vector toward the player, kept for 0.5 seconds before the
            // next check.
            posTarget = GameController.Instance.shipController.transform.position - transform.position;
            posTarget.z = 0;
            posTarget = posTarget.normalized;
            timeMove = 0.5f;
        }
        else if(isGotoPlayerX)
        {
            posTarget = GameController.Instance.shipController.transform.position - transform.position;
            posTarget.z = 0;
            posTarget = posTarget.normalized;
            timeMove = 0.5f;
        }
        else
        {
            // Patrol heading: flips the x sign of the previous heading, so a ship that moved right
            // now moves left, for up to 3 seconds.
            timeMove = 3f;
            if (posTarget.x > 0)
            {
                posTarget.x = -1;
            }
            else
            {
                posTarget.x = 1f;
            }
            posTarget.y = 0;
            posTarget.z = 0;
        }
    }

    private bool CheckChangeDirection()
    {


        // Within 0.1 units of the player's height it stops homing, otherwise it starts; it returns
        // true only on a change, so GetTarget is not rerun every frame.
        if (Mathf.Abs(transform.position.y - GameController.Instance.shipController.transform.position.y) < 0.1f)
        {
            if (isGotoPlayer)
            {
                isGotoPlayer = false;
                return true;
            }
        }
        else
        {
            if (!isGotoPlayer)
            {
                isGotoPlayer = true;
                return true;
            }
        }
        // Reaching the 0.8-unit margin at either side snaps it back inside and flips
        // isGotoPlayerX, forcing a new heading.
        if (transform.position.x > GameManager.Instance.tranSideRight.position.x - 0.8f)
        {
            tmpPos.x = GameManager.Instance.tranSideRight.position.x - 0.8f;
            tmpPos.y = transform.position.y;
            isGotoPlayerX = !isGotoPlayerX;
            transform.position = tmpPos;
            return true;
        }
        if (transform.position.x < GameManager.Instance.tranSideLeft.position.x + 0.8f)
        {
            tmpPos.x = GameManager.Instance.tranSideLeft.position.x + 0.8f;
            tmpPos.y = transform.position.y;
            isGotoPlayerX = !isGotoPlayerX;
            transform.position = tmpPos;
            return true;
        }

        // Changes the horizontal homing flag without requesting a new heading; the change takes
        // effect at the next GetTarget.
        if (Mathf.Abs(transform.position.x - GameController.Instance.shipController.transform.position.x) > 1)
        {
            if (!isGotoPlayerX)
            {
                isGotoPlayerX = true;
            }
        }
        else
        {
            if (isGotoPlayerX)
            {
                isGotoPlayerX = false;
            }
        }

            return false;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {   
        
        // Expects the other collider to sit on a child of the object that carries IHealth.
        var health = collision.transform.parent.gameObject.GetComponent<IHealth>();
        if (health != null)
        {
            health.HP(Damage);
        }
    }

    public void DamagePerSecond()
    {
        // Called every frame by UpdateShip; it reopens the collider 0.1 seconds after HP closes
        // it.
        tmpTimeDamagePerSecond += Time.deltaTime;
        if (tmpTimeDamagePerSecond > 0.1f)
        {
            tmpTimeDamagePerSecond = 0;
            col.enabled = true;
        }
    }

}
