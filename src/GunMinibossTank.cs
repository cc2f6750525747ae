/*
 * A tank part whose attack is ratioAtk of the player's maximum health plus the path bonus: 0.1 ×
 * 1000 = 100, or 150 with a 0.5 bonus. It calls its bullet controller on every update, with no
 * timer of its own.
 */
using DG.Tweening;
using Sirenix.OdinInspector;
using UnityEngine;

public class GunMinibossTank : PartEnemy
{
    [SerializeField]
    private float ratioAtk;

    public override void InitPartEnemy(EnemyController enemy)
    {
        base.InitPartEnemy(enemy);
        atk = ratioAtk * GameController.Instance.shipController.maxHp;
        if (infoWave != null) atk += (atk * infoWave.pathDamageBonus);
    }

    public override void UpdateEnemy(Vector3 dir)
    {
        Shoot();
    }


    protected override void Shoot()
    {
        bulletController.Shoot();
    }

    public override void FXExploision()
    {
        GameController.Instance.poolController.SpawnFXExloision(transform.position, SkyForce.TypeEffectExploision.EffectE_xploision_Enemy_Sky3);
    }
}
