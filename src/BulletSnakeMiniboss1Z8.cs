/*
 * Snake bullet that flies at its starting speed for timeSlow seconds, then loses subSpeed per
 * second down to a floor of 5 / ratioSpeed (2.5 when ratioSpeed is 2) before the base class moves
 * it.
 */
using UnityEngine;

public class BulletSnakeMiniboss1Z8 : EnemyBullet
{
    [SerializeField]
    private float ratioSpeed;
    [SerializeField]
    private float timeSlow;
    [SerializeField]
    private float subSpeed = 4f;
    private float time;
    private float speedSlow;


    public override void Init(Object charracter)
    {
        base.Init(charracter);
        time = 0f;
        speedSlow = 5f / ratioSpeed;
    }

    public override void UpdateMove()
    {
        time += Time.deltaTime;
        if (time > timeSlow)
        {
            m_speed -= subSpeed * Time.deltaTime;
            if (m_speed <= speedSlow)
            {
                m_speed = speedSlow;
            }
        }
        base.UpdateMove();

    }

}
