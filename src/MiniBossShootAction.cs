/*
 * Runs one shot cycle on entry. If IsShoot allows it, the Shoot animation flag is raised and a
 * coroutine fires Attack after 0.2 seconds, clears the flag 1 second later and returns to Move.
 * Otherwise it switches straight to SpawnEnemy.
 */
using Common.FSM;
using SkyForce;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class MiniBossShootAction : FSMAction
{
    private MiniBossC1Controller miniBossC1Controller;
    public MiniBossShootAction(FSMState owner) : base(owner)
    {

    }

    public void Init(MiniBossC1Controller _miniBossC1Controller)
    {
        miniBossC1Controller = _miniBossC1Controller;
    }

    public override void OnEnter()
    {
        base.OnEnter();
        if (miniBossC1Controller.IsShoot() == true)
        {
            miniBossC1Controller.animatorController.SetBool(Helper.Shoot, true);
            // The coroutine runs on the controller's MonoBehaviour, so it stops if that game
            // object is deactivated.
            miniBossC1Controller.StartCoroutine(ChangeState());
        }
        else
        {
            miniBossC1Controller.fsmController.ChangeState(MiniBossC1State.SpawnEnemy);
        }
    }

    private IEnumerator ChangeState()
    {
        yield return new WaitForSeconds(0.2f);
        miniBossC1Controller.Attack();
        yield return new WaitForSeconds(1f);
        miniBossC1Controller.animatorController.SetBool(Helper.Shoot, false);
        miniBossC1Controller.fsmController.ChangeState(MiniBossC1State.Move);
    }
}
