/*
 * A straight-moving ship whose PartEnemy guns shield its hull. While any gun remains, HP ignores
 * hits and both colliders stay off. Each gun is set up with the wave and linked back to this ship.
 * A destroyed gun reports through UpdateListGun, which drops it from the live list, takes its
 * share of hp and drops an item. After the last gun, hp is held at least 1 and the colliders turn
 * on.
 */
using System.Collections.Generic;
using UnityEngine;

public class BattleShip : EnemyMoveStraight
{
    public List<PartEnemy> listGuns;

    public int countGuns;

    [SerializeField]
    private PolygonCollider2D colliderEnemy;

    [SerializeField]
    protected List<PartEnemy> tmpListGuns;

    public override void InitInfor(InfoWave infoWave)
    {
        base.InitInfor(infoWave);
        ActiveCollider(false);
        // tmpListGuns is the live list of guns; listGuns keeps the full set for CollisionBomb.
        tmpListGuns = new List<PartEnemy>();
        if(listGuns != null)
        {
            countGuns = listGuns.Count;
            for (int i = 0; i < countGuns; i++)
            {
                listGuns[i].InitInfor(infoWave);
                listGuns[i].InitPartEnemy(this);
                tmpListGuns.Add(listGuns[i]);
            }
        }
    }

    public override void UpdateEnemy(Vector3 dir)
    {
        base.UpdateEnemy(dir);
        DamagePerSecond();
    }

    public override void DamagePerSecond()
    {
        base.DamagePerSecond();
        // countGuns is kept equal to the live list size by UpdateListGun, so it is a safe loop
        // bound.
        for (int i = 0; i < countGuns; i++)
        {
            tmpListGuns[i].DamagePerSecond();
        }
    }

    public override void HP(float atk, bool _isDamagePerSecond = false, object obj = null)
    {
        if (countGuns > 0)
            return;

        base.HP(atk, _isDamagePerSecond, obj);
    }

    public override void FXExploision()
    {
        Singleton<GameController>.Instance.poolController.SpawnFXExloision(transform.position, SkyForce.TypeEffectExploision.EffectE_xploision_Enemy_Water3);
    }

    public override void UpdateListGun(PartEnemy gun)
    {
        tmpListGuns.Remove(gun);
        countGuns--;
        hp -= gun.GetSubHp();
        DropItem();
        if (countGuns <= 0)
        {
            // Example: hp 30 and a gun worth 40 gives -10, which is raised to 1, so the hull
            // survives until it is hit directly.
            hp = hp <= 0 ? 1 : hp;
            ActiveCollider(true);
        }
    }

    protected void ActiveCollider(bool isActive)
    {
        if (colliderEnemy != null)
            colliderEnemy.enabled = isActive;

        if(col!=null)
            col.enabled = isActive;
    }

    protected override void Shoot()
    {
        base.Shoot();
        for (int i = 0; i < countGuns; i++)
        {
            tmpListGuns[i].UpdateEnemy(Vector3.zero);
        }
    }

    public override void CollisionBomb(float atk)
    {
        // Bomb damage goes to every gun in the full list before the ship's own bomb handling runs.
        for (int i = 0; i < listGuns.Count; i++)
        {
            listGuns[i].HP(atk);
        }
        base.CollisionBomb(atk);
    }
}
