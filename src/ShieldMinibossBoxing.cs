/*
 * Acts as a separate damageable shield for MinibossBoxing, with hp set to hpRatio of the boss's
 * hpMax by ActiveShield. HP takes normal hits directly. A damage-per-second source hits only if it
 * is not already in listOjbDPS and a free slot can record it. When hp reaches zero, Die clears the
 * boss's isActiveShield so the boss becomes damageable again, and the shield object is hidden.
 */
using UnityEngine;

public class ShieldMinibossBoxing : EnemyController
{
    [SerializeField] private Animator animator;
    public bool isActive;
    public float hpRatio;
    private MinibossBoxing boss;

    public void ActiveShield(MinibossBoxing parent)
    {
        boss = parent;
        scaleHp = Vector3.one;
        isDie = false;
        // For example, a boss with 5000 hpMax and an hpRatio of 0.2 gives a 1000 hp shield. The
        // health bar is reset to full and hidden until the first hit.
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
    }
    
    public override void HP(float atk, bool _isDamagePerSecond = false, object obj = null)
    {
        // Hits after the shield's hp is used up are ignored.
        if (hp <= 0)
        {
            return;
        }
        
        if (_isDamagePerSecond)
        {
            if (obj == null)
            {
                Debug.LogError("Bug DPS roi");
                return;
            }

            // A source already recorded in a slot deals no further damage.
            for (int i = 0; i < listOjbDPS.Length; i++)
            {
                if (obj.Equals(listOjbDPS[i]))
                {
                    return;
                }
            }

            // If every slot is taken, the hit is not recorded and deals no damage.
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
            Die();
            gameObject.SetActive(false);
        }
        else
        {
            // The bar's x scale tracks remaining health, so 250 of 1000 hp gives 0.25.
            scaleHp.x = hp / hpMax;
        }
        progressHp.localScale = scaleHp;
    }

    protected override void Die()
    {
        isDie = true;
        isActive = false;
        boss.isActiveShield = false;
    }
}
