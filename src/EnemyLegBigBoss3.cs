/*
 * Sets up a leg enemy spawned by the boss, taking hp as the parent's hp times the ratio, attack
 * scaled by the player's max hp, and other stats from the enemy data table.
 */
using Sirenix.OdinInspector;
using UnityEngine;

public class EnemyLegBigBoss3 : EnemyInvisibleAI {
    public void InitInfor(EnemyController enemy, float ratio) {
        isSpawnByEnemy = true;
        isDie = false;
        hp = enemy.hp * ratio;
        hpMax = hp;
        scaleHp = Vector3.one;
        if(progressHp != null && g_Hp != null) {
            progressHp.localScale = scaleHp;
            if(g_Hp.activeSelf) {
                g_Hp.SetActive(false);
            }
        }
        EnemyData enemyData = Singleton<GameManager>.Instance.listDataEnemys.enemyData[(byte)typeEnemy];
        // Attack is a percentage of the player's max hp; for example, data atk 20 and maxHp 500
        // give 20 * 500 / 100 = 100.
        atk = enemyData.atk * Singleton<GameController>.Instance.shipController.maxHp/100f;
        moveSpeed = enemyData.moveSpeed;
        timeShoot = enemyData.timeShoot;
        bulletSpeed = enemyData.bulletSpeed;
        if(col != null) {
            col.enabled = true;
            listOjbDPS = new object[4];
            isDamagePerSecond = new bool[4];
        }

        Init();
    }
}
