/*
 * Every timePerShoting seconds, this tower triggers its Shoot animation and stores the player's
 * position as the straight wave's target. It then turns toward the player over timeRotation
 * seconds before starting the inherited burst.
 */
using UnityEngine;
using DG.Tweening;

public class TowerSmallBigBoss7 : TowerBigBoss7
{
    WaveBulletStraightEnemy2 waveBulletStraightEnemy2;
    [SerializeField] MultiBulletController mutiBullet;

    public float timeRotation = 1.5f;


    public override void InitInfor(InfoWave infoWave)
    {
        base.InitInfor(infoWave);
        waveBulletStraightEnemy2 = mutiBullet.listWave[0] as WaveBulletStraightEnemy2;
    }

    protected override void Shoot()
    {
        if (!IsDoorAttack())
            return;
        if (isDie)
            return;
        // isShotting stays set through the turn and the burst, so the timer waits until
        // ShootHandle ends the burst.
        if (isShotting)
            return;
        tmpTimePerShot += Time.deltaTime;
        if (tmpTimePerShot >= timePerShoting)
        {
            isShotting = true;
            tmpTimePerShot = 0f;
            animator.SetTrigger("Shoot");

            Vector3 playerPos = GameController.Instance.shipController.gameObject.transform.position;
            float deltaX = playerPos.x - transformEnemy.position.x;
            float deltaY = playerPos.y - transformEnemy.position.y;
            float angle = Mathf.Atan2(deltaY, deltaX) * Mathf.Rad2Deg + 90f;
            Quaternion rotationTower = Quaternion.AngleAxis(angle, Vector3.forward);
            // The target is taken when the turn begins, not when the burst fires, so the ship may
            // have moved by then.
            waveBulletStraightEnemy2.posShoot = playerPos;
            transformEnemy.transform.DORotateQuaternion(rotationTower, timeRotation).OnComplete(() =>
            {
                ShootHandle(0);
            });
        }
    }
}
