using UnityEngine;
using DG.Tweening;
using Common.FSM;
/// <summary>
/// Waits until the middle gun stops shooting, clears the bullets and plays the transform, then
/// after 5 seconds enables the second gun set and moves.
/// </summary>
public class BigBoss2AttackAction : FSMAction
{
    private BigBoss2 boss;
    private float tmpTime = 0;
    private float timeStartState2 = 5;
    private bool isTransform;

    public BigBoss2AttackAction(FSMState owner) : base(owner)
    {
    }

    public void Init(BigBoss2 _boss)
    {
        boss = _boss;
    }

    public override void OnEnter()
    {
        base.OnEnter();
        isTransform = false;
    }

    public override void OnUpdate()
    {
        base.OnUpdate();
        if (!isTransform)
        {
            // tmpTime is not reset on entry, so time left from an earlier attack carries over.
            tmpTime += Time.deltaTime;
            if (tmpTime > 0.5f && !boss.isGunMidShooting) //0.5s de boss ban sau khi roi gun giua boss100Bullet
            {
                UbhSingletonMonoBehavior<UbhBulletManager>.instance.RemoveAllBulletAppear(); //khi tranform remove bullet hien tai
                isTransform = true;
                SetTransform();
                tmpTime = 0;
            }
        }
        else
        {
            tmpTime += Time.deltaTime;
            if(tmpTime > timeStartState2)
            {
                // Resetting here lets a later attack entry start its wait from zero.
                tmpTime = 0;
                boss.ActiveBoxGunState2(true); //active len box gun state 2
                boss.fsm.ChangeState(SkyForce.BigBoss2State.Move);
                boss.isStartShot = true; //bat dau ket thuc giai doan
            }
        }
    }

    //id hieu ung roi gun o giua
    private void SetTransform()
    {
        boss.SetAnimTransform();
        GameController.Instance.mapController.isStopRunBGByBoss = true;
        boss.ActiveFXT2();
    }
}
