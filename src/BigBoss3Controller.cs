/*
 * Runs a boss built from gun parts stored in listGuns, where each part's slot is fixed by an index
 * field, with a state machine that is created in Awake and started in InitInfor. Every time a part
 * reports through UpdateListGun, the controller reveals follow-up parts: the abdomen gun after
 * either leg dies, the back gun once both hands have broken, and the left-hand gun after the
 * shield. A broken part has its Spine bone switched to Override and tweened down to y = -10. When
 * countGuns is 1, a Miniboss_I3 is spawned at the body and this boss removes itself.
 */
using DG.Tweening;
using DG.Tweening.Core;
using Sirenix.OdinInspector;
using SkyForce;
using UnityEngine;

public class BigBoss3Controller : BattleShip {
    public FSMBigBoss3Controller fsm;
    public Animator animator;
    private string strAnimMouth = "IsGunMouth";
    private string strAnimStart = "IsStart";
    private string strAnimShieldOn = "IsShieldOn";
    private string strAnimLeftHandOn = "LeftHandOn";
    private string strAnimRightHandOn = "RightHandOn";

    [SerializeField]
    private GameObject prefabsEnemyLeg;
    [SerializeField]
    private Transform body;
    [SerializeField]
    private Spine.Unity.SkeletonUtilityBone rightF, leftF;
    [SerializeField]
    private Spine.Unity.SkeletonUtilityBone shieldBone, leftHandBone, rightHandBone;

    /// <summary>
    /// Each value is a position in listGuns, so the order of parts in that list has to agree with
    /// these numbers for State1 and UpdateListGun to reach the intended parts.
    /// </summary>
    private int IndexGunMouth = 0, IndexGunRightHand = 1, IndexGunLeftHand = 2, IndexGunRightLeg = 3, IndexGunLeftLeg = 4, IndexGunAbdomen = 5, IndexShield = 6, IndexGunBack = 7;
    /// <summary>
    /// One-shot flags that make each reveal or break happen once, because UpdateListGun runs again
    /// on every later part event.
    /// </summary>
    private bool isActiveAbdomened = false, isLeftHandBroke = false, isRightHandBroke = false, isShieldBroke = false;

    public bool isShield { get; set; }
    public bool isActiveShield { get; set; }
    public bool isStart { get; set; }

    /// <summary>
    /// isShield starts true, which keeps both hand guns on their shielded firing call until the
    /// right-hand part dies and clears it.
    /// </summary>
    private void Awake() {
        isActiveAbdomened = isLeftHandBroke = isRightHandBroke = isShieldBroke = isStart = false;
        fsm = new FSMBigBoss3Controller();
        fsm.InitFSM(this);
        isShield = true;
    }

    public override void InitInfor(InfoWave infoWave) {
        base.InitInfor(infoWave);
        // All parts start hidden, and State1 shows the opening set when it is called.
        fsm.GameFSM.Start(0);
        ActiveAllGun(false);
    }
    public override void UpdateEnemy(Vector3 dir) {
        // Base behaviour waits for isStart, but the state machine is ticked every frame, so its
        // states can run before the boss is started.
        if(isStart) {
            base.UpdateEnemy(dir);
        }
        fsm.GameFSM.Update();
    }
    public override void UpdateListGun(PartEnemy gun) {
        base.UpdateListGun(gun);
        // Either leg dying is enough to show the abdomen gun, and the flag stops it from being
        // re-shown on later events.
        if(listGuns[IndexGunRightLeg].isDie || listGuns[IndexGunLeftLeg].isDie) {
            if(!isActiveAbdomened) {
                isActiveAbdomened = true;
                listGuns[IndexGunAbdomen].gameObject.SetActive(true);
            }
        }
        if(listGuns[IndexGunRightHand].isDie && !isRightHandBroke) {
            isRightHandBroke = true;
            RightHandBreak();
            // The back gun appears when the second hand breaks, whichever hand that is; the same
            // check is mirrored in the left-hand branch.
            if(isLeftHandBroke) {
                listGuns[IndexGunBack].gameObject.SetActive(true);
            }
        }
        if(listGuns[IndexGunLeftHand].isDie && !isLeftHandBroke) {
            isLeftHandBroke = true;
            LeftHandBreak();
            if(isRightHandBroke) {
                listGuns[IndexGunBack].gameObject.SetActive(true);
            }
        }
        if(listGuns[IndexShield].isDie && !isShieldBroke) {
            isShieldBroke = true;
            ShieldBreak();
            listGuns[IndexGunLeftHand].gameObject.SetActive(true);
            DebugCustom.LogEditor("shield hong");
        }
        // Hands the fight over to an invisible miniboss, registered in listEnemy and the
        // invisible-enemy count like the leg enemies in State1, before this boss is removed.
        if(countGuns == 1) {
            var miniBossInvisible = Singleton<GameController>.Instance.poolController.SpawnEnemy(TypeEnemy.Miniboss_I3, body.position).GetComponent<MinibossInvisible>();
            miniBossInvisible.InitInfor(this, 0.5f);
            Singleton<GameController>.Instance.listEnemy.Add(miniBossInvisible);
            Singleton<GameController>.Instance.numberEnemyInvisibleInScene++;

            Singleton<GameController>.Instance.RemoveEnemy(this, true);
        }
    }

