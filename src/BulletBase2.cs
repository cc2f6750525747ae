/*
 * An enemy bullet that moves in a straight line along the vector given to Init, and only while
 * shooting is set. Because the vector is not normalized here, its length scales the speed.
 */
using DG.Tweening;
using UnityEngine;

public class BulletBase2 : EnemyBullet
{
    private Vector3 direcCurent;

    public void Init(Vector3 dir)
    {
        direcCurent = dir;
    }

    public override void UpdateMove()
    {
        if (!shooting)
        {
            return;
        }
        // Movement uses UbhTimer's delta time, so it follows that timer's scale.
        this.transform.localPosition += direcCurent * m_speed * UbhTimer.instance.deltaTime;
    }
}
