/*
 * Runs a satellite skill whose bullet is parented to the player ship and shown for timeShot
 * seconds each time it is fired. Update fills the skill icon over timeWaitShot seconds and then
 * sets the shared ready flag; Shoot consumes the flag and starts the coroutine that shows and
 * later hides the bullet. Disabling the satellite stops that coroutine and hides the bullet.
 */
using System.Collections;
using UnityEngine;

public class LaserIngotSatellite : SatelliteController
{
    public SE4Bullet prefabsBullet;
    float timeWaitShot = 15f; // time đợi bắn skill sau khi kích hoạt xong
    float timeShot = 8f; // thời gian skill hoạt động
    WaitForSeconds _timeActiveShield;

    public SE4Bullet bullet{ get; set;}
    public int numberTarget {get; set;}
    public override void InitInfor(){
        base.InitInfor();
        Damage = GameManager.Instance.satelliteData.listDataSatellite[id].atkSkill[levlSkill-1];
        InitBullet();

        // Cached wait of 8 seconds used by every activation.
        _timeActiveShield = new WaitForSeconds(timeShot);
    }
    void InitBullet(){
        if(bullet == null){
            bullet = Instantiate(prefabsBullet);
            bullet.Init(this);
            // Parenting at local zero keeps the bullet on the ship as it moves.
            bullet.transform.parent = GameController.Instance.shipController.shipData.transformShip;
            bullet.transform.localPosition = Vector3.zero;
        }
    }
    public override void Shoot()
    {
        if(GameController.Instance.data.isPrepareActiveSkillSatellite){
            GameController.Instance.data.isPrepareActiveSkillSatellite = false;   
            // Flag and timer are cleared before the coroutine runs, so CountDown begins a new 15
            // second fill at once.
            StartCoroutine(IEActiveSkill());
            imgShield.fillAmount = 0f;
	        GameController.Instance.data.timeCountDownSkillSatellite = 0f;
        }
    }

    IEnumerator IEActiveSkill(){
        InitBullet();
        bullet.gameObject.SetActive(true);
        yield return _timeActiveShield; 
        bullet.gameObject.SetActive(false);
    }
    private void OnDisable()
    {
        DestroySkill();
    }
    
    /// <summary>
    /// Stopping coroutines first keeps a running activation from showing the bullet again after it
    /// is hidden.
    /// </summary>
    public void DestroySkill(){
        StopAllCoroutines();
        // Creates the bullet if needed, so this can run before any activation.
        InitBullet();
        bullet.gameObject.SetActive(false);
    }
    public override void Update(){
        base.Update();
        CountDown();
    }
    void CountDown(){
        if(!GameController.Instance.data.isPrepareActiveSkillSatellite){
            GameController.Instance.data.timeCountDownSkillSatellite += Time.deltaTime;
            if(GameController.Instance.data.timeCountDownSkillSatellite < timeWaitShot){
                imgShield.fillAmount = GameController.Instance.data.timeCountDownSkillSatellite / timeWaitShot;
            }else{
                imgShield.fillAmount = 1f;
                GameController.Instance.data.isPrepareActiveSkillSatellite = true;
                GameController.Instance.data.timeCountDownSkillSatellite = 0f;
            }
        }
    }
}
