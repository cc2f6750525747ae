/*
 * Lobby ship whose attack is one bullet object switched on and off instead of fired. Shoot
 * alternates between showing it for timeShowBullet seconds and hiding it for timeShotCountdown
 * seconds. DisableBullet hides it only if Shoot has run since the last disable.
 */
using UnityEngine;

public class ButterflyLobby : SELobby
{
    [SerializeField] private GameObject gBullet;
    [SerializeField] private float timeShowBullet = 3f;
    bool isShot;
    bool isDisableBullet;

    public override void InitInfor()
    {
        base.InitInfor();
        gBullet.GetComponent<SE4Bullet>().Init(this);
        isShot = false;
        // Starting one second short of the countdown makes the first show come after about one
        // second instead of a full countdown.
        tmpTimeShot = timeShotCountdown - 1f;
    }

    public override void Shoot()
    {
        tmpTimeShot += Time.deltaTime;
        if (!isDisableBullet)
            isDisableBullet = true;
        if (isShot)
        {
            if (tmpTimeShot > timeShowBullet)
            {
                isShot = false;
                tmpTimeShot = 0f;
                gBullet.SetActive(false);
            }
        }
        else
        {
            if( tmpTimeShot > timeShotCountdown)
            {
                isShot = true;
                tmpTimeShot = 0f;
                gBullet.SetActive(true);
            }
        }
    }

    public override void DisableBullet()
    {
        if (isDisableBullet)
        {
            isDisableBullet = false;
            gBullet.SetActive(false);
        }
    }
}
