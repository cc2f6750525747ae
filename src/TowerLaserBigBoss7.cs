/*
 * Laser tower. During the last second of each timePerShoting period, two line renderers draw a
 * warning straight down. It then turns on every beam and sways ±45° for timeLifeLaser seconds,
 * before switching the beams off and restarting the timer. LaserTowerBoss7 wraps one beam's
 * animator and collider.
 */
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;
using Spine.Unity;

[System.Serializable]
public class LaserTowerBoss7
{
    public Animator animator;
    public Collider2D collider;

    public void ActiveLaser(bool isActive)
    {
        // Turning on shows the beam at once and arms the collider 0.1 s later. Turning off plays
        // End, then disables the collider and hides the beam after 0.1 s.
        if (isActive)
        {
            animator.gameObject.SetActive(isActive);
        }
        else
        {
            animator.SetTrigger("End");
        }
        Helper.StartActionNotUseCorutines(() =>
        {
            collider.enabled = isActive;
            if (!isActive)
            {
                animator.gameObject.SetActive(false);
            }

        }, 0.1f);
    }
}

public class TowerLaserBigBoss7 : TowerBigBoss7
{
    [Header("Laser")]
    public float timeLifeLaser = 10f;
    public LaserTowerBoss7[] lasers;
    public LineRenderer posShoot_1;
    public LineRenderer posShoot_2;
    /// <summary>
    /// Multiplies the sway angle, so its sign picks which way the tower swings first.
    /// </summary>
    public int isLeft = -1;

    protected float detalT;

    public override void InitInfor(InfoWave infoWave)
    {
        base.InitInfor(infoWave);
        for (int i = 0; i < lasers.Length; i++)
        {
            lasers[i].ActiveLaser(false);
        }
        posShoot_1.enabled = false;
        posShoot_2.enabled = false;
    }

    protected override void Shoot()
    {
        if (!IsDoorAttack())
            return;
        if (isDie)
            return;
        if (isShotting)
        {
            // Angle is isLeft×45×sin(π·detalT), and detalT rises 0.3 per second. The sway peaks
            // about 1.67 s in and returns to zero at about 3.33 s.
            transformEnemy.transform.rotation = Quaternion.Euler(0, 0, isLeft * 45 * Mathf.Sin(detalT * Mathf.PI));
            detalT += Time.deltaTime * 0.3f;
            return;
        }
        tmpTimePerShot += Time.deltaTime;

        // Each warning line is redrawn every frame, running from its muzzle 100 units straight
        // down.
        if (tmpTimePerShot >= timePerShoting - 1f && !isShotting)
        {
            posShoot_1.enabled = true;
            posShoot_2.enabled = true;
            posShoot_1.SetPosition(0, posShoot_1.transform.position);
            posShoot_1.SetPosition(1, posShoot_1.transform.position + Vector3.down * 100f);
            posShoot_2.SetPosition(0, posShoot_2.transform.position);
            posShoot_2.SetPosition(1, posShoot_2.transform.position + Vector3.down * 100f);
        }

        if (tmpTimePerShot >= timePerShoting)
        {
            isShotting = true;
            tmpTimePerShot = 0f;
            detalT = 0f;
            posShoot_1.enabled = false;
            posShoot_2.enabled = false;

            animator.SetTrigger("Shoot");

            for (int i = 0; i < lasers.Length; i++)
            {
                lasers[i].ActiveLaser(true);
            }
            // While the end timer is pending, isShotting keeps the fire timer frozen.
            Helper.StartActionNotUseCorutines(() =>
            {
                for (int i = 0; i < lasers.Length; i++)
                {
                    lasers[i].ActiveLaser(false);
                }
                isShotting = false;
            }, timeLifeLaser);
        }
    }

    protected override void PostEventWhenDie()
    {
        EventDispatcherExtension.PostEvent(this, EventID.TowerLaserBigDie);
    }

    protected override void Die()
    {
        base.Die();
        // Clears the warning lines and beams so none stay visible or hit after death.
        posShoot_1.enabled = false;
        posShoot_2.enabled = false;
        for (int i = 0; i < lasers.Length; i++)
        {
            lasers[i].ActiveLaser(false);
        }

        ActiveBox(false);
        if (animator != null)
        {
            animator.gameObject.GetComponent<SkeletonAnimator>().enabled = false;
        }
    }
}
