/*
 * Squad creep for BigBoss5Controller that never moves or fires in its per-frame code. It moves
 * only through squad move calls and fires only when the boss posts BigBoss5CommandAttack. Its
 * collider turns on when a squad move ends and off when it dies.
 */
using DG.Tweening;
using UnityEngine;

public class GreepBigBoss5 : Creep
{
    [Header("========= Extend Config ===========")]
    public Collider2D collider;
    public MultiBulletController bulletController;

    bool isIdle;
    Vector3 centerIdlePosition;
    float sinAngle;
    public float amutipleIdle = 1;

    void Start()
    {
        // Inactive creeps still receive the event but ignore it.
        this.RegisterListener(EventID.BigBoss5CommandAttack, (sender) =>
        {
            if (gameObject.activeSelf)
            {
                AttackShootBulletBase();
            }
        });
    }
    public override void InitInfor( InfoWave infoWave)
    {
        base.InitInfor(infoWave);
        bulletController.InitBullet(this);
        isIdle = false;
        sinAngle = 0;
        hp = hpMax;
    }
    protected override void Move(Vector3 dir)
    {
        return;
    }
    public override void MoveToSquardCurve(Vector3 desMove, float timeMove, UnityEngine.Events.UnityAction actionMoveDone = null)
    {
        base.MoveToSquardCurve(desMove, timeMove, () =>
        {
            collider.enabled = true;
            // The landing spot becomes the centre for the vertical bob.
            centerIdlePosition = transform.position;

            Helper.StartActionNotUseCorutines(() =>
            {
                isIdle = true;
            }, 0.5f);

            transform.DOKill();
        });
    }
    public override void MoveToSquardLine(Vector3 desMove, float timeMove, UnityEngine.Events.UnityAction actionMoveDone = null)
    {
        base.MoveToSquardLine(desMove, timeMove, () =>
        {
            collider.enabled = true;
        });
    }
    void Idle()
    {
        // y = centre + amutipleIdle * sin(angle), with the angle growing one radian per second, so
        // an amplitude of 1 swings one unit each way every 6.28 s.
        transform.position = new Vector3(transform.position.x, centerIdlePosition.y + amutipleIdle * Mathf.Sin(sinAngle), transform.position.z);
        sinAngle += Time.deltaTime;
    }
    protected override void Shoot()
    {
        return;
    }
    public void AttackShootBulletBase()
    {
        bulletController.listWave[0].Shot();
        // Clearing the boss's flag lets CreepShoot count toward the next command.
        bossLeader.isCreepAttacking = false;
    }
    protected override void Die()
    {
        collider.enabled = false;
        base.Die();
    }
}
