/*
 * Runs an enemy that falls as a wobbling egg, hatches into a bat when the egg's health runs out,
 * flits between random points and shoots, then flies off the top of the screen. InitInfor keeps
 * the wave's speed and health for the bat and starts the egg with the inspector values. Move
 * drives the state machine every frame. HP and Die turn the first death into hatching and the
 * second into a real kill. ChangeStateBat is the one place that plans a new bat path, and it
 * resets the shared path index.
 */
using UnityEngine;

/// <summary>
/// Egg, Bat and MoveFlyOut are the states this class sets and handles; None and Down are never
/// assigned here.
/// </summary>
public class EnemyBB1 : EnemyMoveStraight
{
    public enum StateBB1
    {
        None, 
        Down,
        Egg,
        Bat,
        MoveFlyOut
    }

    private Vector3 halfCenter;
    
    /// <summary>
    /// Point above the top edge of the screen; passing it ends the fly-out, and hits are ignored at
    /// or above it.
    /// </summary>
    private Vector3 topPosition;
    public Animator animator;
    public GameObject body;

    private StateBB1 state;
    [Header("Tốc độ trứng rơi")]
    public float speedEgg;
    [Header("Máu của trứng")]
    public float HPEgg;
    private float speedBat;
    private float HPBat;

    private Vector3 randomPointMove;
    private Vector3 randomMiddle;
    /// <summary>
    /// Precomputed curve points that the bat steps through, one per frame.
    /// </summary>
    private Vector3[] positions;
    private int indexPos;

    [Header("Bullet Config")] 
    public float damageBullet;
    public BulletController bulletController;
    private WaveBulletEnemyBase6 bullet;

    private float timerShoot;
    private float timerState;

    public float speedMoveFlyOut = 1f;
    [Header("Thời gian Bat tồn tại trước khi bay đi")]
    public float timeLifeBat = 5f;
    public float timeDelayShoot = 3f;

    private Vector3 posMoveOut;
    private void Start()
    {
        halfCenter = Camera.main.ScreenToWorldPoint(new Vector2(Screen.width / 2, 3 * Screen.height / 4));
        // Screen x = width and y = 1.1 × height, so the point sits a tenth of a screen height
        // above the top.
        topPosition = Camera.main.ScreenToWorldPoint(new Vector2(Screen.width, 1.1f*Screen.height));

    }

    public override void InitInfor(InfoWave infoWave)
    {
        // The base call must run first: the moveSpeed and hp it fills in from the wave are saved
        // as the bat's values before being replaced with the egg's.
        base.InitInfor(infoWave);
        
        speedBat = moveSpeed;
        HPBat = hp;
        
        moveSpeed = speedEgg;
        hp = HPEgg;
        hpMax = HPEgg;

        state = StateBB1.Egg;

        timerState = 0f;
        timerShoot = 0f;

        indexPos = 0;
        
        g_Hp.transform.localPosition = new Vector3(0.005f, 1.47f, 0f);

        bulletController.InitBullet(this, false);
        // Takes the bullet from the controller's own component and casts it, so it can set the
        // damage and, later, the firing position.
        bullet = bulletController.gameObject.GetComponent<BulletController>().bullet as WaveBulletEnemyBase6;
        bullet.SetDamage(damageBullet);
        
        // Layer 1 is fully on while in the egg and is turned off when the egg hatches in Die.
        animator.SetLayerWeight(1, 1f);
        
    }

    public override void UpdateEnemy(Vector3 dir)
    {
        base.UpdateEnemy(dir);
    }

