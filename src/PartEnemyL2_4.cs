/*
 * Applies the L2_1 part behaviour to an EnemyL2_4 parent. Setup, death and damage are
 * re-implemented so they report to that parent rather than to the EnemyL2_1 reference in the base
 * class.
 */
using UnityEngine;

public class PartEnemyL2_4 : PartEnemyL2_1
{
    /// <summary>
    /// This is the only parent reference that this class's Die and HP use.
    /// </summary>
    protected EnemyL2_4 enemyL2_4;

    /// <summary>
    /// Does not call the base version, so the base enemyController field is never set through this
    /// path. All other fields are reset exactly as in the base setup.
    /// </summary>
    public override void InitPartEnemy(EnemyController enemy)
    {
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }

        enemyL2_4 = (EnemyL2_4)enemy;

        hp = enemy.hp;
        hpMax = hp;

        atk = Singleton<GameManager>.Instance.enemyConfig.ratioDamEnemyL * Singleton<GameController>.Instance.shipController.maxHp;
        if (infoWave != null)
        {
            atk += atk * infoWave.pathDamageBonus;
        }
        isMoveCompleted = true;
        isAttack = false;
        time = 0;
        timeDlay = 0;

        ActiveBoxCollider(true);
    }

    protected override void Die()
    {
        FXExploision();
        enemyL2_4.CheckDieAllEnemy();
        base.gameObject.SetActive(false);
        g_Hp.SetActive(false);
    }

    /// <summary>
    /// Damage-slot handling matches the base HP. On a fatal hit, the death steps run inline instead
    /// of through Die: explosion, parent notification, hiding the bar, deactivation. Because of
    /// that, an override of Die in a subclass would not run on death from damage. The bar scale and
    /// DropItem still run after the object is deactivated.
    /// </summary>
    public override void HP(float atk, bool _isDamagePerSecond = false, object obj = null)
    {
        if (hp <= 0) return;

        if (_isDamagePerSecond)
        {
            if (obj == null)
            {
                Debug.LogError("Bug DPS roi");
                return;
            }
            for (int i = 0; i < listOjbDPS.Length; i++)
            {
                if (obj.Equals(listOjbDPS[i])) return;
            }

            bool isTakeDamagePerSecond = false;
            for (int i = 0; i < listOjbDPS.Length; i++)
            {
                if (!isDamagePerSecond[i])
                {
                    listOjbDPS[i] = obj;
                    isDamagePerSecond[i] = true;
                    isTakeDamagePerSecond = true;
                    break;
                }
            }
            if (!isTakeDamagePerSecond)
            {
                return;
            }
        }
        hp -= atk;

        if (!g_Hp.activeSelf)
        {
            g_Hp.SetActive(true);
        }

        if (hp <= 0)
        {
            FXExploision();
            scaleHp.x = 0;
            enemyL2_4.CheckDieAllEnemy();
            g_Hp.SetActive(false);
            base.gameObject.SetActive(false);
        }
        else
        {
            scaleHp.x = hp / hpMax;
        }

        progressHp.localScale = scaleHp;
        DropItem();
    }
}
