/*
 * A Z8 miniboss arm whose bullet controller must be a MultiBulletController. The snake shot passes
 * the wave number to SetNumberBullet and fires waves 0 to 2. The rocket coroutine fires waves 3
 * and 4 three times, one second apart, and the sword fires wave 5.
 */
using System.Collections;
using UnityEngine;

public class PartMiniboss1Z8 : PartEnemy {
    public override void UpdateEnemy(Vector3 dir) {

    }

    public void ShootGunSnackePhase1(int wave) {
        MultiBulletController bulletController = (MultiBulletController)this.bulletController;
        bulletController.SetNumberBullet(wave);
        for (int i = 0; i < 3; i++) {
            bulletController.listWave[i].Shot();
        }
    }

    public IEnumerator GunShootRocket() {
        MultiBulletController mutiBullet = (MultiBulletController)this.bulletController;
        for (int i = 0; i < 3; i++) {
            mutiBullet.listWave[3].Shot();
            mutiBullet.listWave[4].Shot();
            yield return new WaitForSeconds(1f);
        }
    }

    public void GunSowrd() {
        MultiBulletController mutiBullet = (MultiBulletController)this.bulletController;
        mutiBullet.listWave[5].Shot();
    }
}
