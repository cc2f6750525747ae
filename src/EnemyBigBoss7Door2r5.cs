/*
 * Base for a tower that only shoots inside a vertical band of the screen. Awake turns two screen
 * heights into world y thresholds. InitInfor starts two watchers: one opens the band as the enemy
 * drops past the upper threshold, the other closes it past the lower one.
 */
using UnityEngine;

public class EnemyBigBoss7Door2r5 : TowerBigBoss7
{
    protected bool isInAreaShoot;
    protected Vector3 posCanShoot;
    protected Vector3 posEndShoot;

    public override void Awake()
    {
        SetUpPosAreaShoot();
    }

    protected virtual void SetUpPosAreaShoot()
    {
        // Only the y of each point is used: 0.95 and 0.2 are fractions of screen height measured
        // from the bottom.
        posCanShoot = Camera.main.ScreenToWorldPoint(new Vector2(0f, 0.95f * Screen.height));
        posEndShoot = Camera.main.ScreenToWorldPoint(new Vector2(0f, 0.2f * Screen.height));
    }

    public override void InitInfor(InfoWave infoWave)
    {
        base.InitInfor(infoWave);
        // Unlike the base tower, the hit box is on from the start.
        ActiveBox(true);
        StartCoroutine(Helper.StartAction(() =>
        {
            isInAreaShoot = true;
            // A full timer lets the first burst fire on the next Shoot tick.
            tmpTimePerShot = timePerShoting;
        }, () =>
        {
            return transform.position.y <= posCanShoot.y;
        }));
        StartCoroutine(Helper.StartAction(() =>
        {
            isInAreaShoot = false;
        }, () =>
        {
            return transform.position.y <= posEndShoot.y;
        }));
    }

    /// <summary>
    /// Always true, so HP and Shoot ignore the boss's door flags, and a missing boss blocks
    /// neither.
    /// </summary>
    protected override bool IsDoorAttack()
    {
        return true;
    }

    protected override void Shoot()
    {
        if (!isInAreaShoot)
            return;
        base.Shoot();
    }

    protected override void ShootHandle(int turn)
    {
        if (!isInAreaShoot)
            return;
        base.ShootHandle(turn);
    }

    public void DieEvent()
    {
        GameController.Instance.RemoveEnemy(this, true);
    }
}
