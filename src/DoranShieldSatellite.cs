/*
 * Grants the ship a number of shield charges for five seconds after a 15-second charge. It uses
 * the same shared ready flag and timer cycle as the other satellite: CountDown fills the icon, and
 * Shoot consumes the flag and starts the coroutine.
 */
using System.Collections;
using UnityEngine;

public class DoranShieldSatellite : SatelliteController
{
    private int numProtect = 3;

    private float timeCountDownShield = 15f;
    private float timeActiveShield = 5f;
    private WaitForSeconds _timeActiveShield;
    public override void InitInfor()
    {
        base.InitInfor();

        _timeActiveShield = new WaitForSeconds(timeActiveShield);
        // The charge count comes from the skill table for this satellite id, where levlSkill 1
        // reads index 0; the float is truncated, so 3.9 gives 3.
        numProtect = (int)GameManager.Instance.satelliteData.listDataSatellite[id].atkSkill[levlSkill - 1];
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
        // The same count is removed after the wait, so the charges this skill adds only last for
        // the window.
        shipController.shipData.AddShieldTimeCoundDown(numProtect);
        yield return _timeActiveShield;
        shipController.shipData.AddShieldTimeCoundDown(-numProtect);
    }
    public override void Update()
    {
        base.Update();

        CountDown();
    }

    private void CountDown()
    {
        // Charging pauses while the skill is ready and resumes only after Shoot clears the flag.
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
