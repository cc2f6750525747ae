/*
 * Temporary shield for the big boss. ActiveShield sets its HP to a share of the boss's max HP,
 * hides the health bar and marks the boss as shielded. The shield then dies after 3 seconds or
 * when its HP runs out, clearing that mark and hiding itself.
 */
using UnityEngine;

public class ShieldBigBoss8 : EnemyController
{
    [SerializeField]
    private Animator animator;
    private BigBoss8Controller boss;
    private float time;
    private float timeLive = 3f;
    public bool isActive;
    public float hpRatio;
    public void ActiveShield(BigBoss8Controller parent)
    {
        boss = parent;

        scaleHp = Vector3.one;
        isDie = false;
        // For example, boss hpMax 1000 and hpRatio 0.1 give a 100 HP shield.
        hp = parent.hpMax * hpRatio;
        hpMax = hp;
        if (progressHp != null && g_Hp != null)
        {
            progressHp.localScale = scaleHp;
            if (g_Hp.activeSelf)
            {
                g_Hp.SetActive(false);
            }
        }

        isActive = true;

        gameObject.SetActive(true);

        parent.isActiveShield = true;
        time = 0f;
    }

    public override void UpdateEnemy(Vector3 dir)
    {
        base.UpdateEnemy(dir);
        time += Time.deltaTime;
        if(time > timeLive)
        {
            time = 0f;
            Die();
        }
    }

    public override void HP(float atk, bool _isDamagePerSecond = false, object obj = null)
    {
        if (hp <= 0)
        {
            return;
        }

        // A damage-over-time source already held in a slot deals nothing; a new one takes the
        // first free slot and deals this hit; with no free slot the hit is ignored.
        if (_isDamagePerSecond)
        {
            if (obj == null)
            {
                Debug.LogError("Bug DPS roi");
                return;
            }

            for (int i = 0; i < listOjbDPS.Length; ++i)
            {
                if (obj.Equals(listOjbDPS[i]))
                {
     
                    return;
                }
            }
            bool isTakeDamagePerSecond = false;
            for (int i = 0; i < listOjbDPS.Length; ++i)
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

        // The bar shows from the first hit onward.
        if (!g_Hp.activeSelf)
        {
            g_Hp.SetActive(true);
        }

        if (hp <= 0)
        {
            Die();
        }
        else
        {
            // Bar width follows remaining HP: 70 of 100 gives 0.7.
            scaleHp.x = hp / hpMax;
        }

        progressHp.localScale = scaleHp;
    }

    /// <summary>
    /// Replaces the base death entirely: only the flags and the object's visibility change.
    /// </summary>
    protected override void Die()
    {
        isDie = true;
        isActive = false;
        boss.isActiveShield = false;
        gameObject.SetActive(false);
    }
}
