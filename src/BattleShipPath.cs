/*
 * A path-following ship with the same gun shield as BattleShip, but it takes the guns' share of hp
 * at setup instead of at each gun loss. UpdateEnemy calls Shoot each frame. Shoot drives the live
 * guns and then runs damage-over-time for the ship and its guns. Die shows the break object,
 * awards score and coin, and counts the kill toward the mission unless another enemy spawned this
 * ship. It then removes the ship from the controller.
 */
using System.Collections.Generic;
using UnityEngine;
using SkyForce;

public class BattleShipPath : EnemyMoveFollowPath
{
    public List<PartEnemy> listGuns;

    [SerializeField]
    private PolygonCollider2D colliderEnemy;
    
    [SerializeField]
    private GameObject objBreak;

    private List<PartEnemy> tmpListGuns;

    private int countGuns;

    public override void InitInfor(InfoWave infoWave)
    {
        base.InitInfor(infoWave);
        if(objBreak != null)
            objBreak.SetActive(false);
        ActiveCollider(false);
        tmpListGuns = new List<PartEnemy>();
        if (listGuns != null)
        {
            countGuns = listGuns.Count;
            for (int i = 0; i < countGuns; i++)
            {
                listGuns[i].InitInfor(infoWave);
                listGuns[i].InitPartEnemy(this);
                tmpListGuns.Add(listGuns[i]);
            }

            for (int i = 0; i < countGuns; i++)
            {
                // Example: hp 100 with two guns worth 30 each leaves 40 for the hull; guns worth
                // 120 in total leave -20, which the next step raises to 1.
                hp -= listGuns[i].GetSubHp();
            }
        }
        hp = hp <= 0 ? 1 : hp;
    }

    public override void UpdateEnemy(Vector3 dir)
    {
        base.UpdateEnemy(dir);
        // Guns firing and damage-over-time both run through this one call per frame.
        Shoot();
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
        // Hp was already reduced at setup, so losing a gun only shrinks the list; no hp change and
        // no item drop.
        tmpListGuns.Remove(gun);
        countGuns--;
        if (countGuns <= 0)
        {
            ActiveCollider(true);
        }
    }

    private void ActiveCollider(bool isActive)
    {
        // There are no null checks here, so both colliders must be assigned.
        colliderEnemy.enabled = (isActive);
        col.enabled = (isActive);
    }

    protected override void Shoot()
    {
        base.Shoot();
        for (int i = 0; i < countGuns; i++)
        {
            tmpListGuns[i].UpdateEnemy(Vector3.zero);
        }
        DamagePerSecond();
    }

    public override void DamagePerSecond()
    {
        base.DamagePerSecond();
        for (int i = 0; i < countGuns; i++)
        {
            tmpListGuns[i].DamagePerSecond();
        }
    }

    protected override void PlaySoundDestroy()
    {
        Singleton<SoundManager>.Instance.PlayFxSound("soundBattleExplosion");
    }

    protected override void Die()
    {
        isDie = true;
        if(objBreak != null)
            objBreak.SetActive(true);
        Singleton<GameController>.Instance.uiController.topUIPanel.ShowScore(score);
        Singleton<GameController>.Instance.AddCoin(coin);
        ActiveCollider(false);
        PlaySoundDestroy();
        // Only enemies not spawned by another enemy count toward the Kill_All_Enemy mission.
        if (!isSpawnByEnemy) {
            Singleton<GameController>.Instance.data.numEnemyDie += 1;

            Singleton<GameController>.Instance.uiController.uiMissionIngame.ShowMission(TypeUIMission.Kill_All_Enemy, Singleton<GameController>.Instance.data.numEnemyDie);
        }
        Singleton<GameController>.Instance.RemoveEnemy(this, false);
    }

    public override void CollisionBomb(float atk)
    {
        // Each gun in the full list takes the bomb damage before the ship's own handling.
        for (int i = 0; i < listGuns.Count; i++)
        {
            listGuns[i].HP(atk);
        }
        base.CollisionBomb(atk);
    }
}
