/*
 * Makes an enemy that waits timePerShoting seconds and then fires a burst of BulletE4 projectiles
 * at the ship, one every timePerShot seconds. It keeps an idle effect visible until it dies.
 */
using UnityEngine;
using DG.Tweening;

public class EnemyE4 : EnemyE3
{
    public GameObject bulletPrefab;
    int numTurnShoot;
    [Header("FX")]
    public GameObject fxIdle;

    [Header("Config Bullet")]
    public float speedBullet = 10;
    public float speedDecay = 15;
    public float timeWarning = 3; // thoi gian canh bao
    public float timeLifeLaser = 3; // thoi gian tia laze ton tai

    public override void InitInfor(InfoWave infoWave)
    {
        base.InitInfor(infoWave);
        // Sets the number of shots in a burst. For example, durationShoot 2 and timePerShot 0.5
        // give 4, and the int cast truncates, so 2 / 0.6 gives 3.
        numTurnShoot = (int)(durationShoot / timePerShot);
        moveSpeed = Singleton<GameController>.Instance.mapController.moveSpeed;
        isShotting = false;
        fxIdle.SetActive(true);
    }

    protected override void Shoot()
    {
        if (isDie)
            return;
        if (isShotting)
            return;
        // This timer only runs between bursts, because isShotting returns early above.
        tmpTimePerShot += Time.deltaTime;
        if (tmpTimePerShot >= timePerShoting)
        {
            isShotting = true;
            tmpTimePerShot = 0;
            ShootHandle(0);
        }

    }
    /// <summary>
    /// Each call fires one bullet and schedules itself again with turn + 1. The burst ends and
    /// isShotting is cleared when turn reaches numTurnShoot or isCheckEnemyShoot fails. If the
    /// enemy dies mid-burst, it returns without clearing isShotting.
    /// </summary>
    protected override void ShootHandle(int turn)
    {
        if (turn >= numTurnShoot || !isCheckEnemyShoot())
        {
            isShotting = false;
            return;
        }
        if (isDie)
            return;

        turn++;

        FrenceE4 bullet = Singleton<GameController>.Instance.poolController.GetPoolFrenceE4(transform.position, "BulletE4");
        // The target is the ship's position at the moment this bullet is fired, not where the ship
        // moves later.
        bullet.Init(atk, speedBullet, speedDecay, Singleton<GameController>.Instance.shipController.gameObject.transform.position, timeWarning, timeLifeLaser, false, FrenceE4.State.MoveToPlayer);
        Helper.StartActionNotUseCorutines(() => { ShootHandle(turn); }, timePerShot);

    }
    protected override void Die()
    {
        base.Die();
        fxIdle.SetActive(false);
    }
}
