/*
 * EnemyMoveStraight subclass that aims at the player ship in InitInfor. While fewer than
 * timeFollowPlayer seconds have passed, each Move recomputes a normalized direction to the ship;
 * after that it keeps flying along the last direction. Every frame its rotation eases toward the
 * current heading.
 */
using SkyForce;
using UnityEngine;

public class EnemyRocketDirPlayer : EnemyMoveStraight
{
    private Vector3 direction;
    [SerializeField]
    private float timeFollowPlayer;
    private float time = 0;
    public override void InitInfor(InfoWave infoWave)
    {
        base.InitInfor(infoWave);
        direction = Singleton<GameController>.Instance.shipController.shipData.transformShip.position - transform.position;
        RotationFollowTarget(direction);
        direction.Normalize();
        time = 0;
    }
    protected override void Move(Vector3 dir)
    {
        time += Time.deltaTime;
        if(time < timeFollowPlayer)
        {
            direction = Singleton<GameController>.Instance.shipController.shipData.transformShip.position - transform.position;
            direction.Normalize();
        }
        RotationFollowTarget(direction);
        
        transform.Translate(direction * moveSpeed * Time.deltaTime);

    }
    public void RotationFollowTarget(Vector3 dir)
    {
        // The Atan2 heading in degrees plus 90. A direction of (0,-1) gives -90 + 90 = 0, so
        // straight down means zero rotation. The Lerp factor 10 * deltaTime closes about a sixth
        // of the gap per frame at 60 fps.
        float rotationZ = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg + 90;
        rotationEnemy.rotation = Quaternion.Lerp(rotationEnemy.rotation,Quaternion.Euler(0,0,rotationZ), 10 * Time.deltaTime);
    }

    public override void FXExploision()
    {
        EventManager.Instance.Raise(new EventShakingCamera());
        Singleton<GameController>.Instance.poolController.SpawnFXExloision(transform.position, TypeEffectExploision.EffectE_xploision_Enemy_Sky3);
    }
}
