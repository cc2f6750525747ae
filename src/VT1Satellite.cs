/*
 * Satellite skill that puts a shield on the player ship, makes it immortal and heals it once per
 * second while active. Update fills the skill icon over timeCountDownShield seconds and then sets
 * the shared ready flag; Shoot consumes it and starts the coroutine that turns the shield on,
 * waits, plays its end animation and turns it off. Healing is sent as a PvP HP event or as a local
 * HP update event.
 */
using System.Collections;
using UnityEngine;

public class VT1Satellite : SatelliteController
{
    public GameObject prefabs;
    float ratioHealing; // theo tôc độ = %maxhp/s
    float HpBonusForShip; // theo tôc độ = %maxhp/s
    WaitForSeconds _timeActiveShield;
    WaitForSeconds _timeBeforeActiveShield;

    float timeCountDownShield = 20; // có thể tăng đc
    float timeActiveShield = 5; // time kích hoạt khiên fix
    float timeMax = 1; // time hoàn phục máu cho tàu mỗi giây
    GameObject gShield;
    Animator animShield;
    bool isHealing; // trạng thái hồi phục

    float time; // thời gian đếm nhịp cho việc hồi máu dần mỗi giây

    EventUpdateHp eventUpdateHP;

    public override void InitInfor(){
        base.InitInfor();
        ratioHealing = GameManager.Instance.satelliteData.listDataSatellite[id].atkSkill[levlSkill-1];
        // Heal per tick as a share of max HP plus the bonus, for example 5 percent of 1000 + 200
        // gives 60.
        HpBonusForShip = ratioHealing / 100 * (GameController.Instance.shipController.maxHp + hpUpForShip);
        // The active wait is 4 seconds, so with the 0.6 second end phase the shield lasts about
        // 4.6 seconds.
        _timeActiveShield = new WaitForSeconds(timeActiveShield - 1);
        _timeBeforeActiveShield = new WaitForSeconds(0.6f);
        isHealing = false;

        eventUpdateHP = new EventUpdateHp(0);
    }

    public override void Shoot()
    {
        base.Shoot();
        if(GameController.Instance.data.isPrepareActiveSkillSatellite){
            GameController.Instance.data.isPrepareActiveSkillSatellite = false;   
            StartCoroutine(IEActiveShield());
            imgShield.fillAmount = 0f;
	        GameController.Instance.data.timeCountDownSkillSatellite = 0f;
        }
    }

    IEnumerator IEActiveShield(){
        InitShield();
        // The shield object is created once and reused on later activations.
        if(!gShield.activeSelf){
            gShield.SetActive(true);
        }
        isHealing = true;
        shipController.shipData.isShieldImortal = true;
        yield return _timeActiveShield;
        // The end animation plays while healing and immortality still hold for the last 0.6
        // seconds.
        animShield.SetTrigger("end");
        yield return _timeBeforeActiveShield;
        isHealing = false;
        shipController.shipData.isShieldImortal = false;
        gShield.SetActive(false);
    }

    void InitShield(){
        if(gShield == null){
	        gShield = GameObject.Instantiate(prefabs, GameController.Instance.shipController.shipData.transformShip);
	        gShield.transform.localPosition = Vector3.zero;
	        animShield = gShield.GetComponent<Animator>();
        }
    }

    public override void Update(){
        base.Update();
        CountDown();
        HealingForShip();
    }
    void HealingForShip(){ // hồi dần máu tàu mỗi giây
        if(!isHealing){
            return;
        }
        time += Time.deltaTime;
        // Heals once per full second of active time, not every frame.
        if(time >= timeMax){
            time = 0;
            GameController.Instance.shipController.currentHp += HpBonusForShip;
            // The heal is capped at maxHp, which does not include hpUpForShip.
            if(GameController.Instance.shipController.currentHp > GameController.Instance.shipController.maxHp){
                GameController.Instance.shipController.currentHp = GameController.Instance.shipController.maxHp;
            }
            if(GameManager.Instance.profileUser.IsPlayingPvp()){
                EventHP eventHP = new EventHP();
                // Time and HP ratio are rounded to two decimals, so a ratio of 0.456 is sent as
                // 0.46.
                eventHP.t = Mathf.Round(GameController.Instance.data.pvpTimePlay * 100) / 100;
                eventHP.h = Mathf.Round(GameController.Instance.shipController.currentHp / GameController.Instance.shipController.maxHp * 100) / 100;
                GameController.Instance.dataLevelComplete.eHP.Add(eventHP);
                ClientRoom.getCurrentRoom().updateHp(eventHP.h);
            }else{
                // Outside PvP the ratio goes out through one reused event object.
                eventUpdateHP.ratioHp = GameController.Instance.shipController.currentHp / GameController.Instance.shipController.maxHp;
                EventManager.Instance.Raise(eventUpdateHP);
            }
        }

    }
    void CountDown(){
        if(!GameController.Instance.data.isPrepareActiveSkillSatellite){
            GameController.Instance.data.timeCountDownSkillSatellite += Time.deltaTime;
            if(GameController.Instance.data.timeCountDownSkillSatellite < timeCountDownShield){
                imgShield.fillAmount = GameController.Instance.data.timeCountDownSkillSatellite / timeCountDownShield;
            }else{
                imgShield.fillAmount = 1f;
                GameController.Instance.data.isPrepareActiveSkillSatellite = true;
                GameController.Instance.data.timeCountDownSkillSatellite = 0f;
                // Clears the heal tick timer whenever the skill becomes ready.
                time = 0; // set case ngvoi tình huống âm thgian
            }
        }
    }
}
