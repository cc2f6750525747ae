/*
 * Hand variant whose Shoot fires its bullet waves one after another, 0.3 seconds apart, through a
 * coroutine in place of a single burst.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PartHand2 : PartHand1
{
    protected override void Shoot()
    {
        StartCoroutine(GunRocekt());
    }

    IEnumerator GunRocekt()
    {
        MultiBulletController multiBullet = (MultiBulletController)bulletController;
        for (int i = 0; i < multiBullet.listWave.Count; i++)
        {
            multiBullet.listWave[i].Shot();
            yield return new WaitForSeconds(0.3f);
        }
    }
}
