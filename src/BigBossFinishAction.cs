/*
 * Finish-state action for BigBoss1 that only keeps the boss controller reference passed to Init.
 */
using UnityEngine;
using DG.Tweening;
using Common.FSM;

public class BigBossFinishAction : FSMAction
{
    private BigBoss1Controller bigBoss1Controller;
    public BigBossFinishAction(FSMState owner) : base(owner)
    {
    }
    public void Init(BigBoss1Controller bigBoss1)
    {
        bigBoss1Controller = bigBoss1;
    }

}
