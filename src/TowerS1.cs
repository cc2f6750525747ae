/*
 * An enemy that periodically fires all waves of its bullet controller, either at once or after
 * triggering a gun animation and waiting 0.4 seconds. Its colliders stay enabled while alive. On
 * death it disables them, shows the broken object, awards score and coins, and asks the game
 * controller to remove it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SkyForce;

public class TowerS1 : EnemyMoveStraight
{
    public MultiBulletController bulletController;
    public Animator animator;
    private float tmpTime;
    /// <summary>
    /// Hashed once, so SetTrigger avoids a string lookup on each call.
    /// </summary>
    private int GunX = Animator.StringToHash("gunx");

    public Collider2D colEnemy;
    public GameObject objBreak;

    public override void InitInfor(InfoWave infoWave)
    {
        base.InitInfor(infoWave);
        bulletController.InitBullet(this, false);
        ActiveBoxCollider(true);
    }

    protected override void Shoot()
    {
        if (isDie)
            return;
        // Frame time accumulates until it exceeds timeShoot. The timer then resets and a roll
        // decides whether to fire; for example, shootPercent 30 fires on rolls 0–29 of 0–99.
        tmpTime += Time.deltaTime;
        if (tmpTime > timeShoot)
        {
            tmpTime = 0;
            if (Random.Range(0, 100) < shootPercent)
            {
                // The integer Random.Range excludes its max, so the roll gives an even split
                // between immediate and animated volleys.
                if (Random.Range(0, 2) == 0)
                {
                    AllWaveShoot();
                }
                else
                {
                    animator.SetTrigger(GunX);
                    StartCoroutine(WaitShoot());
                }
                
            }
        }
    }

    IEnumerator WaitShoot()
    {
        // The coroutine fires the volley 0.4 seconds after the gun trigger.
        yield return new WaitForSeconds(0.4f);
        AllWaveShoot();
    }

    void AllWaveShoot()
    {
        for (int i = 0; i < bulletController.listWave.Count; i++)
        {
            bulletController.listWave[i].Shot();
        }
    }

    protected override void Die()
    {
        isDie = true;
        Singleton<GameController>.Instance.uiController.topUIPanel.ShowScore(score);
        Singleton<GameController>.Instance.AddCoin(coin);
        ActiveBoxCollider(false);
        PlaySoundDestroy();
        // Only enemies not spawned by another enemy count toward the kill mission.
        if (!isSpawnByEnemy)
        {
            Singleton<GameController>.Instance.data.numEnemyDie++;
            Singleton<GameController>.Instance.uiController.uiMissionIngame.ShowMission(TypeUIMission.Kill_All_Enemy, Singleton<GameController>.Instance.data.numEnemyDie);
        }

        Singleton<GameController>.Instance.RemoveEnemy(this, false);
    }

    public override void FXExploision()
    {
        Singleton<GameController>.Instance.poolController.SpawnFXExloision(transform.position, TypeEffectExploision.EffectE_xploision_Enemy_Water2);
    }

    void ActiveBoxCollider(bool isActive)
    {
        col.enabled = isActive;
        colEnemy.enabled = isActive;
        
        // objBreak is shown exactly when the colliders are off.
        objBreak.SetActive(!isActive);
    }
}
