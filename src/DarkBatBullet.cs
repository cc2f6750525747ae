/*
 * A player bullet whose hit effect depends on isSkin: skins use the generic bullet explosion, and
 * the rest use the DarkBat-specific one. No effect is spawned when the explosion position is zero.
 */
using UnityEngine;
using SkyForce;

public class DarkBatBullet : ShipBullet
{
    public bool isSkin; // kiểm tra nếu là skin thì hiệu ứng khác

    public override void ShowExploision()
    {
        if (posExploision != Vector3.zero)
            if(isSkin) Singleton<GameController>.Instance.poolController.SpawnFXExloision(posExploision, TypeEffectExploision.Effect_Exploision_Bullet);
            else Singleton<GameController>.Instance.poolController.SpawnFXExloision(posExploision, TypeEffectExploision.Effect_Exploision_Bullet_ShipDarkBat);
    }
}
