/*
 * Enemy bullet that moves with the base movement but keeps child g hidden for timeHide seconds
 * after each enable.
 */
using UnityEngine;

public class BulletGunMidBoss2 : EnemyBullet {

    public GameObject g;
    float tmpTime;
    public float timeHide;
    bool isStart;
    void OnEnable () {
        isStart = true;
        tmpTime = 0;
        g.SetActive(false);
    }

    public override void UpdateMove()
    {
        ShowBullet();
        base.UpdateMove();
    }

    void ShowBullet () {
        // Once g has been shown, isStart stays false until the next OnEnable.
        if (isStart) {
            tmpTime += Time.deltaTime;
            if (tmpTime > timeHide) {
                g.SetActive(true);
                isStart = false;
                tmpTime = 0;
            }
        }
    }
}
