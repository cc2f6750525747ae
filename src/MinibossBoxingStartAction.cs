/*
 * Flies the boxing mini boss in to (0, 3, 0) over 3 seconds with its box disabled, then re-enables
 * the box and starts the boss's main FSM with Start(1).
 */
using Common.FSM;
using DG.Tweening;
using SkyForce;
using UnityEngine;

public class MinibossBoxingStartAction : FSMAction
{
    private MinibossBoxing boss;
    private Vector3 posTarget = Vector3.zero;

    public MinibossBoxingStartAction(FSMState owner) : base(owner)
    {
        posTarget.y = 3;
    }

    public void Init(MinibossBoxing _boss)
    {
        boss = _boss;
    }

    public override void OnEnter()
    {
        base.OnEnter();
        boss.ActiveBox(false);
        Move();
    }

    private void Move()
    {
        boss.transform.DOMove(posTarget, 3).OnComplete(() =>
        {
            boss.ActiveBox(true);
            boss.fsm.GameFSM.Start(1);
        });
    }
}
