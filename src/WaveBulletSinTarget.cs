/*
 * Aims the inherited sine-wave n-way shot at the player's ship. m_centerAngle is set just before
 * the base shot runs.
 */
using UbhUtilSpace;
using UnityEngine;

public class WaveBulletSinTarget : UbhSinWaveBulletNwayShot
{
    [SerializeField]
    private Transform m_targetTransform;

    public override void Shot()
    {
        // Returning here while a shot runs keeps the aim unchanged until the current shot ends.
        if (m_shooting)
            return;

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
        // Replaces any Inspector-assigned target with the ship's transform on every shot.
        m_targetTransform = Singleton<GameController>.Instance.shipController.transform;
        if (m_targetTransform != null)
        {
            m_centerAngle = UbhUtil.GetAngleFromTwoPosition(transform, m_targetTransform, UbhUtil.AXIS.X_AND_Y);
        }
    }
}
