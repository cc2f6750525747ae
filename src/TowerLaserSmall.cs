/*
 * Smaller laser tower that stays inert until EventAppear plays its Appear animation. 0.1 s later
 * it becomes hittable, with its timer set so the warning starts on the next tick. Each cycle it
 * turns toward the player over 0.5 s while two warning lines follow the markers. It then fires its
 * beams for timeLifeLaser seconds without swaying, triggers ShootEnd and starts over.
 */
using UnityEngine;
using DG.Tweening;

public class TowerLaserSmall : TowerLaserBigBoss7
{
    protected bool isWarning;
    protected bool isAppeared;
    public Transform dirWarning_L;
    public Transform dirWarning_R;

    public override void Awake()
    {
        base.Awake();
    }

    public override void InitInfor(InfoWave infoWave)
    {
        base.InitInfor(infoWave);
        isWarning = false;
        isAppeared = false;

        Helper.StartActionNotUseCorutines(() =>
        {
            ActiveBox(false);

        }, 2f);
    }

    public void EventAppear()
    {
        animator.SetTrigger("Appear");

        Helper.StartActionNotUseCorutines(() =>
        {
            isAppeared = true;
            // One second short of the period: the warning starts on the first tick and the beam
            // fires about one second after appearing.
            tmpTimePerShot = timePerShoting - 1f;
            ActiveBox(true);
        }, 0.1f);
    }

    public override void HP(float atk, bool _isDamagePerSecond = false, System.Object obj = null)
    {
        if (!isAppeared)
            return;
        base.HP(atk, _isDamagePerSecond, obj);
    }

    protected override void Shoot()
    {
        if (!isAppeared)
            return;
        if (!IsDoorAttack())
            return;
        if (isDie)
            return;
        // No sway here: while the beam is on, Shoot returns early and the body holds its aimed
        // rotation.
        if (isShotting)
            return;
        tmpTimePerShot += Time.deltaTime;
        // isWarning makes the aim and rotate tween start once per cycle. The +90 offset points the
        // tower's local down axis at the player.
        if (tmpTimePerShot >= timePerShoting - 1f && !isShotting && !isWarning)
        {
            Vector3 playerPos = GameController.Instance.shipController.gameObject.transform.position;
            float deltaX = playerPos.x - transformEnemy.transform.position.x;
            float deltaY = playerPos.y - transformEnemy.transform.position.y;
            float angle = Mathf.Atan2(deltaY, deltaX) * Mathf.Rad2Deg + 90f;
            Quaternion rotationTower = Quaternion.AngleAxis(angle, Vector3.forward);

            posShoot_1.enabled = true;
            posShoot_2.enabled = true;
            transformEnemy.transform.DORotateQuaternion(rotationTower, 0.5f);
            isWarning = true;
        }

        if (isWarning)
        {
            posShoot_1.SetPosition(0, posShoot_1.transform.position);
            // Each line reaches 5000 times the muzzle-to-marker vector, so it follows the markers
            // as the tower turns.
            posShoot_1.SetPosition(1, posShoot_1.transform.position + (dirWarning_L.position - posShoot_1.transform.position) * 5000f);
            posShoot_2.SetPosition(0, posShoot_2.transform.position);
            posShoot_2.SetPosition(1, posShoot_2.transform.position + (dirWarning_R.position - posShoot_2.transform.position) * 5000f);
        }

        if (tmpTimePerShot >= timePerShoting)
        {
            isShotting = true;
            tmpTimePerShot = 0f;
            detalT = 0f;
            posShoot_1.enabled = false;
            posShoot_2.enabled = false;
            // Clearing isWarning lets the next cycle aim again.
            isWarning = false;

            animator.SetTrigger("Shoot");

            for (int i = 0; i < lasers.Length; i++)
            {
                lasers[i].ActiveLaser(true);
            }
            Helper.StartActionNotUseCorutines(() =>
            {
                for (int i = 0; i < lasers.Length; i++)
                {
                    lasers[i].ActiveLaser(false);
                }
                isShotting = false;
                animator.SetTrigger("ShootEnd");
            }, timeLifeLaser);
        }
    }

    protected override void PostEventWhenDie()
    {
        EventDispatcherExtension.PostEvent(this, EventID.TowerLaserSmallDie);
    }

    protected override void Die()
    {
        base.Die();
    }
}
