/*
 * A tank gun that tells the battleship once, through UpdateListGun, when hp reaches
 * ratioHPSpawnGun of hpMax (350 of 1000 by default). The check runs before damage is applied, so
 * it triggers on the hit after the threshold is reached.
 */
using UnityEngine;

public class LazeGunMiniBossTank : GunMinibossTank
{
    [SerializeField]
    private float ratioHPSpawnGun = 0.35f;

    private float hpSpawnGun;

    private bool isCheckSpawn;

    public override void InitPartEnemy(EnemyController enemy)
    {
        // load info start
        base.InitPartEnemy(enemy);
        hpSpawnGun = ratioHPSpawnGun * hpMax;
        isCheckSpawn = false;
    }

    public override void HP(float atk, bool _isDamagePerSecond = false, object obj = null)
    {
        if (!isCheckSpawn && hp <= hpSpawnGun)
        {
            isCheckSpawn = true;
            battleShipEnemy.UpdateListGun(this);
        }
        base.HP(atk, _isDamagePerSecond, obj);
    }


}
