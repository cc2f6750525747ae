/*
 * Shot that fires m_bulletNum bullets one after another along a single angle, waiting
 * m_betweenDelay seconds between them in a coroutine. Shoot(angle) stores the angle and then calls
 * Shot, so a bare Shot reuses the last stored angle, which starts at 180. As in the spread shot,
 * Init may copy the bullet speed from the owning EnemyController.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Serialization;

public class WaveBulletZicZac : UbhBaseShot {
    protected Vector3 difference;
    float angle = 180;
    public bool isHoldInfoParent = true;
    public override void Init(UnityEngine.Object character, bool isLobby = false) {
        base.Init(character, isLobby);
        if (isHoldInfoParent) {
            EnemyController enemyController = (EnemyController)character;
            this.m_bulletSpeed = enemyController.bulletSpeed;
        }
    }
    public void Shoot(float _angle) {
        this.angle = _angle;
        this.Shot();
    }
    public override void Shot() {
        // The angle is passed by value, so the running coroutine keeps the angle it started with.
        base.StartCoroutine(this.ShotCoroutine(this.angle));

    }
    [Header("===== LinearShot Settings =====")]
    [FormerlySerializedAs("_BetweenDelay")]
    public float m_betweenDelay = 0.1f;
    private IEnumerator ShotCoroutine(float angle) {
        if (this.m_bulletNum <= 0 || this.m_bulletSpeed <= 0f) {
            Debug.LogWarning("Cannot shot because BulletNum or BulletSpeed is not set.");
            yield break;
        }
        if (this.m_shooting) {
            yield break;
        }
        this.m_shooting = true;
        for (int i = 0; i < this.m_bulletNum; i++) {
            // FiredShot runs before each wait after the first bullet and once more after the loop.
            // With 3 bullets and a positive delay it runs three times; with a zero delay it runs
            // once.
            if (0 < i && 0f < this.m_betweenDelay) {
                base.FiredShot();
                yield return UbhUtil.WaitForSeconds(this.m_betweenDelay);
            }
            UbhBullet bullet = base.GetBullet(base.transform.position, base.transform.rotation, false);
            if (bullet == null) {
                break;
            }
            base.ShotBullet(bullet, this.m_bulletSpeed, angle, false, null, 0f, false, 0f, 0f, null, false);
        }
        base.FiredShot();
        base.FinishedShot();
        yield break;
    }
}
