/*
 * Runs a path-following enemy that blinks in and out on its own timers and fires one bullet
 * controller on a timed chance. Each UpdateEnemy runs the base update and then the blink cycle:
 * visible for timeToInvisble seconds, then invisible for timeInvisble seconds. At each switch the
 * colliders, health bar, animator triggers, cloak particles and shadow change. InitInfor must run
 * first, because Reset caches the particle system.
 */
using UnityEngine;

public class EnemyInvisiblePath : EnemyMoveFollowPath
{
	[SerializeField]
	private Animator animator;
	[SerializeField]
	private Collider2D colEnemy;
	[SerializeField]
	private BulletController bulletController;
    [SerializeField]
    private float timeInvisble = 1f;
    [SerializeField]
    private float timeToInvisble = 0.5f;
    private float tmpTimeShot;
    private float time;
    private float time1;
    private bool isInvisible;
    [SerializeField]
    private GameObject objEffInvisible;
    private ParticleSystem effInvisible;
    public GameObject objShadow;

    override public void InitInfor(InfoWave infoWave)
	{
		base.InitInfor (infoWave);
        Reset();
        bulletController.InitBullet (this, false);
	}

    void Reset()
    {
        tmpTimeShot = 0;
        time = 0;
        time1 = 0;
        isInvisible = false;
        objEffInvisible.SetActive(false);
        // The particle system is looked up only once and kept for later re-inits.
        if (effInvisible == null)
        {
            effInvisible = objEffInvisible.GetComponent<ParticleSystem>();
        }
    }

    override public void UpdateEnemy(Vector3 dir)
    {
        base.UpdateEnemy(dir);
        Invisible();
    }

    void Invisible()
    {
        // With the defaults of 0.5 s visible and 1 s hidden, a full cycle takes about 1.5 s. Both
        // branches can run in the same frame, so time1 starts counting on the frame the enemy
        // hides.
        if (!isInvisible)
        {
            time += Time.deltaTime;
            if (time > timeToInvisble)
            {
                time1 = 0;
                isInvisible = true;
                ActiveBoxCollider(false);
                if (g_Hp.activeSelf)
                {
                    g_Hp.SetActive(false);
                }
                if (animator.enabled)
                {
                    animator.SetTrigger("invisible_on");
                }
                ActiveEffInvisible(true, false);
            }
        }
        if (isInvisible)
        {
            time1 += Time.deltaTime;
            if (time1 > timeInvisble)
            {
                time = 0;
                isInvisible = false;
                ActiveBoxCollider(true);
                // The health bar returns only if the enemy has already taken damage.
                if (hp < hpMax)
                {
                    g_Hp.SetActive(true);
                }
                if (animator.enabled)
                {
                    animator.SetTrigger("invisible_off");
                }
                // Reappearing also passes true, so the cloak particles play at both switches; only
                // the shadow flag differs.
                ActiveEffInvisible(true, true);
            }
        }
    }

    protected override void Shoot()
    {
        if (isDie) return;
        tmpTimeShot += Time.deltaTime;
        if (tmpTimeShot > timeShoot)
        {
            tmpTimeShot = 0;
            // This uses the same timed-chance rule as the other shooters: the timer resets whether
            // or not the roll passes.
            if (Random.Range(0, 100) < shootPercent)
            {
                bulletController.Shoot();
            }
        }
    }

    void ActiveBoxCollider(bool isActive)
    {
        col.enabled = isActive;
        colEnemy.enabled = isActive;
    }

    void ActiveEffInvisible(bool isAcitve, bool activeShadow)
    {
        if (isAcitve)
        {
            if (!objEffInvisible.activeSelf)
            {
                objEffInvisible.SetActive(true);
            }
            else
            {
                effInvisible.Play();
            }
        }
        else
        {
            effInvisible.Stop();
        }
        objShadow.SetActive(activeShadow);
    }
}
