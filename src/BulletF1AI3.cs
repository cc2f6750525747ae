/*
 * Enemy bullet that uses the base movement but cuts its speed once, to a quarter, 0.5 s after
 * enabling.
 */
using UnityEngine;

public class BulletF1AI3 : EnemyBullet {

    float tmpTime;
    bool isChangeSpeed;
    float timeMove = 0.5f;
    void OnEnable () {
        isChangeSpeed = false;
        tmpTime = 0;
    }
    public override void UpdateMove()
    {
        if (!isChangeSpeed) {
            tmpTime += Time.deltaTime;
            if (tmpTime > timeMove) {
                // For example, speed 8 becomes 2. The flag keeps this from repeating.
                m_speed = m_speed / 4 ;
                isChangeSpeed = true;
                tmpTime = 0;
            }
        }
        base.UpdateMove();
    }
}
