/*
 * Support ship that sets its damage from the selected item's level, fires through its bullet
 * controller on a fixed interval, and patrols between two points near the bottom screen edge.
 * InitSE must run first: it loads stats and sets the first leg, and Update then lerps along the
 * current leg each frame, starting a new leg once it is done.
 */
using Newtonsoft.Json;
using UnityEngine;

public class SEController : BaseShip
{
    public BaseBulletController bulletController;

    protected float tmpTimeShot;
    [SerializeField] protected float timeShotCountdown = 1;

    float startTime;
    float totalDistance;

    float distCovered;
    float fracJourney;
    Vector3 targetMove1;
    Vector3 targetMove2;

    float disTarget1;
    float disTarget2;
    Vector3 destination;
    Vector3 startPos;

    public int aoe {get; set;}

    public override void SoundShoot()
    {
    }

    public override void InitInfor()
    {
        base.InitInfor();
        
        int id = GameManager.Instance.profileUser.GetCurrentSESelect();
        CurrentLevel = PlayerDataManager.Instance.GetCurrentLevelSE(id);
        // A stored level of 0 or less is treated as level 1.
        CurrentLevel = CurrentLevel > 0 ? CurrentLevel : 1;
        // With atkStart 10, atkUP 2 and level 3, damage is 10 + 2 * 2 = 14.
        Damage = GameManager.Instance.listSEData.listSEData[id].atkStart + (CurrentLevel - 1) * GameManager.Instance.listSEData.listSEData[id].atkUP;
        if(bulletController != null){
            bulletController.InitBullet(this, false);
        }
    }

    public void Update()
    {
        Move(Vector3.zero);
    }

    public override void Move(Vector3 direction)
    {
        // Progress is elapsed time times speed over leg length; Vector3.Lerp clamps past 1, so the
        // ship waits at the end for that frame.
        distCovered = (Time.time - startTime) * GameManager.Instance.dataPlayer.speedSE;
        fracJourney = distCovered / totalDistance;
        transform.position = Vector3.Lerp(startPos, destination, fracJourney);
        // The leg switches only once the fraction passes 1, taking the current destination as the
        // new start.
        if (fracJourney > 1) // change move
        { 
            startTime = Time.time;
            startPos = destination;
            destination = MathNewPosSE();
            distCovered = 0;
            fracJourney = 0;
            totalDistance = Vector3.Distance(startPos, destination);
        }
    }

    public override void ActiveFxShoot(bool isActive)
    {
    }

    public override void Shoot()
    {
        tmpTimeShot += Time.deltaTime;
        // Shoots once per timeShotCountdown seconds; leftover time past the limit is dropped on
        // reset.
        if(tmpTimeShot > timeShotCountdown){
            bulletController.Shoot();
            tmpTimeShot = 0;
        }
    }

    public void InitSE(ShipController _shipControlelr){
        InitInfor();
        SetUpMove();
    }
    /// <summary>
    /// Both targets sit at the bottom edge height, inset by the offset from the left and right
    /// sides.
    /// </summary>
    void SetUpMove(){
        targetMove1 = Vector3.zero;
        targetMove1.x = GameManager.Instance.tranSideLeft.position.x + GameManager.Instance.dataPlayer.offsetSpawnSE.x;
        targetMove1.y = GameManager.Instance.tranSideBottom.position.y + GameManager.Instance.dataPlayer.offsetSpawnSE.y;

        targetMove2 = Vector3.zero;
        targetMove2.x = GameManager.Instance.tranSideRight.position.x - GameManager.Instance.dataPlayer.offsetSpawnSE.x;
        targetMove2.y = GameManager.Instance.tranSideBottom.position.y + GameManager.Instance.dataPlayer.offsetSpawnSE.y;

        startPos = transform.position;
        destination = MathNewPosSE();
        startTime = Time.time;
        totalDistance = Vector3.Distance(startPos, destination);
    }
    Vector3 MathNewPosSE(){
        disTarget1 = Vector3.Distance(transform.position, targetMove1);
        disTarget2 = Vector3.Distance(transform.position, targetMove2);
        // Picks the farther target, so the ship goes back and forth between the two sides.
        destination = disTarget1 > disTarget2 ? targetMove1 : targetMove2;
        return destination;
    }
}
