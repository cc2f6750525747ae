/*
 * A miniboss part that scales its attack from the player ship's max HP and does nothing in its own
 * update. When GunShoot is called, it fires two bullet patterns one second apart.
 */
using UnityEngine;
using System.Collections;
using SkyForce;

public class PartMinibossCircle : PartEnemy
{
    [SerializeField]
    private float ratioAtkShip;
    public override void InitPartEnemy(EnemyController enemy)
    {
        base.InitPartEnemy(enemy);
        atk = ratioAtkShip * Singleton<GameController>.Instance.shipController.maxHp;
        if (enemy.infoWave != null)
        {
            // For example, ratioAtkShip 0.1 and max HP 500 give 50, and a pathDamageBonus of 0.2
            // raises that to 60.
            atk += atk * enemy.infoWave.pathDamageBonus;
        }
    }
    public override void UpdateEnemy(Vector3 dir)
    {
    }

    override protected void Shoot()
    {
        StartCoroutine(BulletCenterShoot());
    }

    public void GunShoot()
    {
        Shoot();
    }

    IEnumerator BulletCenterShoot()
    {
        for (int i = 0; i < 2; i++)
        {
            // Fires pattern 0, waits one second, fires pattern 1, then waits one more second
            // before the coroutine ends.
            bulletController.Shoot(i);
            yield return new WaitForSeconds(1);
        }
    }

    override protected void Die()
    {
        // Only the health bar is hidden here; the base death is not called.
        g_Hp.SetActive(false);
    }

    public override void FXExploision()
    {
        Singleton<GameController>.Instance.poolController.SpawnFXExloision(transform.position, TypeEffectExploision.EffectE_xploision_Enemy_Sky3);
    }
}
