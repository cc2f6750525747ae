/*
 * Mouth gun that alternates between idle and firing phases: after timeShoot seconds idle, it opens
 * the mouth and either fires bulletController once or turns on the laser, then closes after a
 * longer hold. Its empty HP means it never takes damage.
 */
using UnityEngine;

public class GunMouth : PartEnemy{
    public GameObject gLaser;
    public LaserBoss laserBoss;
    private bool isShooting;
    private float timeStopShot;
    private BigBoss3Controller boss;

    public override void InitPartEnemy(EnemyController enemy) {
        base.InitPartEnemy(enemy);
        boss = (BigBoss3Controller)enemy;
        isRotation = false;
        tmpTimeShot = 0f;
    }

    protected override void Shoot() {
        tmpTimeShot += Time.deltaTime;
        if(isShooting) {
            if(tmpTimeShot > timeStopShot) {
                tmpTimeShot = 0f;
                if(gLaser.activeSelf) {
                    gLaser.SetActive(false);
                }
                boss.SetAnimMouth(false);
                isShooting = false;
            }
        } else if(tmpTimeShot > timeShoot) {
            isShooting = true;
            tmpTimeShot = 0f;
            boss.SetAnimMouth(true);
            // Random.Range(0, 2) returns 0 or 1, so each attack has even odds; with timeShoot 3, a
            // bullet burst keeps the mouth open 5 s and the laser 9 s.
            if(Random.Range(0, 2) == 0) {
                bulletController.Shoot();
                timeStopShot = 2f + timeShoot;
            } else {
                gLaser.SetActive(true);
                timeStopShot = 6f + timeShoot;
            }
        }
    }
    public override void HP(float atk, bool _isDamagePerSecond = false, object obj = null) {
    }
}
