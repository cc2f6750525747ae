/*
 * Gives the ship a timed immunity shield from a satellite skill. Update runs CountDown, which
 * fills the skill icon over 15 seconds and then sets the ready flag in the shared GameController
 * data. Shoot consumes that flag, resets the shared timer and starts IEActiveShield. The coroutine
 * sets the ship's isShieldImortal flag for the active window and plays the shield's idle animation
 * for most of it. The ready flag and timer live in GameController data rather than on this
 * component.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

public class BeetleSatellite : SatelliteController
{
    public GameObject prefabs;
    /// <summary>
    /// Seconds of charging before the skill is ready; also the divisor for the icon fill, so 7.5
    /// seconds in shows a half-filled icon.
    /// </summary>
    private float timeCountDownShield = 15f;
    private float timeActiveShield = 5f;  
    
    private WaitForSeconds _timeActiveShield;

    private WaitForSeconds _timeBeforeActiveShield;

    private GameObject gShield;
    private Animator animShield;

    public override void InitInfor()
    {
        base.InitInfor();
        Damage = GameManager.Instance.satelliteData.listDataSatellite[id].atkSkill[levlSkill - 1];
        InitShield();

        // Splits the 5-second active time: the idle animation holds for 4 seconds, then a further
        // 1 second passes before immunity ends, keeping the total at timeActiveShield.
        _timeActiveShield = new WaitForSeconds(timeActiveShield - 1f);
        _timeBeforeActiveShield = new WaitForSeconds(1f);
    }

    private void InitShield()
    {
        // Created once and reused, so both InitInfor and each activation can call this.
        if (gShield == null)
        {
            gShield = Instantiate(prefabs, GameController.Instance.shipController.shipData.transformShip);
            gShield.transform.localPosition = Vector3.zero;
            animShield = gShield.GetComponent<Animator>();
        }
    }

    public override void Shoot()
    {
        if (GameController.Instance.data.isPrepareActiveSkillSatellite)
        {
            GameController.Instance.data.isPrepareActiveSkillSatellite = false;
            StartCoroutine(IEActiveShield());
            imgShield.fillAmount = 0;
            GameController.Instance.data.timeCountDownSkillSatellite = 0;
        }
    }

    private IEnumerator IEActiveShield()
    {
        InitShield();
        // Immunity comes from the shipData flag set below; this object and its animator only show
        // the effect.
        if (!gShield.activeSelf)
        {
            gShield.SetActive(true);
            
        }
        shipController.shipData.isShieldImortal = true;
        animShield.SetBool("Isidle", true);
        yield return _timeActiveShield;
        animShield.SetBool("Isidle", false);
        yield return _timeBeforeActiveShield;
        shipController.shipData.isShieldImortal = false;
        
    }

    public override void Update()
    {
        base.Update();

        CountDown();
    }

    private void CountDown()
    {
        if (!GameController.Instance.data.isPrepareActiveSkillSatellite)
        {
            GameController.Instance.data.timeCountDownSkillSatellite += Time.deltaTime;
            if (GameController.Instance.data.timeCountDownSkillSatellite < timeCountDownShield)
            {
                imgShield.fillAmount = GameController.Instance.data.timeCountDownSkillSatellite / timeCountDownShield;
            }
            else
            {
                imgShield.fillAmount = 1f;
                GameController.Instance.data.isPrepareActiveSkillSatellite = true;
                GameController.Instance.data.timeCountDownSkillSatellite = 0;
            }
        }
    }
}
