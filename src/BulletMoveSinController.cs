/*
 * Fires numBulletSpawn BulletMoveSin bullets from the pool, one every 0.05 seconds, as a
 * coroutine. Each bullet gets the speed and damage from Init and this object's amplitude. Init
 * must run before Shoot.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BulletMoveSinController : MonoBehaviour
{
    public GameObject bulletPrefab;
    public int numBulletSpawn;
    public float amplitude;
    [HideInInspector]
    public Vector3 posShoot;
    private float speedMove;
    private float damage;
    private bool isOriginOxy;

    public void Init(float speedMove, float damage, bool isOriginOxy = false)
    {
        this.speedMove = speedMove;
        this.damage = damage;
        this.isOriginOxy = isOriginOxy;
        // (1000,1000) marks that no shoot position is set, and Shot then uses this transform. Init
        // resets it, so posShoot must be set after Init.
        posShoot = new Vector3(1000, 1000);
    }

    public void Shoot()
    {
        StartCoroutine(Shot());
    }

    IEnumerator Shot()
    {
        for (int i = 0; i < numBulletSpawn; i++)
        {
            // posShoot is checked for each bullet, so changing it during a volley moves the
            // bullets that follow.
            BulletMoveSin bullet = Singleton<GameController>.Instance.poolController.GetPoolBulletMoveSin(posShoot != new Vector3(1000, 1000) ? posShoot: transform.position, bulletPrefab);
            bullet.Init(speedMove, amplitude,damage, isOriginOxy);
            yield return new WaitForSeconds(0.05f);
        }
    }
}
