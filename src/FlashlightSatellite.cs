/*
 * Drives a satellite skill that spawns one hidden bullet object and shows it when the shared
 * skill-ready flag in GameController data is set. Update fills the skill icon over timeWaitShot
 * seconds, then sets the ready flag; Shoot consumes the flag, shows the bullet and empties the
 * icon.
 */
using UnityEngine;

public class FlashlightSatellite : SatelliteController
{
    public GameObject prefabBullet;
    GameObject bullet;
    float timeWaitShot = 20f; // time đợi bắn skill sau khi kích hoạt xong

    public override void InitInfor(){
        base.InitInfor();
        // Skill levels start at 1, so level 1 reads entry 0 of atkSkill.
        Damage = GameManager.Instance.satelliteData.listDataSatellite[id].atkSkill[levlSkill-1];
        InitBullet();
    }
    void InitBullet(){
        if(bullet == null){
            bullet = Instantiate(prefabBullet);
            bullet.SetActive(false);
            // Damage is copied to the bullet's first child only when the bullet is created.
            bullet.transform.GetChild(0).GetComponent<SatelliteBullet3>().atk = Damage;
        }
    }
    public override void Shoot()
    {
        // Clearing the flag and timer here restarts CountDown's fill from zero on the next frame.
        if(GameController.Instance.data.isPrepareActiveSkillSatellite){
            InitBullet();
            GameController.Instance.data.isPrepareActiveSkillSatellite = false;   
            bullet.SetActive(true);
            imgShield.fillAmount = 0f;
	        GameController.Instance.data.timeCountDownSkillSatellite = 0f;
        }
    }
    public override void Update(){
        base.Update();
        CountDown();
    }
    void CountDown(){
        if(!GameController.Instance.data.isPrepareActiveSkillSatellite){
            GameController.Instance.data.timeCountDownSkillSatellite += Time.deltaTime;
            // With timeWaitShot 20, a timer of 10 gives a fill of 0.5.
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
