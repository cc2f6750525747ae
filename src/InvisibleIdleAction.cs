/*
 * Runs the idle and shooting phase of the invisible miniboss, which always ends by switching to
 * MoveAttack. On entry, a shoot cooldown of at least 1 second skips shooting: I3 enemies leave at
 * once, and others leave after 2 seconds. Otherwise, each frame it lets the enemy check whether to
 * shoot. When isShoot turns true, it plays a warning animation for the bullet type, fires 0.6
 * seconds later, and leaves after a wait chosen by bullet type. While the enemy reports IsMoveOut,
 * both entry and update do nothing.
 */
using Common.FSM;
using SkyForce;
using System.Collections;
using UnityEngine;

public class InvisibleIdleAction : FSMAction
{
    public InvisibleIdleAction(FSMState owner) : base(owner)
    {
    }

    public void Init(MinibossInvisible enemy)
    {
        // The wait is picked by casting typeBullet to an int. The value 0 gives 1.5 seconds and 1
        // gives 2.5 seconds, so the cast must fall within this two-entry array.
        waits = new WaitForSeconds[]{
            new WaitForSeconds(1.5f),
            new WaitForSeconds(2.5f),
        };
        this.enemyController = enemy;
    }

    public override void OnEnter()
    {
        base.OnEnter();
        
        if (this.enemyController.IsMoveOut())
        {
            // This return skips the flag resets below, so isChangeState and isCheckShoot keep the
            // values from the previous visit.
            return;
        }

        this.isChangeState = false;
        this.isCheckShoot = true;

        if (this.enemyController.timeCheckShoot - this.enemyController.time >= 1f)
        {
            this.isChangeState = true;

            if(enemyController.typeEnemy == TypeEnemy.Miniboss_I3)
            {
                enemyController.fsmController.ChangeState(SkyForce.MinibossInvisibleState.MoveAttack);
            }
            else
            {
                // A new two-second wait is stored in the shared field that the ChangeState
                // coroutine reads.
                waitChangeState = new WaitForSeconds(2f);
                this.enemyController.StartCoroutine(this.ChangeState());
            }
        }
    }

    public override void OnUpdate()
    {
        base.OnUpdate();

        if (this.isChangeState)
        {
            return;
        }

        if (this.enemyController.IsMoveOut())
        {
            return;
        }

        if (this.enemyController.isShoot)
        {
            this.enemyController.ResetValue();

            // waitChangeState is overwritten here, so the ChangeState coroutine started next waits
            // according to bullet type.
            waitChangeState = this.waits[(int)enemyController.typeBullet];

            this.enemyController.StartCoroutine(this.ChangeState());

            // Stops further CheckShoot calls, but this frame's isShoot test has already run.
            this.isCheckShoot = false;

            this.enemyController.StartCoroutine(this.ShootBullet());
        }

        if (!this.isCheckShoot)
        {
            return;
        }

        this.enemyController.CheckShoot();
    }

    private void Shoot ()
    {
        this.enemyController.MinibossShoot();
    }

    private void RunAnimationShoot()
    {
        
    }

    private IEnumerator ChangeState()
    {
        yield return waitChangeState;
        enemyController.fsmController.ChangeState(SkyForce.MinibossInvisibleState.MoveAttack);
    }

    private IEnumerator ShootBullet()
    {
        switch(enemyController.typeBullet)
        {
            case TypeBullet.Bullet_Circle:
                this.enemyController.animator.SetTrigger(this.enemyController.ANI_ALERT);
            break;
            case TypeBullet.Bullet_Eddy:
                this.enemyController.animator.SetTrigger(this.enemyController.ANI_MOUTH_OPEN);
            break;
            case TypeBullet.SqawnEnemy:
             
            break;
        }
        // SqawnEnemy plays no animation, but it still waits 0.6 seconds before it fires.
        yield return new WaitForSeconds(.6f);
        this.Shoot();
    }

    private MinibossInvisible enemyController;
    private WaitForSeconds waitChangeState;
    private WaitForSeconds[] waits;
    private bool isChangeState;
    private bool isCheckShoot;
}