    /// <summary>
    /// The boss never moves itself; only its bones and parts move.
    /// </summary>
    protected override void Move(Vector3 dir) {
        return;
    }
    public void ActiveAllGun(bool isActive) {
        for(int i = 0; i < listGuns.Count; i ++) {
            listGuns[i].gameObject.SetActive(isActive);
        }
    }
    /// <summary>
    /// Shows shield, right hand, both legs and mouth, with the mouth collider off, then spawns a
    /// leg enemy at each foot bone with 0.2 of this boss's hp (boss hp 1000 gives 200 each).
    /// </summary>
    public void State1() {
        listGuns[IndexShield].gameObject.SetActive(true);
        listGuns[IndexGunRightHand].gameObject.SetActive(true);
        listGuns[IndexGunRightLeg].gameObject.SetActive(true);
        listGuns[IndexGunLeftLeg].gameObject.SetActive(true);
        listGuns[IndexGunMouth].gameObject.SetActive(true);
        listGuns[IndexGunMouth].ActiveBoxCollider(false);
        // Override makes the bones follow their transforms, which is required before they can be
        // moved off the skeleton below.
        rightF.mode = leftF.mode = Spine.Unity.SkeletonUtilityBone.Mode.Override;
        var e1 = Singleton<GameController>.Instance.poolController.SpawnEnemy(TypeEnemy.I1_BigBoss3, rightF.transform.position).GetComponent<EnemyLegBigBoss3>();
        e1.InitInfor(this, 0.2f);
        Singleton<GameController>.Instance.listEnemy.Add(e1);
        Singleton<GameController>.Instance.numberEnemyInvisibleInScene++;
        var e2 = Singleton<GameController>.Instance.poolController.SpawnEnemy(TypeEnemy.I1_BigBoss3, leftF.transform.position).GetComponent<EnemyLegBigBoss3>();
        e2.InitInfor(this, 0.2f);
        Singleton<GameController>.Instance.listEnemy.Add(e2);
        Singleton<GameController>.Instance.numberEnemyInvisibleInScene++;
        // The feet are moved to y = -10 only after both spawns have read their positions.
        rightF.transform.position = Vector3.up * -10f;
        leftF.transform.position = Vector3.up * -10f;
    }
    /// <summary>
    /// Each break method works the same way: it overrides the bone and tweens its world Y to -10
    /// over 2 seconds, taking that piece off the body.
    /// </summary>
    public void LeftHandBreak() {
        leftHandBone.mode = Spine.Unity.SkeletonUtilityBone.Mode.Override;
        leftHandBone.transform.DOMoveY(- 10, 2f);
    }
    public void RightHandBreak() {
        rightHandBone.mode = Spine.Unity.SkeletonUtilityBone.Mode.Override;
        rightHandBone.transform.DOMoveY(- 10, 2f);
    }
    public void ShieldBreak() {
        shieldBone.mode = Spine.Unity.SkeletonUtilityBone.Mode.Override;
        shieldBone.transform.DOMoveY(- 10, 2f);
    }
    public void SetAnimStart() {
        animator.SetTrigger(strAnimStart);
    }
    /// <summary>
    /// Mouth uses a bool, so the open pose holds until GunMouth passes false; the others are
    /// one-shot triggers.
    /// </summary>
    public void SetAnimMouth(bool isActive) {
        animator.SetBool(strAnimMouth, isActive);
    }
    public void SetAnimShield() {
        animator.SetTrigger(strAnimShieldOn);
    }
    public void SetAnimLeftHand() {
        animator.SetTrigger(strAnimLeftHandOn);
    }
    public void SetAnimRightHand() {
        animator.SetTrigger(strAnimRightHandOn);
    }
}
