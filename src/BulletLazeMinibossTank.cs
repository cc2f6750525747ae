/*
 * An enemy bullet that moves with the base movement until it drops below a randomly chosen height
 * above the bottom edge, then bursts once. When it bursts, it damages the player ship if the ship
 * is within the configured radius, spawns an explosion effect, raises a camera shake and returns
 * itself to the pool. A direct trigger hit on anything whose parent has an IHealth also deals
 * damage, but that path does not release the bullet.
 */
using UnityEngine;

public class BulletLazeMinibossTank : EnemyBullet
{
    float minY;
    bool isFlare;

    float offsetYMax = 4.5f;
    float offsetYMin = 3.5f;

    EventShakingCamera shakingCamera = new EventShakingCamera();

    public override void Init(Object character)
    {
        base.Init(character);
        // The burst height is the bottom marker's y plus a random 3.5 to 4.5 units, chosen again
        // on each Init; a bottom at -10 gives a burst line between -6.5 and -5.5.
        minY = Singleton<GameManager>.Instance.tranSideBottom.position.y + UnityEngine.Random.Range(offsetYMin, offsetYMax);
        isFlare = false;
    }

    public override void UpdateMove()
    {
        // After the burst the flag stays set, so later frames neither move the bullet nor repeat
        // the burst.
        if (isFlare)
        {
            return;
        }

        base.UpdateMove();
        CheckBulletFlare();
    }

    private void CheckBulletFlare()
    {
        if (transform.position.y < minY)
        {
            isFlare = true;
        }

        if (!isFlare)
        {
            return;
        }

        // The burst damage uses a distance check against the ship rather than a collision, so the
        // ship is hit if it is anywhere inside the radius.
        if (Vector3.Distance(transform.position, Singleton<GameController>.Instance.shipController.shipData.transformShip.position) <= Singleton<GameManager>.Instance.enemyConfig.radiusCollisionEnemyL)
        {
            Singleton<GameController>.Instance.shipController.HP(atk, false);
        }

        Singleton<GameController>.Instance.poolController.SpawnFXExloision(transform.position, SkyForce.TypeEffectExploision.EffectE_xploision_Enemy_Sky3);

        EventManager.Instance.Raise(shakingCamera);

        UbhObjectPool.instance.ReleaseBullet(this, false);
    }

    public override void OnTriggerEnter2D(Collider2D other)
    {
        health = other.transform.parent.gameObject.GetComponent<IHealth>();
        if (health != null)
        {
            posExploision.x = transform.position.x;
            posExploision.y = transform.position.y;
            posExploision.z = transform.position.z;

            ShowExploision();

            health.HP(atk, false);
        }
    }
}
