/*
 * Enemy bullet that first eases toward targetStart, then aims at the player ship, triples its
 * speed and, after another 0.5 s, flies straight along that aim. OnEnable resets the phase and
 * timer for pooled reuse.
 */
using UnityEngine;

public class BulletF1AI2 : EnemyBullet {
    public Vector3 targetStart;
    public float timeDelayBonus;
    float tmpTime;
    bool isStartMove;
    Vector3 dir;
    float angle;
    float timemMove = 0.5f;
    void OnEnable () {
        isStartMove = false;
        tmpTime = 0;
    }

    public override void UpdateMove()
    {
        if (!shooting) {
            return;
        }
        tmpTime += Time.deltaTime;
        if (isStartMove) {
            if (tmpTime > timemMove) {
                transform.localPosition += dir * m_speed*UbhTimer.instance.deltaTime;
            }
        } else {
            // The Lerp fraction is deltaTime times m_speed, so it closes a share of the remaining
            // gap each frame rather than moving at a fixed speed.
            transform.position = Vector3.Lerp(transform.position, targetStart, Time.deltaTime * m_speed);
            // With timeDelayBonus 0.3 the bullet switches to its aimed phase after 0.8 s of
            // shooting.
            if (tmpTime > (0.5f + timeDelayBonus)) {
                isStartMove = true;
                tmpTime = 0;
                GetDirection();
                m_speed *= 3;
            }
        }
    }

    void GetDirection () {
        dir = Singleton<GameController>.Instance.shipController.shipData.transformShip.position - transform.position;
        dir = dir.normalized;
        // Adding 90 degrees to the Z rotation points the object's local -Y axis along dir.
        angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg + 90;
        transform.SetEulerAnglesZ(angle);
    }
}