    protected override void Move(Vector3 dir)
    {
        switch (state)
        {
            case StateBB1.Egg:
                transform.Translate(Vector3.down * speedEgg * Time.deltaTime);
                // Tilts ±4 degrees with a 2 second period; for example, at timerState = 0.5 the
                // body is rotated 4 degrees.
                body.transform.rotation = Quaternion.Euler(0f, 0f, 4f * Mathf.Sin(Mathf.PI * timerState));
                timerState += Time.deltaTime;
                break;
            case StateBB1.Bat:
                timerState += Time.deltaTime;
                
                MoveBat();

                // timerState is reset to 0 when the egg hatches, so the bat lives timeLifeBat
                // seconds (5 by default) before it leaves.
                if (timerState >= timeLifeBat)
                {
                    timerState = 0f;
                    posMoveOut = transform.position;
                    state = StateBB1.MoveFlyOut;
                }
                break;
            case StateBB1.MoveFlyOut:
                MoveFlyOut();

                break;
        }
        
    }

    protected override void Shoot()
    {
        // The timer only counts after hatching, so the first shot comes timeDelayShoot seconds (3
        // by default) after the bat appears.
        if (state != StateBB1.Egg)
        {
            timerShoot += Time.deltaTime;
            if (timerShoot >= timeDelayShoot)
            {
                bullet.posShoot = transform.position;
                bulletController.Shoot();
                animator.SetTrigger("Attack");
                timerShoot = 0;
            }
        }
        
    }
    

    /// <summary>
    /// Random point in the middle half of the screen width and between half and nine tenths of the
    /// screen height.
    /// </summary>
    protected virtual Vector2 GetPositionRandom()
    {
        float x = Random.Range(Camera.main.ScreenToWorldPoint(new Vector3(0.25f * Screen.width, 0f)).x,
            Camera.main.ScreenToWorldPoint(new Vector3(0.75f * Screen.width, 0f)).x);

        float y = Random.Range(Camera.main.ScreenToWorldPoint(new Vector3(0f, Screen.height / 2)).y,
            Camera.main.ScreenToWorldPoint(new Vector3(0f, 0.9f * Screen.height)).y);
        return new Vector2(x, y);
    }

    public void MoveBat()
    {
        // Steps through one curve point per frame rather than moving by speed, so the path's point
        // count sets how fast the bat travels.
        if (indexPos < positions.Length)
        {
            transform.position = positions[indexPos];
            indexPos++;
        }

        // Once the bat is within 0.2 units of its target, it plans a path to a new random point.
        if (Vector2.Distance(transform.position, randomPointMove) <= 0.2f)
        {
            ChangeStateBat();
        }
    }

    private void ChangeStateBat()
    {
        animator.SetTrigger("OpenEgg");
        randomPointMove = GetPositionRandom();
        // The curve's control point comes from the helper, built between the current position and
        // the target.
        randomMiddle = Helper.GetPointInMediumLine(transform.position, randomPointMove, 1f, 0);
        positions = Curve.GetQuadraticBezierCurve(1.5f, transform.position, randomMiddle, randomPointMove);
        indexPos = 0;
        
        state = StateBB1.Bat;
    }

    public void MoveFlyOut()
    {
        // sin(2t + 3π) equals −sin(2t), so the bat starts at posMoveOut and sways up to one unit
        // sideways while the base point climbs at 2 × speedMoveFlyOut per second.
        transform.position = posMoveOut + transform.right * Mathf.Sin(2f * timerState + 3f*Mathf.PI);
        posMoveOut += 2 * transform.up * Time.deltaTime * speedMoveFlyOut;
        timerState += Time.deltaTime;
        if (transform.position.y > topPosition.y)
        {
            // Leaving the screen removes the bat without score, coins or a kill count.
            isDie = true;
            if (!isSpawnByEnemy)
            {
                Singleton<GameController>.Instance.uiController.uiMissionIngame.ShowMission(TypeUIMission.Kill_All_Enemy, Singleton<GameController>.Instance.data.numEnemyDie);
            }
            Singleton<GameController>.Instance.RemoveEnemy(this, true);
        }
    }

