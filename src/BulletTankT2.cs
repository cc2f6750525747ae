/*
 * An enemy bullet that starts at rest on each enable and accelerates quadratically, with speed =
 * 10 t² + 0.65 capped at 7. At t = 0.5 s the speed is 3.15, and the cap is reached after about 0.8
 * s.
 */
using UnityEngine;

public class BulletTankT2 : EnemyBullet
{
    float tmpTime;
    float speedReal = 7f;

    void OnEnable()
    {
        tmpTime = 0;
        m_speed = 0;
    }

    public override void UpdateMove()
    {
        if (!shooting)
        {
            return;
        }

        tmpTime += Time.deltaTime;
        m_speed = 10 * tmpTime*tmpTime +0.65f;
        if (m_speed > speedReal)
        {
            m_speed = speedReal;
        }

        base.UpdateMove();
    }
}
