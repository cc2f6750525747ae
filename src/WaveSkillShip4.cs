/*
 * Skill shot that fires BulletSkillShip4 bullets in a fixed fan derived from angle. Each bullet is
 * set to chase an enemy found within 17 units and to deal percentDamage. The search looks on the
 * EnemySky layer first and falls back to EnemyWater only when that finds nothing.
 */
using UnityEngine;

public class WaveSkillShip4 : UbhBaseShot {
    public float angle;
    private float tmpAngle;
    public int percentDamage = 30;
    private Collider2D g_target;
    public override void Shot() {
        if (this.m_bulletNum <= 0 || this.m_bulletSpeed <= 0f) {
            return;
        }
        if (this.m_shooting) {
            return;
        }
        this.m_shooting = true;
        for (int i = 0; i < this.m_bulletNum; i = i + 1) {
            // Angles by index are angle, then angle ∓ 100 for index 1 and from 3 on, and angle ∓
            // 50 for index 2. For angle 60 that gives 60, -40, 10, -40. An angle of 0 counts as
            // not positive, so it takes the + offsets.
            if (i == 0) {
                this.tmpAngle = this.angle;
            } else {
                if (i == 2) {
                    if (this.angle > 0f) {
                        this.tmpAngle = this.angle - 50f;
                    } else {
                        this.tmpAngle = this.angle + 50f;
                    }
                } else {
                    if (this.angle > 0f) {
                        this.tmpAngle = this.angle - 100f;
                    } else {
                        this.tmpAngle = this.angle + 100f;
                    }
                }
            }
            // This is a direct cast, so a pooled bullet that is not a BulletSkillShip4 throws an
            // InvalidCastException.
            BulletSkillShip4 bullet = (BulletSkillShip4)base.GetBullet(base.transform.position, base.transform.rotation, false);
            if (bullet == null) {
                // Like the other patterns this breaks, so FiredShot and FinishedShot still run
                // and m_shooting is reset.
                break;
            }
            // OverlapCircle returns a single collider. Nothing moves within this loop, so every
            // bullet in one call gets the same target. The target can be null if neither layer has
            // anything in range.
            this.g_target = Physics2D.OverlapCircle(base.transform.position, 17f, 1 << LayerMask.NameToLayer("EnemySky"));
            if (this.g_target == null) {
                this.g_target = Physics2D.OverlapCircle(base.transform.position, 17f, 1 << LayerMask.NameToLayer("EnemyWater"));
            }
            bullet.InitFollow(base.transform.position, this.g_target);
            bullet.InitDamage(this.percentDamage);
            base.ShotBullet(bullet, this.m_bulletSpeed, this.tmpAngle, false, null, 0f, false, 0f, 0f, null, false);
            if (this.isLooby) {
                base.AutoReleaseBullet(bullet);
            }
        }
        base.FiredShot();
        base.FinishedShot();
    }
}
