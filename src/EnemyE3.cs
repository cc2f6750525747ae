/*
 * Fires timed bursts at the ship. Shoot waits timePerShoting seconds, then starts ShootHandle,
 * which fires one shot every timePerShot seconds and turns the enemy toward the ship until the
 * burst ends.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

public class EnemyE3 : EnemyE2
{
    protected int avl;
    [SerializeField] protected float durationShoot = 5;

    public override void InitInfor(InfoWave infoWave)
    {
        base.InitInfor(infoWave);
        // The shot count per burst is truncated, e.g. 5 / 0.4 = 12.5 gives 12 shots.
        avl = (int)(durationShoot / timePerShot);
        moveSpeed = Singleton<GameController>.Instance.mapController.moveSpeed;
        isShotting = false;
    }

    protected override void Shoot()
    {
        if(isDie){
            return;
        }
        // While a burst runs, the wait timer does not advance, so bursts never overlap.
        if(isShotting){
            Helper.LookAtToPosition(Singleton<GameController>.Instance.shipController.gameObject.transform.position,
                               transformEnemy.gameObject, 20);
        }
        else
        {
            tmpTimePerShot += Time.deltaTime;
            if (tmpTimePerShot >= timePerShoting)
            {
                isShotting = true;
                tmpTimePerShot = 0;
                ShootHandle(0);
            }
        }
    }

    protected virtual void ShootHandle(int turn){
        if(isDie){
            return;
        }
        // The burst also stops early once isCheckEnemyShoot fails. The enemy then rotates back to
        // zero over 1.5 s.
        if(turn >= avl || !isCheckEnemyShoot()){
            isShotting = false;
            transformEnemy.transform.DOLocalRotateQuaternion(Quaternion.Euler(0, 0, 0), 1.5f);
        }else{
            turn++;
            bulletController.Shoot();
            // Each shot schedules the next one after timePerShot, carrying the incremented count.
            Helper.StartActionNotUseCorutines(new UnityAction(() => { ShootHandle(turn); }), timePerShot);
        }
    }
}
