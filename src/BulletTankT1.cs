/*
 * An enemy bullet that moves normally for 0.3 seconds and then repeats a cycle. In each cycle its
 * speed is set to half the launch speed and reduced linearly toward zero for about 2 seconds, and
 * then it restarts at half speed. The reduction per frame, tmpSpeed, is computed once from the
 * deltaTime of a single frame and reused every frame.
 */
using UnityEngine;

public class BulletTankT1 : EnemyBullet
{
    float tmpTime;
    bool isMove;
    bool isStartMove;
    float timemMove = 2f;
    Vector3 v3Tmp;
    float speedReal;
    float tmpSpeed;

    void OnEnable()
    {
        isStartMove = false;
        tmpTime = 0;
        isMove = false;
        Init();
    }

    void Init()
    {
    }

    public override void UpdateMove()
    {
        if (!shooting)
        {
            return;
        }

        tmpTime += Time.deltaTime;
        if (isStartMove)
        {
            if (isMove)
            {
                // With a launch speed of 10, speedReal is 5; with a deltaTime of 0.02, tmpSpeed is
                // 0.02 * 5 / 2 = 0.05, so speed reaches zero after 100 frames.
                m_speed -= tmpSpeed;
                if (m_speed < 0)
                {
                    m_speed = 0;
                }
                base.UpdateMove();

                if (tmpTime > timemMove)
                {
                    isMove = false;
                    tmpTime = 0;
                }
            }
            else
            {
                // The restart frame only resets the speed and the timer; the bullet does not move
                // on that frame.
                m_speed = speedReal;
                isMove = true;
                tmpTime = 0;
            }
        }
        else
        {
            base.UpdateMove();
            if (tmpTime > 0.3f)
            {
                isStartMove = true;
                tmpTime = 0;

                speedReal = m_speed/2;
                tmpSpeed = Time.deltaTime*speedReal/(timemMove);
            }
        }
    }

    private void ScaleBullet()
    {
    }
}