    public override void HP(float atk, bool _isDamagePerSecond = false, object obj = null)
    {
        if (hp <= 0 || !Singleton<GameController>.Instance.isActionIngame)
            return;
        if (transform.position.y >= topPosition.y)
            return;
        bool isHave = false;
        if (_isDamagePerSecond)
        {
            if (obj == null)
            {
                return;
            }

            // A damage-over-time source is counted only once: if it is already listed, the hit is
            // dropped.
            for (int i = 0; i < listOjbDPS.Length; i++)
            {
                if (obj.Equals(listOjbDPS[i]))
                {
                    return;
                }
            }
            
            // A new source takes the first free slot; isHave marks it so it can get past the
            // damage delay below.
            for (int i = 0; i < listOjbDPS.Length; i++)
            {
                if (!isDamagePerSecond[i])
                {
                    listOjbDPS[i] = obj;
                    isDamagePerSecond[i] = true;
                    isHave = true;
                    break;
                }
            }
            
            
        }

        if (isTakeDamageDelay)
        {
            // During the delay window, further hits are ignored unless they come from a newly
            // registered damage-over-time source.
            if (isHasTakeDamage && !isHave)
                return;
        }
        
        hp -= atk;

        if (isTakeDamageDelay)
        {
            isHasTakeDamage = true;
            Helper.StartActionNotUseCorutines(()=>{isHasTakeDamage = false;}, timeDelayTakeDamage);
        }

        if (g_Hp != null)
        {
            if (!g_Hp.activeSelf)
                g_Hp.SetActive(true);
        }

        if (hp <= 0)
        {
            FXExploision();
            scaleHp.x = 0f;
            Singleton<GameController>.Instance.comboController.SetCheckCombo(true);
            // Only a bat's death counts toward the combo kill count; the egg's death is just
            // hatching.
            if (state != StateBB1.Egg)
            {
                 Singleton<GameController>.Instance.comboController.SetNumberEnemyDie(1);
            }
            if (g_Hp != null)
            {
                if (g_Hp.activeSelf)
                    g_Hp.SetActive(false);
            }

            // For an egg, Die resets scaleHp.x to 1, and the scale is applied after this call, so
            // the bar shows full health for the bat.
            Die();
        }else
        {
            scaleHp.x = hp / hpMax;
        }
        if (progressHp != null)
        {
            // A bar with some health left never shrinks below 2% so that it stays visible.
            if (scaleHp.x < 0.02f && scaleHp.x > 0)
                scaleHp.x = 0.02f;
            
            progressHp.localScale = scaleHp;
        }

        DropItem();
    }

    protected override void Die()
    {
        // The first death only hatches the egg: it restores the bat's saved speed and health and
        // clears isDie, so the enemy stays in play.
        if (state == StateBB1.Egg)
        {
            moveSpeed = speedBat;
            hp = HPBat;
            hpMax = HPBat;
            timerState = 0f;
            body.transform.rotation = Quaternion.Euler(0, 0, 0);
            ChangeStateBat();
            
            isDie = false;

            scaleHp.x = 1;
            g_Hp.SetActive(true);
            g_Hp.transform.localPosition = new Vector3(0.005f, 0.7f, 0);
            if (animator.enabled)
            {
                animator.SetLayerWeight(1, 0f);
            }
        }
        else
        {
            // The second death is the real kill, which pays out score and coins and counts toward
            // the mission unless another enemy spawned this one.
            isDie = true;
            
            Singleton<GameController>.Instance.uiController.topUIPanel.ShowScore(score);
            Singleton<GameController>.Instance.AddCoin(coin);
            
            PlaySoundDestroy();
            if (!isSpawnByEnemy)
            {
                Singleton<GameController>.Instance.data.numEnemyDie++;
                Singleton<GameController>.Instance.uiController.uiMissionIngame.ShowMission(TypeUIMission.Kill_All_Enemy, Singleton<GameController>.Instance.data.numEnemyDie);
            }
            Singleton<GameController>.Instance.RemoveEnemy(this, true);
        }
    }
}
