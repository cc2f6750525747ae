/*
 * Bullet-hell shot that fires all m_bulletNum bullets at once in a fan spaced m_betweenAngle
 * degrees apart around m_centerAngle. It can optionally aim the fan's centre at the player ship.
 * Init can copy the bullet speed from the owning EnemyController. Shot runs ProcessShot
 * synchronously. The m_shooting flag set there makes a call during a volley still marked in
 * progress return at once.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Serialization;

public class WaveBulletSpread : UbhBaseShot {
    [Header("===== WaveShip1 Settings =====")]
    [Range(0f, 360f)]
    [FormerlySerializedAs("_CenterAngle")]
    public float m_centerAngle;
    public bool isFollowShip;
    protected Vector3 difference;
    [Range(0f, 360f)]
    [FormerlySerializedAs("_BetweenAngle")]
    public float m_betweenAngle = 10f;
    public bool isHoldInfoParent = true;
    public override void Init(UnityEngine.Object character, bool isLobby = false) {
        base.Init(character, isLobby);
        if (isHoldInfoParent) {
            // This is a direct cast: with isHoldInfoParent true, character must be an
            // EnemyController or an InvalidCastException is thrown.
            EnemyController enemyController = (EnemyController)character;
            this.m_bulletSpeed = enemyController.bulletSpeed;
        }
    }
    public override void Shot() {
        this.ProcessShot();
    }
    private IEnumerator ShotCoroutine() {
        if (this.m_bulletNum <= 0 || this.m_bulletSpeed <= 0f) {
            yield break;
        }
        if (this.m_shooting) {
            yield break;
        }
        this.m_shooting = true;
        int shotNum = 0;
        for (int i = 0; i < this.m_bulletNum; i++) {
            UbhBullet bullet = base.GetBullet(base.transform.position, base.transform.rotation, false);
            if (bullet == null) {
                break;
            }
            // With an even count the centre moves back half a spacing: 4 bullets at centre 0 and
            // spacing 10 use a centre of -5.
            float center = (this.m_bulletNum % 2 == 0) ? (this.m_centerAngle - this.m_betweenAngle / 2f) : this.m_centerAngle;
            float angle = UbhUtil.GetShiftedAngle(shotNum, center, this.m_betweenAngle);
            base.ShotBullet(bullet, this.m_bulletSpeed, angle, false, null, 0f, false, 0f, 0f, null, false);
            shotNum++;
        }
        base.FiredShot();
        base.FinishedShot();
        yield break;
    }
    private void ProcessShot() {
        // A zero count or speed returns before m_shooting is set, so no volley is marked as
        // started.
        if (this.m_bulletNum <= 0 || this.m_bulletSpeed <= 0f) {
            return;
        }
        if (this.m_shooting) {
            return;
        }
        this.m_shooting = true;
        int shotNum = 0;
        for (int i = 0; i < this.m_bulletNum; i++) {
            UbhBullet bullet = base.GetBullet(base.transform.position, base.transform.rotation, false);
            if (bullet == null) {
                break;
            }
            // Aiming overwrites m_centerAngle itself, so the aimed value stays after the shot. A
            // ship straight above gives 90 - 90 = 0, and one straight below gives -90 - 90 = -180.
            if (isFollowShip) {
                difference = Singleton<GameController>.Instance.shipController.transform.position - this.transform.position;
                difference = difference.normalized;
                this.m_centerAngle = Mathf.Atan2(difference.y, difference.x) * Mathf.Rad2Deg - 90;
            }
            float center = (this.m_bulletNum % 2 == 0) ? (this.m_centerAngle - this.m_betweenAngle / 2f) : this.m_centerAngle;
            float angle = UbhUtil.GetShiftedAngle(shotNum, center, this.m_betweenAngle);
            base.ShotBullet(bullet, this.m_bulletSpeed, angle, false, null, 0f, false, 0f, 0f, null, false);
            shotNum++;
        }
        base.FiredShot();
        base.FinishedShot();
    }
}
