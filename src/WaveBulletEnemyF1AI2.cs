using UbhUtilSpace;
using UnityEngine;

public class WaveBulletEnemyF1AI2 : UbhSinWaveBulletNwayShot
{
    /// <summary>
    /// Transform to be targeted.
    /// </summary>
    public Transform m_targetTransform;

    public override void Shot()
    {
        if (m_shooting)
            return;

        // Aiming runs before the null check, so the centre angle changes only when a target is
        // set. Without a target nothing fires.
        AimTarget();

        if (m_targetTransform == null)
        {
            Debug.LogWarning("Cannot shot because TargetTransform is not set.");
            return;
        }

        base.Shot();
    }

    /// <summary>
    /// Make the bullet's shooting angle a shooting angle toward the target.
    /// </summary>
    private void AimTarget()
    {
        if (m_targetTransform != null)
        {
            m_centerAngle = UbhUtil.GetAngleFromTwoPosition(transform, m_targetTransform, UbhUtil.AXIS.X_AND_Y);
        }
    }
}
