/*
 * Moves a linked pair of guns up and down around this object and stretches a laser fence between
 * them. Init places both guns at the start height and tweens gun_L to local Y 0, with gun_R
 * copying gun_L's world Y on every update. On arrival it posts GunNearBigBoss6_InPosition and
 * starts an endless idle loop between random heights. ActiveLaserFrence turns the laser and its
 * collider on or off with a short width tween, and Update keeps the line's ends on the two guns
 * while it is on.
 */
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;

public class GunNearBoss6 : MonoBehaviour
{
   float speedMoveToDes;
   float speedMoveIdle;
   float limitSpaceY;
    [HideInInspector]
    public GameObject gun_L;
    [HideInInspector]
    public Animator Animator_Gun_L;

    [HideInInspector]
    public GameObject gun_R;
    [HideInInspector]
    public Animator Animator_Gun_R;

    LineRenderer laser;

    protected float currentPos_Y;
    protected bool isActiveFrenceLaser;
    public Collider2D colliderLaser;
    GameObject fxPointGun_L;
    GameObject fxPointGun_R;
    public bool isBotGun;

    /// <summary>
    /// Relies on child order: child 0 is gun_L, child 1 is gun_R, and the LineRenderer sits on
    /// gun_L's first child. Each gun needs a "PosShoot" child whose first child is its effect.
    /// </summary>
    public void Awake()
    {
        gun_L = transform.GetChild(0).gameObject;
        Animator_Gun_L = gun_L.GetComponent<Animator>();
        gun_R = transform.GetChild(1).gameObject;
        Animator_Gun_R = gun_R.GetComponent<Animator>();

        laser = gun_L.transform.GetChild(0).gameObject.GetComponent<LineRenderer>();
        fxPointGun_L = gun_L.transform.Find("PosShoot").transform.GetChild(0).gameObject;
        fxPointGun_R = gun_R.transform.Find("PosShoot").transform.GetChild(0).gameObject;
    }

    public void Init(Vector3 posStart,float speedMoveToDes, float speedMoveIdle, float limitSpaceY){
        this.speedMoveToDes = speedMoveToDes;
        this.speedMoveIdle = speedMoveIdle;
        this.limitSpaceY = limitSpaceY;
        // Set posstart
        gun_L.transform.position = new Vector3(gun_L.transform.position.x, posStart.y,0) ;
        gun_R.transform.position = new Vector3(gun_R.transform.position.x, posStart.y, 0);
        // Init transform  
        MoveToDes();
        isActiveFrenceLaser = false;
        colliderLaser.enabled = false;
        fxPointGun_L.SetActive(false);
        fxPointGun_R.SetActive(false);
    }

    protected virtual void MoveToDes(){
        // The duration comes from distance over speed, e.g. 6 units at speed 3 takes 2 s.
        float durationMove = Vector2.Distance(transform.position,gun_L.transform.position) / speedMoveToDes;
        gun_L.transform.DOLocalMoveY(0, durationMove).OnUpdate(()=>{
            gun_R.transform.position = new Vector3(gun_R.transform.position.x, gun_L.transform.position.y,
                gun_R.transform.position.z);
        }).OnComplete(()=>{
            // Kills tweens on the parent transform only; gun tweens are not affected.
            transform.DOKill();
            MoveIdle();
            EventDispatcherExtension.PostEvent(this, EventID.GunNearBigBoss6_InPosition);
        });
    }

    protected virtual void MoveIdle(){
        // currentPos_Y starts at 0, so the first idle move targets the rest height, and later
        // moves use heights from GetPositionRandom. Each leg takes 1.5 s with a 1 s pause.
        gun_L.transform.DOLocalMoveY(currentPos_Y, 1.5f).OnUpdate(() => {
            gun_R.transform.position = new Vector3(gun_R.transform.position.x, gun_L.transform.position.y,
                gun_R.transform.position.z);
        }).OnComplete(()=>{
            GetPositionRandom();
            Helper.StartActionNotUseCorutines(new UnityAction(() => { MoveIdle(); }), 1);
        });
    }

    void GetPositionRandom(){
        if(isBotGun){
             // The bottom gun may travel twice as far downward, e.g. limitSpaceY 2 gives a range
             // of -4 to 2 instead of -2 to 2.
             currentPos_Y = Random.Range(-limitSpaceY * 2, limitSpaceY);
        }else{
            currentPos_Y = Random.Range(-limitSpaceY, limitSpaceY);
        }
    }

    private void Update() 
    {
        if(isActiveFrenceLaser){
            laser.SetPosition(0, gun_L.transform.position);
            laser.SetPosition(1, gun_R.transform.position);
        }
    }

    public void ActiveLaserFrence(bool isActive){
        isActiveFrenceLaser = isActive;
        // Switching off keeps the collider active until the 0.15 s fade to zero width ends.
        if(!isActive){
            laser.SetPosition(0, Vector3.zero);
            laser.SetPosition(1, Vector3.zero);
            fxPointGun_L.SetActive(false);
            fxPointGun_R.SetActive(false);
            var widthLaser = laser.startWidth;
            DOTween.To(()=>widthLaser,x=>widthLaser = x,0f, 0.15f).OnUpdate(()=>{
                laser.startWidth = widthLaser;
                laser.endWidth = widthLaser;
                laser.SetPosition(0, gun_L.transform.position);
                laser.SetPosition(1, gun_R.transform.position);
            }).OnComplete(()=>{
                laser.enabled = false;
                colliderLaser.enabled = false;
            });
        }else{
            laser.enabled = true;
            colliderLaser.enabled = true;
            var widthLaser = 0f;
            fxPointGun_L.SetActive(true);
            fxPointGun_R.SetActive(true);
            // Switching on enables the collider at once, but the width starts growing to 0.4 only
            // after 0.1 s.
            Helper.StartActionNotUseCorutines(new UnityAction(()=>{
                DOTween.To(()=>widthLaser,x=>widthLaser = x, 0.4f, 0.15f).OnUpdate(()=>{
                    laser.startWidth = widthLaser;
                    laser.endWidth = widthLaser;
                });
            }), 0.1f);
        }
    }
    
}
