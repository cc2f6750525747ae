/*
 * Shield raised by the right hand, with its own hp reset from the parent's hp on each activation.
 * Hits reduce hp and update the bar. At zero hp it marks itself dead and inactive and hides, and
 * the inactive state lets GunRightHand start timing the next shield.
 */
using UnityEngine;

public class ShieldBigBoss3 : EnemyController {
    public bool isActive;
    public float hpRatio;
    [SerializeField]
    private Animator animator;
    public void ActiveShield(EnemyController parent) {
        scaleHp = Vector3.one;
        isDie = false;
        // For example, parent hp 1000 with hpRatio 0.1 gives a 100 hp shield.
        hp = parent.hp * hpRatio;
        hpMax = hp;
        if(progressHp != null && g_Hp != null) {
            progressHp.localScale = scaleHp;
            if(g_Hp.activeSelf) {
                g_Hp.SetActive(false);
            }
        }
        isActive = true;
        gameObject.SetActive(true);
    }

    public override void HP(float atk, bool _isDamagePerSecond = false, object obj = null) {
        // Once depleted, hits are ignored until ActiveShield refills hp.
        if(hp <= 0) {
            return;
        }
        if(_isDamagePerSecond) {
            // Damage-over-time needs a source object to tell sources apart, so a null source is
            // logged and ignored.
            if(obj == null) {
                Debug.LogError("Bug DPS roi");
                return;
            }
            // Each damage-over-time source is recorded once, in the first free slot of these two
            // parallel arrays. When every slot is taken, it deals no damage.
            for(int i = 0; i < listOjbDPS.Length; i++) {
                if(obj.Equals(listOjbDPS[i])) {
                    return;
                }
            }
            bool isTakeDamagePerSecond = false;
            for(int i = 0; i < listOjbDPS.Length; i++) {
                if(!isDamagePerSecond[i]) {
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
        if(!g_Hp.activeSelf) {
            g_Hp.SetActive(true);
        }
        // After dying, the bar is still set from scaleHp as it was before the killing hit, since
        // only the alive branch updates it.
        if(hp <= 0) {
            DebugCustom.LogErrorEditor("Gun enemy Destroy");
            Die();
            gameObject.SetActive(false);
        } else {
            // For example, hp 30 of hpMax 120 shrinks the bar to 0.25 of its width.
            scaleHp.x = hp / hpMax;
        }
        progressHp.localScale = scaleHp;
        animator.Play("Attack");
    }
    protected override void Die() {
        isDie = true;
        isActive = false;
    }
}
