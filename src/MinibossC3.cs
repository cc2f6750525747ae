/*
 * Drives a miniboss through an entry, a roaming phase and a looping sequence of five attack types.
 * It first descends to three quarters of screen height, then deploys pairs of electric fence parts
 * and roams to random points in the upper middle of the screen. Its main collider turns on only
 * after enough fence parts report they are in place. Shoot waits timeDelayShoot between attacks,
 * picks the next StateAttack from a shuffled array and sets isShooting until that attack clears it
 * and calls ChangeStateAttack. Die stops every running attack and plays a timed chain of
 * explosions before the final removal.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using Sirenix.OdinInspector;

public class MinibossC3 : EnemyMoveStraight
{
    public enum StateAnimation
    {
        Idle,
        Circle_Idle,
        Tooth,
        Gun_Shoot,
        Sound_Wave,
        Canon,
        Electric,
    }

	private enum StateMove
    {
        MoveAppear,
        MoveRandom,
        None
    }

    /// <summary>
    /// MoveAppear is the entry descent and MoveRandom the roaming phase; None is never assigned
    /// here.
    /// </summary>
    private StateMove stateMove;
    
    [SerializeField] private float damageBulletRainBoom = 10f;
    [SerializeField] private int numBulletRainBoom = 5;
    [SerializeField] private float timeStayInSky = 2f;
    [SerializeField] private float speedBulletRainMoveUp = 5f;
    [SerializeField] private float speedBulletRainMoveDown = 5f;

    [Header("Attack C")]
    [SerializeField] private int numShootICInTurn = 5;
    [SerializeField] private float spaceTimeShootC = 1f;
    [SerializeField] private float damageBulletC = 10f;
    [SerializeField] private float timeScaleBulletC = 7f;
    [SerializeField] private float speedRotationBulletC = 50f;

    [SerializeField] private float percentHpToShootC = 0.6f;
    
    [Header("====== Attack Rocket I1 Config ======")]
    public GunBossI1[] gunsI1;
    
    public float timeWarning;
    
    public float damageRocketI1;

    [SerializeField] private int numRoketI1InTurn;

    [SerializeField] private float speedLightningSphere = 5f;
    [SerializeField] private float damageLightningSphere = 10f;
    [Header("====== Attack LightningSphere Config ======")]
    public GameObject LightningSpherePrefab;
    private LightningSphereBullet LightningSphereBulletObj;
    
    public Transform posShootLightningSphere;

    [SerializeField] private float speedElectric;
    
    [Header("====== Attack LightningGrid Config ======")]
    [SerializeField] private ElectricFrencePartC3[] electrics;
    [SerializeField] private float speedMoveElectric;
    [SerializeField] private float damageMoveElectric;

    /// <summary>
    /// Counts ElectricPartC3_InPosition events since the last reset; the collider opens once it
    /// reaches half of electrics.Length.
    /// </summary>
    private int numElectricInPos;

    public Transform parentElectric;
    
    [Header("====== EFFECT FX ======")]
    public GameObject bigExplosion_Fx;
    public GameObject holyExplosion_Fx;
    public GameObject headElectric_Fx;

    private Vector2 destinationMove;

    public float timeDelayShoot = 5f;

    #region Attck BulletRainBoom

    [Header("====== Boom Rain CONFIG ======")]
    public Transform posShootBoomRain;
    public GameObject bulletBoomRainPrefab;

    private EventShakingCamera shakingCamera = new EventShakingCamera();

    Vector2 halfCenter;
    #endregion

    #region Attack C

    Vector3 posStayInSky;

    [SerializeField] private GameObject bulletCPrefab;

    private Vector3 posSpawnBulletC;
    
    /// <summary>
    /// Serialized but never read or written by these methods.
    /// </summary>
    [SerializeField] private bool wasShootC;
    #endregion

    bool isStopMove;

    public Collider2D collider;

    public Animator animator;

    [SerializeField] private StateAttack[] allAtateAttack;

    /// <summary>
    /// Index into allAtateAttack; ChangeStateAttack advances it and wraps it after five attacks.
    /// </summary>
    private int currentStateAttack = 0;

    /// <summary>
    /// False during the entry descent; Shoot does nothing until Move sets this at the end of the
    /// descent.
    /// </summary>
    private bool isStartTakeDamage;

    /// <summary>
    /// Set by Shoot when an attack starts and cleared by each attack when it finishes, so attacks
    /// never overlap.
    /// </summary>
    private bool isShooting;

    /// <summary>
    /// Time accumulated toward the next attack; reset to zero after each one is launched.
    /// </summary>
    private float tmpTimeShot;

    private void Awake()
    {
        // Screen-space anchors are turned into world points once, from the main camera; a camera
        // or resolution change after Awake would not move them.
        halfCenter = Camera.main.ScreenToWorldPoint(new Vector2(Screen.width / 2, 3 * Screen.height / 4));
        // A y of 1.18 times the screen height lies above the visible top, so rain bullets are sent
        // off screen before they fall.
        posStayInSky = Camera.main.ScreenToWorldPoint(new Vector2(Screen.width / 2, 1.18f *Screen.height));
        posStayInSky.z = 0;

        this.RegisterListener(EventID.ElectricPartC3_InPosition, (sender) =>
        {
            // Ignores further events once the threshold is reached, so extra reports neither push
            // the count past it nor repeat the setup.
            if (numElectricInPos >= electrics.Length / 2) return;
            numElectricInPos++;
            if (numElectricInPos >= electrics.Length / 2)
            {
                // Setting the timer to the full delay makes Shoot launch the first attack on the
                // next frame it runs.
                tmpTimeShot = timeDelayShoot;
                collider.enabled = true;
            }
        });
    }

    private void ResetInfo()
    {
        
        // Shuffles the attack order for every spawn, so each fight can start with a different
        // attack.
        DisruptiveStateAttack();
        isStartTakeDamage = false;
        isShooting = false;
        stateMove = StateMove.MoveAppear;
        isStopMove = false;
        currentStateAttack = 0;
        numElectricInPos = 0;
        for (int i = 0; i < electrics.Length; i++)
        {
            // Fence parts are detached from the boss while in use; here they are reattached to
            // parentElectric and hidden until SetUpElectric places them again.
            electrics[i].gameObject.transform.parent = parentElectric;
            electrics[i].gameObject.SetActive(false);
        }

        // Both colliders start off: col is enabled when the descent ends and collider when the
        // fences report in place.
        collider.enabled = false;
        col.enabled = false;
        
        tmpTimeShot = 0;

        bigExplosion_Fx.SetActive(false);
        bigExplosion_Fx.transform.parent = this.transform;
        bigExplosion_Fx.transform.localPosition = Vector3.zero;

        holyExplosion_Fx.SetActive(false);
        holyExplosion_Fx.transform.parent = this.transform;
        // The holy explosion returns to its fixed local offset because FXExploisionSpawn detaches
        // it from the boss.
        holyExplosion_Fx.transform.localPosition = new Vector3(2.18f, -3.28f,0);

        headElectric_Fx.SetActive(false);
    }

    public override void InitInfor(InfoWave infoWave)
    {
        base.InitInfor(infoWave);
        
        // Runs after base.InitInfor so the boss state, colliders and effects are reset on the
        // pooled instance.
        ResetInfo();

        // Every BulletC projectile spawns at the horizontal center, a quarter of the way up the
        // screen.
        posSpawnBulletC = Camera.main.ScreenToWorldPoint(new Vector2(0.5f * Screen.width, 0.25f * Screen.height));
        posSpawnBulletC.z = 0;
        
        // Only the first two gunsI1 entries are set up and used; the array needs at least two.
        for (int i = 0; i < 2; i++)
        {
            gunsI1[i].controllerRocketI1.InitBullet(this, false);
            gunsI1[i].controllerRocketI1.bullet.SetDamage(damageRocketI1);
            gunsI1[i].objWarning.SetActive(false);
        }
    }

    /// <summary>
    /// Places electrics in consecutive pairs, starting both parts at the boss and sending them to
    /// 10% and 90% of the screen width. The first pair goes to 52.5% of the height, the second to
    /// 37.5% and the third to 15%, so six electrics make three horizontal fence lines. randomView
    /// simply counts pairs, and any fourth pair is shown but never given Init.
    /// </summary>
    void SetUpElectric()
    {
        int randomView = 1;

        // Each part receives 75% of its sprite height, taken from the first electric's sprite.
        var height = 0.75f * electrics[0].sprite.GetComponent<SpriteRenderer>().sprite.bounds.size.y;
        
        // Steps by two and reads i + 1, so an even Length keeps every read inside the array.
        for (int i = 0; i < electrics.Length; i+=2)
        {
            electrics[i].gameObject.transform.parent = null;
            electrics[i].gameObject.transform.position = new Vector3(transform.position.x, transform.position.y, 0);
            
            electrics[i + 1].gameObject.transform.parent = null;
            
            electrics[i].gameObject.SetActive(true);
            electrics[i + 1].gameObject.SetActive(true);
            
            electrics[i+1].gameObject.transform.position = new Vector3(transform.position.x, transform.position.y, 0);
            
            if(randomView == 1)
            {
                electrics[i].Init(speedMoveElectric, damageMoveElectric, height,
                    Camera.main.ScreenToWorldPoint(new Vector2(0.1f * Screen.width, 0.525f * Screen.height)),ElectricFrencePartC3.StateMove.MoveToDes, headElectric_Fx);
                electrics[i + 1].Init(speedMoveElectric, damageMoveElectric, height,
                    Camera.main.ScreenToWorldPoint(new Vector2(0.9f * Screen.width, 0.525f * Screen.height)),ElectricFrencePartC3.StateMove.MoveToDes, headElectric_Fx);
            }
            else if(randomView == 2)
            {
                electrics[i].Init(speedMoveElectric, damageMoveElectric, height,
                    Camera.main.ScreenToWorldPoint(new Vector2(0.1f * Screen.width, 0.375f * Screen.height)),ElectricFrencePartC3.StateMove.MoveToDes, headElectric_Fx);
                electrics[i + 1].Init(speedMoveElectric, damageMoveElectric, height,
                    Camera.main.ScreenToWorldPoint(new Vector2(0.9f * Screen.width, 0.375f * Screen.height)),ElectricFrencePartC3.StateMove.MoveToDes, headElectric_Fx);   
            }
            else if(randomView == 3)
            {
                electrics[i].Init(speedMoveElectric, damageMoveElectric, height,
                    Camera.main.ScreenToWorldPoint(new Vector2(0.1f * Screen.width, 0.15f * Screen.height)),ElectricFrencePartC3.StateMove.MoveToDes, headElectric_Fx);      
                electrics[i + 1].Init(speedMoveElectric, damageMoveElectric, height,
                    Camera.main.ScreenToWorldPoint(new Vector2(0.9f * Screen.width, 0.15f * Screen.height)),ElectricFrencePartC3.StateMove.MoveToDes, headElectric_Fx);
            }

            randomView++;
        }
    }

    /// <summary>
    /// Picks a point between 25% and 75% of the screen width and between 50% and 90% of the height,
    /// which keeps roaming in the upper middle area.
    /// </summary>
    Vector2 GetPositionRandom()
    {
        var randomX = Random.Range(Camera.main.ScreenToWorldPoint(new Vector2(0.25f * Screen.width, 0)).x,
            Camera.main.ScreenToWorldPoint(new Vector2(0.75f * Screen.width, 0)).x);
        
        var randomY = Random.Range(Camera.main.ScreenToWorldPoint(new Vector2(0, Screen.height / 2)).y,
            Camera.main.ScreenToWorldPoint(new Vector2(0, 0.90f * Screen.height)).y);
        
        return new Vector2(randomX, randomY);
    }

    protected override void Move(Vector3 dir)
    {
        // Set while the boss is dying and briefly during the rain attack, freezing it in place.
        if (isStopMove) return;

        switch (stateMove)
        {
            case StateMove.MoveAppear:
                // The descent ends on the first frame the boss is below halfCenter; that same
                // frame deploys the fences, starts attacks and enables col instead of moving.
                if(halfCenter.y > transform.position.y)
                {
                    stateMove = StateMove.MoveRandom;
                    destinationMove = GetPositionRandom();

                    SetUpElectric();
                    
                    isStartTakeDamage = true;
                    
                    col.enabled = true;                    
                    return;
                }

                transform.Translate(Vector3.down * moveSpeed * Time.deltaTime);
                break;
            
            case StateMove.MoveRandom:
                // Picks a new target once within 0.5 units, so the boss wanders continuously at
                // moveSpeed.
                if (Vector2.Distance(transform.position, destinationMove) < 0.5f)
                {
                    destinationMove = GetPositionRandom();
                }

                transform.position = Vector3.MoveTowards(transform.position, destinationMove,
                    moveSpeed * Time.deltaTime);
                break;
        }
    }

    void DisruptiveStateAttack()
    {
        for (int i = 0; i < allAtateAttack.Length; i++)
        {
            // Does Length random pair swaps, where both indices may be equal; the array keeps the
            // same five values, only reordered.
            int randomIndex = Random.Range(0, allAtateAttack.Length);
            int randomIndex2 = Random.Range(0, allAtateAttack.Length);
            var tmp = allAtateAttack[randomIndex];
            allAtateAttack[randomIndex] = allAtateAttack[randomIndex2];
            allAtateAttack[randomIndex2] = tmp;
        }
    }

    void ChangeStateAttack()
    {
        currentStateAttack++;
        // Wraps at a fixed count of five, matching the five StateAttack values, and reshuffles so
        // each cycle uses a new order.
        if (currentStateAttack >= 5)
        {
            currentStateAttack = 0;
            DisruptiveStateAttack();
        }
    }

    protected override void Shoot()
    {
        // No attacks during the descent, after death, or while an earlier attack is still running.
        if (!isStartTakeDamage) return;
        if (isDie) return;
        if (isShooting) return;

        base.Shoot();

        tmpTimeShot += Time.deltaTime;                
        // The strict greater-than means the first frame after the in-position event already
        // triggers an attack, since the timer starts there at timeDelayShoot.
        if (tmpTimeShot > timeDelayShoot)
        {                
            tmpTimeShot = 0;
            isShooting = true;
            if (allAtateAttack[currentStateAttack] == StateAttack.RainBoom)
            {
                ShootRainBoom();
            }
            else if (allAtateAttack[currentStateAttack] == StateAttack.BulletC)
            {
                ShootBulletC(1);
            }
            else if (allAtateAttack[currentStateAttack] == StateAttack.RocketWarning)
            {
                ShootBulletI1_Handle();
            }
            else if (allAtateAttack[currentStateAttack] == StateAttack.LightningSphere)
            {
                ShootLightningSphere();
            }
            else if (allAtateAttack[currentStateAttack] == StateAttack.LightningGrid)
            {
                StartCoroutine(AttackLightningGrid());
            }
        }
    }

    protected void ShootRainBoom()
    {
        // With an odd count the middle index is the center bullet; with the default 5, middleIndex
        // is 2, and bullets 0 to 4 get angles 30, 15, straight up, 345 and 330 degrees, a fan
        // mirrored around vertical.
        var numBulletRainBoom2 = numBulletRainBoom;
        var middleIndex = numBulletRainBoom2 / 2;

        var angleAdd = 15f;
        
        // The stop flag is set and cleared within this same call, and all bullets are spawned at
        // once, so the attack ends immediately.
        isStopMove = true;
        
        animator.SetTrigger("CanonShoot");
        
        if (numBulletRainBoom > 0)
        {
            for (int i = 0; i < numBulletRainBoom; i++)
            {
                var bullet = Singleton<GameController>.Instance.poolController.GetPoolBulletRainBoom(posShootBoomRain.position, bulletBoomRainPrefab);
                
                Vector3 dirDefault = Vector2.up;
                if (i == middleIndex)
                {
                    bullet.Init(damageBulletRainBoom, BulletRainBoom.TypeMove.MoveUp, Vector2.up, speedBulletRainMoveUp,
                        speedBulletRainMoveDown, posStayInSky,timeStayInSky);
                }
                else if (i < middleIndex)
                {
                    var angle = (middleIndex - i) * angleAdd;
                    Vector2 dirver = Helper.GetDirectionFromAngle(dirDefault, angle, posShootBoomRain.position);

                    bullet.Init(damageBulletRainBoom, BulletRainBoom.TypeMove.MoveUp, dirver.normalized, speedBulletRainMoveUp,
                        speedBulletRainMoveDown, posStayInSky , timeStayInSky);
                }
                else if (i > middleIndex)
                {
                    // Bullets past the middle use 360 minus the offset, the same tilt as their
                    // mirror on the other side.
                    var angle = 360 - (i - middleIndex) * angleAdd;
                    Vector2 dirver = Helper.GetDirectionFromAngle(dirDefault, angle, posShootBoomRain.position);
                    bullet.Init(damageBulletRainBoom, BulletRainBoom.TypeMove.MoveUp, dirver.normalized, speedBulletRainMoveUp,
                        speedBulletRainMoveDown, posStayInSky , timeStayInSky);
                }
            }
        }
        
        isShooting = false;
        isStopMove = false;

        ChangeStateAttack();
    }

    /// <summary>
    /// Spawns one BulletC per turn, each spaceTimeShootC seconds apart, by scheduling itself again
    /// instead of looping. With numShootICInTurn 5, turns 1 to 5 spawn bullets and turn 6 ends the
    /// attack, sends EndSoundWave and advances the attack order.
    /// </summary>
    protected void ShootBulletC(int turn)
    {
        // Death stops the scheduled chain; the attack then never clears isShooting, which does not
        // matter after Die.
        if (isDie) return;
        
        if (turn > numShootICInTurn)
        {
            isShooting = false;
            ChangeStateAttack();
            animator.SetTrigger("EndSoundWave");
            return;
        }

        // The start animation plays only on the first turn.
        if (turn == 1)
        {
            animator.SetTrigger("SoundWaveShoot");
        }
        
        
        turn++;
        
        var bullet = Singleton<GameController>.Instance.poolController.GetPoolBulletCBigBoss5(posSpawnBulletC, bulletCPrefab);
        
        bullet.Init(0, damageBulletC, timeScaleBulletC, speedRotationBulletC);
        
        Helper.StartActionNotUseCorutines(() =>
        {
            ShootBulletC(turn);
        }, spaceTimeShootC);
    }

    /// <summary>
    /// Shows both warning markers, keeps both guns aimed at the player ship every 0.01 seconds, and
    /// fires after timeWarning.
    /// </summary>
    public void ShootBulletI1_Handle()
    {
        for (int i = 0; i < 2; i++)
        {
            gunsI1[i].objWarning.SetActive(true);
        }

        StartCoroutine(Helper.StartThread(() =>
            {
                for (int i = 0; i < 2; i++)
                {
                    Helper.LookAtToPosition(Singleton<GameController>.Instance.shipController.gameObject.transform.position, gunsI1[i].gun, 20);
                }
            }, () =>
            {
                // Aiming stops once ShootBulletI1 clears isShooting or the boss dies, so the guns
                // track the ship through the warning and the whole volley.
                return !isShooting||isDie==true;
            }, null, 0.01f)
        );
        
        Helper.StartActionNotUseCorutines(() =>
        {
            // Checks death again because the delay can run out after the boss has died.
            if (isDie) return;
            StartCoroutine(ShootBulletI1());
        }, timeWarning);
    }

    IEnumerator ShootBulletI1()
    {
        int countTimes = 0;
        // Fires numRoketI1InTurn volleys from both guns, 0.8 seconds apart.
        while (countTimes < numRoketI1InTurn)
        {
            animator.SetTrigger("ShootI1");
            gunsI1[0].controllerRocketI1.Shoot();
            gunsI1[1].controllerRocketI1.Shoot();
            yield return new WaitForSeconds(0.8f);
            countTimes++;
        }

        for (int i = 0; i < 2; i++)
        {
            gunsI1[i].objWarning.SetActive(false);
        }
        
        // Clearing isShooting here also ends the aiming loop begun in ShootBulletI1_Handle.
        isShooting = false;
        ChangeStateAttack();

        for (int i = 0; i < 2; i++)
        {
            // Tweens both guns back to a local z rotation of 17.1 degrees over 0.5 seconds after
            // the volley.
            gunsI1[i].gun.transform.DOLocalRotateQuaternion(Quaternion.Euler(0, 0, 17.1f), 0.5f);
        }
    }

    protected void ShootLightningSphere()
    {
        animator.SetTrigger("ToothAttack");
        
            
        // Only one sphere instance is ever created; later attacks reactivate and move that same
        // object.
        if (LightningSphereBulletObj == null)
        {
            var bullet = Instantiate(LightningSpherePrefab, posShootLightningSphere.transform.position, Quaternion.identity);
            LightningSphereBulletObj = bullet.GetComponent<LightningSphereBullet>();
        }
        else
        {
            LightningSphereBulletObj.gameObject.SetActive(true);
            LightningSphereBulletObj.gameObject.transform.position = posShootLightningSphere.transform.position;
        }                

        LightningSphereBulletObj.Init(speedLightningSphere, damageLightningSphere);

        // The attack ends at once; the sphere then behaves through its own Init.
        isShooting = false;

        ChangeStateAttack();
    }
    
    /// <summary>
    /// Fires the fence links one at a time, 0.6 seconds apart, from a random end. Each step enables
    /// a part toward its neighbor and disables the part three steps behind, so the current fires
    /// along the fences as a moving window. With six electrics, the first branch enables parts 0 to
    /// 4 toward part i + 1 and disables parts 0 to 4 from step 3 to step 7. The reverse branch
    /// enables parts 5 to 1 toward part i - 1 and disables parts 5 to 1 from index 2 down to -2.
    /// The indices used assume at least six electrics.
    /// </summary>
    protected IEnumerator AttackLightningGrid()
    {
        var connectLenght = electrics.Length + 2;
        var countElement = electrics.Length;

        var index = 0;
        yield return new WaitForSeconds(0.6f);
        // An even roll, five of the ten values, runs left to right; an odd one runs right to left.
        int randomRight = Random.Range(0, 10);
        headElectric_Fx.SetActive(true);
        if (randomRight % 2 == 0)
        {
            for (var i = 0; i < connectLenght; i++)
            {
                // The head effect is hidden on the last step of this branch, when no part is being
                // enabled.
                if (i == connectLenght - 1)
                {
                    headElectric_Fx.SetActive(false);
                }
                animator.SetTrigger("ElecAttack");
                index = i;
                if (index < countElement - 1)
                {
                    electrics[index].EnableElectric(true, speedElectric, electrics[index + 1].sprite.gameObject.transform);
                }

                if (index>=3)
                {
                    electrics[index-3].EnableElectric(false, speedElectric, electrics[index - 2].sprite.gameObject.transform);
                }
                
                if (index>4)
                {
                    headElectric_Fx.transform.position = electrics[5].transform.position;
                }
                yield return new WaitForSeconds(0.6f);
            }
        }
        else
        {
            for (var i = countElement - 1; i >= -2; i--)
            {
                animator.SetTrigger("ElecAttack");
                index = i;
                if (index < countElement && index > 0)
                {
                    electrics[index].EnableElectric(true, speedElectric, electrics[index - 1].sprite.gameObject.transform);
                }

                if (index <= 2)
                {
                    electrics[index + 3].EnableElectric(false, speedElectric, electrics[index + 2].sprite.gameObject.transform);
                }

                if (index < 1)
                {
                    headElectric_Fx.transform.position = electrics[0].transform.position;
                }
                // The last step, index -2, skips the wait so the attack ends as soon as the final
                // part is disabled.
                if (index > -2)
                {
                    yield return new WaitForSeconds(0.6f);
                }
            }
            
        }
        
        
        headElectric_Fx.SetActive(false);
        isShooting = false;

        ChangeStateAttack();
    }

    protected override void Die()
    {
        isDie = true;
        // Passes false here and true at the end of FXExploisionSpawn; the boss stays in the scene
        // until the explosion sequence ends.
        Singleton<GameController>.Instance.RemoveEnemy(this, false);
        Singleton<GameController>.Instance.uiController.topUIPanel.ShowScore(score);
        Singleton<GameController>.Instance.AddCoin(coin);

        isStopMove = true;
        
        PlaySoundDestroy();

        // Enemies spawned by other enemies do not count toward the kill-all mission.
        if (!isSpawnByEnemy)
        {
            Singleton<GameController>.Instance.data.numEnemyDie++;
            Singleton<GameController>.Instance.uiController.uiMissionIngame.ShowMission(TypeUIMission.Kill_All_Enemy, Singleton<GameController>.Instance.data.numEnemyDie);
        }

        // Stops any running attack or aiming coroutine before starting the explosion sequence.
        this.StopAllCoroutines();
        StartCoroutine(FXExploisionSpawn());
    }

    public IEnumerator FXExploisionSpawn()
    {
        // Hides each fence part one by one with an explosion and a camera shake, 0.5 seconds
        // apart, so six parts take three seconds.
        for (int i = 0; i < electrics.Length; i++)
        {
            electrics[i].gameObject.transform.parent = parentElectric;
            electrics[i].gameObject.SetActive(false);
            Singleton<GameController>.Instance.poolController.SpawnFXExloision(electrics[i].gameObject.transform.position,
                SkyForce.TypeEffectExploision.EffectE_xploision_Enemy_Sky3);
            EventManager.Instance.Raise(shakingCamera);
            yield return new WaitForSeconds(0.5f);
            

        }
        
        // Detaches the big explosion so it keeps playing after the boss is removed; ResetInfo
        // reattaches it on the next spawn.
        bigExplosion_Fx.SetActive(true);
        bigExplosion_Fx.transform.parent = null;

        // The holy explosion appears 0.7 seconds later, and the final shake and removal follow 1.2
        // seconds after that.
        Helper.StartActionNotUseCorutines(() =>
        {
            holyExplosion_Fx.transform.parent = null;
            holyExplosion_Fx.SetActive(true);
            Helper.StartActionNotUseCorutines(() =>
            {
                EventManager.Instance.Raise(shakingCamera);
                Singleton<GameController>.Instance.RemoveEnemy(this, true);
            },1.2f);
        },0.7f);

        this.StopAllCoroutines();
    }
    #region OTHER
    /// <summary>
    /// Links one rocket gun transform with its warning marker and its rocket bullet controller.
    /// </summary>
    [System.Serializable]
    public struct GunBossI1
    {
        public GameObject gun;

        public GameObject objWarning;

        public BulletController controllerRocketI1;
    }
    
    
    /// <summary>
    /// Attack types in the order ChangeStateAttack cycles through; allAtateAttack holds a shuffled
    /// copy.
    /// </summary>
    public enum StateAttack
    {
        RainBoom,
        BulletC,
        RocketWarning,
        LightningSphere,
        LightningGrid,
    }

    #endregion
}
