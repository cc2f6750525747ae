/*
 * Fires m_bulletNum bullets at once from this position, all at the same speed and along the single
 * angle m_angle.
 */
using UnityEngine;

public class WaveShipTR15 : UbhBaseShot {
    [UnityEngine.RangeAttribute(0f, 360f)]
    [UnityEngine.Serialization.FormerlySerializedAsAttribute("_Angle")]
    public float m_angle;
    public override void Shot() {
        this.ProcessShot();
    }
    private void ProcessShot() {
        if (this.m_bulletNum <= 0 || this.m_bulletSpeed <= 0f) {
            return;
        }
        if (this.m_shooting) {
            return;
        }
        this.m_shooting = true;
        for (int i = 0; i < this.m_bulletNum; i = i + 1) {
            UbhBullet bullet = base.GetBullet(base.transform.position, base.transform.rotation, false);
            if (bullet == null) {
                break;
            }
            base.ShotBullet(bullet, this.m_bulletSpeed, this.m_angle, false, null, 0f, false, 0f, 0f, null, false);
            // In lobby mode each bullet is also passed to AutoReleaseBullet.
            if (this.isLooby) {
                base.AutoReleaseBullet(bullet);
            }
        }
        base.FiredShot();
        base.FinishedShot();
    }
}
