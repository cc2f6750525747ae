/*
 * A base for bosses that stores a world point at the screen's horizontal centre and three-quarter
 * height, and picks random world positions in the middle half of the width and the band from half
 * to 90% of the height. It also decides whether shooting may start.
 */
using UnityEngine;

public class BossH : BattleShip
{
    protected bool isStopMove;

    protected Vector3 halfCenter;

    protected Vector3 destinationMove;

    protected bool isStartTakeDamage;

    protected bool isShooting;

    protected float tmpTimeShot;

    public virtual void Awake()
    {
        // Computed once, so later screen size changes do not move it.
        halfCenter = Camera.main.ScreenToWorldPoint(new Vector2(Screen.width / 2, 3 * Screen.height / 4));
    }

    protected virtual Vector2 GetPositionRandom()
    {
        // x lies between 25% and 75% of the screen width; y lies between 50% and 90% of the screen
        // height, both in world units.
        float x = UnityEngine.Random.Range(Camera.main.ScreenToWorldPoint(new Vector2(0.25f * Screen.width, 0)).x, 
            Camera.main.ScreenToWorldPoint(new Vector2(0.75f * Screen.width, 0)).x);
        float y = UnityEngine.Random.Range(Camera.main.ScreenToWorldPoint(new Vector2(0, Screen.height / 2)).y, 
            Camera.main.ScreenToWorldPoint(new Vector2(0, 0.9f*Screen.height)).y);
        return new Vector2(x, y);
    }

    public virtual bool IsCanShoot()
    {
        // Shooting needs damage to be enabled, the boss alive and no shot already in progress.
        if (!isStartTakeDamage)
            return false;

        if (isDie)
            return false;

        if (isShooting)
            return false;

        return true;
    }

    protected override void Shoot() {
        base.Shoot();
    }
}
