/*
 * Fires one homing-rocket volley per InitInfor. Once the enemy is inside a band starting at 85% of
 * screen height, Shoot runs every launcher in turn, half a second apart. Later calls do nothing
 * until the next InitInfor. The enemy kills itself once it falls a unit below the screen bottom.
 */
using System.Collections;
using UnityEngine;

public class EnemyRocketFollow : EnemyBigBoss7Door2r5
{
    [Header("EnemyRocketFollow")]
    public MultiBulletController[] posShoot;
    public float speedBulletFollow = 5f;
    public float damageRocket = 10f;
    public float timeFolowRocket = 3f;
    bool isShooted;
    Vector3 posEndScreen;

    public override void InitInfor(InfoWave infoWave)
    {
        base.InitInfor(infoWave);
        isShooted = false;
        for (int i = 0; i < posShoot.Length; i++)
        {
            posShoot[i].InitBullet(this, false);
            posShoot[i].listWave[0].m_bulletSpeed = speedBulletFollow;
            posShoot[i].listWave[0].SetDamage(damageRocket);
            // The follow time is written onto the bullet prefab's component, not onto a spawned
            // bullet.
            posShoot[i].listWave[0].m_bulletPrefab.GetComponent<BulletBase3>().timeFollow = timeFolowRocket;
        }
    }

    protected override void SetUpPosAreaShoot()
    {
        posCanShoot = Camera.main.ScreenToWorldPoint(new Vector2(0f, 0.85f * Screen.height));
        posEndShoot = Camera.main.ScreenToWorldPoint(new Vector2(0f, 0.2f * Screen.height));
        posEndScreen = Camera.main.ScreenToWorldPoint(new Vector2(0f, 0f));
    }

    private void Update()
    {
        if (isDie)
            return;
        // The isDie guard above stops this from calling Die again on later frames.
        if (transform.position.y <= posEndScreen.y - 1f)
        {
            isDie = true;
            Die();
        }
    }

    protected override void Shoot()
    {
        if (isShooted)
            return;
        if (!isInAreaShoot)
            return;
        StartCoroutine(ShootRocket());
        // The flag is set after the coroutine starts, so the volley fires once. It spans
        // (launchers−1)×0.5 s: for example, three launchers fire at 0, 0.5 and 1 s.
        isShooted = true;
    }

    IEnumerator ShootRocket()
    {
        for (int i = 0; i < posShoot.Length; i++)
        {
            posShoot[i].Shoot();
            yield return new WaitForSeconds(0.5f);
        }
    }

    /// <summary>
    /// Replaces the whole base Die chain. It hides the hit box, collider and HP bar, plays the
    /// destroy sound, and counts a mission kill only if this enemy was not spawned by another
    /// enemy.
    /// </summary>
    protected override void Die()
    {
        box.enabled = false;
        col.gameObject.SetActive(false);
        g_Hp.SetActive(false);
        isDie = true;
        PlaySoundDestroy();
        if (!isSpawnByEnemy)
        {
            GameController.Instance.data.numEnemyDie++;
            GameController.Instance.uiController.uiMissionIngame.ShowMission(TypeUIMission.Kill_All_Enemy, GameController.Instance.data.numEnemyDie);
        }
    }
}
