/*
 * Stores the tank for the second attack stage's state but adds no per-frame behaviour.
 */
using UnityEngine;
using Common.FSM;
using DG.Tweening;
using UbhUtils;

public class MinibossTankGun2Action : FSMAction
{
    private MinibossTank bossTank;

    public MinibossTankGun2Action(FSMState owner) : base(owner)
    {

    }

    public void Init(MinibossTank boss)
    {
        bossTank = boss;
    }
}
