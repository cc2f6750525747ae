/*
 * Drives one of four detachable parts of a mini boss: it rides on the boss body, then detaches and
 * wanders inside a screen band (upper parts 75–90% of screen height, lower parts 40–45%). The boss
 * starts attacks through StartAttack: type 0 is a laser fence, and type 1 is a closing warning
 * that fires a rocket for lower parts and aimed bullets for upper parts. Each attack is a chain of
 * small per-frame steps with state kept in fields. Parts coordinate through counters on the boss
 * (numPartDownInPosition, numPartDownIsAlive, numPartAttackDone, randomShootFirst) and through the
 * static isLaserWarningActiving flag. Update runs random wandering, the return paths after a fence
 * attack, and bullet shooting.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class PartMiniBossG1 : PartEnemy
{
    public enum TypePart
    {
        Up_Left,
        Up_Right,
        Down_Left,
        Down_Right
    }

    public enum StateAnimation
    {
        Float, Idle, LaserAttack, ShootState
    }

    public enum TypeMove
    {
        Pause, MoveRandom, MoveToPositionAttack, MoveBackCenter, MoveBackSavePoition
    }

    /// <summary>
    /// For lower parts this is a local-space direction passed to transform.Translate. Vector2.zero
    /// is used as a marker: fence state 1 starts its gated timer only while it is zero, so
    /// ResetInfo and the return path must clear it before the next fence attack.
    /// </summary>
    Vector2 directionMove = Vector2.zero;


    /// <summary>
    /// Set in InitPartEnemy by casting the enemy with "as", so it is null if the enemy is not a
    /// MiniBossG1Controller.
    /// </summary>
    MiniBossG1Controller boss;
    public TypePart typePart;
    public GameObject posTail;
    public GameObject nearBody;
    Vector3 destinationMove;
    /// <summary>
    /// Update moves the part randomly only in MoveRandom. The attack steps set
    /// MoveToPositionAttack, which pauses wandering until a return path restores it.
    /// </summary>
    TypeMove typeMove;
    public float speedMove;
    /// <summary>
    /// Recorded when a lower part reaches its fence position. MoveBackPartDown returns the part to
    /// it before wandering again.
    /// </summary>
    Vector3 savePosition;

    Vector2 posAttackUpLeft;
    Vector2 posAttackUpRight;

    Vector2 posAttackDownLeft;
    Vector2 posAttackDownRight;

    /// <summary>
    /// Lower parts: 0 approach, 1 aim, 2 sweep, 3 done. Upper parts: 0 approach, 1 sweep, 2 done.
    /// The done value is the stop condition given to Helper.StartThread in StartAttack.
    /// </summary>
    int stateAttackLaserFence = 0;
    [Header("====== State Laser Fence ======")]
    public float durationAttackLaserFence = 5f;
    /// <summary>
    /// Guards against scheduling the fence stop timer more than once per attack. The stop methods
    /// clear it.
    /// </summary>
    bool isShooting;
    public GameObject laserObject;
    public float speedRotation;

    EventShakingCamera shakingCamera = new EventShakingCamera();

    [Header("====== State Laser Warning ======")]
    [Range(0, 360)]
    public float angleOpenWarning;
    public GameObject[] warningObject;
    public float speedWarningClose;
    public float durationLaserWarning;
    bool isWarningClosed = false;
    /// <summary>
    /// Static, so one value is shared by every part. 1 means a lower part's warning attack is
    /// running, and -1 means one has finished, which stops upper parts' bullet shooting. ResetInfo
    /// sets it to 0.
    /// </summary>
    static int isLaserWarningActiving = 0;

    [Header("====== State Shoot Bullet Follow Double ======")]
    public float timeDelayShootBullet = 3f;
    /// <summary>
    /// Counts up by Time.deltaTime, and a bullet fires when it reaches timeDelayShootBullet.
    /// StartAttack primes it to that value, so the first bullet fires on the first shooting frame.
    /// </summary>
    float tmpTimeShootBullet = 0f;
    bool isShootingBullet = false;
    public Transform posShootBullet;

    Animator animator;

    public BarMoveFolow barFolow;

    public Collider2D colEnemy;

    [Header("====== FX EFFECt ======")]
    public GameObject LaserPoint_FX;



    /// <summary>
    /// Restores a part to its starting state. Colliders are disabled until ActiveBox is called.
    /// Movement is paused until LeaveBodyBoss detaches the part. Uses boss and animator, so both
    /// must be set first, as InitPartEnemy does.
    /// </summary>
    public void ResetInfo()
    {
        gameObject.SetActive(true);
        stateAttackLaserFence = 0;
        isShooting = false;
        isWarningClosed = false;
        isLaserWarningActiving = 0;
        isShootingBullet = false;
        isDie = false;
        this.colEnemy.enabled = false;
        col.enabled = false;
        tmpTimeShootBullet = 0f;
        LaserPoint_FX.SetActive(false);
        typeMove = TypeMove.Pause;
        directionMove = Vector2.zero;
        barFolow.target = posTail;
        transform.rotation = Quaternion.identity;
        transform.localScale = new Vector3(1, 1, 1);

        // Layers 0 and 1 on, the laser layer 2 and layer 3 off.
        animator.SetLayerWeight(0, 1);
        animator.SetLayerWeight(1, 1);
        animator.SetLayerWeight(2, 0);
        animator.SetLayerWeight(3, 0);


        // Re-parents to the boss so the part moves with the body until LeaveBodyBoss unparents it.
        transform.parent = boss.gameObject.transform;
    }

    /// <summary>
    /// Order matters here: boss and animator are assigned before ResetInfo, which needs both, and
    /// the attack points are computed before LeaveBodyBoss starts.
    /// </summary>
    public override void InitPartEnemy(EnemyController enemy)
    {
        base.InitPartEnemy(enemy);
        boss = enemy as MiniBossG1Controller;

        if (animator == null)
        {
            animator = GetComponent<Animator>();
        }

        ResetInfo();
        
        

        // Distance from the part to its tail point at init time. Lower attack points are offset
        // from the screen edges by this amount.
        float distanceBodyToPositionShowUp = Vector2.Distance(transform.position, posTail.transform.position);
        // World width of 35% of the screen, taken as the distance between the world points for
        // screen x = 0 and x = 0.35 × width.
        float distancePartUpX = Vector3.Distance(Camera.main.ScreenToWorldPoint(new Vector2(0,0)), Camera.main.ScreenToWorldPoint(new Vector2(0.35f * Screen.width, 0)));
        if (typePart == TypePart.Down_Left|| typePart == TypePart.Down_Right)
        {     
            // Lower attack points are built from the screen's left and right edges at half height.
            // The left point steps right and the right point steps left by
            // distanceBodyToPositionShowUp.
            posAttackDownLeft = Helper.GetPointDistanceFromObject(distanceBodyToPositionShowUp, Vector2.right, Camera.main.ScreenToWorldPoint(new Vector2(0, Screen.height / 2)));
            posAttackDownRight = Helper.GetPointDistanceFromObject(distanceBodyToPositionShowUp, Vector2.left, Camera.main.ScreenToWorldPoint(new Vector2(Screen.width , Screen.height / 2)));
        }

        if(typePart == TypePart.Up_Left || typePart == TypePart.Up_Right)
        {
            // Upper attack points are built from the point at half width and 75% height, shifted
            // left or right by distancePartUpX. On a 1000-pixel-wide screen that is a 350-pixel
            // offset, which lands near x = 150 and x = 850.
            posAttackUpLeft = Helper.GetPointDistanceFromObject(distancePartUpX, Vector2.left, Camera.main.ScreenToWorldPoint(new Vector2(Screen.width / 2, 0.75f * Screen.height)));
            posAttackUpRight = Helper.GetPointDistanceFromObject(distancePartUpX, Vector2.right, Camera.main.ScreenToWorldPoint(new Vector2(Screen.width / 2, 0.75f * Screen.height)));
        }
        laserObject.transform.Find("Laser").gameObject.GetComponent<LaserBoss>().m_atk = boss.damageLaserFence;
        StartCoroutine(LeaveBodyBoss());

        
    }

    private void Start()
    {
        laserObject.GetComponent<Animator>().speed = 10;
    }

    /// <summary>
    /// Waits until the tail point has scrolled down to 95% of screen height (upper parts) or 65%
    /// (lower parts). Then it detaches the part and starts random wandering, so upper parts leave
    /// the body earlier.
    /// </summary>
    IEnumerator LeaveBodyBoss()
    {

        if (typePart == TypePart.Up_Right || typePart == TypePart.Up_Left)
        {
            yield return new WaitUntil(() => posTail.transform.position.y <= Camera.main.ScreenToWorldPoint(new Vector2(Screen.width / 2, 0.95f * Screen.height)).y);
            transform.parent = null;
            destinationMove = GetPositionRandom(typePart);
            typeMove = TypeMove.MoveRandom; 
        }

        if(typePart == TypePart.Down_Left || typePart == TypePart.Down_Right)
        {
            yield return new WaitUntil(() => posTail.transform.position.y <= Camera.main.ScreenToWorldPoint(new Vector2(Screen.width / 2, 0.65f * Screen.height)).y);
            transform.parent = null;
            destinationMove = GetPositionRandom(typePart);
            typeMove = TypeMove.MoveRandom;
        }
    }

    public void ActiveBox()
    {
        this.colEnemy.enabled = true;
        this.col.enabled = true;
    }
    /// <summary>
    /// Returns a random point between 10% and 90% of screen width. Y falls in the part's band:
    /// 75–90% of height for either upper part and 40–45% for either lower part. Left and right
    /// parts of the same row share the same range.
    /// </summary>
    Vector2 GetPositionRandom(TypePart part)
    {
        float valueX = 0;
        float valueY = 0;
        if (part == TypePart.Up_Left)
        {
            valueX = UnityEngine.Random.Range(Camera.main.ScreenToWorldPoint(new Vector2(0.1f * Screen.width, 0)).x,
                                                     Camera.main.ScreenToWorldPoint(new Vector2(0.9f * Screen.width, 0)).x);
            valueY = UnityEngine.Random.Range(Camera.main.ScreenToWorldPoint(new Vector2(0, 0.75f * Screen.height)).y,
                                                Camera.main.ScreenToWorldPoint(new Vector2(0, 0.9f * Screen.height)).y);
        }


        if (part == TypePart.Up_Right)
        {
            valueX = UnityEngine.Random.Range(Camera.main.ScreenToWorldPoint(new Vector2(0.1f * Screen.width, 0)).x,
                                                       Camera.main.ScreenToWorldPoint(new Vector2(0.9f * Screen.width, 0)).x);
            valueY = UnityEngine.Random.Range(Camera.main.ScreenToWorldPoint(new Vector2(0, 0.75f * Screen.height)).y,
                                                Camera.main.ScreenToWorldPoint(new Vector2(0, 0.9f * Screen.height)).y);
        }

        if (part == TypePart.Down_Left)
        {
            valueX = UnityEngine.Random.Range(Camera.main.ScreenToWorldPoint(new Vector2(0.1f * Screen.width, 0)).x,
                                                       Camera.main.ScreenToWorldPoint(new Vector2(0.9f * Screen.width, 0)).x);
            valueY = UnityEngine.Random.Range(Camera.main.ScreenToWorldPoint(new Vector2(0, 0.4f * Screen.height)).y,
                                                Camera.main.ScreenToWorldPoint(new Vector2(0, 0.45f * Screen.height)).y);
        }

        if (part == TypePart.Down_Right)
        {
            valueX = UnityEngine.Random.Range(Camera.main.ScreenToWorldPoint(new Vector2(0.1f * Screen.width, 0)).x,
                                                       Camera.main.ScreenToWorldPoint(new Vector2(0.9f * Screen.width, 0)).x);
            valueY = UnityEngine.Random.Range(Camera.main.ScreenToWorldPoint(new Vector2(0, 0.4f * Screen.height)).y,
                                                Camera.main.ScreenToWorldPoint(new Vector2(0, 0.45f * Screen.height)).y);
        }        

        return new Vector2(valueX, valueY);
    }

    /// <summary>
    /// Type 0 starts the fence attack, with per-frame steps that end on state 3 for lower parts or
    /// state 2 for upper parts. Type 1 starts the warning rocket on lower parts and continuous
    /// aimed shooting on upper parts. Other values do nothing.
    /// </summary>
    public void StartAttack(int type)
    {        
        if (type == 0)
        {            
            stateAttackLaserFence = 0;
            if (typePart == TypePart.Down_Left || typePart == TypePart.Down_Right)
            {
                StartCoroutine(Helper.StartThread(LaserFenceAttack_PartDown, () => stateAttackLaserFence == 3));                
            }

            if (typePart == TypePart.Up_Left || typePart == TypePart.Up_Right)
            {
                StartCoroutine(Helper.StartThread(LaserFenceAttack_PartUp, () => stateAttackLaserFence == 2));
            }
            
        }

        else if (type == 1)
        {
            if (typePart == TypePart.Down_Left || typePart == TypePart.Down_Right)
            {
                StartCoroutine(AttackLaserWaning());
            }
            
            if (typePart == TypePart.Up_Right || typePart == TypePart.Up_Left)
            {
                isShootingBullet = true;
                tmpTimeShootBullet = timeDelayShootBullet;
            }
        }
    }            



    /// <summary>
    /// Per-frame step of the lower fence attack. It moves at double speed to the attack point,
    /// rotates to face the laser, waits for every living lower part to arrive, and then sweeps up
    /// and down until the stop timer fires.
    /// </summary>
    void LaserFenceAttack_PartDown()
    {
        if (typePart == TypePart.Down_Left || typePart == TypePart.Down_Right)
        {
            typeMove = TypeMove.MoveToPositionAttack;
            if (stateAttackLaserFence == 0)
            {
                Vector2 positionAttack = (typePart == TypePart.Down_Left) ? posAttackDownLeft : posAttackDownRight;
                // At double speed, a part with speedMove 2 covers 4 world units per second toward
                // its attack point.
                transform.position = Vector3.MoveTowards(transform.position, positionAttack, speedMove * 2 * Time.deltaTime);
                if (Vector2.Distance(transform.position, positionAttack) < 0.05f)
                {
                    // Counting arrivals on the boss lets the state 1 gate compare against
                    // numPartDownIsAlive, so both living lower parts begin together.
                    stateAttackLaserFence = 1;
                    boss.numPartDownInPosition++;
                    savePosition = transform.position;
                    LaserPoint_FX.SetActive(true);
                    barFolow.target = nearBody;
                }

            }
            else if (stateAttackLaserFence == 1)
            {
                // The left part turns to +90° and the right part to −90°. The right part is also
                // mirrored on x each frame.
                float valueEulerZ = (typePart == TypePart.Down_Left) ? 90 : -90f;

                transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(0, 0, valueEulerZ), speedRotation * Time.deltaTime);

                // Angle between the tail-to-part direction and world right. The laser turns on
                // once the part is nearly aligned: under 2° for the left part, or over 178°
                // (pointing left) for the right part, after which rotation snaps to the target.
                float a = Vector2.Angle((transform.position - posTail.transform.position).normalized, Vector2.right);

                if (typePart == TypePart.Down_Left)
                {
                    if (a < 2f)
                    {
                        animator.SetLayerWeight(2, 1);
                        laserObject.SetActive(true);
                        transform.rotation = Quaternion.Euler(0, 0, valueEulerZ);
                    }
                }
                if (typePart == TypePart.Down_Right)
                {
                    if(a > 178f)
                    {
                        animator.SetLayerWeight(2, 1);
                        laserObject.SetActive(true);
                        transform.rotation = Quaternion.Euler(0, 0, valueEulerZ);
                    }  
                    this.transform.localScale = new Vector3(-1, 1, 1);
                }
                
                // Directionmove is still zero only on the first frame of state 1, because it is
                // set just below. This starts the gated timer once per attack.
                if (directionMove == Vector2.zero)
                {
                    StartCoroutine(Helper.StartAction(() =>
                    {
                        // The first lower part to get here claims boss.randomShootFirst and
                        // reaches state 2 after 1.5. The other part uses 3.5, so the two sweeps
                        // start staggered.
                        int typeMove = ChoiseMoveFirstInAttackLaserFence();
                        if (typeMove == 1)
                        {
                            Helper.StartActionNotUseCorutines(()=> {
                                stateAttackLaserFence = 2;
                            }, 1.5f);                          

                        }
                        else
                        {
                            Helper.StartActionNotUseCorutines(() => {
                                stateAttackLaserFence = 2;
                            }, 3.5f);
                        }

                    }, ()=> boss.numPartDownInPosition >= boss.numPartDownIsAlive));                    
                }
                // With the ±90° rotation and Translate in local space, both choices point down in
                // world space, so the sweep starts downward.
                directionMove = (typePart == TypePart.Down_Left) ? Vector2.left : Vector2.right;
            }
            else if (stateAttackLaserFence == 2)
            {
                
                // Reverses the sweep when the part leaves the band between 15% and 55% of screen
                // height.
                if (transform.position.y < Camera.main.ScreenToWorldPoint(new Vector2(0, 0.15f * Screen.height)).y
                    || transform.position.y > Camera.main.ScreenToWorldPoint(new Vector2(0, 0.55f * Screen.height)).y)
                {
                    directionMove = -directionMove;
                }

                transform.Translate(directionMove * speedMove * 2 * Time.deltaTime);
                // The stop timer is scheduled once, on the first sweep frame, with
                // durationAttackLaserFence.
                if (!isShooting)
                {
                    float duration = durationAttackLaserFence;
                    Helper.StartActionNotUseCorutines(() => {
                        StopFenceAttack_PartDown();

                    }, duration);
                    isShooting = true;
                }
            }
        }
    }

    /// <summary>
    /// Ends a lower part's fence attack. State 3 ends its per-frame step, and MoveBackCenter hands
    /// movement to MoveBackPartDown. The shared counters are reset here so the next fence attack
    /// starts from zero arrivals and a fresh first-shooter choice.
    /// </summary>
    void StopFenceAttack_PartDown()
    {
        typeMove = TypeMove.MoveBackCenter;
        stateAttackLaserFence = 3;
        directionMove = (typePart == TypePart.Down_Left) ? -Vector2.left : -Vector2.right;
        boss.numPartAttackDone++;
        // The laser trigger and layer change are applied only while the Animator is enabled.
        if (animator.enabled)
        {
            animator.SetTrigger("LaserStop");
            animator.SetLayerWeight(2, 0);
        }              
        laserObject.SetActive(false);
        LaserPoint_FX.SetActive(false);
        isShooting = false;
        boss.numPartDownInPosition = 0;
        boss.randomShootFirst = 0;
    }

    /// <summary>
    /// Called every frame from Update. In MoveBackCenter it moves the part up in world space until
    /// it is level with its attack point. It then travels to savePosition, restores its rotation
    /// and tail target, and resumes wandering after a pause.
    /// </summary>
    void MoveBackPartDown()
    {
        if(typePart == TypePart.Down_Left || typePart == TypePart.Down_Right)
        {
            if(typeMove == TypeMove.MoveBackCenter)
            {
                Vector2 posAttack = (typePart == TypePart.Down_Left) ? posAttackDownLeft : posAttackDownRight;
                // These local directions become world up under the +90° or −90° rotation set
                // during the attack.
                Vector2 dirUp = (typePart == TypePart.Down_Left) ? -Vector2.left : Vector2.left;
                transform.Translate(dirUp * speedMove * 2 * Time.deltaTime);

                if(transform.position.y >= posAttack.y)
                {
                    typeMove = TypeMove.MoveBackSavePoition;
                    destinationMove = savePosition;
                    // Drops the mirroring that the right part applied during the attack.
                    transform.localScale = new Vector3(1, 1, 1);
                }
            }

            else if (typeMove == TypeMove.MoveBackSavePoition)
            {
                transform.position = Vector3.MoveTowards(transform.position, destinationMove, speedMove * 2 * Time.deltaTime);
                if (Vector2.Distance(transform.position, destinationMove) < 0.2f)
                {
                    barFolow.target = posTail;
                    StartCoroutine(Helper.StartThread(() =>
                    {
                        
                        transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(0, 0, 0), speedRotation * 2 * Time.deltaTime);

                    },  2));


                    // Typemove is set to Pause right away, so this branch does not run again next
                    // frame. The scheduled action restores MoveRandom and clears directionMove,
                    // re-arming the state 1 marker for the next fence attack.
                    Helper.StartActionNotUseCorutines(() =>
                    {
                        typeMove = TypeMove.MoveRandom;
                        directionMove = Vector2.zero;

                    }, 1f);

                    destinationMove = GetPositionRandom(typePart);
                    typeMove = TypeMove.Pause;
                }

                
            }
        }
    }

    /// <summary>
    /// Per-frame step of the upper fence attack. It moves to the attack point, then sweeps sideways
    /// with the laser on until the stop timer fires. There is no aiming phase and no wait for the
    /// other upper part.
    /// </summary>
    void LaserFenceAttack_PartUp()
    {
        if (typePart == TypePart.Up_Left || typePart == TypePart.Up_Right)
        {
            typeMove = TypeMove.MoveToPositionAttack;
            if (stateAttackLaserFence == 0)
            {
                Vector2 positionAttack = (typePart == TypePart.Up_Left)? posAttackUpLeft : posAttackUpRight;
                transform.position = Vector3.MoveTowards(transform.position, positionAttack, speedMove * 2 * Time.deltaTime);
                if (Vector2.Distance(transform.position, positionAttack) < 0.05f)
                {
                    stateAttackLaserFence = 1;
                    savePosition = transform.position;
                    // Each upper part starts sweeping toward the screen centre: the right part
                    // moves left and the left part moves right.
                    directionMove = (typePart == TypePart.Up_Right) ? Vector2.left : Vector2.right;
                    LaserPoint_FX.SetActive(true);
                }

            }
            else if (stateAttackLaserFence == 1)
            {
                // This local variable hides the destinationMove field. It marks the sweep centre
                // at 25% (left part) or 75% (right part) of screen width.
                Vector2 destinationMove = (typePart == TypePart.Up_Left) ?
                                            Camera.main.ScreenToWorldPoint(new Vector2(Screen.width * 0.25f, 0)):
                                            Camera.main.ScreenToWorldPoint(new Vector2(Screen.width * 0.75f, 0));
                // Reverses direction whenever the part is more than 0.8 world units from the sweep
                // centre in x.
                if(Mathf.Abs(transform.position.x - destinationMove.x) > 0.8f)
                {
                    directionMove = -directionMove;
                }                

                transform.Translate(directionMove * speedMove * Time.deltaTime);

                // On the first sweep frame, the laser layer and laser object turn on and the stop
                // timer is scheduled once.
                if (!isShooting)
                {
                    float duration = durationAttackLaserFence;                    
                    animator.SetLayerWeight(2, 1);
                    Helper.StartActionNotUseCorutines(() => {
                        StopFenceAttack_PartUp();
                    }, duration);
                    laserObject.SetActive(true);
                    isShooting = true;
                }
            }
        }
    }

    /// <summary>
    /// Ends an upper part's fence attack. State 2 ends its per-frame step, and MoveBackSavePoition
    /// hands movement to MoveBackPartUp.
    /// </summary>
    void StopFenceAttack_PartUp()
    {
        typeMove = TypeMove.MoveBackSavePoition;
        stateAttackLaserFence = 2;
        isShooting = false;
        if (animator.enabled)
        {
            animator.SetLayerWeight(2, 0);
            animator.SetTrigger("LaserStop");
        }
           
        laserObject.SetActive(false);
        boss.numPartAttackDone++;
        LaserPoint_FX.SetActive(false);
    }

    /// <summary>
    /// Called every frame from Update. Moves the upper part at double speed toward the
    /// destinationMove field. The upper attack does not reassign that field, so it still holds the
    /// last random target. The part resumes wandering within 0.2 units of it.
    /// </summary>
    void MoveBackPartUp()
    {
        if (typePart == TypePart.Up_Left || typePart == TypePart.Up_Right)
        {
            if (typeMove == TypeMove.MoveBackSavePoition)
            {                
                transform.position = Vector3.MoveTowards(transform.position, destinationMove, speedMove * 2 * Time.deltaTime);
                if(Vector2.Distance(transform.position, destinationMove) < 0.2f)
                {
                    
                    destinationMove = GetPositionRandom(typePart); 
                    typeMove = TypeMove.MoveRandom;
                }
            }
        }
    }

    /// <summary>
    /// The first caller after boss.randomShootFirst is reset to 0 gets 1 and marks the slot as
    /// taken. Every later caller gets -1 until StopFenceAttack_PartDown resets it.
    /// </summary>
    int ChoiseMoveFirstInAttackLaserFence()
    {
        if(boss.randomShootFirst == 0)
        {
            boss.randomShootFirst = 1000;
            return 1;
        }
        return -1;
    }

    public void DisableLayerLaser()
    {
        animator.SetLayerWeight(2, 0);
    }

    #region ====== State Attack Open Warning ======

    
    /// <summary>
    /// Opens the warning objects and closes them each frame through WarningClosing. Once closed, it
    /// hides them, fires one rocket downward from posShootBullet, and ends the attack.
    /// </summary>
    IEnumerator AttackLaserWaning()
    {
        isWarningClosed = false;
        isLaserWarningActiving = 1;
        for (int i = 0; i < warningObject.Length; i++)
        {
            warningObject[i].SetActive(true);
            if(i == 0)
            {
                // Object 0 opens to −angleOpenWarning and every other object to +angleOpenWarning.
                // WarningClosing then moves only objects 0 and 1.
                warningObject[i].transform.rotation = Quaternion.Euler(0, 0, -angleOpenWarning);
            }    
            else
            {
                warningObject[i].transform.rotation = Quaternion.Euler(0, 0, angleOpenWarning);
            }    
        }
        
        StartCoroutine(Helper.StartThread(() => {
            WarningClosing();
        }, () => {
            bool condition = true;
            return isWarningClosed == condition;
        }));
        // warning closed;
        yield return new WaitUntil(() => {
            bool condition = true;
            return isWarningClosed == condition;
        });
        warningObject[0].SetActive(false);
        warningObject[1].SetActive(false);


        // trong trường hợp warning đóng kín lại
        BulletBigBoss4 rocket = Singleton<GameController>.Instance.poolController.GetPoolBulletRocketFolow(posShootBullet.position, "Rocket G1");
        // The rocket starts heading down with the boss's damageLaserWarning damage. Its first
        // child is turned 180° to match.
        rocket.Init(Vector2.down, null, true);
        rocket.SetUpInforBullet(boss.damageLaserWarning, 0, 0);
        rocket.transform.GetChild(0).transform.rotation = Quaternion.Euler(0,0,180);
        StopAttackLaserWarning();
    }
    /// <summary>
    /// eulerAngles.z is read back in the range 0–360. Object 0 starts near 360 − angle and climbs,
    /// capped at 359.75 so it cannot wrap to 0. Object 1 falls, floored at 0 so it cannot wrap to
    /// near 360. For example, an angle of 30 with speed 60 closes both in 0.5 s.
    /// </summary>
    void WarningClosing()
    {
        if (warningObject[0].transform.eulerAngles.z < 359.5)
        {            
            warningObject[0].transform.rotation = Quaternion.Euler(0, 0, Mathf.Min(speedWarningClose * Time.deltaTime + warningObject[0].transform.eulerAngles.z, 359.75f));
        }            
        if (warningObject[1].transform.eulerAngles.z > 0.5f)
        {
            warningObject[1].transform.rotation = Quaternion.Euler(0, 0, Mathf.Max(warningObject[1].transform.eulerAngles.z - speedWarningClose * Time.deltaTime, 0f));
        }            

        // Closed only when object 0 is at or above 359.5 and object 1 is at or below 0.5.
        if (warningObject[0].transform.eulerAngles.z >= 359.5)
        {                      
            if(warningObject[1].transform.eulerAngles.z <= 0.5f)
            {
                isWarningClosed = true;
            }            
        }          
    }

    /// <summary>
    /// Setting the static flag to -1 also tells upper parts that are shooting bullets to stop.
    /// </summary>
    void StopAttackLaserWarning()
    {
        isWarningClosed = false;
        animator.SetLayerWeight(2, 0);
        laserObject.SetActive(false);
        boss.numPartAttackDone++;
        isLaserWarningActiving = -1;
    }

    #endregion

    // ============ Function When Die ========================
    
    protected override void Die()
    {
        // A dead lower part is removed from numPartDownIsAlive, so the survivor's state 1 gate no
        // longer waits for it.
        base.Die();
        if(typePart == TypePart.Down_Left || typePart == TypePart.Down_Right)
        {
            boss.numPartDownIsAlive--;
        }

        FXExploision();
        EventManager.Instance.Raise(shakingCamera);
        gameObject.SetActive(false);
        g_Hp.SetActive(false);
        StopAllCoroutines();
    }

    public override void FXExploision()
    {
        Singleton<GameController>.Instance.poolController.SpawnFXExloision(transform.position, SkyForce.TypeEffectExploision.EffectE_xploision_Enemy_Sky3);
    }

    /// <summary>
    /// Fires a bullet aimed at the player's ship every timeDelayShootBullet seconds. When it sees
    /// the shared flag at -1, it stops and counts its attack as done once.
    /// </summary>
    void ShootBulletFollowDouble()
    {
        if(isLaserWarningActiving == -1)
        {
            isShootingBullet = false;
            boss.numPartAttackDone++;
            return;
        }
        tmpTimeShootBullet += Time.deltaTime;
        if (tmpTimeShootBullet >= timeDelayShootBullet)
        {
            BulletVibrate bulletFollow = Singleton<GameController>.Instance.poolController.GetPoolBulletVibrate(posShootBullet.position);
            bulletFollow.Init((Singleton<GameController>.Instance.shipController.gameObject.transform.position - posShootBullet.position).normalized);
            bulletFollow.SetUpInfo(boss.damageBulletFolowDouble, boss.durationVibrate);
            tmpTimeShootBullet = 0f;
        }
    }

    /// <summary>
    /// The random move runs at base speed, and a new target is picked once the part is within 0.2
    /// units. Both return paths check their own part type and typeMove, so calling both every frame
    /// is harmless.
    /// </summary>
    private void Update()
    {
        if(typeMove == TypeMove.MoveRandom)
        {
            transform.position = Vector3.MoveTowards(transform.position, destinationMove, speedMove * Time.deltaTime);
            if (Vector2.Distance(transform.position, destinationMove) < 0.2f)
            {
                destinationMove = GetPositionRandom(typePart);

            }
        }
        MoveBackPartDown();

        MoveBackPartUp();

        if (isShootingBullet)
        {
            ShootBulletFollowDouble();
        }
    }
}
